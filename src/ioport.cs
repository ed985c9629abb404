/*
 * Models a configurable input/output port subdevice. Five flags choose its capabilities, and each
 * enabled one adds, in the fixed order set, setmode, get, setval, getval, one Scratch block, one
 * Python function and one help entry. The block and function dispatchers find their target by
 * walking that same order, so it must stay identical in every method. mode and stat form the
 * shared state read and written by Scratch blocks, Python calls and the UI widgets. Start links
 * the port to its msubsystem, and Update keeps trying until it can register the remaining
 * callbacks on the root's substub.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ioport : MonoBehaviour, PythonSharp.Language.IFunction
{
    /// <summary>
    /// Capability flags, always walked in the order _do, mode block, _di, _ao, _ai when block ids
    /// or function indexes are computed.
    /// </summary>
    public bool _di;
    public bool _do;
    public bool _ai;
    public bool _ao;
    public bool _elec;

    /// <summary>
    /// mode is 0 for input and 1 for output; scripts, Python calls and output widgets change stat
    /// only in mode 1.
    /// </summary>
    int mode;
    /// <summary>
    /// Port value: 0 or 1 for boolean use, any integer for numerical use; the output scrollbar maps
    /// 0..255 onto 0..1.
    /// </summary>
    int stat;
    /// <summary>
    /// First block id assigned by getscratchblockandcats; the port's other blocks follow it
    /// consecutively.
    /// </summary>
    int scratchblockid;
    PythonSharp.Machine machine;
    /// <summary>
    /// Parallel arrays filled by addpfunctions: fname holds the underscore names registered in the
    /// Python environment, fname2 the dotted names; index k is the k-th enabled function.
    /// </summary>
    string[] fname;
    string[] fname2;

    public msubsystem mbs;
    public GameObject root;
    /// <summary>
    /// Set to 1 by Start; Update registers with the root substub when this reaches 0, on the first
    /// frame a substub is found.
    /// </summary>
    int pleaselinktostub;

    public Toggle _do_;
    public Toggle _di_;
    public Scrollbar _ao_;
    public Text _aotxt_;
    public Slider _ai_;
    public Text _aitxt_;

    /// <summary>
    /// Property table handed to the msubsystem: the first row edits the subdevice name on
    /// misubdevice, the five others expose the capability flags.
    /// </summary>
    global::props.prop[] props = new global::props.prop[]
    {
        new global::props.prop { type = typeof(misubdevice), propertyname = "subdevicename", name_fr = "Nom", name_en = "Name", prefabindex = 3, linkedpropindex = -1 },
        new global::props.prop { type = typeof(ioport), propertyname = "_di", name_fr = "Entrée booléenne", name_en = "Boolean input", prefabindex = 2, special = 0u, linkedpropindex = 0 },
        new global::props.prop { type = typeof(ioport), propertyname = "_do", name_fr = "Sortie booléenne", name_en = "Boolean output", prefabindex = 2, special = 0u, linkedpropindex = 0 },
        new global::props.prop { type = typeof(ioport), propertyname = "_ai", name_fr = "Entrée numérique", name_en = "Numerical input", prefabindex = 2, special = 0u, linkedpropindex = 0 },
        new global::props.prop { type = typeof(ioport), propertyname = "_ao", name_fr = "Sortie numérique", name_en = "Numerical output", prefabindex = 2, special = 0u, linkedpropindex = 0 },
        new global::props.prop { type = typeof(ioport), propertyname = "_elec", name_fr = "Connexion électrique", name_en = "Electrical connection", prefabindex = 2, special = 0u, linkedpropindex = 0 }
    };

    /// <summary>
    /// Single flag set by importloaded; Apply throws while it is still 0.
    /// </summary>
    int[] _importloaded = new int[1];

    static Type[] componentstobesaved = new Type[] { typeof(midevice), typeof(misubdevice), typeof(msubsystem), typeof(Transform), typeof(ioport) };

    global::props.prop[] getprops()
    {
        return props;
    }

    void play()
    {
        mode = _di || _ai ? 0 : 1; // a port that can only output has no mode block and stays in output mode
        stat = 0;
    }

    bool hasmodeblock()
    { // a mode selection exists only when the port can be both input and output
        return (_di || _ai) && (_do || _ao);
    }

    void sbvalue(interpretor INTER, uint id, ref iscratch._iS piS, ref bool v, uint pos, uint valuepos)
    {
        // Skips the set and mode blocks to reach the get block; e.g. scratchblockid 10 with _do
        // and a mode block gives id 12.
        int blockid = scratchblockid;
        if (_do) blockid++;
        if (hasmodeblock()) blockid++;
        if (id == blockid)
        {
            v = stat != 0;
        }
    }

    void value(interpretor INTER, uint id, ref iscratch._iS piS, ref double v, uint pos, uint valuepos)
    {
        // Skips set, mode, get and setval blocks; with all five flags and scratchblockid 10 the
        // getval block is id 14.
        int blockid = scratchblockid;
        if (_do) blockid++;
        if (hasmodeblock()) blockid++;
        if (_di) blockid++;
        if (_ao) blockid++;
        if (_ai && id == blockid)
        {
            v = stat;
        }
    }

    /// <summary>
    /// Executes a command block: each enabled command compares its id with id, and blockid also
    /// steps past the get block, which is a value block with no command.
    /// </summary>
    void externcycle(interpretor INTER, uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count)
    {
        int blockid = scratchblockid;
        if (_do)
        {
            if (id == blockid)
            {
                // Continues with the following block when there is one.
                if (next != -1) tobeactivated = next;
                if (mode == 1)
                {
                    // In input mode the value on the block is ignored; otherwise the computed
                    // value is truncated to int.
                    stat = (int)INTER.computevalue(ref piS, (uint)count, 1u);
                }
                // The block entry is reset to 0 through a local copy that is then stored back into
                // piS._iSis.
                iscratch._iSi block = piS._iSis[count];
                INTER.setstat(ref block.stat, 0);
                piS._iSis[count] = block;
            }
            blockid++;
        }
        if (hasmodeblock())
        {
            if (id == blockid)
            {
                if (next != -1) tobeactivated = next;
                // pccvalues[1] equal to 0 selects input; any other value selects output.
                mode = piS._iSis[count].pccvalues[1] == 0 ? 0 : 1;
                iscratch._iSi block = piS._iSis[count];
                INTER.setstat(ref block.stat, 0);
                piS._iSis[count] = block;
            }
            blockid++;
        }
        if (_di) blockid++;
        if (_ao)
        {
            if (id == blockid)
            {
                if (next != -1) tobeactivated = next;
                if (mode == 1)
                {
                    stat = (int)INTER.computevalue(ref piS, (uint)count, 1u);
                }
                iscratch._iSi block = piS._iSis[count];
                INTER.setstat(ref block.stat, 0);
                piS._iSis[count] = block;
            }
            blockid++;
        }
    }

    /// <summary>
    /// Appends the header kind#2#id# with the id in lowercase hex, after a CRLF when blocks already
    /// exist; e.g. regular and 26 give regular#2#1a#.
    /// </summary>
    static void beginblock(ref string blks, string kind, int blkid)
    {
        if (blks.Length > 0) blks += "\r\n";
        blks += kind + "#2#" + blkid.ToString("x") + "#";
    }

    void getscratchblockandcats(ref int blkids, ref string cats, ref string blks)
    {
        // Records this port's first id and advances blkids once per enabled block; the order below
        // sets the offsets that sbvalue, value and externcycle recompute.
        scratchblockid = blkids;
        misubdevice sub = GetComponent<misubdevice>();
        string subname = null;
        if (sub != null && !string.IsNullOrEmpty(sub.subdevicename))
        {
            subname = talsaromain.tolanguagespecific2(sub.subdevicename);
        }

        if (_do)
        {
            beginblock(ref blks, "regular", blkids);
            blks += language.gettranslation("Met le port");
            if (subname != null) blks += " " + subname;
            blks += " " + language.gettranslation("à") + " {V[0;1]:1}";
            blks += "#f06080#f0bf00";
            blkids++;
        }
        if (hasmodeblock())
        {
            beginblock(ref blks, "regular", blkids);
            blks += language.gettranslation("Défini le port");
            if (subname != null) blks += " " + subname;
            blks += " " + language.gettranslation("comme") + " {V[" + language.gettranslation("Entrée") + ";" + language.gettranslation("Sortie") + "]:" + language.gettranslation("Sortie") + "}";
            blks += "#f06080#f0bf00";
            blkids++;
        }
        if (_di)
        {
            beginblock(ref blks, "bvalue", blkids);
            blks += language.gettranslation("Etat du port");
            if (subname != null) blks += " " + language.gettranslation("pour") + " " + subname;
            blks += "#706025#e6bf4c";
            blkids++;
        }
        if (_ao)
        {
            beginblock(ref blks, "regular", blkids);
            blks += language.gettranslation("Met le port");
            if (subname != null) blks += " " + subname;
            blks += " " + language.gettranslation("à la valeur") + " {V}";
            blks += "#f06080#f0bf00";
            blkids++;
        }
        if (_ai)
        {
            beginblock(ref blks, "value", blkids);
            blks += language.gettranslation("Valeur du port");
            if (subname != null) blks += " " + language.gettranslation("pour") + " " + subname;
            blks += "#706025#e6bf4c";
            blkids++;
        }
    }

    string pythonclassname()
    { // python class name of the subdevice, always built in english; null without a subdevice name
        misubdevice sub = GetComponent<misubdevice>();
        if (sub != null && sub.subdevicename != null && sub.subdevicename.Length > 0)
        {
            string previouslang = language.newlang;
            language.newlang = "en";
            // newlang is restored right after, so the global language setting is unchanged for
            // callers.
            string classname = substub.nametopythonclass(talsaromain.tolanguagespecific2(sub.subdevicename));
            language.newlang = previouslang;
            return classname;
        }
        return null;
    }

    /// <summary>
    /// Appends one Python comment line per enabled function showing its call form, e.g. "#
    /// dev.cls.get()" for device dev and class cls.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
        string classname = pythonclassname();
        string prefix = "# " + devicename + ".";
        if (classname != null) prefix += classname + ".";

        if (_do)
        {
            startprog += prefix + "set" + "(<stat (true or false)>)\n";
        }
        if (hasmodeblock())
        {
            startprog += prefix + "setmode" + "(<0 for input or 1 for output)>)\n";
        }
        if (_di)
        {
            startprog += prefix + "get" + "()\n";
        }
        if (_ao)
        {
            startprog += prefix + "setval" + "(<value>)\n";
        }
        if (_ai)
        {
            startprog += prefix + "getval" + "()\n";
        }
    }

    /// <summary>
    /// Grows fname and fname2 by one entry and registers this object under the underscore name;
    /// Apply later matches the name it receives against fname. Example: device d, class c, function
    /// get gives d_c_get and d.c.get, or d_get and d.get without a class.
    /// </summary>
    void addpfunction(ref int count, string classname, string devicename, string function)
    {
        if (count == 0)
        {
            fname = new string[1];
            fname2 = new string[1];
        }
        else
        {
            Array.Resize(ref fname, count + 1);
            Array.Resize(ref fname2, count + 1);
        }
        fname[count] = "";
        fname2[count] = "";
        if (classname != null)
        {
            fname[count] = classname + "_";
            fname2[count] = classname + ".";
        }
        fname[count] += function;
        fname2[count] += function;
        fname[count] = devicename + "_" + fname[count];
        fname2[count] = devicename + "." + fname2[count];
        machine.environment.SetValue(fname[count], this);
        count++;
    }

    void addpfunctions(ref PythonSharp.Machine _machine, string devicename)
    {
        // count starts at 0, so each call recreates the arrays instead of extending them.
        int count = 0;
        machine = _machine;
        string classname = pythonclassname();
        if (_do) addpfunction(ref count, classname, devicename, "set");
        if (hasmodeblock()) addpfunction(ref count, classname, devicename, "setmode");
        if (_di) addpfunction(ref count, classname, devicename, "get");
        if (_ao) addpfunction(ref count, classname, devicename, "setval");
        if (_ai) addpfunction(ref count, classname, devicename, "getval");
    }

    void importloaded(int pos)
    {
        _importloaded[pos] = 1;
    }

    /// <summary>
    /// Appends two entries: the call with an example, then the call with help text, French when
    /// newlang is fr and English otherwise.
    /// </summary>
    static void addpword(ref string[] pwords, string call, string example, string help_fr, string help_en)
    {
        Array.Resize(ref pwords, pwords.Length + 2);
        pwords[pwords.Length - 2] = call + example;
        if (language.newlang == "fr")
        {
            pwords[pwords.Length - 1] = call + help_fr;
        }
        else
        {
            pwords[pwords.Length - 1] = call + help_en;
        }
    }

    void getpwords(ref string[] pwords, string devicename)
    {
        string classname = pythonclassname();
        string prefix = devicename + ".";
        if (classname != null) prefix += classname + ".";

        if (_do)
        {
            addpword(ref pwords, prefix + "set", "(true)",
                "(<état (true ou false)>)\nParamètre: défini l'état vrai ou faux",
                "(<stat (true or false)>)\nArgument: set stat true or false");
        }
        if (hasmodeblock())
        {
            addpword(ref pwords, prefix + "setmode", "(1)",
                "(<mode (0 ou 1)>)\nParamètre: défini le mode : 0 pour entrée, 1 pour sortie",
                "(<mode)>)\nArgument: set mode: 0=input, 1=output");
        }
        if (_di)
        {
            addpword(ref pwords, prefix + "get", "()",
                "()\nParamètre: aucun, lit l'état booléen",
                "()\nArgument: none, read boolean stat");
        }
        if (_ao)
        {
            addpword(ref pwords, prefix + "setval", "(0)",
                "(<valeur)>)\nParamètre: envoie une valeur numérique sur le port",
                "(<value)>)\nArgument: send numerical value to the port");
        }
        if (_ai)
        {
            addpword(ref pwords, prefix + "getval", "()",
                "()\nParamètre: aucun, lit la valeur numérique",
                "()\nArgument: none, read numerical value");
        }
    }

    /// <summary>
    /// Appends one keyword per registered function, pairing the dotted name o with the underscore
    /// name n; nothing is added before addpfunctions has run.
    /// </summary>
    void getrkeywords(ref ipython.keyword[] rkeywords, string devicename)
    {
        if (fname == null) return;
        int count = fname.Length;
        if (count > 0)
        {
            Array.Resize(ref rkeywords, rkeywords.Length + count);
            for (int i = 0; i < count; i++)
            {
                rkeywords[rkeywords.Length - count + i].o = fname2[i];
                rkeywords[rkeywords.Length - count + i].n = fname[i];
            }
        }
    }

    /// <summary>
    /// Rejects a null positional list, a count other than one, or any named argument.
    /// </summary>
    static void checkoneargument(string name, IList<object> arguments, IDictionary<string, object> namedArguments)
    {
        if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
        {
            throw new PythonSharp.Exceptions.TypeError(name + " expect 1 argument");
        }
    }

    /// <summary>
    /// A null positional list counts as no arguments here.
    /// </summary>
    static void checknoargument(string name, IList<object> arguments, IDictionary<string, object> namedArguments)
    {
        if ((arguments != null && arguments.Count != 0) || (namedArguments != null && namedArguments.Count != 0))
        {
            throw new PythonSharp.Exceptions.TypeError(name + " expect no argument");
        }
    }

    public object Apply(string name, MonoBehaviour MB, PythonSharp.Language.IContext context, IList<object> arguments, IDictionary<string, object> namedArguments)
    {
        if (_importloaded[0] == 0)
        {
            throw new PythonSharp.Exceptions.TypeError("no module imported for " + fname);
        }
        // index follows fname's layout: it advances once per enabled function, whether or not that
        // function matched.
        int index = 0;
        if (_do)
        {
            if (name == fname[index])
            {
                checkoneargument(name, arguments, namedArguments);
                if (mode == 1)
                {
                    bool flag;
                    int number;
                    // The argument is parsed from its string form: a boolean first, then an
                    // integer where any nonzero value means 1; anything else leaves stat
                    // unchanged.
                    if (bool.TryParse(arguments[0].ToString(), out flag))
                    {
                        stat = flag ? 1 : 0;
                    }
                    else if (int.TryParse(arguments[0].ToString(), out number))
                    {
                        stat = number == 0 ? 0 : 1;
                    }
                }
            }
            index++;
        }
        if (hasmodeblock())
        {
            if (name == fname[index])
            {
                checkoneargument(name, arguments, namedArguments);
                int newmode;
                // A non-integer argument leaves newmode at 0, which puts the port in input mode;
                // any integer is stored as is.
                int.TryParse(arguments[0].ToString(), out newmode);
                mode = newmode;
            }
            index++;
        }
        if (_di)
        {
            if (name == fname[index])
            {
                checknoargument(name, arguments, namedArguments);
                // Returns 0 or 1 whatever the numeric value of stat.
                return stat == 0 ? 0 : 1;
            }
            index++;
        }
        if (_ao)
        {
            if (name == fname[index])
            {
                checkoneargument(name, arguments, namedArguments);
                if (mode == 1)
                {
                    int number;
                    // Only integer text is accepted; e.g. 3.5 fails to parse and stat keeps its
                    // value.
                    if (int.TryParse(arguments[0].ToString(), out number))
                    {
                        stat = number;
                    }
                }
            }
            index++;
        }
        if (_ai)
        {
            if (name == fname[index])
            {
                checknoargument(name, arguments, namedArguments);
                return stat;
            }
            index++;
        }
        // Unmatched names, like the set, setmode and setval calls, return null.
        return null;
    }

    /// <summary>
    /// The port must sit under a parent that has a Rigidbody; otherwise it returns -1 with a
    /// translated message, else 0 and an empty error.
    /// </summary>
    int spawned(out string error)
    {
        if (transform.parent == null || transform.parent.gameObject.GetComponent<Rigidbody>() == null)
        {
            error = language.gettranslation("Cet objet doit avoir un objet parent");
            return -1;
        }
        error = "";
        return 0;
    }

    /// <summary>
    /// Reads the widgets in manual mode: in output mode the scrollbar wins over the toggle, scaled
    /// to 0..255 (0.5 gives 127); in input mode the slider or input toggle is read.
    /// </summary>
    void fromuis()
    {
        if (mode == 1)
        {
            if (_ao)
            {
                stat = (int)(_ao_.value * 255f);
                return;
            }
            if (_do)
            {
                stat = _do_.isOn ? 1 : 0;
            }
        }
        else
        {
            if (_ai)
            {
                stat = (int)_ai_.value;
                _aitxt_.text = stat.ToString();
                return;
            }
            stat = _di_.isOn ? 1 : 0;
        }
    }

    void touis()
    {
        // Only widgets matching both the current mode and an enabled capability are shown.
        _di_.gameObject.SetActive(mode == 0 && _di);
        _ai_.gameObject.SetActive(mode == 0 && _ai);
        _do_.gameObject.SetActive(mode == 1 && _do);
        _ao_.gameObject.SetActive(mode == 1 && _ao);
        // The output widgets are written only in automatic mode: in manual mode setmanu enables
        // them and fromuis reads them. The scrollbar is enabled for a moment so the value can be
        // set, then its previous enabled state is restored.
        if (!_do_.enabled) _do_.isOn = stat != 0;
        bool aoenabled = _ao_.enabled;
        _ao_.enabled = true;
        if (!aoenabled) _ao_.value = stat / 255f;
        _ao_.enabled = aoenabled;
        _aotxt_.text = stat.ToString();
        _aitxt_.text = stat.ToString();
        // In input mode stat is then refreshed from the slider, or from the input toggle when
        // there is no numerical input.
        if (mode == 0)
        {
            if (_ai)
            {
                _ai_.enabled = true;
                stat = (int)_ai_.value;
                return;
            }
            stat = _di_.isOn ? 1 : 0;
        }
    }

    void touis2()
    {
        touis();
    }

    /// <summary>
    /// Enabled output widgets mean manual mode: touis stops overwriting them and fromuis takes
    /// their values.
    /// </summary>
    void setmanu()
    {
        _do_.enabled = true;
        _ao_.enabled = true;
    }

    void setauto()
    {
        _do_.enabled = false;
        _ao_.enabled = false;
    }

    /// <summary>
    /// Walks up to the topmost transform of the hierarchy.
    /// </summary>
    void findroot()
    {
        root = gameObject;
        while (root.transform.parent != null)
        {
            root = root.transform.parent.gameObject;
        }
    }

    /// <summary>
    /// Links to the msubsystem immediately, while the substub link is left to Update, which retries
    /// until the root carries a substub.
    /// </summary>
    void Start()
    {
        landsdef lands = GetComponent<landsdef>();
        if (lands)
        {
            lands.componentstobesaved = componentstobesaved;
        }
        findroot();
        // Each property row is bound to this game object.
        for (int i = 0; i < props.Length; i++)
        {
            props[i].go = gameObject;
        }
        if (mbs)
        {
            mbs._externspawned += new msubsystem.externspawned(spawned);
            mbs._externgetprops += new msubsystem.externgetprops(getprops);
            mbs._externplay += new msubsystem.externplay(play);
        }
        pleaselinktostub = 1;
    }

    void Update()
    {
        if (pleaselinktostub > 0)
        {
            // The root is recomputed each frame, so a parent change after Start is followed.
            findroot();
            substub stub = root.GetComponent<substub>();
            if (stub)
            {
                pleaselinktostub--;
                if (pleaselinktostub == 0)
                {
                    stub.sexterncycle += new substub.ips_externcycle(externcycle);
                    stub.sexternbvalue += new substub.ips_externbvalue(sbvalue);
                    stub.sexternvalue += new substub.ips_externvalue(value);
                    stub.sgetscratchblockandcats += new substub.ips_getscratchblocksandcats(getscratchblockandcats);
                    stub.sgetstartprog += new substub.ips_getstartprog(getstartprog);
                    stub.saddpfunctions += new substub.ips_addpfunctions(addpfunctions);
                    stub.simportloaded += new substub.ips_importloaded(importloaded);
                    stub.sgetpwords += new substub.ips_getpwords(getpwords);
                    stub.sgetrkeywords += new substub.ips_getrkeywords(getrkeywords);
                    stub.sexterntouis += new substub.ips_externtouis(touis);
                    stub.sexterntouis2 += new substub.ips_externtouis2(touis2);
                    stub.sexternfromuis += new substub.ips_externfromuis(fromuis);
                    stub.ssetauto += new substub.ips_externsetauto(setauto);
                    stub.ssetmanu += new substub.ips_externsetmanu(setmanu);
                }
            }
        }
    }
}
