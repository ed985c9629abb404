/*
 * Runs the main menu: it loads the scenes for play, the scene editor, the device editor, setup and
 * quit, and leaves the chosen mode and multi-user details in static fields that outlive the scene
 * load. Start splits a licence expiry suffix off the full name, may warn that the licence is near
 * its end, shows the licence text and hides the editors for some statuses. While a connection code
 * is set and no sub-login has finished, Update asks for sub-user credentials at most once per
 * second and sends them through xyz. It then polls xyz.phase21 and phase27 until each reaches 3
 * and reads the answers, which can turn the editor panels back on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class talsaromainmenu : MonoBehaviour
{
    /// <summary>
    /// Filled from the input fields in onplay and cleared in Start; being static, it keeps its
    /// value across the scene load.
    /// </summary>
    public static string multiusercode = "";
    public static string multiuserdisplayname = "";

    public GameObject startingpanel;
    public GameObject fullscreenbutton;
    public xyz xyz;

    /// <summary>
    /// Set to 0 for the scene editor, 1 for play and 2 for the device editor just before the
    /// matching scene loads.
    /// </summary>
    public static int mode;
    public InputField muif;
    public InputField mualiasif;
    public Text licenceinfos;
    public GameObject sceneeditorpanel;
    public GameObject deviceeditorpanel;
    public GameObject setupbutton;
    public Text versioninfo;

    /// <summary>
    /// TickCount in milliseconds at Start or at the last sub-login attempt, used to space attempts
    /// at least a second apart.
    /// </summary>
    int lastulogtime;
    /// <summary>
    /// insublogin is true while a credential prompt or a sub-user request is pending; sublogged is
    /// set once one finishes, and together with login.lastconnectioncode it gates onplay and the
    /// queued mode.
    /// </summary>
    bool insublogin;
    bool sublogged;
    public static string subuserid;
    public static string subusername;
    public static string subuservisiblescenes;
    public static string subusercanuseeditor;
    public static string subusercanusedeviceeditor;

    public void onquit()
    {
        xyz.sessiondisconnect();
        SceneManager.LoadScene(0 + 1);
    }

    public void onfullscreenmode()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void onleveleditor()
    {
        mode = 0;
        startingpanel.SetActive(true);
        SceneManager.LoadScene(2 + 1);
    }

    public void ondeviceeditor()
    {
        // Access needs status "2" on either the user or the main user; otherwise a message with a
        // link to the versions page appears and no scene loads.
        if (login.talsarouserstatus != "2" && login.talsaromainuserstatus != "2")
        {
            EasyMessageBox.Show(language.gettranslation("Vous devez disposer d'une licence Premium pour accéder à l'éditeur de systèmes"), null, null, null, false, null, "Ok", null, null, language.gettranslation("En savoir plus sur les versions"), () =>
            {
                if (language.newlang == "fr") Application.OpenURL("http://www.product-site.example?lang=fr");
                else Application.OpenURL("http://www.product-site.example");
            });
            return;
        }
        mode = 2;
        startingpanel.SetActive(true);
        SceneManager.LoadScene(3 + 1);
    }

    public void onplay()
    {
        // With a connection code set, play stays blocked until the sub-login has finished.
        if (!sublogged && login.lastconnectioncode != null && login.lastconnectioncode != "")
        {
            return;
        }

        multiusercode = muif.text;
        multiuserdisplayname = mualiasif.text;
        mode = 1;

        startingpanel.SetActive(true);
        SceneManager.LoadScene(2 + 1);
    }

    public void setup()
    {
        SceneManager.LoadScene(5);
    }

    // Start is called before the first frame update
    void Start()
    {
        lastulogtime = System.Environment.TickCount;
        versioninfo.text = Application.version;

        multiuserdisplayname = "";
        multiusercode = "";

        // The text after "::" is read by position: year from characters 0 to 3, month from 5 and
        // 6, day from 8 and 9, so the separators at 4 and 7 are skipped; the stored full name
        // keeps only the part before "::".
        int i = login.talsarofullname.IndexOf("::");
        if(i >= 0)
        {
            string talsaroexpirationdate = login.talsarofullname.Substring(i + 2);
            login.talsarofullname = login.talsarofullname.Substring(0, i);

            int year = -1, month = -1, day = -1;
            int.TryParse(talsaroexpirationdate.Substring(0, 4), out year);
            int.TryParse(talsaroexpirationdate.Substring(5, 2), out month);
            int.TryParse(talsaroexpirationdate.Substring(8, 2), out day);
            System.DateTime dt = new System.DateTime(year, month, day);
            System.DateTime today = System.DateTime.Today;
            System.TimeSpan ts = dt - today;
            // The branch is empty on purpose: while a sub-login is still due, no expiry warning is
            // shown.
            if(!sublogged && !insublogin && login.lastconnectioncode != null && login.lastconnectioncode.Length > 0)
            {

            }
            else
            {
                // ts.Days counts whole days left, and is negative once the date has passed, which
                // is also below 50, so the warning still appears unless a sub-user id is set.
                if (ts.Days < 50)
                {
                    if (subuserid == null || subuserid.Length == 0)
                    {
                        EasyMessageBox.Show(language.gettranslation("Votre licence est encore active pour") + " " + ts.Days + " jours", null, null, null, false, null, "OK", null, null, language.gettranslation("Demande de renouvellement"), () => { Application.OpenURL("mailto:contact@quatato.com?subject=talsaro renewal&body="); });
                    }
                }
            }
        }

        // Sub-user permissions are reset here and only refilled from a group-properties answer in
        // Update.
        subuservisiblescenes = "";
        subusercanuseeditor = "";
        subusercanusedeviceeditor = "";

        // Status starting with "5" or "6" hides both editors and setup; a later group-properties
        // answer can show the editor panels again, but not the setup button.
        if (login.talsarouserstatus.Substring(0,1) == "5" || login.talsarouserstatus.Substring(0, 1) == "6")
        {
            sceneeditorpanel.SetActive(false);
            deviceeditorpanel.SetActive(false);
            setupbutton.SetActive(false);
        }
        else
        {
            sceneeditorpanel.SetActive(true);
            deviceeditorpanel.SetActive(true);
            setupbutton.SetActive(true);
        }

        language.oldlang = "fr";
        startingpanel.SetActive(false);

        licenceinfos.text = language.gettranslation("Licence accordée à") + " ";
        licenceinfos.text += login.talsarofullname == "" ? (login.talsarousername + " ") : (login.talsarofullname + " ");
        // Unlisted statuses go to default, which checks the first character for "4" and appends
        // the status text from index 2 onward.
        switch (login.talsarouserstatus)
        {
            case "2":
                licenceinfos.text += language.gettranslation("Edition Premium");
                break;
            case "3":
                licenceinfos.text += language.gettranslation("Edition Standard");
                break;
            case "5":
                licenceinfos.text += language.gettranslation("Mode Player");
                break;
            default:
                if (login.talsarouserstatus.Substring(0, 1) == "4") licenceinfos.text += language.gettranslation("Edition Un robot") + ", " + login.talsarouserstatus.Substring(2);
                else licenceinfos.text += language.gettranslation("Mode Player Un robot") + ", " + login.talsarouserstatus.Substring(2);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Applies a mode chosen elsewhere, only after any needed sub-login, and clears it so it runs once.
        if(login.pleaseselectmode != null && (sublogged || login.lastconnectioncode == null || login.lastconnectioncode == ""))
        {
            if (sublogged || login.lastconnectioncode == null || login.lastconnectioncode == "")
            {
                switch (login.pleaseselectmode)
                {
                    case "2":
                        onplay();
                        break;
                    case "1":
                        // An editor request runs only if its panel is visible; either way the
                        // request is cleared below, so it never retries.
                        if (sceneeditorpanel.activeSelf) onleveleditor();
                        break;
                    case "3":
                        if (deviceeditorpanel.activeSelf) ondeviceeditor();
                        break;
                }
            }
            login.pleaseselectmode = null;
        }

        // The time check allows one attempt per second, and insublogin stops a new prompt while
        // one is pending.
        if ((System.Environment.TickCount - lastulogtime) > 1000 && !sublogged && !insublogin && login.lastconnectioncode != null && login.lastconnectioncode.Length > 0)
        {
            lastulogtime = System.Environment.TickCount;
            subuserid = "";
            subusername = "";

            insublogin = true;
            // Stored credentials are used once and then set to null, so a failed attempt leads to
            // the prompt on the next try.
            if (login.connectionpassword != null && login.connectionpassword.Length > 0 && login.connectionusername != null && login.connectionusername.Length > 0)
            {
                subusername = login.connectionusername;
                xyz.checksubuser(login.talsarouserid, login.connectionusername, login.connectionpassword);
                login.connectionpassword = null;
                login.connectionusername = null;
            }
            else
            {
                // Cancelling disconnects and goes back to scene 1; leaving either field empty
                // clears insublogin, so the prompt comes back a second later.
                if(language.newlang == "fr") EasyMessageBox.Show("", null, null, null, false, null, "OK", null, null, "Annuler", () =>
                {
                    xyz.sessiondisconnect();
                    SceneManager.LoadScene(0 + 1);
                }, null, null, null, null, null, false, "Nom d'utilisateur", "Mot de passe", (x1, x2) =>
                {
                    if (x1 != "" && x2 != "")
                    {
                        subusername = x1;
                        xyz.checksubuser(login.talsarouserid, x1, x2);
                    }
                    else insublogin = false;
                });
                else EasyMessageBox.Show("", null, null, null, false, null, "OK", null, null, null, () =>
                {
                    xyz.sessiondisconnect();
                    SceneManager.LoadScene(0 + 1);
                }, null, null, null, null, null, false, "User Name", "Password", (x1, x2) =>
                {
                    if (x1 != "" && x2 != "")
                    {
                        subusername = x1;
                        xyz.checksubuser(login.talsarouserid, x1, x2);
                    }
                    else insublogin = false;
                });
            }
        }

        // A phase value of 3 marks a ready answer; resetting it to 0 makes sure it is handled
        // once. The answer is split on '$' into scenes, editor flag and device editor flag, and a
        // flag of "1" shows that panel. The sub-login counts as finished even if the answer fails.
        if (xyz.phase27 == 3)
        {
            xyz.phase27 = 0;
            if (xyz.answer27.Length >= 6 && xyz.answer27.Substring(0, 4) == "*OKI")
            {
                string[] vals = xyz.answer27.Split('$');
                if (vals.Length >= 4)
                {
                    subuservisiblescenes = vals[1];
                    subusercanuseeditor = vals[2];
                    if (subusercanuseeditor == "1") sceneeditorpanel.SetActive(true);
                    subusercanusedeviceeditor = vals[3];
                    if (subusercanusedeviceeditor == "1") deviceeditorpanel.SetActive(true);
                }
            }
            insublogin = false;
            sublogged = true;
        }

        // On success the sub-user id is the answer from index 5 onward, since index 4 is skipped.
        // A name such as "team:user1" has a group prefix, so the group's properties are requested
        // and the sub-login finishes when that answer arrives. A name without a colon, or one that
        // starts with a colon (pos 0), finishes at once.
        if (xyz.phase21 == 3)
        {
            xyz.phase21 = 0;
            if (xyz.answer21.Length >= 6 && xyz.answer21.Substring(0, 4) == "*OKI")
            {
                subuserid = xyz.answer21.Substring(5);

                int pos = subusername.IndexOf(':');
                if (pos > 0)
                {
                    string group = subusername.Substring(0, pos);
                    xyz.getgrpprops(login.talsarouserid, group);
                }
                else
                {
                    sublogged = true;
                    insublogin = false;
                }
            }
            else
            {
                // Failure leaves sublogged false, so Update tries again after another second.
                insublogin = false;
            }
        }
    }
}
