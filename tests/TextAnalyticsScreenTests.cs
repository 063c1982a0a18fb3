/*
 * Builds localized labels, scene timers, screen-size helpers and raycast filters in a headless
 * scene, then checks what they do after a frame. Localized text is checked for its translation,
 * font and material in each language. TimeInScene is checked by the time bands it reports to the
 * Localytics fake when the scene changes or the app pauses. BuildText and EnterScene are the
 * shared setup: the first gives a label its key and default font, and the second loads a scene and
 * adds a fresh timer.
 */
using System.Collections.Generic;
using System.Linq;
using Headless;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextAnalyticsScreenTests : AppTest
{
    const string DefaultFont = "Fonts/BEBASNEUE REGULAR SDF GLOW";

    /// <summary>
    /// Puts a TextMeshProUGUI holding the localization key and the default font on the new
    /// component. It runs wire last, so a case can set the prefix, suffix or colour before the
    /// first frame localizes the label.
    /// </summary>
    static T BuildText<T>(string key, System.Action<T> wire = null) where T : LocalizeTextMeshProUGUI
    {
        return Build<T>("Label", l =>
        {
            TextMeshProUGUI t = l.gameObject.AddComponent<TextMeshProUGUI>();
            t.text = key;
            t.font = Resources.Load<TextMeshProFont>(DefaultFont);
            if (wire != null) wire(l);
        });
    }

    static TextMeshProUGUI Tmp(Component c) { return c.GetComponent<TextMeshProUGUI>(); }

    [Fact]
    public void RussianTextsShowTheirTranslationWithPrefixAndTheCyrillicFont()
    {
        Application.systemLanguage = SystemLanguage.Russian;
        Launch();
        LocalizeTextMeshProUGUI_AddPrefix title = BuildText<LocalizeTextMeshProUGUI_AddPrefix>("GLB_STOP", l =>
        {
            l.prefix = "> ";
            l.suffix = "!";
            l.materialColor = Constants.MATERIAL_COLOR.BLUE;
        });
        LocalizeUnityText plain = Build<LocalizeUnityText>("Plain", l => l.gameObject.AddComponent<Text>().text = "GLB_PREVIEW");
        // One step lets both components replace their key with the Russian text and pick the font
        // for that language.
        EngineLoop.Step();

        Assert.Equal("> Стоп!", Tmp(title).text);
        Assert.Equal("Bebas_Neue_Cyrillic SDF GLOW", Tmp(title).font.name);
        // The material name is the font name followed by the requested colour, here BLUE.
        Assert.Equal("Bebas_Neue_Cyrillic SDF GLOW BLUE", Tmp(title).fontMaterial.name);
        Assert.Equal("Просмотр", plain.GetComponent<Text>().text);
        // The Unity Text component gets its own font, not the Cyrillic glow font.
        Assert.Equal("ARIAL SDF", plain.GetComponent<Text>().font.name);
    }

    [Fact]
    public void CjkFontWithBoldPrefixAndDefaultFontKeptInEnglish()
    {
        GameManager game = Launch();
        game.SetAppLanguage("japanese");
        LocalizeTextMeshProUGUI_AddPrefix bold = BuildText<LocalizeTextMeshProUGUI_AddPrefix>("GLB_SEND_TO_TOY", l =>
        {
            l.prefix = "<b>";
            l.suffix = "</b>";
            l.materialColor = Constants.MATERIAL_COLOR.WHITE;
        });
        EngineLoop.Step();
        Assert.Equal("<b>おもちゃに送信</b>", Tmp(bold).text);
        Assert.Equal("NotoSansCJK-Regular SDF GLOW", Tmp(bold).font.name);
        // WHITE was requested, yet the BOLD material is chosen, so the bold prefix decides the
        // material here.
        Assert.Equal("NotoSansCJK-Regular SDF GLOW BOLD", Tmp(bold).fontMaterial.name);
        Assert.Equal(70f, Tmp(bold).fontSizeMax);

        game.SetAppLanguage("english");
        LocalizeTextMeshProUGUI label = BuildText<LocalizeTextMeshProUGUI>("GLB_PREVIEW", l => l.materialColor = Constants.MATERIAL_COLOR.BLUE);
        // This is kept before the step so the last assertion can show that English leaves both the
        // default font and this same material object in place.
        Material authored = Tmp(label).fontMaterial;
        EngineLoop.Step();
        Assert.Equal("Preview", Tmp(label).text);
        Assert.Equal("BEBASNEUE REGULAR SDF GLOW", Tmp(label).font.name);
        Assert.Same(authored, Tmp(label).fontMaterial);
    }

    /// <summary>
    /// Collects the time band of each recorded event with that name, in the order the events were
    /// sent.
    /// </summary>
    static List<string> TimeSpent(string eventName)
    {
        return Prime31.Localytics.events.Where(e => e.name == eventName).Select(e => e.attributes[AnalyticsAttribute.time_spent]).ToList();
    }

    /// <summary>
    /// Stepping after the load lets the previous scene's timer report; the new timer is then built
    /// in the new scene.
    /// </summary>
    static TimeInScene EnterScene(string scene)
    {
        Application.LoadLevel(scene);
        EngineLoop.Step();
        return Build<TimeInScene>("Timer");
    }

    [Fact]
    public void AnalyticsEventsCarryTheirAttributesAndTimeInSceneItsBand()
    {
        Launch();
        Analytics.Instance.TagEventWithAttributes(AnalyticsEvent.mission_exitearly,
            new Dictionary<string, string> { { AnalyticsAttribute.connected, AnalyticsValue.no }, { AnalyticsAttribute.level, "7" } });
        Prime31.Localytics.Event exit = Prime31.Localytics.events.Last();
        Assert.Equal("mission_exit_early", exit.name);
        Assert.Equal("no", exit.attributes[AnalyticsAttribute.connected]);
        Assert.Equal("7", exit.attributes[AnalyticsAttribute.level]);

        EnterScene("DriveScene");
        // 45 seconds falls in the 31 to 60 second band, which is reported as the gallery is
        // entered.
        Run(45f);
        EnterScene("GalleryScene");
        Assert.Equal(new[] { AnalyticsValue.thirtyone_to_sixty_seconds }, TimeSpent(AnalyticsEvent.time_spent_in_drive));

        // A pause reports at once; the resume starts a new period, reported on leaving.
        Run(5f);
        // The 5 seconds before the pause fall in the zero to ten band. The 300 paused seconds are
        // not counted, and the 100 seconds after the resume give one to three minutes.
        EngineLoop.Broadcast("OnApplicationPause", true);
        Run(300f);
        EngineLoop.Broadcast("OnApplicationPause", false);
        Run(100f);
        // With mission mode on, time in the programming scene is reported under the missions
        // event.
        GameManager.Instance.isMissionMode = true;
        EnterScene("ProgrammingScene");
        Assert.Equal(new[] { AnalyticsValue.zero_to_ten_seconds, AnalyticsValue.one_to_three_mins }, TimeSpent(AnalyticsEvent.time_spent_in_gallery));

        // Only programming splits time beyond ten minutes; unlisted scenes report nothing.
        Run(1900f);
        // The count is taken before entering Settings. That entry adds the missions event and
        // leaving Settings adds nothing, so the total grows by exactly one.
        int before = Prime31.Localytics.events.Count;
        EnterScene("SettingsScene");
        Assert.Equal(new[] { AnalyticsValue.more_than_thirty_mins }, TimeSpent(AnalyticsEvent.time_spent_in_missions));
        Run(20f);
        Application.LoadLevel("MissionsSelectionScene");
        EngineLoop.Step();
        Assert.Equal(before + 1, Prime31.Localytics.events.Count);
    }

    [Fact]
    public void SmallWidescreenEnlargesTextOnceAndSwapsTheImage()
    {
        Screen.width = 1136;
        Screen.height = 640;
        Screen.dpi = 326f;
        Launch();
        EnlargeTextOnSmallScreens enlarge = Build<EnlargeTextOnSmallScreens>("Caption", e =>
        {
            TextMeshProUGUI t = e.gameObject.AddComponent<TextMeshProUGUI>();
            t.fontSize = 40f;
            t.enableAutoSizing = true;
        });
        Sprite wide = new Sprite();
        ReplaceImageForWidescreen replace = Build<ReplaceImageForWidescreen>("Backdrop", r =>
        {
            r.gameObject.AddComponent<Image>().sprite = new Sprite();
            r.transform.localPosition = new Vector3(10f, 20f, 3f);
            r.widescreenImage = wide;
            r.newX = 120f;
        });
        EngineLoop.Frames(2);

        // Two frames have passed but 40 became 50 and not 62.5, so the enlargement is applied
        // once.
        Assert.Equal(50f, Tmp(enlarge).fontSize);
        Assert.False(Tmp(enlarge).enableAutoSizing);
        Assert.Same(wide, replace.GetComponent<Image>().sprite);
        // Only x moves, to newX; y and z keep their values.
        Assert.Equal(new Vector3(120f, 20f, 3f), replace.transform.localPosition);
    }

    [Fact]
    public void RaycastFiltersAnswerByAlphaAndByCollider()
    {
        Texture2D halfClear = new Texture2D(2, 1);
        // Only the right pixel is set. After the step below, the left one counts as too clear to
        // hit.
        halfClear.SetPixel(1, 0, Color.white);
        IgnoreAlphaOnButton button = Build<IgnoreAlphaOnButton>("Button", b =>
            b.gameObject.AddComponent<Image>().sprite = new Sprite { texture = halfClear });
        Image image = button.GetComponent<Image>();
        // Before the first step the alpha filter is not applied yet, so any point on the image is
        // a hit.
        Assert.True(image.IsRaycastLocationValid(new Vector2(-25f, 0f), null));
        EngineLoop.Step();
        Assert.False(image.IsRaycastLocationValid(new Vector2(-25f, 0f), null));
        // -25 falls on the left half of the sprite and 25 on the right half.
        Assert.True(image.IsRaycastLocationValid(new Vector2(25f, 0f), null));

        GameObject piece = new GameObject("Piece", typeof(CircleCollider2D));
        piece.GetComponent<CircleCollider2D>().radius = 50f;
        Collider2DRaycastFilter filter = piece.AddComponent<Collider2DRaycastFilter>();
        // With radius 50, (30, 30) is about 42.4 from the centre and inside, while (45, 45) is
        // about 63.6 and outside.
        Assert.True(filter.IsRaycastLocationValid(new Vector2(30f, 30f), null));
        Assert.False(filter.IsRaycastLocationValid(new Vector2(45f, 45f), null));
    }
}
