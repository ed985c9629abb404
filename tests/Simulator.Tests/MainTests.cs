/*
 * Tests the scene editor as scene 3 opens it in mode 0: running and stopping, the object toolbox
 * fields, duplicate, reset, delete and undo, cable picking and its radius slider, player mode, the
 * Python editor's text at run time, and the push and pop byte helpers. system builds a cube in
 * code with the runtimes a loaded device has, and connector adds a connection child to it. The
 * tests set Input and the selection, then step EngineLoop so the editor reacts. The toolbox and
 * panels read RTObjectSelection to decide what they show and act on.
 */
using System.Linq;
using RLD;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene editor as the Player builds scene 3, with systems as a loaded device gives them: a unit
// box with its body, the block and Python runtimes and the glue.
public class MainTests
{
    talsaromain main;

    public MainTests()
    {
        EngineLoop.reset();
        // opened from the main menu's scene editor button
        talsaromainmenu.mode = 0;
        // Cleared before loading, so the editor does not start as if the Python editor were open.
        talsaromain.inpythonedit = false;
        Scenes.install();
        EngineLoop.loadscene(3);
        main = Object.FindObjectOfType<talsaromain>();
        EngineLoop.step();
    }

    static GameObject system(string name, Vector3 pos)
    {
        GameObject o = GameObject.CreatePrimitive(PrimitiveType.Cube);
        o.name = name;
        o.transform.position = pos;
        // With a unit box as mesh bounds, the toolbox's size field 9 reads 0.1000 at scale 1 and
        // 0.2000 at scale 2.
        o.GetComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, Vector3.one);
        o.AddComponent<Rigidbody>();
        msystem m = o.AddComponent<msystem>();
        m.internalname = "box";
        m.displayname = name;
        o.AddComponent<interpretor>();
        o.AddComponent<ipython>();
        o.AddComponent<substub>();
        return o;
    }

    // A connector as the devices carry it: a child with a `connection`.
    static GameObject connector(GameObject o)
    {
        new GameObject("connector", typeof(connection)).transform.SetParent(o.transform);
        return o;
    }

    static void select(params GameObject[] os) => RTObjectSelection.Get.SetSelectedObjects(os.ToList());

    static void steps(int n)
    {
        for (int i = 0; i < n; i++) EngineLoop.step();
    }

    [Fact]
    public void run_starts_each_program_and_stop_puts_the_scene_back()
    {
        GameObject robot = system("robot", new Vector3(1, 0, 0));
        interpretor inter = robot.GetComponent<interpretor>();
        EngineLoop.step();
        // One block is added so the interpreter has something to run.
        talsaromain.initblockandcats(robot);
        inter.myiS._iSis.Add(iscratch.iSis.Find(b => b.id == 0x6000001));

        main.runsim();
        EngineLoop.step();
        Assert.True(Physics.autoSimulation);
        Assert.True(inter.isrunning());
        Assert.True(robot.GetComponent<msystem>().isruning);

        // The system is moved during the run. Setting pleasestopsim and stepping stops everything
        // and puts back the position it had when the run started.
        robot.transform.position = new Vector3(4, 2, 0);
        talsaromain.pleasestopsim = true;
        EngineLoop.step();
        Assert.False(Physics.autoSimulation);
        Assert.False(inter.isrunning());
        Assert.False(robot.GetComponent<msystem>().isruning);
        Assert.Equal(new Vector3(1, 0, 0), robot.transform.position);
    }

    [Fact]
    public void a_second_run_keeps_the_initial_state_of_the_first()
    {
        GameObject robot = system("robot", new Vector3(1, 0, 0));
        EngineLoop.step();
        main.runsim();
        robot.transform.position = new Vector3(4, 2, 0);
        // A second runsim without a stop does not record the state again, so the stop returns to
        // (1, 0, 0), not (4, 2, 0).
        main.runsim();
        main.stopsim();
        Assert.Equal(new Vector3(1, 0, 0), robot.transform.position);
    }

    [Fact]
    public void the_toolbox_sets_mass_label_and_size_of_the_selected_system()
    {
        GameObject robot = system("robot", Vector3.zero);
        EngineLoop.step();
        select(robot);
        EngineLoop.step();
        Assert.True(main.objecttoolbox.activeSelf);
        Assert.Equal("robot", main.tooloboxlabelsif[0].text);
        Assert.Equal("0.1000", main.tooloboxtransformsif[9].text);

        main.tooloboxphysicsif[0].text = "2";
        main.refreshobjectfromtoolboxphysics();
        main.tooloboxlabelsif[0].text = "rover";
        main.refreshobjectfromtoolboxlabel();
        main.tooloboxtransformsif[9].text = "0.2";
        main.refreshobjectfromtoolbox2();

        // Typing 2 in the mass field gives a Rigidbody mass of 2000. The field is read in a unit a
        // thousand times the Rigidbody's.
        Assert.Equal(2000f, robot.GetComponent<Rigidbody>().mass);
        Assert.Equal("rover", robot.GetComponent<msystem>().displayname);
        // Size 0.2 takes the x scale from 1 to 2, since the field reads 0.1 per unit of scale with
        // this mesh.
        Assert.Equal(new Vector3(2, 1, 1), robot.transform.localScale);
        // the unit buttons: the lengths in centimetres, then in millimetres
        main.selectcm.GetComponent<Toggle>().isOn = true;
        // 0.2 reads 20.0000 in centimetres and 200.0000 in millimetres, and the two toggles turn
        // each other off.
        Assert.Equal("20.0000", main.tooloboxtransformsif[9].text);
        main.selectmm.GetComponent<Toggle>().isOn = true;
        Assert.False(main.selectcm.GetComponent<Toggle>().isOn);
        Assert.Equal("200.0000", main.tooloboxtransformsif[9].text);
        // the changed scene asks before quitting
        main.quit();
        // The edits mark the scene as changed, so quit shows warningquit rather than leaving.
        Assert.True(main.warningquit.activeSelf);
    }

    [Fact]
    public void the_toolbox_moves_turns_and_scales_the_selected_system()
    {
        GameObject robot = system("robot", Vector3.zero);
        EngineLoop.step();
        select(robot);
        EngineLoop.step();
        // a field left empty keeps its scale
        string[] typed = { "1", "2", "-3", "0", "90", "0", "2", "", "1" };
        // Fields 0 to 2 are position, 3 to 5 rotation and 6 to 8 scale, all applied by one
        // refresh.
        for (int i = 0; i < 9; i++) main.tooloboxtransformsif[i].text = typed[i];
        main.refreshobjectfromtoolbox();

        // Position fields are scaled by ten: typing 1, 2 and -3 places the system at 10, 20 and
        // -30.
        Assert.Equal(new Vector3(10, 20, -30), robot.transform.position);
        Assert.Equal(90f, robot.transform.eulerAngles.y, 3);
        Assert.Equal(new Vector3(2, 1, 1), robot.transform.localScale);
        // The size field follows the new x scale: 2 × 0.1 = 0.2000.
        Assert.Equal("0.2000", main.tooloboxtransformsif[9].text);
        main.quit();
        Assert.True(main.warningquit.activeSelf);
    }

    [Fact]
    public void duplicate_reset_and_delete_act_on_the_selected_system_during_a_run()
    {
        GameObject robot = system("robot", new Vector3(1, 0, 0));
        EngineLoop.step();
        main.runsim();
        select(robot);
        main.duplicate();
        EngineLoop.step();
        msystem copy = RTObjectSelection.Get.SelectedObjects.Single().GetComponent<msystem>();
        Assert.NotSame(robot, copy.gameObject);
        // The copy becomes the selection. Its name is built from internalname box with #2, not
        // from the display name robot.
        Assert.Equal("box#2", copy.displayname);
        Assert.Equal(2, Object.FindObjectsOfType<msystem>().Length);

        robot.transform.position = new Vector3(4, 2, 0);
        // F2 is held for one step during the run, which puts the system back at its position from
        // the run start.
        Input.SetKey(KeyCode.F2, true);
        EngineLoop.step();
        Input.SetKey(KeyCode.F2, false);
        Assert.Equal(new Vector3(1, 0, 0), robot.transform.position);

        select(robot);
        main.deleteselectedobject();
        EngineLoop.step();
        Assert.True(robot == null);
        Assert.Single(Object.FindObjectsOfType<msystem>());
    }

    [Fact]
    public void undo_takes_back_the_last_edit()
    {
        GameObject robot = system("robot", new Vector3(1, 0, 0));
        EngineLoop.step();
        select(robot);
        // Starting a gizmo drag records the state before the move, which shows the undo button.
        RTObjectSelectionGizmos.Get.GetGizmoById(ObjectSelectionGizmoId.UniversalGizmo).dragbegin();
        robot.transform.position = new Vector3(3, 0, 0);
        Assert.True(main.undobutton.activeSelf);

        main.undo();
        steps(5);
        Assert.False(main.undobutton.activeSelf);
        // Five steps let the undo finish. No system is left at (3, 0, 0), and the button is hidden
        // again.
        Assert.DoesNotContain(Object.FindObjectsOfType<msystem>(), m => m.transform.position == new Vector3(3, 0, 0));
    }

    [Fact]
    public void a_cable_drawn_between_two_connectors_is_picked_and_goes_with_its_end()
    {
        GameObject a = connector(system("a", new Vector3(-1, 0, 5)));
        GameObject b = connector(system("b", new Vector3(1, 0, 5)));
        EngineLoop.step();
        main.runsim();
        // as the drawing does when the button is released over the target
        GameObject rope = wire.createwire(a, new Vector3(-0.5f, 0, 5), b, new Vector3(0.5f, 0, 5), Color.red, 0.1f);
        LineRenderer lr = rope.GetComponent<LineRenderer>();

        // The mouse is over the cable's middle, 0.05 above it and so within radius 0.1. Hovering
        // turns it yellow, and a click picks it: green, with the pipe panel open at its radius.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, 0.05f, 5));
        EngineLoop.step();
        Assert.Equal(Color.yellow, lr.startColor);
        Input.SetKey(KeyCode.Mouse0, true);
        EngineLoop.step();
        Input.SetKey(KeyCode.Mouse0, false);
        Assert.Equal(Color.green, lr.startColor);
        Assert.True(main.pipeui.activeSelf);
        Assert.Equal(0.1f, main.piperadiusslider.value);

        // a click beside it lets it go
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, 1, 5));
        steps(2);
        Input.SetKey(KeyCode.Mouse0, true);
        EngineLoop.step();
        Input.SetKey(KeyCode.Mouse0, false);
        Assert.Equal(Color.red, lr.startColor);
        Assert.False(main.pipeui.activeSelf);

        select(a);
        // Deleting the system at one end removes the wire with its object, so both the list and
        // the objects are gone.
        main.deleteselectedobject();
        EngineLoop.step();
        Assert.Empty(wire.thewires);
        Assert.True(rope == null && a == null);
    }

    [Fact]
    public void the_radius_slider_sets_the_picked_cable()
    {
        main.runsim();
        GameObject rope = wire.createwire(new GameObject("a"), new Vector3(-1, 0, 5), new GameObject("b"), new Vector3(1, 0, 5), Color.red, 0.1f);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, 0.05f, 5));
        EngineLoop.step();
        Input.SetKey(KeyCode.Mouse0, true);
        EngineLoop.step();
        Input.SetKey(KeyCode.Mouse0, false);

        // The slider sets the picked wire's radius to 0.3 and its line width to 0.6, twice the
        // radius.
        main.piperadiusslider.value = 0.3f;
        Assert.Equal(0.3f, wire.thewires[0].radius);
        Assert.Equal(0.6f, rope.GetComponent<LineRenderer>().startWidth);
    }

    [Fact]
    public void the_nearest_cable_within_its_radius_is_picked()
    {
        GameObject a = new GameObject("a"), b = new GameObject("b");
        wire.createwire(a, new Vector3(-1, 0, 8), b, new Vector3(1, 0, 8), Color.red, 0.1f);
        wire.createwire(a, new Vector3(-1, 0, 4), b, new Vector3(1, 0, 4), Color.red, 0.1f);
        // Wires 0 at z 8 and 1 at z 4 lie along x from -1 to 1. From the origin, wire 1 is met
        // first. From z 6, only wire 0 is ahead. A ray 0.2 above is outside radius 0.1, and one at
        // x 1.5 passes beyond the ends, so both give -1.
        Assert.Equal(1, wire.GetClosestWire(new Ray(Vector3.zero, Vector3.forward)));
        Assert.Equal(0, wire.GetClosestWire(new Ray(new Vector3(0, 0, 6), Vector3.forward)));
        Assert.Equal(-1, wire.GetClosestWire(new Ray(new Vector3(0, 0.2f, 0), Vector3.forward)));
        Assert.Equal(-1, wire.GetClosestWire(new Ray(new Vector3(1.5f, 0, 0), Vector3.forward)));
    }

    [Fact]
    public void player_mode_runs_the_scene_and_shows_the_manual_panel_of_the_selected_system()
    {
        GameObject robot = system("robot", new Vector3(1, 0, 0));
        msystem m = robot.GetComponent<msystem>();
        // Block and Python programming are both turned off for the player, and ios is a
        // RectTransform child the panel can show.
        m.playercanusescratch = m.playercanusepython = false;
        m.ios = new GameObject("ios", typeof(RectTransform));
        m.ios.transform.SetParent(robot.transform);
        EngineLoop.step();

        main.setplayermode();
        // Eleven steps let player mode set itself up and start the simulation.
        steps(11);
        Assert.True(talsaromain.playermode && Physics.autoSimulation);
        Assert.False(main.edittoolbox.activeSelf);
        Assert.True(main.playtoolbox.activeSelf);
        select(robot);
        // Selecting moves m.ios under playerprogpanel, shown and monitored. Edit mode puts it back
        // under the system, hidden and unmonitored.
        Assert.Same(main.playerprogpanel.transform, m.ios.transform.parent);
        Assert.True(m.ios.activeSelf && m.monitoredios);

        main.seteditmode();
        Assert.False(talsaromain.playermode);
        Assert.True(main.edittoolbox.activeSelf);
        Assert.False(main.playtoolbox.activeSelf);
        Assert.Same(robot.transform, m.ios.transform.parent);
        Assert.False(m.ios.activeSelf || m.monitoredios);
    }

    [Fact]
    public void a_run_takes_the_program_in_the_open_python_editor()
    {
        GameObject robot = system("robot", Vector3.zero);
        robot.AddComponent<midevice>().devicename = "box";
        EngineLoop.step();
        select(robot);
        main.python();
        // Twelve steps let the Python editor open for the selected system.
        steps(12);
        main.pythoneditor.codeeditor.InputField.text = "print(3)\n";

        main.runsim();
        steps(2);
        // runsim copies the editor text into ipython.prog, and two steps later the console holds
        // the printed 3.
        Assert.Equal("print(3)\n", robot.GetComponent<ipython>().prog);
        Assert.Equal("3\n", main.pconsole.text);
    }

    [Fact]
    public void push_and_pop_read_back_each_value_in_order()
    {
        byte[] b = new byte[0];
        talsaromain.push(ref b, -7);
        talsaromain.push(ref b, 1.25e-3);
        talsaromain.push(ref b, new Vector3(1, -2, 3.5f));
        talsaromain.push(ref b, new Quaternion(0.1f, 0.2f, 0.3f, 0.9f));
        // 4 bytes for the int, 8 for the double, 12 for three floats and 16 for four floats: 40 in
        // all.
        Assert.Equal(4 + 8 + 12 + 16, b.Length);
        // The int is first, in BitConverter layout at offset 0.
        Assert.Equal(-7, System.BitConverter.ToInt32(b, 0));

        int pos = 0, i = 0;
        double d = 0;
        Vector3 v = Vector3.zero;
        Quaternion q = new Quaternion();
        // pop reads in push order and advances pos. Ending at b.Length shows that no byte is left
        // over or read twice.
        talsaromain.pop(ref b, ref pos, ref i);
        talsaromain.pop(ref b, ref pos, ref d);
        talsaromain.pop(ref b, ref pos, ref v);
        talsaromain.pop(ref b, ref pos, ref q);
        Assert.Equal(b.Length, pos);
        Assert.Equal(-7, i);
        Assert.Equal(1.25e-3, d);
        Assert.Equal(new Vector3(1, -2, 3.5f), v);
        Assert.Equal(new Quaternion(0.1f, 0.2f, 0.3f, 0.9f), q);
    }
}
