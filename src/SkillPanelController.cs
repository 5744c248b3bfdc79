/*
 * Fills and shows a tooltip for a skill node at a given UI rect. Texts come from
 * LocalisationSystem by the node's Id, values are formatted through FormatValue, and HideTooltip
 * just deactivates it.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Tooltip shown beside a hovered or bought skill: name, description, current and next value, price.
/// </summary>
public class SkillPanelController : MonoBehaviour
{
    public static SkillPanelController Instance;

    [SerializeField] private RectTransform tooltip;
    [SerializeField] private TextMeshProUGUI nameTxt;
    [SerializeField] private TextMeshProUGUI descriptionTxt;
    [SerializeField] private TextMeshProUGUI valueTxt;
    [SerializeField] private TextMeshProUGUI priceTxt;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void ShowTooltip(RectTransform rect, SkillNode node)
    {
        // The tooltip takes the rect's world position, not an offset beside it.
        tooltip.position = rect.position;
        nameTxt.text = LocalisationSystem.GetTxt("skill_name_" + node.Data.Id);
        descriptionTxt.text = LocalisationSystem.GetTxt("skill_desc_" + node.Data.Id);

        // A maxed skill has no next value to show.
        string current = FormatValue(node.Data, node.GetCurrentLvlValue());
        // Example: current 2, next 3 shows "2 -> 3".
        valueTxt.text = node.IsMaxed() ? current : current + " -> " + FormatValue(node.Data, node.GetNextLvlValue());

        int price = node.GetPrice();
        // A price of 0 or less shows "fixed" for a bug node and "max" for others.
        priceTxt.text = price > 0 ? price.ToString() :
            LocalisationSystem.GetTxt(node.Data.IsBug ? "fixed" : "max");

        tooltip.gameObject.SetActive(true);
    }

    public void HideTooltip()
    {
        tooltip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Up to two decimals; 0.015 as a percent shows 1.5%.
    /// </summary>
    private string FormatValue(SkillDataScriptable data, float value)
    {
        // DisplayAsPercent shows 0.01 as 1%.
        return data.DisplayAsPercent ? (value * 100).ToString("0.##") + "%" : value.ToString("0.##");
    }
}
