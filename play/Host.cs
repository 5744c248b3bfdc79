// Stand-in for the Unity player's input and display: boots the scene and plays it from typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Host
{
    /// <summary>
    /// Invariant culture keeps number parsing independent of the machine's locale, so "0.5" always
    /// reads as a half.
    /// </summary>
    static readonly CultureInfo C = CultureInfo.InvariantCulture;
    readonly TextWriter output;
    public bool Quit { get; set; }

    public Host(TextWriter output)
    {
        this.output = output;
        // Quitting the application sets Quit, which ends Program's read loop.
        Application.quitting += () => Quit = true;
    }

    public void Boot()
    {
        // Scene code that formats numbers also uses the invariant culture.
        CultureInfo.CurrentCulture = C;
        // The builder must be set before the load, because the load calls it.
        SceneManager.SceneBuilder = GameScene.Build;
        SceneManager.LoadSceneNow(0);
        EngineLoop.Run(0.1f);
    }

    // One command; input commands are followed by one frame, as input arrives inside a frame.
    public void Run(string line)
    {
        // RemoveEmptyEntries stops repeated spaces from producing empty arguments, and a blank
        // line does nothing.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        try
        {
            switch (a[0])
            {
                // A missing argument makes a[1] throw IndexOutOfRangeException, which the filter
                // below turns into "bad arguments".
                case "click": Click(a[1]); break;
                case "set": Set(a[1], a[2]); break;
                case "hover":
                case "leave": Pointer(a[1], a[0] == "hover"); break;
                case "key": InputSystem.Press("<Keyboard>/" + a[1]); break;
                case "point": InputSystem.MovePointer(new Vector2(float.Parse(a[1], C), float.Parse(a[2], C))); break;
                // wait, screen and quit return early and skip the trailing frame. wait runs its
                // own frames.
                case "wait": EngineLoop.Run(float.Parse(a[1], C)); return;
                case "screen": output.Write(Screen()); return;
                case "quit": Quit = true; return;
                default: output.WriteLine("unknown command: " + line); return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
        {
            output.WriteLine("bad arguments: " + line);
            return;
        }
        // Input only takes effect inside a frame, so each input command advances exactly one step.
        EngineLoop.Frame(EngineLoop.Step);
    }

    /// <summary>
    /// Matching is by exact name. With duplicate names the first object returned wins.
    /// </summary>
    static T Find<T>(string name) where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault(o => o.name == name);

    void Click(string name)
    {
        var b = Find<Button>(name);
        // Unity's bool conversion treats both null and destroyed objects as missing.
        if (!b) output.WriteLine("no such button: " + name);
        else if (!b.interactable) output.WriteLine("no such button: " + name + " (locked)");
        else if (Behind(b)) output.WriteLine("no such button: " + name + " (behind the popup)");
        else
        {
            EventSystem.current.SetSelectedGameObject(b.gameObject); // a click selects the button, as in Unity
            b.onClick.Invoke();
        }
    }

    // The popup's full-screen backdrop catches every click outside it while the popup is active.
    static bool Behind(Button b)
    {
        var popup = GenericPopup.Instance;
        // Buttons inside the popup, including its wishlist button, stay clickable while it is
        // shown.
        return popup && popup.gameObject.activeInHierarchy && !popup.GetComponentsInChildren<Button>().Contains(b);
    }

    void Set(string name, string value)
    {
        // A null or unrelated Selectable falls to the default case.
        switch (Find<Selectable>(name))
        {
            case Slider s: s.value = float.Parse(value, C); break;
            // bool.Parse accepts only true or false, in any case. Anything else throws
            // FormatException, which Run reports.
            case Toggle t: t.isOn = bool.Parse(value); break;
            case TMP_Dropdown d: d.value = int.Parse(value, C); break;
            default: output.WriteLine("no such control: " + name); break;
        }
    }

    void Pointer(string name, bool enter)
    {
        var g = Find<GameObject>(name);
        if (!g) { output.WriteLine("no such object: " + name); return; }
        var data = new PointerEventData(EventSystem.current);
        // Only handlers on this object run, and the event does not bubble to parents.
        if (enter) foreach (var h in g.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
        else foreach (var h in g.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
    }

    // Active texts as "Name: text", buttons as "[Name]", controls as "Name = value", in scene order.
    public string Screen()
    {
        var sb = new StringBuilder();
        foreach (var c in Object.FindObjectsOfType<MonoBehaviour>())
        {
            string n = c.name, v = c switch
            {
                TextMeshProUGUI t when t.enabled => n + ": " + t.text.Replace("\n", " | ") + (t.GetComponent<CanvasGroup>()?.alpha < 1 ? " (dim)" : ""),
                Button b => "[" + n + "]" + (b.interactable ? "" : " (locked)") + (b.image && b.image.material ? " (glitch)" : ""),
                Slider s => n + " = " + s.value.ToString("0.##", C),
                Toggle t => n + " = " + (t.isOn ? "true" : "false"),
                TMP_Dropdown d => n + " = " + (d.value < d.options.Count ? d.options[d.value].text : ""),
                _ => null
            };
            // Only controls can carry "(selected)", which is set by clicks through
            // SetSelectedGameObject.
            if (v != null) sb.AppendLine(c is Selectable && EventSystem.current.currentSelectedGameObject == c.gameObject ? v + " (selected)" : v);
        }
        return sb.ToString();
    }
}
