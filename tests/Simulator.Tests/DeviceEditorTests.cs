/*
 * Drives the device editor scene end to end through the entry points the user reaches: parts are
 * spawned through the prefab library, selected through the object selection, and then edited
 * through tree items, inspector rows, file browser answers and message box presses. The
 * constructor clears the shared engine, dialog and browser state and sets static login and
 * language fields before loading scene 4; Dispose clears those statics again, so each test starts
 * from the same global state. Spawning and selecting step frames so the editor's per-frame update
 * can take in each change. Assertions read the static device list, whose parent indices encode the
 * tree, along with the tree's data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RLD;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The device editor (scene 4) as the Player builds it, behind a signed-in premium user, with the
// back-end stand-in on a free port: parts come in as the prefab library drops them, the user works
// through the tree, the inspector's rows and the editor's buttons.
public class DeviceEditorTests : IDisposable
{
    /// <summary>
    /// Its folder is where the tests write the .glb, .png and .aso files that the file browser is
    /// later answered with; it is disposed with the test.
    /// </summary>
    readonly testserver stand;
    /// <summary>
    /// The editor instance of the loaded scene, looked up once after scene 4 loads.
    /// </summary>
    readonly talsarodeviceeditor ed;

    public DeviceEditorTests()
    {
        // Leftover boxes or a pending file request from an earlier test would break the many
        // checks on EasyMessageBox.boxes.Last(), Count > 0 and FileBrowser.pending, so these are
        // reset first.
        EngineLoop.reset();
        EasyMessageBox.boxes.Clear();
        FileBrowser.reset();
        stand = new testserver("server");
        // Set before loadscene, so the scene is built with this user already signed in.
        login.talsarouserid = "7";
        login.talsarouserstatus = "2";
        login.talsaromainuserstatus = "2";
        talsaromainmenu.subusername = null;
        // Rows are looked up by their French titles ("Nom", "Echelle", ...), and the script tests
        // wait for newlang to come back to "fr" after a run in another language.
        language.oldlang = language.newlang = "fr";
        Scenes.install();
        EngineLoop.loadscene(4);
        ed = UnityEngine.Object.FindObjectOfType<talsarodeviceeditor>();
        // One step, so the editor's first update has run before a test acts.
        EngineLoop.step();
    }

    public void Dispose()
    {
        stand.Dispose();
        // Every public static field of login is set back to null, undoing the user fields set in
        // the constructor.
        foreach (var f in typeof(login).GetFields()) f.SetValue(null, null);
        // The group-save test sets a member name, which would otherwise carry into the next test's
        // saves.
        talsaromainmenu.subusername = null;
        // an inspector edit that the editor had no frame left to take
        talsarodeviceeditor.pleasesetchange = false;
    }

    static void frames(int n = 3)
    {
        // Defaults to three steps, the number spawn and select use; tests pass 1 when a single
        // update is enough and 12 after duplicate or delete.
        for (int i = 0; i < n; i++) EngineLoop.step();
    }

    /// <summary>
    /// Waits on work that completes outside the stepped frames, such as saving, loading and running
    /// a script.
    /// </summary>
    static void until(Func<bool> done) => testserver.until(done);

    /* parts as their prefabs hold them, dropped from the library */

    // n corners of a 3 x 3 x 3 grid, as triangles
    static Mesh mesh(int n)
    {
        Mesh m = new Mesh();
        // Vertex i goes to (i % 3, i / 3 % 3, i / 9); for example, i = 13 gives (1, 1, 1). With n
        // = 24, x, y and z each span 0..2, so the bounds size is (2, 2, 2).
        m.vertices = Enumerable.Range(0, n).Select(i => new Vector3(i % 3, i / 3 % 3, i / 9)).ToArray();
        // The index count is rounded down to a multiple of three to keep the triangle list whole;
        // 24 gives eight triangles, each using three vertices once.
        m.triangles = Enumerable.Range(0, n / 3 * 3).ToArray();
        return m;
    }

    // A part: its name, msubsystem and the behaviour linked to it, landsdef for saving, and the
    // engine components the behaviour reads.
    static T part<T>(string name, params Type[] with) where T : Component
    {
        // misubdevice is appended to whatever component types are asked for, so every part carries
        // it; its subdevicename is what the load test reads back as "arm".
        GameObject o = new GameObject(name, with.Append(typeof(misubdevice)).ToArray());
        o.GetComponent<misubdevice>().subdevicename = name;
        o.AddComponent<landsdef>();
        msubsystem m = o.AddComponent<msubsystem>();
        m.internalname = name;
        T t = o.AddComponent<T>();
        // T must declare a public field named mbs; otherwise GetField returns null and the
        // SetValue call throws a NullReferenceException.
        typeof(T).GetField("mbs").SetValue(t, m);
        return t;
    }

    static GameObject body()
    {
        // The midevice holds the category the save test checks, and the Rigidbody is the one play
        // makes non-kinematic.
        GameObject o = part<subbasicbody>("body", typeof(midevice), typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody)).gameObject;
        // A material is needed because the colour test reads material.color from the renderer.
        o.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        return o;
    }

    static GameObject geometry(string name)
    {
        GameObject o = part<subgeometrycustom>(name, typeof(MeshFilter), typeof(MeshRenderer)).gameObject;
        // Each geometry brings 24 vertices, which the merge test counts on (hull + 24).
        o.GetComponent<MeshFilter>().sharedMesh = mesh(24);
        return o;
    }

    static GameObject circuit()
    {
        GameObject d = part<diagram>("diagram", typeof(MeshRenderer), typeof(MeshCollider), typeof(AltSDK2DrawingPaint)).gameObject;
        d.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        return d;
    }

    static scratchinterface script(string code)
    {
        // The script code is kept in scratchblockname, which the interface and save tests read
        // back.
        scratchinterface si = part<scratchinterface>("interface", typeof(ipython));
        si.scratchblockname = code;
        return si;
    }

    static GameObject spawn(GameObject o)
    {
        // The prefab library is told an empty prefab produced this object, as it does on a drop;
        // the three frames let the editor place it under the selected part or refuse it.
        MonoSingleton<RTPrefabLibDb>.Get.spawned(new RTPrefab(), o);
        frames();
        return o;
    }

    static void select(GameObject o)
    {
        // The frames that follow let the inspector rebuild its rows for the new selection.
        MonoSingleton<RTObjectSelection>.Get.SetSelectedObjects(new List<GameObject> { o });
        frames();
    }

    // A body with a geometry under it; the geometry selected.
    GameObject rover()
    {
        // The body comes first because a geometry without a parent is refused. Selecting it makes
        // the arm go under it, so device 0 is the body and device 1 is the arm.
        GameObject b = spawn(body());
        select(b);
        GameObject g = spawn(geometry("arm"));
        select(g);
        return g;
    }

    // the newest row of that title: the rows of an earlier inspection go at the end of the frame
    uiprop row(string title) => ed.inspector.content.GetComponentsInChildren<uiprop>(true).Last(u => u.title.text == title);

    // Drags the tree item of part from onto that of part to, Shift held or not; the items carry the
    // drag handle on their label, as the tree's item prefab does.
    void drag(int from, int to, bool shift = true)
    {
        // The tree item whose data id is the part's index as a string is found, and a dragui is
        // added to its label.
        dragui handle(int i) => ed.DeviceTree.layerList.SelectMany(l => l.itemList).First(t => t.data.id == i.ToString()).nameText.gameObject.AddComponent<dragui>();
        dragui a = handle(from), b = handle(to);
        // Shift is released right after the drop, so no later step sees it held.
        Input.SetKey(KeyCode.LeftShift, shift);
        // Down on the source, enter on the target, then up on the source: the order of a real
        // drag.
        a.OnPointerDown(null);
        b.OnPointerEnter(null);
        a.OnPointerUp(null);
        Input.SetKey(KeyCode.LeftShift, false);
        frames(1);
    }

    static void type(InputField f, string text)
    {
        // The field becomes the current selection before its text changes, as the tests do for
        // every control they change.
        EventSystem.current.SetSelectedGameObject(f.gameObject);
        f.text = text;
    }

    // A .glb holding one triangle, written as a modelling tool would.
    string glb()
    {
        var model = SharpGLTF.Schema2.ModelRoot.CreateModel();
        // Nine floats are three vertices, (0,0,0), (1,0,0) and (0,2,0), giving a bounds size of
        // (1, 2, 0), which the load test asserts.
        byte[] data = new float[] { 0, 0, 0, 1, 0, 0, 0, 2, 0 }.SelectMany(BitConverter.GetBytes).ToArray();
        var positions = model.CreateAccessor();
        // The accessor reads three items from byte offset 0 of the 36-byte buffer.
        positions.SetVertexData(model.UseBufferView(new ArraySegment<byte>(data)), 0, 3);
        var m = model.CreateMesh("triangle");
        m.CreatePrimitive().SetVertexAccessor("POSITION", positions);
        // The mesh hangs on a node of scene 0, where a loader walking the scene graph meets it.
        model.UseScene(0).CreateNode("triangle").Mesh = m;
        string path = Path.Combine(stand.folder, "triangle.glb");
        model.SaveGLB(path);
        return path;
    }

    static Texture2D icon(Color32 c)
    {
        Texture2D t = new Texture2D(100, 100);
        // 100 x 100 = 10000 pixels, all of one colour, so any index, such as 5000 or 0, reads that
        // colour back.
        t.SetPixels32(Enumerable.Repeat(c, 10000).ToArray());
        t.Apply();
        return t;
    }

    /* the jobs */

    [Fact]
    public void a_part_dropped_on_the_selected_one_goes_under_it_and_shift_drag_moves_it_in_the_tree()
    {
        // With the body selected, the new hand becomes the arm's sibling, so the parents are body
        // -1, arm 0 and hand 0.
        GameObject arm = rover();
        select(arm.transform.parent.gameObject);
        GameObject hand = spawn(geometry("hand"));
        Assert.Same(arm.transform.parent, hand.transform.parent);
        Assert.Equal(new[] { -1, 0, 0 }, talsarodeviceeditor.mdevices.Select(d => d.parent));

        // Hand (2) is dropped on arm (1) with Shift held, so its parent index becomes 1.
        drag(2, 1);
        Assert.Same(arm.transform, hand.transform.parent);
        Assert.Equal(new[] { -1, 0, 1 }, talsarodeviceeditor.mdevices.Select(d => d.parent));
        // One series for the root and one for each part that has children (the body 0 and the arm
        // 1).
        Assert.Equal(new[] { "Main", "0", "1" }, ed.DeviceTree.data.series.Select(s => s.id));
        // A tree click moves the scene selection, and the inspector follows it.
        ed.DeviceTree.click("2");
        Assert.Same(hand, MonoSingleton<RTObjectSelection>.Get.SelectedObjects.Single());
        Assert.Equal("hand", row("Nom").IFs[0].text);
    }

    [Fact]
    public void a_property_typed_in_the_inspector_is_undone()
    {
        GameObject arm = rover();
        Thread.Sleep(250); // snapshots closer than 200 ms make one undo step
        // The row is in metres at ten scene units per metre: 1.5 becomes a localPosition.x of 15.
        type(row("Position (m)").IFs[0], "1.5");
        frames(1);
        Assert.Equal(15f, arm.transform.localPosition.x);
        // Undo brings the position back to 0 without dropping any part; the arm is read back
        // through the device list.
        ed.popundo();
        frames(1);
        Assert.Equal(0f, talsarodeviceeditor.mdevices[1].o.transform.localPosition.x);
        Assert.Equal(2, talsarodeviceeditor.mdevices.Count);
    }

    [Fact]
    public void playing_the_system_runs_its_physics_and_stop_puts_it_back()
    {
        GameObject arm = rover(), b = arm.transform.parent.gameObject;
        // The arm's physics setting is set directly, before play reads it.
        arm.GetComponent<subgeometrycustom>().usephysic = 1;
        // Play switches on autoSimulation, frees the body and joins the arm to it with a
        // FixedJoint.
        ed.play();
        Assert.True(Physics.autoSimulation && ed.playing.activeSelf && !ed.stopped.activeSelf);
        Assert.False(b.GetComponent<Rigidbody>().isKinematic);
        Assert.Same(b.GetComponent<Rigidbody>(), arm.GetComponent<FixedJoint>().connectedBody);
        // The body is moved while playing so the check after stop shows its position is put back.
        b.transform.localPosition = new Vector3(0, -3, 0);
        ed.stop();
        frames(1);
        Assert.False(Physics.autoSimulation || ed.playing.activeSelf);
        Assert.Equal(Vector3.zero, b.transform.localPosition);
        // The Rigidbody and FixedJoint that play added to the arm are gone after stop.
        Assert.False(arm.GetComponent<Rigidbody>() || arm.GetComponent<FixedJoint>());

        // a geometry whose prefab holds a body, static on the line-following layer
        select(b);
        // The body is reselected, so the track goes under it.
        GameObject track = geometry("track");
        track.AddComponent<Rigidbody>();
        track.GetComponent<subgeometrycustom>().usephysic = 3;
        spawn(track);
        ed.play();
        Assert.True(track.GetComponent<Rigidbody>().isKinematic && track.layer == 8 && track.GetComponent<MeshCollider>());
    }

    [Fact]
    public void a_glb_model_loaded_from_the_geometry_row_becomes_the_parts_mesh()
    {
        GameObject arm = rover();
        // The row's button opens the file browser, and answer supplies the chosen path.
        row("Charger la géométrie").onbutton();
        FileBrowser.answer(glb());
        frames(1);
        Mesh m = arm.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(3, m.vertexCount);
        Assert.Equal(new Vector3(1, 2, 0), m.bounds.size);
        row("Charger la géométrie").onbutton();
        // (existing comment kept)
        FileBrowser.answer(Path.Combine(stand.folder, "none.glb")); // can't be read: the mesh stays
        frames(1);
        Assert.Equal(3, m.vertexCount);
    }

    [Fact]
    public void a_png_loaded_from_the_vignette_row_becomes_the_systems_icon()
    {
        // The body is spawned with nothing selected, since a body must have no parent.
        select(spawn(body()));
        string png = Path.Combine(stand.folder, "icon.png");
        File.WriteAllBytes(png, icon(new Color32(0, 128, 255, 255)).EncodeToPNG());
        uiprop r = row("Charger la vignette");
        // The row's button becomes the current selection before its handler runs, as a click would
        // make it.
        EventSystem.current.SetSelectedGameObject(r.GetComponentInChildren<Button>().gameObject);
        r.onbutton2();
        FileBrowser.answer(png);
        // Checked without stepping a frame: the icon is in place by the time answer returns.
        Assert.Equal(new Color32(0, 128, 255, 255), subbasicbody.vignette.GetPixels32()[5000]);
        Assert.Equal(100, r.GetComponentInChildren<RawImage>().texture.width);
    }

    [Fact]
    public void a_circuit_document_is_attached_to_a_diagram_part()
    {
        select(spawn(body()));
        GameObject d = circuit();
        // With the body selected, the diagram goes under it before it is itself selected.
        select(spawn(d));
        string aso = Path.Combine(stand.folder, "lamp.aso");
        File.WriteAllBytes(aso, new byte[] { 1, 2, 3 });
        // The aso file holds three bytes, and both its path and its contents end up on the
        // diagram.
        row("Fichier de simulation (.aso)").onbutton4();
        FileBrowser.answer(aso);
        frames(1);
        Assert.Equal(aso, d.GetComponent<diagram>().asofilename);
        Assert.Equal(new byte[] { 1, 2, 3 }, d.GetComponent<diagram>().asofilebuff);
    }

    [Fact]
    public void an_interface_script_adds_its_block_category_to_the_palette_and_is_kept_in_the_part()
    {
        select(spawn(body()));
        scratchinterface si = script("");
        select(spawn(si.gameObject));
        // This row's button opens the interface editor, which the next frame shows.
        row("Editer l'interface").onbutton3();
        frames(1);
        Assert.True(ed.ieditor.activeSelf);
        // The script makes one category, one regular block in it and a text label on that block.
        string code = "c = adb.addcat(\"Lumières\", \"ff8000\")\nb = adb.addregularblk(c)\nadb.addstring(b, \"Clignoter\")\n";
        ed.codeeditor.Text = code;
        ed.interfaceblockdefchange();
        // The script runs outside the stepped frames, so the test waits for the block it defines
        // to appear in iSis.
        until(() => iscratch.iSis.Exists(b => b.id == 0x20000001));
        Assert.Equal("Clignoter", iscratch.iSis.Find(b => b.id == 0x20000001).name);
        Assert.Contains(iscratch._iScs, c => c.name == "Lumières");
        // Leaving the editor writes the code back into the part and hides the editor.
        ed.onquitieditor();
        Assert.Equal(code, si.scratchblockname);
        Assert.False(ed.ieditor.activeSelf);
    }

    [Fact]
    public void a_saved_device_loads_back_with_its_parts_script_category_and_icon()
    {
        GameObject b = rover().transform.parent.gameObject;
        select(b);
        // With the body selected, the script part goes under it as device 2.
        spawn(script("x = 1\n").gameObject);
        select(b);
        type(row("Catégorie").IFs[0], "robots");
        // The icon is set straight on the static field, which save writes out and load restores.
        subbasicbody.vignette = icon(new Color32(255, 128, 0, 255));
        ed.save();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("rover");
        // The save is finished once the answer is present and the phase is back to 0.
        until(() => ed.xyz.answer18 != null && ed.xyz.phase18 == 0);
        ed.clear();
        // Button 0 agrees to drop the current system, leaving the device list empty.
        EasyMessageBox.press(0);
        frames(1);
        Assert.Empty(talsarodeviceeditor.mdevices);
        ed.load();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("rover");
        // Loading ends when all three parts are back, with the same parents as before the save.
        until(() => talsarodeviceeditor.mdevices.Count == 3);
        Assert.Equal(new[] { -1, 0, 0 }, talsarodeviceeditor.mdevices.Select(d => d.parent));
        Assert.Equal("x = 1\n", talsarodeviceeditor.mdevices[2].o.GetComponent<scratchinterface>().scratchblockname);
        Assert.Equal("robots", talsarodeviceeditor.mdevices[0].o.GetComponent<midevice>().catname);
        Assert.Equal("arm", talsarodeviceeditor.mdevices[1].o.GetComponent<misubdevice>().subdevicename);
        Assert.Equal(new Color32(255, 128, 0, 255), subbasicbody.vignette.GetPixels32()[0]);
    }

    // the titles of the rows the inspector shows for the part
    string[] rows(int part)
    {
        // The part is selected and every row title is collected, including rows in closed groups.
        select(talsarodeviceeditor.mdevices[part].o);
        return ed.inspector.content.GetComponentsInChildren<uiprop>(true).Select(u => u.title.text).ToArray();
    }

    [Fact]
    public void a_device_loaded_back_or_undone_keeps_its_inspector_rows_and_an_edit_asks_before_new()
    {
        select(spawn(body()));
        // With the body selected, the circuit goes under it as device 1.
        spawn(circuit());
        ed.save();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("lamp");
        until(() => ed.xyz.answer18 != null && ed.xyz.phase18 == 0);
        ed.clear();
        EasyMessageBox.press(0);
        ed.load();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("lamp");
        until(() => talsarodeviceeditor.mdevices.Count == 2);
        // Extra frames let the loaded parts get their inspector rows before rows() selects them.
        frames();
        Assert.Contains("Charger la vignette", rows(0));
        Assert.Contains("Fichier de simulation (.aso)", rows(1));

        // Sleeping past 200 ms makes the following edit its own undo step.
        Thread.Sleep(250);
        type(row("Position (m)").IFs[0], "1.5");
        frames(1);
        // After an edit, clear asks first; button 1 declines, so the system stays for the undo.
        ed.clear();
        Assert.Equal("Abandonner le système en cours d'édition ?", EasyMessageBox.boxes.Last().message);
        EasyMessageBox.press(1);
        ed.popundo();
        frames();
        // The rows of both part kinds survive the undo just as they survived the load.
        Assert.Contains("Charger la vignette", rows(0));
        Assert.Contains("Fichier de simulation (.aso)", rows(1));
    }

    [Fact]
    public void the_mesh_tools_bake_the_scale_hull_the_mesh_and_merge_the_child_in()
    {
        GameObject arm = rover();
        // normalize bakes the scale into the mesh: the 2-unit grid at scale 2 becomes a 4-unit
        // mesh at scale 1.
        arm.transform.localScale = new Vector3(2, 2, 2);
        ed.normalize();
        MeshFilter mf = arm.GetComponent<MeshFilter>();
        Assert.Equal(Vector3.one, arm.transform.localScale);
        Assert.Equal(new Vector3(4, 4, 4), mf.sharedMesh.bounds.size);
        // The convex hull keeps the same bounds but fewer of the 24 vertices, and at least the 8
        // corners.
        ed.toconvex();
        int hull = mf.sharedMesh.vertexCount;
        Assert.InRange(hull, 8, 23);
        Assert.Equal(new Vector3(4, 4, 4), mf.sharedMesh.bounds.size);
        // The arm is still selected, so the finger goes under it.
        GameObject finger = spawn(geometry("finger"));
        select(arm);
        // The finger's 24 vertices are added to the arm's mesh with one UV each, and the finger
        // object stays a child of the arm.
        ed.mergewithsubobjects();
        Assert.Equal(hull + 24, mf.sharedMesh.vertexCount);
        Assert.Equal(hull + 24, mf.sharedMesh.uv.Length);
        Assert.Same(arm.transform, finger.transform.parent);
    }

    [Fact]
    public void a_part_is_duplicated_deleted_with_its_children_and_quitting_asks_before_dropping_the_system()
    {
        GameObject arm = rover();
        select(spawn(geometry("finger")));
        select(arm);
        // Duplicating the arm copies its finger too: 3 parts + 2 = 5.
        ed.duplicate();
        frames(12);
        Assert.Equal(5, talsarodeviceeditor.mdevices.Count);
        select(arm);
        // Deleting the arm takes its finger with it, leaving the body, the copied arm and its
        // child: parents -1, 0, 1.
        ed.deleteitem();
        frames(12);
        Assert.Equal(new[] { -1, 0, 1 }, talsarodeviceeditor.mdevices.Select(d => d.parent));
        Assert.Equal(3, ed.DeviceTree.data.series.Sum(s => s.dataList.Count));

        ed.quit();
        Assert.Equal("Abandonner le système en cours d'édition ?", EasyMessageBox.boxes.Last().message);
        // Button 0 agrees, and quitting loads the scene with build index 2.
        EasyMessageBox.press(0);
        frames(1);
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /* the rules they rest on */

    [Fact]
    public void a_part_dropped_where_it_may_not_go_is_refused_with_the_reason()
    {
        // Nothing is selected, so the geometry has no parent and is refused; no device is added.
        spawn(geometry("loose"));
        Assert.Equal("Une géométrie doit avoir un objet parent", EasyMessageBox.boxes.Last().message);
        Assert.Empty(talsarodeviceeditor.mdevices);
        select(spawn(body()));
        // The first body is selected, so this one would get a parent and is refused too.
        spawn(body());
        Assert.Equal("Un corps ne doit pas avoir d'objet parent", EasyMessageBox.boxes.Last().message);
        Assert.Single(talsarodeviceeditor.mdevices);
    }

    [Fact]
    public void the_tree_drag_needs_shift_and_never_moves_a_body_or_a_part_under_its_own_child()
    {
        GameObject arm = rover(), b = arm.transform.parent.gameObject;
        GameObject finger = spawn(geometry("finger"));
        // The first drag is ignored because Shift is not held; the second would put the arm under
        // its own child; the third would move the body. All three are refused.
        drag(2, 0, shift: false);
        drag(1, 2);
        drag(0, 1);
        Assert.Equal(new[] { -1, 0, 1 }, talsarodeviceeditor.mdevices.Select(d => d.parent));
        Assert.True(finger.transform.parent == arm.transform && arm.transform.parent == b.transform && !b.transform.parent);
    }

    [Fact]
    public void the_inspector_refuses_a_zero_scale_writes_switches_and_choices_back_and_closes_a_group()
    {
        GameObject arm = rover();
        InputField sx = row("Echelle").IFs[0];
        // A zero scale is flagged in red and not applied.
        type(sx, "0");
        Assert.Equal(Color.red, sx.textComponent.color);
        Assert.Equal(Vector3.one, arm.transform.localScale);
        Toggle visible = row("Visible").TGs[0];
        EventSystem.current.SetSelectedGameObject(visible.gameObject);
        visible.isOn = false;
        Assert.False(arm.GetComponent<MeshRenderer>().enabled);
        Dropdown physic = row("Physique").DDs[0];
        // Option 2 is titled "Statique", and choosing it sets usephysic to that index, 2.
        Assert.Equal("Statique", physic.options[2].text);
        EventSystem.current.SetSelectedGameObject(physic.gameObject);
        physic.value = 2;
        Assert.Equal(2, arm.GetComponent<subgeometrycustom>().usephysic);
        // The newest "Transformation" group is taken, since rows from an earlier inspection may
        // still be present during the frame.
        Button close = ed.inspector.content.GetComponentsInChildren<inspectorgroup>().Last(g => g.title.text == "Transformation").openclose;
        EventSystem.current.SetSelectedGameObject(close.gameObject);
        // Closing the group hides its rows; rows of other groups, such as "Visible", stay shown.
        ed.inspector.ongroupopenclose();
        Assert.False(row("Echelle").gameObject.activeSelf);
        Assert.True(row("Visible").gameObject.activeSelf);
    }

    [Fact]
    public void a_scale_edit_leaves_the_unmarked_children_and_a_size_without_a_renderer_blocks_no_later_edit()
    {
        GameObject b = spawn(body());
        select(b);
        // a geometry whose prefab holds a child that scales with it, then one that does not
        GameObject g = geometry("arm"), skin = new GameObject("skin", typeof(wouldbescaled)), pin = new GameObject("pin");
        skin.transform.SetParent(g.transform);
        pin.transform.SetParent(g.transform);
        select(spawn(g));
        type(row("Echelle").IFs[0], "2");
        // The skin scales to 2 with the part, while the pin keeps 1 and stays a child of g.
        Assert.Equal(new[] { 2f, 1f }, new[] { skin.transform.lossyScale.x, pin.transform.lossyScale.x });
        Assert.Same(g.transform, pin.transform.parent);

        // a custom part draws through its children, so it has no Renderer of its own
        select(b);
        GameObject custom = spawn(part<subcustom>("custom").gameObject);
        select(custom);
        // A size typed for a part without a Renderer must not stop the next row's edit from
        // applying: 1.5 still gives 15.
        type(row("Dimension (m)").IFs[0], "2");
        type(row("Position (m)").IFs[0], "1.5");
        Assert.Equal(15f, custom.transform.localPosition.x);
    }

    [Fact]
    public void a_colour_picked_for_the_body_is_applied_and_a_cancel_puts_the_first_one_back()
    {
        GameObject b = spawn(body());
        select(b);
        subbasicbody sb = b.GetComponent<subbasicbody>();
        uiprop colour = row("Couleur");
        // Opening the picker loads it with the body's current colour.
        colour.getcolor();
        Assert.Equal(new Color32(250, 198, 0, 255), UI_ColorPicker.color);
        // onchanging applies the colour live to the material; oncancel puts the colour back to the
        // one the picker opened with.
        UI_ColorPicker.onchanging(new Color32(0, 0, 255, 255));
        Assert.Equal(Color.blue, b.GetComponent<Renderer>().material.color);
        UI_ColorPicker.oncancel();
        Assert.Equal(new Color32(250, 198, 0, 255), sb.shapecolor);
        colour.getcolor();
        // onchosen keeps the picked colour in shapecolor.
        UI_ColorPicker.onchosen(new Color32(0, 0, 255, 255));
        Assert.Equal(new Color32(0, 0, 255, 255), sb.shapecolor);
    }

    [Fact]
    public void a_gizmo_drag_is_one_undo_step()
    {
        GameObject arm = rover();
        // Each pause is longer than 200 ms, so without the gizmo the moves would be separate
        // snapshots.
        Thread.Sleep(250);
        Gizmo move = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.MoveGizmo);
        move.dragbegin();
        for (int i = 1; i <= 3; i++)
        {
            move.dragupdate();
            arm.transform.localPosition = new Vector3(i, 0, 0);
            Thread.Sleep(250);
        }
        move.dragupdate();
        // x = 3 scene units is shown as 0.3000 m.
        Assert.Equal("0.3000", row("Position (m)").IFs[0].text);
        // One undo goes back to before the whole drag, at zero.
        ed.popundo();
        Assert.Equal(Vector3.zero, talsarodeviceeditor.mdevices[1].o.transform.localPosition);
    }

    [Fact]
    public void a_group_member_saves_only_under_the_groups_name()
    {
        rover();
        // The file name must begin with the member name up to and including its colon:
        // "classe2:ann" requires "classe2:".
        talsaromainmenu.subusername = "classe2:ann";
        ed.save();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("rover");
        until(() => EasyMessageBox.boxes.Count > 0);
        Assert.Equal("Le nom de votre fichier doit obligatoirement commencer par le nom de votre groupe: classe2:", EasyMessageBox.boxes.Last().message);
        // A refused name leaves no save answer.
        Assert.Null(ed.xyz.answer18);
        ed.save();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("classe2:rover");
        until(() => ed.xyz.answer18 != null && ed.xyz.phase18 == 0);
        Assert.StartsWith("*OKI", ed.xyz.answer18);
    }

    [Fact]
    public void the_interface_script_runs_in_the_chosen_language_and_without_a_category_leaves_the_palette_empty()
    {
        select(spawn(body()));
        // Option 1 runs the script in the second language, so the "[EN]" text becomes the category
        // name.
        ed.languageselection.value = 1;
        ed.codeeditor.Text = "c = adb.addcat(\"[FR]Lumières[EN]Lights\")\nadb.addregularblk(c)\n";
        ed.interfaceblockdefchange();
        // The run switches the language and then restores "fr", which the test waits for.
        until(() => talsarodeviceeditor.catlist.Count > 0 && language.newlang == "fr");
        Assert.Equal("Lights", talsarodeviceeditor.catlist[0]);
        // A script without addcat leaves no category in the palette.
        ed.codeeditor.Text = "x = 1\n";
        ed.interfaceblockdefchange();
        until(() => language.newlang == "fr");
        frames(1);
        Assert.Empty(iscratch._iScs);
    }

    [Fact]
    public void a_system_with_changes_is_dropped_only_once_the_user_agrees()
    {
        rover();
        ed.clear();
        // Button 1 declines, so both parts stay.
        EasyMessageBox.press(1);
        Assert.Equal(2, talsarodeviceeditor.mdevices.Count);
        ed.load();
        // Agreeing here only opens the file browser; cancelling it keeps the current system.
        EasyMessageBox.press(0);
        until(() => FileBrowser.pending != null);
        FileBrowser.cancel();
        Assert.Equal(2, talsarodeviceeditor.mdevices.Count);
    }
}
