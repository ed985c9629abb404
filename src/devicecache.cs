using UnityEngine;

/// <summary>
/// Has no behaviour yet; the Start and Update methods are empty.
/// </summary>
public class devicecache : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
