// Stand-in for the BLE plugin (BluetoothLEHardwareInterface) and the toy behind it. A plain
// device stand-in, not a simulation: Initialize succeeds, a running scan reports the toy on each
// frame it is in range, connecting reports the toy service's four characteristics, a subscription
// keeps its callback, a write is recorded and acknowledged. Every reply of the toy (a
// notification, a drop) is pushed by the caller through Notify and Disconnect. Callbacks arrive on
// a later frame, never inside the call.
using System;
using System.Collections.Generic;
using Headless;
using UnityEngine;

public class BluetoothLEHardwareInterface
{
    public const string ToyAddress = "F0:0D:00:00:00:01";
    public const string ServiceUUID = "DAB91435-B5A1-E29C-B041-BCD562613BE4";
    public const string NotifyCharacteristic = "DAB91382-B5A1-E29C-B041-BCD562613BE4";
    public const string WriteCharacteristicUUID = "DAB91383-B5A1-E29C-B041-BCD562613BE4";
    public const string RadioNotifyCharacteristic = "DAB90756-B5A1-E29C-B041-BCD562613BE4";
    public const string RadioWriteCharacteristic = "DAB90757-B5A1-E29C-B041-BCD562613BE4";

    /// <summary>The name the toy advertises.</summary>
    public static string toyName = "Kipps";
    /// <summary>Whether a scan finds the toy (it is switched on and near).</summary>
    public static bool toyInRange = true;
    /// <summary>Every write, by characteristic, in order.</summary>
    public static readonly List<KeyValuePair<string, byte[]>> writes = new List<KeyValuePair<string, byte[]>>();
    public static bool verbose;
    public static bool scanning { get; private set; }
    public static bool connected { get; private set; }

    static readonly List<Action> pending = new List<Action>();
    static readonly Dictionary<string, Action<string, string, byte[]>> subscriptions = new Dictionary<string, Action<string, string, byte[]>>();
    static Action<string> disconnected;
    static Action<string, string> scanFound;

    static BluetoothLEHardwareInterface() { EngineLoop.frameStarted += Deliver; }

    static void Later(Action callback) { pending.Add(callback); }

    static void Deliver()
    {
        // A running scan finds the toy on any frame it is in range, also one switched on later.
        if (scanning && toyInRange && scanFound != null) scanFound(ToyAddress, toyName);
        Action[] now = pending.ToArray();
        pending.Clear();
        foreach (Action callback in now) callback();
    }

    /// <summary>The bytes the toy received on its write characteristic, in order.</summary>
    public static List<byte[]> Written()
    {
        return writes.FindAll(w => w.Key == WriteCharacteristicUUID).ConvertAll(w => w.Value);
    }

    /// <summary>The toy sends a notification on its notify characteristic (radio: the radio one).</summary>
    public static void Notify(byte[] data, bool radio = false)
    {
        string characteristic = radio ? RadioNotifyCharacteristic : NotifyCharacteristic;
        Later(() => { if (subscriptions.TryGetValue(characteristic, out var callback)) callback(ToyAddress, characteristic, data); });
    }

    /// <summary>The link to the toy drops.</summary>
    public static void Disconnect()
    {
        if (!connected) return;
        connected = false;
        Action<string> callback = disconnected;
        Later(() => { if (callback != null) callback(ToyAddress); });
    }

    public static void Reset()
    {
        pending.Clear(); subscriptions.Clear(); writes.Clear();
        disconnected = null; scanFound = null;
        scanning = connected = false;
        toyName = "Kipps";
        toyInRange = true;
    }

    public static void Log(string message) { if (verbose) Debug.Log("BLE: " + message); }

    public static string normalizedUUID(string uuid) { return uuid.ToUpperInvariant(); }

    public static void Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
    {
        Later(() => { if (action != null) action(); });
    }

    public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action, Action<string, string, int, byte[]> actionAdvertisingInfo = null)
    {
        scanning = true;
        scanFound = action;
    }

    public static void StopScan() { scanning = false; }

    public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction, Action<string, string, string> characteristicAction, Action<string> disconnectAction = null)
    {
        disconnected = disconnectAction;
        Later(() =>
        {
            connected = true;
            if (connectAction != null) connectAction(name);
            if (serviceAction != null) serviceAction(name, ServiceUUID);
            foreach (string c in new[] { NotifyCharacteristic, WriteCharacteristicUUID, RadioNotifyCharacteristic, RadioWriteCharacteristic })
                if (characteristicAction != null) characteristicAction(name, ServiceUUID, c);
        });
    }

    public static void SubscribeCharacteristicWithDeviceAddress(string name, string service, string characteristic, Action<string, string> notificationAction, Action<string, string, byte[]> action)
    {
        subscriptions[normalizedUUID(characteristic)] = action;
    }

    public static void UnSubscribeCharacteristic(string name, string service, string characteristic, Action<string> action)
    {
        subscriptions.Remove(normalizedUUID(characteristic));
    }

    public static void WriteCharacteristic(string name, string service, string characteristic, byte[] data, int length, bool withResponse, Action<string> action)
    {
        byte[] copy = new byte[length];
        Array.Copy(data, copy, length);
        writes.Add(new KeyValuePair<string, byte[]>(normalizedUUID(characteristic), copy));
        Later(() => { if (action != null) action(characteristic); });
    }

    public static void DisconnectAll() { Disconnect(); }
}
