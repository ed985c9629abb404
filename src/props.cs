/*
 * Builds an inspector panel for one selected object and writes edits back to that object's
 * components through reflection. inspect() takes a prop array from an msubsystem, creates one
 * group header for each run of props that share a component type and one editor row per prop,
 * wires the widget callbacks and tags each widget's subprop with its prop index; refresh() then
 * copies the current values into the widgets. The on*change handlers go the other way: they find
 * the prop through subprop.propnum, look for a property and then a field named propertyname, write
 * the value, refresh every msubsystem and raise talsarodeviceeditor.pleasesetchange. currentprops,
 * currentUIs and groups are filled in the same order, and freezerefresh stops handlers from acting
 * while inspect fills widgets. Floats are read and written with a '.' decimal separator, and some
 * Vector3 rows are shown divided by ten.
 */
using RLD;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Quaternion = UnityEngine.Quaternion;

public partial class props : MonoBehaviour
{
	/// <summary>
	/// Row prefabs, indexed by prop.prefabindex; a row's uiprop exposes the IFs, DDs, TGs and IMs
	/// widget arrays that refresh and the handlers read by index.
	/// </summary>
	public GameObject[] editprefabs;
	/// <summary>
	/// Parent of every header and row; clearinspector destroys its children but keeps it.
	/// </summary>
	public GameObject content;
	prop[] currentprops; //the groups and the props
	/// <summary>
	/// One row object per entry of currentprops, at the same index, so currentUIs[i] shows
	/// currentprops[i].
	/// </summary>
	List<GameObject> currentUIs = new List<GameObject>();
	/// <summary>
	/// One header per run of consecutive props with the same type; refresh steps through it with
	/// groupnum in the order inspect added them.
	/// </summary>
	List<GameObject> groups = new List<GameObject>();
	/// <summary>
	/// Nesting counter; refresh returns at once while it is above zero, and every exit from refresh
	/// decrements it.
	/// </summary>
	int inrefresh;

	/// <summary>
	/// Raised by inspect and by each handler while they work; a handler that sees it set returns
	/// without acting, so value-changed callbacks fired by refresh during inspect do nothing.
	/// </summary>
	public bool freezerefresh;
	/// <summary>
	/// Editor whose pushundo() each handler calls before it touches a component.
	/// </summary>
	public talsarodeviceeditor MDE;

	CultureInfo customCulture; //for parsing and exporting floats with a '.' decimal separator

	/// <summary>
	/// Converts a stored value to display text divided by ten with four decimals, e.g. 12.5 gives
	/// "1.2500".
	/// </summary>
	string topos(float f)
	{
		return (f / 10f).ToString("0.0000", customCulture);
	}

	/// <summary>
	/// Inverse of topos: "1.25" gives 12.5. Text that does not parse leaves res at 0, so an empty
	/// or invalid field writes 0.
	/// </summary>
	float frompos(string s)
	{
		float res = 0;
		try
		{
			res = float.Parse(s, customCulture);
			res *= 10;
		}
		catch (System.Exception e) { }
		return res;
	}

	/// <summary>
	/// Parses without scaling; invalid or empty text yields 0 because the exception is swallowed.
	/// </summary>
	float from(string s)
	{
		float res = 0;
		try
		{
			res = float.Parse(s, customCulture);
		}
		catch (System.Exception e) { }
		return res;
	}

	/// <summary>
	/// Four-decimal text with a '.' separator, e.g. 3 gives "3.0000".
	/// </summary>
	string to(float f)
	{
		return f.ToString("0.0000", customCulture);
	}

	/// <summary>
	/// Walks currentprops in order, finds the matching property or else field on the live component
	/// and writes its value into that prop's row widgets. Each row is shown or hidden from the
	/// opened state of the header above it. Called at the end of inspect, after a header toggles
	/// and from Update when pleaserefresh counts down.
	/// </summary>
	public void refresh()
	{
		//refresh the UIs from c# to UIs
		if (inrefresh > 0) return;
		inrefresh++;
		int i;
		int j;
		// typeof(int) is a starting value no component type equals, so the first prop opens group
		// 0, matching the same start value in inspect.
		Type lasttype = typeof(int);
		int groupnum=0;
		// Carries the current header's opened state to every row under it until the type changes.
		bool open = false;
		for (i = 0; i < currentprops.Length; i++)
		{
			if (currentprops[i].type != lasttype)
			{
				lasttype = currentprops[i].type;
				// groupnum advances exactly where inspect created a header, so groups[groupnum] is
				// this run's header.
				inspectorgroup ig = groups[groupnum].GetComponent<inspectorgroup>();
				if(ig)
				{
					open = ig.opened;
				}
				groupnum++;
			}
			// Live component instance to read; null when the object no longer has that component.
			var c = currentprops[i].go.GetComponent(currentprops[i].type);
			// Public properties are searched first; when none matches, the loop ends with j equal
			// to properties.Length, which selects the field search below.
			var properties = currentprops[i].type.GetProperties();
			for (j = 0;j< properties.Length;j++)
			{
				if(properties[j].Name == currentprops[i].propertyname)
				{
					GameObject go = currentUIs[i];
					go.SetActive(open);
					if (!go) break;
					if (!c) break;
					uiprop ui = go.GetComponent<uiprop>();
					if (!ui) break;
					// Row titles follow the current language each time, so a language switch shows
					// after the next refresh.
					ui.title.text = language.newlang == "fr"? currentprops[i].name_fr: currentprops[i].name_en;
					// Dispatch on the member's type name: Int32 is shown as a dropdown index,
					// Boolean as a toggle, Color32 as an image tint, Single and String in one
					// input field, Vector3 and Quaternion in three.
					switch (properties[j].PropertyType.Name)
					{
						case "Color32":
							Color32 c1 = (Color32)properties[j].GetValue(c);
							ui.IMs[0].color = c1;
							break;
						case "Boolean":
							bool b1 = (bool)properties[j].GetValue(c);
							ui.TGs[0].isOn = b1;
							break;
						case "Single":
							float f3 = (float)properties[j].GetValue(c);
							ui.IFs[0].text = to(f3);
							break;
						case "Int32":
							int i3 = (int)properties[j].GetValue(c);
							ui.DDs[0].value = i3;
							break;
						case "String":
							string s3 = (string)properties[j].GetValue(c);
							ui.IFs[0].text = s3;
							break;
						case "Vector3":
							// Bits of special pick the pos, size and exsize treatments; onifchange
							// reads the same bits, so both directions agree on scaling.
							bool pos = (currentprops[i].special & 0x0001)!=0;
							bool size = (currentprops[i].special & 0x0002)!=0;
							bool exsize = (currentprops[i].special & 0x0008)!=0;
							Vector3 v3 = (Vector3)properties[j].GetValue(c);
							// A size row shows the Renderer's measured bounds, not the stored
							// vector; onifchange turns an edited size back into a scale.
							if(size)
							{
								//get bounding box ignoring rotation
								var rot = currentprops[i].go.transform.rotation;
								currentprops[i].go.transform.rotation = new Quaternion(0, 0, 0, 0);
								Renderer rd = currentprops[i].go.GetComponent<Renderer>();
								// With no Renderer the rotation is put back and refresh stops
								// here, leaving this and all later rows with their old text.
								if(rd == null)
								{
									currentprops[i].go.transform.rotation = rot;
									inrefresh--;
									return;
								}
								v3 = rd.bounds.size;
								// Rotation is restored before any other code runs, so the object
								// is only briefly changed.
								currentprops[i].go.transform.rotation = rot;
							}
							// Raw values for exsize rows and for pos rows that are not size rows;
							// every other Vector3 row goes through topos. Example: bounds x of 2.5
							// on a size row shows "0.2500", while x of 2.5 on a plain pos row
							// shows "2.5000".
							if(exsize || (pos && !size))
							{
								ui.IFs[0].text = to(v3.x);
								ui.IFs[1].text = to(v3.y);
								ui.IFs[2].text = to(v3.z);
							}
							else
							{
								ui.IFs[0].text = topos(v3.x);
								ui.IFs[1].text = topos(v3.y);
								ui.IFs[2].text = topos(v3.z);
							}
							break;
						case "Quaternion":
							// Shown as Unity euler angles in degrees, which Unity reports in the
							// range 0 to 360.
							Quaternion q = (Quaternion)properties[j].GetValue(c);
							Vector3 v = q.eulerAngles;
							ui.IFs[0].text = to(v.x);
							ui.IFs[1].text = to(v.y);
							ui.IFs[2].text = to(v.z);
							break;
						default:
							break;
					}
					break;
				}
			}
			//if we didn't find the property, search in fields
			if(j==properties.Length)
			{
				var fields = currentprops[i].type.GetFields();
				for (j = 0; j < fields.Length; j++)
				{
					if (fields[j].Name == currentprops[i].propertyname)
					{
						GameObject go = currentUIs[i];
						go.SetActive(open);
						if (!go) break;
						if (!c) break;
						uiprop ui = go.GetComponent<uiprop>();
						if (!ui) break;
						ui.title.text = language.newlang == "fr" ? currentprops[i].name_fr : currentprops[i].name_en;
						switch (fields[j].FieldType.Name)
						{
							case "Color32":
								Color32 c1 = (Color32)fields[j].GetValue(c);
								// The field path checks each widget array before indexing, so a
								// row prefab without the expected widget is skipped instead of
								// throwing.
								if (ui.IMs.Length == 0) break;
								ui.IMs[0].color = c1;
								break;
							case "Boolean":
								object b1 = fields[j].GetValue(c);
								if (ui.TGs.Length == 0) break;
								ui.TGs[0].isOn = (bool)b1;
								break;
							case "Single":
								float f3 = (float)fields[j].GetValue(c);
								if (ui.IFs.Length == 0) break;
								ui.IFs[0].text = to(f3);
								break;
							case "Int32":
								int i3 = (int)fields[j].GetValue(c);
								if (ui.DDs.Length == 0) break;
								ui.DDs[0].value = i3;
								break;
							case "String":
								string s3 = (string)fields[j].GetValue(c);
								if (ui.IFs.Length == 0) break;
								ui.IFs[0].text = s3;
								break;
							case "Vector3":
								bool pos = (currentprops[i].special & 0x0001) != 0;
								bool size = (currentprops[i].special & 0x0002) != 0;
								bool exsize = (currentprops[i].special & 0x0008) != 0;
								Vector3 v3 = (Vector3)fields[j].GetValue(c);
								if (size)
								{
									//get bounding box ignoring rotation
									var rot = currentprops[i].go.transform.rotation;
									currentprops[i].go.transform.rotation = new Quaternion(0, 0, 0, 0);
									Renderer rd = currentprops[i].go.GetComponent<Renderer>();
									if (rd == null)
									{
										currentprops[i].go.transform.rotation = rot;
										inrefresh--;
										return;
									}
									v3 = rd.bounds.size;
									currentprops[i].go.transform.rotation = rot;
								}
								// Vector3 and Quaternion rows need at least three input fields;
								// otherwise nothing is written.
								if (ui.IFs.Length <= 2) break;
								if (exsize || (pos && !size))
								{
									ui.IFs[0].text = to(v3.x);
									ui.IFs[1].text = to(v3.y);
									ui.IFs[2].text = to(v3.z);
								}
								else
								{
									ui.IFs[0].text = topos(v3.x);
									ui.IFs[1].text = topos(v3.y);
									ui.IFs[2].text = topos(v3.z);
								}
								break;
							case "Quaternion":
								Quaternion q = (Quaternion)fields[j].GetValue(c);
								Vector3 v = q.eulerAngles;
								if (ui.IFs.Length <= 2) break;
								ui.IFs[0].text = to(v.x);
								ui.IFs[1].text = to(v.y);
								ui.IFs[2].text = to(v.z);
								break;
							default:
								break;
						}
						break;
					}
				}
				//this means we didn't find the right property/field
				if (j == fields.Length)
				{ 
					Debug.LogError("Can't find propertyinfo nor fieldinfo " +currentprops[i].propertyname+ " in "+ currentprops[i].type.ToString());
				}
            }
		}
		inrefresh--;
	}

	/// <summary>
	/// Depth-first, last child first, so removing children never disturbs the indices still to
	/// visit; with selfdestoy false the root object survives.
	/// </summary>
	void destroychilds(GameObject o, bool selfdestoy)
	{
		for (int i = o.transform.childCount - 1; i >= 0; i--)
		{
			destroychilds(o.transform.GetChild(i).gameObject, true);
		}
		if (selfdestoy)
			Destroy(o);
	}

	/// <summary>
	/// Describes one editable row: which component on which object, which member, its labels, its
	/// row prefab, and flags that change how it is shown and edited.
	/// </summary>
	public struct prop
	{
		public GameObject go; //to take a component of that go
		public Type type; //the type of the component to inspect/modify
		public string propertyname; //the name of the property
		public string fieldname; //the name of field
		public string name_fr; //name in fr
		public string name_en; //name in en
		/// <summary>
		/// Index into editprefabs for this row's widget layout.
		/// </summary>
		public int prefabindex; //prefab index
		public uint special; //special flags
		public int linkedpropindex; //if we have linked prop index and we change this field we need to refresh
		public string options; //options for dropdown, separated by ';'
	};

	//wipeout the inspector
	public void clearinspector()
	{
		// Only the children of content go; the panel container itself stays.
		destroychilds(content, false);
		// currentprops becomes null, which turns off Tab navigation in Update until the next
		// inspect.
		currentprops = null;
		currentUIs = new List<GameObject>();
		groups = new List<GameObject>();
	}

	/// <summary>
	/// Header button callback: the selected object is the button, and the inspectorgroup sits on
	/// its parent. After the toggle, refresh shows or hides the rows under that header.
	/// </summary>
	public void ongroupopenclose()
	{
		GameObject go = EventSystem.current.currentSelectedGameObject;
		if (go)
		{
			inspectorgroup ins = go.transform.parent.gameObject.GetComponent<inspectorgroup>();
			if(ins)
			{
				ins.toggle();
				refresh();
			}
		}
	}

	/// <summary>
	/// Toggle callback: writes the selected toggle's isOn into the bool member named by its prop,
	/// then refreshes every msubsystem. pushundo runs before the write so the undo state holds the
	/// old value.
	/// </summary>
	public void ontgchange()
	{
		if (freezerefresh) return;
		freezerefresh = true;
		MDE.pushundo();
		GameObject go = EventSystem.current.currentSelectedGameObject;
		if (go)
		{
			var toggle = go.GetComponent<Toggle>();
			if (toggle)
			{
				bool b = toggle.isOn;
				// subprop.propnum, set in inspect, links the widget back to its currentprops
				// entry.
				subprop s = go.GetComponent<subprop>();
				if (s)
				{
					int id = s.id;
					int propindex = s.propnum;
					var c = currentprops[propindex].go.GetComponent(currentprops[propindex].type);
					var properties = currentprops[propindex].type.GetProperties();
					int j;
					for (j = 0; j < properties.Length; j++)
					{
						if (properties[j].Name == currentprops[propindex].propertyname)
						{
							GameObject uigo = currentUIs[propindex];
							if (!uigo) break;
							if (!c) break;
							uiprop ui = uigo.GetComponent<uiprop>();
							if (!ui) break;
							List<GameObject> childstomove = new List<GameObject>();
							ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
							switch (properties[j].PropertyType.Name)
							{
								case "Boolean":
									if (properties[j].GetValue(c) != (object)b)
									{
										// The bool is written through reflection onto the live
										// component c.
										properties[j].SetValue(c, b);
									}
									break;
								default:
									break;
							}
							break;
						}
					}

					//if we didn't find the property, search in fields
					if (j == properties.Length)
					{
						var fields = currentprops[propindex].type.GetFields();
						for (j = 0; j < fields.Length; j++)
						{
							if (fields[j].Name == currentprops[propindex].propertyname)
							{
								GameObject uigo = currentUIs[propindex];
								if (!uigo) break;
								if (!c) break;
								uiprop ui = uigo.GetComponent<uiprop>();
								if (!ui) break;
								List<GameObject> childstomove = new List<GameObject>();
								ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
								switch (fields[j].FieldType.Name)
								{
									case "Boolean":
										if (fields[j].GetValue(c) != (object)b)
										{
											fields[j].SetValue(c, b);
										}
										break;
									default:
										break;
								}
								break;
							}
						}
					}
				}
			}
		}
		// Every msubsystem in the editor refreshes after any toggle event, whether or not a value
		// was written.
		for (int i = 0; i < talsarodeviceeditor.mdevices.Count; i++)
		{
			var sub = talsarodeviceeditor.mdevices[i].o.GetComponent<msubsystem>();
			if (sub)
			{
				sub.refresh();
			}
		}
		// Signals the editor that the device changed; this flag is set after each handled event.
		talsarodeviceeditor.pleasesetchange = true;
		freezerefresh = false;
	}

	/// <summary>
	/// Dropdown callback: writes the chosen option index into the Int32 member named by the prop,
	/// the reverse of refresh showing the int as the dropdown value.
	/// </summary>
	public void onddchange()
	{
		if (freezerefresh) return;
		freezerefresh = true;
		MDE.pushundo();
		GameObject go = EventSystem.current.currentSelectedGameObject;
		if (go)
		{
			Dropdown ddwn = null;
			// The selected object can be a child of the dropdown, such as an item of its open
			// list, so parents are climbed until a Dropdown is found or the root is reached.
			while (go)
			{
				ddwn = go.GetComponent<Dropdown>();
				if (ddwn != null || go.transform.parent==null) break;
				go = go.transform.parent.gameObject;
			}
			if (ddwn)
			{
				// The option index maps directly to the int; inspect adds the options in the order
				// of the prop's options string.
				int newvalue = ddwn.value;
				// subprop is read from the object where the climb stopped, the Dropdown itself
				// when one was found.
				subprop s = go.GetComponent<subprop>();
				if (s)
				{
					int id = s.id;
					int propindex = s.propnum;
					var c = currentprops[propindex].go.GetComponent(currentprops[propindex].type);
					var properties = currentprops[propindex].type.GetProperties();
					int j;
					for (j = 0; j < properties.Length; j++)
					{
						if (properties[j].Name == currentprops[propindex].propertyname)
						{
							GameObject uigo = currentUIs[propindex];
							if (!uigo) break;
							if (!c) break;
							uiprop ui = uigo.GetComponent<uiprop>();
							if (!ui) break;
							List<GameObject> childstomove = new List<GameObject>();
							ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
							switch (properties[j].PropertyType.Name)
							{
								case "Int32":
									if (properties[j].GetValue(c) != (object)newvalue)
									{
										properties[j].SetValue(c, newvalue);
									}
									break;
								default:
									break;
							}
							break;
						}
					}

					//if we didn't find the property, search in fields
					if (j == properties.Length)
					{
						var fields = currentprops[propindex].type.GetFields();
						for (j = 0; j < fields.Length; j++)
						{
							if (fields[j].Name == currentprops[propindex].propertyname)
							{
								GameObject uigo = currentUIs[propindex];
								if (!uigo) break;
								if (!c) break;
								uiprop ui = uigo.GetComponent<uiprop>();
								if (!ui) break;
								List<GameObject> childstomove = new List<GameObject>();
								ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
								switch (fields[j].FieldType.Name)
								{
									case "Int32":
										if (fields[j].GetValue(c) != (object)newvalue)
										{
											fields[j].SetValue(c, newvalue);
										}
										break;
									default:
										break;
								}
								break;
							}
						}
					}
				}
			}
		}
		for (int i = 0; i < talsarodeviceeditor.mdevices.Count; i++)
		{
			var sub = talsarodeviceeditor.mdevices[i].o.GetComponent<msubsystem>();
			if (sub)
			{
				sub.refresh();
			}
		}
		talsarodeviceeditor.pleasesetchange = true;
		freezerefresh = false;
	}

	/// <summary>
	/// Color callback: receives the chosen color and the Image that displays it, rather than
	/// reading the event system's selection, and writes a Color32 member of the prop.
	/// </summary>
	public void oncolorchange(Color32 col, Image IM)
	{
		//change a color property
		if (freezerefresh) return;
		freezerefresh = true;
		MDE.pushundo();
		GameObject go = IM.gameObject;
		if (go && IM)
		{
			// The property path writes this value, the Image's current tint.
			var c0 = (Color32)IM.color;
			subprop s = go.GetComponent<subprop>();
			if (s)
			{
				int id = s.id;
				int propindex = s.propnum;
				var c = currentprops[propindex].go.GetComponent(currentprops[propindex].type);
				var properties = currentprops[propindex].type.GetProperties();
				int j;
				for (j = 0; j < properties.Length; j++)
				{
					if (properties[j].Name == currentprops[propindex].propertyname)
					{
						GameObject uigo = currentUIs[propindex];
						if (!uigo) break;
						if (!c) break;
						uiprop ui = uigo.GetComponent<uiprop>();
						if (!ui) break;
						List<GameObject> childstomove = new List<GameObject>();
						ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
						switch (properties[j].PropertyType.Name)
						{
							case "Color32":
								if (properties[j].GetValue(c) != (object)c0)
								{
									properties[j].SetValue(c, c0);
								}
								break;
							default:
								break;
						}
						break;
					}
				}

				//if we didn't find the property, search in fields
				if (j == properties.Length)
				{
					var fields = currentprops[propindex].type.GetFields();
					for (j = 0; j < fields.Length; j++)
					{
						if (fields[j].Name == currentprops[propindex].propertyname)
						{
							GameObject uigo = currentUIs[propindex];
							if (!uigo) break;
							if (!c) break;
							uiprop ui = uigo.GetComponent<uiprop>();
							if (!ui) break;
							List<GameObject> childstomove = new List<GameObject>();
							ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
							switch (fields[j].FieldType.Name)
							{
								case "Color32":
									if (fields[j].GetValue(c) != (object)c0)
									{
										fields[j].SetValue(c, col);
									}
									break;
								default:
									break;
							}
							break;
						}
					}
				}
			}
		}
		// All msubsystem objects refresh after a color edit, as in the other handlers.
		for (int i = 0; i < talsarodeviceeditor.mdevices.Count; i++)
		{
			var sub = talsarodeviceeditor.mdevices[i].o.GetComponent<msubsystem>();
			if (sub)
			{
				sub.refresh();
			}
		}
		talsarodeviceeditor.pleasesetchange = true;
		freezerefresh = false;
	}

	/// <summary>
	/// Input-field callback: parses the selected field's text and writes a float, string, one axis
	/// of a Quaternion, or one axis of a Vector3 to the prop's member. Vector3 rows may be rescaled
	/// by ten, checked for positivity, or turned from a desired size into a scale.
	/// </summary>
	public void onifchange()
	{
		//change a field from the uis
		if (freezerefresh) return;
		freezerefresh = true;
		MDE.pushundo();
		GameObject go = EventSystem.current.currentSelectedGameObject;
		if (go)
		{
			var iff = go.GetComponent<InputField>();
			if (iff)
			{
				var t1 = iff.GetComponentInChildren<Text>();
				// Resets the text colour that a rejected pos value turned red.
				if (t1) t1.color = Color.black;
				string s2 = iff.text;
				subprop s = go.GetComponent<subprop>();
				if (s)
				{
					// id picks the axis of a three-field row: 0 for x, 1 for y, 2 for z.
					int id = s.id;
					int propindex = s.propnum;
					var c = currentprops[propindex].go.GetComponent(currentprops[propindex].type);
					var properties = currentprops[propindex].type.GetProperties();
					int j;
					for (j = 0;j< properties.Length;j++)
					{
						if(properties[j].Name == currentprops[propindex].propertyname)
						{
							GameObject uigo = currentUIs[propindex];
							if (!uigo) break;
							if (!c) break;
							uiprop ui = uigo.GetComponent<uiprop>();
							if (!ui) break;
							List<GameObject> childstomove = new List<GameObject>();
							ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
							bool pos = (currentprops[propindex].special & 0x0001) != 0;
							bool size = (currentprops[propindex].special & 0x0002) != 0;
							bool exsize = (currentprops[propindex].special & 0x0008) != 0;
							Renderer rd=null;
							if (size)
							{
								rd = currentprops[propindex].go.GetComponent<Renderer>();
							}
							// For pos rows, children without a wouldbescaled component are taken
							// off this object before the write and put back after, so a change to
							// this object's vector does not carry them along.
							if (pos)
							{
								for (int ii = 0; ii < currentprops[propindex].go.transform.childCount; ii++)
								{
									if(!currentprops[propindex].go.transform.GetChild(ii).gameObject.GetComponent<wouldbescaled>())
									{
										childstomove.Add(currentprops[propindex].go.transform.GetChild(ii).gameObject);
									}
								}
								// Detaching is done after collecting so the collecting loop's
								// child indices stay valid.
								for (int ii = childstomove.Count-1; ii >= 0; ii--)
								{
									childstomove[ii].transform.SetParent(null);
								}
							}
							switch (properties[j].PropertyType.Name)
							{
								case "Quaternion":
									Quaternion q = (Quaternion)properties[j].GetValue(c);
									Vector3 v = q.eulerAngles;
									switch (id)
									{
										case 0:
											v.x = from(s2);
											break;
										case 1:
											v.y = from(s2);
											break;
										case 2:
											v.z = from(s2);
											break;
									}
									// The edited axis comes from the text, the other two from the
									// current eulerAngles, and the rotation is rebuilt from all
									// three.
									q = Quaternion.Euler(v);
									if (properties[j].GetValue(c) != (object)q)
									{
										properties[j].SetValue(c, q);
									}
									break;
								case "Single":
									// Unparsable text stores 0.
									properties[j].SetValue(c, from(s2));
									break;
								case "String":
									properties[j].SetValue(c, s2);
									break;
								case "Vector3":
									// a size row without a Renderer is not shown by refresh(), nor written
									if (size && !rd) break;
									Vector3 v3;
									// For size rows the edit starts from the measured bounds, so
									// the two axes not being edited keep their current size.
									if (size)
									{
										//get bounding box ignoring rotation
										var rot = currentprops[propindex].go.transform.rotation;
										currentprops[propindex].go.transform.rotation = new Quaternion(0, 0, 0, 0);
										v3 = rd.bounds.size;
										currentprops[propindex].go.transform.rotation = rot;
									}
									else
									{
										v3 = (Vector3)properties[j].GetValue(c);
									}

									switch (id)
									{
										case 0:
											// Parsing mirrors refresh: raw for exsize and plain
											// pos rows, otherwise multiplied by ten, e.g. "0.5" on
											// a size row becomes 5.
											if (exsize || (pos && !size))
											{
												v3.x = from(s2);
											}
											else
											{
												v3.x = this.frompos(s2);
											}
											// A pos row refuses zero or negative input: the text
											// turns red, the children are reattached, the freeze
											// is lifted and the handler returns before writing, so
											// no subsystem refresh or change flag follows.
											if (pos && v3.x <= 0)
											{
												var t2 = iff.GetComponentInChildren<Text>();
												if (t2) t2.color = Color.red;
												if (pos)
												{
													for (int ii = 0; ii < childstomove.Count; ii++)
													{
														childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
													}
												}
												freezerefresh = false;
												return;
											}
											break;
										case 1:
											if (exsize || (pos && !size))
											{
												v3.y = from(s2);
											}
											else
											{
												v3.y = this.frompos(s2);
											}
											if (pos && v3.y <= 0)
											{
												var t2 = iff.GetComponentInChildren<Text>();
												if (t2) t2.color = Color.red;
												if (pos)
												{
													for (int ii = 0; ii < childstomove.Count; ii++)
													{
														childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
													}
												}
												freezerefresh = false;
												return;
											}
											break;
										case 2:
											if (exsize || (pos && !size))
											{
												v3.z = from(s2);
											}
											else
											{
												v3.z = this.frompos(s2);
											}
											if (pos && v3.z <= 0)
											{
												var t2 = iff.GetComponentInChildren<Text>();
												if (t2) t2.color = Color.red;
												if (pos)
												{
													for (int ii = 0; ii < childstomove.Count; ii++)
													{
														childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
													}
												}
												freezerefresh = false;
												return;
											}
											break;
									}
									// Turns the desired size into a localScale by the ratio
									// desired over measured bounds. Example: scale.x 1, bounds x
									// 2, typed size 5 gives scale.x 2.5.
									if (size)
									{
										//calculate the factor
										var rot = currentprops[propindex].go.transform.rotation;
										currentprops[propindex].go.transform.rotation = new Quaternion(0, 0, 0, 0);
										Vector3 v33 = rd.bounds.size;
										currentprops[propindex].go.transform.rotation = rot;
										//calculate the scale
										Vector3 scale = new Vector3(currentprops[propindex].go.transform.localScale.x, currentprops[propindex].go.transform.localScale.y, currentprops[propindex].go.transform.localScale.z);
										// An axis with zero measured bounds keeps its old scale
										// instead of dividing by zero.
										if (v33.x != 0)
										{
											scale.x = scale.x * v3.x / v33.x;
										}
										if (v33.y != 0)
										{
											scale.y = scale.y * v3.y / v33.y;
										}
										if (v33.z != 0)
										{
											scale.z = scale.z * v3.z / v33.z;
										}
										// A computed scale of 0 falls back to the current scale on
										// that axis.
										if (scale.x == 0) scale.x = currentprops[propindex].go.transform.localScale.x;
										if (scale.y == 0) scale.y = currentprops[propindex].go.transform.localScale.y;
										if (scale.z == 0) scale.z = currentprops[propindex].go.transform.localScale.z;
										// The stored member of a size row therefore receives a
										// scale, not a size.
										v3 = scale;
									}
									if (properties[j].GetValue(c) != (object)v3)
									{
										properties[j].SetValue(c, v3);
										// A linked prop asks Update to run refresh on the next
										// frame, so rows that depend on this value show it.
										if (currentprops[propindex].linkedpropindex != -1) pleaserefresh = 1;
									}
									break;
								default:
									break;
							}
							// Children are reattached in the order they were collected.
							if (pos)
							{
								for (int ii = 0; ii < childstomove.Count; ii++)
								{
									childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
								}
							}
							break;
						}
					}

					//if we didn't find the property, search in fields
					if (j == properties.Length)
					{
						var fields = currentprops[propindex].type.GetFields();
						for (j = 0; j < fields.Length; j++)
						{
							if (fields[j].Name == currentprops[propindex].propertyname)
							{
								GameObject uigo = currentUIs[propindex];
								if (!uigo) break;
								if (!c) break;
								uiprop ui = uigo.GetComponent<uiprop>();
								if (!ui) break;
								List<GameObject> childstomove = new List<GameObject>();
								ui.title.text = language.newlang == "fr" ? currentprops[propindex].name_fr : currentprops[propindex].name_en;
								bool pos = (currentprops[propindex].special & 0x0001) != 0;
								bool size = (currentprops[propindex].special & 0x0002) != 0;
								bool exsize = (currentprops[propindex].special & 0x0008) != 0;
								Renderer rd=null;
								if (size)
								{
									rd = currentprops[propindex].go.GetComponent<Renderer>();
								}
								if (pos)
								{
									for (int ii = 0; ii < currentprops[propindex].go.transform.childCount; ii++)
									{
										if (!currentprops[propindex].go.transform.GetChild(ii).gameObject.GetComponent<wouldbescaled>())
										{
											childstomove.Add(currentprops[propindex].go.transform.GetChild(ii).gameObject);
											// Here children are detached inside the loop; each
											// removal shifts the later children down one slot.
											currentprops[propindex].go.transform.GetChild(ii).SetParent(null);
											// the next child slides into the freed slot
											ii--;
										}
									}
								}
								switch (fields[j].FieldType.Name)
								{
									case "Quaternion":
										Quaternion q = (Quaternion)fields[j].GetValue(c);
										Vector3 v = q.eulerAngles;
										switch (id)
										{
											case 0:
												v.x = from(s2);
												break;
											case 1:
												v.y = from(s2);
												break;
											case 2:
												v.z = from(s2);
												break;
										}
										q = Quaternion.Euler(v);
										if (fields[j].GetValue(c) != (object)q)
										{
											fields[j].SetValue(c, q);
										}
										break;
									case "Single":
										fields[j].SetValue(c, from(s2));
										break;
									case "String":
										fields[j].SetValue(c, s2);
										// Renaming subdevicename asks the editor to rebuild its
										// tree, and when exactly one object is selected, to
										// reselect it afterwards.
										if(fields[j].Name == "subdevicename")
										{
											talsarodeviceeditor.pleaserefreshtree = 10;
											if (MonoSingleton<RTObjectSelection>.Get.SelectedObjects.Count == 1)
											{
												talsarodeviceeditor.pleasesectthis = MonoSingleton<RTObjectSelection>.Get.SelectedObjects[0];
											}
										}
										break;
									case "Vector3":
										if (size && !rd) break;
										Vector3 v3;
										if (size)
										{
											//get bounding box ignoring rotation
											var rot = currentprops[propindex].go.transform.rotation;
											currentprops[propindex].go.transform.rotation = new Quaternion(0, 0, 0, 0);
											v3 = rd.bounds.size;
											currentprops[propindex].go.transform.rotation = rot;
										}
										else
										{
											v3 = (Vector3) fields[j].GetValue(c);
                                        }
										switch (id)
										{
											case 0:
												if (exsize || (pos && !size))
												{
													v3.x = from(s2);
												}
												else
												{
													v3.x = this.frompos(s2);
												}
												if (pos && v3.x <= 0)
												{
													var t2 = iff.GetComponentInChildren<Text>();
													if (t2) t2.color = Color.red;
													if (pos)
													{
														for (int ii = 0; ii < childstomove.Count; ii++)
														{
															childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
														}
													}
													freezerefresh = false;
													return;
												}
												break;
											case 1:
												if (exsize || (pos && !size))
												{
													v3.y = from(s2);
												}
												else
												{
													v3.y = this.frompos(s2);
												}
												if (pos && v3.y <= 0)
												{
													var t2 = iff.GetComponentInChildren<Text>();
													if (t2) t2.color = Color.red;
													if (pos)
													{
														for (int ii = 0; ii < childstomove.Count; ii++)
														{
															childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
														}
													}
													freezerefresh = false;
													return;
												}
												break;
											case 2:
												if (exsize || (pos && !size))
												{
													v3.z = from(s2);
												}
												else
												{
													v3.z = this.frompos(s2);
												}
												if (pos && v3.z <= 0)
												{
													var t2 = iff.GetComponentInChildren<Text>();
													if (t2) t2.color = Color.red;
													if (pos)
													{
														for (int ii = 0; ii < childstomove.Count; ii++)
														{
															childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
														}
													}
													freezerefresh = false;
													return;
												}
												break;
										}
										if (size)
										{
											//calculate the factor
											var rot = currentprops[propindex].go.transform.rotation;
											currentprops[propindex].go.transform.rotation = new Quaternion(0, 0, 0, 0);
											Vector3 v33 = rd.bounds.size;
											currentprops[propindex].go.transform.rotation = rot;
											//calculate the scale
											Vector3 scale = new Vector3(currentprops[propindex].go.transform.localScale.x, currentprops[propindex].go.transform.localScale.y, currentprops[propindex].go.transform.localScale.z);
											if (v33.x != 0)
											{
												scale.x = scale.x * v3.x / v33.x;
											}
											if (v33.y != 0)
											{
												scale.y = scale.y * v3.y / v33.y;
											}
											if (v33.z != 0)
											{
												scale.z = scale.z * v3.z / v33.z;
											}
											if (scale.x == 0) scale.x = currentprops[propindex].go.transform.localScale.x;
											if (scale.y == 0) scale.y = currentprops[propindex].go.transform.localScale.y;
											if (scale.z == 0) scale.z = currentprops[propindex].go.transform.localScale.z;
											v3 = scale;
										}
										if (fields[j].GetValue(c) != (object)v3)
										{
											fields[j].SetValue(c, v3);
											if (currentprops[propindex].linkedpropindex != -1) pleaserefresh = 1;
										}
										break;
									default:
										break;
								}
								if (pos)
								{
									for (int ii = 0; ii < childstomove.Count; ii++)
									{
										childstomove[ii].transform.SetParent(currentprops[propindex].go.transform);
									}
								}
								break;
							}
						}
					}
				}
			}
		}
		for (int i = 0; i < talsarodeviceeditor.mdevices.Count; i++)
		{
			var sub = talsarodeviceeditor.mdevices[i].o.GetComponent<msubsystem>();
			if (sub)
			{
				sub.refresh();
			}
		}
		talsarodeviceeditor.pleasesetchange = true;
		freezerefresh = false;
	}

	/// <summary>
	/// Maps a component type's name to the localized header title; types in the global namespace
	/// give bare names such as "subbasicwheel", and unknown types give an empty title.
	/// </summary>
	string getclasstitle(Type t)
	{
		string result = "";
		string classname = t.ToString();
		if (language.newlang == "fr")
		{
			switch (classname)
			{
				case "UnityEngine.Transform":
					result = "Transformation";
					break;
				case "UnityEngine.Rigidbody":
					result = "Physique";
					break;
				case "subbasicwheel":
					result = "Roue";
					break;
				case "midevice":
					result = "Système";
					break;
				case "misubdevice":
					result = "Nom";
					break;
				case "msubsystem":
					result = "Visibilité";
					break;
				case "subgeometrycustom":
					result = "Géométrie";
					break;
				case "subledonecolor":
					result = "Couleur de la led";
					break;
				case "subbasicbody":
					result = "Couleur, vignette";
					break;
				case "subbasicsphere":
					result = "Couleur, propriétés avancées";
					break;
				case "subbasicrotation":
					result = "Propriétés";
					break;
				case "subbasicrotationex":
					result = "Propriétés";
					break;
				case "subbasicdoublefix2":
					result = "Propriétés";
					break;
				case "subbasictranslationex":
					result = "Propriétés";
					break;
			}
		}
		else
		{
			switch (classname)
			{
				case "UnityEngine.Transform":
					result = "Transform";
					break;
				case "UnityEngine.Rigidbody":
					result = "Physic";
					break;
				case "subbasicwheel":
					result = "Wheel";
					break;
				case "midevice":
					result = "System";
					break;
				case "misubdevice":
					result = "Name";
					break;
				case "msubsystem":
					result = "Visibility";
					break;
				case "subgeometrycustom":
					result = "Geometry";
					break;
				case "subledonecolor":
					result = "Led color";
					break;
				case "subbasicbody":
					result = "Color, vignette";
					break;
				case "subbasicsphere":
					result = "Color, advanced properties";
					break;
				case "subbasictranslationex":
				case "subbasicrotationex":
				case "subbasicrotation":
				case "subbasicdoublefix2":
					result = "Properties";
					break;
			}
		}
		return result;
	}

    /// <summary>
    /// Rebuilds the panel for a single object that has an msubsystem. Props come from
    /// ms.getprops(); a header is added whenever the type changes, then a row from editprefabs,
    /// with callbacks and subprop.propnum wired for each widget. refresh fills the values at the
    /// end while freezerefresh is still raised.
    /// </summary>
    public void inspect(List<GameObject> objs)
    {
		//create the inspector UIs from c# ppts
		freezerefresh = true;
		// The old panel is cleared first, so a rejected selection leaves an empty inspector.
		clearinspector();
		if (objs.Count != 1)
		{
			Debug.LogError("only one object at this time");
			freezerefresh = false;
			return;
		}
		msubsystem ms = objs[0].GetComponent<msubsystem>();
		if (!ms)
		{
			Debug.LogError("Can only inspect msubsystem objects");
			freezerefresh = false;
			return;
		}
		// getprops sets the order; props of one type must be consecutive to share a single header.
		var properties = ms.getprops();
		if (properties == null || properties.Length==0)
		{
			Debug.LogWarning("Nothing to inspect");
			freezerefresh = false;
			return;
		}
		int i;
		Type lasttype=typeof(int);
		for(i=0;i<properties.Length;i++)
		{
			if(properties[i].type != lasttype)
			{
				// The header is created before its rows, so it comes first in content's child
				// order.
				GameObject group = Instantiate(groupprefab, content.transform);
				groups.Add(group);
				inspectorgroup ins = group.GetComponent<inspectorgroup>();
				if (ins)
				{
					// New groups start open, so every row is visible after the first refresh.
					ins.opened = true;
					ins.openclose.onClick.AddListener(ongroupopenclose);
					ins.title.text = getclasstitle(properties[i].type);
				}
				lasttype = properties[i].type;
            }
			GameObject go = Instantiate(editprefabs[properties[i].prefabindex], content.transform);
			currentUIs.Add(go);
			uiprop ui = go.GetComponent<uiprop>();
			if (ui)
			{
				int j;
				for(j=0;j< ui.IFs.Length; j++)
				{
					// The listeners ignore the new value; each handler reads the current text or
					// state from the selected widget itself.
					ui.IFs[j].onValueChanged.AddListener(s => { onifchange(); });
					subprop sp = ui.IFs[j].GetComponent<subprop>();
					if(sp)
					{
						// propnum ties the widget to index i of currentprops; id is not set here
						// and comes from the widget itself.
						sp.propnum = i;
					}
				}
				for (j = 0; j < ui.DDs.Length; j++)
				{
					ui.DDs[j].onValueChanged.AddListener(s => { onddchange(); });
                    // The options text is made language-specific, then split on ';', and each
                    // piece becomes an option in order, so option index equals the stored int.
                    string[] ss = talsaromain.tolanguagespecific2( properties[i].options).Split(';');
                    foreach (string s in ss)
                    {
                        Dropdown.OptionData o = new Dropdown.OptionData(s);
                        ui.DDs[j].options.Add(o);
					}
					subprop sp = ui.DDs[j].GetComponent<subprop>();
					if (sp)
					{
						sp.propnum = i;
					}
				}
				for (j = 0; j < ui.TGs.Length; j++)
				{
					ui.TGs[j].onValueChanged.AddListener(b => { ontgchange(); });
					subprop sp = ui.TGs[j].GetComponent<subprop>();
					if (sp)
					{
						sp.propnum = i;
					}
				}
				// Images get only propnum; no listener is added here, because oncolorchange
				// receives the Image as an argument.
				for (j = 0; j < ui.IMs.Length; j++)
				{
					subprop sp = ui.IMs[j].GetComponent<subprop>();
					if (sp)
					{
						sp.propnum = i;
					}
				}
			}
		}
		// currentprops is set only after all rows exist, so refresh and Update never index rows
		// that are not yet built.
		currentprops = properties;
		refresh();
		freezerefresh = false;
	}

	EventSystem system;
	/// <summary>
	/// Copies the thread culture and forces '.' as the decimal separator, used by topos, frompos,
	/// from and to.
	/// </summary>
	void Start()
	{
		system = EventSystem.current;
		customCulture = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
		customCulture.NumberFormat.NumberDecimalSeparator = ".";
	}

	/// <summary>
	/// Countdown to a deferred refresh; refresh runs in the frame where it drops from 1 to 0.
	/// </summary>
	int pleaserefresh;
	public GameObject groupprefab;

	/// <summary>
	/// Runs any refresh due this frame, then moves focus with Tab from the selected input field to
	/// the next field in its row, or to the first field of the next visible row that has one.
	/// </summary>
	void Update()
	{
		if(pleaserefresh > 0)
		{
			if (--pleaserefresh == 0)
			{
				refresh();
			}
		}
        if (Input.GetKeyDown(KeyCode.Tab) && currentprops != null)
		{
			var s = system.currentSelectedGameObject;
			for(int i=0;i<currentprops.Length;i++)
			{
				uiprop ui = currentUIs[i].GetComponent<uiprop>();
				if(ui)
				{
					int j;
					InputField iff = null;
					for(j=0;j<ui.IFs.Length;j++)
					{
						if(ui.IFs[j].gameObject == s)
						{
							if(j+1<ui.IFs.Length)
							{
								iff = ui.IFs[j + 1];
								break;
							}
							else
							{
								// Advancing i here searches later rows; setting i to
								// currentprops.Length on a hit ends both this loop and the outer
								// one.
								i++;
								for (; i < currentprops.Length; i++)
								{
									if (currentUIs[i].activeSelf)
									{
										uiprop ui2 = currentUIs[i].GetComponent<uiprop>();
										if(ui2.IFs.Length>0)
										{
											iff = ui2.IFs[0];
											i = currentprops.Length;
										}
									}
								}
								break;
							}
						}
					}
					if(iff)
					{
						// The simulated click puts the field into edit mode, and the selection
						// call moves keyboard focus to it.
						iff.OnPointerClick(new PointerEventData(system));
						system.SetSelectedGameObject(iff.gameObject, new BaseEventData(system));
					}
				}
			}
		}
	}
}
