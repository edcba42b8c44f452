// Stand-in for the Cinemachine package: virtual cameras that keep their priority, targets and components; no camera blending.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;
        public Transform m_LookAt, m_Follow;
        public int Priority { get => m_Priority; set => m_Priority = value; }
        public Transform LookAt { get => m_LookAt; set => m_LookAt = value; }
        public Transform Follow { get => m_Follow; set => m_Follow = value; }
        public bool PreviousStateIsValid { get; set; }

        // Places the camera at once where it is told, with no damping.
        public virtual void ForceCameraPosition(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        // The pipeline components live on the camera's own object; one is added on first ask.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        static readonly string[] RigNames = { "TopRig", "MiddleRig", "BottomRig" };

        // Rig 0 is the top, 1 the middle and 2 the bottom: child cameras made on first ask.
        public CinemachineVirtualCamera GetRig(int i)
        {
            if (i < 0 || i > 2) return null;
            Transform t = transform.Find(RigNames[i]);
            if (t == null)
            {
                t = new GameObject(RigNames[i]).transform;
                t.SetParent(transform, false);
            }
            return t.GetComponent<CinemachineVirtualCamera>() ?? t.gameObject.AddComponent<CinemachineVirtualCamera>();
        }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public enum BindingMode { LockToTargetOnAssign, LockToTargetWithWorldUp, LockToTargetNoRoll, LockToTarget, WorldSpace, SimpleFollowWithWorldUp }
        public BindingMode m_BindingMode = BindingMode.LockToTargetWithWorldUp;
        public Vector3 m_FollowOffset = new Vector3(0, 0, -10);
    }

    public class CinemachineComposer : CinemachineComponentBase
    {
        public Vector3 m_TrackedObjectOffset;
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f, m_FrequencyGain = 1f;
    }
}
