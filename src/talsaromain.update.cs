using UnityEngine;
using System;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections.Generic;
using RLD;
using CompressString;
using SimpleFileBrowser;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq;
using XenStudio.UI;

public partial class talsaromain : MonoBehaviour
{
    // Appel périodique (dans un thread principal Unity sûrement)
    void Update()
    {
        // Update runs every frame and serves as the single dispatcher for deferred requests. Other
        // code sets "please…" flags, frame countdowns and xyz.phaseNN values, and this method
        // consumes them in a fixed order. Moving a block changes whether its effect is seen in
        // this frame or the next. Here, Backspace during a wire drag hides the pipe panel, removes
        // the temporary wire and sets phase 2, so the phase-2 cleanup further down resets the drag
        // in this same frame.
        if (vlinkdrawingphase == 1 && Input.GetKeyDown(KeyCode.Backspace))
        {
            pipeui.SetActive(false);
            onvlinkui = 0;

            lastvsource = false;
            vlinkdrawingphase = 2;
            if (temppipe != null)
            {
                wire.removewire(temppipe);
                temppipe = null;
            }
        }
        // gestionnaire du selecteur de connexion de deux objets:
        if (Physics.autoSimulation == true)
        {
            // For as long as a wire is selected, object selection is kept empty on every frame.
            if (selectedwire != -1)
            {
                RTObjectSelection.Get.ClearSelection();
            }
            // debut code selecteur
            if (vlinkdrawingphase == 0)
            {
                // le clic sur un noeud ouvre le menu d'édition du noeud
                // le double clic sur un noeud lance la connexion entre deux noeuds
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                var wl = wire.GetClosestWire(ray);
                // Hover highlighting is updated only while no wire is selected and the left button
                // is up. Highlight levels used here are 0 for none, 1 for hover and 2 for
                // selected. wl is -1 when no wire is under the pointer.
                if (selectedwire == -1 && !Input.GetMouseButton(0))
                {
                    if (wl >= 0)
                    {
                        if (overwire != wl)
                        {
                            if (overwire != -1)
                                wire.setropehighlight(overwire, 0);
                            overwire = wl;
                            wire.setropehighlight(wl, 1);
                        }
                    }
                    else
                    {
                        if (overwire != -1)
                        {
                            wire.setropehighlight(overwire, 0);
                            overwire = -1;
                        }
                    }
                }
                // Clicks count only while onvlinkui is 0. A click on empty space (wl == -1)
                // deselects the wire and hides the pipe panel.
                if (Input.GetMouseButtonDown(0) && onvlinkui == 0)
                {
                    if (selectedwire != -1)
                        wire.setropehighlight(selectedwire, 0);

                    selectedwire = wl;

                    if (selectedwire != -1)
                    {
                        wire.setropehighlight(selectedwire, 2);
                        wire.getindex(temppipe);
                        // The pipe panel is loaded from the selected wire's own radius and colour.
                        piperadiusslider.value = wire.thewires[selectedwire].radius;
                        pipecolorimage.color = wire.thewires[selectedwire].col;
                        pipeui.SetActive(true);
                    }
                    else
                    {
                        pipeui.SetActive(false);
                        onvlinkui = 0;
                    }
                }
            }
            else
            {
                if (overwire != -1)
                {
                    wire.setropehighlight(overwire, 0);
                    overwire = -1;
                }
            }
            // Quand on relache la souris: fin de connexion des 2 objets....
            if (vlinkdrawingphase == 1)
            {
                // This is drag phase 1. The target is searched again on every frame. RaycastAll
                // results are not sorted by distance, so the match taken is the first one in array
                // order, not necessarily the nearest. The source object itself is never accepted
                // as a target.
                vlinktargeto = null;
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits;
                hits = Physics.RaycastAll(ray);
                int i = 0;
                for (i = 0; i < hits.Length; i++)
                {
                    Collider cl = hits[i].collider;
                    if (cl)
                    {
                        GameObject o = cl.gameObject;
                        if (o && (o != vlinksourceo))
                        {
                            connection c = o.GetComponentInChildren<connection>();
                            // An object is connectable only if it owns a connection component
                            // whose direct parent is that object.
                            if (c
                              && c.gameObject.transform.parent.gameObject == o)
                            {
                                vlinktargeto = o;
                                break;
                            }
                        }
                    }
                }
                // i is below hits.Length only when the loop stopped on a match. That is why i is
                // declared outside the loop.
                if (i < hits.Length)
                {
                    vlinkendpoint = hits[i].point;
                    // The temporary wire is created once per hover over a target. When the pointer
                    // leaves the target, the wire is removed, and it is recreated on return.
                    if (temppipe == null)
                    {
                        Vector3 start = new Vector3(vlinkstartpoint.x, vlinkstartpoint.y, vlinkstartpoint.z);
                        Color col = defpipecolor;
                        // Couleur par défaut de la "pipe" : si on a cliqué sur un objet qui contient le composant "subbasicsphere", alors on prend la couleur de cet objet....
                        var awe = vlinksourceo.GetComponent<subbasicsphere>();
                        // The source's shape colour is taken only on the first creation in a drag,
                        // and it also becomes the default for later wires. Recreations in the same
                        // drag use defpipecolor, which then already holds that colour.
                        if (awe && lastvsource == false)
                        {
                            col = awe.shapecolor;
                            defpipecolor = col;
                        }
                        lastvsource = true;
                        temppipe = wire.createwire(vlinksourceo, vlinkstartpoint, vlinktargeto, vlinkendpoint, col, defpipew);
                        piperadiusslider.value = defpipew;
                        pipecolorimage.color = col;
                    }
                    Cursor.SetCursor(vlinkcursor2, new Vector2(0, 0), CursorMode.ForceSoftware);
                    highlight(vlinktargeto);
                    // Releasing over a valid target keeps the wire: temppipe is forgotten without
                    // being removed. Releasing anywhere else leaves phase 1 unchanged, so the drag
                    // ends only on a target or with Backspace.
                    if (Input.GetMouseButtonUp(0))
                    {
                        RTObjectSelection.Get.ClearSelection();
                        vlinkdrawingphase = 2;
                        lastvsource = false;
                        pipeui.SetActive(false);
                        onvlinkui = 0;
                        temppipe = null;
                    }
                }
                else
                {
                    if (temppipe != null)
                    {
                        wire.removewire(temppipe);
                        temppipe = null;
                    }
                    Cursor.SetCursor(null, new Vector2(0, 0), CursorMode.ForceSoftware);
                    unhighlight();
                }
            }
            // Quand on commence à cliquer
            if (vlinkdrawingphase == 0 && selectedwire == -1 && overwire == -1)
            {
                // A new drag can start only when no wire is hovered or selected, so clicks on
                // wires never begin a connection.
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits;
                hits = Physics.RaycastAll(ray);
                GameObject o = null;
                int i;
                for (i = 0; i < hits.Length; i++)
                {
                    Collider cl = hits[i].collider;
                    if (cl)
                    {
                        o = cl.gameObject;
                        if (o)
                        {
                            connection c = o.GetComponentInChildren<connection>();
                            if (c
                              && c.gameObject.transform.parent.gameObject == o)
                            {
                                break;
                            }
                        }
                    }
                }
                if (i < hits.Length)
                {
                    // The drag begins on the button release over a connectable object. Phase 1
                    // then takes effect from the next frame, because its block has already run in
                    // this frame.
                    if (Input.GetMouseButtonUp(0))
                    { // DOUBLE CLIC....
                        vlinkstartpoint = hits[i].point;
                        vlinksourceo = o;
                        vlinkdrawingphase = 1;
                        RTObjectSelection.Get.ClearSelection();
                        var awe = vlinksourceo.GetComponent<subbasicsphere>();
                        if (awe != null)
                        {
                            pipecolorimage.color = awe.shapecolor;
                        }
                        piperadiusslider.value = defpipew;
                        pipeui.SetActive(true);
                    }
                    Cursor.SetCursor(vlinkcursor, new Vector2(0, 0), CursorMode.ForceSoftware);
                    highlight(o);
                }
                else
                {
                    Cursor.SetCursor(null, new Vector2(0, 0), CursorMode.ForceSoftware);
                    unhighlight();
                }
            }
            // En fin de sélection
            if (vlinkdrawingphase == 2)
            {
                // Phase 2 lasts a single frame: cursor and highlight are reset and the state goes
                // back to 0.
                vlinkdrawingphase = 0;
                lastvsource = false;
                Cursor.SetCursor(null, new Vector2(0, 0), CursorMode.ForceSoftware);
                unhighlight();
            }
            // fin code selecteur
        }
        else
        {
            // supprimer le selecteur de connexions
            if (temppipe != null)
            {
                // With physics auto-simulation off, wire editing is disabled. Any wire being drawn
                // is discarded, highlights are cleared and the drag state is reset on every frame.
                wire.removewire(temppipe);
                temppipe = null;
            }
            // on enleve une eventuelle trace "en cours" en vert
            if (selectedwire != -1)
            {
                wire.setropehighlight(selectedwire, 0);
                selectedwire = -1;
            }
            else if (overwire != -1)
            {
                wire.setropehighlight(overwire, 0);
                overwire = -1;
            }

            vlinkdrawingphase = 0;
            lastvsource = false;
        }
        // synchro du userid dans la webgl d'academy
        if (startwebgl.talsaroacademy == true)
        {
            playeronlyloadbutton.SetActive(false);
        }
        // Début du UPDATE CODE....====================================================
        if (pleasesetautosimulation && firstloadcount < Environment.TickCount)
        {
            startphysim();
            pleasesetautosimulation = false;
        }
        // en mode editeur, quand demandé, on sauvegarde le snapshot 
        if (pleasetakesnapshot == 1)
        {
            // The snapshot is retried on every frame until display.pleaseinvalidate is 0, or at
            // once while in Python edit. If getpreview returns null, the request is still dropped
            // without saving.
            if (display.pleaseinvalidate == 0 || inpythonedit == true)
            {
                byte[] pvb = getpreview();
                if (pvb != null)
                {
                    xyz.savesolutionpngsnapshot(talsaromainmenu.subuserid, lastsceneid, pvb);
                }
                display.wouldtakeasnapshot = 0;
                pleasetakesnapshot = 0;
            }
        }
        // Cache automatique des gizmos du panel couleur du point
        if (gcolorpicker != null && gcolorpicker.activeInHierarchy == true)
        {
            hidegizmos();
        }
        if (pleaseloadsimulation != null)
        {
            stopphysim();
            // loadcount counts Update calls, not milliseconds. A value of 500 lasts 500 frames,
            // which is about 8.3 s at 60 fps. Physics stays stopped on every frame of the wait.
            if (loadcount > 0)
            {
                loadcount--;
            }
            else
            {
                if (loadanotherscenephase != -1)
                {// ici on est l'intérieur d'un changement de scene, c'est station, etat 1, on attend un peu.
                    if (login.pleasesloadscene != null || xyz.phase33 != 0)
                    {
                        // login Load, ici c'est un smell, il faut passer par le même chemin que le bouton
                        // il s'agit peut être d'une demande en provenance du jeu
                    }
                    else
                    {
                        // The switch sees the current phase, and the post-increment has already
                        // advanced it for the next visit. The sequence is 0: edit mode and wait;
                        // 1: hand the name to login.pleasesloadscene and wait; 2: player mode and
                        // finish, with -1 meaning idle. While a login load or a phase33 request is
                        // pending, the phase does not advance.
                        switch (loadanotherscenephase++)
                        {
                            case 0:
                                seteditmode();
                                loadcount = 500;
                                break;
                            case 1:
                                scenechanged = false;
                                login.pleasesloadscene = pleaseloadsimulation;
                                if (startwebgl.talsaroacademy == true)
                                {
                                    loadcount = 500;
                                }
                                else
                                {
                                    loadcount = 500;
                                }
                                break;
                            case 2:
                                setplayermode();
                                pleaseloadsimulation = null;
                                loadanotherscenephase = -1;
                                break;
                        }
                    }
                }
                else
                {
                    // Charger une scene: on ne peut le faire que depuis le mode play, 
                    //   d'abord, on passe en mode play puis on lance le chargement en mode play....
                    if (talsaromainmenu.mode == 1)
                    {
                        stopsim();
                        login.pleasesloadscene = pleaseloadsimulation;
                        pleaseloadsimulation = null;
                    }
                    else
                    {
                        // si on passe ici c'et qu'on est en mode Edition, on démarre une transition: station/etape 1...qui attends 0.5s
                        stopsim();
                        // From edit mode the load is routed through the three-step phase sequence
                        // above. Only mode 1 hands the name straight to login.
                        loadanotherscenephase = 0;
                    }
                }
            }
        }
        // faire un chargement différé après reset de la scene 
        if (xyz.phase41 == 3)
        {
            xyz.phase41 = 0;
            // si pourcentage == 1, alors on a la main (l'utilisateur à accepté) pour quitter cette page :  
            quitok();
        }
        // ...et quitter l'application a la fin d'un reset (utilisé avec le code 'fin de session')
        if (pleasequit == true)
        {
            pleasequit = false;

            // In the academy build with a subuser, the subuser session is closed instead of
            // calling quitok.
            if (talsaromainmenu.subuserid != null && startwebgl.talsaroacademy == true)
            {
                xyz.clousesubuser(talsaromainmenu.subuserid);
            }
            else
            {
                quitok();
            }
        }
        if (pleaseexitpython == true)
        {
            pleaseexitpython = false;

            exitpython();
        }
        if (pleaseexitscratch == true)
        {
            pleaseexitscratch = false;
            exitscratch();
        }
        // Stop takes priority. If stop and run are requested in the same frame, run stays pending
        // and is handled on the next frame.
        if (pleasestopsim == true)
        {
            stopsim();
            pleasestopsim = false;
        }
        // si on avait un démarrage() différé
        else if (pleaserunsim == true)
        {
            runsim();
            pleaserunsim = false;
        }
        if (pleaseseteditmode == true)
        {
            seteditmode();
            pleaseseteditmode = false;
        }
        // smell: detect player termine le tuto on passe de 1 à 2
        if (playermode == false && tuto.tutostat == 1)
        {
            tuto.tutostat = 2;
        }
        // attente du retour du serveur en cas de chargement de scene
        if (xyz.phase33 == 3)
        {
            // A phase value of 3 means the server answer has arrived. The phase is reset to 0
            // before handling so the answer is processed once. On success, the text after the
            // 5-character "*OKI*" prefix is the scene id: "*OKI*42" gives "42".
            xyz.phase33 = 0;
            if (xyz.answer33 != null && xyz.answer33.Length >= 5 && xyz.answer33.Substring(0, 5) == "*OKI*")
            {
                doload();
                lastsceneopentime = Environment.TickCount;
                lastsceneid = xyz.answer33.Substring(5);
            }
            else
            {
                EasyMessageBox.Show(language.gettranslation("Impossible de charger la scène :") + filename2.text);
                transition.SetActive(false);
            }
        }
        // The request waits while a message is displayed. filename2 keeps the name so that a
        // failed load can report it.
        if (login.pleasesloadscene != null && msg == false)
        { // Charger une scene en prenant comme reférence le formatage qui vient de login.cs
          // Determination de l'id d'une scene à partir de son nom: celle-ci devra être accéssible en lecture....
            xyz.getsceneidwithsharingread(login.pleasesloadscene);
            filename2.text = login.pleasesloadscene;
            login.pleasesloadscene = null;
        }
        if (playermode == true)
        {
            exportplayonlymode.SetActive(false);
            importplayonlymode.SetActive(false);
            sendtorealplayonlymode.SetActive(false);
            sendtorealplayonlymodepython.SetActive(false);
            // Export and import need exactly one selected object with an interpretor. The
            // send-to-robot buttons also need an exact, case-sensitive match on the listed system
            // internal names or device category and name, and they follow the open editor: block
            // or Python.
            if (selectedObjects.Count == 1 && selectedObjects[0].GetComponent<interpretor>())
            {
                exportplayonlymode.SetActive(true);
                importplayonlymode.SetActive(true);
                sendtorealplayonlymode.SetActive(false);
                sendtorealplayonlymodepython.SetActive(false);
                // Envoyer au robot réel: seulement si API robot disponible
                var m = selectedObjects[0].GetComponent<msystem>();
                if (m)
                {
                    if (m.internalname == "mbot.mbot" || m.internalname == "Mbot")
                    {
                        if (inscratchedit == true)
                        {
                            sendtorealplayonlymode.SetActive(true);
                        }
                        if (inpythonedit == true)
                        {
                            sendtorealplayonlymodepython.SetActive(true);
                        }
                    }
                }
                var m2 = selectedObjects[0].GetComponent<midevice>();
                if (m2 && m2.catname == "Arduino")
                {
                    if (inscratchedit == true)
                    {
                        sendtorealplayonlymode.SetActive(true);
                    }
                    if (inpythonedit == true)
                    {
                        sendtorealplayonlymodepython.SetActive(true);
                    }
                }
                if (m2)
                {
                    if (m2.devicename == "Codok" || m2.devicename == "Maqueen")
                    {
                        if (inscratchedit == true)
                        {
                            sendtorealplayonlymode.SetActive(true);
                        }
                        if (inpythonedit == true)
                        {
                            sendtorealplayonlymodepython.SetActive(true);
                        }
                    }
                }
                if (m2 && m2.catname == "Ednex")
                {
                    if (inscratchedit == true)
                    {
                        sendtorealplayonlymode.SetActive(true);
                    }
                    if (inpythonedit == true)
                    {
                        sendtorealplayonlymodepython.SetActive(true);
                    }
                }
            }
        }
        // Demande différée de envoi sur robot !
        if (_pleasedosendreal > 0)
        {
            // on lance le chargement de la DLL "système d'exploitation" Scratch
            if (_pleasedosendreal == 3)
            {
                interpretor.load1end = 0;
                interpretor.load2end = 0;
                StartCoroutine(interpretor.pleaseload1());
                StartCoroutine(interpretor.pleaseload2());
                _pleasedosendreal--;
            }
            else
            if (_pleasedosendreal == 2)
            {
                if (interpretor.load1end == 1 && interpretor.load2end == 1)
                {
                    _pleasedosendreal--;
                }
            }
            else
            if (_pleasedosendreal == 1)
            {
                _pleasedosendreal = 0;
                if (pleasedosendreal != null && pleasedosendreal.Length > 0)
                {
                    _dosendreal();
                    pleasedosendreal = null;
                }
            }
            else
            {
                _pleasedosendreal--;
            }
        }
        if (_pleasedosendrealpython > 0)
        {
            if (_pleasedosendrealpython == 3)
            {
                interpretor.load1end = 0;
                interpretor.load2end = 0;
                StartCoroutine(interpretor.pleaseload1());
                StartCoroutine(interpretor.pleaseload2());
                _pleasedosendrealpython--;
            }
            else
            if (_pleasedosendrealpython == 2)
            {
                // In the Python variant, any non-zero load flag counts as finished.
                if (interpretor.load1end != 0 && interpretor.load2end != 0)
                {
                    _pleasedosendrealpython--;
                }
            }
            else
            if (_pleasedosendrealpython == 1)
            {
                _pleasedosendrealpython = 0;
                if (pleasedosendrealpython != null && pleasedosendrealpython.Length > 0)
                {
                    _dosendrealpython();
                    pleasedosendrealpython = null;
                }
            }
            else
            {
                _pleasedosendrealpython--;
            }
        }
        // chargement différé des scripts de traduction....
        if (pleaseinitlanguage > 0)
        {
            // Countdowns like this one fire exactly once, on the frame they reach 0. Values of 0
            // or less are idle.
            if (--pleaseinitlanguage == 0)
            {
                language.init();
            }
        }
        // cache automatique du scratchwait...
        if (scratchwait.activeInHierarchy == true && Environment.TickCount - openscratchtime > 1100)
        {
            scratchwait.SetActive(false);
        }
        // close remote différé....
        if (pleasecloseremote > 0)
        {
            if (--pleasecloseremote == 0)
            {
                Remote.close();
            }
        }
        // Affiche/Cache la main camera !
        if (Input.GetKeyDown(KeyCode.C) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftControl))
        {
            if (maincamerao.activeInHierarchy)
            {
                maincamerao.SetActive(false);
            }
            else
            {
                maincamerao.SetActive(true);
            }
        }
        // Un sous-utilisateur demande d'ouvrir directement un enonce
        if (msg == false && xyz.phase20 == 0 && mainscript.pleaseopensubusedchallenge != null && mainscript.pleaseopensubusedchallenge.Length > 0)
        {
            filename2.text = mainscript.pleaseopensubusedchallenge;
            doload();
            mainscript.pleaseopensubusedchallenge = "";
        }
        // Demarrage de la caméra player
        if (pleasestartplayer > 0)
        {
            if (--pleasestartplayer == 0)
            {
                startplayer();
            }
        }
        // Cadrage différé de la vue sur l'objet chargé
        if (pleasefittoview > 0 && msgphase == 0)
        {
            if (xyz.phase19 == 3 || xyz.phase19 == 0)
            {
                if (--pleasefittoview == 0)
                {
                    List<GameObject> go3 = new List<GameObject>();
                    go3.Add(fitthis);
                    RTObjectSelection.Get.SetSelectedObjects(go3);
                    fittoview();
                }
            }
        }
        // objet soumis  la gravité....Remise a zero comprise !
        if (pleasereset > 0 || Input.GetKey(KeyCode.F2))
        {
            Rigidbody[] lr = FindObjectsOfType<Rigidbody>();
            // on mémorise l'état d'origine
            var ba = new bool[lr.Length];
            for (int i = 0; i < lr.Length; i++)
            {
                ba[i] = lr[i].isKinematic;
                lr[i].isKinematic = false;
            }
            restoreobjstransform();
            for (int i = 0; i < lr.Length; i++)
            {
                lr[i].isKinematic = ba[i];
            }
            // Holding F2 with no pending reset drives the count to -1, which is clamped back to 0.
            // Auto-simulation is re-enabled only once the count is used up and pleasesetautosim
            // was set.
            if (--pleasereset <= 0)
            {
                pleasereset = 0;
                if (pleasesetautosim == true)
                {
                    Physics.autoSimulation = true;
                    pleasesetautosim = false;
                }
            }
        }
        // on est en mode player depuis 1 seconde....de plus l'écoute du slider ne semble fantionner que de temps en temps après un changement de mode, on force la synchronisation!
        if (pleaseplayerscratchmode == true && Environment.TickCount > playerscratchmodetime + 1000)
        {
            pleaseplayerscratchmode = false;
            playerscratchmode();
        }
        if (pleasereselect == true)
        {
            pleasereselect = false;
            if (playermode == false)
            {
                RTObjectSelection.Get.SetSelectedObjects(selectedObjects);
            }
        }
        // ici on valide qu'un objet panel a les commandes run/stop qui vont bien selon la sélection d'un objet
        if (playermode == true)
        {
            panelobject.SetActive(false);
            if (selectedObjects.Count == 1)
            {
                if (hasruningprogram(selectedObjects[0]) > 0)
                {
                    playplaymode.SetActive(true);
                    stopplaymode.SetActive(false);
                }
                else
                {
                    playplaymode.SetActive(false);
                    stopplaymode.SetActive(true);
                }
                if (inscratchedit == true)
                {
                    if (hasprogram(selectedObjects[0]) == 1)
                    { // il  a un programme  python
                        ppythonmode.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        ppythonmode.transform.parent.gameObject.SetActive(true);
                    }
                }
                if (inpythonedit == true)
                {
                    if (hasprogram(selectedObjects[0]) == 2)
                    { // il  a un programme  scratch
                        pscratchmode.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        pscratchmode.transform.parent.gameObject.SetActive(true);
                    }
                }
            }
        }
        if (pleaselaunchplayer == true)
        {
            pleaselaunchplayer = false;
            setplayermode();
        }
        if (playermode == true && Screen.width > 0)
        { // test deco 3d listbox
            // split.value is a fraction of the screen width. For example, with split 0.4 on a 1000
            // px screen, a pointer at x = 500 gives 0.5, which counts as over the 3D view. The
            // Screen.width > 0 test prevents a division by zero.
            if ((Input.mousePosition.x / Screen.width) > split.value)
            {
                mouseover3drender();
            }
            else
            {
                mousenotover3drender();
            }
        }
        // Listing des noms (for file dialog) dans les listcombobox
        if (pleaseopendd != null && pleaseopendd.IsExpanded == false)
        {
            // pleaseopendd is not cleared here, so while it is set the list is reopened whenever
            // it collapses. Option i is item child 1 + i of Content, because child 0 is skipped.
            pleaseopendd.Show();
            Transform li = pleaseopendd.gameObject.transform.Find("Dropdown List");
            if (li)
            {
                Transform lv = li.Find("Viewport");
                if (lv)
                {
                    Transform lc = lv.Find("Content");
                    if (lc)
                    {
                        for (int i = 0; i < pleaseopendd.options.Count; i++)
                        {
                            Transform li1 = lc.GetChild(1 + i);
                            if (li1)
                            {
                                Transform fitl = li1.Find("filename");
                                if (fitl)
                                {
                                    TMP_Text ttd = fitl.GetComponent<TMP_Text>();
                                    if (ttd)
                                    { // si la fenetre de fichier est ouverte, on corrige la langue des objets dans la fenetre dfichier
                                        // Names come from lddoptions or sddoptions through
                                        // tolanguagespecific, and dates come from the matching
                                        // *options2 list.
                                        if (pleaseopendd == ldd && lddoptions2.Count > i)
                                        {
                                            ttd.text = tolanguagespecific(lddoptions[i]);
                                        }
                                        if (pleaseopendd == sdd && sddoptions2.Count > i)
                                        {
                                            ttd.text = tolanguagespecific(sddoptions[i]);
                                        }
                                    }
                                }
                                Transform lid1 = li1.Find("date");
                                if (lid1)
                                {
                                    TMP_Text ttd = lid1.GetComponent<TMP_Text>();
                                    if (ttd)
                                    {
                                        if (pleaseopendd == ldd && lddoptions2.Count > i)
                                        {
                                            ttd.text = lddoptions2[i];
                                        }
                                        if (pleaseopendd == sdd && sddoptions2.Count > i)
                                        {
                                            ttd.text = sddoptions2[i];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // En cas de demande de reset du panelobject, après un delay
        if (pleaserefreshpanelobject > 0)
        {
            if (--pleaserefreshpanelobject == 0)
            {
                refreshpanelobject(selectedObjects);
            }
        }
        // En cas de demande de désactivation des interactions dans la scene
        if (pleasedisableinteract)
        {
            // Disable is processed before enable, so when both are requested in the same frame,
            // interaction ends up enabled.
            pleasedisableinteract = false;
            disablesceneinteract();
        }
        // En cas de demande de activation des interactions dans la scene
        if (pleaseenableinteract)
        {
            pleaseenableinteract = false;
            enablesceneinteract();
        }
        // Si on a besoin de dupliquer l'objet sélectionné
        if (pleaseduplicate == true)
        {
            pleaseduplicate = false;
            docloneobject();
        }
        // On garde la session pour ce programme sur le serveur de validation avec un pas de 60 secondes
        if (Environment.TickCount > validatesessiontime)
        {
            // The session is renewed at most once every 60000 ms. The first renewal happens as
            // soon as the tick count passes the initial validatesessiontime.
            validatesessiontime = Environment.TickCount + 60000;
            xyz.sessionvalidatexyz();
        }
        // Le post loading, ça veux dire que la scene est chargée, inclus les scripts, etc, plus facile à vérifier en un coup, plutot
        // que d'imaginer une sorte d'API avec les programmes, les designs, etc....
        if (iseditor.postloadprocessrequired > 0)
        {
            // This is the post-load repair of stored block programs. It runs once, when the
            // countdown reaches exactly 0. Any stored block with an empty name, or an id of
            // 0x20000000 (536870912) or more, cannot be matched and must be rebuilt from the live
            // block table in iscratch.iSis.
            if (--iseditor.postloadprocessrequired == 0)
            {
                var ar = FindObjectsOfType<msystem>();
                for (int j = 0; j < ar.Length; j++)
                {
                    var li = ar[j].gameObject.GetComponent<interpretor>();
                    if (li)
                    {
                        bool paf = false;
                        for (int i = 0; i < li.myiS._iSis.Count; i++)
                        {
                            // si les champs name sont vides ou les id >= 536870912, 
                            //   avec une copie directe du programme scratch passé dans la structure myis (entrée is)
                            //   à aucun moment on fait la comparaison f45c9fb3-101c-7154-7732-f7a01c5cb391 avec 52e6f567-f1b8-bf81-1568-2134b709dbcf
                            //   puisque on compare systématiquement name et id d'abors, ce qui est vide donc il n'y a pas de match de blocs !
                            //   la réparation consiste à initialiser les blocs de scratch pour obtenir un message __scratch__initblocks qui va revalider le script memorisé
                            //
                            //   pour le mode déplacé, quand on le regarde, il est restauré autotmatiquement ....
                            if (li.myiS._iSis[i].name == "" || (li.myiS._iSis[i].id >= 0x20000000))
                            {
                                // on doit reinitialiser, mais ne le faire que si on a un élément pour ce système  trouvé à éditer dans le post loading ag
                                if (paf == false)
                                {
                                    // initblockandcats is requested at most once per system on
                                    // each pass, on the first block that needs repair. The loaded
                                    // block table may not be ready yet, which is why the retry
                                    // path below exists.
                                    initblockandcats(ar[j].gameObject);
                                    paf = true; // scratch chargera de manière asynch      <<<<<----------------------------------------- a surveiller, sera fatal si l'on n'arrive pas à le recharger plus loin !
                                }
                                int o;
                                for (o = 0; o < iscratch.iSis.Count; o++)
                                {
                                    if (iscratch.iSis[o].id == li.myiS._iSis[i].id)
                                    {
                                        break;
                                    }
                                }
                                if (o < iscratch.iSis.Count)
                                {
                                    // Positionner bien le bon nom de blockname, lorsqu'on a le même id que dans le qui est en cours d'élabo par Scratch
                                    var s = li.myiS._iSis[i];
                                    // A block is matched by id only. Its name, colours, type and
                                    // category are then copied from the live table, and the entry
                                    // is written back at index i further down.
                                    s.name = iscratch.iSis[o].name;
                                    // On a reinit tous les blocs de scratch par le message ZZZ
                                    List<iscratch._iSu> br = new List<iscratch._iSu>();
                                    iscratch.iS_parseblockname(s.name, ref br);
                                    s.pcolor = iscratch.iSis[o].pcolor;
                                    s.fcolor = iscratch.iSis[o].fcolor;
                                    s.type = iscratch.iSis[o].type;
                                    s.cat = iscratch.iSis[o].cat;
                                    int n, p;
                                    for (n = 0, p = br.Count; n < p; n++)
                                    {
                                        List<string> lss;
                                        if (br[n].options.Length > 0 && n < s.values.Count && n < br.Count)
                                        {
                                            lss = interpretor.parse(br[n].options, ';');
                                            string spff = s.values[n];
                                            // A value of the form "#$#posoption=N" is replaced by
                                            // option N of that argument's ';'-separated option
                                            // list. For example, "#$#posoption=2" with options
                                            // "a;b;c" becomes "c". The "> 13" test requires at
                                            // least one character after the prefix.
                                            if (spff.Length > 13 && spff.Substring(0, 13) == "#$#posoption=")
                                            {
                                                // recreation a la volee du nom du "ième" élément d'une liste
                                                int posOption = -1;
                                                // When TryParse fails, it sets posOption to 0, so a
                                                // non-numeric suffix selects the first option.
                                                Int32.TryParse(spff.Substring(13), out posOption);
                                                if (posOption < lss.Count)
                                                {
                                                    s.values[n] = lss[posOption];
                                                }
                                            }
                                        }
                                    }
                                    li.myiS._iSis[i] = s;
                                    // ....et on met à  jour tous les blocs de ce systeme pour valider le nouvel id = bloc mémorisé pour ce programme !!!                                   
                                    gpostloadcount = 0;
                                }
                                else
                                {
                                    // The id is not in the live table yet, so the whole check is
                                    // re-armed 10 frames later. gpostloadcount is reset on every
                                    // successful match, so this allows 9 consecutive retries. The
                                    // 10th consecutive failure takes the branch below.
                                    if (++gpostloadcount < 10)
                                    {
                                        iseditor.postloadprocessrequired = 10; // on retente une batterie de tests au cas où Scratch aurait été long à charger ses DLLs
                                    }
                                    else
                                    {
                                        // si on est arrivé jusqu'ici c est qu'on a pas réussi à obtenir ce bloc en question, alors on arrete, on efface TOUTE l'initialisation sauvegardée, il faudra recréer un programme depuis scratch
                                        EasyMessageBox.Show(language.gettranslation("Bloc de programme invalide trouvé pour le système, le programme a été effacé"));
                                        // This is the give-up path. The system's whole stored
                                        // program is cleared. The outer loop is ended by pushing j
                                        // past the end, and the countdown is zeroed so no further
                                        // pass runs.
                                        li.is_clearprog();
                                        j = ar.Length; // on arrete
                                        iseditor.postloadprocessrequired = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // En cas de "nouvelle scene" suite à un timer remis à zero
        if (pleasedonewscene == true)
        {
            pleasedonewscene = false;
            // A new scene starts with an empty undo history.
            undos = new List<byte[]>();
            undobutton.SetActive(false);
            donewscene();
            if (loadprocessing == true)
            { // on cache puis on reaffiche pour longtemps la fenetre de chargement...avec "Chargement en preparation"
                // The load dropdown stays disabled until the scene list answer re-enables it.
                // Player mode lists readable scenes, while edit mode lists writable ones.
                ldd.enabled = false;
                if (playermode == true)
                {
                    xyz.getscenelistwithsharingread(login.talsarouserid, true);
                }
                else
                {
                    xyz.getscenelistwithsharingwrite(login.talsarouserid, true);
                }
                showmsg(msgs[MSG_LOADING], 120, language.gettranslation("Chargement de la liste des scènes"));

                // on désactive les interactions si nous sommes dans la liste des scenes
                disablesceneinteract();



                loadicon.texture = scenetex;
                saving = false;
                if (loaddlgmode == 0) fileloaddlg.SetActive(true);
                loadprocessing = false;
            }
        }
        // En cas de doSave - différé !
        if (pleasedosave == true)
        {
            pleasedosave = false;
            dosave();
        }
        // En cas d'ouverture scratch - différé !
        if (pleaseopenscratch > 0)
        {
            if (--pleaseopenscratch == 0)
            {
                openscratch();
            }
        }
        // En cas d'ouverture python - différé !
        if (Input.GetMouseButton(0) == false && pleaseopenpython > 0)
        {
            // The countdown is paused while the left button is held.
            if (--pleaseopenpython == 0)
            {
                openpython();
            }
        }
        // petit différé des objets selectionnés....
        if (inpythonedit == false && inscratchedit == false && saveselectedObjects != null && playermode == false && restoreseltime < Environment.TickCount)
        {
            RTObjectSelection.Get.SetSelectedObjects(saveselectedObjects);
            saveselectedObjects = null;
        }
        // en cas de suppression d'objet sélectionné....
        if (pleasedeleteselectedobject == true)
        {
            setchanged();
            var so = selectedObjects; // on mémorise la sélection première, l'effacement de la sélection va effacer l'objet "selectedObjects"
            pleasedeleteselectedobject = false;
            RTObjectSelection.Get.ClearSelection(true);

            // so holds the list captured before ClearSelection.
            for (int j = 0; j < so.Count; j++)
            {
                // supprimer les connexions selectionnées
                for (int i = wire.thewires.Count - 1; i >= 0; i--)
                {
                    // A wire is removed when the topmost ancestor of its start or end is the
                    // deleted object, so only scene roots match. Walking thewires from the end
                    // keeps the remaining indices valid if removewire shrinks the list.
                    GameObject startparent = wire.thewires[i].start;
                    while (startparent.transform.parent != null)
                    { // il doit toujours y avoir un enfant !
                        startparent = startparent.transform.parent.gameObject;
                    }
                    GameObject endparent = wire.thewires[i].end;
                    while (endparent.transform.parent != null)
                    { // ou il doit toujours y avoir un enfant !
                        endparent = endparent.transform.parent.gameObject;
                    }
                    // Destroy takes effect at the end of the frame, so the object still exists for
                    // the rest of this Update.
                    if (so[j] == startparent || so[j] == endparent)
                    {// detruire la connexion
                        wire.removewire(wire.thewires[i].o);
                    }
                }
                // supprime l'objet lui-même
                Destroy(so[j]);
            }
        }
        // si un seul objet est sélectionné, alors, positionner correctement le panel flottant de l'objet devant un objet en mode design   
        if (playermode == false)
        {
            if (selectedObjects.Count > 0)
            {
                // A destroyed first selection compares equal to null, and the whole selection list
                // is then dropped.
                if (selectedObjects[0] == null)
                {
                    selectedObjects = new List<GameObject>();
                }
                else
                {
                    Vector3 sp = Camera.main.WorldToScreenPoint(selectedObjects[0].transform.position);// recuperer la bonne position "non adaptée au panel! sur le nouvel objet
                                                                                                       // recuperer la dimension du paneln puis le déplacer
                    var lpn = panelobject.GetComponent<RectTransform>();
                    // The floating panel sits 500 px right of and 400 px above the object's screen
                    // point, clamped inside the screen by its own size. For example, on a
                    // 1920x1080 screen with a 400x300 panel and an object at (1700, 900), the
                    // panel goes from (2200, 1300) to (1520, 780). The maximum clamp is applied
                    // last, so it wins when the screen is narrower than twice the panel.
                    float nx = sp.x + 500;
                    float ny = sp.y + 400;
                    if (nx < lpn.rect.width) nx = lpn.rect.width;
                    if (ny < lpn.rect.height) ny = lpn.rect.height;
                    if (nx > (Screen.width - lpn.rect.width)) nx = Screen.width - lpn.rect.width;
                    if (ny > (Screen.height - lpn.rect.height)) ny = Screen.height - lpn.rect.height;
                    lpn.transform.position = new Vector3(nx, ny);
                }
            }
        }
        // si objet seul selectionne, et une simulation en fonctionnement, alors on maintient à jour les valeurs affichées dans le panelobject
        if (Physics.autoSimulation && selectedObjects.Count == 1 && Environment.TickCount - lastdynamicrefreshtime > 100)
        {
            lastdynamicrefreshtime = Environment.TickCount;
            refreshobjecttoolbox(selectedObjects[0]);
        }
        // Demande de désactiver les "Gizmos" pour les objets
        if (activeGizmo != moveGizmo && moveGizmo.IsEnabled == true)
        {
            moveGizmo.SetEnabled(false);
        }
        // Traiter la demande de sauvegarde d'une scene / snapshot
        if (xyz.phase9 == 3)
        {
            xyz.phase9 = 0;
            if (xyz.answer9 != null && xyz.answer9.Length >= 5 && xyz.answer9.Substring(0, 5) == "*OKI*")
            {
                // ici le tableau [sddoptions[i] lui-meme sddoptions2[i]]
                // le callback de la saisie complete du nom, lui meme _dosave()s
                showmsg(msgs[MSG_LOADOK], 1);
                if (saving == true)
                {
                    if (savedlgmode == 1)
                    { // on est en mode dialogue pour la sauvegarde de scene (inclut la sauvegarde de snapshot)
                        String[] tmpnames = xyz.answer9.Substring(5).Split(';');
                        // The reply after "*OKI*" is a ';'-separated list of "name%date%owner%id"
                        // entries. The four FileBrowserHelpers lists are rebuilt together and must
                        // stay index-aligned.
                        string[] f = new string[1];
                        f[0] = ".";
                        FileBrowserHelpers.cloudfiles = new List<string>();
                        FileBrowserHelpers.cloudfilesdates = new List<string>();
                        FileBrowserHelpers.cloudfilesid = new List<string>();
                        FileBrowserHelpers.cloudfilesowner = new List<string>();

                        FileBrowserHelpers.fbhuserid = xyz.userid;

                        for (int i = 0; i < tmpnames.Length; i++)
                        {
                            // A trailing ';' leaves an empty last element, and the empty-name
                            // check drops it.
                            String[] dat = tmpnames[i].Split('%');
                            if (dat[0].Length > 0)
                            {
                                if (canbeaddedtosceneslist(dat[0]) == true)
                                {
                                    FileBrowserHelpers.cloudfiles.Add(dat[0]);
                                    FileBrowserHelpers.cloudfilesdates.Add(dat[1]);
                                    FileBrowserHelpers.cloudfilesid.Add(dat[3]);
                                    FileBrowserHelpers.cloudfilesowner.Add(dat[2]);
                                }
                            }
                        }
                        FileBrowser.reset();// pour etre sur !
                        FileBrowserHelpers.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.SetFilters(true, f);
                        insavedlg = true;
                        FileBrowser.lang = language.newlang;
                        FileBrowser.ShowSaveDialog(
                          (paths, exist, delete, ro, id) =>
                          {
                              _dosave(paths, exist, delete, ro, id);
                              if (talsaromainmenu.subuserid != null && talsaromainmenu.subuserid.Length > 0)
                                  pleasetakesnapshot = display.wouldtakeasnapshot = 1; // a sub-user's save sends the snapshot of his work too
                          },
                          () =>
                          {
                              cancelsave();
                          },
                          false,
                          "", "" + language.gettranslation("Enregistrement de la scène"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), "");
                        // on désactive les interactions si nous sommes dans la liste des scenes
                        disablesceneinteract();
                    }
                    else
                    {
                        toddfilelist(ref sdd, xyz.answer9.Substring(5));
                        if (filename.text.Length == 0)
                        {
                            if (sddoptions.Count > 0)
                            {
                                filename.text = sddoptions[0];
                            }
                        }
                        sdd.enabled = true;
                    }
                }
                else
                {
                    if (loaddlgmode == 1)
                    { // on est en mode dialogue pour le chargement de scene
                        String[] tmpnames = xyz.answer9.Substring(5).Split(';');
                        string[] f = new string[1];
                        f[0] = ".";
                        FileBrowserHelpers.cloudfiles = new List<string>();
                        FileBrowserHelpers.cloudfilesdates = new List<string>();
                        FileBrowserHelpers.cloudfilesid = new List<string>();
                        FileBrowserHelpers.cloudfilesowner = new List<string>();
                        FileBrowserHelpers.cloudfilesicon = new List<string>();

                        FileBrowserHelpers.fbhuserid = xyz.userid;
                        for (int i = 0; i < tmpnames.Length; i++)
                        {
                            String[] dat = tmpnames[i].Split('%');
                            if (dat.Length > 3 && dat[0].Length > 0)
                            {
                                if (canbeaddedtosceneslist(dat[0]) == true)
                                {
                                    // When pleasehidecustom is 1, entries with owner "0" whose
                                    // name contains any of the listed substrings are left out of
                                    // the load list.
                                    if (!(pleasehidecustom == 1 && dat[2] == "0"
                                        && (dat[0].IndexOf("mBot") >= 0
                                        || dat[0].IndexOf("mbot") >= 0
                                        || dat[0].IndexOf("Codey") >= 0)))
                                    {
                                        FileBrowserHelpers.cloudfiles.Add(dat[0]);
                                        FileBrowserHelpers.cloudfilesdates.Add(dat[1]);
                                        FileBrowserHelpers.cloudfilesid.Add(dat[3]);
                                        FileBrowserHelpers.cloudfilesowner.Add(dat[2]);
                                    }

                                }
                            }
                        }

                        FileBrowser.reset(); // pour etre sur !
                        FileBrowserHelpers.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.SetFilters(true, f);
                        inloaddlg = true;
                        FileBrowser.lang = language.newlang;


                        // on désactive les interactions si nous sommes dans la liste des scenes
                        disablesceneinteract();

                        FileBrowser.ShowLoadDialog(
                                        (paths, exist, delete, ro, id) =>
                                        {
                                            _doload(paths, exist, delete, ro, id);
                                        },
                                        () =>
                                        {
                                            cancelload();
                                        },
                                        false,
                                        "", "" + language.gettranslation("Chargement de la scène"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), language.gettranslation("Supprimer")
                                        );
                    }
                    else
                    {
                        toddfilelist(ref ldd, xyz.answer9.Substring(5));
                        ldd.enabled = true;
                    }
                }
            }
            else
            {
                showmsg(msgs[MSG_LOADERR], 2);
            }
        }
        // Traiter la demande de chargement enonce
        if (xyz.phase20 == 3)
        {
            xyz.phase20 = 0;
            if (xyz.answer20 != null && xyz.answer20.Length >= 5 && xyz.answer20.Substring(0, 5) == "*OKI*")
            {
                MIS.doload(xyz.answer20.Substring(5));
                showmsg(msgs[MSG_LOADOK], 1);

            }
            else
            {
                showmsg(msgs[MSG_LOADERR], 2);
            }
        }
        // Traiter la demande de sauvegarde de programme
        if (xyz.phase12 == 3)
        {
            xyz.phase12 = 0;
            if (xyz.answer12 != null && xyz.answer12.Length >= 5 && xyz.answer12.Substring(0, 5) == "*OKI*")
            {
                showmsg(msgs[MSG_LOADOK], 1);
                if (saving == true)
                {
                    if (savedlgmode == 1)
                    { // on est en mode dialogue pour la sauvegarde de programme
                        String[] tmpnames = xyz.answer12.Substring(5).Split(';');
                        string[] f = new string[1];
                        f[0] = ".";
                        FileBrowserHelpers.cloudfiles = new List<string>();
                        FileBrowserHelpers.cloudfilesdates = new List<string>();
                        FileBrowserHelpers.cloudfilesid = new List<string>();
                        FileBrowserHelpers.cloudfilesowner = new List<string>();
                        FileBrowserHelpers.fbhuserid = xyz.userid;
                        for (int i = 0; i < tmpnames.Length; i++)
                        {
                            String[] dat = tmpnames[i].Split('%');
                            if (dat[0].Length > 0)
                            {
                                FileBrowserHelpers.cloudfiles.Add(dat[0]);
                                FileBrowserHelpers.cloudfilesdates.Add(dat[1]);
                                // Program entries carry no usable id, so every program is listed
                                // with id "-1".
                                FileBrowserHelpers.cloudfilesid.Add("-1");
                                FileBrowserHelpers.cloudfilesowner.Add(dat[2]);
                            }
                        }

                        FileBrowser.reset();// pour etre sur !
                        FileBrowserHelpers.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.SetFilters(true, f);
                        insavedlg = true;
                        FileBrowser.lang = language.newlang;
                        FileBrowser.ShowSaveDialog(
                          (paths, exist, delete, ro, id) =>
                          {
                              _doprogsave(paths, exist, delete, ro, id);
                          },
                          () =>
                          {
                              cancelsave();
                          },
                          false,
                          "", "" + language.gettranslation("Enregistrement du programme"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), "");

                        // on désactive les interactions si nous sommes dans la liste des scenes
                        disablesceneinteract();

                    }
                    else
                    {
                        toddfilelist(ref sdd, xyz.answer12.Substring(5));
                    }
                }
                else
                {
                    if (loaddlgmode == 1)
                    { // on est en mode dialogue pour le chargement de programme
                        String[] tmpnames = xyz.answer12.Substring(5).Split(';');
                        string[] f = new string[1];
                        f[0] = ".";
                        FileBrowserHelpers.cloudfiles = new List<string>();
                        FileBrowserHelpers.cloudfilesdates = new List<string>();
                        FileBrowserHelpers.cloudfilesid = new List<string>();
                        FileBrowserHelpers.cloudfilesowner = new List<string>();
                        FileBrowserHelpers.fbhuserid = xyz.userid;
                        for (int i = 0; i < tmpnames.Length; i++)
                        {
                            String[] dat = tmpnames[i].Split('%');
                            if (dat[0].Length > 0)
                            {
                                FileBrowserHelpers.cloudfiles.Add(dat[0]);
                                FileBrowserHelpers.cloudfilesdates.Add(dat[1]);
                                FileBrowserHelpers.cloudfilesid.Add("-1");
                                FileBrowserHelpers.cloudfilesowner.Add(dat[2]);
                            }
                        }

                        FileBrowser.reset(); // pour etre sur !
                        FileBrowserHelpers.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.Mode = (FileBrowser.PickMode)1; // smell
                        FileBrowser.SetFilters(true, f);
                        inloaddlg = true;
                        FileBrowser.lang = language.newlang;
                        FileBrowser.ShowLoadDialog(
                                        (paths, exist, delete, ro, id) =>
                                        {
                                            _doprogload(paths, exist, delete, ro, id);
                                        },
                                        () =>
                                        {
                                            cancelload();
                                        },
                                        false,
                                        "", "" + language.gettranslation("Chargement du programme"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), language.gettranslation("Supprimer")
                                        );
                    }
                    else
                    {
                        toddfilelist(ref ldd, xyz.answer12.Substring(5));
                    }
                }
            }
            else
            {
                showmsg(msgs[MSG_LOADERR], 2);
            }
        }
        // Traiter la demande de suppression de scene
        if (xyz.phase16 == 3)
        {
            xyz.phase16 = 0;
            if (xyz.answer16 != null && xyz.answer16.Length >= 4 && xyz.answer16.Substring(0, 4) == "*OKI")
            {
                showmsg(msgs[MSG_DELETEOK], 2);
            }
            else
            {
                showmsg(msgs[MSG_DELETEERR], 2);
            }
        }
        // Traiter la demande de suppression de programme
        if (xyz.phase17 == 3)
        {
            xyz.phase17 = 0;
            if (xyz.answer17 != null && xyz.answer17.Length >= 4 && xyz.answer17.Substring(0, 4) == "*OKI")
            {
                showmsg(msgs[MSG_DELETEOK], 2);
            }
            else
            {
                showmsg(msgs[MSG_DELETEERR], 2);
            }
        }

        // Traiter la demande de sauvegarde de scene
        if (xyz.phase7 == 3)
        {
            xyz.phase7 = 0;
            if (xyz.answer7 != null && xyz.answer7.Length >= 4 && xyz.answer7.Substring(0, 4) == "*OKI")
            {
                showmsg(msgs[MSG_SAVEOK], 2);
            }
            else
            {
                // proposer une notice d'upgrade lors du depassement du quota sur le nombre de scenes sauvegardees
                if (xyz.answer7 == "*NO1002") EasyMessageBox.Show(
                  language.gettranslation("Votre quota de sauvegarde de scènes est dépassé. Vous devez effacer une scène sauvegardée ou disposer d'une licence supérieure pour étendre votre quota."),
                  Button1: "Ok",
                  Action1: null,
                  Button2: language.gettranslation("En savoir plus sur les versions"),
                  Action2: () =>
                  {
                      if (language.newlang == "fr")
                      {
                          Application.OpenURL("http://simulator.example?lang=fr");
                      }
                      else
                      {
                          Application.OpenURL("http://simulator.example");
                      }
                  }
                );
                // This is reached for any answer that is not "*OKI". The quota notice above
                // appears only for the exact answer "*NO1002", and this error message follows it
                // in every case.
                showmsg(msgs[MSG_SAVEERR], 2);
            }
        }
        // Traiter la demande de sauvegarde de snapshot
        if (xyz.phase11 == 3)
        {
            xyz.phase11 = 0;
            if (xyz.answer11 != null && xyz.answer11.Length >= 4 && xyz.answer11.Substring(0, 4) == "*OKI")
            {
                showmsg(msgs[MSG_SAVEOK], 2);
            }
            else
            {
                showmsg(msgs[MSG_SAVEERR], 2);
            }
        }
        // en cas de transition necesssitée après sauvegarde ou autre.... pour montrer le snapshot de la scene
        if (xyz.phase24 == 4)
        {
            xyz.phase24 = 0;
            if (xyz.data24 != null)
            { // on considere que le snapshot est valide
                bytestosolution(xyz.data24);
                xyz.data24 = null;
            }
            if (startwebgl.talsaroacademy == true)
            {
                pleasefadeoffanddestroytransitionma = true;
            }
        }
        // Traiter la demande de chargement projet - recuperation en cours....
        if (pleaseloaddefered == 0 && xyz.phase19 == 4)
        {
            xyz.phase19 = 0;
            if (xyz.data19 == null)
            { // rien à faire !
                showmsg(msgs[MSG_LOADERR], 2);
            }
            else
            {
                // la chaine a été compressée via talsaroloader et est dans data19
                byte[] bufi = CompressString.StringCompressor.Decompress(xyz.data19); // conversion du flux de mirWandaLANDS à un objet mirwanda
                if (bufi == null)
                { // On a reçu des données compressées avec du "n'importe quoi"
                    showmsg(msgs[MSG_LOADERR], 2);
                }
                else
                {
                    // on dit this car un flux peu posseder
                    List<GameObject> lgo = new List<GameObject>();
                    // An empty decompressed buffer yields no objects and ends in the load-error
                    // message below. The buffer is released and collected immediately because
                    // scene payloads can be large.
                    if (bufi.Length != 0)
                    {
                        lgo = lands.bytestoobjects(bufi, this); // ici un callback vers le main s'il faut rajouter un substub pour gerer un filedialog par le main!
                        bufi = null; // libérer la sombre mémoire decompressée
                        GC.Collect();// on recupère toute cette memoire mainteannt
                    }
                    if (lgo.Count > 0)
                    { // il y aune liste d'objet dont le principal d'indice 0
                      // par défaut, chaque objet racine doit avoir un groupe racine, seul contrainte: 
                      //   le script devra calculer une moyenne des childs[0].x childs[0].z de chaque objet au premier niveau pour placer le bon objet....la magie du groupe !
                        lgo[0].AddComponent<substub>().gs = lgo;
                        // Root lgo[0] receives a substub holding the whole loaded list. The list
                        // must not be empty here.
                        msystem mn = lgo[0].AddComponent<msystem>();
                        midevice mm = lgo[0].GetComponent<midevice>();
                        if (mn != null && mm != null)
                        {
                            mn.miniconsole = null; // par défaut pas de miniconsole, on ne retient que si on a trouvé la description sur laquelle est posée la miniconsole
                            if (pleasespawn != null)
                            {
                                midevice sp1 = pleasespawn.GetComponent<midevice>();
                                if (sp1 != null)
                                {
                                    mm.deviceid = sp1.deviceid;
                                }
                            }
                            mn.internalname = mm.devicename; // le nom originel....sera positionné à <nomdu device>%id une fois la scene entiere chargé....si c'est le premier à charger
                            // A mini console is attached only when child 1 is named
                            // "miniconsolepanel" and has at least one child. The input field is
                            // looked up under that child's first child.
                            if (mn.gameObject.transform.childCount >= 2
                              && mn.gameObject.transform.GetChild(1).transform.childCount >= 1
                              && mn.gameObject.transform.childCount > 1
                              && mn.gameObject.transform.GetChild(1).gameObject.name == "miniconsolepanel")
                            { // la console peut être gérée par c# si l'objet child[0] existe bien, c'est l'ordinateur, et si child[1] existe bien et c'est le processeur, dont le dernier child est le panneau miniconsole
                                mn.miniconsole = mn.gameObject.transform.GetChild(1).gameObject;
                                mn.console = mm.gameObject.transform.GetChild(1).transform.GetChild(0).gameObject.GetComponentInChildren<TMP_InputField>();
                                if (mn.console)
                                {
                                    RectTransform rtc = mn.console.gameObject.transform.parent.gameObject.GetComponent<RectTransform>();
                                    // Only a console parent exactly 40 units high is raised to 60.
                                    // Other heights are left as loaded.
                                    if (rtc && rtc.sizeDelta.y == 40)
                                    { // c'est un fix à réclamer de la part des designers
                                        rtc.sizeDelta = new Vector2(rtc.sizeDelta.x, 60);
                                    }
                                }
                            }
                            // The display name numbers systems that share an internal name, and
                            // the new one is included in the count. With two existing "X" systems,
                            // the new one becomes "X#3".
                            int xx = 0;
                            foreach (msystem m in FindObjectsOfType<msystem>())
                            {
                                if (m.internalname == mn.internalname)
                                {
                                    xx++;
                                }
                            }
                            mn.displayname = mn.internalname + "#" + xx.ToString();
                            if (globalrun == true)
                            {
                                mn.pleaserun = true;
                            }
                            if (pleasespawn != null)
                            {
                                lgo[0].transform.position = new Vector3(pleasespawn.transform.position.x, lgo[0].transform.position.y, pleasespawn.transform.position.z);
                            }
                            // The loaded root is never left below its system's miny. When miny is
                            // 0, the floor is y = 0 instead. For example, y = -2 with miny = 1.5
                            // becomes 1.5.
                            if (mn.miny != 0)
                            {
                                if (lgo[0].transform.position.y < mn.miny)
                                {
                                    lgo[0].transform.position = new Vector3(lgo[0].transform.position.x, mn.miny, lgo[0].transform.position.z);
                                }
                            }
                            else
                            {
                                if (lgo[0].transform.position.y < 0)
                                {
                                    lgo[0].transform.position = new Vector3(lgo[0].transform.position.x, 0, lgo[0].transform.position.z);
                                }
                            }
                            // code VVVV fog droit renvoyé par le serveur
                            if (login.talsarouserstatus.Substring(0, 1) == "4" || login.talsarouserstatus.Substring(0, 1) == "6")
                            {
                                // For statuses starting with "4" or "6", the text from index 2 on
                                // is a name prefix the user may load. For example, status "4:abc"
                                // gives "abc", which accepts "abcd" and refuses "ab" or "xyz",
                                // case-insensitively. Global systems skip this check. The value
                                // "$elec" additionally accepts devices in the "elec" or "diag"
                                // category.
                                string scs = login.talsarouserstatus.Substring(2);
                                var system = lgo[0].GetComponent<msystem>();
                                bool alloww = false;
                                // on doit juste vérifier si le nom du systeme est valide si la scene a été passée en mode global, sinon c'est pas la peine
                                if (system && !system.isglobal)
                                {
                                    if (scs == "$elec")
                                    { // on doit aussi accepter des components IoT
                                        var mde = lgo[0].GetComponent<midevice>();
                                        if (mde != null)
                                        {
                                            if (string.Compare(mde.catname, "elec", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(mde.catname, "diag", StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                alloww = true;
                                            }
                                        }
                                    }
                                    // A refused system is deselected and destroyed, and the
                                    // licence notice is shown.
                                    if (alloww == false 
                                    &&(system.internalname.Length < scs.Length
                                      || string.Compare(scs, system.internalname.Substring(0, scs.Length), StringComparison.OrdinalIgnoreCase) != 0))
                                    {
                                        OnSelectionChanged(null);
                                        selectedObjects = new List<GameObject>();
                                        Destroy(lgo[0]);
                                        EasyMessageBox.Show(
                                          language.gettranslation("Vous devez disposer d'une licence Standard ou Premium pour accéder à ce système"),
                                          Button1: "Ok",
                                          Action1: null,
                                          Button2: language.gettranslation("En savoir plus sur les versions"),
                                          Action2: () =>
                                          {
                                              if (language.newlang == "fr")
                                              {
                                                  Application.OpenURL("http://simulator.example?lang=fr");
                                              }
                                              else
                                              {
                                                  Application.OpenURL("http://simulator.example");
                                              }
                                          }
                                        );
                                    }
                                }
                            }
                        }
                        List<GameObject> lgo2 = new List<GameObject>();
                        if (lgo[0])
                        { // l'objet "racine" est bien chargé
                            fitthis = lgo[0];
                            lgo2.Add(lgo[0]);
                            RTObjectSelection.Get.SetSelectedObjects(lgo2);
                            showmsg(msgs[MSG_LOADOK], 1);
                        }
                        else
                        {
                            showmsg(msgs[MSG_LOADERR], 2);
                        }
                    }
                    else
                    {
                        showmsg(msgs[MSG_LOADERR], 2);
                    }
                    if (pleasespawn != null)
                    {
                        Destroy(pleasespawn);
                        showmsg(msgs[MSG_LOADOK], 1);
                    }
                }
            }
        }
        // un tableau de device différé de createcustomedevice renvoie la liste des éléments chargés: on lance le chargement de l'objet customdevice = *CUST*[0]....
        if (pleaseloaddefered != 0)
        {
            // Custom devices are fetched one per server round trip. A request is sent when phase19
            // is idle, its answer is taken when phase19 reaches 4, and then the position advances.
            // The single-device block above requires pleaseloaddefered to be 0, so while this
            // runs, only this block consumes phase19 answers.
            if (customdevicesidspos < customdevicesids.Count)
            {
                if (xyz.phase19 == 0)
                {
                    xyz.loaddevice("", customdevicesids[customdevicesidspos]);
                }
                else
                if (xyz.phase19 == 4)
                {
                    xyz.phase19 = 0;
                    if (xyz.data19 == null)
                    { // rien à faire !
                        loadbuffer = new byte[0];
                        freeloadedcustomdevices();
                        pleaseloaddefered = 0; // !!!
                        showmsg(msgs[MSG_LOADERR], 2);
                        // On a null payload the whole deferred load is abandoned. The "*NO5*"
                        // answer also gets a usage-rights message on top of the generic error.
                        if (xyz.answer19 == "*NO5*")
                        {
                            EasyMessageBox.Show(language.gettranslation("Cette scène contient un ou plusieurs éléments soumis à droits d'utilisation, rapprochez-vous svp du créateur de cette scène pour obtenir plus d'informations à ce sujet"));
                        }
                    }
                    else
                    {
                        // la chaine a été compressée via talsaroloader et est dans data19
                        byte[] bufi = CompressString.StringCompressor.Decompress(xyz.data19); // conversion du flux de mirWandaLANDS à un objet mirwanda
                        if (bufi == null)
                        { // On a reçu des données compressées avec du "n'importe quoi"
                            freeloadedcustomdevices();
                            pleaseloaddefered = 0; // !!!
                            showmsg(msgs[MSG_LOADERR], 2);
                        }
                        else
                        {
                            // on dit this car un flux peu posseder
                            List<GameObject> lgo = new List<GameObject>();
                            if (bufi.Length != 0)
                            {
                                lgo = lands.bytestoobjects(bufi, this); // ici un callback vers le main s'il faut rajouter un substub pour gerer un filedialog par le main!
                                bufi = null; // libérer la sombre mémoire decompressée
                                GC.Collect();// on recupère toute cette memoire maintenant

                            }
                            if (lgo.Count > 0)
                            { // il y aune liste d'objet dont le principal d'indice 0
                              // par défaut, chaque objet racine doit avoir un groupe racine, seul contrainte: 
                              //   le script devra calculer une moyenne des childs[0].x childs[0].z de chaque objet au premier niveau pour placer le bon objet....la magie du groupe !
                                loadedcustomdevices.Add(lgo[0]);

                                substub stub = lgo[0].AddComponent<substub>();
                                midevice msd = lgo[0].GetComponent<midevice>();
                                if (msd)
                                {
                                    msd.deviceid = customdevicesids[customdevicesidspos]; // on garentit que le deviceid est bien spécifié
                                }
                                stub.gs = lgo;

                            }
                            else
                            {
                                freeloadedcustomdevices();
                                pleaseloaddefered = 0; // !!!
                                showmsg(msgs[MSG_LOADERR], 2);
                            }
                        }
                    }
                    // The position advances even after a failure. pleaseloaddefered is already 0
                    // by then, so no further device is requested.
                    customdevicesidspos++;
                }
            }
            else
            {
                // on a chargé tous les composants
                if (mediasidspos >= mediasids.Count)
                {
                    // The scene is rebuilt only after every custom device has been fetched and
                    // mediasidspos has reached the end of mediasids. The final false argument
                    // marks the second pass, which re-links the loaded devices into the scene.
                    pleaseloaddefered = 0; // !!!
                    // maintenant à nous de réassigner les customdevice aux composants logiciels noircis qui les référencent....object *CUST*[1] désigne le "1er" device chargé....avec un skip dans le parcours de l'objet pour passer le styub
                    Debug.Log("loading scene");
                    int lem = bytestoproject(loadbuffer, ref customdevicesids, ref mediasids, false); // false veut dire qu'on recharge un objet de la scene
                    loadbuffer = new byte[0];
                    freeloadedcustomdevices();  // libérer les sub custom stub qui ont etre créés préalablement

                    // si le nombre d'elements devices n'est pas exactement le même que le nombre de loaded customdevices: erreur !!!
                    if (lem < 0)
                    {
                        showmsg(msgs[MSG_LOADERR], 2);
                    }
                    else
                    {
                        afterloadscenephase = 1; // phase d'attente que tous les objets sont bien chargés
                    }
                }
            }
        }
        // phase d'attente que tous les customdevice soient chargés......
        if (afterloadscenephase != 0)
        {
            if (afterloadscenephase == 1)
            {
                // Completion waits until every subcustom in the scene reports loadphase 3. With no
                // subcustom at all, ri stays 1 and the load completes on this frame.
                var mea = FindObjectsOfType<subcustom>();
                int ri = 1;
                for (int i = 0; i < mea.Length; i++)
                {
                    if (mea[i].loadphase != 3)
                    {
                        ri = 0;
                    }
                }
                if (ri == 1)
                {
                    afterloadscenephase = 2;
                }
            }
            if (afterloadscenephase == 2)
            { // tous les customdevice sont chargés et correctement validés: tout a été chargé
                afterloadscenephase = 0; // action terminée
                showmsg(msgs[MSG_LOADOK], 1);
                // pleaselaunchplayer is read earlier in Update, so the player starts on the next
                // frame. A subuser named "public:public" never gets a stored solution loaded.
                if (talsaromainmenu.mode == 1 && multiuserclientconnected == 0)
                { // on charge les noms des objets en mode player avec le nom canonique de l'algo pour le mode player uniquement
                    if (talsaromainmenu.subuserid != null && talsaromainmenu.subuserid.Length > 0 && talsaromainmenu.subusername != "public:public")
                    {
                        xyz.loadsolution(talsaromainmenu.subuserid, lastsceneid);
                    }
                    // chargement du la scene depuis le main menu: donc on doit lancer le player tout seul
                    pleaselaunchplayer = true;
                }
                else
                {
                    if (mainscript.pleaseopensubuserid != null && mainscript.pleaseopensubuserid.Length > 0)
                    { // Ce code s'active lorsqu'un sous-utilisateur clique sur un résultat de sa recherche....(cf document_open.cs [on charge un signal])
                        xyz.loadsolution(mainscript.pleaseopensubuserid, mainscript.pleaseopensceneid);
                        mainscript.pleaseopensubuserid = "";
                        mainscript.pleaseopensceneid = "";
                    }
                }
            }
        }
        // Traiter la demande de chargement projet - recuperation en cours....
        if (xyz.phase8 == 3)
        {
            xyz.phase8 = 0;
            if (xyz.answer8 != null
                    && xyz.answer8 != "err"
                    && xyz.answer8 != ""
                    && xyz.answer8.Substring(0, 4) != "*NO1")
            {
                // This drops the 5-character reply prefix. The remainder is read as hex, two
                // characters per byte: "0aff" gives { 0x0A, 0xFF }, and the buffer is half the
                // string length.
                xyz.answer8 = xyz.answer8.Substring(5);
                // conversion a la volee d'une chaine hexadecimale en tableau de byte
                loadbuffer = new byte[xyz.answer8.Length / 2];
                for (int i = 0, j = xyz.answer8.Length; i < j; i = i + 2)
                {
                    byte by = 0;
                    by = Convert.ToByte(xyz.answer8.Substring(i, 2), 16);
                    loadbuffer[i / 2] = by;
                }
                // A non-zero result from the first pass (true) is a load error. A zero result
                // starts the two-step deferred load above, using the id lists that were filled by
                // reference.
                if (bytestoproject(loadbuffer, ref customdevicesids, ref mediasids, true) != 0)
                { // on utilise des sub pour différer le chargement des scenes qui peuvent contenir plusieurs scenes indépendantes !
                    loadbuffer = new byte[0];
                    showmsg(msgs[MSG_LOADERR], 2);
                }
                else
                {
                    pleaseloaddefered = 1; // demande le chargement en deux étapes, la première demande chaque device en custom....puis le relie un par un !
                }
            }
            else
            {
                loadbuffer = new byte[0];
                showmsg(msgs[MSG_LOADERR], 2);
            }
        }
        // Traiter la demande de chargement du programme....
        if (xyz.phase10 == 3)
        {
            xyz.phase10 = 0;
            if (xyz.answer10 != null
                    && xyz.answer10 != "err"
                    && xyz.answer10 != ""
                    && xyz.answer10.Substring(0, 4) != "*NO1")
            {
                xyz.answer10 = xyz.answer10.Substring(5);
                // conversion a la volee d'une chaine hexadecimale en tableau de byte
                byte[] buf = new byte[xyz.answer10.Length / 2];
                for (int i = 0, j = xyz.answer10.Length; i < j; i = i + 2)
                {
                    byte by = 0;
                    by = Convert.ToByte(xyz.answer10.Substring(i, 2), 16);
                    buf[i / 2] = by;
                }
                int re = -1;
                // After a file dialog the live selection can be empty. The program then goes to
                // the last non-empty selection instead.
                if (selectedObjects.Count == 0 && lastselectedObjects.Count > 0)
                {
                    re = bytestoprogram(buf, lastselectedObjects); // depuis un dialogue de fichier, on ne peut avoir accés qu'à la derniere sélection valide...
                }
                else
                {
                    re = bytestoprogram(buf, selectedObjects);
                }
                if (re < 0)
                {
                    showmsg(msgs[MSG_LOADERR], 2);
                }
                else
                {
                    showmsg(msgs[MSG_LOADOK], 1);
                    refreshpanelobject(selectedObjects);
                    refreshpanelobject(selectedObjects);
                }

            }
            else
            {
                showmsg(msgs[MSG_LOADERR], 2);
            }
        }
        // deltaTime is a running average that moves 10% toward each new unscaled frame time. For
        // example, an average of 0.020 and a frame of 0.030 give 0.021. Time.timeScale has no
        // effect on it.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }
}
