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
	/// Runs once per physics step. In order: the transition fade, the guest session state machine,
	/// the names and status poll, the join reply, the host session state machine, the split slide,
	/// a redraw throttle and the library slide. Each block is gated by its own flags, so several
	/// can run in the same tick.
	/// </summary>
	private void FixedUpdate()
	{
		GameObject gameObject2;
		if (pleasefadeoffanddestroytransitionma == true)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("transitionma");
			if (gameObject)
			{
				if (gameObject.transform.childCount > 0)
				{
					gameObject2 = gameObject.transform.GetChild(0).gameObject;
					if (gameObject2 == null)
					{
						UnityEngine.Object.Destroy(gameObject);
						pleasefadeoffanddestroytransitionma = false;
					}
					else
					{
						Image component = gameObject2.GetComponent<Image>();
						if (component == null)
						{
							UnityEngine.Object.Destroy(gameObject);
							pleasefadeoffanddestroytransitionma = false;
						}
						else if (component.color.a <= 0f)
						{
							UnityEngine.Object.Destroy(gameObject);
							pleasefadeoffanddestroytransitionma = false;
						}
						else
						{
							// Fades alpha by 0.02 per physics tick, about 50 ticks from opaque. A
							// missing child or Image removes the overlay at once.
							component.color = new Color(component.color.r, component.color.g, component.color.b, component.color.a - 0.02f);
						}
					}
				}
				else
				{
					UnityEngine.Object.Destroy(gameObject);
					pleasefadeoffanddestroytransitionma = false;
				}
			}
			else
			{
				pleasefadeoffanddestroytransitionma = false;
			}
		}
		if (Debug.isDebugBuild && Input.GetKey(KeyCode.F3))
		{
			byte[] array = new byte[128];
			Array.Copy(BitConverter.GetBytes(1431651396), 0, array, 0, 4);
			Array.Copy(BitConverter.GetBytes(Environment.TickCount), 0, array, 4, 4);
			Remote.sendtrame(array);
		}
		// The first tick records the base for offsettick.
		if (notfirst == false)
		{
			offsettick = Environment.TickCount;
			notfirst = true;
		}
		if (multiuserclientconnected > 0)
		{
			int num = multiuserclientconnected;
			switch (num)
			{
			case 1:
				Remote = new remote();
				Remote.connect(remoteclientserver);
				multiuserclientconnected = 2;
				break;
			case 2:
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
				// Runs on every tick while the session is opening, not just once. Each pass
				// rebuilds the arrays and resets the replay clock, so the timing baseline is taken
				// from the last tick before state 5.
				remoteclientms = UnityEngine.Object.FindObjectsOfType<msystem>();
				remoteclientmsdisplayname = new string[remoteclientms.Length];
				remotemsclientstatus = new int[remoteclientms.Length];
				remotemsclientsclient = new int[remoteclientms.Length];
				remoteclientoffsettick = Environment.TickCount;
				remoteclientnotfirst = false;
				string value = "(REMOTE:";
				msystem[] array5 = UnityEngine.Object.FindObjectsOfType<msystem>();
				for (int i = 0; i < array5.Length; i++)
				{
					remotemsclientsclient[i] = -1;
					// Display names containing "(REMOTE:n" tie that object to guest slot n-1. Only
					// the leading digits after the marker are parsed, so "(REMOTE:3)" gives slot
					// 2. Values outside 1..maxremoteclient leave -1.
					int num2 = array5[i].displayname.IndexOf(value);
					if (num2 >= 0)
					{
						string text = array5[i].displayname.Substring(num2 + "(REMOTE:".Length);
						int j;
						for (j = 0; j < text.Length && text[j] >= '0' && text[j] <= '9'; j++)
						{
						}
						text = text.Substring(0, j);
						int result = -1;
						int.TryParse(text, out result);
						if (result > 0 && result <= maxremoteclient)
						{
							remotemsclientsclient[i] = result - 1;
							// Objects that belong to other guests lose all camera, select, move
							// and program rights on this machine.
							if (result != remoteclientslotnum)
							{
								array5[i].playercanattachcamera = false;
								array5[i].playercanselect = false;
								array5[i].playercanmove = false;
								array5[i].playercanusepython = false;
								array5[i].playercanusescratch = false;
							}
						}
					}
				}
				playmodeisrun = true;
				break;
			case 5:
				if (Remote.connected == false)
				{
					multiuserclientconnected = 0;
					webiconclient.SetActive(value: false);
					EasyMessageBox.Show(language.gettranslation("La connexion avec le serveur multi utilisateurs a été interrompue"), null, null, null, false, null, "OK", null, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
					break;
				}
				int k;
				// Only sends when one of the 41 key states differs from the last copy that was
				// sent. The copy is refreshed only after sendtrame returns without throwing, so a
				// failed send is retried on the next tick.
				for (k = 0; k < 41 && keystats.keystat[k] == lastsentekeystats[k]; k++)
				{
				}
				if (k < 41)
				{
					// Frame layout: 4-byte tag, 4-byte session number, 4-byte slot number, 4-byte
					// key count of 41, then the 41 key bytes. That gives 16 + 41 = 57 bytes.
					byte[] array2 = new byte[57];
					Array.Copy(BitConverter.GetBytes(572671061u), 0, array2, 0, 4);
					Array.Copy(BitConverter.GetBytes(remoteclientwssessionnum), 0, array2, 4, 4);
					Array.Copy(BitConverter.GetBytes(remoteclientslotnum), 0, array2, 8, 4);
					Array.Copy(BitConverter.GetBytes(41), 0, array2, 12, 4);
					Array.Copy(keystats.keystat, 0, array2, 16, 41);
					try
					{
						Remote.sendtrame(array2);
						Array.Copy(keystats.keystat, lastsentekeystats, 41);
					}
					catch (Exception)
					{
					}
				}
				int num3 = Environment.TickCount - remoteclientoffsettick;
				int l;
				for (l = 0; l < remote.receivepackets.Count; l++)
				{
					if (remoteclientnotfirst == false)
					{
						remoteclientfirsttimesttamp = remote.receivepackettimestamps[l];
						remoteclientnotfirst = true;
					}
					// Replays received frames on the host's clock. A frame is due once the time
					// elapsed here reaches its host timestamp minus the first timestamp seen, plus
					// remoteclientdeltatime. The loop stops at the first frame that is not yet
					// due.
					if (num3 >= remote.receivepackettimestamps[l] - remoteclientfirsttimesttamp + remoteclientdeltatime)
					{
						break;
					}
				}
				// Only the newest due frame is applied. Every older frame up to index l is dropped
				// unread, so a late guest jumps to the latest state instead of replaying each
				// step.
				if (l < remote.receivepackets.Count)
				{
					int num4 = 16;
					while (num4 < remote.receivepackets[l].Length)
					{
						int num5 = -1;
						int num6 = 0;
						// Each record is a 4-byte slot followed by a 4-byte length and then the
						// payload. Parsing stops when fewer than 8 bytes remain, or when the
						// declared length is negative or runs past the end of the frame.
						if (remote.receivepackets[l].Length - num4 < 8)
						{
							break;
						}
						num5 = BitConverter.ToInt32(remote.receivepackets[l], num4);
						num4 += 4;
						try
						{
							num6 = BitConverter.ToInt32(remote.receivepackets[l], num4);
						}
						catch (Exception)
						{
							break;
						}
						num4 += 4;
						if (num6 < 0 || num6 > remote.receivepackets[l].Length - num4)
						{
							break;
						}
						if (num5 >= 0 && num5 < remoteclientms.Length)
						{
							// The host writes slots in its own FindObjectsOfType order, the same
							// order as the guest's over the same loaded scene.
							byte[] array3 = new byte[num6];
							Array.Copy(remote.receivepackets[l], num4, array3, 0, num6);
							// A zero-length record does not advance the offset. The next pass then
							// reads its payload position as a new header.
							if (num6 > 0)
							{
								remoteclientms[num5]._receivenetworkpacket(array3);
								num4 += num6;
							}
						}
					}
					// l is never negative at this point, so the progress bar and its green colour
					// update once for each applied frame. It cycles through 50 steps, for example
					// cmsgcount 73 gives 23/50 = 0.46.
					if (l >= 0)
					{
						displaywebphases.value = cmsgcount % 50 / 50f;
						displaywebphases.value = cmsgcount % 50 / 50f;
						ColorBlock colors = displaywebphases.colors;
						colors.disabledColor = new Color(0f, 1f, 0f);
						displaywebphases.colors = colors;
						cmsgcount++;
					}
					// Removes indexes l down to 0, newest first, so the two parallel lists stay
					// aligned while they shrink.
					while (l >= 0)
					{
						remote.receivepackets.RemoveAt(l);
						remote.receivepackettimestamps.RemoveAt(l);
						l--;
					}
				}
				break;
			}
			// Reports the guest's state to the server once per second while any guest state is
			// active, including while connecting.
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
			if (xyz.answer31.Length >= 5 && !(xyz.answer31.Substring(0, 5) != "*OKI*"))
			{
				if (remoteclientms != null)
				{
					// The reply is "*OKI*" followed by '$'-separated entries. The last piece after
					// the final '$' is not counted, hence Length - 1. Each entry is "status*name",
					// and entry m maps to guest slot m.
					string[] array4 = xyz.answer31.Substring(5).Split('$');
					int num8 = Math.Min(remoteclientms.Length, array4.Length - 1);
					for (int m = 0; m < num8; m++)
					{
						string[] array5 = array4[m].Split('*');
						if (array5.Length <= 1)
						{
							continue;
						}
						for (int n = 0; n < remoteclientms.Length; n++)
						{
							if (remotemsclientsclient[n] == m)
							{
								remoteclientmsdisplayname[n] = array5[1];
								int.TryParse(array5[0], out remotemsclientstatus[n]);
							}
						}
					}
				}
			}
		}
		if (waitformultiusersessionconnection && xyz.phase29 == 3)
		{
			waitformultiusersessionconnection = false;
			xyz.phase29 = 0;
			if (xyz.answer29.Length >= 5 && xyz.answer29.Substring(0, 5) == "*OKI*")
			{
				string text2 = xyz.answer29.Substring(5);
				string[] array6 = text2.Split('*');
				// Expects slot*server*session*hex project. The hex is decoded two characters per
				// byte, so "0A1F" gives two bytes, 10 and 31.
				if (array6.Length >= 4)
				{
					remoteclientslot = array6[0];
					remoteclientslotnum = 0;
					int.TryParse(remoteclientslot, out remoteclientslotnum);
					remoteclientserver = array6[1];
					remoteclientwssession = array6[2];
					remoteclientwssessionnum = 0;
					int.TryParse(remoteclientwssession, out remoteclientwssessionnum);
					loadbuffer = new byte[array6[3].Length / 2];
					int length = array6[3].Length;
					for (int num9 = 0; num9 < length; num9 += 2)
					{
						byte b = 0;
						b = Convert.ToByte(array6[3].Substring(num9, 2), 16);
						loadbuffer[num9 / 2] = b;
					}
					// The connection proceeds even when the project fails to parse. Only a
					// successful parse defers loading, and guest state 2 waits until
					// pleaseloaddefered is back to 0.
					if (bytestoproject(loadbuffer, ref customdevicesids, ref mediasids, true) != 0)
					{
						loadbuffer = new byte[0];
						showmsg(msgs[MSG_LOADERR], 2f, "");
					}
					else
					{
						pleaseloaddefered = 1;
					}
					multiuserclientconnected = 1;
					lasttimeremoteclient = Environment.TickCount;
					webiconclient.SetActive(value: true);
					playeronlyloadbutton.SetActive(value: false);
				}
				else
				{
					webiconclient.SetActive(value: false);
					EasyMessageBox.Show(language.gettranslation("Impossible de rejoindre la session multi utilisateurs:") + " " + text2, null, null, null, false, null, "Ok", delegate
					{
						quit();
					}, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
					showmsg(msgs[MSG_LOADERR], 2f, "");
				}
			}
			else
			{
				webiconclient.SetActive(value: false);
				string arg = ((xyz.answer29.Length < 5 || !(xyz.answer29.Substring(0, 5) == "*NO4*")) ? xyz.answer29 : language.gettranslation("le nombre maximum d'utilisateurs est déjà atteint"));
				EasyMessageBox.Show(language.gettranslation("Impossible de rejoindre la session multi utilisateurs:") + " " + arg, null, null, null, false, null, "Ok", delegate
				{
					quit();
				}, null, null, null, null, null, null, null, null, false, null, null, null, Buttons.Button1, InAnimationTypes.Popup, null, null, OutAnimationTypes.None, null, MessageLayout.Horizontal, MultipleCallBehaviours.ShowNewInstance, DragTypes.TitleOnly, MessageMenuFontSizeTypes.NotScalable);
				showmsg(msgs[MSG_LOADERR], 2f, "");
			}
		}
		if (isremotesession > 0)
		{
			int num = isremotesession;
			switch (num)
			{
			case 1:
				if (Physics.autoSimulation && xyz.phase28 == 3)
				{
					xyz.phase28 = 0;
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
				// answer28 already had "*OKI*" checked in state 1, so the text after the first 5
				// characters is the numeric session id.
				int.TryParse(xyz.answer28.Substring(5), out remotesessionid);
				Remote.commitwebrtc();
				xyz.updatemasterremotesession(remotesessionid.ToString(), "1", Remote.wssessionid.ToString());
				string code = "";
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
					if (xyz.answer30.Length >= 5 && !(xyz.answer30.Substring(0, 5) != "*OKI*"))
					{
						// Host entries are "status*progversion*name". Entries with two or fewer
						// fields are skipped completely.
						string[] array5 = xyz.answer30.Substring(5).Split('$');
						int num10 = Math.Min(remotems.Length, array5.Length - 1);
						for (int m = 0; m < num10; m++)
						{
							string[] array2 = array5[m].Split('*');
							if (array2.Length <= 2)
							{
								continue;
							}
							for (int i = 0; i < remotems.Length; i++)
							{
								if (remotemsclients[i] != m)
								{
									continue;
								}
								remotemsdisplayname[i] = array2[2];
								int result2 = 0;
								int.TryParse(array2[0], out result2);
								if (result2 != remotemsstatus[i])
								{
									// Status 0 means the guest left. Its object gets its initial
									// program back, and the server is told that slot is free.
									if (result2 == 0)
									{
										List<GameObject> list = new List<GameObject>();
										list.Add(remotems[i].gameObject);
										bytestoprogram(remotemsinitialprog[i], list);
										interpretor component = remotems[i].gameObject.GetComponent<interpretor>();
										if ((bool)component)
										{
											iseditor.iS_fixoptions(ref component.myiS, remotems[i].gameObject);
										}
										Remote.clientisdeconnected(m);
									}
									switch (result2)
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
									remotemsstatus[i] = result2;
								}
							}
							int result3 = -1;
							int.TryParse(array2[1], out result3);
							// Only one client program is fetched at a time. A newer version is
							// requested only while phase32 is idle, and curslot32 records which
							// slot the result at phase32 == 4 belongs to.
							if (result3 <= remotemsprogchanged[m] || xyz.phase32 != 0)
							{
								continue;
							}
							curslot32 = m;
							remotemsprogchanged[m] = result3;
							xyz xyz2 = xyz;
							string mastersessionid = remotesessionid.ToString();
							int num11 = m + 1;
							xyz2.talsaromastergetclientprog(mastersessionid, num11.ToString());
						}
					}
				}
				if (Environment.TickCount - lasttimeremotemaster > 1000)
				{
					lasttimeremotemaster = Environment.TickCount;
					xyz.updatemasterremotesession(remotesessionid.ToString(), "1", Remote.wssessionid.ToString());
				}
				// Stopping the simulation ends hosting. The server is told status "2" and the
				// session is closed, and teardown happens in state 7.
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
				if (Environment.TickCount - remotelasttick <= remoterefresfrate)
				{
					break;
				}
				remotelasttick = Environment.TickCount;
				int num12 = 0;
				int[] array4 = new int[remotems.Length];
				int slot;
				// The size counts each non-empty slot's payload plus an 8-byte header. Once the
				// running total is above 0, every later slot also adds 8 even if it is empty, so
				// the buffer can be larger than what is written.
				for (slot = 0; slot < remotems.Length; slot++)
				{
					array4[slot] = remotems[slot]._getnetworkpacketlen(true);
					num12 += array4[slot];
					if (num12 > 0)
					{
						num12 += 8;
					}
				}
				byte[] array7 = new byte[num12 + 8];
				int num13 = Environment.TickCount - remoteoffsettick;
				// The frame is a 4-byte tag plus 4 bytes of milliseconds since hosting began. That
				// time value is what the guests pace their replay against.
				Array.Copy(BitConverter.GetBytes(287458389u), 0, array7, 0, 4);
				Array.Copy(BitConverter.GetBytes(num13), 0, array7, 4, 4);
				int num14 = 8;
				bool lenchanged = false;
				for (slot = 0; slot < remotems.Length; slot++)
				{
					if (array4[slot] <= 0)
					{
						continue;
					}
					byte[] array8 = remotems[slot]._getnetworkpacket();
					// If a packet's size differs from the size measured a moment earlier, the
					// whole frame is dropped so a short buffer is never written.
					if (array8.Length != array4[slot])
					{
						Debug.LogError("packet len has changed: retrying, skiping frame");
						lenchanged = true;
						break;
					}
					if (array8 != null && array8.Length != 0)
					{
						Array.Copy(BitConverter.GetBytes(slot), 0, array7, num14, 4);
						num14 += 4;
						Array.Copy(BitConverter.GetBytes(array8.Length), 0, array7, num14, 4);
						num14 += 4;
						try
						{
							Array.Copy(array8, 0, array7, num14, array8.Length);
						}
						catch (Exception message)
						{
							Debug.LogError(message.Message);
							Debug.LogError(remotems[slot].gameObject.name);
							if ((bool)remotems[slot].gameObject.GetComponent<msystem>())
							{
								Debug.LogError("msystem:" + remotems[slot].gameObject.GetComponent<msystem>().internalname + ";" + remotems[slot].gameObject.GetComponent<msystem>().displayname);
							}
							if ((bool)remotems[slot].gameObject.GetComponent<midevice>())
							{
								Debug.LogError("midevice:" + remotems[slot].gameObject.GetComponent<midevice>().devicename + ";" + remotems[slot].gameObject.GetComponent<midevice>().catname + ";" + remotems[slot].gameObject.GetComponent<midevice>().deviceid);
							}
						}
						num14 += array8.Length;
					}
				}
				// Nothing is sent when the frame has only its 8-byte header.
				if (lenchanged || num14 <= 8)
				{
					break;
				}
				try
				{
					Remote.sendtrame(array7);
				}
				catch (Exception)
				{
					isremotesession = 7;
				}
				break;
			case 7:
				try
				{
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
		if (playermode && autosplit && Input.GetMouseButton(0) == false)
		{
			if (split.value < setsplitgoal)
			{
				// Moving split.value may set splithasbeenchangedmanually through the slider's
				// handler. Restoring the saved value keeps this automatic slide from counting as a
				// user change.
				bool num15 = splithasbeenchangedmanually;
				split.value += 0.05f;
				// Steps 0.05 per tick and snaps to the goal on arrival, which also ends the slide.
				if (split.value >= setsplitgoal)
				{
					split.value = setsplitgoal;
					autosplit = false;
				}
				splithasbeenchangedmanually = num15;
			}
			if (split.value > setsplitgoal)
			{
				bool num16 = splithasbeenchangedmanually;
				split.value -= 0.05f;
				if (split.value <= setsplitgoal)
				{
					split.value = setsplitgoal;
					autosplit = false;
				}
				splithasbeenchangedmanually = num16;
			}
		}
		// While the simulation runs, the display is invalidated at most once every 200 ms.
		if (Physics.autoSimulation && lasttimerefreshinrun < Environment.TickCount)
		{
			lasttimerefreshinrun = Environment.TickCount + 200;
			global::display.pleaseinvalidate++;
		}
		processmsgdisplay();
		if (showlib)
		{
			RectTransform component2 = library.GetComponent<RectTransform>();
			_ = Environment.TickCount;
			// Slides the library up 10 units per tick until it has moved its own height plus 80.
			// After that, endoverlib starts the hide countdown.
			if (poslib < component2.rect.height + 80f)
			{
				poslib += 10f;
				component2.position = new Vector3(component2.position.x, component2.position.y + 10f);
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
			RectTransform component3 = library.GetComponent<RectTransform>();
			component3.position = new Vector3(component3.position.x, component3.position.y - 10f);
		}
	}
}
