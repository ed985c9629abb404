using UnityEngine;

/// <summary>
/// 3D text system. The manager's show and hide blocks switch its renderers; the object, its
/// colliders and its program stay as they are.
/// </summary>
public class text3d : MonoBehaviour
{
    public void show(bool b)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            r.enabled = b;
    }
}
