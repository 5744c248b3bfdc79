// Stand-in for Unity Analytics: the service records (SentEvents) and prints each custom event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static List<string> SentEvents = new List<string>();
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            SentEvents.Add(customEventName);
            Console.WriteLine("Analytics: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
