// Stand-in for the Prime31 Localytics analytics plugin: records what would be sent (readable by
// the caller) and logs it. Nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class Localytics
    {
        public class Event
        {
            public string name;
            public Dictionary<string, string> attributes;
        }

        public static string appKey { get; private set; }
        public static int sessionsStarted { get; private set; }
        /// <summary>Events tagged, in order.</summary>
        public static readonly List<Event> events = new List<Event>();

        public static void init(string key) { appKey = key; }

        public static void startSession() { sessionsStarted++; Debug.Log("Analytics: session started"); }

        public static void tagEvent(string eventName) { tagEventWithAttributes(eventName, null); }

        public static void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
        {
            events.Add(new Event { name = eventName, attributes = attributes == null ? null : new Dictionary<string, string>(attributes) });
            Debug.Log("Analytics: " + eventName + (attributes == null ? "" : " " + string.Join(", ", attributes)));
        }

        public static void Reset() { appKey = null; sessionsStarted = 0; events.Clear(); }
    }
}
