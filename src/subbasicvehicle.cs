/*
 * Connects a vehicle driven by RCC_CarControllerV3 to user programs in two ways: as Python
 * functions registered in a PythonSharp machine, and as scratch-style blocks run by an
 * interpreter. Start hooks lifecycle callbacks such as play, stop and props onto msubsystem, while
 * Update keeps looking for a substub on the root object and, once found, hooks the scripting, UI
 * and network callbacks onto it. Python calls reach Apply, which matches them against names built
 * by addpfunctions, so addpfunctions must run before getrkeywords or Apply. Blocks reach
 * externcycle and svalue through ids counted from scratchblockid, which getscratchblockandcats
 * assigns. Both paths clamp values and write them into rcccar, and FixedUpdate keeps easing the
 * steering toward the stored target.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PythonSharp;
using PythonSharp.Language;
using PythonSharp.Exceptions;

using UnityEngine.Rendering;
using UnityEngine.UI;

public class subbasicvehicle : MonoBehaviour, IFunction
{
    /// <summary>
    /// Property descriptors handed out by getprops, each naming a component type and member along
    /// with French and English labels. Start fills in each entry's go field with this object. The
    /// two localScale entries differ only in special and linkedpropindex.
    /// </summary>
    private props.prop[] props = new props.prop[] {
    new props.prop { type = typeof(midevice), propertyname = "devicename", name_fr = "Nom", name_en="Name", prefabindex = 4, linkedpropindex = -1 },
    new props.prop { type = typeof(midevice), propertyname = "catname", name_fr = "Catégorie", name_en = "Category", prefabindex = 4, linkedpropindex = -1 },
    new props.prop { type = typeof(Transform), propertyname = "localPosition", name_fr = "Position (m)", name_en = "Position (m)", prefabindex = 0, special = 0, linkedpropindex = -1 },
    new props.prop { type = typeof(Transform), propertyname = "localRotation", name_fr = "Rotation (degrés)", name_en = "Rotation (degrees)", prefabindex = 0, special = 0, linkedpropindex = -1 },
    new props.prop { type = typeof(Transform), propertyname = "localScale", name_fr = "Echelle", name_en = "Scale", prefabindex = 0, special = 1, linkedpropindex = 3 },
    new props.prop { type = typeof(Transform), propertyname = "localScale", name_fr = "Dimension (m)", name_en = "Size (m)", prefabindex = 0, special = 3, linkedpropindex = 2 },
    new props.prop { type = typeof(msubsystem), propertyname = "visibility", name_fr = "Visible", name_en = "Visible", prefabindex = 2, special = 0, linkedpropindex = 0 },
    new props.prop { type = typeof(subbasicvehicle), propertyname = "shapecolor", name_fr = "Couleur", name_en = "Color", prefabindex = 6, special = 0, linkedpropindex = 0 },
    new props.prop { type = typeof(subbasicvehicle), propertyname = "vignettename", name_fr = "Charger la vignette", name_en = "Load vignette", prefabindex = 7, special = 0, linkedpropindex = 0 },
	};

    /// <summary>
    /// Body color, applied to carbody by setbodycolor from Start, initialize and refresh; it is
    /// also exposed through the props table.
    /// </summary>
    public Color32 shapecolor;
    /// <summary>
    /// May be left unassigned; setbodycolor then returns without doing anything.
    /// </summary>
    public GameObject carbody;
    public string vignettename;
    /// <summary>
    /// Static, so one loaded image is shared by every vehicle, and each new load replaces it for
    /// all of them.
    /// </summary>
    static public Texture2D vignette;
    /// <summary>
    /// Sets up the shared static SimpleFileBrowser state (reset, file pick mode, a single .png
    /// filter, the current UI language) and then opens a load dialog whose callback is
    /// doloadvignette. Reset is called first so that configuration starts from a known state.
    /// </summary>
    static public void loadvignette()
    {
        String[] exts = new string[1];
        exts[0] = ".png";
        SimpleFileBrowser.FileBrowser.reset();
        SimpleFileBrowser.FileBrowserHelpers.Mode = SimpleFileBrowser.FileBrowser.PickMode.Files;
        SimpleFileBrowser.FileBrowser.Mode = SimpleFileBrowser.FileBrowser.PickMode.Files;
        SimpleFileBrowser.FileBrowser.SetFilters(false, exts);
        SimpleFileBrowser.FileBrowser.lang = language.newlang;
        SimpleFileBrowser.FileBrowser.ShowLoadDialog(doloadvignette, null, false, null, language.gettranslation("Chargement d'une vignette (png 100x100)"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), "");
    }

    /// <summary>
    /// Reads the chosen file, decodes it into the static vignette, and, when the active UI property
    /// object has a parent, decodes the same bytes into the first RawImage under that parent. Any
    /// exception, such as a missing or unreadable file or a null RawImage texture cast, is logged
    /// through Debug.LogError with a translated message and is not rethrown.
    /// </summary>
    static public void doloadvignette(String path, bool exist, bool delete, bool ro, int id)
    {
        try
        {
            byte[] b = System.IO.File.ReadAllBytes(path);
            // The 100x100 size given here is only a starting size; LoadImage resizes the texture
            // to the dimensions of the decoded PNG.
            vignette = new Texture2D(100, 100);
            vignette.LoadImage(b);
            if ((uiprop.activeo != null) && (uiprop.activeo.transform.parent))
            {
                GameObject G = uiprop.activeo.transform.parent.gameObject;
                if (G)
                {
                    RawImage RI = G.GetComponentInChildren<RawImage>();
                    if (RI)
                    {
                        // A fresh texture is created here, so the RawImage and the static vignette
                        // hold separate Texture2D objects decoded from the same bytes.
                        RI.texture = new Texture2D(100, 100);
                        ((Texture2D)(RI.texture)).LoadImage(b);
                        // Because LoadImage adopts the PNG's own dimensions, this test catches any
                        // image that is not exactly 100x100; for example, a 128x128 file gives a
                        // width of 128 and matches.
                        if ((((Texture2D)(RI.texture)).height != 100) || (((Texture2D)(RI.texture)).width != 100))
                        {
                            language.gettranslation("Impossible de charger la vignette");
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(language.gettranslation("Impossible de charger la vignette") + " : " + e.ToString());
        }
    }

    /// <summary>
    /// Registered as msubsystem's _externgetprops, and returns the same shared array that Start
    /// filled in.
    /// </summary>
    private props.prop[] getprops()
    {
        return props;
    }

    /// <summary>
    /// Points the MeshCollider at the MeshFilter's mesh so collisions follow the rendered shape; if
    /// either component is missing, nothing happens.
    /// </summary>
    private void coldstart()
    {
        MeshFilter MF = GetComponent<MeshFilter>();
        MeshCollider MC = GetComponent<MeshCollider>();

        if (MF && MC)
        {
            MC.sharedMesh = MF.mesh;
        }
    }

    /// <summary>
    /// Rejects a vehicle placed under a parent, returning -1 with a translated message; otherwise
    /// it runs coldstart and returns 0 with an empty error.
    /// </summary>
    private int spawned(out string error)
    {
        if (this.transform.parent != null)
        {
            error = language.gettranslation("Cet objet ne doit pas avoir d'objet parent");
            return -1;
        }
        coldstart();
        error = "";
        return 0;
    }

    /// <summary>
    /// Appends six commented-out sample lines to startprog, one for each Python function, in the
    /// dotted form the user writes. When a misubdevice with a non-empty subdevicename exists, its
    /// converted class name sits between the device and the function. For example, devicename "car"
    /// with no subdevice gives "# car.setthrottle(100)\n", and with a converted name S it gives "#
    /// car.S.setthrottle(100)\n".
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
        startprog = startprog + "# " + devicename + ".";
        misubdevice mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            // The global language is switched to "en" only for the conversion and then restored,
            // so generated names do not change with the UI language.
            string lango = language.newlang;
            language.newlang = "en";
            startprog = startprog + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            startprog = startprog + "."; ;
        }

        startprog = startprog + "setthrottle(100)\n";

        startprog = startprog + "# " + devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            startprog = startprog + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            startprog = startprog + "."; ;
        }
        startprog = startprog + "setsw(1)\n";

        startprog = startprog + "# " + devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            startprog = startprog + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            startprog = startprog + "."; ;
        }

        startprog = startprog + "setbrake(100)\n";

        startprog = startprog + "# " + devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            startprog = startprog + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            startprog = startprog + "."; ;
        }
        startprog = startprog + "setgear(-1)\n";

        startprog = startprog + "# " + devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            startprog = startprog + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            startprog = startprog + "."; ;
        }
        startprog = startprog + "getspeed()\n";

        startprog = startprog + "# " + devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            startprog = startprog + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            startprog = startprog + "."; ;
        }
        startprog = startprog + "getgear()\n";
    }

    /// <summary>
    /// Index 0 to 5 means setthrottle, setsw, setbrake, setgear, getspeed, getgear. fname holds the
    /// underscore-joined names registered in the Python environment and compared in Apply; fname2
    /// holds the dotted names the user types. getrkeywords pairs the two arrays by index.
    /// </summary>
    string[] fname;
    string[] fname2;
    PythonSharp.Machine machine;
    /// <summary>
    /// Throttle in percent, clamped to 0..100 before use.
    /// </summary>
    public float accel;
    /// <summary>
    /// Steering target, clamped to -1..1; FixedUpdate eases rcccar.steerInput toward it.
    /// </summary>
    public float steeringw;
    /// <summary>
    /// Brake in percent, clamped to 0..100 before use.
    /// </summary>
    public float brake;
    /// <summary>
    /// Dereferenced without null checks by every control, reset and UI method, so it has to be
    /// assigned.
    /// </summary>
    public RCC_CarControllerV3 rcccar;
    int resetvelocitytime;
    Vector3 posatstart;
    /// <summary>
    /// Builds both name forms for each of the six functions and binds the underscore form to this
    /// component in machine.environment, so a Python call under that name ends up in Apply. With
    /// devicename "car" and a converted subdevice name S, index 0 becomes "car_S_setthrottle" and
    /// "car.S.setthrottle"; with no subdevice, it becomes "car_setthrottle" and "car.setthrottle".
    /// </summary>
    private void addpfunctions(ref PythonSharp.Machine _machine, string devicename)
    {
        fname = new string[6];
        fname2 = new string[6];

        fname[0] = "";
        fname2[0] = "";
        machine = _machine;
        misubdevice mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            fname[0] = fname[0] + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            fname2[0] = fname[0];
            fname[0] = fname[0] + "_";
            fname2[0] = fname2[0] + ".";
        }
        fname[0] = fname[0] + "setthrottle";
        fname2[0] = fname2[0] + "setthrottle";
        fname[0] = devicename + "_" + fname[0];
        fname2[0] = devicename + "." + fname2[0];
        // The component itself is the registered callable through IFunction, so all six names
        // share one Apply, which tells them apart by name.
        machine.environment.SetValue(fname[0], this);

        fname[1] = "";
        fname2[1] = "";
        machine = _machine;
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            fname[1] = fname[1] + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            fname2[1] = fname[1];
            fname[1] = fname[1] + "_";
            fname2[1] = fname2[1] + ".";
        }
        fname[1] = fname[1] + "setsw";
        fname2[1] = fname2[1] + "setsw";
        fname[1] = devicename + "_" + fname[1];
        fname2[1] = devicename + "." + fname2[1];
        machine.environment.SetValue(fname[1], this);

        fname[2] = "";
        fname2[2] = "";
        machine = _machine;
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            fname[2] = fname[2] + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            fname2[2] = fname[2];
            fname[2] = fname[2] + "_";
            fname2[2] = fname2[2] + ".";
        }
        fname[2] = fname[2] + "setbrake";
        fname2[2] = fname2[2] + "setbrake";
        fname[2] = devicename + "_" + fname[2];
        fname2[2] = devicename + "." + fname2[2];
        machine.environment.SetValue(fname[2], this);

        fname[3] = "";
        fname2[3] = "";
        machine = _machine;
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            fname[3] = fname[3] + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            fname2[3] = fname[3];
            fname[3] = fname[3] + "_";
            fname2[3] = fname2[3] + ".";
        }
        fname[3] = fname[3] + "setgear";
        fname2[3] = fname2[3] + "setgear";
        fname[3] = devicename + "_" + fname[3];
        fname2[3] = devicename + "." + fname2[3];
        machine.environment.SetValue(fname[3], this);

        fname[4] = "";
        fname2[4] = "";
        machine = _machine;
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            fname[4] = fname[4] + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            fname2[4] = fname[4];
            fname[4] = fname[4] + "_";
            fname2[4] = fname2[4] + ".";
        }
        fname[4] = fname[4] + "getspeed";
        fname2[4] = fname2[4] + "getspeed";
        fname[4] = devicename + "_" + fname[4];
        fname2[4] = devicename + "." + fname2[4];
        machine.environment.SetValue(fname[4], this);
         
        fname[5] = "";
        fname2[5] = "";
        machine = _machine;
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            fname[5] = fname[5] + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            fname2[5] = fname[5];
            fname[5] = fname[5] + "_";
            fname2[5] = fname2[5] + ".";
        }
        fname[5] = fname[5] + "getgear";
        fname2[5] = fname2[5] + "getgear";
        fname[5] = devicename + "_" + fname[5];
        fname2[5] = devicename + "." + fname2[5];
        machine.environment.SetValue(fname[5], this);
    }

    /// <summary>
    /// One slot only, so importloaded accepts only pos 0. Until it is set, each of the six Python
    /// functions throws TypeError.
    /// </summary>
    int[] _importloaded = new int[1];
    private void importloaded(int pos)
    {
        _importloaded[pos] = 1;
    }

    /// <summary>
    /// Appends twelve entries, two for each function: first a sample call in dotted form, such as
    /// "car.setthrottle(100)", then a help text with a placeholder and an argument description in
    /// French or English, depending on language.newlang.
    /// </summary>
    private void getpwords(ref string[] pwords, string devicename)
    {
        string s = devicename + ".";
        misubdevice mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            s = s + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            s = s + ".";
        }
        s = s + "setthrottle";
        System.Array.Resize<string>(ref pwords, pwords.Length + 2);
        pwords[pwords.Length - 2] = s + "(100)";
        if (language.newlang == "fr")
        {
            // After Resize the new slot is null, and C# string concatenation treats null as empty,
            // so adding the slot's old value to the front contributes nothing.
            pwords[pwords.Length - 1] = pwords[pwords.Length - 1] + s + "(<valeur>)\nParamètre: la valeur de l'accélérateur entre 0 et 100";
        }
        else
        {
            pwords[pwords.Length - 1] = s + "(<value>)\nArgument: throttle value between 0 and 100";
        }

        s = devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            s = s + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            s = s + ".";
        }
        s = s + "setsw";
        System.Array.Resize<string>(ref pwords, pwords.Length + 2);
        pwords[pwords.Length - 2] = s + "(1)";
        if (language.newlang == "fr")
        {
            pwords[pwords.Length - 1] = pwords[pwords.Length - 1] + s + "(<valeur>)\nParamètre: la position du volant entre -1 gauche, et 1 droite";
        }
        else
        {
            pwords[pwords.Length - 1] = s + "(<value>)\nArgument: steering wheel value between -1 (left) and 1 (right)";
        }

        s = devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            s = s + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            s = s + ".";
        }
        s = s + "setbrake";
        System.Array.Resize<string>(ref pwords, pwords.Length + 2);
        pwords[pwords.Length - 2] = s + "(100)";
        if (language.newlang == "fr")
        {
            pwords[pwords.Length - 1] = pwords[pwords.Length - 1] + s + "(<valeur>)\nParamètre: la valeur de freinage entre 0 et 100";
        }
        else
        {
            pwords[pwords.Length - 1] = s + "(<value>)\nArgument: brake value between 0 and 100";
        }

        s = devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            s = s + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            s = s + ".";
        }
        s = s + "setgear";
        System.Array.Resize<string>(ref pwords, pwords.Length + 2);
        pwords[pwords.Length - 2] = s + "(-1)";
        if (language.newlang == "fr")
        {
            pwords[pwords.Length - 1] = pwords[pwords.Length - 1] + s + "(<valeur>)\nParamètre: défini le rapport, -1=marche arriêre, 0=marche avant";
        }
        else
        {
            pwords[pwords.Length - 1] = s + "(<value>)\nArgument: set the gear, -1=reverse, 0=marche avant";
        }

        s = devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            s = s + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            s = s + ".";
        }
        s = s + "getspeed";
        System.Array.Resize<string>(ref pwords, pwords.Length + 2);
        pwords[pwords.Length - 2] = s + "()";
        if (language.newlang == "fr")
        {
            pwords[pwords.Length - 1] = pwords[pwords.Length - 1] + s + "()\nRetourne la vitesse en Km/h";
        }
        else
        {
            pwords[pwords.Length - 1] = s + "()\nReturn the speed in Km/h";
        }

        s = devicename + ".";
        mmsd = gameObject.GetComponent<misubdevice>();
        if ((mmsd != null) && (mmsd.subdevicename != null) && (mmsd.subdevicename.Length > 0))
        {
            string lango = language.newlang;
            language.newlang = "en";
            s = s + substub.nametopythonclass(talsaromain.tolanguagespecific2(mmsd.subdevicename));
            language.newlang = lango;
            s = s + ".";
        }
        s = s + "getgear";
        System.Array.Resize<string>(ref pwords, pwords.Length + 2);
        pwords[pwords.Length - 2] = s + "()";
        if (language.newlang == "fr")
        {
            pwords[pwords.Length - 1] = pwords[pwords.Length - 1] + s + "()\nRetourne le rapport";
        }
        else
        {
            pwords[pwords.Length - 1] = s + "()\nReturn the gear";
        }
    }

    /// <summary>
    /// Grows rkeywords by six and pairs each dotted user-facing name (o) with its registered
    /// underscore name (n), in fname index order. It relies on addpfunctions having filled both
    /// arrays first.
    /// </summary>
    private void getrkeywords(ref ipython.keyword[] rkeywords, string devicename)
    {
        System.Array.Resize<ipython.keyword>(ref rkeywords, rkeywords.Length + 6);
        rkeywords[rkeywords.Length - 6].o = fname2[0];
        rkeywords[rkeywords.Length - 6].n = fname[0];
        rkeywords[rkeywords.Length - 5].o = fname2[1];
        rkeywords[rkeywords.Length - 5].n = fname[1];
        rkeywords[rkeywords.Length - 4].o = fname2[2];
        rkeywords[rkeywords.Length - 4].n = fname[2];
        rkeywords[rkeywords.Length - 3].o = fname2[3];
        rkeywords[rkeywords.Length - 3].n = fname[3];
        rkeywords[rkeywords.Length - 2].o = fname2[4];
        rkeywords[rkeywords.Length - 2].n = fname[4];
        rkeywords[rkeywords.Length - 1].o = fname2[5];
        rkeywords[rkeywords.Length - 1].n = fname[5];
    }

    /// <summary>
    /// Dispatches a Python call by comparing name with each fname entry; the six names differ in
    /// their suffix, so at most one branch matches. Every branch first throws TypeError if no
    /// import has been reported, then if the argument count is wrong (one for setters, none for
    /// getters). Setters fall through and return null; getters return a float.
    /// </summary>
    public object Apply(String name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<String, object> namedArguments)
    {
        if (name == fname[0])
        {
            if (_importloaded[0] == 0)
            {
                throw new TypeError("no module imported for " + fname[0]);
            }
            if ((arguments == null) || (arguments.Count != 1) || ((namedArguments != null) && (namedArguments.Count != 0)))
            {
                throw new TypeError(name + " expect 1 argument");
            }

            // TryParse sets accel to 0 when the text does not parse. The value is then clamped and
            // scaled to rcccar's 0..1 range, so an argument of 50 gives 0.5 and 250 gives 1.
            float.TryParse(arguments[0].ToString(), out accel);
            if (accel < 0) accel = 0;
            if (accel > 100) accel = 100;
            rcccar.throttleInput = accel / 100;
        }

        if (name == fname[1])
        {
            if (_importloaded[0] == 0)
            {
                throw new TypeError("no module imported for " + fname[0]);
            }
            if ((arguments == null) || (arguments.Count != 1) || ((namedArguments != null) && (namedArguments.Count != 0)))
            {
                throw new TypeError(name + " expect 1 argument");
            }

            // steerInput is set at once to the clamped target. Because FixedUpdate also blends
            // toward steeringw, the value then stays there.
            float.TryParse(arguments[0].ToString(), out steeringw);
            if (steeringw < -1) steeringw = -1;
            if (steeringw > 1) steeringw = 1;
            rcccar.steerInput = steeringw; 
        }

        if (name == fname[2])
        {
            if (_importloaded[0] == 0)
            {
                throw new TypeError("no module imported for " + fname[0]);
            }
            if ((arguments == null) || (arguments.Count != 1) || ((namedArguments != null) && (namedArguments.Count != 0)))
            {
                throw new TypeError(name + " expect 1 argument");
            }

            // Same clamping and scaling as the throttle: 150 clamps to 100 and becomes a
            // brakeInput of 1.
            float.TryParse(arguments[0].ToString(), out brake);
            if (brake < 0) brake = 0;
            if (brake > 100) brake = 100;
            rcccar.brakeInput = brake/100; ;
        }

        if (name == fname[3])
        {
            if (_importloaded[0] == 0)
            {
                throw new TypeError("no module imported for " + fname[0]);
            }
            if ((arguments == null) || (arguments.Count != 1) || ((namedArguments != null) && (namedArguments.Count != 0)))
            {
                throw new TypeError(name + " expect 1 argument");
            }

            // A shift request that arrives while the controller is still changing gear is dropped.
            // Text that does not parse gives gear 0.
            if (! rcccar.changingGear)
            {
                int v = 0;
                int.TryParse(arguments[0].ToString(), out v);
                rcccar.GearShiftTo(v);
            }
        }

        if (name == fname[4])
        {
            if (_importloaded[0] == 0)
            {
                throw new TypeError("no module imported for " + fname[0]);
            }
            if (((arguments != null) && (arguments.Count != 0)) || ((namedArguments != null) && (namedArguments.Count != 0)))
            {
                throw new TypeError(name + " expect no argument");
            }
            float speed = 0;

            // The velocity is moved into local space so that z is the forward component, which
            // makes speed negative when reversing. Dividing by 1000 and multiplying by 3600 turns
            // m/s into km/h, so 10 m/s forward gives 36. Without a Rigidbody the result is 0.
            Rigidbody R = gameObject.GetComponent<Rigidbody>();
            if (R)
            {
                speed = transform.worldToLocalMatrix.MultiplyVector(R.velocity).z;
                speed = speed / 1000;
                speed = speed * 3600;
            }
            return speed;
        }

        if (name == fname[5])
        {
            if (_importloaded[0] == 0)
            {
                throw new TypeError("no module imported for " + fname[0]);
            }
            if (((arguments != null) && (arguments.Count != 0)) || ((namedArguments != null) && (namedArguments.Count != 0)))
            {
                throw new TypeError(name + " expect no argument");
            }
            // Cast to float so both getters hand Python the same numeric type.
            return (float)getcurrentgear();
        }

        return null;
    }

    /// <summary>
    /// Any direction of -1 is reported as gear -1, whatever currentGear holds; otherwise the
    /// controller's currentGear is returned.
    /// </summary>
    private int getcurrentgear()
    {
        if (rcccar.direction == -1) return -1;
        return rcccar.currentGear;
    }

    /// <summary>
    /// Answers the scratch value blocks. Offset 3 (speed in km/h, computed as in Apply) and offset
    /// 5 (gear) match the order in getscratchblockandcats. Any other id leaves v unchanged.
    /// </summary>
    private void svalue(interpretor INTER, uint id, ref iscratch._iS piS, ref double v, uint pos, uint valuepos)
    {
        if (id == (scratchblockid + 3))
        {
            v = 0;
            Rigidbody R = gameObject.GetComponent<Rigidbody>();
            if (R)
            {
                v = transform.worldToLocalMatrix.MultiplyVector(R.velocity).z;
                v = v / 1000;
                v = v * 3600;
            }
        }

        if (id == (scratchblockid+5))
        {
            v = getcurrentgear();
        }
    }


    /// <summary>
    /// First of six consecutive block ids: 0 throttle, 1 steering, 2 brake, 3 speed value, 4 gear
    /// set, 5 gear value.
    /// </summary>
    int scratchblockid;
    /// <summary>
    /// Appends six block definitions separated by CRLF, each shaped as kind#2#hex id#translated
    /// label#two colors, where {V:n} in a label gives the default argument. blkids moves forward by
    /// six so the next device gets fresh ids. For example, blkids 26 produces ids "1a" to "1f" and
    /// leaves 32. cats is left unchanged.
    /// </summary>
    private void getscratchblockandcats(ref int blkids, ref string cats, ref string blks)
    {
        misubdevice mmsd = gameObject.GetComponent<misubdevice>();

        if (blks.Length > 0) blks = blks + "\r\n";
        blks = blks + "regular#2#" + blkids.ToString("x") + "#";
        blks = blks + language.gettranslation("Défini l'accélérateur") + " {V:100} %";
        blks = blks + "#706025#e6bf4c";
        scratchblockid = blkids;
        blkids++; 

        if (blks.Length > 0) blks = blks + "\r\n";
        blks = blks + "regular#2#" + blkids.ToString("x") + "#";
        blks = blks + language.gettranslation("Défini la position du volant entre -1 (gauche) et 1 (droite)") + " {V:1}";
        blks = blks + "#706025#e6bf4c";
        blkids++;


        if (blks.Length > 0) blks = blks + "\r\n";
        blks = blks + "regular#2#" + blkids.ToString("x") + "#";
        blks = blks + language.gettranslation("Défini le freinage") + " {V:100} %";
        blks = blks + "#706025#e6bf4c";
        blkids++;

        if (blks.Length > 0) blks = blks + "\r\n";
        blks = blks + "value#2#" + blkids.ToString("x") + "#";
        blks = blks + language.gettranslation("Vitesse en Km/h");
        blks = blks + "#706025#e6bf4c";
        blkids++;


        if (blks.Length > 0) blks = blks + "\r\n";
        blks = blks + "regular#2#" + blkids.ToString("x") + "#";
        blks = blks + language.gettranslation("Défini le rapport (-1=marche arrière, 0=marche avant)") + " {V:-1}";
        blks = blks + "#706025#e6bf4c";
        blkids++;

        if (blks.Length > 0) blks = blks + "\r\n";
        blks = blks + "value#2#" + blkids.ToString("x") + "#";
        blks = blks + language.gettranslation("Rapport");
        blks = blks + "#706025#e6bf4c";
        blkids++;
    }



    /// <summary>
    /// Runs one command block whose id falls inside this vehicle's range. Each branch advances to
    /// next when there is one, writes stat 0 back into the copied stack entry, evaluates argument
    /// 1, then clamps and applies it like Apply does. The steering block differs: it blends instead
    /// of setting, so with an old value of 0 and a target of 1 it gives 0.25.
    /// </summary>
    private void externcycle(interpretor INTER, uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count)
    {
        if (id == scratchblockid)
        {
            if (next != -1) tobeactivated = next;
            iscratch._iSi stack = piS._iSis[count];
            INTER.setstat(ref stack.stat, 0);
            // _iSi is copied out, so the changed copy must be stored back for the stat change to
            // take effect.
            piS._iSis[count] = stack;

            // computevalue returns a double, which is narrowed to float for the controller fields.
            accel = (float)(INTER.computevalue(ref piS, (uint)count, 1));
            if (accel < 0) accel = 0;
            if (accel > 100) accel = 100;
            rcccar.throttleInput = accel/100;
        }

        if (id == (scratchblockid + 1))
        {
            if (next != -1) tobeactivated = next;
            iscratch._iSi stack = piS._iSis[count];
            INTER.setstat(ref stack.stat, 0);
            piS._iSis[count] = stack;

            steeringw = (float)(INTER.computevalue(ref piS, (uint)count, 1));
            if (steeringw < -1) steeringw = -1;
            if (steeringw > 1) steeringw = 1;
            rcccar.steerInput= ((rcccar.steerInput*3) +steeringw) /4; 
        }

        if (id == (scratchblockid + 2))
        {
            if (next != -1) tobeactivated = next;
            iscratch._iSi stack = piS._iSis[count];
            INTER.setstat(ref stack.stat, 0);
            piS._iSis[count] = stack;

            brake = (float)(INTER.computevalue(ref piS, (uint)count, 1));
            if (brake < 0) brake = 0;
            if (brake > 100) brake = 100;
            rcccar.brakeInput= brake/100;
        }

        if (id == (scratchblockid + 4))
        {
            if (next != -1) tobeactivated = next;
            iscratch._iSi stack = piS._iSis[count];
            INTER.setstat(ref stack.stat, 0);
            piS._iSis[count] = stack;

            if (!rcccar.changingGear)
            {
                rcccar.GearShiftTo((int)(INTER.computevalue(ref piS, (uint)count, 1)));
            }
        }
    }

    /// <summary>
    /// Clears all inputs and the steering target, zeroes velocities across the whole hierarchy,
    /// sets rcccar.pleaseresetphysic to 20, and only then starts the engine, so the run begins from
    /// rest with no input carried over.
    /// </summary>
    private void play()
    {
        steeringw = 0;
        resetvelocitytime = Environment.TickCount;
        posatstart = transform.position;
        rcccar.pleaseresetphysic = 20;
        recusriveresetvel(this.gameObject);
        rcccar.throttleInput = 0;
        rcccar.brakeInput = 0;
        rcccar.steerInput = 0;
        rcccar.StartEngine();
    }

    /// <summary>
    /// Walks depth-first through this object and all its descendants, zeroing linear and angular
    /// velocity on every Rigidbody it finds.
    /// </summary>
    private void recusriveresetvel(GameObject G)
    {
        Rigidbody b = G.GetComponent<Rigidbody>();
        if (b)
        {
            b.velocity = new Vector3(0, 0, 0);
            b.angularVelocity = new Vector3(0, 0, 0);
        }
        for (int j = 0; j < G.transform.childCount; j++)
        {
            recusriveresetvel(G.transform.GetChild(j).gameObject);
        }
    }

    /// <summary>
    /// Same resets as play, but it neither starts the engine nor records the time and position.
    /// </summary>
    private void reset()
    {
        steeringw = 0;
        rcccar.pleaseresetphysic = 20;
        recusriveresetvel(this.gameObject);
        rcccar.throttleInput = 0;
        rcccar.brakeInput = 0;
        rcccar.steerInput = 0;
    }

    /// <summary>
    /// Zeroes all inputs and kills the engine; existing velocities are kept, so the vehicle can
    /// still coast.
    /// </summary>
    private void stop()
    {
        steeringw = 0;
        rcccar.throttleInput = 0;
        rcccar.brakeInput = 0;
        rcccar.steerInput = 0;
        rcccar.KillEngine();
    }

    /// <summary>
    /// Passed to landsdef in Start as the list of component types to save for this object.
    /// </summary>
    private static System.Type[] componentstobesaved = {
        typeof(midevice), 
        typeof(misubdevice),
        typeof(msubsystem),
        typeof(Transform),
        typeof(subbasicvehicle),
    };

    /// <summary>
    /// If left unassigned, Start registers none of the lifecycle callbacks, so props, play, stop,
    /// spawned and refresh never reach this vehicle.
    /// </summary>
    public msubsystem mbs;

    // Use this for initialization
    void Start()
    {
        setbodycolor(shapecolor);
        resetvelocitytime = Environment.TickCount;
        landsdef LD = gameObject.GetComponent<landsdef>();
        if (LD)
        {
            LD.componentstobesaved = componentstobesaved;
        }
        // Points every property descriptor at this object so that property edits target this
        // instance.
        for (int i = 0; i < props.Length; i++)
        {
            props[i].go = this.gameObject;
        }
        if (mbs)
        {
            mbs._externspawned += spawned;
            mbs._externcoldstart += coldstart;
            mbs._externgetprops += getprops;
            mbs._externplay += play;
            mbs._externstop += stop;
            mbs._externinitialize += initialize;
            mbs._externrefresh += refresh;
        }
        // Linking to substub is handed off to Update, which tries again each frame until the root
        // object carries a substub.
        pleaselinktostub = 1;
    }

    private void fromuis()
    {
    }

    /// <summary>
    /// Writes the live status to the UI Text fields, all of which must be assigned. "000" pads the
    /// numbers, so a speed of 7.4 shows "007 Km/h" and a throttle of 0.5 shows "050%"; steering
    /// shows two decimals, such as "-0.25".
    /// </summary>
    private void touis()
    {
        speedtxt.text = rcccar.speed.ToString("000") + " Km/h";
        acctxt.text = "Accel.: " + (rcccar.throttleInput*100).ToString("000") + "%";
        braketxt.text = "Brake: " + (rcccar.brakeInput * 100).ToString("000") + "%";
        geartxt.text = "Gear: " + getcurrentgear().ToString();
        stearingtxt.text = "Steer. w.: " + (rcccar.steerInput).ToString("F2");
    }

    private void touis2()
    {
    }
    /// <summary>
    /// Each physics step moves steerInput a quarter of the way toward steeringw. With a target of 1
    /// it goes 0, 0.25, 0.4375 and so on, closing in on the target gradually instead of jumping.
    /// </summary>
    void FixedUpdate()
    {
        rcccar.steerInput = ((rcccar.steerInput * 3) + steeringw) / 4;
    }


    int pleaselinktostub = 0;
    substub sbs;
    public Text speedtxt;
    public Text acctxt;
    public Text braketxt;
    public Text geartxt;
    public Text stearingtxt;
    // Update is called once per frame
    void Update()
    {
        // The counter starts at 1, so the first frame that finds a substub drops it to 0 and adds
        // the handlers exactly once; after that the block is skipped. While no substub is found,
        // the counter is unchanged and the search repeats.
        if (pleaselinktostub > 0)
        {
            sbs = transform.root.GetComponent<substub>();
            if (sbs)
            {
                if (--pleaselinktostub == 0)
                {
                    sbs._externgetnetworkpacketlen += getnetworkpacketlen;
                    sbs._externgetnetworkpacket += getnetworkpacket;
                    sbs._externreceivenetworkpacket += receivenetworkpacket;
                    sbs.sgetscratchblockandcats += getscratchblockandcats;
                    sbs.sexterncycle += externcycle;
                    sbs.sexternvalue += svalue;
                    sbs.sgetstartprog += getstartprog;
                    sbs.saddpfunctions += addpfunctions;
                    sbs.simportloaded += importloaded;

                    sbs.sgetpwords += getpwords;
                    sbs.sgetrkeywords += getrkeywords;
                    sbs.sexternreset += reset;
                    sbs.sexterntouis += touis;
                    sbs.sexterntouis2 += touis2;
                    sbs.sexternfromuis += fromuis;
                }
            }
        }
    }

    /// <summary>
    /// Seven 4-byte values (3 for position plus 4 for rotation) make 28 bytes for the body, plus 28
    /// for each wheel. Four wheels therefore add 28 + 112 = 140 bytes.
    /// </summary>
    public void getnetworkpacketlen(bool forsending, ref int len)
    {
        len = len + 4 * 7;
        len = len + wheels.Length * 28;
    }

    GameObject[] wheels2;
    public GameObject[] wheels;
    /// <summary>
    /// Writes the body's world position and rotation, then each wheel's local position and
    /// rotation, in the same order receivenetworkpacket reads them. wheels2 is resolved once, as
    /// the parent of the first Renderer under each wheel, so each wheel needs a Renderer among its
    /// descendants.
    /// </summary>
    public void getnetworkpacket(ref byte[] b)
    {
        talsaromain.push(ref b, transform.position);
        talsaromain.push(ref b, transform.rotation);

        if ((wheels2 == null) || (wheels2.Length == 0))
        {
            wheels2 = new GameObject[wheels.Length];
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels2[i] = wheels[i].GetComponentInChildren<Renderer>().gameObject.transform.parent.gameObject;
            }
        }
        for(int i=0; i< wheels2.Length; i++)
        {
            talsaromain.push(ref b, wheels2[i].transform.localPosition);
            talsaromain.push(ref b, wheels2[i].transform.localRotation);
        }
    }
    public void receivenetworkpacket(byte[] b, ref int pos, int len)
    {
        // The threshold 4*7+4*7*4 = 140 bytes allows for the body plus four wheels, whatever
        // wheels.Length is. With fewer bytes left, nothing is read and pos stays where it was.
        if (len - pos >= 4*7+4*7*4)
        {
            // With the controller disabled, the received pose is not overwritten by its
            // simulation; nothing in this class enables it again.
            rcccar.enabled = false;

            Vector3 POS = new Vector3(0,0,0);
            talsaromain.pop(ref b, ref pos, ref POS);
            transform.position = new Vector3(POS.x, POS.y, POS.z);

            Quaternion ROT = new Quaternion();
            talsaromain.pop(ref b, ref pos, ref ROT);
            transform.rotation = new Quaternion(ROT.x, ROT.y, ROT.z, ROT.w);

            if ((wheels2 == null) || (wheels2.Length == 0))
            {
                wheels2 = new GameObject[wheels.Length];
                for (int i = 0; i < wheels.Length; i++)
                {
                    wheels2[i] = wheels[i].GetComponentInChildren<Renderer>().gameObject.transform.parent.gameObject;
                }
            }
            for (int i = 0; i < wheels2.Length; i++)
            {
                POS = new Vector3(0,0,0);
                talsaromain.pop(ref b, ref pos, ref POS);
                wheels2[i].transform.localPosition = new Vector3(POS.x, POS.y, POS.z);
                ROT = new Quaternion();
                talsaromain.pop(ref b, ref pos, ref ROT);
                wheels2[i].transform.localRotation = new Quaternion(ROT.x, ROT.y, ROT.z, ROT.w);
            }
        }
    }

    /// <summary>
    /// Renderer.material gives this renderer its own material instance, so recoloring one vehicle
    /// does not change others that share the original material.
    /// </summary>
    private void setbodycolor(Color32 col)
    {
        if (carbody == null) return;
        Renderer R = carbody.GetComponent<Renderer>();
        if (R && R.material)
        {
            talsaromain.applymatcol(R.material, col);
        }
    }

    /// <summary>
    /// Reapplies shapecolor so a color edited through the props table shows up when the subsystem
    /// initializes.
    /// </summary>
    private void initialize()
    {
        setbodycolor(shapecolor);
    }

    /// <summary>
    /// Reapplies shapecolor whenever msubsystem asks for a refresh, for example after a property
    /// edit.
    /// </summary>
    private void refresh()
    {
        setbodycolor(shapecolor);
    }
}
