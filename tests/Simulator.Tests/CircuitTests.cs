/*
 * Builds circuit documents in memory from asi part classes, loads them into the diagram parts of
 * systems in a player scene, runs the scene editor's simulation and checks currents, voltages and
 * the devices they drive; the last test feeds malformed documents to the loader. Aso writes each
 * part as its class name, data-block length and block, after setting its position and properties
 * through the part's own init and validate calls. ring lays out a battery and lamp loop with a
 * slot for a switch, contact or LED, device wraps a document in a system with a diagram, and
 * element reads back the SharpCircuit element a part became.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using asics;
using SharpCircuit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CircuitTests
{
    GameObject engine;
    talsaromain main;

    /// <summary>
    /// Each test gets a reset loop, menu mode 0, a freshly loaded scene with its talsaromain, a
    /// camera and an engine diagram with no document, flagged isengine.
    /// </summary>
    public CircuitTests()
    {
        EngineLoop.reset();
        talsaromainmenu.mode = 0;
        Scenes.install();
        EngineLoop.loadscene(3);
        main = UnityEngine.Object.FindObjectOfType<talsaromain>();
        EngineLoop.step();
        new GameObject("camera", typeof(Camera));
        engine = device("engine", null);
        engine.GetComponent<diagram>().isengine = true;
    }

    // A circuit document: each part as its class name, the length of its data block and the block.
    internal class Aso
    {
        /// <summary>
        /// w writes into m, and bytes copies everything written so far.
        /// </summary>
        MemoryStream m = new MemoryStream();
        BinaryWriter w;
        public Aso() { w = new BinaryWriter(m); }
        public byte[] bytes => m.ToArray();

        // A part at (x, y) with its properties (an int key) and data fields (a string key) set.
        public Aso add(string cls, int x, int y, params (object key, object v)[] sets)
        {
            // The part class is found by name in asi's assembly; dllinit___ returns the part's
            // data block and its size in bytes through size.
            asi.asiobj o = (asi.asiobj)Activator.CreateInstance(type(cls));
            uint size = 0;
            IntPtr block = o.dllinit___(null, ref size);
            // Position and properties are set between validatedata___(false) and
            // validatedata___(true), and the block is copied only after the second call.
            o.validatedata___(false);
            o.setproperties___(asi.ASI_XREAL, x);
            o.setproperties___(asi.ASI_YREAL, y);
            foreach ((object key, object v) in sets)
            {
                // An int key goes to setproperties___; any other key names a field of the part's D
                // object, set by reflection, as ("model___", 3) does.
                if (key is int id) { o.setproperties___(id, v); continue; }
                object d = o.GetType().GetField("D", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
                d.GetType().GetField((string)key).SetValue(d, v);
            }
            o.validatedata___(true);
            byte[] b = new byte[size];
            // Copies size bytes from the block pointer into a managed array.
            Marshal.Copy(block, b, 0, b.Length);
            // BinaryWriter writes the name with a length prefix, then the block length as a 4-byte
            // little-endian int, then the block; the loader test tampers with that layout.
            w.Write(cls);
            w.Write(b.Length);
            w.Write(b);
            return this;
        }
    }

    /// <summary>
    /// Assembly.GetType returns null for a name the assembly lacks.
    /// </summary>
    static Type type(string name) => typeof(asi).Assembly.GetType(name);

    internal static char[] symbol(string s)
    {
        // The name is copied into a 512-char buffer whose rest stays '\0'; a longer name makes
        // CopyTo throw.
        char[] c = new char[512];
        s.CopyTo(0, c, 0, s.Length);
        return c;
    }

    // A 12 V battery in a loop with a lamp, dy units lower than the first: the battery above, the
    // lamp below, and beside the battery's - (18, 12) what slot(dy) adds up to (25, 12), or a wire.
    internal static Aso ring(Aso d, int dy, (object, object)[] lamp, Action<int> slot = null)
    {
        d.add("asi_battery", 10, 10 + dy, (asi.ASI_TENSIONNOMINALE, 12f));
        // Without a slot a horizontal link closes the gap; with one, slot(dy) adds the part at the
        // same height, so loops can be stacked dy lower in one document.
        if (slot == null) d.add("asi_hlink", 18, 12 + dy, (0, 70u));
        else slot(dy);
        d.add("asi_vlink", 10, 12 + dy, (1, 50u));
        d.add("asi_vlink", 25, 12 + dy, (1, 50u));
        d.add("asi_light", 10, 15 + dy, lamp);
        d.add("asi_hlink", 17, 17 + dy, (0, 80u));
        return d;
    }

    /// <summary>
    /// A lamp with no properties set.
    /// </summary>
    static readonly (object, object)[] none = new (object, object)[0];

    // A system carrying a diagram part with the circuit document doc, as a system's part is set up.
    static GameObject device(string name, byte[] doc)
    {
        GameObject o = new GameObject(name, typeof(MeshRenderer), typeof(MeshCollider), typeof(AltSDK2DrawingPaint), typeof(msubsystem), typeof(msystem));
        o.GetComponent<MeshRenderer>().material = new Material((Shader)null);
        diagram d = o.AddComponent<diagram>();
        d.mbs = o.GetComponent<msubsystem>();
        // The document is handed over as bytes; the engine device in the constructor has none.
        d.asofilebuff = doc;
        return o;
    }

    // The scene editor's Run, then frames.
    void run(int frames = 6)
    {
        // One frame before runsim, then frames more (6 by default) before the test reads the
        // circuit.
        EngineLoop.step();
        main.runsim();
        for (int i = 0; i < frames; i++) EngineLoop.step();
    }

    /// <summary>
    /// The n-th element built from parts of class cls in o's diagram; the relay test uses n = 1 for
    /// the second ring's lamp.
    /// </summary>
    static CircuitElement element(GameObject o, string cls, int n = 0) => asi.getsharpelementfromassociatedasi(o, type(cls))[n];

    [Fact]
    public void closing_the_switch_lights_the_lamp_and_opening_it_stops_the_current()
    {
        Aso d = new Aso();
        // The lamp carries symbol "L" in property 1280, and a contact fills the ring's slot in
        // place of the link.
        GameObject o = device("switch", ring(d, 0, new (object, object)[] { (1280, symbol("L")) }, y => d.add("asi_contact", 18, 9 + y)).bytes);
        diag_switch s = o.AddComponent<diag_switch>();
        s.rotatepart = new GameObject("lever");
        s.rrotatepart = o.GetComponent<MeshRenderer>();
        s.clickpart = o.GetComponent<MeshCollider>();
        run();
        Assert.Equal(0, element(o, "asi_light").getCurrent());

        // The private stat field is set by reflection instead of a click, and four frames let the
        // circuit follow.
        FieldInfo stat = typeof(diag_switch).GetField("stat", BindingFlags.Instance | BindingFlags.NonPublic);
        stat.SetValue(s, true);
        for (int i = 0; i < 4; i++) EngineLoop.step();
        Assert.Equal(0.12, element(o, "asi_light").getCurrent(), 6);
        Assert.Equal(1, asi.getasi().quickvars["L"]);   // the lamp is lit

        stat.SetValue(s, false);
        for (int i = 0; i < 4; i++) EngineLoop.step();
        Assert.Equal(0, element(o, "asi_light").getCurrent(), 6);
    }

    [Fact]
    public void the_multimeter_reads_the_battery_voltage_across_the_lamp()
    {
        GameObject o = device("meter", ring(new Aso(), 0, none).bytes);
        diag_multimeter m = o.AddComponent<diag_multimeter>();
        m.cms = o.AddComponent<CircuitboardMultimeterScreen>();
        run();
        // 12 V is the battery's nominal voltage, shown with two decimals on the screen.
        Assert.Equal(12, m.value, 6);
        Assert.Equal("12.00", m.cms.ShownText);
    }

    [Fact]
    public void the_resistor_sets_the_current()
    {
        GameObject o = device("resistor", ring(new Aso(), 0, none).bytes);
        diag_resistor r = o.AddComponent<diag_resistor>();
        r.renderers = new Renderer[] { o.GetComponent<MeshRenderer>(), o.GetComponent<MeshRenderer>(), o.GetComponent<MeshRenderer>() };
        r.clickpart = o.GetComponent<MeshCollider>();
        r.ui = new GameObject("ui");
        r.inf = r.ui.AddComponent<InputField>();
        run();
        // 12.0 / 200 is the battery's 12 V over the default resistance; R = 50 raises it to 12.0 /
        // 50.
        Assert.Equal(12.0 / 200, element(o, "asi_light").getCurrent(), 6);
        r.R = 50;
        for (int i = 0; i < 3; i++) EngineLoop.step();
        Assert.Equal(12.0 / 50, element(o, "asi_light").getCurrent(), 6);
    }

    [Fact]
    public void the_robot_turns_its_motors_with_the_voltage_across_them()
    {
        // motor 1 from + to -, motor 2 from - to +, wired back to the battery's -
        Aso d = new Aso()
            .add("asi_battery", 10, 10, (asi.ASI_TENSIONNOMINALE, 12f))
            .add("asi_mot", 10, 12, ("model___", 3))
            .add("asi_hlink", 14, 12, (0, 40u))
            .add("asi_mot", 6, 12, ("model___", 3))
            .add("asi_vlink", 6, 12, (1, 80u))
            .add("asi_hlink", 6, 20, (0, 120u))
            .add("asi_vlink", 18, 12, (1, 80u));
        // The two motors are wired in opposite directions, so their hinges turn at 600 and -600.
        GameObject o = device("robot", d.bytes);
        diag_robot r = o.AddComponent<diag_robot>();
        r.hl = new GameObject("left", typeof(HingeJoint)).GetComponent<HingeJoint>();
        r.hr = new GameObject("right", typeof(HingeJoint)).GetComponent<HingeJoint>();
        run();
        Assert.Equal(600, r.hl.motor.targetVelocity, 3);
        Assert.Equal(-600, r.hr.motor.targetVelocity, 3);
        Assert.Equal(0.24f, r.hl.motor.force, 4);
    }

    // A device whose part body carries a connection named name, and a diagram with doc.
    static GameObject plugged(string name, Aso doc)
    {
        // The plug, a connection with a misubdevice named "plug", sits under a body with a
        // Rigidbody, the device's first child.
        GameObject o = device(name, doc.bytes);
        GameObject body = new GameObject("body", typeof(Rigidbody));
        body.transform.SetParent(o.transform);
        GameObject plug = new GameObject("plug", typeof(connection), typeof(misubdevice));
        plug.GetComponent<misubdevice>().subdevicename = "plug";
        plug.transform.SetParent(body.transform);
        return o;
    }

    [Fact]
    public void a_cable_joins_the_virtual_links_of_two_diagrams()
    {
        GameObject a = plugged("source", new Aso()
            .add("asi_battery", 10, 10, (asi.ASI_TENSIONNOMINALE, 12f))
            .add("asi_virtuallink", 9, 11, (10, symbol("plug")))
            .add("asi_alim0v", 16, 7));
        GameObject b = plugged("lamp", new Aso()
            .add("asi_virtuallink", 9, 11, (10, symbol("plug")))
            .add("asi_light", 10, 10)
            .add("asi_alim0v", 15, 7));
        // The wire joins the two bodies, each device's child 0, and the lamp's virtual link named
        // "plug" then carries the source's current.
        wire.thewires.Add(new wire.awire { start = a.transform.GetChild(0).gameObject, end = b.transform.GetChild(0).gameObject, col = Color.red });
        run();
        Assert.Equal(0.12, element(b, "asi_light").getCurrent(), 6);
    }

    [Fact]
    public void a_variable_written_by_a_lit_lamp_closes_the_contact_of_the_same_name()
    {
        Aso d = ring(new Aso(), 0, new (object, object)[] { (1280, symbol("K")) });
        // The second ring is 20 lower in the same document, with a contact named K where the first
        // ring's lamp writes K.
        ring(d, 20, none, y => d.add("asi_contact", 18, 9 + y, (1280, symbol("K"))));
        GameObject o = device("relay", d.bytes);
        run();
        Assert.Equal(0.12, element(o, "asi_light", 1).getCurrent(), 6);
    }

    // A device with a LED in the ring, turned toward the current or against it, and its diag_led.
    static diag_led led(bool forward)
    {
        Aso d = new Aso();
        ring(d, 0, none, y =>
        {
            // Forward, the LED is rotated at the ring's right side; reversed, it sits in the gap
            // unrotated, the link shifting to fill what it leaves.
            if (forward) d.add("asi_led", 25, 13 + y, (asi.ASI_ROTATION, 2)).add("asi_hlink", 18, 12 + y, (0, 40u));
            else d.add("asi_led", 18, 11 + y).add("asi_hlink", 21, 12 + y, (0, 40u));
        });
        GameObject o = device("led", d.bytes);
        diag_led l = o.AddComponent<diag_led>();
        l.rlight = o.GetComponent<MeshRenderer>();
        return l;
    }

    [Fact]
    public void a_led_lights_with_the_current_forward_only()
    {
        diag_led on = led(true), off = led(false);
        run();
        Assert.Equal(on.oncolor, on.rlight.material.color);
        Assert.NotEqual(off.oncolor, off.rlight.material.color);
    }

    [Fact]
    public void a_virtual_link_joins_the_link_its_linked_symbol_names()
    {
        GameObject a = device("a", new Aso()
            .add("asi_battery", 10, 10, (asi.ASI_TENSIONNOMINALE, 12f))
            .add("asi_virtuallink", 9, 11, ("linkedsymbol___", symbol("X")), ("linkedobject___", -1))
            .add("asi_alim0v", 16, 7).bytes);
        GameObject b = device("b", new Aso()
            .add("asi_virtuallink", 9, 11, (10, symbol("X")))
            .add("asi_light", 10, 10)
            .add("asi_alim0v", 15, 7).bytes);
        run();
        Assert.Equal(0.12, element(b, "asi_light").getCurrent(), 6);
    }

    [Fact]
    public void a_click_on_a_contact_toggles_it_on_the_press_only()
    {
        Aso d = new Aso();
        GameObject o = device("button", ring(d, 0, none, y => d.add("asi_contact", 18, 9 + y, ("model___", 14))).bytes);
        run();
        asi c = asi.getasi();
        int i = c.asiobjs.FindIndex(p => p.GetType().Name == "asi_contact");
        int x = 0, y = 0, z = 0;
        // GetObjectPos gives the contact's grid position, and a click lands at x × 10 + 30, y × 10
        // + 20 in the 512 × 512 paint graphics.
        c.GetObjectPos(i, ref x, ref y, ref z);
        var g = new AltSDK2.Runtime.Drawing.PaintGraphics(512, 512);
        // Each click is followed by two frames so the circuit updates before the next one.
        void click(bool down) { c.loop(g, x * 10 + 30, y * 10 + 20, down, false); EngineLoop.step(); EngineLoop.step(); }

        click(true);
        click(true);    // still held: no new press
        Assert.Equal(0.12, element(o, "asi_light").getCurrent(), 6);
        click(false);
        click(true);
        Assert.Equal(0, element(o, "asi_light").getCurrent(), 6);
    }

    [Fact]
    public void the_loader_refuses_a_bad_document_whole()
    {
        // A battery and a lamp form a valid two-part document.
        byte[] good = new Aso().add("asi_battery", 0, 0).add("asi_light", 8, 0).bytes;
        MemoryStream m = new MemoryStream();
        BinaryWriter w = new BinaryWriter(m);
        // A name that exists in the program but is no part, with an empty block.
        w.Write("diagram");     // a class of the program, not a part
        w.Write(0);
        byte[] unknown = [.. good, .. m.ToArray()];
        // Cuts the last 10 bytes, ending the document inside the lamp's block.
        byte[] truncated = good[..^10];
        byte[] resized = (byte[])good.Clone();
        // The battery's name takes one prefix byte and 11 characters, so index 12 is the low byte
        // of its block length, which this flips.
        resized[1 + "asi_battery".Length] ^= 1;     // the battery's block length

        asi c = new asi();
        Assert.True(c.startup(null, ref good));
        Assert.Equal(2, c.asiobjs.Count);
        foreach (byte[] bad in new[] { unknown, truncated, resized })
        {
            byte[] buff = bad;
            uint[] ids = new uint[128];
            uint count = 0;
            // A bad document is refused whole: AddObject adds no part, and startup leaves no parts
            // at all.
            Assert.False(c.AddObject(null, ref buff, ref ids, ref count, false, false));
            Assert.Equal(2, c.asiobjs.Count);
            Assert.False(c.startup(null, ref buff));
            Assert.Empty(c.asiobjs);
            // Reloads the good document so the next bad one starts from the same two parts.
            c.startup(null, ref good);
        }
    }
}
