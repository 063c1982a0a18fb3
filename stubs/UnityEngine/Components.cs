// Stand-in for the Unity engine's built-in components and attributes: audio (nothing sounds; a
// placeholder clip has length 0), Animator (state settable), Camera, Canvas, CanvasGroup, 2D
// colliders (plain geometry, no physics), renderers, GUI (draws nothing) and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>Clips played through PlayOneShot, with their volume, in order.</summary>
        public readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();
        float startedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>Playing while the clip's length has not run out (a looping clip plays until stopped).</summary>
        public bool isPlaying
        {
            get { return startedAt >= 0f && clip != null && (loop ? clip.length > 0f : Time.time - startedAt < clip.length); }
        }
        /// <summary>
        /// Keeps growing past the clip's length and does not wrap for a loop, unlike Unity's
        /// playback position.
        /// </summary>
        public float time { get { return startedAt < 0f ? 0f : Time.time - startedAt; } }

        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale)); }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        /// <summary>The state last asked for through Play.</summary>
        public string state { get; set; } = "";
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// Layer and normalizedTime are ignored; Unity starts the state at that time on that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>The state asked for last, finished once its time (settable) has passed.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = state, normalizedTime = stateTime }; }
        /// <summary>
        /// Neither Play nor passing time changes this. It stays 1 unless the caller lowers it, so
        /// every state reads as finished.
        /// </summary>
        public float stateTime { get; set; } = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public bool IsName(string stateName) { return name == stateName; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns any Camera found, without Unity's check for the MainCamera tag.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        /// <summary>
        /// Returns the point unchanged, with no projection as Unity's camera does.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>No physics: containment is plain geometry around the transform's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override bool OverlapPoint(Vector2 point)
        {
            // Rotation is ignored, and a negative scale makes the half-extent negative, so nothing
            // overlaps. Unity handles both.
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + offset;
            return Mathf.Abs(point.x - c.x) <= size.x * s.x / 2f && Mathf.Abs(point.y - c.y) <= size.y * s.y / 2f;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public override bool OverlapPoint(Vector2 point)
        {
            // Only the x scale sizes the radius; Unity uses the larger of the absolute x and y
            // scales.
            return Vector2.Distance(point, (Vector2)transform.position + offset) <= radius * transform.lossyScale.x;
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public static class GUI
    {
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
    }
}
