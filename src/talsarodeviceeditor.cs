/*
 * Runs an in-scene editor for assemblies of nested subsystem objects, keeping mdevices as a flat
 * list of every msubsystem object with the list index of its parent entry, and rebuilding the tree
 * widget from that list after each spawn, drop, delete, load or undo. Most work is deferred: UI
 * callbacks and other scripts set request flags or frame countdowns, and Update consumes them one
 * frame at a time. Update also polls the phase fields of xyz to pick up server replies for
 * listing, loading, saving and deleting systems. Saves serialize the top-level objects through
 * lands, compress them and attach a hex-encoded thumbnail, and loads reverse these steps.
 * FixedUpdate slides status banners in and out and blocks scene input while one is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using RLD;
using UnityEngine.SceneManagement;
using System;
using System.Globalization;
using System.Threading;
using PythonSharp.Functions;
using TMPro;
using ICSharpCode.SharpZipLib;
using SimpleFileBrowser;
using UnityEngine.Android;
using System.Linq;
using System.Text;
using XenStudio.UI;
using UnityEngine.UI;

public class talsarodeviceeditor : MonoBehaviour
{
	/// <summary>
	/// One entry of mdevices. parent is the index of the parent entry in mdevices, or -1 for a
	/// top-level object. Because this is a struct, changing parent means copying the entry out,
	/// editing the copy and writing it back, as the drag handling in Update does.
	/// </summary>
	public struct mdevice
	{
		public int parent;
		public GameObject o;
	}
	/// <summary>
	/// Pending tree drag request as mdevices indices, with -1 meaning none. Other scripts set
	/// these, and Update performs the reparenting and then resets both values to -1.
	/// </summary>
	public static int pleasedragsrc = -1;
	public static int pleasedragtarget = -1;

	/// <summary>
	/// Positions in this list are the tree item ids and the parent links, so removing an entry
	/// shifts every later index. That is why removals either rebuild the whole list or refresh the
	/// tree straight away.
	/// </summary>
	public static List<mdevice> mdevices = new List<mdevice>();
	/// <summary>
	/// Parallel lists filled by toddfilelist, with one element per file record. For ldd they hold
	/// name, date, owner id, field 4, icon and field 3 (the id used for deletion); for sdd they
	/// hold name, date and owner id.
	/// </summary>
	List<string> lddoptions = new List<string>();
	List<string> sddoptions = new List<string>();
	List<string> lddoptions2 = new List<string>();
	List<string> sddoptions2 = new List<string>();
	List<string> lddoptions3 = new List<string>();
	List<string> sddoptions3 = new List<string>();
	List<string> lddoptions4 = new List<string>();
	List<string> lddoptions5 = new List<string>();
	List<string> lddoptions6 = new List<string>();
	public xyz xyz;

	public GameObject shifttodrag;

	public TreeDiagramAndTreeList.TreeDiagram DeviceTree;

	public static int draged;

	public props inspector;

	/// <summary>
	/// A newly spawned object and a frame countdown. Update calls its spawned check once the count
	/// reaches zero, which is two frames after the spawn.
	/// </summary>
	GameObject initspawned;
	int initspawnedcount;

	/// <summary>
	/// Indices into the msgs array of banner objects that showmsg displays.
	/// </summary>
	static int MSG_LOADOK = 0;
	static int MSG_SAVEOK = 1;
	static int MSG_LOADERR = 2;
	static int MSG_SAVEERR = 3;
	static int MSG_LOADING = 4;
	static int MSG_SAVING = 5;
	static int MSG_CLONEOK = 6;
	static int MSG_DELETING = 7;
	static int MSG_DELETEOK = 8;
	static int MSG_DELETEERR = 9;
	/// <summary>
	/// A copy of the thread culture with '.' as decimal separator, built during the first-frame
	/// initialisation.
	/// </summary>
	System.Globalization.CultureInfo customCulture;
	bool pleaseinitapp;
	public GameObject colorpicker;

	public static bool pleasesetchange;


	RTPrefab[] saveprefabs;


	/// <summary>
	/// Tick deadline for the next session validation. It starts at 0, so the first Update validates
	/// at once, and each validation pushes the deadline 60000 ms ahead.
	/// </summary>
	int validatesessiontime;
	/// <summary>
	/// A single slot for a banner requested while another is on screen. A later request overwrites
	/// an earlier one, and only the banner and its duration are kept.
	/// </summary>
	GameObject pleaseshowmsg;
	float pleaseshowmsgduration;
	public GameObject[] msgs;
	GameObject msg;
	int msgtime;
	int posmsg;
	public GameObject tobesaved;
	TMPro.TMP_Dropdown pleaseopendd;
	 public GameObject deletebutton;
	string icon;
	/// <summary>
	/// Serialized snapshots of the saved top-level objects, newest last. When more than
	/// maxundostacklen are stored, the oldest is dropped.
	/// </summary>
	List<byte[]> undos = new List<byte[]>();
    int maxundostacklen = 16;

	/// <summary>
	/// Frame countdowns. When one reaches zero, Update calls coldstart/saveinitial or initialize on
	/// every listed subsystem.
	/// </summary>
	int pleasecoldstart;
	int pleaseinitialize;
	GameObject pleaseinspectoneobject;
	int pleaseinspectoneobjectcount;
	public InputField filename;
	public InputField filename2;
	/// <summary>
	/// Static frame countdown. When it reaches zero, Update rebuilds mdevices from the scene
	/// hierarchy and refreshes the tree. The delay lets Destroy and Instantiate take effect first.
	/// </summary>
	static int pleasecreatedevicelist;
	public GameObject ieditor;
	public GameObject iescratchrender;
	public InGameCodeEditor.CodeEditor codeeditor;
	public ipython IPYforscratckblockdef;
	public interpretor INTERforscratckblockdef;
	public TMP_InputField interfaceconsole;
	/// <summary>
	/// waitpythonend flags a pending definition run. waitpythoncount holds the interpreter's run
	/// counter taken just before run(), and completion is detected when that counter grows past it.
	/// </summary>
	int waitpythonend;
	int waitpythoncount;
	/// <summary>
	/// The user language saved while block definitions are evaluated in the language picked in the
	/// dropdown. It is null when there is nothing to restore.
	/// </summary>
	string savelang;

	/// <summary>
	/// Palette data read by Update after the definition script runs. catcol pairs with catlist by
	/// index. blklist, blktype, blkbkcol and blktxcol are indexed per block, and itemblk gives the
	/// block index for each itemlist entry.
	/// </summary>
	public static List<string> catlist = new List<string>();
	public static List<uint> catcol = new List<uint>();
	public static List<int> blklist = new List<int>();
	public static List<int> blktype = new List<int>();
	public static List<uint> blkbkcol = new List<uint>();
	public static List<uint> blktxcol = new List<uint>();
	public static List<string> itemlist = new List<string>();
	public static List<int> itemblk = new List<int>();

	public Dropdown languageselection;

	int pleaseinterfaceblockdefchange;
	int pleaseactivatescratchedit;

	/// <summary>
	/// Frame countdown for a deferred tree rebuild. The tree is rebuilt when the count passes 5,
	/// and pleasesectthis is selected when it reaches 0. For example, a value of 10 rebuilds after
	/// five frames and selects after ten.
	/// </summary>
	public static int pleaserefreshtree;
	public static GameObject pleasesectthis;
	public static int pleasesettreeitemscolor;
	List<GameObject> lastselected;

	/// <summary>
	/// interactdisabled makes disable and enable idempotent. The two request flags let other
	/// scripts ask for either change, and Update applies it.
	/// </summary>
	public static bool interactdisabled;
	public static bool pleaseenableinteract;
	public static bool pleasedisableinteract;

	bool savepanelactivated;

	public static List<GameObject> selectedObjects = new List<GameObject>();
	public GameObject toolbox;
	public GameObject toolbox2;
	public GameObject library;
	public GameObject inspect;
	/// <summary>
	/// Tick stamps used for the logged load durations. lastloadid is the cloud id of the file being
	/// loaded, so its icon can be found when the data arrives, and -1 means none.
	/// </summary>
	int startloadtime;
	int startloadlisttime;
	int lastloadid;
	bool pleasesave;
	int G;
	int lastundotime;
	public GameObject undobutton;
	int msgpos;
	int msgphase;

	public GameObject playing;
	public GameObject stopped;

	public TMP_Dropdown ldd;
	public TMP_Dropdown sdd;

	public GameObject filesavedlg;
	public GameObject filesaveok;

	public GameObject fileloaddlg;
	public GameObject fileloadok;

	bool inloaddlg;
	bool insavedlg;

	/// <summary>
	/// A value of 1 uses the FileBrowser dialogs, and 0 uses the dropdown panels fileloaddlg and
	/// filesavedlg.
	/// </summary>
	int loaddlgmode = 1;
	int savedlgmode = 1;
	bool pleasedosave;
	bool saving;
	string lastsavedevicefilename = "";

	Gizmo activeGizmo;
	Gizmo moveGizmo;
	Gizmo rotationGizmo;
	Gizmo scaleGizmo;
	Gizmo boxScaleGizmo;
	Gizmo universalGizmo;
	Gizmo extrudeGizmo;
	bool changed;

	/// <summary>
	/// maxheap holds the managed heap size in MB at the last OnGUI call. collectcount is the number
	/// of remaining forced collections, and ncollect counts how many have run.
	/// </summary>
	public static int maxheap;
	int collectcount;
	int ncollect;

	/// <summary>
	/// Finds the tree item whose GameObject is the parent of o and returns that item's data id as
	/// an mdevices index. It returns -1 when o has no parent or no item matches. An id that does
	/// not parse yields 0, because TryParse writes 0 on failure.
	/// </summary>
	public int getidfrommaintreeitempart(GameObject o)
	{
		int id = -1;
		GameObject pno;
		if(o.transform.parent)
		{
			pno = o.transform.parent.gameObject;
		}
		else
		{
			return -1;
		}
		for (int i = 0; i < DeviceTree.layerList.Count; i++)
			for (int a = 0; a < DeviceTree.layerList[i].itemList.Count; a++)
				if (pno == DeviceTree.layerList[i].itemList[a].gameObject)
				{
					id = -1;
					int.TryParse(DeviceTree.layerList[i].itemList[a].data.id, out id);
					return id;
				}
		return id;
	}

	/// <summary>
	/// Builds one tree series listing the entries whose parent is p, and only entries carrying
	/// msubsystem. The series id is "Main" for p = -1 and the parent index otherwise. Each item id
	/// is the entry's mdevices index, which FromTreeSelect and SelectInTree rely on. For example,
	/// entry 2 with internalname "Arm" is shown as "Arm  #3 " followed by the translated sub-device
	/// name. No series is added when p has no such children.
	/// </summary>
	void addserie(int p)
    {
		TreeDiagramAndTreeList.Series serie = null;
		for (int i = 0; i < mdevices.Count; i++)
		{
			if (mdevices[i].parent == p)
			{
				msubsystem msd = mdevices[i].o.GetComponent<msubsystem>();
				misubdevice imsd = mdevices[i].o.GetComponent<misubdevice>();
				if (msd)
				{
					if (serie == null)
					{
						serie = new TreeDiagramAndTreeList.Series();
						if (p == -1)
							serie.id = "Main";
						else
							serie.id = p.ToString();
					}
					TreeDiagramAndTreeList.Data newdata = new TreeDiagramAndTreeList.Data();
					newdata.id = i.ToString();
					string subdn = "";
					if (imsd)
						subdn = talsaromain.tolanguagespecific2(imsd.subdevicename);						
					newdata.name = msd.internalname + "  #" + (i+1).ToString()+" "+subdn;
					newdata.status = "";
					newdata.statusColorIndex = 0;
					newdata.check = false;
					newdata.expend = true;
					serie.dataList.Add(newdata);
				}
			}
		}
		if (serie != null)
			DeviceTree.data.series.Add(serie);
	}
	/// <summary>
	/// Clears and rebuilds every series: one call of addserie for p = -1 and one for each index
	/// that could be a parent. An empty mdevices still gets an empty "Main" series, so the root
	/// stays visible.
	/// </summary>
	void refreshtree()
    {
		DeviceTree.data.series.Clear();
		if(mdevices.Count==0)
        {
			TreeDiagramAndTreeList.Series serie = new TreeDiagramAndTreeList.Series();
			serie.id = "Main";
			serie.dataList = new List<TreeDiagramAndTreeList.Data>();
			DeviceTree.data.series.Add(serie);
		}
		else
			for (int p = -1; p < mdevices.Count; p++)
				addserie(p);
		DeviceTree.Refresh();
		pleasesettreeitemscolor = 10;
	}
	/// <summary>
	/// Handler for the prefab library spawn event. The spawned object becomes a child of the first
	/// selected object when that object is in mdevices; otherwise it is top-level. It is then added
	/// to the list and the tree, and its two-frame spawned check is started.
	/// </summary>
	void prefabspawned(RTPrefab prefab, GameObject spawnedObject)
    {
		setchanged();
		mdevice md;
		int a;
		// Defaults to top-level. The search loop below leaves a equal to Count when the selection
		// is not a listed device.
		md.parent = -1;
		List<GameObject> sel = MonoSingleton<RTObjectSelection>.Get.SelectedObjects;
		if(sel.Count>0)
		{
			for (a = 0; a < mdevices.Count; a++)
				if (mdevices[a].o == sel[0])
					break;
			if (a < mdevices.Count)
			{
				md.parent = a;
				GameObject p = sel[0];
				Vector3 osc = spawnedObject.transform.lossyScale;
				spawnedObject.transform.SetParent(p.transform);
				Vector3 nsc = spawnedObject.transform.lossyScale;
			}
		}
		md.o = spawnedObject;
		initspawnedcount = 2;
		initspawned = spawnedObject;
		midevice mm = md.o.GetComponent<midevice>();
		// Gives a new system a default name in French or English, depending on the current
		// language.
		if (mm)
			mm.devicename= language.newlang == "fr"? "Nouveau système":"New system";
		mdevices.Add(md);
		refreshtree();
		// SetParent keeps the world position, so resetting localPosition afterwards moves the
		// object to its parent's origin, or to the world origin when it is top-level.
		md.o.transform.localPosition = new Vector3(0, 0, 0);
		if (activeGizmo != moveGizmo)
		{
			if (moveGizmo.IsEnabled)
				moveGizmo.SetEnabled(false);
		}

    }
	/// <summary>
	/// Runs every frame. Each tree item id is mapped back to its mdevices entry, and the item is
	/// painted with that subsystem's background and text colours after their alpha is set to 255.
	/// Ids at or beyond Count are skipped, which covers the frames after the list shrinks but
	/// before the tree is rebuilt.
	/// </summary>
	void settreeitemscolor()
    {
		for (int j = 0; j < DeviceTree.layerList.Count; j++)
			for (int a = 0; a < DeviceTree.layerList[j].itemList.Count; a++)
				if (DeviceTree.layerList[j].itemList[a].gameObject)
				{
					int id = -1;
					int.TryParse(DeviceTree.layerList[j].itemList[a].data.id, out id);
					if (id != -1)
						if (mdevices.Count > id)
				{
					msubsystem msd = mdevices[id].o.GetComponent<msubsystem>();
					if (msd)
					{
						msd.treeitemcolor.a = 255;
						msd.treeitemtextcolor.a = 255;
						if (DeviceTree.layerList[j])
							if (DeviceTree.layerList[j].itemList[a])
								if (DeviceTree.layerList[j].itemList[a].background)
								{
									DeviceTree.layerList[j].itemList[a].background.color = msd.treeitemcolor;
									DeviceTree.layerList[j].itemList[a].nameText.color = msd.treeitemtextcolor;
								}
					}
				}
			}
	}
	/// <summary>
	/// Tree selection listener. The string argument is not read; the chosen item is taken from
	/// DeviceTree.currentItem. It marks that item alone as checked, then sends the matching object
	/// to the inspector and to the scene selection.
	/// </summary>
	void FromTreeSelect(string s)
    {
		DeviceTree.UnSelectAllItems();
		DeviceTree.currentItem.data.check = true;
		DeviceTree.Refresh();
		string devid = DeviceTree.currentItem.data.id;
		int sid = -1;
		int.TryParse(devid, out sid);
		if (sid >= 0)
        {
			List<GameObject> lo = new List<GameObject>();
			lo.Add(mdevices[sid].o);
			inspector.inspect(lo);
			MonoSingleton<RTObjectSelection>.Get.SetSelectedObjects(lo, false);
		}
	}
    /// <summary>
    /// Highlights the tree item whose id equals the object's index in mdevices. Nothing stays
    /// highlighted if the object is not listed.
    /// </summary>
    private void SelectInTree(GameObject o)
    {
		DeviceTree.UnSelectAllItems();
		for (int i = 0; i < mdevices.Count; i++)
			if(mdevices[i].o== o)
            {
				DeviceTree.SelectItem(i.ToString());
				DeviceTree.Refresh();
				break;
            }
	}

	/// <summary>
	/// With exactly one selected object, the tree item is highlighted, the universal gizmo is shown
	/// and inspection is scheduled two frames later through pleaseinspectoneobject. Any other count
	/// clears the tree highlight, the inspector and the gizmos.
	/// </summary>
	private void OnSelectionChanged(ObjectSelectionChangedEventArgs args)
	{
		selectedObjects = MonoSingleton<RTObjectSelection>.Get.SelectedObjects;
		if (selectedObjects.Count == 1)
		{
			SelectInTree(selectedObjects[0]);
			pleaseinspectoneobject = selectedObjects[0];
			pleaseinspectoneobjectcount= 2;
			universal();
		}
		else
		{
			DeviceTree.UnSelectAllItems();
			DeviceTree.Refresh();
			inspector.clearinspector();
			hidegizmos();
		}
	}
	// Start is called before the first frame update
	void Start()
    {
		// The shared prefab list is set aside and nulled while this editor runs; quit puts it
		// back. The dropdown indices assigned here must match the order of the switch in
		// interfaceblockdefchange. Physics simulation off marks edit mode, and event hookup waits
		// for the first Update through pleaseinitapp.
		saveprefabs = misystems.prefabs;
		misystems.prefabs = null;
		switch (language.newlang)
		{
		case "fr":
			languageselection.value= 0;
			break;
		case "en":
			languageselection.value = 1;
			break;
		case "cn":
			languageselection.value = 2;
			break;
		case "sp":
			languageselection.value = 3;
			break;
		case "cl":
			languageselection.value = 4;
			break;
		case "cr":
			languageselection.value = 5;
			break;
		case "pt":
			languageselection.value = 6;
			break;
		}
		pleaseinterfaceblockdefchange = 0;
		maxheap = 0;
		selectedObjects = new List<GameObject>();
		mdevices = new List<mdevice>();
		colorpicker.SetActive(true);
		Physics.autoSimulation = false;
		talsaromainmenu.mode = 2;
		pleaseinitapp = true;
	}
	/// <summary>
	/// Shows a banner for duration seconds; for example, 2 gives a deadline of TickCount + 2000. If
	/// a banner is already showing, the request is queued instead, and the queued banner keeps
	/// whatever text its object already holds, because infos is only applied here.
	/// </summary>
	public void showmsg(GameObject themsg, float duration, string infos = "")
	{
		infos = talsaromain.tolanguagespecific2(infos);
		if (msg)
		{
			pleaseshowmsg = themsg;
			pleaseshowmsgduration = duration;
			return;
		}
		msg = themsg;
		Text txt = msg.GetComponentInChildren<Text>(true);
		if (txt)
			txt.text = infos;
		msgtime = System.Environment.TickCount + (int)(duration * 1000);
	}
	/// <summary>
	/// The confirmation box does not block. loadcancel closes the load panel at once, and the
	/// deletion happens only if Yes is pressed later.
	/// </summary>
	public void deletefile()
	{
		EasyMessageBox
		   .Show(language.gettranslation("Supprimer ?"), null, null, null, false, null,
				language.gettranslation("Oui"),
				() => {

					dodeletefile();
				},
				null,
				language.gettranslation("Non"));
		loadcancel();
	}
	/// <summary>
	/// Deletes using field 3 of the selected dropdown record. The 120-second banner is only a
	/// placeholder: when the reply arrives, Update queues the result banner, and that ends the
	/// waiting phase early.
	/// </summary>
	public void dodeletefile()
	{
		showmsg(msgs[MSG_DELETING], 120, "");
		xyz.deletedevice(lddoptions6[ldd.value]);
	}
	/// <summary>
	/// Removes the first entry holding o, destroys the object and rebuilds the tree. The object is
	/// still destroyed only if it is listed.
	/// </summary>
	void deletethisobject(GameObject o)
    {
		setchanged();
		for (int a = 0; a < mdevices.Count; a++)
		{
			if(mdevices[a].o==o)
            {
				mdevices.RemoveAt(a);
				Destroy(o);
				break;
            }
		}
		refreshtree();
	}
	/// <summary>
	/// Parses a reply in which records are separated by ';' and fields by '%', and rebuilds the
	/// parallel option lists of the given dropdown. For example, "a%d%u%7%x%ic" gives name "a",
	/// date "d", owner "u", id "7", field 4 "x" and icon "ic". Fields after the sixth are dropped,
	/// and the dropdown is queued to open in Update.
	/// </summary>
	void toddfilelist(ref TMP_Dropdown dd,string s)
    {
		if(dd==ldd)
        {
			lddoptions = new List<string>();
			lddoptions2 = new List<string>();
			lddoptions3 = new List<string>();
			lddoptions4 = new List<string>();
			lddoptions5 = new List<string>();
			lddoptions6 = new List<string>();
		}
		else
		{
			sddoptions = new List<string>();
			sddoptions2 = new List<string>();
			sddoptions3 = new List<string>();
		}
		dd.ClearOptions();
		string infos="";
		string infos2 = "";
		string infos3 = "";
		string infos4 = "";
		string infos6 = "";
		// Icon fields are long hex strings, so a large builder is kept instead of string
		// concatenation.
		StringBuilder iconstring=new StringBuilder(100000);//icon
		int n=0;
		int i = 0;
		int fields = 1;
		for (n=0; n<s.Length;n++)
        {
			if(s[n]==';')
            {
				fields++;
				if (dd == ldd)
				{
					lddoptions.Add(infos);
					lddoptions2.Add(infos2);
					lddoptions3.Add(infos3);
					lddoptions4.Add(infos4);
					lddoptions5.Add(iconstring.ToString());
					lddoptions6.Add(infos6);
				}
				else
				{
					sddoptions.Add(infos);
					sddoptions2.Add(infos2);
					sddoptions3.Add(infos3);
				}
				infos = "";
				infos2 = "";
				infos3 = "";
				infos4 = "";
				infos6 = "";
				iconstring = new StringBuilder(100000);
				// Each ';' closes a record, even one with an empty name, and the field index
				// restarts at 0.
				i = 0;
			}
			else
            if (s[n] == '%')
			{
				i++;
            }
			else
			{
				switch (i)
				{
				case 0:
					infos = infos + s[n];
					break;
				case 1:
					infos2 = infos2 + s[n];
					break;
				case 2:
					infos3 = infos3 + s[n];
					break;
				case 3:
					infos6 = infos6 + s[n];
					break;
				case 4:
					infos4 = infos4 + s[n];
					break;
				case 5:
					iconstring.Append(s[n]);
					break;
				}
			}
			
			
		}
		// The text after the last ';' is kept only if its name field is non-empty, so a trailing
		// separator adds no blank record.
		if (dd == ldd)
		{
			if (infos.Length > 0)
			{
				lddoptions.Add(infos);
				lddoptions2.Add(infos2);
				lddoptions3.Add(infos3);
				lddoptions4.Add(infos4);
				lddoptions5.Add(iconstring.ToString());
				lddoptions6.Add(infos6);
			}
			dd.AddOptions(lddoptions);
			pleaseopendd = dd;
		}
		else
		{
			if (infos.Length > 0)
			{
				sddoptions.Add(infos);
				sddoptions2.Add(infos2);
				sddoptions3.Add(infos3);
			}
			dd.AddOptions(sddoptions);
			pleaseopendd = dd;
		}
		// The OK button appears only when there is something to pick. For the load dropdown, the
		// first record is also copied into the file name field.
		fileloadok.SetActive(dd.options.Count > 0);
		if (dd.options.Count > 0)
        {
			if(dd == ldd)
			lddvaluechange();
        }
	}
	/// <summary>
	/// Enables load OK only while a file name is typed.
	/// </summary>
	public void loadfilenamechange()
	{
		if (filename.text.Length == 0)
		{
			fileloadok.SetActive(false);
		}
		else
		{
			fileloadok.SetActive(true);
		}
	}
	/// <summary>
	/// Copies the chosen record's name, up to any tab, into the file name field and remembers its
	/// icon. The delete button is shown only when the record's owner field equals the logged-in
	/// user id and the user status does not start with "5" or "6".
	/// </summary>
	public void lddvaluechange()
	{
		if (ldd.value < 0)
			return;
		string s = lddoptions[ldd.value];
		int i = s.IndexOf("\t");
		if (i >= 0)
			s = s.Substring(0, i);
		filename.text = s;
		icon = lddoptions5[ldd.value];
		loadfilenamechange();
		pleaseopendd = ldd;
		if (lddoptions3[ldd.value] == login.talsarouserid)
		{
			if (login.talsarouserstatus.Substring(0, 1) == "5" || login.talsarouserstatus.Substring(0, 1) == "6")
				deletebutton.SetActive(false);
			else
				deletebutton.SetActive(true);
		}
		else
			deletebutton.SetActive(false);
	}
	/// <summary>
	/// Walks the parent chain upward from chi and returns false if par is met, meaning par is chi
	/// itself or one of its ancestors. For example, with the chain 3 → 1 → -1, isnotachild(1, 3) is
	/// false. Drops use it to keep the hierarchy free of cycles, and the walk ends only because
	/// there are none.
	/// </summary>
	bool isnotachild(int par, int chi)
    {
		int p = chi;
		while (p != -1)
		{
			if (p == par)
				return false;
			p = mdevices[p].parent;
		}
		return true;
	}
	/// <summary>
	/// Empties the palette and every definition list by replacing them with new lists, then asks
	/// the display to redraw.
	/// </summary>
	public void clearinterfaceblockdef()
    {
		iscratch._iScs.Clear();
		iscratch.iSis.Clear();
		display.pleaseinvalidate++;
		catlist = new List<string>();
		blklist = new List<int>();
		blktype = new List<int>();
		itemlist = new List<string>();
		itemblk = new List<int>();
		catcol = new List<uint>();
		blkbkcol = new List<uint>();
		blktxcol = new List<uint>();
	}
	/// <summary>
	/// Debounce: each call pushes the deadline one second later, so the definitions are rebuilt
	/// once typing has paused for a second.
	/// </summary>
	public void _interfaceblockdefchange()
    {
		pleaseinterfaceblockdefchange = System.Environment.TickCount + 1000;
	}
	/// <summary>
	/// Runs the code editor text as the block-definition script, under the language chosen in the
	/// dropdown. The run counter is taken before run() so Update can tell when this run has
	/// finished. Update then builds the palette and restores savelang.
	/// </summary>
	public void interfaceblockdefchange()
    {
		AdbFunction.gvarp["mode"] = "0";
		clearinterfaceblockdef();
		string ss = "";
			ss += codeeditor.Text;
		IPYforscratckblockdef.prog = ss;
		IPYforscratckblockdef.sconsole = interfaceconsole;
		iseditor.sconsole = interfaceconsole;
		iseditor.disable = true;
		iseditor.drawonlypalette = true;
		waitpythoncount = IPYforscratckblockdef.runpythoncount;
		savelang = language.newlang;
		switch (languageselection.value)
		{
		case 0:
				language.newlang = "fr";
				break;
		case 1:
				language.newlang = "en";
				break;			
		case 2:
				language.newlang = "cn";
				break;
		case 3:
				language.newlang = "sp";
				break;
		case 4:
				language.newlang = "cl";
				break;
		case 5:
				language.newlang = "cr";
				break;
		case 6:
				language.newlang = "pt";
				break;
		}

		talsaromain.inpythonedit = true;
		IPYforscratckblockdef.run();
		waitpythonend = 1;
	}
	/// <summary>
	/// Compares two lists by object reference and order. A null list never matches.
	/// </summary>
	bool issamelist(List<GameObject> l1, List<GameObject> l2)
    {
		if (l1 == null)
			return false;
		if (l2 == null)
			return false;
		if (l1.Count != l2.Count)
			return false;
		for (int a = 0; a < l1.Count; a++)
			if (l1[a] != l2[a])
				return false;
		return true;
	}
	// Update is called once per frame
	void Update()
    {

		// Gizmos stay hidden while the colour picker is open, so drags cannot reach the scene.
		if (colorpicker.activeInHierarchy)
			hidegizmos();

		// Other scripts (the inspector) mark a change through this static flag, without a
		// reference to the editor.
		if (pleasesetchange)
		{
			pleasesetchange = false;
			setchanged();
		}
		settreeitemscolor();
		// Counts down one step per frame: the tree is rebuilt at 5 and the requested object is
		// selected at 0.
		if (pleaserefreshtree>0)
        {
			if (--pleaserefreshtree == 5)
				refreshtree();
			if(pleaserefreshtree==0)
				if(pleasesectthis!=null)
                {
					List<GameObject> lo = new List<GameObject>();
					lo.Add(pleasesectthis);
					MonoSingleton<RTObjectSelection>.Get.SetSelectedObjects(lo, false);
					SelectInTree(pleasesectthis);
					pleasesectthis = null;
                }
		}
		// The scratch renderer is shown 100 ms after the palette is rebuilt.
		if (pleaseactivatescratchedit != 0 && System.Environment.TickCount >= pleaseactivatescratchedit + 100)
		{
			iescratchrender.SetActive(true);
			pleaseactivatescratchedit = 0;
		}

		if (pleaseinterfaceblockdefchange != 0 && System.Environment.TickCount >= pleaseinterfaceblockdefchange)
		{

			pleaseinterfaceblockdefchange = 0;
			interfaceblockdefchange();
		}
		// The definition run has finished. Categories become lines of "name#number#colour"; for
		// example, "Motion" with colour 0xFF8000 becomes "Motion#1#FF8000". Each block becomes
		// "kind#category+1#id#items#bg#text", where the id is 536870912 + i + 1 written as eight
		// hex digits, so block 0 gets 20000001. A blktype other than 0, 1 or 2 gets no kind
		// prefix.
		if (waitpythonend == 1 && waitpythoncount < IPYforscratckblockdef.runpythoncount)
		{
			
			string s1 = "";
			string s2 = "";
			for(int i=0; i<catlist.Count;i++)
            {
				if (s1.Length > 0)
					s1 += "\r\n";
				s1 += catlist[i] + "#" + (i + 1) + "#" + catcol[i].ToString("X");
			}

			for (int i = 0; i < blklist.Count; i++)
			{
				if (s2.Length > 0)
					s2 += "\r\n";
				if (blktype[i] == 0)
					s2 += "regular#" + (blklist[i] + 1) + "#" + (536870912 + i + 1).ToString("X8") + "#";
				if (blktype[i] == 1)
					s2 += "value#" + (blklist[i] + 1) + "#" + (536870912 + i + 1).ToString("X8") + "#";
				if (blktype[i] == 2)
					s2 += "bvalue#" + (blklist[i] + 1) + "#" + (536870912 + i + 1).ToString("X8") + "#";
				for (int j = 0; j < itemblk.Count; j++)
					if(itemblk[j]==i)
						s2 += itemlist[j];
				s2 += "#" + blkbkcol[i].ToString("X") + "#" + blktxcol[i].ToString("X");
			}
			iscratch._iScs.Clear();
			iscratch.iSis.Clear();
			// The palette is initialised only when at least one category was defined; otherwise it
			// stays empty.
			if(s1.Length>0)
				iscratch.init(s1, s2,true);
			display.pleaseinvalidate++;
			waitpythonend = 0;
			talsaromain.inpythonedit = false;
			if (savelang != null)
			{
				language.newlang = savelang;
				savelang = null;
			}
			// Clearing prog means the interpreter holds no script until the next definition
			// change.
			pleaseactivatescratchedit = System.Environment.TickCount;
			IPYforscratckblockdef.prog = "";
		}
		// Opens the interface code editor for the single selected object carrying
		// scratchinterface. jzname ends up as the device name of the last top-level midevice in
		// list order. Each known component type then appends its start code to prestrin, using a
		// class name built from jzname.
		if (scratchinterface.pleaseopeninterfaceedit==true)
        {
			scratchinterface.pleaseopeninterfaceedit = false;
			if(selectedObjects.Count==1)
            {
				string prestrin = "";
				scratchinterface si = selectedObjects[0].GetComponent<scratchinterface>();
				if (si)
				{
					int i;
					string jzname = "";
					i = 0;
					while (i < mdevices.Count)
					{
						if (mdevices[i].parent == -1)
						{
							midevice md = mdevices[i].o.GetComponent<midevice>();
							if (md)
							{
								jzname = md.devicename;
							}
						}
						i++;
					}
					if (jzname.Length > 0)
					{
						i = 0;
						while (i < mdevices.Count)
						{
							subbasicwheel spd = mdevices[i].o.GetComponent<subbasicwheel>();
							if (spd)
								spd.getstartprog(ref prestrin,substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)) );
							subsensorcolor sc = mdevices[i].o.GetComponent<subsensorcolor>();
							if (sc)
								sc.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subsensordistance sd = mdevices[i].o.GetComponent<subsensordistance>();
							if (sd)
								sd.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subsensorline sl = mdevices[i].o.GetComponent<subsensorline>();
							if (sl)
								sl.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subsensorproximity sp = mdevices[i].o.GetComponent<subsensorproximity>();
							if (sp)
								sp.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subbasicrotation sr = mdevices[i].o.GetComponent<subbasicrotation>();
							if (sr)
								sr.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subledonecolor soc = mdevices[i].o.GetComponent<subledonecolor>();
							if (soc)
								soc.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subledrgb srg = mdevices[i].o.GetComponent<subledrgb>();
							if (srg)
								srg.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							sounds opb = mdevices[i].o.GetComponent<sounds>();
							if (opb)
								opb.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subsensorlightintensity li = mdevices[i].o.GetComponent<subsensorlightintensity>();
							if (li)
								li.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subsensorsoundloudness sl2 = mdevices[i].o.GetComponent<subsensorsoundloudness>();
							if (sl2)
								sl2.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subbasicrotationex srx = mdevices[i].o.GetComponent<subbasicrotationex>();
							if (srx)
								srx.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							ioport ip = mdevices[i].o.GetComponent<ioport>();
							if (ip)
								ip.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							sublegoev3brick ev3 = mdevices[i].o.GetComponent<sublegoev3brick>();
							if (ev3)
								ev3.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							conveyor cv = mdevices[i].o.GetComponent<conveyor>();
							if (cv)
								cv.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subsensortemperature st = mdevices[i].o.GetComponent<subsensortemperature>();
							if (st)
								st.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subsensorwet sw = mdevices[i].o.GetComponent<subsensorwet>();
							if (sw)
								sw.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							subbasictranslationex stx = mdevices[i].o.GetComponent<subbasictranslationex>();
							if (stx)
								stx.getstartprog(ref prestrin, substub.nametopythonclass(talsaromain.tolanguagespecific2(jzname)));
							i++;
						}
					}
					// The editor shows the stored code with prestrin in front, unless the stored
					// code already starts with exactly prestrin. The definitions are rebuilt one
					// second after the editor opens.
					if (si.scratchblockname.Length < prestrin.Length || si.scratchblockname.Substring(0, prestrin.Length) != prestrin)
						codeeditor.Text = prestrin + "\r\n" + si.scratchblockname;
					else
						codeeditor.Text = si.scratchblockname;
					ieditor.SetActive(true);
					pleaseinterfaceblockdefchange = System.Environment.TickCount + 1000;
					
				}
			}
        }
		// Reparents only when source and target differ, both are valid indices, the target is not
		// already the parent, the target is not inside the source's subtree and the source has no
		// subbasicbody. The tree is refreshed whenever the indices differ, so a refused drop snaps
		// back.
		if (pleasedragsrc!=-1)
        {
			if(pleasedragtarget!=-1)
            {
				if(pleasedragtarget!= pleasedragsrc)
                {
					if (pleasedragtarget < mdevices.Count)
						if (pleasedragsrc < mdevices.Count)
							if (mdevices[pleasedragsrc].parent != pleasedragtarget)
								if (isnotachild(pleasedragsrc, pleasedragtarget))
									if (mdevices[pleasedragsrc].o.GetComponent<subbasicbody>() == null)
									{
										setchanged();
										mdevice tmd = mdevices[pleasedragsrc];
										mdevices[pleasedragsrc].o.transform.SetParent(mdevices[pleasedragtarget].o.transform);
										tmd.parent = pleasedragtarget;
										mdevices[pleasedragsrc] = tmd;
									}
					refreshtree();
                }
				
				pleasedragtarget = -1;
            }

			pleasedragsrc = -1;
		}
		if (pleasedisableinteract)
        {
			pleasedisableinteract = false;
			disablesceneinteract();
        }
		if (pleaseenableinteract)
		{
			pleaseenableinteract = false;
			enablesceneinteract();
		}
		// Rebuilds the device list once the countdown set by delete or duplicate reaches zero.
		if (pleasecreatedevicelist>0)
        {
			if(--pleasecreatedevicelist==0)
            {
				createdeviceslist();

				refreshtree();
			}
        }
		// The delete reply is read when xyz reports phase 3, and the phase is reset to 0 so it is
		// handled once. A reply starting with "*OKI" counts as success.
		if (xyz.phase25 == 3)
		{
			xyz.phase25 = 0;
			if (xyz.answer25 != null && xyz.answer25.Length >= 4 && xyz.answer25.Substring(0, 4) == "*OKI")
            {
				showmsg(msgs[MSG_DELETEOK], 2);
			}
			else
				showmsg(msgs[MSG_DELETEERR], 2);
		}
		// The second toolbox is shown only while exactly one object is selected.
		if (MonoSingleton<RTObjectSelection>.Get.SelectedObjects.Count == 1)
			toolbox2.SetActive(true);
		else
			toolbox2.SetActive(false);
		// One-time setup on the first frame after Start. It subscribes to selection, spawn and
		// tree events. For each gizmo, the pre-drag hook records an undo snapshot through
		// setchanged and the post-drag hook refreshes the inspector.
		if (pleaseinitapp)
		{
			pleaseinitapp = false;

			MonoSingleton<RTObjectSelection>.Get.Changed += OnSelectionChanged;
			MonoSingleton<RTPrefabLibDb>.Get.PrefabSpawned += prefabspawned;
			
			customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
			customCulture.NumberFormat.NumberDecimalSeparator = ".";
			DeviceTree.option.itemSelectEvent.AddListener(FromTreeSelect);
			moveGizmo = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.MoveGizmo);
			if (moveGizmo != null)
			{
				moveGizmo.PreDragBegin += endchange;
				moveGizmo.PostDragUpdate += change;
			}
			universalGizmo = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.UniversalGizmo);
			if (universalGizmo != null)
			{
				universalGizmo.PreDragBegin += endchange;
				universalGizmo.PostDragUpdate += change;
			}
			rotationGizmo = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.RotationGizmo);
			if (rotationGizmo != null)
			{
				rotationGizmo.PreDragBegin += endchange;
				rotationGizmo.PostDragUpdate += change;
			}
			scaleGizmo = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.ScaleGizmo);
			if (scaleGizmo != null)
			{
				scaleGizmo.PreDragBegin += endchange;
				scaleGizmo.PostDragUpdate += change;
			}
			boxScaleGizmo = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.BoxScaleGizmo);
			if (boxScaleGizmo != null)
			{
				boxScaleGizmo.PreDragBegin += endchange;
				boxScaleGizmo.PostDragUpdate += change;
			}
			universalGizmo = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.UniversalGizmo);
			if (universalGizmo != null)
			{
				universalGizmo.PreDragBegin += endchange;
				universalGizmo.PostDragUpdate += change;
			}
			extrudeGizmo = MonoSingleton<RTObjectSelectionGizmos>.Get.GetGizmoById(ObjectSelectionGizmoId.ExtrudeGizmo);
			if (extrudeGizmo != null)
			{
				extrudeGizmo.PreDragBegin += endchange;
				extrudeGizmo.PostDragUpdate += change;
			}
		}
		// A requested save runs only once msgphase is nonzero, after the saving banner has fully
		// slid in.
		if (pleasedosave&& msgphase!=0)
		{
			pleasedosave = false;
			dosave();
		}
		// Opens the queued dropdown and fills each row's "filename" and "date" texts. Row i is
		// Content child 1 + i, because child 0 is the dropdown's item template.
		if(pleaseopendd && !pleaseopendd.IsExpanded)
        {
			pleaseopendd.Show();
			Transform tss = pleaseopendd.gameObject.transform.Find("Dropdown List");
			if(tss)
            {
				Transform ts1 = tss.Find("Viewport");
				if(ts1)
                {
					Transform ts2 = ts1.Find("Content");
					if(ts2)
                    {
						for (int i=0;i<pleaseopendd.options.Count;i++)
						{
							Transform itm = ts2.GetChild(1+i);
							if(itm)
							{
								Transform t1 = itm.Find("filename");
								if (t1)
								{
									TMP_Text tt = t1.GetComponent<TMP_Text>();
									if (tt)
									{
										if (pleaseopendd == ldd)
											if (!(lddoptions2.Count <= i))
											tt.text = talsaromain.tolanguagespecific(lddoptions[i]);
										if (pleaseopendd == sdd)
											if (!(sddoptions2.Count <= i))
											tt.text = talsaromain.tolanguagespecific(sddoptions[i]);
									}
								}
								Transform dtt = itm.Find("date");
								if (dtt)
								{
									TMP_Text tt = dtt.GetComponent<TMP_Text>();
									if (tt)
									{
										if (pleaseopendd == ldd)
											if (!(lddoptions2.Count <= i))
											tt.text = lddoptions2[i];
										if (pleaseopendd == sdd)
											if (!(sddoptions2.Count <= i))
											tt.text = sddoptions2[i];
									}
								}
							}
						}
					}
                }
            }
        }
		// List reply. A "*OKI*" prefix means success, and the payload starts at character 5. When
		// saving is set, the list feeds the save dialog or sdd; otherwise it feeds the load dialog
		// or ldd, depending on the dialog mode.
		if (xyz.phase20==3)
        {
			xyz.phase20 = 0;
			if (this.xyz.answer20 != null && this.xyz.answer20.Length >= 5 && this.xyz.answer20.Substring(0, 5) == "*OKI*")
                {
						Debug.Log("devices list loaded from sever in " +
							(System.Environment.TickCount - startloadlisttime).ToString()+ " ms, "+this.xyz.answer20.Length+" bytes");
						showmsg(msgs[MSG_LOADOK], 1);

						if (saving)
                        {
							if (savedlgmode == 1)
							{
								// Save dialog records need at least 4 '%' fields: name, date,
								// owner and id, in that order. Records that are malformed or have
								// an empty name are skipped.
								string[] sp = this.xyz.answer20.Substring(5).Split(new char[] { ';' });
								string[] filters = new string[] { "." };
								FileBrowserHelpers.cloudfiles = new List<string>();
								FileBrowserHelpers.cloudfilesdates = new List<string>();
								FileBrowserHelpers.cloudfilesid = new List<string>();
								FileBrowserHelpers.cloudfilesowner = new List<string>();
								FileBrowserHelpers.fbhuserid = xyz.userid;
								for (int i = 0; i < sp.Length; i++)
								{
									try
									{
										string[] ss;
										ss = sp[i].Split(new char[] { '%' });
										if (ss.Length > 3)
											if (ss[0].Length > 0)
											{
												FileBrowserHelpers.cloudfiles.Add(ss[0]);
												FileBrowserHelpers.cloudfilesdates.Add(ss[1]);//dates
												FileBrowserHelpers.cloudfilesid.Add(ss[3]);//ids
												FileBrowserHelpers.cloudfilesowner.Add(ss[2]);//owners
											}
									}
									catch (Exception skp)
									{ }
								}
								// The selection is cleared and scene input disabled while the file
								// dialog is open; the dialog callbacks enable input again.
								FileBrowser.reset();
								FileBrowserHelpers.Mode = (FileBrowser.PickMode)1;
								FileBrowser.Mode = (FileBrowser.PickMode)1;
								FileBrowser.SetFilters(true, filters);
								insavedlg = true;
								FileBrowser.lang = language.newlang;
								MonoSingleton<RTObjectSelection>.Get.ClearSelection(false);
								FileBrowser.ShowSaveDialog(
									dosave_,
									cancelsave, false, "", language.gettranslation("Enregistrement du système"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), "");
								disablesceneinteract();
							}
							else
                            {
								// Dropdown mode: the file name defaults to the first record only
								// when the field is empty.
								toddfilelist(ref sdd, this.xyz.answer20.Substring(5));
								if (filename2.text.Length == 0)
									if (sddoptions.Count > 0)
										filename2.text = sddoptions[0];
								sdd.enabled = true;
							}
						}
						else
							if (loaddlgmode == 1)
                        {
                            // Load dialog records need at least 6 fields, because field 5 carries
                            // the icon.
                            string[] sp = this.xyz.answer20.Substring(5).Split(new char[] { ';' });
                            string[] filters = new string[] { "." };
                            FileBrowserHelpers.cloudfiles = new List<string>();
                            FileBrowserHelpers.cloudfilesdates = new List<string>();
                            FileBrowserHelpers.cloudfilesid = new List<string>();
                            FileBrowserHelpers.cloudfilesowner = new List<string>();
                            FileBrowserHelpers.cloudfilesicon = new List<string>();
                            FileBrowserHelpers.fbhuserid = xyz.userid;
                            for (int i = 0; i < sp.Length; i++)
                            {
                                try
                                {
                                    string[] ss;
                                    ss = sp[i].Split(new char[] { '%' });
                                    if (ss.Length > 5)
                                        if (ss[0].Length > 0)
                                        {
                                            FileBrowserHelpers.cloudfiles.Add(ss[0]);
                                            FileBrowserHelpers.cloudfilesdates.Add(ss[1]);//dates
                                            FileBrowserHelpers.cloudfilesid.Add(ss[3]);//ids
                                            FileBrowserHelpers.cloudfilesowner.Add(ss[2]);//owners
                                            FileBrowserHelpers.cloudfilesicon.Add(ss[5]);//icons
                                        }
                                }
                                catch (Exception skp)
                                { }
                            }
                            FileBrowser.reset();
                            FileBrowserHelpers.Mode = (FileBrowser.PickMode)1;
                            FileBrowser.Mode = (FileBrowser.PickMode)1;
                            FileBrowser.SetFilters(true, filters);
                            inloaddlg = true;
                            FileBrowser.lang = language.newlang;
                            MonoSingleton<RTObjectSelection>.Get.ClearSelection(false);
							FileBrowser.ShowLoadDialog(
								doload,
								cancelload, false, "", language.gettranslation("Chargement du système"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), language.gettranslation("Supprimer"));

						}
						else
						{
							toddfilelist(ref ldd, this.xyz.answer20.Substring(5));
							ldd.enabled = true;
						}
					}
					else
					{
						showmsg(msgs[MSG_LOADERR], 2);

					}
		}
		// Deferred inspection. OnSelectionChanged and normalize set a count of 2, and the
		// inspector is filled when it reaches zero.
		if (pleaseinspectoneobject != null)
		{
			if (--pleaseinspectoneobjectcount == 0)
			{
				List<GameObject> lgo = new List<GameObject>();
				lgo.Add(pleaseinspectoneobject);
				pleaseinspectoneobject = null;

				inspector.inspect(lgo);
			}
		}
		// After a load, each subsystem gets coldstart and then saveinitial, which records the
		// start state that stop restores.
		if (pleasecoldstart > 0)
        {
			if(--pleasecoldstart==0)
            {
				for (int i = 0; i < mdevices.Count; i++)
				{
					msubsystem mm = mdevices[i].o.GetComponent<msubsystem>();
					if (mm)
					{
						mm.coldstart();
						mm.saveinitial();
					}
				}
			}
        }
		if (pleaseinitialize > 0)
		{
			if (--pleaseinitialize == 0)
			{
				for (int i = 0; i < mdevices.Count; i++)
				{
					msubsystem mm = mdevices[i].o.GetComponent<msubsystem>();
					if (mm)
					{
						mm.initialize();
					}
				}
			}
		}
		// Two frames after a spawn, the subsystem checks where it was placed. A negative result
		// shows the returned message and removes the object again.
		if (initspawned)
        {
			if (--initspawnedcount == 0)
			{
				msubsystem msd = initspawned.GetComponent<msubsystem>();
				string spres;
				if (msd)
					if (msd.spawned(out spres) < 0)
					{
						Debug.LogError(spres);
						EasyMessageBox.Show(spres);
						deletethisobject(initspawned);
						hidegizmos();
						inspector.clearinspector();
					}
				initspawned = null;
			}
		}
		// Session keepalive, called at most once every 60 seconds.
		if (System.Environment.TickCount > validatesessiontime)
        {
			validatesessiontime = System.Environment.TickCount+60000;
			this.xyz.sessionvalidatexyz();
		}
		// The save reply is read at phase 3; a "*OKI" prefix means the server accepted the save.
		if (xyz.phase18 == 3)
		{
			xyz.phase18 = 0;
			if (this.xyz.answer18 != null && this.xyz.answer18.Length >= 4 && this.xyz.answer18.Substring(0,4)=="*OKI")
            {
				showmsg(msgs[MSG_SAVEOK], 2);
			}
			else
			{
				showmsg(msgs[MSG_SAVEERR], 2);

			}
		}
		// Load reply data arrives at phase 4. It is decompressed and unpacked, and each msubsystem
		// object is appended with its parent looked up only among the entries added by this load,
		// from maxi on. That lookup works only when a parent comes before its children in the
		// unpacked list.
		if (xyz.phase19 == 4)
		{
			xyz.phase19 = 0;

			if (this.xyz.data19 != null)
				if (this.xyz.data19.Length != 0)
				{
					int erreur = -1;
					Debug.Log("data loaded from sever in "+
						(System.Environment.TickCount - startloadtime).ToString()+ " ms, "+this.xyz.data19.Length+" bytes");

					startloadtime = System.Environment.TickCount;
					byte[] gd = CompressString.StringCompressor.Decompress(this.xyz.data19);
					if (gd != null)
                    {
						Debug.Log("data decompressed in " +
							(System.Environment.TickCount - startloadtime).ToString()+ " ms");
						List<GameObject> ld = new List<GameObject>();
						try
						{
							ld = lands.bytestoobjects(gd, null);
						}
						catch (System.Exception erreur2)
						{
							Debug.LogError("error unpacking object");

						}
						erreur = 0;
						int i;
						int maxi = mdevices.Count;
						for (i = 0; i < ld.Count; i++)
						{
							if (ld[i].GetComponent<msubsystem>())
							{
								mdevice md;
								md.o = ld[i];
								md.parent = -1;
								if (ld[i].transform.parent != null)
                                {
									for (int j = maxi; j < mdevices.Count; j++)
										if (mdevices[j].o == ld[i].transform.parent.gameObject)
										{
											md.parent = j;
											break;
										}
                                }
								mdevices.Add(md);
							}
						}
						// The thumbnail is found by matching the loaded id against the ids of the
						// last listing. The icon list is then emptied, so it is only used for this
						// one load.
						icon = null;
						if(lastloadid!=-1)
						{
						if (FileBrowserHelpers.cloudfilesicon != null)
							if (FileBrowserHelpers.cloudfilesid != null)
								{
									int j;
									string sid= lastloadid.ToString();
									for (j=0;j<FileBrowserHelpers.cloudfilesid.Count;j++)
										if(FileBrowserHelpers.cloudfilesid[j]== sid)
                                    {
											if(FileBrowserHelpers.cloudfilesicon.Count<= j)
                                        {
												break;
                                        }
											icon = FileBrowserHelpers.cloudfilesicon[j];
											break;
                                    }
								}
						FileBrowserHelpers.cloudfilesicon = new List<string>();
						lastloadid = -1;
						}
						// The icon decompresses to six hex characters per pixel in RRGGBB order;
						// for example, "FF8000" becomes (255, 128, 0, 255). A 100×100 thumbnail
						// therefore needs 60000 characters.
						if(icon!=null)
						if(icon.Length>0)
						{
							String picon= CompressString.StringCompressor.DecompressString(icon);
							int p;
							int lim = picon.Length;
							Color32[] cols = new Color32[lim/6];
							for(p=0;p<lim;p+=6)
                            {
								Byte r = Convert.ToByte(picon.Substring(p, 2), 16);
								Byte g = Convert.ToByte(picon.Substring(p+2, 2), 16);
								Byte b = Convert.ToByte(picon.Substring(p + 4, 2), 16);
								cols[p / 6] = new Color32(r, g, b,255);
							}
							subbasicbody.vignette = new Texture2D(100, 100);
							subbasicbody.vignette.SetPixels32(cols);
							subbasicbody.vignette.Apply();
						}
						else
							subbasicbody.vignette = null;

						// Cold start and initialisation run on the next frame, after the tree and
						// colours have been set up.
						refreshtree();
						pleasesettreeitemscolor = 50;
						pleasecoldstart = 1;
						pleaseinitialize = 1;
					}
					if (erreur<0)
						showmsg(msgs[MSG_LOADERR], 2);
					else
						showmsg(msgs[MSG_LOADOK], 1);
				}
				else
				{
					showmsg(msgs[MSG_LOADERR], 2);
				}
			else
				showmsg(msgs[MSG_LOADERR], 2);
		}
		// Exponential smoothing of frame time with factor 0.1. For example, a previous value of
		// 0.016 and a frame of 0.026 give 0.017.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * .1f;
	}

	/// <summary>
	/// Blocks camera input, click selection and the side panels. The flag makes repeated calls
	/// harmless, and enable undoes them.
	/// </summary>
	public void disablesceneinteract()
    {
		if (interactdisabled)
			return;
		interactdisabled = true;
		MonoSingleton<RTFocusCamera>.Get.Settings.CanProcessInput = false;
		inspect.SetActive(false);
		toolbox.SetActive(false);
		toolbox2.SetActive(false);
		library.SetActive(false);
		MonoSingleton<RTObjectSelection>.Get.Settings.CanClickSelect = false;
	}
	/// <summary>
	/// The second toolbox comes back only if exactly one object is still selected.
	/// </summary>
	public void enablesceneinteract()
	{
		if (!interactdisabled)
			return;
		interactdisabled = false;
		MonoSingleton<RTFocusCamera>.Get.Settings.CanProcessInput = true;
		inspect.SetActive(true);
		toolbox.SetActive(true);
		if (MonoSingleton<RTObjectSelection>.Get.SelectedObjects.Count == 1)
			toolbox2.SetActive(true);
		library.SetActive(true);
		MonoSingleton<RTObjectSelection>.Get.Settings.CanClickSelect = true;
	}
	void cancelload()
    {
		inloaddlg = false;
		enablesceneinteract();
    }
	/// <summary>
	/// FileBrowser load callback. With delete set, read-only files are refused and other files are
	/// deleted by id after confirmation; the revid copy is what the callback uses. Otherwise the
	/// scene is cleared and the file is requested by id. load has already reset changed, so clear
	/// does not ask again.
	/// </summary>
	void doload(string path, bool exist,bool delete,bool ro,int id)
	{
		if(delete)
        {
			if(ro)
            {
				EasyMessageBox.Show(language.gettranslation("Le fichier est en lecture seule"));
				inloaddlg = false;
				enablesceneinteract();
				return;
			}
			int revid = id;
			EasyMessageBox
				.Show(language.gettranslation("Supprimer")+" "+ talsaromain.tolanguagespecific2(path) + "?", null, null, null, false, null,
				language.gettranslation("Oui"),
				() => {
					inloaddlg = false;
					enablesceneinteract();
					showmsg(msgs[MSG_DELETING], 120, "");
					xyz.deletedevice(revid.ToString());
				},
				null,
				language.gettranslation("Non"),
				() => {
					inloaddlg = false;
					enablesceneinteract();
				});
        }
		else
        {
			
			inloaddlg = false;
			enablesceneinteract();
			clear();
			fileloaddlg.SetActive(false);
			enablesceneinteract();
			showmsg(msgs[MSG_LOADING], 120, language.gettranslation("Chargement du système"));
			startloadtime = System.Environment.TickCount;
			lastloadid = id;
			xyz.loaddevice("",id);
		}
	}

	/// <summary>
	/// Dropdown-mode load: the file is requested by its typed name, and id -1 means no id lookup.
	/// </summary>
	public void loading()
    {
		clear();
		fileloaddlg.SetActive(false);
		enablesceneinteract();

		showmsg(msgs[MSG_LOADING], 120, language.gettranslation("Chargement du système"));
		startloadtime = System.Environment.TickCount;
		xyz.loaddevice(filename.text, -1);
		filename.text = "";
	}

	/// <summary>
	/// Collects root objects carrying msubsystem, excluding those tagged "forzerialization", in the
	/// reverse order of FindObjectsOfType. dosave takes the system name from the first element.
	/// </summary>
	List<GameObject> gettopdevices()
    {
		msubsystem[] nct;
		nct = FindObjectsOfType<msubsystem>();
		List<GameObject> topdevices = new List<GameObject>();
		if (nct.Length > 0)
		{
			for (int i = nct.Length - 1; i >= 0; i--)
				if (nct[i].gameObject.transform.parent == null)
					if(nct[i].gameObject.tag!= "forzerialization")
						topdevices.Add(nct[i].gameObject);
		}
		return topdevices;
    }
	/// <summary>
	/// With unsaved changes, the question is shown and the method returns at once; clearing happens
	/// later, only if Yes is pressed. Callers carry on without waiting. With dontclearundo, the
	/// prompt is skipped and the undo stack is kept.
	/// </summary>
	public void clear(bool dontclearundo=false)
	{
		if (!dontclearundo)
			if (changed)
			{
				EasyMessageBox
				  .Show(language.gettranslation("Abandonner le système en cours d'édition ?"), null, null, null, false, null,
						language.gettranslation("Oui"),
						() =>
						{
							subbasicbody.vignette = null;
							List<GameObject> topdevices = gettopdevices();
							for (int i = topdevices.Count - 1; i >= 0; i--)
								Destroy(topdevices[i]);

							mdevices = new List<mdevice>();
							refreshtree();
							if (!dontclearundo)
								undos = new List<byte[]>();
							MonoSingleton<RTObjectSelection>.Get.ClearSelection(false);
							changed = false;
						},
						null,
						language.gettranslation("Non"),
						() =>
						{ });
				return;
			}
		subbasicbody.vignette = null;
		List<GameObject> gtd = gettopdevices();
		// Destroy takes effect at the end of the frame, so the old objects still exist for the
		// rest of this frame.
		for (int i = gtd.Count - 1; i >= 0; i--)
			Destroy(gtd[i]);

		mdevices = new List<mdevice>();
		refreshtree();
		if(!dontclearundo)
			undos = new List<byte[]>();
		MonoSingleton<RTObjectSelection>.Get.ClearSelection(false);
		changed = false;
	}
	/// <summary>
	/// Depth-first registration. The new entry's index becomes the parent value for its msubsystem
	/// children; for example, A with children B and C gives A at 0, B at 1 and C at 2, with parent
	/// 0 for both. Children without msubsystem are not descended into.
	/// </summary>
	static void addtomlist(GameObject G, int parent)
    {
		msubsystem msd = G.GetComponent<msubsystem>();
		
		mdevice md;
		md.o = G;
		md.parent = parent;
		mdevices.Add(md);
		int p = mdevices.Count - 1;
		for (int i = 0; i < G.transform.childCount; i++)
			if (G.transform.GetChild(i).GetComponent<msubsystem>())
				addtomlist(G.transform.GetChild(i).gameObject, p);

	}
	/// <summary>
	/// Rebuilds mdevices from the scene, starting from every msubsystem object that has no parent.
	/// </summary>
	static void createdeviceslist()
	{
		mdevices = new List<mdevice>();
		msubsystem[] nct;
		nct = FindObjectsOfType<msubsystem>();
		for (int i = 0; i < nct.Length; i++)
			if(nct[i].gameObject.transform.parent==null)
				addtomlist(nct[i].gameObject,-1);

	}
	/// <summary>
	/// Snapshots are dropped when taken within 200 ms of the previous one, so one drag does not
	/// fill the stack. Only top-level objects with landsdef and non-null componentstobesaved are
	/// serialized.
	/// </summary>
	public void pushundo()
    {
		if (System.Environment.TickCount - lastundotime < 200)
			return;
		lastundotime = System.Environment.TickCount;
		int n;
		List<GameObject> copylist=gettopdevices();
		for (n = copylist.Count - 1; n >= 0; n--)
		{
			if (copylist[n].GetComponent<landsdef>() == null)
				copylist.RemoveAt(n);
			else
				if (copylist[n].GetComponent<landsdef>().componentstobesaved == null)
				copylist.RemoveAt(n);
		}
		if (undobutton)
			undobutton.SetActive(true);
		G++;
		undos.Add(lands.objectstobytes(copylist));
		if (undos.Count > maxundostacklen)
			undos.RemoveAt(0);
    }
	/// <summary>
	/// Clears the scene without prompting and keeps the stack. It then unpacks the newest snapshot,
	/// relinks parents among the entries it adds, and pops that snapshot. If unpacking throws,
	/// nothing is restored but the snapshot is still removed.
	/// </summary>
	public void popundo()
    {
		clear(true);
		if(undos.Count>0)
        {
			List<int> parents = new List<int>();
			List<GameObject> lo=new List<GameObject>() ;
			try
			{
				lo = lands.bytestoobjects(undos[undos.Count - 1], null);
			}
			catch (System.Exception erreur3)
			{
				Debug.LogError("error popundo while unpacking object");
			}
			int i;
			int maxi = mdevices.Count;
			for (i = 0; i < lo.Count; i++)
			{
				if (lo[i].GetComponent<msubsystem>())
				{
					mdevice md;
					md.o = lo[i];
					md.parent = -1;
					if (lo[i].transform.parent != null)
					{
						for (int j = maxi; j < mdevices.Count; j++)
							if (mdevices[j].o == lo[i].transform.parent.gameObject)
							{
								md.parent = j;
								break;
							}
					}
					mdevices.Add(md);
				}
			}
			undos.RemoveAt(undos.Count - 1);
			
		}
		if (undos.Count == 0)
			undobutton.SetActive(false);

		refreshtree();
		MonoSingleton<RTObjectSelection>.Get.ClearSelection(false);
	}
	/// <summary>
	/// Serializes and compresses the top-level objects, then takes the name from the first one's
	/// catname. It sends the data together with the thumbnail, written as RRGGBB hex per pixel with
	/// alpha dropped and then compressed. The server's answer arrives later through phase 18.
	/// </summary>
	public void dosave()
    {
		int saved = 0;
		List<GameObject> np = gettopdevices();
		if (np.Count > 0)
		{
			byte[] bts = lands.objectstobytes(np);
			if (bts != null)
			{
				byte[] runstring = CompressString.StringCompressor.Compress(bts);
				if (runstring != null)
				{
					
					midevice mn = np[0].GetComponent<midevice>();
					string nam = "";
					if (mn)
						nam = mn.catname;
					string iconstring = "";
					if (subbasicbody.vignette)
					{
						Color32[] pixels = subbasicbody.vignette.GetPixels32();
						// The builder starts filled with spaces so each pixel's six characters can
						// be written by index.
						iconstring = new string(' ', pixels.Length * 6);
						StringBuilder hexpixels = new StringBuilder(iconstring, pixels.Length * 6);
						iconstring = "";
						for (int j = 0; j < pixels.Length; j++)
						{
							string hex = pixels[j].r.ToString("X2");
							hexpixels[j * 6] = hex[0];
							hexpixels[j * 6 + 1] = hex[1];
							hex = pixels[j].g.ToString("X2");
							hexpixels[j * 6 + 2] = hex[0];
							hexpixels[j * 6 + 3] = hex[1];
							hex = pixels[j].b.ToString("X2");
							hexpixels[j * 6 + 4] = hex[0];
							hexpixels[j * 6 + 5] = hex[1];
						}
						iconstring = CompressString.StringCompressor.CompressString(hexpixels.ToString());
					}
					// For a group sub-user named "grp:member", the file name must start with
					// "grp:". A sub-user name without ':' fails the save.
					if (talsaromainmenu.subusername != null && talsaromainmenu.subusername.Length > 0)
					{
						string[] group = talsaromainmenu.subusername.Split(new char[] { ':' });
						if (group.Length < 2)
						{
							insavedlg = false;
							enablesceneinteract();
							showmsg(msgs[MSG_SAVEERR], 2);
							return;
						}
						group[0] += ":";
						if (filename2.text.Length < group[0].Length || filename2.text.Substring(0, group[0].Length) != group[0])
						{
							EasyMessageBox.Show(language.gettranslation("Le nom de votre fichier doit obligatoirement commencer par le nom de votre groupe: ") + group[0]);
							insavedlg = false;
							enablesceneinteract();
							showmsg(msgs[MSG_SAVEERR], 2);
							return;
						}
					}

					
						// A return value of 0 means the request was sent, and it sets saved. Any
						// other path ends with the save error banner.
						if (xyz.savedevice(filename2.text, nam, iconstring, runstring) == 0)
						{
							lastsavedevicefilename = filename2.text;
							saved = 1;
						}
					
				}
			}
		}
		if(saved!=1)
			showmsg(msgs[MSG_SAVEERR], 2);
	}
	/// <summary>
	/// Banner state machine. In phase 0 the banner slides up 10 units per step until posmsg reaches
	/// its height; for example, a height of 45 takes 5 steps to reach 50. In phase 1 it waits for
	/// the deadline, or ends early when a banner is queued. In phase 2 it slides down, then
	/// restores input unless a file dialog is open and starts any queued banner.
	/// </summary>
	private void FixedUpdate()
	{
		if (msg)
		{
			switch (msgphase)
			{
				case 0:
					{
						
					disablesceneinteract();
						
					RectTransform rt = msg.GetComponent<RectTransform>();
					if (posmsg==0)
                    {
						msg.SetActive(true);

					}
					if (posmsg < rt.rect.height)
                    {
						posmsg += 10;
						rt.position = new Vector3(rt.position.x, rt.position.y + 10);
					}
					else
						msgphase++;

					}
					break;
				case 1:
					if (msgtime > System.Environment.TickCount && pleaseshowmsg == null)
						break;
					msgphase++;
					break;
				case 2:
					{
						RectTransform rt = msg.GetComponent<RectTransform>();
						if (posmsg > 0)
						{
							posmsg -= 10;
							rt.position = new Vector3(rt.position.x, rt.position.y - 10);
							if (posmsg <= 0)
							{
								if(!insavedlg &&!inloaddlg)
								enablesceneinteract();
								posmsg = 0;
								msg.SetActive(false);
								msg = null;
								msgphase = 0;
								if (pleaseshowmsg != null)
                                {
									msg = pleaseshowmsg;
									msgtime = System.Environment.TickCount + (int)(pleaseshowmsgduration * 1000);
									pleaseshowmsg = null;
								}
							}
						}


					}
					break;
			}
		}
	}

	/// <summary>
	/// Runs only from edit mode. Each subsystem records its initial state before play starts, and
	/// turning on physics simulation also makes setchanged ignore edits.
	/// </summary>
	public void play()
    {
		if (!Physics.autoSimulation)
		{
			for (int i = 0; i < mdevices.Count; i++)
			{
				msubsystem mm = mdevices[i].o.GetComponent<msubsystem>();
				if (mm)
				{
					mm.saveinitial();
					mm.play();
				}
			}
			Physics.autoSimulation = true;
			playing.SetActive(true);
			stopped.SetActive(false);
		}
    }
	/// <summary>
	/// Returns to edit mode: physics stops first, then each subsystem restores its recorded initial
	/// state.
	/// </summary>
	public void stop()
    {
		if (Physics.autoSimulation)
		{
			Physics.autoSimulation = false;
			for (int i = 0; i < mdevices.Count; i++)
			{
				msubsystem mm = mdevices[i].o.GetComponent<msubsystem>();
				if (mm)
				{
					mm.restore();
					mm.stop();
				}
			}
			playing.SetActive(false);
			stopped.SetActive(true);
		}
	}
	/// <summary>
	/// The list is emptied at the end, and rebuilt from the scene ten frames later through
	/// pleasecreatedevicelist, once Destroy has taken effect.
	/// </summary>
	static void removeonesubdevice(GameObject o)
    {
		int l;
		l = 0;
		while (l < mdevices.Count)
		{
			if (mdevices[l].o == selectedObjects[0])
			{
				mdevices.RemoveAt(l);
				break;
			}
			l++;
		}
		for (l = o.transform.childCount - 1; l >= 0; l--)
			removeonesubdevice(o.transform.GetChild(l).gameObject);
		Destroy(selectedObjects[0]);
		pleasecreatedevicelist = 10;
		mdevices = new List<mdevice>();
	}
	/// <summary>
	/// Deleting the object that carries midevice also drops the thumbnail.
	/// </summary>
	public void deleteitem()
	{
		selectedObjects = MonoSingleton<RTObjectSelection>.Get.SelectedObjects;
		if (selectedObjects.Count == 1)
		{
			if (selectedObjects[0].GetComponent<midevice>())
				subbasicbody.vignette = null;
			removeonesubdevice(selectedObjects[0]);
			refreshtree();
			MonoSingleton<RTObjectSelection>.Get.ClearSelection(false);
		}
	}
	/// <summary>
	/// Normalizes the selected object's mesh, re-inspects it two frames later and records its new
	/// initial state.
	/// </summary>
	public void normalize()
	{
		selectedObjects = MonoSingleton<RTObjectSelection>.Get.SelectedObjects;
		if (selectedObjects.Count == 1)
		{
			meshutils.normalize(selectedObjects[0], false);
			pleaseinspectoneobject = selectedObjects[0];
			pleaseinspectoneobjectcount = 2;
			msubsystem mm = selectedObjects[0].GetComponent<msubsystem>();
			if (mm)
			{
				mm.saveinitial();
			}
		}
	}
	/// <summary>
	/// Before leaving for scene 2, this restores the language, the prefab list and the editor
	/// flags; with unsaved changes, it first asks for confirmation.
	/// </summary>
	public void quit()
    {
		if (changed)
        {
			EasyMessageBox
			  .Show(language.gettranslation("Abandonner le système en cours d'édition ?"), null, null, null, false, null,
					language.gettranslation("Oui"),
					() =>
					{
						iseditor.drawonlypalette = false;
						if (savelang != null)
						{
							language.newlang = savelang;
							savelang = null;
						}
						misystems.prefabs = saveprefabs;
						iseditor.disable = false;
						SceneManager.LoadScene(2);
					},
					null,
					language.gettranslation("Non"),
					() =>
					{ });
			return;
		}
		iseditor.drawonlypalette = false;
		if (savelang != null)
		{
			language.newlang = savelang;
			savelang = null;
		}
		misystems.prefabs = saveprefabs;
		iseditor.disable = false;
		SceneManager.LoadScene(2);
	}
	/// <summary>
	/// Requests the list of systems the user can open. saving is set to false so Update sends the
	/// reply to the load path. In dropdown mode the load panel opens at once.
	/// </summary>
	public void load()
    {
		if (changed)
        {
			EasyMessageBox
			  .Show(language.gettranslation("Abandonner le système en cours d'édition ?"), null, null, null, false, null,
					language.gettranslation("Oui"),
					() =>
					{
						changed = false;
						saving = false;
						ldd.enabled = false;
						showmsg(msgs[MSG_LOADING], 120, language.gettranslation("Chargement de la liste des systèmes"));
						xyz.getdeviceslistwithsharingwrite(login.talsarouserid, true);
						startloadlisttime = System.Environment.TickCount;
						if (loaddlgmode == 0)
							fileloaddlg.SetActive(true);
						disablesceneinteract();
					},
					null,
					language.gettranslation("Non"),
					() =>
					{ });
			return;
		}
		saving = false;
		ldd.enabled = false;
		showmsg(msgs[MSG_LOADING], 120, language.gettranslation("Chargement de la liste des systèmes"));
		xyz.getdeviceslistwithsharingwrite(login.talsarouserid, true);
		startloadlisttime = System.Environment.TickCount;
		if (loaddlgmode == 0)
			fileloaddlg.SetActive(true);
		disablesceneinteract();
	}
	public void loadok()
    {
		loading();
		fileloaddlg.SetActive(false);
		enablesceneinteract();
	}
	public void loadcancel()
	{
		fileloaddlg.SetActive(false);
		enablesceneinteract();
		pleaseopendd = null;
	}
	void cancelsave()
    {
		insavedlg = false;
		enablesceneinteract();
	}
	/// <summary>
	/// FileBrowser save callback. Read-only targets are refused, and existing ones need
	/// confirmation to overwrite. The save itself waits until Update sees the saving banner fully
	/// shown.
	/// </summary>
	public void dosave_(string path, bool fileexist, bool delete, bool ro,int id)
	{
		if (fileexist)
		{
			if (ro)
			{
				EasyMessageBox.Show(language.gettranslation("Le fichier est en lecture seule"));
				insavedlg = false;
				enablesceneinteract();
				return;
			}

			EasyMessageBox
				.Show(language.gettranslation("Ecraser") + " " + path + "?", null, null, null, false, null,
				language.gettranslation("Oui"),
				() =>
				{
					insavedlg = false;
					enablesceneinteract();
					filename2.text = path;
					showmsg(msgs[MSG_SAVING], 120, language.gettranslation("Enregistrement du système"));
					pleasedosave = true;
					enablesceneinteract();
				},
				null,
				language.gettranslation("Non"),
				() =>
				{
					insavedlg = false;
					enablesceneinteract();
				});
			return;
		}
		insavedlg = false;
		enablesceneinteract();
		filename2.text = path;

		showmsg(msgs[MSG_SAVING], 120, language.gettranslation("Enregistrement du système"));
		pleasedosave = true;

		enablesceneinteract();
	}
	public void saveok()
    {
		showmsg(msgs[MSG_SAVING], 120, language.gettranslation("Enregistrement du système"));
		pleasedosave = true;

		filesavedlg.SetActive(false);
		enablesceneinteract();
		pleaseopendd = null;
	}
	/// <summary>
	/// Requests the user's list with saving set, so Update sends the reply to the save dialog or to
	/// sdd.
	/// </summary>
	public void save()
    {
		saving = true;
		sdd.enabled = false;
		xyz.getdeviceslist(login.talsarouserid, true);
		showmsg(msgs[MSG_LOADING], 120, language.gettranslation("Chargement de la liste des systèmes"));
		startloadlisttime = System.Environment.TickCount;
		if (savedlgmode == 0)
		{
			filesavedlg.SetActive(true);
			filesaveok.SetActive(filename2.text.Length > 0);

			filename2.text = lastsavedevicefilename;
		}
		disablesceneinteract();
	}
	public void savecancel()
	{
		filesavedlg.SetActive(false);
		enablesceneinteract();
		pleaseopendd = null;
	}
	/// <summary>
	/// Copies the chosen record's name, up to any tab, into the save name and revalidates it.
	/// </summary>
	public void sddvaluechange()
	{
		if (sdd.value < 0)
			return;
		string s = sddoptions[sdd.value];
		int i = s.IndexOf("\t");
		if (i >= 0)
			s = s.Substring(0, i);
		filename2.text = s;
		savefilenamechange();
		pleaseopendd = sdd;
	}
	/// <summary>
	/// Save OK is disabled for an empty name, or for one containing any of * { } ' " or ;. The ';'
	/// character separates records in list replies.
	/// </summary>
	public void savefilenamechange()
    {
		char[] invalidChar_ToCheck = { '*', '{','}', '\'', '"', ';' };
		if (filename2.text.IndexOfAny(invalidChar_ToCheck) >= 0)
		{
			filesaveok.SetActive(false);
		}
		else
			if(filename2.text.Length == 0)
		{
			filesaveok.SetActive(false);
		}
		else
        {
			filesaveok.SetActive(true);
		}
	}
	/// <summary>
	/// Edits made while physics is running are not recorded. In edit mode, each change marks the
	/// system unsaved and pushes an undo snapshot.
	/// </summary>
	public void setchanged()
    {
		if (!Physics.autoSimulation)
		{
			changed = true;
			pushundo();
		}
	}
	#region GizmoHandlers
	/// <summary>
	/// Runs before a gizmo drag begins, so the snapshot holds the state before the drag.
	/// </summary>
	void endchange(Gizmo gizmo, int handleId)
	{
		if (!Physics.autoSimulation)
		{
			setchanged();
		}
	}

	/// <summary>
	/// Keeps the inspector in step with a single object during a drag.
	/// </summary>
	void change(Gizmo gizmo, int handleId)
	{
		List<GameObject> lo = MonoSingleton<RTObjectSelection>.Get.SelectedObjects;
		if (lo.Count == 1)
		{
			inspector.inspect(lo);
		}

	}
	#endregion
	#region GizmoLogic
	/// <summary>
	/// Shows only the universal gizmo. The box-scale and extrude gizmos are not touched here.
	/// </summary>
	void universal()
	{
		activeGizmo = universalGizmo;
		moveGizmo.SetEnabled(false);
		scaleGizmo.SetEnabled(false);
		universalGizmo.SetEnabled(true);
		rotationGizmo.SetEnabled(false);
	}

	void hidegizmos()
	{
		activeGizmo = null;
		moveGizmo.SetEnabled(false);
		scaleGizmo.SetEnabled(false);
		universalGizmo.SetEnabled(false);
		rotationGizmo.SetEnabled(false);
	}
	#endregion
	/// <summary>
	/// Clones only a selected object that has a parent and is listed. Instantiate copies its whole
	/// hierarchy under the same parent, and the list is rebuilt from the scene ten frames later.
	/// </summary>
	public void duplicate()
    {
		if (MonoSingleton<RTObjectSelection>.Get.SelectedObjects.Count == 1)
			if (MonoSingleton<RTObjectSelection>.Get.SelectedObjects[0].transform.parent != null)
				for (int i = 0; i < mdevices.Count; i++)
					if (mdevices[i].o == MonoSingleton<RTObjectSelection>.Get.SelectedObjects[0])
					{
						GameObject I = Instantiate(MonoSingleton<RTObjectSelection>.Get.SelectedObjects[0], MonoSingleton<RTObjectSelection>.Get.SelectedObjects[0].transform.parent);
						mdevice dv = mdevices[i];
						dv.o = I;
						mdevices.Add(dv);
						pleasecreatedevicelist = 10;
						mdevices = new List<mdevice>();
						break;
					}
	}
	public void fittoview()
    {
		MonoSingleton<RTFocusCamera>.Get.Focus(MonoSingleton<RTObjectSelection>.Get.GetWorldAABB());
    }
	public void mergewithsubobjects()
    {
		if (MonoSingleton<RTObjectSelection>.Get.SelectedObjects.Count == 1)
        {
			subgeometrycustom ss = MonoSingleton<RTObjectSelection>.Get.SelectedObjects[0].GetComponent<subgeometrycustom>();
			if(ss)
            {
				ss.mergewithchild(MonoSingleton<RTObjectSelection>.Get.SelectedObjects[0]);
            }
        }
    }

	float deltaTime = 0.0f;

	/// <summary>
	/// Draws the smoothed frame time and FPS. If the heap has grown more than 2 MB past the last
	/// reading (for example, from 100 to 103 MB), it forces a collection on each of the next 20
	/// calls. OnGUI can run several times per frame, so those calls may fall within a few frames.
	/// </summary>
	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 200;
		style.normal.textColor = new Color(0f, 0f, 0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		int curheap = (int)(GC.GetTotalMemory(false) / 1000000);
		if (curheap > maxheap + 2)
			collectcount = 20;
		if (collectcount > 0)
		{
			collectcount--;
			ncollect++;
			System.GC.Collect();
			maxheap = (int)(GC.GetTotalMemory(false) / 1000000);
			curheap = maxheap;
		}
		maxheap = curheap;
		GUI.Label(rect, text, style);

	}

	/// <summary>
	/// Closing the interface editor restores the language, clears the palette and stores the editor
	/// text back into the selected object's scratchinterface.
	/// </summary>
	public void onquitieditor()
    {
		if(savelang!=null)
        {
			language.newlang = savelang;
			savelang = null;
        }
		iseditor.drawonlypalette = false;
		clearinterfaceblockdef();
		iescratchrender.SetActive(false);
		iseditor.disable = false;
		ieditor.SetActive(false);
		if (selectedObjects.Count == 1)
		{
			scratchinterface si = selectedObjects[0].GetComponent<scratchinterface>();
			if (si)
			{
				si.scratchblockname = codeeditor.Text;
			}
		}

	}
	/// <summary>
	/// Replaces each mesh of more than 20 vertices with its convex hull, then recurses into the
	/// children. A hull that fails to build leaves the mesh unchanged. Reading mf.mesh gives this
	/// object its own mesh copy.
	/// </summary>
	public static void toconvexhull(GameObject o)
    {
		MeshFilter mf = o.GetComponent<MeshFilter>();
		if (mf)
			if (mf.mesh)
				if (mf.mesh.vertices.Length > 20)
				{
				Jobberwocky.GeometryAlgorithms.Source.API.HullAPI hullCreatorHelper = new Jobberwocky.GeometryAlgorithms.Source.API.HullAPI();

				List<Vector3> vertices = new List<Vector3>();
				mf.mesh.GetVertices(vertices);
				Vector3[] points = new Vector3[vertices.Count];
				for (int i=0;i<vertices.Count;i++)
                {
					points[i] = vertices[i];
                }
				Jobberwocky.GeometryAlgorithms.Source.Parameters.Hull3DParameters
					parameters = new Jobberwocky.GeometryAlgorithms.Source.Parameters.Hull3DParameters
					{
						Points = points
					};
					try
					{
						Mesh drawnMesh = hullCreatorHelper.ConvexHull3D(parameters);
						o.GetComponent<MeshFilter>().sharedMesh = drawnMesh;
					}
					catch(Exception erreur)
                    {
						
					}
				}
		for (int i = 0; i < o.transform.childCount; i++)
			toconvexhull(o.transform.GetChild(i).gameObject);
	}
	public void toconvex()
    {
		selectedObjects = MonoSingleton<RTObjectSelection>.Get.SelectedObjects;
		if (selectedObjects.Count == 1)
		{
			toconvexhull(selectedObjects[0]);
		}
	}
	/// <summary>
	/// A deadline of 1 tick has already passed, so the definitions are rebuilt on the next frame
	/// under the newly chosen language.
	/// </summary>
	public void languagechange()
    {
		pleaseinterfaceblockdefchange = 1;
    }
}
