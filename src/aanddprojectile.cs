using UnityEngine;

/// <summary>
/// Removes a fired projectile once it has been non-kinematic for maxtime milliseconds.
/// </summary>
public class aanddprojectile : MonoBehaviour
{
    int starttime;
    int maxtime = 10000;//in milliseconds
    // Start is called before the first frame update
    void Start()
    {
        starttime = System.Environment.TickCount;
    }

    // Update is called once per frame
    void Update()
    {
        // While kinematic (held on the arm or not yet fired) the timer keeps restarting, so the
        // lifetime only counts from release.
        if (GetComponent<Rigidbody>().isKinematic)
        {
            starttime = System.Environment.TickCount;
            return;
        }
        // Subtraction of TickCount values stays correct across its wraparound as long as the
        // interval is under about 24 days.
        if ((System.Environment.TickCount - starttime) > maxtime)
        {
            Destroy(gameObject);
        }
    }
}
