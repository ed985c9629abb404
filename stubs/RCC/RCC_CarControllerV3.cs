// Stand-in for the third-party RCC car controller, with the project's addition pleaseresetphysic: holds its inputs, engine and gear state.
using UnityEngine;

/// <summary>
/// A car's controller: throttle, brake and steering inputs, the engine, the gearbox and the speed.
/// Physics is not simulated; speed is read from the car's body. Gear -1 is reverse: it is kept as
/// direction -1 with currentGear 0. Shifts happen at once, so changingGear stays false.
/// pleaseresetphysic (the project's addition) counts down the fixed steps during which the body is
/// held at rest, so a run restarts from a standstill.
/// </summary>
public class RCC_CarControllerV3 : MonoBehaviour
{
    public float throttleInput;
    public float brakeInput;
    public float steerInput;

    public bool engineRunning;
    public int currentGear;
    public int direction = 1;
    public bool changingGear;

    public int pleaseresetphysic;

    Rigidbody body => GetComponent<Rigidbody>();

    // Speed in km/h from the body's velocity.
    public float speed
    {
        get
        {
            Rigidbody rb = body;
            return rb ? rb.velocity.magnitude * 3.6f : 0f;
        }
    }

    public void StartEngine() => engineRunning = true;
    public void KillEngine() => engineRunning = false;

    public void GearShiftTo(int gear)
    {
        if (gear < 0)
        {
            direction = -1;
            currentGear = 0;
        }
        else
        {
            direction = 1;
            currentGear = gear;
        }
    }

    void FixedUpdate()
    {
        if (pleaseresetphysic <= 0) return;
        pleaseresetphysic--;
        Rigidbody rb = body;
        if (rb)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
    }
}
