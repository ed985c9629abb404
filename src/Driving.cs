using UnityEngine;

/// <summary>
/// Differential drive of a two-wheeled robot: the motors of the left and right wheel hinges,
/// driven in percent of full speed.
/// </summary>
public class Driving : MonoBehaviour
{
	public HingeJoint hjl;
	public HingeJoint hjr;

	/// <summary>
	/// Target wheel speed, in degrees per second, for each percent of power. The I/O panel halves
	/// the measured speed back into a percentage.
	/// </summary>
	public float speedperpercent = 2f;

	/// <summary>
	/// Sets the power of the left and right motors, -100 to 100.
	/// </summary>
	public void Drive(int left, int right)
	{
		setmotor(hjl, left);
		setmotor(hjr, right);
	}

	void setmotor(HingeJoint hj, int power)
	{
		if (!hj) return;
		JointMotor m = hj.motor;
		m.targetVelocity = power * speedperpercent;
		hj.motor = m;
		hj.useMotor = true;
	}

	/// <summary>
	/// Measured speed of the left and right wheels, in degrees per second.
	/// </summary>
	public void getvelocity(ref float fl, ref float fr)
	{
		fl = hjl ? hjl.velocity : 0f;
		fr = hjr ? hjr.velocity : 0f;
	}
}
