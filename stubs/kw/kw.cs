// Stand-in for the third-party kw highlight asset: the component that highlights its object on request.
using UnityEngine;

namespace kw
{
    public class kw_HighlightableObject : MonoBehaviour
    {
        public bool highlighted;

        void Highlight() { highlighted = true; }

        void DeleteHighlight() { highlighted = false; }
    }
}
