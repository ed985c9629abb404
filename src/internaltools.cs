/*
 * Repeats a load-then-resend cycle through the xyz component by polling its phase flags each
 * frame; gid is the current number, and doit sets it to 558.
 */
using UnityEngine;

public class internaltools : MonoBehaviour
{
	public GameObject bdoit;
	public xyz xyz;
	// Start is called before the first frame update
	void Start()
	{
		
	}

	int gid;
	// Update is called once per frame
	void Update()
	{
	    // The endpoint is set back before loading; "*OKI1*" advances gid, while any other answer
	    // retries the same gid.
	    if(xyz.phase18 == 3)
	    {
	    	xyz.endpoint = $"http://www.vendor.example/xyz/xyz2.php";
	    	xyz.phase18 = 0;
	    	if(this.xyz.answer18 == $"*OKI1*")
	        {
	        	Debug.Log($"sent ok #{gid}");
	        	this.xyz.loaddevice("", ++gid);
	        	Debug.Log($"loading #{gid}");
	        }
	        else
	        {
	        	this.xyz.loaddevice("", gid);
	        	Debug.Log($"retrying loading #{gid}");
	        }
	    }
	    // Null data skips to the next gid while gid is below 1000; otherwise the data is saved
	    // under gid.
	    if(xyz.phase19 == 4)
	    {
	    	xyz.phase19 = 0;
	        if(this.xyz.data19 == null)
	        {
	        	Debug.LogError($"error loading #{gid}");
	        	if(gid < 1000)
	        	{
	        		this.xyz.loaddevice("", ++gid);
	        		Debug.Log($"loading #{gid}");
	        	}
	        }
	        else
	        {
	        	Debug.Log($"received, resendding for #{gid}");
	        	xyz.endpoint = $"http://www.vendor.example/xyz/xyz22.php";
	        	this.xyz.savedevicebin(gid.ToString(), this.xyz.data19);
	        }
	    }
	}

	public void doit()
	{
		gid = 558;
	}
}
