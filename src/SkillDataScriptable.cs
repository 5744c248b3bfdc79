/*
 * Holds one skill's authored settings as an asset; MaxLevel equals the number of prices, and
 * SkillNode indexes prices and values by level.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Skill Tree/Skill")]
public class SkillDataScriptable : ScriptableObject
{
    public int Id;
    public Sprite MainImg;
    public Sprite HelperImg;
    public bool IsBool;
    public bool IsBug;
    public float BugStartValue;
    public int LevelToBug;
    public bool DisplayAsPercent; // czy wyświetlać 1% zamiast 0.01
    public UpgradeType UpgradeType;
    public StatModType ModifierType;
    public int[] Prices;
    public float[] Values;
    public string eventName;
    public string maxEventName;
    public int[] beforeDialogue;
    public int[] afterDialogue;
    public int MaxLevel => Prices.Length;

    /// <summary>
    /// Editor-only validation: Id is re-derived from the asset name on each change, and an empty
    /// Prices array resets both Prices and Values to five default levels.
    /// </summary>
    private void OnValidate()
    {
        ExtractIdFromName();

        if(Prices.Length < 1)
        {
            Prices = new int[5] { 5, 10, 15, 20, 25 };
            Values = new float[5] { 10, 15, 20, 25, 30 };
        }
    }
    private void ExtractIdFromName()
    {
        if (string.IsNullOrEmpty(name)) return;

        // przykład nazwy: 123_SkillName
        string[] parts = name.Split('_');
        if (parts.Length == 0) return;

        if (int.TryParse(parts[0], out int parsedId))
        {
            Id = parsedId;
        }
        else
        {
            // Id keeps its previous value when the prefix is not a number, e.g. for a name like
            // Speed.
            Debug.LogWarning("[SkillDataScriptable] Nie udało się wyciągnąć ID z nazwy assetu: " + name, this);
        }
    }
}
