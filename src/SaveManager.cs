/*
 * Holds the game's one save state in a static field and writes it to a binary file in the
 * persistent data folder. The early execution order loads the file before default-order scripts
 * run their Awake, so they can read SaveState. Each change method edits SaveState and rewrites the
 * whole file at once. A missing or unreadable file is replaced by a fresh SaveState written to
 * disk straight away.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using _Scripts.Extensions;

[DefaultExecutionOrder(-500)]
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;
    
    [Header("Save")]
    public static SaveState SaveState;
    
    private static string folderPath;
    private static string savePath;
    private BinaryFormatter formatter;
    
    public static event Action<int> cashChanged;
    
    private void Awake()
    {
        if(!Instance) Instance = this;
        
        formatter = new BinaryFormatter();
        // Deserialising goes through SaveStateBinder, so a file naming any other type fails and is
        // replaced by a fresh save.
        formatter.Binder = new SaveStateBinder();
        folderPath = Application.persistentDataPath;
        
        if(!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        savePath = folderPath + "/demoSave5.b";
        LoadGlobalSave();
    }

    public void SaveGlobalFile()
    {
        try
        {
            // FileMode.Create truncates any existing file, so each save replaces the whole
            // previous one.
            using (var stream = new FileStream(savePath, FileMode.Create))
            {
                formatter.Serialize(stream, SaveState);
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and not thrown, so callers go on with the state in memory.
            Debug.LogError("Save error: " + ex);
        }
    }

    private void LoadGlobalSave()
    {
        if(File.Exists(savePath))
        {
            try
            {
                using (var stream = new FileStream(savePath, FileMode.Open))
                {
                    // If the stream holds a different type, the cast gives null and the next line
                    // throws, so the catch below resets the save.
                    SaveState = formatter.Deserialize(stream) as SaveState;
                }
                // An older save's arrays are resized to the current lengths.
                SaveState.CompareVariablesAndSizesInEmptySaveState(new SaveState());
            }
            catch
            {
                // Any load failure discards the old file's contents by writing a fresh default
                // state over it.
                SaveState = new SaveState();
                SaveGlobalFile();
            }
        }
        else
        {
            SaveState = new SaveState();
            SaveGlobalFile();
        }
    }
    
    public void ResetSave()
    {
        // Only asks for confirmation; ResetSaveAction does the reset when the player picks yes.
        GenericPopup.Instance.ShowPopupWithYesNo(LocalisationSystem.GetTxt("progressResetPopup"), ResetSaveAction, false);
    }

    public void ResetSaveAction()
    {
        SaveState = new SaveState();
        
        SaveGlobalFile();
        
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        // Reloading the active scene makes every object start over from the new default state.
        SceneManager.LoadScene(currentSceneIndex);
    }

    public void ResetCash()
    {
        // Unlike AddCash, this does not raise cashChanged.
        SaveState.cash = 0;
        SaveGlobalFile();
    }

    public void SetMaxLevelReached(int index)
    {
        // Only a higher index is written: with a max of 3, index 2 is ignored and index 5 saves.
        if(index > SaveState.maxLevelReached)
        {
            SaveState.maxLevelReached = index;
            SaveGlobalFile();
        }
    }
    
    public void AddCash(int cash)
    {
        SaveState.cash += cash;
        
        // Listeners get the new total, not the amount added, and they hear it before the file is
        // written.
        cashChanged?.Invoke(SaveState.cash);
        
        SaveGlobalFile();
    }
}

[Serializable]
public class SaveState
{
    public int cash;
    public int[] skills;

    public int lastLevelDialogue;
    public int lastMenuDialogue = -1;

    public bool[] beforeSkillDialogue;
    public bool[] afterSkillDialogue;

    public bool demoCompleted;

    public int[] perkIndexes;
    
    public int maxLevelReached = -1;
    
    public int karma;
    
    public bool perksPopup;

    /// <summary>
    /// Defaults for a new game: no perks chosen, no level reached, 50 skill slots with the first at
    /// 1, and 100 flags for each dialogue set. BinaryFormatter does not run this constructor when
    /// loading, so fields missing from an old file keep default values until they are repaired
    /// after loading.
    /// </summary>
    public SaveState()
    {
        perkIndexes = new int[2];
        perkIndexes.Populate(-1);
        maxLevelReached = -1;
        lastMenuDialogue = -1;
        lastLevelDialogue = 0;
        cash = 0;
        skills = new int[50];
        skills[0] = 1;
        beforeSkillDialogue = new bool[100];
        afterSkillDialogue = new bool[100];
    }
    
    /// <summary>
    /// A new SaveState is used only as a template for array lengths, with -1, 0 and false as fill
    /// values; plain fields such as karma and perksPopup are left as loaded.
    /// </summary>
    public void CompareVariablesAndSizesInEmptySaveState(SaveState fixedSave)
    {
        perkIndexes = perkIndexes.CheckArray(fixedSave.perkIndexes, -1);
        skills = skills.CheckArray(fixedSave.skills, 0);
        beforeSkillDialogue = beforeSkillDialogue.CheckArray(fixedSave.beforeSkillDialogue, false);
        afterSkillDialogue = afterSkillDialogue.CheckArray(fixedSave.afterSkillDialogue, false);
    }
}
