using Assets.SliderJoint.Scripts;
using UnityEngine;
using JointSpring = Assets.SliderJoint.Scripts.JointSpring;

public class testsliderjoint : MonoBehaviour
{
    public SliderJoint SD;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C)) {

           
          
            // The spring is read, changed and assigned back through the Spring property, so the
            // joint receives the new target.
            JointSpring JS = SD.Spring;
            JS.TargetPosition = 10;
            SD.Spring= JS;
        }
        // B returns the spring target to zero.
        if (Input.GetKeyDown(KeyCode.B))
        {

            JointSpring JS = SD.Spring;
            JS.TargetPosition = 0;
            SD.Spring = JS;
        }
    }
}
