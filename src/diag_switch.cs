/*
 * Toggles a switch on left click, animates its lever, and feeds the state into a single-pole
 * switch of the circuit simulation. Update writes stat to the associated element and requests
 * re-analysis only when setPosition reports a change, then handles hover highlighting and clicks.
 * FixedUpdate turns the lever 5 degrees per step toward -45 when on and toward 0 when off. reset
 * turns the switch off, and the lever returns over later steps.
 */
using System.Collections.Generic;
using UnityEngine;
using SharpCircuit;
using RLD;

public class diag_switch : MonoBehaviour
{

   public GameObject rotatepart;
   public Renderer rrotatepart;
   public Collider clickpart;
   private bool stat = false;
   private float angle;
   private Color savecol;
   
   /// <summary>
   /// While positive, each physics step also runs one extra 0.001 s Physics.Simulate and counts the
   /// value down.
   /// </summary>
   int pleaseresetforraycasttime;

   bool lastautosimylationstat;

    // Start is called before the first frame update
    void Start()
    {
        savecol = rrotatepart.material.color;
        stat = false;
    }

    
    void FixedUpdate()
    {
        if(pleaseresetforraycasttime>0)
        {
            pleaseresetforraycasttime--;
            Physics.Simulate(0.001f);
        }

        if(stat)
        {
            // From 0, nine steps of -5 reach -45, where this test stops further turning; angle
            // tracks the applied rotation so the lever does not drift.
            if(angle > -45.0f)
            {
                angle-=5;
                rotatepart.transform.Rotate(new Vector3(0,0,-5));
            }
        }
        else
        {
            if(angle < -0)
            {
                angle+=5;
                rotatepart.transform.Rotate(new Vector3(0,0,5));
            }  
        }
    }

    public void reset()
    {
        stat = false;
    }

     // Update is called once per frame
    void Update()
    {
        if(Physics.autoSimulation)
        {
            List<CircuitElement> cel = asics.asi.getsharpelementfromassociatedasi(gameObject, typeof(asi_contact));

            // The state is written as 1 or 0 on every frame while simulating.
            asics.asi.setpropfromassociatedasi(gameObject, 0x10000006, (System.Int32) (stat?1:0));

            if(cel.Count > 0 && cel[0]!=null)
            {
                // stat true maps to position 0 and false to 1; re-analysis is requested only when
                // setPosition returns true.
                if((cel[0] as SwitchSPST).setPosition(stat?0:1))
                {
                    asics.asi asi = asics.asi.getasi();
					if (asi != null && asi.sim != null) asi.sim.needAnalyze();
                }
            }

   
        }
        
        // The saved color is restored every frame, so the cyan highlight lasts only while the ray
        // hits.
        rrotatepart.material.color = savecol;

        if(Physics.autoSimulation)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Casts the ray and get the first game object hit
            if (clickpart.Raycast(ray, out hit, 10.0f))
            {
                // Highlight the switch while hovered
                rrotatepart.material.color = Color.cyan;
           
                if (Input.GetMouseButtonDown(0))
                {
                    stat = !stat;
                }

                // The RLD selection is cleared on every hovered frame, not only when a click
                // toggles the switch.
                RTObjectSelection.Get.ClearSelection();
            }
        }
    }
}
