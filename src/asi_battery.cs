/*
 * Battery element for the asics host: a two-terminal symbol, a short-circuit overlay, and a run___
 * step that pushes the terminals apart until their difference reaches the nominal voltage
 * tension___. State sits in a packed D that is mirrored to an unmanaged block allocated by
 * dllinit___ and synced by validatedata___, so dllinit___ has to run first. Properties are read
 * and written by id. The short-circuit flag can only be written, through the class's own id
 * ASI_BATTERY_SHORTCIRCUITED, and it stays set until it is written false.
 */
using asics;
using System;
using System.Runtime.InteropServices;

using AltSDK2.Runtime.Drawing;

internal class asi_battery : asi.asiobj
{
    /// <summary>
    /// A property id handled only by setproperties___; getproperties___ has no case for it.
    /// </summary>
    private const int ASI_BATTERY_SHORTCIRCUITED = 0x10000004;

    /// <summary>
    /// The fields differ from those of the supply elements (tension___ and a bool flag, with no
    /// scsymbol___ or num___), so the marshalled block size differs as well.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    class datas
    {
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
        public float tension___;
        public double delta___;
        public bool shortcircuit___;
    }

    private datas D = new datas();
    private IntPtr acodata;

    public override void init___()
    {
        D.shortcircuit___ = false;
    }

    public override void validatedata___(bool read)
    {
        // read = true writes D into the block; false refreshes D from the block.
        if (read) Marshal.StructureToPtr(D, acodata, false); else Marshal.PtrToStructure(acodata, D);
    }

    public override IntPtr dllinit___(asi asi, ref uint datasize)
    {
        gasi = asi;
        // Defaults are a nominal voltage of 4.5 and a 40 by 80 size, and these are what the first
        // copy into the block carries.
        D.tension___ = 4.5f;
        D.largeur___ = 40;
        D.hauteur___ = 80;
        D.shortcircuit___ = false;

        datasize = (uint)Marshal.SizeOf(D);
        IntPtr pnt = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, pnt, false);

        // The three text fields get 512-element buffers, matching their SizeConst, only after that
        // first copy.
        D.@ref___ = new char[512];
        D.desi___ = new char[512];
        D.fourni___ = new char[512];
        acodata = pnt;
        return pnt;
    }

    public override bool getproperties___(int propertie, ref object value)
    {
        bool result = false;

        switch (propertie)
        {
            case asi.ASI_LARGEUR: { value = D.largeur___; result = true; } break;
            case asi.ASI_HAUTEUR: { value = D.hauteur___; result = true; } break;
            case asi.ASI_SELECTIONNE: { value = D.selectionne___; result = true; } break;
            case asi.ASI_MODIFIABLE: { value = (int)0; result = true; } break;
            case asi.ASI_ROTATION: { value = D.rotation___; result = true; } break;
            case asi.ASI_XREAL: { value = D.posx___; result = true; } break;
            case asi.ASI_YREAL: { value = D.posy___; result = true; } break;
            case asi.ASI_REF: { value = D.@ref___; result = true; } break;
            case asi.ASI_DESIGNATION: { value = D.desi___; result = true; } break;
            case asi.ASI_FOURNISSEUR: { value = D.fourni___; result = true; } break;

            // The nominal voltage is returned as a boxed float; there is no getter for the
            // short-circuit flag or the point count.
            case asi.ASI_TENSIONNOMINALE: { value = D.tension___; result = true; } break;
        }
        return result;
    }

    public override bool setproperties___(int propertie, object value)
    {
        bool result = false;

        switch (propertie)
        {
            case asi.ASI_POSX: { result = false; } break;
            case asi.ASI_POSY: { result = false; } break;
            case asi.ASI_SELECTIONNE: { D.selectionne___ = (uint)(int)value; result = true; } break;
            case asi.ASI_MODIFIABLE: { result = false; } break;
            case asi.ASI_ROTATION: { D.rotation___ = (int)value; result = true; } break;
            case asi.ASI_XREAL: { D.posx___ = (int)value; result = true; } break;
            case asi.ASI_YREAL: { D.posy___ = (int)value; result = true; } break;
            case asi.ASI_REF: { D.@ref___ = (char[])value; result = true; } break;
            case asi.ASI_DESIGNATION: { D.desi___ = (char[])value; result = true; } break;
            case asi.ASI_FOURNISSEUR: { D.fourni___ = (char[])value; result = true; } break;

            // Unboxing requires value to be a boxed float here and a boxed bool for the
            // short-circuit id; any other type throws InvalidCastException.
            case asi.ASI_TENSIONNOMINALE: { D.tension___ = (float)value; result = true; } break;
            case ASI_BATTERY_SHORTCIRCUITED: { D.shortcircuit___ = (bool)value; result = true; } break;
        }
        return result;
    }

    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, int rotation)
    {
        // The symbol spans x 0 to 80 around y = 20: a lead to x 35, a tall plate from y 0 to 40 at
        // x 35, a short plate three lines thick at x 44 to 46, and a lead from x 45 to 80.
        SelectObject(staticpen);
        MoveToEx_(rotation, 0, 20);
        LineTo_(rotation, 35, 20);
        MoveToEx_(rotation, 35, 0);
        LineTo_(rotation, 35, 40);
        MoveToEx_(rotation, 44, 15);
        LineTo_(rotation, 44, 25);
        MoveToEx_(rotation, 45, 15);
        LineTo_(rotation, 45, 25);
        MoveToEx_(rotation, 46, 15);
        LineTo_(rotation, 46, 25);
        MoveToEx_(rotation, 45, 20);
        LineTo_(rotation, 80, 20);
    }

    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, int rotation)
    {
        // The flag is never decremented, so the rectangle and cross over 0..80 by 0..40 are drawn
        // on every call while it is true; otherwise nothing is drawn.
        if (D.shortcircuit___)
        {
            asi.gdiobj pen = new asi.gdiobj(1, 0xFFFF0000);
            SelectObject(pen);
            Rectangle_(rotation, 0, 0, 80, 40);
            MoveToEx_(rotation, 0, 0);
            LineTo_(rotation, 80, 40);
            MoveToEx_(rotation, 80, 0);
            LineTo_(rotation, 0, 40);
        }
    }

    public override void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy)
    {
        // Two connections, at (0, 20) and (80, 20), the ends of the leads; nconnexion receives the
        // count written, which is 2.
        int i = 0;
        connexiontype[i] = 2;
        connexionsx[i] = 0;
        connexionsy[i] = 20;
        i++;
        connexiontype[i] = 2;
        connexionsx[i] = 80;
        connexionsy[i] = 20;
        i++;
        nconnexion = i;
    }

    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
        double delta;
        double di;
        double v;
        double ii;

        // This adds to delta___ the gap between tension___ and the measured difference matrixin[0]
        // - matrixin[1], divided by 50, and spreads delta___ across the two terminals. Example: a
        // tension of 4.5 with inputs 3 and 0 gives a gap of 1.5, so delta___ grows by 0.03 and the
        // outputs become 3.03 and -0.03. Unlike the supplies, delta___ is not clamped.
        delta = 50.0;

        di = D.tension___;
        v = matrixin[0] - matrixin[1];

        ii = di - v;
        D.delta___ += ii / delta;
        ii = D.delta___;

        matrixwrite[0] = 4;
        matrixwrite[1] = 4;

        matrixout[0] = matrixin[0] + ii;
        matrixout[1] = matrixin[1] - ii;
    }
}
