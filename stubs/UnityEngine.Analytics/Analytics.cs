// Stand-in for Unity Analytics: custom events are logged and recorded, nothing is sent.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

        /// <summary>
        /// Only records and logs the event; Unity Analytics would send it.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Debug.Log($"[Analytics] {customEventName} {JsonConvert.SerializeObject(eventData)}");
            return AnalyticsResult.Ok;
        }
    }
}
