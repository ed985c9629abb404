/*
 * In Start, registers a spawn check, an empty cold-start hook and a one-entry property list with
 * mbs, and gives a landsdef on the same object the types to save; edit only raises a static flag.
 */
using UnityEngine;
using RLD;

public class scratchinterface : MonoBehaviour
{
    private static System.Type[] componentstobesaved = {
        typeof(misubdevice),
        typeof(msubsystem),
        typeof(scratchinterface),
        typeof(ipython)
    };

    /// <summary>
    /// Single entry linking scratchblockname to an editor action; Start stores this object in its
    /// go field.
    /// </summary>
    private props.prop[] props = {
        new props.prop{ type=typeof(scratchinterface), propertyname="scratchblockname", name_fr="Editer l'interface", name_en="Edit interface", prefabindex=8, special=0, linkedpropindex=0 },

    };

    private props.prop[] getprops()
    {
        return props;
    }

    public ipython IPYforscratckblock;
    public msubsystem mbs;
    public string scratchblockname;

    /// <summary>
    /// Static, so one flag serves every instance; edit sets it, and nothing in this class clears
    /// it.
    /// </summary>
    public static bool pleaseopeninterfaceedit;

    public static void edit()
    {
        pleaseopeninterfaceedit=true;
    }

    void coldstart()
    {
    }

    /// <summary>
    /// Returns -1 with a translated message when the object has no parent, otherwise 0 with an
    /// empty error.
    /// </summary>
    int spawned(out string error)
    {
        if (transform.parent == null)
        {
            error = language.gettranslation("Cet objet doit avoir un objet parent");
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
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
}
