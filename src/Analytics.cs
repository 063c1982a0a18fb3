using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that forwards usage events to Localytics when Constants.USE_ANALYTICS is set, and
/// keeps the last event text for the on-screen test box.
/// </summary>
public class Analytics : MonoSingleton<Analytics> {

	private const string LOCALYTICS_KEY = "YOUR_LOCALYTICS_APP_KEY";
	
	// FOR TESTING ANALYTICS
	private static string analyticsTag = string.Empty;

	/// <summary>
	/// Must run before any TagEvent call so the plugin has a key and an open session.
	/// </summary>
	public void Init()
	{
		if (Constants.USE_ANALYTICS)
		{
			Prime31.Localytics.init( LOCALYTICS_KEY );

			Prime31.Localytics.startSession();
		}
	}

	/// <summary> Event with the submitted name string and no attribution data. </summary>
	public void TagEvent(string eventName)
	{
		// The display copy is updated even when sending is off, so the test box works without the
		// service.
		if (Constants.USE_ANALYTICS)
		{
			Prime31.Localytics.tagEvent( eventName );

			if( Constants.DISPLAY_ANALYTICS )
			{
				analyticsTag = eventName;
			}
		}
		else if( Constants.DISPLAY_ANALYTICS )
		{
			analyticsTag = eventName;
		}
	}

	/// <summary> Event with the submitted name string and one attribution data. </summary>
	public void TagEventWithOneAttribute(string eventName, string key, string val)
	{
		// A fresh one-entry dictionary per call; a null key would make Add throw before anything
		// is sent.
		if (Constants.USE_ANALYTICS)
		{
			Dictionary<string, string>	dict = new Dictionary<string, string> ();
			dict.Add( key, val );

			Prime31.Localytics.tagEventWithAttributes( eventName, dict );

			if( Constants.DISPLAY_ANALYTICS )
			{
				analyticsTag = eventName + " - " + key + " - " + val;
			}
		}
		else if( Constants.DISPLAY_ANALYTICS )
		{
			analyticsTag = eventName + " - " + key + " - " + val;
		}
	}

	/// <summary> Event with the submitted name string and many attribution data. </summary>
	public void TagEventWithAttributes(string eventName, Dictionary<string, string> dict)
	{
		// Unlike the other two methods, nothing is displayed when sending is off.
		if (Constants.USE_ANALYTICS)
		{
			Prime31.Localytics.tagEventWithAttributes( eventName, dict );

			if( Constants.DISPLAY_ANALYTICS )
			{
				// Each pass overwrites the text, so only the last attribute enumerated is shown;
				// an empty dictionary leaves the previous tag on screen.
				foreach( KeyValuePair<string, string> kvp in dict )
				{
					analyticsTag = eventName + ", attribute " + kvp.Key + ", value " + kvp.Value;
				}
			}
		}
	}

	/// <summary> For testing. Simple box display onscreen. </summary>
	void OnGUI()
	{
		if (Constants.DISPLAY_ANALYTICS)
		{
			// Box spans the screen width less a 10-pixel margin each side, for example 1024 wide
			// gives a 1004-pixel box.
			GUI.Box( new Rect(10f,10f,Screen.width-20,30), analyticsTag );
		}
	}
}
