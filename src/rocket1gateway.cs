/*
 * Runs a rocket launch sequence once start_sim is set. While started, each frame counts
 * time_elapsed down from time_countdown and displays it, and starts the engine effects and ground
 * smoke once it drops below time_reacteurs. After zero it swings the gantry and, if launch is set,
 * pushes the rocket upward once time_elapsed is below launch_after_time. Setting fail stops the
 * countdown, hides the rocket and plays the explosion once. Whether started or not, it reports the
 * rocket height, shows pending messages and turns the camera toward its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class rocket1gateway : MonoBehaviour
{
    public static bool start_sim;
    public static bool timeup;
    public static bool launch;

    public static string language = "fr";

    public static string affichemoi;
    public static bool affichageencours;
    public static bool fail;

    //mesure
    public static float Altitude_fusee;

    public Text texte_boite_dialogue;
    public GameObject message;
    public GameObject passerelles;
    private float passerellespos;
    public GameObject Fusee;
    public float Coef_Power;
    public Light reactor_light;
    public ParticleSystem reacteur;
    public ParticleSystem Fumee_sol;
    private bool fumee_played;
	public AudioSource audio_countdown;
    private bool countdown_played;
    public float time_elapsed;
    public float time_countdown;
    public float time_reacteurs;
	public AudioSource audio_explosion;
    private bool explosion_played;
    public ParticleSystem Explosion;

    public Text Countdown_txt;
    public GameObject Countdown_obj;

    public GameObject Camera_Support;
    public Transform Camera_target;
    public float Camera_speed = 1.0f;

    public float launch_after_time;

    void Start()
    {
        start_sim = false;
        timeup = false;
        launch = false;
        affichemoi = "";
        affichageencours = false;
        message.SetActive(false);

        passerellespos = 17;
        reacteur.Stop();
        Fumee_sol.Stop();
        fumee_played = false;
        reactor_light.enabled = false;
        reactor_light.intensity = 0;
        audio_countdown.Stop();
        countdown_played = false;
        // time_elapsed is reset again when the countdown audio starts, so changes made before
        // start_sim do not carry over.
        time_elapsed = time_countdown;

        fail = false;

        Fusee.SetActive(true);
        Explosion.Stop();
        Countdown_obj.SetActive(false);

        Altitude_fusee = 0.0f;
    }

    void Update()
    {
        Altitude_fusee = Fusee.transform.position.y;
        if (start_sim)
        {
            // The countdown is displayed only while positive and not failed.
            if (fail == false && time_elapsed > 0)
            {
                Countdown_obj.SetActive(true);
                Countdown_txt.text = time_elapsed.ToString("F1");
            }
            else
            {
                Countdown_obj.SetActive(false);
            }

            // countdown_played makes the audio start and timer reset happen only on the first
            // started frame.
            if (countdown_played == false)
            {
                audio_countdown.Play();
                countdown_played = true;
                time_elapsed = time_countdown;
            }

            if (fail == false)
            {
                time_elapsed -= Time.deltaTime;
            }

            // The light gains 0.1 per frame until it reaches 30, which takes about 300 frames from
            // zero, so the ramp depends on frame rate.
            if (time_elapsed < time_reacteurs && fail == false)
            {
                reacteur.Play();
                reactor_light.enabled = true;
                if (reactor_light.intensity < 30f)
                {
                    reactor_light.intensity += 0.1f;
                }
                if (fumee_played == false)
                {
                    Fumee_sol.Play();
                    fumee_played = true;
                }
            }

            if (time_elapsed < 0 && fail == false)
            {
                timeup = true;
                // The counter starts at 17 and the gantry turns 0.3 degrees per frame while it
                // stays below 80, so it turns about 63 degrees over roughly 210 frames.
                passerellespos += 0.3f;
                if (passerellespos < 80)
                {
                    passerelles.transform.Rotate(0.0f, 0.3f, 0);
                }
                // Force acts along the rocket's own up axis; with launch_after_time -2, thrust
                // starts two seconds after zero.
                if (launch == true && time_elapsed < launch_after_time)
                {
                    Fusee.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * Coef_Power);
                }
            }

            if (fail == true)
            {
                Fusee.SetActive(false);

                audio_countdown.Stop();

                reactor_light.enabled = false;
                reactor_light.intensity = 0;
                reacteur.Stop();
                // explosion_played keeps the sound and particles to a single start, while the
                // rocket is hidden again every frame.
                if (explosion_played == false)
                {
                    audio_explosion.Play();
                    Explosion.Play();
                    explosion_played = true;
                }
            }
        }

        //affichage     
        if (affichemoi != null)
        {
            if (affichemoi.Length != 0)
            {
                message.SetActive(true);
                texte_boite_dialogue.text = affichemoi;
                affichageencours = true;
            }
        }

        // The camera support turns toward the target by at most Camera_speed radians per second;
        // 1.0 gives about 57 degrees per second.
        Vector3 dir = Camera_target.position - Camera_Support.transform.position;
        float step = Camera_speed * Time.deltaTime;
        Vector3 newDir = Vector3.RotateTowards(Camera_Support.transform.forward, dir, step, 0.0f);
        Debug.DrawRay(Camera_Support.transform.position, newDir, Color.red);
        Camera_Support.transform.rotation = Quaternion.LookRotation(newDir);
    }

    /// <summary>
    /// Hides the box and empties affichemoi so Update stops reopening it, and logs the click.
    /// </summary>
    public void bouton_clique()
    {
        message.SetActive(false);
        affichemoi = "";
        affichageencours = false;
        Debug.Log("bouton");
    }
}
