/*
 * Integration tests that build LEGO EV3 and EV4 bricks, a generic wheeled robot with an I/O port,
 * and an RCC car in code, wire them up as a loaded system, and run them through the engine loop.
 * The helpers go in a fixed order: device() and part() build the object tree, system() adds the
 * runtime components and steps the first frames, then add, set, chain, forever and program write
 * blocks into the interpreter's block list. run() starts the simulation through the main menu
 * object and steps frames. The tests then read scratch variables, motor and sensor fields, LEDs
 * and panel widgets. The EV3 and EV4 builders share the test-instance fields, so each test builds
 * one device.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Devices as a scene holds them once loaded: a system root (msystem, interpretor, ipython, substub)
// whose parts carry msubsystem and their behaviour, programmed in blocks from the palette that
// initblockandcats gathers (the device's own blocks start at 0xE000000), and run as the run button
// runs them in the scene editor; a Python program is run by the system's ipython when it has no blocks.
public class DeviceTests
{
    /// <summary>
    /// Scene controller found after the scene loads; run() and the stop tests drive the simulation
    /// through it.
    /// </summary>
    talsaromain main;

    /// <summary>
    /// Each test gets a new instance, so this runs before every test: it resets the loop, installs
    /// and loads scene 3, and finds its controller.
    /// </summary>
    public DeviceTests()
    {
        EngineLoop.reset();
        // Both language fields are set to French because the tests find blocks by French name
        // prefixes and pass French choices such as GAUCHE, VERT and Sortie.
        language.newlang = "fr";
        language.oldlang = "fr";
        talsaromainmenu.mode = 0;
        Scenes.install();
        EngineLoop.loadscene(3);
        main = Object.FindObjectOfType<talsaromain>();
    }

    /// <summary>
    /// Device block ids are written as dev + n, so dev + 3 is the LED block on the EV3 and the
    /// light block on the EV4.
    /// </summary>
    const uint dev = 0xE000000;

    /* building */

    static GameObject device(string name)
    {
        // The root Rigidbody is what the generic wheel's FixedJoint connects to when the wheel is
        // locked.
        GameObject o = new GameObject(name, typeof(Rigidbody));
        o.AddComponent<midevice>().devicename = name;
        o.AddComponent<msubsystem>();
        return o;
    }

    // A part's behaviour with its msubsystem, as the part's prefab links them.
    static T attach<T>(GameObject o) where T : Component
    {
        // The root's existing msubsystem is reused, so attach on a device root never adds a second
        // one.
        msubsystem m = o.GetComponent<msubsystem>() ?? o.AddComponent<msubsystem>();
        T t = o.AddComponent<T>();
        // By reflection, T must have a public field named mbs, or GetField returns null and
        // SetValue throws.
        typeof(T).GetField("mbs").SetValue(t, m);
        return t;
    }

    static T part<T>(GameObject parent, string name = "part") where T : Component
    {
        GameObject o = new GameObject(name);
        // With worldPositionStays false the part sits at local position zero, which is the
        // position stopsim is expected to restore.
        o.transform.SetParent(parent.transform, false);
        return attach<T>(o);
    }

    static GameObject child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject o = new GameObject(name, components);
        o.transform.SetParent(parent.transform, false);
        return o;
    }

    static GameObject lit(GameObject parent, string name)
    {
        GameObject o = child(parent, name, typeof(MeshRenderer));
        // Each lit object gets its own Standard material, so tests can compare colours per LED
        // through material.color.
        o.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        return o;
    }

    static T[] ui<T>(int n) where T : Component
    {
        T[] a = new T[n];
        // The widgets are loose root objects with no parent, one per port, indexed from 0 for port
        // 1.
        for (int i = 0; i < n; i++) a[i] = new GameObject("ui" + i).AddComponent<T>();
        return a;
    }

    // What the scene's loader adds to a loaded device, then its first frames (cold start, initialize).
    static interpretor system(GameObject o)
    {
        var gs = new List<GameObject>();
        // GetComponentsInChildren includes the root's own Transform, so gs lists the root first
        // and then every part and widget built so far.
        foreach (Transform t in o.GetComponentsInChildren<Transform>()) gs.Add(t.gameObject);
        o.AddComponent<substub>().gs = gs;
        o.AddComponent<msystem>().displayname = o.name;
        o.AddComponent<ipython>();
        interpretor inter = o.AddComponent<interpretor>();
        // The palette is gathered only after these three frames, and block() later searches that
        // palette by name.
        for (int i = 0; i < 3; i++) EngineLoop.step();
        talsaromain.initblockandcats(o);
        return inter;
    }

    // The scene editor's Run, then frames.
    void run(int frames)
    {
        main.runsim();
        steps(frames);
    }

    static void steps(int frames)
    {
        // Each step is one engine frame; tests count frames so that block programs get enough
        // ticks to run.
        for (int i = 0; i < frames; i++) EngineLoop.step();
    }

    // Something another system's sensor can see: a 1 m box whose near face is 0.5 m ahead.
    static Collider obstacle(Color color)
    {
        // The msystem marks the wall as a separate system; the colour set here is what the colour
        // sensors report.
        GameObject o = new GameObject("wall", typeof(msystem), typeof(BoxCollider), typeof(MeshRenderer));
        o.transform.position = new Vector3(0, 0, 1);
        o.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { color = color };
        return o.GetComponent<Collider>();
    }

    /* blocks */

    static int add(interpretor inter, uint id, params string[] values) => Blocks.add(inter, id, values);

    /// <summary>
    /// Blocks.add and Blocks.append return the new block's index in _iSis, and every other helper
    /// links blocks by those indexes.
    /// </summary>
    static int append(interpretor inter, iscratch._iSi t, params string[] values) => Blocks.append(inter, t, values);

    /// <summary>
    /// The block at index i is read, passed through f and written back at the same index, so f must
    /// return the changed block.
    /// </summary>
    static void edit(interpretor inter, int i, System.Func<iscratch._iSi, iscratch._iSi> f) => inter.myiS._iSis[i] = f(inter.myiS._iSis[i]);

    /// <summary>
    /// Links in both directions: the parent's value slot holds the reporter's index, and the
    /// reporter records its parent and slot. The parent index is returned, so set can hand back the
    /// statement block.
    /// </summary>
    static int slot(interpretor inter, int parent, int pos, int value)
    {
        edit(inter, parent, b => { b.valuesblock[pos] = value; return b; });
        edit(inter, value, b => { b.valueof = parent; b.posvalueof = pos; return b; });
        return parent;
    }

    // "Mettre var à {V}", the value given as text or by a reporter block.
    static int set(interpretor inter, string var, string value, int reporter = -1)
    {
        // The variable is created if missing, so read() can later find it by name.
        if (!inter.myiS._iVis.Exists(v => v.name == var)) inter.myiS._iVis.Add(new iscratch._iVi { name = var });
        // The four values fill the block's fields in order, with the variable name at 1 and the
        // default text value at 3; a reporter replaces slot 3.
        int b = append(inter, new iscratch._iSi { id = 0x10000000, type = iscratch.bt.regular, name = "Mettre {V[" + var + "]:" + var + "} à {V:0}" }, null, var, null, value);
        return reporter < 0 ? b : slot(inter, b, 3, reporter);
    }

    /// <summary>
    /// read expects the variable to exist; every variable the tests read is first written by set.
    /// </summary>
    static double read(interpretor inter, string var) => inter.myiS._iVis.Find(v => v.name == var).value;

    /// <summary>
    /// Doubly links blocks in order: chain(a, b, c) sets a.after = b, b.before = a, b.after = c and
    /// c.before = b, and returns a as the head.
    /// </summary>
    static int chain(interpretor inter, int first, params int[] next)
    {
        int prev = first;
        foreach (int b in next)
        {
            int p = prev;
            edit(inter, p, x => { x.after = b; return x; });
            edit(inter, b, x => { x.before = p; return x; });
            prev = b;
        }
        return first;
    }

    // "When the program starts", then the blocks one after the other.
    static void program(interpretor inter, params int[] blocks) => chain(inter, add(inter, 0x6000001), blocks);

    // "Forever", around the blocks.
    static int forever(interpretor inter, params int[] body)
    {
        // The body hangs from after2, the loop's inner branch. body[0] must exist, so an empty
        // body throws IndexOutOfRangeException.
        int f = add(inter, 0x7000002);
        edit(inter, f, x => { x.after2 = body[0]; return x; });
        edit(inter, body[0], x => { x.before = f; return x; });
        chain(inter, body[0], body[1..]);
        return f;
    }

    /* the EV3 brick */

    sublegoev3brick brick;
    /// <summary>
    /// Motors on ports 1 and 2, which the blocks address as A and B.
    /// </summary>
    sublegoev3motor motorA, motorB;
    sublegoev3touchsensor touch;
    sublegoev3ussensor us;
    sublegoev3irsensor ir;
    sublegoev3colorsensor col;

    /// <summary>
    /// The visual and physical axle children are the objects the motor turns.
    /// </summary>
    sublegoev3motor ev3motor(GameObject o, int port)
    {
        var m = part<sublegoev3motor>(o, "motor" + port);
        m.port = port;
        m.turningpartvisual = child(m.gameObject, "visual");
        m.turningpartphy = child(m.gameObject, "axle");
        return m;
    }

    /// <summary>
    /// port and sensor are set by reflection, so each sensor type must have public fields with
    /// those names; probe is the trigger component added to the sensor's child.
    /// </summary>
    T ev3sensor<T>(GameObject o, int port, System.Type probe) where T : Component
    {
        T s = part<T>(o, typeof(T).Name);
        typeof(T).GetField("port").SetValue(s, port);
        typeof(T).GetField("sensor").SetValue(s, child(s.gameObject, "probe", typeof(MeshRenderer), probe));
        return s;
    }

    /// <summary>
    /// The brick's text and image arrays have four entries, one per port, and the parts below use
    /// port 1 for A, port 2 for B, and ports 1 to 4 for the sensors.
    /// </summary>
    GameObject ev3()
    {
        GameObject o = device("ev3");
        brick = attach<sublegoev3brick>(o);
        brick.ledr = lit(o, "ledr");
        brick.ledl = lit(o, "ledl");
        brick.vlbr = brick.ledr.AddComponent<VLB.VolumetricLightBeam>();
        brick.vlbl = brick.ledl.AddComponent<VLB.VolumetricLightBeam>();
        // These panels are only filled while the system is monitored, as the port-panel test
        // checks.
        brick.motvals = ui<Text>(4); brick.motposvals = ui<Text>(4); brick.usvals = ui<Text>(4);
        brick.covals = ui<Text>(4); brick.irvals = ui<Text>(4); brick.tovals = ui<Text>(4);
        brick.motpanels = ui<Image>(4); brick.motpospanels = ui<Image>(4); brick.uspanels = ui<Image>(4);
        brick.copanels = ui<Image>(4); brick.irpanels = ui<Image>(4); brick.topanels = ui<Image>(4);
        motorA = ev3motor(o, 1);
        motorB = ev3motor(o, 2);
        touch = part<sublegoev3touchsensor>(o, "touch");
        touch.port = 1;
        touch.mobilepart = child(touch.gameObject, "button");
        // Both the ultrasonic and the infrared sensor use an irsensor probe; only the colour
        // sensor uses a colorsensor probe.
        us = ev3sensor<sublegoev3ussensor>(o, 2, typeof(irsensor));
        ir = ev3sensor<sublegoev3irsensor>(o, 3, typeof(irsensor));
        col = ev3sensor<sublegoev3colorsensor>(o, 4, typeof(colorsensor));
        return o;
    }

    /// <summary>
    /// Motor A runs without end, motor B turns a set angle, and only the left LED is lit.
    /// </summary>
    [Fact]
    public void an_ev3_block_program_turns_its_motors_and_lights_the_left_led()
    {
        GameObject o = ev3();
        interpretor inter = system(o);
        // run A at 500; turn B by 90 degrees at full speed; left LED green
        program(inter, add(inter, dev, null, "A", null, "500"), add(inter, dev + 1, null, "B", null, "1000", null, "90"),
            add(inter, dev + 3, null, "GAUCHE", null, "VERT"));
        run(30);

        // Mode 1 is continuous running; mode 0 is stopped once B has finished its turn.
        Assert.Equal(1, motorA.mode);
        Assert.True(motorA.currentangle > 100);
        Assert.Equal(0, motorB.mode);
        // After 30 frames B stands still at the asserted angle, checked to three decimals.
        Assert.Equal(96f, motorB.currentangle, 3);
        Assert.True(brick.ledl.activeSelf);
        Assert.False(brick.ledr.activeSelf);
        Assert.Equal(Color.green, brick.ledl.GetComponent<Renderer>().material.color);
        Assert.Equal(Color.green, brick.vlbl.color);
        // The right beam keeps its white colour because no block touched it.
        Assert.Equal(Color.white, brick.vlbr.color);
    }

    [Fact]
    public void the_ev3_sensors_read_what_enters_their_triggers_with_their_own_scales()
    {
        GameObject o = ev3();
        interpretor inter = system(o);
        // Port numbers are passed as text: ultrasonic on 2, infrared on 3, and the colour sensor
        // on 4 in both its red and light modes.
        program(inter, forever(inter, set(inter, "us", "0", add(inter, dev + 5, null, "2")), set(inter, "ir", "0", add(inter, dev + 4, null, "3")),
            set(inter, "red", "0", add(inter, dev + 6, null, "Rouge", null, "4")), set(inter, "light", "0", add(inter, dev + 6, null, "Lumière", null, "4")),
            set(inter, "none", "0", add(inter, dev + 5, null, "1"))));
        Collider wall = obstacle(new Color(1f, 0.5f, 0.25f));
        // SendMessage calls the probes' trigger handlers directly, so no physics overlap is
        // needed.
        foreach (GameObject probe in new[] { us.sensor, ir.sensor, col.sensor }) probe.SendMessage("OnTriggerEnter", wall);
        run(10);

        Assert.Equal(125, read(inter, "us"));     // 0.5 m * 250
        Assert.Equal(49, read(inter, "ir"));      // 0.5 m * 70, then * 1.4
        // The wall's channels are 1, 0.5 and 0.25, and the readings are 350, 175 and 87, so the
        // colour scale is 350 per full channel.
        Assert.Equal(350, read(inter, "red"));
        Assert.Equal(100, read(inter, "light"));
        Assert.Equal(0, read(inter, "none"));     // no ultrasonic sensor on port 1
        Assert.Equal(175, col.gv);
        Assert.Equal(87, col.bv);

        ir.sensor.SendMessage("OnTriggerExit", wall);
        us.sensor.SendMessage("OnTriggerExit", wall);
        steps(3);
        // After the exit messages each sensor falls back to its empty reading: 100 for infrared,
        // 255 for ultrasonic.
        Assert.Equal(100f, ir.value);             // nothing seen
        Assert.Equal(255f, us.value);
    }

    [Fact]
    public void a_program_waits_for_the_touch_sensor_to_be_pushed()
    {
        GameObject o = ev3();
        interpretor inter = system(o);
        // The wait block keeps the chain from going on until its condition in slot 1 holds; the
        // condition is the touch sensor on port 1.
        int wait = add(inter, 0x7000005);
        slot(inter, wait, 1, add(inter, dev + 7, null, "1"));
        program(inter, wait, set(inter, "pushed", "1"));
        run(10);
        Assert.Equal(0, read(inter, "pushed"));
        // Moving the button child 2 cm back counts as a press, and no collision is involved.
        touch.mobilepart.transform.localPosition = new Vector3(0, 0, -0.02f);
        steps(10);
        Assert.True(touch.value);
        Assert.Equal(1, read(inter, "pushed"));
    }

    // run_timed and stop exist only in Python
    [Fact]
    public void an_ev3_python_program_runs_a_motor_for_a_time_and_stops_another()
    {
        GameObject o = ev3();
        system(o);
        o.GetComponent<ipython>().prog = "import ev3\nimport time\nev3.motorA.run_timed(speed_sp=500, time_sp=500)\n" +
            "ev3.motorB.run_forever(speed_sp=-500)\ntime.sleep(0.1)\nev3.motorB.stop(stop_action=\"hold\")\n";
        run(3);
        // Mode 3 is the timed run and mode 1 the forever run, both active three frames after Run.
        Assert.Equal(3, motorA.mode);
        Assert.Equal(1, motorB.mode);
        steps(10);
        Assert.Equal(0, motorB.mode);
        // stop_action "hold" gives stopmode 2; the negative speed leaves B at a negative angle.
        Assert.Equal(2, motorB.stopmode);
        Assert.True(motorB.currentangle < 0);
        Assert.Equal(3, motorA.mode);
        // time_sp is in milliseconds and the test sleeps 500 ms of real time, so the timed run has
        // ended before the next frames.
        System.Threading.Thread.Sleep(500);
        steps(2);
        float angle = motorA.currentangle;
        steps(2);
        Assert.Equal(0, motorA.mode);
        // The angle does not change between frames, which shows A has stopped and not just left
        // timed mode.
        Assert.Equal(angle, motorA.currentangle);
        Assert.True(angle > 30);
    }

    [Fact]
    public void the_port_panel_shows_the_ports_while_the_system_is_selected_and_stop_resets_the_brick()
    {
        GameObject o = ev3();
        interpretor inter = system(o);
        program(inter, add(inter, dev, null, "B", null, "-500"), add(inter, dev + 3, null, "DROITE", null, "ROUGE"));
        // monitoredios turns on the port panel updates checked below.
        o.GetComponent<msystem>().monitoredios = true;
        run(5);
        touch.mobilepart.transform.localPosition = new Vector3(0, 0, -0.02f);
        steps(5);

        // Index 1 is port B, and the panel shows the power as given, -500.
        Assert.Equal("-500", brick.motvals[1].text);
        Assert.Equal(new Color(0.5f, 0, 0, 0.5f), brick.motpanels[1].color);  // reverse power in red
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), brick.motpanels[2].color);  // nothing on C
        // The touch panel reads 1 after the press, and the ultrasonic panel shows 255 because
        // nothing is in its trigger.
        Assert.Equal("1", brick.tovals[0].text);
        Assert.Equal("255", brick.usvals[1].text);
        Assert.Equal(Color.red, brick.vlbr.color);

        // The motor is moved off its place so the test can check that stopsim puts it back at the
        // origin.
        motorB.transform.localPosition = Vector3.one;
        main.stopsim();
        Assert.Equal(Vector3.zero, motorB.transform.localPosition);
        Assert.False(brick.ledr.activeSelf);
        Assert.Equal(0, motorB.mode);
        Assert.Equal(0f, motorB.currentangle);
        Assert.False(touch.value);
    }

    /* the EV4 brick */

    sublegoev4brick brick4;
    /// <summary>
    /// Single motor on port 6 (F); the distance sensor is on port 1 (A) and the colour sensor on
    /// port 2 (B).
    /// </summary>
    sublegoev4motor motorF;
    sublegoev4distancesensor distance;
    sublegoev4colorsensor colour;

    GameObject ev4()
    {
        GameObject o = device("ev4");
        brick4 = attach<sublegoev4brick>(o);
        // 25 LEDs in row order make up the 5x5 display, and red is the colour a lit LED takes.
        brick4.leds = new GameObject[25];
        for (int i = 0; i < 25; i++) brick4.leds[i] = lit(o, "led" + i);
        brick4.ledcolor = new Color32(255, 0, 0, 255);
        // Six entries per array, one per EV4 port.
        brick4.motvals = ui<Text>(6); brick4.motposvals = ui<Text>(6); brick4.divals = ui<Text>(6); brick4.covals = ui<Text>(6);
        brick4.motpanels = ui<Image>(6); brick4.motpospanels = ui<Image>(6); brick4.dipanels = ui<Image>(6); brick4.copanels = ui<Image>(6);
        motorF = part<sublegoev4motor>(o, "motor");
        motorF.port = 6;
        motorF.turningpartvisual = child(motorF.gameObject, "visual");
        motorF.turningpartphy = child(motorF.gameObject, "axle");
        distance = part<sublegoev4distancesensor>(o, "distance");
        distance.port = 1;
        distance.sensor = child(distance.gameObject, "probe", typeof(MeshRenderer), typeof(irsensor));
        distance.lights = new GameObject[4];
        // The distance sensor's four lights are what the light block switches.
        for (int i = 0; i < 4; i++) distance.lights[i] = child(distance.gameObject, "light" + i);
        colour = part<sublegoev4colorsensor>(o, "colour");
        colour.port = 2;
        colour.sensor = child(colour.gameObject, "probe", typeof(MeshRenderer), typeof(colorsensor));
        // COL must be set by hand here; it is the colorsensor component on the probe.
        colour.COL = colour.sensor.GetComponent<colorsensor>();
        return o;
    }

    // The 5x5 display, row by row, '#' for a led lit in the brick's colour.
    string display()
    {
        // Each of the 25 LEDs gives one character, with '/' after indexes 4, 9, 14, 19 and 24, so
        // the result has five rows of five. An L shows as four rows of "#...." and then "#####".
        string s = "";
        for (int i = 0; i < 25; i++)
            s += (brick4.leds[i].GetComponent<Renderer>().material.color == Color.red ? "#" : ".") + (i % 5 == 4 ? "/" : "");
        return s;
    }

    [Fact]
    public void an_ev4_block_program_runs_motor_f_lights_its_distance_sensor_reads_colour_and_shows_a_letter()
    {
        GameObject o = ev4();
        interpretor inter = system(o);
        Collider wall = obstacle(new Color(0f, 0.5f, 1f));
        // The wall's green channel is 0.5, so the colour sensor's green reading below is 175.
        distance.sensor.SendMessage("OnTriggerEnter", wall);
        colour.sensor.SendMessage("OnTriggerEnter", wall);
        // The light blocks first switch all lights of the sensor on port A off, then switch on the
        // top-right one, which is lights[1].
        program(inter, add(inter, dev, null, "F", null, "500"), add(inter, dev + 3, null, "A", null, "TOUT", null, "ETEINT"),
            add(inter, dev + 3, null, "A", null, "HAUT DROITE", null, "ALLUME"), add(inter, dev + 6, null, "L"),
            forever(inter, set(inter, "dist", "0", add(inter, dev + 4, null, "A")), set(inter, "green", "0", add(inter, dev + 5, null, "Vert", null, "B")),
                set(inter, "angle", "0", add(inter, dev + 2, null, "F"))));
        run(10);

        // Motor F is in continuous mode, and the angle variable read from port F is already
        // positive.
        Assert.Equal(1, motorF.mode);
        Assert.True(read(inter, "angle") > 0);
        Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(distance.lights, l => l.activeSelf));
        Assert.Equal(100, read(inter, "dist"));   // 0.5 m * 200
        Assert.Equal(175, read(inter, "green"));
        Assert.Equal("#..../#..../#..../#..../#####/", display());
    }

    [Fact]
    public void an_ev4_python_program_shows_a_letter_and_reads_the_colour()
    {
        GameObject o = ev4();
        system(o);
        // The wall is only entered for the colour sensor; the distance sensor is not used here.
        colour.sensor.SendMessage("OnTriggerEnter", obstacle(new Color(0f, 0.5f, 1f)));
        ipython py = o.GetComponent<ipython>();
        // The program shows an L, waits 0.1 s, and stores the colour sensor B reading with
        // argument 1 in the Python global g.
        py.prog = "import ev4\nimport time\nev4.show(\"L\")\ntime.sleep(0.1)\ng = ev4.clB.value(1)\n";
        run(10);
        // g is read back from the Python machine's global environment.
        Assert.Equal(175, py.machine.environment.GetValue("g"));
        Assert.Equal("#..../#..../#..../#..../#####/", display());
    }

    /* generic parts */

    static uint block(string name) => iscratch.iSis.Find(b => b.name.StartsWith(name)).id;

    /// <summary>
    /// The widget is a child with a RectTransform, named after its type.
    /// </summary>
    static T widget<T>(GameObject parent) where T : Component => child(parent, typeof(T).Name, typeof(RectTransform), typeof(T)).GetComponent<T>();

    subbasicbody body;
    subbasicwheel wheel;
    ioport io;
    Text anytimelabel;

    // A body with a motorised wheel and an I/O port; the system's I/O panel holds the manual and
    // auto switches, and the port's widgets are moved into it by the glue.
    GameObject robot(bool input = true)
    {
        GameObject o = device("robot");
        o.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        body = attach<subbasicbody>(o);
        // The ios panel holds whenrun, with the manual and auto triggers, and an anytime area,
        // which substub uses for the mode switch and the always-visible widgets.
        GameObject ios = new GameObject("ios", typeof(RectTransform));
        GameObject whenrun = child(ios, "whenrun", typeof(RectTransform));
        child(whenrun, "manual", typeof(RectTransform), typeof(UnityEngine.EventSystems.EventTrigger));
        child(whenrun, "auto", typeof(RectTransform), typeof(UnityEngine.EventSystems.EventTrigger));
        child(ios, "anytime", typeof(RectTransform));
        o.GetComponent<msubsystem>().ios = ios;

        wheel = part<subbasicwheel>(o, "wheel");
        wheel.gameObject.AddComponent<Rigidbody>();
        // The hinge motor's 360 target velocity is the full-power speed that power percentages
        // scale.
        HingeJoint hinge = wheel.gameObject.AddComponent<HingeJoint>();
        hinge.useMotor = true;                             // the wheel's settings, as its hinge was saved
        hinge.motor = new JointMotor { targetVelocity = 360, force = 1 };
        wheel.scm = widget<Scrollbar>(wheel.gameObject);
        wheel.tm = widget<Text>(wheel.gameObject);

        io = part<ioport>(o, "port");
        // input false gives an output-only port, whose palette has no mode block.
        io._di = input;
        io._do = true;
        msubsystem m = io.GetComponent<msubsystem>();
        // The port's own panel has a "run" group with the six widgets and an "any" group with one
        // label, which is moved into anytime.
        m.internalname = "port.io";
        m.ios = new GameObject("portios", typeof(RectTransform));
        GameObject w = child(m.ios, "run", typeof(RectTransform));
        io._do_ = widget<Toggle>(w); io._di_ = widget<Toggle>(w); io._ao_ = widget<Scrollbar>(w);
        io._ai_ = widget<Slider>(w); io._aotxt_ = widget<Text>(w); io._aitxt_ = widget<Text>(w);
        anytimelabel = widget<Text>(child(m.ios, "any", typeof(RectTransform)));
        return o;
    }

    [Fact]
    public void a_generic_robot_sets_its_wheel_power_and_port_from_a_block_program()
    {
        GameObject o = robot();
        interpretor inter = system(o);
        // Before any program runs, the body already shows the asserted default colour.
        Assert.Equal(new Color32(250, 198, 0, 255), (Color32)o.GetComponent<Renderer>().material.color);
        // Power 50 %, port mode Sortie, port set to 1, and a loop that reads the port state into a
        // variable.
        program(inter, add(inter, block("Défini la puissance du moteur"), null, "50"), add(inter, block("Défini le port"), null, "Sortie"),
            add(inter, block("Met le port"), null, "1"), forever(inter, set(inter, "port", "0", add(inter, block("Etat du port")))));
        o.GetComponent<msystem>().monitoredios = true;
        run(10);

        HingeJoint hinge = wheel.GetComponent<HingeJoint>();
        Assert.True(hinge.useMotor);
        Assert.Equal(180f, hinge.motor.targetVelocity);    // 50 % of 360 degrees/s
        Assert.Equal("50%", wheel.tm.text);
        Assert.Equal(1, read(inter, "port"));
        Assert.True(io._do_.isOn && io._do_.gameObject.activeSelf);
        // In output mode the input toggle is hidden and the output toggle shows the value the
        // program set.
        Assert.False(io._di_.gameObject.activeSelf);

        body.shapecolor = new Color32(0, 0, 255, 255);     // a colour picked in the inspector
        // refresh reapplies the body's settings, so the new colour appears without a new run.
        o.GetComponent<msubsystem>().refresh();
        Assert.Equal(Color.blue, o.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void wheel_power_is_clamped_and_zero_locks_the_wheel_on_its_body()
    {
        GameObject o = robot();
        interpretor inter = system(o);
        // -150 % is beyond the range, so it is clamped to -100 %, which is -360 degrees per
        // second.
        program(inter, add(inter, block("Défini la puissance du moteur"), null, "-150"));
        run(5);
        HingeJoint hinge = wheel.GetComponent<HingeJoint>();
        Assert.Equal(-360f, hinge.motor.targetVelocity);
        // While the wheel is driven it has no FixedJoint.
        Assert.Null(wheel.GetComponent<FixedJoint>());
        // After stop the motor target is 0 and a FixedJoint ties the wheel to the root Rigidbody.
        inter.stop();                                      // no program: the wheel is stopped and locked
        steps(2);
        Assert.Equal(0f, hinge.motor.targetVelocity);
        Assert.Equal(o.GetComponent<Rigidbody>(), wheel.GetComponent<FixedJoint>().connectedBody);
    }

    [Fact]
    public void in_manual_mode_the_port_follows_its_widgets()
    {
        GameObject o = robot();
        interpretor inter = system(o);
        int mode = add(inter, block("Défini le port"), null, "Entrée");
        // The port starts in input mode (Entrée), with a loop that copies its state into a
        // variable.
        program(inter, mode, forever(inter, set(inter, "port", "0", add(inter, block("Etat du port")))));
        o.GetComponent<msystem>().monitoredios = true;
        run(3);
        substub stub = o.GetComponent<substub>();
        // The label from the port's "any" group now sits under the system's anytime area.
        Assert.Equal("anytime", anytimelabel.transform.parent.name);
        // A click on the auto switch's trigger puts the stub into manual mode, showing the manual
        // image and hiding the auto one.
        stub.autoimage.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnPointerClick(null);
        Assert.True(stub.manual && stub.manualimage.activeSelf && !stub.autoimage.activeSelf);
        Assert.True(io._do_.enabled);

        // In input mode the manual toggle's state reaches the variable within five frames.
        io._di_.isOn = true;                              // input: the user's switch reaches the program
        steps(5);
        Assert.Equal(1, read(inter, "port"));

        // The mode block's value is changed to Sortie, and inter.run() restarts the program so the
        // new mode applies.
        edit(inter, mode, b => { b.values[1] = "Sortie"; return b; });
        inter.run();
        steps(3);
        io._do_.isOn = false;                             // output: the user's switch sets the port
        steps(5);
        Assert.Equal(0, read(inter, "port"));
        io._do_.isOn = true;
        steps(5);
        Assert.Equal(1, read(inter, "port"));

        // A click on the manual trigger goes back to automatic mode and disables the output toggle
        // again.
        stub.manualimage.GetComponent<UnityEngine.EventSystems.EventTrigger>().OnPointerClick(null);
        Assert.False(stub.manual || io._do_.enabled);
    }

    [Fact]
    public void an_output_only_port_takes_the_program_value()
    {
        GameObject o = robot(input: false);
        interpretor inter = system(o);
        // With input off, no palette block starts with "Défini le port"; Find then gives an entry
        // with a null name.
        Assert.Null(iscratch.iSis.Find(b => b.name.StartsWith("Défini le port")).name);   // no mode to choose
        program(inter, add(inter, block("Met le port"), null, "1"));
        o.GetComponent<msystem>().monitoredios = true;
        run(5);
        // The output toggle shows the value the program set, and it is visible.
        Assert.True(io._do_.isOn && io._do_.gameObject.activeSelf);
    }

    [Fact]
    public void a_vehicle_takes_throttle_brake_and_gear_through_its_car_controller()
    {
        GameObject o = device("car");
        subbasicvehicle car = attach<subbasicvehicle>(o);
        // RCC_CarControllerV3 takes the throttle, brake and gear inputs that the car's blocks set.
        car.rcccar = o.AddComponent<RCC_CarControllerV3>();
        car.carbody = lit(o, "shell");
        // The shape colour is applied to the shell during system(), as the next assertion shows.
        car.shapecolor = new Color32(255, 0, 0, 255);
        car.speedtxt = widget<Text>(o); car.acctxt = widget<Text>(o); car.braketxt = widget<Text>(o);
        car.geartxt = widget<Text>(o); car.stearingtxt = widget<Text>(o);
        interpretor inter = system(o);
        Assert.Equal(Color.red, car.carbody.GetComponent<Renderer>().material.color);
        // Throttle 60 %, brake 130 %, gear -1, and a loop that reads speed and gear into
        // variables.
        program(inter, add(inter, block("Défini l'accélérateur"), null, "60"), add(inter, block("Défini le freinage"), null, "130"),
            add(inter, block("Défini le rapport"), null, "-1"),
            forever(inter, set(inter, "speed", "0", add(inter, block("Vitesse en Km/h"))), set(inter, "gear", "0", add(inter, block("Rapport")))));
        o.GetComponent<msystem>().monitoredios = true;
        run(30);                                           // past the 20 steps the controller holds the car still
        // The root is pushed backwards at 5 m/s so the speed reporter has a known value to read.
        o.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -5);
        steps(3);

        Assert.True(car.rcccar.engineRunning);
        // 60 % becomes an input of 0.6, and 130 % is clamped to 1.
        Assert.Equal(0.6f, car.rcccar.throttleInput, 4);
        Assert.Equal(1f, car.rcccar.brakeInput);            // clamped to 100 %
        Assert.Equal(-1, read(inter, "gear"));
        // 5 m/s times 3.6 is 18 km/h, negative because the car moves backwards.
        Assert.Equal(-18, read(inter, "speed"), 3);         // 5 m/s backwards
        Assert.Equal("Gear: -1", car.geartxt.text);
        // The speed text shows the size of the speed in three digits, without the sign.
        Assert.Equal("018 Km/h", car.speedtxt.text);

        // stopsim turns the engine off and clears the throttle input.
        main.stopsim();
        Assert.False(car.rcccar.engineRunning);
        Assert.Equal(0f, car.rcccar.throttleInput);
    }
}

