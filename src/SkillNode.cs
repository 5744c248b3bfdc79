/*
 * Tracks one skill's level against the saved skill counts and turns it into prices, values and
 * unlock checks. Upgrade checks cost and dialogue gates, spends cash, bumps the saved count,
 * reapplies the effect and refreshes the whole tree. A node is unlocked by the level of the node
 * behind SkillToUnlockBtn; bug nodes need that parent to reach LevelToBug.
 */
using UnityEngine;

[System.Serializable]
public class SkillNode
{
    public SkillDataScriptable Data;
    public SkillBtn Btn;
    public SkillBtn SkillToUnlockBtn;
    [HideInInspector] public int Level;

    public bool IsMaxed()
    {
        return Level >= Data.MaxLevel;
    }
    public bool IsUnlocked()
    {
        if (SkillToUnlockBtn == null) return true;

        if (!Data.IsBug) return (SkillToUnlockBtn.SkillNode.Level > 0);
        else return (SkillToUnlockBtn.SkillNode.Level >= Data.LevelToBug);
    }
    public void AssignNode()
    {
        Btn.AssignNode(this);
    }
    public bool IsBought()
    {
        return Level > 0;
    }
    public bool IsAvailable()
    {
        if (IsMaxed()) return false;
        if (!IsUnlocked()) return false;

        var nextPrice = GetPrice();
        return (nextPrice <= SaveManager.SaveState.cash);
    }
    public bool Upgrade()
    {
        if (!IsAvailable()) return false;

        if (Data.beforeDialogue.Length != 0)
        {
            var index = GetBeforeDialogueIndex();
            // A non-negative entry whose dialogue has not been seen yet is shown instead of
            // buying, and the node stays at its level.
            if(index >= 0 && !SaveManager.SaveState.beforeSkillDialogue[index])
            {
                DialogueManager.Instance.DisplayBeforeSkillDialogue(index);
                return false;
            }
        }
        if (SaveManager.SaveState.skills[Data.Id] == 0 && Data.eventName != string.Empty)
        {
            AnalyticManager.Instance.SendEvent(Data.eventName);
        }

        // Read before the increment because the price depends on Level; e.g. Prices
        // {5,10,15,20,25} at Level 2 charges 15 and reaches level 3.
        int nextPrice = GetPrice();

        SaveManager.SaveState.skills[Data.Id]++;
        
        SaveManager.Instance.AddCash(-nextPrice);

        SetLevel(SaveManager.SaveState.skills[Data.Id]);
        SkillTreeManager.Instance.RefreshTree();

        if (Data.afterDialogue.Length != 0)
        {
            // Uses Level - 1, the level just reached, so it picks the same array position the
            // before-dialogue used for this purchase.
            var index = GetAfterDialogueIndex();
            if (index >= 0 && !SaveManager.SaveState.afterSkillDialogue[index])
            {
                DialogueManager.Instance.DisplayAfterSkillDialogue(index);
            }
        }
        if (IsMaxed() && Data.maxEventName != string.Empty)
        {
            Debug.Log("essa!");
            AnalyticManager.Instance.SendEvent(Data.maxEventName);
        }

        return true;
    }
    public void GetLevelFromSave()
    {
        Level = SaveManager.SaveState.skills[Data.Id];
        SetLevel(Level);
    }
    public void SetLevel(int level)
    {
        Level = level;

        // A bug takes effect from level 0 once unlocked, while other skills apply only from level
        // 1.
        if (Data.IsBug)
        {
            if (!IsUnlocked()) return;
        }
        else
        {
            if (level < 1) return;
        }

        SkillTreeManager.Instance.ApplyEffect(this); // natychmiast stosujemy efekt
    }
    public float GetCurrentLvlValue()
    {
        if (!Data.IsBug)
        {
            if (Level <= 0) return 0;

            // Clamping lets a short Values array repeat its last entry; e.g. three values at Level
            // 4 give Values[2].
            int currentValueIndex = Mathf.Clamp(Level - 1, 0, Data.Values.Length - 1);
            return Data.Values[currentValueIndex];
        }
        else
        {
            // An unfixed bug carries BugStartValue, and once fixed it contributes nothing.
            if (Level == 0) return Data.BugStartValue;

            return 0;
        }
    }
    public float GetNextLvlValue()
    {
        if (!Data.IsBug)
        {
            if (IsMaxed()) return GetCurrentLvlValue();

            int nextValueIndex = Mathf.Clamp(Level, 0, Data.Values.Length - 1);
            return Data.Values[nextValueIndex];
        }
        else
        {
            return 0;
        }
    }
    public int GetPrice()
    {
        if (IsMaxed())
        {
            // -1 marks maxed; SkillBtn reads any non-positive price as the max or fixed label.
            return -1;
        }

        int nextPriceIndex = Mathf.Clamp(Level, 0, Data.Prices.Length - 1);
        return Data.Prices[nextPriceIndex];
    }
    public int GetBeforeDialogueIndex()
    {
        if (IsMaxed())
        {
            return -1;
        }

        int dialogueIndex = Mathf.Clamp(Level, 0, Data.beforeDialogue.Length - 1);
        return Data.beforeDialogue[dialogueIndex];
    }
    public int GetAfterDialogueIndex()
    {
        int dialogueIndex = Mathf.Clamp(Level - 1, 0, Data.afterDialogue.Length - 1);
        return Data.afterDialogue[dialogueIndex];
    }
}
