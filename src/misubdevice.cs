using UnityEngine;

/// <summary>
/// Holds a sub-device name. Start and Update are empty.
/// </summary>
public class misubdevice : MonoBehaviour
{
    public string subdevicename;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
