/*
 * A Unity component for a simple rigid body that exposes an editable property table, colors its
 * mesh and sends its pose over the network. Start sets a default color, gives landsdef the list of
 * components to save, points every property at this gameObject and subscribes its callbacks to the
 * msubsystem delegates. Linking to the root substub waits for Update, which retries each frame
 * until the stub exists and then subscribes the packet and reset handlers once. A static
 * file-dialog path loads a PNG vignette that all instances share.
 */
using PathCreation;
using System;
using UnityEngine;
using SimpleFileBrowser;
using UnityEngine.UI;

public class subbasicbody : MonoBehaviour
{
    public Color32 shapecolor;
    public string vignettename = "";
    /// <summary>
    /// Static, so every body shares one vignette, and each load replaces it.
    /// </summary>
    public static Texture2D vignette = null;

    public msubsystem mbs;

    /// <summary>
    /// Start sets this to 1. Update counts it down to 0 only once the substub is found, so the four
    /// substub subscriptions are added exactly once.
    /// </summary>
    private int pleaselinktostub = 0;
    private substub sbs;

    /// <summary>
    /// Opens a file dialog that lists only .png files. A confirmed pick goes to doloadvignette
    /// through the lambda.
    /// </summary>
    public static void loadvignette()
    {
        string[] filters = new string[1];
        filters[0] = ".png";

        // get a file: filter files by extension
        FileBrowser.reset();
        FileBrowserHelpers.Mode = FileBrowserHelpers.ModeEnum.File;
        FileBrowser.Mode = FileBrowser.PickMode.Files;
        FileBrowser.SetFilters(false, filters);
        FileBrowser.lang = language.newlang;

        FileBrowser.ShowLoadDialog((string path, bool exist, bool delete, bool ro, int id) =>
            doloadvignette(path, exist, delete, ro, id)
            , null, false, null, language.gettranslation("Chargement d'une vignette (png 100x100)"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), "");
    }
    public static void doloadvignette(string path, bool exist, bool delete, bool ro, int id)
    {       
        try
        {
            // If the read throws, the catch below logs it and the previous static vignette stays
            // as it was.
            byte[] data = System.IO.File.ReadAllBytes(path);
            // LoadImage resizes the texture to the image's real size, so the 100x100 here is only
            // a starting size.
            vignette = new Texture2D(100, 100);
            vignette.LoadImage(data);

            // Finds the first RawImage under the parent of the active UI object. It gets its own
            // texture built from the same bytes, separate from the static vignette.
            if (uiprop.activeo && uiprop.activeo.transform.parent)
            {
                GameObject g = uiprop.activeo.transform.parent.gameObject;
                if (g)
                {
                    RawImage rw = g.GetComponentInChildren<RawImage>();
                    if (rw)
                    {
                        rw.texture = new Texture2D(100, 100);
                        ((Texture2D)rw.texture).LoadImage(data);
                        // si image n'est pas de 100x100, c'est problème !
                        if (((Texture2D)rw.texture).height != 100 || ((Texture2D)rw.texture).width != 100)
                            Debug.LogError(language.gettranslation("Impossible de charger la vignette"));
                    }
                }
            }
            
        }
        catch (Exception ex)
        {
            // Any failure is logged and swallowed, so the dialog callback never throws.
            Debug.LogError(language.gettranslation("Impossible de charger la vignette") + " : " + ex.ToString());
        }
    }


    /// <summary>
    /// Returns this instance's property table when msubsystem asks through its getprops delegate.
    /// </summary>
    private props.prop[] getprops()
    {
        return props;
    }

    /// <summary>
    /// Gives the collider the rendered mesh so the collision shape matches what is drawn. Nothing
    /// happens unless both components are present.
    /// </summary>
    private void coldstart()
    {
        MeshFilter mi = GetComponent<MeshFilter>();
        MeshCollider mc = GetComponent<MeshCollider>();
        if (mi && mc)
            mc.sharedMesh = mi.mesh;
    }

    /// <summary>
    /// Rejects a body that has a parent, returning -1 with a translated error. Otherwise it runs
    /// coldstart and returns 0 with an empty error.
    /// </summary>
    private int spawned(out string error)
    {
        if (transform.parent != null)
        {
            error = language.gettranslation("Un corps ne doit pas avoir d'objet parent");
            return -1;
        }
        coldstart();
        error = "";
        return 0;
    }

    /// <summary>
    /// Skipped silently when there is no Renderer or no material.
    /// </summary>
    private void setbodycolor(Color32 col)
    {
        Renderer r = gameObject.GetComponent<Renderer>();
        if (r && r.material)
        {
            talsaromain.applymatcol(r.material, col);
        }
    }

    private void play()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb)
        {
            // A mass below 0.0001, for example 0, makes the body kinematic so physics does not
            // move it. Any other mass lets it simulate.
            if (rb.mass < 0.0001)
                rb.isKinematic = true;
            else
                rb.isKinematic = false;

            Debug.LogWarning("reset velocity for body");
            // Velocities are zeroed on every play, so motion from a previous run does not carry
            // over.
            rb.velocity = new Vector3(0, 0, 0);
            rb.angularVelocity = new Vector3(0, 0, 0);
        }
    }

    void Start()
    {
        // A Color32 with all four channels at 0 is the unset default. It is replaced by a fixed
        // opaque color, (250,198,0,255).
        if ((shapecolor.r == 0) & (shapecolor.g == 0) & (shapecolor.b == 0) & (shapecolor.a == 0))
        {
            shapecolor = new Color32(250, 198, 0, 255);
        }

        setbodycolor(shapecolor);

        landsdef ld = GetComponent<landsdef>();
        if (ld)
            // save specific information
            ld.componentstobesaved = componentstobesaved;

        // The props array is an instance field, so each body's entries point to its own
        // gameObject.
        for (int i = 0; i < props.Length; i++)
            props[i].go = gameObject;

        if (mbs)
        {
            // These += subscriptions run once per Start. They add nothing if mbs is not assigned.
            mbs._externspawned += spawned;
            mbs._externcoldstart += coldstart;
            mbs._externgetprops += getprops;
            mbs._externplay += play;
            mbs._externinitialize += initialize;
            mbs._externrefresh += refresh;
        }

        pleaselinktostub = 1;
    }

    private void reset()
    {
        // reset done through substub
        subcustom[] sbclist = GetComponentsInChildren<subcustom>();
        // GetComponentsInChildren leaves out inactive children by default, so inactive subcustom
        // components are not reset.
        foreach (subcustom sb in sbclist)
            sb.reset();
    }

    void Update()
    {
        // try to link network and reset
        if (pleaselinktostub > 0)
        {
            // Bodies must have no parent, so transform.root is normally this object itself. The
            // lookup repeats every frame until a substub appears.
            sbs = transform.root.GetComponent<substub>();
            if (sbs)
            {
                // ok ready to chain !
                if ((--pleaselinktostub) == 0)
                { 
                    sbs._externgetnetworkpacketlen += this.getnetworkpacketlen;
                    sbs._externgetnetworkpacket += this.getnetworkpacket;
                    sbs._externreceivenetworkpacket += this.receivenetworkpacket;
                    sbs.sexternreset += this.reset;
                }
            }
        }
    }

    public void getnetworkpacketlen(bool forsending, ref int len)
    {
        // Adds this body's fixed 28 bytes to the running total, the same whether sending or
        // receiving.
        len += 28;
    }

    public void getnetworkpacket(ref byte[] b)
    {
        // all information that change after initial condition
        // follows position and speed
        talsaromain.push(ref b, transform.position);
        // The push order (position, then rotation) must match the pop order in
        // receivenetworkpacket.
        talsaromain.push(ref b, transform.rotation);
    }

    public void receivenetworkpacket(Byte[] b, ref int pos, int len)
    {
        // With fewer than 28 bytes left, nothing is read and pos is not advanced, so the pose
        // stays unchanged.
        if (len - pos >= 28) // network received for me
        {
            Vector3 pushme1 = new Vector3(0, 0, 0);
            talsaromain.pop(ref b, ref pos, ref pushme1);
            transform.position = new Vector3(pushme1.x, pushme1.y, pushme1.z);

            Quaternion pushme2 = default(Quaternion);
            talsaromain.pop(ref b, ref pos, ref pushme2);
            transform.rotation = new Quaternion(pushme2.x, pushme2.y, pushme2.z, pushme2.w);
        }
    }

    private void initialize()
    {
        setbodycolor(shapecolor);
    }

    private void refresh()
    {
        setbodycolor(shapecolor);
    }

    /// <summary>
    /// Each entry ties a component type and member name to a French and English label for the
    /// property editor. The two localScale entries differ only in label, special and
    /// linkedpropindex.
    /// </summary>
    private props.prop[] props =
        {
            new props.prop()
            {
                type = typeof(midevice),
                propertyname = "devicename",
                name_fr = "Nom",
                name_en = "Name",
                prefabindex = 4,
                linkedpropindex = -1,
            },
            new props.prop()
            {
                type = typeof(midevice),
                propertyname = "catname",
                name_fr = "Catégorie",
                name_en = "Category",
                prefabindex = 4,
                linkedpropindex = -1,
            },
            new props.prop()
            {
                type = typeof(Transform),
                propertyname = "localPosition",
                name_fr = "Position (m)",
                name_en = "Position (m)",
                prefabindex = 0,
                linkedpropindex = -1,
            },
            new props.prop()
            {
                type = typeof(Transform),
                propertyname = "localRotation",
                name_fr = "Rotation (degrés)",
                name_en = "Rotation (degrees)",
                prefabindex = 0,
                linkedpropindex = -1,
            },
            new props.prop()
            {
                type = typeof(Transform),
                propertyname = "localScale",
                name_fr = "Echelle",
                name_en = "Scale",
                prefabindex = 0,
                special = 1,
                linkedpropindex = 3,
            },
            new props.prop()
            {
                type = typeof(Transform),
                propertyname = "localScale",
                name_fr = "Dimension (m)",
                name_en = "Size (m)",
                prefabindex = 0,
                special = 3,
                linkedpropindex = 2,
            },
            new props.prop()
            {
                type = typeof(Rigidbody),
                propertyname = "mass",
                name_fr = "Masse (Kg)",
                name_en = "Mass (Kg)",
                prefabindex = 1,
                special = 0,
                linkedpropindex = -1,
            },
            new props.prop()
            {
                type = typeof(msubsystem),
                propertyname = "visibility",
                name_fr = "Visible",
                name_en = "Visible",
                prefabindex = 2,
                special = 0,
                linkedpropindex = 0,
            },
            new props.prop()
            {
                type = typeof(subbasicbody),
                propertyname = "shapecolor",
                name_fr = "Couleur",
                name_en = "Color",
                prefabindex = 6,
                special = 0,
                linkedpropindex = 0,
            },
            new props.prop()
            {
                type = typeof(subbasicbody),
                propertyname = "vignettename",
                name_fr = "Charger la vignette",
                name_en = "Load vignette",
                prefabindex = 7,
                special = 0,
                linkedpropindex = 0,
            },
        };

    /// <summary>
    /// Static list given to any landsdef on the same object in Start. It includes subbasicbody
    /// itself alongside the mesh, physics and device components.
    /// </summary>
    private static Type[] componentstobesaved = { typeof(midevice), typeof(misubdevice), typeof(msubsystem), typeof(Transform), typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(subbasicbody) };
}
