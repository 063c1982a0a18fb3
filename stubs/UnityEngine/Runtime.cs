// Stand-in for the Unity engine's player services: Time (a virtual clock), Application (scene
// loading, OpenURL recorded), Screen and Input (settable), Debug (to the console), SceneManager.
using System;
using System.Collections.Generic;
using Headless;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frame;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        /// <summary>Addresses passed to OpenURL, in order (nothing is opened).</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// This starts at 0, whereas Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadLevel(string name) { EngineLoop.RequestScene(name); }
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>A normal exit of the player: PlayerPrefs are written, as Unity does.</summary>
        public static void Quit() { PlayerPrefs.Save(); }

        internal static void Reset() { openedURLs.Clear(); loadedLevelName = ""; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 2048;
        public static int height { get; set; } = 1536;
        public static float dpi { get; set; } = 264f;
        public static int sleepTimeout { get; set; }

        internal static void Reset() { width = 2048; height = 1536; dpi = 264f; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>Mouse buttons held down, settable by the caller.</summary>
        public static readonly bool[] mouseButtons = new bool[3];
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

    public static class Debug
    {
        /// <summary>
        /// A null message writes an empty line here, since Console.WriteLine prints nothing for a
        /// null object, while Unity logs the word Null.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Raised after a scene load; the host builds that scene's objects here.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string name) { Application.LoadLevel(name); }

        internal static void Loaded(string name)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { name = name }, LoadSceneMode.Single);
        }

        internal static void Reset() { sceneLoaded = null; }
    }
}
