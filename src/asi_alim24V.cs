/*
 * Circuit element for a 24 V supply, plugged into the asics host through asi.asiobj overrides. Its
 * state lives in a packed datas instance D, which dllinit___ copies into unmanaged memory that it
 * allocates. validatedata___ then copies between that block and D, so dllinit___ must run first.
 * draw___ paints the symbol labelled 24V, visudraw___ adds the lead and a temporary short-circuit
 * cross, and run___ pulls the single connection toward 24 V on each step. The property methods
 * read and write fields of D by id.
 */
using asics;
using AltSDK2.Runtime.Drawing;
using System;
using System.Runtime.InteropServices;

internal class asi_alim24v : asics.asi.asiobj {

    /// <summary>
    /// Packed sequential layout: field order and the 512-element char arrays fix the block's size
    /// and offsets, so changing either changes datasize.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    class datas {
        public int posx___;
        public int posy___;
        public int rotation___;
        public uint largeur___;
        public uint hauteur___;
        public uint selectionne___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] @ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] scsymbol___;
        public double delta___;
        public uint num___;
        public int shortcircuit___;
    }

    private datas D = new datas();
    private IntPtr acodata;

    public override void init___() {
        D.shortcircuit___ = 0;
    }

    public override IntPtr dllinit___(asics.asi asi, ref uint datasize) {
        gasi = asi;

        D.largeur___ = 40;
        D.hauteur___ = 50;

        // Sized from the marshalled layout; the pointer is kept in acodata, which validatedata___
        // relies on.
        datasize = (uint)Marshal.SizeOf(D);
        IntPtr pnt = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, pnt, false);

        acodata = pnt;
        return pnt;
    }

    public override void validatedata___(bool read) {
        // read = true writes D into the block; false refreshes D from the block.
        if (read) Marshal.StructureToPtr(D, acodata, false); else Marshal.PtrToStructure(acodata, D);
    }

    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation) {
        // The counter is 2 after a short circuit is set, so the cross appears on the next two
        // calls only.
        if (D.shortcircuit___ > 0) {
            D.shortcircuit___--;
            gasi.SelectObject(unknowpen);
            gasi.MoveToEx_(rotation, 0, 0);
            gasi.LineTo_(rotation, 40, 40);
            gasi.MoveToEx_(rotation, 40, 0);
            gasi.LineTo_(rotation, 0, 40);
        }
        // The lead is drawn with truepen here, whereas the 0 V element uses falsepen.
        gasi.SelectObject(truepen);
        gasi.MoveToEx_(rotation, 20, 35);
        gasi.LineTo_(rotation, 20, 50);
    }

    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation) {
        SetBkMode(0);
        gasi.SelectObject(staticpen);
        gasi.SelectObject(gasi.GetStockObject(NULL_BRUSH));
        gasi.Ellipse_(rotation, 5, 5, 35, 35);
        gasi.MoveToEx_(rotation, 20, 35);
        gasi.LineTo_(rotation, 20, 50);

        AltSDK2.Runtime.Drawing.Rectangle rect = new AltSDK2.Runtime.Drawing.Rectangle(0, 0, 40, 40);
        gasi.SetTextColor(staticpen.value);
        rect = new AltSDK2.Runtime.Drawing.Rectangle(0, 0, 40, 40);
        gasi.DrawText_(rotation, "24V", 3, ref rect, asics.asi.DT_CENTER | asics.asi.DT_VCENTER | asics.asi.DT_SINGLELINE | asics.asi.DT_NOCLIP);
    }

    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite) {
        // The correction is 24 minus the input, clamped to [-1, 1]; half of it accumulates into
        // delta___, held within [-24, 24], and the output is 24 plus delta___. Example: with
        // delta___ at its initial 0, an input of 20 gives 4, clamped to 1, so delta___ becomes 0.5
        // and the output is 24.5.
        double delta = 24.0 - matrixin[0];
        if (delta < -1.0) delta = -1.0;
        if (delta > 1.0) delta = 1.0;

        D.delta___ += delta / 2;
        if (D.delta___ > 24) D.delta___ = 24;
        if (D.delta___ < -24) D.delta___ = -24;
        matrixout[0] = 24.0 + D.delta___;
        matrixwrite[0] = 4;
    }

    public override void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy) {
        // A single connection at (20, 50), the lower end of the lead.
        nconnexion = 1;
        connexiontype[0] = 2;
        connexionsx[0] = 20;
        connexionsy[0] = 50;
    }

    public override bool setproperties___(int propertie, object value) {
        bool result = false;

        switch (propertie) {
            // Unknown ids, POSX and POSY return false. The casts unbox, so value must be exactly a
            // boxed int or a char[], or an InvalidCastException is thrown.
            case asi.ASI_POSX: { result = false; } break;
            case asi.ASI_POSY: { result = false; } break;
            case asi.ASI_SELECTIONNE: { D.selectionne___ = (uint)(int)value; result = true; } break;
            case asi.ASI_ROTATION: { D.rotation___ = (int)value; result = true; } break;
            case asi.ASI_XREAL: { D.posx___ = (int)value; result = true; } break;
            case asi.ASI_YREAL: { D.posy___ = (int)value; result = true; } break;
            case asi.ASI_REF: { D.@ref___ = (char[])value; result = true; } break;
            case asi.ASI_DESIGNATION: { D.desi___ = (char[])value; result = true; } break;
            case asi.ASI_FOURNISSEUR: { D.fourni___ = (char[])value; result = true; } break;
            // A nonzero value arms the two-call cross in visudraw___, and zero clears it.
            case asi.ASI_BOOLEAN_SHORTCIRCUITED: { D.shortcircuit___ = (((int)value) != 0) ? 2 : 0; result = true; } break;
        }
        return result;
    }

    public override bool getproperties___(int propertie, ref object value) {
        bool result = false;

        switch (propertie) {
            case asi.ASI_LARGEUR: { value = D.largeur___; result = true; } break;
            case asi.ASI_HAUTEUR: { value = D.hauteur___; result = true; } break;
            case asi.ASI_SELECTIONNE: { value = D.selectionne___; result = true; } break;
            case asi.ASI_MODIFIABLE: { value = 0; result = true; } break;
            case asi.ASI_ROTATION: { value = D.rotation___; result = true; } break;
            case asi.ASI_XREAL: { value = D.posx___; result = true; } break;
            case asi.ASI_YREAL: { value = D.posy___; result = true; } break;
            case asi.ASI_REF: { value = D.@ref___; result = true; } break;
            case asi.ASI_DESIGNATION: { value = D.desi___; result = true; } break;
            case asi.ASI_FOURNISSEUR: { value = D.fourni___; result = true; } break;
            case asi.ASI_BOOLEAN_SHORTCIRCUITED: { value = D.shortcircuit___; result = true; } break;
            // Constants differing from the 0 V element: a point count of 2 and a circuit
            // resistance of 24.
            case asi.ASI_POINTSNUMBER: { value = 2; result = true; } break;
            case asi.ASI_CIRCUITRESISTANCE: { value = 24.0f; result = true; } break;
        }
        return result;
    }
}
