// The code-breaking minigame, the star map and both gallery controllers, each built
// as its scene holds it and driven through the handlers its buttons call.
using System;
using System.Collections.Generic;
using System.Linq;
using Headless;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test calls Launch, builds the controller objects by hand with Build and Node in the shape
/// their handlers look up, then moves time on with EngineLoop.Step or Run. Results are read from
/// the objects, from the Bluetooth writes and from the recorded analytics events.
/// </summary>
public class MinigameGalleryTests : AppTest
{
    [Fact]
    public void CodeBreakingScoresEachDigitCountsTriesAndAWinUnlocksItsCharacter()
    {
        GameManager manager = Launch();
        // The asserts below tie mission 15 to difficulty 1 and to minigame 3.
        manager.SetCurrentMission(15);
        CodeBreakingDialPointer pointer;
        CodeBreakingSceneController game = BuildCodeBreaking(out pointer);
        // One step lets the controller lay out the dial and the menus before anything is read.
        EngineLoop.Step();

        // Difficulty 1: digits 0-5 on the dial and in each menu, five tries.
        Assert.Equal(6, game.dialBase.transform.childCount);
        // Child 0 of the menu is its Row, and the Row's child 0 is the Background, so digit d sits
        // at child d + 1. The highest digit, 5, is therefore child 6.
        Assert.Equal("5", game.digitMenu[0].transform.GetChild(0).GetChild(6).name);
        Assert.True(game.lightBarParent.activeSelf);
        // At this difficulty only the five-bar set is shown.
        Assert.False(game.lightBar_6Parent.activeSelf || game.lightBar_7Parent.activeSelf);
        // The code is read back from the answer text, one char per digit. Subtracting '0' turns
        // "305" into 3, 0, 5.
        int[] code = game.correctCodeText.GetComponent<Text>().text.Select(c => c - '0').ToArray();
        Assert.Equal(3, code.Distinct().Count());
        Assert.All(code, d => Assert.InRange(d, 0, 5));
        // The code uses three of the six digits, so at least three are absent and First always
        // finds one. With code 3, 0, 5 this yields 1.
        int absent = Enumerable.Range(0, 6).First(d => !code.Contains(d));

        game.OnStartButtonClicked();
        // Putting code[2] in slot 1 after slot 0 clears slot 0 to "-", so a digit can fill only
        // one slot at a time.
        Choose(game, 0, code[2]);
        Choose(game, 1, code[2]);
        Assert.Equal("-", game.digitText[0].GetComponent<TextMeshProUGUI>().text);
        // Run stays off while any slot is empty.
        Assert.False(game.runButton.GetComponent<Button>().interactable);
        // The guess now holds a code digit in its place (slot 0), a code digit in the wrong slot
        // (slot 1) and a digit outside the code (slot 2). Each of the three scorings shows once.
        Choose(game, 0, code[0]);
        Choose(game, 2, absent);
        Assert.True(game.runButton.GetComponent<Button>().interactable);

        TurnDial(game, pointer);
        // A digit in the right place gets the green button. A code digit in the wrong place keeps
        // the default button but takes the green glow font. An absent digit turns both its button
        // and its number on the dial red.
        Assert.Equal("MiniGame_CodeInput_Green", game.digitButton[0].GetComponent<Image>().sprite.name);
        Assert.Equal("MiniGame_CodeInput_Default", game.digitButton[1].GetComponent<Image>().sprite.name);
        Assert.Equal("BEBASNEUE REGULAR SDF GLOW GREEN", game.digitText[1].GetComponent<TextMeshProUGUI>().fontSharedMaterial.name);
        Assert.Equal("MiniGame_CodeInput_Red", game.digitButton[2].GetComponent<Image>().sprite.name);
        Assert.Equal("MiniGame_Dial_Number_Red", game.dialBase.transform.Find(absent.ToString()).GetComponent<SpriteRenderer>().sprite.name);
        // A wrong guess lights one bar fewer: 5 - 1 = 4.
        Assert.Equal(4, TriesLeft(game.lightBar));
        Assert.True(game.runButton.GetComponent<Button>().interactable);
        // After the wrong guess, the toy has been sent the high-level reveal sequence.
        Assert.Contains(BluetoothLEHardwareInterface.Written(), w => w.SequenceEqual(Sequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.MovementSequence.Skynet_Reveal_Intro)));

        // Slots 1 and 2 are corrected, and slot 0 keeps code[0] from the first guess.
        Choose(game, 1, code[1]);
        Choose(game, 2, code[2]);
        // The character reward is still locked before the winning guess, so the asserts after it
        // show that the win unlocks it.
        Assert.False(manager.GetBlockInfo(BlockID.UnlockCharJawa).isAvailable);
        TurnDial(game, pointer);
        Assert.True(game.successPopup.activeSelf);
        Assert.True(manager.IsMinigameCompleted(3));
        Assert.True(manager.GetBlockInfo(BlockID.UnlockCharJawa).isAvailable);
        Assert.Equal("MiniGame_PopUpWindow_Char_Jawa", game.successRewardImage.GetComponent<Image>().sprite.name);
        Assert.Contains(BluetoothLEHardwareInterface.Written(), w => w.SequenceEqual(Sequence(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.MovementSequence.HappyDance_Compete)));
        // The level-1 event carries the outcome under the count attribute and, as text, the number
        // of guesses, two here.
        Prime31.Localytics.Event result = Prime31.Localytics.events.Last(e => e.name == AnalyticsEvent.minigame_level1);
        Assert.Equal(AnalyticsValue.succeed, result.attributes[AnalyticsAttribute.count]);
        Assert.Equal("2", result.attributes[AnalyticsAttribute.tries]);
    }

    [Fact]
    public void CodeBreakingOutOfTriesShowsTheFailPopup()
    {
        GameManager manager = Launch();
        // The asserts below tie mission 40 to difficulty 3.
        manager.SetCurrentMission(40);
        CodeBreakingDialPointer pointer;
        CodeBreakingSceneController game = BuildCodeBreaking(out pointer);
        EngineLoop.Step();

        // Difficulty 3: digits 0-9, seven tries.
        Assert.Equal(10, game.dialBase.transform.childCount);
        Assert.True(game.lightBar_7Parent.activeSelf);
        int[] code = game.correctCodeText.GetComponent<Text>().text.Select(c => c - '0').ToArray();
        // Ten digits less the three in the code leave seven, so Take(3) always gets three wrong
        // digits.
        int[] wrong = Enumerable.Range(0, 10).Where(d => !code.Contains(d)).Take(3).ToArray();
        game.OnStartButtonClicked();
        for (int slot = 0; slot < 3; slot++) Choose(game, slot, wrong[slot]);

        // Back while the dial runs, then cancel: Run stays off until that guess is scored, once.
        game.OnRunButtonClicked();
        Run(0.2f);
        game.OnBackButtonClicked();
        game.OnQuitPopupCancelButtonClicked();
        Assert.False(game.runButton.GetComponent<Button>().interactable);
        // Run is not tapped again here. TurnDial only waits for the guess that is already running.
        TurnDial(game, pointer, false);
        // Seven bars less one: the interrupted guess cost exactly one try.
        Assert.Equal(6, TriesLeft(game.lightBar_7));
        // Five more wrong guesses take the lit bars from 5 down to 1, and the fail popup stays
        // hidden throughout.
        for (int left = 5; left > 0; left--)
        {
            TurnDial(game, pointer);
            Assert.Equal(left, TriesLeft(game.lightBar_7));
            Assert.False(game.failPopup.activeSelf);
        }
        // The seventh wrong guess empties the bars and shows the fail popup instead of allowing
        // another try.
        TurnDial(game, pointer);
        Assert.True(game.failPopup.activeSelf);
        Assert.False(game.successPopup.activeSelf);
        Assert.False(game.runButton.GetComponent<Button>().interactable);
        Assert.False(manager.IsMinigameCompleted(8));
        // The level-3 event reports failed, with all seven tries used.
        Prime31.Localytics.Event result = Prime31.Localytics.events.Last(e => e.name == AnalyticsEvent.minigame_level3);
        Assert.Equal(AnalyticsValue.failed, result.attributes[AnalyticsAttribute.count]);
        Assert.Equal("7", result.attributes[AnalyticsAttribute.tries]);
    }

    [Fact]
    public void StarMapShowsPiecesFromProgressAndOpensTheirPlans()
    {
        GameManager manager = Launch();
        // Fourteen completed missions light two pieces, as the assert after the first step shows.
        manager.SetLastMissionCompleted(14);
        DeathStarSceneController map = Build<DeathStarSceneController>("DeathStarSceneController", c =>
        {
            c.deathStarBase = Node("DeathStarBase", null);
            Node("Background", c.deathStarBase.transform, typeof(Image));
            // The pieces named "1" to "8" follow the Background, so piece "n" is sibling n. Each
            // has an inactive Highlight as its first child.
            c.deathStarPiece = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                c.deathStarPiece[i] = Node((i + 1).ToString(), c.deathStarBase.transform, typeof(Image), typeof(Button), typeof(DeathStarButton));
                Node("Highlight", c.deathStarPiece[i].transform).SetActive(false);
            }
            c.deathStarPlans = Node("DeathStarPlans", null);
            c.expandedPiece = Node("ExpandedPiece", c.deathStarPlans.transform, typeof(Image));
            c.image1 = Node("Image1", c.deathStarPlans.transform, typeof(Image));
            c.image2 = Node("Image2", c.deathStarPlans.transform, typeof(Image));
            // The close sound is 0.5 seconds long, shorter than the 0.6 seconds run before the
            // scene name is read.
            c.navCloseSfx = new AudioClip { length = 0.5f };
            c.popupSfx = new AudioClip();
        });
        EngineLoop.Step();
        Assert.Equal(new[] { true, true, false, false, false, false, false, false }, map.deathStarPiece.Select(p => p.activeSelf));
        Assert.False(map.deathStarPlans.activeSelf);

        // Index 1 holds the piece named "2".
        DeathStarButton piece = map.deathStarPiece[1].GetComponent<DeathStarButton>();
        // A touch shows the piece's Highlight child.
        piece.OnTouch();
        Assert.True(piece.transform.GetChild(0).gameObject.activeSelf);
        piece.OnClick();
        piece.OnUntouch();
        // The Background is sibling 0, so index 2 is where piece "2" was built, and it is there
        // after the click and the untouch.
        Assert.Equal(2, piece.transform.GetSiblingIndex());
        // The click shows the plans view in place of the map, with piece 2's sprites, and logs the
        // piece to analytics.
        Assert.True(map.deathStarPlans.activeSelf);
        Assert.False(map.deathStarBase.activeSelf);
        Assert.Equal("DSP_Piece_2_ON", map.expandedPiece.GetComponent<Image>().sprite.name);
        Assert.Equal("DSP_Piece_2_Image2", map.image2.GetComponent<Image>().sprite.name);
        Assert.Equal(AnalyticsValue.death_star_piece_2, Prime31.Localytics.events.Last(e => e.name == AnalyticsEvent.death_star_piece_selected).attributes[AnalyticsAttribute.piece]);

        // The first Back returns from the plans to the map, and the second leaves the scene.
        map.OnBackButtonClicked();
        Assert.True(map.deathStarBase.activeSelf);
        Assert.False(map.deathStarPlans.activeSelf);
        map.OnBackButtonClicked();
        Run(0.6f);
        Assert.Equal("MissionsSelectionScene", Application.loadedLevelName);
    }

    [Fact]
    public void GalleryCharacterPlaysItsResponseOnTheToyThenTheGridReturns()
    {
        GameManager manager = Launch();
        // The Run(2f) below outlasts this 1.5-second clip before the toy's end report is sent.
        AudioClip finnClip = new AudioClip { length = 1.5f };
        GallerySceneController gallery = Build<GallerySceneController>("GallerySceneController", c =>
        {
            c.title = Node("Title", null);
            c.gridButtonsGO = Grid();
            c.expandedCharParent = Node("ExpandedChar", null);
            Node("Background", c.expandedCharParent.transform, typeof(Image));
            Node("Character", c.expandedCharParent.transform, typeof(Image));
            c.expandedCharParent.SetActive(false);
            // There are twelve sprites, one per grid button, and the assert shows Finn's expanded
            // image is index 4.
            c.expandedCharSprites = Enumerable.Range(0, 12).Select(i => new Sprite()).ToArray();
            c.finnClip = finnClip;
            c.navCloseSfxClip = new AudioClip();
        });
        EngineLoop.Step();

        gallery.OnFinnClicked();
        Run(0.1f);
        Assert.True(gallery.expandedCharParent.activeSelf);
        Assert.False(gallery.title.activeSelf);
        // Child 1 of the expanded parent is the Character image, after the Background at child 0.
        Assert.Same(gallery.expandedCharSprites[4], gallery.expandedCharParent.transform.GetChild(1).GetComponent<Image>().sprite);
        Assert.All(gallery.gridButtonsGO.GetComponentsInChildren<Image>(), i => Assert.False(i.enabled));
        // The one-shot of Finn's clip is logged on the manager's first AudioSource.
        Assert.Contains(manager.GetComponents<AudioSource>()[0].oneShots, s => s.Key == finnClip);

        Run(2f);
        // Reporting the end of the motor run of the response that was sent closes the expanded
        // view. After a short run, the title and the grid images come back.
        ToyEndsResponse(BLECodes.Finn_GalleryResponses);
        Run(0.1f);
        Assert.False(gallery.expandedCharParent.activeSelf);
        Assert.True(gallery.title.activeSelf);
        Assert.All(gallery.gridButtonsGO.GetComponentsInChildren<Image>(), i => Assert.True(i.enabled));
    }

    [Fact]
    public void ResizingGalleryGrowsTheCharacterAndShrinksItBackWhenTheToyIsDone()
    {
        Launch();
        GallerySceneController_Resizing gallery = Build<GallerySceneController_Resizing>("GallerySceneController", c =>
        {
            c.title = Node("Title", null);
            c.gridButtonsGO = Grid();
            c.expandedCharParent = Node("ExpandedChar", null);
            c.finnClip = new AudioClip { length = 1f };
            c.navCloseSfxClip = new AudioClip();
        });
        ImageLerp finn = Build<ImageLerp>("FinnImage", l =>
        {
            // The image starts disabled, so the later assert shows that expanding turned it on.
            l.gameObject.AddComponent<Image>().enabled = false;
            l.gameObject.AddComponent<Button>();
            // An odd start position shows that shrinking restores this exact place rather than
            // some default one.
            l.transform.localPosition = new Vector3(1234.567f, 987.654f, 0f);
            l.gallerySceneController = gallery.gameObject;
        });
        RectTransform rect = (RectTransform)finn.transform;
        EngineLoop.Step();

        // The character's button calls both.
        finn.Expand();
        gallery.OnFinnClicked();
        // While the character grows, every button in the scene is non-interactable.
        Assert.All(UnityEngine.Object.FindObjectsOfType<Button>(), b => Assert.False(b.interactable));
        Run(1f);
        Assert.True(finn.GetComponent<Image>().enabled);
        Assert.Equal(Vector3.zero, rect.localPosition);
        // After one second, the character is centred and sized 300 by 300.
        Assert.Equal(new Vector2(300f, 300f), rect.sizeDelta);

        Run(0.5f);
        // Half a second later the toy ends its response. One more second brings the character back
        // to its start place at 100 by 100.
        ToyEndsResponse(BLECodes.Finn_GalleryResponses);
        Run(1f);
        Assert.Equal(new Vector3(1234.567f, 987.654f, 0f), rect.localPosition);
        Assert.Equal(new Vector2(100f, 100f), rect.sizeDelta);
        Assert.True(gallery.title.activeSelf);
        Assert.All(UnityEngine.Object.FindObjectsOfType<Button>(), b => Assert.True(b.interactable));
    }

    /// <summary>
    /// Creates a named object with the given components. A null parent leaves the object at the
    /// root of the scene.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>The toy received one of the responses and reports the end of the motor sequence it runs.</summary>
    static void ToyEndsResponse(BLECodes.HLSequence[] responses)
    {
        // The last write whose first byte is 23 is taken as the response command. Bytes 2 and 3
        // hold its id low byte first, so 0x34 and 0x12 give 0x1234.
        byte[] sent = BluetoothLEHardwareInterface.Written().Last(w => w[0] == 23);
        BLECodes.HLSequence response = (BLECodes.HLSequence)(sent[2] | sent[3] << 8);
        Assert.Contains(response, responses);
        // The motor sequence shares the response's name minus its first four characters, the
        // "eHL_" prefix. An HLSequence named eHL_X maps to the MotorSequence X, and Enum.Parse
        // throws if there is no such member.
        ushort motor = (ushort)(BLECodes.MotorSequence)Enum.Parse(typeof(BLECodes.MotorSequence), response.ToString().Substring("eHL_".Length));
        BluetoothLEHardwareInterface.Notify(Sequence(BLECodes.SequenceType.MOTOR, motor));
    }

    static GameObject Grid()
    {
        // Twelve buttons, each with an Image, so the tests can check the enabled flag of every
        // grid image.
        GameObject grid = Node("GridButtons", null);
        for (int i = 0; i < 12; i++) Node("Button" + i, grid.transform, typeof(Image), typeof(Button));
        return grid;
    }

    static GameObject Bars(Transform parent, string name, int count, out GameObject[] bars)
    {
        // Builds count bars, each with an Off child at index 0 and an On child at index 1. It
        // returns the group and hands the bars out through bars.
        GameObject group = Node(name, parent);
        bars = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            bars[i] = Node(name + i, group.transform);
            Node("Off", bars[i].transform);
            Node("On", bars[i].transform);
        }
        return group;
    }

    /// <summary>
    /// A bar counts as a try left while its On child (index 1) is active. With 7 bars and one try
    /// spent, this returns 6.
    /// </summary>
    static int TriesLeft(GameObject[] bars) { return bars.Count(b => b.transform.GetChild(1).gameObject.activeSelf); }

    static CodeBreakingSceneController BuildCodeBreaking(out CodeBreakingDialPointer pointer)
    {
        GameObject option = EngineLoop.Prefab(() =>
        {
            // Each menu option has a Text child for its label. The controller names the options by
            // digit, which Choose and the menu assert depend on.
            GameObject o = new GameObject("Number", typeof(Image), typeof(Button), typeof(CodeBreakingNumber));
            Node("Text", o.transform, typeof(TextMeshProUGUI));
            return o;
        });
        GameObject dialNumber = EngineLoop.Prefab(() =>
        {
            // Dial numbers carry a BoxCollider2D because TurnDial hands each number's collider to
            // the pointer's trigger handler.
            GameObject n = new GameObject("DialNumber", typeof(SpriteRenderer), typeof(BoxCollider2D));
            Node("Text", n.transform, typeof(TextMeshPro));
            return n;
        });
        CodeBreakingSceneController game = Build<CodeBreakingSceneController>("CodeBreakingSceneController", c =>
        {
            Transform ui = c.transform;
            c.correctCodeText = Node("CorrectCode", ui, typeof(Text));
            c.darkOverlay = Node("DarkOverlay", ui);
            c.digitMenu = new GameObject[3];
            c.digitText = new GameObject[3];
            c.digitButton = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                c.digitButton[i] = Node("DigitButton" + (i + 1), ui, typeof(Image), typeof(Button));
                c.digitText[i] = Node("Label", c.digitButton[i].transform, typeof(TextMeshProUGUI));
                Node("Text", c.digitButton[i].transform, typeof(Text));
                c.digitMenu[i] = Node("Digit" + (i + 1), ui);
                // The menu's row holds its background first, then the numbers the controller adds.
                Node("Background", Node("Row", c.digitMenu[i].transform, typeof(HorizontalLayoutGroup)).transform, typeof(Image));
            }
            c.CodeBreakingHorizLayoutDigitPrefab = option;
            c.digit1ButtonHint = Node("Digit1Hint", ui);
            // There are three bar sets, for five, six and seven tries. The tests show the first in
            // use at difficulty 1 and the last at difficulty 3.
            c.lightBarParent = Bars(ui, "LightBar", 5, out c.lightBar);
            c.lightBar_6Parent = Bars(ui, "LightBar6", 6, out c.lightBar_6);
            c.lightBar_7Parent = Bars(ui, "LightBar7", 7, out c.lightBar_7);
            c.dialBase = Node("DialBase", ui);
            c.dialNumberPrefab = dialNumber;
            c.instructionPanel = Node("InstructionPanel", ui);
            c.instructionPanelTitle = Node("Title", c.instructionPanel.transform, typeof(TextMeshProUGUI));
            c.instructionPanelText = Node("Text", c.instructionPanel.transform, typeof(TextMeshProUGUI));
            c.successPopup = Node("SuccessPopup", ui);
            c.successPopup.SetActive(false);
            // The popup's layout controller and the scene controller are given the same three
            // buttons.
            CodeBreakingSuccessPopupController layout = c.successPopup.AddComponent<CodeBreakingSuccessPopupController>();
            layout.menuButton = c.successPopupMenuButton = Node("MenuButton", c.successPopup.transform, typeof(Button));
            layout.deathStarButton = c.successPopupDeathStarButton = Node("DeathStarButton", c.successPopup.transform, typeof(Button));
            layout.nextButton = c.successPopupNextButton = Node("NextButton", c.successPopup.transform, typeof(Button));
            c.successRewardImage = Node("RewardImage", c.successPopup.transform, typeof(Image));
            c.failPopup = Node("FailPopup", ui);
            c.failPopup.SetActive(false);
            c.quitPopup = Node("QuitPopup", ui);
            c.quitPopup.SetActive(false);
            c.runButton = Node("RunButton", ui, typeof(Button));
            // Run's Off image comes first, and its On image is kept as the scene's on graphic.
            Node("Off", c.runButton.transform, typeof(Image));
            c.runButtonOnGraphic = Node("On", c.runButton.transform, typeof(Image));
            c.backButton = Node("BackButton", ui, typeof(Button));
            c.gateParent = Node("Gate", ui);
            c.gateTop = Node("GateTop", c.gateParent.transform);
            c.gateBottom = Node("GateBottom", c.gateParent.transform);
            c.r2D2Arm = Node("Arm", ui);
            c.navCloseSfx = new AudioClip();
            c.buttonPressSfx = new AudioClip();
            c.successSfx = new AudioClip();
            c.failSfx = new AudioClip();
        });
        // The pointer is built after the scene so that it can hold the scene object.
        pointer = Build<CodeBreakingDialPointer>("DialPointer", p => p.sceneController = game.gameObject);
        return game;
    }

    /// <summary>Taps a digit slot, then one of the numbers of its menu.</summary>
    static void Choose(CodeBreakingSceneController game, int slot, int digit)
    {
        // The slot indexes the three digit-button handlers, so a slot outside 0 to 2 throws.
        new Action[] { game.OnDigit1ButtonClicked, game.OnDigit2ButtonClicked, game.OnDigit3ButtonClicked }[slot]();
        // One step lets the menu open and fill before a number is picked.
        EngineLoop.Step();
        // Child 0 of the menu is its Row. The option is found there by its digit name and clicked,
        // and the assert after it checks that the menu closed.
        game.digitMenu[slot].transform.GetChild(0).Find(digit.ToString()).GetComponent<CodeBreakingNumber>().OnClick();
        Assert.False(game.digitMenu[slot].activeSelf);
    }

    /// <summary>
    /// Taps Run (unless it was tapped already) and turns frames until the guess is scored. The
    /// pointer sits 2 degrees left of the dial's top, midway between 4 and 5 at rest; a number (24
    /// degrees from the next) enters it while it is less than 12 degrees away, and the pointer
    /// reports it.
    /// </summary>
    static void TurnDial(CodeBreakingSceneController game, CodeBreakingDialPointer pointer, bool tapRun = true)
    {
        // With tapRun false, the guess that is already running is only awaited.
        if (tapRun) game.OnRunButtonClicked();
        string inside = null;
        for (int frame = 0; frame < 3000; frame++)
        {
            // The guess counts as scored once Run is enabled again or either popup shows. This is
            // checked before every step.
            if (game.runButton.GetComponent<Button>().interactable || game.successPopup.activeSelf || game.failPopup.activeSelf) return;
            EngineLoop.Step();
            float z = game.dialBase.transform.localEulerAngles.z;
            // Euler angles come in the range 0 to 360, and values above 180 are moved down by 360,
            // so 350 reads as -10.
            if (z > 180f) z -= 360f;
            foreach (Transform number in game.dialBase.transform)
            {
                // Number n sits at 24n - 108 degrees of turn. At z = 0, numbers 4 and 5 are each
                // exactly 12 away, so neither is inside. At z = 10, number 5 gives |120 - 108 -
                // 10| = 2 and enters. A number just reported is skipped until another one enters.
                if (Mathf.Abs(24f * int.Parse(number.name) - 108f - z) >= 12f || number.name == inside) continue;
                inside = number.name;
                EngineLoop.Send(pointer, "OnTriggerEnter2D", number.GetComponent<Collider2D>());
            }
        }
        // The 3000-frame cap makes a guess that is never scored fail the test instead of hanging
        // it.
        Assert.Fail("the guess was never scored");
    }
}
