// Stand-in for the third-party SliderJoint asset: inert, holds its values.
using UnityEngine;

namespace Assets.SliderJoint.Scripts
{
    /// <summary>A joint that slides along one axis, pulled by its spring toward the spring's target.</summary>
    public class SliderJoint : MonoBehaviour
    {
        [SerializeField] JointSpring spring;

        public JointSpring Spring { get => spring; set => spring = value; }
    }

    /// <summary>The slider's spring: a value type, so a change is made on a copy and assigned back.</summary>
    [System.Serializable]
    public struct JointSpring
    {
        public float Spring;
        public float Damper;
        public float TargetPosition;
    }
}
