/*
 * Runs the main component's per-physics-tick work. It fades out and then removes a transition
 * overlay, and it moves two polled multi-user session state machines forward: one for joining as a
 * guest and one for hosting. It applies server replies that the xyz object reports through its
 * phaseNN and answerNN fields, and it eases the split slider and the library panel. A reply is
 * taken when its phase field reaches 3 (4 for data32), and the field is reset to 0 first so each
 * reply is handled once. Both session paths exchange binary frames through Remote and read the
 * static remote.receivepackets queue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using ICSharpCode.SharpZipLib.Zip;
using XenStudio.UI;

public partial class talsaromain : MonoBehaviour
{
	/// <summary>
	/// Unity calls this at the fixed physics rate; each block below is checked in turn on every
	/// tick.
	/// </summary>
	private void FixedUpdate()
	{
		GameObject fader;
		// Each tick lowers the overlay image's alpha by 0.02, so an opaque overlay (alpha 1) is
		// gone after about 50 ticks. The flag clears once the overlay is missing, has no child,
		// has no Image, or reaches zero alpha.
		if (pleasefadeoffanddestroytransitionma == true)
		{
			GameObject overlay = GameObject.FindGameObjectWithTag("transitionma");
			if (overlay)
			{
				if (overlay.transform.childCount > 0)
				{
					fader = overlay.transform.GetChild(0).gameObject;
					if (fader == null)
					{
						UnityEngine.Object.Destroy(overlay);
						pleasefadeoffanddestroytransitionma = false;
					}
					else
					{
						Image image = fader.GetComponent<Image>();
						if (image == null)
						{
							UnityEngine.Object.Destroy(overlay);
							pleasefadeoffanddestroytransitionma = false;
						}
						else if (image.color.a <= 0f)
						{
							UnityEngine.Object.Destroy(overlay);
							pleasefadeoffanddestroytransitionma = false;
						}
						else
						{
							image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - 0.02f);
						}
					}
				}
				else
				{
					UnityEngine.Object.Destroy(overlay);
					pleasefadeoffanddestroytransitionma = false;
				}
			}
			else
			{
				// No object carries the tag, so there is nothing left to fade.
				pleasefadeoffanddestroytransitionma = false;
			}
		}
		// Only in development builds while F3 is held: sends a 128-byte frame holding a fixed
		// header word and the current tick count, with the other 120 bytes left zero.
		if (Debug.isDebugBuild && Input.GetKey(KeyCode.F3))
		{
			byte[] frame = new byte[128];
			Array.Copy(BitConverter.GetBytes(1431651396), 0, frame, 0, 4);
			Array.Copy(BitConverter.GetBytes(Environment.TickCount), 0, frame, 4, 4);
			Remote.sendtrame(frame);
		}
		// offsettick is captured once, on the first tick.
		if (notfirst == false)
		{
			offsettick = Environment.TickCount;
			notfirst = true;
		}
		// Guest state machine. 1 creates and connects Remote, 2 waits for the connection and opens
		// the client session, 4 waits for that session, and 5 runs; 0 means idle or failed.
		if (multiuserclientconnected > 0)
		{
			switch (multiuserclientconnected)
			{
			case 1:
				Remote = new remote();
				Remote.connect(remoteclientserver);
				multiuserclientconnected = 2;
				break;
			case 2:
				// Progress also waits until pleaseloaddefered is 0; the join handler below sets it
				// to 1 after a successful project decode.
				if (Remote.connecting == false && pleaseloaddefered == 0)
				{
					if (Remote.connected == false)
					{
						webiconclient.SetActive(value: false);
						EasyMessageBox.Show(language.gettranslation("Echec à la connexion à la session multi utilisateurs: pas de réponse du serveur"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
						multiuserclientconnected = 0;
					}
					else
					{
						Remote.openclientsession(remoteclientslot, remoteclientwssession);
						multiuserclientconnected = 4;
					}
				}
				break;
			case 4:
				// State 4 runs every tick, so the msystem scan below is repeated on each tick
				// until the session opens or fails.
				Remote.commitclientwebrtc();
				if (Remote.clientsessionopening == false)
				{
					if (Remote.clientsessionopened == true)
					{
						multiuserclientconnected = 5;
					}
					else
					{
						webiconclient.SetActive(value: false);
						EasyMessageBox.Show(language.gettranslation("Echec à la connexion à la session multi utilisateurs"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
						multiuserclientconnected = 0;
					}
				}
				// These arrays use the index order returned by FindObjectsOfType, and received
				// frames address objects by that index.
				remoteclientms = UnityEngine.Object.FindObjectsOfType<msystem>();
				remoteclientmsdisplayname = new string[remoteclientms.Length];
				remotemsclientstatus = new int[remoteclientms.Length];
				remotemsclientsclient = new int[remoteclientms.Length];
				// Resetting the clock and the first-packet flag makes frame playback timing start
				// from the first packet queued after this setup.
				remoteclientoffsettick = Environment.TickCount;
				remoteclientnotfirst = false;
				// An object whose displayname contains "(REMOTE:N" belongs to guest slot N,
				// counted from 1. The digits end at the first non-digit. For example, "Robot
				// (REMOTE:3)" gives 3 and is stored as index 2 when maxremoteclient is at least 3.
				// Objects of other slots lose their camera, select, move, Python and Scratch
				// rights.
				string marker = "(REMOTE:";
				msystem[] systems = UnityEngine.Object.FindObjectsOfType<msystem>();
				for (int i = 0; i < systems.Length; i++)
				{
					remotemsclientsclient[i] = -1;
					int at = systems[i].displayname.IndexOf(marker);
					if (at >= 0)
					{
						string digits = systems[i].displayname.Substring(at + "(REMOTE:".Length);
						int j;
						for (j = 0; j < digits.Length && digits[j] >= '0' && digits[j] <= '9'; j++)
						{
						}
						digits = digits.Substring(0, j);
						int slotnumber = -1;
						// When parsing fails TryParse writes 0, and the range check then rejects
						// it.
						int.TryParse(digits, out slotnumber);
						if (slotnumber > 0 && slotnumber <= maxremoteclient)
						{
							remotemsclientsclient[i] = slotnumber - 1;
							if (slotnumber != remoteclientslotnum)
							{
								systems[i].playercanattachcamera = false;
								systems[i].playercanselect = false;
								systems[i].playercanmove = false;
								systems[i].playercanusepython = false;
								systems[i].playercanusescratch = false;
							}
						}
					}
				}
				playmodeisrun = true;
				break;
			case 5:
				// Running state: a lost connection sends the machine back to idle and shows a
				// message.
				if (Remote.connected == false)
				{
					multiuserclientconnected = 0;
					webiconclient.SetActive(value: false);
					EasyMessageBox.Show(language.gettranslation("La connexion avec le serveur multi utilisateurs a été interrompue"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
					break;
				}
				int k;
				// Finds the first of the 41 key-state bytes that differs from the last copy sent.
				// k reaches 41 only when nothing changed, and then no frame is sent.
				for (k = 0; k < 41 && keystats.keystat[k] == lastsentekeystats[k]; k++)
				{
				}
				if (k < 41)
				{
					// Layout: header word, session number, slot number, count 41, then the 41 key
					// bytes, giving 16 + 41 = 57. The last-sent copy is updated only when the send
					// does not throw, so a failed send is tried again on the next tick.
					byte[] frame = new byte[57];
					Array.Copy(BitConverter.GetBytes(572671061u), 0, frame, 0, 4);
					Array.Copy(BitConverter.GetBytes(remoteclientwssessionnum), 0, frame, 4, 4);
					Array.Copy(BitConverter.GetBytes(remoteclientslotnum), 0, frame, 8, 4);
					Array.Copy(BitConverter.GetBytes(41), 0, frame, 12, 4);
					Array.Copy(keystats.keystat, 0, frame, 16, 41);
					try
					{
						Remote.sendtrame(frame);
						Array.Copy(keystats.keystat, lastsentekeystats, 41);
					}
					catch (Exception)
					{
					}
				}
				// Chooses the first queued frame whose timestamp, relative to the first frame's
				// timestamp, plus remoteclientdeltatime is not ahead of elapsed. Example: first
				// stamp 1000, delta 200, elapsed 500. A frame stamped 1250 plays (500 >= 450),
				// while one stamped 1400 waits (500 < 600).
				int elapsed = Environment.TickCount - remoteclientoffsettick;
				int l;
				for (l = 0; l < remote.receivepackets.Count; l++)
				{
					if (remoteclientnotfirst == false)
					{
						remoteclientfirsttimesttamp = remote.receivepackettimestamps[l];
						remoteclientnotfirst = true;
					}
					if (elapsed >= remote.receivepackettimestamps[l] - remoteclientfirsttimesttamp + remoteclientdeltatime)
					{
						break;
					}
				}
				if (l < remote.receivepackets.Count)
				{
					// After the first 16 bytes, each entry holds a 4-byte slot index, a 4-byte
					// length and that many payload bytes. Parsing stops at a header shorter than 8
					// bytes or at a length that runs past the end of the frame.
					int offset = 16;
					while (offset < remote.receivepackets[l].Length)
					{
						int slot = -1;
						int length = 0;
						if (remote.receivepackets[l].Length - offset < 8)
						{
							break;
						}
						slot = BitConverter.ToInt32(remote.receivepackets[l], offset);
						offset += 4;
						try
						{
							length = BitConverter.ToInt32(remote.receivepackets[l], offset);
						}
						catch (Exception)
						{
							break;
						}
						offset += 4;
						if (length < 0 || length > remote.receivepackets[l].Length - offset)
						{
							break;
						}
						if (slot >= 0 && slot < remoteclientms.Length)
						{
							// The host writes slots in its own FindObjectsOfType order, the same
							// order as the guest's over the same loaded scene.
							byte[] payload = new byte[length];
							Array.Copy(remote.receivepackets[l], offset, payload, 0, length);
							if (length > 0)
							{
								remoteclientms[slot]._receivenetworkpacket(payload);
								offset += length;
							}
						}
					}
					if (l >= 0)
					{
						// The activity slider moves one fiftieth for each applied frame and wraps
						// around after 50 frames.
						displaywebphases.value = cmsgcount % 50 / 50f;
						ColorBlock colors = displaywebphases.colors;
						colors.disabledColor = new Color(0f, 1f, 0f);
						displaywebphases.colors = colors;
						cmsgcount++;
					}
					// Removes the applied frame and every older frame queued before it, so those
					// earlier frames are never replayed.
					while (l >= 0)
					{
						remote.receivepackets.RemoveAt(l);
						remote.receivepackettimestamps.RemoveAt(l);
						l--;
					}
				}
				break;
			}
			// At most once per second while the guest machine was active this tick, this guest's
			// status is reported to the server.
			if (Environment.TickCount - lasttimeremoteclient > 1000)
			{
				xyz.updateclientremotesession(multiuserclientsessionid, remoteclientslot, remotesessionstat, null);
				lasttimeremoteclient = Environment.TickCount;
			}
		}
		if (xyz.phase31 == 3)
		{
			xyz.phase31 = 0;
			// This accepts only a reply starting with "*OKI*".
			if (xyz.answer31.Length >= 5 && xyz.answer31.Substring(0, 5) == "*OKI*")
			{
				if (remoteclientms != null)
				{
					// The body is split into '$'-separated entries, where entry m is for guest
					// slot m; the piece after the last '$' is not counted. Each entry is
					// "status*name". Example: "*OKI*1*A$0*B$" gives entries "1*A" and "0*B". Both
					// values go to every local object mapped to that slot.
					string[] entries = xyz.answer31.Substring(5).Split('$');
					int count = Math.Min(remoteclientms.Length, entries.Length - 1);
					for (int m = 0; m < count; m++)
					{
						string[] fields = entries[m].Split('*');
						if (fields.Length <= 1)
						{
							continue;
						}
						for (int n = 0; n < remoteclientms.Length; n++)
						{
							if (remotemsclientsclient[n] == m)
							{
								remoteclientmsdisplayname[n] = fields[1];
								// A status that does not parse is stored as 0.
								int.TryParse(fields[0], out remotemsclientstatus[n]);
							}
						}
					}
				}
			}
		}
		// Runs only while a join is awaited. A successful reply is "slot*server*wssession*hex",
		// where the hex is the project bytes, two digits per byte; for example "0AFF" becomes
		// bytes 10 and 255.
		if (waitformultiusersessionconnection && xyz.phase29 == 3)
		{
			waitformultiusersessionconnection = false;
			xyz.phase29 = 0;
			if (xyz.answer29.Length >= 5 && xyz.answer29.Substring(0, 5) == "*OKI*")
			{
				string reply = xyz.answer29.Substring(5);
				string[] fields = reply.Split('*');
				if (fields.Length >= 4)
				{
					remoteclientslot = fields[0];
					remoteclientslotnum = 0;
					int.TryParse(remoteclientslot, out remoteclientslotnum);
					remoteclientserver = fields[1];
					remoteclientwssession = fields[2];
					remoteclientwssessionnum = 0;
					int.TryParse(remoteclientwssession, out remoteclientwssessionnum);
					loadbuffer = new byte[fields[3].Length / 2];
					int length = fields[3].Length;
					for (int pos = 0; pos < length; pos += 2)
					{
						loadbuffer[pos / 2] = Convert.ToByte(fields[3].Substring(pos, 2), 16);
					}
					// A nonzero result from bytestoproject counts as a load failure and clears the
					// buffer. The guest machine still starts either way.
					if (bytestoproject(loadbuffer, ref customdevicesids, ref mediasids, true) != 0)
					{
						loadbuffer = new byte[0];
						showmsg(msgs[MSG_LOADERR], 2f, "");
					}
					else
					{
						pleaseloaddefered = 1;
					}
					// Starts the guest state machine above on the next tick.
					multiuserclientconnected = 1;
					lasttimeremoteclient = Environment.TickCount;
					webiconclient.SetActive(value: true);
					playeronlyloadbutton.SetActive(value: false);
				}
				else
				{
					webiconclient.SetActive(value: false);
					EasyMessageBox.Show(language.gettranslation("Impossible de rejoindre la session multi utilisateurs:") + " " + reply, null, null, null, false, null, "Ok", delegate
					{
						quit();
					}, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
					showmsg(msgs[MSG_LOADERR], 2f, "");
				}
			}
			else
			{
				webiconclient.SetActive(value: false);
				// A "*NO4*" reply is shown as the full-session message, and any other reply is
				// shown as received. Closing the box quits.
				string arg = ((xyz.answer29.Length < 5 || xyz.answer29.Substring(0, 5) != "*NO4*") ? xyz.answer29 : language.gettranslation("le nombre maximum d'utilisateurs est déjà atteint"));
				EasyMessageBox.Show(language.gettranslation("Impossible de rejoindre la session multi utilisateurs:") + " " + arg, null, null, null, false, null, "Ok", delegate
				{
					quit();
				}, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
				showmsg(msgs[MSG_LOADERR], 2f, "");
			}
		}
		// Host state machine. 1 waits for the session-creation reply while the simulation runs, 2
		// waits for the connection, 4 waits for a server slot, 5 publishes the session code, 6
		// runs, and 7 closes.
		if (isremotesession > 0)
		{
			switch (isremotesession)
			{
			case 1:
				if (Physics.autoSimulation && xyz.phase28 == 3)
				{
					xyz.phase28 = 0;
					// This needs more than the five marker characters, because state 5 parses the
					// remaining text as the session id.
					if (xyz.answer28.Length > 5 && xyz.answer28.Substring(0, 5) == "*OKI*")
					{
						Remote = new remote();
						Remote.connect(remoteserver);
						isremotesession = 2;
					}
					else
					{
						webiconclient.SetActive(value: false);
						EasyMessageBox.Show(language.gettranslation("Echec de l'initialisation de la session multi utilisateurs"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
						isremotesession = 0;
					}
				}
				break;
			case 2:
				if (Remote.connecting == false)
				{
					if (Remote.connected == false)
					{
						EasyMessageBox.Show(language.gettranslation("Echec de l'initialisation de la session multi utilisateurs: pas de réponse du serveur"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
						isremotesession = 0;
					}
					else
					{
						Remote.opensession(gnremote);
						isremotesession = 4;
					}
				}
				break;
			case 4:
				if (Remote.sessionopening == false)
				{
					if (Remote.sessionopened == true)
					{
						isremotesession = 5;
					}
					else
					{
						EasyMessageBox.Show(language.gettranslation("Echec de l'initialisation de la session multi utilisateurs: plus de slot disponible sur le serveur"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
						isremotesession = 0;
					}
				}
				break;
			case 5:
				webicon.SetActive(value: true);
				remotesessionid = -1;
				lasttimeremotemaster = Environment.TickCount;
				isremotesession = 6;
				// If the text does not parse, remotesessionid ends up 0 rather than -1, because
				// TryParse writes 0 on failure.
				int.TryParse(xyz.answer28.Substring(5), out remotesessionid);
				Remote.commitwebrtc();
				xyz.updatemasterremotesession(remotesessionid.ToString(), "1", Remote.wssessionid.ToString());
				string code = "";
				// The numeric id is turned into the text code that is displayed, placed in the
				// input field and offered for email.
				code = friendlycode.utofc((uint)remotesessionid);
				multiusercodeinputtext.text = code;
				EasyMessageBox.Show(language.gettranslation("Code de session en multi utilisateurs :") + " " + code, null, null, null, false, null, language.gettranslation("Envoyer par email"), delegate
				{
					sendemailcode(code);
				}, null, language.gettranslation("Continuer"), delegate
				{
				}, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
				break;
			case 6:
				// An exception while reading Remote ends the session the same way a lost
				// connection does.
				try
				{
					if (Remote.connected == false)
					{
						isremotesession = 0;
						webicon.SetActive(value: false);
						EasyMessageBox.Show(language.gettranslation("La connexion avec le serveur multi utilisateurs a été interrompue"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
						break;
					}
				}
				catch (Exception)
				{
					isremotesession = 0;
					webicon.SetActive(value: false);
					EasyMessageBox.Show(language.gettranslation("La connexion avec le serveur multi utilisateurs a été interrompue"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
					break;
				}
				// Phase 4 means a requested guest program arrived. curslot32 holds the 0-based
				// slot that was requested, and it is passed on counted from 1.
				if (xyz.phase32 == 4)
				{
					xyz.phase32 = 0;
					if (this.xyz.data32 != null)
					{
						bytestosolutionmultiuser(this.xyz.data32, (curslot32 + 1).ToString());
					}
				}
				if (xyz.phase30 == 3)
				{
					xyz.phase30 = 0;
					if (xyz.answer30.Length >= 5 && xyz.answer30.Substring(0, 5) == "*OKI*")
					{
						// Each entry is "status*progversion*name" for guest slot m. When the
						// status of an object mapped to that slot changes, 0 reloads its initial
						// program, fixes its interpreter options and tells Remote the guest left.
						// Status 4 stops its program, and 1 or 3 reset and restore it.
						string[] entries = xyz.answer30.Substring(5).Split('$');
						int count = Math.Min(remotems.Length, entries.Length - 1);
						for (int m = 0; m < count; m++)
						{
							string[] fields = entries[m].Split('*');
							if (fields.Length <= 2)
							{
								continue;
							}
							for (int i = 0; i < remotems.Length; i++)
							{
								if (remotemsclients[i] != m)
								{
									continue;
								}
								remotemsdisplayname[i] = fields[2];
								int status = 0;
								int.TryParse(fields[0], out status);
								if (status != remotemsstatus[i])
								{
									if (status == 0)
									{
										List<GameObject> list = new List<GameObject>();
										list.Add(remotems[i].gameObject);
										bytestoprogram(remotemsinitialprog[i], list);
										interpretor inter = remotems[i].gameObject.GetComponent<interpretor>();
										if (inter)
										{
											iseditor.iS_fixoptions(ref inter.myiS, remotems[i].gameObject);
										}
										Remote.clientisdeconnected(m);
									}
									switch (status)
									{
									case 4:
										stopanyprogram(remotems[i].gameObject);
										break;
									case 1:
									case 3:
										remotems[i].reset();
										restoreoneobject(remotems[i].gameObject);
										break;
									}
									remotemsstatus[i] = status;
								}
							}
							// A newer program version is fetched only when no download is pending
							// (phase32 is 0). Otherwise the version is not recorded, so a later
							// reply triggers the fetch.
							int progversion = -1;
							int.TryParse(fields[1], out progversion);
							if (progversion <= remotemsprogchanged[m] || xyz.phase32 != 0)
							{
								continue;
							}
							curslot32 = m;
							remotemsprogchanged[m] = progversion;
							xyz.talsaromastergetclientprog(remotesessionid.ToString(), (m + 1).ToString());
						}
					}
				}
				// Heartbeat: the session is re-announced as state "1" once per second.
				if (Environment.TickCount - lasttimeremotemaster > 1000)
				{
					lasttimeremotemaster = Environment.TickCount;
					xyz.updatemasterremotesession(remotesessionid.ToString(), "1", Remote.wssessionid.ToString());
				}
				// Stopping the simulation ends hosting: the server is told state "2", the session
				// is closed, and state 7 cleans up on the next tick.
				if (Physics.autoSimulation == false)
				{
					xyz.updatemasterremotesession(remotesessionid.ToString(), "2", Remote.wssessionid.ToString());
					multiuserclientsessionid = null;
					Remote.closesession();
					isremotesession = 7;
					break;
				}
				if (remotenotfirst == false)
				{
					remotelasttick = (remoteoffsettick = Environment.TickCount);
					remotenotfirst = true;
				}
				// A frame is built at most once every remoterefresfrate milliseconds.
				if (Environment.TickCount - remotelasttick <= remoterefresfrate)
				{
					break;
				}
				remotelasttick = Environment.TickCount;
				// The first pass sums packet lengths. After the first nonempty packet, 8 header
				// bytes are added for each object, including objects with zero length. Example:
				// lengths 0, 10, 0 give 0, 18, 26, so the buffer is 34 bytes while 8 + 18 = 26 are
				// written and the tail stays zero.
				int size = 0;
				int[] lengths = new int[remotems.Length];
				int slot;
				for (slot = 0; slot < remotems.Length; slot++)
				{
					lengths[slot] = remotems[slot]._getnetworkpacketlen(true);
					size += lengths[slot];
					if (size > 0)
					{
						size += 8;
					}
				}
				// Header: a fixed 4-byte word followed by the milliseconds elapsed since the host
				// began sending.
				byte[] frame = new byte[size + 8];
				int elapsed = Environment.TickCount - remoteoffsettick;
				Array.Copy(BitConverter.GetBytes(287458389u), 0, frame, 0, 4);
				Array.Copy(BitConverter.GetBytes(elapsed), 0, frame, 4, 4);
				int offset = 8;
				bool lenchanged = false;
				for (slot = 0; slot < remotems.Length; slot++)
				{
					if (lengths[slot] <= 0)
					{
						continue;
					}
					// The second pass reads each packet again. If a length differs from the first
					// pass, the whole frame is dropped and rebuilt at the next interval.
					byte[] packet = remotems[slot]._getnetworkpacket();
					if (packet.Length != lengths[slot])
					{
						Debug.LogError("packet len has changed: retrying, skiping frame");
						lenchanged = true;
						break;
					}
					if (packet != null && packet.Length != 0)
					{
						Array.Copy(BitConverter.GetBytes(slot), 0, frame, offset, 4);
						offset += 4;
						Array.Copy(BitConverter.GetBytes(packet.Length), 0, frame, offset, 4);
						offset += 4;
						try
						{
							Array.Copy(packet, 0, frame, offset, packet.Length);
						}
						catch (Exception e)
						{
							Debug.LogError(e.Message);
							Debug.LogError(remotems[slot].gameObject.name);
							if (remotems[slot].gameObject.GetComponent<msystem>())
							{
								Debug.LogError("msystem:" + remotems[slot].gameObject.GetComponent<msystem>().internalname + ";" + remotems[slot].gameObject.GetComponent<msystem>().displayname);
							}
							if (remotems[slot].gameObject.GetComponent<midevice>())
							{
								Debug.LogError("midevice:" + remotems[slot].gameObject.GetComponent<midevice>().devicename + ";" + remotems[slot].gameObject.GetComponent<midevice>().catname + ";" + remotems[slot].gameObject.GetComponent<midevice>().deviceid);
							}
						}
						offset += packet.Length;
					}
				}
				// Nothing is sent when no object produced data, which leaves offset at 8.
				if (lenchanged || offset <= 8)
				{
					break;
				}
				try
				{
					Remote.sendtrame(frame);
				}
				catch (Exception)
				{
					// A failed send goes straight to cleanup.
					isremotesession = 7;
				}
				break;
			case 7:
				try
				{
					// Exceptions during close are ignored, so this state always resets to idle and
					// hides the icon.
					if (Remote.sessionopened == false)
					{
						Remote.close();
					}
				}
				catch (Exception)
				{
				}
				isremotesession = 0;
				webicon.SetActive(value: false);
				break;
			}
		}
		// In player mode with the left button up, the split moves 0.05 per tick toward
		// setsplitgoal and snaps to it on reaching or passing it, which ends autosplit. Example:
		// 0.9 toward 1.0 gives 0.95, then 1.0. The manual-change flag is restored around each
		// write so these automatic moves leave it as it was.
		if (playermode && autosplit && Input.GetMouseButton(0) == false)
		{
			if (split.value < setsplitgoal)
			{
				bool changedmanually = splithasbeenchangedmanually;
				split.value += 0.05f;
				if (split.value >= setsplitgoal)
				{
					split.value = setsplitgoal;
					autosplit = false;
				}
				splithasbeenchangedmanually = changedmanually;
			}
			if (split.value > setsplitgoal)
			{
				bool changedmanually = splithasbeenchangedmanually;
				split.value -= 0.05f;
				if (split.value <= setsplitgoal)
				{
					split.value = setsplitgoal;
					autosplit = false;
				}
				splithasbeenchangedmanually = changedmanually;
			}
		}
		// While the simulation runs, display.pleaseinvalidate is raised at most once every 200 ms.
		if (Physics.autoSimulation && lasttimerefreshinrun < Environment.TickCount)
		{
			lasttimerefreshinrun = Environment.TickCount + 200;
			global::display.pleaseinvalidate++;
		}
		processmsgdisplay();
		// The library rises 10 units per tick until poslib passes its height plus 80. If
		// endoverlib is set by then, a hide timer starts. Once hidden and 2 seconds have passed,
		// it sinks 10 units per tick until poslib reaches 0.
		if (showlib)
		{
			RectTransform rt = library.GetComponent<RectTransform>();
			if (poslib < rt.rect.height + 80f)
			{
				poslib += 10f;
				rt.position = new Vector3(rt.position.x, rt.position.y + 10f);
			}
			else if (endoverlib)
			{
				endoverlib = false;
				pleasehidelib = Environment.TickCount;
				showlib = false;
			}
		}
		else if (Environment.TickCount - pleasehidelib > 2000 && poslib > 0f)
		{
			poslib -= 10f;
			if (poslib < 0f)
			{
				poslib = 0f;
			}
			RectTransform rt = library.GetComponent<RectTransform>();
			rt.position = new Vector3(rt.position.x, rt.position.y - 10f);
		}
	}
}
