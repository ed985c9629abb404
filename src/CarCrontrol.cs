/*
 * Drives a six-wheeled vehicle from the keyboard on each physics step and watches its descent for
 * a failed touchdown. FixedUpdate reads the Rigidbody velocity and height, sets motor and brake
 * torque on all six WheelColliders, and steers four of them. It then copies each collider's spin
 * and steer angle onto its wheel mesh. State carries between steps through Freinage, which the
 * brake block sets after the drive checks have already read it. Release is a one-shot request that
 * is cleared once the detach is done, and destroyed keeps the crash branch from running twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarCrontrol : MonoBehaviour
{

    public Text TxtSpeed;

    // Informations des Wheelcollider
    public WheelCollider front_left;
    public WheelCollider front_right;
    public WheelCollider middle_left;
    public WheelCollider middle_right;
    public WheelCollider back_left;
    public WheelCollider back_right;

    // Information des roues
    public Transform FL;
    public Transform FR;
    public Transform BL;
    public Transform BR;
    public Transform ML;
    public Transform MR;

    // Information de base des roues
    public float Torque;
    /// <summary>
    /// Recomputed every step as the velocity magnitude times 3.6, then compared with MaxSpeed to
    /// gate driving and to scale the steering limit.
    /// </summary>
    public float Speed;
    public int Brake = 30000;
    public float CoefAcceleration = 10f;
    /// <summary>
    /// WheelAngleMax is the steering limit reached at MaxSpeed, and DAmax is the limit at
    /// standstill; FixedUpdate interpolates between them.
    /// </summary>
    public float WheelAngleMax = 10;
    public float DAmax = 20;
    public float MaxSpeed = 50f;
    public float SpeedY;

    // Freinage
    public bool Freinage;

    // Decrochage rover
    public bool Release;
    public Line Line;
    /// <summary>
    /// Set once the joint is gone, either by a Release request or by the crash branch; while it is
    /// still false, a crash also blows up the skycrane.
    /// </summary>
    public bool Released;

    // Pour explosion
    public float Altitude;
    /// <summary>
    /// Altitude is measured from landing_altitude, and the crash test applies once Altitude is at
    /// or below Marge_landing.
    /// </summary>
    public float landing_altitude;
    public float Marge_landing;
    public float MaxSpeed_landing;
    public ParticleSystem explosion;
    public bool destroyed;

    public Destruction Skycrane_Explosion;
    public GameObject Rover_to_explode;

    /// <summary>
    /// When true, the crash branch is skipped entirely, so the vehicle can touch down without
    /// exploding.
    /// </summary>
    public bool Mode_test;



    void Start()
    {
        // centerOfMass is in the body's local space, so this moves it 0.8 units below the
        // transform origin, which makes the vehicle harder to roll over.
        GetComponent<Rigidbody>().centerOfMass = new Vector3(0, -0.8f, 0);
    }

    void FixedUpdate()
    {
        // Affiche vitesse
        Speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        // The int cast truncates toward zero rather than rounding.
        TxtSpeed.text = "Speed : " + ((int)Speed).ToString() + " m/s";

        // Recupere vitesse vertical
        SpeedY = GetComponent<Rigidbody>().velocity.y;

        // Calcule altitude
        Altitude = transform.position.y - landing_altitude;

        // Si on reccule
        if (Input.GetKey(KeyCode.UpArrow) && Speed < MaxSpeed && !Freinage)
        {
            // Reset freinage
            back_left.brakeTorque = 0;
            // Freinage here still holds the value from the previous step's Space check, since that
            // check comes later in this method; brakes are cleared so the new torque can turn the
            // wheels.
            back_right.brakeTorque = 0;
            front_left.brakeTorque = 0;
            front_right.brakeTorque = 0;
            middle_left.brakeTorque = 0;
            middle_right.brakeTorque = 0;

            // Calcule mouvement
            back_left.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            // Every wheel gets the same value, e.g. axis 1, Torque 100, CoefAcceleration 10 and a
            // 0.02 s step give 1 · 100 · 10 · 0.02 = 20.
            back_right.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            front_left.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            front_right.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            middle_left.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            middle_right.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
        }

        // Ralentit automatiquement
        if (!Input.GetKey(KeyCode.UpArrow) && !Freinage || Speed > MaxSpeed)
        {

            // Condtion pour regler la force de freinage en fonction de la position en hauteur
            if (GetComponent<Rigidbody>().velocity.y > 0)
            {
                // && binds tighter than ||, so this block also runs whenever Speed exceeds
                // MaxSpeed, even with Up held. While rising, only a small reverse motor torque is
                // applied and brakeTorque keeps its old value.
                back_left.motorTorque = -10;
                back_right.motorTorque = -10;
                front_left.motorTorque = -10;
                front_right.motorTorque = -10;
                middle_left.motorTorque = -10;
                middle_right.motorTorque = -10;
            }
            else
            {
                // When not rising, a brake torque of 2000 is set; it stays on the colliders until
                // a drive branch sets brakeTorque back to 0.
                back_left.brakeTorque = 2000;
                back_right.brakeTorque = 2000;
                front_left.brakeTorque = 2000;
                front_right.brakeTorque = 2000;
                middle_left.brakeTorque = 2000;
                middle_right.brakeTorque = 2000;
            }
        }

        // The limit is linear in Speed, from DAmax at standstill to WheelAngleMax at MaxSpeed.
        // With the defaults 20, 10 and 50 at Speed 25: (10 - 20) / 50 · 25 + 20 = 15. The line
        // continues past MaxSpeed and reaches 0 at Speed 100.
        float anglemax;
        // Calcul nouveau angle max
        anglemax = ((WheelAngleMax - DAmax) / (float)MaxSpeed) * Speed + DAmax;

        // Calcul orientation de chaque roue
        front_left.steerAngle = Input.GetAxis("Horizontal") * anglemax;
        front_right.steerAngle = Input.GetAxis("Horizontal") * anglemax;
        // The rear wheels get the negated angle, so they turn opposite to the front; the middle
        // pair is never steered.
        back_left.steerAngle = Input.GetAxis("Horizontal") * -anglemax;
        back_right.steerAngle = Input.GetAxis("Horizontal") * -anglemax;

        // Freinage
        if (Input.GetKey(KeyCode.Space))
        {
            // Freinage is set after the drive checks, so it only affects them on the next step.
            // Infinite brake torque with zero motor torque locks all six wheels while Space is
            // held.
            Freinage = true;
            back_left.brakeTorque = Mathf.Infinity;
            back_right.brakeTorque = Mathf.Infinity;
            front_left.brakeTorque = Mathf.Infinity;
            front_right.brakeTorque = Mathf.Infinity;
            middle_left.brakeTorque = Mathf.Infinity;
            middle_right.brakeTorque = Mathf.Infinity;
            back_left.motorTorque = 0;
            back_right.motorTorque = 0;
            front_left.motorTorque = 0;
            front_right.motorTorque = 0;
            middle_left.motorTorque = 0;
            middle_right.motorTorque = 0;
        }
        else
        {
            Freinage = false;
        }

        // Si on avance
        if (Input.GetKey(KeyCode.DownArrow) && Speed < MaxSpeed)
        {
            // This branch has no Freinage test and runs after the brake block, so while Down is
            // held below MaxSpeed its zero brakeTorque and axis-based torque are the last values
            // written this step.
            back_left.brakeTorque = 0;
            back_right.brakeTorque = 0;
            front_left.brakeTorque = 0;
            front_right.brakeTorque = 0;
            middle_left.brakeTorque = 0;
            middle_right.brakeTorque = 0;
            back_left.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            back_right.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            front_left.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            front_right.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            middle_left.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
            middle_right.motorTorque = (Input.GetAxis("Vertical")) * Torque * CoefAcceleration * Time.deltaTime;
        }


        // Rotation roue
        FL.Rotate((front_left.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        // rpm / 60 gives revolutions per second, · 360 gives degrees per second, and · the step
        // gives this step's spin; e.g. 30 rpm at 0.02 s is 0.5 · 360 · 0.02 = 3.6 degrees about
        // local x.
        FR.Rotate((front_right.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        BL.Rotate((back_left.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        BR.Rotate((back_right.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        ML.Rotate((middle_left.rpm / 60) * 360 * Time.deltaTime, 0, 0);
        MR.Rotate((middle_right.rpm / 60) * 360 * Time.deltaTime, 0, 0);

        // Orienter roue
        FL.localEulerAngles = new Vector3(FL.localEulerAngles.x, front_left.steerAngle - FL.localEulerAngles.z, FL.localEulerAngles.z);
        // The spin in x and the z angle are kept, and yaw is set to the collider's steer angle
        // minus the current z; only the four steered meshes are turned.
        FR.localEulerAngles = new Vector3(FR.localEulerAngles.x, front_right.steerAngle - FR.localEulerAngles.z, FR.localEulerAngles.z);
        BL.localEulerAngles = new Vector3(BL.localEulerAngles.x, back_left.steerAngle - BL.localEulerAngles.z, BL.localEulerAngles.z);
        BR.localEulerAngles = new Vector3(BR.localEulerAngles.x, back_right.steerAngle - BR.localEulerAngles.z, BR.localEulerAngles.z);

        // Decrochage du rover grace au rayon
        if (Release)
        {
            // Supprimer jointure et ligne
            Destroy(GetComponent<FixedJoint>());
            Destroy(Line.GetComponent<LineRenderer>());
            // Clearing Release makes the detach run once per request, and Released records that
            // the vehicle is no longer attached.
            Release = false;
            Released = true;
        }

        // S'il atteint le sol et qu'il ne se decroche pas correctement
        if (Altitude <= Marge_landing && SpeedY < MaxSpeed_landing && destroyed == false && !Mode_test)
        {
            // Supprimer jointure et ligne
            Destroy(GetComponent<FixedJoint>());
            // Since SpeedY is negative while descending, a negative MaxSpeed_landing makes the
            // test mean a descent faster than that threshold's magnitude, at or below
            // Marge_landing.
            Destroy(Line.GetComponent<LineRenderer>());

            // Explosion
            explosion.Play();

            // Detruire rover
            Rover_to_explode.SetActive(false);

            if(Released == false)
            {
                // The skycrane is destroyed too only if the vehicle was still attached; setting
                // its destroyed flag stops its own sky-collision handler from exploding it again.
                Skycrane_Explosion.explode.Play();
                Skycrane_Explosion.object_to_destroy.SetActive(false);
                Skycrane_Explosion.destroyed = true;
            }

            // Valeur
            Released = true;
            // Both flags are set so that this branch fires only once and the skycrane cannot be
            // destroyed again later.
            destroyed = true;
        }
    }
}
