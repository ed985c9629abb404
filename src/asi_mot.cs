/*
 * Holds the data of a motor-type component whose model___ value decides its connection layout and
 * default voltage thresholds. dllinit___ sets defaults and allocates the unmanaged buffer that
 * validatedata___ copies D into or out of, and init___ then fills thresholds that are still zero.
 * Properties read and write fields by numeric id. Only model 3 draws a symbol, and visudraw___ and
 * run___ do nothing, so the state fields change only through properties or the buffer.
 */
using System;
using AltSDK2.Runtime.Drawing;
using System.Runtime.InteropServices;
using asics;

class asi_mot: asi.asiobj
{
    /// <summary>
    /// Packed sequentially with Pack = 1, so field order and types fix the byte layout of the
    /// acodata buffer and the size reported by dllinit___.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private class datas
    {
        public Int32 posx___;  // Control variable : Windows coordinate (top,left)
        public Int32 posy___;
        public Int32 rotation___;  // Control variable : draw rotation 0 (ROT0) 1 (ROT90) 2 (ROT180) 3 (ROT270)
        public UInt32 largeur___;  // Control variable : width (in turn of 90° don't forget switch width and height)
        public UInt32 hauteur___;  // Control height
        public UInt32 selectionne___;  // Select = true (last animation variable) DESIGN ENVIRONEMENT
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] symbol___; // name of the component
        public Int32 model___;
        public UInt32 instance___;
        public UInt32 num___;
        // Animation variable  ////////////////////////

        public Int32 etat___;
        /// <summary>
        /// Motor position, direction and angle fields are set to zero by dllinit___ and read or
        /// written nowhere else here.
        /// </summary>
        public Int32 moteurpos___;
        public Int32 lastmoteurpos___;
        public Int32 moteursens___;
        public double moteurangle___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;

        /// <summary>
        /// Upper and lower voltage thresholds; a zero upper threshold tells init___ to apply the
        /// model defaults.
        /// </summary>
        public double seuilmotor___;
        public double seuilminimotor___;
        public double speed___; // tr/s

        public float resistance___;
        public float intensity___;


    };
    private datas D = new datas();

    private nint acodata;  // Buffer to send to the server /////

    /// <summary>
    /// Only acts while seuilmotor___ is 0.0, so thresholds already loaded from the buffer survive.
    /// Models 0 and 2 get 230 and 50, model 1 gets 200 and 40, model 3 gets 12 and 6, and any other
    /// model gets 200 and 50.
    /// </summary>
    public override void init___()
    {
        if (D.seuilmotor___ == 0.0)
        {
            switch (D.model___)
            {
                case 0:
                    D.seuilmotor___ = 230.0;
                    D.seuilminimotor___ = 50.0;
                    break;
                case 1:
                    D.seuilmotor___ = 200.0;
                    D.seuilminimotor___ = 40.0;
                    break;
                case 2:
                    D.seuilmotor___ = 230.0;
                    D.seuilminimotor___ = 50.0;
                    break;
                case 3:
                    D.seuilmotor___ = 12.0;
                    D.seuilminimotor___ = 6.0;
                    break;
                case 4:
                case 5:
                case 6:
                default:
                    D.seuilmotor___ = 200.0;
                    D.seuilminimotor___ = 50.0;
                    break;
            }
        }
    }


    /// <summary>
    /// With read true, D is written into acodata; with read false, the buffer is read back into the
    /// same D instance.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read == true)
        {
            Marshal.StructureToPtr(D, (IntPtr)acodata, false);
        }
        else
        {
            Marshal.PtrToStructure((IntPtr)acodata, D);
        }
    }

    //*************  Automata simulation code    ********************************************
    public override nint dllinit___(asi asi, ref UInt32 datasize)
    {
        // The 70 by 40 size set first is replaced a few lines down by 40 by 80, the box used by
        // getconnexion___.
        this.gasi = asi;
        D.largeur___ = 70;
        D.hauteur___ = 40;
        D.etat___ = 0;
        D.selectionne___ = 0;

        // specifique
        D.largeur___ = 40;
        D.hauteur___ = 80;

        D.moteurpos___ = 0;
        D.moteurangle___ = 0.0;
        D.moteursens___ = 0;
        D.seuilminimotor___ = 0.0;
        // Zeroing the upper threshold makes the next init___ call fill in the defaults for the
        // model.
        D.seuilmotor___ = 0.0;

        D.speed___ = 0.0;

        D.resistance___ = 100.0f;

        // The size follows the declared layout, including the four 512-char slots, not the current
        // contents of D.
        datasize = (UInt32)Marshal.SizeOf(D);
        acodata = Marshal.AllocHGlobal((int)datasize);  // Allocate memory to build the buffer
        Marshal.StructureToPtr(D, (IntPtr)acodata, false);  // Build in the buffer

        // Alloc the memory for read/write 512 in char array C#
        D.ref___ = new char[512];
        D.desi___ = new char[512];
        D.fourni___ = new char[512];
        D.symbol___ = new char[512];
        return acodata;
    }

    /// <summary>
    /// Returns true with the boxed field for each known id and false for any other id; id 3 always
    /// reads as 0.
    /// </summary>
    public override bool getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            case 0:
                value = D.largeur___;
                return true;
            case 1:
                value = D.hauteur___;
                return true;
            case 2:
                value = D.selectionne___;
                return true;
            case 3:
                value = 0;
                return true;
            case 4:
                value = D.rotation___;
                return true;
            case 5:
                value = D.posx___;
                return true;
            case 6:
                value = D.posy___;
                return true;
            case 7:
                value = D.ref___;
                return true;
            case 8:
                value = D.desi___;
                return true;
            case 9:
                value = D.fourni___;
                return true;
            case 256:
                value = D.resistance___;
                return true;
            case 258:
                value = D.intensity___;  // Intensity in A
                return true;
            case 1280:
                value = D.symbol___;
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false for width, height, id 3 and unknown ids, which include 256, so resistance
    /// cannot be written here. Each cast unboxes and throws on a mismatched boxed type; id 2
    /// expects a boxed int.
    /// </summary>
    public override bool setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            case 0:
                return false;
            case 1:
                return false;
            case 2:
                D.selectionne___ = (UInt32)(int)value;
                break;
            case 3:
                return false;
            case 4:
                D.rotation___ = (Int32)value;
                break;
            case 5:
                D.posx___ = (Int32)value;
                break;
            case 6:
                D.posy___ = (Int32)value;
                break;
            case 7:
                D.ref___ = (char[])value;
                break;
            case 8:
                D.desi___ = (char[])value;
                break;
            case 9:
                D.fourni___ = (char[])value;
                break;
            case 258:
                D.intensity___ = (float)value;
                break;
            case 1280:
                D.symbol___ = (char[])value;
                break;
            case 268435458:
                D.etat___ = (int)value;
                break;
            default:
                return false;
        }
        return true;
    }




    // Positive motor ///////////////////////
    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, Int32 rotation)
    {
        // Every other model draws nothing here. The symbol is a circle of radius 10 centered on
        // (20,0) with leads out to x 0 and x 40 and an M inside, so it extends above the top edge
        // of the box.
        if (D.model___ == 3)
        {
            AltSDK2.Runtime.Drawing.Rectangle r;
            r = new AltSDK2.Runtime.Drawing.Rectangle();
            // Symbole
            SelectObject(staticpen);
            SelectObject(staticpen);
            SelectObject(GetStockObject(NULL_BRUSH));
            MoveToEx_(rotation, 0, 0);
            LineTo_(rotation, 10, 0);
            Ellipse_(rotation, 10, -10, 30, 10);
            MoveToEx_(rotation, 30, 0);
            LineTo_(rotation, 40, 0);
            r.Left = 10;
            r.Top = -5;
            r.Right = 22;
            r.Bottom = 10;
            DrawText_(rotation, "M", 1, ref r, 0x125);
            // END  Symbole
        }
    }




    /// <summary>
    /// Draws nothing, so no state-dependent overlay appears for any model.
    /// </summary>
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, Int32 rotation)
    {
    }
    /// <summary>
    /// Builds the terminal list in order with i as the running count, and the caller's arrays must
    /// be large enough. Counts per model: 4 for models 0 and 6, 3 for models 1, 3, 4 and 5, 7 for
    /// model 2, and 2 for any other value.
    /// </summary>
    public override void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy)
    {
        int i = 0;

        // Connection HAUT
        if (D.model___ == 0 || D.model___ == 1 || D.model___ == 2 || D.model___ == 3 || D.model___ == 4 || D.model___ == 6)
        {
            connexiontype[i] = 2;
            connexionsx[i] = 0;
            connexionsy[i] = 0;
            i++;
        }
        if (D.model___ == 0 || D.model___ == 2 || D.model___ == 5 || D.model___ == 6)
        {
            connexiontype[i] = 2;
            connexionsx[i] = 20;
            connexionsy[i] = 0;
            i++;
        }
        // Present for every model, so the top-right point always exists.
        connexiontype[i] = 2;
        connexionsx[i] = 40;
        connexionsy[i] = 0;
        i++;

        // Only model 2 adds the three bottom terminals at y 80, the full box height.
        if (D.model___ == 2)
        {
            connexiontype[i] = 2;
            connexionsx[i] = 0;
            connexionsy[i] = 80;
            i++;
            connexiontype[i] = 2;
            connexionsx[i] = 20;
            connexionsy[i] = 80;
            i++;
            connexiontype[i] = 2;
            connexionsx[i] = 40;
            connexionsy[i] = 80;
            i++;
        }


        // The left-middle point at (0,40) is added last for every model, so it is always the final
        // entry.
        connexiontype[i] = 2;
        connexionsx[i] = 0;
        connexionsy[i] = 40;
        i++;

        // END CONNECTION
        nconnexion = i;
    }

    /// <summary>
    /// Empty, so inputs are ignored and nothing is written to matrixout or matrixwrite.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref System.Int32[] matrixwrite)
    {
    }
}
