using UnityEngine;
using Unity.Cloud.UserReporting.Plugin;

public class UserReportingConfigureOnly : MonoBehaviour
{
    private void Start()
    {
        // Configures only when no client exists, so an already configured client is never
        // replaced.
        if (UnityUserReporting.CurrentClient == null)
        {
            UnityUserReporting.Configure();
        }
    }
}
