/*
 * Drags UI elements with the pointer and, while left Shift is held, links two tree items.
 * Releasing an item stores its id in talsarodeviceeditor.draged. Entering a different item within
 * one second then sets pleasedragsrc and pleasedragtarget on that editor. The drag state is static
 * and shared by every instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using TMPro;


public class dragui : EventTrigger
{
    public void Update()
    {
		// Only the pressed object moves: its start position plus the mouse offset since the press.
		if (dragging == this.gameObject)
		{
			transform.position = new Vector2(initialpos.x + (Input.mousePosition.x - delta.x),
				initialpos.y + (Input.mousePosition.y - delta.y));
		}
	}

	void startdrag(GameObject o)
	{
		if (!Input.GetKey(KeyCode.LeftShift))
			return;
		GameObject go = GameObject.FindGameObjectWithTag("maindeviceeditor");
		if (!go)
			return;
		talsarodeviceeditor m = go.GetComponent<talsarodeviceeditor>();
		if (!m)
			return;

		if (talsarodeviceeditor.draged != -1)
		{
			int rt = Environment.TickCount;
			// TickCount is in milliseconds. A release at 5000 and an enter at 5600 gives 600,
			// which is inside the window. A gap of 1000 or more clears draged instead.
			if ((rt - enddragtime) < 1000)
			{
				talsarodeviceeditor.pleasedragsrc = talsarodeviceeditor.draged;
				talsarodeviceeditor.pleasedragtarget = m.getidfrommaintreeitempart(o);
				// Re-entering the released item keeps draged and the timer, so a later enter on
				// another item still links.
				if (talsarodeviceeditor.pleasedragsrc != talsarodeviceeditor.pleasedragtarget)
				{
					enddragtime = 0;
					talsarodeviceeditor.draged = -1;
				}
			}
			else
			{
				talsarodeviceeditor.draged = -1;
			}
		}
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		// While dragging, the hovered item is only remembered; OnPointerUp handles it after
		// recording draged.
		if (dragging)
		{
			lastenter = this.gameObject;
			return;
		}
		lastenter = null;

		startdrag(this.gameObject);
	}

	public override void OnPointerDown(PointerEventData eventData)
    {
		delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		initialpos = transform.position;

		dragging = this.gameObject;
	}

	public override void OnPointerUp(PointerEventData eventData)
    {
		GameObject go = GameObject.FindGameObjectWithTag("maindeviceeditor");
		if (!go)
			return;
		talsarodeviceeditor m = go.GetComponent<talsarodeviceeditor>();
		if (!m)
			return;

		enddragtime = Environment.TickCount;
		dragging = null;
		talsarodeviceeditor.draged = m.getidfrommaintreeitempart(this.gameObject);

		if (lastenter != null)
		{
			startdrag(lastenter);
			lastenter = null;
		}
	}

	private static GameObject dragging;
	private Vector2 delta;
	private Vector3 initialpos;
	private static GameObject lastenter;
	private static int enddragtime;
}
