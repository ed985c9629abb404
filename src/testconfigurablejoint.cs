using UnityEngine;

public class testconfigurablejoint : MonoBehaviour
{
    public ConfigurableJoint CJ;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown fires only on the frame the key goes down, so holding C sets the target once.
        if(Input.GetKeyDown(KeyCode.C))
        {
            CJ.targetPosition = new Vector3(10, 0, 0);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            CJ.targetPosition = new Vector3(0, 0, 0);
        }


    }
}
