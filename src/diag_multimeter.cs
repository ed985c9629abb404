/*
 * Reads the associated circuit element each frame while physics auto-simulates and shows the
 * reading on a four-digit display. It shows current when the element's resistance is below 0.001
 * and the voltage across it otherwise. The reading is also written back through
 * setpropfromassociatedasi. The display picks the most decimals that still fit in four digits,
 * from three down to none, and shows EEEE once the magnitude rounds to 10000 or more.
 */
using System.Collections.Generic;
using SharpCircuit;
using UnityEngine;
using RLD;
using UnityEngine.UI;

public class diag_multimeter : MonoBehaviour
{
    public CircuitboardMultimeterScreen cms;
    private int mode;

    public double value;
   
    // Start is called automatically before simulation frame start
    void Start()
    {
        value = 0;
    }

    
    void Update()
    {
        // Reset every frame, so while simulation is paused the display reads zero.
        value = 0;

        if(Physics.autoSimulation)
        {
            List<CircuitElement> cel = asics.asi.getsharpelementfromassociatedasi(gameObject, typeof(asi_light));
    
            if(cel.Count > 0)
            {
                if(cel[0]!=null)
                {
            
                    if((cel[0] as Resistor).resistance<0.001) value = cel[0].getCurrent();
                    else value = cel[0].getVoltageDelta();
                }
            }

            asics.asi.setpropfromassociatedasi(gameObject, 0x10000001, (System.Single) value);
        }   

        double amps = Mathf.Abs((float) value);
        // Both tests are needed, since a value like 9999.6 is under 10000 but rounds to 10000,
        // which needs five digits.
        if (amps < 10000 && Mathf.RoundToInt((float) amps) < 10000) 
        {    
            // Example: for 12.3456, 10· rounds to 123 and 100· rounds to 1235, while 1000· rounds
            // to 12346 ≥ 10000, so two decimals are used and the digits 1235 read as 12.35.
            if (Mathf.RoundToInt((float)(10*amps)) >= 10000) 
            {
                cms.DecimalPositions = 0;      // Widest display.
                cms.DisplayDigits = Mathf.RoundToInt((float) amps).ToString("D4");
                cms.NegativeValue = value < 0;
            }
            else if (Mathf.RoundToInt((float)(100*amps)) >= 10000)
            {
                cms.DecimalPositions = 1;
                cms.DisplayDigits = Mathf.RoundToInt((float)(10*amps)).ToString("D4");
                cms.NegativeValue = value < 0;
            }
            else if (Mathf.RoundToInt((float)(1000*amps)) >= 10000)
            {
                cms.DecimalPositions = 2;
                cms.DisplayDigits = Mathf.RoundToInt((float)(100*amps)).ToString("D4");
                cms.NegativeValue = value < 0;
            }
            else
            {
                cms.DecimalPositions = 3;      // Highest display precision.
                cms.DisplayDigits = Mathf.RoundToInt((float)(1000*amps)).ToString("D4");
                cms.NegativeValue = value < 0;
            }
        }
        else
        {
            // Magnitudes that round to 10000 or more cannot fit in four digits; DecimalPositions
            // keeps its previous value.
            cms.DisplayDigits = "EEEE"; // Overflow.
            cms.NegativeValue = false;
        }
    }
}
