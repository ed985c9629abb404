/*
 * Connects public static sensor and actuator fields to Engine, FuelSystem, Destruction and
 * CarCrontrol components. Each frame it freezes the Engine until Start_sim is set, copies fuel,
 * speeds, altitudes and destruction flags out, and pushes act_Release_Cable and act_Power in. It
 * also opens the message box while affichemoi holds text, until bouton_clique empties it.
 */
using UnityEngine;
using UnityEngine.UI;

public class marsgateway : MonoBehaviour
{
    public static bool Start_sim;
    public static string language = "fr";

    //zot
    public static string affichemoi;
    public static bool affichageencours;

    //capteurs
    public static float etat_capteur_Fuel;
    public static float etat_capteur_Speed;
    public static float etat_capteur_Altitude;
    public static float etat_capteur_Speed_Rover;
    public static float etat_capteur_Altitude_Rover;
    public static bool skycrane_destroyed;
    public static bool rover_destroyed;

    //action=acteur
    public static bool act_Release_Cable;
    public static float act_Power;
    public static float act_Power_Rover;
    public static bool act_Brake_Rover;
    public static int act_Direction_Rover;

    public Text texte_boite_dialogue;
    public CarCrontrol CarC;
    public GameObject message;
    public Engine Engine;
    public FuelSystem FuelSystem;
    public Destruction SC_destroyed;

    /// <summary>
    /// Static fields outlive the scene, so each one is reset before the first Update reads or
    /// writes it.
    /// </summary>
    void Start()
    {
        Start_sim = false;

        //capteurs
        etat_capteur_Fuel = 0.0f;
        etat_capteur_Speed = 0.0f;
        etat_capteur_Altitude = 0.0f;
        etat_capteur_Speed_Rover = 0.0f;
        etat_capteur_Altitude_Rover = 0.0f;
        skycrane_destroyed = false;
        rover_destroyed = false;

        //action=acteur
        act_Release_Cable = false;
        act_Power = 0.0f;
        act_Power_Rover = 0.0f;
        act_Brake_Rover = false;
        act_Direction_Rover = 0;

        //zot
        affichemoi = "";
        affichageencours = false;

        message.SetActive(false);
    }

    void Update()
    {
        // Engine.freeze follows !Start_sim on every frame, so the engine stays frozen until
        // Start_sim turns true and freezes again if it returns to false.
        Engine.freeze = !Start_sim;

        //capteurs
        etat_capteur_Fuel = FuelSystem.currentFuel;
        etat_capteur_Speed = Engine.moveSpeed;
        etat_capteur_Altitude = Engine.Altitude;
        etat_capteur_Speed_Rover = CarC.Speed;
        etat_capteur_Altitude_Rover = CarC.Altitude;
        skycrane_destroyed = SC_destroyed.destroyed;
        rover_destroyed = CarC.destroyed;

        //action=acteur
        CarC.Release = act_Release_Cable;
        // Power is passed to Engine.Power as given, with no clamping here.
        Engine.Power = act_Power;

        //zot
        if (affichemoi != null)
        {
            // Null is tested in the outer if, so Length is read only on a real string.
            if (affichemoi.Length != 0)
            {
                message.SetActive(true);
                texte_boite_dialogue.text = affichemoi;
                affichageencours = true;
            }
        }
    }

    /// <summary>
    /// Hides the box and empties affichemoi, which stops Update from reopening it.
    /// </summary>
    public void bouton_clique()
    {
        message.SetActive(false);
        affichemoi = "";
        affichageencours = false;
    }
}
