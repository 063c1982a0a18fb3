// Shared test helpers: each test starts from a fresh engine, store, toy and analytics service,
// builds the objects of the scene it exercises and runs frames on the virtual clock.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Headless;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates a new instance of the test class for each test and disposes it afterwards. So the
/// constructor resets the shared static state before every test, and Dispose checks what was
/// thrown. Parallel runs are disabled for the assembly because the engine loop, PlayerPrefs and the
/// toy interface are static and shared.
/// </summary>
public abstract class AppTest : IDisposable
{
    /// <summary>
    /// The file lies beside the test binaries. Restart points PlayerPrefs at it, so every test and
    /// every restart within a test use the same file.
    /// </summary>
    static readonly string prefsFile = Path.Combine(AppContext.BaseDirectory, "TestPlayerPrefs.txt");

    protected AppTest()
    {
        Restart();
        // Saving right after clearing empties the file on disk too. A Restart later in this test
        // therefore cannot read back keys that an earlier test left there.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Prime31.Localytics.Reset();
        BluetoothLEHardwareInterface.Reset();
        Application.systemLanguage = SystemLanguage.English;
        AudioListener.volume = 1f;
        // With a fixed seed, the game's random draws repeat in the same order from run to run.
        UnityEngine.Random.InitState(1);
    }

    /// <summary>What a message, coroutine or Invoke threw fails the test, as Unity would log it.</summary>
    public void Dispose()
    {
        // The exceptions are copied before Reset, and Reset runs before the assertion. A failing
        // test still leaves the engine reset for the next one, and the copy keeps what was thrown.
        Exception[] thrown = EngineLoop.Exceptions.ToArray();
        EngineLoop.Reset();
        Assert.Empty(thrown);
    }

    /// <summary>A new start of the player after a quit: no objects, singletons unset, PlayerPrefs read back from their file.</summary>
    protected static void Restart()
    {
        // The check comes before Reset, so anything thrown before a restart in the middle of a
        // test fails that test here.
        Assert.Empty(EngineLoop.Exceptions);
        EngineLoop.Reset();
        Application.Quit();
        // Static flags of the game's own classes are cleared by reflection. A public static bool
        // field named created, declared on a type, is set to false. Each type whose direct base is
        // MonoSingleton<T> also has that base's instance and created fields reset.
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            // Open generic types are skipped because the static fields of a type with unbound
            // parameters cannot be set through reflection.
            if (t.ContainsGenericParameters) continue;
            FieldInfo created = t.GetField("created", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            // The type check leaves alone a field named created that is not a bool.
            if (created != null && created.FieldType == typeof(bool)) created.SetValue(null, false);
            Type singleton = t.BaseType;
            // Only the direct base is inspected. For a class X deriving from MonoSingleton<X>, the
            // closed type MonoSingleton<X> holds that singleton's own statics, because each closed
            // generic type has its own copy of its static fields.
            if (singleton != null && singleton.IsGenericType && singleton.GetGenericTypeDefinition() == typeof(MonoSingleton<>))
            {
                // instance is looked up as non-public and created as public, both on the closed
                // base type. The null target is used because they are static.
                singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                singleton.GetField("created").SetValue(null, false);
            }
        }
        // Set after the reset and quit, so the next PlayerPrefs access uses the test file. The
        // constructor empties that file, while a Restart inside a test keeps what was saved.
        PlayerPrefs.filePath = prefsFile;
    }

    /// <summary>Opens the first scene as the start does and runs its first second.</summary>
    protected static GameManager Launch()
    {
        AppStart.Launch();
        return GameManager.Instance;
    }

    /// <summary>Builds a scene object: the component's inspector fields are wired before Awake, as a scene loads.</summary>
    protected static T Build<T>(string name, Action<T> wire = null) where T : Component
    {
        // The object is inactive when the component is added, so Awake waits until SetActive(true)
        // below, after wire has set the fields. In Unity, a component added to an inactive object
        // is woken when the object is first activated.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        if (wire != null) wire(component);
        go.SetActive(true);
        return component;
    }

    protected static void Run(float seconds) { EngineLoop.Run(seconds); }

    /// <summary>What the toy received since the last call, one write each as hex ("50 8D"); keepalives left out unless asked.</summary>
    protected static System.Collections.Generic.List<string> ToyReceived(bool keepalives = false)
    {
        // BitConverter gives "50-8D", and the dashes become spaces. ConvertAll builds a new list,
        // so clearing the record right after does not empty the result, and the next call reports
        // only later writes.
        var received = BluetoothLEHardwareInterface.Written().ConvertAll(w => BitConverter.ToString(w).Replace('-', ' '));
        BluetoothLEHardwareInterface.writes.Clear();
        // Keepalives are recognised by the formatted text, so only a write of exactly these two
        // bytes is dropped.
        return keepalives ? received : received.FindAll(w => w != "50 8D");
    }

    /// <summary>A sequence packet (0x17, type, id low, id high): the start the toy receives, or the end it reports.</summary>
    protected static byte[] Sequence(BLECodes.SequenceType type, int id) { return new byte[] { 23, (byte)type, (byte)(id & 0xff), (byte)(id >> 8) }; }

    /// <summary>The toy sends a packet; the frame that delivers it is run.</summary>
    protected static void ToySends(params byte[] packet)
    {
        BluetoothLEHardwareInterface.Notify(packet);
        // Only one frame is stepped, so reactions that the game spreads over several frames still
        // need Run after this.
        EngineLoop.Step();
    }

    // ---- The programming scene (its objects, built as the scene holds them; drags as the event system sends them)

    /// <summary>Opens the programming scene as a mode button does: the scene loads, its objects are built, its first frames run.</summary>
    protected static ProgramController OpenProgrammingScene(Action<PMSceneController> wire = null)
    {
        Application.LoadLevel("ProgrammingScene");
        // One frame after LoadLevel lets the load take effect before the scene's objects are
        // built.
        EngineLoop.Step();
        ProgramController program = BuildProgrammingScene(wire);
        // Half a second of frames lets the new controllers start, and their opening work runs
        // before the test acts.
        Run(0.5f);
        return program;
    }

    /// <summary>Builds the programming scene's objects with the inspector fields its controllers read; wire may set
    /// more on the scene controller (the mission prefabs). Returns the ProgramController of Canvas/Program.</summary>
    protected static ProgramController BuildProgrammingScene(Action<PMSceneController> wire = null)
    {
        // The canvas stays inactive while its tree is built and is activated at the end. As a
        // result, no component under it wakes before the whole hierarchy and its inspector fields
        // exist.
        GameObject canvas = new GameObject("Canvas", typeof(Canvas));
        canvas.SetActive(false);
        GameObject program = Child(canvas, "Program");
        GameObject scrollview = Child(program, "Scrollview", typeof(ScrollRect), typeof(WorkspaceController));
        GameObject content = Child(scrollview, "Content");
        scrollview.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
        // The row comes from a resource prefab instantiated directly under Content. Its clone name
        // is replaced so that it can be found by the plain name NewRow.
        GameObject newRow = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Programming/NewRow"), content.transform);
        newRow.name = "NewRow";
        // InterruptBreak exists in the content but starts hidden.
        Child(content, "InterruptBreak").SetActive(false);

        GameObject buttons = Child(canvas, "Buttons");
        GameObject trash = Child(buttons, "TrashButton", typeof(Image), typeof(Button), typeof(BoxCollider2D), typeof(DropInTrash));
        // The trash button sits at (1000, 1000) with a 100 by 100 collider, covering 950 to 1050
        // on each axis. The drags in DropFromPalette, at x -1000 and at the origin, never reach
        // it.
        trash.transform.position = new Vector3(1000f, 1000f, 0f);
        trash.GetComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
        GameObject save = Child(buttons, "SaveButton", typeof(Image), typeof(Button));
        Button send = Child(buttons, "SendToToyButton", typeof(Image), typeof(Button)).GetComponent<Button>();
        // The label gets a font object, which the text component does not have on its own.
        Child(send.gameObject, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().font = new TextMeshProFont();
        Button preview = Child(buttons, "PreviewButton", typeof(Image), typeof(Button)).GetComponent<Button>();
        Child(preview.gameObject, "Outline", typeof(Image));
        Child(preview.gameObject, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().font = new TextMeshProFont();

        GameObject menus = Child(canvas, "MenuScrollviews");
        GameObject blocksView = Child(menus, "BlocksScrollview", typeof(ScrollRect));
        GameObject blocks = Child(blocksView, "Content", typeof(VerticalLayoutGroup), typeof(AnchorsScrollviewContent));
        GameObject savedView = Child(menus, "SavedProgramsScrollview", typeof(ScrollRect));
        GameObject saved = Child(savedView, "Content", typeof(SavedProgramsScrollviewContent));
        // EngineLoop.Prefab is given a builder function, not a built object. The drag prefab is a
        // separate root object and not a child of the item, so it stays out of the item's own
        // hierarchy.
        blocks.GetComponent<AnchorsScrollviewContent>().contentPrefab = EngineLoop.Prefab(() =>
        {
            GameObject item = new GameObject("MenuBlockPrefab", typeof(Image), typeof(DragMe));
            Child(item, "Block", typeof(Image), typeof(Button));
            item.GetComponent<DragMe>().objPrefab = new GameObject("MenuBlockDragPrefab");
            Child(item.GetComponent<DragMe>().objPrefab, "Icon", typeof(Image));
            return item;
        });
        saved.GetComponent<SavedProgramsScrollviewContent>().contentPrefab = EngineLoop.Prefab(() =>
        {
            GameObject item = new GameObject("SavedProgramPrefab", typeof(Image), typeof(DragProgram), typeof(SavedProgramMenuItem));
            Child(item, "Icon", typeof(Image));
            item.GetComponent<DragProgram>().objPrefab = new GameObject("SavedProgramDragPrefab");
            Child(item.GetComponent<DragProgram>().objPrefab, "Icon", typeof(Image));
            return item;
        }).GetComponent<SavedProgramMenuItem>();

        AnchorsController anchors = Child(canvas, "Anchors", typeof(AnchorsController)).GetComponent<AnchorsController>();
        // Six anchors named 0 to 5 are created in index order, each with an Image, a Button and an
        // Anchor, and the array keeps that order.
        anchors.anchors = Enumerable.Range(0, 6).Select(i => Child(anchors.gameObject, i.ToString(), typeof(Image), typeof(Button), typeof(Anchor)).GetComponent<Anchor>()).ToArray();
        anchors.anchorsContent = (RectTransform)blocks.transform;
        anchors.blocksScrollview = blocksView;
        anchors.savedProgramsScrollview = savedView;

        GameObject popups = Child(canvas, "Popups");
        // The order of names fixes the indices used below: 0 is the clear-workspace popup, 1 the
        // no-more-space popup and 2 the overwrite popup. All three start hidden.
        GameObject[] popup = new[] { "ClearWorkspacePopup", "NoMoreSpacePopup", "OverwriteSavedProgramPopup" }.Select(n => Child(popups, n)).ToArray();
        foreach (GameObject p in popup) p.SetActive(false);

        GameObject digitsClose = Child(canvas, "DigitsBackgroundButton", typeof(Button));
        digitsClose.SetActive(false);
        // The panel and its background button are hidden. The panel keeps a reference to the
        // button so the two can be shown together.
        DigitButtonsPanel digits = Child(canvas, "DigitButtonsPanel", typeof(DigitButtonsPanel)).GetComponent<DigitButtonsPanel>();
        digits.gameObject.SetActive(false);
        digits.digitsBackgroundButton = digitsClose;
        digits.digitsBackground = Child(digits.gameObject, "DigitsBackground", typeof(Image)).GetComponent<Image>();
        // Nine children are named and labelled 1 to 9; there is no 0 child.
        for (int i = 1; i <= 9; i++) Child(digits.digitsBackground.gameObject, i.ToString(), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = i.ToString();

        PMHelpOverlayController help = Child(canvas, "HelpOverlay", typeof(PMHelpOverlayController)).GetComponent<PMHelpOverlayController>();
        help.gameObject.SetActive(false);
        help.blocksScrollview = blocksView;
        help.programmingBlocks = Child(help.gameObject, "ProgrammingBlocks");
        help.savedPrograms = Child(help.gameObject, "SavedPrograms");
        help.save = Child(help.gameObject, "Save");
        help.openSavedPrograms = Child(help.gameObject, "OpenSavedPrograms");
        help.missionInstructions = Child(help.gameObject, "MissionInstructions");
        help.hint = Child(help.gameObject, "Hint");
        // Each callout gets an Arrow child and a Label with a Text child. The lambda returns the
        // callout's root, not its label.
        Func<string, GameObject> callout = n => { GameObject c = Child(help.gameObject, n); Child(c, "Arrow"); Child(Child(c, "Label"), "Text", typeof(TextMeshProUGUI)); return c; };
        help.instruction = callout("Instruction");
        help.missionDetails = callout("MissionDetails");
        help.backButton = Child(help.gameObject, "BackButton", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

        MissionsInstructionsController hints = Child(canvas, "MissionInstructions", typeof(MissionsInstructionsController)).GetComponent<MissionsInstructionsController>();
        hints.gameObject.SetActive(false);
        hints.tutorial1 = Child(hints.gameObject, "Tutorial1");
        hints.tutorial1b = Child(hints.gameObject, "Tutorial1b");
        hints.tutorial1c = Child(hints.gameObject, "Tutorial1c");
        hints.tutorial2 = Child(hints.gameObject, "Tutorial2");
        hints.tutorial3 = Child(hints.gameObject, "Tutorial3");

        // The controller is added while the canvas is inactive. Its fields are set next, before
        // the canvas is activated at the end.
        ProgramController controller = program.AddComponent<ProgramController>();
        controller.savedProgramContent = saved.GetComponent<SavedProgramsScrollviewContent>();
        controller.newRow = newRow;
        controller.clearWorkspacePopup = popup[0];
        controller.noMoreSpacePopup = popup[1];
        controller.overwriteSavedProgramPopup = popup[2];
        controller.digitButtonsPanel = digits.gameObject;
        // Each clip gets its own name, so the three sound effects can be told apart.
        controller.movementSfx = new AudioClip { name = "MovementSfx" };
        controller.shuffleSfx = new AudioClip { name = "ShuffleSfx" };
        controller.headTurnSfx = new AudioClip { name = "HeadTurnSfx" };

        // The scene controller is a separate root object built with Build. It is activated inside
        // Build, so it wakes while the canvas and everything on it are still inactive. Wire runs
        // last, so it can override the fields set here.
        Build<PMSceneController>("PMSceneController", scene =>
        {
            scene.anchorController = anchors;
            scene.saveButton = save;
            scene.sendToToyButton = send;
            scene.previewButton = preview;
            scene.helpOverlay = help.gameObject;
            scene.missionInstructionController = hints;
            if (wire != null) wire(scene);
        });
        // Activating the canvas last wakes the whole tree at once, after the scene controller.
        canvas.SetActive(true);
        return controller;
    }

    /// <summary>A scene object under parent, its components added while the scene is not yet active.</summary>
    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // The object is inactive while its components are added, so their Awake waits for
        // SetActive(true). With worldPositionStays false, the new object keeps its zero local
        // position under the parent. If the parent is inactive, the child stays inactive in the
        // hierarchy until that parent is activated.
        go.SetActive(false);
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        go.SetActive(true);
        return go;
    }

    /// <summary>Pointer data of a sideways drag of the dragged object at a screen position.</summary>
    protected static PointerEventData DragData(GameObject dragged, Vector2 position)
    {
        return new PointerEventData(EventSystem.current) { pointerDrag = dragged, position = position, delta = new Vector2(10f, 0f) };
    }

    /// <summary>Drags the palette's block from the palette into the workspace and drops it on target, as the event system calls the handlers.</summary>
    protected static void DropFromPalette(BlockID id, RowUI target)
    {
        // First throws when no palette item has this block id, so the palette must already show
        // the block.
        DragMe item = UnityEngine.Object.FindObjectsOfType<DragMe>().First(d => d.draggedBlockID == id);
        // The drag starts at x -1000, left of the workspace, and moves to the origin before the
        // drop. The drop goes straight to target and is not found by position.
        PointerEventData data = DragData(item.gameObject, new Vector2(-1000f, 0f));
        item.OnBeginDrag(data);
        item.OnDrag(data);
        data.position = Vector2.zero;
        item.OnDrag(data);
        // OnDrop comes before OnEndDrag, in the order Unity's input module sends them.
        target.OnDrop(data);
        item.OnEndDrag(data);
    }

    /// <summary>A tap on a button: the event system selects it, then clicks it.</summary>
    protected static void SelectAndClick(GameObject button)
    {
        // Selecting first matches a real tap, in case click handling reads the selected object.
        EventSystem.current.SetSelectedGameObject(button);
        button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
    }

    // ---- The mission scenes (the grid, and the programming scene in mission mode with the mission prefabs)

    /// <summary>Opens the mission selection scene; its controller lays out the grid of mission buttons.</summary>
    protected static MissionsSelectionSceneController OpenMissionSelection()
    {
        Application.LoadLevel("MissionsSelectionScene");
        EngineLoop.Step();
        // The grid is a plain root object, outside any canvas.
        GameObject grid = new GameObject("Grid");
        MissionsSelectionSceneController selection = Build<MissionsSelectionSceneController>("MissionsSelectionSceneController", s =>
        {
            s.buttonParent = grid;
            s.buttonPrefab = EngineLoop.Prefab(() => new GameObject("MissionButton", typeof(Image), typeof(Button), typeof(MissionPanelButton)));
            // Both navigation sounds share one clip.
            s.navOpenSfx = s.navCloseSfx = new AudioClip();
        });
        Run(0.1f);
        return selection;
    }

    /// <summary>Opens the programming scene in mission mode on a mission, as a tap on its button in the grid does.</summary>
    protected static ProgramController OpenMission(int mission)
    {
        // The mission and mission mode are set on the manager before the scene opens, so the
        // controllers built by OpenProgrammingScene see mission mode when they start.
        GameManager.Instance.SetCurrentMission(mission);
        GameManager.Instance.isMissionMode = true;
        ProgramController program = OpenProgrammingScene(WireMissionScene);
        HologramDone();
        return program;
    }

    /// <summary>The instructions window's hologram animation reaches its end state; the window then shows its content.</summary>
    protected static void HologramDone()
    {
        // When no HoloImageDisplay is found, nothing is set and only the frames run. Otherwise,
        // the animator's state is set straight to the end state, and no animation plays.
        GameObject holo = GameObject.Find("HoloImageDisplay");
        if (holo != null) holo.GetComponent<Animator>().state = "HoloImageDisplayDone";
        Run(0.2f);
    }

    /// <summary>The mission prefabs the programming scene's controller instantiates in mission mode.</summary>
    protected static void WireMissionScene(PMSceneController scene)
    {
        // The palette scrollview is renamed Blocks before the scene controller wakes.
        scene.anchorController.blocksScrollview.name = "Blocks";
        // One clip serves every sound effect of the mission prefabs.
        AudioClip clip = new AudioClip();
        scene.missionInstructionControllerPrefab = EngineLoop.Prefab(() => MissionInstructionsPrefab(clip));
        scene.missionsSceneControllerPrefab = EngineLoop.Prefab(() =>
        {
            MissionsSceneController missions = new GameObject("MissionsSceneController", typeof(MissionsSceneController)).GetComponent<MissionsSceneController>();
            // The back button sits under a Buttons child and starts hidden.
            missions.deathStarBackButton = Child(Child(missions.gameObject, "Buttons"), "BackButton");
            missions.deathStarBackButton.SetActive(false);
            // Both completion windows come from the same builder and differ only in name.
            missions.missionCompleteWindowPrefab = CompleteWindow("MissionCompleteWindow", clip);
            missions.missionCompleteNoRewardWindowPrefab = CompleteWindow("MissionCompleteNoRewardWindow", clip);
            MissionCompleteFinalWindow final = new GameObject("MissionCompleteFinalWindow", typeof(MissionCompleteFinalWindow)).GetComponent<MissionCompleteFinalWindow>();
            final.allMissionsCompletedSfx = final.navCloseSfx = clip;
            // The plans button and popup of the final window start active, unlike those of the
            // other completion windows.
            final.deathStarImageButton = Child(final.gameObject, "PlansImageButton");
            final.deathStarPopup = Child(final.gameObject, "PlansPopup");
            missions.missionCompleteFinalWindowPrefab = final.gameObject;
            MissionFailedWindowController failed = new GameObject("MissionFailedWindow", typeof(MissionFailedWindowController)).GetComponent<MissionFailedWindowController>();
            failed.failSfx = failed.navCloseSfx = clip;
            failed.text = Child(failed.gameObject, "Text", typeof(TextMeshProUGUI));
            // The failing icon sits under a FailingBlock child, and the controller holds the icon
            // object itself.
            failed.failingIcon = Child(Child(failed.gameObject, "FailingBlock"), "Icon", typeof(Image));
            missions.missionFailedWindowPrefab = failed.gameObject;
            BonusChallengeController bonus = new GameObject("BonusChallengeWindow", typeof(BonusChallengeController)).GetComponent<BonusChallengeController>();
            bonus.popupSfx = bonus.navCloseSfx = clip;
            bonus.rewardIcon = Child(bonus.gameObject, "RewardIcon", typeof(Image));
            missions.bonusChallengeWindowPrefab = bonus.gameObject;
            Mission1IntroductionPopupController intro = new GameObject("MissionIntroductionPopup", typeof(Mission1IntroductionPopupController)).GetComponent<Mission1IntroductionPopupController>();
            intro.okButton = Child(intro.gameObject, "OkButton", typeof(Button));
            intro.intro = Child(intro.gameObject, "Intro", typeof(TextMeshProUGUI), typeof(LocalizeTextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            intro.intro.font = new TextMeshProFont();
            intro.iconsT = Child(intro.gameObject, "Icons").transform;
            intro.iconsT_Mission4_SpecialCase = Child(intro.gameObject, "IconsMission4").transform;
            // The Mission 4 icon row starts hidden; the normal icon row stays active.
            intro.iconsT_Mission4_SpecialCase.gameObject.SetActive(false);
            intro.introIconPrefab = IntroIcon();
            missions.mission1IntroductionPopupPrefab = intro.gameObject;
            return missions.gameObject;
        });
        scene.missionsExitPopupPrefab = EngineLoop.Prefab(() =>
        {
            MissionExitWindowController exit = new GameObject("MissionExitPopup", typeof(MissionExitWindowController)).GetComponent<MissionExitWindowController>();
            exit.okButton = Child(exit.gameObject, "OkButton", typeof(Button));
            exit.cancelButton = Child(exit.gameObject, "CancelButton", typeof(Button));
            exit.buttonPress = clip;
            return exit.gameObject;
        });
    }

    /// <summary>
    /// Four parts start hidden: the plans button, the plans text, the reward images and the plans
    /// popup. The four buttons stay active. RewardIcon lies under RewardImages, so it is hidden
    /// with them.
    /// </summary>
    static GameObject CompleteWindow(string name, AudioClip clip)
    {
        MissionCompleteWindowController window = new GameObject(name, typeof(MissionCompleteWindowController)).GetComponent<MissionCompleteWindowController>();
        window.successSfx = window.navCloseSfx = clip;
        window.deathStarImageButton = Child(window.gameObject, "PlansImageButton");
        window.deathStarText = Child(window.gameObject, "PlansText", typeof(TextMeshProUGUI));
        window.rewardImages = Child(window.gameObject, "RewardImages");
        window.rewardIcon = Child(window.rewardImages, "RewardIcon", typeof(Image));
        window.deathStarPopup = Child(window.gameObject, "PlansPopup");
        foreach (GameObject hidden in new[] { window.deathStarImageButton, window.deathStarText, window.rewardImages, window.deathStarPopup }) hidden.SetActive(false);
        window.replayButton = Child(window.gameObject, "ReplayButton", typeof(Button));
        window.menuButton = Child(window.gameObject, "MenuButton", typeof(Button));
        window.plansButton = Child(window.gameObject, "PlansButton", typeof(Button));
        window.nextButton = Child(window.gameObject, "NextButton", typeof(Button));
        return window.gameObject;
    }

    /// <summary>
    /// Each call returns a new root object. Its Block image has a VariableSelector child that
    /// starts hidden.
    /// </summary>
    static GameObject IntroIcon()
    {
        GameObject icon = new GameObject("IntroIcon");
        Child(Child(icon, "Block", typeof(Image)), "VariableSelector").SetActive(false);
        return icon;
    }

    /// <summary>The instructions overlay: the hologram window with its hint-row prefabs, and the finger-hint tutorials.</summary>
    static GameObject MissionInstructionsPrefab(AudioClip clip)
    {
        MissionsInstructionsController hints = new GameObject("MissionInstructions", typeof(MissionsInstructionsController)).GetComponent<MissionsInstructionsController>();
        hints.popupSfx = clip;
        GameObject root = hints.gameObject;
        GameObject w = Child(root, "MissionInstructionsWindow");
        // The window is deactivated before its controller is added, so the controller's Awake
        // waits until the window is shown.
        w.SetActive(false);
        MissionsInstructionsWindowController window = w.AddComponent<MissionsInstructionsWindowController>();
        hints.missionInstructions = w;
        window.navCloseSfx = clip;
        // This back reference is the overlay's root object, not its controller component.
        window.missionsInstructionsController = root;
        window.holoImageDisplay = Child(w, "HoloImageDisplay", typeof(Image), typeof(Animator));
        window.holoImageDisplayWidescreen = Child(w, "HoloImageDisplayWidescreen", typeof(Image), typeof(Animator));
        window.background = Child(w, "Background", typeof(Image));
        window.fadeOverlay = Child(w, "FadeOverlay");
        window.missionTitle = Child(w, "Title", typeof(TextMeshProUGUI));
        window.instructionsTitle = Child(w, "InstructionsTitle");
        window.missionIcon = Child(w, "MissionIcon");
        window.missionIcon_Mission4_SpecialCase = Child(w, "MissionIconMission4");
        window.instructions_VerticalLayout = Child(w, "VerticalLayout");
        window.animationScrollView = Child(window.instructions_VerticalLayout, "ScrollView");
        window.animationScrollViewContent = Child(window.animationScrollView, "ScrollContent");
        window.animationScrollViewContentFade = Child(window.animationScrollView, "Fade", typeof(Image));
        window.introParent = Child(window.animationScrollViewContent, "Intro");
        window.missionSummary = Child(window.introParent, "Summary", typeof(TextMeshProUGUI), typeof(LocalizeTextMeshProUGUI));
        window.missionSummary.GetComponent<TextMeshProUGUI>().font = new TextMeshProFont();
        // The summary and the instructions part start hidden inside the scroll content.
        window.missionSummary.SetActive(false);
        window.instructionsParent = Child(window.animationScrollViewContent, "Instructions");
        window.instructionsParent.SetActive(false);
        window.instructionsText = Child(window.instructionsParent, "Text", typeof(TextMeshProUGUI));
        window.toggleButton = Child(w, "ToggleButton", typeof(Button), typeof(ToggleInstrIntroButtonController));
        Child(window.toggleButton, "Text", typeof(TextMeshProUGUI));
        window.introIconPrefab = IntroIcon();
        window.hintIconsRowPrefab = new GameObject("HintRow");
        window.instructionsIconPrefab = new GameObject("HintIcon", typeof(Image));
        Child(window.instructionsIconPrefab, "Block", typeof(Image));
        Child(window.instructionsIconPrefab, "Count", typeof(TextMeshProUGUI)).SetActive(false);
        // One row prefab holds a Bullet; a Blocks/Rows/GroupBlock chain whose group, with its
        // Block and Count, starts hidden; a Caption with Text; and a Frame.
        GameObject row = window.singleInstructionPrefab = new GameObject("SingleInstruction");
        Child(row, "Bullet");
        GameObject group = Child(Child(Child(row, "Blocks"), "Rows", typeof(Image), typeof(VerticalLayoutGroup)), "GroupBlock");
        Child(Child(group, "Block", typeof(Image)), "Count", typeof(TextMeshProUGUI));
        group.SetActive(false);
        Child(Child(row, "Caption"), "Text", typeof(TextMeshProUGUI));
        Child(row, "Frame");
        // The widescreen prefabs are the same objects as the normal ones, so both layouts build
        // identical rows and icons.
        window.singleInstructionWidescreenPrefab = row;
        window.instructionsIconWidescreenPrefab = window.instructionsIconPrefab;

        // Tutorials 1, 1b and 1c share one tutorial component type and differ only in their finger
        // animation.
        hints.tutorial1 = Tutorial(root, "Tutorial1", typeof(MissionsTutorial1), typeof(MissionsTutorial1FingerAnimation));
        hints.tutorial1b = Tutorial(root, "Tutorial1b", typeof(MissionsTutorial1), typeof(MissionsTutorial1bFingerAnimation));
        hints.tutorial1c = Tutorial(root, "Tutorial1c", typeof(MissionsTutorial1), typeof(MissionsTutorial1cFingerAnimation));
        hints.tutorial2 = Tutorial(root, "Tutorial2", typeof(MissionsTutorial2), typeof(MissionsTutorial2FingerAnimation));
        hints.tutorial3 = Tutorial(root, "Tutorial3", typeof(MissionsTutorial3), typeof(MissionsTutorial3FingerAnimation));
        return root;
    }

    /// <summary>A finger-hint tutorial (inactive) away from the palette: its finger animation with the finger image and the
    /// dragged icon it carries, and the drop target it points at.</summary>
    static GameObject Tutorial(GameObject parent, string name, Type tutorial, Type finger)
    {
        GameObject t = Child(parent, name);
        t.SetActive(false);
        // The tutorial is hidden and placed at local position (400, 300) under the overlay root.
        t.transform.localPosition = new Vector3(400f, 300f, 0f);
        // The hint is made inactive before its animation component is added, so that component
        // does not wake while its fields are still being filled.
        GameObject hint = new GameObject("FingerHint");
        hint.SetActive(false);
        hint.transform.SetParent(t.transform, false);
        Component animation = hint.AddComponent(finger);
        // Only the public fields that the finger type has are filled.
        // missionsInstructionsController gets the overlay root. endingObject gets a new Image
        // child of the tutorial. fingerImage and draggingIcon get new Image children of the hint,
        // each named after its field.
        foreach (string field in new[] { "fingerImage", "endingObject", "draggingIcon", "missionsInstructionsController" })
            if (finger.GetField(field) != null) finger.GetField(field).SetValue(animation, field == "missionsInstructionsController" ? parent : Child(field == "endingObject" ? t : hint, field, typeof(Image)));
        // Every tutorial type must have a public fingerHint field; otherwise GetField gives null
        // and the SetValue call throws.
        tutorial.GetField("fingerHint").SetValue(t.AddComponent(tutorial), hint);
        return t;
    }

    /// <summary>Runs the workspace's program in preview as the Preview button does; once the main rows are done a When
    /// row is tapped, as its event would fire. Returns the result window the mission scene opens, once it has started.</summary>
    protected static GameObject RunMissionInPreview(ProgramController program, bool tapWhenRow = true)
    {
        Transform content = program.transform.Find("Scrollview/Content");
        // last is the final main row, meaning a child named Row that is not tagged When, in
        // sibling order. It is taken before the run starts and is null when there are no main
        // rows.
        RowController last = content.Cast<Transform>().Where(r => r.name == "Row" && r.tag != "When").Select(r => r.GetComponent<RowController>()).LastOrDefault();
        Transform canvas = GameObject.Find("Canvas").transform;
        GameObject.Find("PMSceneController").GetComponent<PMSceneController>().OnPreviewButtonPressed();
        // At most 6000 frames are stepped. A null result means no result window appeared within
        // them.
        for (int i = 0; i < 6000; i++)
        {
            EngineLoop.Step();
            // The window is a direct child of Canvas whose name ends in Window(Clone), as an
            // instantiated prefab such as MissionCompleteWindow is named.
            Transform window = canvas.Cast<Transform>().FirstOrDefault(t => t.name.EndsWith("Window(Clone)"));
            // One more frame is stepped after the window appears, before it is returned.
            if (window != null) { EngineLoop.Step(); return window.gameObject; }
            Button when = content.Cast<Transform>().Where(r => r.tag == "When").Select(r => r.GetComponent<Button>()).FirstOrDefault(b => b != null);
            // The When row is tapped again on every frame in which the last main row reports
            // completion, or on every frame when there is none. It is not a single tap.
            if (tapWhenRow && when != null && (last == null || last.RowCompleted())) SelectAndClick(when.gameObject);
        }
        return null;
    }
}
