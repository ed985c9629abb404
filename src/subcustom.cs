/*
 * Loads an asset bundle for the object it sits on and puts the bundle's content into the scene in
 * one of two ways. If the bundle holds scenes, the first scene is loaded additively. Otherwise the
 * first GameObject asset is instantiated and takes this object's place. Loading is driven by
 * flags: coldstart requests a load with a delay, FixedUpdate starts the DownloadAndCache coroutine
 * once the shared tick deadline passes, and Update finishes deferred work such as destroying the
 * replaced object, hiding lights and aligning cameras. Static parallel lists reference-count
 * bundles by address so that instances can share one bundle, and OnDestroy releases it. The class
 * also supplies editor property tables and saves or restores a resistor value.
 */
using PathCreation.Examples;
using RLD;
using SimpleFileBrowser;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class subcustom : MonoBehaviour
{
    /// <summary>
    /// Saved state waiting to be applied; Update consumes it once a diag_resistor component is
    /// present on the object.
    /// </summary>
    public byte[] deferedloadbuff;

    public string vignettename;
    static public Texture2D vignette;

    public float mass = 0.0f;
    public msubsystem mbs;

    public string address;
    public AssetBundle LoadedAssetBundle;
    public bool abloaded = false;

    /// <summary>
    /// These three static lists are parallel: entry i holds a bundle, the address it was loaded
    /// for, and how many live instances use it. They must be added to and removed from together.
    /// </summary>
    static private List<int> alreadyloadedabcount = new List<int>();
    static private List<string> alreadyloadedabpath = new List<string>();
    static private List<AssetBundle> alreadyloadedab = new List<AssetBundle>();

    /// <summary>
    /// Component sets for landsdef, chosen in Start: this one for parented objects,
    /// componentstobesaved2 for root objects, which adds msubsystem and uses midevice in place of
    /// misubdevice.
    /// </summary>
    static System.Type[] componentstobesaved = new System.Type[]
    {typeof(misubdevice),typeof(Transform),typeof(Rigidbody),typeof(MeshFilter),typeof(MeshRenderer),typeof(subcustom) };

    static System.Type[] componentstobesaved2 = new System.Type[]
    {typeof(midevice),typeof(Transform),typeof(Rigidbody),typeof(MeshFilter),typeof(MeshRenderer),typeof(subcustom),typeof(msubsystem) };

    /// <summary>
    /// Set on the object about to be replaced and copied onto the new instance by CopyComponent, so
    /// the instance's Start does not count the shared bundle a second time.
    /// </summary>
    public bool instancereload = false;

    /// <summary>
    /// Configures the file browser to pick a single file filtered to ".png", then opens a load
    /// dialog that calls doloadvignette with the chosen path.
    /// </summary>
    public static void loadvignette()
    {
        string[] flt = new string[1];
        flt[0] = ".png";
        FileBrowser.reset();
        FileBrowserHelpers.Mode = FileBrowser.PickMode.Files;
        FileBrowser.Mode = FileBrowser.PickMode.Files;
        FileBrowser.SetFilters(false, flt);
        FileBrowser.lang = language.newlang;
        FileBrowser.ShowLoadDialog(doloadvignette, null, false, null, language.gettranslation("Chargement d'une vignette (png 100x100)"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"),"");
    }

    /// <summary>
    /// Reads the picked file into the static vignette texture and also shows it in the first
    /// RawImage under the parent of the active property object. Any read or decode exception is
    /// logged rather than thrown.
    /// </summary>
    public static void doloadvignette(string path, bool exist, bool delete, bool ro, int id)
    {
        try
        {
            byte[] buff = File.ReadAllBytes(path);
            // LoadImage replaces the texture's size with the image's own size, so the 100x100
            // given here is only the initial size.
            vignette = new Texture2D(100, 100);
            vignette.LoadImage(buff);
            if (uiprop.activeo && uiprop.activeo.transform.parent)
            {
                GameObject parg = uiprop.activeo.transform.parent.gameObject;
                if (parg)
                {
                    RawImage ri = parg.GetComponentInChildren<RawImage>();
                    if (ri)
                    {
                        ri.texture = new Texture2D(100, 100);
                        ((Texture2D)ri.texture).LoadImage(buff);
                        if (((Texture2D)ri.texture).height != 100 || ((Texture2D)ri.texture).width != 100)
                        {
                            string error = language.gettranslation("Impossible de charger la vignette");
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(language.gettranslation("Impossible de charger la vignette") + " : " + e.ToString());
        }
    }

    /// <summary>
    /// Editor property rows used when the object has a parent; getprops picks between this table
    /// and props2.
    /// </summary>
    props.prop[] props=new props.prop[]
        { new props.prop(){
                type=typeof(misubdevice),
                propertyname="subdevicename",name_fr="Nom", name_en="Name", prefabindex=3, linkedpropindex=-1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localPosition",name_fr="Position (m)",name_en="Position (m)", prefabindex=0, linkedpropindex=-1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localRotation",name_fr="Rotation (degrés)",name_en="Rotation (degrees)", prefabindex=0, linkedpropindex=-1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localScale",name_fr="Echelle",name_en="Scale", prefabindex=0, linkedpropindex=3, special=1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localScale",name_fr="Dimension (m)",name_en="Size (m)", prefabindex=0, linkedpropindex=2, special=3 }
        , new props.prop(){
                type=typeof(msubsystem),
                propertyname="visibility",name_fr="Visible",name_en="Visible", prefabindex=2,special=0 ,linkedpropindex=0 }
        , new props.prop(){
                type=typeof(subcustom),
                propertyname="address",name_fr="Définir l'adresse",name_en="Set address", prefabindex=3,special=0 ,linkedpropindex=0 }
        };

    /// <summary>
    /// Property rows used for root objects; compared with props, the extra rows are the category
    /// name and the vignette loader.
    /// </summary>
    props.prop[] props2 = new props.prop[]
        { new props.prop(){
                type=typeof(midevice),
                propertyname="devicename",name_fr="Nom", name_en="Name", prefabindex=4, linkedpropindex=-1 }
        , new props.prop(){
                type=typeof(midevice),
                propertyname="catname",name_fr="Catégorie", name_en="Category", prefabindex=4, linkedpropindex=-1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localPosition",name_fr="Position (m)",name_en="Position (m)", prefabindex=0, linkedpropindex=-1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localRotation",name_fr="Rotation (degrés)",name_en="Rotation (degrees)", prefabindex=0, linkedpropindex=-1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localScale",name_fr="Echelle",name_en="Scale", prefabindex=0, linkedpropindex=3, special=1 }
        , new props.prop(){
                type=typeof(Transform),
                propertyname="localScale",name_fr="Dimension (m)",name_en="Size (m)", prefabindex=0, linkedpropindex=2, special=3 }
        , new props.prop(){
                type=typeof(msubsystem),
                propertyname="visibility",name_fr="Visible",name_en="Visible", prefabindex=2,special=0 ,linkedpropindex=0 }
        , new props.prop(){
                type=typeof(subcustom),
                propertyname="address",name_fr="Définir l'adresse",name_en="Set address", prefabindex=3,special=0 ,linkedpropindex=0 }
        , new props.prop(){
                type=typeof(subcustom),
                propertyname="vignettename",name_fr="Charger la vignette",name_en="Load vignette", prefabindex=7, special=0, linkedpropindex=0 }
        };

    /// <summary>
    /// A parented object is treated as a sub-device and gets props; a root object gets props2.
    /// </summary>
    props.prop[] getprops()
    {
        if (transform.parent != null)
        {
            return props;
        }
        return props2;
    }

    void stop()
    {

    }

    void initialize()
    {
    }

    /// <summary>
    /// Without a loaded bundle there is nothing to reset. A bundle that provided scenes is reset by
    /// unloading those scenes and loading them again through getab. Otherwise only the diagnostic
    /// switch and LED components are reset.
    /// </summary>
    public void reset()
    {
        if (!LoadedAssetBundle)
            return;
        if (scenePath != null && scenePath.Length != 0)
        {
            for (int i = 0; i < scenePath.Length; i++)
            {
                SceneManager.UnloadScene(scenePath[i]);
            }
            getab();
            return;
        }
        diag_switch ds = GetComponent<diag_switch>();
        if (ds)
        {
            ds.reset();
        }
        diag_led dl = GetComponent<diag_led>();
        if (dl)
        {
            dl.reset();
        }
    }

    void play()
    {

    }

    /// <summary>
    /// Requests a load only while no bundle is held. inloadtime is static, so raising it to at
    /// least now plus 100 ms never shortens a wait set by another instance. For example, with
    /// TickCount 5000 and inloadtime 4000 it becomes 5100, while a value of 6000 is kept.
    /// </summary>
    private void coldstart()
    {
        if (LoadedAssetBundle == null)
        {
            pleaseload = 1;
            if (inloadtime < System.Environment.TickCount + 100)
                inloadtime = System.Environment.TickCount + 100;
        }
    }
    private void refresh()
    {
        coldstart();
    }
    /// <summary>
    /// A replaced object skips all cleanup, because its bundle and scene now belong to the new
    /// instance created in getab.
    /// </summary>
    private void OnDestroy()
    {
        if (pleaseprocessasobject)
            return;
        // Lights that Update deactivated are turned back on; failures on individual objects are
        // ignored.
        for (int i=0; i< toberactivated.Count; i++)
        {
            try
            {
                toberactivated[i].SetActive(true);
            }
            catch (Exception) { }
        }
        toberactivated = new List<GameObject>();

        if (scenePath != null && scenePath.Length != 0)
        {
            SceneManager.UnloadSceneAsync(scenePath[0]);
        }
        // Releases this instance's share of the bundle. The last user unloads it with Unload(true)
        // and removes its entries from all three lists; other users only decrement the count. A
        // bundle missing from the lists is unloaded directly.
        if (LoadedAssetBundle)
        {
            int idx = 0;
            for (idx = 0; idx < alreadyloadedab.Count; idx++)
            {
                if (LoadedAssetBundle == alreadyloadedab[idx])
                {
                    break;
                }
            }
            if (idx < alreadyloadedab.Count)
            {
                if (alreadyloadedabcount[idx] == 1)
                {
                    LoadedAssetBundle.Unload(true);
                    alreadyloadedabcount.RemoveAt(idx);
                    alreadyloadedab.RemoveAt(idx);
                    alreadyloadedabpath.RemoveAt(idx);
                }
                else
                {
                    alreadyloadedabcount[idx]--;
                }
            }
            else
            {
                LoadedAssetBundle.Unload(true);
            }
            LoadedAssetBundle = null;
            abloaded = false;
        }
    }

    /// <summary>
    /// Adds a component of the same type as original to destination and copies its public fields by
    /// reflection. If destination already has a component of that type, it is left untouched and
    /// nothing is copied.
    /// </summary>
    private void CopyComponent(Component original, GameObject destination)
    {
        System.Type type = original.GetType();
        if (destination.GetComponent(type))
        {
            return;
        }
        Component copy = destination.AddComponent(type);
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
    }
    /// <summary>
    /// A bundle with scenes loads its first scene additively, hides this object's own mesh and
    /// flags the camera and light handling in Update. A bundle without scenes instantiates its
    /// first GameObject asset to stand in for this object.
    /// </summary>
    private void getab()
    {
        scenePath = LoadedAssetBundle.GetAllScenePaths();
        if (scenePath.Length != 0)
        {
            SceneManager.LoadScene(scenePath[0], LoadSceneMode.Additive);
            if (GetComponent<MeshRenderer>())
                GetComponent<MeshRenderer>().enabled = false;
            pleaseprocesscamera = 1;
            pleaseprocesslights = true;
            return;
        }
        UnityEngine.Object[] ao;
        UnityEngine.Object[] o = LoadedAssetBundle.LoadAllAssets<GameObject>();
        ao = o;

        if (ao.Length > 0)
        {
            // Set before the copy so that CopyComponent carries the value onto the new subcustom,
            // whose Start then skips the reference-count increment.
            instancereload = true;
            GameObject og = (GameObject)Instantiate(ao[0], gameObject.transform.parent);
            og.transform.position = gameObject.transform.position;
            og.transform.rotation = gameObject.transform.rotation;
            Component[] cs = gameObject.GetComponents<Component>();
            for (int i = 0; i < cs.Length; i++)
            {
                CopyComponent(cs[i], og);
            }
            // Every external reference to this object is moved to the new instance: the device
            // editor list, the last-instantiated list and the wire endpoints. Each entry is read,
            // changed and written back.
            for (int i = 0; i < talsarodeviceeditor.mdevices.Count; i++)
            {
                if (talsarodeviceeditor.mdevices[i].o == gameObject)
                {
                    talsarodeviceeditor.mdevice md = talsarodeviceeditor.mdevices[i];
                    md.o = og;
                    talsarodeviceeditor.mdevices[i] = md;
                }
            }
            if (talsaromain.lastinstanciatedgo != null)
            {
                for (int i = 0; i < talsaromain.lastinstanciatedgo.Count; i++)
                {
                    if (talsaromain.lastinstanciatedgo[i] == gameObject)
                    {
                        talsaromain.lastinstanciatedgo[i] = og;
                    }
                }
            }
            MonoSingleton<RLD.RTObjectSelection>.Get.ClearSelection(false);
            List<GameObject> no = new List<GameObject>();
            no.Add(og);
            MonoSingleton<RLD.RTObjectSelection>.Get.SetSelectedObjects(no, false);
            talsaromain.fitthis = og;
            // dontsave is added before this object's children are moved over, so only the bundle's
            // own children are marked.
            for (int i = 0; i < og.transform.childCount; i++)
            {
                og.transform.GetChild(i).gameObject.AddComponent<dontsave>();
            }
            // The loop runs backwards because each SetParent removes a child from this transform,
            // which would shift the indices of a forward loop.
            for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
            {
                gameObject.transform.GetChild(i).SetParent(og.transform);
            }

            for (int i = 0; i < wire.initialwires.Count; i++)
            {
                wire.awire aw = wire.initialwires[i];
                if (aw.start == gameObject)
                {
                    aw.start = og;
                }
                if (aw.end == gameObject)
                {
                    aw.end= og;
                }
                wire.initialwires[i] = aw;
            }
            // This object is destroyed on the next Update rather than here, and
            // pleaseprocessasobject makes its OnDestroy keep the bundle alive for og.
            pleasedestroy = gameObject;
            subcustom sc = og.GetComponent<subcustom>();
            if (sc)
            {
                sc.mbs = og.GetComponent<msubsystem>();
                sc.LoadedAssetBundle = LoadedAssetBundle;
            }
            pleaseprocessasobject = true;
        }
    }

    /// <summary>
    /// address is used both as a download URL and as a file name under mirander.prefab. Paths that
    /// resolve outside that folder are refused. The file is downloaded when it is missing or was
    /// last written more than a month ago, and the bundle is then always loaded from the local
    /// file.
    /// </summary>
    IEnumerator DownloadAndCache()
    {
        abloaded = true;

        string path = mirander.prefab + "/" + address;

        if (!isinprefabfolder(path))
        {
            Debug.LogError("Failed to load catalog: " + address);
            pleaseload = 0;
            abloaded = false;
            yield break;
        }

        FileInfo fi = new FileInfo(path);
        if (fi.Exists == false || fi.LastWriteTimeUtc < DateTime.UtcNow.AddMonths(-1))
        {
            using (UnityWebRequest www = UnityWebRequest.Get(address))
            {
                yield return www.SendWebRequest();
                if (www.result == UnityWebRequest.Result.Success)
                {
                    try
                    {
                        // A failed write is ignored; loading then proceeds with whatever file is
                        // already present.
                        System.IO.File.WriteAllBytes(path, www.downloadHandler.data);
                    }
                    catch (Exception) { }
                }
            }
        }

        // Pushes the shared deadline one second ahead, which delays the load start of other
        // instances waiting in FixedUpdate.
        inloadtime = System.Environment.TickCount + 1000;
        using (UnityWebRequest catalogRequest = UnityWebRequestAssetBundle.GetAssetBundle(path))
        {
            UnityWebRequestAsyncOperation operation = catalogRequest.SendWebRequest();
            StartCoroutine(DownloadProgress(operation));
            yield return operation;

            if (catalogRequest.result != UnityWebRequest.Result.Success)
            {
                LoadedAssetBundle = null;
                Debug.LogError("Failed to load catalog: " + catalogRequest.error);
            }
            else
            {
                LoadedAssetBundle = DownloadHandlerAssetBundle.GetContent(catalogRequest);
                // If a bundle for the same address is already registered, the new handle is
                // unloaded when it differs and the registered bundle is reused with its count
                // raised. Otherwise the bundle is registered with a count of 1.
                int i = 0;
                for (; i < alreadyloadedab.Count; i++)
                {
                    if (address == alreadyloadedabpath[i])
                        break;
                }
                if (i < alreadyloadedab.Count)
                {
                    if (LoadedAssetBundle && LoadedAssetBundle != alreadyloadedab[i])
                        LoadedAssetBundle.Unload(true);
                    LoadedAssetBundle = alreadyloadedab[i];
                    alreadyloadedabcount[i]++;
                }
                else
                {
                    alreadyloadedab.Add(LoadedAssetBundle);
                    alreadyloadedabpath.Add(address);
                    alreadyloadedabcount.Add(1);
                }
            }
        }

        if (LoadedAssetBundle)
            getab();
        pleaseload = 0;
        abloaded = false;
    }

    /// <summary>
    /// Both paths are fully resolved and a trailing separator is ensured on the base. Without it, a
    /// base of ".../prefab" would also match ".../prefab2/x". Any exception from path resolution
    /// counts as outside the folder.
    /// </summary>
    private static bool isinprefabfolder(string path)
    {
        try
        {
            string basefull = Path.GetFullPath(mirander.prefab + "/");
            if (!basefull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basefull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                basefull += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(basefull, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Shows whole-number percent progress in TM each frame until the request finishes, then clears
    /// the text.
    /// </summary>
    IEnumerator DownloadProgress(UnityWebRequestAsyncOperation operation)
    {
        while (operation.isDone == false)
        {
            float progress = operation.progress * 100f;
            TM.text = ((int)progress).ToString() + "%";
            yield return null;
        }
        TM.text = "";
    }
    /// <summary>
    /// Hook for the subsystem's spawn event: it only requests a load and always reports success
    /// with an empty error.
    /// </summary>
    int spawned(out string error)
    {
        coldstart();
        error = "";
        return 0;
    }

    public int loadphase = 0;
    public TextMesh TM;
    string[] scenePath;
    public GameObject main;

    /// <summary>
    /// A value of 1 means a load is requested; FixedUpdate resets it to 0 just before starting the
    /// coroutine.
    /// </summary>
    int pleaseload = 0;
    static int inload = 0;
    static int inloadtime = 0;
    bool loaded = false;
    bool pleaseprocessasobject = false;
    /// <summary>
    /// Becomes 2 after the first camera pass, and 2 is still nonzero, so the camera alignment keeps
    /// running each frame.
    /// </summary>
    int pleaseprocesscamera = 0;
    bool pleaseprocesslights=false;
    GameObject pleasedestroy=null;
    /// <summary>
    /// Set to 1 for root objects; Update retries each frame until the root's substub is found and
    /// then subscribes reset once.
    /// </summary>
    int pleaselinktostub = 0;
    substub sbs;
    List<GameObject> toberactivated = new List<GameObject>();

    /// <summary>
    /// Registers the save hook and adjusts the bundle count for objects that already carry a bundle
    /// reference without being a fresh replacement. It disables the device component that does not
    /// match the object's position: misubdevice on roots, midevice on children. It also points
    /// every property row at this object and attaches the subsystem callbacks.
    /// </summary>
    void Start()
    {
        inloadtime = System.Environment.TickCount;
        loadphase++;
        msystem ms = GetComponent<msystem>();
        if (ms)
        {
            ms.externsave += save;
        }

        if (LoadedAssetBundle != null && !instancereload)
        {
            int idx = 0;
            for (idx = 0; idx < alreadyloadedab.Count; idx++)
            {
                if (LoadedAssetBundle == alreadyloadedab[idx])
                {
                    break;
                }
            }
            if (idx < alreadyloadedab.Count)
            {
                alreadyloadedabcount[idx]++;
            }
        }
        instancereload = false;

        if (transform.parent == null)
        {
            if (GetComponent<misubdevice>())
                GetComponent<misubdevice>().enabled = false;
        }
        else
        {
            if (GetComponent<midevice>())
                GetComponent<midevice>().enabled = false;
        }

        landsdef ld = GetComponent<landsdef>();
        if (ld)
        {
            if (transform.parent == null)
            {
                ld.componentstobesaved = componentstobesaved2;
            }
            else
            {
                ld.componentstobesaved = componentstobesaved;
            }
        }

        for (int i = 0; i < props.Length; i++)
        {
            props[i].go = gameObject;
        }
        for (int i = 0; i < props2.Length; i++)
        {
            props2[i].go = gameObject;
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
        if (transform.parent == null)
        {
            pleaselinktostub = 1;
        }
    }


    /// <summary>
    /// Writes a marker value: 0 when there is no diagnostic resistor, or 8 followed by the resistor
    /// value R.
    /// </summary>
    public bool save(ref byte[] buff)
    {
        diag_resistor dr = GetComponent<diag_resistor>();
        if (null == dr)
        {
            talsaromain.push(ref buff, 0);  //no diag
        }
        else
        {
            talsaromain.push(ref buff, 8);  //diag res
            talsaromain.push(ref buff, dr.R);
        }

        return true;
    }

    void Update()
    {
        if (deferedloadbuff != null)
        {
            diag_resistor dr = GetComponent<diag_resistor>();
            if (null != dr)
            {
                // R is read from the start of the deferred buffer, and only when at least 8 bytes
                // are present. The buffer is cleared either way once the resistor component
                // exists.
                if (deferedloadbuff.Length >= 8)
                {
                    int po=0;
                    talsaromain.pop(ref deferedloadbuff, ref po, ref dr.R);
                    dr.setcolors();
                }
                deferedloadbuff = null;
            }
        }

        if (pleaselinktostub > 0)
        {
            sbs = transform.root.GetComponent<substub>();
            if (sbs)
            {
                if (0 == --pleaselinktostub)
                {
                    sbs.sexternreset += reset;
                }
            }
        }
        if (pleasedestroy)
        {
            Destroy(pleasedestroy);
            pleasedestroy = null;
        }
        // Only when a light named "Replace Directional Light" exists, every light named
        // "Directional Light" is deactivated and remembered so that OnDestroy can reactivate it.
        if (pleaseprocesslights)
        {
            Light[] los = FindObjectsOfType<Light>();
            int i;
            int keeper = -1;
            for (i = 0; i < los.Length; i++)
            {
                if (los[i].name == "Replace Directional Light")
                {
                    keeper = i;
                }
            }
            if (keeper != -1)
            {
                for (i = 0; i < los.Length; i++)
                {
                    if (los[i].name == "Directional Light")
                    {
                        toberactivated.Add(los[i].gameObject);
                        los[i].gameObject.SetActive(false);
                    }
                }
            }
            pleaseprocesslights = false;
        }
        // While physics auto-simulation is on, "Main Camera" takes the position and rotation of
        // the object named "Camera", whose Camera and AudioListener are then disabled. Nothing is
        // changed unless both names are found.
        if ((pleaseprocesscamera!=0)&&(Physics.autoSimulation==true))
        {
            Camera[] cs;
            int keeper = -1;
            int keeper2 = -1;
            cs = FindObjectsOfType<Camera>();
            for (int i = 0; i < cs.Length; i++)
            {
                if (cs[i].name == "Main Camera")
                {
                    keeper = i;
                }
                if (cs[i].name == "Camera")
                {
                    keeper2 = i;
                }
            }

            if ((keeper2 != -1) && (keeper != -1))
            {
                ((cs[keeper]).transform.position) = new Vector3(cs[keeper2].transform.position.x, cs[keeper2].transform.position.y, cs[keeper2].transform.position.z);
                (cs[keeper]).transform.rotation = new Quaternion(cs[keeper2].transform.rotation.x, cs[keeper2].transform.rotation.y, cs[keeper2].transform.rotation.z, cs[keeper2].transform.rotation.w);
                Camera ca = cs[keeper2].gameObject.GetComponent<Camera>();
                if (ca)
                {
                    ca.enabled = false;
                }
                AudioListener ac = cs[keeper2].gameObject.GetComponent<AudioListener>();
                if (ac)
                {
                    ac.enabled = false;
                }
            }
            if ((cs != null) && (keeper2 != -1) && (keeper != -1))
            {
                (cs[keeper]).transform.position = cs[keeper2].transform.position;
            }
            pleaseprocesscamera = 2;
        }
    }

    /// <summary>
    /// Starts the load only when this instance asked for one, no deferred load is pending in
    /// talsaromain, no load is marked as in progress, and the shared deadline has passed.
    /// </summary>
    void FixedUpdate()
    {
        if (pleaseload == 1 && talsaromain.pleaseloaddefered == 0 && inload == 0)
        {
            if (System.Environment.TickCount > inloadtime)
            {
                pleaseload = 0;
                StartCoroutine(DownloadAndCache());
            }
        }
    }
}
