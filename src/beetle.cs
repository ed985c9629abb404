using UnityEngine;

/// <summary>
/// Beetle robot with four wheel encoders. Each coder adds up the turn of its wheel joint in
/// degrees; the custom blocks read the counts and may reset them to 0.
/// </summary>
public class beetle : MonoBehaviour
{
    public HingeJoint[] wheels = new HingeJoint[4];
    public double[] coder = new double[4];

    void FixedUpdate()
    {
        if (!Physics.autoSimulation) return;
        for (int i = 0; i < coder.Length && i < wheels.Length; i++)
        {
            // velocity is in degrees per second
            if (wheels[i]) coder[i] += wheels[i].velocity * Time.fixedDeltaTime;
        }
    }
}
