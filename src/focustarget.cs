using UnityEngine;

/// <summary>
/// Pulses the object's uniform scale between about 0.08 and 0.12.
/// </summary>
public class focustarget : MonoBehaviour
{
    private int mode = 0;
    private float scale = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs at the fixed timestep so the pulse rate does not depend on frame rate; 0.002 per step
    /// gives about 20 steps per half cycle.
    /// </summary>
    private void FixedUpdate()
    {
        if (mode == 0)
        {
            scale += 0.002f;
            // Direction flips at the bounds, so the scale may slightly overshoot 0.12 or 0.08.
            if (scale >=0.12f)
            {
                mode = 1;
            }
        }
        else
        {
            scale -= 0.002f;
            if (scale <= 0.08f)
            {
                mode = 0;
            }
        }
        this.transform.localScale = new Vector3(scale, scale, scale);
    }
}
