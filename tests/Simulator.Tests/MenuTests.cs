/*
 * Tests the main menu built as scene 2 for a signed-in user. It covers the licence line, which
 * editor entries show for each status, the scene each button opens and the mode it sets, the
 * renewal warning, and what a connection code or a mode chosen at sign-in does. The constructor
 * sets the login and menu static fields each test relies on. menu builds the scene and steps once.
 * opened presses a button, steps, and returns the active scene's build index.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The main menu (scene 2) as the Player builds it, behind a user signed in as the sign-in screen leaves them.
public class MenuTests : System.IDisposable
{
    public MenuTests()
    {
        EngineLoop.reset();
        EngineLoop.sceneloader = null;
        EasyMessageBox.boxes.Clear();
        language.newlang = "fr";
        language.oldlang = "fr";
        login.talsarouserid = "7";
        login.talsarousername = "alice";
        login.talsarofullname = "Alice Martin";
        login.talsarouserstatus = "2";
        // An empty main-user status leaves talsarouserstatus alone to decide premium access, until
        // a test sets it.
        login.talsaromainuserstatus = "";
        login.lastconnectioncode = null;
        login.pleaseselectmode = null;
        talsaromainmenu.subuserid = null;
    }

    // Signed out again: nothing else passes the licence check.
    public void Dispose()
    {
        foreach (var f in typeof(login).GetFields()) f.SetValue(null, null);
    }

    static talsaromainmenu menu()
    {
        var m = (talsaromainmenu)Scenes.build(2);
        EngineLoop.step();
        return m;
    }

    static int opened(System.Action press)
    {
        press();
        EngineLoop.step();
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void a_premium_user_reaches_play_the_editors_and_setup()
    {
        talsaromainmenu m = menu();
        Assert.Equal("Licence accordée à Alice Martin Edition Premium", m.licenceinfos.text);
        Assert.True(m.deviceeditorpanel.activeSelf && m.sceneeditorpanel.activeSelf && m.setupbutton.activeSelf);
        Assert.False(m.startingpanel.activeSelf);
        m.muif.text = "ABCD";
        m.mualiasif.text = "bob";
        // Play opens scene 3 in mode 1 and copies the typed code and alias into the static
        // multiuser fields.
        Assert.Equal(3, opened(m.onplay));
        Assert.Equal(1, talsaromainmenu.mode);
        Assert.Equal("ABCD", talsaromainmenu.multiusercode);
        Assert.Equal("bob", talsaromainmenu.multiuserdisplayname);
        // Each press takes a freshly built menu. The editor opens scene 3 in mode 0, the device
        // editor scene 4 in mode 2, and setup scene 5.
        Assert.Equal(3, opened(menu().onleveleditor));
        Assert.Equal(0, talsaromainmenu.mode);
        Assert.Equal(4, opened(menu().ondeviceeditor));
        Assert.Equal(2, talsaromainmenu.mode);
        Assert.Equal(5, opened(menu().setup));
        // A premium user whose full name carries no expiry gets no message box.
        Assert.Empty(EasyMessageBox.boxes);
    }

    // the session is closed on the back-end stand-in, as ServerTests runs it
    [Fact]
    public void log_out_closes_the_session_and_goes_back_to_the_sign_in()
    {
        using (new testserver())
        {
            // Log out goes through the testserver, which is disposed afterwards, and lands on
            // scene 1.
            Assert.Equal(1, opened(menu().onquit));
        }
    }

    [Fact]
    public void the_device_editor_needs_premium_on_the_user_or_the_main_user()
    {
        login.talsarouserstatus = "3";
        talsaromainmenu m = menu();
        int here = SceneManager.GetActiveScene().buildIndex;
        // Status 3 alone is refused: the press stays on the same scene and shows the premium
        // message. A main user with status 2 then unlocks it.
        Assert.Equal(here, opened(m.ondeviceeditor));
        Assert.False(m.startingpanel.activeSelf);
        Assert.Equal("Vous devez disposer d'une licence Premium pour accéder à l'éditeur de systèmes", EasyMessageBox.boxes[0].message);
        login.talsaromainuserstatus = "2";
        Assert.Equal(4, opened(menu().ondeviceeditor));
    }

    [Theory]
    [InlineData("3", "Alice Martin Edition Standard", true)]
    [InlineData("5", "Alice Martin Mode Player", false)]
    [InlineData("4:rob", "Alice Martin Edition Un robot, rob", true)]
    [InlineData("6:rob", "Alice Martin Mode Player Un robot, rob", false)]
    public void the_licence_line_names_the_edition_and_players_lose_the_editors(string status, string line, bool editors)
    {
        // Statuses 5 and 6 are player modes and hide all three editor entries. Text after the
        // colon is appended to the edition name after a comma.
        login.talsarouserstatus = status;
        talsaromainmenu m = menu();
        Assert.Equal("Licence accordée à " + line, m.licenceinfos.text);
        Assert.Equal(editors, m.sceneeditorpanel.activeSelf);
        Assert.Equal(editors, m.deviceeditorpanel.activeSelf);
        Assert.Equal(editors, m.setupbutton.activeSelf);
    }

    [Fact]
    public void without_a_full_name_the_user_name_is_shown()
    {
        login.talsarofullname = "";
        Assert.Equal("Licence accordée à alice Edition Premium", menu().licenceinfos.text);
    }

    [Theory]
    [InlineData(10, true)]
    [InlineData(-3, true)]
    [InlineData(50, false)]
    public void the_renewal_warning_shows_under_fifty_days(int days, bool warned)
    {
        // The full name can carry an expiry after ::, and only the part before it is shown. Fewer
        // than 50 days left, negative counts included, raise one box with the day count.
        login.talsarofullname = "Alice Martin::" + System.DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
        talsaromainmenu m = menu();
        Assert.Equal("Licence accordée à Alice Martin Edition Premium", m.licenceinfos.text);
        Assert.Equal(warned, EasyMessageBox.boxes.Count == 1);
        if (warned) Assert.Equal("Votre licence est encore active pour " + days + " jours", EasyMessageBox.boxes[0].message);
    }

    [Fact]
    public void a_sub_user_is_not_asked_to_renew_and_a_pending_connection_code_blocks_play()
    {
        // With a subuserid set, even 5 days left raise no box.
        talsaromainmenu.subuserid = "12";
        login.talsarofullname = "Alice Martin::" + System.DateTime.Today.AddDays(5).ToString("yyyy-MM-dd");
        talsaromainmenu m = menu();
        Assert.Empty(EasyMessageBox.boxes);
        login.lastconnectioncode = "XYZ";
        // A pending lastconnectioncode keeps Play on the menu.
        Assert.Equal(SceneManager.GetActiveScene().buildIndex, opened(m.onplay));
        Assert.False(m.startingpanel.activeSelf);
    }

    [Fact]
    public void a_mode_chosen_at_sign_in_opens_without_a_connection_code()
    {
        // A mode chosen at sign-in opens scene 3 after one more step, and is cleared so it acts
        // only once.
        login.pleaseselectmode = "2";
        menu();
        EngineLoop.step();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(login.pleaseselectmode);
    }

    [Fact]
    public void a_connection_code_asks_for_the_sub_user_again_after_an_empty_answer()
    {
        login.lastconnectioncode = "XYZ";
        menu();
        for (int i = 0; i < 2; i++)
        {
            // Sleeping over a second before each step lets the menu make its next attempt. Each
            // time, the user name box comes back after an empty OK.
            System.Threading.Thread.Sleep(1100); // one attempt a second
            EngineLoop.step();
            Assert.Equal("Nom d'utilisateur", EasyMessageBox.boxes.Single().input1placeholder);
            EasyMessageBox.press("OK");
        }
    }
}
