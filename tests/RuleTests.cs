/*
 * Checks the rules beneath the game: save serialisation and repair, skill prices and unlocks, stat
 * modifier maths, level thresholds, karma bounds, menu-key order, light-zone buffs, story gating,
 * localisation fallback and serialisable wrappers. Some tests build objects directly and call
 * their methods. Others boot the scene through GameTest's Host and then read the singletons. Node
 * finds a skill button by its GameObject name, so the upgrades panel has to be open first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using _Scripts.Extensions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the game's parts rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// The same save file name that SaveManager reads and writes in the per-test folder.
    /// </summary>
    private string SavePath => Path.Combine(DataPath, "demoSave5.b");

    /// <summary>
    /// Array.Find returns null when no button has the name, and the SkillNode access then throws.
    /// </summary>
    private static SkillNode Node(string name) =>
        System.Array.Find(Object.FindObjectsOfType<SkillBtn>(), b => b.name == name).SkillNode;

    [Fact]
    public void BinderRefusesForeignTypesInSaveBytes()
    {
        // A SaveState survives a round trip, while bytes holding another serialised type must be
        // refused with a SerializationException.
        Assert.Equal(42, SaveUtilities.DeserializeState(SaveUtilities.SerializeState(new SaveState { cash = 42 })).cash);
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, new List<string> { "x" });
        Assert.Throws<SerializationException>(() => SaveUtilities.DeserializeState(stream.ToArray()));
    }

    [Fact]
    public void UnreadableSaveIsReplacedAndOldSaveArraysResized()
    {
        Directory.CreateDirectory(DataPath);
        // Bytes that are not a save are replaced on load with a fresh state. Its first skill is 1,
        // its skills array has 50 entries, and it is written back to disk.
        File.WriteAllText(SavePath, "not a save");
        new GameObject("Save").AddComponent<SaveManager>();
        Assert.Equal(1, SaveManager.SaveState.skills[0]);
        Assert.Equal(50, SaveUtilities.DeserializeState(File.ReadAllBytes(SavePath)).skills.Length);

        // An older save with three skills and one perk entry is grown on load. Existing values
        // such as skills[2] = 3 and cash 9 stay, and the new perk slot is filled with -1.
        var old = new SaveState { skills = new[] { 1, 2, 3 }, perkIndexes = new[] { 0 }, cash = 9 };
        File.WriteAllBytes(SavePath, SaveUtilities.SerializeState(old));
        new GameObject("Save").AddComponent<SaveManager>();
        Assert.Equal(new[] { 0, -1 }, SaveManager.SaveState.perkIndexes);
        Assert.Equal(50, SaveManager.SaveState.skills.Length);
        Assert.Equal(3, SaveManager.SaveState.skills[2]);
        Assert.Equal(9, SaveManager.SaveState.cash);
    }

    [Fact]
    public void SkillNodePriceUnlockAndBugRules()
    {
        Start(false);
        // With 100 cash, Skill1 costs 6 and Skill0 is not available.
        SaveManager.Instance.AddCash(100);
        Play("click Upgrades", "wait 1");
        var damage = Node("Skill1");
        Assert.Equal(6, damage.GetPrice());
        Assert.False(Node("Skill0").IsAvailable());

        // After one purchase Skill1 costs 15, and the Skill3 node unlocks with a level value of
        // -10, which puts AiTrust at -5.
        Play("click Skill1", "wait 1");
        var bug = Node("Skill3");
        Assert.Equal(15, damage.GetPrice());
        Assert.True(bug.IsUnlocked());
        Assert.Equal(-10f, bug.GetCurrentLvlValue());
        Assert.Equal(-5f, PlayerStats.Instance.AiTrust.Value);

        // Buying Skill3 maxes it, so its price becomes -1 and AiTrust rises to 5.
        Play("click Skill3", "wait 1");
        Assert.True(bug.IsMaxed());
        Assert.Equal(-1, bug.GetPrice());
        Assert.Equal(5f, PlayerStats.Instance.AiTrust.Value);
        // Two more Skill1 buys bring Damage to 4, and a further Upgrade returns false.
        Play("click Skill1", "click Skill1");
        Assert.Equal(3f + 1f, PlayerStats.Instance.Damage.Value);
        Assert.False(Node("Skill1").Upgrade());
    }

    [Fact]
    public void BeforeDialogueHoldsThePurchaseUntilSeenEvenWithStoryOff()
    {
        Start(false);
        SaveManager.Instance.AddCash(100);
        // Clicking Skill4 first shows its before dialogue and takes no cash, even with story off.
        var screen = Play("click Upgrades", "wait 1", "click Skill4", "wait 2");
        Assert.Contains(PlayTests.Dialogue("dialogue_skill_before_0"), screen);
        Assert.Equal(100, SaveManager.SaveState.cash);
        Assert.False(DialogueManager.Instance.CheckMenuDialogue(null));

        // The second click, after the dialogue, costs 8 (100 to 92), shows the after dialogue and
        // marks it as seen.
        screen = Play("click DialogueClose", "wait 1", "click Skill4", "wait 2");
        Assert.Equal(92, SaveManager.SaveState.cash);
        Assert.Contains(PlayTests.Dialogue("dialogue_skill_after_0"), screen);
        Assert.True(SaveManager.SaveState.afterSkillDialogue[0]);
    }

    [Fact]
    public void StatAddsFlatAndPercentModifiersBySource()
    {
        // Base 10 with a flat 5 from a and 50% from b gives (10 + 5) × 1.5 = 22.5. Passing true
        // replaces a's flat 5 with 2, giving 12 × 1.5 = 18. A second 50% from b adds to the first,
        // so 12 × 2 = 24, and removing b's modifiers leaves 12.
        var stat = new Stat(10);
        object a = new object(), b = new object();
        stat.Add(5, StatModType.Flat, a);
        stat.AddPercent(50, b);
        Assert.Equal(22.5f, stat.Value);
        stat.Add(2, StatModType.Flat, a, true);
        Assert.Equal(18f, stat.Value);
        stat.AddPercent(50, b);
        Assert.Equal(24f, stat.Value);
        stat.RemoveModifiersFromSource(b);
        Assert.Equal(12f, stat.Value);
    }

    [Fact]
    public void PointsLevelBoundsAndStageCashSavedOnce()
    {
        // 2 points is level 0 and 3 points is level 1. Level 0 spans 0 to 3, level 1 spans 3 to 7,
        // and level 10 reports 72 for both bounds.
        Start(false, "click Play");
        var points = PointsManager.Instance;
        Assert.Equal(0, points.GetCurrentLevel(2));
        Assert.Equal(1, points.GetCurrentLevel(3));
        Assert.Equal((3, 7), (points.GetPrevLevelPoints(1), points.GetCurrentLevelPoints(1)));
        Assert.Equal((0, 3), (points.GetPrevLevelPoints(0), points.GetCurrentLevelPoints(0)));
        Assert.Equal((72, 72), (points.GetPrevLevelPoints(10), points.GetCurrentLevelPoints(10)));

        // Seven points reach level 2 at once and update the saved maximum.
        points.AddPoints(7, 11);
        Assert.Equal(2, SaveManager.SaveState.maxLevelReached);
        Play("key escape", "click EndRun", "wait 2");
        // After the run has ended, saving again must not add the 11 cash a second time, and points
        // added after stopping leave the session cash unchanged.
        points.SavePoints();
        points.StopPoints();
        Assert.Equal(11, SaveManager.SaveState.cash);
        points.AddPoints(5, 5);
        Assert.Equal(11, points.CurrentCash);
    }

    [Fact]
    public void KarmaIsClampedAndMappedToItsRange()
    {
        Start(false);
        var karma = KarmaManager.Instance;
        // 98 plus AddKarma is clamped to 100. At -100 with AiTrust lowered by 20, the next value
        // stays at -100.
        SaveManager.SaveState.karma = 98;
        karma.AddKarma();
        Assert.Equal(100, SaveManager.SaveState.karma);
        SaveManager.SaveState.karma = -100;
        PlayerStats.Instance.AiTrust.Add(-20, StatModType.Flat, this);
        Assert.Equal(-100, karma.GetNextKarmaValue());
        // -34 maps to index 0, both -33 and 33 map to 1, and 34 maps to 2.
        Assert.Equal(new[] { 0, 1, 1, 2 }, new[] { karma.GetKarmaIndex(-34), karma.GetKarmaIndex(-33), karma.GetKarmaIndex(33), karma.GetKarmaIndex(34) });
    }

    [Fact]
    public void MenuKeyClosesPopupThenSettingsThenPauseThenSummaryThenUpgrades()
    {
        // Escape closes one layer at a time, innermost first: the reset popup, then settings. In a
        // stage it toggles pause, after the summary it returns to the menu, and in the menu it
        // closes the upgrades panel.
        Start(false, "click Settings", "click ResetProgress", "wait 1");
        Assert.True(GenericPopup.Instance.IsOpened && MenuController.Instance.SettingsPanel.IsOpened);
        Play("key escape", "wait 1");
        Assert.False(GenericPopup.Instance.IsOpened);
        Assert.True(MenuController.Instance.SettingsPanel.IsOpened);
        Play("key escape", "wait 1");
        Assert.False(MenuController.Instance.SettingsPanel.IsOpened);

        Play("click Play", "key escape");
        Assert.True(MenuController.Instance.PausePanel.IsOpened);
        Play("key escape");
        Assert.False(MenuController.Instance.PausePanel.IsOpened);
        Play("key escape", "click EndRun", "wait 2", "key escape", "wait 1");
        Assert.True(GameManager.Instance.IsInMenu);
        Play("click Upgrades", "key escape", "wait 1");
        Assert.False(MenuController.Instance.UpgradesPanel.IsOpened);
        Assert.True(GameManager.Instance.IsInMenu);

        // The gamepad hides and locks the cursor; moving the mouse brings it back.
        UnityEngine.InputSystem.InputSystem.Press("<Gamepad>/leftStick");
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Play("point 10 10");
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void LightZoneBuffEndsWhenACompletedStageRemovesTheOrb()
    {
        // A flat 100 on LightMinionChance makes light minions spawn. Killing one drops an orb, and
        // pointing the finder at it for two seconds raises AttackRange.
        Random.InitState(5);
        Start(false);
        SpawnerStats.Instance.LightMinionChance.Add(100, StatModType.Flat, this);
        Play("click Play");
        var stats = PlayerStats.Instance;
        var before = (stats.AttackRange.Value, stats.AttackSpeed.Value);
        Object.FindObjectsOfType<LightMinionController>().First().GetDamage(1000, Vector2.zero, false);
        Play("wait 1");
        var orb = CameraController.Instance.Cam.WorldToScreenPoint(Object.FindObjectsOfType<LightOrbController>().First().transform.position);
        Play($"point {orb.x} {orb.y}", "wait 2");
        Assert.True(stats.AttackRange.Value > before.Item1);

        // Completing the stage with 100 points removes the orb, and AttackRange and AttackSpeed
        // both return to their values from before the buff.
        PointsManager.Instance.AddPoints(100, 0);
        Play("wait 1");
        Assert.Equal(before, (stats.AttackRange.Value, stats.AttackSpeed.Value));
    }

    [Fact]
    public void StoryOffSkipsMenuAndLevelDialogues()
    {
        // With story off no dialogue shows and the menu dialogue index stays -1. Level dialogues
        // are refused even at max level 5.
        var screen = Start(false, "wait 1");
        Assert.DoesNotContain("DialogueText", screen);
        SaveManager.SaveState.maxLevelReached = 5;
        Assert.False(DialogueManager.Instance.CheckLevelDialogue(null));
        Assert.Equal(-1, SaveManager.SaveState.lastMenuDialogue);
    }

    [Fact]
    public void LocalisationFallsBackToEnglishAndUnknownKeysShowTheKey()
    {
        Start(false);
        // DE is expected to return the English text, an unknown key returns the key itself, and PL
        // gives different text for the same key.
        var english = LocalisationSystem.GetTxt("max");
        TranslationManager.Instance.language = Language.DE;
        Assert.Equal(english, LocalisationSystem.GetTxt("max"));
        Assert.Equal("no_such_key", LocalisationSystem.GetTxt("no_such_key"));
        TranslationManager.Instance.language = Language.PL;
        Assert.NotEqual(english, LocalisationSystem.GetTxt("max"));
    }

    [Fact]
    public void SerializedVectorsAndColorsKeepTheirValues()
    {
        // Values keep two decimals: 1.234 becomes 1.23 and -5.678 becomes -5.68.
        var v = new SerializableVector2(new Vector2(1.234f, -5.678f));
        Assert.Equal(1.23f, v.x, 3);
        Assert.Equal(-5.68f, v.GetVector().y, 3);
        // CheckArray copies the one existing element into a three-slot array and fills the rest
        // with the given default (9, 9).
        var resized = new[] { v }.CheckArray(new SerializableVector2[3], new SerializableVector2(9, 9));
        Assert.Equal(new[] { 1.23f, 9f, 9f }, System.Array.ConvertAll(resized, e => e.x));

        // The color wrapper returns its channels to within two decimal places.
        var color = new SerializableColor { MyColor = new Color(0.5f, 0.25f, 1f, 0.8f) };
        Assert.Equal(0.5f, color.MyColor.r, 2);
        Assert.Equal(0.25f, color.MyColor.g, 2);
    }
}
