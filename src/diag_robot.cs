/*
 * Drives two hinge-joint motors from two motor elements of the circuit simulation, and restores
 * the robot's starting pose whenever auto-simulation is switched back on. Start records the world
 * position and rotation of every Transform under this object. FixedUpdate reads current and
 * voltage from the associated elements, scales them into force and target velocity, and applies
 * them to hl and hr. lastsautosimulation holds the previous step's flag, so the reset runs only on
 * the off-to-on transition.
 */
using System.Collections.Generic;
using SharpCircuit;
using UnityEngine;

public class diag_robot : MonoBehaviour
{
    public float torquel;
    public float speedl;
    public float torquer;
    public float speedr;

    public HingeJoint hr;
    public HingeJoint hl;

    // Start is called before the first frame update
    void Start()
    {
        torquel = 0;
        speedl = 0;
        torquer = 0;
        speedr = 0;

        savepos = new List<Vector3>();
        saverot = new List<Quaternion>();
        
        // The list includes this object's own Transform, and the reset matches entries to savepos
        // and saverot by index, so the hierarchy must be the same at reset time.
        Transform[] list = GetComponentsInChildren<Transform>() as Transform[];
        for(int i = 0; i<list.Length; i++)
        {
            Vector3 v = list[i].transform.position;
            savepos.Add(new Vector3(v.x, v.y, v.z));
            Quaternion q = list[i].transform.rotation;
            saverot.Add(new Quaternion(q.x, q.y, q.z, q.w));
        }
    }

    bool lastsautosimulation;
    List<Vector3> savepos;
    List<Quaternion> saverot;

    void FixedUpdate()
    {
        // All four stay at 0 while simulation is paused, so the motors then get zero force and
        // zero target velocity.
        double speedL = 0;
        double speedR = 0;
        double torqueL = 0;
        double torqueR = 0;

        if(Physics.autoSimulation)
        {
            
            List<CircuitElement> cel = asics.asi.getsharpelementfromassociatedasi(gameObject, typeof(asi_mot));

            if(cel[0]!=null)
            {
                // The absolute current becomes the motor force, while the signed voltage sets
                // targetVelocity and so the turning direction.
                torqueL = System.Math.Abs(cel[0].getCurrent());
                speedL = cel[0].getVoltageDelta();
            }
            if(cel[1]!=null)
            {
                torqueR = System.Math.Abs(cel[1].getCurrent());
                speedR = cel[1].getVoltageDelta();
            }
        }

        // For example, a current of 0.5 gives force 1, and a voltage of 0.2 gives targetVelocity
        // 10.
        torquel = ((float)torqueL)*2;
        torquer = ((float)torqueR)*2;
        speedl = ((float)speedL)*50;
        speedr = ((float)speedR)*50;
 
        
        JointMotor motor;

        // JointMotor is a struct, so it is copied out, changed and assigned back for the joint to
        // pick up the new values.
        motor = hl.motor;
        motor.targetVelocity = speedl;
        motor.force = torquel;
        hl.motor = motor;

        motor = hr.motor;
        motor.targetVelocity = speedr;
        motor.force = torquer;
        hr.motor = motor;


        // On the step when auto-simulation turns on, each child returns to its saved pose with its
        // velocities cleared, so every run starts from the same state.
        if(!lastsautosimulation && Physics.autoSimulation)
        {
            Transform[] list = GetComponentsInChildren<Transform>() as Transform[];
            for(int i = 0; i<savepos.Count; i++)
            {
                list[i].transform.position = new Vector3(savepos[i].x, savepos[i].y, savepos[i].z);
                list[i].transform.rotation = new Quaternion(saverot[i].x, saverot[i].y, saverot[i].z, saverot[i].w);

                if(list[i].gameObject.GetComponent<Rigidbody>())
                {
                    list[i].gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                    list[i].gameObject.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
                }
                
            }
        }

        lastsautosimulation = Physics.autoSimulation;
    }

    void Update()
    {
        
    }
}
