// Stand-in for UnityEngine.Resources and the asset types of the Unity engine. Load reads the
// Resources folder copied beside the build; the file's extension gives the asset type (.txt
// TextAsset, .prefab GameObject layout, .png Sprite, .wav AudioClip, .mat Material, .asset TMPro
// font, .ttf Font). A path with no file gives null. Art files are empty placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Headless;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The folder Load reads.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>
        {
            { ".txt", typeof(TextAsset) }, { ".json", typeof(TextAsset) }, { ".bytes", typeof(TextAsset) },
            { ".prefab", typeof(GameObject) }, { ".png", typeof(Sprite) }, { ".jpg", typeof(Sprite) },
            { ".wav", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) },
            { ".mat", typeof(Material) }, { ".asset", typeof(TMPro.TextMeshProFont) }, { ".ttf", typeof(Font) },
        };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string baseName = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), baseName, StringComparison.OrdinalIgnoreCase)) continue;
                if (!types.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out Type type)) continue;
                if (!systemTypeInstance.IsAssignableFrom(type)) continue;
                if (!cache.TryGetValue(file, out Object asset))
                {
                    asset = Read(file, type);
                    asset.name = baseName;
                    cache[file] = asset;
                }
                return asset;
            }
            return null;
        }

        static Object Read(string file, Type type)
        {
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file, Encoding.UTF8));
            if (type == typeof(GameObject)) return PrefabReader.Read(File.ReadAllText(file, Encoding.UTF8));
            return (Object)Activator.CreateInstance(type, true);
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels = new Color[0];
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; } = new Texture2D();
        public Rect rect { get; set; }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        /// <summary>
        /// This color is held apart from the SetColor values, so SetColor("_Color", ...) does not
        /// change it. In Unity, color reads and writes the _Color property.
        /// </summary>
        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        public Material() { }
        /// <summary>
        /// Only color, shader and name are copied, not values set by SetColor. Unity's copy
        /// constructor copies every property of the source material.
        /// </summary>
        public Material(Material source) { color = source.color; shader = source.shader; name = source.name; }
        public void SetColor(int nameID, Color value) { colors[nameID] = value; }
        public Color GetColor(int nameID) { return colors.TryGetValue(nameID, out Color c) ? c : Color.clear; }
        public void SetColor(string propertyName, Color value) { SetColor(propertyName.GetHashCode(), value); }
    }

    public class Font : Object { }
}
