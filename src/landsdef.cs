using System;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;

using System.Runtime.CompilerServices;
using UnityEngine.Assertions;

using TMPro;
using System.Linq.Expressions;



using UnityEngine.SceneManagement;


using System.Security.Cryptography;

using System.Runtime;

using UnityEngine.EventSystems;







using System.Xml.Serialization;
using PathCreation;





using System.Net.WebSockets;


public class landsdef : MonoBehaviour
{

    /// <summary>
    /// Types of the components chosen for saving.
    /// </summary>
    public Type[] componentstobesaved;
    
       
    
	// Start is called before the first frame update
    void Start()
    {

    }

	
	
    // Update is called once per frame
    void Update()
    {
        

    }
}
