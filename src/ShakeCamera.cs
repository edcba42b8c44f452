/*
 * Adds a timed shake to a CinemachineFreeLook camera by raising the noise gains on all three of
 * its rigs and setting them back to zero after shakeTime seconds. Start caches each rig's
 * BasicMultiChannelPerlin component, so Shake only works after Start and when every rig has one.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    private CinemachineBasicMultiChannelPerlin rig0Perlin;
    private CinemachineBasicMultiChannelPerlin rig1Perlin;
    private CinemachineBasicMultiChannelPerlin rig2Perlin;

    public float shakeTime;
    public float shakeAmplitude;
    public float shakeFrequency;
    
    void Start()
    {
        CinemachineFreeLook cam = this.GetComponent<CinemachineFreeLook>();
        rig0Perlin = cam.GetRig(0).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        rig1Perlin = cam.GetRig(1).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        rig2Perlin = cam.GetRig(2).GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    }

    public void Shake() {
        StartCoroutine(ActivateShake());
    }

    IEnumerator ActivateShake() {
        rig0Perlin.m_AmplitudeGain = shakeAmplitude;
        rig1Perlin.m_AmplitudeGain = shakeAmplitude;
        rig2Perlin.m_AmplitudeGain = shakeAmplitude;

        rig0Perlin.m_FrequencyGain = shakeFrequency;
        rig1Perlin.m_FrequencyGain = shakeFrequency;
        rig2Perlin.m_FrequencyGain = shakeFrequency;

        // This is a scaled-time wait. If Shake is called again mid-shake, the earlier coroutine's
        // reset zeroes the gains while the later one is still waiting.
        yield return new WaitForSeconds(shakeTime);

        rig0Perlin.m_AmplitudeGain = 0f;
        rig1Perlin.m_AmplitudeGain = 0f;
        rig2Perlin.m_AmplitudeGain = 0f;

        rig0Perlin.m_FrequencyGain = 0f;
        rig1Perlin.m_FrequencyGain = 0f;
        rig2Perlin.m_FrequencyGain = 0f;
    }

}
