using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Transport of a multi-user session through the relay server. The host opens a session and sends
/// one frame of its systems' states per refresh; each guest joins a slot of it, sends its key
/// states and receives the host's frames into the static queues. Every step is started by a call
/// and followed through the flags: a flag ending in "ing" is true while the step runs, the matching
/// "ed" flag (or connected) tells how it ended.
/// The relay is a WebSocket server: text messages drive the session ("open n", "commit",
/// "join session slot", "free slot", "close"; answers "opened session", "joined", "refused"), binary
/// messages are the frames, which the relay passes on after 8 bytes of its own: the session number
/// and the sender's slot (0 the host).
/// </summary>
public class remote
{
    /// <summary>
    /// Address of the relay, from the SIMULATOR_RELAY setting; the default is the local stand-in.
    /// </summary>
    public static string relay = getrelay();

    static string getrelay()
    {
        string e = Environment.GetEnvironmentVariable("SIMULATOR_RELAY");
        return string.IsNullOrEmpty(e) ? "ws://127.0.0.1:5090/" : e;
    }

    // Frame tags: the host's states, a guest's keys.
    const uint hosttag = 287458389u;
    const uint keystag = 572671061u;

    public bool connecting = false;
    public bool connected = false;
    // host side
    public bool sessionopening = false;
    public bool sessionopened = false;
    // guest side
    public bool clientsessionopening = false;
    public bool clientsessionopened = false;
    /// <summary>
    /// Number of the session on the relay, given by the relay when the host's session opens.
    /// </summary>
    public int wssessionid = 0;

    /// <summary>
    /// Frames received from the host as the relay passes them on (its 8 bytes first), oldest
    /// first, with the host's timestamp (ms since hosting began, bytes 4..7 of the host's frame) at
    /// the same index in receivepackettimestamps. The reader removes the entries it has used from
    /// both lists.
    /// </summary>
    public static List<byte[]> receivepackets = new List<byte[]>();
    public static List<int> receivepackettimestamps = new List<int>();

    ClientWebSocket ws;
    // the relay's answer to the guest's join, until commitclientwebrtc reads it
    string joinanswer = null;

    /// <summary>
    /// Starts connecting to the relay at server.
    /// </summary>
    public void connect(string server)
    {
        connecting = true;
        ws = new ClientWebSocket();
        Task.Run(async () =>
        {
            try
            {
                await ws.ConnectAsync(new Uri(server), CancellationToken.None);
                connected = true;
            }
            catch (Exception)
            {
            }
            connecting = false;
            if (connected)
                await receive();
        });
    }

    /// <summary>
    /// Host: opens a session with nclients guest slots.
    /// </summary>
    public void opensession(int nclients)
    {
        sessionopening = true;
        send("open " + nclients);
    }

    /// <summary>
    /// Host: completes the opened session so that guests can join it.
    /// </summary>
    public void commitwebrtc()
    {
        send("commit");
    }

    /// <summary>
    /// Guest: joins slot of the relay session wssession.
    /// </summary>
    public void openclientsession(string slot, string wssession)
    {
        joinanswer = null;
        receivepackets.Clear();
        receivepackettimestamps.Clear();
        clientsessionopened = false;
        clientsessionopening = true;
        send("join " + wssession + " " + slot);
    }

    /// <summary>
    /// Guest: drives the joining, called on every tick until clientsessionopening is false.
    /// </summary>
    public void commitclientwebrtc()
    {
        string a = joinanswer;
        clientsessionopened = a == "joined";
        clientsessionopening = a == null && connected;
    }

    /// <summary>
    /// Sends one frame to the other side of the session.
    /// </summary>
    public void sendtrame(byte[] trame)
    {
        ws.SendAsync(new ArraySegment<byte>(trame), WebSocketMessageType.Binary, true, CancellationToken.None).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Host: frees the slot of the guest that has left.
    /// </summary>
    public void clientisdeconnected(int slot)
    {
        // slots count from 0 here, from 1 on the relay
        send("free " + (slot + 1));
    }

    /// <summary>
    /// Host: closes the session; the connection stays open.
    /// </summary>
    public void closesession()
    {
        sessionopened = false;
        send("close");
    }

    /// <summary>
    /// Closes the connection to the relay.
    /// </summary>
    public void close()
    {
        connected = false;
        ws.Abort();
        ws.Dispose();
    }

    void send(string s)
    {
        ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(s)), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
    }

    // Reads the relay's messages until the connection ends.
    async Task receive()
    {
        byte[] buf = new byte[65536];
        try
        {
            for (;;)
            {
                MemoryStream m = new MemoryStream();
                WebSocketReceiveResult r;
                do
                {
                    r = await ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None);
                    m.Write(buf, 0, r.Count);
                }
                while (!r.EndOfMessage);
                if (r.MessageType == WebSocketMessageType.Close)
                    break;
                if (r.MessageType == WebSocketMessageType.Text)
                    answer(Encoding.UTF8.GetString(m.ToArray()));
                else
                    frame(m.ToArray());
            }
        }
        catch (Exception)
        {
        }
        connected = false;
        sessionopening = false;
    }

    void answer(string a)
    {
        if (sessionopening)
        {
            if (a.StartsWith("opened "))
            {
                wssessionid = int.Parse(a.Substring(7));
                sessionopened = true;
            }
            sessionopening = false;
        }
        else
            joinanswer = a;
    }

    // A frame after the relay's 8 bytes: the host's states go to the queues (the timestamp first,
    // so that a reader never sees a frame without its timestamp), a guest's keys to its row of
    // talsaromain.remotekeystats (keys frame: tag, session, slot from 1, key count, keys).
    void frame(byte[] b)
    {
        if (b.Length < 16)
            return;
        uint tag = BitConverter.ToUInt32(b, 8);
        if (tag == hosttag)
        {
            receivepackettimestamps.Add(BitConverter.ToInt32(b, 12));
            receivepackets.Add(b);
        }
        else if (tag == keystag && b.Length >= 24)
        {
            int slot = BitConverter.ToInt32(b, 16) - 1;
            int n = Math.Min(BitConverter.ToInt32(b, 20), Math.Min(b.Length - 24, talsaromain.remotekeystats.GetLength(1)));
            if (slot >= 0 && slot < talsaromain.remotekeystats.GetLength(0))
                for (int k = 0; k < n; k++)
                    talsaromain.remotekeystats[slot, k] = b[24 + k];
        }
    }
}
