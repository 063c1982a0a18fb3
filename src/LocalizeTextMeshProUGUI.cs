/*
 * Localizes one TextMeshPro UI label: at Start the text authored on the component is taken as the
 * key, looked up in LocalizationManager, rewritten with scene-specific markup tweaks and shown.
 * For languages that need a non-default font, the font and a glow material chosen by materialColor
 * are swapped in from the manager's current FontInfo. UpdateText can redo the lookup, font and
 * material after a language change, without the markup tweaks; the subclass that adds a prefix and
 * suffix overrides both Start and UpdateText.
 */
using UnityEngine;
using TMPro;

public class LocalizeTextMeshProUGUI : MonoBehaviour {
    // This will be used to look up the correct text in whichever their current language is. 
    // (e.g., stringID = "water"; displayed text will be "Mizu" for Japanese, or "Voda" for Russian)

    public string stringID;
    protected string localizedText;
    protected TextMeshProUGUI tmproUGUI;
    private Constants.MATERIAL_COLOR color;
    /// <summary>
    /// Chosen in the Inspector; picks which glow material SetColor loads from the current FontInfo.
    /// </summary>
    public Constants.MATERIAL_COLOR materialColor;

    void Awake() {
        // Cached in Awake so Start and UpdateText can use it; the object must carry a
        // TextMeshProUGUI.
        tmproUGUI = this.gameObject.GetComponent<TextMeshProUGUI> ();
    }

    // Use this for initialization
    protected virtual void Start () {
        // The authored text is the key, so after the label is localized the component's text no
        // longer holds it; stringID keeps it for UpdateText.
        stringID = tmproUGUI.text;

        // With the default font, the authored font and material are kept as they are.
        if (! MonoSingleton<LocalizationManager>.Instance.GetIsUsingDefaultFont()) {
            tmproUGUI.font = MonoSingleton<LocalizationManager>.Instance.GetCurrentTMProFont();
            SetColor();
        }
        localizedText = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText(stringID);

        // Markup is rewritten on the translated string before it is assigned, so tags added here
        // take effect.
        ProcessText();
        tmproUGUI.text = localizedText;

        // needed for the japanese font bold version for the rules elevator "for example:" text
        if (tmproUGUI.font.name.Contains("NotoSans")) {
            // Applies whether the NotoSans font came from the manager or was set in the editor,
            // since the name is read after the swap.
            tmproUGUI.characterSpacing = 0;
            tmproUGUI.fontSizeMax = tmproUGUI.fontSizeMax - 2;
        }
    }

    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// Unlike Start, always reloads the font even for default-font languages, skips ProcessText,
    /// and leaves the text untouched when stringID is empty.
    /// </summary>
    public virtual void UpdateText() {
        if (stringID != string.Empty) {
            Debug.Log("stringID : " + stringID);
            tmproUGUI.font = MonoSingleton<LocalizationManager>.Instance.GetCurrentTMProFont();
            tmproUGUI.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText(stringID);
            SetColor();
            // Regenerates the mesh now rather than waiting for the next render update.
            tmproUGUI.ForceMeshUpdate();
        }
    }

    /// <summary>
    /// Bullets are replaced first, then per-scene edits run on the result; at most one of the two
    /// scene branches applies.
    /// </summary>
    private void ProcessText() {
        ReplaceBullet();

        if (Application.loadedLevelName.Equals("SettingsScene"))
            SettingsSpecificMods();
        else if ((Application.loadedLevelName.Equals("ProgrammingScene") && MonoSingleton<GameManager>.Instance.isMissionMode)
            || Application.loadedLevelName.Equals("MissionsScene"))
            MissionsSpecificMods();
    }

    /// <summary>
    /// Outside SettingsScene only a bullet followed by a space becomes the sprite, with no indent;
    /// a bare "•" stays.
    /// </summary>
    private void ReplaceBullet() {
        if (Application.loadedLevelName.Equals("SettingsScene")) {
            // In SettingsScene "• Item" becomes "<sprite=0><indent=30.0>Item".
            localizedText = localizedText.Replace("• ", "<sprite=0>" + "<indent=30.0>");
            // Runs after the spaced form so a bullet followed by a space is not replaced twice;
            // this catches bullets with no space.
            localizedText = localizedText.Replace("•", "<sprite=0>" + "<indent=30.0>");
        }
        else // then it is important to not add the indent
            localizedText = localizedText.Replace("• ", "<sprite=0>");
    }

    private void SettingsSpecificMods() {
        // Widens any 15-unit indent from the file to the 30 units used for bullets above.
        localizedText = localizedText.Replace("<indent=15.0>", "<indent=30.0>");
        localizedText = localizedText.Replace("™", "<sup>TM</sup>");
    }

    private void MissionsSpecificMods() {
        // Removes the sprite tags, including those ReplaceBullet just inserted, so "• Item" ends
        // as "Item" in missions.
        localizedText = localizedText.Replace("<sprite=0>", string.Empty);
    }

    private void GetColor() {
        try {
            if (tmproUGUI.fontMaterial.name.ToLower().Contains("yellow"))
                color = Constants.MATERIAL_COLOR.YELLOW;
            else if (tmproUGUI.fontMaterial.name.ToLower().Contains("red"))
                color = Constants.MATERIAL_COLOR.RED;
            else if (tmproUGUI.fontMaterial.name.ToLower().Contains("green"))
                color = Constants.MATERIAL_COLOR.GREEN;
            else if (tmproUGUI.fontMaterial.name.ToLower().Contains("blue"))
                color = Constants.MATERIAL_COLOR.BLUE;
            else if (tmproUGUI.fontMaterial.name.ToLower().Contains("white"))
                color = Constants.MATERIAL_COLOR.WHITE;
            else
                color = Constants.MATERIAL_COLOR.NONE;
        }
        catch (MissingReferenceException e) {
            Debug.Log("******** LocalizeTextMeshProUGUI EXCEPTION " + e + " for text " + stringID);
        }
    }

    private void SetColor() {
        // NONE and any other value fall to default and leave the current material.
        switch (materialColor) {
            case Constants.MATERIAL_COLOR.WHITE :
                // Each case loads the matching glow material path from the manager's current
                // FontInfo, which is set only once a language has loaded.
                tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetWhiteGlowMaterial());
                break;
            case Constants.MATERIAL_COLOR.BLUE :
                tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetBlueGlowMaterial());
                break;
            case Constants.MATERIAL_COLOR.YELLOW :
                tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetYellowGlowMaterial());
                break;
            case Constants.MATERIAL_COLOR.SM_BLUE:
                tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetSmallBlueGlowMaterial());
                break;
            case Constants.MATERIAL_COLOR.SM_WHITE:
                tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetSmallWhiteGlowMaterial());
                break;
            case Constants.MATERIAL_COLOR.SM_YELLOW:
                tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetSmallYellowGlowMaterial());
                break;
            default :
                break;
        }
    }

    private void SetColorBasedOnInspectorOverride() {
        if (materialColor.Equals("white"))
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetWhiteGlowMaterial());
        else if (materialColor.Equals("blue"))
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetBlueGlowMaterial());
        else if (materialColor.Equals("yellow"))
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetYellowGlowMaterial());
        else if (materialColor.Equals("none"))
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetNoGlowMaterial());
        else if (materialColor.Equals("noglow"))
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetNoGlowMaterial());
        else if (materialColor.Equals("nochange"))
            return; // this is an indicator to leave the glow color as is for anything which is the incorrect one to use for your language
        else {
            print("ERROR, LocalizeTextMeshProUGUI trying to set invalid color " + materialColor + " for " + stringID);
            SetColorBasedOnOriginalMaterial(); // fallback
        }
    }

    private void SetColorBasedOnOriginalMaterial() {
        if (color == Constants.MATERIAL_COLOR.YELLOW)
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetYellowGlowMaterial());
        else if (! MonoSingleton<LocalizationManager>.Instance.GetIsUsingDefaultFont() && color == Constants.MATERIAL_COLOR.BLUE)
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetBlueGlowMaterial());
        else if (!MonoSingleton<LocalizationManager>.Instance.GetIsUsingDefaultFont() && color == Constants.MATERIAL_COLOR.WHITE)
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetWhiteGlowMaterial());
        else if (!MonoSingleton<LocalizationManager>.Instance.GetIsUsingDefaultFont() && color == Constants.MATERIAL_COLOR.RED)
            tmproUGUI.fontMaterial = (Material)Resources.Load(MonoSingleton<LocalizationManager>.Instance.GetCurrentFontInfo().GetBlueGlowMaterial());
    }
}
