/*
 * A Unity component that plugs a device into two hosts through delegate subscription. In Start it
 * hands its save list to a landsdef, if one is present, and registers its spawn check, property
 * table and play reset with the assigned msubsystem. In Update it waits until the root of its
 * hierarchy carries a substub, then subscribes its script-side callbacks to that stub once. Most
 * of those callbacks have empty bodies. Apply refuses calls until importloaded has marked slot 0.
 */
using UnityEngine;
using System.IO.Compression;
using System.Collections.Generic;

using PythonSharp;
using PythonSharp.Language;
using PythonSharp.Exceptions;

public class connection : MonoBehaviour , IFunction
{
    int stat=0;
    int scratchblockid;
    Machine machine=null;
    string[] fname;
    string[] fname2;
    public msubsystem mbs;
    public GameObject root;
    int pleaselinktostub;

    /// <summary>
    /// Component types that Start passes to landsdef as the set to be saved.
    /// </summary>
    private static System.Type[] componentstobesaved = new System.Type[]
        {
            typeof(midevice),
            typeof(misubdevice),
            typeof(msubsystem),
            typeof(Transform),
            typeof(connection)
        };

        /// <summary>
        /// Property table that getprops returns to msubsystem; Start sets each entry's go to this
        /// game object.
        /// </summary>
        [SerializeField] props.prop[] props = new props.prop[]
        {
        new props.prop{
            type=typeof(misubdevice),
            propertyname="subdevicename",
            name_fr = "Nom",
            name_en = "Name",
            prefabindex=3,
            linkedpropindex=-1},

        };

    /// <summary>
    /// Single flag slot; importloaded sets slot 0 to 1 and Apply checks it.
    /// </summary>
    int[] _importloaded = new int[1];
    props.prop[] getprops()
    {
        return props;
    }
    void play()
    {
        stat = 0;
    }
    private void sbvalue(interpretor INTER, uint id, ref iscratch._iS piS, ref bool v, uint pos, uint valuepos)
    {
    }

    private void value(interpretor INTER, uint id, ref iscratch._iS piS, ref double v, uint pos, uint valuepos)
    {
    }
    private void externcycle(interpretor INTER, uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count)
    {
    }
    private void getscratchblockandcats(ref int blkids, ref string cats, ref string blks)
    {       
        scratchblockid = blkids;       
        misubdevice SD = GetComponent<misubdevice>();
    }
    public void getstartprog(ref string startprog,string devicename)
    {
        misubdevice SD = GetComponent<misubdevice>();
    }
    private void addpfunctions(ref Machine _machine, string devicename)
    {
        machine = _machine;
        misubdevice SD = GetComponent<misubdevice>();
    }
   
    /// <summary>
    /// Only pos 0 is in range; any other pos throws IndexOutOfRangeException because the array has
    /// length 1.
    /// </summary>
    private void importloaded( int pos)
    {
        _importloaded[pos] = 1;
    }
    private void getpwords(ref string[] pwords, string devicename)
    {    
        misubdevice SD = GetComponent<misubdevice>();
    }
    /// <summary>
    /// Grows rkeywords by the number of fname entries and fills the new tail, so fname2 must be at
    /// least as long as fname. For example, 5 existing keywords and 2 names resize the array to 7,
    /// and indices 5 and 6 receive n = fname[i] and o = fname2[i]. A null fname leaves rkeywords
    /// unchanged.
    /// </summary>
    private void getrkeywords(ref ipython.keyword[] rkeywords, string devicename)
    {
        if (fname == null)
            return;
        int c = fname.Length;

        if (c > 0)
        {
            System.Array.Resize(ref rkeywords, rkeywords.Length + c);
            for (int i = 0; i < c; i++)
            {
                rkeywords[rkeywords.Length - c + i].o = fname2[i];
                rkeywords[rkeywords.Length - c + i].n = fname[i];
            }
        }
    }
  
    /// <summary>
    /// Throws TypeError until importloaded(0) has run, and returns null for any name or arguments
    /// afterwards.
    /// </summary>
    public object Apply(string name,
        MonoBehaviour MB,
        IContext context,
        IList<object> arguments,
        IDictionary<string, object> namedArguments)
    {
        
        if (_importloaded[0] == 0)
        {
            throw new TypeError("no module imported for " + fname);
        }
        return null;
    }


    /// <summary>
    /// Returns -1 with a translated message when the object has no parent or the parent has no
    /// Rigidbody, and 0 with an empty error otherwise. Both failures report the same message.
    /// </summary>
    int spawned(out string error)
    {
        if (transform.parent == null) { error = language.gettranslation("Cet objet doit avoir un objet parent"); return -1; }
        Rigidbody rb = transform.parent.gameObject.GetComponent<Rigidbody>();
        if (rb == null) { error = language.gettranslation("Cet objet doit avoir un objet parent"); return -1; }
        error = "";
        return 0;
    }
    void fromuis()
    {
    }
    void touis()
    {
    }

    void touis2()
    {
    }

    void setmanu()
    {
    }
    void setauto()
    {
        
    }
    void Start()
    {
        landsdef L = GetComponent<landsdef>();
        if (L)
        {
            L.componentstobesaved = componentstobesaved;
        }
        // Walks up the parent chain to the topmost object.
        root = this.gameObject;
        while (root.transform.parent != null) root = root.transform.parent.gameObject;

        for (int i = 0; i < props.Length; i++)
        {
            props[i].go = gameObject;
        }
        // Registers with msubsystem only when mbs is assigned.
        if (mbs)
        {
            mbs._externspawned += spawned;
            mbs._externgetprops += getprops;
            mbs._externplay += play;
        }

        // Arms a one-shot link that Update performs on the first frame a substub is found.
        pleaselinktostub = 1;
    }

    // Update is called once per frame
    void  Update()
    {

        if (pleaselinktostub > 0)
        {
            // Recomputes the root on each pending frame, so a reparenting after Start is taken
            // into account.
            root = this.gameObject;
            while (root.transform.parent != null) root = root.transform.parent.gameObject;
               substub S = root.GetComponent<substub>();
            if (S)
            {
                // Reaching 0 subscribes once and then disables the check, because += would add
                // every handler again on each later frame.
                if (--pleaselinktostub == 0)
                {
                    S.sexterncycle += externcycle;
                    S.sexternbvalue += sbvalue;
                    S.sexternvalue += value;
                    S.sgetscratchblockandcats += getscratchblockandcats;
                    S.sgetstartprog += getstartprog;
                    S.saddpfunctions += addpfunctions;
                    S.simportloaded += importloaded;
                    S.sgetpwords += getpwords;
                    S.sgetrkeywords += getrkeywords;
                    S.sexterntouis += touis;
                    S.sexterntouis2 += touis2;
                    S.sexternfromuis += fromuis;
                    S.ssetauto += setauto;
                    S.ssetmanu += setmanu;
                }
            }

        }
    }
}
