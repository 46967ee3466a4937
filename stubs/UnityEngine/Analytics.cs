// Stand-in for UnityEngine.Analytics (Unity engine): a custom event is recorded
// ("analytics <name> key=value, ...") instead of being sent.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        InvalidData = 6
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            if (string.IsNullOrEmpty(customEventName))
                return AnalyticsResult.InvalidData;
            StringBuilder text = new StringBuilder("analytics ").Append(customEventName);
            if (eventData != null)
            {
                string separator = " ";
                foreach (KeyValuePair<string, object> item in eventData)
                {
                    text.Append(separator).Append(item.Key).Append('=').Append(System.Convert.ToString(item.Value, CultureInfo.InvariantCulture));
                    separator = ", ";
                }
            }
            Host.Record(text.ToString());
            // Any named event gives Ok in this stub, whereas Unity can also return other results,
            // such as analytics being disabled or too many items.
            return AnalyticsResult.Ok;
        }
    }
}
