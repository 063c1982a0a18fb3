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

public abstract class AppTest : IDisposable
{
    static readonly string prefsFile = Path.Combine(AppContext.BaseDirectory, "TestPlayerPrefs.txt");

    protected AppTest()
    {
        Restart();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Prime31.Localytics.Reset();
        BluetoothLEHardwareInterface.Reset();
        Application.systemLanguage = SystemLanguage.English;
        AudioListener.volume = 1f;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose() { EngineLoop.Reset(); }

    /// <summary>A new start of the player: no objects, singletons unset, PlayerPrefs read back from their file.</summary>
    protected static void Restart()
    {
        EngineLoop.Reset();
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            FieldInfo created = t.GetField("created", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            if (created != null && created.FieldType == typeof(bool)) created.SetValue(null, false);
            Type singleton = t.BaseType;
            if (singleton != null && singleton.IsGenericType && singleton.GetGenericTypeDefinition() == typeof(MonoSingleton<>))
            {
                singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                singleton.GetField("created").SetValue(null, false);
            }
        }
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
        var received = BluetoothLEHardwareInterface.Written().ConvertAll(w => BitConverter.ToString(w).Replace('-', ' '));
        BluetoothLEHardwareInterface.writes.Clear();
        return keepalives ? received : received.FindAll(w => w != "50 8D");
    }

    /// <summary>The toy sends a packet; the frame that delivers it is run.</summary>
    protected static void ToySends(params byte[] packet)
    {
        BluetoothLEHardwareInterface.Notify(packet);
        EngineLoop.Step();
    }

    // ---- The programming scene (its objects, built as the scene holds them; drags as the event system sends them)

    /// <summary>Opens the programming scene as a mode button does: the scene loads, its objects are built, its first frames run.</summary>
    protected static ProgramController OpenProgrammingScene(Action<PMSceneController> wire = null)
    {
        Application.LoadLevel("ProgrammingScene");
        EngineLoop.Step();
        ProgramController program = BuildProgrammingScene(wire);
        Run(0.5f);
        return program;
    }

    /// <summary>Builds the programming scene's objects with the inspector fields its controllers read; wire may set
    /// more on the scene controller (the mission prefabs). Returns the ProgramController of Canvas/Program.</summary>
    protected static ProgramController BuildProgrammingScene(Action<PMSceneController> wire = null)
    {
        GameObject canvas = new GameObject("Canvas", typeof(Canvas));
        canvas.SetActive(false);
        GameObject program = Child(canvas, "Program");
        GameObject scrollview = Child(program, "Scrollview", typeof(ScrollRect), typeof(WorkspaceController));
        GameObject content = Child(scrollview, "Content");
        scrollview.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
        GameObject newRow = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Programming/NewRow"), content.transform);
        newRow.name = "NewRow";
        Child(content, "InterruptBreak").SetActive(false);

        GameObject buttons = Child(canvas, "Buttons");
        GameObject trash = Child(buttons, "TrashButton", typeof(Image), typeof(Button), typeof(BoxCollider2D), typeof(DropInTrash));
        trash.transform.position = new Vector3(1000f, 1000f, 0f);
        trash.GetComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
        GameObject save = Child(buttons, "SaveButton", typeof(Image), typeof(Button));
        Button send = Child(buttons, "SendToToyButton", typeof(Image), typeof(Button)).GetComponent<Button>();
        Child(send.gameObject, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().font = new TextMeshProFont();
        Button preview = Child(buttons, "PreviewButton", typeof(Image), typeof(Button)).GetComponent<Button>();
        Child(preview.gameObject, "Outline", typeof(Image));
        Child(preview.gameObject, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().font = new TextMeshProFont();

        GameObject menus = Child(canvas, "MenuScrollviews");
        GameObject blocksView = Child(menus, "BlocksScrollview", typeof(ScrollRect));
        GameObject blocks = Child(blocksView, "Content", typeof(VerticalLayoutGroup), typeof(AnchorsScrollviewContent));
        GameObject savedView = Child(menus, "SavedProgramsScrollview", typeof(ScrollRect));
        GameObject saved = Child(savedView, "Content", typeof(SavedProgramsScrollviewContent));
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
        anchors.anchors = Enumerable.Range(0, 6).Select(i => Child(anchors.gameObject, i.ToString(), typeof(Image), typeof(Button), typeof(Anchor)).GetComponent<Anchor>()).ToArray();
        anchors.anchorsContent = (RectTransform)blocks.transform;
        anchors.blocksScrollview = blocksView;
        anchors.savedProgramsScrollview = savedView;

        GameObject popups = Child(canvas, "Popups");
        GameObject[] popup = new[] { "ClearWorkspacePopup", "NoMoreSpacePopup", "OverwriteSavedProgramPopup" }.Select(n => Child(popups, n)).ToArray();
        foreach (GameObject p in popup) p.SetActive(false);

        GameObject digitsClose = Child(canvas, "DigitsBackgroundButton", typeof(Button));
        digitsClose.SetActive(false);
        DigitButtonsPanel digits = Child(canvas, "DigitButtonsPanel", typeof(DigitButtonsPanel)).GetComponent<DigitButtonsPanel>();
        digits.gameObject.SetActive(false);
        digits.digitsBackgroundButton = digitsClose;
        digits.digitsBackground = Child(digits.gameObject, "DigitsBackground", typeof(Image)).GetComponent<Image>();
        for (int i = 1; i <= 9; i++) Child(digits.digitsBackground.gameObject, i.ToString(), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = i.ToString();

        PMHelpOverlayController help = Child(canvas, "HelpOverlay", typeof(PMHelpOverlayController)).GetComponent<PMHelpOverlayController>();
        help.gameObject.SetActive(false);
        help.blocksScrollview = blocksView;
        help.programmingBlocks = Child(help.gameObject, "ProgrammingBlocks");
        help.savedPrograms = Child(help.gameObject, "SavedPrograms");
        help.save = Child(help.gameObject, "Save");
        help.openSavedPrograms = Child(help.gameObject, "OpenSavedPrograms");

        MissionsInstructionsController hints = Child(canvas, "MissionInstructions", typeof(MissionsInstructionsController)).GetComponent<MissionsInstructionsController>();
        hints.gameObject.SetActive(false);
        hints.tutorial1 = Child(hints.gameObject, "Tutorial1");
        hints.tutorial1b = Child(hints.gameObject, "Tutorial1b");
        hints.tutorial1c = Child(hints.gameObject, "Tutorial1c");
        hints.tutorial2 = Child(hints.gameObject, "Tutorial2");
        hints.tutorial3 = Child(hints.gameObject, "Tutorial3");

        ProgramController controller = program.AddComponent<ProgramController>();
        controller.savedProgramContent = saved.GetComponent<SavedProgramsScrollviewContent>();
        controller.newRow = newRow;
        controller.clearWorkspacePopup = popup[0];
        controller.noMoreSpacePopup = popup[1];
        controller.overwriteSavedProgramPopup = popup[2];
        controller.digitButtonsPanel = digits.gameObject;
        controller.movementSfx = new AudioClip { name = "MovementSfx" };
        controller.shuffleSfx = new AudioClip { name = "ShuffleSfx" };
        controller.headTurnSfx = new AudioClip { name = "HeadTurnSfx" };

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
        canvas.SetActive(true);
        return controller;
    }

    /// <summary>A scene object under parent, its components added while the scene is not yet active.</summary>
    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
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

    /// <summary>Drags the palette's block into the workspace and drops it on target, as the event system calls the handlers.</summary>
    protected static void DropFromPalette(BlockID id, RowUI target)
    {
        DragMe item = UnityEngine.Object.FindObjectsOfType<DragMe>().First(d => d.draggedBlockID == id);
        PointerEventData data = DragData(item.gameObject, Vector2.zero);
        item.OnBeginDrag(data);
        item.OnDrag(data);
        target.OnDrop(data);
        item.OnEndDrag(data);
    }

    /// <summary>A tap on a button: the event system selects it, then clicks it.</summary>
    protected static void SelectAndClick(GameObject button)
    {
        EventSystem.current.SetSelectedGameObject(button);
        button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
    }
}
