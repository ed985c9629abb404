using System.Collections.Generic;
using SharpCircuit;
using UnityEngine;

/// <summary>
/// Led of the circuit diagram: lit while the current through its circuit element reaches
/// threshold, in oncolor; reset turns it off at the start of a run.
/// </summary>
public class diag_led : MonoBehaviour
{
    public Renderer rlight;
    public Color oncolor = Color.red;
    public double threshold = 0.001;    // amperes
    private bool lit = false;
    private Color savecol;

    void Start()
    {
        savecol = rlight.material.color;
        lit = false;
    }

    void Update()
    {
        if (Physics.autoSimulation)
        {
            List<CircuitElement> cel = asics.asi.getsharpelementfromassociatedasi(gameObject, typeof(asi_led));
            // Forward current only: a led does not light the other way round.
            lit = cel.Count > 0 && cel[0] != null && cel[0].getCurrent() >= threshold;
        }
        rlight.material.color = lit ? oncolor : savecol;
    }

    public void reset()
    {
        lit = false;
    }
}
