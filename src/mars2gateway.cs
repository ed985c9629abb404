/*
 * Exposes commands and measurements as public static fields and links them to a mars2CarCrontrol
 * and to HUD texts. Each frame it publishes the rover speed, clamps power and direction and
 * forwards them to the controller, and shows any pending message. For the checkpoint chosen by
 * numCheckpoint, it computes the horizontal distance and signed heading error and shows only that
 * checkpoint's object. bouton_clique hides the message box and empties the text so it is not
 * reopened.
 */
using UnityEngine;
using UnityEngine.UI;

public class mars2gateway : MonoBehaviour
{
	/// <summary>
	/// Only "fr" selects the French title; any other value gives the English one.
	/// </summary>
	public static string language = "fr";

	//commande
	public static string affichemoi;
	public static bool affichageencours;

	//mesure
	public static float etat_capteur_Speed_Rover;
	public static float distance_next_checkpoint;
	public static float angle_next_checkpoint;

	//action (commande moteurs)
	public static float act_Power_Rover;
	public static float act_Direction_Rover;


	/// <summary>
	/// Compared against the exact values 0 to 3; any other value hides all four checkpoints and
	/// leaves distance and angle at their last values.
	/// </summary>
	public static float numCheckpoint;

    public Text texte_boite_dialogue;
    public mars2CarCrontrol CarC;

    public GameObject message;

	public GameObject Rover;

	public GameObject Checkpoint1;
	public GameObject Checkpoint0;
	public GameObject Checkpoint2;
	public GameObject Checkpoint3;

	public Text Texte_title;
	public Text Texte_distance_next_checkpoint;
	public Text Texte_angle_next_checkpoint;
    /// <summary>
    /// Static fields outlive the scene, so every shared value is reset here, and the message box
    /// stays hidden until text arrives.
    /// </summary>
    void Start()
    {
		//commande
        affichemoi = "";
        affichageencours = false;

		//mesure
		etat_capteur_Speed_Rover = 0f;
		distance_next_checkpoint = 0f;
		angle_next_checkpoint = 0f;

		//action (commande moteurs)
		act_Power_Rover = 0f;
		act_Direction_Rover = 0f;

		numCheckpoint = 0f;

		message.SetActive(false);
    }

    void Update()
    {
		//mesure
		etat_capteur_Speed_Rover = CarC.Speed;

		//action (commande moteurs)
		if (act_Power_Rover > 100f)
		{
			act_Power_Rover = 100f;
		}
		if (act_Power_Rover < -100f)
		{
			act_Power_Rover = -100f;
		}
		// Power is clamped in place, overwriting the shared value, then scaled to -1..1; 150
		// becomes 100 and gives Rover_Power 1.
		CarC.Rover_Power = act_Power_Rover / 100f;
		if (act_Direction_Rover > 1f)
		{
			act_Direction_Rover = 1f;
		}
		if (act_Direction_Rover < -1f)
		{
			act_Direction_Rover = -1f;
		}
		// Direction is clamped to -1..1 but not scaled, since the controller takes it directly as
		// a steering factor.
		CarC.Rover_Direction = act_Direction_Rover;

        //affichage     
        if (affichemoi != null && affichemoi.Length != 0)
        {
            // A non-empty affichemoi reopens the box on every frame until bouton_clique empties
            // it; null or empty leaves the box as it is.
            message.SetActive(true);
            texte_boite_dialogue.text = affichemoi;
            affichageencours = true;
        }

		//checkpoint0
		if (numCheckpoint == 0f)
		{
			Vector3 Rover_position = Rover.GetComponent<Transform>().position;
			Vector3 P0_position = Checkpoint0.GetComponent<Transform>().position;
			Vector3 distance = Rover_position - P0_position;
			// Zeroing y measures distance on the horizontal plane only; a checkpoint 3 m up and 4
			// m across reads 4 m.
			distance.y = 0;
			distance_next_checkpoint = distance.magnitude;


            Vector3 R0_P0 = P0_position - Rover_position;
			R0_P0.y = 0;
			Vector3 R0_P0_normalize = R0_P0 / R0_P0.magnitude;
			Vector3 as_to_fwd = Rover.transform.forward;
			as_to_fwd.y = 0;
			// Atan2(x, z) is a yaw measured from +z toward +x, so target yaw minus rover yaw is
			// the turn needed, positive when the checkpoint lies to the right.
			angle_next_checkpoint = Mathf.Atan2(R0_P0_normalize.x, R0_P0_normalize.z) * Mathf.Rad2Deg - Mathf.Atan2(as_to_fwd.x, as_to_fwd.z) * Mathf.Rad2Deg;
			// % keeps the sign, giving -360..360, and the two folds below map it into -180..180;
			// 270 becomes -90 and -200 becomes 160.
			angle_next_checkpoint = angle_next_checkpoint % 360;
			angle_next_checkpoint = angle_next_checkpoint > 180 ? angle_next_checkpoint - 360 : angle_next_checkpoint;
			angle_next_checkpoint = angle_next_checkpoint < -180 ? angle_next_checkpoint + 360 : angle_next_checkpoint;
			// Only the current target is visible; the else branch hides this checkpoint whenever
			// another one is selected.
			Checkpoint0.SetActive(true);
		}
		else
		{
			Checkpoint0.SetActive(false);
		}

        //checkpoint1
        if (numCheckpoint == 1f)
        {
            // Same distance and heading computation, measured against Checkpoint1.
            Vector3 Rover_position = Rover.GetComponent<Transform>().position;
            Vector3 P1_position = Checkpoint1.GetComponent<Transform>().position;
            Vector3 distance = Rover_position - P1_position;
			distance.y = 0;
			distance_next_checkpoint = distance.magnitude;

			
			Vector3 R0_P1 = P1_position - Rover_position;
			R0_P1.y = 0;
			Vector3 R0_P1_normalize = R0_P1 / R0_P1.magnitude;
			Vector3 as_to_fwd = Rover.transform.forward;
			as_to_fwd.y = 0;
			angle_next_checkpoint = Mathf.Atan2(R0_P1_normalize.x, R0_P1_normalize.z) * Mathf.Rad2Deg - Mathf.Atan2(as_to_fwd.x, as_to_fwd.z) * Mathf.Rad2Deg;
			angle_next_checkpoint = angle_next_checkpoint % 360;
			angle_next_checkpoint = angle_next_checkpoint > 180 ? angle_next_checkpoint - 360 : angle_next_checkpoint;
			angle_next_checkpoint = angle_next_checkpoint < -180 ? angle_next_checkpoint + 360 : angle_next_checkpoint;
            Checkpoint1.SetActive(true);
        }
        else
        {
            Checkpoint1.SetActive(false);
        }

        //checkpoint2
        if (numCheckpoint == 2f)
        {
            // Same computation against Checkpoint2; each block overwrites the shared distance and
            // angle.
            Vector3 Rover_position = Rover.GetComponent<Transform>().position;
            Vector3 P2_position = Checkpoint2.GetComponent<Transform>().position;
            Vector3 distance = Rover_position - P2_position;
			distance.y = 0;
			distance_next_checkpoint = distance.magnitude;
			
			
			Vector3 R0_P2 =  P2_position - Rover_position;
			R0_P2.y = 0;
			Vector3 R0_P2_normalize = R0_P2 / R0_P2.magnitude;
			Vector3 as_to_fwd = Rover.transform.forward;
			as_to_fwd.y = 0;
			angle_next_checkpoint = Mathf.Atan2(R0_P2_normalize.x, R0_P2_normalize.z) * Mathf.Rad2Deg - Mathf.Atan2(as_to_fwd.x, as_to_fwd.z) * Mathf.Rad2Deg;
			angle_next_checkpoint = angle_next_checkpoint % 360;
			angle_next_checkpoint = angle_next_checkpoint > 180 ? angle_next_checkpoint - 360 : angle_next_checkpoint;
			angle_next_checkpoint = angle_next_checkpoint < -180 ? angle_next_checkpoint + 360 : angle_next_checkpoint;
            Checkpoint2.SetActive(true);
        }
        else
        {
            Checkpoint2.SetActive(false);
        }

        //checkpoint3
        if (numCheckpoint == 3f)
        {
            // Same computation against Checkpoint3, the last value numCheckpoint can select.
            Vector3 Rover_position = Rover.GetComponent<Transform>().position;
            Vector3 P3_position = Checkpoint3.GetComponent<Transform>().position;
            Vector3 distance = Rover_position - P3_position;
			distance.y = 0;
			distance_next_checkpoint = distance.magnitude;
			
			
			Vector3 R0_P3 =   P3_position - Rover_position;
			R0_P3.y = 0;
			Vector3 R0_P3_normalize = R0_P3 / R0_P3.magnitude;
			Vector3 as_to_fwd = Rover.transform.forward;
			as_to_fwd.y = 0;
			angle_next_checkpoint = Mathf.Atan2(R0_P3_normalize.x, R0_P3_normalize.z) * Mathf.Rad2Deg - Mathf.Atan2(as_to_fwd.x, as_to_fwd.z) * Mathf.Rad2Deg;
			angle_next_checkpoint = angle_next_checkpoint % 360;
			angle_next_checkpoint = angle_next_checkpoint > 180 ? angle_next_checkpoint - 360 : angle_next_checkpoint;
			angle_next_checkpoint = angle_next_checkpoint < -180 ? angle_next_checkpoint + 360 : angle_next_checkpoint;
            Checkpoint3.SetActive(true);
        }
        else
        {
            Checkpoint3.SetActive(false);
        }


		// Labels are rewritten each frame from the current distance and angle, with two decimals;
		// only the title depends on language.
		Texte_title.text = (language == "fr") ? ("Prochain Checkpoint :") : ("Next Checkpoint");
		Texte_distance_next_checkpoint.text = "Distance : " + distance_next_checkpoint.ToString("F2") + " m";
		Texte_angle_next_checkpoint.text = "Angle : " + angle_next_checkpoint.ToString("F2") + " °";
	}

    /// <summary>
    /// Public handler that hides the box and empties affichemoi, so Update stops reopening it.
    /// </summary>
    public void bouton_clique()
    {
        message.SetActive(false);
        affichemoi = "";
        affichageencours = false;
    }
}
