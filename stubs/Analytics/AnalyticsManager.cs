// Stand-in for the WelbeVel analytics service (WelbeVel.Analytics): records and logs, sends nothing.
using System.Collections.Generic;

namespace WelbeVel.Analytics
{
    public static class AnalyticsManager
    {
        // What was "sent", oldest first: "Event: category / label" or "Screen: name".
        public static readonly List<string> Sent = new List<string>();

        public static void CreateEvent(string category, string label)
        {
            Record("Event: " + category + " / " + label);
        }

        public static void CreateScreen(string name)
        {
            Record("Screen: " + name);
        }

        static void Record(string entry)
        {
            Sent.Add(entry);
            UnityEngine.Debug.Log("Analytics " + entry);
        }
    }
}
