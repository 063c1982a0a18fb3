/*
 * Connects the app to a Bluetooth LE toy, turns the packets it sends into C# events, and encodes
 * commands back to it. StartBLE initializes the hardware interface, and its success callback fires
 * OKStartingBLECallback. OnCreate wires that callback to StartScanningForToy, so scanning,
 * connecting and characteristic discovery follow in that order. Once all four expected
 * characteristics under the service have been reported, SubscribeCharacteristics routes
 * notifications to DataRecieved and marks the manager connected, which enables SendData2Toy and
 * the keepalive in Update. Input and IR packets are compared with state kept from earlier packets,
 * so their events fire only on changes. A disconnect clears the connected flag and may restart the
 * whole chain after a delay.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One instance lives across scene loads once OnCreate has run; other code in the document reaches
/// managers through MonoSingleton&lt;T&gt;.Instance.
/// </summary>
public class BLEManager : MonoSingleton<BLEManager>
{

    /// <summary>
    /// rawData2DialPosition casts bits 1-2 of the input word straight to this enum, so member order
    /// sets the mapping: 0 invalid, 1 right, 2 left, 3 center.
    /// </summary>
    public enum TOY_DIAL_POSITION
    {
        DIAL_POSITION_INVALID,
        DIAL_POSITION_RIGHT,
        DIAL_POSITION_LEFT,
        DIAL_POSITION_CENTER
    }

    /// <summary>
    /// processMicEvent casts byte 1 of a MIC_EVENT packet straight to this enum, so member order
    /// fixes which byte value (0 to 5) means which event.
    /// </summary>
    public enum TOY_AUDIO_EVENT
    {
        NO_SOUND,
        SHARP_SOUND,
        VOICE_SOUND,
        MUSIC_SOUND,
        MUSIC_ONGOING,
        MUSIC_DONE
    }

    /// <summary>
    /// _BLEHWIsOn starts as unknown and is set to on only in the initialize success callback;
    /// nothing in this class sets it to off.
    /// </summary>
    public enum BLE_HW_STATE
    {
        BLE_HW_OFF,
        BLE_HW_ON,
        BLE_HW_UNKNOWN
    }

    // BLE stuff
    private const string DeviceName = "RFduino";
    /// <summary>
    /// Discovery subscribes only after all four characteristics below are reported under this
    /// service; IsEqual normalizes both sides, so the platform's casing or short forms still match.
    /// </summary>
    private const string ServiceUUID = "DAB91435-B5A1-E29C-B041-BCD562613BE4";
    private const string SubscribeCharacteristic = "DAB91382-B5A1-E29C-B041-BCD562613BE4";
    private const string WriteCharacteristic = "DAB91383-B5A1-E29C-B041-BCD562613BE4";
    private const string RadioSubCharacteristic = "DAB90756-B5A1-E29C-B041-BCD562613BE4";
    private const string RadioWriteCharacteristic = "DAB90757-B5A1-E29C-B041-BCD562613BE4";
    /// <summary>
    /// Seconds between keepalive packets sent from Update while connected.
    /// </summary>
    private const float KEEPALIVE_TX_INTERVAL = 2f;
    /// <summary>
    /// Seconds the IR reading must stay close before Update raises the force-active event.
    /// </summary>
    private const float FORCE_ACTIVATE_DELAY_TIME = 2f;

    #region private vars

    private string _deviceAddress;
    /// <summary>
    /// Each discovery flag latches true once its characteristic is reported, and all four together
    /// gate subscription; DiscoverCharacteristics resets them.
    /// </summary>
    private bool _foundSubscribeID;
    private bool _foundWriteID;
    private bool _foundRadioSubID;
    private bool _foundRadioWriteID;
    private BLE_HW_STATE _BLEHWIsOn = BLE_HW_STATE.BLE_HW_UNKNOWN;
    /// <summary>
    /// Counts down by frame time; a keepalive goes out when it reaches zero or below, and the timer
    /// then resets to the interval.
    /// </summary>
    private float _keepaliveTimer;
    /// <summary>
    /// True from subscription until disconnect; SendData2Toy refuses to send while false, and
    /// ConnectionDisconnected reads it to decide whether to reconnect.
    /// </summary>
    private bool _isConnected;
    /// <summary>
    /// Stops SubscribeCharacteristics from running again when discovery keeps reporting
    /// characteristics after all four are found.
    /// </summary>
    private bool _isSubscribed;
    /// <summary>
    /// Last input word from SEND_INPUT_STATE, compared with each new word to detect changes and
    /// read by the public getters. It starts at 0, so the first packet is compared with button up,
    /// dial invalid, head right and cam code 0.
    /// </summary>
    private ushort _previousRawInputData;
    /// <summary>
    /// Latest ambient and lit readings from IR_DISTANCE packets, compared by IR_IsClose.
    /// </summary>
    private ushort _lastAmbientIR;
    private ushort _lastLitIR;
    /// <summary>
    /// Changes only on transitions in processIrData; while true, Update accumulates
    /// _isCloseDuration.
    /// </summary>
    private bool _isCloseIR;
    /// <summary>
    /// Set once the close state has lasted FORCE_ACTIVATE_DELAY_TIME, and cleared when the close
    /// state ends.
    /// </summary>
    private bool _isForceIR;
    private float _isCloseDuration;
    /// <summary>
    /// Set by PowerDownToy so it sends only once and Update stops keepalives; StartScanningForToy
    /// clears it.
    /// </summary>
    private bool _isShuttingDown;
    private bool _BLEIsInitialize;
    /// <summary>
    /// While true, losing focus disconnects and regaining focus restarts BLE; StartBLE sets it
    /// false.
    /// </summary>
    private bool _AllowDisconnectOnPause = true;
    /// <summary>
    /// Whether a disconnect notification schedules a delayed StartBLE; StartBLE sets it true and
    /// nothing else here changes it.
    /// </summary>
    private bool _AutoReconnectOnDisconnect = true;
    private BLECodes.HeadPositions currentHeadPosition;
    /// <summary>
    /// Amount by which the lit reading must exceed ambient, strictly, to count as close.
    /// </summary>
    private readonly ushort IR_LIT_CLOSE_THRESHOLD = 1500;

    #endregion

    #region UNITY EVENTS

    /// <summary>
    /// Plain delegate fields that outside code can assign or invoke directly; ClearAllCallbacks
    /// nulls only the first three.
    /// </summary>
    public System.Action<short> PlaylistEndedCallback;
    public System.Action<byte> DialChangedCallback;
    public System.Action<bool> ButtonStateChanaged;
    /// <summary>
    /// Invoked from the initialize error callback; StartBLE does not retry.
    /// </summary>
    public System.Action ErrorStartingBLECallback;
    /// <summary>
    /// Invoked when hardware initialization succeeds; OnCreate adds StartScanningForToy, so
    /// scanning follows.
    /// </summary>
    public System.Action OKStartingBLECallback;
    /// <summary>
    /// Invoked after a device is chosen and connecting has begun, before discovery finishes.
    /// </summary>
    public System.Action ToyFoundCallback;
    /// <summary>
    /// Invoked from SubscribeCharacteristics after both notify characteristics are subscribed.
    /// </summary>
    public System.Action BLEConnectionCompleteCallback;
    /// <summary>
    /// Invoked at the start of StartBLE, before initialization begins.
    /// </summary>
    public System.Action BLEStartedCallback;

    #endregion

    #region Public Members

    public delegate void StatusUpdate (bool isConnected);
    public delegate void PlaylistInfo (BLECodes.PNum playlistIndex);
    public delegate void SequenceInfo (BLECodes.SequenceType type, ushort ID);
    public delegate void ButtonUpdate (bool isPressed);
    public delegate void DialUpdate(TOY_DIAL_POSITION newPosition);
    public delegate void HeadUpdate(BLECodes.HeadPositions newPosition);
    public delegate void AudioEvent(TOY_AUDIO_EVENT eventType);
    public delegate void CamUpdate(byte newGreycode);
    public delegate void IRStateChange (bool isActive);

    /// <summary>
    /// Raised with true after subscription and with false on every disconnect notification.
    /// </summary>
    public event StatusUpdate OnBLEStatusChanged;
    public event PlaylistInfo OnPlaylistEnded;
    public event SequenceInfo OnSequenceEnded;
    public event ButtonUpdate OnButtonStateChange;
    public event DialUpdate OnDialPositionChange;
    public event HeadUpdate OnHeadPositionChange;
    public event AudioEvent OnAudioEvent;
    public event CamUpdate OnCamChange;
    /// <summary>
    /// Raised only when the close state flips, from processIrData.
    /// </summary>
    public event IRStateChange OnIsCloseStatusChange;
    /// <summary>
    /// Raised with true from Update after the close state has lasted long enough, and with false
    /// from processIrData when the close state ends.
    /// </summary>
    public event IRStateChange OnForceActiveStatusChange;


    /// <summary>
    /// Hides a same-named member of the base class; it guards OnCreate so the callback wiring
    /// happens once per process.
    /// </summary>
    [HideInInspector]
    new public static bool created = false;

    #endregion

    /// <summary>
    /// Calls OnCreate only if no instance has already run it.
    /// </summary>
    public void Start () {
        if (!created) OnCreate();
    }

    #region BLE Interface

    /// <summary>
    /// The created guard matters because a second run would add StartScanningForToy to
    /// OKStartingBLECallback again, and every successful initialize would then scan twice.
    /// </summary>
    public override void OnCreate () {
        if (created) return;
        DontDestroyOnLoad(this);
        OKStartingBLECallback += StartScanningForToy;
        created = true;
    }
    
    public bool IsConnectedToToy() {
        return _isConnected;
    }
    
    //--------
    // Utility

    string FullUUID (string uuid) {
        // Expands a 16-bit short UUID into the full Bluetooth base UUID form, e.g. "2902" becomes
        // "00002902-0000-1000-8000-00805f9b34fb".
        return "0000" + uuid + "-0000-1000-8000-00805f9b34fb";
    }

    /// <summary>
    /// Expands four-character UUIDs first, then normalizes both through the hardware interface
    /// before comparing, so short and long forms of the same UUID match.
    /// </summary>
    bool IsEqual (string uuid1, string uuid2) {
        if (uuid1.Length == 4)
            uuid1 = FullUUID (uuid1);
        if (uuid2.Length == 4)
            uuid2 = FullUUID (uuid2);
		uuid1 = BluetoothLEHardwareInterface.normalizedUUID(uuid1);
		uuid2 = BluetoothLEHardwareInterface.normalizedUUID(uuid2);
        return (uuid1.CompareTo (uuid2) == 0);
    }
    
    /// <summary>
    /// Returns early when already connected; otherwise it prepares the flags and starts
    /// initialization, and the rest of the chain runs from the initialize callbacks.
    /// </summary>
    public void StartBLE()
    {
		if (IsConnectedToToy())
			return;

        MonoSingleton<KnobSfxManager>.Instance.BLEWasConnected();
        // From here on, OnApplicationFocus ignores focus changes until SetDisconnectOnPause(true)
        // is called.
        SetDisconnectOnPause(false);
        _AutoReconnectOnDisconnect = true;
        BluetoothLEHardwareInterface.Log("StartBLE");
        if (BLEStartedCallback != null)
            BLEStartedCallback();

		// The success and error lambdas run later, when the platform reports the result of
		// initialization.
		BluetoothLEHardwareInterface.Initialize(true, false, () => {
            _BLEHWIsOn = BLE_HW_STATE.BLE_HW_ON;
            
            if(OKStartingBLECallback != null)
                OKStartingBLECallback();

       
        }, (error) => {
			BluetoothLEHardwareInterface.Log("Error during initialize: "+ error);

            if (ErrorStartingBLECallback != null)
                ErrorStartingBLECallback();
        });
    }

    public BLE_HW_STATE BLEIsOn()
    {
        return _BLEHWIsOn;
    }
    
    /// <summary>
    /// Scans with no service filter. The first callback accepts a device by exact advertised name,
    /// and the second takes the first device it reports while no address is stored. Either path
    /// stops the scan, stores the address and starts connecting.
    /// </summary>
    public void StartScanningForToy()
    {
		BluetoothLEHardwareInterface.Log("StartScanningForToy");
		// Clears a shutdown left by PowerDownToy so keepalives resume after reconnecting.
		_isShuttingDown = false;
		BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(null, (address, name) => {
			BluetoothLEHardwareInterface.Log("Found toy simple: "+name);
			// Ordinal comparison, so any difference in case or extra characters rejects the name.
			if (name.Equals("Kipps", StringComparison.Ordinal) ||
				name.Equals("2ndHeroD", StringComparison.Ordinal))
            {
				BluetoothLEHardwareInterface.StopScan();
				_deviceAddress = address;
				DiscoverCharacteristics();

                if (ToyFoundCallback != null)
                    ToyFoundCallback();
            }
	    	
		}, (address, name, rssi, bytes) => {
			// _deviceAddress is not cleared anywhere in this class, so once any device has been
			// stored, only the name-matching path above can select a device.
			if (_deviceAddress == null)
		    {
				BluetoothLEHardwareInterface.Log("Found toy complex");
		        BluetoothLEHardwareInterface.StopScan();
		        
		        // Set the DeviceAddress
		        _deviceAddress = address;

		        DiscoverCharacteristics();

                if (ToyFoundCallback != null)
                    ToyFoundCallback();

            }
        });
	}
    
	/// <summary>
	/// Resets the discovery flags, then connects. The characteristic callback runs per reported
	/// characteristic, and subscription happens the first time all four flags are true. Disconnects
	/// are routed to ConnectionDisconnectedScanAgain.
	/// </summary>
	private void DiscoverCharacteristics () {

        // Reset these in case we are re-scanning after a disconnection
        _foundSubscribeID = false;
        _foundWriteID = false;
        _foundRadioSubID = false;
        _foundRadioWriteID = false;

        _isSubscribed = false;

		BluetoothLEHardwareInterface.Log("DiscoverCharacteristics");
        BluetoothLEHardwareInterface.ConnectToPeripheral(_deviceAddress, null, null, (address, serviceUUID, characteristicUUID) => {

            if (IsEqual(serviceUUID, ServiceUUID)) {
                // The |= keeps each flag true once set, so characteristics reported in any order
                // accumulate across callbacks.
                _foundSubscribeID 	|= IsEqual(characteristicUUID, SubscribeCharacteristic);
                _foundWriteID 		|= IsEqual(characteristicUUID, WriteCharacteristic);
                _foundRadioSubID 	|= IsEqual(characteristicUUID, RadioSubCharacteristic);
                _foundRadioWriteID 	|= IsEqual(characteristicUUID, RadioWriteCharacteristic);

                // if we have found all characteristics that we are looking for
                if (_foundSubscribeID && _foundWriteID && _foundRadioSubID && _foundRadioWriteID && !_isSubscribed)
				{
                    SubscribeCharacteristics();
                    // Set after subscribing so later characteristic reports do not subscribe
                    // again.
                    _isSubscribed = true;
                }
            }
		}, ConnectionDisconnectedScanAgain);
	}
    
    
    /// <summary>
    /// Subscribes both notify characteristics, then marks the manager connected, tags analytics and
    /// raises the completion callbacks. _isConnected is set right after the subscribe calls,
    /// without waiting for any confirmation.
    /// </summary>
    private void SubscribeCharacteristics () {
		BluetoothLEHardwareInterface.Log("SubscribeCharacteristics");
		// Subscribe to characteristics
		BluetoothLEHardwareInterface.SubscribeCharacteristicWithDeviceAddress(_deviceAddress, ServiceUUID, SubscribeCharacteristic, null, (address, characteristicUUID, bytes) => {
			DataRecieved(bytes);
		});
		
		BluetoothLEHardwareInterface.SubscribeCharacteristicWithDeviceAddress(_deviceAddress, ServiceUUID, RadioSubCharacteristic, null, (address, characteristicUUID, bytes) => {
			RadioDataReceived(bytes);
		});

        // From this point SendData2Toy writes packets and Update starts sending keepalives.
        _isConnected = true;
        TagAnalyticForFirstConnection();
        TagAnalyticForConnection();
		
		if (BLEConnectionCompleteCallback != null)
			BLEConnectionCompleteCallback();

		if(OnBLEStatusChanged != null)
            OnBLEStatusChanged(true);
	}


    /// <summary>
    /// Disconnect handler passed to ConnectToPeripheral; it retries after 3 seconds when auto
    /// reconnect is enabled.
    /// </summary>
    private void ConnectionDisconnectedScanAgain(string name)
	{
        ConnectionDisconnected(name, _AutoReconnectOnDisconnect, 3f);
	}

    /// <summary>
    /// A reconnect is scheduled only while _isConnected is still true, so a repeated disconnect
    /// notice after the flag is cleared schedules nothing more. Both notify characteristics are
    /// then unsubscribed and false is reported.
    /// </summary>
    private void ConnectionDisconnected(string name, bool reconnect, float withDelay) {
		Debug.Log ("BLE Device disconnected" + name + " AutoReconnect is " + reconnect + " Is connected is " + _isConnected );

		if (reconnect && _isConnected) // double check that the toy has not already been reconnected
            StartCoroutine(DelayStartBLE(withDelay));

		// Must follow the reconnect check above, because that check reads the old value.
		_isConnected = false;

		BluetoothLEHardwareInterface.UnSubscribeCharacteristic(_deviceAddress, ServiceUUID, SubscribeCharacteristic, null);
		BluetoothLEHardwareInterface.UnSubscribeCharacteristic(_deviceAddress, ServiceUUID, RadioSubCharacteristic, null);

		if(OnBLEStatusChanged != null)
			OnBLEStatusChanged(false);
	}

    /// <summary>
    /// Restarts from hardware initialization rather than only rescanning, so the full chain runs
    /// again.
    /// </summary>
    private IEnumerator DelayStartBLE(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		StartBLE();
	}
    
    /// <summary>
    /// Public coroutine; callers must start it with StartCoroutine for the delay and scan to
    /// happen.
    /// </summary>
    public IEnumerator DelayStartScanning(float delayTime) {
		BluetoothLEHardwareInterface.Log("Delayed scanning requested");
		yield return new WaitForSeconds(delayTime);
		StartScanningForToy();
	}
	
    // Read Callbacks 

    private static void LogDataRecieved (string label, byte[] data) {
        string logMsg = label;
        foreach (byte b in data)
            logMsg+= b.ToString ("X2")+" "; 
        BluetoothLEHardwareInterface.Log(logMsg);
    }

    /// <summary>
    /// Drops the opcode byte and decodes the rest as ASCII; a one-byte packet copies nothing and
    /// yields an empty string.
    /// </summary>
    private string GetMessageString(byte[] data) {
        byte[] messageBytes = new byte[data.Length-1];
        System.Array.Copy(data, 1, messageBytes, 0, data.Length-1);
        return System.Text.Encoding.ASCII.GetString(messageBytes);
    }

    /// <summary>
    /// Dispatches on the first byte as an opcode and drops empty packets; each processor checks its
    /// own minimum length.
    /// </summary>
    private void DataRecieved (byte[] data) {
    
        if (data.Length < 1)
            return;

        switch ((BLECodes.toy2AppOpcodes)data[0]) {
            case BLECodes.toy2AppOpcodes.PLAYLIST_ENDED:
                processPlaylistEndMessage(data);
                LogDataRecieved("Toy Rx: ", data);
                break;
            case BLECodes.toy2AppOpcodes.SEQUENCE_LIST_ENDED:
                processSequenceEndMessage(data);
                LogDataRecieved("Toy Rx: ", data);
                break;
            case BLECodes.toy2AppOpcodes.SEND_INPUT_STATE:
                // data[0] is message-type, the rest is the rawValue as ushort
                if (data.Length >= 3)
                    processToyInput((ushort) readLEValue(data, 1, 2));
                LogDataRecieved("Toy Rx: ", data);
                break;
			case BLECodes.toy2AppOpcodes.SEND_DEBUG_STRING:
			case BLECodes.toy2AppOpcodes.SEND_LOG_STRING:
			case BLECodes.toy2AppOpcodes.SEND_ERROR_STRING:
				// Debug, log and error strings share one path and are only logged.
				BluetoothLEHardwareInterface.Log (GetMessageString(data));
				break;
            case BLECodes.toy2AppOpcodes.IR_DISTANCE:
                processIrData(data);
                break;
            case BLECodes.toy2AppOpcodes.MIC_EVENT:
                processMicEvent(data);
                break;
            default:
                LogDataRecieved("Toy Rx: ", data);
                break;
		} 
	}

	// Read little-endian multibyte values from BLE packets.  Byte-wise arithmetic avoids 
	// endianness and alignment issues AND works with signed parameters.
	private static uint readLEValue (byte[] data, int startOffset, int numBytes) {
		// Adds each byte shifted by 8 bits per position, e.g. bytes 0x34, 0x12 from offset 1 give
		// 0x34 + 0x1200 = 0x1234. Callers must check that startOffset + numBytes fits in the
		// array.
		uint result = 0;
		for (int i = 0; i < numBytes; ++i) {
			uint temp = data[startOffset+i];
			temp <<= (8*i);
			result += temp;
		}
		return result;
	}

    /// <summary>
    /// Needs 2 bytes; byte 1 is cast without a range check, so values above 5 reach listeners as
    /// unnamed enum values.
    /// </summary>
    private void processMicEvent(byte[] data) {
        if (data.Length < 2)
            return;
        TOY_AUDIO_EVENT audioEvent = (TOY_AUDIO_EVENT) data[1];
        if (OnAudioEvent != null)
            OnAudioEvent(audioEvent);
        BluetoothLEHardwareInterface.Log ("MicEvent: " + audioEvent);
    }

    /// <summary>
    /// Layout is opcode, sequence type, then a 16-bit little-endian ID, so at least 4 bytes are
    /// required.
    /// </summary>
    private void processSequenceEndMessage(byte[] data) {
        if (data.Length < 4)
            return;
        if (OnSequenceEnded != null)
            OnSequenceEnded((BLECodes.SequenceType) data[1], (ushort) readLEValue(data, 2, 2));
	}

	/// <summary>
	/// Layout is opcode, then the 16-bit little-endian playlist number, so at least 3 bytes are
	/// required.
	/// </summary>
	private void processPlaylistEndMessage (byte[] data) {
        if (data.Length < 3)
            return;
        if (OnPlaylistEnded != null)
            OnPlaylistEnded ((BLECodes.PNum) readLEValue (data, 1, 2)); 
    }

    /// <summary>
    /// Bits 1-2 of the input word, e.g. 0x0006 gives (6 &gt;&gt; 1) &amp; 3 = 3, which is
    /// DIAL_POSITION_CENTER.
    /// </summary>
    private TOY_DIAL_POSITION rawData2DialPosition (ushort data) {
        return (TOY_DIAL_POSITION) ((data >> 1) & 3);
    }

    /// <summary>
    /// Bit 0 of the input word.
    /// </summary>
    private bool rawData2ButtonPressed (ushort data) {
        return ((data & 1) == 1);
    }

    /// <summary>
    /// Bits 7-8 of the input word, giving 0 to 3.
    /// </summary>
    private ushort rawData2HeadPosition (ushort data) {
        return (ushort) ((data >> 7) & 3);
    }

    /// <summary>
    /// Bits 3-6 as a 4-bit code, e.g. 0x0058 gives (88 &gt;&gt; 3) &amp; 15 = 11.
    /// </summary>
    private byte rawData2CamGreyCode (ushort data) {
        return (byte) ((data >> 3) & 0x0F);
    }

    /// <summary>
    /// Raw 0 maps to right, 1 to left, and 2 or 3 to center; the default case is unreachable
    /// because the raw value has two bits.
    /// </summary>
    private BLECodes.HeadPositions GetHeadPosition(ushort data) {
        BLECodes.HeadPositions position;
        switch (rawData2HeadPosition(data)) {
            case 1:
                position = BLECodes.HeadPositions.LEFT;
                break;
            case 0:
                position = BLECodes.HeadPositions.RIGHT;
                break;
            case 2:
            case 3:
            default:
                position = BLECodes.HeadPositions.CENTER;
                break;
        }
        return position;
    }

    /// <summary>
    /// Decodes the last stored input word, so before any input packet it returns RIGHT.
    /// </summary>
    public BLECodes.HeadPositions GetHeadPosition () {
        return GetHeadPosition(_previousRawInputData);
    }

    /// <summary>
    /// The table is indexed by the 4-bit code, so it must cover indices 0 to 15.
    /// </summary>
    public BLECodes.MajorCamPosition GetMajorCamPosition () {
        return BLECodes.GrayCode2CamPositionLookup[rawData2CamGreyCode(_previousRawInputData)];
    }

    /// <summary>
    /// Decodes all four fields and raises button, dial, head and cam events in that order, each
    /// only when its field differs from the previous word.
    /// </summary>
    private void processToyInput (ushort data) {
        TOY_DIAL_POSITION position = rawData2DialPosition(data);
        bool buttonPressed = rawData2ButtonPressed(data);
        BLECodes.HeadPositions head = GetHeadPosition(data);
        byte camPosition = rawData2CamGreyCode(data);

        if (buttonPressed != rawData2ButtonPressed (_previousRawInputData))
            if (OnButtonStateChange != null)
                OnButtonStateChange (buttonPressed);

        if (position != rawData2DialPosition (_previousRawInputData))
            if (OnDialPositionChange != null)
                OnDialPositionChange (position);

        if (head != GetHeadPosition(_previousRawInputData)) {
            switch (head) {
                case BLECodes.HeadPositions.CENTER:
                    BluetoothLEHardwareInterface.Log ("Head moved to CENTER position");
                    break;
                case BLECodes.HeadPositions.LEFT:
                    BluetoothLEHardwareInterface.Log ("Head moved to LEFT position");
                    break;
                case BLECodes.HeadPositions.RIGHT:
                    BluetoothLEHardwareInterface.Log ("Head moved to RIGHT position");
                    break;
            }
            if (OnHeadPositionChange != null)
                OnHeadPositionChange (head);
        }

        if (camPosition != rawData2CamGreyCode (_previousRawInputData))
            if (OnCamChange != null)
                OnCamChange (camPosition);

        // Stored only after every comparison, since each comparison decodes the old word.
        _previousRawInputData = data;

    }

    /// <summary>
    /// Needs 7 bytes: ambient is read from bytes 3-4 and lit from bytes 5-6, both little-endian,
    /// and bytes 1-2 are not read. Close status is raised only on transitions, and leaving the
    /// close state also ends an active force state.
    /// </summary>
    private void processIrData (byte[] data) {
        if (data.Length < 7)
            return;
        _lastAmbientIR = (ushort) readLEValue(data, 3, 2);
        _lastLitIR = (ushort) readLEValue(data, 5, 2);

        if (IR_IsClose()) {
            if (!_isCloseIR) { // You are now close
                _isCloseIR = true;
                // Restarts the timer so Update measures the force delay from this packet.
                _isCloseDuration = 0;
                if (OnIsCloseStatusChange != null)
                    OnIsCloseStatusChange(true);
                BluetoothLEHardwareInterface.Log("IsClose started");
            }
        } else {
            if (_isCloseIR) { // You are now far
                _isCloseIR = false;
                if (OnIsCloseStatusChange != null)
                    OnIsCloseStatusChange(false);
                if (_isForceIR) {
                    _isForceIR = false;
                    if (OnForceActiveStatusChange != null)
                        OnForceActiveStatusChange(false);
                    BluetoothLEHardwareInterface.Log ("The Force ended");
                }
            }
        }
    }

    /// <summary>
    /// Radio notifications are only logged as hex.
    /// </summary>
    private void RadioDataReceived (byte[] data) {
        LogDataRecieved ("Radio Rx: ", data);
    }

    /// <summary>
    /// Nulls three public callback fields; the events and the other callback fields keep their
    /// subscribers.
    /// </summary>
    public void ClearAllCallbacks () {
        PlaylistEndedCallback = null;
        DialChangedCallback = null;
        ButtonStateChanaged = null;
    }

    /// <summary>
    /// Returns false without sending when not connected. True only means the write was handed to
    /// the interface; the completion lambda only logs.
    /// </summary>
    public bool SendData2Toy (byte[] data) {
        if (!_isConnected)
            return false;

        LogDataRecieved("Toy Sending: ", data);

		BluetoothLEHardwareInterface.WriteCharacteristic(_deviceAddress, ServiceUUID, WriteCharacteristic, data, data.Length, false, (characteristicUUID) => {
            BluetoothLEHardwareInterface.Log("Write Succeeded");
		});

        return true;
    }
    
    /// <summary>
    /// Writes to the radio characteristic without the connection check and without reporting a
    /// result.
    /// </summary>
    public void SendData2Radio (byte[] data) {
		BluetoothLEHardwareInterface.WriteCharacteristic(_deviceAddress, ServiceUUID, RadioWriteCharacteristic, data, data.Length, false, (characteristicUUID) => {
            BluetoothLEHardwareInterface.Log("Write Succeeded");
		});
    }

    void Update () {
        if (_isConnected && !_isShuttingDown) {
            // Need to make sure we keep pinging the toy that we are still here, otherwise it will power down
            if (_keepaliveTimer <= 0) {
                _keepaliveTimer = KEEPALIVE_TX_INTERVAL;
                SendKeepalive();
            }
            _keepaliveTimer -= Time.deltaTime;
        }
        
        // Runs whether or not the toy is connected, using the last IR state; with the 2-second
        // delay, the force event fires on the first frame at which accumulated time reaches 2.
        if (_isCloseIR) {
            _isCloseDuration += Time.deltaTime;
            if (!_isForceIR && _isCloseDuration >= FORCE_ACTIVATE_DELAY_TIME) {
                _isForceIR = true;
                if (OnForceActiveStatusChange != null)
                    OnForceActiveStatusChange(true);
                BluetoothLEHardwareInterface.Log ("The Force began");
            }
        }
    } 

    // Message-sending interface

    public bool StartSequence (BLECodes.SequenceType type, ushort index) {//sequence
		// Packet is opcode, type, then index low byte and high byte, e.g. index 0x0102 gives bytes
		// 0x02, 0x01.
		byte[] data = new byte[4];
        data[0] = (byte) BLECodes.App2ToyOpcodes.PLAY_SEQUENCE;
        data[1] = (byte) type;
        data[2] = (byte) (index & 0xff);
        data[3] = (byte) ((index >> 8) & 0xff);
        return SendData2Toy (data);
    }

    public bool PlayPlaylist(BLECodes.PNum playlistIndex) {
        // Forbidden playlists log an error and return false without sending anything.
        if (ForbiddenPlayListsDict.ContainsKey(playlistIndex)) {
            Debug.LogError("Tried to play a forbidden PList. Please check code for where it is playing " + playlistIndex);
            return false;
        }

        byte[] data = new byte[3];
        // Cast to short before splitting into low and high bytes, sent in that order.
        short playlistId = (short)playlistIndex;
        data[0] = (byte) BLECodes.App2ToyOpcodes.PLAY_AUDIO_SEQUENCE;
        data[1] = (byte) (playlistId & 0xff);
        data[2] = (byte) ((playlistId >> 8) & 0xff);
        
        return SendData2Toy(data);
    }
    
    public void StopSequencesWithFlags(byte flags) {
        byte[] data = new byte[2];
        data[0] = (byte) BLECodes.App2ToyOpcodes.STOP_SEQUENCE;
        // E.g. flags 0xFF is sent as 0x3F.
        data[1] = (byte) (flags & 0x3F); // BLE interface only wants bits 0-5 of flags
        SendData2Toy(data);
    }
    
    public void SetHeadPosition(BLECodes.HeadPositions position) {
        byte[] data = new byte[2];
        data[0] = (byte) BLECodes.App2ToyOpcodes.HEAD_GOTO_POSITION;
        data[1] = (byte) position;
        SendData2Toy(data);
    }

    public void SetCamPosition(BLECodes.MajorCamPosition majorPosition) {
        byte[] data = new byte[3];
        data[0] = (byte) BLECodes.App2ToyOpcodes.MOTOR1_GOTO_POSITION;
        data[1] = 2; // minor_value
        data[2] = (byte) majorPosition;
        SendData2Toy(data);
    }
    
    public void StartMotor2WithDirection(BLECodes.MotorDirection direction) {
        byte[] data = new byte[2];
        data[0] = (byte) BLECodes.App2ToyOpcodes.MOTOR2_RUN;
        data[1] = (byte) direction;
        SendData2Toy(data);
    }

    public void SendKeepalive () {
        SendData2Toy (BLECodes.KeepAlive);
    }

    /// <summary>
    /// Sends a keepalive and then the power-down packet, once per shutdown. The flag is set even
    /// when disconnected, in which case SendData2Toy sends neither packet.
    /// </summary>
    public void PowerDownToy () {
        if (!_isShuttingDown) {
            _isShuttingDown = true;
            SendKeepalive();
            SendData2Toy (BLECodes.PowerDown);
        }
    }
    
    /// <summary>
    /// Clamps each share to 0..1 and truncates after scaling, e.g. 0.5 gives 127 and 1.2 gives 255.
    /// </summary>
    public void SetLEDDuties (float redPercentOn, float bluePercentOn) {
        byte[] data = new byte[3];
        data[0] = (byte) BLECodes.App2ToyOpcodes.LED_DUTY;
        data[1] = (byte) (255 * Mathf.Clamp01(redPercentOn));
        data[2] = (byte) (255 * Mathf.Clamp01(bluePercentOn));
        SendData2Toy(data);
    }
    
    /// <summary>
    /// Any color other than BLUE or RED leaves both duties at 0.
    /// </summary>
    public void SetLEDColor (BLECodes.LED_COLOR color) {
        float red = 0;
        float blue = 0;
        switch (color) {
            case BLECodes.LED_COLOR.BLUE:
                blue = 1f;
                break;
            case BLECodes.LED_COLOR.RED:
                red = 1f;
                break;
        }
        SetLEDDuties(red, blue);
    }

    /// <summary>
    /// Subtracts in int so the ushort values cannot wrap. E.g. ambient 200 and lit 1800 give 1600,
    /// which counts as close; lit 1700 gives exactly 1500, which does not.
    /// </summary>
    public bool IR_IsClose () {
        int diff = _lastLitIR;
        diff -= _lastAmbientIR;
        if (_lastAmbientIR > _lastLitIR) {
            return false; // ambient light too bright!
        } else if (diff > IR_LIT_CLOSE_THRESHOLD) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the keys are checked, by ContainsKey; the bool values are never read.
    /// </summary>
    private readonly Dictionary < BLECodes.PNum, bool > ForbiddenPlayListsDict = new Dictionary< BLECodes.PNum, bool> {
        {BLECodes.PNum.P162_Droid_V3a,true},
        {BLECodes.PNum.P163_Droid_V3b,true},
        {BLECodes.PNum.P164_Droid_V3c,true},
        {BLECodes.PNum.P165_Droid_V3d,true},
        {BLECodes.PNum.P166_Droid_V3e,true},
        {BLECodes.PNum.P167_Droid_V3f,true},
        {BLECodes.PNum.P168_Droid_V3g,true},
    };


    #endregion  // BLE Interface

    #region Analytics

    /// <summary>
    /// Runs once per session, guarded by the GameManager flag, and picks the analytics mode from
    /// the loaded scene name. The pairing scene counts as connected at launch, and unlisted scenes
    /// count as main menu.
    /// </summary>
    private void TagAnalyticForConnection()
    {
        if(!MonoSingleton<GameManager>.Instance.GetIsConnectedToToyThisSession())
        {
            MonoSingleton<GameManager>.Instance.SetIsConnectedToToyThisSession(true);
            switch(Application.loadedLevelName)
            {
                case "CodeBreakingScene":
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.missions);
                    break;
                case "DeathStarScene":
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.missions);
                    break;
                case "DriveScene":
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.drive);
                    break;
                case "GalleryScene":
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.gallery);
                    break;
                case "MissionsScene":
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.missions);
                    break;
                case "MissionsSelectionScene":
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.missions);
                    break;
                case "PairingScene":
                    MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.ble_connected_at_launch);
                    break;
                case "ProgrammingScene":
                    if(MonoSingleton<GameManager>.Instance.isMissionMode)
                        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.missions);
                    else
                        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.programming);
                    break;
                case "SettingsScene":
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.settings);
                    break;
                case "MainMenuScene":
                default:
                    MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.ble_connected_post_launch, AnalyticsAttribute.mode, AnalyticsValue.main_menu);
                    break;
            }
        }
    }

    /// <summary>
    /// Acts only when the stored string is exactly "NO"; it flips the string to "YES" and saves
    /// first, so the event is tagged at most once. The time since first play is then bucketed, e.g.
    /// 3 hours falls under one day and tags thirty_mins_to_one_day. Gaps of 365 days or more tag
    /// nothing.
    /// </summary>
    public static void TagAnalyticForFirstConnection() {
        if (PlayerPrefs.GetString("ToyConnectedFirstTime") == "NO")
        {
            PlayerPrefs.SetString("ToyConnectedFirstTime", "YES");
            PlayerPrefs.Save();

            TimeSpan difference = DateTime.Now - MonoSingleton<GameManager>.Instance.firstDateTimePlayed;

            // Compare returning -1 means strictly less than the bound.
            if(TimeSpan.Compare(difference, TimeSpan.FromMinutes(5)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.zero_to_five_minutes);
            else if(TimeSpan.Compare(difference, TimeSpan.FromMinutes(30)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.five_to_thirty_mins);
            else if(TimeSpan.Compare(difference, TimeSpan.FromDays(1)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.thirty_mins_to_one_day);
            else if(TimeSpan.Compare(difference, TimeSpan.FromDays(7)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.one_day_to_one_week);
            else if(TimeSpan.Compare(difference, TimeSpan.FromDays(14)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.one_to_two_weeks);
            else if(TimeSpan.Compare(difference, TimeSpan.FromDays(30)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.two_weeks_to_one_month);
            else if(TimeSpan.Compare(difference, TimeSpan.FromDays(91)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.one_to_three_months);
            else if(TimeSpan.Compare(difference, TimeSpan.FromDays(182)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.three_to_six_months);
            else if(TimeSpan.Compare(difference, TimeSpan.FromDays(365)) == -1)
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.time_until_connected_with_toy_1st_time, AnalyticsAttribute.time, AnalyticsValue.six_months_to_one_year);
        }
    }

    /// <summary>
    /// The stop command goes out before DisconnectAll, while the link is still up; SendData2Toy
    /// skips it if the manager is not connected.
    /// </summary>
    public void StopBLEConnection()
    {
		BluetoothLEHardwareInterface.Log("Disconnecting All");
        StopSequencesWithFlags(28);

		BluetoothLEHardwareInterface.DisconnectAll();

    }

    /// <summary>
    /// Acts only while disconnecting on pause is allowed. Regaining focus calls StartBLE, which
    /// turns this permission off again, and losing focus disconnects.
    /// </summary>
    void OnApplicationFocus(bool focusStatus) {
        BluetoothLEHardwareInterface.Log("focus change: "+focusStatus + " allow disconnecting: " + _AllowDisconnectOnPause);
        if (_AllowDisconnectOnPause) {
            if (focusStatus)
                StartBLE();
            else
                StopBLEConnection();
        }
    }

    public void SetDisconnectOnPause(bool allow) {
        _AllowDisconnectOnPause = allow;
    }
    #endregion
}
