// Stand-in for the third-party KreliStudio radial slider.
using UnityEngine;

namespace KreliStudio
{
    public class UIRadialSlider : MonoBehaviour { }
}
