using System;
using UnityEngine;

/// <summary>
/// Client of the web back-end that stores scenes, programs, devices, solutions, sessions and
/// rights. Each call starts one request and returns at once; the caller's Update polls the
/// request's phaseNN: 0 idle, 3 when the text answer is in answerNN, 4 when the binary answer is
/// in dataNN. The caller sets the phase back to 0 once it has read the answer.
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

    // ---------------------------------------------------------------- sign-in and sessions

    public void sessionvalidatexyz()
    {
        throw new System.NotImplementedException("[server]");
    }

    public void sessiondisconnect()
    {
        throw new System.NotImplementedException("[server]");
    }

    public void checksubuser(string userid, string name, string password)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void clousesubuser(string subuserid)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void getgrpprops(string userid, string group)
    {
        throw new System.NotImplementedException("[server]");
    }

    // ---------------------------------------------------------------- scenes

    public void getscenelist(string userid, bool details)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void getscenelistwithsharingread(string userid, bool details)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void getscenelistwithsharingwrite(string userid, bool details)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void getsceneidwithsharingread(string name)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void loadscenewithsharingread(string name)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void loadscenewithsharingwrite(string name)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void savescene(string name, byte[] scene)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void deletescene(string name)
    {
        throw new System.NotImplementedException("[server]");
    }

    // ---------------------------------------------------------------- programs

    public void getproglist(string userid, bool details, string systemname)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void loadprog(string name, string systemname)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void saveprog(string name, string systemname, byte[] prog)
    {
        throw new System.NotImplementedException("[server]");
    }

    // ---------------------------------------------------------------- devices

    public void getdeviceslist(string userid, bool details)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void getdeviceslistwithsharingwrite(string userid, bool details)
    {
        throw new System.NotImplementedException("[server]");
    }

    // By name, or by id when the name is empty.
    public void loaddevice(string name, int id)
    {
        throw new System.NotImplementedException("[server]");
    }

    // Returns 0 when the request was started.
    public int savedevice(string name, string catname, string icon, byte[] device)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void savedevicebin(string id, byte[] device)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void deletedevice(string id)
    {
        throw new System.NotImplementedException("[server]");
    }

    // ---------------------------------------------------------------- solutions

    public void loadsolution(string subuserid, string sceneid)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void savesolutionpngsnapshot(string subuserid, string sceneid, byte[] png)
    {
        throw new System.NotImplementedException("[server]");
    }

    // ---------------------------------------------------------------- multi-user sessions

    public void updatemasterremotesession(string sessionid, string status, string wssessionid)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void updateclientremotesession(string sessionid, string slot, string status, byte[] prog)
    {
        throw new System.NotImplementedException("[server]");
    }

    public void talsaromastergetclientprog(string sessionid, string slot)
    {
        throw new System.NotImplementedException("[server]");
    }
}
