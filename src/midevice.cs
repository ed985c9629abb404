using UnityEngine;
using UnityEngine.UI;


using System.Xml.Serialization;






public class midevice : MonoBehaviour
{

    /// <summary>
    /// Name and category of the device, plus its numeric id.
    /// </summary>
    public string devicename;
    public string catname;
    public int deviceid;

    
    void Start()
    {

	    
    }

    // Update is called once per frame
    void Update()
    {
        

    }
}
