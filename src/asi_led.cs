/*
 * Defines a drawable circuit component with three drawing models, selected by model___, whose
 * state lives in the packed class D and in an unmanaged copy of it. dllinit___ fills D with
 * defaults, allocates the unmanaged block and returns its pointer. validatedata___ then copies D
 * to that block or back again, so dllinit___ must run before any copy. draw___ and getconnexion___
 * both branch on the same model value, so the connection points fall on the ends of the drawn
 * lines. visudraw___ adds a red cross only for model 2 once the flag set through property
 * 0x10000014 is true.
 */
using asics;
using System;
using System.Runtime.InteropServices;
using static asics.asi;

internal class asi_led : asiobj

{
    /// <summary>
    /// Pointer to the unmanaged block returned by dllinit___; validatedata___ reads and writes
    /// through it, so it must already be set when that method is called.
    /// </summary>
    private IntPtr acodata;

    /// <summary>
    /// Sequential layout with Pack = 1 makes the unmanaged block follow the field order with no
    /// padding, so reordering, adding or retyping fields changes every offset in that block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private class datas
    {
        //input parameters
        public int posx___;					// position from document
        public int posy___;					// position from document
        public int rotation___;				// orientation of object
        public uint largeur___;				// width in pixels
        public uint hauteur___;				// height in pixels
        public uint selectionne___;			// used only for visio   
        public int model___;				// 0 = I 1 = Y 2 = H
        public uint truecolor___;
        public uint falsecolor___;
        public int etat1___;				// not used in non contacts
        public int etat2___;				// not used in non contacts
        public double seuiltension___;
        /// <summary>
        /// Each ByValArray field is marshaled inline as exactly 512 elements, so the three text
        /// fields make up most of the size returned by Marshal.SizeOf.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;				// free comments
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;				// reference
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;			// provider


        public double fetat1___;            // force etat1
        public uint color___;               // 0-255 byte0 green byte1 blue byte2 red

        public int unit___;                 // 0 = no unit 1 = W 2 = Voltz 3 = Ampere
        public uint remplissage___;         //0-255 byte0 green byte1 blue byte2 red

        /// <summary>
        /// A bool field with no MarshalAs is marshaled as a 4-byte Win32 BOOL, not one byte.
        /// </summary>
        public bool destroyed___;           // interne

        public datas()
        {

        }
    }
    private datas D = new datas();

    //override properties
    public override void init___()
    {
        // init___ resets only the state fields, the voltage threshold and the destroyed flag; size
        // and colour keep whatever dllinit___ or the setters left in them.
        D.etat1___ = -1;      // init default value 
        D.etat2___ = -1;      // init default value
        D.seuiltension___ = 24;
        D.destroyed___ = false;
    }

    /// <summary>
    /// When read is true, D is copied out to the unmanaged block; when it is false, D is refilled
    /// from that block, overwriting any unsaved managed changes.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read == true)
        {
            Marshal.StructureToPtr(D, acodata, false);
        }
        else
        {
            Marshal.PtrToStructure(acodata, D);
        }
    }

    public override IntPtr dllinit___(asi asi, ref uint datasize)
    {
        gasi = asi;

        // init default values
        D.hauteur___ = 20;
        D.largeur___ = 60;
        D.etat1___ = -1;
        D.etat2___ = -1;
        // By the field's byte order, this is byte0 (green) 0x00, byte1 (blue) 0xff and byte2 (red)
        // 0xff.
        D.color___ = 0x00ffff00;

        // The block size comes from the marshaled layout, not from the managed object, and is
        // reported to the caller through datasize.
        datasize = (uint)Marshal.SizeOf(D);
        IntPtr pdatas = Marshal.AllocHGlobal((int)datasize);
        Marshal.StructureToPtr(D, pdatas, false);

        // The text arrays are created only after the first copy into the block; they get 512
        // elements to match SizeConst for later copies made by validatedata___.
        D.ref___ = new char[512];			// this allocate memory for mashaling
        D.desi___ = new char[512];
        D.fourni___ = new char[512];
        acodata = pdatas;

        return pdatas;
    }

    /// <summary>
    /// Unknown ids return false and leave value as it was; every known id boxes its own type, such
    /// as uint, int, float or char[].
    /// </summary>
    public override Boolean getproperties___(int propertie, ref Object value)
    {
        switch (propertie)
        {

            case 0:	// size x		
                switch (D.model___)
                {
                    case 0: // I				
                        value = D.largeur___ / 2;
                        break;
                    case 1: // Y
                        value = D.largeur___;
                        break;
                    case 2:
                        value = D.largeur___ / 2;
                        break;
                }
                return true;
            case 1:	// size y
                value = D.hauteur___;
                return true;
            case 2:	// is used in visio
                value = D.selectionne___;
                return true;
            case 3: // distorsion factor (sensor : 0.0 - 1.0 )
                value = 0;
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
            // The array itself is returned, not a copy, so a caller that edits it changes D
            // directly.
            case 7: // ref
                value = D.ref___;
                return true;
            case 8: // desi
                value = D.desi___;
                return true;
            case 9: // fourni
                value = D.fourni___;
                return true;

            // lists
            case 256: // threshold
                value = 1e-05f;
                return true;
        }
        return false;
    }

    /// <summary>
    /// Every cast unboxes to an exact type and throws InvalidCastException on a mismatch; for
    /// example, ids 2, 4, 5 and 6 need a boxed int. Ids 0, 1 and 3 are refused.
    /// </summary>
    public override Boolean setproperties___(int propertie, Object value)
    {
        switch (propertie)
        {
            case 0: // size x
                return false;	// can not be set
            case 1: // size y
                return false;	// can not be set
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
            case 7: // ref
                // The caller's array is stored by reference, and its length is not checked against
                // the 512 of SizeConst.
                D.ref___ = (char[])value;
                return true;
            case 8: // desi
                D.desi___ = (char[])value;
                return true;
            case 9: // fourni
                D.fourni___ = (char[])value;
                return true;

            // Sets the only flag that visudraw___ checks; no getter id returns it.
            case 0x10000014:
                D.destroyed___ = (bool)value;
                return true;
        }

        return false;
    }

    public override void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation)
    {
        // Holds three x,y vertices and is reused for every triangle passed to Polygon_.
        int[,] point = new int[3, 2];

        int model = D.model___;

        switch (model)
        {
            case 0: // I		
                SelectObject(staticpen);
                SelectObject(GetStockObject(BLACK_BRUSH));
                MoveToEx_(rotation, 0, 10);
                LineTo_(rotation, 30, 10);
                MoveToEx_(rotation, 20, 0);
                LineTo_(rotation, 20, 20);

                point[0, 0] = 10; point[0, 1] = 0;
                point[1, 0] = 10; point[1, 1] = 20;
                point[2, 0] = 20; point[2, 1] = 10;
                Polygon_(rotation, point, 3);
                break;

            case 2: // H			
                SelectObject(staticpen);
                SelectObject(GetStockObject(BLACK_BRUSH));
                MoveToEx_(rotation, 0, 10);
                LineTo_(rotation, 10, 10);
                MoveToEx_(rotation, 20, 0);
                LineTo_(rotation, 20, 20);

                point[0, 0] = 10; point[0, 1] = 0;
                point[1, 0] = 10; point[1, 1] = 20;
                point[2, 0] = 20; point[2, 1] = 10;
                Polygon_(rotation, point, 3);

                MoveToEx_(rotation, 18, 0);
                LineTo_(rotation, 30, -12);
                LineTo_(rotation, 25, -12);
                MoveToEx_(rotation, 30, -12);
                LineTo_(rotation, 30, -7);
                MoveToEx_(rotation, 28, -2);
                LineTo_(rotation, 40, -14);
                LineTo_(rotation, 35, -14);
                MoveToEx_(rotation, 40, -14);
                LineTo_(rotation, 40, -9);
                break;

            case 1: // Y		
                SelectObject(staticpen);
                // NULL_BRUSH leaves the outer rectangle as an outline only; BLACK_BRUSH is
                // selected again before the filled triangles.
                SelectObject(GetStockObject(NULL_BRUSH));
                Rectangle_(rotation, 0, 0, 60, 40);
                MoveToEx_(rotation, 0, 10);
                LineTo_(rotation, 10, 10);
                LineTo_(rotation, 10, 30);
                LineTo_(rotation, 0, 30);

                MoveToEx_(rotation, 5, 22);
                LineTo_(rotation, 15, 22);
                SelectObject(GetStockObject(BLACK_BRUSH));

                point[0, 0] = 10; point[0, 1] = 22;
                point[1, 0] = 5; point[1, 1] = 17;
                point[2, 0] = 15; point[2, 1] = 17;
                Polygon_(rotation, point, 3);

                MoveToEx_(rotation, 20, 20);
                LineTo_(rotation, 30, 20);
                SelectObject(GetStockObject(BLACK_BRUSH));

                point[0, 0] = 30; point[0, 1] = 20;
                point[1, 0] = 25; point[1, 1] = 17;
                point[2, 0] = 25; point[2, 1] = 23;
                Polygon_(rotation, point, 3);

                MoveToEx_(rotation, 35, 15);
                LineTo_(rotation, 35, 25);

                MoveToEx_(rotation, 35, 20);
                LineTo_(rotation, 50, 10);
                LineTo_(rotation, 60, 10);

                MoveToEx_(rotation, 35, 20);
                LineTo_(rotation, 50, 30);
                LineTo_(rotation, 60, 30);

                point[0, 0] = 50; point[0, 1] = 30;
                point[1, 0] = 46; point[1, 1] = 25;
                point[2, 0] = 43; point[2, 1] = 28;
                Polygon_(rotation, point, 3);
                break;

            default:
                return;
        }
    }

    /// <summary>
    /// Only model 2 with the destroyed flag set draws anything here: a red rectangle over the 30x20
    /// body with both diagonals crossing it.
    /// </summary>
    public override void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation)
    {
        if (D.model___ == 2)
        {
            if (D.destroyed___ == true)
            {
                gdiobj highlight = new gdiobj(1, 0xffff0000); // red

                SelectObject(highlight);
                Rectangle_(rotation, 0, 0, 30, 20);
                MoveToEx_(rotation, 0, 0);
                LineTo_(rotation, 30, 20);
                MoveToEx_(rotation, 30, 0);
                LineTo_(rotation, 0, 20);
            }
        }
    }

    public override void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy)
    {
        int n = 0;

        switch (D.model___)
        {
            case 0: // I
                connexiontype[n] = 2;
                connexionsx[n] = 0;
                connexionsy[n] = 10;
                n++;

                connexiontype[n] = 2;
                connexionsx[n] = 30;
                connexionsy[n] = 10;
                n++;
                break;

            case 2: // H
                connexiontype[n] = 2;
                connexionsx[n] = 0;
                connexionsy[n] = 10;
                n++;

                connexiontype[n] = 2;
                connexionsx[n] = 30;
                connexionsy[n] = 10;
                n++;
                break;

            case 1: // Y
                connexiontype[n] = 2;
                connexionsx[n] = 0;
                connexionsy[n] = 10;
                n++;

                connexiontype[n] = 2;
                connexionsx[n] = 0;
                connexionsy[n] = 30;
                n++;

                connexiontype[n] = 2;
                connexionsx[n] = 60;
                connexionsy[n] = 10;
                n++;

                connexiontype[n] = 2;
                connexionsx[n] = 60;
                connexionsy[n] = 30;
                n++;
                break;
        }
        nconnexion = n;
    }

    /// <summary>
    /// Leaves matrixout and matrixwrite untouched on every step.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
    }
}
