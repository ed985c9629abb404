/*
 * Switches the interface text between ten language codes using the shared langitems table, and
 * draws a smoothed frame-time readout. gettranslation looks up one string by its French column and
 * returns that row's text for newlang. init rewrites every loaded Text and TMP_Text whose current
 * text matches a row in the oldlang column. Both read the static oldlang, newlang and langitems,
 * so these must be set before Start calls init or before gettranslation is used. Update keeps a
 * running average of frame time, and OnGUI turns it into a milliseconds and frames-per-second
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

public partial class language : MonoBehaviour
{
    public RawImage helpbutton;
    public Text[] allInputField;
    public Texture m_Texturefr;
    public Texture m_Textureen;
    /// <summary>
    /// Smoothed frame duration in seconds. It starts at 0 and is updated in Update, and OnGUI
    /// divides by it to get frames per second.
    /// </summary>
    float deltaTime;


    /// <summary>
    /// Returns 10, the count of indices 0 through 9 that getlanguageidstr maps to a code.
    /// </summary>
    public static int getlanguagenum()
    {
        return 10;
    }
    /// <summary>
    /// Maps an index to the two-letter code that gettranslation and init compare against oldlang
    /// and newlang. Any index outside 0..9, including a negative one, gives null.
    /// </summary>
    public static string getlanguageidstr(int num)
    {
        switch (num)
        {
            default:
                return null;

            case 0:
                return "fr";


            case 1:
                return "en";


            case 2:
                return "cn";


            case 3:
                return "sp";


            case 4:
                return "cl";


            case 5:
                return "cr";


            case 6:
                return "pt";


            case 7:
                return "it";


            case 8:
                return "ru";


            case 9:
                return "jp";

        }
    }
    /// <summary>
    /// Returns its argument unchanged, so every text passed through it in this class keeps exactly
    /// the value it had before the call.
    /// </summary>
    public static string byebyemb(string s)
    {
        return s;
    }
    /// <summary>
    /// Finds the first row of langitems whose fr column equals s exactly and returns that row's
    /// column for newlang. The lookup is always by the French text, whatever oldlang holds. If no
    /// row matches, or newlang is not one of the ten handled codes, the result is s itself because
    /// r starts as s.
    /// </summary>
    public static string gettranslation(string s)
    {
        string r = s;

        int i;
        // Linear scan. The loop variable is declared outside the loop so the check after it can
        // tell whether a match ended it early.
        for (i = 0; i < langitems.Length; i++)//check fr
        {
            if (langitems[i].fr == s)//un élément de la première colonne correpond
            {

                // newlang is read on every call, so changing it changes later results without
                // reloading the table.
                switch (newlang)
                {
                    // fr and en have no fallback, so a null or empty cell in those columns is
                    // returned as is.
                    case "fr":
                        r = langitems[i].fr;
                        break;
                    case "en":
                        r = langitems[i].en;
                        break;
                    // For cn and every later code, a null or empty cell falls back to the en
                    // column. For example, a row with cn "" and en "Play" returns "Play" when
                    // newlang is "cn".
                    case "cn":
                        r = langitems[i].cn;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;
                    case "sp":
                        r = langitems[i].sp;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;
                    case "cl":
                        r = langitems[i].cl;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;
                    case "cr":
                        r = langitems[i].cr;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;
                    case "pt":
                        r = langitems[i].pt;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;
                    case "it":
                        r = langitems[i].it;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;
                    case "ru":
                        r = langitems[i].ru;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;
                    case "jp":
                        r = langitems[i].jp;
                        if (r != null)
                        {
                            if (r.Length == 0)
                            {
                                r = langitems[i].en;
                            }
                        }
                        else
                        {
                            r = langitems[i].en;
                        }
                        break;

                }

                r = byebyemb(r);

                // Stops at the first matching row, so if two rows share the same French key, the
                // later ones are never consulted.
                break;
            }
        }

        // i reaches langitems.Length only when no row matched. In that case the error is logged
        // and s is returned untranslated; an empty table always takes this path.
        if(i == langitems.Length)
        {
            Debug.LogError(s + " can't be found in translations");
        }
        
        return r;
    }


    /// <summary>
    /// Retranslates all loaded UI text from oldlang to newlang by matching each component's current
    /// text against the oldlang column of langitems, row by row.
    /// </summary>
    public static void init()
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects, so texts on hidden panels
        // are translated too.
        Text[] alluitexts = Resources.FindObjectsOfTypeAll<Text>();
        // Diagnostic pass over every pair of rows. Row i's French text is logged when a later row
        // shares its fr or _i value, or when its own _i is 0. It is logged once per later row, so
        // in a five-row table a first row with _i 0 is logged four times. The last row has no
        // later row and is never logged. This pass changes nothing.
        for (int i = 0; i < langitems.Length; i++)
        {
            for (int j = i + 1; j < langitems.Length; j++)
                if (langitems[i].fr == langitems[j].fr || langitems[i]._i == langitems[j]._i || langitems[i]._i == 0)
                {
                    Debug.Log(langitems[i].fr);
                }
        }
        {
            for (int z = 0; z < alluitexts.Length; z++)
            {
                for (int s = 0; s < langitems.Length; s++)
                {


                    // Per-row comparison values: ccana is the displayed text, ccanb is the row's
                    // text in oldlang, and ccanat is the row's text in newlang. All start as "",
                    // so an unrecognised code leaves them empty.
                    string ccana = "";
                    string ccanat = "";
                    string ccanb = "";

                    // ccana gets the displayed text for any of the ten codes. When oldlang is none
                    // of them, ccana stays "", and because ccanb also stays "" the match test
                    // below rejects every row.
                    if (oldlang == "fr")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "en")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "cn")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "sp")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "cl")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "cr")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "pt")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "it")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "ru")
                    {
                        ccana = alluitexts[z].text;
                    }
                    if (oldlang == "jp")
                    {
                        ccana = alluitexts[z].text;
                    }




                    if (oldlang == "fr")
                    {
                        ccanb = langitems[s].fr;
                    }
                    if (oldlang == "en")
                    {
                        ccanb = langitems[s].en;
                    }
                    if (oldlang == "cn")
                    {
                        ccanb = langitems[s].cn;
                    }
                    if (oldlang == "sp")
                    {
                        ccanb = langitems[s].sp;
                    }
                    if (oldlang == "cl")
                    {
                        ccanb = langitems[s].cl;
                    }
                    if (oldlang == "cr")
                    {
                        ccanb = langitems[s].cr;
                    }
                    if (oldlang == "pt")
                    {
                        ccanb = langitems[s].pt;
                    }
                    if (oldlang == "it")
                    {
                        ccanb = langitems[s].it;
                    }
                    if (oldlang == "ru")
                    {
                        ccanb = langitems[s].ru;
                    }
                    if (oldlang == "jp")
                    {
                        ccanb = langitems[s].jp;
                    }



                    if (newlang == "fr")
                    {
                        ccanat = langitems[s].fr;
                    }
                    if (newlang == "en")
                    {
                        ccanat = langitems[s].en;
                    }
                    if (newlang == "cn")
                    {
                        ccanat = langitems[s].cn;
                    }
                    if (newlang == "sp")
                    {
                        ccanat = langitems[s].sp;
                    }
                    if (newlang == "cl")
                    {
                        ccanat = langitems[s].cl;
                    }
                    if (newlang == "cr")
                    {
                        ccanat = langitems[s].cr;
                    }
                    if (newlang == "pt")
                    {
                        ccanat = langitems[s].pt;
                    }
                    if (newlang == "it")
                    {
                        ccanat = langitems[s].it;
                    }
                    if (newlang == "ru")
                    {
                        ccanat = langitems[s].ru;
                    }
                    if (newlang == "jp")
                    {
                        ccanat = langitems[s].jp;
                    }
                    // Only an empty string falls back to English here; a null cell is assigned as
                    // null, unlike gettranslation, which treats null and empty alike. If newlang
                    // is not one of the ten codes, ccanat stays "" and the English text is used.
                    if (ccanat == "")
                    {
                        ccanat = langitems[s].en;
                    }

                    // The first row whose non-empty old-language text equals the displayed text is applied,
                    // and the break stops further rows from overwriting it.
                    if (!string.IsNullOrEmpty(ccanb) && ccana == ccanb)
                    {
                        alluitexts[z].text = byebyemb(ccanat);
                        break;
                    }
                }
            }




            // Same matching for TextMeshPro components. Each one takes the first row whose oldlang
            // text equals its current text exactly, with case and whitespace included, and keeps
            // its text if no row matches.
            TMP_Text[] allTMPtexts = Resources.FindObjectsOfTypeAll<TMP_Text>();
            for (int z = 0; z < allTMPtexts.Length; z++)
            {
                for (int s = 0; s < langitems.Length; s++)
                {


                    string ccana = "";
                    string ccanat = "";
                    string ccanb = "";

                    if (oldlang == "fr")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "en")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "cn")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "sp")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "cl")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "cr")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "pt")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "it")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "ru")
                    {
                        ccana = allTMPtexts[z].text;
                    }
                    if (oldlang == "jp")
                    {
                        ccana = allTMPtexts[z].text;
                    }




                    if (oldlang == "fr")
                    {
                        ccanb = langitems[s].fr;
                    }
                    if (oldlang == "en")
                    {
                        ccanb = langitems[s].en;
                    }
                    if (oldlang == "cn")
                    {
                        ccanb = langitems[s].cn;
                    }
                    if (oldlang == "sp")
                    {
                        ccanb = langitems[s].sp;
                    }
                    if (oldlang == "cl")
                    {
                        ccanb = langitems[s].cl;
                    }
                    if (oldlang == "cr")
                    {
                        ccanb = langitems[s].cr;
                    }
                    if (oldlang == "pt")
                    {
                        ccanb = langitems[s].pt;
                    }
                    if (oldlang == "it")
                    {
                        ccanb = langitems[s].it;
                    }
                    if (oldlang == "ru")
                    {
                        ccanb = langitems[s].ru;
                    }
                    if (oldlang == "jp")
                    {
                        ccanb = langitems[s].jp;
                    }

                    
             
                    if (newlang == "fr")
                    {
                        ccanat = langitems[s].fr;
                    }
                    if (newlang == "en")
                    {
                        ccanat = langitems[s].en;
                    }
                    if (newlang == "cn")
                    {
                        ccanat = langitems[s].cn;
                    }
                    if (newlang == "sp")
                    {
                        ccanat = langitems[s].sp;
                    }
                    if (newlang == "cl")
                    {
                        ccanat = langitems[s].cl;
                    }
                    if (newlang == "cr")
                    {
                        ccanat = langitems[s].cr;
                    }
                    if (newlang == "pt")
                    {
                        ccanat = langitems[s].pt;
                    }
                    if (newlang == "it")
                    {
                        ccanat = langitems[s].it;
                    }
                    if (newlang == "ru")
                    {
                        ccanat = langitems[s].ru;
                    }
                    if (newlang == "jp")
                    {
                        ccanat = langitems[s].jp;
                    }
                    if (ccanat == "")
                    {
                        ccanat = langitems[s].en;
                    }

                    if (!string.IsNullOrEmpty(ccanb) && ccana == ccanb)
                    {
                        allTMPtexts[z].text = byebyemb(ccanat);
                        break;
                    }
                }
            }




            // Passes every Text, but none of the TMP_Text components, through byebyemb again after
            // translation and writes back the string it returns.
            for (int z = 0; z < alluitexts.Length; z++)
            {
                alluitexts[z].text = byebyemb(alluitexts[z].text);
            }


        }
    }




    /// <summary>
    /// Runs the translation pass whenever this component starts, so the scene's texts are converted
    /// using whatever oldlang and newlang hold at that moment.
    /// </summary>
    public void Start()
    {
        init();
    }
    void Update()
    { // measure average frames per second
        // Exponential moving average: each frame moves deltaTime 10% of the way toward the latest
        // unscaled frame time, which ignores Time.timeScale. Starting from 0 with steady 0.016 s
        // frames, the first update gives 0.0016, shown as 625 fps, and the value then approaches
        // 0.016. From 0.020, a 0.030 s frame gives 0.021.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    /// <summary>
    /// Immediate-mode GUI callback, run for each GUI event, that builds the label from the smoothed
    /// frame time.
    /// </summary>
    void OnGUI()
    {




        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();



        // Integer arithmetic: on a 1080-pixel-high screen the strip is 1080*2/100 = 21 pixels
        // tall, and the font size below is 1080*2/200 = 10.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 200;
        // Opaque yellow.
        style.normal.textColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        // A deltaTime of 0.02 gives "20.0 ms (50 fps)". The format shows one decimal place for
        // milliseconds and rounds fps to a whole number.
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        // The label is drawn only while startwebgl.talsaroacademy is false; the values are
        // computed either way.
        if(!startwebgl.talsaroacademy)
        {

            GUI.Label(rect, text, style);
        }


    }
}
