/*
 * Drives the scene editor (build index 3), the device editor (4) and the menu (2) through
 * EngineLoop against a local back-end that each test starts in its own temporary folder. Tests act
 * as a user would: they open a file dialog, answer it with FileBrowser.answer, confirm through
 * EasyMessageBox.press, then poll with until. They then check the xyz phase fields, the dialog's
 * cloud list, message boxes and banners. The constructor resets the engine, the message boxes, the
 * file browser and the login and menu statics before every test, so each test starts from the same
 * signed-in user. Dispose shuts the server and deletes its folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scene editor and the device editor as the Player builds scenes 3 and 4, against the back-end
// stand-in on a free port of this machine with its own folder; login is set as a signed-in premium
// user has it.
public class ServerTests : IDisposable
{
    /// <summary>
    /// Server of this test; creating it points xyz.endpoint at its port, so it must exist before
    /// any editor scene is loaded.
    /// </summary>
    readonly testserver stand;

    /// <summary>
    /// Runs before every test: static login and menu fields would otherwise carry over from the
    /// previous test, since xUnit builds a new instance per test but statics persist.
    /// </summary>
    public ServerTests()
    {
        EngineLoop.reset();
        EasyMessageBox.boxes.Clear();
        FileBrowser.reset();
        stand = new testserver();
        // User "7" is the folder testserver.solution writes under, so solutions placed there
        // belong to this user.
        login.talsarouserid = "7";
        login.talsarousername = "ann";
        login.talsarofullname = "Ann";
        // Status "2" is the ordinary licence; one test switches to "5" for read-only and back.
        login.talsarouserstatus = "2";
        login.talsaromainuserstatus = "2";
        login.lastconnectioncode = null;
        talsaromainmenu.subuserid = null;
        talsaromainmenu.subusername = null;
        talsaromainmenu.mode = 0;
        startwebgl.talsaroacademy = false;
        talsaromain.pleaseloaddefered = 0;
        // French, so the message texts asserted below ("Le fichier est en lecture seule", "Ecraser
        // yard?") match.
        language.oldlang = language.newlang = "fr";
        Scenes.install();
    }

    public void Dispose()
    {
        // One test turns the academy flag on; clearing it here keeps it from reaching later tests.
        startwebgl.talsaroacademy = false;
        stand.Dispose();
    }

    /// <summary>
    /// Replies come on another thread, so every wait steps the engine until the condition holds or
    /// asserts after the time limit.
    /// </summary>
    static void until(Func<bool> done) => testserver.until(done);

    /// <summary>
    /// The editor exists once the scene is built; the single step lets its start-up code run before
    /// the test calls it.
    /// </summary>
    talsarodeviceeditor deviceeditor()
    {
        EngineLoop.loadscene(4);
        var ed = UnityEngine.Object.FindObjectOfType<talsarodeviceeditor>();
        EngineLoop.step();
        return ed;
    }

    /// <summary>
    /// Same as deviceeditor, for the scene editor; called again inside a test, it rebuilds scene 3
    /// and so reads login.pleasesloadscene anew.
    /// </summary>
    talsaromain sceneeditor()
    {
        EngineLoop.loadscene(3);
        var m = UnityEngine.Object.FindObjectOfType<talsaromain>();
        EngineLoop.step();
        return m;
    }

    // A device as the device editor keeps it: a unit body with the landsdef its prefab carries.
    static GameObject device(string name)
    {
        // The engine step at the end lets the added components run their start-up before the
        // caller uses the object.
        GameObject o = new GameObject(name, typeof(Rigidbody), typeof(landsdef));
        o.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        // A unit cube of bounds centred on the origin gives the renderer something to measure.
        o.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
        midevice md = o.AddComponent<midevice>();
        md.devicename = name;
        md.catname = "robots";
        // The body's mbs points at the msubsystem on the same object, as the prefab has it.
        o.AddComponent<subbasicbody>().mbs = o.AddComponent<msubsystem>();
        EngineLoop.step();
        return o;
    }

    // A system of the scene, dropped from the library: the placeholder names the device kept by the back-end.
    static msystem system(talsaromain m, int id)
    {
        // Only the deviceid of this object is read; one test checks that it is gone once the drop
        // completes.
        GameObject spot = new GameObject("library item");
        spot.AddComponent<midevice>().deviceid = id;
        // Telling the library that a prefab was spawned makes the editor fetch device id from the
        // back-end; phase19 returns to 0 when that load ends.
        RLD.MonoSingleton<RLD.RTPrefabLibDb>.Get.spawned(new RLD.RTPrefab(), spot);
        until(() => m.xyz.phase19 == 0);
        EngineLoop.step();
        // The newest system is taken as the last one FindObjectsOfType returns.
        return UnityEngine.Object.FindObjectsOfType<msystem>().Last();
    }

    // The back-end keeps a device as the device editor saves it: the first one, id 1.
    static void keepdevice(talsaromain m)
    {
        GameObject d = device("rover");
        d.GetComponent<midevice>().deviceid = 1;
        // Saved with an empty icon and the compressed object bytes of the rover; the first device
        // saved gets id 1, which system(m, 1) later drops.
        m.xyz.savedevice("rover", "robots", "", CompressString.StringCompressor.Compress(lands.objectstobytes(new List<GameObject> { d })));
        // The local copy is destroyed so that only the back-end copy can supply the dropped
        // system.
        UnityEngine.Object.Destroy(d);
        // In the scene editor the save is awaited on phase18 reaching 3, not 0 as in the device
        // editor tests.
        until(() => m.xyz.phase18 == 3);
    }

    static msystem[] systems() => UnityEngine.Object.FindObjectsOfType<msystem>();

    // Opens a file dialog of the scene editor once its banner has gone and the scene takes clicks again.
    static void dialog(Action open)
    {
        // While a banner is up interactdisabled is set and the editor ignores the open; waiting
        // first keeps the call from being lost.
        until(() => !talsaromain.interactdisabled);
        open();
        until(() => FileBrowser.pending != null);
    }

    [Fact]
    public void a_stored_device_is_listed_and_loads_with_its_icon()
    {
        var ed = deviceeditor();
        // as the editor's save sends it: name, category, compressed icon pixels, compressed parts
        string icon = CompressString.StringCompressor.CompressString(string.Concat(Enumerable.Repeat("FF8000", 10000)));
        ed.xyz.savedevice("rover", "robots", icon, CompressString.StringCompressor.Compress(new byte[] { 1, 2, 3 }));
        // Banner msgs[1] is the one shown after a successful save.
        until(() => ed.xyz.phase18 == 0 && ed.msgs[1].activeSelf);
        ed.load();
        until(() => FileBrowser.pending != null);
        Assert.Equal(new[] { "rover" }, FileBrowserHelpers.cloudfiles);
        FileBrowser.answer("rover");
        until(() => ed.xyz.phase19 == 0);
        Assert.Equal(new Color32(255, 128, 0, 255), subbasicbody.vignette.GetPixels32()[9999]);
    }

    [Fact]
    public void a_device_is_deleted_after_confirmation_unless_it_is_read_only()
    {
        var ed = deviceeditor();
        ed.xyz.savedevice("rover", "robots", "", new byte[] { 1 });
        until(() => ed.xyz.phase18 == 0);
        ed.load();
        until(() => FileBrowser.pending != null);
        // ro: true makes the editor refuse with the read-only notice before asking anything, so
        // the device stays listed.
        FileBrowser.answer("rover", delete: true, ro: true);
        Assert.Equal("Le fichier est en lecture seule", EasyMessageBox.boxes.Last().message);
        ed.load();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("rover", delete: true);
        // Only after "Oui" is the delete sent; phase25 back at 0 and banner msgs[8] mark its end.
        Assert.True(EasyMessageBox.press("Oui"));
        until(() => ed.xyz.phase25 == 0 && ed.msgs[8].activeSelf);
        ed.load();
        until(() => FileBrowser.pending != null);
        Assert.Empty(FileBrowserHelpers.cloudfiles);
    }

    [Fact]
    public void a_scene_over_the_quota_is_refused_with_the_upgrade_notice()
    {
        var m = sceneeditor();
        // Quota 1: the first scene fits and raises no box, the second is refused with the upgrade
        // notice.
        stand.server.quota = 1;
        m.xyz.savescene("a", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        Assert.Empty(EasyMessageBox.boxes);
        m.xyz.savescene("b", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        Assert.StartsWith("Votre quota de sauvegarde", EasyMessageBox.boxes.Last().message);
    }

    [Fact]
    public void a_scene_saved_from_the_dialog_loads_from_the_dialog_in_place_of_the_current_one()
    {
        var m = sceneeditor();
        keepdevice(m);
        // A program on the system lets the reload be checked by content, not only by count.
        system(m, 1).GetComponent<ipython>().prog = "print(1)\n";
        dialog(m.save);
        FileBrowser.answer("yard");
        until(() => m.xyz.phase7 == 0 && m.msgs[1].activeSelf);
        // A second system makes the open scene differ from the saved one, which is why the load
        // below has to be confirmed.
        system(m, 1);
        Assert.Equal(2, systems().Length);

        // the changed scene is dropped once the user confirms
        dialog(() => { m.load(); m.erasecurrentok(); });
        Assert.Equal(new[] { "yard" }, FileBrowserHelpers.cloudfiles);
        FileBrowser.answer("yard");
        // Back to one system and banner msgs[0]: the saved scene replaced the two-system one.
        until(() => talsaromain.pleaseloaddefered == 0 && systems().Length == 1 && m.msgs[0].activeSelf);
        Assert.Equal("print(1)\n", systems()[0].GetComponent<ipython>().prog);
        // "1" is the id the back-end gave the first scene saved.
        Assert.Equal("1", talsaromain.lastsceneid);
    }

    [Fact]
    public void a_scene_is_deleted_from_the_load_dialog_after_confirmation_unless_read_only()
    {
        var m = sceneeditor();
        m.xyz.savescene("yard", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        // With status "5" the delete is refused with the read-only notice, before any confirmation
        // box.
        login.talsarouserstatus = "5"; // a read-only licence
        dialog(m.load);
        FileBrowser.answer("yard", delete: true);
        Assert.Equal("Le fichier est en lecture seule", EasyMessageBox.boxes.Last().message);
        login.talsarouserstatus = "2";
        dialog(m.load);
        FileBrowser.answer("yard", delete: true);
        Assert.True(EasyMessageBox.press("Oui"));
        until(() => m.xyz.phase16 == 0 && m.msgs[8].activeSelf);
        dialog(m.load);
        Assert.Empty(FileBrowserHelpers.cloudfiles);
    }

    [Fact]
    public void a_scene_is_saved_over_an_existing_name_only_after_confirmation()
    {
        var m = sceneeditor();
        keepdevice(m);
        system(m, 1);
        // A one-byte scene under the same name, so the dialog's save meets an existing name.
        m.xyz.savescene("yard", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        dialog(m.save);
        FileBrowser.answer("yard");
        Assert.Equal("Ecraser yard?", EasyMessageBox.boxes.Last().message);
        // "Non" sends nothing, so phase7 stays 0 without waiting.
        Assert.True(EasyMessageBox.press("Non"));
        Assert.Equal(0, m.xyz.phase7);
        dialog(m.save);
        FileBrowser.answer("yard");
        Assert.True(EasyMessageBox.press("Oui"));
        until(() => m.xyz.phase7 == 0);
        // the scene is kept in place of the bytes that were there
        m.newscene();
        // The reload yields one system, which the one-byte scene could not: the dialog's save
        // replaced it.
        m.xyz.loadscenewithsharingwrite("yard");
        until(() => talsaromain.pleaseloaddefered == 0 && systems().Length == 1);
    }

    [Fact]
    public void a_scene_save_is_refused_when_read_only_or_outside_the_group()
    {
        var m = sceneeditor();
        m.xyz.savescene("yard", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        dialog(m.save);
        FileBrowser.answer("yard", ro: true);
        Assert.Equal("Le fichier est en lecture seule", EasyMessageBox.boxes.Last().message);
        // A sub-user of group "grp": names without the "grp:" prefix are refused with a notice
        // ending in the prefix, and phase7 stays 0.
        talsaromainmenu.subusername = "grp:bob";
        dialog(m.save);
        FileBrowser.answer("yard2");
        Assert.EndsWith("groupe: grp:", EasyMessageBox.boxes.Last().message);
        Assert.Equal(0, m.xyz.phase7);
        dialog(m.save);
        // With the group prefix the save goes through and ends on the saved banner.
        FileBrowser.answer("grp:yard");
        until(() => m.xyz.phase7 == 0 && m.msgs[1].activeSelf);
    }

    [Fact]
    public void a_saved_program_is_listed_for_its_system_and_overwritten_after_confirmation()
    {
        var m = sceneeditor();
        keepdevice(m);
        ipython py = system(m, 1).GetComponent<ipython>();
        // Programs are kept by program name and device name, so the dialog for this rover system
        // lists "square".
        m.xyz.saveprog("square", "rover", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        dialog(m.saveprog);
        Assert.Equal(new[] { "square" }, FileBrowserHelpers.cloudfiles);
        // Changed after the listing but before the answer: the overwrite must send this text, not
        // the stored byte.
        py.prog = "print(3)\n";
        FileBrowser.answer("square");
        Assert.Equal("Ecraser square?", EasyMessageBox.boxes.Last().message);
        Assert.True(EasyMessageBox.press("Oui"));
        until(() => m.xyz.phase7 == 0);
        // what is kept now is the system's program
        py.prog = "";
        m.xyz.loadprog("square", "rover");
        until(() => py.prog == "print(3)\n");
    }

    [Fact]
    public void a_device_saved_in_the_device_editor_is_added_to_a_scene_from_the_library()
    {
        var ed = deviceeditor();
        device("buggy"); // kept as the first device, id 1
        // Saving from the device editor sends the buggy device built just above.
        ed.save();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("buggy");
        until(() => ed.xyz.phase18 == 0 && ed.msgs[1].activeSelf);
        var m = sceneeditor();
        msystem s = system(m, 1);
        // The system keeps the device name internally and shows it with "#" and its id.
        Assert.Equal("buggy", s.internalname);
        Assert.Equal("buggy#1", s.displayname);
        Assert.Equal("robots", s.GetComponent<midevice>().catname);
        Assert.Null(GameObject.Find("library item"));
        // the added system asks before quitting
        m.quit();
        Assert.True(m.warningquit.activeSelf);
    }

    // A device with a circuit, saved in the device editor as the first device, id 1.
    void keeplamp()
    {
        // Builds a device holding a circuit, using the ring and symbol helpers of CircuitTests,
        // and saves it from the device editor so it becomes device 1.
        var ed = deviceeditor();
        GameObject b = device("lamp");
        // its diagram part, the circuit's simulator, with a battery and a lamp that writes L when lit
        GameObject d = new GameObject("diagram", typeof(landsdef), typeof(misubdevice), typeof(MeshRenderer), typeof(MeshCollider), typeof(AltSDK2DrawingPaint));
        d.transform.SetParent(b.transform);
        d.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        diagram dg = d.AddComponent<diagram>();
        dg.mbs = d.AddComponent<msubsystem>();
        // isengine is set on the diagram so its circuit runs during the simulation.
        dg.isengine = true;
        dg.asofilebuff = CircuitTests.ring(new CircuitTests.Aso(), 0, new (object, object)[] { (1280, CircuitTests.symbol("L")) }).bytes;
        EngineLoop.step();
        ed.save();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("lamp");
        until(() => ed.xyz.phase18 == 0 && ed.msgs[1].activeSelf);
    }

    [Fact]
    public void a_device_with_a_circuit_added_from_the_library_shows_its_colour_takes_a_size_and_runs_its_circuit()
    {
        keeplamp();
        var m = sceneeditor();
        msystem s = system(m, 1);
        // The colour is read from the dropped system's own renderer material.
        Assert.Equal(new Color32(250, 198, 0, 255), (Color32)s.GetComponent<Renderer>().material.color);
        RLD.RTObjectSelection.Get.SetSelectedObjects(new List<GameObject> { s.gameObject });
        EngineLoop.step();
        // Field 9 reads 0.1000 for the new system; entering 0.2 and refreshing gives x scale 2
        // while y and z stay 1.
        Assert.Equal("0.1000", m.tooloboxtransformsif[9].text);
        m.tooloboxtransformsif[9].text = "0.2";
        m.refreshobjectfromtoolbox2();
        Assert.Equal(new Vector3(2, 1, 1), s.transform.localScale);
        m.runsim();
        // Six steps let the run reach the circuit, which sets quickvar "L" to 1 once the lamp
        // lights.
        for (int i = 0; i < 6; i++) EngineLoop.step();
        Assert.Equal(1, asics.asi.getasi().quickvars["L"]);
    }

    [Fact]
    public void a_system_added_from_the_library_during_a_run_starts_with_it_and_stop_puts_it_back()
    {
        keeplamp();
        var m = sceneeditor();
        // The run starts before the drop, so the dropped system has to join the running simulation
        // by itself.
        m.runsim();
        msystem s = system(m, 1);
        Vector3 dropped = s.transform.position;
        for (int i = 0; i < 6; i++) EngineLoop.step();
        Assert.True(s.isruning);
        Assert.Equal(1, asics.asi.getasi().quickvars["L"]);
        s.transform.position = dropped + new Vector3(3, 0, 0); // where the run took it
        // stopsim must clear isruning and return the system to where it was dropped, undoing the
        // move set just above.
        m.stopsim();
        Assert.False(s.isruning);
        Assert.Equal(dropped, s.transform.position);
    }

    [Fact]
    public void a_scene_named_by_the_menu_opens_and_an_unknown_one_is_reported()
    {
        var m = sceneeditor();
        keepdevice(m);
        system(m, 1);
        m._dosave("yard", false, false, false, 0);
        until(() => m.xyz.phase7 == 0);
        // The scene editor reads pleasesloadscene when it is built, so rebuilding scene 3 opens
        // "yard".
        login.pleasesloadscene = "yard";
        m = sceneeditor();
        until(() => talsaromain.pleaseloaddefered == 0 && systems().Length == 1);
        Assert.Equal("1", talsaromain.lastsceneid);
        // Set while the editor is open, it is still picked up, and the unknown name ends in the
        // load-failure message.
        login.pleasesloadscene = "nowhere";
        until(() => EasyMessageBox.boxes.Count > 0);
        Assert.Equal("Impossible de charger la scène :nowhere", EasyMessageBox.boxes[0].message);
    }

    [Fact]
    public void a_student_s_solution_comes_back_when_the_player_opens_the_scene()
    {
        var m = sceneeditor();
        keepdevice(m);
        msystem s = system(m, 1);
        m._dosave("yard", false, false, false, 0);
        until(() => m.xyz.phase7 == 0);
        // the student's solution: one program, for the system named rover#1
        s.GetComponent<ipython>().prog = "print(2)\n";
        // A solution is built as a count (1), then the system name "rover#1", then the program
        // bytes from the private programtobytes via reflection.
        byte[] sol = new byte[0];
        talsaromain.push(ref sol, 1);
        lands.push(ref sol, "rover#1");
        sol = sol.Concat((byte[])typeof(talsaromain).GetMethod("programtobytes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, new object[] { s.gameObject })).ToArray();
        // Stored for sub-user "11" of user 7 and scene "1", the id "yard" received.
        stand.solution("11", "1", sol);

        // the player-only mode of a signed-in student
        talsaromainmenu.mode = 1;
        talsaromainmenu.subuserid = "11";
        login.pleasesloadscene = "yard";
        sceneeditor();
        until(() => systems().Length == 1 && systems()[0].GetComponent<ipython>().prog == "print(2)\n");
    }

    [Fact]
    public void a_student_s_scene_save_sends_the_snapshot_of_the_scene_apart_from_the_solution()
    {
        var m = sceneeditor();
        m._dosave("yard", false, false, false, 0);
        until(() => m.xyz.phase7 == 0);
        // a student of the group classe2, as the menu leaves him, opens the scene
        talsaromainmenu.subuserid = "11";
        talsaromainmenu.subusername = "classe2:ann";
        login.pleasesloadscene = "yard";
        m = sceneeditor();
        until(() => m.msgs[0].activeSelf); // the scene's load ends with its banner
        dialog(m.save);
        FileBrowser.answer("classe2:yard");
        until(() => m.xyz.phase7 == 0 && m.xyz.phase11 == 0 && m.msgs[1].activeSelf);
        // phase11 done with "*OKI1*" is the back-end's reply to the snapshot sent alongside the
        // scene.
        Assert.Equal("*OKI1*", m.xyz.answer11);
        m.xyz.loadsolution("11", "1");
        // phase24 at 4 with null data24: no solution is held for sub-user 11, scene 1.
        until(() => m.xyz.phase24 == 4);
        Assert.Null(m.xyz.data24);
    }

    [Fact]
    public void a_scene_with_a_device_the_user_may_not_read_is_refused_with_the_rights_notice()
    {
        var m = sceneeditor();
        // The device is kept as user 8, then the scene as user 0, so user 7 loads a shared scene
        // holding a device it may not read.
        login.talsarouserid = "8";
        keepdevice(m);
        system(m, 1);
        login.talsarouserid = "0"; // shared with every user
        m._dosave("yard", false, false, false, 0);
        until(() => m.xyz.phase7 == 0);
        m.newscene();
        login.talsarouserid = "7";
        m.xyz.loadscenewithsharingread("yard");
        until(() => EasyMessageBox.boxes.Count > 0);
        Assert.StartsWith("Cette scène contient un ou plusieurs éléments soumis à droits", EasyMessageBox.boxes[0].message);
        // The refusal starts no deferred load and leaves the scene empty.
        Assert.Equal(0, talsaromain.pleaseloaddefered);
        Assert.Empty(systems());
    }

    [Fact]
    public void quitting_the_academy_closes_the_sub_user_session_then_goes_to_the_menu()
    {
        var m = sceneeditor();
        startwebgl.talsaroacademy = true;
        talsaromainmenu.subuserid = "11";
        // With the academy flag and a sub-user, quitting first sends the close of the sub-user
        // session (phase41 set), then loads the menu scene.
        m.quitokfromtoolbar();
        EngineLoop.step();
        Assert.NotEqual(0, m.xyz.phase41);
        until(() => SceneManager.GetActiveScene().buildIndex == 2);
    }

    [Fact]
    public void the_sub_user_login_is_refused_and_leaves_no_rights()
    {
        // A pending connection code with a "grp:" name makes the menu try the sub-user login on
        // start.
        login.lastconnectioncode = "1234";
        login.connectionusername = "grp:bob";
        login.connectionpassword = "secret";
        EngineLoop.loadscene(2);
        var menu = UnityEngine.Object.FindObjectOfType<talsaromainmenu>();
        EngineLoop.step();
        // The menu tries at most once a second, so the wait lets the attempt fire on the next
        // step.
        Thread.Sleep(1100); // one attempt a second
        EngineLoop.step();
        // The password is cleared as soon as the attempt is made.
        Assert.Null(login.connectionpassword);
        until(() => menu.xyz.phase21 == 0);
        // The refused login leaves the sub-user id and editor right empty.
        Assert.Equal("", talsaromainmenu.subuserid);
        Assert.Equal("", talsaromainmenu.subusercanuseeditor);
        menu.onplay();
        // Play stays on the menu scene, index 2.
        EngineLoop.step();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
