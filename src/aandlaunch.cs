/*
 * Swings a launch arm by rotating this object's parent around local Z. A launch request turns it
 * from -90 to 90 degrees over timeforlaunching seconds and releases a moving copy of the held
 * projectile once the angle reaches 60. A return phase then turns it from 90 back to -90 over
 * timeforreturning. The launch flag is a one-shot request that FixedUpdate consumes, and reset
 * brings back the idle state with the held projectile shown.
 */
using UnityEngine;

public class aandlaunch : MonoBehaviour
{
    public bool launch;
    public bool launching;
    public bool armisreturning;
    public float timeforlaunching = 0.2f;
    public float timeforreturning = 2.0f;
    public int timelaunching;
    public int timereturning;
    public GameObject projectile;
    public float projectileSpeed;
    public GameObject projectilesparents;


    // Start is called before the first frame update
    void Start()
    {
    }
    public void reset()
    {
        launch = false;
        launching = false;
        armisreturning = false;
        timelaunching = 0;
        timereturning = 0;
        projectile.SetActive(true);
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        // A request made during a launch or a return is dropped, not queued.
        if (armisreturning||launching)
        {
            if (launch) launch = false;
         }
        if (armisreturning == false && launch)
        {
            if (launching == false)
            {
                timelaunching = System.Environment.TickCount;
                launching = true;
            }
            launch = false;
        }
        if (armisreturning)
        {
            // Degrees per second for the return: with timeforreturning 2.0 it is 90, so after 1
            // second z is 0. Elapsed time is capped, so the final angle is exactly -90.
            float anglespeed = 180.0f / timeforreturning;
            float timeelapsed = (float)(System.Environment.TickCount - timereturning) / 1000.0f;
            if (timeelapsed > timeforreturning) timeelapsed = timeforreturning;
            Quaternion rot = gameObject.transform.parent.gameObject.transform.localRotation;
            Quaternion rot2 = new Quaternion();
            rot2.eulerAngles = new Vector3(rot.x, rot.y, 90 - timeelapsed * anglespeed);
            gameObject.transform.parent.gameObject.transform.localRotation = rot2;
            if (timeelapsed >= timeforreturning)
            {
                armisreturning = false;
                projectile.SetActive(true);
            }
        }

        if (launching)
        {
            float anglespeed = 180.0f / timeforlaunching;
            float timeelapsed = (float)(System.Environment.TickCount - timelaunching) / 1000.0f;

            if (timeelapsed > timeforlaunching) timeelapsed = timeforlaunching;
            Quaternion rot = gameObject.transform.parent.gameObject.transform.localRotation;
            Quaternion rot2 = new Quaternion();
            // With timeforlaunching 0.2 the speed is 900 degrees per second, so z passes 60 after
            // about 167 ms.
            float zvalue = -90 + (timeelapsed * anglespeed);
            rot2.eulerAngles = new Vector3(rot.x, rot.y, zvalue);
            if (zvalue >= 60)
            {
                // Only one copy is fired per swing, because the held projectile is hidden right
                // after cloning and shown again only when the return ends.
                if (projectile.activeSelf)
                {
                    GameObject go;
                    // The clone starts at the held projectile's pose under projectilesparents,
                    // becomes non-kinematic and is pushed along the parent's right axis with
                    // projectileSpeed.
                    go = Instantiate(projectile, projectile.transform.position, projectile.transform.rotation);
                    go.transform.SetParent(projectilesparents.transform);
                    go.GetComponent<Rigidbody>().isKinematic = false;
                    go.GetComponent<Rigidbody>().AddForce(gameObject.transform.parent.transform.right * projectileSpeed);
                    projectile.SetActive(false);
                }
            }
            gameObject.transform.parent.gameObject.transform.localRotation = rot2;

            if (timeelapsed >= timeforlaunching)
            {
                launching = false;
                armisreturning = true;
                // The return timer starts in the same step that ends the launch, so the return
                // begins at z = 90 where the launch stopped.
                timereturning = System.Environment.TickCount;
            }
        }

    }
    private void Update()
    {
    }
}
