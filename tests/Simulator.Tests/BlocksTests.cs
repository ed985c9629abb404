using RLD;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The block editor of scene 3 as the Player builds it (iseditor beside display and its drawing
// surface), opened on a selected system by the blocks button, driven with the mouse: the editor
// reads the layout display computed at the last paint, in unscaled units with y down, the screen
// being those times the zoom.
public class BlocksTests : System.IDisposable
{
    GameObject robot;
    interpretor inter;
    iseditor editor;

    public BlocksTests()
    {
        EngineLoop.reset();
        language.newlang = "fr";
        language.oldlang = "fr";
        iseditor.palettescale = iseditor.progscale = 0.5f;
        iseditor.dragingitem = iseditor.movingitem = -1;
        iseditor.offsetscrollprogx = iseditor.offsetscrollprogy = iseditor.offsetscrollpalettey = 0;
        display.pleaseinvalidate = 0;
        talsaromainmenu.mode = 0;
        Scenes.install();
        EngineLoop.loadscene(3);
        talsaromain main = Object.FindObjectOfType<talsaromain>();
        robot = new GameObject("robot");
        robot.AddComponent<msystem>().displayname = "robot";
        inter = robot.AddComponent<interpretor>();
        EngineLoop.step();
        // the system selected, then the editor's blocks button
        RTObjectSelection.Get.SetSelectedObjects(new System.Collections.Generic.List<GameObject> { robot });
        main.scratch();
        step(12);
        editor = main.iscratcheditor;
    }

    // the block editor stays open with the scene: the next scene starts without it
    public void Dispose() => talsaromain.inscratchedit = false;

    static void step(int n = 1)
    {
        for (int i = 0; i < n; i++) EngineLoop.step();
    }

    static void at(float x, float y)
    {
        float s = iseditor.palettescale;
        Input.mousePosition = new Vector3(x * s, display.screenrect.Height - y * s, 0);
        step();
    }

    static void button(bool down)
    {
        Input.SetKey(KeyCode.Mouse0, down);
        step();
    }

    static void click(float x, float y)
    {
        at(x, y);
        button(true);
        button(false);
    }

    // A dialog's button: the dialog is over the program, and the editor sees the click too.
    static void dialog(System.Action ok)
    {
        at(palette + 600, 900);
        Input.SetKey(KeyCode.Mouse0, true);
        step();
        ok();
        button(false);
    }

    static int palette => display.palw(display.screenrect.Right);

    static void showcategory(int cat)
    {
        iscratch._iSc c = iscratch._iScs[cat - 1];
        click(c.x, c.y);
    }

    // Shows the block's category, then drags the block from the palette to x, y of the program.
    static void drag(uint id, int x, int y)
    {
        showcategory(iscratch.iSis.Find(b => b.id == id).cat);
        iscratch._iPi p = iseditor.piPis.Find(k => iscratch.iSis[(int)k.index].id == id);
        at(p.x + 4, p.y + 4);
        button(true);
        at(palette + x + 4, y + 4);
        button(false);
    }

    static iscratch._iPi drawn(int block) => iseditor.iPisP.Find(p => p.index == block);

    // Presses on a block of the program and lets it go at x, y of the program.
    static void move(int block, int x, int y)
    {
        iscratch._iPi p = drawn(block);
        at(palette + p.x + 4, p.y + 4);
        button(true);
        at(palette + x + 4, y + 4);
        button(false);
    }

    void program()
    {
        drag(0x6000001, 100, 40);      // when the program starts
        drag(0xfff0003, 100, 140);     // print {V}, dropped under it
    }

    [Fact]
    public void a_block_dragged_under_the_start_hat_links_and_runs_with_its_edited_value()
    {
        program();
        var blocks = inter.myiS._iSis;
        Assert.Equal(2, blocks.Count);
        Assert.Equal(1, blocks[0].after);
        Assert.Equal(0, blocks[1].before);

        iscratch._iSu slot = drawn(1).iSus[1];
        click(slot.editx + 10, slot.edity + 10);
        Assert.True(editor.uservalinput.activeSelf);
        editor.uservalinput.GetComponentInChildren<InputField>().text = "bonjour";
        editor.editvaluechange();
        editor.editvalueenter();
        step();
        Assert.Equal("Quand le programme démarre\nAfficher bonjour", editor.codeeditor.InputField.text);

        inter.run();
        step(10);
        Assert.Equal("bonjour", robot.GetComponent<msystem>().miniconsoletext.Trim());
    }

    [Fact]
    public void a_variable_is_added_renamed_with_its_blocks_and_deleted()
    {
        showcategory(iscratch._iScs.Count);
        iscratch._iUi add = iseditor.iUis.Find(u => u.id == 0x1000);
        click(add.x + 10, add.y + 10);
        Assert.True(editor.addavariable.activeSelf);
        editor.variablename.text = "a";
        editor.addavariablechanged();
        Assert.True(editor.addavariableokbutton.activeSelf);
        dialog(editor.addaviableok);
        drag(0x10000000, 100, 40);     // set a to 0
        Assert.Equal("a", inter.myiS._iSis[0].values[1]);

        iscratch._iUi edit = iseditor.iUis.Find(u => u.id == 0x1001);
        click(edit.x + 5, edit.y + 10);
        Assert.Equal("a", editor.editvariablename.text);
        editor.editvariablename.text = "b";
        editor.editavariablechanged();
        dialog(editor.editaviableok);
        step();
        Assert.Equal("b", inter.myiS._iVis[0].name);
        Assert.Equal("b", inter.myiS._iSis[0].values[1]);
        Assert.Contains("{V[b]:b}", inter.myiS._iSis[0].name);

        click(edit.x + 5, edit.y + 10);
        dialog(editor.editaviabledelete);
        Assert.Empty(inter.myiS._iVis);
        Assert.Empty(inter.myiS._iSis);
    }

    [Fact]
    public void a_stack_dropped_on_the_bin_is_deleted()
    {
        program();
        // the bin is the lower half of the palette while a block is moved
        move(0, -palette / 2, 700);
        Assert.Empty(inter.myiS._iSis);
    }

    [Fact]
    public void a_stack_dropped_on_the_duplicate_zone_is_copied_beside_itself()
    {
        program();
        move(0, -palette / 2, 100);
        var blocks = inter.myiS._iSis;
        Assert.Equal(4, blocks.Count);
        Assert.Equal(1, blocks[0].after);
        Assert.Equal(new[] { 3, 2 }, new[] { blocks[2].after, blocks[3].before });
        Assert.Equal(blocks[0].x + (int)blocks[0].cx, blocks[2].x);
    }

    [Fact]
    public void an_option_chosen_in_its_list_round_trips_through_the_saved_text_by_position()
    {
        drag(0x6000002, 100, 40);      // when the key {espace} is pressed
        drag(0xfff0003, 100, 140);
        iscratch._iSu slot = drawn(0).iSus[1];
        click(slot.editx + 10, slot.edity + 10);
        Assert.True(editor.userdropdown.activeSelf);
        editor.userdropdown.GetComponent<Dropdown>().value = 1;
        Assert.Equal("haut", inter.myiS._iSis[0].values[1]);

        string saved = "";
        Assert.Equal(0, iseditor.iS_save(ref inter.myiS, ref saved));
        language.newlang = "en";
        iscratch._iS loaded = new iscratch._iS { _iSis = new System.Collections.Generic.List<iscratch._iSi>(), _iVis = new System.Collections.Generic.List<iscratch._iVi>() };
        Assert.Equal(0, iseditor.iS_load(robot, ref loaded, saved));
        Assert.Equal("up", loaded._iSis[0].values[1]);
        Assert.Equal(new[] { 1, 0 }, new[] { loaded._iSis[0].after, loaded._iSis[1].before });
        Assert.Equal(new[] { 100, 40 }, new[] { loaded._iSis[0].x, loaded._iSis[0].y });
    }

    [Fact]
    public void a_loop_holds_its_body_at_its_arm_and_a_plugged_reporter_fills_its_slot()
    {
        drag(0x6000001, 100, 40);
        drag(0x7000007, 100, 140);     // repeat {V} times
        uint empty = inter.myiS._iSis[1].cy;
        // dropped nearer the inner area than the loop's tail
        drag(0xfff0003, 100, drawn(1).area2y - 60);
        step(2);
        var blocks = inter.myiS._iSis;
        Assert.Equal(new[] { 2, 1 }, new[] { blocks[1].after2, blocks[2].before });
        Assert.Equal(blocks[1].x + blocks[1].area2x, blocks[2].x);
        Assert.Equal(blocks[1].y + blocks[1].area2y, blocks[2].y);
        Assert.Equal(empty + blocks[2].cy - 14 - 40, blocks[1].cy);

        // {V} + {V} in the count: the slot takes its size, the header grows and the body follows
        int header = blocks[1].area2y;
        iscratch._iSu slot = drawn(1).iSus[1];
        drag(0x8000002, (int)slot.x - palette, (int)slot.y);
        step(2);
        Assert.Equal(new[] { 3, 1 }, new[] { blocks[1].valuesblock[1], blocks[3].valueof });
        slot = drawn(1).iSus[1];
        Assert.Equal(blocks[3].cx, slot.width);
        Assert.Equal(new[] { (int)slot.x, (int)slot.y }, new[] { blocks[3].x, blocks[3].y });
        Assert.True(blocks[1].area2y > header);
        Assert.Equal(blocks[1].y + blocks[1].area2y, blocks[2].y);
    }

    [Fact]
    public void a_program_past_the_bottom_of_the_view_scrolls_to_its_end_and_no_further()
    {
        drag(0x6000001, 100, 1000);    // 114 high: ends 57 px below the 512 px view at zoom 0.5
        Assert.Equal(1, iseditor.canscrollprogy);
        at(palette + 600, 400);
        button(true);
        at(palette + 600, 0);
        button(false);
        Assert.Equal(557 - 512, iseditor.offsetscrollprogy);
        Assert.Equal(1000 - 90, drawn(0).y);
    }
}
