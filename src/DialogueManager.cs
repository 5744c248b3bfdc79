using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Story dialogues: menu ones in order, level ones by level reached, and skill ones by index.
/// Progress is kept in the save.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public static DialogueManager Instance;

    [Serializable]
    public class Dialogue
    {
        public LocalisedString text;
        public Color color = Color.white;
        // Menu dialogue: required maxLevelReached (-1 = from the start). Level dialogue: its level (> 0).
        public int level;
    }

    [SerializeField] private DialoguePanel dialoguePanel;
    [SerializeField] private Dialogue[] menuDialogues;
    [SerializeField] private Dialogue[] levelDialogues;
    [SerializeField] private LocalisedString[] beforeSkillDialogues;
    [SerializeField] private LocalisedString[] afterSkillDialogues;
    [SerializeField] private Color skillDialogueColor = Color.white;

    private UnityAction callback;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    private static bool StoryDisabled => PlayerPrefs.GetInt("disableStory", 0) == 1;

    public bool CheckMenuDialogue(UnityAction onClose)
    {
        var save = SaveManager.SaveState;
        int next = save.lastMenuDialogue + 1;
        if (StoryDisabled || next >= menuDialogues.Length || menuDialogues[next].level > save.maxLevelReached) return false;
        save.lastMenuDialogue = next;
        return Show(menuDialogues[next], onClose);
    }

    public bool CheckLevelDialogue(UnityAction onClose)
    {
        if (StoryDisabled) return false;
        var save = SaveManager.SaveState;
        foreach (var d in levelDialogues)
        {
            if (d.level > save.lastLevelDialogue && d.level <= save.maxLevelReached)
            {
                save.lastLevelDialogue = d.level;
                return Show(d, onClose);
            }
        }
        return false;
    }

    private bool Show(Dialogue d, UnityAction onClose)
    {
        SaveManager.Instance.SaveGlobalFile();
        callback = onClose;
        dialoguePanel.ShowMenuTxt(d.text.value, d.color);
        return true;
    }

    // Skill dialogues show even with the story off: the before one gates the purchase.
    public void DisplayBeforeSkillDialogue(int index)
    {
        SaveManager.SaveState.beforeSkillDialogue[index] = true;
        ShowSkill(beforeSkillDialogues, index);
    }

    public void DisplayAfterSkillDialogue(int index)
    {
        SaveManager.SaveState.afterSkillDialogue[index] = true;
        ShowSkill(afterSkillDialogues, index);
    }

    private void ShowSkill(LocalisedString[] texts, int index)
    {
        SaveManager.Instance.SaveGlobalFile();
        if (index < texts.Length) dialoguePanel.ShowMenuTxt(texts[index].value, skillDialogueColor);
    }

    public void ClosePanel()
    {
        dialoguePanel.ClosePanel();
        // Cleared first: the callback may show the next dialogue and keep a new one.
        var action = callback;
        callback = null;
        action?.Invoke();
    }
}
