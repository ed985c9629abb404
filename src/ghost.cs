/*
 * Colors an object that leaves a trail and must be spawned under a parent with a Rigidbody. Start
 * applies the color and trail duration and registers editor callbacks with mbs. Update registers
 * network sync and reset with the root substub, and turns the trail back on ten frames after each
 * reset. Network packets carry the local position and rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using AltSDK2.Runtime.IGUI;

public class ghost : MonoBehaviour
{

    /// <summary>
    /// Editor property table; the last two entries expose shapecolor and shapetracktime, and Start
    /// binds each entry to this object.
    /// </summary>
    props.prop[] props = new props.prop[]
    {
        new props.prop{type=typeof(misubdevice), propertyname="subdevicename", name_fr="Nom", name_en="Name", prefabindex=3, linkedpropindex=-1},
        new props.prop{type=typeof(msubsystem), propertyname="visibility", name_fr="Visible", name_en="Visible", prefabindex=2, special=0, linkedpropindex=0},
        new props.prop{type=typeof(Transform), propertyname="localPosition", name_fr="Position (m)", name_en="Position (m)", prefabindex=0, linkedpropindex=-1},
        new props.prop{type=typeof(Transform), propertyname="localRotation", name_fr="Rotation (degrés)", name_en="Rotation (degrees)", prefabindex=0, linkedpropindex=-1},
        new props.prop{type=typeof(Transform), propertyname="localScale", name_fr="Echelle", name_en="Scale", prefabindex=0, special=1, linkedpropindex=3},
        new props.prop{type=typeof(Transform), propertyname="localScale", name_fr="Dimension (m)", name_en="Size (m)", prefabindex=0, special=3, linkedpropindex=2},


        new props.prop{type=typeof(ghost),propertyname="shapecolor",name_fr="Couleur",name_en="Color",prefabindex=6,special = 0,linkedpropindex=0},
        new props.prop{type=typeof(ghost),propertyname="shapetracktime",name_fr="Durée de la trace (s)",name_en="Trail duration (s)", prefabindex=1,special = 0,linkedpropindex=-1}
    };

	props.prop[] getprops()
    {
        return props;
    }

	/// <summary>
	/// Gives the collider the rendered mesh, so raycasts match the shape.
	/// </summary>
	void coldstart()
	{
		MeshFilter meshf = GetComponent<MeshFilter>();
		MeshCollider meshc = GetComponent<MeshCollider>();

		if(meshf && meshc)
			meshc.sharedMesh = meshf.mesh;
	}

	/// <summary>
	/// Returns -1 with a translated message unless the parent exists and has a Rigidbody; otherwise
	/// runs coldstart and returns 0.
	/// </summary>
	int spawned(out string error)
    {
        if (transform.parent == null || transform.parent.GetComponent<Rigidbody>() == null)
        {
            error = language.gettranslation("Cet objet doit avoir un objet parent");
            return -1;
        }
        coldstart();
        error = "";
        return 0;
    }


    void reset()
    {
        inittrail();
    }

    void play()
	{
	}

    void stop()
	{
	}
	
	/// <summary>
	/// Applies the color to the trail effect and, through the shared helper, to this renderer's
	/// material; missing components are skipped.
	/// </summary>
	void setbodycolor(Color32 col)
	{
        TrailsFX.TrailEffect te = GetComponent<TrailsFX.TrailEffect>();

        if(te)
        {
            te.color = col;
            te.colorOverTime.colorKeys[0].color = col;
        }

		Renderer renderer = gameObject.GetComponent<Renderer>();

		if(renderer != null)
		{
            if(renderer.material)
    		    talsaromain.applymatcol(renderer.material, col);
        }
	}

	// Use this for initialization
	void Start()
	{

        // An all-zero shapecolor counts as unset and falls back to initialcolor, so fully
        // transparent black cannot be kept as a chosen color.
        if((shapecolor.r==0) && (shapecolor.g==0) && (shapecolor.b==0) && (shapecolor.a==0) )
        {
            shapecolor = new Color32(initialcolor.r,initialcolor.g,initialcolor.b,initialcolor.a);
        }

		setbodycolor(shapecolor);
		settrailduration();

		landsdef landsdef = GetComponent<landsdef>();
		if(landsdef) landsdef.componentstobesaved = componentstobesaved;

		// il faut repérer le parent le plus haut pour trouver le composant substub
        root = gameObject;
        while (root.transform.parent!=null)
			root = root.transform.parent.gameObject;

		for(int i=0;i<props.Length;i++)
		    props[i].go = gameObject;


        if (mbs)
		{
		    mbs._externinitialize += initialize;
		    mbs._externrefresh    += refresh;

            mbs._externspawned                   += spawned;
            mbs._externcoldstart                 += coldstart;

            mbs._externgetprops                  += getprops;

            mbs._externplay                      += play;
            mbs._externstop                      += stop;
        }
        pleaselinktostub = 1;
    }

    void initialize()
	{
		inittrail();
		setbodycolor(shapecolor);
		settrailduration();
	}
	
	/// <summary>
	/// Turns the trail off and keeps it off for the next ten Update calls, after which starttrail
	/// turns it back on.
	/// </summary>
	void inittrail()
	{
        TrailsFX.TrailEffect te = GetComponent<TrailsFX.TrailEffect>();
        if(te)
        {
            te.enabled = false;
        }

        pleasestarttrail = 10;
	}

    void starttrail()
	{
        TrailsFX.TrailEffect te = GetComponent<TrailsFX.TrailEffect>();
        if(te)
        {
            te.enabled = true;
        }
    }

	void settrailduration()
	{
        TrailsFX.TrailEffect te = GetComponent<TrailsFX.TrailEffect>();
        if(te)
        {
    		te.duration = shapetracktime;
	    }
	}

	void refresh()
	{
		setbodycolor(shapecolor);
		settrailduration();
	}

	// Update is called once per frame
	void Update()
	{

        // Counts down once per frame and calls starttrail only on the step that reaches zero.
        if(pleasestarttrail>0)
        {
            if((--pleasestarttrail)==0)
                starttrail();
        }

 
        if(pleaselinktostub>0)
        {
            // il faut repérer le parent le plus haut pour trouver le composant substub
            root = gameObject;
            while (root.transform.parent!=null)
                root = root.transform.parent.gameObject;
            // Searched each frame until the root has a substub; the callbacks are then added
            // exactly once.
            sbs = root.GetComponent<substub>();
            if(sbs)
            {
                if((--pleaselinktostub)==0)
                {
                    sbs._externgetnetworkpacketlen       += getnetworkpacketlen;
                    sbs._externgetnetworkpacket          += getnetworkpacket;
                    sbs._externreceivenetworkpacket      += receivenetworkpacket;
                    sbs.sexternreset                     += reset;
                }
            }
        }
   }




    public void getnetworkpacketlen(bool forsending, ref int len)
    {
        // 28 bytes: the three position and four rotation values written below.
        len += 7*4;
    }

    public void getnetworkpacket(ref byte[] b)
    {
        talsaromain.push(ref b,transform.localPosition);
        talsaromain.push(ref b, transform.localRotation);
    }

    public void receivenetworkpacket(byte[] b, ref int pos, int len)
    {
        // Skips the read when fewer than 28 bytes remain, leaving pos unchanged; reads position,
        // then rotation, in the order they are written.
        if (len - pos >= 7*4)
        {
            Vector3 v1 = new Vector3();
            talsaromain.pop(ref b, ref pos, ref v1);
            transform.localPosition = new Vector3(v1.x,v1.y,v1.z);
            Quaternion q1 = new Quaternion();
            talsaromain.pop(ref b, ref pos, ref q1);
            transform.localRotation = new Quaternion(q1.x,q1.y,q1.z,q1.w);
        }
    }

    public msubsystem mbs;




	static System.Type[] componentstobesaved = new System.Type[]
	{
		typeof(midevice),
		typeof(misubdevice),
		typeof(msubsystem),
		typeof(Transform),
		typeof(MeshFilter),
        typeof(ghost)
	};

    /// <summary>
    /// Copied to the trail and material color by setbodycolor.
    /// </summary>
    public Color32 shapecolor;
    /// <summary>
    /// Copied to the trail effect's duration by settrailduration.
    /// </summary>
    public float shapetracktime;

    int pleaselinktostub;

    /// <summary>
    /// Frames left before the trail is turned back on; 0 means nothing is pending.
    /// </summary>
    int pleasestarttrail;

    public GameObject root;
    substub sbs;


    /// <summary>
    /// Fallback used by Start when shapecolor is all zero.
    /// </summary>
    public Color32 initialcolor;

}
