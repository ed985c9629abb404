/*
 * Burns fuel in timed steps while the Engine's Power is positive and shows the level on a slider.
 * Each time countDown runs out, Power capped at 100 is charged against currentFuel. The slider and
 * the localized label are refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuelSystem : MonoBehaviour
{

    public float currentFuel;
    private float fuel;
    public Text fuelDisplay;
    public Slider fuelConso;
    public float baseInterval = 1f;
    private float countDown;
    public Engine Engine;
    public float consommmation;
    private float mPower;


    void Start()
    {
        // Init
        countDown = baseInterval;
        fuelConso.value = currentFuel;
        fuel = currentFuel;
        // The slider maximum is the starting fuel, so a full tank fills it.
        fuelConso.maxValue = fuel;
    }

    void Update()
    {

        // Si il reste du carburant
        if (Engine.Power > 0f && currentFuel > 0)
        {
            // Si le temps est atteint
            if (countDown <= 0f)
            {
                // On bloque a 100
                if (Engine.Power > 100)
                    mPower = 100;
                else
                    mPower = Engine.Power;

                // Reset countdown et ajout penalite de la consommation
                countDown = baseInterval;
                // For example, Power 150 is capped to 100, and with consommmation 2 this removes
                // 100 · 2 / 100 = 2 units per interval; the countdown pauses whenever Power is 0.
                currentFuel -= (mPower * consommmation) / 100;
            }
            else
                countDown -= Time.deltaTime;
        }

        fuelConso.value = currentFuel;
        if (marsgateway.language == "fr")
            fuelDisplay.text = "Carburant";
        else
            fuelDisplay.text = "Fuel";
    }
}
