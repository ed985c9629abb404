/*
 * Drives a six-wheeled rover from two inputs set from outside: Rover_Power, a signed throttle, and
 * Rover_Direction, a steering factor. Each physics step it reads the rigidbody speed, then runs
 * throttle, coast, idle-brake and reverse branches in that order. Each branch overwrites wheel
 * torques set by earlier ones, so the last matching branch decides. Steering is scaled down with
 * speed and applied to the front and back wheels in opposite directions. Finally it spins and yaws
 * the wheel transforms to match the colliders.
 */
using UnityEngine;

public class mars2CarCrontrol : MonoBehaviour
{
	public WheelCollider front_left;
	public WheelCollider front_right;
	public WheelCollider middle_left;
	public WheelCollider middle_right;
	public WheelCollider back_left;
	public WheelCollider back_right;

	public Transform FL;
	public Transform FR;
	public Transform BL;
	public Transform BR;
	public Transform ML;
	public Transform MR;

	public float Torque;
	public float MaxSpeed = 50;
	public int Brake = 30000;
	public float Speed; 
	public float SpeedY;
	public float CoefAcceleration = 10f;//coefficient du moteur du robot, à régler à tatons

	public bool Freinage;

	//pour la conduite
	public float Rover_Power;
	public float Rover_Direction;//direction 1 = z droite, 0 = milieu et -1 = à gauche 
	public float WheelAngleMax = 10f;//degrée
	public float DAmax = 20f;


	void Start()
	{
		// Placing the centre of mass 0.8 units below the body origin makes the rover harder to tip
		// over.
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0f,-0.8f,0f);
	}

	void FixedUpdate()
	{
		// Speed is in km/h: velocity magnitude in m/s times 3.6, so 10 m/s reads 36.
		Speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
		SpeedY = GetComponent<Rigidbody>().velocity.y;

		if (Rover_Power > 0 && Speed < MaxSpeed && Freinage == false)
		{
			back_left.brakeTorque = 0;
			back_right.brakeTorque = 0;
			front_left.brakeTorque = 0;
			front_right.brakeTorque = 0;
			middle_left.brakeTorque = 0;
			middle_right.brakeTorque = 0;
			// Torque grows linearly with throttle and frame time; Rover_Power 0.5, Torque 100,
			// CoefAcceleration 10 and deltaTime 0.02 give 10 on each wheel.
			back_left.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			back_right.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			front_left.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			front_right.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			middle_left.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			middle_right.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
		}

		// Because && binds tighter than ||, this branch runs when idle and not braking, or
		// whenever Speed exceeds MaxSpeed, whatever the other two values are.
		if(Rover_Power == 0f && Freinage == false || Speed > MaxSpeed)
		{
			// While the body moves upward, a small reverse torque of -10 is used; otherwise a
			// brake torque of 2000 holds the wheels.
			if (GetComponent<Rigidbody>().velocity.y > 0)
			{
				back_left.motorTorque = -10;
				back_right.motorTorque = -10;
				front_left.motorTorque = -10;
				front_right.motorTorque = -10;
				middle_left.motorTorque = -10;
				middle_right.motorTorque = -10;
			}
			else
			{
				back_left.brakeTorque = 2000;
				back_right.brakeTorque = 2000;
				front_left.brakeTorque = 2000;
				front_right.brakeTorque = 2000;
				middle_left.brakeTorque = 2000;
				middle_right.brakeTorque = 2000;
			}
		}

		// The steering limit falls linearly from DAmax at standstill to WheelAngleMax at MaxSpeed;
		// with 10, 20, 50 and Speed 25 it is (10-20)/50*25+20 = 15 degrees.
		float steer = ((WheelAngleMax - DAmax) / MaxSpeed) * Speed + DAmax;

		front_left.steerAngle = Rover_Direction * steer;
		front_right.steerAngle = Rover_Direction * steer;

		// Back wheels steer opposite to the front ones, which tightens the turn; the middle wheels
		// are not steered.
		back_left.steerAngle = Rover_Direction * -steer;
		back_right.steerAngle = Rover_Direction * -steer;

		// Zero power sets Freinage, brakes fully and clears motor torque; with Freinage true, the
		// coast branch above is skipped on later steps unless Speed exceeds MaxSpeed.
		if (Rover_Power == 0f)
		{
			Freinage = true;
			back_left.brakeTorque = 2000;
			back_right.brakeTorque = 2000;
			front_left.brakeTorque = 2000;
			front_right.brakeTorque = 2000;
			middle_left.brakeTorque = 2000;
			middle_right.brakeTorque = 2000;

			back_left.motorTorque = 0; //pour que le robot ne tourne pas en rond après son freinage. 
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

		// Reverse uses the same formula, so negative power gives negative motorTorque; Freinage is
		// not tested because any nonzero power has just cleared it.
		if (Rover_Power < 0 && Speed < MaxSpeed)
		{
			back_left.brakeTorque = 0;
			back_right.brakeTorque = 0;
			front_left.brakeTorque = 0;
			front_right.brakeTorque = 0;
			middle_left.brakeTorque = 0;
			middle_right.brakeTorque = 0;
			back_left.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			back_right.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			front_left.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			front_right.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			middle_left.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
			middle_right.motorTorque = (Rover_Power * Torque * CoefAcceleration) * Time.deltaTime;
		}
		// Rotation des roues à chaque Update en fonction de leur RPM (Rotation per minute), on convertit en rotation par x
		FL.Rotate((front_left.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		// rpm/60*360 is degrees per second; 120 rpm gives 720 degrees per second, or 14.4 in a
		// 0.02 s step.
		FR.Rotate((front_right.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		BL.Rotate((back_left.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		BR.Rotate((back_right.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		ML.Rotate((middle_left.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		MR.Rotate((middle_right.rpm / 60) * 360 * Time.deltaTime, 0, 0);

		// pour tourner mes roues sur les axes Y
		FL.localEulerAngles = new Vector3(FL.localEulerAngles.x,
			front_left.steerAngle - FL.localEulerAngles.z,
			FL.localEulerAngles.z);
		// Yaw becomes the collider's steer angle minus the current z angle, while x spin and z are
		// kept; the middle wheel transforms only spin.
		FR.localEulerAngles = new Vector3(FR.localEulerAngles.x,
			  front_right.steerAngle - FR.localEulerAngles.z,
			  FR.localEulerAngles.z);
		BL.localEulerAngles = new Vector3(BL.localEulerAngles.x,
		   back_left.steerAngle - BL.localEulerAngles.z,
		   BL.localEulerAngles.z);
		BR.localEulerAngles = new Vector3(BR.localEulerAngles.x,
		   back_right.steerAngle - BR.localEulerAngles.z,
		   BR.localEulerAngles.z);
	}
}
