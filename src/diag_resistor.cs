/*
 * Shows a resistance R as three color bands and lets the user edit it in a panel opened by
 * right-clicking the part. While physics auto-simulates, Update pushes R into the associated
 * Resistor and asks the simulator to re-analyze only when the value changed. setcolors formats R
 * with fixed digits and takes the first two significant digits as bands. It derives the multiplier
 * band from where the decimal separator falls relative to those digits.
 */
using System.Collections.Generic;
using SharpCircuit;
using UnityEngine;
using RLD;
using UnityEngine.UI;

public class diag_resistor : MonoBehaviour
{
    public Renderer[] renderers;
    public Collider clickpart;
    public GameObject ui;
    public InputField inf;

    public double R = 200;

    /// <summary>
    /// Indexed by digit 0 to 9 in resistor color-code order; the band digits and the non-negative
    /// exponents both index into it.
    /// </summary>
    Color[] cols = new Color[]{Color.black, new Color32(115,64, 9,255),
        Color.red, new Color32(247,187,8,255), Color.yellow,
        Color.green, Color.blue, new Color32(135,8,247,255), Color.gray, new Color32(255,255,255,255)};
        
         
        

    void Start()
    {
        setcolors();
    }

    

    public void setcolors()
    {
        // Thirteen integer digits and four fraction digits are always written; the separator may
        // be '.' or ',' depending on culture, which is why both are accepted below.
        string s = R.ToString("0000000000000.0000");
        
        int i = 0;
        bool fixed_point = false;
        int exponent = 0;
        // Skips leading zeros and the separator; each zero after the separator lowers exponent, so
        // for R = 0.47 the scan stops at '4' with exponent -1 and the bands are 4, 7 and gold.
        while(i<s.Length && ((s[i]=='0') || (s[i]=='.') || (s[i]==',')))
        {
            if((s[i]=='.') || (s[i]==','))
            {
                exponent--;
                fixed_point = true;
            }
            if(s[i]=='0')
            { 
                     if(fixed_point)
                         exponent--;
            }
            i++;
        }
        uint digit1 = 0;
        uint digit2 = 0;
        if((i<s.Length) && (s[i]>='0') && (s[i]<='9'))
        {
            digit1 = (uint)( s[i] -'0');
        }
        i++;
        // A separator between the two band digits is only possible when the first digit came
        // before it, as in 2.2, which gives exponent -1.
        if(!fixed_point)
        {
             if(i<s.Length)
             if((s[i]=='.') || (s[i]==',')) 
             {
                fixed_point = true;
                exponent--;
                i++;
             }
        }
        if((i<s.Length) && (s[i]>='0') && (s[i]<='9'))
        {
            digit2 = (uint)( s[i] -'0');
        }
        i++;
        // Counts the integer digits left after the second band digit, each one power of ten, e.g.
        // 4700 gives exponent 2 (red) and 200 gives 1 (brown).
        while(!fixed_point && ((i<s.Length) && (s[i]!='.') && (s[i]!=',')))
        {
            i++;
            exponent++;
        }
        
        renderers[0].material.SetColor("_Color",cols[digit1]);
        renderers[1].material.SetColor("_Color",cols[digit2]);
        Color mult = new Color(0,0,0,0);

        // Exponents -2 to 9 pick a multiplier color; any other exponent leaves mult transparent
        // black, as with R = 0, where the scan ends at exponent -5.
        switch(exponent)
        {
            case -1 : mult = new Color32(199,170,26,255);break;//gold
            case -2 : mult = new Color32(200,200,200,255);break;//silver
            case  0 : mult = cols[0];break;
            case  1 : mult = cols[1];break;
            case  2 : mult = cols[2];break;
            case  3 : mult = cols[3];break;
            case  4 : mult = cols[4];break;
            case  5 : mult = cols[5];break;
            case  6 : mult = cols[6];break;
            case  7 : mult = cols[7];break;
            case  8 : mult = cols[8];break;
            case  9 : mult = cols[9];break;
        }
        renderers[2].material.SetColor("_Color",mult);
    }

    public void ok()
    {

        // A failed parse sets R to 0 through the out argument, and negative values are clamped to
        // 0.
        double.TryParse(inf.text, out R);
        if(R<0) R = 0;
        ui.SetActive(false);
        setcolors();     

        
    }
    public void cancel()
    {
        ui.SetActive(false);
    }


    
    void Update()
    {
        if(Physics.autoSimulation)
        {
            List<CircuitElement> cel = asics.asi.getsharpelementfromassociatedasi(gameObject, typeof(asi_light));
            if(cel.Count > 0)
            {
                // Comparing first means the property write and needAnalyze happen only on frames
                // where R changed.
                if((cel[0] as Resistor).resistance != R)
                {
                    (cel[0] as Resistor).resistance = R;
                    asics.asi.setpropfromassociatedasi(gameObject, 0x10000009, (System.Single) R);
                    asics.asi asi = asics.asi.getasi();
					if (asi != null && asi.sim != null) asi.sim.needAnalyze();
                }
            }

   
        }
        
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Casts the ray and get the first game object hit
        if (clickpart.Raycast(ray, out hit, 10.0f))
        {
            // Raycast tests only clickpart's own collider within 10 units, and it runs even with
            // simulation paused; a right click opens the panel prefilled with the current R.
            if (Input.GetMouseButtonDown(1))
            {
                inf.text = R.ToString();
                ui.SetActive(true);
            }
        }
    }
}
