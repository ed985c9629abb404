// Stand-in for the product's web back-end that xyz talks to: an HTTP server on 127.0.0.1 keeping the
// scenes, programs, devices, solutions and their snapshots in a folder per user id, and the multi-user
// sessions in memory. Sign-in, licence and session-validation requests are always refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// The back-end. A request is a posted form: "op" names it, "user" is the user; text answers are
/// "*OKI*..." or "*NO...", binary answers the stored bytes (a refusal comes with an error status).
/// User "0" holds what every user may read; a user writes only his own items.
/// </summary>
public class backend : IDisposable
{
    // Scenes one user may keep; a further new scene is refused with "*NO1002".
    public int quota = 100;
    // Guest slots of a multi-user session.
    const int slots = 8;

    readonly HttpListener listener = new HttpListener();
    readonly string root;
    readonly Dictionary<string, session> sessions = new Dictionary<string, session>();
    int lastsession = 0;

    class session
    {
        // guest slots the host offers, the relay's address and session, the scene in hex
        public int n = slots;
        public string server = "", wssession = "", scene = "";
        public string[] status = Enumerable.Repeat("0", slots).ToArray();
        public string[] name = Enumerable.Repeat("", slots).ToArray();
        public int[] version = new int[slots];
        public byte[][] prog = new byte[slots][];
    }

    // One stored item: its owner, id and name, its data file and the text kept beside it.
    class item
    {
        public string owner, id, name, path;
        public string[] meta;
    }

    public backend(string folder, int port)
    {
        root = folder;
        Directory.CreateDirectory(root);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(serve) { IsBackground = true }.Start();
    }

    /// <summary>A port of this machine that nothing listens on.</summary>
    public static int freeport()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    public void Dispose()
    {
        listener.Close();
    }

    void serve()
    {
        for (;;)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); }
            catch (Exception) { return; }
            var form = new Dictionary<string, string>();
            string body = new StreamReader(c.Request.InputStream).ReadToEnd();
            foreach (string kv in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = kv.IndexOf('=');
                form[WebUtility.UrlDecode(i < 0 ? kv : kv.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(kv.Substring(i + 1));
            }
            int status = 200;
            byte[] data;
            try { data = answer(form, ref status); }
            catch (Exception e) { status = 500; data = Encoding.UTF8.GetBytes(e.Message); }
            try { c.Response.StatusCode = status; c.Response.OutputStream.Write(data, 0, data.Length); c.Response.Close(); }
            catch (Exception) { }
        }
    }

    byte[] answer(Dictionary<string, string> f, ref int status)
    {
        string get(string k) => f.TryGetValue(k, out string v) ? v : "";
        string user = get("user"), name = get("name");
        string[] readable = user == "0" ? new[] { user } : new[] { user, "0" };
        string programs = "programs/" + esc(get("system")), solutions = "solutions/" + esc(get("subuser"));
        item it;
        switch (get("op"))
        {
            case "getscenelist":
            case "getscenelistwithsharingwrite":
                return text(list(new[] { user }, "scenes", get("details") == "1", 4));
            case "getscenelistwithsharingread":
                return text(list(readable, "scenes", get("details") == "1", 4));
            case "getsceneidwithsharingread":
                it = find(readable, "scenes", name);
                return text(it == null ? "*NO1001" : "*OKI*" + it.id);
            case "loadscenewithsharingread":
            case "loadscenewithsharingwrite":
                it = find(get("op").EndsWith("read") ? readable : new[] { user }, "scenes", name);
                return text(it == null ? "*NO1001" : "*OKI*" + Convert.ToHexString(File.ReadAllBytes(it.path)));
            case "savescene":
                if (find(new[] { user }, "scenes", name) == null && items(user, "scenes").Count() >= quota)
                    return text("*NO1002");
                return put(user, "scenes", name, get("data"));
            case "deletescene":
                return remove(find(new[] { user }, "scenes", name));
            case "getproglist":
                return text(list(new[] { user }, programs, get("details") == "1", 3));
            case "loadprog":
                it = find(new[] { user }, programs, name);
                return text(it == null ? "*NO1001" : "*OKI*" + Convert.ToHexString(File.ReadAllBytes(it.path)));
            case "saveprog":
                return put(user, programs, name, get("data"));
            case "deleteprog":
                return remove(find(new[] { user }, programs, name));
            case "getdeviceslist":
            case "getdeviceslistwithsharingwrite":
                return text(list(new[] { user }, "devices", get("details") == "1", 6));
            case "loaddevice":
                it = name.Length > 0 ? find(readable, "devices", name) : byid("devices", get("id"));
                return binary(it, readable, ref status);
            case "savedevice":
                return put(user, "devices", name, get("data"), get("category"), get("icon"));
            case "savedevicebin":
            case "deletedevice":
                it = byid("devices", get("id"));
                if (it == null || it.owner != user)
                    return text(it == null ? "*NO1001" : "*NO5*");
                if (get("op") == "deletedevice")
                    return remove(it);
                File.WriteAllBytes(it.path, Convert.FromHexString(get("data")));
                return text("*OKI1*");
            case "savesolutionpngsnapshot":
                // the PNG of the student's work, kept apart from his solution
                return put(user, "snapshots/" + esc(get("subuser")), get("scene"), get("data"));
            case "loadsolution":
                return binary(find(new[] { user }, solutions, get("scene")), new[] { user }, ref status);
            case "openmasterremotesession":
                int.TryParse(get("slots"), out int ns);
                sessions[(++lastsession).ToString()] = new session { n = Math.Min(ns, slots), server = get("server"), scene = get("data") };
                return text("*OKI*" + lastsession);
            case "openclientremotesession":
                return join(get("session"), name);
            case "updatemasterremotesession":
                return master(get("session"), get("status"), get("wssession"));
            case "updateclientremotesession":
                return client(get("session"), get("slot"), get("status"), f.TryGetValue("data", out string prog) ? prog : null);
            case "talsaromastergetclientprog":
                sessions.TryGetValue(get("session"), out session s);
                int n = int.TryParse(get("slot"), out n) ? n - 1 : -1;
                if (s != null && n >= 0 && n < slots && s.prog[n] != null)
                    return s.prog[n];
                status = 404;
                return text("*NO1001");
            default:
                // sign-in, sub-users, group rights, licence and session validation
                return text("*NO*");
        }
    }

    // ---------------------------------------------------------------- multi-user sessions

    // The host's call: keeps the session (status "2" ends it) and tells each slot's
    // "status*program version*name".
    byte[] master(string id, string status, string wssession)
    {
        if (status == "2")
        {
            sessions.Remove(id);
            return text("*OKI1*");
        }
        if (!sessions.TryGetValue(id, out session s))
            sessions[id] = s = new session();
        s.wssession = wssession;
        var b = new StringBuilder("*OKI*");
        for (int i = 0; i < slots; i++)
            b.Append(s.status[i] + "*" + s.version[i] + "*" + s.name[i] + "$");
        return text(b.ToString());
    }

    // A guest joins under name: the first free slot of the host's is its own (slots count from 1);
    // "*NO4*" when every slot is taken.
    byte[] join(string id, string name)
    {
        if (!sessions.TryGetValue(id, out session s))
            return text("*NO1001");
        int i = Array.IndexOf(s.status, "0");
        if (i < 0 || i >= s.n)
            return text("*NO4*");
        s.status[i] = "1";
        s.name[i] = name;
        return text("*OKI*" + (i + 1) + "*" + s.server + "*" + s.wssession + "*" + s.scene);
    }

    // A guest's call: its status and, when sent, its new program; tells each slot's "status*name".
    byte[] client(string id, string slot, string status, string prog)
    {
        int n = int.TryParse(slot, out n) ? n - 1 : -1;
        if (!sessions.TryGetValue(id, out session s) || n < 0 || n >= slots)
            return text("*NO1001");
        s.status[n] = status;
        if (prog != null)
        {
            s.prog[n] = Convert.FromHexString(prog);
            s.version[n]++;
        }
        var b = new StringBuilder("*OKI*");
        for (int i = 0; i < slots; i++)
            b.Append(s.status[i] + "*" + s.name[i] + "$");
        return text(b.ToString());
    }

    // ---------------------------------------------------------------- the store
    // root/<user>/<kind>/<id> holds an item's bytes and <id>.txt its name, then its category and
    // icon for a device.

    static string esc(string s) => Uri.EscapeDataString(s ?? "");

    static byte[] text(string s) => Encoding.UTF8.GetBytes(s);

    IEnumerable<item> items(string user, string kind)
    {
        string dir = Path.Combine(root, esc(user), kind);
        if (!Directory.Exists(dir))
            yield break;
        foreach (string m in Directory.GetFiles(dir, "*.txt").OrderBy(p => int.Parse(Path.GetFileNameWithoutExtension(p))))
        {
            string[] meta = File.ReadAllText(m).Split('\n');
            yield return new item { owner = user, id = Path.GetFileNameWithoutExtension(m), name = meta[0], path = m.Substring(0, m.Length - 4), meta = meta };
        }
    }

    IEnumerable<item> all(string kind) => Directory.GetDirectories(root).SelectMany(d => items(Uri.UnescapeDataString(Path.GetFileName(d)), kind));

    item find(string[] users, string kind, string name) => users.SelectMany(u => items(u, kind)).FirstOrDefault(i => i.name == name);

    item byid(string kind, string id) => all(kind).FirstOrDefault(i => i.id == id);

    // Records "name%date%owner%id%category%icon;" cut to fields; names only without details.
    string list(string[] users, string kind, bool details, int fields)
    {
        var b = new StringBuilder("*OKI*");
        foreach (item i in users.SelectMany(u => items(u, kind)))
        {
            string[] r = { i.name, File.GetLastWriteTime(i.path).ToString("yyyy-MM-dd HH:mm:ss"), i.owner, i.id, i.meta.ElementAtOrDefault(1), i.meta.ElementAtOrDefault(2) };
            b.Append(string.Join("%", r.Take(details ? fields : 1)) + ";");
        }
        return b.ToString();
    }

    // Stores under the name: the same id when the name is kept already, else the next free one.
    byte[] put(string user, string kind, string name, string hex, params string[] meta)
    {
        item it = find(new[] { user }, kind, name);
        string id = it != null ? it.id : (all(kind).Select(i => int.Parse(i.id)).DefaultIfEmpty(0).Max() + 1).ToString();
        string dir = Path.Combine(root, esc(user), kind);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, id), Convert.FromHexString(hex));
        File.WriteAllText(Path.Combine(dir, id + ".txt"), string.Join("\n", new[] { name }.Concat(meta)));
        return text("*OKI1*");
    }

    byte[] remove(item it)
    {
        if (it == null)
            return text("*NO1001");
        File.Delete(it.path);
        File.Delete(it.path + ".txt");
        return text("*OKI1*");
    }

    // The item's bytes to a reader allowed to read it; a missing item and a refusal come with an error status.
    byte[] binary(item it, string[] readers, ref int status)
    {
        if (it != null && readers.Contains(it.owner))
            return File.ReadAllBytes(it.path);
        status = it == null ? 404 : 403;
        return text(it == null ? "*NO1001" : "*NO5*");
    }
}
