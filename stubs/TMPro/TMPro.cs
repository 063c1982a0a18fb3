// Stand-in for TextMesh Pro (an early version, whose font asset type is TextMeshProFont): text
// components that hold their text, font and materials; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProFont : ScriptableObject
    {
        public Material material { get; set; } = new Material();
    }

    public static class ShaderUtilities
    {
        public static readonly int ID_UnderlayColor = 1;
    }

    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public class TextMeshProUGUI : MaskableGraphic
    {
        Material shared;
        public string text { get; set; } = "";
        public TextMeshProFont font { get; set; }
        /// <summary>The material in use; by default the font's.</summary>
        public Material fontSharedMaterial { get { return shared ?? (font != null ? font.material : null); } set { shared = value; } }
        /// <summary>Unity gives the text its own material instance on first read.</summary>
        public Material fontMaterial
        {
            get { if (shared == null || shared == (font != null ? font.material : null)) shared = new Material(fontSharedMaterial ?? new Material()); return shared; }
            set { shared = value; }
        }
        public float fontSize { get; set; } = 36f;
        public float fontSizeMax { get; set; } = 72f;
        public bool enableAutoSizing { get; set; }
        public float characterSpacing { get; set; }
        public Color32 outlineColor { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public void ForceMeshUpdate() { }
        public void SetText(string value) { text = value; }
    }

    public class TextMeshPro : MonoBehaviour
    {
        Material shared;
        public string text { get; set; } = "";
        public TextMeshProFont font { get; set; }
        public Color color { get; set; } = Color.white;
        public Material fontSharedMaterial { get { return shared ?? (font != null ? font.material : null); } set { shared = value; } }
        public float fontSize { get; set; } = 36f;
        public void ForceMeshUpdate() { }
    }
}
