using System;
using System.Linq;
using Headless;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DriveTests : AppTest
{
    DriveSceneController drive;
    DriveHelpOverlayController help;
    GameObject canvas, r2d2, helpButton, helpCloseButton, moreHelpButton;
    MySlider slider;
    TurnHeadText headText;

    /// <summary>Launches with the toy connected, presses the main menu's Drive button and builds the Drive scene's objects.</summary>
    void EnterDrive()
    {
        Launch();
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "DriveScene") BuildDriveScene(); };
        MainMenuController menu = Build<MainMenuController>("MainMenuController", m =>
        {
            m.buildText = new GameObject("BuildText", typeof(Text));
            m.driveButton = new GameObject("DriveButton");
            m.galleryButton = new GameObject("GalleryButton");
        });
        EngineLoop.Step();
        menu.OnDriveButtonPressed();
        EngineLoop.Frames(2);
        Assert.Equal("DriveScene", Application.loadedLevelName);
    }

    GameObject UnderCanvas(string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(canvas.transform);
        return go;
    }

    void BuildDriveScene()
    {
        canvas = new GameObject("Canvas");
        help = Build<DriveHelpOverlayController>("HelpOverlay", h =>
        {
            h.r2d2Text = new GameObject("R2D2Text");
            h.expressionsText = new GameObject("ExpressionsText");
        });
        help.gameObject.SetActive(false);
        r2d2 = Build<DriveSceneR2D2>("R2D2", r => { r.gameObject.AddComponent<Image>(); r.helpController = help; }).gameObject;
        GameObject animationScrollView = Build<DriveSceneAnimationMenu>("AnimationScrollView", m =>
        {
            m.gameObject.AddComponent<Image>();
            m.menuGraphic = new GameObject("MenuGraphic");
            m.helpController = help;
        }).gameObject;
        slider = Build<MySlider>("Slider", s => { s.slider = s.gameObject.AddComponent<Slider>(); s.scrollRect = animationScrollView.AddComponent<ScrollRect>(); });
        headText = Build<TurnHeadText>("TurnHeadText", t =>
        {
            t.textContainer = new GameObject("Text").GetComponent<RectTransform>();
            t.textContainer.sizeDelta = new Vector2(157f, 40f);
            t.leftDotLine = new GameObject("LeftDots", typeof(LayoutElement));
            t.rightDotLine = new GameObject("RightDots", typeof(LayoutElement));
        });
        helpButton = UnderCanvas("HelpButton", typeof(Image), typeof(Button));
        helpCloseButton = UnderCanvas("HelpCloseButton", typeof(Image), typeof(Button));
        moreHelpButton = UnderCanvas("MoreHelpButton", typeof(Image), typeof(Button));
        drive = Build<DriveSceneController>("DriveSceneController", d =>
        {
            d.navCloseSfx = new AudioClip();
            d.buttonPressSfx = new AudioClip();
            d.buttonMovePressSfx = new AudioClip();
            d.r2d2 = r2d2;
            d.background = new GameObject("Background", typeof(SpriteRenderer));
            d.canvas = canvas;
            d.animationScrollView = animationScrollView;
            d.helpButton = helpButton;
            d.moreHelpButton = moreHelpButton;
            d.helpCloseButton = helpCloseButton;
            d.rightButton = UnderCanvas("RightButton", typeof(Image), typeof(Button));
        });
    }

    static string Hex(params int[] bytes) { return string.Join(" ", bytes.Select(b => b.ToString("X2"))); }

    static string SequenceStart(BLECodes.SequenceType type, int id) { return Hex(Sequence(type, id).Select(b => (int)b).ToArray()); }

    [Fact]
    public void HoldingADriveButtonTurnsTheCamThenRunsTheMotorUntilRelease()
    {
        EnterDrive();
        // The head is centred on entry, as the toy reported nothing yet (read as right).
        Assert.Equal(new[] { "13 01" }, ToyReceived());

        // Each direction: the cam command, the motor once the toy's 0x20 packet reports that cam (grey code in bits 3-6).
        var cases = new (Action press, Action release, int cam, byte grey, int motor)[]
        {
            (drive.OnFwdButtonPressed, drive.OnFwdButtonReleased, 7, 10 << 3, 1),
            (drive.OnLeftButtonPressed, drive.OnLeftButtonReleased, 8, 9 << 3, 1),
            (drive.OnBwdButtonPressed, drive.OnBwdButtonReleased, 7, 10 << 3, 2),
            (drive.OnRightButtonPressed, drive.OnRightButtonReleased, 6, 15 << 3, 1),
        };
        foreach (var c in cases)
        {
            c.press();
            Run(0.5f);
            Assert.Equal(new[] { Hex(0x12, 2, c.cam) }, ToyReceived());
            ToySends(0x20, c.grey, 0x00);
            Assert.Equal(new[] { Hex(0x14, c.motor) }, ToyReceived());
            Run(1f);
            c.release();
            Assert.Equal(new[] { "18 1C" }, ToyReceived());
        }

        // Forward released while left is still held: the left drive is started again, nothing stops.
        drive.OnLeftButtonPressed();
        drive.OnFwdButtonPressed();
        drive.OnFwdButtonReleased();
        Assert.Equal(new[] { "12 02 08", "12 02 07", "12 02 08" }, ToyReceived());
    }

    [Fact]
    public void AShortTapStillDrivesHalfASecond()
    {
        EnterDrive();
        ToyReceived();

        // Released after 0.2 s of driving: the stop comes 0.3 s later.
        drive.OnFwdButtonPressed();
        ToySends(0x20, 10 << 3, 0x00);
        Run(0.2f);
        drive.OnFwdButtonReleased();
        Run(0.25f);
        Assert.Equal(new[] { "12 02 07", "14 01" }, ToyReceived());
        Run(0.1f);
        Assert.Equal(new[] { "18 14" }, ToyReceived());

        // Released before the cam got there: the motor still starts and stops 0.5 s after.
        drive.OnRightButtonPressed();
        drive.OnRightButtonReleased();
        Run(1f);
        Assert.Equal(new[] { "12 02 06" }, ToyReceived());
        ToySends(0x20, 15 << 3, 0x00);
        Run(0.45f);
        Assert.Equal(new[] { "14 01" }, ToyReceived());
        Run(0.1f);
        Assert.Equal(new[] { "18 14" }, ToyReceived());

        // A new press cancels the stop still pending from a tap.
        drive.OnFwdButtonPressed();
        ToySends(0x20, 10 << 3, 0x00);
        Run(0.1f);
        drive.OnFwdButtonReleased();
        drive.OnBwdButtonPressed();
        Run(1f);
        Assert.Equal(new[] { "12 02 07", "14 01", "12 02 07", "14 02" }, ToyReceived());
    }

    [Fact]
    public void HeadButtonsStepTheHeadAndRepeatATargetNotReachedYet()
    {
        EnterDrive();
        ToyReceived();
        // Head in bits 7-8 of the 0x20 word: 2 centre, 1 left, 0 right.
        ToySends(0x20, 0x00, 0x01);
        drive.OnHeadRotateLeftClicked();
        drive.OnHeadRotateLeftClicked();
        Assert.Equal(new[] { "13 02", "13 02" }, ToyReceived());

        ToySends(0x20, 0x00, 0x00);
        drive.OnHeadRotateLeftClicked();
        drive.OnHeadRotateRightClicked();
        ToySends(0x20, 0x00, 0x01);
        drive.OnHeadRotateRightClicked();
        ToySends(0x20, 0x80, 0x00);
        drive.OnHeadRotateRightClicked();
        drive.OnHeadRotateLeftClicked();
        Assert.Equal(new[] { "13 02", "13 01", "13 00", "13 00", "13 01" }, ToyReceived());

        // The head caption's dotted lines share what the text leaves of the 373 units.
        Assert.Equal(100f, headText.leftDotLine.GetComponent<LayoutElement>().minWidth);
        Assert.Equal(100f, headText.rightDotLine.GetComponent<LayoutElement>().minWidth);
    }

    [Fact]
    public void AnExpressionPlaysItsFixedSequenceFirstThenOneOfItsGroupWithKnobSoundsOffUntilTheEnd()
    {
        EnterDrive();
        ToyReceived();
        drive.OnHappyButtonClicked();
        Assert.Equal(new[] { SequenceStart(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Happy[6]) }, ToyReceived());
        Assert.Contains(Prime31.Localytics.events, e => e.name == "drive_expressions_selected" && e.attributes["expressions"] == "happy");

        // A knob turn plays nothing while the expression runs; the toy's end (its motor sequence) turns sounds back on.
        ToySends(0x20, 0x02, 0x00);
        Assert.Empty(ToyReceived());
        int motor = (int)BLECodes.MotorSequence.Excited_To_Dance_10;
        ToySends(Sequence(BLECodes.SequenceType.MOTOR, motor));
        ToySends(0x20, 0x04, 0x00);
        Assert.StartsWith("10 ", ToyReceived().Single());

        // Later presses pick from the group; each expression has its own first press.
        drive.OnHappyButtonClicked();
        drive.OnSadButtonClicked();
        drive.OnSadButtonClicked();
        string[] sent = ToyReceived().ToArray();
        Assert.Contains(sent[0], BLECodes.DriveSequence_Happy.Select(id => SequenceStart(BLECodes.SequenceType.HIGH_LEVEL, id)));
        Assert.Equal(SequenceStart(BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Sad[0]), sent[1]);
        Assert.Contains(sent[2], BLECodes.DriveSequence_Sad.Select(id => SequenceStart(BLECodes.SequenceType.HIGH_LEVEL, id)));
        Assert.True(GameManager.Instance.IsExpressionFirstPressed(Constants.EXPRESSION_SAD));
        Assert.False(GameManager.Instance.IsExpressionFirstPressed(Constants.EXPRESSION_DANCE));
        ToySends(0x20, 0x02, 0x00);
        Assert.Empty(ToyReceived());

        // The expressions menu's slider follows its scroll view.
        slider.scrollRect.verticalNormalizedPosition = 0.25f;
        EngineLoop.Step();
        Assert.Equal(0.25f, slider.slider.value);
    }

    [Fact]
    public void HelpOverlayOpensAndClosesAndBackStopsTheToyAndLoadsTheMainMenu()
    {
        EnterDrive();
        // The captions stand where the R2D2 and the expressions menu were moved for this screen.
        Assert.Equal(r2d2.transform.localPosition, help.r2d2Text.transform.localPosition);
        Assert.Equal(drive.animationScrollView.transform.localPosition, help.expressionsText.transform.localPosition);

        // The help button reaches both the overlay and the scene controller; it opens again after a close.
        for (int i = 0; i < 2; i++)
        {
            help.OnHelpButtonPressed();
            drive.OnHelpButtonClicked();
            Assert.True(help.gameObject.activeSelf);
            Assert.False(helpButton.activeSelf);
            Assert.True(helpCloseButton.activeSelf);
            Assert.True(moreHelpButton.activeSelf);
            Assert.False(drive.rightButton.GetComponent<Button>().interactable);
            Assert.NotEqual(Color.white, r2d2.GetComponent<Image>().color);
            help.OnCloseButtonPressed();
            drive.OnHelpCloseButtonClicked();
            Assert.False(help.gameObject.activeSelf);
            Assert.True(helpButton.activeSelf);
            Assert.False(helpCloseButton.activeSelf);
            Assert.False(moreHelpButton.activeSelf);
            Assert.All(canvas.GetComponentsInChildren<Button>(), b => Assert.True(b.interactable));
            Assert.Equal(Color.white, r2d2.GetComponent<Image>().color);
        }
        Assert.Equal(2, Prime31.Localytics.events.Count(e => e.name == "drive_help_selected"));

        // Back pressed while a drive waits for the cam: the cam reported later starts no motor.
        ToyReceived();
        drive.OnFwdButtonPressed();
        drive.OnBackButtonClicked();
        Run(0.1f);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Assert.Contains("18 1C", ToyReceived());
        ToySends(0x20, 10 << 3, 0x00);
        Run(1f);
        Assert.DoesNotContain(ToyReceived(), p => p.StartsWith("14 "));
    }
}
