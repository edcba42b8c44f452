// Stand-in for Unity's user reporting plugin: a client made by Configure() holds the reports, which no server receives.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Cloud.UserReporting.Plugin
{
    public class UserReportingClient
    {
        // Summaries of the reports made; with no server they are kept here unsent.
        public readonly List<string> Reports = new List<string>();
    }

    public static class UnityUserReporting
    {
        public static UserReportingClient CurrentClient { get; private set; }
        public static void Configure() => CurrentClient = new UserReportingClient();
    }
}

public class UserReportingMonitor : MonoBehaviour
{
    public string Summary = "Monitor triggered.";
    // How many times Trigger() ran, for the host or a test to read.
    public int TriggerCount;

    public void Trigger()
    {
        TriggerCount++;
        Unity.Cloud.UserReporting.Plugin.UnityUserReporting.CurrentClient?.Reports.Add(Summary);
        Debug.Log("User report triggered by " + GetType().Name + ": " + Summary);
    }
}
