using System;
using UnityEngine;

/// <summary>
/// Karma (-100..100) changes by PlayerStats.AiTrust each stopped stage. Its three ranges match
/// KarmaMeterController's; each has an effect panel, the current one highlighted.
/// </summary>
public class KarmaManager : MonoBehaviour
{
    public static KarmaManager Instance;

    [SerializeField] private KarmaEffectPanel[] effectPanels;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    private void Start() => RefreshPanels();

    public int GetNextKarmaValue() =>
        Mathf.Clamp(SaveManager.SaveState.karma + (int)Math.Round(PlayerStats.Instance.AiTrust.Value), -100, 100);

    public void AddKarma()
    {
        SaveManager.SaveState.karma = GetNextKarmaValue();
        SaveManager.Instance.SaveGlobalFile();
        RefreshPanels();
    }

    // <-33, -33..33, >33 give 0, 1, 2.
    public int GetKarmaIndex(int karma) => karma < -33 ? 0 : karma > 33 ? 2 : 1;

    private void RefreshPanels()
    {
        int index = GetKarmaIndex(SaveManager.SaveState.karma);
        for (int i = 0; i < effectPanels.Length; i++)
        {
            effectPanels[i].SetValues(LocalisationSystem.GetTxt("karma_effect_" + i));
            effectPanels[i].SetActive(i == index);
        }
    }
}
