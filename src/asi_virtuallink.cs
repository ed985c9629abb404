/*
 * Implements a host object whose state lives in a packed struct that is mirrored into an unmanaged
 * block. dllinit___ allocates that block and fills defaults, and validatedata___ copies the struct
 * into or out of it. The property methods map numeric ids onto struct fields. draw___ prints the
 * symbol text according to rotation. getvconnexion___ follows scene wires from this object's
 * linked connection to other asi_virtuallink objects. run___ resolves the linked symbol to an
 * object index once and publishes that index on output slot 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AltSDK2.Runtime.Drawing;
using Color = AltSDK2.Runtime.Drawing.Color;
using s_int = System.Int32;
using s_uint = System.UInt32;
using UnityEngine;
using asics;

internal class asi_virtuallink : asi.asiobj
{
	public GameObject linkedconnection=null;

	/// <summary>
	/// Unmanaged block returned by dllinit___; validatedata___ copies to and from it, so it must be
	/// set before that is called.
	/// </summary>
	private IntPtr acodata;
    datas D= new datas();

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	class datas
	{
		public s_int posx___;
		public s_int posy___;
		public s_int rotation___;
		public s_uint largeur___;
		public s_uint hauteur___;
		public s_uint selectionne___;

		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)]
		public char[] symbol___;
		public s_uint instance___;
		public s_uint num___;
		public s_int displaysymbol___;
		public s_uint color___;
		public s_int realfloat___;
		public s_int obj___;
		public s_uint con___;
		public float fvalue___;
		[MarshalAs(UnmanagedType.ByValArray,SizeConst=512)]
		public char[] linkedsymbol___;
		public s_int linkedobject___;

		//Draw::VLINK
		public s_int shortcircuit___;
		public float intensity___;
};

	override public void validatedata___(bool read)
	{
		if(read)
		{
			Marshal.StructureToPtr(D, acodata, false);
		}
		else
		{
			Marshal.PtrToStructure(acodata, D);
		}
	}

	override public void draw___(asi.gdiobj staticpen,asi.gdiobj mobilpen,asi.gdiobj connexionpen,int rotation)
	{
		asi.gdiobj hphysicpen=new asi.gdiobj(1,Color.FromArgb(255,128,128,128),1);
		SelectObject(hphysicpen);
		if(D.displaysymbol___!=0)
		{
			string s=tostr(D.symbol___);
			SetTextColor(D.color___);
			SetBkMode(0);//TRANSPARENT
			int tx,ty;
			Rectangle rect=new Rectangle(0,0,0,0);

			// The first call fills rect, and its Right and Left become tx and ty, which size the
			// placement rectangles below.
			DrawText_(rotation,s,s.Length,ref rect,1318);
			tx=rect.Right;
			ty=rect.Left;
			// Only the low two bits choose the case, so rotation 5 behaves like 1; cases 0 and 2
			// size from ty, and 1 and 3 from tx.
			switch(rotation&0x3)
			{
			case 0:
				rect=new Rectangle(25,-ty-10,20,ty+10);
				DrawText_(rotation,s,s.Length,ref rect,293);
				break;
			case 1:
				rect=new Rectangle(25,-tx,20,tx);
				DrawText_(rotation,s,s.Length,ref rect,294);
				break;
			case 2:
				rect=new Rectangle(25,-ty-10,20,ty+10);
				DrawText_(rotation,s,s.Length,ref rect,294);
				break;
			case 3:
				rect=new Rectangle(25,-tx,20,tx);
				DrawText_(rotation,s,s.Length,ref rect,294);
				break;
			}
		}
	}

	override public IntPtr dllinit___(asi asi, ref s_uint datasize)
	{
		gasi=asi;

		D.largeur___=40;
		D.hauteur___=20;
		D.color___=0;		//black
		D.displaysymbol___=0;
		D.linkedobject___=-1;
		// The caller receives the marshalled size of the packed struct, which includes both
		// 512-element char arrays.
		datasize=(s_uint)Marshal.SizeOf(D);
		IntPtr r_codata=Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, r_codata, false);
		// The arrays are created after the initial copy into the block, so that first copy
		// contains the struct as it was before them.
		D.symbol___=new char[512];
		D.linkedsymbol___=new char[512];
		acodata=r_codata;
		return(r_codata);
	}

	override public bool setproperties___(s_int propertie,System.Object value)
	{
		switch(propertie)
		{
			case 0: D.largeur___=20;return(true);
			case 1: D.hauteur___=20;return(true);
			// Unboxes an int and then converts it, so a boxed int is expected here; the other
			// cases unbox directly and throw InvalidCastException unless the boxed type matches
			// exactly.
			case 2: D.selectionne___=(s_uint)(s_int)value;return(true);
			case 3:return(false);

			case 4:
				D.rotation___=(int)value;
				return(true);
			case 5:
				D.posx___=(int)value;
				return(true);
			case 6:
				D.posy___=(int)value;
				return(true);

			case 10:D.symbol___=(char[]) value;return true;
			// This id sets the name that run___ resolves into linkedobject___.
			case 12345:D.linkedsymbol___=(char[])value;return true;

			case 11:D.displaysymbol___ =(s_int) value;return true;
			case 12:D.color___ =(s_uint) value;return true;

			case 3000:D.realfloat___ =(s_int)value;return true;
			case 5000:D.obj___ =(s_int)value;return true;
			case 5001: D.con___ =(s_uint)value;return true;

			case 259: D.shortcircuit___=(int)value;return true;
			case 258: D.intensity___=(float)value;return true;
			case 1280: D.symbol___=(char[])value;return true;

			default:
				return(false);
		}
	}

	/// <summary>
	/// Unknown ids return false and leave value untouched; id 3 always reports 0.
	/// </summary>
	override public bool getproperties___(s_int propertie,ref System.Object value)
	{
		switch(propertie)
		{
			case 0:value=D.largeur___;break;
			case 1:value=D.hauteur___;break;
			case 2:value=D.selectionne___;break;
			case 3:value=0;break;
			case 4:value=D.rotation___;break;
			case 5:value=D.posx___;break;
			case 6:value=D.posy___;break;

			case 10: value=D.symbol___;break;
			case 258: value=D.intensity___;break;
			case 259: value=D.shortcircuit___;break;

			default: return(false);
		}
		return(true);
	}

	override public List<vconnection> getvconnexion___(s_uint conum)
	{
		// Only connection 0 has virtual links; any other number yields null rather than an empty
		// list.
		if(conum!=0)return(null);
		List<vconnection> L=new List<vconnection>();

		if(linkedconnection!=null)
		{
			for(int k=0;k<wire.thewires.Count;k++)
			{
				GameObject otherend=null;

				// A wire matches whichever of its ends is this object's connection, and the
				// opposite end becomes the target.
				if(wire.thewires[k].start==linkedconnection)
				{
					otherend=wire.thewires[k].end;
				}
				if(wire.thewires[k].end==linkedconnection)
				{
					otherend=wire.thewires[k].start;
				}
				if(otherend !=null)
				{
					for(int i=0;i<gasi.asiobjs.Count;i++)
					{
						// Requires an exact type match, and the list index i becomes onum.
						if((gasi.asiobjs[i].GetType()==typeof(asi_virtuallink))  && (otherend==((asi_virtuallink)gasi.asiobjs[i]).linkedconnection))
						{
							vconnection c;
							c.onum=i;
							var cc=(Color32)wire.thewires[k].col;
							// Packs the wire colour as ARGB; for example, r=255, g=0, b=0, a=255
							// gives 0xFFFF0000.
							c.color= (uint)(cc.b |cc.g<<8 |cc.r<<16|cc.a<<24);
							L.Add(c);
						}
					}

				}
			}
		}
		return(L);
	}

	override public void getconnexion___(ref s_int nconnexion,ref s_int[] connexiontype,ref s_int[] connexionsx,ref s_int[] connexionsy)
	{
		// Exactly one connection, of type 2, at offset (10,10).
		nconnexion=1;
		connexionsx[0]=10;
		connexionsy[0]=10;
		connexiontype[0]=2;
	}

	override public void run___(s_int iEllapsed,ref double[] matrixin,ref double[] matrixout,ref s_int[] matrixwrite)
	{
		// Does nothing while the linked symbol is empty, meaning its first char is 0.
		if(D.linkedsymbol___[0]!=0)
		{
			// -1 means unresolved; once a match is stored, later runs skip the search.
			if(D.linkedobject___==-1)
			{
				s_uint n;
				string name=tostr(D.linkedsymbol___);

				n=0;

				int i;
				do{
					object value=null;
					bool ok=false;
					// The scan ends when the host reports no object n, and linkedobject___ then
					// stays -1.
					if(getsonparameter___(n,1002,ref value,ref ok)==false)break;
					if(ok)
					{
						string s=(string)value;
						// Only the part before the first \x01 is compared, so "A\x01B" matches the
						// name "A".
						i=s.IndexOf('\x01');
						if(i>=0)
						{
							s=s.Substring(0,i);
						}
						if(s==name)D.linkedobject___=(int)n;
					}
					n++;
				}while(D.linkedobject___==-1);
			}
			if(D.linkedobject___!=-1)
			{
				// Write code 9 marks slot 0 as carrying the resolved object index.
				matrixwrite[0]=9;
				matrixout[0]=D.linkedobject___;
			}
		}
	}		
}
