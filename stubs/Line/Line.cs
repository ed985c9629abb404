// Stand-in for the third-party Line asset: a component that draws a line through the LineRenderer beside it.
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Line : MonoBehaviour
{
}
