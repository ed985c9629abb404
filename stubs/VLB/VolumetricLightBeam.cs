// Stand-in for the third-party VLB (volumetric light beam) asset: inert, holds its values.
using UnityEngine;

namespace VLB
{
    /// <summary>A light beam effect; only its colour is set by the code.</summary>
    public class VolumetricLightBeam : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
