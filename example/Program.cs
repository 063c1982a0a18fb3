// The start of the app, headless: this program does the engine's part and no more. It builds the
// objects of the scene being opened (the first scene holds the Loader with its GameManager
// prefab and the persistent BLEManager), then runs frames on the virtual clock.
using System;
using System.Collections.Generic;
using System.Linq;
using Headless;
using UnityEngine;

public static class AppStart
{
    public const string FirstScene = "MainMenuScene";

    /// <summary>Builds the objects the first scene holds, wired as the inspector would.</summary>
    public static void BuildFirstScene()
    {
        GameObject gameManagerPrefab = EngineLoop.Prefab(() => new GameObject("GameManager", typeof(GameManager)));
        GameObject loader = new GameObject("Loader");
        loader.SetActive(false);
        loader.AddComponent<Loader>().gameManager = gameManagerPrefab;
        new GameObject("BLEManager", typeof(BLEManager));
        loader.SetActive(true);
    }

    /// <summary>Opens the first scene and runs the first frames.</summary>
    public static void Launch()
    {
        EngineLoop.LoadFirstScene(FirstScene);
        BuildFirstScene();
        EngineLoop.Run(1f);
    }

    public static void Main(string[] args)
    {
        BluetoothLEHardwareInterface.verbose = true;
        Launch();
        GameManager game = GameManager.Instance;
        Console.WriteLine("Scene: " + Application.loadedLevelName);
        Console.WriteLine("Language: " + LocalizationManager.Instance.currentLanguage);
        Console.WriteLine("Missions built: " + game.missions.Count(m => m != null));
        Console.WriteLine("Last mission completed: " + game.GetLastMissionCompleted());
        Console.WriteLine("Analytics sessions opened: " + Prime31.Localytics.sessionsStarted);
        Console.WriteLine("Toy connected: " + BLEManager.Instance.IsConnectedToToy());
        BluetoothLEHardwareInterface.verbose = false;
        int seen = BluetoothLEHardwareInterface.Written().Count;
        while (Time.time < 7f)
        {
            EngineLoop.Step();
            List<byte[]> written = BluetoothLEHardwareInterface.Written();
            for (; seen < written.Count; seen++)
                Console.WriteLine("t=" + Time.time.ToString("0.00") + "s toy received: " + BitConverter.ToString(written[seen]).Replace('-', ' '));
        }
        Application.Quit();
    }
}
