/*
 * Lays a row of grey-tinted copies of item across the screen and scrolls the children of
 * itemsparent left one unit per fixed step. Each child that passes the left edge is moved to after
 * the rightmost one. Meanwhile the parent image fades toward white, and every child's sprite
 * alternates between img1 and img2 every 20 steps.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class transition : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		init();
	}

	private void init()
	{
		// Starts at x 125 and steps 75 per copy, since scale is always 1. It stops 200 past the
		// screen width, so the row overhangs the right edge.
		for (int x = 125; x < Screen.width + 200; )
		{
			float scale = 1.0f;

			GameObject clone = GameObject.Instantiate(item, item.transform.parent);

			Image im = clone.GetComponent<Image>();
			if (im)
			{
				// A random grey from 0 to 0.5 for each copy.
				float co = UnityEngine.Random.value / 2;
				im.color = new UnityEngine.Color(co, co, co);
			}


			clone.transform.position = new Vector3(x, 100, clone.transform.position.z);
			clone.transform.localScale = new Vector3(scale, scale, scale);

			x += (int)((float)75 * scale);
		}
	}
	
	void FixedUpdate()
	{
		Image im = itemsparent.GetComponent<Image>();
		// Adds 0.02 to each channel per step until red reaches 1; alpha is fixed at 0.9.
		if (im)
			if (im.color.r < 1.0f)
				im.color = new UnityEngine.Color(im.color.r + 0.02f, im.color.g + 0.02f, im.color.b + 0.02f, 0.9f);

		icount++;
		// i flips between 0 and 1 every 20 steps and picks the sprite below.
		if (icount == 20)
		{
			i = 1 - i;
			icount = 0;
		}

		float maxx = 0.0f;
		{for (int i = 0; i < itemsparent.transform.childCount; i++)
		{
			RectTransform rt = itemsparent.transform.GetChild(i).GetComponent<RectTransform>();

			maxx = Mathf.Max(maxx, rt.anchoredPosition.x);
		}}

		{for (int i = 0; i < itemsparent.transform.childCount; i++)
		{
			RectTransform rt = itemsparent.transform.GetChild(i).GetComponent<RectTransform>();
			if (rt)
			{
				Vector2 v = rt.anchoredPosition;
				v.x--;
				// An item past -100 is placed 75 beyond the largest x, which was measured before
				// this pass moved anything.
				if (v.x < -75 - 25)
					v.x = maxx + 75;
				rt.anchoredPosition = v;
			}

			Image rti = itemsparent.transform.GetChild(i).GetComponent<Image>();
			if (rti)
			{
				rti.sprite = this.i == 0 ? img1 : img2;
			}
		}}
	}

	// Update is called once per frame
	void Update()
	{

	}

	public GameObject item;
	public GameObject itemsparent;
	public Sprite img1;
	public Sprite img2;
	private int icount;
	private int i;
}
