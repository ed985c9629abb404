/*
 * Implements a host object drawn as a vertical line whose height is hauteur. Its state lives in a
 * packed struct mirrored to an unmanaged block, which dllinit___ allocates and validatedata___
 * syncs in either direction. Numbered property ids read and write the fields. The two connection
 * points sit at the ends of the line, and run___ writes the same output on every call.
 */
using System;
using System.Runtime.InteropServices;
using AltSDK2.Runtime.Drawing;
using s_int = System.Int32;
using s_uint = System.UInt32;
using wire = UnityEngine.GameObject;
using UnityEngine;
using asics;

internal class asi_vlink : asi.asiobj
{
	private IntPtr acodata;
    datas D= new datas();

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	class datas
	{
		public s_uint largeur___;
		public s_uint hauteur___;
		public s_int  etat___;
		public s_uint selectionne___;
		public s_int posx___;
		public s_int posy___;
		public s_int rotation___;
		public s_int usecustomcolor___;
		public s_uint c_static___;
		public s_uint c_true___;
		public s_uint c_false___;
		public s_int  l_style___;

		//Draw::VLINK
		public s_int  shortcircuit___;
		public s_uint p_static___;
		public s_uint p_true___;
		public s_uint p_false___;
		public float  intensity___;
	}

	override public void init___()
	{
		D.shortcircuit___=0;
	}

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

	override public IntPtr dllinit___(asi asi, ref s_uint datasize)
	{
		gasi=asi;
		D.largeur___=10;

		D.hauteur___=50;
        D.shortcircuit___ = 0;
		// etat___ starts at -1, and selectionne___ starts cleared.
		D.etat___=-1;
		D.selectionne___=0;
		// The caller is told the packed struct's size so it can treat the returned block as this
		// object's data.
		datasize=(s_uint)Marshal.SizeOf(D);
		IntPtr r_codata=Marshal.AllocHGlobal((int)datasize);
		Marshal.StructureToPtr(D, r_codata, false);
		acodata=r_codata;
		return(r_codata);
	}

	override public bool getproperties___(s_int propertie,ref System.Object value)
	{
		switch(propertie)
		{
			
			case 0:value=D.largeur___;break;
			case 1:value=D.hauteur___;break;
			case 2:value=D.selectionne___;break;
			// Id 3 reports 1 here, while ids 1000 and 1001 return fixed constants.
			case 3:value=1;break;
			case 4:value=D.rotation___;break;
			case 5:value=D.posx___;break;
			case 6:value=D.posy___;break;
			case 258:value=D.intensity___;break;
			case 259:value=D.shortcircuit___;break;
			case 1000:value=1234;break;
			case 1001:value=2;break;
			default: return(false);
		}
		return(true);
	}


	override public bool setproperties___(s_int propertie,System.Object value)
	{
		switch(propertie)
		{
			// Width cannot be set, so it stays at 10 from dllinit___.
			case 0: return(false);
			// Value must be a boxed uint. Reading it back as signed means a value such as 4, or a
			// huge one like 0xFFFFFFF0 that reads as negative, is raised to 10.
			case 1: D.hauteur___=(s_uint)value;
				if((s_int)D.hauteur___<10)D.hauteur___=10;
	 				return(true);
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

			case 258: D.intensity___=(float) value;return(true);
			case 259: D.shortcircuit___=(int)value;return(true);

			default:
				return(false);
		}
	}

	override public void draw___(asi.gdiobj staticpen,asi.gdiobj mobilpen,asi.gdiobj connexionpen,s_int rotation)
	{
		// Draws from (0,0) to (0,hauteur) through the rotation-aware helpers, so the line follows
		// the object's rotation.
		MoveToEx_(rotation,0,0);
		LineTo_(rotation,0,(s_int)D.hauteur___);
	}		

	override public void visudraw___(asi.gdiobj truepen,asi.gdiobj falsepen,asi.gdiobj unknowpen,s_int rotation)
	{
    }

    override public void getconnexion___(ref s_int nconnexion,ref s_int[] connexiontype,ref s_int[] connexionsx,ref s_int[] connexionsy)
	{
		connexiontype[0]=2;
		connexiontype[1]=2;
		connexionsx[0]=0;
		connexionsy[0]=0;
		connexionsx[1]=0;
		// The second connection sits at the bottom end of the drawn line, so it moves when the
		// height changes.
		connexionsy[1]=(int)D.hauteur___;
		nconnexion=2;
	}

	override public void run___(s_int iEllapsed,ref double[] matrixin,ref double[] matrixout,ref s_int[] matrixwrite)
	{
		// Every run sets slot 0 to 1 with write code 2, regardless of inputs.
		matrixout[0]=1;		
		matrixwrite[0]=2;
	}
}
