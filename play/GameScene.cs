// Stand-in for the Unity scene: builds the game's one scene in code, serialized fields wired as the editor would.
using System;
using System.Collections.Generic;
using System.Reflection;
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static class GameScene
{
    // Sets serialized fields by name, private ones too: Set(obj, "field", value, ...). Arrays are converted to the field's type.
    static T Set<T>(T o, params object[] kv)
    {
        // kv is read as name/value pairs, names at even indices and values at odd ones. An odd
        // count makes kv[i + 1] throw IndexOutOfRangeException on the last name.
        for (int i = 0; i < kv.Length; i += 2)
        {
            FieldInfo f = null;
            // Type.GetField does not return private fields declared on a base type, so the loop
            // climbs BaseType until some class declares the name. If no class does, t becomes null
            // past object and the call throws NullReferenceException.
            for (var t = o.GetType(); f == null; t = t.BaseType) f = t.GetField((string)kv[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var v = kv[i + 1];
            // Arrays are copied only when the field is an array of another type. For example, an
            // int[] going into a float[] field becomes a new float[] of the same length, with each
            // element widened by Array.Copy. Non-array values such as the List of nodes pass
            // through unchanged.
            if (v is Array a && f.FieldType.IsArray && f.FieldType != a.GetType())
            {
                var r = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
                Array.Copy(a, r, a.Length);
                v = r;
            }
            f.SetValue(o, v);
        }
        // Returns the same object so calls can nest, with one Set's result used as a value inside
        // another Set.
        return o;
    }

    static GameObject O(string name, Transform parent = null, bool active = true, int layer = 0)
    {
        // The layer is set at creation so callers can pass it in one step, as the Finder does with
        // 7.
        var g = new GameObject(name) { layer = layer };
        // With worldPositionStays false the new child keeps its own local values, and a null
        // parent leaves it at the scene root.
        g.transform.SetParent(parent, false);
        // Components added later to an inactive object do not run Awake or OnEnable until that
        // object becomes active in the hierarchy.
        g.SetActive(active);
        return g;
    }
    /// <summary>
    /// The component sits on the new object, so .transform and .gameObject on the result reach that
    /// object.
    /// </summary>
    static T C<T>(string name, Transform parent = null, bool active = true) where T : Component => O(name, parent, active).AddComponent<T>();
    /// <summary>
    /// Adds a second component to the object that already holds c.
    /// </summary>
    static T Add<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();

    // A text; with a key it is a TextLocaliserUI label.
    static TextMeshProUGUI Txt(string name, Transform parent, string key = null, string text = "")
    {
        var t = C<TextMeshProUGUI>(name, parent);
        t.text = text;
        // Only keyed texts get a TextLocaliserUI. Unkeyed ones keep their literal text, so Timer
        // starts as "0:30".
        if (key != null) Add<TextLocaliserUI>(t).localisedString.key = key;
        return t;
    }
    static Button Btn(string name, Transform parent, UnityAction click)
    {
        var b = C<Image>(name, parent).gameObject.AddComponent<Button>();
        // A null click leaves onClick empty so the caller can wire it later, as Wish, the skill
        // nodes and the perk buttons do.
        if (click != null) b.onClick.AddListener(click);
        return b;
    }
    /// <summary>
    /// Subscribes the OpenWishlist method of the WishlistBtn that sits on the button itself.
    /// </summary>
    static Button Wish(string name, Transform parent) { var b = Btn(name, parent, null); b.onClick.AddListener(Add<WishlistBtn>(b).OpenWishlist); return b; }
    // An always-active parent with AnimatedPanelsParentController over one inactive PanelAnimation child holding the content.
    static Transform Panel(string name, Transform parent, out AnimatedPanelsParentController ctl)
    {
        // Builds "<name>Panel" (active) holding an inactive "<name>Content" with the
        // PanelAnimation. The content transform is returned for filling, and callers reach the
        // outer object through .parent.
        var anim = C<PanelAnimation>(name + "Content", O(name + "Panel", parent).transform, false);
        // The controller sits on the outer object and drives a single-element panels array holding
        // the content's animation.
        ctl = Set(anim.transform.parent.gameObject.AddComponent<AnimatedPanelsParentController>(), "panels", new[] { anim });
        return anim.transform;
    }
    static T Minion<T>(string name) where T : MinionController
    {
        var g = GameObject.Asset(name);
        // Layer 6 is the layer the 1 << 6 masks select and the layer kept out of light zones.
        g.layer = 6;
        var m = g.AddComponent<T>();
        // No collider is added here, so the asset must already carry a CircleCollider2D, or this
        // line throws.
        g.GetComponent<CircleCollider2D>().radius = .3f;
        return m;
    }
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static DialogueManager.Dialogue D(string key, int level) => new() { text = new LocalisedString { key = key }, level = level };
    static Perk Pk(UpgradeType t, StatModType m, float v) => new() { UpgradeType = t, ModifierType = m, Value = v };
    /// <summary>
    /// The parent is an index into the nodes list, or -1 for the root. The extra setup runs after
    /// the common fields, so it can add to them or override them.
    /// </summary>
    static (string, int, Action<SkillDataScriptable>) Sk(string name, int parent, UpgradeType t, int[] prices, float[] values, Action<SkillDataScriptable> more = null) =>
        (name, parent, d => { d.UpgradeType = t; d.Prices = prices; d.Values = values; more?.Invoke(d); });

    /// <summary>
    /// Host.Boot passes this method to SceneManager.SceneBuilder and then loads scene 0.
    /// </summary>
    public static void Build(int index)
    {
        Physics2D.IgnoreLayerCollision(6, 8); // minions do not enter light zones
        // Light orbs (layer 8) also pass through each other.
        Physics2D.IgnoreLayerCollision(8, 8);

        // Managers kept across reloads; the copy a reload builds destroys itself in ConstantManagers.Awake.
        var cm = O("ConstantManagers").transform;
        // ConstantManagers goes on the root so that every manager created below is its child.
        Add<ConstantManagers>(cm);
        C<SaveManager>("SaveManager", cm);
        C<TranslationManager>("TranslationManager", cm);
        C<SettingsController>("SettingsController", cm);
        var music = C<MusicManager>("MusicManager", cm);
        Set(music, "source", Add<AudioSource>(music), "menuClip", Clip("menu"), "gameplayClip", Clip("gameplay"));
        var sfx = C<SfxManager>("SfxManager", cm);
        Set(sfx, "source", Add<AudioSource>(sfx));
        // Each word becomes a field name such as "collectClip" or "killClip". A word with no
        // matching SfxManager field makes Set throw.
        foreach (var n in "collect level levelExplosion levelExplosion2 summaryBar uiUpgrade virusPulse hit kill".Split(' ')) Set(sfx, n + "Clip", Clip(n));
        C<ConstantInputHandler>("ConstantInputHandler", cm);
        C<AnalyticManager>("AnalyticManager", cm);

        var stats = O("Stats");
        stats.AddComponent<PlayerStats>();
        stats.AddComponent<OtherStats>();
        stats.AddComponent<SpawnerStats>();
        var cam = C<CameraController>("Main Camera");
        // These values equal CameraController's own defaults, 5 for the menu and 6 for play.
        Set(cam, "cam", Add<Camera>(cam), "menuSize", 5f, "gameSize", 6f);

        var ai = C<AiController>("AI");
        var ring = C<PolygonGenerator>("Ring", ai.transform);
        Add<ConstantRotation>(ring);
        var glow = C<GlobalLightController>("GlobalLight", ai.transform);
        // The curve starts at 0, peaks at 1 when t is 0.3 and returns to 0 when t is 1.
        Set(glow, "lights", new[] { Add<Light2D>(glow) }, "curve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(.3f, 1), new Keyframe(1, 0)));
        // The spring is given the ring it turns, and AiController.SetProgress feeds it targets
        // between 0 and 360 degrees.
        Set(ai, "progressSpring", Set(Add<ProgressSpring>(ai), "polygonGenerator", ring), "animator", Add<Animator>(ai), "globalLight", glow,
            "shockParticle", C<ParticleSystem>("Shock", ai.transform), "collectParticle", C<ParticleSystem>("Collect", ai.transform));

        var finder = O("Finder", null, true, 7);
        // 1 << 6 = 64, a mask holding only layer 6, the minions' layer.
        Set(finder.AddComponent<FinderController>(), "minionLayers", (LayerMask)(1 << 6));
        finder.AddComponent<CircleCollider2D>().radius = .2f;
        Set(finder.AddComponent<LightRadiusSetter>(), "pointLight", finder.AddComponent<Light2D>());
        C<PlayerRangeSetter>("FinderRange", finder.transform);

        // Prefabs (assets), made fresh on every build.
        var lightOrb = GameObject.Asset("LightOrb");
        // Layer 8 is the one kept from colliding with minions and with itself.
        lightOrb.layer = 8;
        var zone = lightOrb.AddComponent<CircleCollider2D>();
        // As a trigger, the zone detects overlaps without pushing bodies.
        zone.isTrigger = true;
        var lo = Set(lightOrb.AddComponent<LightOrbController>(), "particle", C<ParticleSystem>("Particle", lightOrb.transform), "col", zone, "zoneCircle", O("Zone", lightOrb.transform).transform);
        lightOrb.AddComponent<LightZoneTrigger>();
        var virusOrb = GameObject.Asset("VirusOrb").AddComponent<VirusOrbController>();
        Set(virusOrb, "detectableLayers", (LayerMask)(1 << 6), "attackProgressImage", C<Image>("Bar", virusOrb.transform),
            "hitParticle", C<ParticleSystem>("Hit", virusOrb.transform), "zoneCircle", O("Zone", virusOrb.transform).transform);
        // Each plain, light and virus minion prefab gets the orb prefab it references before it is
        // handed to the spawner.
        var spawner = Set(C<Spawner>("Spawner"), "minionPrefab", Minion<MinionController>("Minion"),
            "lightMinionPrefab", Set(Minion<LightMinionController>("LightMinion"), "lightOrbPrefab", lo),
            "virusMinionPrefab", Set(Minion<VirusMinionController>("VirusMinion"), "virusOrbPrefab", virusOrb));
        var floating = GameObject.Asset("FloatingTxt").AddComponent<FloatingTxt>();
        Set(floating, "txt", Add<TextMeshProUGUI>(floating), "dmgColor", Color.white, "critColor", new Color(1, .3f, .2f), "dataColor", new Color(.3f, 1, .5f));
        var connector = GameObject.Asset("Connector").AddComponent<SkillTreeConnector>();
        var bar = C<Image>("Bar", connector.transform);
        Set(connector, "rect", connector.transform, "barRect", bar.transform, "img", bar);
        // The pool receives only a prefab component, which here sits on a freshly made asset
        // object.
        Set(C<DataParticlePool>("DataParticlePool"), "prefab", GameObject.Asset("DataParticle").AddComponent<DataParticleController>());

        // The GameManager exists early so its methods can serve as button listeners. Its fields
        // are filled near the end, once every target exists.
        var gm = C<GameManager>("GameManager");
        var canvas = C<Canvas>("Canvas").transform;
        // Gameplay UI starts hidden, with the menu in front.
        var gameUI = O("GameUI", canvas, false).transform;
        var timer = Txt("Timer", gameUI, null, "0:30");
        var sessionCash = Txt("SessionCash", gameUI, null, "0");
        Set(Add<CurrentCashDisplay>(sessionCash), "pointsTxt", sessionCash);

        var menu = Panel("Menu", canvas, out var menuCtl);
        Txt("MenuTitle", menu, "menu_title");
        var cash = Txt("Cash", menu);
        Set(Add<CashDisplay>(cash), "cashTxt", cash);
        // Each name is paired with its click handler, and a null handler makes the entry a
        // wishlist button.
        foreach (var (n, a) in new (string, UnityAction)[] { ("Play", gm.StartStage), ("Upgrades", gm.OpenSkillTree), ("Settings", () => gm.OpenSettings(true)),
            ("Discord", gm.OpenDiscord), ("PressKit", gm.OpenPressKit), ("Feedback", gm.OpenFeedback), ("Wishlist", null), ("Exit", gm.ExitGameBtn) })
        {
            var b = a == null ? Wish(n, menu) : Btn(n, menu, a);
            Add<ButtonDeselector>(b);
            // Only Play gets the scale animation. The other buttons get only the ButtonDeselector.
            if (n == "Play") Add<ConstantScaleAnimaiton>(b);
        }

        // Upgrades: the tree manager and tooltip live on the always-active parent, the tab controller on the animated child.
        var up = Panel("Upgrades", canvas, out var upCtl);
        // Components on up.parent stay active while the animated content is closed.
        var tree = Add<SkillTreeManager>(up.parent);
        var tip = Add<SkillPanelController>(up.parent);
        // The tab controller sits on the inactive content object, so its Awake waits until that
        // content is first activated.
        var upc = up.gameObject.AddComponent<UpgradesPanelController>();
        var upCash = Txt("UpgradesCash", up);
        Set(Add<CashDisplay>(upCash), "cashTxt", upCash);
        var treeTab = Btn("TreeTab", up, upc.OpenTree);
        var perksTab = Btn("PerksTab", up, upc.OpenBookmark);
        var perksTxt = Txt("PerksTabLabel", perksTab.transform);
        var arrows = Txt("PerkArrows", up, null, ">> <<");
        Btn("CloseUpgrades", up, gm.CloseSkillTree);
        var treePanel = O("Tree", up).transform;
        // The perks page starts hidden while the tree page is shown, so the tree is the open tab.
        var perksPanel = O("Perks", up, false);
        Txt("PerksInfo", perksPanel.transform, "perks_info");
        // These row buttons get their listeners in the final loop, once PerksManager exists.
        var perkRowBtns = new[] { Btn("PerkRow0", perksPanel.transform, null), Btn("PerkRow1", perksPanel.transform, null) };
        Set(upc, "treeBookmark", treeTab.transform, "perkBookmark", perksTab.transform, "treePanel", treePanel.gameObject, "perkPanel", perksPanel,
            "perkArrows", arrows.gameObject, "perksBtn", perksTab, "perksTxt", perksTxt, "glitchedMaterial", new Material());
        // The tooltip starts hidden, and SkillPanelController gets a handle on it and its four
        // texts.
        var tooltip = O("Tooltip", up, false).transform;
        Set(tip, "tooltip", tooltip, "nameTxt", Txt("SkillName", tooltip), "descriptionTxt", Txt("SkillDesc", tooltip), "valueTxt", Txt("SkillValue", tooltip), "priceTxt", Txt("SkillPrice", tooltip));

        // Skill assets "<Id>_<Name>" (OnValidate takes the Id from the name); parents come first.
        var connectors = O("Connectors", treePanel).transform;
        // A single material is shared by every skill button.
        var bugMaterial = new Material();
        var nodes = new List<SkillNode>();
        // Parent indices refer to positions already in nodes, so every parent is listed before its
        // children. For example, 5_Magnet with parent 4 links to 4_AttackSpeed's button.
        foreach (var (n, parent, setup) in new[] {
            Sk("0_Core", -1, UpgradeType.None, new[] { 0 }, new[] { 0f }),
            Sk("1_Damage", 0, UpgradeType.PlayerDamage, new[] { 6, 15, 30 }, new[] { 1f, 2, 3 }, d => d.eventName = "SkillDamage"),
            Sk("2_CritChance", 1, UpgradeType.PlayerCritChance, new[] { 8, 20 }, new[] { .05f, .1f }, d => { d.DisplayAsPercent = true; d.maxEventName = "SkillCritMaxed"; }),
            Sk("3_TrustBug", 1, UpgradeType.AiTrust, new[] { 10 }, new[] { 0f }, d => { d.IsBug = true; d.BugStartValue = -10; d.LevelToBug = 1; }),
            Sk("4_AttackSpeed", 0, UpgradeType.PlayerAttackSpeed, new[] { 8, 20 }, new[] { 25f, 50 }, d => { d.ModifierType = StatModType.Percent; d.beforeDialogue = new[] { 0 }; d.afterDialogue = new[] { 0 }; }),
            Sk("5_Magnet", 4, UpgradeType.PlayerAttract, new[] { 12, 30 }, new[] { 1f, 2 }) })
        {
            var data = ScriptableObject.Import(n, setup);
            var b = Btn("Skill" + data.Id, treePanel, null);
            var sb = Add<SkillBtn>(b);
            b.onClick.AddListener(sb.SkillBnt);
            // The cast requires the button's transform to be a RectTransform.
            sb.Rect = (RectTransform)b.transform;
            // x is the node's list position × 120 and y is parent × 80. For example, 2_CritChance
            // (position 2, parent 1) lands at (240, 80), and the root at (0, -80).
            sb.Rect.anchoredPosition = new Vector2(nodes.Count * 120, parent * 80);
            Set(sb, "img", b.image, "lowerImg", C<Image>("Lower", b.transform), "mainImg", C<Image>("Main", b.transform), "helperImg", C<Image>("Helper", b.transform),
                "priceTxt", Txt("Skill" + data.Id + "Price", b.transform), "btn", b, "anim", Add<Animator>(b), "bugMaterial", bugMaterial,
                "upgradeParticle", C<ParticleSystem>("Particle", b.transform), "availableColor", new Color(.3f, 1, .4f), "unlockedColor", new Color(.3f, .7f, 1),
                "lockedColor", new Color(.4f, .4f, .4f), "maxedColor", new Color(1, .85f, .2f), "bugActiveColor", new Color(1, .2f, .2f), "bugFixedColor", Color.white);
            // The root (-1) has no unlocking button, and each other node takes the SkillBtn of its
            // parent's entry.
            nodes.Add(new SkillNode { Data = data, Btn = sb, SkillToUnlockBtn = parent < 0 ? null : nodes[parent].Btn });
        }
        // The manager receives the filled List along with the connector prefab and the parent that
        // connectors go under.
        Set(tree, "nodes", nodes, "connectorPrefab", connector, "connectorsParent", connectors);

        var pause = Panel("Pause", canvas, out var pauseCtl);
        Txt("PauseTitle", pause, "paused");
        Btn("Resume", pause, gm.ClosePause);
        Btn("EndRun", pause, gm.EndRun);

        var set = Panel("Settings", canvas, out var settingsCtl);
        var sp = set.gameObject.AddComponent<SettingsPanel>();
        Txt("SettingsTitle", set, "settings");
        var musicSlider = C<Slider>("MusicVolume", set);
        musicSlider.onValueChanged.AddListener(sp.SetMusicVolume);
        var sfxSlider = C<Slider>("SfxVolume", set);
        sfxSlider.onValueChanged.AddListener(sp.SetSfxVolume);
        var reso = C<TMP_Dropdown>("Resolution", set);
        reso.onValueChanged.AddListener(sp.SetReso);
        var lang = C<TMP_Dropdown>("Language", set);
        lang.onValueChanged.AddListener(sp.SetLanguage);
        var toggles = new Toggle[3];
        var toggleSetters = new UnityAction<bool>[] { sp.SetFullscreenToggle, sp.SetVsyncToggle, sp.SetStoryToggle };
        // Names and setters line up by index: Fullscreen with SetFullscreenToggle, Vsync with
        // SetVsyncToggle, Story with SetStoryToggle. The assignment stores each toggle before its
        // listener is added.
        for (int i = 0; i < 3; i++) (toggles[i] = C<Toggle>(new[] { "Fullscreen", "Vsync", "Story" }[i], set)).onValueChanged.AddListener(toggleSetters[i]);
        // The lambda reads SaveManager.Instance at click time, not while the scene is built.
        Btn("ResetProgress", set, () => SaveManager.Instance.ResetSave());
        Btn("CloseSettings", set, () => gm.OpenSettings(false));
        Set(sp, "fullscreenToggle", toggles[0], "vsyncToggle", toggles[1], "storyToggle", toggles[2], "resoDropdown", reso, "languageDropdown", lang, "musicSlider", musicSlider, "sfxSlider", sfxSlider);

        // Summary: the count-up and karma meter run on the always-active parent.
        var sum = Panel("Summary", canvas, out var summaryCtl);
        var levelName = Txt("SummaryLevelName", sum);
        var level = Txt("SummaryLevel", sum);
        var sumCash = Txt("SummaryCash", sum, null, "0");
        var karma = Txt("Karma", sum);
        var ranges = new Transform[3];
        var effects = new KarmaEffectPanel[3];
        // Three karma ranges and three effect panels are made in matching order, and KarmaManager
        // gets the effects array.
        for (int i = 0; i < 3; i++)
        {
            ranges[i] = O("KarmaRange" + i, sum).transform;
            var t = Txt("KarmaEffect" + i, sum);
            effects[i] = Set(Add<KarmaEffectPanel>(t), "txt", t, "canvasGroup", Add<CanvasGroup>(t));
        }
        // The meter and the summary go on the always-active parent, so the count-up can run while
        // the content animates.
        var meter = Set(Add<KarmaMeterController>(sum.parent), "karmaTxt", karma, "karmaArrow", O("KarmaArrow", sum).transform, "karmaRanges", ranges);
        var summary = Set(Add<SessionSummaryPanel>(sum.parent), "cashTxt", sumCash, "lvlNameTxt", levelName, "lvlTxt", level, "progressImg", O("SummaryBar", sum).transform,
            "animCurve", AnimationCurve.EaseInOut(0, 0, 1, 1), "karmaMeter", meter);
        Btn("SummaryMenu", sum, gm.OpenMenu);
        Btn("SummaryUpgrades", sum, gm.OpenSkillTree);
        Btn("SummaryPlay", sum, gm.StartStage);

        var dlg = Panel("Dialogue", canvas, out var dialogueCtl);
        var dlgTxt = Txt("DialogueText", dlg);
        // The typewriter sits on the same object as the text it types.
        var dialogue = Set(Add<DialoguePanel>(dlg.parent), "txt", dlgTxt, "typewriter", Add<TypewriterByCharacter>(dlgTxt));
        Btn("DialogueClose", dlg, dialogue.ClosePanelBtn);
        var picker = Panel("PerkPicker", canvas, out var perkPickerCtl);
        var perkBtns = new[] { Btn("Perk0", picker, null), Btn("Perk1", picker, null) };

        // TimesUp is a bare PanelAnimation with no parent controller. GameManager drives it
        // directly through timesUpPanel.
        var timesUp = C<PanelAnimation>("TimesUp", canvas, false);
        Txt("TimesUpText", timesUp.transform, "times_up");
        // The demo end holds two pages. The demo page starts shown and the plans page hidden.
        var demoEnd = C<DemoEndPanel>("DemoEnd", canvas, false);
        var demo = O("DemoPage", demoEnd.transform);
        Txt("DemoText", demo.transform, "demo_end");
        Btn("DemoContinue", demo.transform, demoEnd.DemoContinueBtn);
        var plans = O("PlansPage", demoEnd.transform, false);
        Txt("PlansText", plans.transform, "demo_plans");
        Btn("PlansContinue", plans.transform, demoEnd.PlansContineBtn);
        Set(demoEnd, "demoPanel", demo, "plansPanel", plans);
        Set(C<FloatingTxtPool>("FloatingTxtPool", canvas), "prefab", floating);

        // The popup is active at load: its Awake hides it.
        var popup = C<GenericPopup>("Popup", canvas);
        var window = O("PopupWindow", popup.transform).transform;
        var popupTxt = Txt("PopupText", window);
        var okParent = O("PopupOk", window);
        var ok = Btn("Ok", okParent.transform, popup.ClosePopup);
        var yesNo = O("PopupYesNo", window);
        // Yes has no listener here, while No and Ok both close the popup.
        var yes = Btn("Yes", yesNo.transform, null);
        Btn("No", yesNo.transform, popup.ClosePopup);
        Set(popup, "_txt", popupTxt, "okButtonParent", okParent, "yesNoButtonsParent", yesNo, "yesButton", yes, "okButton", ok, "canvas", Add<Canvas>(popup), "popupTransform", window,
            "wishlistTransform", Wish("PopupWishlist", popup.transform).transform, "bg", Add<Image>(popup));

        Set(gm, "spawner", spawner, "gameUI", gameUI.gameObject, "demoEndPanel", demoEnd.gameObject, "sessionPanel", summary, "timesUpPanel", timesUp,
            "startCanvasGroup", Add<CanvasGroup>(menu.parent));
        Set(Add<MenuController>(gm), "menuPanel", menuCtl, "upgradesPanel", upCtl, "pausePanel", pauseCtl, "settingsPanel", settingsCtl,
            "summaryPanel", summaryCtl, "dialoguePanel", dialogueCtl, "perkPickerPanel", perkPickerCtl);
        Set(Add<KarmaManager>(gm), "effectPanels", effects);
        // Ten increasing point thresholds are stored in the progress asset.
        Set(Add<PointsManager>(gm), "progress", ScriptableObject.Import<ProgressScriptable>("Progress", p => p.points = new[] { 3, 7, 12, 18, 25, 33, 42, 52, 62, 72 }));
        Set(Add<TimerManager>(gm), "timerTxt", timer);
        // CheckMenuDialogue takes these in order and stops at the first whose level exceeds
        // maxLevelReached. At level 0 both intros (-1) show, and "dialogue_menu_upgrades" waits
        // for level 1. Level dialogues go to the first entry above the last one shown: reaching 6
        // from 0 shows level 1 first, then 5 on the next check.
        Set(Add<DialogueManager>(gm), "dialoguePanel", dialogue,
            "menuDialogues", new[] { D("dialogue_intro_0", -1), D("dialogue_intro_1", -1), D("dialogue_menu_upgrades", 1), D("dialogue_menu_end", 10) },
            "levelDialogues", new[] { D("dialogue_level_1", 1), D("dialogue_level_5", 5), D("dialogue_level_10", 10) },
            "beforeSkillDialogues", new[] { new LocalisedString { key = "dialogue_skill_before_0" } },
            "afterSkillDialogues", new[] { new LocalisedString { key = "dialogue_skill_after_0" } });
        // Row 0 unlocks at level 1 and row 1 at level 5, and each row offers two perks.
        var perks = Set(Add<PerksManager>(gm), "upgradesPanel", upc, "perkTxts", new[] { Txt("Perk0Name", perkBtns[0].transform), Txt("Perk1Name", perkBtns[1].transform) }, "perkRows", new[] {
            new PerkRow { UnlockLvl = 1, Perks = new[] { Pk(UpgradeType.PlayerDamage, StatModType.Flat, 1), Pk(UpgradeType.PlayerAttackSpeed, StatModType.Percent, 20) } },
            new PerkRow { UnlockLvl = 5, Perks = new[] { Pk(UpgradeType.DataPrice, StatModType.Flat, 1), Pk(UpgradeType.SessionTime, StatModType.Flat, 5) } } });
        for (int i = 0; i < 2; i++)
        {
            // A for loop has a single i shared by all closures, so without this copy every
            // listener would see i == 2 after the loop.
            int n = i;
            perkRowBtns[n].onClick.AddListener(() => perks.OpenPerkPicker(n));
            perkBtns[n].onClick.AddListener(() => perks.PickPerk(n));
        }
    }
}
