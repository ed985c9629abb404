/*
 * Each test builds a bare system (msystem, interpretor and ipython) or the scene 3 editor, gives
 * the ipython a program and runs it. It then advances the engine with EngineLoop.step and reads
 * the program's globals, component fields or the message boxes. The engine loop, language and
 * message boxes are static, so the constructor resets them before every test. Faulty programs are
 * read from the last message box, which is then pressed, so one test can try several bad programs
 * in a row. The custom-block test lets the interface's Python add a block to the palette, then
 * links copies of palette blocks into the interpretor's program list by hand.
 */
using System.Collections.Generic;
using PythonSharp.Functions;
using TMPro;
using UnityEngine;
using Xunit;

// Python programs run by a system's ipython, as the scene editor starts them (coroutine mode) and
// as the block interpreter and the palette step them (custom blocks).
public class PythonTests
{
    public PythonTests()
    {
        // These statics outlive a test, so each test starts from the same engine, English, Python
        // edit state and an empty box list, whatever ran before.
        EngineLoop.reset();
        language.newlang = "en";
        language.oldlang = "en";
        talsaromain.inpythonedit = false;
        EasyMessageBox.boxes.Clear();
    }

    /// <summary>
    /// The program text is only stored in prog; nothing runs until the caller calls run or
    /// pythonprepare.
    /// </summary>
    static ipython system(string name, string prog)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<msystem>().displayname = name;
        o.AddComponent<interpretor>();
        ipython ipy = o.AddComponent<ipython>();
        ipy.prog = prog;
        return ipy;
    }

    static void frames(int n)
    {
        for (int i = 0; i < n; i++) EngineLoop.step();
    }

    /// <summary>
    /// Looks up a global in the program's environment. A name the program never assigned comes back
    /// as null, which the runtime-error test relies on.
    /// </summary>
    static object value(ipython ipy, string name) => ipy.machine.environment.GetValue(name);

    // The message of the error box, which is then closed as the user does.
    static string error()
    {
        // The newest box is the last in the list; pressing its first button is what the user would
        // do to close it.
        string s = EasyMessageBox.boxes[EasyMessageBox.boxes.Count - 1].message;
        EasyMessageBox.press(0);
        return s;
    }

    [Fact]
    public void an_ev3_program_runs_a_motor_until_the_touch_sensor_is_pressed()
    {
        // Only this test loads scene 3, because runsim on that scene's talsaromain is what starts
        // the brick's program here.
        Scenes.install();
        EngineLoop.loadscene(3);
        GameObject brick = new GameObject("ev3");
        brick.AddComponent<msystem>().displayname = "ev3";
        brick.AddComponent<midevice>().devicename = "ev3";
        sublegoev3brick ev3 = brick.AddComponent<sublegoev3brick>();
        ev3.mbs = brick.AddComponent<msubsystem>();
        ev3.ledr = new GameObject("ledr", typeof(MeshRenderer));
        ev3.ledl = new GameObject("ledl", typeof(MeshRenderer));
        brick.AddComponent<substub>();
        sublegoev3motor motor = new GameObject("motor").AddComponent<sublegoev3motor>();
        // Motor port 1 is reached as motorA and touch port 1 as ts1 in the program, as the mode
        // checks below show.
        motor.port = 1;
        motor.turningpartvisual = new GameObject("axle");
        motor.transform.SetParent(brick.transform);
        sublegoev3touchsensor touch = new GameObject("touch").AddComponent<sublegoev3touchsensor>();
        touch.port = 1;
        touch.mobilepart = new GameObject("button");
        touch.transform.SetParent(brick.transform);
        // Three frames run the components' start-up before the program is set and the simulation
        // started.
        frames(3);
        ipython ipy = brick.GetComponent<ipython>();
        ipy.prog = "import ev3\nev3.motorA.run_forever(speed_sp=500)\nwhile not ev3.ts1.value():\n    pass\nev3.motorA.stop()\n";
        Object.FindObjectOfType<talsaromain>().runsim();
        frames(10);
        // After ten frames the loop is still waiting on the sensor: mode 1 and a growing angle
        // show run_forever took effect, and pythonruning shows the program hasn't ended.
        Assert.Equal(1, motor.mode);
        Assert.True(motor.currentangle > 0);
        Assert.True(ipy.pythonruning);

        // Moving the button by -0.02 along its local z reads as pressed; five frames let the loop
        // exit and stop() set mode 0, with one run counted and no error box.
        touch.mobilepart.transform.localPosition = new Vector3(0, 0, -0.02f);
        frames(5);
        Assert.Equal(0, motor.mode);
        Assert.Equal(1, ipy.runpythoncount);
        Assert.Empty(EasyMessageBox.boxes);
    }

    [Fact]
    public void print_reaches_the_console_and_the_mini_console()
    {
        // print writes to this static console as well as to the system's mini console; the field
        // is set back to null at the end so it doesn't outlive the test.
        iseditor.sconsole = new GameObject("console").AddComponent<TMP_InputField>();
        ipython ipy = system("robot", "print(\"bonjour\", 6 * 7)\n");
        ipy.run();
        frames(5);
        // As in Python, the arguments are joined by a space and the line ends with a newline: 6 *
        // 7 prints 42.
        Assert.Equal("bonjour 42\n", ipy.GetComponent<msystem>().miniconsoletext);
        Assert.Contains("bonjour", iseditor.sconsole.text);
        iseditor.sconsole = null;
    }

    [Fact]
    public void keyboard_is_pressed_hears_a_digit_of_the_top_row()
    {
        // The key is held during the whole run and released only after the frames, so the string
        // "1" must map to the top-row key Alpha1.
        Input.SetKey(KeyCode.Alpha1, true);
        ipython ipy = system("robot", "import keyboard\nk = keyboard.is_pressed(\"1\")\n");
        ipy.run();
        frames(5);
        Input.SetKey(KeyCode.Alpha1, false);
        Assert.Equal(true, value(ipy, "k"));
    }

    [Fact]
    public void a_syntax_error_reports_its_line()
    {
        ipython ipy = system("robot", "x = 1\r\ny = 2\r\nif x >:\r\n    y = 3\r\n");
        ipy.run();
        frames(5);
        string s = error();
        Assert.Contains("invalid syntax", s);
        Assert.Contains("{ERR, line3}", s);
        Assert.Equal(0, ipy.runpythoncount);
        // bad indentation, an unterminated string
        foreach (string prog in new[] { "if True:\n        x = 1\n    y = 2\n", "x = 1\nprint(\"a)\n" })
        {
            // The same ipython is reused: each run replaces prog, and each error box is read and
            // pressed before the next program.
            ipy.prog = prog;
            ipy.run();
            frames(5);
            Assert.Contains("{ERR, line", error());
        }
    }

    [Fact]
    public void a_runtime_error_reports_its_line_and_stops_the_program()
    {
        ipython ipy = system("robot", "x = 1\nwhile x < 3:\n    x = x + undefined\nx = 10\n");
        ipy.run();
        frames(5);
        Assert.Equal("error: name 'undefined' is not defined{ERR, line3}", error());
        Assert.Equal(1, value(ipy, "x"));
        Assert.False(ipy.pythonhasrun);
        // a TypeError raised by a built-in, inside a function
        ipy.prog = "def f(v):\n    return len(v)\n\nn = f(5)\nn = 1\n";
        ipy.run();
        frames(5);
        Assert.Equal("error: object of type 'int' has no len(){ERR, line2}", error());
        Assert.Null(value(ipy, "n"));
    }

    [Fact]
    public void a_loop_with_time_sleep_advances_over_frames()
    {
        // Each time.sleep(0.5) spans many frames: n is 1 after 10 frames, 2 after 40 and 3 after
        // 100, and the program is started only once.
        ipython ipy = system("robot", "import time\nn = 0\nwhile n < 3:\n    n += 1\n    time.sleep(0.5)\n");
        ipy.run();
        frames(10);
        Assert.Equal(1, value(ipy, "n"));
        frames(30);
        Assert.Equal(2, value(ipy, "n"));
        frames(60);
        Assert.Equal(3, value(ipy, "n"));
        Assert.Equal(1, ipy.runpythoncount);
    }

    [Fact]
    public void a_custom_block_runs_its_python_interface_stepped()
    {
        GameObject device = new GameObject("gadget");
        device.AddComponent<msystem>().displayname = "gadget";
        device.AddComponent<midevice>().devicename = "gadget";
        device.AddComponent<substub>();
        // The interface part has its own ipython. The Python in scratchblockname reads the mode
        // variable through adb: with mode 0 it adds a category and a block, and with mode 1 it
        // writes result.
        GameObject part = new GameObject("interface", typeof(ipython));
        part.AddComponent<scratchinterface>().scratchblockname =
            "mode = adb.readvar(\"mode\")\n" +
            "if mode == 0:\n" +
            "    c = adb.addcat(\"Gadget\", \"ff8000\")\n" +
            "    b = adb.addregularblk(c)\n" +
            "    adb.addstring(b, \"Double \")\n" +
            "    adb.addvalue(b, 4)\n" +
            "elif mode == 1:\n" +
            "    adb.writevar(\"result\", adb.readvar(\"arg2\") * 2)\n";
        part.transform.SetParent(device.transform);
        // Two frames run the device's and the part's start-up before initblockandcats reads the
        // interface into the palette.
        frames(2);
        talsaromain.initblockandcats(device);
        // The block the interface added is looked up by this id; its name joins the added string
        // with a value slot whose initial value is 4, written as {V:4}.
        iscratch._iSi block = iscratch.iSis.Find(b => b.id == 0x20000001);
        Assert.Equal("Double {V:4}", block.name);

        interpretor inter = device.GetComponent<interpretor>();
        // A head block with no predecessor (-1), then the custom block linked after it. Running
        // the chain writes result as arg2 times 2, and the shared gvarp table holds it as the
        // string "8".
        int start = add(inter, 0x6000001, -1);
        add(inter, 0x20000001, start);
        inter.run();
        frames(10);
        Assert.Equal("8", AdbFunction.gvarp["result"]);
    }

    // Copies a palette block into the program after the block at index before, as the editor drops it.
    static int add(interpretor inter, uint id, int before)
    {
        iscratch._iSi t = iscratch.iSis.Find(b => b.id == id);
        var units = new List<iscratch._iSu>();
        // The block's name is parsed into units: each unit's initvalue becomes a starting value
        // and each value slot gets -1 in valuesblock.
        iscratch.iS_parseblockname(t.name, ref units);
        t.values = units.ConvertAll(u => u.initvalue);
        t.valuesblock = units.ConvertAll(u => -1);
        t.pcvalues = new List<double>(); t.isnum = new List<int>(); t.pccvalues = new List<int>(); t.varindex = new List<int>();
        // -1 is the empty link for every successor and value-of field; only before is set, to the
        // index passed in.
        t.after = t.after2 = t.after3 = t.valueof = t.posvalueof = -1;
        t.before = before;
        var list = inter.myiS._iSis;
        list.Add(t);
        if (before >= 0)
        {
            // The previous block's after is pointed at the new index and the entry is stored back
            // into the list, so the chain runs from before to the new block.
            iscratch._iSi b = list[before];
            b.after = list.Count - 1;
            list[before] = b;
        }
        // The block is always appended, so a list of n blocks gives it index n.
        return list.Count - 1;
    }

    [Fact]
    public void values_follow_python_rules()
    {
        // Each line pins one rule: 7 // 2 floors to 3, 7 / 2 gives 3.5 and -7 % 3 gives 2, taking
        // the divisor's sign. It also checks a chained comparison, keyword arguments in any order,
        // a negative index with +=, string repetition, and the loop: continue skips 2 and break
        // stops at 5, so total is 0+1+3+4 = 8 before bump adds 100 through global.
        ipython ipy = system("robot",
            "def scale(v, k=2):\n    return v * k\n" +
            "a = 7 // 2\nb = 7 / 2\nc = -7 % 3\nd = 1 == 1.0 and true != false\ne = 2 < 2.5 <= 3\n" +
            "f = scale(k=3, v=2)\ng = [1, 2, 3]\ng[-1] += 10\nh = 'ab' * 2\n" +
            "total = 0\nfor i in range(10):\n    if i == 2:\n        continue\n    elif i > 4:\n        break\n    total += i\n" +
            "def bump():\n    global total\n    total = total + 100\nbump()\n");
        // pythonprepare returns 0 once the program is accepted; pythonstep then runs it step by
        // step without any frame until it returns 0.
        Assert.Equal(0, ipy.pythonprepare("test"));
        while (ipy.pythonstep() != 0) { }
        Assert.Equal(3, value(ipy, "a"));
        Assert.Equal(3.5, value(ipy, "b"));
        Assert.Equal(2, value(ipy, "c"));
        Assert.Equal(true, value(ipy, "d"));
        Assert.Equal(true, value(ipy, "e"));
        Assert.Equal(6, value(ipy, "f"));
        Assert.Equal(new List<object> { 1, 2, 13 }, value(ipy, "g"));
        Assert.Equal("abab", value(ipy, "h"));
        Assert.Equal(108, value(ipy, "total"));
        Assert.Empty(EasyMessageBox.boxes);
    }
}
