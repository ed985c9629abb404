/*
 * Links public static command and measurement fields to a mars2CarCrontrol and to HUD texts. Each
 * frame it copies the rover speed out, clamps power to -100..100 and direction to -1..1 before
 * passing them on, and opens the message box while affichemoi holds text. It computes the
 * horizontal distance and signed heading error to the checkpoint chosen by numCheckpoint.
 * Checkpoint objects are only read for their positions here; this class never changes their
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class mars3gateway : MonoBehaviour
{
	/// <summary>
	/// Any value other than "fr" shows the English title.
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
	/// Only the exact values 0 to 3 select a checkpoint; any other value freezes distance and angle
	/// at their last values.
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
    /// Static fields persist across scene loads, so all of them are reset here before the first
    /// Update.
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
		// Clamping overwrites the shared static, so callers reading act_Power_Rover back see the
		// clamped value; 150 becomes 100 and gives Rover_Power 1.
		CarC.Rover_Power = act_Power_Rover / 100f;
		if (act_Direction_Rover > 1f)
		{
			act_Direction_Rover = 1f;
		}
		if (act_Direction_Rover < -1f)
		{
			act_Direction_Rover = -1f;
		}
		// Direction is clamped to -1..1 and forwarded unscaled.
		CarC.Rover_Direction = act_Direction_Rover;

        //affichage     
        if (affichemoi != null && affichemoi.Length != 0)
        {
            // The box stays open and is refilled each frame while affichemoi is non-empty.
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
			// Height is ignored, so a checkpoint 3 m up and 4 m across reads 4 m.
			distance.y = 0;
			distance_next_checkpoint = distance.magnitude;

			
			Vector3 R0_P0 = P0_position - Rover_position;
			R0_P0.y = 0;
			Vector3 R0_P0_normalize = R0_P0 / R0_P0.magnitude;
			Vector3 as_to_fwd = Rover.transform.forward;
			as_to_fwd.y = 0;
			// Subtracting in radians and converting once equals converting each Atan2 first, as
			// the other checkpoints do; positive means the checkpoint lies to the right.
			angle_next_checkpoint = (Mathf.Atan2(R0_P0_normalize.x, R0_P0_normalize.z) - Mathf.Atan2(as_to_fwd.x, as_to_fwd.z)) * Mathf.Rad2Deg;
			// % keeps the sign, and the two folds map the result into -180..180; 270 becomes -90,
			// -200 becomes 160.
			angle_next_checkpoint = angle_next_checkpoint % 360;
			angle_next_checkpoint = angle_next_checkpoint > 180 ? angle_next_checkpoint - 360 : angle_next_checkpoint;
			angle_next_checkpoint = angle_next_checkpoint < -180 ? angle_next_checkpoint + 360 : angle_next_checkpoint;
		}

        //checkpoint1
        if (numCheckpoint == 1f)
        {
            // Same computation against Checkpoint1; each block overwrites the shared distance and
            // angle.
            Vector3 Rover_position = Rover.GetComponent<Transform>().position;
            Vector3 P1_position = Checkpoint1.GetComponent<Transform>().position;
            Vector3 distance = Rover_position - P1_position;
			distance.y = 0;
			distance_next_checkpoint = distance.magnitude;
			
			
			Vector3 R0_P1 =  P1_position - Rover_position;
			R0_P1.y = 0;
			Vector3 R0_P1_normalize = R0_P1 / R0_P1.magnitude;
			Vector3 as_to_fwd = Rover.transform.forward;
			as_to_fwd.y = 0;
			angle_next_checkpoint = Mathf.Atan2(R0_P1_normalize.x, R0_P1_normalize.z) * Mathf.Rad2Deg - Mathf.Atan2(as_to_fwd.x, as_to_fwd.z) * Mathf.Rad2Deg;
			angle_next_checkpoint = angle_next_checkpoint % 360;
			angle_next_checkpoint = angle_next_checkpoint > 180 ? angle_next_checkpoint - 360 : angle_next_checkpoint;
			angle_next_checkpoint = angle_next_checkpoint < -180 ? angle_next_checkpoint + 360 : angle_next_checkpoint;
        }

        //checkpoint2
        if (numCheckpoint == 2f)
        {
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
        }

        //checkpoint3
        if (numCheckpoint == 3f)
        {
            Vector3 Rover_position = Rover.GetComponent<Transform>().position;
            Vector3 P3_position = Checkpoint3.GetComponent<Transform>().position;
            Vector3 distance = Rover_position - P3_position;
			distance.y = 0;
			distance_next_checkpoint = distance.magnitude;
			
			
			Vector3 R0_P3 =  P3_position - Rover_position;
			R0_P3.y = 0;
			Vector3 R0_P3_normalize = R0_P3 / R0_P3.magnitude;
			Vector3 as_to_fwd = Rover.transform.forward;
			as_to_fwd.y = 0;
			angle_next_checkpoint = Mathf.Atan2(R0_P3_normalize.x, R0_P3_normalize.z) * Mathf.Rad2Deg - Mathf.Atan2(as_to_fwd.x, as_to_fwd.z) * Mathf.Rad2Deg;
			angle_next_checkpoint = angle_next_checkpoint % 360;
			angle_next_checkpoint = angle_next_checkpoint > 180 ? angle_next_checkpoint - 360 : angle_next_checkpoint;
			angle_next_checkpoint = angle_next_checkpoint < -180 ? angle_next_checkpoint + 360 : angle_next_checkpoint;
        }
		// Labels are rebuilt every frame, with two decimals, from whichever checkpoint was
		// measured last.
		Texte_title.text = (language == "fr") ? ("Prochain Checkpoint :") : ("Next Checkpoint");
		Texte_distance_next_checkpoint.text = "Distance : " + distance_next_checkpoint.ToString("F2") + " m";
		Texte_angle_next_checkpoint.text = "Angle : " + angle_next_checkpoint.ToString("F2") + " °";
	}

    /// <summary>
    /// Hides the box and empties affichemoi so Update stops reopening it.
    /// </summary>
    public void bouton_clique()
    {
        message.SetActive(false);
        affichemoi = "";
        affichageencours = false;
    }
}
