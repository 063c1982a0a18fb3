/*
 * Keeps one persistent lookup from string keys to translated text, plus the font set that matches
 * the active language. Assigning currentLanguage reloads the table from a Resources text file,
 * picks the font, then raises OnLanguageChange so listeners can refresh; before any language is
 * set, lookups return the keys unchanged. Text components call GetLocalizedText,
 * GetIsUsingDefaultFont, GetCurrentTMProFont and GetCurrentFontInfo to build their display.
 */
using UnityEngine;
using System.Collections.Generic;

using TMPro;

public class LocalizationManager : MonoSingleton<LocalizationManager> {
    public delegate void OnLanguageChangeEvent();
    public event OnLanguageChangeEvent OnLanguageChange;

    FontInfo currentFontInfo;
    FontInfo defaultFontInfo;
    FontInfo japaneseFontInfo;
    FontInfo chineseSimplifiedFontInfo;
    FontInfo chineseTraditionalFontInfo;
    FontInfo koreanFontInfo;
    FontInfo russianFontInfo;

    /// <summary>
    /// Stays true until a language is loaded, so components leave their authored font alone before
    /// then.
    /// </summary>
    private bool isUsingDefaultFont = true;

    private string _currentLanguage;

    protected LocalizationManager() { }

    public FontInfo GetCurrentFontInfo() {
        return currentFontInfo;
    }

    public void SetCurrentFontInfo(FontInfo fontInfo) {
        currentFontInfo = fontInfo;
    }

    private Dictionary<string, string> textLookup = new Dictionary<string, string>();
    private char delimiter = '|';
    private string localizationPath = "Localization/";

    // Use this for initialization
    void Awake() {
        // Starting empty means the first assignment of a non-empty language differs and triggers a
        // load.
        _currentLanguage = string.Empty;
        // Keeps the manager and its loaded table across scene loads.
        DontDestroyOnLoad(this);
        CreateFontInfo();
    }

    public string currentLanguage {
        get {
            return _currentLanguage;
        }
        // Assigning the same value again does nothing: no reload and no event.
        set {
            if (_currentLanguage != value) {
                _currentLanguage = value;
                LoadLanguage();
                if (OnLanguageChange != null) OnLanguageChange();
            }
        }
    }

    void LoadLanguage() {
        textLookup.Clear();
        // For language "japanese" this loads the asset "Localization/strings_japanese".
        TextAsset localizationText = (TextAsset)Resources.Load(localizationPath + "strings_" + currentLanguage, typeof(TextAsset));

        // Entries are separated by the sequence ;||| followed by a newline; within an entry the
        // key and value are split on '|'.
        string[] lines = localizationText.text.Split(new string[] { ";|||\n" }, System.StringSplitOptions.None);
        foreach (string line in lines) {
            if (line.Contains(delimiter.ToString())) {
                // Only the first two parts are used, so any further '|' in an entry drops the text
                // after it.
                string[] parameter = line.Split(delimiter);
                string key = parameter[0].Trim();
                string value = parameter[1].Trim();
                value = value.Trim();
                // Dictionary.Add throws on a key that appears twice in the file.
                textLookup.Add(key, value);
            }
        }

        isUsingDefaultFont = IsLanguageDefaultFont();
        SetCurrentFont();
    }
    public bool TextLookupHasKey(string key) {
        return textLookup.ContainsKey(key);
    }

    /// <summary>
    /// A missing key falls back to the key itself, so untranslated text still shows something.
    /// </summary>
    public string GetLocalizedText(string key) {

        if (textLookup.ContainsKey(key))
            return textLookup[key];
        else
            return key;
    }

    private bool IsLanguageDefaultFont() {
        bool isDefault = true;
        switch (currentLanguage) {
            case "russian":
            case "chinese_simplified":
            case "chinese_traditional":
            case "korean":
            case "japanese":
                isDefault = false;
                break;
            default:
                isDefault = true;
                break;
        }
        return isDefault;
    }

    private void SetCurrentFont() {
        switch (currentLanguage) {
            case "russian":
                currentFontInfo = russianFontInfo;
                break;
            case "korean":
                currentFontInfo = koreanFontInfo;
                break;
            case "japanese":
                currentFontInfo = japaneseFontInfo;
                break;
            case "chinese_simplified":
                currentFontInfo = chineseSimplifiedFontInfo;
                break;
            case "chinese_traditional":
                currentFontInfo = chineseTraditionalFontInfo;
                break;
            default:
                currentFontInfo = defaultFontInfo;
                break;
        }
    }

    /// <summary>
    /// currentFontInfo is null until a language is loaded or SetCurrentFontInfo is called, so this
    /// needs one of those first.
    /// </summary>
    public TMPro.TextMeshProFont GetCurrentTMProFont() {
        return (TMPro.TextMeshProFont)Resources.Load(currentFontInfo.GetTMProFont());
    }
    public Font GetCurrentUnityFont() {
        // Returns the same asset for every language.
        return (Font)Resources.Load("Fonts & Materials/ARIAL SDF");  
    }

    public bool GetIsUsingDefaultFont() {
        return isUsingDefaultFont;
    }

    /// <summary>
    /// The four CJK languages share one font name, so they load the same assets.
    /// </summary>
    private void CreateFontInfo() {
        japaneseFontInfo = new FontInfo("NotoSansCJK-Regular SDF GLOW");
        chineseSimplifiedFontInfo = new FontInfo("NotoSansCJK-Regular SDF GLOW");
        chineseTraditionalFontInfo = new FontInfo("NotoSansCJK-Regular SDF GLOW");
        koreanFontInfo = new FontInfo("NotoSansCJK-Regular SDF GLOW");

        russianFontInfo = new FontInfo("Bebas_Neue_Cyrillic SDF GLOW");
        defaultFontInfo = new FontInfo("BEBASNEUE REGULAR SDF GLOW");
    }
}
