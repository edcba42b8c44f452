using UnityEngine;

public class FramerateMonitor : UserReportingMonitor
{
    private float duration;

    public float MaximumDurationInSeconds = 10f;

    public float MinimumFramerate = 15f;

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        float framerate = 1f / deltaTime;
        // Slow time must be continuous, since one fast frame resets it. With the defaults, more
        // than 10 s under 15 fps triggers once, then counting restarts.
        if (framerate < MinimumFramerate)
        {
            duration += deltaTime;
        }
        else
        {
            duration = 0f;
        }
        if (duration > MaximumDurationInSeconds)
        {
            duration = 0f;
            Trigger();
        }
    }
}
