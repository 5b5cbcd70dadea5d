// Stand-in for the analytics service: it logs the event instead of sending it.
using UnityEngine;

namespace GoogleAnalytics
{
    public static class Client
    {
        public static void SendEventHit(string category, string action, string label, long value, bool nonInteraction)
        {
            Debug.Log(string.Format("Analytics event: {0} / {1} '{2}' {3}", category, action, label, value));
        }
    }
}
