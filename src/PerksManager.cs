using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The AI perk rows: each row unlocks at a level and offers perks; the chosen one per row is kept in
/// SaveState.perkIndexes and applied by AiController.RefreshPerksEffect.
/// </summary>
public class PerksManager : MonoBehaviour
{
    public static PerksManager Instance;

    [SerializeField] private PerkRow[] perkRows;
    [SerializeField] private TextMeshProUGUI[] perkTxts;
    [SerializeField] private UpgradesPanelController upgradesPanel;

    private int openRow;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public int GetPerksAmount()
    {
        return perkRows.Length;
    }

    public int GetPerkRowUnlockLvl(int row)
    {
        return perkRows[row].UnlockLvl;
    }

    public PerkRow GetPerkRow(int row)
    {
        return perkRows[row];
    }

    // Opens the picker for a row once maxLevelReached reaches its unlock level; the texts name its perks.
    public void OpenPerkPicker(int row)
    {
        if (SaveManager.SaveState.maxLevelReached < perkRows[row].UnlockLvl) return;
        openRow = row;
        for (int i = 0; i < perkTxts.Length; i++) perkTxts[i].text = LocalisationSystem.GetTxt("perk_" + row + "_" + i);
        MenuController.Instance.PerkPickerPanel.OpenPanel(true);
    }

    // Keeps the picked perk of the open row, saves, closes the picker and refreshes the perk cue.
    public void PickPerk(int index)
    {
        SaveManager.SaveState.perkIndexes[openRow] = index;
        SaveManager.Instance.SaveGlobalFile();
        MenuController.Instance.PerkPickerPanel.ClosePanel();
        upgradesPanel.CheckIfUnlockPerks();
    }
}

[Serializable]
public class PerkRow
{
    public int UnlockLvl;
    public Perk[] Perks;
}

[Serializable]
public class Perk
{
    public UpgradeType UpgradeType;
    public StatModType ModifierType;
    public float Value;
}
