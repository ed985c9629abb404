/*
 * Runs block programs end to end: each test creates systems, steps the engine once, calls
 * initblockandcats, then copies blocks into an interpretor's program and links them by list index.
 * Blocks.add and setvariable return the new block's index, which chain, inside and slot use to set
 * both ends of a link. After run, the program only advances as the engine is stepped, so each test
 * steps a fixed number of frames before checking variables, console text and message queues.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A system programmed in blocks, as the scene editor builds it: the palette from initblockandcats,
// blocks copied from it into the system's program and linked as the editor drops them.
public class BlockProgramTests
{
    /// <summary>
    /// Every test starts from a reset engine world, and both language fields are set to French, the
    /// language of the block names built by hand below.
    /// </summary>
    public BlockProgramTests()
    {
        EngineLoop.reset();
        language.newlang = "fr";
        language.oldlang = "fr";
    }

    static GameObject system(string name)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<msystem>().displayname = name;
        o.AddComponent<interpretor>();
        return o;
    }

    static int add(interpretor inter, uint id, params string[] values) => Blocks.add(inter, id, values);

    static int append(interpretor inter, iscratch._iSi t, string[] values) => Blocks.append(inter, t, values);

    // The Variables blocks, as the palette makes them for the program's first variable.
    static int setvariable(interpretor inter, string var, string value) =>
        append(inter, new iscratch._iSi { id = 0x10000000, type = iscratch.bt.regular, name = "Mettre {V[" + var + "]:" + var + "} à {V:0}" }, new[] { null, var, null, value });

    /// <summary>
    /// The id is 0x10000000 plus the variable's index plus one, so the first variable (index 0)
    /// gives 0x10000001; a reporter has no value slots.
    /// </summary>
    static int reporter(interpretor inter, int index, string var) =>
        append(inter, new iscratch._iSi { id = (uint)(0x10000000 + index + 1), type = iscratch.bt.value, name = var }, new string[0]);

    /// <summary>
    /// Both ends are set: chain links first.after and next.before, while inside puts the body in
    /// the loop's after2 and points the body's before back at the loop.
    /// </summary>
    static void chain(interpretor inter, int first, int next) => link(inter, first, b => b.after = next, next, b => b.before = first);
    static void inside(interpretor inter, int loop, int body) => link(inter, loop, b => b.after2 = body, body, b => b.before = loop);

    /// <summary>
    /// The plugged block records its parent and slot position; pos counts the parsed units of the
    /// parent's name, so position 3 of the set block is the value after "à".
    /// </summary>
    static void slot(interpretor inter, int parent, int pos, int value)
    {
        link(inter, parent, b => b.valuesblock[pos] = value, value, b => { b.valueof = parent; b.posvalueof = pos; });
    }

    /// <summary>
    /// Each entry is read from the list, changed through a Box and written back at its index, so
    /// the change lands in the list itself.
    /// </summary>
    static void link(interpretor inter, int a, System.Action<Box> ea, int b, System.Action<Box> eb)
    {
        var list = inter.myiS._iSis;
        Box x = new Box { b = list[a] }; ea(x); list[a] = x.b;
        Box y = new Box { b = list[b] }; eb(y); list[b] = y.b;
    }

    /// <summary>
    /// Gives the lambdas setters for one entry's link fields.
    /// </summary>
    class Box
    {
        public iscratch._iSi b;
        public int after { set => b.after = value; }
        public int after2 { set => b.after2 = value; }
        public int before { set => b.before = value; }
        public int valueof { set => b.valueof = value; }
        public int posvalueof { set => b.posvalueof = value; }
        public List<int> valuesblock => b.valuesblock;
    }

    [Fact]
    public void a_block_program_counts_in_a_loop_and_prints_to_the_console()
    {
        GameObject robot = system("robot");
        EngineLoop.step();
        talsaromain.initblockandcats(robot);
        interpretor inter = robot.GetComponent<interpretor>();
        inter.myiS._iVis.Add(new iscratch._iVi { name = "n" });

        // when the program starts: n = 2; repeat 3 times: n = n + 2; print n
        int start = add(inter, 0x6000001);
        int set = setvariable(inter, "n", "2");
        // Slot 1 holds the repeat count.
        int repeat = add(inter, 0x7000007, null, "3");
        int step = setvariable(inter, "n", "0");
        // Slot 0 is left empty for the n reporter plugged in below; slot 2 holds the 2 to add.
        int plus = add(inter, 0x8000002, null, null, "2");
        int n = reporter(inter, 0, "n");
        int print = add(inter, 0xfff0003);
        int shown = reporter(inter, 0, "n");
        chain(inter, start, set);
        chain(inter, set, repeat);
        inside(inter, repeat, step);
        slot(inter, step, 3, plus);
        slot(inter, plus, 0, n);
        chain(inter, repeat, print);
        slot(inter, print, 1, shown);

        inter.run();
        for (int i = 0; i < 60; i++) EngineLoop.step();

        Assert.Equal(8, inter.myiS._iVis[0].value);
        Assert.Equal("8", robot.GetComponent<msystem>().miniconsoletext.Trim());
    }

    [Fact]
    public void a_message_reaches_the_system_chosen_by_name_prefix()
    {
        GameObject sender = system("alpha");
        GameObject rover = system("rover 1");
        GameObject other = system("tank");
        EngineLoop.step();
        talsaromain.initblockandcats(sender);
        interpretor inter = sender.GetComponent<interpretor>();
        int start = add(inter, 0x6000001);
        // Slot 1 is the data and slot 3 a name prefix: "rover" matches "rover 1" but not "tank",
        // and the sender does not receive its own message.
        int send = add(inter, 0xfff0020, null, "bonjour", null, "rover");
        chain(inter, start, send);

        inter.run();
        for (int i = 0; i < 10; i++) EngineLoop.step();

        Assert.Equal(new[] { "bonjour" }, rover.GetComponent<msystem>().msgdatas);
        // The sender is recorded by its display name.
        Assert.Equal(new[] { "alpha" }, rover.GetComponent<msystem>().msgfrom);
        Assert.Empty(other.GetComponent<msystem>().msgdatas);
        Assert.Empty(sender.GetComponent<msystem>().msgdatas);
    }

    [Fact]
    public void messages_are_read_one_at_a_time_in_the_order_they_were_sent()
    {
        GameObject sender = system("alpha");
        GameObject rover = system("rover");
        EngineLoop.step();
        talsaromain.initblockandcats(sender);
        interpretor inter = sender.GetComponent<interpretor>();
        int last = add(inter, 0x6000001);
        // Each send is chained under the previous one, so they run in list order.
        foreach (string data in new[] { "un", "deux", "trois" })
        {
            int send = add(inter, 0xfff0020, null, data, null, "rover");
            chain(inter, last, send);
            last = send;
        }
        inter.run();
        for (int i = 0; i < 20; i++) EngineLoop.step();

        // when the program starts: print the data received from alpha
        interpretor reader = rover.GetComponent<interpretor>();
        int start = add(reader, 0x6000001);
        int print = add(reader, 0xfff0003);
        // Slot 1 names the sender whose oldest message is read.
        int received = add(reader, 0xfff0022, null, "alpha");
        chain(reader, start, print);
        slot(reader, print, 1, received);
        reader.run();
        for (int i = 0; i < 20; i++) EngineLoop.step();

        // Only the first message is read and removed; the other two stay queued in sending order.
        Assert.Equal("un", rover.GetComponent<msystem>().miniconsoletext.Trim());
        Assert.Equal(new[] { "deux", "trois" }, rover.GetComponent<msystem>().msgdatas);
    }
}
