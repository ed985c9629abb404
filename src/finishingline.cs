/*
 * Keeps the pose of this object and its card objects in step across the network for an msystem on
 * the same object, and restores the cards at reset. Warmup stores each card's world pose and reset
 * writes it back. getnetworkpacketlen decides whether a packet is due. getnetworkpacket writes the
 * pose data and keeps it as the baseline for the next change test. receivenetworkpacket applies a
 * packet only when its length fits the current card layout.
 */
using UnityEngine;

using System;
using PythonSharp.Language;



public class finishingline :  MonoBehaviour
{

	msystem M;
	bool  run;

	public GameObject[]  cards;


	/// <summary>
	/// Start with four entries and grow at warmup to hold every card in the array.
	/// </summary>
	Vector3[] cardsposition=new Vector3[4];
	Quaternion[] cardsrotation=new Quaternion[4];

	/// <summary>
	/// Null cards are skipped, so their slots keep whatever they held before.
	/// </summary>
	void is_externwarmup()
	{
		if (cardsposition.Length<cards.Length) cardsposition=new Vector3[cards.Length];
		if (cardsrotation.Length<cards.Length) cardsrotation=new Quaternion[cards.Length];
		for(int i=0;i<cards.Length;i++)
		{
			if (cards[i]!=null)
			{
				cardsposition[i]=new Vector3(cards[i].transform.position.x,cards[i].transform.position.y,cards[i].transform.position.z);
				cardsrotation[i]=new Quaternion(cards[i].transform.rotation.x,cards[i].transform.rotation.y,cards[i].transform.rotation.z,cards[i].transform.rotation.w);
			}
		}
	}

	void is_externreset()
	{
		// Bounded by both lengths because cards may have grown since the last warmup.
		for(int i=0;i<cards.Length&&i<cardsposition.Length;i++)
		{
			if (cards[i]!=null)
			{
				cards[i].transform.position=new Vector3(cardsposition[i].x,cardsposition[i].y,cardsposition[i].z);
				cards[i].transform.rotation=new Quaternion(cardsrotation[i].x,cardsrotation[i].y,cardsrotation[i].z,cardsrotation[i].w);
			}
		}
	}




	void Start()
	{
		M=gameObject.GetComponent<msystem>();
		if (M!=null)
		{
			M.externwarmupeevent+=is_externwarmup;
			M.externreset+=is_externreset;
			M.getnetworkpacketlen+=getnetworkpacketlen;
			M.getnetworkpacket+=getnetworkpacket;
			M.receivenetworkpacket+=receivenetworkpacket;
		}
	}


	int lastsendtick=0;



	Vector3 lastv;
	Quaternion lastq;

	Vector3[] lastvcards;
	Quaternion[] lastqcards;

	void Update()    
	{
	}




	public int getnetworkpacketlen(bool forsending)
	{
		// The baselines are created at the first call, sized to the card count at that time; with
		// no cards they stay null and the card loops never touch them.
		if (cards.Length != 0)
		{
			if (lastvcards==null) lastvcards=new Vector3[cards.Length];
			if (lastqcards==null) lastqcards=new Quaternion[cards.Length];
		}

		int l=0;

		bool diff=false;
		// Receiving always counts as changed, so the result is the full size for the current
		// layout.
		if (!forsending)
		{       
			diff=true;
		}
		else
		{
			// Once networkkeyframedelay ticks pass since the last send a packet is forced even
			// without movement; otherwise only a change against the baselines makes one.
			if ((System.Environment.TickCount-lastsendtick)>talsaromain.networkkeyframedelay) 
			{
				diff=true;
			}
			else
			{
				if ((talsaromain.isdiff(lastv,transform.position))||(talsaromain.isdiff(lastq,transform.rotation)))
				{
					diff=true;
				}
				else
				for(int i=0;i<cards.Length;i++)
				if (cards[i]!=null)
				{
						if (talsaromain.isdiff(lastvcards[i],cards[i].transform.localPosition))
						{
							diff=true;
							break;
						}
						if (talsaromain.isdiff(lastqcards[i],cards[i].transform.localRotation))
						{
							diff=true;
							break;
						}
					}
				}
		}

          


		if (diff)
		{
			// Counted as 32 bytes for the length field, position and rotation, plus 28 per
			// non-null card for its local position and rotation; two live cards give 32+56=88, and
			// 0 means nothing to send.
			l=32;

			for(int i=0;i<cards.Length;i++)
			if (cards[i]!=null)
			{
				l=l+28;
			}
		}
		return l;
	}

	public byte[] getnetworkpacket()
	{
		int l=getnetworkpacketlen(true);

		byte[] b=new byte[0];

		// An empty array, not null, tells the caller nothing changed.
		if (l==0) return b;

		talsaromain.push(ref b,l);
		talsaromain.push(ref b,transform.position);
		// Each pushed value becomes the baseline for the next change test.
		lastv=talsaromain.clone(transform.position);
		talsaromain.push(ref b,transform.rotation);
		lastq=talsaromain.clone(transform.rotation);




		for(int i=0;i<cards.Length;i++)
		if (cards[i]!=null)
		{
			talsaromain.push(ref b,cards[i].transform.localPosition);
			lastvcards[i]=talsaromain.clone(cards[i].transform.localPosition);
			talsaromain.push(ref b,cards[i].transform.localRotation);
			lastqcards[i]=talsaromain.clone(cards[i].transform.localRotation);
		}
		lastsendtick=System.Environment.TickCount;
		return b;
	}

	public void receivenetworkpacket(byte[] b)
	{
		int pos=0; int l=0;

		if (b.Length>=4)
		{
			talsaromain.pop(ref b,ref pos,ref l) ;
		}
		// The length field must equal both the expected size for the current non-null cards and
		// the real buffer length; a buffer under 4 bytes leaves l at 0 and is ignored.
		if ((l==getnetworkpacketlen(false))&&(b.Length==l))
		{
			Vector3 v=new Vector3(0,0,0); 
			talsaromain.pop(ref b,ref pos,ref v) ;
			transform.position=new Vector3(v.x,v.y,v.z);

			Quaternion q=new Quaternion(); 
			talsaromain.pop(ref b,ref pos,ref q) ;
			transform.rotation=new Quaternion(q.x,q.y,q.z,q.w);

			for(int i=0;i<cards.Length;i++)
			if (cards[i]!=null)
			{
					talsaromain.pop(ref b,ref pos,ref v) ;
					talsaromain.pop(ref b,ref pos,ref q) ;
					cards[i].transform.localPosition=v;
					cards[i].transform.localRotation=q;
			}
		}
	}


}
