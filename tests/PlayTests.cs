/*
 * Drives the booted scene through the shared Host with text commands such as click, key, wait,
 * point, hover, leave and set, then checks the text screen the Host returns, the static singletons
 * and the save file. Each test starts from the fresh engine and save folder that GameTest sets up.
 * Start with story false writes the disableStory preference before boot, so dialogues stay out of
 * the way. Aim and PlayStage turn a minion's world position into a screen point so the finder hits
 * it, which lets a stage score points without calling game code directly. Fixed Random seeds keep
 * the spawns, and so the scores, the same on each run.
 */
using System.IO;
using System.Linq;
using EasyGameData.Editor;
using UnityEngine;
using Xunit;

/// <summary>
/// Each part of the game played through the scene the host builds, as a player would.
/// </summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Looks text up the same way the game does, so assertions follow the current language instead
    /// of hard-coded strings.
    /// </summary>
    private static string Txt(string key) => LocalisationSystem.GetTxt(key);
    // A shown dialogue starts with its first line.
    internal static string Dialogue(string key) => "DialogueText: " + LocalisationSystem.GetTxt(key).Split('|')[0];

    // Points the finder at a live minion, as a player aims.
    private void Aim()
    {
        // First throws when no minion is alive, so a stage must have spawned one before aiming;
        // only the first one found is targeted.
        var minion = Object.FindObjectsOfType<MinionController>().First();
        // The scene camera maps the world position to pixels, which the point command takes as x
        // and y.
        var screen = CameraController.Instance.Cam.WorldToScreenPoint(minion.transform.position);
        Host.Run($"point {screen.x} {screen.y}");
    }

    /// <summary>
    /// Plays about ten seconds of a stage as twenty half-second waits, aiming again before each
    /// wait so the finder follows whichever minion is found first at that moment.
    /// </summary>
    private void PlayStage()
    {
        Play("click Play");
        for (int i = 0; i < 20; i++) { Aim(); Host.Run("wait 0.5"); }
    }

    [Fact]
    public void StartsInTheMenuWithSaveSettingsLanguageAndIntro()
    {
        // Resolution index 0 should give a width of 1280 pixels, and the stored language should
        // show the menu title in that language when booting with story on.
        PlayerPrefs.SetInt("resoIndex", 0);
        PlayerPrefs.SetInt("language", (int)Language.PL);
        var screen = Start(true, "wait 3");
        // Booting alone must create the save file in the per-test persistent data folder.
        Assert.True(File.Exists(Path.Combine(DataPath, "demoSave5.b")));
        Assert.Equal(1280, UnityEngine.Screen.width);
        Assert.Contains("MenuTitle: Menu główne", screen);
        Assert.Contains(Dialogue("dialogue_intro_0"), screen);
        Assert.Contains("[Play]", screen);
    }

    [Fact]
    public void StageHitsMinionsCollectsDataAndEndsInSummary()
    {
        // A fixed seed makes the spawns, and so the points PlayStage earns, repeat from run to
        // run.
        Random.InitState(2);
        Start(false);
        PlayStage();
        var screen = Host.Screen();
        // After ten seconds of play the timer should read between 0:10 and 0:29. A further 20.5
        // seconds runs it out and shows the times-up text, and three more seconds bring up the
        // summary.
        Assert.Matches(@"Timer: 0:[12]\d", screen);
        Assert.True(PointsManager.Instance.CurrentPoints > 0);
        Assert.Contains("SessionCash: " + PointsManager.Instance.CurrentCash, screen);
        Assert.Contains("TimesUpText", Play("wait 20.5"));
        Assert.Contains("[SummaryMenu]", Play("wait 3"));
    }

    [Fact]
    public void SummaryCountsUpAndSavesTheStageCashOnce()
    {
        Random.InitState(3);
        Start(false);
        PlayStage();
        // Level and cash are read before ending the run so the summary can be compared with what
        // the stage earned.
        int cash = PointsManager.Instance.CurrentCash, level = PointsManager.Instance.GetCurrentLevel(PointsManager.Instance.CurrentPoints);
        var screen = Play("key escape", "click EndRun", "wait 2");
        Assert.Contains($"SummaryLevel: {level}/10", screen);
        Assert.Contains("SummaryCash: " + cash, screen);
        // The summary shows karma as its localised label followed by 5.
        Assert.Contains("Karma: " + Txt("karma") + ": 5", screen);
        // Back in the menu the cash shown and the saved cash both equal the stage cash, which
        // shows it was added once and not twice.
        Assert.Contains("Cash: " + cash, Play("click SummaryMenu", "wait 1"));
        Assert.Equal(cash, SaveManager.SaveState.cash);
    }

    [Fact]
    public void LevelTenCompletesWithDemoEndFirstThenSummary()
    {
        // Adding 100 points at once reaches level 10. The first time, the demo end screen comes
        // before the plans screen and the summary, and the save records the demo as completed.
        Start(false, "click Play");
        PointsManager.Instance.AddPoints(100, 0);
        Assert.Contains("[DemoContinue]", Play("wait 4"));
        Assert.Contains("[SummaryMenu]", Play("click DemoContinue", "click PlansContinue", "wait 2"));
        Assert.True(SaveManager.SaveState.demoCompleted);
        Assert.Equal(10, SaveManager.SaveState.maxLevelReached);

        // A second run to level 10 skips the demo text because demoCompleted is already set, and
        // goes straight to a 10/10 summary.
        Play("click SummaryPlay");
        PointsManager.Instance.AddPoints(100, 0);
        var screen = Play("wait 6");
        Assert.DoesNotContain("DemoText", screen);
        Assert.Contains("SummaryLevel: 10/10", screen);
    }

    [Fact]
    public void PauseFreezesTimeThenResumeAndEndRun()
    {
        // One second of play, then pause: the timer stays at 0:29 through two paused seconds
        // because the time scale is 0.
        var paused = Start(false, "click Play", "wait 1", "key escape", "wait 2");
        Assert.Contains("[Resume]", paused);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Timer: 0:29", paused);
        Play("click Resume");
        Assert.Equal(1, Time.timeScale);
        // Ending the run from the pause menu leads to the summary and leaves the game out of play.
        Assert.Contains("[SummaryMenu]", Play("key escape", "click EndRun", "wait 2"));
        Assert.False(GameManager.Instance.IsInGame);
    }

    [Fact]
    public void SkillTreeSellsUnlocksAndChangesStats()
    {
        Start(false);
        // With 20 cash, the first skill costs 6 and the second skill stays hidden until the first
        // is bought.
        SaveManager.Instance.AddCash(20);
        var screen = Play("click Upgrades", "wait 1");
        Assert.Contains("Skill1Price: 6", screen);
        Assert.DoesNotContain("[Skill2]", screen);

        // Buying leaves 14 cash, sets Damage to 2 and reveals Skill2. Hovering Skill2 shows its
        // name and its 0% to 5% step, and leaving hides the tooltip.
        screen = Play("click Skill1", "wait 1");
        Assert.Equal(14, SaveManager.SaveState.cash);
        Assert.Equal(2f, PlayerStats.Instance.Damage.Value);
        Assert.Contains("[Skill2]", screen);
        Assert.Contains("SkillName: " + Txt("skill_name_2"), Play("hover Skill2"));
        Assert.Contains("SkillValue: 0% -> 5%", Host.Screen());
        Assert.DoesNotContain("SkillName", Play("leave Skill2"));
        Assert.Contains("[Play]", Play("click CloseUpgrades", "wait 1"));
    }

    [Fact]
    public void PerksTabUnlocksWithPopupAndGlitchAndPerksApply()
    {
        // Before any level is reached the perks tab is locked, and its label asks for level 1,
        // with the X in the reachLvl text replaced by the number.
        var screen = Start(false, "click Upgrades", "wait 1");
        Assert.Contains("[PerksTab] (locked)", screen);
        Assert.Contains("PerksTabLabel: " + Txt("aiPerks") + " " + Txt("reachLvl").Replace("X", "1"), screen);

        // Reaching level 1 makes the next opening of the upgrades panel show the unlock popup and
        // the glitch state on the tab.
        SaveManager.Instance.SetMaxLevelReached(1);
        screen = Play("click CloseUpgrades", "wait 1", "click Upgrades", "wait 1");
        Assert.Contains("PopupText: " + Txt("aiPerks") + " " + Txt("unlocked"), screen);
        Assert.Contains("[PerksTab] (glitch)", screen);
        screen = Play("click Ok", "wait 1", "click PerksTab", "wait 1");
        Assert.Contains("PerksInfo", screen);
        Assert.DoesNotContain("PopupText", screen);

        // PerkRow1 offers no choice at this point, PerkRow0 lists its perks, and escape closes the
        // row without choosing.
        Assert.DoesNotContain("[Perk0]", Play("click PerkRow1", "wait 1"));
        Assert.Contains("Perk1Name: " + Txt("perk_0_1"), Play("click PerkRow0", "wait 1"));
        Assert.DoesNotContain("[Perk0]", Play("key escape", "wait 1"));
        // Choosing Perk0 closes the row and stores index 0 for row 0. Once the panel closes,
        // Damage reads 2.
        screen = Play("click PerkRow0", "wait 1", "click Perk0", "wait 1");
        Assert.DoesNotContain("[Perk0]", screen);
        Assert.DoesNotContain("PerkArrows", screen);
        Assert.Equal(0, SaveManager.SaveState.perkIndexes[0]);
        Play("click CloseUpgrades");
        Assert.Equal(2f, PlayerStats.Instance.Damage.Value);
    }

    [Fact]
    public void SettingsAreStoredAppliedAndShownAgain()
    {
        // Each setting is changed through the panel. Closing and reopening the panel checks that
        // each value is shown again from storage and also applied: resolution index 1 gives 1600
        // pixels, and language index 1 is shown as PL.
        Start(false, "click Settings", "wait 1", "set MusicVolume 0.2", "set Resolution 1", "set Fullscreen false", "set Vsync true", "set Language 1");
        var screen = Play("click CloseSettings", "wait 1", "click Settings", "wait 1");
        Assert.Contains("MusicVolume = 0.2", screen);
        Assert.Contains("Resolution = 1600x900", screen);
        Assert.Contains("Fullscreen = false", screen);
        Assert.Contains("Language = PL", screen);
        Assert.Contains("SettingsTitle: Ustawienia", screen);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("musicVolume"));
        Assert.Equal(1600, UnityEngine.Screen.width);
        Assert.False(UnityEngine.Screen.fullScreen);
        Assert.Equal(1, QualitySettings.vSyncCount);
    }

    [Fact]
    public void DialoguesShowOnceInOrderAndContinue()
    {
        // With story on, the intro dialogues show one after another, and closing the last one
        // stores index 1 as the last menu dialogue.
        Start(true);
        Assert.Contains(Dialogue("dialogue_intro_1"), Play("click DialogueClose", "wait 2"));
        Assert.DoesNotContain("DialogueText", Play("click DialogueClose", "wait 1"));
        Assert.Equal(1, SaveManager.SaveState.lastMenuDialogue);

        // Three points reach level 1, so ending the run shows that level's dialogue, followed by
        // the upgrades dialogue back in the menu.
        Play("click Play");
        PointsManager.Instance.AddPoints(3, 0);
        Assert.Contains(Dialogue("dialogue_level_1"), Play("key escape", "click EndRun", "wait 3"));
        Assert.Contains(Dialogue("dialogue_menu_upgrades"), Play("click DialogueClose", "wait 2"));
        Assert.DoesNotContain("DialogueText", Play("click DialogueClose", "wait 1"));
    }

    [Fact]
    public void MenuKeyOpensQuitPromptAndYesQuits()
    {
        // Escape in the menu opens the quit prompt. A second escape closes it, a third, 0.2
        // seconds later, opens it again, and a fourth closes it.
        Assert.Contains("PopupText: " + Txt("quit_game_popup"), Start(false, "key escape", "wait 1"));
        Assert.Contains("[Yes]", Play("key escape", "wait 0.2", "key escape", "wait 1"));
        Assert.DoesNotContain("[Yes]", Play("key escape", "wait 1"));
        // Confirming the Exit prompt sets the host's quit flag.
        Play("click Exit", "click Yes");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void ResetProgressReloadsTheSceneOnAFreshSave()
    {
        Start(false);
        // The manager is kept so the test can show that the reload created a new instance.
        var oldManager = GameManager.Instance;
        SaveManager.Instance.AddCash(50);
        // Resetting with 50 cash must zero the cash in memory, on screen and in the save file read
        // back from disk.
        var screen = Play("click Settings", "click ResetProgress", "wait 1", "click Yes", "wait 1");
        Assert.Equal(0, SaveManager.SaveState.cash);
        Assert.NotSame(oldManager, GameManager.Instance);
        Assert.Contains("Cash: 0", screen);
        Assert.Equal(0, SaveUtilities.DeserializeState(File.ReadAllBytes(Path.Combine(DataPath, "demoSave5.b"))).cash);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        // OpenURL prints to the console, which GameTest redirects into Output, so each link's
        // address is looked for in that text.
        Start(false, "click Discord", "click PressKit", "click Feedback", "click Wishlist");
        var output = Output.ToString();
        foreach (var url in new[] { "community.example/invite", "presskit.example/folder", "feedback.example/form", "store.steampowered.com" })
            Assert.Contains("OpenURL: https://" + url, output);
    }

    [Fact]
    public void FileSaverWritesScriptsAndJsonAndReadsJsonBack()
    {
        // FileSaver works with paths relative to the current directory, so the test moves into the
        // per-test folder. The finally block restores the old directory for the tests that follow,
        // which run one at a time.
        var cwd = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(DataPath);
        Directory.SetCurrentDirectory(DataPath);
        try
        {
            FileSaver.SaveScript("Items", "Item", "class Item {}");
            FileSaver.SaveJson("Items", "{\"a\":1}");
            Assert.True(File.Exists("Assets/Resources/EasyGameData/Items/Item.cs"));
            Assert.Equal("{\"a\":1}", FileSaver.GetJson("Items"));
            // Clearing before fetching removes the whole EasyGameData folder under
            // Assets/Resources.
            FileSaver.ClearDataBeforeFetching();
            Assert.False(Directory.Exists("Assets/Resources/EasyGameData"));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }
    }

    [Fact]
    public void VisualsFollowTheGame()
    {
        Start(false, "click Upgrades", "wait 1");
        // Once the panel has opened, the first skill tree connector found should be between 140
        // and 150 wide.
        Assert.InRange(((RectTransform)Object.FindObjectsOfType<SkillTreeConnector>()[0].transform).sizeDelta.x, 140f, 150f);
        Play("click CloseUpgrades", "wait 2");
        // Two seconds in the menu should have moved the rotating and scaling objects away from
        // their rest state.
        Assert.NotEqual(0f, Object.FindObjectsOfType<ConstantRotation>()[0].transform.rotation.eulerAngles.z);
        Assert.NotEqual(Vector3.one, Object.FindObjectsOfType<ConstantScaleAnimaiton>()[0].transform.localScale);
        SaveManager.Instance.AddCash(7);
        // Clicking a link and then leaving it must clear the selected object, and the cash display
        // must pick up the 7 added.
        Assert.Contains("Cash: 7", Play("click Discord", "leave Discord"));
        Assert.Null(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        Play("click Play");
        // In a stage, the finder's light radius matches the LightRange stat.
        Assert.Equal(PlayerStats.Instance.LightRange.Value, FinderController.Instance.GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius);
        PointsManager.Instance.AddPoints(5, 4);
        // The 4 cash added shows on the session counter after 0.3 seconds. The global light's
        // intensity and the polygon's end angle are then expected to be positive, with 30 floating
        // texts in the scene.
        Assert.Contains("SessionCash: 4", Play("wait 0.3"));
        Assert.True(Object.FindObjectsOfType<GlobalLightController>()[0].GetComponent<UnityEngine.Rendering.Universal.Light2D>().intensity > 0);
        Assert.True(Object.FindObjectsOfType<PolygonGenerator>()[0].endAngle > 0);
        Assert.Equal(30, Object.FindObjectsOfType<FloatingTxt>().Length);
    }
}
