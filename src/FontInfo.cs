/*
 * Builds, from one font name, the Resources paths of a TextMeshPro font asset and its glow
 * material variants, and hands them out unchanged through getters.
 */
using UnityEngine;

public class FontInfo {

    private const string RESOURCE_FOLDER = "Fonts/";
    private string tmproFont;
    private string yellowGlowMaterial;
    private string blueGlowMaterial;
    private string whiteGlowMaterial;
    private string noGlowMaterial;
    private string smBlueGlowMaterial;
    private string smWhiteGlowMaterial;
    private string smYellowGlowMaterial;

    /// <summary>
    /// Each path is the name under the Fonts/ folder plus a suffix; for fontName "ABC" the font is
    /// "Fonts/ABC", the yellow material "Fonts/ABC YELLOW" and the small blue one "Fonts/ABC BLUE
    /// SM". Nothing is loaded or checked here, so a wrong name only shows when Resources.Load is
    /// called.
    /// </summary>
    public FontInfo(string fontName) {
        tmproFont = RESOURCE_FOLDER + fontName;
        yellowGlowMaterial = RESOURCE_FOLDER + fontName + " YELLOW";
        blueGlowMaterial = RESOURCE_FOLDER + fontName + " BLUE";
        whiteGlowMaterial = RESOURCE_FOLDER + fontName + " WHITE";
        noGlowMaterial = RESOURCE_FOLDER + fontName + " NO GLOW";
        smBlueGlowMaterial = RESOURCE_FOLDER + fontName + " BLUE SM";
        smWhiteGlowMaterial = RESOURCE_FOLDER + fontName + " WHITE SM";
        smYellowGlowMaterial = RESOURCE_FOLDER + fontName + " YELLOW SM";
    }

    public string GetTMProFont() {
        return tmproFont;
    }

    public string GetYellowGlowMaterial() {
        return yellowGlowMaterial;
    }
    public string GetBlueGlowMaterial() {
        return blueGlowMaterial;
    }
    public string GetNoGlowMaterial() {
        return noGlowMaterial;
    }
    public string GetWhiteGlowMaterial() {
        return whiteGlowMaterial;
    }
    public string GetSmallBlueGlowMaterial() {
        return smBlueGlowMaterial;
    }
    public string GetSmallWhiteGlowMaterial() {
        return smWhiteGlowMaterial;
    }
    public string GetSmallYellowGlowMaterial() {
        return smYellowGlowMaterial;
    }
}
