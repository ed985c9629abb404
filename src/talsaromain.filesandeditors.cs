using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
#if USEWEBRTC
#endif
using TMPro;
using System.Runtime.CompilerServices;
using System.Linq;
using InGameCodeEditor;



public partial class talsaromain : MonoBehaviour {


	void _doload(string path,bool exist,bool delete,bool ro,int id) {
		
		if(delete) {
			// this is the delete confirm message
			if(ro || login.talsarouserstatus.Substring(0,1)=="5" || login.talsarouserstatus.Substring(0,1)=="6") {
				EasyMessageBox.Show(language.gettranslation("Le fichier est en lecture seule"), null, null, null, false, null, "OK", null, null, null, null, null, null, null);
				inloaddlg = false;
				enablesceneinteract();
				return;
			}
			EasyMessageBox.Show(language.gettranslation("Supprimer")+" "+tolanguagespecific2(path)+"?", null, null, null, false, null, language.gettranslation("Oui"), () => {
					inloaddlg = false;
					enablesceneinteract();
					showmsg(msgs[MSG_DELETING],120.0f);
					xyz.deletescene(path);
				},
				null, language.gettranslation("Non"), () => {
					inloaddlg = false;
					enablesceneinteract();
				}, null, null, null);
			return;
		} else {
			lastsceneid = id.ToString();
			lastsceneopentime = Environment.TickCount;
			inloaddlg = false;
			showmsg( msgs[MSG_LOADING],120.0f,language.gettranslation("Chargement de la scène")+" "+ path );
			newscene();		// we need to clear the scene before receiving a new scene if the scene is not completyle overwritten, else the sceneid will not be received
			undos = new List<byte[]>();
			undobutton.SetActive(false);
			if(playermode) {
				xyz.loadscenewithsharingread(path);
			} else {
				xyz.loadscenewithsharingwrite(path);
			}
		}
	}

	public void doload() {

		if(msg)
			return;

		showmsg( msgs[MSG_LOADING] ,120.0f,language.gettranslation("Chargement de la scène")+" "+filename2.text);
		newscene();		// we need to clear the scene before receiving a new scene if the scene is not completyle overwritten, else the sceneid will not be received
		undos = new List<byte[]>();
		undobutton.SetActive(false);

		dontdisabletransition = false;
		if(playermode) {
			xyz.loadscenewithsharingread(filename2.text);
			lastloaded = filename2.text;
		} else
			xyz.loadscenewithsharingwrite(filename2.text);
		filename2.text = "";
	}

	public void doprogload() {

		if(msg)
			return;

		showmsg( msgs[MSG_LOADING] ,120.0f,language.gettranslation("Chargement du programme") );
		msystem sysadd = null;
		GameObject lselect = null;
		if(selectedObjects.Count==0 && lastselectedObjects.Count>0)
			lselect = lastselectedObjects[0];
		else
			lselect = selectedObjects[0];
		if(lselect!=null)
			sysadd = lselect.GetComponent<msystem>();
		if(sysadd)
			xyz.loadprog(filename2.text,sysadd.internalname);
		filename2.text = "";
	}

	public void _doprogsave(string path,bool fileexist,bool delete,bool ro,int id) {

		if(fileexist) {
			// on affiche une demande de confirmation pour écraser
			if(ro) {
				EasyMessageBox.Show(language.gettranslation("Le fichier est en lecture seule"), null, null, null, false, null, "OK", null, null, null, null, null, null, null);
				insavedlg = false;
				enablesceneinteract();
				return;
			}
			EasyMessageBox.Show(language.gettranslation("Ecraser")+" "+path+"?", null, null, null, false, null, language.gettranslation("Oui"), () => {
					insavedlg = false;
					enablesceneinteract();

					byte [] progdata = null;
					GameObject locallasttoproject = null;
					if(lastselectedObjects.Count>0)
						locallasttoproject = lastselectedObjects[0];
					else {
						if(selectedObjects.Count==0)
							return;		// no error message
						locallasttoproject = selectedObjects[0];
					}

					msystem sys = null;
					if(locallasttoproject!=null) {
						sys = locallasttoproject.GetComponent<msystem>();
						progdata = programtobytes(locallasttoproject);
					} else
						return;		// no error message

					if(progdata!=null && sys!=null) {
						xyz.saveprog(path,sys.internalname,progdata);
						lastsaveprogfilename = path;
					} else
						return;		// no error message
					showmsg( msgs[MSG_SAVING],120.0f,language.gettranslation("Enregistrement du programme"));
				},
				null, language.gettranslation("Non"), () => {
					insavedlg = false;
					enablesceneinteract();
				}, null, null, null);
			return;
		} else {
			insavedlg = false;
			enablesceneinteract();

			byte [] progdata = null;
			GameObject locallasttoproject = null;
			if(lastselectedObjects.Count>0)
				locallasttoproject = lastselectedObjects[0];
			else {
				if(selectedObjects.Count==0)
					return;		// no error message
				locallasttoproject = selectedObjects[0];
			}

			msystem sys = null;
			if(locallasttoproject!=null) {
				sys = locallasttoproject.GetComponent<msystem>();
				progdata = programtobytes(locallasttoproject);
			} else
				return;		// no error message

			if(progdata!=null && sys!=null) {
				xyz.saveprog(path,sys.internalname,progdata);
				lastsaveprogfilename = path;
			} else
				return;		// no error message
			showmsg( msgs[MSG_SAVING],120.0f,language.gettranslation("Enregistrement du programme"));
		}
	}

	public void _dosave(string path,bool fileexist,bool delete,bool ro,int id) {

		if(talsaromainmenu.subusername!=null && talsaromainmenu.subusername.Length>0) {		// check the groupname is respected from the file name
			string [] splituser = talsaromainmenu.subusername.Split(':');
			if(splituser.Length<2) {
				insavedlg = false;
				enablesceneinteract();
				return;
			}
			splituser[0] += ":";
			if(path.Length < splituser[0].Length || path.Substring(0,splituser[0].Length)!=splituser[0]) {
				EasyMessageBox.Show(language.gettranslation("Le nom de votre fichier doit obligatoirement commencer par le nom de votre groupe: "+splituser[0]), null, null, null, false, null, "OK", null, null, null, null, null, null, null);
				insavedlg = false;
				enablesceneinteract();
				return;
			}
		}

		if(fileexist) {
			// on affiche une demande de confirmation pour écraser
			if(ro) {
				EasyMessageBox.Show(language.gettranslation("Le fichier est en lecture seule"), null, null, null, false, null, "OK", null, null, null, null, null, null, null);
				insavedlg = false;
				enablesceneinteract();
				return;
			}
			EasyMessageBox.Show( language.gettranslation("Ecraser")+" "+path+"?", null, null, null, false, null, language.gettranslation("Oui"), () => {
					insavedlg = false;
					enablesceneinteract();
					byte[] sendbuff = projecttobytes();
					xyz.savescene(path,sendbuff);
					lastsavescenefilename = path;
					scenechanged = false;
					showmsg( msgs[MSG_SAVING],120.0f,language.gettranslation("Enregistrement de la scène"));
				},
				null, language.gettranslation("Non"), () => {
					insavedlg = false;
					enablesceneinteract();
				}, null, null, null);
			return;
		}

		insavedlg = false;
		enablesceneinteract();
		byte[] filebuff = projecttobytes();
		xyz.savescene(path,filebuff);
		lastsavescenefilename = path;
		scenechanged = false;
		showmsg( msgs[MSG_SAVING],120.0f,language.gettranslation("Enregistrement de la scène"));
	}

	public void dosave() {

		if(msg)
			return;

		if(filename.text.Length==0)
			return;

		if(filemode==0) {
			// scene save
			byte[] sendbuff = projecttobytes();
			xyz.savescene(filename.text,sendbuff);
			lastsavescenefilename = filename.text;
			scenechanged = false;
		}

		if(filemode==1) {
			byte [] progdata = null;
			GameObject locallasttoproject = null;
			if(lastselectedObjects.Count>0)
				locallasttoproject = lastselectedObjects[0];
			else {
				if(selectedObjects.Count==0)
					return;		// no error message
				locallasttoproject = selectedObjects[0];
			}

			msystem sys = null;
			if(locallasttoproject!=null) {
				sys = locallasttoproject.GetComponent<msystem>();
				progdata = programtobytes(locallasttoproject);
			} else
				return;		// no error message

			if(progdata!=null && sys!=null) {
				xyz.saveprog(filename.text,sys.internalname,progdata);
				lastsaveprogfilename = filename.text;
			} else
				return;		// no error message
		}

		showmsg( msgs[MSG_SAVING],120.0f,language.gettranslation(filemode==0?"Enregistrement de la scène":"Enregistrement du programme") );
	}

	public void saveprog() {

		msystem sys = selectedObjects.Count>0?selectedObjects[0].GetComponent<msystem>():null;
		if(sys==null)
			return;

		filemode = 1;
		showmsg( msgs[MSG_LOADING],120.0f,language.gettranslation("Chargement de la liste des programmes") );

		if(savedlgmode==0)
			xyz.getproglist(login.talsarouserid,false,sys.internalname);
		else
			xyz.getproglist(login.talsarouserid,true,sys.internalname);

		saveicon.texture = programtex;
		saving = true;

		if(savedlgmode==0)
			filesavedlg.SetActive(true);

		disablesceneinteract();
		filesaveok.SetActive(filename.text.Length>0?true:false);		// overwrite previous selection

		filename.text = lastsaveprogfilename;
	}

	public void loadprog() {

		msystem sys = selectedObjects.Count>0?selectedObjects[0].GetComponent<msystem>():null;
		if(sys==null)
			return;

		filemode = 1;
		xyz.getproglist(login.talsarouserid,true,sys.internalname);
		showmsg( msgs[MSG_LOADING],120.0f,language.gettranslation("Chargement de la liste des programmes") );

		loadicon.texture = programtex;
		saving = false;

		if(loaddlgmode==0)
			fileloaddlg.SetActive(true);

		disablesceneinteract();
	}

	public void save() {

		if(interactdisabled)
			return;

		filemode = 0;
		sdd.enabled = false;
		if(savedlgmode==0)
			xyz.getscenelist(login.talsarouserid,false);
		else
			xyz.getscenelist(login.talsarouserid,true);
		showmsg( msgs[MSG_LOADING],120.0f,language.gettranslation("Chargement de la liste des scènes") );
		saveicon.texture = scenetex;
		saving = true;

		if(savedlgmode==0)
			filesavedlg.SetActive(true);

		disablesceneinteract();
		filesaveok.SetActive(filename.text.Length>0?true:false);		// overwrite previous selection
		filename.text = lastsavescenefilename;
	}

	public void load() {

		if(interactdisabled && playermode==false)		// we can load in play mode
		return;

		filemode = 0;
		if(scenechanged) {
			confirmerasecurrent.SetActive(true);
			loadprocessing = true;
		} else {

			ldd.enabled = false;

			if(playermode) {
				xyz.getscenelistwithsharingread(login.talsarouserid,true);
			} else
				xyz.getscenelistwithsharingwrite(login.talsarouserid,true);
			showmsg( msgs[MSG_LOADING],120.0f,language.gettranslation("Chargement de la liste des scènes") );

			loadicon.texture = scenetex;
			saving = false;

			if(loaddlgmode==0)
				fileloaddlg.SetActive(true);

			disablesceneinteract();
		}
	}

	public void savefilenamechange() {

		char[] returnchar = {'*','{','}','\'','"',';'};
		if(filename.text.IndexOfAny(returnchar)>=0) {
			filesaveok.SetActive(false);
			return;
		}
		if(filename.text.Length==0) {
			filesaveok.SetActive(false);
			return;
		}
		filesaveok.SetActive(true);
	}

	public void saveok() {

		int i;
		for(i=0;i<sddoptions.Count;i++) {
			if(sddoptions[i]==filename.text)
				break;
		}
		if(i<sddoptions.Count) {
			TMP_Text text;
			// on affiche une demande de confirmation pour écraser
			if(filemode==0) {
				text = scenefileoverwritewarning.GetComponentInChildren<TMP_Text>();
				if(text)
					text.text = filename.text;
				scenefileoverwritewarning.SetActive(true);
			}
			if(filemode==1) {
				text = progfileoverwritewarning.GetComponentInChildren<TMP_Text>();
				if(text)
					text.text = filename.text;
				progfileoverwritewarning.SetActive(true);
			}
		}
		else {
			pleasedosave = true;
		}

		filesavedlg.SetActive(false);
		enablesceneinteract();

		pleaseopendd = null;
	}

	public void overwriteok() {

		pleasedosave = true;

		if(filemode==0)
			scenefileoverwritewarning.SetActive(false);

		if(filemode==1)
			progfileoverwritewarning.SetActive(false);
	}

	public void overwritecancel() {

		if(filemode==0)
			scenefileoverwritewarning.SetActive(false);

		if(filemode==1)
			progfileoverwritewarning.SetActive(false);
	}

	public void savecancel() {
		filesavedlg.SetActive(false);
		enablesceneinteract();
		pleaseopendd = null;
	}

	public void sddvaluechange() {
		if(sdd.value<0)
			return;		// the list is empty
		string newfilename = sddoptions[sdd.value];
		int i;
		if((i=newfilename.IndexOf("\t"))>=0)
			newfilename = newfilename.Substring(0,i);
		filename.text = newfilename;
		savefilenamechange();
		pleaseopendd = sdd;
	}

	public void lddvaluechange() {
		if(ldd.value<0)
			return;		// the list is empty
		string newfilename = lddoptions[ldd.value];
		lastsceneid = lddoptions4[ldd.value];
		int i;
		if((i=newfilename.IndexOf("\t"))>=0)
			newfilename = newfilename.Substring(0,i);
		filename2.text = newfilename;
		loadfilenamechange();
		pleaseopendd = ldd;
		if(talsaromainmenu.mode==0 && lddoptions3[ldd.value]==login.talsarouserid) {		// only owner can delete
			if(login.talsarouserstatus.Substring(0,1)=="5" || login.talsarouserstatus.Substring(0,1)=="6")
				deletebutton.SetActive(false);
			else
				deletebutton.SetActive(true);
		} else
			deletebutton.SetActive(false);
	}

	public void loadfilenamechange() {
		if(filename2.text.Length==0) {
			fileloadok.SetActive(false);
			return;
		}
		fileloadok.SetActive(true);
	}

	public void loadok() {

		if(filemode==0)
			doload();
		if(filemode==1)
			doprogload();

		fileloaddlg.SetActive(false);
		enablesceneinteract();
		pleaseopendd = null;
	}

	public void loadcancel() {
		fileloaddlg.SetActive(false);
		enablesceneinteract();
		pleaseopendd = null;
	}

	void showmsg(GameObject themsg,float duration,string infos="") {

		infos = tolanguagespecific2(infos);		// change %TALSAROLINK% by the translated equivalent

		if(msg) {
			pleaseshowmsg = themsg;
			pleaseshowmsgduration = duration;
			return;
		}

		msg = themsg;
		Text text;
		text = msg.GetComponentInChildren<Text>(true);
		if(text)
			text.text = infos;
		msgtime = Environment.TickCount + (int)(duration * 1000);
	}


	public void scratch() {

		if(playermode) {
			scratchtoolbox.SetActive(false);
			scratchcanvas.renderMode = RenderMode.ScreenSpaceCamera;
		} else {
			scratchtoolbox.SetActive(true);
			scratchcanvas.renderMode = RenderMode.ScreenSpaceOverlay;
		}
		pleaseopenscratch = 10;
	}

	public static void initblockandcats(GameObject o) {
	#if _SCRATCH
		// we are going to init blockDefs and scratchCategories, extra values can be added from the program (programmercategory, programmerblock, programmerpalette methods), it's why we keep strings vs TextAssets with the other cats/blocks
		string PreDefinedScratchCategories = "";
		string PreDefinedScratchblocks = "";

		PreDefinedScratchCategories = language.gettranslation(
		"Evènements#6#00bfff\r\n"+
		"Contrôle#7#19abff\r\n"+
		"Opérateurs#8#59c059\r\n"+
		"Mise au point#200#808080\r\n"+
		"Communication#201#8080a0");

		PreDefinedScratchblocks = language.gettranslation(
		"starter#6#6000001#Quand le programme démarre#006080#00bfff\r\n"+
		"starter#6#6000002#Quand la touche {V[espace;haut;bas;droite;gauche;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:espace} est pressée#006080#00bfff\r\n"+
		"starter#6#6000003#Quand la touche {V[espace;haut;bas;droite;gauche;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:espace} est relâchée#006080#00bfff\r\n"+
		"forever#7#7000002#Pour toujours{2:^}#105080#19abff\r\n"+
		"if#7#7000003#Si {B} alors#105080#19abff\r\n"+
		"ifelse#7#7000004#Si {B} alors{2:autrement}#105080#19abff\r\n"+
		"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
		"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
		"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
		"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
		"bvalue#8#8000009#{B} et {B}#306030#59c059\r\n"+
		"bvalue#8#800000a#{B} ou {B}#306030#59c059\r\n"+
		"bvalue#8#800000b#non {B}#306030#59c059\r\n"+
		"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
		"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
		"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
		"value#8#800000c#Valeur aléatoire entre {V:0} et {V:100}#306030#59c059\r\n"+
		"regular#7#7000001#Attendre {V:1} secondes#105080#19abff\r\n"+
		"regular#7#7000005#Attendre jusqu'à {B}#105080#19abff\r\n"+
		"loop#7#7000006#répéter jusqu'à {B}{2:^}#105080#19abff\r\n"+
		"loop#7#7000007#Répéter {V} fois{2:^}#105080#19abff\r\n"+
		"regular#200#fff0001#Ouvrir la console#404040#808080\r\n"+
		"regular#200#fff0002#Fermer le console#404040#808080\r\n"+
		"regular#200#fff0003#Afficher {V}#404040#808080\r\n"+
		"value#200#fff0004#Valeur de {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X}#202020#c0c0c0\r\n"+
		"regular#201#fff0020#Envoyer {V} vers {V[$syslist$]}#404080#8080a0\r\n"+
		"value#201#fff0021#Nombre de messages reçus de {V[$syslist$]}#404080#8080a0\r\n"+
		"value#201#fff0022#Donnée reçue de {V[$syslist$]}#404080#8080a0"
		);
		
		msystem sys = o.GetComponent<msystem>();
		if(sys)	{
			string cats = PreDefinedScratchCategories;		// cats and blocks should have been computed in deserializeprogram or in startsystem if defcats and defblocks are available, so the preset menu is updated everytime when init() is called
			string paldef = sys.getpaldef();
			if(paldef!=null && paldef.Length>0) {
				cats += "\r\n";
				cats += paldef;
			}
			string blocks = PreDefinedScratchblocks;
			string blockdef = sys.getblockdef();
			if(blockdef!=null && blockdef.Length>0) {
				blocks += "\r\n";
				blocks += blockdef;
			}
			blocks = msystem.replacesyslist(blocks);	// check and update syslist
			iscratch.init(cats,blocks,false);
		}
	#endif
	}

	void openscratch() {



		if(!playermode)
			hideextra();

		// enable disable the "play" button in the scratch editor, for non owner

		if(selectedObjects.Count==1) {		// play only on one object
			// enable play/stop button if not owner
			int result = hasruningprogram(selectedObjects[0]);
			if(talsaromainmenu.mode==0) {
				playplaymode.SetActive(result!=0);
				stopplaymode.SetActive(result==0);
			}
			if(talsaromainmenu.mode==1) {
				playplayonlymode.SetActive(result!=0);
				stopplayonlymode.SetActive(result==0);
			}
		}

		openscratchtime = System.Environment.TickCount;

		scratchwait.SetActive(true);
		if(selectedObjects.Count<1)
			return;


	#if _SCRATCH
		iscratch.drawruncount = 0;

		if(!playermode) {
			setchanged();
			disablesceneinteract();
		}

		// we need to split the defcat/defblock into their own categories
		initblockandcats(selectedObjects[0]);

		msystem sys = selectedObjects[0].GetComponent<msystem>();
		if(sys) {
			interpretor mInter = selectedObjects[0].GetComponent<interpretor>();
			if(mInter) {
				iseditor.iS_fixoptions(ref mInter.myiS,selectedObjects[0]);		// need to updatethe dynamic drowndown lists from namelist
				hidegizmos();
				iscratch.INTER = mInter;
				display.INTER = mInter;
				iscratcheditor.init();
				iscratcheditor.INTER = mInter;
				iscratcheditor.gameObject.SetActive(true);
				library.SetActive(false);
				newlibrarybutton.SetActive(false);
				saveselectedObjects = selectedObjects;
				global::display.pleaseinvalidate += 1 + (mInter.myiS._iSis==null?0:mInter.myiS._iSis.Count);
				inscratchedit = true;
			}
		}
		#endif
	}

	public void exitscratch() {

		showextra();

		RLD.MonoSingleton<RLD.RTFocusCamera>.Get.Settings.CanProcessInput = true;	//WASD

		display.INTER = null;
		iscratcheditor.INTER = null;
		iscratcheditor.gameObject.SetActive(false);

		if(!playermode) {
			library.SetActive(true);
			if(pleasereactiveaddlibrarybutton==false)
				newlibrarybutton.SetActive(true);
		}

		restoreseltime = Environment.TickCount + 200;		// restitute la gomme apres 200 ms
		inscratchedit = false;

	#if _SCRATCH
		iscratch.INTER = null;
	#endif
		enablesceneinteract();

		refreshpanelobject(selectedObjects);
	}

	public void python() {

		if(playermode) {
			pythontoolbox.SetActive(false);
			pythoncanvas.renderMode = RenderMode.ScreenSpaceCamera;
		} else {
			pythontoolbox.SetActive(true);
			pythoncanvas.renderMode = RenderMode.ScreenSpaceOverlay;
		}
		pleaseopenpython = 10;
	}

	void openpython() {

		if(!playermode)
			hideextra();

		CodeEditor.pleaseupdate = true;
		if(inscratchedit)
			exitscratch();

		if(selectedObjects.Count!=1)
			return;

		completion.pleaseinit = true;

		if(!playermode)
			setchanged();

		msystem sys = selectedObjects[0].GetComponent<msystem>();
		if(sys) {
			completion.words = new string[]{"random","","random.random()","","random.randint(1,10)","","time","","time.sleep()","","time.clock()","",
				"print()","Display a value on console or miniconsole","print(\"\")","Display a text on console or miniconsole",
				"and ","","as","","assert","","break","","class","","continue","","def","","del","","elif:","","else:","","except","","False","","finally","",
				"for ","","from","","global","","if ","","import ","","in","","is","","lambda","","None","","nonlocal","","not ","","or ","","pass","","raise","","return","","True","","try","","while ","","with","","yield",""
			};

			ipython pyth = selectedObjects[0].GetComponent<ipython>(); 
			if(pyth) {
				pyth.pythonprog = pythoneditor.codeeditor.InputField;
				// let the object add its own completion words
				string [] movewords = null;
				pyth.getpwords(ref movewords);
				if(movewords!=null) {
					int currcnt = completion.words.Length;
					Array.Resize(ref completion.words,currcnt+movewords.Length);
					for(int i=0;i<movewords.Length;i++) {
						completion.words[currcnt+i] = movewords[i];
					}
				}
				disablesceneinteract();
				if(playermode)
					toolbox.SetActive(true);
				hidegizmos();
				pythoneditor.gameObject.SetActive(true);
				if(pyth.prog=="")		// give it some hints
					pyth.getstartprog(ref pyth.prog);
				pyth.sconsole = pconsole;
				pythoneditor.codeeditor.InputField.text = pyth.prog;
				library.SetActive(false);
				newlibrarybutton.SetActive(false);
				saveselectedObjects = selectedObjects;
				inpythonedit = true;
				RLD.Hotkeys.disablehotkeys = true;
			}
		}
	}

	public void exitpython() {

		showextra();

		ipython pyth = saveselectedObjects[0].GetComponent<ipython>();
		if(pyth) {
			pyth.prog = pythoneditor.codeeditor.InputField.text;
			pyth.sconsole = null;
			pyth.pythonprog = null;
		}
		pythoneditor.gameObject.SetActive(false);

		if(!playermode) {
			library.SetActive(true);
			if(pleasereactiveaddlibrarybutton==false)
				newlibrarybutton.SetActive(true);
		}

		restoreseltime = Environment.TickCount + 200;		// restitute la gomme apres 200 ms
		inpythonedit = false;

		RLD.Hotkeys.disablehotkeys = false;

		enablesceneinteract();

		refreshpanelobject(selectedObjects);
	}

	public void quit() {

		if(multiuserclientconnected>0) {		// if not connected the reponse will not be received and block the transition
			remotesessionstat = "0";		// close the remote session status
			xyz.updateclientremotesession(multiuserclientsessionid,remoteclientslot,"0",null);
			pleasecloseremote = 1;		// the relay connection closes on the next frame
			multiuserclientconnected = 0;
		}

		if(playermode) {
			// give hand back to server/client
			seteditmode();
		}

		if(scenechanged) {
			warningquit.SetActive(true);
		} else {
			donewscene();
			SceneManager.LoadScene(2);
		}
	}

	public void quitokfromtoolbar() {
		pleasequit = true;
	}

}
