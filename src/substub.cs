/*
 * Connects a device object to its msystem, interpretor and ipython components. Start subscribes
 * private handlers to their events, and those handlers pass each call on to this class's public
 * events, adding the interpretor where the delegate takes one. Block palettes, the Python start
 * program, imports and library words are all built from the midevice's name. FixedUpdate raises
 * the per-step simulation and UI events while run is set. Update counts frames down to cold-start
 * and then initialize the listed subsystems, wires their IO panels and may start the run. Network
 * calls put a length field first and let subscribers supply the payload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems  ;

using PythonSharp.Language;


public class substub : MonoBehaviour, IFunction
{
	/// <summary>
	/// Objects whose msubsystem gets coldstart and initialize from Update; destroyed entries are
	/// removed first.
	/// </summary>
	public List<GameObject> gs;

	interpretor INTER;
	ipython IPY;
	msystem M  ;
	PythonSharp.Machine machine;


	public event ips_getscratchblocksandcats sgetscratchblockandcats;

	/// <summary>
	/// Builds the block palette as text. If any child scratchinterface names a block script, that
	/// script is run to fill the talsarodeviceeditor lists and the method returns without using the
	/// midevice path below.
	/// </summary>
	void ip_getscratchblocksandcats(	ref string cats,ref string blks)
	{
		midevice md=GetComponent<midevice>();
		scratchinterface[] si=gameObject.GetComponentsInChildren<scratchinterface>();

		if (si.Length!=0)
		{
			// Offsets that keep category and block ids from different child scripts apart.
			int catbase=0;
			int blkbase=0;
			for (int i=0;i<si.Length;i++)
			{
				if (si[i].scratchblockname.Length>0)
				{
					if (si[i].IPYforscratckblock==null)
					{
						si[i].IPYforscratckblock=si[i].gameObject.GetComponent<ipython>();
					}
					si[i].IPYforscratckblock.prog=si[i].scratchblockname;
					int runcount=si[i].IPYforscratckblock.runpythoncount;

					PythonSharp.Functions.AdbFunction.gvarp["mode"]="0";

					// The shared lists are replaced before each script runs, so each child's
					// script fills them from empty.
					talsarodeviceeditor.catlist=new List<string>();
					talsarodeviceeditor.blklist=new List<int>();
					talsarodeviceeditor.catcol=new List<uint>();
					talsarodeviceeditor.blkbkcol=new List<uint>();
					talsarodeviceeditor.blktxcol=new List<uint>();
					talsarodeviceeditor.blktype=new List<int>();
					talsarodeviceeditor.itemlist=new List<string>();
					talsarodeviceeditor.itemblk=new List<int>();

					// A prepare result of 0 lets the script run to completion inside this call,
					// stepping until pythonstep returns 0.
					if (si[i].IPYforscratckblock.pythonprepare("stubof "+gameObject.name)==0)
					{
						while (si[i].IPYforscratckblock.pythonstep()!=0)
						{
						}
					}

					for (int c=0;c<talsarodeviceeditor.catlist.Count;c++)
					{
						if (cats.Length>0) cats=cats+"\r\n";
						// Each category line is name#id#colour in hex; with catbase 3, the second
						// category (c=1) gets id 0x2004.
						cats=cats+talsarodeviceeditor.catlist[c]+"#"+(0x2000+catbase+c).ToString("X")+"#"+talsarodeviceeditor.catcol[c].ToString("X");
					}

					for (int b=0;b<talsarodeviceeditor.blklist.Count;b++)
					{
						if (blks.Length>0) blks=blks+"\r\n";

						// The block's category index is shifted by the same 0x2000 as the category
						// ids, and the block id is 0x20000000+b+1, so the first block is
						// "20000001". Ids continue from the previous child script.
						string ids=(talsarodeviceeditor.blklist[b]+0x2000+catbase).ToString("X")+"#"+(0x20000000+blkbase+b+1).ToString("X")+"#";
						if (talsarodeviceeditor.blktype[b]==0) blks=blks+"regular#"+ids;
						if (talsarodeviceeditor.blktype[b]==1) blks=blks+"value#"+ids;
						if (talsarodeviceeditor.blktype[b]==2) blks=blks+"bvalue#"+ids;

						// Every item whose itemblk matches this block is appended, in list order
						// and with no separator.
						for (int k=0;k<talsarodeviceeditor.itemblk.Count;k++)
						{
							if (talsarodeviceeditor.itemblk[k]==b)
							{
								blks=blks+talsarodeviceeditor.itemlist[k];
							}
						}
						blks=blks+"#"+talsarodeviceeditor.blkbkcol[b].ToString("X")+"#"+talsarodeviceeditor.blktxcol[b].ToString("X");
					}
					catbase+=talsarodeviceeditor.catlist.Count;
					blkbase+=talsarodeviceeditor.blklist.Count;
				}
			}
			return;
		}

		// When no child names a block script, a single category is built from the device name and
		// subscribers add blocks, with block ids starting at 0x0E000000 and passed by reference.
		if (md)
		{
			cats=talsaromain.tolanguagespecific2(md.devicename)+"#2#ff6699";
			blks="";
			int blkid=0x0E000000;
			if (sgetscratchblockandcats!=null)
			{
				sgetscratchblockandcats(ref blkid,ref cats,ref blks);
			}
		}
	}

	public event ips_externcycle sexterncycle;
	public event ips_externbvalue sexternbvalue;
	public event ips_externvalue sexternvalue;
	public event is_externdebuginfos sexterndebuginfos;
	public event _externreset sexternreset;

	/// <summary>
	/// Each of these forwarders does nothing without a subscriber and otherwise adds the
	/// interpretor as the first argument.
	/// </summary>
	void is_debuginfos(uint id,ref List<iscratch._iSi> piS,uint pos,ref string result)
	{
		if (sexterndebuginfos!=null)
		{
			sexterndebuginfos(INTER,id,ref piS,pos,ref result);
		}
	}

	void is_externcycle(uint id,ref iscratch._iS piS,ref int tobeactivated,int next,int count)
	{
		if (sexterncycle!=null)
		{
			sexterncycle(INTER,id,ref piS,ref tobeactivated,next,count);
		}

	}

	void is_externbvalue(uint id,ref iscratch._iS piS,ref bool v,uint pos,uint valuepos)
	{
		if (sexternbvalue!=null)
		{
			sexternbvalue(INTER,id,ref piS,ref v,pos,valuepos);
		}
	}

	void is_externvalue(uint id,ref iscratch._iS piS,ref double v,uint pos,uint valuepos)
	{
		if (sexternvalue!=null)
		{
			sexternvalue(INTER,id,ref piS,ref v,pos,valuepos);
		}
	}

	/// <summary>
	/// Always returns null, whatever the name or arguments.
	/// </summary>
	public object Apply(string name,    MonoBehaviour MB,       IContext context, IList<object> arguments, IDictionary<string, object> namedArguments)
	{
		return null;
	}

	/// <summary>
	/// Frame countdowns read by Update; Start sets them so cold start happens on the first Update
	/// and initialize on the third.
	/// </summary>
	int pleasedocoldstart;
	int pleaseinitialize;



	public event ips_warmup swarmup;
	/// <summary>
	/// Clears the import-loaded flags, returns to automatic mode, shows the when-run panel, and
	/// shows the anytime panel only outside player mode before raising swarmup.
	/// </summary>
	void is_externwarmup()
	{
		for(int j=0;j<_importloaded.Length;j++)
		{
			_importloaded[j]=0;
		}

		setauto();

		if(whenrun!=null) whenrun.SetActive(true);
		if(anytime!=null)  anytime.SetActive(!talsaromain.playermode);


		run=true;

		if (swarmup!=null)
		{
			swarmup();
		}
	}



	public event ips_terminate sterminate;


	/// <summary>
	/// Restores a parent before its children, while saveinitial saves children before their parent.
	/// </summary>
	void restore(GameObject G)
	{
		int i;
		msubsystem mm=G.GetComponent<msubsystem>();
		if (mm!=null)
		{
			mm.restore();
		}	
		for (i=0;i<G.transform.childCount;i++) 
		{
			restore(G.transform.GetChild(i).gameObject);
		}
	}

	void saveinitial(GameObject G)
	{
		int i;
		for (i=0;i<G.transform.childCount;i++) 
		{
			saveinitial(G.transform.GetChild(i).gameObject);
		}

		msubsystem mm=G.GetComponent<msubsystem>();
		if (mm!=null)
		{
			mm.saveinitial();
		}
	}

	void is_externrestore()
	{
		restore(gameObject);
	}

	void is_externsaveinitial()
	{
		saveinitial(gameObject);
	}



	void is_externreset()
	{
		if (sexternreset!=null)
		{
			sexternreset();
		}
	}

	/// <summary>
	/// Subscribers are told before run is cleared and the panels are hidden.
	/// </summary>
	void is_externterminate()
	{
		if (sterminate!=null)
		{
			sterminate();
		}
		run=false;
		if (autoimage)  autoimage.SetActive(false);
		if (manualimage)  manualimage.SetActive(false);
		if (whenrun)  whenrun.SetActive(false);    
	}

	public bool run;
	public bool manual;
	public bool progrunning;



	public event ips_getstartprog sgetstartprog;

	/// <summary>
	/// Lower-cases and keeps only ASCII letters and digits, so "Robot Arm-2" becomes "robotarm2",
	/// accented letters are dropped, and a name with none of these gives an empty string.
	/// </summary>
	static public string nametopythonclass(string name)
	{
		string toto="";
		name=name.ToLower ();
		for (int i2=0;i2<name.Length;i2++)
		{
			if ("abcdefghijklmnopqrstuvwxyz0123456789".IndexOf(name[i2])>=0)
			{
				toto+=name[i2].ToString ();
			}
		}
		return toto;
	}


	/// <summary>
	/// The local M here is the midevice, not the msystem field. The header comment is added first,
	/// then subscribers add text with the class name, then the import line closes the program.
	/// </summary>
	void ip_getstartprog(ref string startprog)
	{
		midevice M=GetComponent<midevice>();

		if (language.newlang=="fr")
		{
			startprog=startprog+"#Script Python associé à "+talsaromain.tolanguagespecific2(M.devicename)+"\n\n";
		}
		else
		{
			startprog=startprog+"#Python script for "+talsaromain.tolanguagespecific2(M.devicename)+"\n\n";
		}

		if (sgetstartprog!=null)
		{
			sgetstartprog(ref startprog,nametopythonclass(talsaromain.tolanguagespecific2(M.devicename)));
		}



		startprog=startprog+"\nimport "+nametopythonclass(talsaromain.tolanguagespecific2(M.devicename))+"\n";

	}



	public event ips_addpfunctions saddpfunctions;

	void ip_addpfunctions(ref PythonSharp.Machine _machine)
	{
		midevice M=GetComponent<midevice>();

		if (saddpfunctions!=null)
		{
			saddpfunctions(ref _machine,nametopythonclass(talsaromain.tolanguagespecific2(M.devicename)));
		}
	}



	/// <summary>
	/// One-entry arrays: the single import is the device's class name, and only position 0 can be
	/// marked loaded.
	/// </summary>
	int[] _importloaded=new int[1];

	string[] _imports=new string[1];

	void ip_getimports(ref string[] imports)
	{
		midevice M=GetComponent<midevice>();

		_imports[0]=nametopythonclass(talsaromain.tolanguagespecific2(M.devicename));
		// The same array instance is handed out on every call.
		imports=_imports;
	}

	public event ips_importloaded simportloaded;

	void ip_importloaded(int pos)
	{
		_importloaded[pos]=1;

		if (simportloaded!=null)
		{
			simportloaded(pos);
		}
	}



	public event ips_getpwords sgetpwords;

	void ip_getpwords(ref string[] pwords)
	{
		midevice M=GetComponent<midevice>();

		// Entry 0 is the class name and entry 1 its description; subscribers may change either or
		// replace the array.
		pwords=new string[2];
		pwords[0]=nametopythonclass(talsaromain.tolanguagespecific2(M.devicename));
		if (language.newlang=="fr")
		{
			pwords[1]="Bibilothèque pour "+talsaromain.tolanguagespecific2(M.devicename);
		}
		else
		{
			pwords[1]="Library for "+talsaromain.tolanguagespecific2(M.devicename);
		}

		if (sgetpwords!=null)
		{
			sgetpwords(ref pwords,nametopythonclass(talsaromain.tolanguagespecific2(M.devicename)));
		}
	}

	public event ips_getrkeywords sgetrkeywords;

	void ip_getrkeywords(ref ipython.keyword[] rkeywords)
	{
		midevice M=GetComponent<midevice>();

		// Starts empty so the result has no keywords when there is no subscriber.
		rkeywords=new ipython.keyword[0];

		if (sgetrkeywords!=null)
		{
			sgetrkeywords(ref rkeywords,nametopythonclass(talsaromain.tolanguagespecific2(M.devicename)));
		}
	}

	private void Start()
	{
		pleasedocoldstart=1;
		pleaseinitialize=3;

		IPY=gameObject.GetComponent<ipython>();
		// Missing ipython and interpretor components are added; INTER.IPY is set only when the
		// interpretor is added here.
		if (IPY==null) IPY=gameObject.AddComponent<ipython>();
		INTER=gameObject.GetComponent <interpretor>();
		if (INTER==null)
		{
			INTER=gameObject.AddComponent<interpretor>();
			if (INTER!=null) INTER.IPY=IPY;
		}
		M=gameObject.GetComponent<msystem>();
		if (M!=null)
		{
			M.externprogmodechanged+=ip_externprogmodechanged;
			M.getscratchblockandcats+=ip_getscratchblocksandcats;
			M.externwarmupeevent+=is_externwarmup;
			M.externterminateevent+=is_externterminate;
			M.externreset+=is_externreset;
			M.externrestore+=is_externrestore;
			M.externsaveinitial+=is_externsaveinitial;
			M.getnetworkpacketlen+=getnetworkpacketlen;
			M.getnetworkpacket+=getnetworkpacket;
			M.receivenetworkpacket+=receivenetworkpacket;
			M.externalexchange+=externalexchange;
		}
		if (INTER!=null)
		{
			INTER.externcycleevent+=is_externcycle;
			INTER.externbvalueevent+=is_externbvalue;
			INTER.externvalueevent+=is_externvalue;
			INTER.externdebuginfosevent+=is_debuginfos;
		}
		if (IPY!=null)
		{
			IPY.externgetpwords+=ip_getpwords;
			IPY.externgetstartprog+=ip_getstartprog;
			IPY.externgetimports+=ip_getimports;
			IPY.externimportloaded+=ip_importloaded;
			IPY.externaddpfunctions+=ip_addpfunctions;
			IPY.externgetrkeywords+=ip_getrkeywords;
		}
	}

	public void ip_externprogmodechanged(bool running)
	{
		progrunning=running;
	}


	public event ips_externsimnoprog sexternsimnoprog;
	public event ips_externsim sexternsim;

	public event ips_externtouis sexterntouis;
	public event ips_externfromuis sexternfromuis;

	public event ips_externtouis2 sexterntouis2;

	public event externgetnetworkpacketlen _externgetnetworkpacketlen;
	public event externgetnetworkpacket _externgetnetworkpacket;
	public event externreceivenetworkpacket _externreceivenetworkpacket;
	public event externexternalexchange _externexternalexchange;

	void FixedUpdate()
	{
		// Nothing runs while a multi-user client is connected.
		if (talsaromain.multiuserclientconnected>0) return;

		if (run)
		{
			// UI output is pushed only when the msystem monitors IOs; in manual mode UI input is
			// read, otherwise the simulation steps.
			if ((M.monitoredios)&&(sexterntouis!=null))
			{
				sexterntouis();
			}


			if (manual)
			{
				if ((M.monitoredios)&&(sexternfromuis!=null))
				{
					sexternfromuis();
				}
			}
			else
			{
				// The no-program step runs only while no program is running, and always before the
				// general step.
				if (!progrunning)
				{
					if (sexternsimnoprog!=null)
					{
						sexternsimnoprog();
					}
				}

				if (sexternsim!=null)
				{
					sexternsim();
				}
				if ((M.monitoredios)&&(sexterntouis2!=null))
				{
					sexterntouis2();
				}

			}

		}
	}
	bool IsDestroyed(GameObject gameObject)
	{
		// UnityEngine overloads the == opeator for the GameObject type
		// and returns null when the object has been destroyed, but 
		// actually the object is still there but has not been garbage collected yet.
		// Since both are null, we can use Object.ReferenceEquals to check 
		// if the object has been destroyed.
		return gameObject == null && !ReferenceEquals(gameObject, null);
	}


	public event ips_externsetmanu ssetmanu;
	public event ips_externsetauto ssetauto;
		
	/// <summary>
	/// setmanual and setauto switch the mode, swap which image shows and raise their event; setauto
	/// checks each image for null first.
	/// </summary>
	public void setmanual()
	{
		manual=true;
		autoimage.SetActive(false);
		manualimage.SetActive(true);
		if (ssetmanu!=null)
		{
			ssetmanu();
		}
	}

	public void setauto()
	{
		manual=false;
		if (autoimage) autoimage.SetActive(true);
		if (manualimage) manualimage.SetActive(false);
		if (ssetauto!=null)
		{
			ssetauto();
		}	
	}



	/// <summary>
	/// Walks all descendants depth-first. For each msubsystem with an ios panel, the children of
	/// that panel's first child move into targwhenrun and those of its second child into
	/// targgwanytime, and each is shifted down by ypos.
	/// </summary>
	void collectios(GameObject G,GameObject targwhenrun,GameObject targgwanytime,ref float ypos)
	{
		for (int i=0;i<G.transform.childCount;i++) 
		{
			GameObject D=G.transform.GetChild(i).gameObject;
			msubsystem mm=D.GetComponent<msubsystem>();
			if ((mm) && (mm.ios != null))
			{
				float ss=0f;
				RectTransform t=mm.ios.GetComponent<RectTransform>();
				if (t)
				{
					ss=t.sizeDelta.y;
				}


				if (mm.ios.transform.childCount>=1)
				{
					if (targwhenrun)
					{	
						GameObject T=mm.ios.transform.GetChild(0).gameObject;
						// Walks backwards because SetParent removes each child from T, which would
						// shift forward indexes.
						for (int k=T.transform.childCount-1;k>=0;k--) 
						{
							RectTransform rt=T.transform.GetChild(k).GetComponent<RectTransform>();
							// A child named "(itemname)" gets the subdevice's translated name as
							// its text.
							if (T.transform.GetChild(k).name=="(itemname)")
							{
								Text tx=T.transform.GetChild(k).GetComponent<Text>();
								if (tx)
								{
									misubdevice md=D.GetComponent<misubdevice>();
									if (md)
									{
										tx.text=talsaromain.tolanguagespecific2(md.subdevicename);
									}
								}
							}

							T.transform.GetChild(k).transform.SetParent(targwhenrun.transform);
							rt.anchoredPosition=new Vector2(rt.anchoredPosition.x,rt.anchoredPosition.y+ypos);				
						}			
					}
				}

				if (mm.ios.transform.childCount>=2)
				{
					if (targgwanytime)
					{	    
						GameObject T=mm.ios.transform.GetChild(1).gameObject;
						for (int k=T.transform.childCount-1;k>=0;k--) 
						{
							RectTransform rt=T.transform.GetChild(k).GetComponent<RectTransform>();
							if (T.transform.GetChild(k).name=="(itemname)")
							{
								Text tx=T.transform.GetChild(k).GetComponent<Text>();
								if (tx)
								{
									misubdevice md=D.GetComponent<misubdevice>();
									if (md)
									{
										tx.text=talsaromain.tolanguagespecific2(md.subdevicename);
									}
								}
							}
							// Anytime widgets are reparented to targgwanytime.
							T.transform.GetChild(k).transform.SetParent(targgwanytime.transform);
							rt.anchoredPosition=new Vector2(rt.anchoredPosition.x,rt.anchoredPosition.y+ypos);				
						}			
					}					
				}	

				// The when-run panel's first two children are taken as the manual and auto images;
				// clicking auto switches to manual and clicking manual switches back.
				if (whenrun.transform.childCount>=1)
				{
					manualimage=whenrun.transform.GetChild(0).gameObject;
				}
				if (whenrun.transform.childCount>=2)
				{
					autoimage=whenrun.transform.GetChild(1).gameObject;
				}

				if (autoimage)
				{
					EventTrigger t_EventTrigger=autoimage.GetComponent<EventTrigger>();
					EventTrigger.Entry t_Action=new EventTrigger.Entry();
					t_Action.eventID=EventTriggerType.PointerClick;
					t_Action.callback.AddListener( ( data )=> { setmanual();  } );
					t_EventTrigger.triggers.Add(t_Action);
				}

				if (manualimage)
				{
					EventTrigger t_EventTrigger2=manualimage.GetComponent<EventTrigger>();
					EventTrigger.Entry t_Action2=new EventTrigger.Entry();
					t_Action2.eventID=EventTriggerType.PointerClick;
					t_Action2.callback.AddListener( ( data )=> { setauto();  } );
					t_EventTrigger2.triggers.Add(t_Action2);  
				}


				// port.io panels take only a third of their height in the layout.
				if (mm.internalname=="port.io")
				{
					ss=ss/3f;
				}


				// Each panel moves the next one down by its height plus 20; starting at 200, a
				// 90-high panel leaves ypos at 90.
				ypos=ypos-(ss+20f);

			}
			collectios(D,targwhenrun,targgwanytime,ref ypos);		
		}
	}


	public GameObject whenrun;
	public GameObject anytime;
	public GameObject manualimage;
	public GameObject autoimage;



	void Update()
	{
		
		if ((pleasedocoldstart>0)&&(gs!=null))
		{
			if((--pleasedocoldstart)==0)
			{
				// Walks backwards so RemoveAt does not skip the entry after a removed one.
				for (int i=gs.Count-1;i>=0;i--)
				{
					if (IsDestroyed(gs[i]))
					{
						gs.RemoveAt(i);
					}
				}

				for (int i=0;i<gs.Count;i++) 
				{
					if (gs[i]!=null)
					{			
						if (!IsDestroyed(gs[i]))
						{
							msubsystem mm=gs[i].GetComponent<msubsystem>();
							if (mm!=null)
							{
								mm.coldstart();
							}
						}
					}
				}

				// Cleared once cold start has run.
				talsaromain.justloaded=false;
			}
		}

		if ((pleaseinitialize>0)&&(gs!=null))
		{
			if((--pleaseinitialize)==0)
			{
				for (int i=gs.Count-1;i>=0;i--)
				{
					if (IsDestroyed(gs[i]))
					{
						gs.RemoveAt(i);
					}
				}


				for (int i=0;i<gs.Count;i++) 
				{
					if (gs[i]!=null)
					{	
						if (!IsDestroyed(gs[i]))
						{
							msubsystem mm=gs[i].GetComponent<msubsystem>();
							if (mm!=null)
							{
								mm.initialize();
							}
						}
					}
				}

				string cats="";
				string blks="";
				// Builds the palette once the subsystems are initialized.
				ip_getscratchblocksandcats(ref cats,ref blks);


				msubsystem mm2=gameObject.GetComponent<msubsystem>();
				if (mm2)
				{
					if ((M!=null)&&(mm2!=null))
					if (mm2.ios!=null)
					{
						// The first two children of this object's ios become the when-run and
						// anytime panels, and collectios fills them from y 200 downward.
						M.ios=mm2.ios;

						GameObject g=null;
						GameObject g2=null;
						if (M.ios.transform.childCount>=1)
						{
							g=M.ios.transform.GetChild(0).gameObject;
						}
						if (M.ios.transform.childCount>=2)
						{
							g2=M.ios.transform.GetChild(1).gameObject;
						}

						anytime=g2;
						whenrun=g;

						float ypos=200f;
						collectios(gameObject,g,g2,ref ypos);
					}
				}			
				// loaded while the scene runs: it starts with the run
				if ((M!=null)&&(M.pleaserun))
				{
					talsaromain.runloaded(M);
				}

			}
		}


	}




	/// <summary>
	/// Subscribers add their payload size to i; any positive total gets 4 more for the length
	/// field, so 24 becomes 28, and 0 means nothing to send.
	/// </summary>
	public int getnetworkpacketlen(bool forsending)
	{
		int i=0;

		if (_externgetnetworkpacketlen!=null)
		{
			_externgetnetworkpacketlen(forsending,ref i);
		}
		if (i > 0)
		{
			i+=4;
		}

		return i;
	}


	public byte[] getnetworkpacket()
	{
		int i=getnetworkpacketlen(true);

		byte[] b=new byte[0];

		if (i==0) return b;

		// The length is pushed first and subscribers append their payload after it.
		talsaromain.push(ref b,i);

		if (_externgetnetworkpacket!=null)
		{
			_externgetnetworkpacket(ref b);
		}
		return b;
	}


	public void receivenetworkpacket(byte[] b)
	{
		int pos=0; 

		if (b.Length>=4)
		{
			// Subscribers get the whole buffer, a read position just past the length field, and
			// the length itself; a zero length or a buffer under 4 bytes is ignored.
			int iL=0;  talsaromain.pop(ref b,ref pos,ref iL);
			if ((iL>0)&&(_externreceivenetworkpacket!=null)) 
			{
				_externreceivenetworkpacket(b,ref pos,iL);
			}
		}
	}

	public byte[] externalexchange(byte[] datain)
	{
		// Built like getnetworkpacket, but subscribers also receive the incoming data.
		int i=getnetworkpacketlen(true);

		byte[] b=new byte[0];

		if (i==0) return b;

		talsaromain.push(ref b,i);

		if (_externexternalexchange!=null)
		{
			_externexternalexchange(datain,ref b);
		}
		return b;
	}

	/// <summary>
	/// Delegate types for the events above; ref parameters let subscribers build or extend results
	/// in place.
	/// </summary>
	public delegate void _externreset();
	public delegate void externexternalexchange(byte[] datain,ref byte[] dataout);
	public delegate void externgetnetworkpacket(ref byte[] b);
	public delegate void externgetnetworkpacketlen(bool forsending,ref int len);
	public delegate void externreceivenetworkpacket(byte[] b,ref int pos,int len);
	public delegate void ips_addpfunctions(ref PythonSharp.Machine _machine,string devicename);
	public delegate void ips_externbvalue(interpretor INTER,uint id,ref iscratch._iS piS,ref bool v,uint pos,uint valuepos);
	public delegate void ips_externcycle(interpretor INTER,uint id,ref iscratch._iS piS,ref int tobeactivated,int next,int count);
	public delegate void ips_externfromuis();
	public delegate void ips_externsetauto();
	public delegate void ips_externsetmanu();
	public delegate void ips_externsim();
	public delegate void ips_externsimnoprog();
	public delegate void ips_externtouis();
	public delegate void ips_externtouis2();
	public delegate void ips_externvalue(interpretor INTER,uint id,ref iscratch._iS piS,ref double v,uint pos,uint valuepos);
	public delegate void ips_getpwords(ref string[] pwords,string devicename);
	public delegate void ips_getrkeywords(ref ipython.keyword[] rkeywordsn,string devicename);
	public delegate void ips_getscratchblocksandcats(ref int blkid,ref string cats,ref string blks);
	public delegate void ips_getstartprog(ref string startprog,string classname);
	public delegate void ips_importloaded(int pos);
	public delegate void ips_terminate();
	public delegate void ips_warmup();
	public delegate void is_externdebuginfos(interpretor INTER,uint id,ref List<iscratch._iSi> piS,uint pos,ref string result);
}
