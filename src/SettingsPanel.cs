/*
 * Shows and edits game settings: on each enable it loads the controls from PlayerPrefs (resolution
 * from SettingsController), and the public setters save each change under the same key and forward
 * it to SettingsController. Dropdown options are filled once, on first enable, so
 * SettingsController must already hold its resolutions by then.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class SettingsPanel : MonoBehaviour
{
    [SerializeField] Toggle fullscreenToggle;
    [SerializeField] Toggle vsyncToggle;
    [SerializeField] Toggle storyToggle;
    [SerializeField] TMP_Dropdown resoDropdown;
    [SerializeField] TMP_Dropdown languageDropdown;
    [SerializeField] Slider musicSlider;
    [SerializeField] Slider sfxSlider;
    /// <summary>
    /// Guards the one-time option fill so reopening the panel does not rebuild the dropdown lists.
    /// </summary>
    private bool inited;

    private void Init()
    {
        inited = true;
        ResoDropdownFill();
        LanguageDropdownFill();
    }
    private void OnEnable()
    {
        if (!inited)
        {
            Init();
        }
        // Defaults mirror what the setters store: 0.5 volume, fullscreen on, vsync and story
        // skipping off, first language.
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 0.5f);
        sfxSlider.value = PlayerPrefs.GetFloat("sfxVolume", 0.5f);

        // Resolution index comes from the controller rather than the saved "resoIndex" key, and it
        // indexes the option list built in ResoDropdownFill.
        resoDropdown.value = SettingsController.Instance.CurrentResoIndex;
        fullscreenToggle.isOn = PlayerPrefs.GetInt("fullscreen", 1) != 0;
        vsyncToggle.isOn = PlayerPrefs.GetInt("vsync", 0) != 0;
        storyToggle.isOn = PlayerPrefs.GetInt("disableStory", 0) != 0;
        languageDropdown.value = PlayerPrefs.GetInt("language", 0);

        musicSlider.Select();
    }
    private void OnDisable()
    {

    }
    private void ResoDropdownFill()
    {
        resoDropdown.options.Clear();

        foreach (var item in SettingsController.Instance.Resolutions)
        {
            // Option i shows resolution i, e.g. 1920x1080, so dropdown indexes line up with
            // SettingsController's resolution list.
            var text = item.width.ToString() + "x" + item.height.ToString();
            var option = new TMP_Dropdown.OptionData(text, null, Color.white);

            resoDropdown.options.Add(option);
        }
    }
    private void LanguageDropdownFill()
    {
        languageDropdown.options.Clear();

        // Enum names come ordered by value, so a stored language index picks the enum member at
        // that position.
        string[] languages = System.Enum.GetNames(typeof(Language));

        languageDropdown.AddOptions(languages.ToList());
    }
    public void SetReso(int index)
    {
        PlayerPrefs.SetInt("resoIndex", index);
        SettingsController.Instance.SetReso(index);
    }
    public void SetLanguage(int index)
    {
        PlayerPrefs.SetInt("language", index);
        SettingsController.Instance.SetLanguage(index);
    }
    public void SetFullscreenToggle(bool isOn)
    {
        PlayerPrefs.SetInt("fullscreen", isOn ? 1 : 0);
        SettingsController.Instance.SetFullscreenToggle(isOn);
    }
    public void SetVsyncToggle(bool isOn)
    {
        PlayerPrefs.SetInt("vsync", isOn ? 1 : 0);
        SettingsController.Instance.SetVsyncToggle(isOn);
    }
    public void SetStoryToggle(bool isOn)
    {
        // Only saved here; unlike the other setters, nothing is forwarded to SettingsController.
        PlayerPrefs.SetInt("disableStory", isOn ? 1 : 0);
    }
    public void SetMusicVolume(float value)
    {
        PlayerPrefs.SetFloat("musicVolume", value);
        SettingsController.Instance.SetMusicVolume(value);
    }
    public void SetSfxVolume(float value)
    {
        PlayerPrefs.SetFloat("sfxVolume", value);
        SettingsController.Instance.SetSfxVolume(value);
    }
}
