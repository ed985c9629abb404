/*
 * Runs one interpreter pass over a block program and carries messages between msystem components.
 * is_cycle walks the block list in order. Idle key-hat blocks are armed on a key edge. Each block
 * at stat 2 is executed and hands control to a follower, which is marked 1 and then promoted to 2
 * in the same pass. Ids with built-in behaviour are handled here; ids from 0x20000000 to
 * 0x2FFFFFFF run the first Python program through IPY and AdbFunction.gvarp, and other ids go to
 * the extern events. Broadcast blocks use sendmsg, and getmsgin/getnbmsgin read the queue of this
 * object's msystem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PythonSharp;
using PythonSharp.Functions;


public partial class interpretor : MonoBehaviour
{
    /// <summary>
    /// Program run by FixedUpdate; is_cycle and the evaluation methods receive it by ref, so their
    /// changes land here.
    /// </summary>
    public iscratch._iS myiS;
    /// <summary>
    /// Raised by is_cycle for a ready block whose id it has no case for. The handler may set
    /// tobeactivated to the index of the block to hand control to, or leave it at -1; next is the
    /// block's follower and count its index.
    /// </summary>
    public delegate void is_externcycle(uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count);
    public event is_externcycle externcycleevent;
    /// <summary>
    /// Raised when control passes to a block that gets no activation handling here; tobeactivated
    /// holds the activated index, while next and count describe the block that passed control.
    /// </summary>
    public delegate void is_externcycleonactivation(uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count);
    public event is_externcycleonactivation externcycleeventonactivation;
    /// <summary>
    /// Lets is_getdebuginfo obtain text for block ids it has no case for; the handler writes into
    /// result.
    /// </summary>
    public delegate void is_externdebuginfos(uint id, ref List<iscratch._iSi> piS, uint pos, ref string result);
    public event is_externdebuginfos externdebuginfosevent;
    /// <summary>
    /// Supplies numbers for reporter ids that computevalue has no case for; pos is the reporter
    /// block and valuepos the slot index being evaluated.
    /// </summary>
    public delegate void is_externvalue(uint id, ref iscratch._iS piS, ref double v, uint pos, uint valuepos);
    public event is_externvalue externvalueevent;
    /// <summary>
    /// Same role for computebvalue; the handler's bool becomes 1 or 0.
    /// </summary>
    public delegate void is_externbvalue(uint id, ref iscratch._iS piS, ref bool v, uint pos, uint valuepos);
    public event is_externbvalue externbvalueevent;


    /// <summary>
    /// When true, getmsgin returns a message without removing it. isvaluestring sets it while
    /// probing, so checking a value's type does not consume a message.
    /// </summary>
    private bool donterasemsg = false;

    /// <summary>
    /// Static line buffer for keyboard input: Update edits it only while it is not null, and sets
    /// ebi when Enter ends the line.
    /// </summary>
    public static string inputstring = null;
    public ipython IPY;

    /// <summary>
    /// Prefix test: true when s begins with model. Example: model "arm" matches "arm2" but not
    /// "ar"; an empty model matches any s.
    /// </summary>
    bool isnamematch(string s, string model)
    {
        if (model.Length > s.Length)
            return false;
        if (s.Substring(0, model.Length) == model)
            return true;
        return false;
    }
    /// <summary>
    /// Queues data, tagged with this object's displayname, on every msystem returned by
    /// FindObjectsOfType whose displayname begins with s; an empty s matches all of them. A
    /// receiver whose queue already holds maxmsgqueue entries drops the message without notice.
    /// </summary>
    void sendmsg(string data, string s)
    {
        bool generalmsg = false;
        if (s.Length == 0)
            generalmsg = true;
        msystem[] tmodels = FindObjectsOfType<msystem>();
        msystem me = GetComponent<msystem>();
        for (int k = 0; k < tmodels.Length; k++)
        {
            if (((tmodels[k] != me) && (generalmsg)) || (isnamematch(tmodels[k].displayname, s)))
            {
                if (tmodels[k].msgdatas.Count < maxmsgqueue)
                {
                    tmodels[k].msgdatas.Add(data);
                    // msgfrom is kept parallel to msgdatas, so getmsgin can filter by sender at
                    // the same index.
                    tmodels[k].msgfrom.Add(me.displayname);
                }
            }
        }
        return;
    }
    /// <summary>
    /// Returns the oldest message in this object's queue whose sender name begins with s, or from
    /// any sender when s is empty.
    /// </summary>
    string getmsgin(string s)
    {
        bool generalmsg = false;
        if (s.Length == 0)
            generalmsg = true;
        msystem me = GetComponent<msystem>();
        // Returned unchanged when nothing matches; computevalue's webGetMsg parses it to 0.
        string result = "$no msg$";
        // The loop stops at the first match, so the oldest matching entry is returned and only
        // that entry is removed.
        for (int k = 0; k < me.msgdatas.Count; k++)
        {
            if (generalmsg || isnamematch(me.msgfrom[k], s))
            {
                result = me.msgdatas[k];
                if (donterasemsg == false)
                {
                    // RemoveAt shifts the later entries down; the loop stops right after.
                    me.msgdatas.RemoveAt(k);
                    me.msgfrom.RemoveAt(k);
                }
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Counts the messages getmsgin could return for the same filter, without removing any.
    /// </summary>
    int getnbmsgin(string s)
    {
        bool generalmsg = false;
        if (s.Length == 0)
            generalmsg = true;
        msystem me = GetComponent<msystem>();
        int result = 0;
        for (int k = 0; k < me.msgdatas.Count; k++)
        {
            if (generalmsg || isnamematch(me.msgfrom[k], s))
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Runs one pass over the block list. Each block keeps a stat: 0 idle, 2 ready to execute, 1
    /// just activated. A ready block executes and usually drops to 0 and names a follower; waits,
    /// unmet conditions and Python blocks may instead stay at 2. The follower is set to 1 and then
    /// every 1 is promoted to 2. Because the scan continues upward, a follower with a higher index
    /// runs later in this same pass, while one with a lower index, such as a loop head, waits for
    /// the next pass.
    /// </summary>
    private void is_cycle(ref iscratch._iS piS, ref int first, ref int lastpfc)
    {
        msystem mym = gameObject.GetComponent<msystem>();
        talsaromain.scratchcycles++;
        int k = 0;
        int n = piS._iSis.Count;
        // Every time check in this pass uses this single tick value, in milliseconds.
        int tc = Environment.TickCount;
        for (k = 0; k < n; k++)
        {
            // stat is read before any change, so a key hat armed below at stat 0 executes only on
            // the next pass.
            iscratch._iSi iSi = piS._iSis[k];
            int blockafter = (int)iSi.next;
            Int32 stat = (int)iSi.stat;
            if (stat == 0)
            {
                uint idblock = iSi.id;

                // Key hats fire on an edge: the key reads pressed now and was not pressed at the
                // end of the previous pass. ki is the option index chosen at warm-up; -1, meaning
                // no matching option, never fires.
                if (idblock == 0x6000002) /*whenkeypressed */
                {
                    int ki = piS._iSis[k].pccvalues[1];
                    // remotenum -1 reads the local keystats; any other value reads that row of
                    // talsaromain.remotekeystats.
                    if (mym.remotenum == -1)
                    {
                        if ((ki >= 0) && (keystats.keystat[ki] != 0) && (lastkeystat[ki] == 0))
                        {
                            iscratch._iSi ciSi = piS._iSis[k];
                            setstat(ref ciSi.stat, 2);
                            piS._iSis[k] = ciSi;
                        }
                    }
                    else 
                    {
                        if ((ki >= 0) && (talsaromain.remotekeystats[mym.remotenum, ki] != 0) && (lastkeystat[ki] == 0))
                        {
                            iscratch._iSi ciSi = piS._iSis[k];
                            setstat(ref ciSi.stat, 2);
                            piS._iSis[k] = ciSi;
                        }
                    }
                }
                // Release is the opposite edge: up now, down at the end of the previous pass.
                if (idblock == 0x6000003) /*whenkeyreleased */
                {
                    int ki = piS._iSis[k].pccvalues[1];
                    if (mym.remotenum == -1)
                    {
                        if ((ki >= 0) && (keystats.keystat[ki] == 0) && (lastkeystat[ki] != 0))
                        {
                            iscratch._iSi ciSi = piS._iSis[k];
                            setstat(ref ciSi.stat, 2);
                            piS._iSis[k] = ciSi;
                        }
                    }
                    else 
                    {
                        if ((ki >= 0) && (talsaromain.remotekeystats[mym.remotenum, ki] == 0) && (lastkeystat[ki] != 0))
                        {
                            iscratch._iSi ciSi = piS._iSis[k];
                            setstat(ref ciSi.stat, 2);
                            piS._iSis[k] = ciSi;
                        }
                    }
                }
            }

            // Execution of a ready block; tobeactivated collects the index of the block to hand
            // control to, with -1 meaning none.
            if (stat == 2)
            {
                int tobeactivated = -1;
                uint idblock = piS._iSis[k].id;

                // These ids run the first Python program with mode set to the id minus 0x20000000;
                // for example 0x20000003 gives mode 3. When there is no program, nothing runs and
                // the block stays at stat 2.
                if (idblock >= 0x20000000 && idblock < 0x30000000)
                {
                    if (_pythonprogs.Count > 0)
                    {
                        uint ri = idblock - 0x20000000 - 1;
                        // Each slot becomes a numeric argument: its option index when the slot
                        // matched a dropdown option at warm-up, otherwise its evaluated number.
                        int i, n2 = piS._iSis[k].values.Count;
                        double[] pp = new double[128];
                        for (i = 0; i < n2; i++)
                        {
                            if (piS._iSis[k].pccvalues[i] != -1)
                                pp[i] = piS._iSis[k].pccvalues[i];
                            else
                                pp[i] = computevalue(ref piS, (uint)k, (uint)i);
                        }
                        // argN (N = slot + 1) takes the slot's text when that text is nonempty and
                        // the slot is not an option; otherwise it takes the number from pp. A
                        // literal "5" is passed as "5" either way, and an option at index 2 is
                        // passed as "2".
                        for (i = 0; i < n2; i++)
                        {
                            string s = computestrvalue(ref piS, (uint)k, (uint)i);
                            if ((s != null) && (s != "") && (piS._iSis[k].pccvalues[i] == -1))                                
                                AdbFunction.gvarp["arg" + (i + 1).ToString()] = s;
                            else
                                AdbFunction.gvarp["arg" + (i + 1).ToString()] = pp[i].ToString();
                        }
                        IPY.prog = _pythonprogs[0];
                        AdbFunction.gvarp["curtime"] = ((double)Environment.TickCount / 1000.0d).ToString();
                        AdbFunction.gvarp["mode"] = ((uint)(1 + ri)).ToString();
                        // gotonext starts at 1; the script can set it to 0 to keep this block at
                        // stat 2, so it runs again on the next pass.
                        AdbFunction.gvarp["gotonext"] = ((double)1.0).ToString();
                        if (IPY.pythonprepare2("regularblock of " + piS._iSis[k].name) == 0)
                        {
                            // pythonstep is called until it returns 0; an exception from one step
                            // is logged and stepping goes on.
                            while (true)
                            {
                                try
                                {
                                    if (IPY.pythonstep() == 0)
                                        break;
                                }
                                catch (Exception wx)
                                {
                                    Debug.LogError(wx);
                                }
                            }
                        }
                        IPY.prog = "";

                        double gotonext = 0.0;
                        // A value that does not parse counts as 0, so the block also stays ready.
                        Double.TryParse(AdbFunction.gvarp["gotonext"], out gotonext);
                        if (gotonext != 0.0d)
                        {
                            if (blockafter != -1)
                                tobeactivated = blockafter;

                            iscratch._iSi ciSi = piS._iSis[k];
                            setstat(ref ciSi.stat, 0);
                            piS._iSis[k] = ciSi;
                        }
                    }
                }
                else
                {
                    // The assignment happened when this block was activated, further down;
                    // executing it only moves on.
                    if (idblock == 0x10000000 /*data_setvariable*/)
                    {
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x0FFF0020 /*broadcast */)
                    {
                        // Slot 1 is the message and slot 3 the receiver name prefix.
                        sendmsg(computestrvalue(ref piS, (uint)k, 1), computestrvalue(ref piS, (uint)k, 3));
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;

                    }
                    else if (idblock == 0x0FFF0001 /*webOpenMiniconsole */)
                    {
                        // Unity's bool test on mym skips the call when the component is missing or
                        // destroyed.
                        if (mym)
                            mym.openminiconsole();
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x0FFF0002 /*webCloseMiniconsole */)
                    {
                        if (mym)
                            mym.closeminisconsole();
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x0FFF0003 /*webPrintMiniconsole */)
                    {
                        if (mym)
                        {
                            string value = computestrvalue(ref piS, (uint)k, 1);
                            if ((value != null) && (value.Length > 0))
                            {
                                // Text wrapped in double quotes is printed without them, so
                                // "\"hi\"" prints hi. Empty text falls back to the number with
                                // four decimals, so 2.5 prints 2.5000.
                                if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                                {
                                    value = value.Substring(1, value.Length - 2);
                                }
                                mym.printminiconsole(value);
                            }
                            else
                            {
                                double v = computevalue(ref piS, (uint)k, 1);
                                mym.printminiconsole(v.ToString("0.0000"));
                            }
                        }
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x3000001 /*pythonprints */)
                    {
                        // This block is marked done before its text is read; the text goes to
                        // iseditor.cout with the same quote stripping as the miniconsole print.
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                        string value = computestrvalue(ref piS, (uint)k, 1);
                        if ((value != null) && (value.Length > 0))
                        {
                            if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                            {
                                value = value.Substring(1, value.Length - 2);
                            }
                            iseditor.cout(value);
                        }
                    }
                    else if (idblock == 0x6000001 /*whenflagclicked */)
                    {
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;

                    }
                    else if (idblock == 0x6000002 /*whenkeypressed */)
                    {
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x6000003 /*whenkeypressedrelease */)
                    {
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x7000005 /*controlwaituntil */)
                    {
                        // Stays at stat 2 and re-tests slot 1 on every pass until the condition is
                        // nonzero.
                        if (computebvalue(ref piS, (uint)k, 1) != 0)
                        {
                            if (blockafter != -1)
                                tobeactivated = blockafter;
                            iscratch._iSi ciSi = piS._iSis[k];
                            setstat(ref ciSi.stat, 0);
                            piS._iSis[k] = ciSi;
                        }
                    }
                    else if (idblock == 0x7000001 /*controlwait */)
                    {
                        // time holds the activation moment in seconds, stamped further down when
                        // control arrived. Example: stamped at 100.0 s with slot 1 equal to 2, the
                        // block moves on at the first pass where the clock exceeds 102.0 s; until
                        // then curtime shows the elapsed seconds.
                        double abs = piS._iSis[k].time;
                        double ctc = ((double)tc) / 1000.0d;
                        double val=computevalue(ref piS, (uint)k, 1);
                        double dif=(ctc - abs);
                        iscratch._iSi ciSi = piS._iSis[k];
                        ciSi.curtime=dif;
                        if (dif >val)
                        {
                            ciSi.curtime=0.0;
                            if (blockafter != -1)
                                tobeactivated = blockafter;
                            setstat(ref ciSi.stat, 0);

                        }
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x7000003 /*controlif */)
                    {
                        // True enters the body starting at after2; false goes to next. Warm-up
                        // pointed the body's last block at this block's next, so both paths
                        // rejoin. With an empty body and a true condition, control stops here.
                        if (computebvalue(ref piS, (uint)k, 1) != 0)
                        {
                            int after2block = piS._iSis[k].after2;
                            if (after2block != -1)
                                tobeactivated = after2block;

                        }
                        else
                        {
                            if (blockafter != -1)
                                tobeactivated = blockafter;

                        }
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;

                    }
                    else if (idblock == 0x7000004 /*controlifelse */)
                    {
                        // True runs the after2 branch and false the after3 branch; warm-up linked
                        // both branch tails to this block's next. An empty branch leaves
                        // tobeactivated at -1, so control stops.
                        if (computebvalue(ref piS, (uint)k, 1) != 0)
                        {
                            int after2block = piS._iSis[k].after2;
                            if (after2block != -1)
                                tobeactivated = after2block;

                        }
                        else
                        {
                            int after3block = piS._iSis[k].after3;
                            if (after3block != -1)
                                tobeactivated = after3block;
                        }
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;

                    }
                    else if (idblock == 0x7000002 /*controlforever */)
                    {
                        if (blockafter != -1)
                            tobeactivated = blockafter;
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x7000006 /*controluntil */)
                    {
                        // Runs the after2 body while slot 1 is zero and follows next once it is
                        // nonzero; if the body leads back here, the test repeats.
                        if (computebvalue(ref piS, (uint)k, 1) == 0)
                        {
                            int after2block = piS._iSis[k].after2;
                            if (after2block != -1)
                                tobeactivated = after2block;
                        }
                        else
                        {
                            if (blockafter != -1)
                                tobeactivated = blockafter;
                        }
                        iscratch._iSi ciSi = piS._iSis[k];
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else if (idblock == 0x7000007 /*controlrepeat */)
                    {
                        iscratch._iSi ciSi = piS._iSis[k];
                        // extradata counts entries into the body. With slot 1 equal to 3, the
                        // first three visits raise it to 1, 2 and 3 and enter after2; the fourth
                        // finds 3 < 3 false, resets it to 0 and follows next. The count is
                        // truncated, so 2.9 gives two entries.
                        if (piS._iSis[k].extradata < (int)computevalue(ref piS, (uint)k, 1))
                        {
                            ciSi.extradata = ciSi.extradata + 1;
                            int after2block = piS._iSis[k].after2;
                            if (after2block != -1)
                                tobeactivated = after2block;
                        }
                        else
                        {
                            ciSi.extradata = 0;
                            if (blockafter != -1)
                                tobeactivated = blockafter;
                        }
                        setstat(ref ciSi.stat, 0);
                        piS._iSis[k] = ciSi;
                    }
                    else
                    {
                        // With no handler, tobeactivated stays -1 and the block keeps stat 2, so
                        // it is retried on every pass.
                        if (externcycleevent != null)
                        {
                            externcycleevent(piS._iSis[k].id, ref piS, ref tobeactivated, blockafter, k);
                        }
                    }
                }
                // An index past the end of the list is treated as no follower.
                if (tobeactivated >= piS._iSis.Count)
                {
                    tobeactivated = -1;
                }

                // Activation work runs once, at hand-off, and not on each pass the block stays
                // ready.
                if (tobeactivated != -1)
                {
                    iscratch._iSi titi = piS._iSis[tobeactivated];
                    setstat(ref titi.stat, 1);
                    piS._iSis[tobeactivated] = titi;
                    idblock = piS._iSis[tobeactivated].id;

                    // Stamps the start time used by the wait check above and clears the displayed
                    // elapsed time.
                    if (idblock == 0x7000001 /*controlwait */)
                    {
                        iscratch._iSi ciSi = piS._iSis[tobeactivated];
                        ciSi.curtime = 0.0;
                        ciSi.time = ((double)tc) / 1000.0d;
                        piS._iSis[tobeactivated] = ciSi;

                    }
                    else if (idblock == 0x10000000 /*data_setvariable*/)
                    {
                        // varindex[1] is the variable found by name at warm-up; -1 means no such
                        // variable, and nothing is written. Slot 3 is stored as a number unless
                        // isvaluestring calls it text, in which case svalue is set and isnum
                        // cleared.
                        int rv = piS._iSis[tobeactivated].varindex[1];
                        if (rv != -1)
                        {
                            if (isvaluestring(ref piS, (uint)tobeactivated, 3) == false)
                            {
                                iscratch._iVi ciVi = piS._iVis[rv];
                                ciVi.value = computevalue(ref piS, (uint)tobeactivated, 3);
                                ciVi.isnum = 1;
                                piS._iVis[rv] = ciVi;
                            }
                            else
                            {
                                iscratch._iVi ciVi = piS._iVis[rv];
                                ciVi.svalue = computestrvalue(ref piS, (uint)tobeactivated, 3);
                                ciVi.isnum = 0;
                                piS._iVis[rv] = ciVi;
                            }
                        }
                    }
                    else
                    {
                        if (externcycleeventonactivation != null)
                        {
                            externcycleeventonactivation(piS._iSis[tobeactivated].id, ref piS, ref tobeactivated, blockafter, k);
                        }
                    }
                }
                // Promotes every activated block to ready. This scans all blocks, not only
                // tobeactivated, so any stat set to 1 by an extern handler is promoted too.
                for (int kk = 0; kk < n; kk++)
                {
                    if (piS._iSis[kk].stat == 1)
                    {
                        iscratch._iSi toto = piS._iSis[kk];
                        setstat(ref toto.stat, 2);
                        piS._iSis[kk] = toto;
                    }
                }
            }
            piS.step = 0;
            if (first == 0)
            {
                double cycletime = ((double)(tc - lastpfc)) / 1000.0d;
                piS.cycletime = cycletime;
            }
            else
                first = 0;
            lastpfc = tc;
            piS.cycles = piS.cycles + 1;
        }
        // Saves the 41 key states from the same source the checks above read, as the baseline for
        // the next pass's edge tests.
        if (mym.remotenum == -1)
        {
            for (k = 0; k < 41; k++)
            {
                lastkeystat[k] = keystats.keystat[k];
            }
        }
        else 
        {
            for (k = 0; k < 41; k++)
            {
                lastkeystat[k] = talsaromain.remotekeystats[mym.remotenum, k];
            }
        }
        return;
    }

}
