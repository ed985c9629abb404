using UnityEngine;

/// <summary>
/// Basic sphere part; a wire drawn from it takes its colour.
/// </summary>
public class subbasicsphere : MonoBehaviour
{
    public Color32 shapecolor;
}
