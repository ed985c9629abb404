// Stand-in for the third-party TrailsFX asset: inert, holds its values.
using UnityEngine;

namespace TrailsFX
{
    /// <summary>A trail left behind a moving object: its colour, its colour over time and how long it lasts.</summary>
    public class TrailEffect : MonoBehaviour
    {
        public Color color = Color.white;
        public Gradient colorOverTime = new Gradient();
        public float duration = 0.5f;
    }
}
