/*
 * Keeps seven panel groups set in the inspector and forwards open and close requests to them. Six
 * groups have an Open method and six are exposed as properties, so other code can call the group's
 * own methods directly.
 */
using UnityEngine;

/// <summary>
/// Holds the UI panel groups and opens or closes each on request.
/// </summary>
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; a later MenuController does not replace it.
    /// </summary>
    public static MenuController Instance;

    [SerializeField] private AnimatedPanelsParentController menuPanel;
    [SerializeField] private AnimatedPanelsParentController upgradesPanel;
    [SerializeField] private AnimatedPanelsParentController pausePanel;
    [SerializeField] private AnimatedPanelsParentController settingsPanel;
    [SerializeField] private AnimatedPanelsParentController summaryPanel;
    [SerializeField] private AnimatedPanelsParentController dialoguePanel;
    [SerializeField] private AnimatedPanelsParentController perkPickerPanel;

    /// <summary>
    /// PerksManager uses PerkPickerPanel this way, since the perk picker has no Open method here.
    /// </summary>
    public AnimatedPanelsParentController SettingsPanel => settingsPanel;
    public AnimatedPanelsParentController PausePanel => pausePanel;
    public AnimatedPanelsParentController DialoguePanel => dialoguePanel;
    public AnimatedPanelsParentController SummaryPanel => summaryPanel;
    public AnimatedPanelsParentController PerkPickerPanel => perkPickerPanel;
    public AnimatedPanelsParentController UpgradesPanel => upgradesPanel;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    /// <summary>
    /// The flag goes straight to the group's OpenPanel.
    /// </summary>
    public void OpenMenu(bool open) => menuPanel.OpenPanel(open);
    public void OpenUpgrades(bool open) => upgradesPanel.OpenPanel(open);
    public void OpenPause(bool open) => pausePanel.OpenPanel(open);
    public void OpenSettings(bool open) => settingsPanel.OpenPanel(open);
    public void OpenSummary(bool open) => summaryPanel.OpenPanel(open);
    public void OpenDialogue(bool open) => dialoguePanel.OpenPanel(open);
}
