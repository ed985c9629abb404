using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// A multi-user session on the back-end and relay stand-ins (free ports, own folder), through scene 3
// as the Player builds it, signed in as a premium teacher. Two scene editors can't share the engine's
// one static world, so each side is tested for real in turn, the other side being its own remote and
// back-end requests: the host against a guest that decodes its frames as the guest's FixedUpdate
// does, the learner's scene (started from the menu's code) against a host that sends its frames.
public class MultiuserTests : IDisposable
{
    readonly testserver stand;
    readonly relay relay;

    public MultiuserTests()
    {
        EngineLoop.reset();
        EasyMessageBox.boxes.Clear();
        stand = new testserver();
        int port = backend.freeport();
        relay = new relay(port);
        remote.relay = "ws://127.0.0.1:" + port + "/";
        login.talsarouserid = "7";
        login.talsarofullname = "Alice Martin";
        login.talsarouserstatus = "2";
        login.talsaromainuserstatus = "";
        language.oldlang = language.newlang = "fr";
        talsaromainmenu.mode = 0;
        talsaromainmenu.multiusercode = "";
        Scenes.install();
    }

    public void Dispose()
    {
        talsaromainmenu.multiusercode = "";
        talsaromain.multiuserclientconnected = 0;
        relay.Dispose();
        stand.Dispose();
    }

    static void until(Func<bool> done) => testserver.until(done, 2500);

    static talsaromain sceneeditor()
    {
        EngineLoop.loadscene(3);
        talsaromain m = UnityEngine.Object.FindObjectOfType<talsaromain>();
        Physics.autoSimulation = false;
        EngineLoop.step();
        return m;
    }

    // A system as a loaded device gives it, with a body that sends its pose.
    static GameObject system(string name)
    {
        GameObject o = new GameObject(name, typeof(Rigidbody), typeof(midevice), typeof(interpretor), typeof(ipython));
        msystem m = o.AddComponent<msystem>();
        m.internalname = "box";
        m.displayname = name;
        o.GetComponent<midevice>().devicename = "box";
        o.AddComponent<substub>();
        o.AddComponent<subbasicbody>().mbs = o.AddComponent<msubsystem>();
        return o;
    }

    static List<uint> blocks(GameObject o) => o.GetComponent<interpretor>().myiS._iSis.Select(b => b.id).ToList();

    [Fact]
    public void a_guest_joins_with_the_code_follows_the_host_drives_its_system_and_leaving_gives_its_program_back()
    {
        talsaromain main = sceneeditor();
        GameObject robot = system("rover (REMOTE:1)");
        // an EV3 motor part below its root, as its prefab holds it
        GameObject motor = new GameObject("motor", typeof(msubsystem));
        motor.transform.SetParent(robot.transform, false);
        sublegoev3motor ev3 = motor.AddComponent<sublegoev3motor>();
        ev3.mbs = motor.GetComponent<msubsystem>();
        ev3.turningpartvisual = new GameObject("visual");
        ev3.turningpartphy = new GameObject("axle");
        ev3.turningpartvisual.transform.SetParent(motor.transform, false);
        ev3.turningpartphy.transform.SetParent(motor.transform, false);
        EngineLoop.step();
        talsaromain.initblockandcats(robot);
        robot.GetComponent<interpretor>().myiS._iSis.Add(iscratch.iSis.Find(b => b.id == 0x6000001));
        List<uint> program = blocks(robot);
        var logs = new List<string>();
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;

        // the host shares the running scene: its code is shown and can go by e-mail
        main.startmultiusersession();
        main.runsim();
        until(() => main.isremotesession == 6);
        string code = main.multiusercodeinputtext.text;
        Assert.Equal(0, robot.GetComponent<msystem>().remotenum);
        Assert.True(EasyMessageBox.press("Envoyer par email"));
        Application.logMessageReceived -= log;
        Assert.Contains("OpenURL: mailto:?subject=Code%20simulation%20multi%20utilisateurs&body=" + code, logs);

        // the guest joins with that code and reaches the relay session the back-end names
        xyz guest = new GameObject("guest").AddComponent<xyz>();
        Assert.True(friendlycode.fctou(code, out uint id));
        guest.openclientremotesession(id.ToString(), "bob");
        until(() => guest.phase29 == 3);
        string[] join = guest.answer29.Substring(5).Split('*');
        Assert.Equal(new[] { "1", remote.relay }, join.Take(2));
        var g = new remote();
        g.connect(join[1]);
        until(() => !g.connecting);
        g.openclientsession(join[0], join[2]);
        until(() => { g.commitclientwebrtc(); return !g.clientsessionopening; });
        Assert.True(g.clientsessionopened);

        // the guest's copy of the system and of its motor part follow the host's frames (records
        // from byte 16: the system's index, the length, its packet)
        GameObject copy = UnityEngine.Object.Instantiate(robot);
        robot.transform.position = new Vector3(3, 1, 2);
        motor.transform.position = new Vector3(3, 2, 2);
        until(() =>
        {
            byte[] f = remote.receivepackets.LastOrDefault();
            if (f != null && BitConverter.ToInt32(f, 16) == 0)
                copy.GetComponent<msystem>()._receivenetworkpacket(f.Skip(24).Take(BitConverter.ToInt32(f, 20)).ToArray());
            return copy.transform.position == new Vector3(3, 1, 2) && copy.transform.Find("motor").position == new Vector3(3, 2, 2);
        });

        // a key pressed on the guest drives the host's system
        byte[] keys = new byte[57];
        Array.Copy(BitConverter.GetBytes(572671061u), 0, keys, 0, 4);
        Array.Copy(BitConverter.GetBytes(int.Parse(join[2])), 0, keys, 4, 4);
        Array.Copy(BitConverter.GetBytes(1), 0, keys, 8, 4);
        Array.Copy(BitConverter.GetBytes(41), 0, keys, 12, 4);
        keys[16 + 5] = 1;
        g.sendtrame(keys);
        until(() => talsaromain.remotekeystats[0, 5] == 1);

        // the guest's own program, then its leaving: the host's system gets its program back
        byte[] solution = new byte[0];
        talsaromain.push(ref solution, 1);
        lands.push(ref solution, "rover (REMOTE:1)");
        talsaromain.push(ref solution, 0x474f5250);
        lands.push(ref solution, "box");
        talsaromain.push(ref solution, 0);
        lands.push(ref solution, "");
        guest.updateclientremotesession(id.ToString(), "1", "1", solution);
        until(() => blocks(robot).Count == 0);
        guest.updateclientremotesession(id.ToString(), "1", "0", null);
        until(() => blocks(robot).SequenceEqual(program) && !g.connected);
    }

    [Fact]
    public void a_learner_joins_with_the_code_loads_the_scene_follows_the_host_sends_its_keys_and_leaves()
    {
        // the teacher's scene: two systems of a stored device, one driven by guest slot 1
        talsaromain main = sceneeditor();
        GameObject d = new GameObject("rover", typeof(Rigidbody), typeof(landsdef));
        d.AddComponent<midevice>().devicename = "rover";
        d.AddComponent<subbasicbody>().mbs = d.AddComponent<msubsystem>();
        EngineLoop.step();
        main.xyz.savedevice("rover", "robots", "", CompressString.StringCompressor.Compress(lands.objectstobytes(new List<GameObject> { d })));
        until(() => main.xyz.phase18 == 3);
        d.GetComponent<midevice>().deviceid = 1;
        d.AddComponent<msystem>().displayname = "rover (REMOTE:1)";
        d.AddComponent<interpretor>();
        d.AddComponent<ipython>();
        UnityEngine.Object.Instantiate(d, new Vector3(5, 0, 0), Quaternion.identity).GetComponent<msystem>().displayname = "rover 2";
        // the host's slot i is its system i
        var slots = UnityEngine.Object.FindObjectsOfType<msystem>().Select(m => (m.displayname, m.transform.position)).ToList();
        byte[] scene = (byte[])typeof(talsaromain).GetMethod("projecttobytes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);

        // its session, as the host's FixedUpdate opens it
        main.xyz.openmasterremotesession(scene, remote.relay, 1);
        until(() => main.xyz.phase28 == 3);
        string id = main.xyz.answer28.Substring(5);
        var host = new remote();
        host.connect(remote.relay);
        until(() => !host.connecting);
        host.opensession(1);
        until(() => !host.sessionopening);
        host.commitwebrtc();
        main.xyz.updatemasterremotesession(id, "1", host.wssessionid.ToString());
        until(() => main.xyz.phase30 == 3);

        // the learner plays with the code from the menu
        talsaromainmenu.mode = 1;
        talsaromainmenu.multiusercode = friendlycode.utofc(uint.Parse(id));
        talsaromainmenu.multiuserdisplayname = "bob";
        talsaromain learner = sceneeditor();
        until(() => talsaromain.multiuserclientconnected == 5);
        msystem[] rovers = UnityEngine.Object.FindObjectsOfType<msystem>();
        Assert.Equal(2, rovers.Length);

        // a frame of the host: tag, ms since hosting began, then each slot, the length of its
        // system's packet and the packet: each system a metre above its own place
        byte[] frame = new byte[0];
        talsaromain.push(ref frame, 287458389);
        talsaromain.push(ref frame, 0);
        for (int i = 0; i < slots.Count; i++)
        {
            byte[] packet = new byte[0];
            talsaromain.push(ref packet, 32);
            talsaromain.push(ref packet, slots[i].position + Vector3.up);
            talsaromain.push(ref packet, Quaternion.identity);
            talsaromain.push(ref frame, i);
            talsaromain.push(ref frame, packet.Length);
            frame = frame.Concat(packet).ToArray();
        }
        host.sendtrame(frame);
        until(() => rovers.All(m => m.transform.position == slots.Single(s => s.displayname == m.displayname).position + Vector3.up));

        Input.SetKey(KeyCode.A, true);
        until(() => talsaromain.remotekeystats[0, 5] == 1);
        Input.SetKey(KeyCode.A, false);

        // the learner leaves: its connection closes, and the scene editor opened again from the menu runs
        var logs = new List<LogType>();
        Application.LogCallback log = (text, stack, type) => logs.Add(type);
        Application.logMessageReceived += log;
        learner.quit();
        until(() => UnityEngine.Object.FindObjectOfType<talsaromainmenu>());
        Assert.False(((remote)typeof(talsaromain).GetField("Remote", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(learner)).connected);
        UnityEngine.Object.FindObjectOfType<talsaromainmenu>().onleveleditor();
        for (int i = 0; i < 10; i++)
            EngineLoop.step();
        Application.logMessageReceived -= log;
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<talsaromain>());
        Assert.DoesNotContain(LogType.Exception, logs);
        host.close();
    }

    [Fact]
    public void hosting_needs_premium()
    {
        talsaromain main = sceneeditor();
        login.talsarouserstatus = "1";
        main.startmultiusersession();
        Assert.Equal("Vous devez disposer d'une licence Premium pour activer le mode multi utilisateurs en ligne", EasyMessageBox.boxes.Last().message);
        Assert.Equal(0, main.isremotesession);
    }

    [Fact]
    public void a_wrong_session_code_sends_the_learner_back_to_the_menu()
    {
        talsaromainmenu.mode = 1;
        talsaromainmenu.multiusercode = "hello";
        sceneeditor();
        Assert.Equal("Code de session multi utilisateurs non valide", EasyMessageBox.boxes.Last().message);
        // a code of no session
        EasyMessageBox.boxes.Clear();
        talsaromainmenu.multiusercode = friendlycode.utofc(99);
        sceneeditor();
        until(() => EasyMessageBox.boxes.Count > 0);
        Assert.Equal("Impossible de rejoindre la session multi utilisateurs: *NO1001", EasyMessageBox.boxes.Last().message);
        Assert.True(EasyMessageBox.press("Ok"));
        EngineLoop.step();
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
