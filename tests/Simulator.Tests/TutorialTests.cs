/*
 * Checks the tutorial overlay of scene 3, which the challenge manager drives through blocks or
 * Python, along with the help panel and guided tour, tooltips, editor banners, the transition
 * screen, the clipboard bridge and custom objects loading asset bundles. Most tests build UI
 * objects by hand with ui and button, then step EngineLoop, sometimes with a fixed delta or a real
 * sleep, since tooltips and tours wait on the clock. The constructor resets the statics that tests
 * change, such as the tutorial state, the help mode, the simulated hover and the menu mode, so
 * every test starts in French with no tour running. The overlay and player helpers build scene 3
 * and switch the editor to player mode, where the overlay speaks.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The tutorial overlay that the challenge manager drives, the help panel and its guided tour,
// tooltips, message banners, the transition screen, the clipboard bridge and custom objects.
public class TutorialTests
{
    /// <summary>
    /// Tests read and set statics such as tuto.tutostat and help.tutomode, so each one starts from
    /// zero here.
    /// </summary>
    public TutorialTests()
    {
        EngineLoop.reset();
        language.newlang = "fr";
        language.oldlang = "fr";
        EasyMessageBox.boxes.Clear();
        tuto.tutostat = 0;
        display.pleaseinvalidate = 0;
        help.tutomode = 0;
        highlightandtooltip.simulate = false;
        talsaromainmenu.mode = 0;
    }

    /// <summary>
    /// Every element gets a RectTransform before the listed components are added, then is placed
    /// under parent when one is given.
    /// </summary>
    static GameObject ui(string name, GameObject parent, params System.Type[] components)
    {
        GameObject o = new GameObject(name, typeof(RectTransform));
        foreach (System.Type t in components) o.AddComponent(t);
        if (parent) o.transform.SetParent(parent.transform);
        return o;
    }

    static GameObject button(string name, GameObject parent)
    {
        // The Text child is what label reads back.
        GameObject b = ui(name, parent, typeof(Image), typeof(Button));
        ui("label", b, typeof(Text));
        return b;
    }

    // The overlay of scene 3 as the Player builds it, tagged "tutoforge".
    internal static tuto overlay()
    {
        // Scenes.install is called first so that loadscene(3) can build the scene.
        Scenes.install();
        EngineLoop.loadscene(3);
        return GameObject.FindGameObjectWithTag("tutoforge").GetComponent<tuto>();
    }

    // The editor's play button: the overlay speaks in the player.
    static tuto player()
    {
        tuto t = overlay();
        EngineLoop.step();
        Object.FindObjectOfType<talsaromain>().setplayermode();
        // Twelve steps let the switch to player mode settle before the test drives the overlay.
        for (int i = 0; i < 12; i++) EngineLoop.step();
        return t;
    }

    static string label(GameObject b) => b.GetComponentInChildren<Text>().text;

    [Fact]
    public void a_manager_step_speaks_waits_for_next_and_clears()
    {
        tuto t = player();
        GameObject mgr = ChallengeTests.managersystem();
        interpretor inter = mgr.GetComponent<interpretor>();
        EngineLoop.step();
        talsaromain.initblockandcats(mgr);
        iscratch.INTER = inter;
        ChallengeTests.add(inter, 0x6000001);
        // "happy:Bienvenue" yields the happy sprite and the text asserted below, and "Suivant" the
        // green button's label.
        ChallengeTests.add(inter, 0xe000100, null, "happy:Bienvenue", null, "Suivant", null, "");
        int wait = ChallengeTests.add(inter, 0x7000005);
        int equal = ChallengeTests.slot(inter, wait, 1, 0x8000007, null, null, "1");
        ChallengeTests.slot(inter, equal, 0, 0xe000101);
        ChallengeTests.add(inter, 0xe000104);
        inter.run();
        for (int i = 0; i < 10; i++) EngineLoop.step();

        Assert.True(t.speaker.activeSelf);
        Assert.Same(t.happy, t.speaker.GetComponent<Image>().sprite);
        Assert.Equal("Bienvenue", t.speakertext.GetComponent<Text>().text);
        Assert.Equal("Suivant", label(t.speakergreenbutton));
        Assert.False(t.speakerredbutton.activeSelf);
        Assert.Equal(1, tuto.tutostat);

        // Clicking the green button ends the wait block, so the step clears and tutostat drops
        // back to 0.
        t.speakergreenbutton.GetComponent<Button>().onClick.Invoke();
        for (int i = 0; i < 10; i++) EngineLoop.step();
        Assert.False(t.speaker.activeSelf);
        Assert.Equal(0, tuto.tutostat);
    }

    [Fact]
    public void a_python_step_points_at_a_menu_button_and_hears_its_click()
    {
        tuto t = player();
        GameObject mgr = ChallengeTests.managersystem();
        GameObject play = Object.FindObjectOfType<talsaromain>().Run.gameObject;
        Transform parent = play.transform.parent;
        EngineLoop.step();
        // The script loops until tuto.result() turns non-zero, so clicked stays unset until the
        // play button is pressed.
        ipython py = ChallengeTests.python(mgr, "import tuto\ntuto.message(text=\"Lance la simulation\", mode=\"menu\", menu=\"play\")\n" +
            "while tuto.result() == 0:\n    pass\nclicked = 1\n");

        Assert.True(t.arrow.activeSelf);
        // The play button is moved under the highlight's hider, which is why its parent is checked
        // and restored later.
        Assert.Same(t.thehighlight.GetComponent<highlightui>().hider.transform, play.transform.parent);
        Assert.Equal("Lance la simulation", t.speakertext.GetComponent<Text>().text);
        Assert.Null(ChallengeTests.value(py, "clicked"));
        play.GetComponent<Button>().onClick.Invoke();
        EngineLoop.step();
        Assert.Equal(1, ChallengeTests.value(py, "clicked"));

        // the next step puts the button back where it was
        t.uninittuto();
        Assert.Same(parent, play.transform.parent);
        Assert.False(t.arrow.activeSelf);
    }

    [Fact]
    public void a_step_that_asks_to_hook_two_blocks_frames_them_and_answers_once()
    {
        tuto t = player();
        GameObject mgr = ChallengeTests.managersystem();
        GameObject robot = ChallengeTests.system("robot");
        interpretor inter = robot.GetComponent<interpretor>();
        EngineLoop.step();
        talsaromain.initblockandcats(robot);
        iscratch.INTER = inter;
        for (int i = 0; i < 4; i++) ChallengeTests.add(inter, 0xfff0001);
        // where the editor drew them
        for (int i = 0; i < 4; i++)
        {
            var b = inter.myiS._iSis[i];
            b.before = -1; b.after = -1;
            // Block i sits at x 100i+100, y 200, 80 by 30, so block 2 spans x 300 to 380 and block
            // 3 x 400 to 480.
            b.screenpos = new Rect(100 * i + 100, 200, 80, 30);
            inter.myiS._iSis[i] = b;
        }
        ipython py = ChallengeTests.python(mgr, "import tuto\ntuto.message(text=\"Accroche les blocs\", mode=\"hook2blocks\", firstblock=3, lastblock=2)\n" +
            "while tuto.result() == 0:\n    pass\nagain = tuto.result()\n");

        Assert.True(t.arrow.activeSelf);
        Assert.True(iseditor.disableeditzones);
        // the box runs 50 around blocks 2 and 3 (x 300 to 480), 100 lower on the screen
        highlightui h = t.thehighlight.GetComponent<highlightui>();
        // 250 is 300 minus the 50 margin; 130 is the block height 30 plus 50 above and below.
        Assert.Equal(new Vector2(250, 130), h.hiders[2].GetComponent<RectTransform>().sizeDelta);
        // 530 is 480 plus 50; -380 is 200 + 30 + 50 = 280, plus the 100 shift.
        Assert.Equal(new Vector2(530, -380), h.hiders[3].GetComponent<RectTransform>().anchoredPosition);

        Assert.True(py.pythonruning);
        // Linking block 3 after block 2 completes the hook; the script then reads result again and
        // gets 0, so the answer is given once.
        var linked = inter.myiS._iSis[3]; linked.before = 2; inter.myiS._iSis[3] = linked;
        EngineLoop.step();
        Assert.Equal(0, ChallengeTests.value(py, "again"));
    }

    [Fact]
    public void the_bubble_opens_beside_an_object_and_goes_back_when_the_step_ends()
    {
        tuto t = player();
        GameObject panel = ui("panel", null);
        GameObject target = button("target", panel);
        // x 1500 puts the target in the right half of the screen, which makes the bubble mirror.
        target.transform.position = new Vector3(1500, 300, 0);
        EngineLoop.step();
        theevents ev = t.inittuto(target, "Clique ici", "Oui", "Non");
        int answer = 0;
        ev.del += a => answer = a;
        bubble b = t.thebubble.GetComponent<bubble>();
        Assert.Same(target.transform, b._bubble.transform.parent);
        Assert.Equal("Clique ici", b._text.GetComponent<Text>().text);
        // on the right half of the screen the bubble is mirrored, and the answers with it
        Assert.Equal(-1f, t.button1.transform.localScale.x);
        Assert.Equal(new Vector2(50, 100), t.button1.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal("Non", label(t.button2));
        // After fifty steps the bubble itself has turned to scale -1 on x.
        for (int i = 0; i < 50; i++) EngineLoop.step();
        Assert.Equal(-1f, b._bubble.transform.localScale.x, 1);

        // A click on the target answers 1 and the second button answers 2 through the delegate
        // returned by inittuto.
        target.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, answer);
        t.button2.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, answer);
        t.uninittuto();
        Assert.Same(b.transform, b._bubble.transform.parent);
        Assert.False(b._text.GetComponent<Text>().enabled);
        // After uninittuto the target's click no longer reaches the delegate, so answer stays 2.
        target.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(2, answer);
    }

    [Fact]
    public void quitting_the_tutorial_leaves_the_player_or_the_program()
    {
        tuto t = player();
        talsaromain.pleasestopsim = talsaromain.pleaseseteditmode = talsaromain.pleasequit = false;
        // In the editor (mode 0) quitting stops the run and returns to edit mode without quitting.
        t.onquittuto();
        Assert.True(talsaromain.pleasestopsim);
        Assert.True(talsaromain.pleaseseteditmode);
        Assert.False(talsaromain.pleasequit);
        talsaromainmenu.mode = 1;
        t.onquittuto();
        Assert.True(talsaromain.pleasequit);
        // These flags are static, so they are cleared for the tests that follow.
        talsaromain.pleasestopsim = talsaromain.pleaseseteditmode = talsaromain.pleasequit = false;
    }

    // ---------------------------------------------------------------- help panel and tour
    static help helppanel()
    {
        // Built inactive and activated only at the end, so the help component starts with all its
        // fields set.
        GameObject o = ui("help", null);
        o.SetActive(false);
        help h = o.AddComponent<help>();
        h.helpbuttonobj = button("helpbutton", o);
        h.helpbuttonobj.SetActive(false);
        h.helppanelobj = ui("helppanel", o);
        h.helppanelobj.SetActive(false);
        h.helpcircle = ui("circle", o);
        h.sceneeditormainmenubutton = button("mainmenu", o);
        // The main-menu button sits at y 1000, the target of the tour's arrow.
        h.sceneeditormainmenubutton.transform.position = new Vector3(100, 1000, 0);
        h.sceneeditormainmenubuttonhltooltip = h.sceneeditormainmenubutton.AddComponent<highlightandtooltip>();
        h.sceneeditormainmenubuttonhltooltip.highlight = h.sceneeditormainmenubutton.GetComponent<Image>();
        h.sceneeditormainmenubuttonhltooltip.tooltiptext = ui("tip", o, typeof(Text)).GetComponent<Text>();
        h.tutoarrow = ui("arrow", o);
        h.tutoarrow.SetActive(false);
        h.tutopanel = new[] { ui("p0", o), ui("p1", o), ui("p2", o) };
        foreach (GameObject p in h.tutopanel) p.SetActive(false);
        o.SetActive(true);
        return h;
    }

    [Fact]
    public void the_help_button_opens_the_panel_and_the_guided_tour()
    {
        help h = helppanel();
        EngineLoop.step();
        Assert.True(h.helpbuttonobj.activeSelf);
        h.onhelpbutton();
        Assert.True(h.helppanelobj.activeSelf);
        h.tuto();
        // The tour starts only after the confirmation box is accepted; it hides the panel and the
        // button and opens the first tour panel.
        Assert.True(EasyMessageBox.press("Super, allons-y"));
        Assert.False(h.helppanelobj.activeSelf);
        Assert.False(h.helpbuttonobj.activeSelf);
        Assert.True(h.tutopanel[0].activeSelf);

        h.continuetuto();
        // The tour waits on the clock, so a short sleep comes before the steps that move it to
        // panel 1.
        System.Threading.Thread.Sleep(100);
        for (int i = 0; i < 3; i++) EngineLoop.step();
        Assert.False(h.tutopanel[0].activeSelf);
        Assert.True(h.tutopanel[1].activeSelf);
        // the arrow heads for the main menu button and hovers are simulated meanwhile
        Assert.True(h.tutoarrow.activeSelf);
        // The arrow is on its way to the button at y 1000, so its y lies strictly between 0 and
        // 1000.
        Assert.InRange(h.tutoarrow.transform.position.y, 0.001f, 999f);
        Assert.True(highlightandtooltip.simulate);

        // Stopping the tour resets the mode, ends the simulated hovers, hides the panel and shows
        // the help button again.
        h.stoptuto();
        Assert.Equal(0, help.tutomode);
        Assert.False(highlightandtooltip.simulate);
        Assert.False(h.tutopanel[1].activeSelf);
        Assert.True(h.helpbuttonobj.activeSelf);
    }

    [Fact]
    public void the_help_button_stays_hidden_in_english_and_a_cancelled_tour_does_not_start()
    {
        language.newlang = "en";
        help h = helppanel();
        EngineLoop.step();
        // The language is read when the panel starts, so it is set back to French right after the
        // step.
        language.newlang = "fr";
        Assert.False(h.helpbuttonobj.activeSelf);
        h.tuto();
        // Choice 1 cancels, so the tour mode stays 0 and no panel opens.
        EasyMessageBox.press(1);
        Assert.Equal(0, help.tutomode);
        Assert.False(h.tutopanel[0].activeSelf);
    }

    [Fact]
    public void a_tooltip_fades_in_after_half_a_second_and_a_click_cancels_it()
    {
        GameObject b = button("save", null);
        highlightandtooltip ht = b.AddComponent<highlightandtooltip>();
        ht.tooltip = "Enregistrer la scène";
        ht.highlight = b.GetComponent<Image>();
        ht.tooltiptext = ui("tip", null, typeof(Text)).GetComponent<Text>();
        ht.tooltiptext.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 40);
        EngineLoop.step();
        Assert.False(ht.tooltiptext.enabled);

        Input.mousePosition = new Vector3(1900, 500, 0);
        ht.OnPointerEnter(null);
        // beside the pointer, kept on the screen
        Assert.Equal(new Vector3(1820, 400, 0), ht.tooltiptext.transform.position);
        // Sleeping past half a second lets the next steps show the tip and the highlight colour.
        System.Threading.Thread.Sleep(550);
        EngineLoop.step();
        EngineLoop.step();
        Assert.Equal(new Color32(14, 255, 185, 64), (Color32)ht.highlight.color);
        Assert.True(ht.tooltiptext.enabled);
        Assert.Equal("Enregistrer la scène", ht.tooltiptext.text);

        ht.OnPointerExit(null);
        // Leaving empties the tip text at once.
        Assert.Equal("", ht.tooltiptext.text);
        ht.OnPointerEnter(null);
        // A press during the hover cancels the pending tip: after the delay it stays hidden and
        // the highlight alpha is 0.
        Input.SetKey(KeyCode.Mouse0, true);
        EngineLoop.step();
        EngineLoop.step();
        Input.SetKey(KeyCode.Mouse0, false);
        System.Threading.Thread.Sleep(550);
        EngineLoop.step();
        Assert.False(ht.tooltiptext.enabled);
        Assert.Equal(0, ((Color32)ht.highlight.color).a);
    }

    // ---------------------------------------------------------------- banners and transition
    [Fact]
    public void a_banner_slides_up_stays_its_time_and_gives_way_to_the_queued_one()
    {
        talsarodeviceeditor d = (talsarodeviceeditor)Scenes.build(4);
        EngineLoop.step();
        // The duration is 0.2 seconds, and only the text after [FR] is shown in French.
        d.showmsg(d.msgs[0], 0.2f, "[FR]Système chargé[EN]Device loaded");
        for (int i = 0; i < 11; i++) EngineLoop.step(0.02f);
        Assert.True(d.msgs[0].activeSelf);
        Assert.Equal("Système chargé", label(d.msgs[0]));
        // After 11 steps of 0.02 (0.22 s) the banner is up at y 100, and still there at 0.32 s.
        Assert.Equal(100f, d.msgs[0].transform.position.y);
        for (int i = 0; i < 5; i++) EngineLoop.step(0.02f);
        Assert.Equal(100f, d.msgs[0].transform.position.y);

        // a second banner cuts the wait short and follows once the first has slid down
        d.showmsg(d.msgs[1], 1, "Enregistré");
        // Thirteen more steps (0.26 s): the first banner has slid down to 0 and turned off, the
        // second has risen to y 20.
        for (int i = 0; i < 13; i++) EngineLoop.step(0.02f);
        Assert.False(d.msgs[0].activeSelf);
        Assert.Equal(0f, d.msgs[0].transform.position.y);
        Assert.Equal(20f, d.msgs[1].transform.position.y);
    }

    [Fact]
    public void opening_a_simulation_shows_the_transition_screen()
    {
        tuto t = overlay();
        t.transition.SetActive(false);
        GameObject mgr = ChallengeTests.managersystem();
        interpretor inter = mgr.GetComponent<interpretor>();
        EngineLoop.step();
        talsaromain.initblockandcats(mgr);
        ChallengeTests.add(inter, 0x6000001);
        ChallengeTests.add(inter, 0xe000106, null, "[FR]défi 2[EN]challenge 2");
        // Set on so the test can see the opening of a simulation turn it off.
        Physics.autoSimulation = true;
        inter.run();
        EngineLoop.step(0.02f);
        EngineLoop.step(0.02f);

        Assert.True(t.transition.activeSelf);
        Assert.False(Physics.autoSimulation);
        // The French part of the block's text becomes the name of the simulation to load; the
        // static is cleared afterwards.
        Assert.Equal("défi 2", talsaromain.pleaseloadsimulation);
        talsaromain.pleaseloadsimulation = null;
    }

    // ---------------------------------------------------------------- clipboard bridge
    [Fact]
    public void the_browser_paste_reaches_the_engine_clipboard()
    {
        GameObject es = new GameObject("EventSystem", typeof(EventSystem));
        GameObject bridge = new GameObject("clipboard", typeof(WebGLCopyAndPaste));
        GameObject field = ui("field", null, typeof(InputField));
        EngineLoop.step();
        // the page calls the object by its name
        GameObject.Find("clipboard").SendMessage("ReceivePaste", "texte collé");
        Assert.Equal("texte collé", GUIUtility.systemCopyBuffer);
        // a copy asked by the page goes through the focused field, or through nothing
        bridge.SendMessage("GetClipboard", "c");
        es.GetComponent<EventSystem>().SetSelectedGameObject(field);
        // Requests from the page, with or without a focused field, leave the pasted text in the
        // buffer.
        bridge.SendMessage("GetClipboard", "c");
        Assert.Equal("texte collé", GUIUtility.systemCopyBuffer);
    }

    // ---------------------------------------------------------------- custom objects
    static subcustom custom(string address)
    {
        GameObject o = new GameObject("custom");
        // Inactive until address and its component links are set, so its start-up sees them.
        o.SetActive(false);
        subcustom sc = o.AddComponent<subcustom>();
        sc.mbs = o.AddComponent<msubsystem>();
        sc.TM = o.AddComponent<TextMesh>();
        sc.address = address;
        o.SetActive(true);
        EngineLoop.step();
        sc.mbs.coldstart();
        System.Threading.Thread.Sleep(150);
        // Steps until abloaded turns false, at least 5 times and at most 200, sleeping between
        // steps as the load runs off the main thread.
        for (int i = 0; i < 200 && (sc.abloaded || i < 5); i++) { EngineLoop.step(0.02f); System.Threading.Thread.Sleep(1); }
        return sc;
    }

    [Fact]
    public void a_custom_object_loads_its_cached_asset_bundle_and_frees_it()
    {
        // A file that begins with the "UnityFS" header, put in the folder from which custom
        // objects load.
        File.WriteAllBytes(Path.Combine(mirander.prefab, "robot.bundle"), System.Text.Encoding.ASCII.GetBytes("UnityFS\0\0\0\0\0\0\0\0"));
        subcustom sc = custom("robot.bundle");
        AssetBundle ab = sc.LoadedAssetBundle;
        Assert.NotNull(ab);
        Assert.Equal("robot.bundle", ab.name);
        Assert.False(sc.abloaded);
        Assert.Equal("", sc.TM.text);

        Object.Destroy(sc.gameObject);
        EngineLoop.step();
        // Destroying the object unloads the bundle, so the bundle reference compares as false.
        Assert.False(ab);
    }

    [Fact]
    public void a_custom_object_loads_nothing_outside_its_folder_or_from_a_file_that_is_no_bundle()
    {
        File.WriteAllText(Path.Combine(mirander.prefab, "notes.txt"), "pas un paquet");
        // An address that climbs out of the folder loads nothing.
        Assert.Null(custom("../robot.bundle").LoadedAssetBundle);
        // A file in the folder without the bundle header loads nothing either, and the load flag
        // ends false.
        subcustom sc = custom("notes.txt");
        Assert.Null(sc.LoadedAssetBundle);
        Assert.False(sc.abloaded);
    }
}
