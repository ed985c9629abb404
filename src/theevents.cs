using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Events of the tutorial overlay: the objects the current tutorial step watches, and del, which
/// the step's author subscribes to and which is told the answer (1 green button or a click on a
/// watched object, 2 red button).
/// </summary>
public class theevents : MonoBehaviour
{
	public delegate void tutoevent(int ev);
	public tutoevent del;

	List<GameObject> watched = new List<GameObject>();

	/// <summary>
	/// Watches o: a click on its button answers 1.
	/// </summary>
	public void addevent(GameObject o)
	{
		if (!o || watched.Contains(o)) return;
		watched.Add(o);
		Button b = o.GetComponent<Button>();
		if (b) b.onClick.AddListener(onwatchedclick);
	}

	public void removeevent(GameObject o)
	{
		if (ReferenceEquals(o, null) || !watched.Remove(o)) return;
		if (!o) return;
		Button b = o.GetComponent<Button>();
		if (b) b.onClick.RemoveListener(onwatchedclick);
	}

	/// <summary>
	/// Forgets the subscribers of the ended step.
	/// </summary>
	public void resetdel()
	{
		del = null;
	}

	/// <summary>
	/// Answer of the step, from the overlay's buttons.
	/// </summary>
	public void fire(int ev)
	{
		if (del != null) del(ev);
	}

	void onwatchedclick()
	{
		fire(1);
	}
}
