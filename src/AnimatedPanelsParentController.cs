using UnityEngine;

/// <summary>
/// Opens and closes a group of animated panels together.
/// </summary>
public class AnimatedPanelsParentController : MonoBehaviour
{
    [SerializeField] private PanelAnimation[] panels;
    public bool IsOpened { get; private set; }

    public void OpenPanel(bool open)
    {
        IsOpened = open;
        foreach (var panel in panels)
        {
            if (open) panel.Open();
            else panel.Close();
        }
    }

    public void ClosePanel()
    {
        OpenPanel(false);
    }
}
