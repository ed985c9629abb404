/*
 * Compiles and runs a game object's script text with the PythonSharp interpreter. The source first
 * has its # comments removed and its dotted library calls renamed to underscore functions, then it
 * is compiled by Parser. It runs in one of two ways: as a Unity coroutine (run sets a flag,
 * FixedUpdate compiles, Corun executes), or as an iterator the caller advances with pythonstep
 * after pythonprepare. Events let other components add functions, extra renames and other data.
 * Errors go through couterr, which stops the script and shows the message with the lexer's error
 * position.
 */
using PythonSharp.Commands;
using PythonSharp.Compiler;
using System.Collections;
using System.Collections.Generic;
using PythonSharp;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using XenStudio.UI;

public class ipython : MonoBehaviour
{
    public string prog = "";
    /// <summary>
    /// Run request: 1 asks FixedUpdate to compile and start, which then sets 2 so this happens
    /// once; stop sets it back to 0.
    /// </summary>
    public int pleaserunpython = 0;
    /// <summary>
    /// Incremented each time a coroutine run finishes.
    /// </summary>
    [NonSerialized]
    public int runpythoncount = 0;
    PythonSharp.Commands.ICommand command;
    /// <summary>
    /// Maximum number of lines cout keeps in the console.
    /// </summary>
    private int maxline = 4;
    public PythonSharp.Machine machine;
    public bool pythonruning = false;
    public bool pythonhasrun = false;
    public TMP_InputField pythonprog;
    IEnumerator coroutine;
    bool checkonly = false;
    public IEnumerator iterator;
    public string gowner;
    public delegate void ip_addpfunctions(ref PythonSharp.Machine machine);
    public event ip_addpfunctions externaddpfunctions;

    /// <summary>
    /// Raises externaddpfunctions with the machine by reference, so handlers can register functions
    /// on it or replace it; nothing happens without handlers.
    /// </summary>
    public void addpfunctions(ref PythonSharp.Machine machine)
    {
        if (externaddpfunctions!=null)
        {
            externaddpfunctions(ref machine);
        }
    }


    public delegate void ip_importloaded(int pos);
    public event ip_importloaded externimportloaded;
    public TMP_InputField sconsole;
    public void importloaded(int pos)
    {
        if (externimportloaded!= null)
        {
            externimportloaded(pos);
        }
    }
    public delegate void ip_getimports(ref string[] imports);
    public event ip_getimports externgetimports;
    /// <summary>
    /// Forwards to externgetimports; without a handler the array is left as passed in.
    /// </summary>
    public void getimports(ref string[] imports)
    {
        if (externgetimports!=null)
        {
            externgetimports(ref imports);
        }
    }
    public delegate void ip_getpwords(ref string[] pwords);
    public event ip_getpwords externgetpwords;
    public void getpwords(ref string[] pwords)
    {
        if (externgetpwords!=null)
        {
            externgetpwords(ref pwords);
        }
    }
    /// <summary>
    /// One rename: every occurrence of o in the source is replaced by n before compiling.
    /// </summary>
    public struct keyword
    {
        public string o;
        public string n;
    }
    public delegate void ip_getrkeywords(ref keyword[] prwords);
    public event ip_getrkeywords externgetrkeywords;
    /// <summary>
    /// Asks handlers for extra renames; replacekeywords leaves rwords null when no handler supplies
    /// any.
    /// </summary>
    public void getrkeywords(ref keyword[] rwords)
    {
        if (externgetrkeywords!=null)
        {

            externgetrkeywords(ref rwords);
        }
    }
    public delegate void ip_getstartprog(ref string startprog);
    public event ip_getstartprog externgetstartprog;
    public void getstartprog(ref string startprog)
    {
        if (externgetstartprog!=null)
        {
            externgetstartprog(ref startprog);
        }
    }
    /// <summary>
    /// Removes every '#' to end-of-line comment but keeps the newline, because the newline clears
    /// the comment state before the append check. A '#' between double quotes is kept. For example,
    /// "x = 1 # c\ny" becomes "x = 1 \ny".
    /// </summary>
    public static void replacecomments(ref string s)
    {
        string rs = "";
        int i;
        bool incomment = false;
        bool instringchar = false;
        for (i=0;i< s.Length;i++)
        {
            if ((incomment == false) && (s[i] =='\"')) instringchar = instringchar ? false : true;
            if ((instringchar == false) && (s[i] == '#')) incomment = true;
            if ((incomment == true)&&(s[i] == '\n')) incomment = false;
            if (incomment == false)
            {
                rs += s[i].ToString();
            }
        }
        s = rs;
    }
    /// <summary>
    /// Dotted calls rewritten to the flat function names the machine is expected to provide.
    /// </summary>
    public static keyword[] keywords = new keyword[] {
new keyword{o= "time.sleep",n="time_sleep"},
new keyword{o= "time.clock",n="time_clock"},
new keyword{o= "random.random",n="random_random"},
new keyword{o= "random.randint",n="random_randint"},
new keyword{o= "adb.addcat",n="adb_addcat"},
new keyword{o= "adb.addregularblk",n="adb_addregularblk"},
new keyword{o= "adb.readvar",n="adb_readvar"},
new keyword{o= "adb.writevar",n="adb_writevar"},
new keyword{o= "adb.isvarexist",n="adb_isvarexist"},
new keyword{o= "adb.addvalueblk",n="adb_addvalueblk"},
new keyword{o= "adb.addbvalueblk",n="adb_addbvalueblk"},
new keyword{o= "adb.addstring",n="adb_addstring"},
new keyword{o= "adb.addvalue",n="adb_addvalue"},
new keyword{o= "adb.addbvalue",n="adb_addbvalue"},
new keyword{o= "adb.addoption",n="adb_addoption"},
new keyword{o= "adb.readprop",n="adb_readprop"},
new keyword{o= "adb.custwritevar",n="adb_custwritevar"},
new keyword{o= "adb.custreadvar",n="adb_custreadvar"},
new keyword{o= "math.atan",n="math_atan"},
new keyword{o= "math.asin",n="math_asin"},
new keyword{o= "math.acos",n="math_acos"},
new keyword{o= "math.tan",n="math_tan"},
new keyword{o= "math.sin",n="math_sin"},
new keyword{o= "math.cos",n="math_cos"},
new keyword{o= "math.sqrt",n="math_sqrt"},
new keyword{o= "keyboard.is_pressed",n="keyboard_is_pressed"}
};
    /// <summary>
    /// Replaces each entry's o text everywhere in s, searching again from the start after each
    /// replacement. The built-in table is applied in order, then the renames supplied by o's
    /// ipython handlers. The search is a plain substring search, so "time.sleep(1)" becomes
    /// "time_sleep(1)".
    /// </summary>
    public static void replacekeywords(GameObject o, ref string s)
    {

        int i = 0;
        while (i < keywords.Length)
        {
            int ch;
            ch = s.IndexOf(keywords[i].o);
            while (ch >= 0)
            {
                s = s.Substring(0, ch) + keywords[i].n + s.Substring(ch + keywords[i].o.Length);
                ch = s.IndexOf(keywords[i].o);
            }
            i++;
           }
        ipython ipr = o.GetComponent<ipython>();
        if (ipr)
        {
            ipython.keyword[] rw=null;
            ipr.getrkeywords(ref rw);
            if (rw!=null)
            {
                i = 0;
                while (i < rw.Length)
                {
                    int ch;
                    // An empty search string would be found at index 0 every time, so the
                    // replacement loop would never end.
                    if ((rw[i].o != null) && (rw[i].o != ""))
                    {

                        ch = s.IndexOf(rw[i].o);
                        while (ch >= 0)
                        {
                            s = s.Substring(0, ch) + rw[i].n + s.Substring(ch + rw[i].o.Length);
                            ch = s.IndexOf(rw[i].o);
                        }
                    }
                    i++;
                }
            }
        }
    }
    /// <summary>
    /// Compiles and starts the program once per run request: fresh machine, added functions,
    /// comment removal, renames, then Parser. On success Corun runs as a coroutine.
    /// </summary>
    public void FixedUpdate()
    {

        if (pleaserunpython == 1)
        {
            pleaserunpython = 2;
            if (pythonprog) pythonprog.readOnly = true;
            StopAllCoroutines();
            machine = new PythonSharp.Machine();

            addpfunctions(ref machine);
            if (prog.Length >= 0)
            {
                string sprog = prog;
                replacecomments(ref sprog);
                replacekeywords(this.gameObject, ref sprog);
                PythonSharp.Compiler.Parser parser = new PythonSharp.Compiler.Parser(this,sprog);
                // Cleared before compiling so couterr can show the error position reported for
                // this compile.
                Lexer.gerrpos = -1;
                try
                {
                    command = parser.CompileCommandList();
                    Lexer.gerrpos = -1;
                    if (command != null)
                    {
                        StartCoroutine("Corun");
                    }
                }
                catch (System.Exception e)
                {
                    // The exception text reads "Type: message" followed by stack lines; the
                    // message is the part between the first ':' and the parser's stack frame.
                    // Without both markers the preprocessed source is shown instead.
                    string es = e.ToString();
                    int dots = es.IndexOf(':');
                    int hsharp = es.IndexOf("at PythonSharp.Compiler.Parser");
                    if (dots > 0 && hsharp > 0)
                    {
                        couterr(es.Substring(dots + 1, hsharp - dots - 1));
                    }
                    else
                    {
                        couterr(sprog);
                    }
                }
            }
        }
    }

    public bool hasprogram()
    {
        if (prog == null) return (false);
        if (prog.Length <= 0) return (false);
        return (true);
    }
    /// <summary>
    /// True only while a non-empty program is set and a run has started without being stopped
    /// since.
    /// </summary>
    public bool isrunning()
    {
        if (!hasprogram()) return (false);
        return pythonhasrun;
    }
    public void run()
    {
        talsaromain.pleaserefreshpanelobject = 10;
        pleaserunpython = 1;
    }
    /// <summary>
    /// Cancels any pending run request, tells the object's msystem that the program stopped,
    /// unlocks the editor and ends every coroutine on this component.
    /// </summary>
    public void stop()
    {
        if (pleaserunpython != 0) pleaserunpython = 0;
        talsaromain.pleaserefreshpanelobject = 10;
        msystem ms = this.gameObject.GetComponent<msystem>();
        if (ms) ms.progmondechange(false);
        pythonhasrun = false;
        if (pythonprog) pythonprog.readOnly = false;
        StopAllCoroutines();
    }
    /// <summary>
    /// Prepares step-by-step execution: compiles like FixedUpdate but sets nocoroutine and keeps
    /// the iterator from Execute instead of starting a coroutine. Returns 0 when an iterator is
    /// ready and -1 otherwise; the caller then advances it with pythonstep.
    /// </summary>
    public int pythonprepare(string owner)
    {
        gowner = owner;
        StopAllCoroutines();
        machine = new PythonSharp.Machine();

        addpfunctions(ref machine);
        if (prog.Length >= 0)
        {
            string sprog = prog;
            replacecomments(ref sprog);
            replacekeywords(this.gameObject, ref sprog);
            PythonSharp.Compiler.Parser parser = new PythonSharp.Compiler.Parser(this,sprog);
            try
            {
                command = parser.CompileCommandList();
                if (command != null)
                {

                    machine.Environment.nocoroutine = true;
                    iterator = command.Execute(this, machine.Environment);
                    if (iterator != null)
                    {
                        return (0);
                    }
                }
            }
            catch (System.Exception e)
            {
                string es = e.ToString();
                int dots = es.IndexOf(':');
                int hsharp = es.IndexOf("at PythonSharp.Compiler.Parser");
                if (dots > 0 && hsharp > 0)
                {
                    couterr(es.Substring(dots + 1, hsharp - dots - 1));
                }
                else
                {
                    couterr(sprog);
                }
            }
        }
        return (-1);

    }
    /// <summary>
    /// With an existing machine, restarts the already compiled command in that machine's
    /// environment, so values stored by earlier runs remain; -1 if Execute throws. Without a
    /// machine it compiles from scratch as pythonprepare does.
    /// </summary>
    public int pythonprepare2(string owner)
    {
        gowner = owner;
        if (machine != null)
        {
            try
            {
                iterator = command.Execute(this, machine.Environment);
            }
            catch (System.Exception)
            {
                return (-1);
            }
            return (0);
        }
        else
        {
            machine = new PythonSharp.Machine();

            addpfunctions(ref machine);
            if (prog.Length >= 0)
            {
                string sprog = prog;
                replacecomments(ref sprog);
                replacekeywords(this.gameObject, ref sprog);
                PythonSharp.Compiler.Parser parser = new PythonSharp.Compiler.Parser(this,sprog);
                try
                {
                    command = parser.CompileCommandList();
                    if (command != null)
                    {

                        machine.Environment.nocoroutine = true;
                        iterator = command.Execute(this, machine.Environment);
                        if (iterator != null)
                        {
                            return (0);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    string es = e.ToString();
                    int dots = es.IndexOf(':');
                    int hsharp = es.IndexOf("at PythonSharp.Compiler.Parser");
                    if (dots > 0 && hsharp > 0)
                    {
                        couterr(es.Substring(dots + 1, hsharp - dots - 1));
                    }
                    else
                    {
                        couterr(sprog);
                    }
                }
            }
            return (-1);
        }
    }
    /// <summary>
    /// Advances the iterator one step and returns 1 if it has more, 0 when finished. Any exception,
    /// including a null iterator, is swallowed and also yields 0.
    /// </summary>
    public int pythonstep()
    {
        int cok = 0;
        try
        {
            if (iterator.MoveNext()) cok = 1;
            else cok = 0;
        }
        catch (System.Exception)
        {
        }

        return (cok);
    }
    /// <summary>
    /// Restarts execution from the beginning with the same compiled command and environment; needs
    /// a previous prepare.
    /// </summary>
    public void pythonreset()
    {
        iterator = command.Execute(this, machine.Environment);
    }
    /// <summary>
    /// Compiles s directly, without comment removal or renames, and makes it the current iterator
    /// in the existing environment. Parse exceptions reach the caller, and a machine must already
    /// exist.
    /// </summary>
    public void pythonexec(string s)
    {
        Parser parser = new Parser(this,s);
        ICommand command = parser.CompileCommandList();
        if (command != null)
        {
            machine.Environment.nocoroutine = true;
            iterator = command.Execute(this, machine.Environment);
        }
    }
    /// <summary>
    /// Coroutine run: clears the console, marks the program running, notifies msystem and waits on
    /// the execution. Afterwards pythonruning is cleared and runpythoncount is incremented, while
    /// pythonhasrun stays true until stop.
    /// </summary>
    private IEnumerator Corun()
    {
        if (sconsole)
        {
            sconsole.text = "";
        }
        pythonruning = true;
        pythonhasrun = true;
        msystem ms = this.gameObject.GetComponent<msystem>();
        if (ms) ms.progmondechange(true);
        CoroutineWithData cd = null;
        try
        {
            // Errors thrown while starting execution are reported with the full exception text
            // when the parser markers are absent; cd then stays null and nothing is awaited.
            cd = new CoroutineWithData(this, command.Execute(this, machine.Environment));
        }
        catch (System.Exception e)
        {
            string es = e.ToString();
            int dots = es.IndexOf(':');
            int hsharp = es.IndexOf("at PythonSharp.Compiler.Parser");
            if (dots > 0 && hsharp > 0)
            {
                couterr(es.Substring(dots + 1, hsharp - dots - 1));
            }
            else
            {
                couterr(es);
            }
        }
        if (checkonly)
        {
            pythonruning = false;
            checkonly = false;
            StopAllCoroutines();
            yield break;
        }
        if (cd != null)
        {
            yield return cd.coroutine;
        }
        pythonruning = false;
        runpythoncount++;
    }
/// <summary>
/// Counts newline characters plus one: "a\nb" gives 2 and "" gives 1.
/// </summary>
int howmanylines(string s)
{
    int i = 1;
    int int1;
    do
    {
        int1 = s.IndexOf('\n');
        if (int1 >= 0)
        {
            i++;
            s = s.Substring(int1 + 1);
        }
    } while (int1 >= 0);
    return (i);
}
/// <summary>
/// Drops everything up to and including the first newline; text without a newline is unchanged.
/// </summary>
void supfirstline(ref string s)
{
    int int1 = s.IndexOf('\n');
    if (int1 >= 0) s = s.Substring(int1 + 1);
}
    /// <summary>
    /// Stops the script, then appends context around Lexer.gerrpos: up to 10 characters before it,
    /// an error marker with the line number, and up to 10 characters after. With gerrpos 25 the
    /// prefix is characters 15-24 and the suffix characters 25-34. A position of 10 or less gives
    /// no prefix, and a negative position gives no context.
    /// </summary>
    public void couterr(string s)
    {
        stop();

        int xerrpos = Lexer.gerrpos;
        int x = 0;
        if (xerrpos > 10) x = 10; else x = 0;
        xerrpos -= x;
        string adderr = (xerrpos >= 0) ? Lexer.tobecompiled.Substring(xerrpos, x) : "";
        adderr += "{ERR, line" + Lexer.gerrline.ToString() + "}";
        if (Lexer.gerrpos >= 0 && Lexer.tobecompiled.Length > Lexer.gerrpos + 10)
        {
            adderr += Lexer.tobecompiled.Substring(Lexer.gerrpos, 10);
        }
        else if (Lexer.gerrpos >= 0 && Lexer.tobecompiled.Length > Lexer.gerrpos)
        {
            adderr += Lexer.tobecompiled.Substring(Lexer.gerrpos);
        }
        s += adderr;
        // Outside the script editor the message appears in a popup titled with the object's
        // msystem display name when there is one. Inside the editor it goes to the console, and
        // the error line is highlighted after converting the 1-based line to 0-based.
        if (talsaromain.inpythonedit == false)
        {
            if (GetComponent<msystem>())
            {
                EasyMessageBox.Show(s, null, GetComponent<msystem>().displayname, null, false, null,
                        "OK", null, null, null
, null, null, null, null, null, null, false, null, null, null,
XenStudio.UI.Buttons.Button1, XenStudio.UI.InAnimationTypes.Popup, null, null, XenStudio.UI.OutAnimationTypes.None, null,
XenStudio.UI.MessageLayout.Horizontal, XenStudio.UI.MultipleCallBehaviours.ShowNewInstance, XenStudio.UI.DragTypes.TitleOnly,
0);
            }
            else
            {
                EasyMessageBox.Show(s, null, null, null, false, null,
                        "OK", null, null, null
, null, null, null, null, null, null, false, null, null, null,
XenStudio.UI.Buttons.Button1, XenStudio.UI.InAnimationTypes.Popup, null, null, XenStudio.UI.OutAnimationTypes.None, null,
XenStudio.UI.MessageLayout.Horizontal, XenStudio.UI.MultipleCallBehaviours.ShowNewInstance, XenStudio.UI.DragTypes.TitleOnly,
0);
            }
        }
        else
        {
            if (sconsole != null)
            {
                sconsole.text = s;
            }
            if (Lexer.gerrline > 0) {
                InGameCodeEditor.CodeEditor.pleasehighlightline = Lexer.gerrline-1;
            }
        }
    }

    /// <summary>
    /// Appends to the console, then removes leading lines until at most maxline remain. Six lines
    /// give two removals, leaving four; a trailing newline counts as starting another line.
    /// </summary>
    public void cout(string s)
    {
        if (sconsole == null) return;
        sconsole.text += s;
        int i = howmanylines(sconsole.text);

        for (int zi = maxline; zi < i; zi++)
        {
            s = sconsole.text;
            supfirstline(ref s);
            sconsole.text = s;
        }
    }

    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
