using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends named game events to the analytics service.
/// </summary>
public class AnalyticManager : MonoBehaviour
{
    public static AnalyticManager Instance;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void SendEvent(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }
}
