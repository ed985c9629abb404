/*
 * Bridges a scene object to two scripting front ends: block programs run by its interpretor and
 * Python scripts run by its ipython component. It exposes 'manager' commands that start, stop,
 * reset, select, show or hide other msystem objects picked by display-name prefix, count contacts,
 * read positions, drive challenge steps and read or write public static fields by reflection. It
 * also exposes 'tuto' commands that show tutorial messages and watch how blocks are connected.
 * Start wires handlers into the sibling components' events, so block ids reach is_externcycle or
 * is_externvalue and Python calls reach Apply through the names registered in ip_addpfunctions. A
 * Python tuto.message only records parameters; Update builds the message on a later frame. Block
 * and Python paths share blklist, blklistmode, lasttestblocstat and tutoeventresult, which
 * together decide what a test block or tuto.result reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using TMPro;
using PythonSharp.Language;



/// <summary>
/// Implements IFunction so that the single instance registered under every Python name in
/// ip_addpfunctions receives those calls in Apply, which dispatches on the name it is given.
/// </summary>
public class manager : MonoBehaviour, PythonSharp.Language.IFunction
{
    /// <summary>
    /// The msystem on the same GameObject. Start subscribes to its warm-up, terminate, load, save,
    /// clone and block-definition events, and FixedUpdate reads from it while run is set.
    /// </summary>
    private msystem M;


    /// <summary>
    /// Indicators toggled by setmanual and setauto, and both hidden by is_externterminate. Either
    /// may be left unassigned, which the null checks allow.
    /// </summary>
    public GameObject manualimage;
    public GameObject autoimage;

    /// <summary>
    /// Block interpreter on this GameObject: computestrvalue and computevalue read block inputs,
    /// and setstat marks a block's state. This is distinct from iscratch.INTER, the globally
    /// current interpreter whose block list the tutorial tests inspect.
    /// </summary>
    interpretor INTER;
    int G;

    /// <summary>
    /// Edge memory for the tutorial layout tests, static so every manager shares it. A test reports
    /// 1 only when it passes while this is 0, and then sets it to 1; a failing test resets it to 0.
    /// It is set to 1 when a test starts, so a layout that is already satisfied at that moment
    /// counts only after it has been broken and rebuilt.
    /// </summary>
    static int lasttestblocstat;

    ipython IPY;

    tuto Tuto;

    /// <summary>
    /// Shown during a run: is_externwarmup activates it and is_externterminate deactivates it.
    /// </summary>
    public GameObject whenrun;

    /// <summary>
    /// True between warm-up and terminate; gates the reads in FixedUpdate.
    /// </summary>
    bool run;

    bool manual;

    /// <summary>
    /// Message kind recorded by tuto_message and consumed by Update: 0 regular, 1 hook two blocks,
    /// 2 order blocks, 3 menu.
    /// </summary>
    int mode;

    /// <summary>
    /// Block indices used by modes 1 and 2. Apply resets them to 0 and 1 on every tuto_message
    /// call.
    /// </summary>
    int firstblock;

    int lastblock = 1;

    /// <summary>
    /// Passed as the first argument of inittuto2 in mode 3; defaults to "play".
    /// </summary>
    string menu = "play";

    string text = "";

    /// <summary>
    /// Button labels for the message; null means no button.
    /// </summary>
    string b1;
    string b2;

    /// <summary>
    /// Prefix code taken from the message text: 0 for none, 1 after "happy:", 2 after "sad:".
    /// </summary>
    int i;

    /// <summary>
    /// Set to 1 by tuto_message so that Update builds the message. It is cleared only when that
    /// build succeeds, so a thrown exception makes Update try again on the next frame.
    /// </summary>
    int domessage;

    /// <summary>
    /// Block definitions, one record per CRLF-separated line, with '#'-separated fields: kind
    /// (value or regular), a category number matching an frcatdef entry, block id, label, then two
    /// colours. Each {V} in a label is an input, and the interpreter reads the nth input at
    /// position 2n-1. For the property block, for example, the choice list is pccvalues[1] and the
    /// system name is read at position 3.
    /// </summary>
    private string frblockdef="value#2#e000000#Nombre de systèmes démarrés dans {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e000001#Démarrer des systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e000002#Stopper des systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e000004#Sélectionner les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e000005#Cacher les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e000006#Montrer les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"
     + "value#2#e000003#Nombre de systèmes dans {V[$syslist$]} entrés en contact avec {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e000007#Définir le nombre d'étapes à {V:1}#202020#c0c0c0\r\n"
     + "regular#2#e000008#Définir le niveau {V:1} comme terminé#202020#c0c0c0\r\n"
     + "regular#2#e000009#Définir le défi comme perdu et afficher {V}#202020#c0c0c0\r\n"
     + "value#2#e00000a#Propriété {V[Position X;Position Y;Position Z]:Position Y} pour le système {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e00000b#Réinitialiser les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"
     + "value#2#e00000c#Nombre de systèmes dans {V[$syslist$]} en contact avec {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#2#e00000d#Réinitialiser nombre de systèmes dans {V[$syslist$]} entrés en contact avec {V[$syslist$]}#202020#c0c0c0\r\n"
     + "regular#3#e000100#Message {V}, bouton vert {V}, bouton rouge {V}#404040#b0b0b0\r\n"
     + "value#3#e000101#Résultat message#202020#c0c0c0\r\n"
     + "regular#3#e000102#Message {V}, {V[accrocher un bloc à un autre;ordonner des blocs]:accrocher un bloc à un autre} {V} à {V}#404040#b0b0b0\r\n"
     + "regular#3#e000103#Message {V}, bouton {V[play]:play}#404040#b0b0b0\r\n"
     + "regular#3#e000104#Effacer message#404040#b0b0b0\r\n"
     + "regular#3#e000105#Bloquer les interactions#404040#b0b0b0\r\n"
     + "regular#3#e000106#Ouvrir une simulation {V}#404040#b0b0b0\r\n"
     + "regular#2#e000107#Ecrire un objet personnalisable{V}.{V}={V}#404040#b0b0b0\r\n"
     + "value#2#e000108#Lire un objet personnalisable{V}.{V}#202020#c0c0c0\r\n"
     + "regular#2#e000109#Cacher les chronomètres#202020#c0c0c0\r\n"
     + "regular#2#e00010a#Montrer les chronomètres#202020#c0c0c0";

    /// <summary>
    /// Categories named by the second field of each block definition: 2 is Manager and 3 is
    /// Tutoriel, each with its own colour.
    /// </summary>
    private string frcatdef="Manager#2#ffffff\r\n"
	 + "Tutoriel#3#f0f0f0";


    /// <summary>
    /// Python machine received in ip_addpfunctions and kept after registration.
    /// </summary>
    PythonSharp.Machine machine;

    /// <summary>
    /// French help for the Python editor. Entries alternate between a name or call snippet and its
    /// help text. ip_getpwords returns this array when language.newlang is "fr".
    /// </summary>
    private string[] pwordsfr={
"manager",
"Bibilothèque pour le manager de mode player",
"manager.startedsystems(\"\")",
"manager.startedsystems(<liste>)\nRetourne le nombre de systèmes appartenant à la liste et possédant un programme et démarrés\nParamètre: début du nom des systèmes (vide=tout)",
"manager.startsystems(\"\")",
"manager.startsystems(<liste>)\nDémarre les systèmes appartenant à la liste\nParamètre: début du nom des systèmes (vide=tout)",
"manager.stopsystems(\"\")",
"manager.stopsystems(<liste>)\nArrête les systèmes appartenant à la liste\nParamètre: début du nom des systèmes (vide=tout)",
"manager.selectsystems(\"\")",
"manager.selectsystems(<liste>)\nSélectionne les systèmes appartenant à la liste\nParamètre: début du nom des systèmes (vide=tout)",
"manager.showsystems(\"\")",
"manager.showsystems(<liste>\nMontre les systèmes appartenant à la liste\nParamètre: début du nom des systèmes (vide=tout)",
"manager.hidesystems(\"\")",
"manager.hidesystems(<liste>)\nCache les systèmes appartenant à la liste\nParamètre: début du nom des systèmes (vide=tout)",
"manager.numberofobjectscomeintocontact(\"\",\"\")",
"manager.numberofobjectscomeintocontact(<liste>,<objet2>)\nRetourne le nombre de systèmes appartenant à la liste et possédant un programme entrés en contact avec l'objet 2\nParamètres: début du nom des systèmes (vide=tout), nom du deuxième système",
"manager.numberofobjectsincontact(\"\",\"\")",
"manager.numberofobjectsincontact(<liste>,<objet2>)\nRetourne le nombre de systèmes appartenant à la liste et possédant un programme en contact avec l'objet 2\nParamètres: début du nom des systèmes (vide=tout), nom du deuxième système",
"manager.numberofobjectsproperty(0,\"\")",
"manager.numberofobjectsproperty(<numéro propriété>,<nom du système)\nRetourne la propriété d'un système\nParamètres: propriété (0,posx, 1=posy,2=posz), nom d'un système",
"manager.setstepnumbers(1)",
"manager.setstepnumbers(<valeur>)\nDéfini le nombre d'étapes du défi\nParamètre: nombre d'étapes du défi",
"manager.endstep(1)",
"manager.setstepnumbers(<valeur>)\nMarque l'étape comme terminée\nParamètre: numéro de l'étape",
"manager.abort(\"\")",
"manager.abort(<message>)\nSignale le défi comme perdu et affiche un message\nParamètres: message",
"manager.writecustomobject(\"\",\"\",1)",
"manager.writecustomobject(<classe>,<variable>,<valeur>)\nEcrit la variable appartenant à la classe avec la valeur\nParamètres: classe, variable, valeur",
"manager.readcustomobject(\"\",\"\")",
"manager.readcustomobject(<classe>,<variable>)\nRetourne la valeur de la variable appartenant à la classe\nParamètres: classe, variaable",
"manager.resetsystems(\"\")",
"manager.resetsystems(<liste>)\nRéinitialise les systèmes appartenant à la liste\nParamètre: début du nom des systèmes (vide=tout)",
"manager.hidechronometers()",
"manager.hidechronometers()\nCache les chronomètres",
"manager.showchronometers()",
"manager.showchronometers()\nMontre les chronomètres",
"tuto",
"Bibilothèque pour la création de tutoriels",
"tuto.message()",
"tuto.message()\nAffiche un message avec un ou 2 éventuels boutons\nParamètres: text, button1,button2,mode,firstblock,lastblock,menu",
"tuto.result()",
"tuto.result()\nRetourne le résultat du message\nParamètre: aucun",
"tuto.opensimulation(\"masimulation\")",
"tuto.opensimulation(<nom de la simulation>)\nOuvre une simulation\nParamètre: nom de la simulation",
"tuto.openurl(\"monurl\")",
"tuto.opensimulation(<url)\nOuvre une url\nParamètre: url"};

    /// <summary>
    /// English counterpart of pwordsfr with the same alternating layout, returned for any language
    /// other than "fr".
    /// </summary>
    private string[] pwordsen={
"manager",
"Library for the player mode manager",
"manager.startedsystems(\"\")",
"manager.startedsystems(<list>)\nReturn the number of systems belonging to the list and having a program and started\nArguments: begining of the systems name (void=all)",
"manager.startsystems(\"\")",
"manager.startsystems(<list>)\nStart systems belonging to the list\nArguments: begining of the systems name (void=all)",
"manager.stopsystems(\"\")",
"manager.stopsystems(<list>)\nStop systems belonging to the list\nArguments: begining of the systems name (void=all)",
"manager.selectsystems(\"\")",
"manager.selectsystems(<list>)\nSelect systems belonging to the list\nArguments: begining of the systems name (void=all)",
"manager.showsystems(\"\")",
"manager.showsystems(<list>)\nShow systems belonging to the list\nArguments: begining of the systems name (void=all)",
"manager.hidesystems(\"\")",
"manager.hidesystems(<list>)\nHide systems belonging to the list\nArguments: begining of the systems name (void=all)",
"manager.numberofobjectscomeintocontact(\"\",\"\")",
"manager.numberofobjectscomeintocontact(<list>,<object2>)\nReturn number of systems belonging to the list and having a program which had a contact with object2\nArguments: begining of the systems name (void=all), name of 2nd system",
"manager.numberofobjectsincontact(\"\",\"\")",
"manager.numberofobjectsincontact(<list>,<object2>)\nReturn number of systems belonging to the list and having a program in contact with object2\nArguments: begining of the systems name (void=all), name of 2nd system",
"manager.systemproperty(1,\"\")",
"manager.systemproperty(<property num>,<object name>)\nReturn a system property\nArguments: property (0,posx, 1=posy,2=posz), system name",
"manager.setstepnumbers(1)",
"manager.setstepnumbers(<value>)\nDefine the number of steps for the challenge\nArgument: number of steps",
"manager.endstep(1)",
"manager.setstepnumbers(<value>)\nSet the step as terminated\nArgument: step number",
"manager.abort(\"\")",
"manager.abort(<message>)\nSet the challenge as lost and display a message\nArgument: message",
"manager.writecustomobject(\"\",\"\",1)",
"manager.writecustomobject(<class>,<variable>,<value>)\nWrite the variable of the class with the value\nArguments: class, variable, value",
"manager.readcustomobject(\"\",\"\")",
"manager.readcustomobject(<class>,<variable>)\nRetturn the value of the variable of the class\nArguments: classe, variaable",
"manager.resetsystems(\"\")",
"manager.resetsystems(<list>)\nReset systems belonging to the list\nArguments: begining of the systems name (void=all)",
"manager.hidechronometers()",
"manager.hidechronometers()\nHide the chronometers",
"manager.showchronometers()",
"manager.showchronometers()\nShow the chronometers",
"tuto",
"Library for tutorials creation",
"tuto.message()",
"tuto.message()\nDisplay a message with one or two possible buttons\nArguments: text,button1,button2,mode,firstblock,lastblock,menu",
"tuto.result()",
"tuto.result()\nReturn message result\nArgument: none",
"tuto.opensimulation(\"mysimulation\")",
"tuto.opensimulation(<name of the simulation>)\nOpen a simulation\nArgument: name of the simulation",
"tuto.openurl(\"myurl\")",
"tuto.opensimulation(<url)\nOpen an url\nArgument: url"};

    /// <summary>
    /// Starting Python program for French: commented call examples followed by imports of both
    /// modules. Apply refuses the guarded calls until the matching _importloaded flag is set.
    /// </summary>
    string startpythonfr="#Script Python associé au manager de mode player\n\n"
 + "# manager.startedsytems(\"\")\n"
 + "# manager.startsystems(\"\")\n"
 + "# manager.stopsystems(\"\")\n"
 + "# manager.resetsystems(\"\")\n"
 + "# manager.selectsystems(\"\")\n"
 + "# manager.showsystems(\"\")\n"
 + "# manager.hidesystems(\"\")\n"
 + "# manager.numberofobjectscomeintocontact(\"\",\"myobject\")\n"
 + "# manager.numberofobjectsincontact(\"\",\"myobject\")\n"
 + "# manager.setstepnumbers(1)\n"
 + "# manager.endstep(1)\n\n"
 + "# tuto.message()\n"
 + "# tuto.result()\n"
 + "# tuto.openurl(\"monurl\")\n"
 + "# tuto.opensimulation(\"masimulation\")\n\n\n"
 + "import manager\n"
 + "import tuto\n\n";

    /// <summary>
    /// English starting program, with the same shape as startpythonfr.
    /// </summary>
    string startpythonen="#Python script for the player mode manager\n\n"
 + "# manager.startedsystems(\"\")\n"
 + "# manager.startsystems(\"\")\n"
 + "# manager.stopsystems(\"\")\n"
 + "# manager.resetsystems(\"\")\n"
 + "# manager.selectsystems(\"\")\n"
 + "# manager.showsystems(\"\")\n"
 + "# manager.hidesystems(\"\")\n"
 + "# manager.numberofobjectscomeintocontact(\"\",\"myobject\")\n"
 + "# manager.numberofobjectsincontact(\"\",\"myobject\")\n"
 + "# manager.setstepnumbers(1)\n"
 + "# manager.endstep(1)\n\n"
 + "# tuto.message()\n"
 + "# tuto.openurl(\"myurl\")\n"
 + "# tuto.opensimulation(\"mysimulation\")\n\n"
 + "import manager\n"
 + "import tuto\n\n";

    /// <summary>
    /// Import flags indexed like _imports: 0 for manager, 1 for tuto. They are set through
    /// ip_importloaded and cleared at every warm-up. Apply throws TypeError for a module whose flag
    /// is still 0.
    /// </summary>
    int[] _importloaded=new int[2];
    /// <summary>
    /// Module names reported to ipython; their order defines the indices of _importloaded.
    /// </summary>
    string[] _imports=new string[] {"manager","tuto"};

    /// <summary>
    /// Maps each dotted Python call (o) to the flat name (n) that ip_addpfunctions registers in the
    /// machine environment and that Apply switches on. Adding a call here also needs a matching
    /// registration and an Apply case.
    /// </summary>
    public static ipython.keyword[] keywords = new ipython.keyword[]{new ipython.keyword() {o = "manager.startedsystems", n = "manager_startedsystems"},
             new ipython.keyword() {o = "manager.startsystems", n = "manager_startsystems"},
             new ipython.keyword() {o = "manager.stopsystems", n = "manager_stopsystems"},
             new ipython.keyword() {o = "manager.selectsystems", n = "manager_selectsystems"},
             new ipython.keyword() {o = "manager.showsystems", n = "manager_showsystems"},
             new ipython.keyword() {o = "manager.hidesystems", n = "manager_hidesystems"},
             new ipython.keyword() {o = "manager.setstepnumbers", n = "manager_setstepnumbers"},
             new ipython.keyword() {o = "manager.endstep", n = "manager_endstep"},
             new ipython.keyword() {o = "manager.abort", n = "manager_abort"},
             new ipython.keyword() {o = "manager.writecustomobject", n = "manager_writecustomobject"},
             new ipython.keyword() {o = "manager.readcustomobject", n = "manager_readcustomobject"},
             new ipython.keyword() {o = "manager.numberofobjectscomeintocontact", n = "manager_numberofobjectscomeintocontact"},
             new ipython.keyword() {o = "manager.numberofobjectsincontact", n = "manager_numberofobjectsincontact"},
             new ipython.keyword() {o = "manager.systemproperty", n = "manager_systemproperty"},
             new ipython.keyword() {o = "manager.resetsystems", n = "manager_resetsystems"},
             new ipython.keyword() {o = "manager.hidechronometers", n = "manager_hidechronometers"},
             new ipython.keyword() {o = "manager.showchronometers", n = "manager_showchronometers"},
             new ipython.keyword() {o = "tuto.message", n = "tuto_message"},
             new ipython.keyword() {o = "tuto.result", n = "tuto_result"},
             new ipython.keyword() {o = "tuto.opensimulation", n = "tuto_opensimulation"},
             new ipython.keyword() {o = "tuto.openurl", n = "tuto_openurl"}
                                  };

    /// <summary>
    /// Manual mode: sets manual and shows only the manual indicator.
    /// </summary>
    public void setmanual()
    {
        manual = true;
        if (autoimage) autoimage.SetActive(false);
        if (manualimage) manualimage.SetActive(true);
    }

    /// <summary>
    /// Automatic mode, the state chosen at every warm-up.
    /// </summary>
    public void setauto()
    {
        manual = false;
        if (autoimage) autoimage.SetActive(true);
        if (manualimage) manualimage.SetActive(false);
    }

    /// <summary>
    /// Run start from msystem. Clears the import flags so each run must flag its modules again,
    /// switches to automatic mode, shows whenrun and sets run.
    /// </summary>
    void is_externwarmup()
    {
        for (var i = 0; i < _importloaded.Length; i++) _importloaded[i] = 0;
        setauto();
        if(whenrun) whenrun.SetActive(true);
        run = true;
    }

    /// <summary>
    /// Run end: clears run and hides both indicators and whenrun. Start also calls it, so the
    /// object begins in the stopped look.
    /// </summary>
    void is_externterminate()
    {
        run = false;
        if (autoimage) autoimage.SetActive(false);
        if (manualimage) manualimage.SetActive(false);
        if(whenrun) whenrun.SetActive(false);
    }

    /// <summary>
    /// Debug-text hook from the interpreter. For the started-systems value block it returns an
    /// empty string; for other ids it leaves result unchanged.
    /// </summary>
    void is_debuginfos(uint id, ref List<iscratch._iSi> piS, uint pos, ref string result)
    {
        if (id == 234881024) //manager.startedsystems blocs
        {
            result = "";
        }
    }

    /// <summary>
    /// Prefix test on display names: "robot2" matches "rob". A model longer than s returns false
    /// before Substring could throw. An empty model matches every name, though callers handle that
    /// case with their own all flag.
    /// </summary>
    bool isnamematch(string s, string model)
    {
        if (model.Length > s.Length) return false;
        if (s.Substring(0, model.Length) == model) return true;
        return false;
    }

    /// <summary>
    /// Resets each msystem whose display name starts with s, or every one when s is empty. For
    /// each, it calls reset and then talsaromain.restoreoneobject on its GameObject.
    /// </summary>
    void resetsystems(string s)
    {
        bool all = false;
        if (s.Length == 0) all = true;
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < c1table.Length; i++)
        {
            if (all || isnamematch(c1table[i].displayname, s))
            {
                c1table[i].reset();
				talsaromain.restoreoneobject(c1table[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Starts (run true) or stops matched systems, considering only those whose isruning is set. A
    /// system with a non-empty block program is driven through its interpretor. Only when that
    /// program is absent or empty does a non-empty Python program count. Calls act only on a change
    /// of state, so repeating a start does not restart a running program.
    /// </summary>
    void setsystemsmode(string s, bool run)
    {
        bool all = false;
        if (s.Length == 0) all = true;
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < c1table.Length; i++)
        {
            if (c1table[i].isruning)
            {
                if (all || isnamematch(c1table[i].displayname, s))
                {
                    interpretor inter = c1table[i].gameObject.GetComponent<interpretor>();
                    ipython pp = c1table[i].gameObject.GetComponent<ipython>();
                    if (inter && inter.myiS._iSis.Count > 0)
                    {
                        if (run)
                        {
                            // For block programs, runing is 0 when idle and 1 when running. run is
                            // called only from idle and stop only from running.
                            if (inter.myiS.runing == 0) inter.run();
                        }
                        else
                        {
                            if (inter.myiS.runing == 1) inter.stop();
                        }
                    }
                    else if (pp && pp.prog!=null && pp && pp.prog.Length > 0)
                    {
                        if (run)
                        {
                            // A Python program is started only if it has not run yet, and stopped
                            // if it has run or is still running.
                            if (pp.pythonhasrun == false) pp.run();
                        }
                        else
                        {
                            if ((pp.pythonhasrun == true) || (pp.pythonruning == true)) pp.stop();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes a public static field found by reflection from class and field names. A bool field
    /// becomes true only for the text "1" or "true", so a value whose string form is "True" gives
    /// false. A string goes through talsaromain.tolanguagespecific2, and a float is parsed,
    /// becoming 0 when parsing fails. Fields of any other type are left unchanged.
    /// </summary>
    void setcustomobjectvalue(string classname, string varname, object value)
    {
        var fi = Type.GetType(classname).GetField(varname, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        var tt = fi.FieldType;
        if (tt==typeof(bool))
        {
            bool gg = false;
            if ((Convert.ToString(value) == "1") || (Convert.ToString(value) == "true")) gg = true;
            fi.SetValue(null, gg);
        }
        if (tt == typeof(string)) fi.SetValue(null, talsaromain.tolanguagespecific2(value.ToString()));
        if (tt == typeof(float))
        {
            float ff=0f;
            float.TryParse(value.ToString(),out ff);
            fi.SetValue(null, ff);
        }
    }

    /// <summary>
    /// Reads a public static field by reflection and returns it boxed as stored; callers convert
    /// it.
    /// </summary>
    object getcustomobjectvalue(string classname, string varname)
    {
        var va = Type.GetType(classname).GetField(varname, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).GetValue(null);
        return va;
    }

    /// <summary>
    /// Selects every matched system through the RTObjectSelection singleton. When exactly one is
    /// selected and it carries an interpretor, that interpretor becomes iscratch.INTER, the one the
    /// tutorial tests read.
    /// </summary>
    void selectsystems(string s)
    {
        bool all = false;
        if (s.Length == 0) all = true;
        List<GameObject> lliste = new List<GameObject>();
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < c1table.Length; i++)
        {
            if (all || isnamematch(c1table[i].displayname, s))
            {
                lliste.Add(c1table[i].gameObject);
            }
        }
        RLD.RTObjectSelection.Get.SetSelectedObjects(lliste, false);
        if (lliste.Count == 1)
        {
            interpretor inter=lliste[0].GetComponent<interpretor>();
            if(inter) iscratch.INTER=inter;
        }
    }

    /// <summary>
    /// Calls show on the text3d component of each matched system; systems without one are skipped.
    /// </summary>
    void showsystems(string s, bool show)
    {
        bool all = false;
        if (s.Length == 0) all = true;
        List<GameObject> lliste = new List<GameObject>();
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < c1table.Length; i++)
        {
            if (all || isnamematch(c1table[i].displayname, s))
            {
                text3d t3d = c1table[i].gameObject.GetComponent<text3d>();
                if(t3d) t3d.show(show);
            }
        }
    }

    /// <summary>
    /// Returns a property of the first system whose name matches, or of the first one found when s
    /// is empty; the outer break stops after that system. Positions are divided by 10, so x = 25
    /// gives 2.5.
    /// </summary>
    double getobjectsproperty(string s, int prop)
    {
        double ret=0;
        bool all = false;
        if (s.Length == 0) all = true;
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < c1table.Length; i++)
        {
            if (all || isnamematch(c1table[i].displayname, s))
            {
                switch (prop)
                {
                    case 0:
                        ret = c1table[i].gameObject.transform.position.x/10f;
                        break;
                    case 1:
                        ret = c1table[i].gameObject.transform.position.y/10f;
                        break;
                    case 2:
                        ret = c1table[i].gameObject.transform.position.z/10f;
                        break;
                    // Property 1000 returns 1 when a subcustom child has abloaded set. Otherwise
                    // it falls to the outer break and returns 0, as does an unknown property
                    // number or no match at all.
                    case 1000://ab commands overloading
                        subcustom sc = c1table[i].gameObject.GetComponentInChildren<subcustom>();
                        if(sc && sc.abloaded) return 1;
                        break;
                }
                break;
            }
        }

        return ret;
    }


    /// <summary>
    /// Counts pairs. For every contactmanager on a system matching s2, each system matching s that
    /// appears in its entered list adds one. The total can exceed the number of systems: one system
    /// recorded by two matching targets counts 2.
    /// </summary>
    int getobjectsthathaveacollision(string s, string s2)
    {
        int ret = 0;
        bool all = false;
        if (s.Length == 0) all = true;
        bool all2 = false;
        if (s2.Length == 0) all2 = true;
        contactmanager[] cctable = UnityEngine.Object.FindObjectsOfType<contactmanager>();
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < cctable.Length; i++)
        {
            // cc and m come from the GameObject of cctable[i], so each target is the system that
            // carries the contactmanager.
            contactmanager cc=cctable[i].gameObject.GetComponent<contactmanager>();
            msystem m=cc.gameObject.GetComponent<msystem>();
            if (all2 || isnamematch(m.displayname, s2))
            {
                for (int j = 0; j < c1table.Length; j++)
                {
                    if (all || isnamematch(c1table[j].displayname, s))
                    {
                        // isinlist tests the target's entered list for this candidate's
                        // GameObject.
                        if(cc.isinlist(cc.entered, c1table[j].gameObject)) ret++;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Uses the same pairing as getobjectsthathaveacollision, but removes each matching system from
    /// the target's entered list. A later count therefore starts from zero for those pairs.
    /// </summary>
    void resetobjectsthathaveacollision(string s, string s2)
    {
        bool all = false;
        if (s.Length == 0) all = true;
        bool all2 = false;
        if (s2.Length == 0) all2 = true;
        contactmanager[] cctable = UnityEngine.Object.FindObjectsOfType<contactmanager>();
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < cctable.Length; i++)
        {
            contactmanager cc = cctable[i].gameObject.GetComponent<contactmanager>();
            msystem m = cc.gameObject.GetComponent<msystem>();
            if (all2 || isnamematch(m.displayname, s2))
            {
                for (int j = 0; j < c1table.Length; j++)
                {
                    if (all || isnamematch(c1table[j].displayname, s))
                    {
                        cc.removefromlist(ref cc.entered,c1table[j].gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same pairing again, but reads the incontact list instead of entered.
    /// </summary>
    int getobjectsincollision(string s, string s2)
    {
        int ret = 0;
        bool all = false;
        if (s.Length == 0) all = true;
        bool all2 = false;
        if (s2.Length == 0) all2 = true;
        contactmanager[] cctable = UnityEngine.Object.FindObjectsOfType<contactmanager>();
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < cctable.Length; i++)
        {
            contactmanager cc = cctable[i].gameObject.GetComponent<contactmanager>();
            msystem m = cc.gameObject.GetComponent<msystem>();
            if (all2 || isnamematch(m.displayname, s2))
            {
                for (int j = 0; j < c1table.Length; j++)
                {
                    if (all || isnamematch(c1table[j].displayname, s))
                    {
                        if (cc.isinlist(cc.incontact, c1table[j].gameObject)) ret++;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Counts matched systems with isruning set in one of two ways. A system counts if its block
    /// program is non-empty and running. If that test fails, it counts when its non-empty Python
    /// program has run.
    /// </summary>
    int getstartedobjects(string s)
    {
        int ret = 0;
        bool all = false;
        if (s.Length == 0) all = true;
        msystem[] c1table = UnityEngine.Object.FindObjectsOfType<msystem>();
        for (int i = 0; i < c1table.Length; i++)
        {
            if (c1table[i].isruning)
            {
                if (all || isnamematch(c1table[i].displayname, s))
                {
                    interpretor inter = c1table[i].gameObject.GetComponent<interpretor>();
                    ipython pp = c1table[i].gameObject.GetComponent<ipython>();
                    if (inter && inter.myiS._iSis.Count>0 && inter.myiS.runing==1) ret++;
                    else if (pp && pp.prog!=null && pp && pp.prog.Length > 0 && pp.pythonhasrun==true) ret++;
                }
            }
        }
        return ret;
    }


    /// <summary>
    /// Value blocks: computes v for the block id. String inputs are read with computestrvalue at
    /// odd positions, one per {V} in the block label. Ids not listed leave v as received.
    /// </summary>
    void is_externvalue(uint id, ref iscratch._iS piS, ref double v, uint pos, uint poscvalue)
    {
        switch (id)
        {
            case 234881024://manager.startedsystems number
                v = getstartedobjects(INTER.computestrvalue(ref piS, pos, 1));
                return;
            case 234881027://manager.numberofobjectscomeintocontact
                v = getobjectsthathaveacollision(INTER.computestrvalue(ref piS, pos, 1), INTER.computestrvalue(ref piS, pos, 3));
                return;
            case 234881034://manager.systemproperty
                // The property block takes its number directly from the chosen entry of its list
                // input and the system name from input 3.
                v = getobjectsproperty(INTER.computestrvalue(ref piS, pos, 3), piS._iSis[(int)pos].pccvalues[1]);
                return;
            case 234881036://manager.numberofobjectsincontact
                v = getobjectsincollision(INTER.computestrvalue(ref piS, pos, 1), INTER.computestrvalue(ref piS, pos, 3));
                return;
            // Test block result. When blklist was set by a test block or a hook/order message, the
            // layout is checked against iscratch.INTER's blocks. Otherwise the block reports the
            // last button result stored by tutoevent.
            case 234881281://test block
                if(blklist!=null)
                {
                    v = 0;
                    switch (blklistmode)
                    {
                        // Hook test: passes when block blklist[0]'s before field equals
                        // blklist[1], with both indices in range. A pass while lasttestblocstat is
                        // already 1 returns with v still 0, so each connection is reported only
                        // once.
                        case 0:
                            if ((blklist.Count > 1) && (iscratch.INTER.myiS._iSis.Count > blklist[0]) && (iscratch.INTER.myiS._iSis.Count > blklist[1]))
                            {
                                if (iscratch.INTER.myiS._iSis[blklist[0]].before == blklist[1])
                                {
                                    if (lasttestblocstat == 0)
                                    {
                                        v = 1;
                                        lasttestblocstat = 1;
                                    }
                                    else return;
                                }
                                else lasttestblocstat = 0;
                            }
                            else lasttestblocstat=0;
                            break;
                        // Order test: fails as soon as any listed block after the first exists,
                        // has type 2 and has before -1. k reaching the end means no block failed.
                        // For blocks 3 to 5, blocks 4 and 5 are checked, and indices beyond the
                        // block list do not fail the test.
                        case 1:
                            int k;
                            for (k = 1; k < blklist.Count; k++)
                            {
                                if ((blklist[k] < iscratch.INTER.myiS._iSis.Count) && (iscratch.INTER.myiS._iSis[blklist[k]].type == 2) && (iscratch.INTER.myiS._iSis[blklist[k]].before == -1)) break;
                            }
                            if (k == blklist.Count)
                            {
                                if (lasttestblocstat == 0)
                                {
                                    v = 1;
                                    lasttestblocstat = 1;
                                }
                                else return;
                            }
                            else lasttestblocstat = 0;
                            break;
                    }
                }
                else v = tutoeventresult;
                return;
            // A bool becomes 1 or 0. Anything else goes through its string form, and a string that
            // does not parse leaves v at 0, since double.TryParse writes 0 on failure.
            case 234881288://manager.readcustomobject
                object co = getcustomobjectvalue(INTER.computestrvalue(ref piS, pos, 1), INTER.computestrvalue(ref piS, pos, 3));
                if (co is bool cb) v = cb ? 1 : 0;
                else double.TryParse(co.ToString(), out v);
                return;
        }
    }

    /// <summary>
    /// Boolean value blocks: none are handled, so v is returned as received.
    /// </summary>
    void is_externbvalue(uint id, ref iscratch._iS piS, ref bool v, uint pos, uint poscvalue)
    {
    }

     /// <summary>
     /// Last result delivered by a tuto event callback. It is reset to 0 whenever a new message or
     /// test is set up.
     /// </summary>
     int tutoeventresult;

     /// <summary>
     /// Handler attached to the del delegate of each theevents object returned by the tuto
     /// component.
     /// </summary>
     void tutoevent(int ev)
     {
        tutoeventresult = ev;
     }

    /// <summary>
    /// Block indices watched by the tutorial tests. Null means no test is active, so results come
    /// from tutoeventresult instead.
    /// </summary>
    List<int> blklist;

    /// <summary>
    /// Test kind: 0 is the hook test on blklist[0] and blklist[1], 1 is the order test over the
    /// range held in blklist.
    /// </summary>
    int blklistmode;

    /// <summary>
    /// Command blocks. Most cases do their work, name next as the block to activate when it is not
    /// -1, and reset the block's stat to 0. The stat is changed on a local copy that is written
    /// back so the change reaches the list. The message and test cases advance only when their
    /// setup succeeds. Unknown ids change nothing.
    /// </summary>
    void is_externcycle(uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count)
    {
        switch (id)
        {
            case 234881025: //start
                setsystemsmode(INTER.computestrvalue(ref piS, (uint)count, 1), true);
                if (next != -1) tobeactivated = next;
                var iss1 = piS._iSis[count];
                INTER.setstat(ref iss1.stat, 0);
                piS._iSis[count] = iss1;
                break;
            case 234881026: //stopt
                setsystemsmode(INTER.computestrvalue(ref piS, (uint)count, 1), false);
                if (next != -1) tobeactivated = next;
                var iss2 = piS._iSis[count];
                INTER.setstat(ref iss2.stat, 0);
                piS._iSis[count] = iss2;
                break;
            case 234881028: //select
                selectsystems(INTER.computestrvalue(ref piS, (uint)count, 1));
                if (next != -1) tobeactivated = next;
                var iss3 = piS._iSis[count];
                INTER.setstat(ref iss3.stat, 0);
                piS._iSis[count] = iss3;
                break;
            case 234881029: //hide
                showsystems(INTER.computestrvalue(ref piS, (uint)count, 1), false);
                if (next != -1) tobeactivated = next;
                var iss4 = piS._iSis[count];
                INTER.setstat(ref iss4.stat, 0);
                piS._iSis[count] = iss4;
                break;
            case 234881030: //show
                showsystems(INTER.computestrvalue(ref piS, (uint)count, 1), true);
                if (next != -1) tobeactivated = next;
                var iss5 = piS._iSis[count];
                INTER.setstat(ref iss5.stat, 0);
                piS._iSis[count] = iss5;
                break;
            case 234881031: //set steps number
                challengehandle.initialize((int)INTER.computevalue(ref piS, (uint)count, 1));
                if (next != -1) tobeactivated = next;
                var iss6 = piS._iSis[count];
                INTER.setstat(ref iss6.stat, 0);
                piS._iSis[count] = iss6;
                break;
            case 234881032: //end step
                // Steps are 1-based in the block and 0-based in challengehandle, so step 1 ends
                // index 0.
                challengehandle.endstep((int)(INTER.computevalue(ref piS, (uint)count, 1))-1);
                if (next != -1) tobeactivated = next;
                var iss7 = piS._iSis[count];
                INTER.setstat(ref iss7.stat, 0);
                piS._iSis[count] = iss7;
                break;
            case 234881033: //end challenge error
                challengehandle.abort(INTER.computestrvalue(ref piS, (uint)count, 1));
                if (next != -1) tobeactivated = next;
                var iss8 = piS._iSis[count];
                INTER.setstat(ref iss8.stat, 0);
                piS._iSis[count] = iss8;
                break;
            case 234881035: //resetsystems
                resetsystems(INTER.computestrvalue(ref piS, (uint)count, 1));
                if (next != -1) tobeactivated = next;
                var iss9 = piS._iSis[count];
                INTER.setstat(ref iss9.stat, 0);
                piS._iSis[count] = iss9;
                break;
            case 234881037: //reset systems that came into contact
                resetobjectsthathaveacollision(INTER.computestrvalue(ref piS, (uint)count, 1), INTER.computestrvalue(ref piS, (uint)count, 3));
                if (next != -1) tobeactivated = next;
                var iss11 = piS._iSis[count];
                INTER.setstat(ref iss11.stat, 0);
                piS._iSis[count] = iss11;
                break;
            // Tutorial message, which needs an iscratch.INTER. A "happy:" or "sad:" prefix is
            // removed and passed on as mode 1 or 2. Both checks run in turn, so "happy:sad:Hi"
            // ends as "Hi" with mode 2. Empty button texts become null. The block advances only
            // when inittuto returns an event object.
            case 234881280: // tuto message
                if (iscratch.INTER != null)
                {
                    blklist = null;
                    int imode = 0;
                    string cstr1 = INTER.computestrvalue(ref piS, (uint)count, 1);
                    // The length test keeps Substring inside the string; "happy:" is six
                    // characters long.
                    if ((cstr1.Length > 5) && (cstr1.Substring(0, 6) == "happy:"))
                    {
                        imode = 1;
                        cstr1 = cstr1.Substring(6);
                    }
                    if ((cstr1.Length > 3) && (cstr1.Substring(0, 4) == "sad:"))
                    {
                        imode = 2;
                        cstr1 = cstr1.Substring(4);
                    }
                    string cstr2 = talsaromain.tolanguagespecific2(cstr1);
                    string cstr3 = talsaromain.tolanguagespecific2(INTER.computestrvalue(ref piS, (uint)count, 3));
                    string cstr4 = talsaromain.tolanguagespecific2(INTER.computestrvalue(ref piS, (uint)count, 5));
                    tutoeventresult = 0;
                    theevents te=Tuto.inittuto(cstr2, (cstr3 == "" ? null : cstr3), (cstr4 == "" ? null : cstr4),imode);
                    if (te != null)
                    {
						te.del += tutoevent;
						if (next != -1) tobeactivated = next;
						var iss20 = piS._iSis[count];
						INTER.setstat(ref iss20.stat, 0);
						piS._iSis[count] = iss20;
					}
                }
                break;

            // Test block: the list input at position 3 chooses hook (0) or order (1), and -1
            // leaves the block without advancing. lasttestblocstat starts at 1, so a layout that
            // is already correct only passes after being broken and rebuilt. For the order test,
            // first 2 and last 4 watch blocks 2, 3 and 4.
            case 234881282: // tuto  tests  block or blocks sequence
                if (iscratch.INTER != null)
                {
                    lasttestblocstat = 1;
                    string cstr1 = talsaromain.tolanguagespecific2(INTER.computestrvalue(ref piS, (uint)count, 1));
                    blklistmode = piS._iSis[count].pccvalues[3];
                    if (blklistmode == -1) break;
                    int firstblock=(int)INTER.computevalue(ref piS, (uint)count, 5);
                    int lastblock=(int)INTER.computevalue(ref piS, (uint)count, 7);
                    tutoeventresult = 0;
                    blklist=new List<int>();
                    switch (blklistmode)
                    {
                        case 0: //two blocks to be connected
                            blklist.Add(firstblock);
                            blklist.Add(lastblock);
                            break;
                        case 1:
                            for (var i = firstblock; i<=lastblock; i++) blklist.Add(i);
                            break;
                    }
                    // A null result or an exception from inittuto leaves the block where it is,
                    // without advancing.
                    try
                    {
                        theevents te = Tuto.inittuto(blklist, cstr1, blklistmode, null, null);
                        if (te == null) break;
                        te.del += tutoevent;
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    if (next != -1) tobeactivated = next;
                    var iss21 = piS._iSis[count];
                    INTER.setstat(ref iss21.stat, 0);
                    piS._iSis[count] = iss21;
                }
                break;

            // Message with a button choice. The choice from input 3 goes to inittuto2 first and
            // the message text second, the same order Update uses with menu and text.
            case 234881283: // tuto message free
                blklist = null;
                string cstr1b = talsaromain.tolanguagespecific2(INTER.computestrvalue(ref piS, (uint)count, 1));
                string cstr2b = talsaromain.tolanguagespecific2(INTER.computestrvalue(ref piS, (uint)count, 3));
                tutoeventresult = 0;
                theevents tb=Tuto.inittuto2(cstr2b, cstr1b, null, null);
                if (tb != null)
                {
					if (next != -1) tobeactivated = next;
					var iss22 = piS._iSis[count];
					INTER.setstat(ref iss22.stat, 0);
					piS._iSis[count] = iss22;
					tb.del += tutoevent;
				}
                break;
            // Advances first, then clears the tutorial message.
            case 234881284: // tuto message off
                if (next != -1) tobeactivated = next;
                var iss23 = piS._iSis[count];
                INTER.setstat(ref iss23.stat, 0);
                piS._iSis[count] = iss23;
                Tuto.uninittuto();
                break;
            // Advances, then calls inittuto3, the same call Update makes for a regular message
            // with empty text.
            case 234881285: // tuto block interactions
                if (next != -1) tobeactivated = next;
                var isse = piS._iSis[count];
                INTER.setstat(ref isse.stat, 0);
                piS._iSis[count] = isse;
                Tuto.inittuto3();
                break;

            // Ends the tutorial display and the physics simulation before requesting the load
            // through talsaromain.pleaseloadsimulation. The name passes through
            // tolanguagespecific2.
            case 234881286: // tuto simulation opening
                if (next != -1) tobeactivated = next;
                var iss24 = piS._iSis[count];
                INTER.setstat(ref iss24.stat, 0);
                piS._iSis[count] = iss24;
                Tuto.tutotransition();
                Tuto.uninittuto();
                talsaromain.stopphysim();
                talsaromain.pleaseloadsimulation=talsaromain.tolanguagespecific2(INTER.computestrvalue(ref piS, (uint)count, 1));
                break;
            // Writes a static field by reflection, taking class, field and value from inputs 1, 3
            // and 5. The value arrives as a string and is converted in setcustomobjectvalue.
            case 234881287: // custom object writing
                if (next != -1) tobeactivated = next;
                var iss25 = piS._iSis[count];
                INTER.setstat(ref iss25.stat, 0);
                piS._iSis[count] = iss25;
                setcustomobjectvalue(INTER.computestrvalue(ref piS, (uint)count, 1), INTER.computestrvalue(ref piS, (uint)count, 3), INTER.computestrvalue(ref piS, (uint)count, 5));
                break;

            // The chronometer blocks only flip the static hidechronometers flag.
            case 234881289: // manager.hidechronometers  block
                if (next != -1) tobeactivated = next;
                var iss27 = piS._iSis[count];
                INTER.setstat(ref iss27.stat, 0);
                piS._iSis[count] = iss27;
                hidechronos();
                break;
            case 234881290: // manager.showchronometers  block
                if (next != -1) tobeactivated = next;
                var iss28 = piS._iSis[count];
                INTER.setstat(ref iss28.stat, 0);
                piS._iSis[count] = iss28;
                showchronos();
                break;


        }
    }

    /// <summary>
    /// Python entry point. Each name is one registered in ip_addpfunctions. Most cases throw
    /// TypeError when their module flag in _importloaded is 0, when the positional count is wrong,
    /// or when any named argument is given. Calls that produce no value fall through to return
    /// null.
    /// </summary>
    public object Apply(string name, MonoBehaviour MB, PythonSharp.Language.IContext context, System.Collections.Generic.IList<object> arguments, System.Collections.Generic.IDictionary<string, object> namedArguments)
    {
        switch(name)
        {
            // Clears the tutorial before handing the URL to Application.OpenURL.
            case "tuto_openurl":
                if (_importloaded[1] == 0) throw new PythonSharp.Exceptions.TypeError("no tuto module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("tuto.openutl expect 1 argument");
                Tuto.tutotransition();
                Tuto.uninittuto();
                Application.OpenURL(talsaromain.tolanguagespecific2(arguments[0].ToString()));
                break;
            
            case "tuto_opensimulation":
                if (_importloaded[1] == 0) throw new PythonSharp.Exceptions.TypeError("no tuto module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("tuto.opensimulation expect 1 argument");
                Tuto.tutotransition();
                Tuto.uninittuto();
                talsaromain.stopphysim();
                talsaromain.pleaseloadsimulation=talsaromain.tolanguagespecific2(arguments[0].ToString());
                break;

            // Same edge-triggered layout test as the test block in is_externvalue, returned as an
            // int. An "else break" leaves retres at 0. Without blklist it returns the last button
            // result.
            case "tuto_result":
                if (_importloaded[1] == 0) throw new PythonSharp.Exceptions.TypeError("no tuto module imported");
                if ((arguments != null && arguments.Count != 0) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("tuto.result expect no arguments");
                int retres = 0;
                if(blklist!=null)
                {
                    switch (blklistmode)
                    {
                        case 0: //2 blocks to link
                            if ((blklist.Count > 1) && (iscratch.INTER.myiS._iSis.Count > blklist[0]) && (iscratch.INTER.myiS._iSis.Count > blklist[1]))
                            {
                                if (iscratch.INTER.myiS._iSis[blklist[0]].before == blklist[1])
                                {
                                    if (lasttestblocstat == 0)
                                    {
                                        retres = 1;
                                        lasttestblocstat = 1;
                                    }
                                    else break;
                                }
                                else lasttestblocstat = 0;
                            }
                            else lasttestblocstat = 0;
                            break;
                        case 1: //ordering blocks
                            int k;
                            for (k = 1; k < blklist.Count; k++)
                            {
                                if((blklist[k]<iscratch.INTER.myiS._iSis.Count) && (iscratch.INTER.myiS._iSis[blklist[k]].type == 2) && (iscratch.INTER.myiS._iSis[blklist[k]].before == -1)) break;
                            }
                            if (k == blklist.Count)
                            {
                                if (lasttestblocstat == 0)
                                {
                                    retres = 1;
                                    lasttestblocstat = 1;
                                }
                                else break;
                            }
                            else lasttestblocstat = 0;
                            break;
                    }
                }
                else retres = tutoeventresult;
                return retres;

            // Records the message parameters and sets domessage so that Update builds the message.
            // Only named arguments are read; positional ones are ignored. Defaults are restored
            // first on every call, so omitted options never carry over from a previous message.
            case "tuto_message":
                mode = 0;
                firstblock = 0;
                lastblock = 1;
                menu = "play";
                text = "";
                b1 = null;
                b2 = null;
                i = 0;
                // The import check comes after the reset, so a rejected call still clears earlier
                // settings.
                if ( _importloaded[1] == 0) throw new PythonSharp.Exceptions.TypeError("no tuto module imported");
                if (namedArguments != null)
                {
                    object o;
                    if (namedArguments.TryGetValue("text", out o)) text = (string)o;
                    if (namedArguments.TryGetValue("button1", out o)) b1 = talsaromain.tolanguagespecific2((string)o);
                    if (namedArguments.TryGetValue("button2", out o)) b2 = talsaromain.tolanguagespecific2((string)o);

                    // Unknown mode strings keep mode 0. The two test modes set lasttestblocstat to
                    // 1 for the same reason as the test block: an already correct layout is not
                    // reported at once.
                    if (namedArguments.TryGetValue("mode", out o))
                    {
                        var mmode = o.ToString();
                        switch (mmode)
                        {
                            case "regular": mode =0; break;
                            case "hook2blocks":    // hook two block
                                lasttestblocstat=1; 
                                mode =1; 
                                break;
                            case "orderingblocks":    // ordering two blocks
                                lasttestblocstat=1; 
                                mode =2; 
                                break;
                            case "menu": mode =3; break;
                        }
                    }
                    if (namedArguments.TryGetValue("menu", out o)) menu = (string)o;

                    // A value that does not parse becomes 0, as int.TryParse writes on failure.
                    if (namedArguments.TryGetValue("firstblock", out o))int.TryParse(o.ToString(), out firstblock);

                    if (namedArguments.TryGetValue("lastblock", out o))int.TryParse(o.ToString(), out lastblock);
                }
                
                // Same prefix handling as the message block, with the code stored in i.
                if ((text.Length > 5) && (text.Substring(0, 6) == "happy:"))
                {
                    i = 1;
                    text = text.Substring(6);
                }
                if ((text.Length > 3) && (text.Substring(0, 4) == "sad:"))
                {
                    i = 2;
                    text = text.Substring(4);
                }
                tutoeventresult = 0;
                domessage = 1;
                break;

            case "manager_writecustomobject":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 3) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.writecustomobject expect 3 argument");
                // Class and field names are cast to string; the value is passed through as
                // received.
                setcustomobjectvalue((string)arguments[0], (string)arguments[1], arguments[2]);
                break;

            case "manager_readcustomobject":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 2) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.readcustomobject expect 2 argument");
                return getcustomobjectvalue((string)arguments[0], (string)arguments[1]);

            case "manager_abort":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.abort expect 1 argument");
                challengehandle.abort((string)arguments[0]);
                break;

            case "manager_setstepnumbers":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.setstepnumbers expect 1 argument");
                // The (int) cast unboxes, so the argument must arrive as a boxed int.
                challengehandle.initialize((int)arguments[0]);
                break;

            case "manager_endstep":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.endstep expect 1 argument");
                // The 1-based script step becomes a 0-based index, as in the matching block.
                challengehandle.endstep((int)arguments[0]-1);
                break;

            case "manager_startedsystems":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.startedsystems expect 1 argument");
                return getstartedobjects(arguments[0].ToString());

            case "manager_numberofobjectscomeintocontact":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 2) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.numberofobjectscomeintocontact expect 2 arguments");
                return getobjectsthathaveacollision(arguments[0].ToString(), arguments[1].ToString());

            case "manager_numberofobjectsincontact":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 2) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.numberofobjectsincontact expect 2 arguments");
                return getobjectsincollision(arguments[0].ToString(), arguments[1].ToString());

            case "manager_systemproperty":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 2) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.numberofobjectscomeintocontact expect 2 arguments");
                // Arguments are the property number then the system name, swapped for
                // getobjectsproperty.
                return getobjectsproperty(arguments[1].ToString(), (int)arguments[0]);

            case "manager_startsystems":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.startsystems expect 1 argument");
                setsystemsmode(arguments[0].ToString(), true);
                break;
       
            case "manager_stopsystems":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.stopsystems expect 1 argument");
                setsystemsmode(arguments[0].ToString(), false);
                break;

            case "manager_resetsystems":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.resetsystems expect 1 argument");
                resetsystems(arguments[0].ToString());
                break;

            case "manager_selectsystems":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.selectsystems expect 1 argument");
                selectsystems(arguments[0].ToString());
                break;

            case "manager_showsystems":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.showsystems expect 1 argument");
                showsystems(arguments[0].ToString(), true);
                break;
       
            case "manager_hidesystems":
                if (_importloaded[0] == 0) throw new PythonSharp.Exceptions.TypeError("no manager module imported");
                if ((arguments == null) || (arguments.Count != 1) || (namedArguments != null && namedArguments.Count != 0)) throw new PythonSharp.Exceptions.TypeError("manager.hidesystems expect 1 argument");
                showsystems(arguments[0].ToString(), false);
                break;

            // The chronometer calls run without the import and argument checks used by the other
            // cases.
            case "manager_hidechronometers":
                hidechronos();
                break;

            case "manager_showchronometers":
                showchronos();
                break;

        }
        return null;
    }

    /// <summary>
    /// Registers this object under each flat Python name, so the machine routes those calls to
    /// Apply together with the name.
    /// </summary>
    void ip_addpfunctions(ref PythonSharp.Machine _machine)
    {
        machine=_machine;
        machine.environment.SetValue("manager_startedsystems", this);
        machine.environment.SetValue("manager_startsystems", this);
        machine.environment.SetValue("manager_stopsystems", this);
        machine.environment.SetValue("manager_selectsystems", this);
        machine.environment.SetValue("manager_showsystems", this);
        machine.environment.SetValue("manager_hidesystems", this);
        machine.environment.SetValue("manager_setstepnumbers", this);
        machine.environment.SetValue("manager_endstep", this);
        machine.environment.SetValue("manager_abort", this);
        machine.environment.SetValue("manager_writecustomobject", this);
        machine.environment.SetValue("manager_readcustomobject", this);
        machine.environment.SetValue("manager_numberofobjectscomeintocontact", this);
        machine.environment.SetValue("manager_numberofobjectsincontact", this);
        machine.environment.SetValue("manager_systemproperty", this);
        machine.environment.SetValue("manager_resetsystems", this);
        machine.environment.SetValue("manager_hidechronometers", this);
        machine.environment.SetValue("manager_showchronometers", this);
        machine.environment.SetValue("tuto_message", this);
        machine.environment.SetValue("tuto_result", this);
        machine.environment.SetValue("tuto_opensimulation", this);
        machine.environment.SetValue("tuto_openurl", this);
    }

    /// <summary>
    /// Replaces every '#' with "$SHARP$", one at a time from the left: "a#b#" becomes
    /// "a$SHARP$b$SHARP$". The replacement contains no '#', so the loop ends.
    /// </summary>
    string replacesharp(string s)
    {
        while (true)
        {
            int h=s.IndexOf('#');
            if (h < 0) break;
            s=s.Substring(0,h)+"$SHARP$"+s.Substring(h+1);
        }
        return s;
    }
    /// <summary>
    /// Supplies the category and block definitions after translation through
    /// language.gettranslation.
    /// </summary>
    void ip_getscratchblocksandcats(ref string cats, ref string blks)
    {
        cats = language.gettranslation(frcatdef);
        blks = language.gettranslation(frblockdef);
    }
    /// <summary>
    /// Hands ipython the dotted-to-flat name map.
    /// </summary>
    void ip_getrkeywords(ref ipython.keyword[] rkeywords)
    {
        rkeywords = keywords;
    }
    /// <summary>
    /// Hands ipython the module names whose positions index _importloaded.
    /// </summary>
    void ip_getimports(ref string[] imports)
    {
        imports = _imports;
    }
    /// <summary>
    /// Called with the index of an imported module in _imports, enabling the guarded Apply cases
    /// for that module.
    /// </summary>
    void ip_importloaded(int pos)
    {
        _importloaded[pos] = 1;
    }
    /// <summary>
    /// Help entries for the editor: French when language.newlang is "fr", English for any other
    /// value.
    /// </summary>
    void ip_getpwords(ref string[] pwords)
    {
        if(language.newlang=="fr") pwords=pwordsfr;
        else pwords=pwordsen;
    }
    /// <summary>
    /// Starting program, chosen by the same language test as the help entries.
    /// </summary>
    void ip_getstartprog(ref string startprog)
    {
        if(language.newlang=="fr") startprog=startpythonfr;
        else startprog=startpythonen;
    }

    /// <summary>
    /// Finds the tuto component on the object tagged "tutoforge", caches the sibling components and
    /// hooks this class into their events. Each group is wired only if its component exists. The
    /// method ends in the stopped state.
    /// </summary>
    void Start()
    {
        Tuto = UnityEngine.GameObject.FindGameObjectWithTag("tutoforge").GetComponent<tuto>();
        uidirty = true;
        IPY=this.gameObject.GetComponent<ipython>();
        INTER = this.gameObject.GetComponent<interpretor>();
        M = this.gameObject.GetComponent<msystem>();
        if (M)
        {
            M.getscratchblockandcats += ip_getscratchblocksandcats;
            M.externwarmupeevent += is_externwarmup;
            M.externterminateevent += is_externterminate;
            M.externload += load;
            M.externsave += save;
            M.externclone+=clone;
        }
        if (INTER)
        {
            INTER.externcycleevent += is_externcycle;
            INTER.externvalueevent += is_externvalue;
            INTER.externbvalueevent += is_externbvalue;
            INTER.externdebuginfosevent += is_debuginfos;
        }
        if (IPY)
        {
            IPY.externgetpwords += ip_getpwords;
            IPY.externgetstartprog+=ip_getstartprog;
            IPY.externgetimports+=ip_getimports;
            IPY.externimportloaded+=ip_importloaded;
            IPY.externaddpfunctions += ip_addpfunctions;
            IPY.externgetrkeywords+=ip_getrkeywords;
        }
        is_externterminate();
    }


    bool uidirty;

    /// <summary>
    /// Clears uidirty. While running, it reads M.monitoredios and discards the value in either
    /// mode.
    /// </summary>
    void FixedUpdate()
    {
        if (uidirty)
        {
            uidirty = false;
        }
        if (run)
        {
            _ = M.monitoredios;
            if (manual)
            {
                _ = M.monitoredios;
            }
            else
            {
                _ = M.monitoredios;
            }
        }
    }

    /// <summary>
    /// Builds a message requested by tuto_message. Mode 0 with empty text calls inittuto3 instead
    /// of showing a message. Mode 1 watches firstblock and lastblock as a hook pair; mode 2 watches
    /// every index from firstblock to lastblock in order, with diagnostic logs; mode 3 shows a menu
    /// message. Each returned event object gets tutoevent. Any exception is logged and leaves
    /// domessage set, so the attempt repeats on the next frame.
    /// </summary>
    void Update()
    {
        if (domessage != 0)
        {
            try
            {
                string strbegin = talsaromain.tolanguagespecific2(text);
                tutoeventresult = 0;
                switch (mode)
                {
                    case 0:
                        blklist = null;
                        if ((strbegin==null)||(strbegin==""))
                        {
                            Tuto.inittuto3();
                        }
                        else
                        {
                            theevents te = Tuto.inittuto(strbegin, b1, b2, i);
                            te.del += tutoevent;
                        }
                        break;
                    case 1:
                        blklist= new List<int>();
                        blklist.Add(firstblock);
                        blklist.Add(lastblock);
                        blklistmode = 0;
                        Tuto.inittuto(blklist, strbegin, 0, b1, b2).del += tutoevent;
                        break;
                    case 2:
                        blklist= new List<int>();
                        for (var i = firstblock; i <= lastblock; i++) blklist.Add(i);
                        blklistmode = 1;
                        Debug.Log("HIGHLIGHT:9:"+Tuto.gameObject.name);
                        Debug.Log("HIGHLIGHT:92:"+blklist.Count+":"+strbegin+":"+(b1==null ? "null": b1)+":"+(b2==null ? "null" : b2)+":"+Tuto.gameObject.name);
                        Debug.Log("HIGHLIGHT:931");
                        theevents teevent = new theevents();
                        Debug.Log("HIGHLIGHT:932");
                        teevent = Tuto.inittuto(blklist, strbegin, 1, b1, b2);
                        Debug.Log("HIGHLIGHT:91:"+teevent.name);
                        teevent.del += tutoevent;
                        Debug.Log("HIGHLIGHT:10");
                        break;
                    case 3:
                        blklist = null;
                        Tuto.inittuto2(menu, strbegin, b1, b2).del += tutoevent;
                        break;
                }
                domessage = 0;
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        // Checked every frame: the object's renderer is hidden in player mode and shown otherwise.
        if (talsaromain.playermode)
        {
            this.gameObject.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            this.gameObject.GetComponent<Renderer>().enabled = true;
        }
    }

    /// <summary>
    /// Writes a single value, 0, through talsaromain.push. load reads nothing back and leaves pos
    /// unchanged.
    /// </summary>
    public bool save(ref byte[] buff)
    {
        talsaromain.push(ref buff, 0);
        return true;
    }

    public bool load(ref byte[] buff, ref int pos)
    {
        return true;
    }

    /// <summary>
    /// Cloning only marks uidirty.
    /// </summary>
    public void clone(msystem m)
    {
        uidirty = true;
    }


    /// <summary>
    /// Static flag set by the chronometer commands and shared by all instances.
    /// </summary>
    static public bool hidechronometers;

    void hidechronos()
    {
        hidechronometers = true;
    }

    void showchronos()
    {
        hidechronometers = false;
    }
}
