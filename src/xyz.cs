using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Client of the web back-end that stores scenes, programs, devices, solutions, sessions and
/// rights. Each call starts one request and returns at once; the caller's Update polls the
/// request's phaseNN: 0 idle, 1 while the request runs, 3 when the text answer is in answerNN,
/// 4 when the binary answer is in dataNN. The caller sets the phase back to 0 once it has read the answer.
/// An answer starts with "*OKI*" (or "*OKI" and one character) when the request succeeded, and
/// with "*NO..." when it was refused: "*NO1002" quota, "*NO4*" session full, "*NO5*" rights.
/// </summary>
public class xyz : MonoBehaviour
{
    /// <summary>
    /// Base address of the back-end, from the SIMULATOR_ENDPOINT setting; the default is the
    /// local stand-in server.
    /// </summary>
    public static string endpoint = getendpoint();

    static string getendpoint()
    {
        string e = Environment.GetEnvironmentVariable("SIMULATOR_ENDPOINT");
        return string.IsNullOrEmpty(e) ? "http://127.0.0.1:5080/" : e;
    }

    // Id of the signed-in user, as the back-end knows it; null until a sign-in answer sets it.
    public string userid = null;

    // Request phases, one per request kind (0 idle, 3 text answer in, 4 binary answer in).
    public int phase7 = 0;
    public int phase8 = 0;
    public int phase9 = 0;
    public int phase10 = 0;
    public int phase11 = 0;
    public int phase12 = 0;
    public int phase16 = 0;
    public int phase17 = 0;
    public int phase18 = 0;
    public int phase19 = 0;
    public int phase20 = 0;
    public int phase21 = 0;
    public int phase24 = 0;
    public int phase25 = 0;
    public int phase27 = 0;
    public int phase28 = 0;
    public int phase29 = 0;
    public int phase30 = 0;
    public int phase31 = 0;
    public int phase32 = 0;
    public int phase33 = 0;
    public int phase41 = 0;

    // Text answers, valid once the matching phase is 3 (19: the refusal of a binary request).
    public string answer7 = null;
    public string answer8 = null;
    public string answer9 = null;
    public string answer10 = null;
    public string answer11 = null;
    public string answer12 = null;
    public string answer16 = null;
    public string answer17 = null;
    public string answer18 = null;
    public string answer19 = null;
    public string answer20 = null;
    public string answer21 = null;
    public string answer25 = null;
    public string answer27 = null;
    public string answer28 = null;
    public string answer29 = null;
    public string answer30 = null;
    public string answer31 = null;
    public string answer33 = null;

    // Binary answers, valid once the matching phase is 4; null when the request failed.
    public byte[] data19 = null;
    public byte[] data24 = null;
    public byte[] data32 = null;

    // ---------------------------------------------------------------- requests
    // Each request is a form posted to endpoint: "op" names it, "user" is the signed-in user, and
    // the other fields are the call's arguments (a null one is left out), byte arrays as hex.

    // Posts a text request; done gets the answer, "err" when the back-end could not be reached.
    void text(Action<string> done, string op, params string[] fields)
    {
        StartCoroutine(post(op, fields, r => done(r.result == UnityWebRequest.Result.Success ? r.downloadHandler.text : "err")));
    }

    // Posts a binary request; done gets the bytes, or null and the refusal text.
    void binary(Action<byte[], string> done, string op, params string[] fields)
    {
        StartCoroutine(post(op, fields, r =>
        {
            if (r.result == UnityWebRequest.Result.Success)
                done(r.downloadHandler.data, null);
            else
                done(null, r.result == UnityWebRequest.Result.ProtocolError ? r.downloadHandler.text : "err");
        }));
    }

    IEnumerator post(string op, string[] fields, Action<UnityWebRequest> done)
    {
        var form = new Dictionary<string, string>();
        form["op"] = op;
        form["user"] = login.talsarouserid ?? "";
        for (int i = 0; i < fields.Length; i += 2)
            if (fields[i + 1] != null)
                form[fields[i]] = fields[i + 1];
        using (UnityWebRequest r = UnityWebRequest.Post(endpoint, form))
        {
            yield return r.SendWebRequest();
            done(r);
        }
    }

    static string hex(byte[] b)
    {
        return b == null ? "" : BitConverter.ToString(b).Replace("-", "");
    }

    // ---------------------------------------------------------------- sign-in and sessions

    // Keeps the signed-in session alive; nothing reads the answer.
    public void sessionvalidatexyz()
    {
        text(a => { }, "sessionvalidatexyz");
    }

    public void sessiondisconnect()
    {
        text(a => { }, "sessiondisconnect");
    }

    public void checksubuser(string userid, string name, string password)
    {
        phase21 = 1;
        text(a => { answer21 = a; phase21 = 3; }, "checksubuser", "user", userid, "name", name, "password", password);
    }

    public void clousesubuser(string subuserid)
    {
        phase41 = 1;
        text(a => phase41 = 3, "clousesubuser", "subuser", subuserid);
    }

    public void getgrpprops(string userid, string group)
    {
        phase27 = 1;
        text(a => { answer27 = a; phase27 = 3; }, "getgrpprops", "user", userid, "group", group);
    }

    // ---------------------------------------------------------------- scenes
    // Lists are "*OKI*" and ';'-ended records "name%date%owner%id"; names only without details.

    public void getscenelist(string userid, bool details)
    {
        scenelist("getscenelist", userid, details);
    }

    public void getscenelistwithsharingread(string userid, bool details)
    {
        scenelist("getscenelistwithsharingread", userid, details);
    }

    public void getscenelistwithsharingwrite(string userid, bool details)
    {
        scenelist("getscenelistwithsharingwrite", userid, details);
    }

    void scenelist(string op, string userid, bool details)
    {
        phase9 = 1;
        text(a => { answer9 = a; phase9 = 3; }, op, "user", userid, "details", details ? "1" : "0");
    }

    // answer33 is "*OKI*" and the scene's id.
    public void getsceneidwithsharingread(string name)
    {
        phase33 = 1;
        text(a => { answer33 = a; phase33 = 3; }, "getsceneidwithsharingread", "name", name);
    }

    // answer8 is "*OKI*" and the scene's bytes in hex.
    public void loadscenewithsharingread(string name)
    {
        phase8 = 1;
        text(a => { answer8 = a; phase8 = 3; }, "loadscenewithsharingread", "name", name);
    }

    public void loadscenewithsharingwrite(string name)
    {
        phase8 = 1;
        text(a => { answer8 = a; phase8 = 3; }, "loadscenewithsharingwrite", "name", name);
    }

    public void savescene(string name, byte[] scene)
    {
        phase7 = 1;
        text(a => { answer7 = a; phase7 = 3; }, "savescene", "name", name, "data", hex(scene));
    }

    public void deletescene(string name)
    {
        phase16 = 1;
        text(a => { answer16 = a; phase16 = 3; }, "deletescene", "name", name);
    }

    // ---------------------------------------------------------------- programs
    // Programs are kept by system; their list records have no id.

    public void getproglist(string userid, bool details, string systemname)
    {
        phase12 = 1;
        text(a => { answer12 = a; phase12 = 3; }, "getproglist", "user", userid, "details", details ? "1" : "0", "system", systemname);
    }

    // answer10 is "*OKI*" and the program's bytes in hex.
    public void loadprog(string name, string systemname)
    {
        phase10 = 1;
        text(a => { answer10 = a; phase10 = 3; }, "loadprog", "name", name, "system", systemname);
    }

    // Answered on the save phase that the scene save uses.
    public void saveprog(string name, string systemname, byte[] prog)
    {
        phase7 = 1;
        text(a => { answer7 = a; phase7 = 3; }, "saveprog", "name", name, "system", systemname, "data", hex(prog));
    }

    public void deleteprog(string name, string systemname)
    {
        phase17 = 1;
        text(a => { answer17 = a; phase17 = 3; }, "deleteprog", "name", name, "system", systemname);
    }

    // ---------------------------------------------------------------- devices
    // Lists are records "name%date%owner%id%category%icon".

    public void getdeviceslist(string userid, bool details)
    {
        phase20 = 1;
        text(a => { answer20 = a; phase20 = 3; }, "getdeviceslist", "user", userid, "details", details ? "1" : "0");
    }

    public void getdeviceslistwithsharingwrite(string userid, bool details)
    {
        phase20 = 1;
        text(a => { answer20 = a; phase20 = 3; }, "getdeviceslistwithsharingwrite", "user", userid, "details", details ? "1" : "0");
    }

    // By name, or by id when the name is empty.
    public void loaddevice(string name, int id)
    {
        phase19 = 1;
        binary((d, a) => { data19 = d; answer19 = a; phase19 = 4; }, "loaddevice", "name", name, "id", id.ToString());
    }

    // Returns 0 when the request was started.
    public int savedevice(string name, string catname, string icon, byte[] device)
    {
        phase18 = 1;
        text(a => { answer18 = a; phase18 = 3; }, "savedevice", "name", name, "category", catname, "icon", icon, "data", hex(device));
        return 0;
    }

    public void savedevicebin(string id, byte[] device)
    {
        phase18 = 1;
        text(a => { answer18 = a; phase18 = 3; }, "savedevicebin", "id", id, "data", hex(device));
    }

    public void deletedevice(string id)
    {
        phase25 = 1;
        text(a => { answer25 = a; phase25 = 3; }, "deletedevice", "id", id);
    }

    // ---------------------------------------------------------------- solutions

    public void loadsolution(string subuserid, string sceneid)
    {
        phase24 = 1;
        binary((d, a) => { data24 = d; phase24 = 4; }, "loadsolution", "subuser", subuserid, "scene", sceneid);
    }

    public void savesolutionpngsnapshot(string subuserid, string sceneid, byte[] png)
    {
        phase11 = 1;
        text(a => { answer11 = a; phase11 = 3; }, "savesolutionpngsnapshot", "subuser", subuserid, "scene", sceneid, "data", hex(png));
    }

    // ---------------------------------------------------------------- multi-user sessions

    // A host's new session of slots guest slots: its guests load scene and reach the relay at
    // server. answer28 is "*OKI*" and the session's number.
    public void openmasterremotesession(byte[] scene, string server, int slots)
    {
        phase28 = 1;
        text(a => { answer28 = a; phase28 = 3; }, "openmasterremotesession", "data", hex(scene), "server", server, "slots", slots.ToString());
    }

    // A guest joins the session under name: answer29 is "*OKI*" and "slot*relay address*relay
    // session*scene in hex", "*NO4*" when the session is full.
    public void openclientremotesession(string sessionid, string name)
    {
        phase29 = 1;
        text(a => { answer29 = a; phase29 = 3; }, "openclientremotesession", "session", sessionid, "name", name);
    }

    // answer30 is "*OKI*" and one "status*program version*name$" entry per guest slot.
    public void updatemasterremotesession(string sessionid, string status, string wssessionid)
    {
        phase30 = 1;
        text(a => { answer30 = a; phase30 = 3; }, "updatemasterremotesession", "session", sessionid, "status", status, "wssession", wssessionid);
    }

    // answer31 is "*OKI*" and one "status*name$" entry per guest slot; prog, when given, is the
    // guest's new program.
    public void updateclientremotesession(string sessionid, string slot, string status, byte[] prog)
    {
        phase31 = 1;
        text(a => { answer31 = a; phase31 = 3; }, "updateclientremotesession", "session", sessionid, "slot", slot, "status", status, "data", prog == null ? null : hex(prog));
    }

    public void talsaromastergetclientprog(string sessionid, string slot)
    {
        phase32 = 1;
        binary((d, a) => { data32 = d; phase32 = 4; }, "talsaromastergetclientprog", "session", sessionid, "slot", slot);
    }
}
