// Shared test helpers: each test starts from a fresh engine, store, toy and analytics service,
// builds the objects of the scene it exercises and runs frames on the virtual clock.
using System;
using System.IO;
using System.Reflection;
using Headless;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest : IDisposable
{
    static readonly string prefsFile = Path.Combine(AppContext.BaseDirectory, "TestPlayerPrefs.txt");

    protected AppTest()
    {
        Restart();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Prime31.Localytics.Reset();
        BluetoothLEHardwareInterface.Reset();
        Application.systemLanguage = SystemLanguage.English;
        AudioListener.volume = 1f;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose() { EngineLoop.Reset(); }

    /// <summary>A new start of the player: no objects, singletons unset, PlayerPrefs read back from their file.</summary>
    protected static void Restart()
    {
        EngineLoop.Reset();
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            FieldInfo created = t.GetField("created", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            if (created != null && created.FieldType == typeof(bool)) created.SetValue(null, false);
            Type singleton = t.BaseType;
            if (singleton != null && singleton.IsGenericType && singleton.GetGenericTypeDefinition() == typeof(MonoSingleton<>))
            {
                singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                singleton.GetField("created").SetValue(null, false);
            }
        }
        PlayerPrefs.filePath = prefsFile;
    }

    /// <summary>Opens the first scene as the start does and runs its first second.</summary>
    protected static GameManager Launch()
    {
        AppStart.Launch();
        return GameManager.Instance;
    }

    /// <summary>Builds a scene object: the component's inspector fields are wired before Awake, as a scene loads.</summary>
    protected static T Build<T>(string name, Action<T> wire = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        if (wire != null) wire(component);
        go.SetActive(true);
        return component;
    }

    protected static void Run(float seconds) { EngineLoop.Run(seconds); }

    /// <summary>What the toy received since the last call, one write each as hex ("50 8D"); keepalives left out unless asked.</summary>
    protected static System.Collections.Generic.List<string> ToyReceived(bool keepalives = false)
    {
        var received = BluetoothLEHardwareInterface.Written().ConvertAll(w => BitConverter.ToString(w).Replace('-', ' '));
        BluetoothLEHardwareInterface.writes.Clear();
        return keepalives ? received : received.FindAll(w => w != "50 8D");
    }

    /// <summary>The toy sends a packet; the frame that delivers it is run.</summary>
    protected static void ToySends(params byte[] packet)
    {
        BluetoothLEHardwareInterface.Notify(packet);
        EngineLoop.Step();
    }
}
