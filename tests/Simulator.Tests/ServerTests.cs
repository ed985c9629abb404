using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each test runs the back-end stand-in on a free port of this machine with its own folder; login
// is set as a signed-in premium user has it.
public class ServerTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "servertests-" + Guid.NewGuid().ToString("N"));
    readonly backend server;

    public ServerTests()
    {
        EngineLoop.reset();
        EasyMessageBox.boxes.Clear();
        FileBrowser.reset();
        int port = backend.freeport();
        server = new backend(folder, port);
        xyz.endpoint = "http://127.0.0.1:" + port + "/";
        login.talsarouserid = "7";
        login.talsarousername = "ann";
        login.talsarofullname = "Ann";
        login.talsarouserstatus = "2";
        login.talsaromainuserstatus = "2";
        login.lastconnectioncode = null;
        talsaromainmenu.subuserid = null;
        talsaromainmenu.subusername = null;
        language.oldlang = language.newlang = "fr";
        Scenes.install();
    }

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(folder, true);
    }

    // Steps the engine until done: the answers come in on another thread.
    static void until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Thread.Sleep(2);
            EngineLoop.step();
        }
        Assert.True(done());
    }

    // The result banners of the scenes (load ok, save ok, ...), which the Player leaves out.
    static GameObject[] banners()
    {
        return Enumerable.Range(0, 10).Select(i => new GameObject("msg" + i, typeof(RectTransform), typeof(Text))).Select(g => { g.SetActive(false); return g; }).ToArray();
    }

    talsarodeviceeditor deviceeditor()
    {
        EngineLoop.loadscene(4);
        var ed = UnityEngine.Object.FindObjectOfType<talsarodeviceeditor>();
        ed.msgs = banners();
        // in the scene the colour picker sits in a closed panel
        var panel = new GameObject("panel");
        panel.SetActive(false);
        ed.colorpicker.transform.SetParent(panel.transform);
        EngineLoop.step();
        return ed;
    }

    talsaromain sceneeditor()
    {
        EngineLoop.loadscene(3);
        var m = UnityEngine.Object.FindObjectOfType<talsaromain>();
        m.msgs = banners();
        Physics.autoSimulation = false; // edit mode
        EngineLoop.step();
        return m;
    }

    [Fact]
    public void a_stored_device_is_listed_and_loads_with_its_icon()
    {
        var ed = deviceeditor();
        // as the editor's save sends it: name, category, compressed icon pixels, compressed parts
        string icon = CompressString.StringCompressor.CompressString(string.Concat(Enumerable.Repeat("FF8000", 10000)));
        ed.xyz.savedevice("rover", "robots", icon, CompressString.StringCompressor.Compress(new byte[] { 1, 2, 3 }));
        until(() => ed.xyz.phase18 == 0 && ed.msgs[1].activeSelf);
        ed.load();
        until(() => FileBrowser.pending != null);
        Assert.Equal(new[] { "rover" }, FileBrowserHelpers.cloudfiles);
        FileBrowser.answer("rover");
        until(() => ed.xyz.phase19 == 0);
        Assert.Equal(new Color32(255, 128, 0, 255), subbasicbody.vignette.GetPixels32()[9999]);
    }

    [Fact]
    public void a_device_is_deleted_after_confirmation_unless_it_is_read_only()
    {
        var ed = deviceeditor();
        ed.xyz.savedevice("rover", "robots", "", new byte[] { 1 });
        until(() => ed.xyz.phase18 == 0);
        ed.load();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("rover", delete: true, ro: true);
        Assert.Equal("Le fichier est en lecture seule", EasyMessageBox.boxes.Last().message);
        ed.load();
        until(() => FileBrowser.pending != null);
        FileBrowser.answer("rover", delete: true);
        Assert.True(EasyMessageBox.press("Oui"));
        until(() => ed.xyz.phase25 == 0 && ed.msgs[8].activeSelf);
        ed.load();
        until(() => FileBrowser.pending != null);
        Assert.Empty(FileBrowserHelpers.cloudfiles);
    }

    [Fact]
    public void a_scene_over_the_quota_is_refused_with_the_upgrade_notice()
    {
        var m = sceneeditor();
        server.quota = 1;
        m.xyz.savescene("a", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        Assert.Empty(EasyMessageBox.boxes);
        m.xyz.savescene("b", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        Assert.StartsWith("Votre quota de sauvegarde", EasyMessageBox.boxes.Last().message);
    }

    [Fact]
    public void a_saved_program_is_listed_for_its_system()
    {
        var m = sceneeditor();
        var robot = new GameObject("robot").AddComponent<msystem>();
        robot.internalname = "robot1";
        // as the program save sends it
        m.xyz.saveprog("square", "robot1", new byte[] { 1 });
        until(() => m.xyz.phase7 == 0);
        talsaromain.selectedObjects = new List<GameObject> { robot.gameObject };
        m.loadprog();
        until(() => FileBrowser.pending != null);
        Assert.Equal(new[] { "square" }, FileBrowserHelpers.cloudfiles);
    }

    [Fact]
    public void the_sub_user_login_is_refused_and_leaves_no_rights()
    {
        login.lastconnectioncode = "1234";
        login.connectionusername = "grp:bob";
        login.connectionpassword = "secret";
        EngineLoop.loadscene(2);
        var menu = UnityEngine.Object.FindObjectOfType<talsaromainmenu>();
        EngineLoop.step();
        Thread.Sleep(1100); // one attempt a second
        EngineLoop.step();
        Assert.Null(login.connectionpassword);
        until(() => menu.xyz.phase21 == 0);
        Assert.Equal("", talsaromainmenu.subuserid);
        Assert.Equal("", talsaromainmenu.subusercanuseeditor);
        menu.onplay();
        EngineLoop.step();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
