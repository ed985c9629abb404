// Stand-in for the multi-user relay server that remote talks to: a WebSocket server on 127.0.0.1 where a
// host opens a session of a number of guest slots and guests join a slot of it. It passes each binary frame
// of the host on to the session's guests and each guest's frame to the host, after 8 bytes of its own: the
// session number and the sender's slot (0 the host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The relay. Text messages drive the sessions: "open n" (answered "opened session" or "refused"),
/// "commit" (guests may join from then on), "join session slot" ("joined" or "refused"), and from
/// the host "free slot" (that guest is let go) and "close" (the session ends, its guests are let
/// go). A host leaving ends its session too.
/// </summary>
public class relay : IDisposable
{
    // Guest slots the relay serves at once over all its sessions.
    public int slots = 64;

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<int, session> sessions = new Dictionary<int, session>();
    int lastsession = 0;

    class session
    {
        public int id;
        public WebSocket host;
        public WebSocket[] guests;
        public bool committed;
    }

    public relay(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(serve) { IsBackground = true }.Start();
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
            if (c.Request.IsWebSocketRequest)
                Task.Run(() => talk(c));
            else
            {
                c.Response.StatusCode = 400;
                c.Response.Close();
            }
        }
    }

    // One connection: a host, or a guest once it has joined.
    async Task talk(HttpListenerContext c)
    {
        WebSocket ws = (await c.AcceptWebSocketAsync(null)).WebSocket;
        session s = null;
        int slot = 0;
        byte[] buf = new byte[65536];
        try
        {
            for (;;)
            {
                var m = new System.IO.MemoryStream();
                WebSocketReceiveResult r;
                do
                {
                    r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
                    m.Write(buf, 0, r.Count);
                }
                while (!r.EndOfMessage);
                if (r.MessageType == WebSocketMessageType.Close)
                    break;
                if (r.MessageType == WebSocketMessageType.Binary)
                {
                    if (s == null)
                        continue;
                    byte[] f = BitConverter.GetBytes(s.id).Concat(BitConverter.GetBytes(slot)).Concat(m.ToArray()).ToArray();
                    WebSocket[] to;
                    lock (sessions)
                        to = slot == 0 ? s.guests.Where(g => g != null).ToArray() : new[] { s.host };
                    foreach (WebSocket g in to)
                        send(g, f, WebSocketMessageType.Binary);
                    continue;
                }
                string[] a = Encoding.UTF8.GetString(m.ToArray()).Split(' ');
                int n = a.Length > 1 && int.TryParse(a[1], out n) ? n : -1;
                switch (a[0])
                {
                    case "open":
                        lock (sessions)
                            if (s == null && n >= 0 && sessions.Values.Sum(o => o.guests.Length) + n <= slots)
                                sessions[++lastsession] = s = new session { id = lastsession, host = ws, guests = new WebSocket[n] };
                        send(ws, s != null ? "opened " + s.id : "refused");
                        break;
                    case "commit":
                        if (s != null && slot == 0)
                            s.committed = true;
                        break;
                    case "join":
                        int k = a.Length > 2 && int.TryParse(a[2], out k) ? k : 0;
                        lock (sessions)
                            if (s == null && sessions.TryGetValue(n, out session j) && j.committed && k >= 1 && k <= j.guests.Length && j.guests[k - 1] == null)
                            {
                                j.guests[k - 1] = ws;
                                s = j;
                                slot = k;
                            }
                        send(ws, slot > 0 ? "joined" : "refused");
                        break;
                    case "free":
                        if (s != null && slot == 0 && n >= 1 && n <= s.guests.Length)
                            letgo(s, n);
                        break;
                    case "close":
                        if (s != null && slot == 0)
                            end(s);
                        s = null;
                        break;
                }
            }
        }
        catch (Exception)
        {
        }
        if (s != null && slot == 0)
            end(s);
        else if (s != null)
            lock (sessions)
                if (s.guests[slot - 1] == ws)
                    s.guests[slot - 1] = null;
        ws.Abort();
    }

    void end(session s)
    {
        lock (sessions)
            sessions.Remove(s.id);
        for (int k = 1; k <= s.guests.Length; k++)
            letgo(s, k);
    }

    // The guest of slot k leaves the session: its connection is closed.
    void letgo(session s, int k)
    {
        WebSocket g;
        lock (sessions)
        {
            g = s.guests[k - 1];
            s.guests[k - 1] = null;
        }
        if (g == null)
            return;
        try
        {
            lock (g)
                g.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).GetAwaiter().GetResult();
        }
        catch (Exception)
        {
        }
        g.Abort();
    }

    static void send(WebSocket ws, string text)
    {
        send(ws, Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text);
    }

    // One send at a time on a connection: the host's frames and a guest's answers may meet.
    static void send(WebSocket ws, byte[] b, WebSocketMessageType type)
    {
        try
        {
            lock (ws)
                ws.SendAsync(new ArraySegment<byte>(b), type, true, CancellationToken.None).GetAwaiter().GetResult();
        }
        catch (Exception)
        {
        }
    }
}
