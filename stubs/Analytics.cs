// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are recorded and logged, not sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Every event sent, with its fields, in order.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            List<string> fields = new List<string>();
            foreach (KeyValuePair<string, object> field in eventData) fields.Add(field.Key + "=" + field.Value);
            Debug.Log("Analytics " + customEventName + " {" + string.Join(", ", fields) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
