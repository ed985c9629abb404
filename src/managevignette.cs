/*
 * Copies the vignette texture held by subbasicbody onto the RawImage RI once at start, so the UI
 * image shows it.
 */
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


public class managevignette : MonoBehaviour
{

    public RawImage RI;

	void refresh()
	{
		// The check keeps whatever texture RI already has when subbasicbody.vignette is not set.
		if(subbasicbody.vignette)RI.texture = subbasicbody.vignette;
	}
	
    void Start()
    {
        refresh();
	    
    }

	
	
    // Update is called once per frame
    void Update()
    {
        

    }
}
