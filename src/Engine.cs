using UnityEngine;
using UnityEngine.UI;

public class Engine : MonoBehaviour
{
    public bool freeze = true;
    public FuelSystem fuelSystem;

    // Info altitude
    public float moveSpeed;
    public Text Speed;      // Pour l'afficher
    public Text Text_Altitude;

    // info force
    public ParticleSystem[] m_Flame;
    public float Power;
    public float Coef_Power;

    public float Altitude_zero; // Origine de la hauteur
    public float Altitude;  // Resultat


    void Start()
    {
        // Reset flamme
        for (int i = 0; i < 8; i++)
            m_Flame[i].Stop();

        // Valeur gravite du mars
        Physics.gravity = new Vector3(0f, -3.721f, 0f);

    }

    void FixedUpdate()
    {
        // Si non gele, deplacement vertical autorise
        if (freeze == false)
            GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionY;
        else // On bloque tout
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

        // On recupere la vitesse en y du rigidbody
        moveSpeed = GetComponent<Rigidbody>().velocity.y;

        // Calcull de l'altitude grace au sol origine
        Altitude = transform.position.y - Altitude_zero;
        Text_Altitude.text = "Altitude : " + Altitude.ToString("F2") + " m";

        if (marsgateway.language == "fr")
            Speed.text = "Vitesse : " + moveSpeed.ToString("F2") + " m/s";
        else
            Speed.text = "Speed : " + moveSpeed.ToString("F2") + " m/s";

        // Si il y a du carburant
        if (fuelSystem.currentFuel > 0)
        {
            // Si la force est superieur a 1
            if (Power >= 1)
            {
                // On bloque a 100
                if (Power > 100)
                    Power = 100;

                // Application de la force aux reacteurs
                GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * Power * Coef_Power);

                // Animation de la flamme
                for (int i = 0; i < 8; i++)
                {
                    // Play flamme
                    m_Flame[i].Play();

                    // Modification taille flamme
                    Vector3 scale = m_Flame[i].transform.localScale;
                    // Flame width follows the power, 0.01 at 1 up to 1 at 100; power between 0 and
                    // 1 gives no thrust and leaves the flames as they were.
                    scale.x = Power / 100;
                    scale.z = scale.x;
                    m_Flame[i].transform.localScale = scale;
                }
            }

            // Si la puissance est a 0 alors coup les flammes
            if (Power <= 0)
                for (int i = 0; i < 8; i++)
                    m_Flame[i].Stop();
        }
        else if (fuelSystem.currentFuel <= 0)   // Si il n'y a pas de carburant alors on arrete les flammes
            for (int i = 0; i < 8; i++)
                m_Flame[i].Stop();
    }
}
