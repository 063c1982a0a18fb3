using UnityEngine;

public class LocalizeTextMeshProUGUI_AddPrefix : LocalizeTextMeshProUGUI {

    public string prefix;
    public string suffix;

    /// <summary>
    /// The prefix and suffix wrap the already processed translation and are not translated
    /// themselves.
    /// </summary>
    protected override void Start() {
        base.Start();
        localizedText = prefix + localizedText + suffix;
        tmproUGUI.text = localizedText;

        // needed for the japanese bold version for the rules elevator "for example:" text
        if (prefix.Contains("<b>") && tmproUGUI.font.name.Contains("NotoSansCJK")) {
            // Replaces the glow material chosen by SetColor with a fixed bold material.
            tmproUGUI.fontMaterial = (Material)Resources.Load("Fonts/NotoSansCJK-Regular SDF GLOW BOLD");
        }
    }

    /// <summary>
    /// A language change keeps the prefix and suffix around the new translation.
    /// </summary>
    public override void UpdateText() {
        base.UpdateText();
        if (stringID != string.Empty)
            tmproUGUI.text = prefix + tmproUGUI.text + suffix;
    }
}
