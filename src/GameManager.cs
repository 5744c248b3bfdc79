/*
 * Drives the game's top-level flow between the main menu, a running stage, the skill tree and the
 * end-of-run screens. It does this by switching UI objects and telling other singleton managers to
 * start or stop. StartStage counts plays in PlayerPrefs and starts the finder, timer, points,
 * spawner and AI. A stage ends through StopStage, which shows the session summary, or through
 * StageCompleted's coroutine, which on first completion goes to StopStageCompleted and the
 * demo-end panel. IsInGame and IsInMenu hold the current mode: the stop paths check IsInGame so a
 * second stop does nothing, and CloseSkillTree reads IsInMenu to choose where to return.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged and are not destroyed.
    /// </summary>
    public static GameManager Instance;

    [SerializeField] private Spawner spawner;
    [SerializeField] private GameObject gameUI;
    [SerializeField] private GameObject demoEndPanel;
    [SerializeField] private SessionSummaryPanel sessionPanel;
    [SerializeField] private PanelAnimation timesUpPanel;
    [SerializeField] private CanvasGroup startCanvasGroup;
    /// <summary>
    /// Set true by OpenMenu and cleared when a stage starts or stops. OpenSkillTree leaves it as it
    /// is, so CloseSkillTree can tell whether the tree was opened from the menu or during play.
    /// </summary>
    public bool IsInMenu { get; private set; }
    public bool IsInGame { get; private set; }
    /// <summary>
    /// Remembers the UI element that was selected before TogglePanel opened a panel, so selection
    /// can return to it when the panel closes.
    /// </summary>
    private GameObject currentMenuObject;


    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
    }

    void Start()
    {
        OpenMenu();
        AiController.Instance.ResetAi();
    }

    public void OpenSettings(bool open)
    {
        MenuController.Instance.OpenSettings(open);
    }

    public void StartStage()
    {
        // When the menu dialogue check returns true, the stage does not start in this call;
        // StartStage itself is passed as the argument.
        if (DialogueManager.Instance.CheckMenuDialogue(StartStage)) return;

        IsInGame = true;
        IsInMenu = false;

        // Lifetime count of started stages, kept in PlayerPrefs under "gameplays"; e.g. a stored 3
        // becomes 4, and a missing key gives 0 and then 1.
        int currentGameplays = PlayerPrefs.GetInt("gameplays", 0);

        currentGameplays++;

        PlayerPrefs.SetInt("gameplays", currentGameplays);

        FinderController.Instance.StartFinder();
        TimerManager.Instance.StartTimer();
        PointsManager.Instance.StartPoints();
        spawner.StartSpawning();
        MenuController.Instance.OpenMenu(false);
        gameUI.SetActive(true);
        MenuController.Instance.OpenUpgrades(false);
        sessionPanel.ClosePanel();
        CameraController.Instance.StartGame();
        MusicManager.Instance.SwitchToGameplay();
        // ResetAi runs before StartAi so every stage starts the AI from a reset state.
        AiController.Instance.ResetAi();
        AiController.Instance.StartAi();
        AiController.Instance.RefreshPerksEffect();
    }

    /// <summary>
    /// Halts attacks and viruses and shows the times-up panel but leaves IsInGame set; the panel is
    /// closed later by StopStage or StopStageCompleted.
    /// </summary>
    public void BeforeStopStage()
    {
        FinderController.Instance.StopAttack();
        Spawner.Instance.StopViruses();

        timesUpPanel.Open();

    }

    public void StageCompleted()
    {
        // Ignores a completion that arrives after the stage has already ended, including a second
        // completion. The flag is cleared before the coroutine starts.
        if (!IsInGame) return;
        IsInGame = false;
        IsInMenu = false;
        spawner.StopSpawning();

        CameraController.Instance.EndGame();

        StartCoroutine(StageCompletedCo());
    }

    /// <summary>
    /// Plays five level-up bursts 0.25 s apart, sets AI progress to full, waits 2 s, then ends the
    /// run.
    /// </summary>
    IEnumerator StageCompletedCo()
    {
        for (int i = 0; i < 5; i++)
        {
            NewLvl();
            yield return new WaitForSeconds(0.25f);
        }

        AiController.Instance.SetProgress(1);

        yield return new WaitForSeconds(2);

        // IsInGame is already false at this point, so StopStage needs force=true to get past its
        // guard.
        if (SaveManager.SaveState.demoCompleted)
            StopStage(true);
        else { 
            StopStageCompleted();
            // The flag is set after StopStageCompleted runs, so any later completion takes the
            // StopStage branch.
            SaveManager.SaveState.demoCompleted = true;
            SaveManager.Instance.SaveGlobalFile();
            AnalyticManager.Instance.SendEvent("DemoCompleted");
        }

    }

    /// <summary>
    /// Rolls the spawner's level chances, then starts a 0.3 s sound and force sequence. Because
    /// StageCompletedCo calls this every 0.25 s, consecutive sequences overlap by 0.05 s.
    /// </summary>
    public void NewLvl()
    {
        spawner.CheckChancesToSpawnOnLevel();

        StartCoroutine(NewLvlCo());
    }

    IEnumerator NewLvlCo()
    {
        SfxManager.Instance.LevelSound();
        AiController.Instance.TriggerNewLevel();
        yield return new WaitForSeconds(0.2f);
        SfxManager.Instance.LevelExplosionSound();
        SfxManager.Instance.LevelExplosion2Sound();
        AiController.Instance.TriggerNewLevelForce();
        yield return new WaitForSeconds(0.1f);
        Spawner.Instance.NewLevelForce();
    }

    /// <summary>
    /// Ends the run on first completion. Unlike StopStage, it saves points instead of stopping
    /// them, adds no karma, and shows the demo-end panel instead of the session summary.
    /// </summary>
    public void StopStageCompleted()
    {
        IsInMenu = false;
        MenuController.Instance.OpenMenu(false);
        gameUI.SetActive(false);
        MenuController.Instance.OpenUpgrades(false);
        spawner.StopSpawning();
        FinderController.Instance.StopFinder();
        TimerManager.Instance.StopTimer();
        PointsManager.Instance.SavePoints();
        CameraController.Instance.EndGame();
        MusicManager.Instance.SwitchToMenu();

        // The teardown above runs every time. Only showing the demo-end panel and closing the
        // times-up panel depend on the dialogue check; a true result leaves both undone in this
        // call.
        if (DialogueManager.Instance.CheckMenuDialogue(StopStageCompleted)) return;

        demoEndPanel.SetActive(true);
        timesUpPanel.Close();



    }

    public void EndRun()
    {
        // Pause is closed first so Time.timeScale is back to 1 before the stage is torn down.
        ClosePause();

        StopStage(false);
    }

    public void StopStage(bool force = false)
    {
        // Without force, a call while no stage is running is ignored, so ending twice does not add
        // karma twice.
        if(!IsInGame && !force) return;

        IsInGame = false;
        IsInMenu = false;

        MenuController.Instance.OpenMenu(false);
        gameUI.SetActive(false);
        MenuController.Instance.OpenUpgrades(false);

        timesUpPanel.Close();


        sessionPanel.OpenPanel();

        TimerManager.Instance.StopTimer();
        KarmaManager.Instance.AddKarma();
        spawner.StopSpawning();
        FinderController.Instance.StopFinder();
        PointsManager.Instance.StopPoints();
        CameraController.Instance.EndGame();
        MusicManager.Instance.SwitchToMenu();
    }

    /// <summary>
    /// Called from Start, so the game opens on the menu. Unlike StartStage, this method ignores the
    /// dialogue check's result and sets up the menu either way.
    /// </summary>
    public void OpenMenu()
    {
        IsInMenu = true;
        MenuController.Instance.OpenMenu(true);
        gameUI.SetActive(false);
        MenuController.Instance.OpenUpgrades(false);
        sessionPanel.ClosePanel();
        FinderController.Instance.StopFinder();

        CameraController.Instance.EndGame();

        DialogueManager.Instance.CheckMenuDialogue(OpenMenu);


        AiController.Instance.RefreshPerksEffect();
    }

    public void OpenSkillTree()
    {
        if (DialogueManager.Instance.CheckMenuDialogue(OpenSkillTree)) return;

        MenuController.Instance.OpenMenu(false);
        gameUI.SetActive(false);
        MenuController.Instance.OpenUpgrades(true);
        sessionPanel.ClosePanel();

        SkillTreeManager.Instance.RefreshTree();
    }

    public void CloseSkillTree()
    {
        if (IsInMenu)
        {
            OpenMenu();
        }
        else
        {
            StartStage();
        }
    }

    public void OpenDiscord()
    {
        Application.OpenURL("https://community.example/invite");
    }

    public void OpenPressKit()
    {
        Application.OpenURL("https://presskit.example/folder");
    }


    public void OpenFeedback()
    {
        Application.OpenURL("https://feedback.example/form");
    }

    /// <summary>
    /// A timeScale of 0 freezes scaled-time work such as WaitForSeconds coroutines and
    /// Time.deltaTime motion; ClosePause restores it to 1.
    /// </summary>
    public void OpenPause()
    {
        MenuController.Instance.OpenPause(true);
        Time.timeScale = 0;
    }

    public void ClosePause()
    {
        MenuController.Instance.OpenPause(false);
        Time.timeScale = 1;
    }


    public void ExitGameBtn()
    {
        // The yes button runs ExitGame; true also shows the popup's animated wishlist element.
        GenericPopup.Instance.ShowPopupWithYesNo(LocalisationSystem.GetTxt("quit_game_popup"), ExitGame, true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opening a panel saves the current selection and makes the start canvas group
    /// non-interactive. Closing makes it interactive again and reselects the saved object if it
    /// still exists.
    /// </summary>
    private void TogglePanel(AnimatedPanelsParentController panel, bool enable)
    {
        if (enable)
        {
            currentMenuObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        }

        startCanvasGroup.interactable = !enable;

        panel.OpenPanel(enable);

        if (!enable && currentMenuObject)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(currentMenuObject);
        }
    }

    public void EnableChapterSelectionPanel(bool enable)
    {
    }


}

/// <summary>
/// Marked Serializable so Unity saves and shows its array when the class is used as a serialized
/// field.
/// </summary>
[Serializable]
public class GameobjectsArray
{
    public GameObject[] goArray;
}
