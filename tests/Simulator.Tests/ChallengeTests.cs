/*
 * Tests the challenge manager of a player-mode scene through block programs and Python programs,
 * then the scene's props and sensors, advancing everything one frame at a time with
 * EngineLoop.step. The constructor resets the engine loop, language, message boxes, physics
 * stepping and challenge state before each test, then builds a manager system whose interpretor is
 * the default target of the instance helpers. Block programs are assembled in two ways: add chains
 * a statement after the last statement block, and slot nests a value block into a parent's slot.
 * runprogram then runs the manager's interpretor, and python runs text on a system's ipython so
 * value can read its variables. Message boxes opened by failing calls are read and closed through
 * error.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The challenge manager of a player-mode scene (a system carrying manager, with the scene's
// tutorial overlay tagged "tutoforge") and the systems it drives by name prefix; then the scene
// props and sensors that programs and scenarios read.
public class ChallengeTests
{
    /// <summary>
    /// The manager system rebuilt for each test; its interpretor, kept in inter, receives every
    /// block added through the instance add and slot helpers.
    /// </summary>
    GameObject mgr;
    interpretor inter;

    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one: French messages match
    /// the French strings asserted below, and physics stops advancing on its own and moves only as
    /// the engine loop steps it.
    /// </summary>
    public ChallengeTests()
    {
        EngineLoop.reset();
        language.newlang = "fr";
        language.oldlang = "fr";
        EasyMessageBox.boxes.Clear();
        Physics.autoSimulation = false;
        // Challenge state starts from initialize(0) each time, so flags such as finished and
        // aborted never carry over from another test.
        challengehandle.initialize(0);
        TutorialTests.overlay();
        mgr = managersystem();
        inter = mgr.GetComponent<interpretor>();
    }

    /// <summary>
    /// A bare system: the same name is given to the object and to its display name, and that name
    /// is what the prefix arguments like "rover" are matched against in these tests.
    /// </summary>
    internal static GameObject system(string name)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<msystem>().displayname = name;
        o.AddComponent<interpretor>();
        return o;
    }

    // The manager is a system of the scene, drawn in edit mode.
    internal static GameObject managersystem()
    {
        GameObject o = system("manager");
        o.AddComponent<MeshRenderer>();
        o.AddComponent<ipython>();
        o.AddComponent<manager>();
        return o;
    }

    // Gives a system a one-block program and runs the scene, as its start does.
    static interpretor program(GameObject o)
    {
        // The system's program is just the 0x6000001 block that opens every program here; as the
        // first block it is chained to nothing.
        interpretor i = o.GetComponent<interpretor>();
        add(i, 0x6000001);
        o.GetComponent<msystem>().warmup();
        return i;
    }

    /// <summary>
    /// Adds a statement to the manager's program.
    /// </summary>
    int add(uint id, params string[] values) => add(inter, id, values);

    /// <summary>
    /// Blocks.add creates the block and returns its index in _iSis; add and slot then wire its
    /// links.
    /// </summary>
    static int block(interpretor inter, uint id, string[] values) => Blocks.add(inter, id, values);

    // A statement block, chained after the last statement.
    internal static int add(interpretor inter, uint id, params string[] values)
    {
        // Blocks are held by index in _iSis, and the before, after, valueof and valuesblock fields
        // link them by index.
        var list = inter.myiS._iSis;
        int n = block(inter, id, values);
        // Walks back from the block before the new one past value blocks (valueof != -1, sitting
        // in some slot) to the last statement. Example: with 0 the start, 1 a print and 2 a value
        // in its slot, a new block 3 skips 2 and is chained after 1.
        int j = n - 1;
        while (j >= 0 && list[j].valueof != -1) j--;
        // j is -1 when no statement precedes, as for a program's first block, which then stays
        // unchained.
        if (j >= 0)
        {
            // Links both ways, the previous statement's after to the new block and its before
            // back; each entry is read, changed and written back whole.
            var a = list[j]; a.after = n; list[j] = a;
            var b = list[n]; b.before = j; list[n] = b;
        }
        return n;
    }

    // A value block in slot pos of the block at parent.
    internal static int slot(interpretor inter, int parent, int pos, uint id, params string[] values)
    {
        var list = inter.myiS._iSis;
        int v = block(inter, id, values);
        // Setting valueof also keeps add from ever chaining a later statement after this value
        // block.
        var c = list[v]; c.valueof = parent; c.posvalueof = pos; list[v] = c;
        // pos indexes the parent's valuesblock, so it must be a slot the parent's block has.
        var p = list[parent]; p.valuesblock[pos] = v; list[parent] = p;
        return v;
    }

    void slot(int parent, int pos, uint id, params string[] values) => slot(inter, parent, pos, id, values);

    void runprogram()
    {
        // The manager's own program is started, and its 30 frames give the run time to execute
        // before the test asserts.
        inter.run();
        for (int i = 0; i < 30; i++) EngineLoop.step();
    }

    // A Python program run by the system's ipython for some frames.
    internal static ipython python(GameObject o, string prog, int frames = 5)
    {
        ipython ipy = o.GetComponent<ipython>();
        // The program text is set before run; frames then steps the loop, 5 by default, so the
        // program has run by return.
        ipy.prog = prog;
        ipy.run();
        for (int i = 0; i < frames; i++) EngineLoop.step();
        return ipy;
    }

    /// <summary>
    /// Reads a variable of the Python program's global environment after it ran; tests compare it
    /// with ints, floats or doubles as each call returns.
    /// </summary>
    internal static object value(ipython ipy, string name) => ipy.machine.environment.GetValue(name);

    // The message of the error box, which is then closed as the user does.
    static string error()
    {
        // The newest box is last in the list; press(0) answers it, so a following call reads the
        // box before it.
        string s = EasyMessageBox.boxes[EasyMessageBox.boxes.Count - 1].message;
        EasyMessageBox.press(0);
        return s;
    }

    [Fact]
    public void a_manager_program_starts_systems_by_prefix_and_ends_the_challenge()
    {
        // Three rovers share the prefix and the tank does not; rover 3 gets a start block below
        // but is never warmed up, so nothing starts it.
        GameObject r1 = system("rover 1"), r2 = system("rover 2"), r3 = system("rover 3"), t = system("tank");
        EngineLoop.step();
        // Loads the blocks for the manager before any block is added, as every block test here
        // does.
        talsaromain.initblockandcats(mgr);
        // program warms each of these systems up, so they can be started by the manager's program.
        interpretor rover1 = program(r1), rover2 = program(r2), tank = program(t);
        add(r3.GetComponent<interpretor>(), 0x6000001);
        add(0x6000001);
        // The manager's program; each block's string arguments follow a null, the same pattern
        // every add call here uses.
        add(0xe000007, null, "2");
        add(0xe000001, null, "rover");
        add(0xe000008, null, "1");
        add(0xe000008, null, "2");
        runprogram();

        Assert.Equal(1, rover1.myiS.runing);
        Assert.Equal(1, rover2.myiS.runing);
        // a system the run has not started, and one outside the prefix, stay as they are
        Assert.Equal(0, r3.GetComponent<interpretor>().myiS.runing);
        Assert.Equal(0, tank.myiS.runing);
        // finished is the static challenge flag that initialize reset in the constructor; the box
        // below is the first one opened in this test.
        Assert.True(challengehandle.finished);
        Assert.Equal("Défi terminé !", EasyMessageBox.boxes[0].message);
    }

    [Fact]
    public void stop_select_hide_and_show_reach_the_systems_by_name_prefix()
    {
        GameObject r1 = system("rover 1"), r2 = system("rover 2"), t = system("tank");
        // Renderer and text3d give the hide and show blocks something to act on.
        foreach (GameObject o in new[] { r1, r2, t }) { o.AddComponent<MeshRenderer>(); o.AddComponent<text3d>(); }
        EngineLoop.step();
        talsaromain.initblockandcats(mgr);
        interpretor rover1 = program(r1), rover2 = program(r2), tank = program(t);
        // All three run before the manager's program, so only what the blocks stop changes
        // afterwards.
        rover1.run(); rover2.run(); tank.run();
        add(0x6000001);
        add(0xe000002, null, "rover");
        add(0xe000004, null, "tank");
        add(0xe000005, null, "");
        add(0xe000006, null, "tank");
        runprogram();

        Assert.Equal(0, rover1.myiS.runing);
        Assert.Equal(0, rover2.myiS.runing);
        Assert.Equal(1, tank.myiS.runing);
        // The tank ends as the single selected object and its interpretor as iscratch.INTER, while
        // r1's renderer is turned off and the tank's is on.
        Assert.Equal(new[] { t }, RLD.RTObjectSelection.Get.SelectedObjects);
        Assert.Same(tank, iscratch.INTER);
        Assert.False(r1.GetComponent<MeshRenderer>().enabled);
        Assert.True(t.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void a_manager_program_puts_systems_back_by_prefix_during_the_run()
    {
        // the player's scene, with its own tutorial overlay, run by its run button
        Scenes.install();
        // A fresh player scene whose talsaromain provides runsim, the run button's path.
        EngineLoop.loadscene(3);
        talsaromain main = Object.FindObjectOfType<talsaromain>();
        GameObject m = managersystem(), r = system("rover 1"), t = system("tank");
        Rigidbody body = r.AddComponent<Rigidbody>();
        // Both start at x = 1 and are moved to x = 4 only after the run starts, with the rover
        // given a velocity, so the assertions can tell a reset from an untouched object.
        r.transform.position = t.transform.position = new Vector3(1, 0, 0);
        // The program sleeps 0.2 s before resetsystems("rover"); the 30 frames stepped after
        // runsim must cover that wait.
        m.GetComponent<ipython>().prog = "import manager\nimport time\ntime.sleep(0.2)\nmanager.resetsystems(\"rover\")\n";
        EngineLoop.step();
        main.runsim();
        r.transform.position = t.transform.position = new Vector3(4, 0, 0);
        body.velocity = Vector3.one;
        for (int i = 0; i < 30; i++) EngineLoop.step();

        // Only the rover, matching the prefix, returns to x = 1 with zero velocity; the tank keeps
        // x = 4, and the call opened no error box.
        Assert.Equal(new Vector3(1, 0, 0), r.transform.position);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(new Vector3(4, 0, 0), t.transform.position);
        Assert.Empty(EasyMessageBox.boxes);
    }

    [Fact]
    public void python_calls_need_the_manager_module_and_their_argument_count()
    {
        // A system whose only program is Python: it has no blocks, and the ipython added here
        // holds the text set below.
        GameObject py = system("pyrobot");
        ipython p = py.AddComponent<ipython>();
        EngineLoop.step();
        p.prog = "x = 1\n";
        py.GetComponent<msystem>().warmup();

        // No import manager in the text, so the call only opens an error box.
        python(mgr, "manager.startsystems(\"py\")\n");
        Assert.Contains("no manager module imported", error());
        // abort is refused when called with no argument, as the box's message shows.
        python(mgr, "import manager\nmanager.abort()\n");
        Assert.Contains("manager.abort expect 1 argument", error());

        // a system with a Python program and no blocks is started through its Python runtime
        python(mgr, "import manager\nmanager.startsystems(\"py\")\n");
        Assert.Equal(1, p.runpythoncount);
    }

    [Fact]
    public void a_program_writes_and_reads_a_scenario_static()
    {
        // One frame lets the manager system start before its blocks are loaded.
        EngineLoop.step();
        talsaromain.initblockandcats(mgr);
        add(0x6000001);
        // Each write block takes a class name, a static field and a value as text, converted to
        // the field's type: "[FR]Bonjour[EN]Hello" keeps its French part, "1" becomes true and
        // "42.5" the float 42.5.
        add(0xe000107, null, "mars2gateway", null, "affichemoi", null, "[FR]Bonjour[EN]Hello");
        add(0xe000107, null, "rocket1gateway", null, "fail", null, "1");
        add(0xe000107, null, "marsgateway", null, "act_Power", null, "42.5");
        // Two print statements, each with a read block in slot 1; the inline add creates the
        // second print just before its slot is filled.
        int print = add(0xfff0003);
        slot(print, 1, 0xe000108, null, "marsgateway", null, "act_Power");
        slot(add(0xfff0003), 1, 0xe000108, null, "rocket1gateway", null, "fail");
        runprogram();

        Assert.Equal("Bonjour", mars2gateway.affichemoi);
        Assert.True(rocket1gateway.fail);
        Assert.Equal(42.5f, marsgateway.act_Power);
        // The console holds both prints with no separator, 42.5000 then 1.0000 for true, each with
        // four decimals.
        Assert.Equal("42.50001.0000", mgr.GetComponent<msystem>().miniconsoletext.Trim());

        // Python's writecustomobject and readcustomobject reach the same static fields: 1 sets
        // launch to true and act_Power reads back as 42.5.
        ipython py = python(mgr, "import manager\nmanager.writecustomobject(\"rocket1gateway\", \"launch\", 1)\n" +
            "p = manager.readcustomobject(\"marsgateway\", \"act_Power\")\n");
        Assert.True(rocket1gateway.launch);
        Assert.Equal(42.5f, value(py, "p"));
    }

    [Fact]
    public void a_program_reads_a_system_property()
    {
        // At x = 15 the block below reads 1.5, the tenths scaling; the child subcustom is the
        // custom part that property 1000 asks about.
        GameObject r = system("rover 1");
        r.transform.position = new Vector3(15, 20, -5);
        subcustom part = new GameObject("custom").AddComponent<subcustom>();
        part.transform.SetParent(r.transform);
        EngineLoop.step();
        talsaromain.initblockandcats(mgr);
        add(0x6000001);
        int print = add(0xfff0003);
        // The read block sits in the print's slot 1 with the property name and the system prefix.
        slot(print, 1, 0xe00000a, null, "Position X", null, "rover");
        runprogram();

        // positions are given in tenths of the scene's unit
        Assert.Equal("1.5000", mgr.GetComponent<msystem>().miniconsoletext.Trim());
        // 1000 tells whether the system's custom part is loading its asset bundle
        const string prog = "import manager\nz = manager.systemproperty(2, \"rover\")\nab = manager.systemproperty(1000, \"rover\")\n";
        // Python reads two properties of the rover; -0.5 for z is the rover's -5 in tenths.
        ipython py = python(mgr, prog);
        Assert.Equal(-0.5, value(py, "z"));
        Assert.Equal(0.0, value(py, "ab"));
        // Setting abloaded changes the answer for property 1000 from 0.0 to 1.0 on the next run of
        // the same text.
        part.abloaded = true;
        Assert.Equal(1.0, value(python(mgr, prog), "ab"));
    }

    [Fact]
    public void the_challenge_counts_its_steps_and_is_lost_once()
    {
        EngineLoop.step();
        // Steps are numbered from 1, so endstep(2) sets stepsdone[1]; after the repeated endstep,
        // the endstep(4) past the three steps, the two aborts and the late endstep(1), level() is
        // 1 and only the first abort opened a box.
        python(mgr, "import manager\nmanager.setstepnumbers(3)\nmanager.endstep(2)\nmanager.endstep(2)\nmanager.endstep(4)\n" +
            "manager.abort(\"Perdu\")\nmanager.abort(\"Encore\")\nmanager.endstep(1)\n");
        Assert.True(challengehandle.stepsdone[1]);
        Assert.True(challengehandle.aborted);
        Assert.Equal(1, challengehandle.level());
        Assert.Equal(new[] { "Perdu" }, EasyMessageBox.boxes.ConvertAll(b => b.message));
    }

    [Fact]
    public void the_chronometers_are_hidden_by_a_block_and_shown_from_python()
    {
        EngineLoop.step();
        talsaromain.initblockandcats(mgr);
        add(0x6000001);
        // 0xe000109 is the only block after the start block; its one effect checked is the static
        // hidechronometers flag.
        add(0xe000109);
        runprogram();
        Assert.True(manager.hidechronometers);

        // showchronometers clears the same static flag that the block set.
        python(mgr, "manager.showchronometers()\n");
        Assert.False(manager.hidechronometers);
    }

    [Fact]
    public void contacts_are_counted_per_system_and_forgotten_at_a_run()
    {
        GameObject goal = system("goal");
        // The goal's contactmanager is what the trigger messages below reach; post is a part of
        // the goal itself.
        contactmanager cm = goal.AddComponent<contactmanager>();
        GameObject post = new GameObject("post", typeof(BoxCollider));
        post.transform.SetParent(goal.transform);
        GameObject r1 = system("rover 1"), r2 = system("rover 2");
        // The wheel collider belongs to rover 1 through its parent, rover 2 has a collider on its
        // root, and the rock belongs to no system.
        GameObject wheel = new GameObject("wheel", typeof(BoxCollider));
        wheel.transform.SetParent(r1.transform);
        r2.AddComponent<BoxCollider>();
        GameObject rock = new GameObject("rock", typeof(BoxCollider));
        EngineLoop.step();
        talsaromain.initblockandcats(mgr);

        // the engine's trigger messages: a part is counted as its system, the goal's own parts and
        // objects that are no system are not counted
        foreach (GameObject o in new[] { wheel, r2, rock, post }) goal.SendMessage("OnTriggerEnter", o.GetComponent<Collider>());
        // Rover 2 leaves, so it drops out of incontact but stays in entered.
        goal.SendMessage("OnTriggerExit", r2.GetComponent<Collider>());
        // entered keeps each system that ever came in, in arrival order, with the wheel counted as
        // r1; the rock and the goal's own post appear in neither list.
        Assert.Equal(new[] { r1, r2 }, cm.entered);
        Assert.Equal(new[] { r1 }, cm.incontact);

        // Counts by prefix: "rover" against "goal" gives 2 entered and 1 in contact, and "rover 2"
        // with an empty goal name gives 0.
        ipython py = python(mgr, "import manager\na = manager.numberofobjectscomeintocontact(\"rover\", \"goal\")\n" +
            "b = manager.numberofobjectsincontact(\"rover\", \"goal\")\nc = manager.numberofobjectsincontact(\"rover 2\", \"\")\n");
        Assert.Equal((2, 1, 0), (value(py, "a"), value(py, "b"), value(py, "c")));

        add(0x6000001);
        // This block takes a system name and the goal name; after it runs, only r2 remains in
        // entered.
        add(0xe00000d, null, "rover 1", null, "goal");
        runprogram();
        Assert.Equal(new[] { r2 }, cm.entered);

        // warmup, the start of a run, empties both lists.
        goal.GetComponent<msystem>().warmup();
        Assert.Empty(cm.entered);
        Assert.Empty(cm.incontact);
    }

    // ---------------------------------------------------------------- scene props and sensors

    static T part<T>(string name, GameObject parent) where T : Component
    {
        // New child of parent; a new object always has a Transform, so part<Transform> returns
        // that one rather than adding another.
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent.transform);
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    // The angel and demon robot as its scene holds it: wheels driven through their hinges, an arm
    // that throws the held projectile, two distance sensors and its I/O panel.
    static angelanddemon angel()
    {
        GameObject r = system("angel");
        r.AddComponent<ipython>();
        // Kept inactive while wired, so the components' Awake and OnEnable run only at
        // SetActive(true), once every field below is set.
        r.SetActive(false);
        angelanddemon a = r.AddComponent<angelanddemon>();
        a.torso = part<Transform>("torso", r).gameObject;
        a.larm = part<Transform>("larm", a.torso).gameObject;
        a.rarm = part<Transform>("rarm", a.torso).gameObject;
        a.lwheel = part<Transform>("lwheel", r).gameObject;
        a.rwheel = part<Transform>("rwheel", r).gameObject;
        a.driving = r.AddComponent<Driving>();
        a.driving.hjl = a.lwheel.AddComponent<HingeJoint>();
        a.driving.hjr = a.rwheel.AddComponent<HingeJoint>();
        // hjs holds the same two wheel hinges that Driving drives.
        a.hjs = new[] { a.driving.hjl, a.driving.hjr };
        // The parts whose poses restore puts back, as the shoot test checks for the torso.
        a.gsavepos = new[] { a.torso, a.larm, a.rarm, a.lwheel, a.rwheel };
        a.se = part<Angelanddemonussensor>("se", a.torso);
        a.sne = part<Angelanddemonussensor>("sne", a.torso);
        a.projectilesparents = new GameObject("projectiles");
        a.launch = part<aandlaunch>("launcher", a.rarm);
        a.launch.projectilesparents = a.projectilesparents;
        a.launch.projectile = part<Rigidbody>("projectile", a.launch.gameObject).gameObject;
        // The held projectile is kinematic; the shoot test expects the launched copy under
        // projectilesparents not to be.
        a.launch.projectile.GetComponent<Rigidbody>().isKinematic = true;
        a.whenrun = new GameObject("whenrun");
        a.manualimage = new GameObject("manual");
        a.autoimage = new GameObject("auto");
        a.link = new GameObject("link");
        a.unlink = new GameObject("unlink");
        a.sclm = part<UnityEngine.UI.Scrollbar>("sclm", a.whenrun);
        a.scrm = part<UnityEngine.UI.Scrollbar>("scrm", a.whenrun);
        // The sliders' handlers are registered here, so setting scrm.value in the manual test
        // calls onscrmchange.
        a.sclm.onValueChanged.AddListener(v => a.onsclmchange());
        a.scrm.onValueChanged.AddListener(v => a.onscrmchange());
        a.tlm = part<UnityEngine.UI.Text>("tlm", a.whenrun);
        a.trm = part<UnityEngine.UI.Text>("trm", a.whenrun);
        a.edistance = part<UnityEngine.UI.Slider>("edistance", a.whenrun);
        a.nedistance = part<UnityEngine.UI.Slider>("nedistance", a.whenrun);
        a.textedistance = part<UnityEngine.UI.Text>("textedistance", a.whenrun);
        a.textnedistance = part<UnityEngine.UI.Text>("textnedistance", a.whenrun);
        a.fire = part<UnityEngine.UI.Button>("fire", a.whenrun);
        // The fire button calls dofire, which the manual test triggers through onClick.Invoke.
        a.fire.onClick.AddListener(a.dofire);
        r.SetActive(true);
        return a;
    }

    [Fact]
    public void angel_and_demon_drives_and_shoots_from_its_blocks()
    {
        angelanddemon a = angel();
        interpretor robot = a.GetComponent<interpretor>();
        EngineLoop.step();
        talsaromain.initblockandcats(a.gameObject);
        add(robot, 0x6000001);
        // The block's arguments are the two motor percentages, right first, as text.
        add(robot, 0xe000008, null, "150", null, "-40");
        add(robot, 0xe000007);
        // saveinitial records the poses that restore returns to later, so it comes before the run.
        a.GetComponent<msystem>().saveinitial();
        a.GetComponent<msystem>().warmup();
        robot.run();
        for (int i = 0; i < 10; i++) EngineLoop.step();

        // the block gives the right motor first: left -40 %, right clamped to 100 %
        Assert.Equal(-80f, a.driving.hjl.motor.targetVelocity);
        // 100 % maps to 200 here, so -40 % on the left gives -80 and the clamped 150 % on the
        // right gives 200.
        Assert.Equal(200f, a.driving.hjr.motor.targetVelocity);
        Assert.True(a.launch.launching);
        // The shot leaves after real time, so the test sleeps 250 ms, then one frame moves a
        // launched copy under projectilesparents and hides the held projectile.
        System.Threading.Thread.Sleep(250);
        EngineLoop.step();
        Assert.Equal(1, a.projectilesparents.transform.childCount);
        Assert.False(a.launch.projectile.activeSelf);
        Assert.False(a.projectilesparents.transform.GetChild(0).GetComponent<Rigidbody>().isKinematic);

        // the run's reset clears the shots, rearms the arm and puts the parts back
        a.torso.transform.localPosition = new Vector3(0, 3, 0);
        // Restore runs with the torso moved to y = 3, so its return to zero shows the saved pose
        // was used.
        a.GetComponent<msystem>().restore();
        EngineLoop.step();
        Assert.Equal(0, a.projectilesparents.transform.childCount);
        Assert.True(a.launch.projectile.activeSelf);
        Assert.Equal(Vector3.zero, a.torso.transform.localPosition);
    }

    [Fact]
    public void angel_and_demon_python_module_drives_and_reads_its_sensors()
    {
        angelanddemon a = angel();
        EngineLoop.step();
        a.GetComponent<msystem>().warmup();
        // Without import aandd the call only opens an error box, which error() reads and closes.
        python(a.gameObject, "aandd.mot(50, 50)\n");
        Assert.Contains("no aandd module imported", error());
        // mot also takes the right motor first: 60 gives 120 on the right and -30 gives -60 on the
        // left, the same factor of 2 as the block.
        ipython py = python(a.gameObject, "import aandd\naandd.mot(60, -30)\ne = aandd.disttoenemy()\nn = aandd.disttonotanenemy()\naandd.shoot()\n");
        Assert.Equal(-60f, a.driving.hjl.motor.targetVelocity);
        Assert.Equal(120f, a.driving.hjr.motor.targetVelocity);
        // nothing in the sensors' way: the longest distance
        Assert.Equal((400, 400), (value(py, "e"), value(py, "n")));
        // shoot sets launching just as the fire block did.
        Assert.True(a.launch.launching);

        // without a running program (the stop button) the motors are held still
        py.stop();
        // One frame after stop is enough for the right motor to read 0.
        EngineLoop.step();
        Assert.Equal(0f, a.driving.hjr.motor.targetVelocity);
    }

    [Fact]
    public void angel_and_demon_manual_sliders_follow_the_link()
    {
        angelanddemon a = angel();
        EngineLoop.step();
        msystem ms = a.GetComponent<msystem>();
        ms.warmup();
        // monitoredios and manual mode make the sliders drive the motors; with the link on, moving
        // the right slider moves the left one too.
        ms.monitoredios = true;
        a.setmanual();
        a.onlink();
        a.scrm.value = 0.75f;
        EngineLoop.step();
        Assert.Equal(0.75f, a.sclm.value);
        Assert.Equal(200f, a.driving.hjl.motor.targetVelocity);
        Assert.Equal(200f, a.driving.hjr.motor.targetVelocity);
        // The distance text shows the same 400 free-range value that the Python sensors returned,
        // with its unit.
        Assert.Equal("400 cm", a.textedistance.text);

        // Unlinked, 0.25 drives only the right motor, to -200, and the left slider keeps 0.75.
        a.onunlink();
        a.scrm.value = 0.25f;
        EngineLoop.step();
        Assert.Equal(0.75f, a.sclm.value);
        Assert.Equal(-200f, a.driving.hjr.motor.targetVelocity);

        // In manual mode the fire button sets launch; after setauto the same click leaves it
        // false.
        a.fire.onClick.Invoke();
        Assert.True(a.launch.launch);
        a.launch.launch = false;
        a.setauto();
        a.fire.onClick.Invoke();
        Assert.False(a.launch.launch);
    }

    [Fact]
    public void the_finishing_line_puts_its_cards_back_at_a_reset()
    {
        GameObject line = system("line");
        finishingline f = line.AddComponent<finishingline>();
        // Null entries are allowed: reset and the packet length count only the two real cards, 2 ×
        // 28 = 56 of the 88 bytes, leaving 32 for the line's pose.
        f.cards = new[] { part<Transform>("card1", line).gameObject, null, null, null, part<Transform>("card2", line).gameObject };
        f.cards[0].transform.position = new Vector3(1, 0, 0);
        EngineLoop.step();
        msystem ms = line.GetComponent<msystem>();
        // warmup records the cards' poses that reset puts back.
        ms.warmup();
        f.cards[0].transform.position = new Vector3(1, 5, 0);
        f.cards[4].transform.rotation = Quaternion.Euler(0, 0, 90);
        ms.reset();
        Assert.Equal(new Vector3(1, 0, 0), f.cards[0].transform.position);
        Assert.Equal(Quaternion.identity, f.cards[4].transform.rotation);
        // a received frame holds the line's pose and 28 bytes per card
        Assert.Equal(88, f.getnetworkpacketlen(false));
    }

    [Fact]
    public void a_ghost_takes_its_colour_and_restarts_its_trail_at_a_reset()
    {
        GameObject robot = system("robot");
        robot.AddComponent<Rigidbody>();
        // substub lists the ghost in gs; the ghost child carries the msubsystem that its mbs
        // refers to.
        substub sb = robot.AddComponent<substub>();
        GameObject g = part<msubsystem>("ghost", robot).gameObject;
        TrailsFX.TrailEffect trail = g.AddComponent<TrailsFX.TrailEffect>();
        MeshRenderer body = g.AddComponent<MeshRenderer>();
        body.material = new Material(Shader.Find("Standard"));
        ghost gh = g.AddComponent<ghost>();
        gh.mbs = g.GetComponent<msubsystem>();
        // Red is the starting colour; shapetracktime becomes the trail's duration of 3.
        gh.initialcolor = new Color32(255, 0, 0, 255);
        gh.shapetracktime = 3;
        sb.gs = new List<GameObject> { g };
        // After four frames the colour and duration are applied but the trail is still off; it
        // turns on within the next ten.
        for (int i = 0; i < 4; i++) EngineLoop.step();

        Assert.Equal(Color.red, trail.color);
        Assert.Equal(Color.red, body.material.color);
        Assert.Equal(3f, trail.duration);
        Assert.False(trail.enabled);
        for (int i = 0; i < 10; i++) EngineLoop.step();
        Assert.True(trail.enabled);

        gh.shapecolor = new Color32(0, 0, 255, 255);
        // refresh applies the new shapecolor to the body's material.
        gh.mbs.refresh();
        Assert.Equal(Color.blue, body.material.color);
        // A reset turns the trail off again, so it restarts with the next run.
        robot.GetComponent<msystem>().reset();
        Assert.False(trail.enabled);

        // spawned returns 0 while the ghost has a parent and -1 with the French message once
        // detached.
        Assert.Equal(0, gh.mbs.spawned(out string error));
        g.transform.SetParent(null);
        Assert.Equal(-1, gh.mbs.spawned(out error));
        Assert.Equal("Cet objet doit avoir un objet parent", error);
    }

    // The mantis robot: two linkages of two arms each per side, the arm ends p?x1/p?x2 and
    // p?x3/p?x4 meeting at play, a body p?phy1 held on its anchor p?x5, and two wheels; a system
    // of the scene editor.
    static GameObject mantisrobot(string leaveout = null)
    {
        // Each call opens a new player scene, so its talsaromain provides runsim for the mantis
        // tests.
        Scenes.install();
        EngineLoop.loadscene(3);
        GameObject root = new GameObject("mantis", typeof(Rigidbody), typeof(msystem));
        // Places a child at a local position and names a misubdevice after it, unless that name is
        // leaveout, which gets no misubdevice.
        GameObject named(string n, GameObject parent, Vector3 at)
        {
            GameObject o = new GameObject(n);
            o.transform.SetParent(parent.transform);
            o.transform.localPosition = at;
            if (n != leaveout) o.AddComponent<misubdevice>().subdevicename = n;
            return o;
        }
        foreach (string w in new[] { "leftwheel", "rightwheel" })
        {
            GameObject wheel = named(w, root, Vector3.zero);
            // Wheels start moving at (1, 1, 1) so a test can see whether a run stopped them.
            wheel.AddComponent<Rigidbody>().velocity = Vector3.one;
            wheel.AddComponent<HingeJoint>();
        }
        foreach (string p in new[] { "p1", "p2" })
        {
            // k = 1 then 3: p?a1 at (1, 0, 0) with end p?x1 one up, and p?a2 at (1, 2, 0) with end
            // p?x2 one down, both ends at (1, 1, 0); k = 3 does the same for a3 and a4 at x = 3.
            for (int k = 1; k <= 3; k += 2)
            {
                GameObject a = named(p + "a" + k, root, new Vector3(k, 0, 0));
                named(p + "x" + k, a, new Vector3(0, 1, 0));
                GameObject b = named(p + "a" + (k + 1), root, new Vector3(k, 2, 0));
                named(p + "x" + (k + 1), b, new Vector3(0, -1, 0));
            }
            // x5 is the anchor at (5, 0, 0); the body starts at the origin and the run test
            // expects it moved onto x5.
            named(p + "x5", root, new Vector3(5, 0, 0));
            GameObject body = named(p + "phy1", root, Vector3.zero);
            body.AddComponent<Rigidbody>();
            body.AddComponent<FixedJoint>();
        }
        // The mantis component sits on a "body" child with its own msubsystem, which mbs is set
        // to.
        mantis m = part<msubsystem>("body", root).gameObject.AddComponent<mantis>();
        m.mbs = m.GetComponent<msubsystem>();
        return root;
    }

    /// <summary>
    /// First Transform with that name anywhere in root's hierarchy, root included; null when none
    /// matches.
    /// </summary>
    static Transform find(GameObject root, string name) => System.Array.Find(root.GetComponentsInChildren<Transform>(), t => t.name == name);

    [Fact]
    public void the_mantis_closes_a_drifted_linkage_while_the_simulation_runs()
    {
        GameObject root = mantisrobot();
        EngineLoop.step();
        Object.FindObjectOfType<talsaromain>().runsim();
        Transform a1 = find(root, "p1a1"), x1 = find(root, "p1x1"), x2 = find(root, "p1x2");
        // A 20° turn of p1a1 about x moves p1x1 from (1, 1, 0) to about (1, 0.94, 0.34), about
        // 0.35 from p1x2.
        a1.localEulerAngles = new Vector3(20, 0, 0);
        Assert.True(Vector3.Distance(x1.position, x2.position) > 0.3f);
        EngineLoop.step();

        // one physics step turns both arms until their ends nearly meet again
        Assert.True(Vector3.Distance(x1.position, x2.position) < 0.03f);
        Assert.NotEqual(0f, find(root, "p1a2").localEulerAngles.x);
        // The body p1phy1 ends on its anchor p1x5 at (5, 0, 0).
        Assert.Equal(new Vector3(5, 0, 0), find(root, "p1phy1").position);
        // idle wheels are stopped
        Assert.Equal(Vector3.zero, find(root, "leftwheel").GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void a_mantis_with_a_missing_part_leaves_the_physics_alone()
    {
        // Only p2x5 lacks its misubdevice, yet the p1 body stays at the origin and the wheel keeps
        // its velocity.
        GameObject root = mantisrobot("p2x5");
        EngineLoop.step();
        Object.FindObjectOfType<talsaromain>().runsim();
        EngineLoop.step();
        Assert.Equal(Vector3.zero, find(root, "p1phy1").position);
        Assert.Equal(Vector3.one, find(root, "leftwheel").GetComponent<Rigidbody>().velocity);
    }

    // A system whose root carries a collider of size 1 at z and a renderer of this colour.
    static GameObject target(string name, float z, Color col)
    {
        // A BoxCollider's default size is 1, so the box spans z - 0.5 to z + 0.5.
        GameObject o = system(name);
        o.AddComponent<BoxCollider>();
        o.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { color = col };
        o.transform.position = new Vector3(0, 0, z);
        return o;
    }

    [Fact]
    public void the_colour_sensor_reports_the_nearest_system_and_its_colour()
    {
        GameObject robot = system("robot");
        colorsensor cs = part<colorsensor>("sensor", robot);
        // The sensor's scale of 2 divides the distances it reports.
        cs.transform.localScale = new Vector3(2, 2, 2);
        GameObject own = part<BoxCollider>("own", robot).gameObject;
        // near's box reaches down to z = 1, one unit from the sensor at the origin, so 0.5; far's
        // reaches z = 3, so 1.5 once near has left.
        GameObject near = target("near", 1.5f, Color.red), far = target("far", 3.5f, Color.blue);
        // The wheel sits at far's origin as a part of far.
        GameObject wheel = part<BoxCollider>("wheel", far).gameObject;
        wheel.transform.localPosition = Vector3.zero;
        EngineLoop.step();
        // The wheel counts as its system far, and the robot's own collider is ignored, so far
        // comes first in the list.
        foreach (GameObject o in new[] { wheel, near, own }) cs.SendMessage("OnTriggerEnter", o.GetComponent<Collider>());

        Assert.Equal(new[] { far, near }, cs.incontact);
        Assert.True(cs.getshortest(out float d, out float r, out float g, out float b));
        // 1 unit away, through the sensor's scale of 2
        Assert.Equal(0.5f, d, 3);
        // The colour is near's red material as r, g and b in 0 to 1.
        Assert.Equal((1f, 0f, 0f), (r, g, b));
        cs.SendMessage("OnTriggerExit", near.GetComponent<Collider>());
        cs.getshortest(out d, out r, out g, out b);
        Assert.Equal(1.5f, d, 3);
        Assert.Equal(1f, b);
        // a sensor inside a system reads it as far away
        cs.transform.position = far.transform.position;
        // distances[0] is far's entry, first in incontact.
        cs.SendMessage("OnTriggerStay", far.GetComponent<Collider>());
        Assert.Equal(1000f, cs.distances[0]);
        // The wheel's exit removes far, leaving nothing, so getshortest returns false.
        cs.SendMessage("OnTriggerExit", wheel.GetComponent<Collider>());
        Assert.False(cs.getshortest(out d, out r, out g, out b));
    }

    [Fact]
    public void the_ir_sensor_counts_only_whole_systems()
    {
        GameObject robot = system("robot");
        irsensor ir = part<irsensor>("sensor", robot);
        GameObject near = target("near", 1.5f, Color.red), far = target("far", 3.5f, Color.blue);
        GameObject wheel = part<BoxCollider>("wheel", near).gameObject;
        EngineLoop.step();
        // Only colliders on a system's root count: near's wheel is skipped, so the list holds far
        // then near.
        foreach (GameObject o in new[] { wheel, far, near }) ir.SendMessage("OnTriggerEnter", o.GetComponent<Collider>());
        Assert.Equal(new[] { far, near }, ir.incontact);
        Assert.True(ir.getshortest(out float d));
        // Unscaled, the distance to near's face at z = 1 is read as 1.
        Assert.Equal(1f, d, 3);
        ir.transform.position = far.transform.position;
        // Inside far the IR sensor reads 0.
        ir.SendMessage("OnTriggerStay", far.GetComponent<Collider>());
        Assert.True(ir.getshortest(out d));
        Assert.Equal(0f, d);
    }

    [Fact]
    public void a_track_sensor_latches_the_listed_objects()
    {
        // capteur_vrai and capteur_faux are shown one at a time: faux while no listed object is
        // in, vrai once one has entered.
        capteur c = new GameObject("gare").AddComponent<capteur>();
        c.capteur_vrai = new GameObject("on");
        c.capteur_faux = new GameObject("off");
        GameObject loco = new GameObject("Locomotive.035_co", typeof(BoxCollider)), wagon = new GameObject("wagon", typeof(BoxCollider));
        // Only objects in objet_a_tester are latched.
        c.objet_a_tester = new[] { loco };
        EngineLoop.step();
        Assert.True(c.capteur_faux.activeSelf);

        // The wagon is not listed, so colision stays false.
        c.SendMessage("OnTriggerEnter", wagon.GetComponent<Collider>());
        Assert.False(c.colision);
        c.SendMessage("OnTriggerEnter", loco.GetComponent<Collider>());
        // A frame passes before the on and off objects swap.
        EngineLoop.step();
        Assert.Equal("Locomotive.035_co", c.collisionavec);
        Assert.True(c.capteur_vrai.activeSelf);
        Assert.False(c.capteur_faux.activeSelf);
        // Exit clears colision.
        c.SendMessage("OnTriggerExit", loco.GetComponent<Collider>());
        Assert.False(c.colision);

        // with no list, anything entering counts
        c.objet_a_tester = new GameObject[0];
        c.SendMessage("OnTriggerEnter", wagon.GetComponent<Collider>());
        Assert.Equal("wagon", c.collisionavec);
    }
}
