using System;
using UnityEngine;

/// <summary>
/// The AI perk rows: each row unlocks at a level and offers perks; the chosen one per row is kept in
/// SaveState.perkIndexes and applied by AiController.RefreshPerksEffect.
/// </summary>
public class PerksManager : MonoBehaviour
{
    public static PerksManager Instance;

    [SerializeField] private PerkRow[] perkRows;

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
