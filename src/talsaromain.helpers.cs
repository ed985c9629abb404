/*
 * Helpers for a Unity scene tool. They parse ';'/'%'-separated file lists into the load or save
 * dropdown and filter load entries by sub-user visibility. They also switch scene interaction
 * (camera input, click selection, panels) off and on, pick a language-tagged part of a string, and
 * toggle physics auto-simulation. disablesceneinteract and enablesceneinteract are paired through
 * interactdisabled; the mouse-over handlers and the cancel methods drive them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;
using SimpleFileBrowser;

public partial class talsaromain : MonoBehaviour {

	/// <summary>
	/// With no sub-user every name is accepted. Otherwise each ';'-separated entry is a
	/// case-insensitive prefix: "demo;lab" accepts "Lab2". An empty entry, as left by a trailing
	/// ';', matches any name.
	/// </summary>
	private bool canbeaddedtosceneslist(String o) {
		if(talsaromainmenu.subuserid==null || talsaromainmenu.subuserid.Length==0) {
			return true;
		}
		if(talsaromainmenu.subuservisiblescenes!=null && talsaromainmenu.subuservisiblescenes.Length>0) {
			String[] s=talsaromainmenu.subuservisiblescenes.Split(';');
			for(int i=0; i<s.Length; i++) {
				if(o.Length>=s[i].Length && o.Substring(0,s[i].Length).Equals(s[i],StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
			}
			return false;
		} else {
			// With no visible-scenes list, a sub-user sees only names starting with ':'. An empty
			// name is not shown.
			if(o.Length>0 && o.Substring(0,1)==":") {
				return true;
			} else {
				return false;
			}
		}
	}

	/// <summary>
	/// Records are split by ';' and fields by '%'. "a%b%c;d" gives (a,b,c) and (d,"",""). The load
	/// dropdown (ldd) keeps four parallel field lists and filters names through
	/// canbeaddedtosceneslist; the save dropdown keeps three and does not filter. Fields past the
	/// last kept one are dropped.
	/// </summary>
	private void toddfilelist(ref TMP_Dropdown dd, String s) {
		if(dd==ldd) {
			lddoptions=new List<string>();
			lddoptions2=new List<string>();
			lddoptions3=new List<string>();
			lddoptions4=new List<string>();
		} else {
			sddoptions=new List<string>();
			sddoptions2=new List<string>();
			sddoptions3=new List<string>();
		}
		dd.ClearOptions();
		String opt="";
		String opt2="";
		String opt3="";
		String opt4="";
		int i;
		int c=0;
		int cc=1;
		// c counts the '%' signs since the last ';' and selects which field receives the
		// character.
		for(i=0; i<s.Length; i++) {
			if(s[i]==';') {
				cc++;
				if(dd==ldd) {
					if(canbeaddedtosceneslist(opt)) {
						lddoptions.Add(opt);
						lddoptions2.Add(opt2);
						lddoptions3.Add(opt3);
						lddoptions4.Add(opt4);
					}
				} else {
					sddoptions.Add(opt);
					sddoptions2.Add(opt2);
					sddoptions3.Add(opt3);
				}
				opt="";
				opt2="";
				opt3="";
				opt4="";
				c=0;
			} else {
				if(s[i]=='%') {
					c++;
				} else {
					if(c==0) {
						opt+=s[i].ToString();
					} else {
						if(c==1) {
							opt2+=s[i].ToString();
						} else {
							if(c==2) {
								opt3+=s[i].ToString();
							} else {
								if(c==3) {
									opt4+=s[i].ToString();
								}
							}
						}
					}
				}
			}
		}
		// A final record with no trailing ';' is added only if its name is non-empty.
		if(dd==ldd) {
			if(opt.Length>0) {
				if(canbeaddedtosceneslist(opt)) {
					lddoptions.Add(opt);
					lddoptions2.Add(opt2);
					lddoptions3.Add(opt3);
					lddoptions4.Add(opt4);
				}
			}
			dd.AddOptions(lddoptions);
			pleaseopendd=dd;
		} else {
			if(opt.Length>0) {
				sddoptions.Add(opt);
				sddoptions2.Add(opt2);
				sddoptions3.Add(opt3);
			}
			dd.AddOptions(sddoptions);
			pleaseopendd=dd;
		}
		// The confirm button is shown only when the dropdown has entries, and lddvaluechange then
		// runs on the rebuilt load list.
		fileloadok.SetActive(dd.options.Count>0);
		if(dd.options.Count>0) {
			if(dd==ldd) {
				lddvaluechange();
			}
		}
	}

	private String tofilelist(String s) {
		String s2="";
		for(int i=0; i<s.Length; i++) {
			if(s[i]==';') {
				s2+="\n";
			} else {
				s2+=s[i].ToString();
			}
		}
		return s2;
	}

	public void disablesceneinteract() {
		// The guard prevents a second call from overwriting savepanelactivated with the
		// already-hidden panel state.
		if(interactdisabled) {
			return;
		}
		interactdisabled=true;
		RLD.RTFocusCamera.Get.Settings.CanProcessInput=false;
		// The panel's visibility is recorded before it is hidden.
		savepanelactivated=panelobject.activeInHierarchy;
		panelobject.SetActive(false);
		if(!playermode) {
			toolbox.SetActive(false);
			library.SetActive(false);
		} else {
			toolbox.SetActive(false);
		}
		objecttoolbox.SetActive(false);
		RLD.RTObjectSelection.Get.Settings.CanClickSelect=false;
	}

	public void enablesceneinteract() {
		if(!interactdisabled) {
			return;
		}
		interactdisabled=false;
		RLD.RTFocusCamera.Get.Settings.CanProcessInput=true;
		if(!playermode) {
			toolbox.SetActive(true);
			library.SetActive(true);
		} else {
			toolbox.SetActive(true);
		}
		RLD.RTObjectSelection.Get.Settings.CanClickSelect=true;
		OnSelectionChanged(null);
	}

	/// <summary>
	/// Parts are separated by '|' and tagged [FR], [SP] or [EN]. With newlang "fr",
	/// "[EN]Open|[FR]Ouvrir" returns "Ouvrir". Other languages get the [EN] part, and the whole
	/// string is returned if no tag matches. Tag order in the string does not matter.
	/// </summary>
	public static String tolanguagespecific(String s) {
		if(s.IndexOf('|')<0) {
			return s;
		}
		String[] ss=s.Split('|');
		for(int i=0; i<ss.Length; i++) {
			if(ss[i].Length>=4) {
				if(ss[i].Substring(0,4)=="[FR]") {
					if(language.newlang=="fr") {
						return ss[i].Substring(4);
					}
				}
			}
		}
		for(int i=0; i<ss.Length; i++) {
			if(ss[i].Length>=4) {
				if(ss[i].Substring(0,4)=="[SP]") {
					if(language.newlang=="sp") {
						return ss[i].Substring(4);
					}
				}
			}
		}
		for(int i=0; i<ss.Length; i++) {
			if(ss[i].Length>=4) {
				if(ss[i].Substring(0,4)=="[EN]") {
					return ss[i].Substring(4);
				}
			}
		}
		return s;
	}
	/// <summary>
	/// Strings without '|' are split at '['. "[EN]Open[FR]Ouvrir" becomes "[EN]Open|[FR]Ouvrir",
	/// and any text before the first '[' is dropped.
	/// </summary>
	public static String tolanguagespecific2(String s) {
		if(s.LastIndexOf("[")<0) {
			return tolanguagespecific(s);
		}
		String[] ss=s.Split('[');
		String s2="["+ss[1];
		for(int i=2; i<ss.Length; i++) {
			s2+="|["+ss[i];
		}
		return tolanguagespecific(s2);
	}

	/// <summary>
	/// playermodemouseoverrender makes this act once per pointer entry. Nothing changes while a
	/// file dialog or the load dialog is open.
	/// </summary>
	private void mouseover3drender() {
		if(FileBrowser.indialog) {
			return;
		}
		if(!playermodemouseoverrender) {
			if(!inloaddlg) {
				enablesceneinteract();
				playermodemouseoverrender=true;
				iseditor.disable=true;
			}
		}
	}
	private void mousenotover3drender() {
		if(FileBrowser.indialog) {
			return;
		}
		if(playermodemouseoverrender) {
			if(!inloaddlg) {
				disablesceneinteract();
				// disablesceneinteract hides the toolbox, so it is shown again here.
				toolbox.SetActive(true);
				playermodemouseoverrender=false;
				iseditor.disable=false;
			}
		}
	}

	private void freeloadedcustomdevices() {
		// The list is reset and customdevicesidspos returns to 0 after every object is destroyed.
		for(int i=loadedcustomdevices.Count-1; i>=0; i--) {
			Destroy(loadedcustomdevices[i]);
		}
		loadedcustomdevices=new List<GameObject>();
		customdevicesidspos=0;
	}

	private void cancelload() {
		inloaddlg=false;
		enablesceneinteract();
	}

	private void cancelsave() {
		insavedlg=false;
		enablesceneinteract();
	}

	public static void stopphysim() {
		Debug.LogWarning("stopphysim");
		Physics.autoSimulation=false;
	}
	public static void startphysim() {
		Debug.LogWarning("startphysim");
		// In academy mode this also sets the pleasereset and pleasesetautosim flags before
		// simulation resumes.
		if(startwebgl.talsaroacademy) {
			pleasereset=50;
			pleasesetautosim=true;
		}
		Physics.autoSimulation=true;
	}
}
