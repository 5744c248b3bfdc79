using UnityEngine;

/// <summary>
/// Applies display, language and volume settings. The stored preferences are applied at Start
/// with the same defaults SettingsPanel shows.
/// </summary>
public class SettingsController : MonoBehaviour
{
    public static SettingsController Instance;

    public Resolution[] Resolutions => Screen.resolutions;
    public int CurrentResoIndex { get; private set; }

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    private void Start()
    {
        SetReso(PlayerPrefs.GetInt("resoIndex", Resolutions.Length - 1));
        SetFullscreenToggle(PlayerPrefs.GetInt("fullscreen", 1) != 0);
        SetVsyncToggle(PlayerPrefs.GetInt("vsync", 0) != 0);
        SetMusicVolume(PlayerPrefs.GetFloat("musicVolume", 0.5f));
        SetSfxVolume(PlayerPrefs.GetFloat("sfxVolume", 0.5f));
    }

    public void SetReso(int index)
    {
        // Clamped, so a stored index from a display with more modes still works.
        CurrentResoIndex = Mathf.Clamp(index, 0, Resolutions.Length - 1);
        var reso = Resolutions[CurrentResoIndex];
        Screen.SetResolution(reso.width, reso.height, Screen.fullScreen);
    }

    public void SetFullscreenToggle(bool isOn)
    {
        Screen.fullScreen = isOn;
    }

    public void SetVsyncToggle(bool isOn)
    {
        QualitySettings.vSyncCount = isOn ? 1 : 0;
    }

    public void SetLanguage(int index)
    {
        TranslationManager.Instance.SetLanguage(index);
        TranslationManager.Instance.RefreshAllTxtTranslations();
    }

    public void SetMusicVolume(float value)
    {
        MusicManager.Instance.SetVolume(value);
    }

    public void SetSfxVolume(float value)
    {
        SfxManager.Instance.SetVolume(value);
    }
}
