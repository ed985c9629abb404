using asics;
using System;
using System.Runtime.InteropServices;
using static asics.asi;

/// <summary>
/// Wire link part: keeps its settings in a native block shared with the host, drawn as one
/// horizontal segment with a connection point at each end.
/// </summary>
class asi_hlink : asiobj
{
    private IntPtr acodata;

    /// <summary>
    /// Sequential layout with Pack = 1 fixes the field order and removes padding, so reordering or
    /// inserting a field changes the native block the host reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private class datas
    {
        //input parameters
        public uint largeur___;             // width in pixels
        public uint hauteur___;             // height in pixels
        public int etat___;                 // uses only for visio
        public uint selectionne___;         // uses only for visio RGB color
        public int posx___;                 // position from document
        public int posy___;                 // position from document
        public int rotation___;             // orientation of object

        // graphics
        public int usecustomcolor___;       // whether the color in the equipment is used (else in friends)
        public uint c_static___;            // color of the static pen without customcolor
        public uint c_true___;              // color of the true-state pen without customcolor
        public uint c_false___;             // color of the false-state pen without customcolor
        public int l_style___;              // thick of the next pen without customcolor
        public int shortcircuit___;         // shortcircuit 1 or 0
        public uint p_static___;            // color of the static pen with customcolor
        public uint p_true___;              // color of the true-state pen with customcolor
        public uint p_false___;             // color of the false-state pen with customcolor
        public float intensity___;          // current intensity in the loop

        public datas()
        {

        }
    }
    /// <summary>
    /// Managed copy of the native block; validatedata___ moves it in either direction, so edits to
    /// D reach the host only after a copy back.
    /// </summary>
    private datas D = new datas();

    //override properties
    public override void init___()
    {
        D.shortcircuit___ = 0;
    }

    public override void validatedata___(bool read)
    {
        // read == true copies the managed fields out to native memory; false pulls the native
        // block back into D, overwriting any unsaved managed changes.
        if (read == true)
        {
            Marshal.StructureToPtr(D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }

    /// <summary>
    /// Sets defaults, then allocates a native block of exactly the marshalled size and copies D
    /// into it; the host receives this pointer and its size through datasize.
    /// </summary>
    public override IntPtr dllinit___(asi asi, ref uint datasize)
    {
        gasi = asi;

        // init default values
        D.largeur___ = 50;
        D.hauteur___ = 10;
        D.shortcircuit___ = 0;
        D.etat___ = -1;              // init default value
        D.selectionne___ = 0;

        // The native block's size comes from the struct layout, so adding a field changes datasize
        // as well.
        datasize = (uint)Marshal.SizeOf(D);
        IntPtr pdatas = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, pdatas, false);
        acodata = pdatas;

        return pdatas;
    }
    public override Boolean getproperties___(int propertie, ref Object value)
    {
        switch (propertie)
        {
            case 0:	// size x          
                value = D.largeur___;
                return true;
            case 1:	// size y
                value = D.hauteur___;
                return true;
            case 2:	// is used in visio
                value = D.selectionne___;
                return true;
            // Reported as a fixed 1 and refused on write.
            case 3: // distorsion factor (sensor : 0.0 - 1.0 )
                value = 1;
                return true;
            case 4: // rotation
                value = D.rotation___;
                return true;
            case 5:	// x
                value = D.posx___;
                return true;
            case 6: // y
                value = D.posy___;
                return true;

            // special requests

            case 258:// intensity
                value = D.intensity___;
                return true;
            case 259: // short circuit
                value = D.shortcircuit___;
                return true;

            // random request
            case 1000: // random number
                value = 1234;
                return true;

            // subobject request
            case 1001: // number of subobject
                value = 2;
                return true;
        }
        return false;
    }

    public override Boolean setproperties___(int propertie, Object value)
    {
        switch (propertie)
        {
            // The value is unboxed as uint, so the caller has to box a uint here, unlike the int
            // unboxed for position and rotation.
            case 0: // size x
                D.largeur___ = (uint)value;
                // Casting to int makes widths of 2^31 and above negative, so those are clamped to
                // 10 too; e.g. a width of 4 becomes 10.
                if ((int)D.largeur___ < 10) D.largeur___ = 10;
                return true;
            case 1: // size y
                return false;		// can not be set
            case 2: // is used in visio
                D.selectionne___ = (uint)(int)value;
                return true;
            case 3: // time distorsion
                return false;		// can not be set
            case 4: // rotation
                D.rotation___ = (int)value;
                return true;
            case 5:	// x
                D.posx___ = (int)value;
                return true;
            case 6: // y
                D.posy___ = (int)value;
                return true;

            // special request
            case 258:
                D.intensity___ = (float)value;
                return true;
            case 259: // shortcircuit
                D.shortcircuit___ = (int)value;
                return true;
        }

        return false;
    }

    public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
    {
        // The segment runs from the origin to the current width, matching the two connection
        // points listed below.
        MoveToEx_(rotation, 0, 0);
        LineTo_(rotation, (int)D.largeur___, 0);
    }

    public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
    {

    }

    /// <summary>
    /// Writes two entries, so the caller's arrays need room for at least two.
    /// </summary>
    public override void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy)
    {
        connexiontype[0] = 2;
        connexiontype[1] = 2;
        connexionsx[0] = 0;
        connexionsy[0] = 0;
        connexionsx[1] = (int)D.largeur___;
        connexionsy[1] = 0;
        nconnexion = 2;
    }

    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
        matrixout[0] = 1.0;
        matrixwrite[0] = 2;
    }
}
