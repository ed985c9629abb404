using System.Collections.Generic;

/// <summary>
/// Transport of a multi-user session through the relay server. The host opens a session and sends
/// one frame of its systems' states per refresh; each guest joins a slot of it, sends its key
/// states and receives the host's frames into the static queues. Every step is started by a call
/// and followed through the flags: a flag ending in "ing" is true while the step runs, the matching
/// "ed" flag (or connected) tells how it ended.
/// </summary>
public class remote
{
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
    /// Frames received from the host, oldest first, with the host's timestamp (ms since hosting
    /// began, bytes 4..7 of the frame) at the same index in receivepackettimestamps. The reader
    /// removes the entries it has used from both lists.
    /// </summary>
    public static List<byte[]> receivepackets = new List<byte[]>();
    public static List<int> receivepackettimestamps = new List<int>();

    /// <summary>
    /// Starts connecting to the relay at server.
    /// </summary>
    public void connect(string server)
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Host: opens a session with nclients guest slots.
    /// </summary>
    public void opensession(int nclients)
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Host: completes the opened session so that guests can join it.
    /// </summary>
    public void commitwebrtc()
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Guest: joins slot of the relay session wssession.
    /// </summary>
    public void openclientsession(string slot, string wssession)
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Guest: drives the joining, called on every tick until clientsessionopening is false.
    /// </summary>
    public void commitclientwebrtc()
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Sends one frame to the other side of the session.
    /// </summary>
    public void sendtrame(byte[] trame)
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Host: frees the slot of the guest that has left.
    /// </summary>
    public void clientisdeconnected(int slot)
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Host: closes the session; the connection stays open.
    /// </summary>
    public void closesession()
    {
        throw new System.NotImplementedException("[multiuser]");
    }

    /// <summary>
    /// Closes the connection to the relay.
    /// </summary>
    public void close()
    {
        throw new System.NotImplementedException("[multiuser]");
    }
}
