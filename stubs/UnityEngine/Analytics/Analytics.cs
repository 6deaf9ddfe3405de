// Stand-in for Unity Analytics: an event is printed as "analytics: NAME key=value ...", not sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("analytics: " + customEventName + string.Concat(eventData.Select(entry => " " + entry.Key + "=" + entry.Value)));
        }
    }
}
