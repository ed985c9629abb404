/*
 * Replaces a selected object's mesh with geometry read from a .glb file, and at play time gives
 * the object physics components chosen by usephysic. loadgeometry opens a file dialog with editor
 * interaction disabled, and either callback re-enables it. doloadgeometry imports the file with
 * UniGLTF, clears the selected mesh, merges the import into it through postprocesimported and
 * destroys the import. The selection is restored on a later Update through the static
 * pleasereslectobject. play builds a Rigidbody, a MeshCollider and, for dynamic bodies, a
 * FixedJoint; stop removes them again.
 */
using System.Collections.Generic;
using UnityEngine;
using UniGLTF;

using System.IO;

public class subgeometrycustom : MonoBehaviour
{
    private static System.Type[] componentstobesaved = {
        typeof(misubdevice),
        typeof(msubsystem),
        typeof(Transform),
        typeof(Rigidbody),
        typeof(MeshFilter),
        typeof(MeshRenderer),
        typeof(subgeometrycustom)
    };

    public const int USEPIGGLB = 1;

    /// <summary>
    /// Editor entries for this object. The usephysic options list four labels; play acts on the
    /// values 1, 2 and 3, while 0 leaves the physics components untouched.
    /// </summary>
    private props.prop[] props = {
        new props.prop{ type=typeof(misubdevice), propertyname="subdevicename", name_fr="Nom", name_en="Name", prefabindex=3, linkedpropindex=-1 },

        new props.prop{ type=typeof(Transform), propertyname="localPosition", name_fr="Position (m)", name_en="Position (m)", prefabindex=0, linkedpropindex=-1 },
        new props.prop{ type=typeof(Transform), propertyname="localRotation", name_fr="Rotation (degrés)", name_en="Rotation (degrees)", prefabindex=0, linkedpropindex=-1 },
        new props.prop{ type=typeof(Transform), propertyname="localScale", name_fr="Echelle", name_en="Scale", prefabindex=0, special=1, linkedpropindex=3 },
        new props.prop{ type=typeof(Transform), propertyname="localScale", name_fr="Dimension (m)", name_en="Size (m)", prefabindex=0, special=3, linkedpropindex=2 },

        new props.prop{ type=typeof(msubsystem), propertyname="visibility", name_fr="Visible", name_en="Visible", prefabindex=2, special=0, linkedpropindex=0 },

        new props.prop{ type=typeof(subgeometrycustom), propertyname="geometryname", name_fr="Charger la géométrie", name_en="Load geometry", prefabindex=5, linkedpropindex=0 },
        new props.prop{ type=typeof(subgeometrycustom), propertyname="usephysic", name_fr="Physique", name_en="Physic", prefabindex=9, linkedpropindex=0, options="[FR]Ignoré;Dynamique (forme convexe uniquement);Statique;Pour suivi de ligne[EN]Ignored;Dynamic (convex shape only);Static;For line following" },

        new props.prop{ type=typeof(subgeometrycustom), propertyname="mass", name_fr="Masse (Kg)", name_en="Mass (Kg)", prefabindex=1, linkedpropindex=-1 },
    };

    public float mass;

    private props.prop[] getprops()
    {
        return props;
    }

    public msubsystem mbs;
    public int usephysic;
    public string geometryname;

    /// <summary>
    /// Static entry point: blocks editor interaction, resets the file browser to pick .glb files,
    /// and opens it at the directory of the last loaded file, which is null before the first load.
    /// </summary>
    public static void loadgeometry()
    {
        talsarodeviceeditor.pleasedisableinteract = true;

        string[] ext = { ".glb" };
        SimpleFileBrowser.FileBrowser.reset();
        SimpleFileBrowser.FileBrowserHelpers.Mode = SimpleFileBrowser.FileBrowser.PickMode.Files;
        SimpleFileBrowser.FileBrowser.Mode = SimpleFileBrowser.FileBrowser.PickMode.Files;
        SimpleFileBrowser.FileBrowser.SetFilters(false, ext);
        SimpleFileBrowser.FileBrowser.lang = language.newlang;
        SimpleFileBrowser.FileBrowser.ShowLoadDialog(doloadgeometry, cancelloadgeometry, false, initialpathloadcustomgeometry, language.gettranslation("Chargement d'une géométrie"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), "");
    }

    public static void cancelloadgeometry()
    {
        talsarodeviceeditor.pleaseenableinteract = true;
    }

    /// <summary>
    /// Directory of the last chosen file, kept across loads and shared by every instance.
    /// </summary>
    private static string initialpathloadcustomgeometry=null;
    /// <summary>
    /// Set by doloadgeometry and consumed by the next Update of any subgeometrycustom, which
    /// reselects the object and clears the field.
    /// </summary>
    private static GameObject pleasereslectobject=null;
    /// <summary>
    /// Needs an object selected in the runtime editor that has a MeshFilter. Interaction is
    /// re-enabled first, so it comes back even when loading fails; an import error is logged and
    /// leaves the mesh as it was.
    /// </summary>
    public static void doloadgeometry(string path, bool exist, bool delete, bool ro, int id)
    {
        talsarodeviceeditor.pleaseenableinteract = true;


        initialpathloadcustomgeometry = Path.GetDirectoryName(path);

        if(RLD.MonoSingleton<RLD.RTObjectSelection>.Get.SelectedObjects.Count==1)
            pleasereslectobject=RLD.MonoSingleton<RLD.RTObjectSelection>.Get.SelectedObjects[0];

        MeshFilter mf=RLD.MonoSingleton<RLD.RTObjectSelection>.Get.SelectedObjects[0].GetComponent<MeshFilter>();

        GameObject importedasset=null;
        try
        {
            var context = gltfImporter.Load(path);
            context.ShowMeshes();
            importedasset = context.Root;
        }
        catch (System.Exception e)
        {
            Debug.LogError(language.gettranslation("Impossible de charger la géométrie") + " : " + e.ToString());
            return;
        }
        // The old mesh is cleared only once the import has succeeded; from here on, the imported
        // root is destroyed whether the merge succeeds or not.
        mf.mesh.Clear();

        if (postprocesimported(RLD.MonoSingleton<RLD.RTObjectSelection>.Get.SelectedObjects[0], importedasset) != 0)
        {
            Destroy(importedasset);
            Debug.LogError(language.gettranslation("Impossible de traiter la géométrie"));
            return;
        }

        Destroy(importedasset);
    }

    /// <summary>
    /// Returns -1 when the selection is not exactly one object, otherwise 0. Moves the import to
    /// the local origin, gives the renderer a one-slot material array, then hands both to
    /// meshutils.merge. Normals and tangents are recomputed before and after the merge.
    /// </summary>
    private static int postprocesimported(GameObject selected, GameObject o)
    {
        if (RLD.MonoSingleton<RLD.RTObjectSelection>.Get.SelectedObjects.Count != 1)
            return -1;

        GameObject go=selected;
        o.transform.localPosition=new Vector3(0.0f, 0.0f, 0.0f);

        MeshRenderer mr=go.GetComponent<MeshRenderer>();
        mr.materials=new Material[1];

        MeshFilter mf=go.GetComponent<MeshFilter>();
        // 32-bit indices let the mesh hold more than 65535 vertices, which a merged import can
        // exceed.
        mf.mesh.indexFormat=UnityEngine.Rendering.IndexFormat.UInt32;
        mf.mesh.RecalculateNormals();
        mf.mesh.RecalculateTangents();

        meshutils.merge(o, mr, mf);

        mf.mesh.RecalculateNormals();
        mf.mesh.RecalculateTangents();

        return 0;
    }

    /// <summary>
    /// Merges only when there is exactly one child, and still does nothing unless exactly one
    /// object is selected; the result code is ignored.
    /// </summary>
    public void mergewithchild(GameObject selected)
    {
        if (gameObject.transform.childCount==1)
            postprocesimported(selected, gameObject.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// Undoes play by removing the joint, body and collider it may have added. Destroy is deferred
    /// to the end of the frame, so the components still exist until then.
    /// </summary>
    void stop()
    {
        if(usephysic>0)
        {
            FixedJoint fj = gameObject.GetComponent<FixedJoint>();
            if (fj != null)
                Destroy(fj);
            Rigidbody rb=gameObject.GetComponent<Rigidbody>();
            if(rb)
                Destroy(rb);
            MeshCollider mc=gameObject.GetComponent<MeshCollider>();
            if (mc)
                Destroy(mc);
        }
    }

    /// <summary>
    /// Any existing body is stopped first, so even with usephysic 0 the object starts play at rest.
    /// </summary>
    void play()
    {
        Rigidbody rb=GetComponent<Rigidbody>();
        if (rb )
        {
            rb.velocity = new Vector3(0, 0, 0);
            rb.angularVelocity = new Vector3(0, 0, 0);
        }

        if (usephysic>0)
        {
            Rigidbody oldrb=gameObject.GetComponent<Rigidbody>();
            // DestroyImmediate rather than Destroy: a second Rigidbody cannot be added while the
            // old one still exists, and AddComponent follows within this call.
            if (oldrb)
                DestroyImmediate(oldrb);
            MeshFilter mf=gameObject.GetComponent<MeshFilter>();
            if (mf && mf.mesh)
            {
                // Value 2 makes a static body; the Rigidbody is kinematic, so a non-convex
                // MeshCollider built from the full mesh is accepted.
                if (usephysic==2)
                {
                    Rigidbody rb2=gameObject.AddComponent<Rigidbody>();
                    if (rb2)
                    {
                        rb2.isKinematic=true;
                        MeshCollider mc=gameObject.AddComponent<MeshCollider>();
                        mc.sharedMesh=mf.mesh;
                        rb2.velocity = new Vector3(0, 0, 0);
                        rb2.angularVelocity = new Vector3(0, 0, 0);
                    }
                }
                else if (usephysic==3)
                {
                    // Value 3 is built like value 2 but also moves the object to layer 8.
                    Rigidbody rb2=gameObject.AddComponent<Rigidbody>();
                    rb2.isKinematic=true;
                    gameObject.layer=8;
                    MeshCollider mc=gameObject.AddComponent<MeshCollider>();
                    mc.sharedMesh=mf.mesh;
                    rb2.velocity = new Vector3(0, 0, 0);
                    rb2.angularVelocity = new Vector3(0, 0, 0);
                }
                else if (usephysic==1)
                {
                    // Value 1 makes a dynamic body with a convex collider. If the parent has a
                    // Rigidbody, a FixedJoint ties this body to it so they move together;
                    // otherwise the body moves freely.
                    gameObject.AddComponent<Rigidbody>();
                    MeshCollider mc=gameObject.AddComponent<MeshCollider>();
                    if (mc)
                    {
                        mc.convex=true;
                        mc.sharedMesh=mf.mesh;
                    }
                    if (transform.parent != null)
                    {
                        Rigidbody prb = transform.parent.GetComponent<Rigidbody>();
                        if (prb != null)
                        {
                            FixedJoint fj=gameObject.AddComponent<FixedJoint>();
                            if (fj != null)
                            {
                                fj.connectedBody = prb;
                            }
                        }
                    }
                }
            }
        }
    }
    void coldstart()
    {
    }

    /// <summary>
    /// Spawn check: no parent gives -1 with a translated message; otherwise it returns 0 and an
    /// empty error.
    /// </summary>
    int spawned(out string error)
    {
        if (transform.parent == null)
        {
            error = language.gettranslation("Une géométrie doit avoir un objet parent");
            return -1;
        }
        coldstart();

        error = "";
        return 0;
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < props.Length; i++)
        {
            props[i].go = gameObject;
        }

        landsdef ld = GetComponent<landsdef>();
        if (ld != null)
        {
            ld.componentstobesaved = componentstobesaved;
        }
        if (mbs)
        {
            mbs._externspawned += spawned;
            mbs._externcoldstart += coldstart;
            mbs._externgetprops += getprops;
            mbs._externplay += play;
            mbs._externstop += stop;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Restores the selection remembered by doloadgeometry, then clears the field so this runs
        // only once.
        if (pleasereslectobject != null)
        {
            List<GameObject> l=new List<GameObject>();
            l.Add(pleasereslectobject);
            RLD.MonoSingleton<RLD.RTObjectSelection>.Get.SetSelectedObjects(l, false);
            pleasereslectobject=null;
        }
    }
}
