/*
 * Tests the editor's send-to-real-robot path from start to finish. Each test builds a device in a
 * freshly loaded scene and then either wires a block program by hand or types a Python program
 * into the player's editor. It then calls sendtoreal or sendtorealpython, steps a few engine
 * frames, and checks the generated code on the clipboard or the file written under the robot
 * folder. The constructor and Dispose reset shared static state (language, editor flag, menu mode,
 * clipboard, hotkeys) so each test starts the same way. Helpers run in a fixed order: device, then
 * the block adders, then chain, inside or slot on the indices those adders return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using RLD;
using UnityEngine;
using Xunit;

// Sending the selected system's program to a real robot from the scene editor as the Player builds
// it: the send button, the templates loaded over the next frames, then the code on the clipboard or
// the file on the robot's drive (robot/ under the data folder).
public class RobotTests : IDisposable
{
    /// <summary>
    /// The scene's main controller, found after scene 3 loads; every send call and the Python
    /// editor go through it.
    /// </summary>
    talsaromain main;

    public RobotTests()
    {
        // The engine is reset before the static settings are written, so the loaded scene starts
        // from these values.
        EngineLoop.reset();
        language.newlang = "fr";
        talsaromain.inpythonedit = false;
        talsaromainmenu.mode = 0;
        Scenes.install();
        EngineLoop.loadscene(3);
        // Found only after loadscene, since the controller exists only once the scene is built.
        main = UnityEngine.Object.FindObjectOfType<talsaromain>();
        EngineLoop.step();
        // Emptied so a test's clipboard asserts see only what its own send wrote.
        GUIUtility.systemCopyBuffer = "";
    }

    // The Python editor left open by a test is closed for the next.
    public void Dispose()
    {
        talsaromain.inpythonedit = false;
        // Hotkeys are switched back on here because the constructor never resets this flag and it
        // carries over to the next test.
        RLD.Hotkeys.disablehotkeys = false;
    }

    // A device as the scene's loader gives it its glue (which adds the runtimes), then its first
    // frames; it is selected.
    static interpretor device(string name, Action<GameObject> kind)
    {
        GameObject o = new GameObject(name);
        // The kind action adds the device's own components before substub and msystem are added.
        kind(o);
        // GetComponentsInChildren includes the object itself, so gs lists the root and every
        // child.
        o.AddComponent<substub>().gs = o.GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToList();
        o.AddComponent<msystem>().displayname = name;
        steps(3);
        // Fetched only after the three frames, during which the glue adds the interpretor.
        interpretor inter = o.GetComponent<interpretor>();
        talsaromain.initblockandcats(o);
        RTObjectSelection.Get.SetSelectedObjects(new List<GameObject> { o });
        // One more frame lets the selection take effect before a test adds blocks or sends.
        EngineLoop.step();
        return inter;
    }

    /// <summary>
    /// catname stays null when omitted, as for the Maqueen and the EV3.
    /// </summary>
    static Action<GameObject> midevice(string devicename, string catname = null) =>
        o => { midevice m = o.AddComponent<midevice>(); m.devicename = devicename; m.catname = catname; };

    static void steps(int n)
    {
        for (int i = 0; i < n; i++) EngineLoop.step();
    }

    // A block of the palette, or one of the device's own blocks as its script defines it.
    static int add(interpretor inter, uint id, string name, params string[] values) =>
        append(inter, name == null ? iscratch.iSis.Find(b => b.id == id) : new iscratch._iSi { id = id, type = iscratch.bt.regular, name = name }, values);

    /// <summary>
    /// Returns the new block's index in myiS._iSis; chain, inside and slot link blocks by these
    /// indices.
    /// </summary>
    static int append(interpretor inter, iscratch._iSi t, string[] values) => Blocks.append(inter, t, values);

    static void link(interpretor inter, Func<iscratch._iSi, iscratch._iSi> a, int ia, Func<iscratch._iSi, iscratch._iSi> b, int ib)
    {
        // Each record is passed through its function and stored back at its index, so the change
        // holds even if the list hands out copies.
        inter.myiS._iSis[ia] = a(inter.myiS._iSis[ia]);
        inter.myiS._iSis[ib] = b(inter.myiS._iSis[ib]);
    }

    // Blocks one after the other, from the first.
    static void chain(interpretor inter, params int[] blocks)
    {
        // chain(a, b, c) sets a.after=b and b.before=a, then b.after=c and c.before=b; each lambda
        // runs inside its own iteration, so it reads the current i.
        for (int i = 1; i < blocks.Length; i++)
            link(inter, x => { x.after = blocks[i]; return x; }, blocks[i - 1], x => { x.before = blocks[i - 1]; return x; }, blocks[i]);
    }

    /// <summary>
    /// The loop's first inner block goes in after2, and that block points back to the loop through
    /// the same before field a chain uses.
    /// </summary>
    static void inside(interpretor inter, int loop, int body) =>
        link(inter, x => { x.after2 = body; return x; }, loop, x => { x.before = loop; return x; }, body);

    /// <summary>
    /// Two-way link: the parent's valuesblock[pos] names the value block, and the value block
    /// records its parent and slot position.
    /// </summary>
    static void slot(interpretor inter, int parent, int pos, int value) =>
        link(inter, x => { x.valuesblock[pos] = value; return x; }, parent, x => { x.valueof = parent; x.posvalueof = pos; return x; }, value);

    static int variable(interpretor inter, string var, string value)
    {
        // A variable is declared once per name; later calls for the same name reuse it.
        if (!inter.myiS._iVis.Exists(v => v.name == var)) inter.myiS._iVis.Add(new iscratch._iVi { name = var });
        // values[1] holds the variable and values[3] its start value, the slot that slot(…, 3, …)
        // can later fill with a block.
        return add(inter, 0x10000000, "Mettre {V[" + var + "]:" + var + "} à {V:0}", null, var, null, value);
    }

    /// <summary>
    /// The reporter's id is 0x10000001 plus the variable's index, so the first variable n gets
    /// 0x10000001; variable must have declared the name first.
    /// </summary>
    static int reporter(interpretor inter, string var) =>
        append(inter, new iscratch._iSi { id = (uint)(0x10000001 + inter.myiS._iVis.FindIndex(v => v.name == var)), type = iscratch.bt.value, name = var }, new string[0]);

    static string drive(string file)
    {
        string path = Path.Combine(Application.persistentDataPath, "robot", file);
        // A stale file is removed so the test reads only what this send writes; the directory is
        // not created here.
        if (File.Exists(path)) File.Delete(path);
        return path;
    }

    // The player's Python mode on the system (which the player shows with its I/O panel), with
    // the learner's program typed in the editor.
    void play(interpretor inter)
    {
        // Gives the system an I/O object, since the player shows its I/O panel.
        inter.GetComponent<msystem>().ios = new GameObject("ios");
        main.setplayermode();
        steps(12);
        // The device is selected again after the player frames, before Python mode opens the
        // editor on it.
        RTObjectSelection.Get.SetSelectedObjects(new List<GameObject> { inter.gameObject });
        main.playerpythonmode();
        main.python();
        steps(12);
    }

    void edit(string program)
    {
        // The editor must already be open, so edit only works after play.
        Assert.True(talsaromain.inpythonedit);
        main.pythoneditor.codeeditor.InputField.text = program;
    }

    /// <summary>
    /// Strips all whitespace, so "void setup() {}" is compared as "voidsetup(){}" regardless of
    /// layout.
    /// </summary>
    static string nospace(string s) => new string(s.Where(c => !char.IsWhiteSpace(c)).ToArray());

    [Fact]
    public void a_block_program_sent_to_an_arduino_uno_is_its_c_sketch()
    {
        interpretor inter = device("uno", midevice("Uno", "Arduino"));
        // when the program starts: pin 13 as output; forever: pin 9 at n, n = n + 10, wait 1 s
        int start = add(inter, 0x6000001, null);
        int mode = add(inter, 0x20000001, "Broche {V[0;1;2;3;4;5;6;7;8;9;10;11;12;13]:13} en {V[entrée;sortie]:entrée}", null, "13", null, "sortie");
        int forever = add(inter, 0x7000002, null);
        int write = add(inter, 0x20000006, "Broche PWM {V[3;5;6;9;10;11]:3} à {V:0}", null, "9");
        int step = variable(inter, "n", "0");
        int plus = add(inter, 0x8000002, null, null, null, "10");
        int wait = add(inter, 0x7000001, null, null, "1");
        chain(inter, start, mode, forever);
        inside(inter, forever, write);
        chain(inter, write, step, wait);
        slot(inter, write, 3, reporter(inter, "n"));
        slot(inter, step, 3, plus);
        slot(inter, plus, 0, reporter(inter, "n"));

        // Sends the selected device's program; the templates load over the next frames, hence the
        // six steps.
        main.sendtoreal();
        steps(6);

        string c = GUIUtility.systemCopyBuffer;
        Assert.StartsWith("// Arduino Uno program made from blocks", c);
        // n, the first variable, is emitted as the float __0 starting at 0.
        Assert.Contains("float __0=0;", c);
        string code = nospace(c);
        Assert.Contains("voidsetup(){}voidloop(){", code);
        Assert.Contains("pinMode(13,1);", code);
        Assert.Contains("analogWrite(9,__0);", code);
        Assert.Contains("__0=__0+10;", code);
        // The wait's timer variable is named _t plus the wait block's index.
        Assert.Contains("millis()>=_t" + wait, code);
    }

    [Fact]
    public void a_block_program_sent_to_an_ednex_robot_is_its_micropython_and_a_repeat_in_c_ends_its_step()
    {
        interpretor inter = device("ednex", midevice("Robocar", "Ednex"));
        // when the program starts: if 1 = 1, back 10, LEDs 1 2 3 4
        int start = add(inter, 0x6000001, null);
        int test = add(inter, 0x7000003, null);
        int equals = add(inter, 0x8000007, null, "1", null, "1");
        int back = add(inter, 0x20000002, "Reculer {V:10}", null, "10");
        int leds = add(inter, 0x20000008, "LED {V:0}{V:0}{V:0}{V:0}", null, "1", "2", "3", "4");
        chain(inter, start, test, back, leds);
        slot(inter, test, 1, equals);

        main.sendtoreal();
        steps(6);

        string py = GUIUtility.systemCopyBuffer;
        // The Robocar import and instance open the MicroPython program, ahead of the indented step
        // code.
        Assert.StartsWith("from ThirdParty.robocar import Robocar\nrobo = Robocar()\n", py);
        Assert.Contains("\t\tif 1==1:\n", py);
        Assert.Contains("\t\trobo.move_backward(10)\n", py);
        Assert.Contains("\t\trobo.rgb_ledshow(1,2,3,4)\n", py);

        // on an Arduino Uno, a repeat with nothing inside
        inter = device("uno", midevice("Uno", "Arduino"));
        start = add(inter, 0x6000001, null);
        int repeat = add(inter, 0x7000007, null, null, "3");
        chain(inter, start, repeat);

        main.sendtoreal();
        steps(6);

        // An empty repeat counts with _c plus its index; once done, the state _0 becomes 10000,
        // the value the Maqueen script also sets after its last block.
        Assert.Contains("if(_c" + repeat + ">=0)_0=10000;else", nospace(GUIUtility.systemCopyBuffer));
    }

    /// <summary>
    /// Returns the id of the first palette block whose name starts with the given text.
    /// </summary>
    static uint block(string name) => iscratch.iSis.Find(b => b.name.StartsWith(name)).id;

    [Fact]
    public void a_block_program_sent_to_an_ev3_is_an_ev3dev_python_program()
    {
        interpretor inter = device("ev3", o =>
        {
            midevice("ev3")(o);
            // The EV3 brick needs a subsystem and two LED renderers to be set up.
            sublegoev3brick ev3 = o.AddComponent<sublegoev3brick>();
            ev3.mbs = o.AddComponent<msubsystem>();
            ev3.ledr = new GameObject("ledr", typeof(MeshRenderer));
            ev3.ledl = new GameObject("ledl", typeof(MeshRenderer));
        });
        // when the program starts, forever: motor B at the ultrasonic sensor 2's value, wait 1 s
        int start = add(inter, 0x6000001, null);
        int forever = add(inter, 0x7000002, null);
        int motor = add(inter, block("Activer moteur"), null, null, "B");
        int wait = add(inter, 0x7000001, null, null, "1");
        chain(inter, start, forever);
        inside(inter, forever, motor);
        chain(inter, motor, wait);
        slot(inter, motor, 3, add(inter, block("Valeur capteur ultrason"), null, null, "2"));

        main.sendtoreal();
        steps(6);

        string py = GUIUtility.systemCopyBuffer;
        Assert.StartsWith("#!/usr/bin/env python3\n# EV3 program made by the simulator, for ev3dev", py);
        // States follow block indices: start is 0, forever 1, motor 2 and wait 3, hence _t3 and
        // the state _0==2 for the motor.
        Assert.Contains("\n_0=0\n_t3=0\nwhile True:\n", py);
        Assert.Contains("\tif _0==2:\n\t\tmB.run_forever(speed_sp=us2.value())\n\t\t_0=3\n", py);
        Assert.Contains("_t3=time.clock()+(1)", py);

        // and its Python program, reading the colour sensor on port 1
        play(inter);
        edit("import ev3\nprint(ev3.cl1.value())\n");
        main.sendtorealpython();
        steps(6);
        // The editor program names the sensor through the ev3 module, and the sent code drops that
        // prefix.
        Assert.EndsWith("\nprint(cl1.value())\n", GUIUtility.systemCopyBuffer);
    }

    // The micro:bit's HEX: each record's count and checksum, and the bytes written from 0x3E000.
    static byte[] script(string hex)
    {
        // Sorted by address, so the extracted bytes come out in memory order.
        var memory = new SortedDictionary<int, byte>();
        // Upper 16 address bits from the last extended linear address record (type 4).
        int upper = 0;
        // Empty lines are dropped and CRs trimmed, so LF and CRLF files both parse.
        string[] lines = hex.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
        foreach (string line in lines)
        {
            Assert.StartsWith(":", line);
            byte[] r = Convert.FromHexString(line.Substring(1));
            // A record is count, two address bytes, type, data and checksum, so its length is the
            // count plus 5.
            Assert.Equal(r[0] + 5, r.Length);
            // Intel HEX checksum: all the record's bytes, checksum included, sum to 0 modulo 256.
            Assert.Equal(0, r.Sum(b => b) % 256);
            int address = r[1] << 8 | r[2];
            if (r[3] == 4) upper = r[4] << 8 | r[5];
            // Data records (type 0) land at (upper << 16) + address + i; upper 0x0003 with address
            // 0xE000 gives 0x3E000.
            if (r[3] == 0) for (int i = 0; i < r[0]; i++) memory[(upper << 16) + address + i] = r[4 + i];
        }
        // The end-of-file record must come last.
        Assert.Equal(":00000001FF", lines.Last());
        byte[] page = memory.Where(m => m.Key >= 0x3E000 && m.Key < 0x40000).Select(m => m.Value).ToArray();
        Assert.Equal("MP", System.Text.Encoding.ASCII.GetString(page, 0, 2));
        // Bytes 2 and 3 hold the script length, low byte first: 0x34 then 0x01 gives 308 bytes
        // read from byte 4.
        return page.Skip(4).Take(page[2] | page[3] << 8).ToArray();
    }

    [Fact]
    public void a_block_program_sent_to_a_micro_bit_robot_is_a_hex_file_holding_the_script()
    {
        interpretor inter = device("maqueen", midevice("Maqueen"));
        // The path is taken, and any old file deleted, before the send writes the HEX.
        string path = drive("maqueen.hex");
        // when the program starts: scroll "bonjour", both wheels at 50 %
        int start = add(inter, 0x6000001, null);
        int scroll = add(inter, 0x20000007, "Défiler {V:texte}", null, "bonjour");
        int wheels = add(inter, 0x20000001, "Moteur gauche {V:0} droit {V:0}", null, "50", null, "50");
        chain(inter, start, scroll, wheels);

        main.sendtoreal();
        steps(6);

        string py = System.Text.Encoding.ASCII.GetString(script(File.ReadAllText(path)));
        Assert.StartsWith("# Maqueen program made by the simulator, for MicroPython on the micro:bit", py);
        Assert.Contains("\tif _0==1:\n\t\tdisplay.scroll(\"bonjour\")\n\t\t_0=2\n\tif _0==2:\n\t\tsetspeed(0,50)\n\t\tsetspeed(1,50)\n\t\t_0=10000\n", py);
    }

    [Fact]
    public void a_block_program_sent_to_an_mbot_is_its_c_sketch_and_an_mblock_5_project()
    {
        // An mBot device has no extra components; the internal name alone identifies it.
        interpretor inter = device("mbot", o => { });
        inter.GetComponent<msystem>().internalname = "mbot.mbot";
        string path = drive("mbot.json");
        // when the board starts: left wheel 30 %, right wheel 50 %
        int start = add(inter, 0x6000001, null);
        // The block text puts the right wheel first, so values[1] is 50 for the right and
        // values[3] is 30 for the left.
        int wheels = add(inter, 0xE000008, "Moteur droit {V:0} gauche {V:0}", null, "50", null, "30");
        chain(inter, start, wheels);

        main.sendtoreal();
        steps(6);

        string c = nospace(GUIUtility.systemCopyBuffer);
        Assert.StartsWith("//mBotprogrammadefromblocks", c);
        Assert.Contains("voidsetup(){rgbled_7.fillPixelsBak(0,2,1);}", c);
        // Percentages scale to 255, and the left motor's speed is negated.
        Assert.Contains("motor_10.run(50/100.0*255);motor_9.run(-1*(30/100.0*255));", c);

        // The third target is the board's, which the next line checks by name.
        JsonElement mcore = JsonDocument.Parse(File.ReadAllText(path)).RootElement.GetProperty("targets")[2];
        Assert.Equal("mcore", mcore.GetProperty("name").GetString());
        var blocks = mcore.GetProperty("blocks").EnumerateObject().ToDictionary(b => b.Name, b => b.Value);
        // Single requires exactly one launch hat in the board's blocks.
        var hat = blocks.Single(b => b.Value.GetProperty("opcode").GetString() == "mcore.mcore_when_board_launch");
        // A block's next field is the key of the following block.
        JsonElement move = blocks[hat.Value.GetProperty("next").GetString()];
        Assert.Equal("mcore.mcore_move_wheel_speed", move.GetProperty("opcode").GetString());
        Assert.Equal(hat.Key, move.GetProperty("parent").GetString());
        // Each input's [1][1] entry holds the literal typed into it.
        Assert.Equal("30", move.GetProperty("inputs").GetProperty("POWER_LEFT")[1][1].GetString());
        Assert.Equal("50", move.GetProperty("inputs").GetProperty("POWER_RIGHT")[1][1].GetString());
    }

    // The Uno with pin 13, a port that reads and writes, as the device editor makes it.
    static Action<GameObject> uno = o =>
    {
        midevice("Uno", "Arduino")(o);
        GameObject pin = new GameObject("pin");
        pin.transform.SetParent(o.transform);
        // The pin is a child named p13, which the Python programs reach as uno.p13.
        pin.AddComponent<misubdevice>().subdevicename = "p13";
        ioport io = pin.AddComponent<ioport>();
        io._di = io._do = true;
    };

    [Fact]
    public void a_python_program_sent_to_an_arduino_uno_is_translated_to_c()
    {
        play(device("uno", uno));
        // The Python send button is shown in player mode for this device.
        Assert.True(main.sendtorealplayonlymodepython.activeSelf);
        edit("import uno\nuno.p13.setmode(1)\nn = 0\nwhile n < 3:\n    uno.p13.set(True)\n    time.sleep(0.5)\n    uno.p13.set(False)\n    n = n + 1\n");

        main.sendtorealpython();
        steps(6);

        string c = GUIUtility.systemCopyBuffer;
        Assert.StartsWith("// Arduino Uno program translated from Python", c);
        // Variables become pv values read through .d, the program runs once in setup, and loop
        // stays empty.
        Assert.EndsWith("pv n;\nvoid setup()\n{\narduino_pinmode(_d(13),1);\nn.d=0;\nwhile ((n.d<3))\n{\narduino_digitalwrite(_d(13),1);\n" +
            "time_sleep(0.5);\narduino_digitalwrite(_d(13),0);\nn.d=(n.d+1);\n}\n}\n\nvoid loop()\n{\n}\n", c);
    }

    [Fact]
    public void python_to_c_declares_each_variable_once_before_setup_and_keeps_the_operators()
    {
        play(device("uno", uno));
        edit("for i in range(2, 5):\n    if i % 2 == 0 and not i > 3:\n        x = i // 2\n    elif 1 < i <= 4 or i == -1:\n        x = i ** 2\n" +
            "    else:\n        print(\"odd \\\"x\\\"\")\n        break\nprint(x)\n");

        main.sendtorealpython();
        steps(6);

        string c = GUIUtility.systemCopyBuffer;
        // The expected C shows each Python translation: one declaration per variable even though x
        // is assigned twice, range to a C for, % to fmod, // to floor, ** to pow, a chained
        // comparison to &&, -1 in parentheses, and escaped quotes kept; the cut at loop ignores
        // its body.
        Assert.EndsWith("pv i;\npv x;\nvoid setup()\n{\nfor (i.d=2;i.d<5;i.d++)\n{\nif (((fmod(i.d,2)==0)&&!((i.d>3))))\n{\nx.d=floor(i.d/2);\n}\n" +
            "else if (((1<i.d&&i.d<=4)||(i.d==(-1))))\n{\nx.d=pow(i.d,2);\n}\nelse\n{\nprint(\"odd \\\"x\\\"\");\nbreak;\n}\n}\nprint(x.d);\n}\n", c.Substring(0, c.IndexOf("\nvoid loop()")));
    }

    [Fact]
    public void a_python_program_with_no_c_form_is_reported_and_not_sent()
    {
        play(device("uno", uno));
        // A sentinel that must survive every failed send, proving nothing was copied.
        GUIUtility.systemCopyBuffer = "before";
        var programs = new Dictionary<string, string>
        {
            ["n = 1\ndef f():\n    pass\n"] = "line 2: this statement can't be translated to C",
            ["for k in [1, 2]:\n    pass\n"] = "line 1: only 'for' over range() can be translated to C",
            ["n = [1]\n"] = "lists can't be translated to C",
            ["n = (\n"] = "'(' was never closed",
        };
        foreach (var p in programs)
        {
            edit(p.Key);
            // Cleared each time so the console holds only this program's error.
            main.pconsole.text = "";
            main.sendtorealpython();
            steps(6);
            Assert.Equal("before", GUIUtility.systemCopyBuffer);
            Assert.Equal(p.Value, main.pconsole.text);
        }
    }
}
