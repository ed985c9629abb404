/*
 * Exercises saving and loading of devices, scenes, programs and solutions against a testserver
 * instance. Each test starts from a reset engine loop, the file browser and message boxes cleared,
 * the login fields set, French chosen and scene 3 loaded with physics stepping turned off. Helpers
 * build a device tree in code, have the back-end keep it, and load copies of it into the scene.
 * The tests then drive talsaromain and its xyz member through save and load calls, and wait on xyz
 * phase values until each request is over. Private serializers of talsaromain are reached by
 * reflection through call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using RLD;
using SimpleFileBrowser;
using UnityEngine;
using Xunit;

// What the user saves: devices (lands), scenes, programs and solutions, through the scene editor
// as the Player builds scene 3 and the back-end stand-in on a free port with its own folder; login
// is set as a signed-in premium user has it.
public class FilesTests : IDisposable
{
    /// <summary>
    /// Created in the constructor and disposed in Dispose. The solution test also uses it to hold
    /// the bytes that loadsolution fetches.
    /// </summary>
    readonly testserver stand;
    /// <summary>
    /// The talsaromain found once scene 3 is loaded. Every helper and test goes through it to save
    /// and load.
    /// </summary>
    readonly talsaromain main;

    public FilesTests()
    {
        // Resetting first clears what an earlier test left in the engine loop, the message boxes
        // and the file browser, before anything new is built.
        EngineLoop.reset();
        EasyMessageBox.boxes.Clear();
        FileBrowser.reset();
        stand = new testserver();
        login.talsarouserid = "7";
        login.talsarouserstatus = "2";
        // Mode 0 is the one the menu's scene editor button sets (see MenuTests), so scene 3 opens
        // as the editor.
        talsaromainmenu.mode = 0;
        talsaromainmenu.subuserid = null;
        talsaromainmenu.subusername = null;
        language.oldlang = language.newlang = "fr";
        Scenes.install();
        EngineLoop.loadscene(3);
        main = UnityEngine.Object.FindObjectOfType<talsaromain>();
        // With autoSimulation off, physics only advances when code asks for it, so bodies stay
        // where the test puts them.
        Physics.autoSimulation = false;
        // One step lets the loaded scene's components start before a test acts.
        EngineLoop.step();
    }

    public void Dispose()
    {
        stand.Dispose();
    }

    /// <summary>
    /// Short form for testserver.until. Tests pass it the phase value or scene state that marks a
    /// request as finished.
    /// </summary>
    static void until(Func<bool> done) => testserver.until(done);

    /// <summary>
    /// Invokes a non-public instance method of talsaromain on main, such as programtobytes or
    /// projecttobytes. A wrong name makes GetMethod return null, and the Invoke then throws.
    /// </summary>
    object call(string name, params object[] args)
    {
        return typeof(talsaromain).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, args);
    }

    // A device as the device editor saves it: a body, a port part with its panel and a connector
    // child, each with the landsdef its prefab carries, and a cache the part rebuilds (dontsave).
    static GameObject device(string name)
    {
        GameObject o = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider), typeof(landsdef));
        midevice md = o.AddComponent<midevice>();
        md.devicename = name;
        md.deviceid = 1; // the first device the back-end keeps
        // subbasicbody points at the body's own msubsystem. The scene test checks that this
        // reference is rebuilt to the loaded copy's msubsystem.
        o.AddComponent<subbasicbody>().mbs = o.AddComponent<msubsystem>();
        o.GetComponent<Rigidbody>().mass = 3;
        GameObject port = new GameObject("port", typeof(landsdef), typeof(misubdevice));
        port.transform.SetParent(o.transform, false);
        port.transform.localPosition = new Vector3(0, 0.5f, 0);
        ioport io = port.AddComponent<ioport>();
        io.mbs = port.AddComponent<msubsystem>();
        // Only _di and _ao are set, so the round trip can also check that _do stays false.
        io._di = io._ao = true;
        // The ios child is a RectTransform left inactive. The round trip checks its transform
        // type, that it stays inactive, and that io.mbs.ios points at the rebuilt child.
        io.mbs.ios = new GameObject("ios", typeof(RectTransform));
        io.mbs.ios.transform.SetParent(port.transform, false);
        io.mbs.ios.SetActive(false);
        new GameObject("connector", typeof(landsdef), typeof(connection)).transform.SetParent(port.transform, false);
        // The cache has dontsave, so the rebuilt list is rover, port, ios and connector without
        // it.
        new GameObject("cache", typeof(dontsave)).transform.SetParent(port.transform, false);
        EngineLoop.step(); // the parts give their landsdef its list
        return o;
    }

    // The device kept by the back-end, then loaded into the scene n times as the library does.
    List<GameObject> systems(int n)
    {
        GameObject d = device("rover");
        // The tree is serialized with lands.objectstobytes, compressed, and handed to savedevice
        // under the name rover. Only the back-end copy is used afterwards, so the tree is
        // destroyed.
        main.xyz.savedevice("rover", "robots", "", CompressString.StringCompressor.Compress(lands.objectstobytes(new List<GameObject> { d })));
        UnityEngine.Object.Destroy(d);
        // phase18 reaching 3 is taken as the save being over.
        until(() => main.xyz.phase18 == 3);
        for (int i = 0; i < n; i++)
        {
            // Id 1 matches the deviceid set in device. Each load waits for phase19 to return to 0
            // before the next one starts.
            main.xyz.loaddevice("", 1);
            until(() => main.xyz.phase19 == 0);
        }
        for (int i = 0; i < 3; i++) EngineLoop.step();
        // Sorting by displayname gives a stable order, rover#1 then rover#2 for two loads. The
        // tests take a and b from that order.
        return UnityEngine.Object.FindObjectsOfType<msystem>().OrderBy(m => m.displayname).Select(m => m.gameObject).ToList();
    }

    /// <summary>
    /// Lists the block ids of a system's block program in program order. Comparing these lists is
    /// how tests check that a program reached another system.
    /// </summary>
    static List<uint> blocks(GameObject o) => o.GetComponent<interpretor>().myiS._iSis.Select(b => b.id).ToList();

    static void blockprogram(GameObject o)
    {
        // initblockandcats fills iscratch.iSis. The two blocks are looked up there by id and
        // appended to this system's program.
        talsaromain.initblockandcats(o);
        o.GetComponent<interpretor>().myiS._iSis.Add(iscratch.iSis.Find(b => b.id == 0x6000001));
        o.GetComponent<interpretor>().myiS._iSis.Add(iscratch.iSis.Find(b => b.id == 0x7000002));
    }

    /// <summary>
    /// saveprog and loadprog act on this selection.
    /// </summary>
    static void select(GameObject o) => RTObjectSelection.Get.SetSelectedObjects(new List<GameObject> { o });

    [Fact]
    public void a_device_tree_comes_back_with_its_parts_their_state_and_references()
    {
        GameObject d = device("rover");
        // Serialize, then destroy and step so the originals are really gone. Whatever comes back
        // must then be newly built.
        byte[] b = lands.objectstobytes(new List<GameObject> { d });
        UnityEngine.Object.Destroy(d);
        EngineLoop.step();

        // The rebuilt objects come back in tree order: body, port, its ios child, then the
        // connector.
        List<GameObject> lo = lands.bytestoobjects(b, main);
        Assert.Equal(new[] { "rover", "port", "ios", "connector" }, lo.Select(o => o.name));
        GameObject port = lo[1];
        Assert.Same(lo[0].transform, port.transform.parent);
        Assert.Equal(new Vector3(0, 0.5f, 0), port.transform.localPosition);
        Assert.Equal(3f, lo[0].GetComponent<Rigidbody>().mass);
        Assert.Equal("rover", lo[0].GetComponent<midevice>().devicename);
        ioport io = port.GetComponent<ioport>();
        Assert.True(io._di && io._ao && !io._do);
        // References inside the tree are remapped to the rebuilt components, not left pointing at
        // the destroyed ones.
        Assert.Same(port.GetComponent<msubsystem>(), io.mbs);
        Assert.Same(lo[2], io.mbs.ios);
        Assert.IsType<RectTransform>(lo[2].transform);
        Assert.False(lo[2].activeSelf);
        Assert.NotNull(lo[3].GetComponent<connection>());
        Assert.Contains(typeof(ioport), port.GetComponent<landsdef>().componentstobesaved);
        // the body has no collider listed: only what the landsdef names comes back
        Assert.Null(lo[0].GetComponent<Collider>());
    }

    [Fact]
    public void a_scene_goes_to_the_back_end_and_comes_back_in_an_empty_scene()
    {
        List<GameObject> s = systems(2);
        GameObject a = s[0], b = s[1];
        blockprogram(a);
        b.GetComponent<ipython>().prog = "print(1)\n";
        b.transform.position = new Vector3(2, 0, 1);
        b.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Only b is made unmovable, so the load can show that the flag is kept per system, with a
        // still true.
        b.GetComponent<msystem>().playercanmove = false;
        // The wire joins the first child of each system, the port, with the end point given in
        // world coordinates.
        wire.createwire(a.transform.GetChild(0).gameObject, new Vector3(0, 0.5f, 0), b.transform.GetChild(0).gameObject, new Vector3(2, 0.5f, 1), Color.blue, 0.05f);

        // Saves the whole scene under the name yard. phase7 back at 0 marks the save as done.
        main._dosave("yard", false, false, false, 0);
        until(() => main.xyz.phase7 == 0);
        // After newscene and a step there is no system and no wire, so anything found later came
        // from the back-end.
        main.newscene();
        EngineLoop.step();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<msystem>());
        Assert.Empty(wire.thewires);

        main.xyz.loadscenewithsharingwrite("yard");
        // The load is deferred. The test waits until pleaseloaddefered is 0 and both systems
        // exist, then steps so their parts start.
        until(() => talsaromain.pleaseloaddefered == 0 && UnityEngine.Object.FindObjectsOfType<msystem>().Length == 2);
        for (int i = 0; i < 3; i++) EngineLoop.step();
        msystem[] ms = UnityEngine.Object.FindObjectsOfType<msystem>().OrderBy(m => m.displayname).ToArray();
        // The display names come back as saved, while internalname stays the device name.
        Assert.Equal(new[] { "rover#1", "rover#2" }, ms.Select(m => m.displayname));
        Assert.All(ms, m => Assert.Equal("rover", m.internalname));
        Assert.Equal(new List<uint> { 0x6000001, 0x7000002 }, blocks(ms[0].gameObject));
        Assert.Equal("print(1)\n", ms[1].GetComponent<ipython>().prog);
        Assert.Equal(new Vector3(2, 0, 1), ms[1].transform.position);
        Assert.Equal(Quaternion.Euler(0, 90, 0), ms[1].transform.rotation);
        Assert.False(ms[1].playercanmove);
        Assert.True(ms[0].playercanmove);
        // the copies of the fetched devices are gone, the parts of the systems run
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<substub>().Length);
        // Component references in a loaded system point at its own components.
        Assert.Same(ms[1].GetComponent<msubsystem>(), ms[1].GetComponent<subbasicbody>().mbs);
        // The wire's ends are restored to the loaded ports, and its second LineRenderer point is
        // the saved end point.
        wire.awire w = Assert.Single(wire.thewires);
        Assert.Same(ms[0].transform.GetChild(0).gameObject, w.start);
        Assert.Same(ms[1].transform.GetChild(0).gameObject, w.end);
        Assert.Equal(Color.blue, w.col);
        Assert.Equal(new Vector3(2, 0.5f, 1), w.o.GetComponent<LineRenderer>().GetPosition(1));
    }

    [Fact]
    public void a_program_saved_from_a_system_loads_into_another_of_its_kind_only()
    {
        List<GameObject> s = systems(2);
        GameObject a = s[0], b = s[1];
        blockprogram(a);
        select(a);
        // saveprog opens the file browser. The test answers with the name square and waits for
        // phase7 to return to 0.
        main.saveprog();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("square");
        until(() => main.xyz.phase7 == 0);

        // once the save banner has gone, the scene takes the click again
        until(() => !talsaromain.interactdisabled);
        select(b);
        main.loadprog();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("square");
        // phase10 back at 0 marks the program load as finished.
        until(() => main.xyz.phase10 == 0);
        Assert.Equal(blocks(a), blocks(b));

        // a system of another kind keeps its program
        b.GetComponent<msystem>().internalname = "buggy";
        // Both programs are first set to known values, so a load that touched either one would
        // show.
        b.GetComponent<ipython>().prog = "pass\n";
        b.GetComponent<interpretor>().is_clearprog();
        // Called directly with the kind rover, bypassing the selection and the dialog.
        main.xyz.loadprog("square", "rover");
        until(() => main.xyz.phase10 == 0);
        Assert.Equal("pass\n", b.GetComponent<ipython>().prog);
        Assert.Empty(blocks(b));

        // and the dialog's delete asks first
        b.GetComponent<msystem>().internalname = "rover";
        main.loadprog();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("square", delete: true);
        // The delete waits on the confirmation box. Pressing Oui lets it go ahead, and phase17
        // back at 0 marks it as done.
        Assert.True(EasyMessageBox.press("Oui"));
        until(() => main.xyz.phase17 == 0);
        main.loadprog();
        until(() => FileBrowser.pending != null);
        // Reopening the dialog lists no cloud files. cancel then closes it without an answer.
        Assert.Empty(FileBrowserHelpers.cloudfiles);
        FileBrowser.cancel();
    }

    [Fact]
    public void a_solution_gives_the_student_s_programs_back_to_the_systems_it_names()
    {
        List<GameObject> s = systems(2);
        GameObject a = s[0], b = s[1];
        blockprogram(a);
        byte[] sol = new byte[0];
        // The solution is built by hand: the int 1 from talsaromain.push, the name rover#2 from
        // lands.push, then a's program bytes from the private programtobytes.
        talsaromain.push(ref sol, 1);
        lands.push(ref sol, "rover#2");
        sol = sol.Concat((byte[])call("programtobytes", a)).ToArray();
        // Stored under the two ids that loadsolution asks for next.
        stand.solution("11", "5", sol);

        main.xyz.loadsolution("11", "5");
        // phase24 back at 0 marks the load as finished. The program named for rover#2 is now b's.
        until(() => main.xyz.phase24 == 0);
        Assert.Equal(blocks(a), blocks(b));
    }

    [Fact]
    public void damaged_data_loads_nothing_and_changes_nothing()
    {
        List<GameObject> s = systems(1);
        GameObject a = s[0];
        a.GetComponent<ipython>().prog = "pass\n";

        // a device cut short builds nothing and leaves nothing behind
        int before = UnityEngine.Object.FindObjectsOfType<Transform>().Length;
        byte[] dev = lands.objectstobytes(new List<GameObject> { a });
        // Dropping the last three bytes makes the data short. The result must be an empty list.
        Assert.Empty(lands.bytestoobjects(dev.Take(dev.Length - 3).ToArray(), main));
        EngineLoop.step();
        Assert.Equal(before, UnityEngine.Object.FindObjectsOfType<Transform>().Length);

        // a scene cut short is refused before anything is fetched
        byte[] scene = (byte[])call("projecttobytes");
        // The current scene's bytes, five short, are saved and then loaded back.
        main.xyz.savescene("cut", scene.Take(scene.Length - 5).ToArray());
        until(() => main.xyz.phase7 == 0);
        main.xyz.loadscenewithsharingwrite("cut");
        // phase8 back at 0, with pleaseloaddefered still 0 and only the one system present, shows
        // the load stopped before any device was fetched.
        until(() => main.xyz.phase8 == 0);
        Assert.Equal(0, talsaromain.pleaseloaddefered);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<msystem>());

        // a solution that can't be read changes no program
        stand.solution("11", "5", new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
        main.xyz.loadsolution("11", "5");
        // phase24 stops at 4 on this failure, and the next step sets it back to 0.
        until(() => main.xyz.phase24 == 4);
        EngineLoop.step();
        Assert.Equal(0, main.xyz.phase24);
        Assert.Equal("pass\n", a.GetComponent<ipython>().prog);
    }
}
