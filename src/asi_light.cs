/*
 * Implements a two-terminal circuit component whose kind (lamp, switches, meters, diode, bridge,
 * per the case comments) is chosen by model___, with all its state held in the packed datas record
 * D. dllinit___ sets defaults and allocates the unmanaged buffer that validatedata___ copies D
 * into or out of, and init___ then adjusts electrical values for the chosen model. Numeric
 * property ids read and write single fields through getproperties___ and setproperties___. Each
 * run___ call turns the two input potentials into new state, output potentials and quick-variable
 * writes. draw___ paints the fixed symbol, and visudraw___ paints the state-dependent overlay from
 * the fields run___ updated.
 */
using System;
using AltSDK2.Runtime.Drawing;
using System.Runtime.InteropServices;
using asics;


class asi_light: asi.asiobj
{
    /// <summary>
    /// Sequential layout with Pack = 1 means field order and types fix the exact bytes in the
    /// acodata buffer, so adding, removing or reordering fields changes the size reported by
    /// dllinit___ and the meaning of every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class datas
    {
        /// <summary>
        /// Main state: run___ stores the lamp brightness as an unclamped non-negative integer for
        /// model 0, and 0 or 1 for the switch-like models.
        /// </summary>
        public int etat___;
        public UInt32 selectionne___;

        public Int32 posx___;
        public Int32 posy___;
        public Int32 rotation___;

        public UInt32 largeur___;
        public UInt32 hauteur___;

        /// <summary>
        /// Set at the end of every run___ to 1 when the matching input is above 12.0, else 0;
        /// visudraw___ uses them to pick the pen for each lead.
        /// </summary>
        public Int32 etat1___;
        public Int32 etat2___;

        /// <summary>
        /// Packed color whose low byte, bits 8 to 15 and bits 16 to 23 are read separately by the
        /// lamp drawing; dllinit___ sets 65535, giving 0xFF in the two lower bytes and 0 in bits 16
        /// to 23.
        /// </summary>
        public UInt32 color___;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;

        /// <summary>
        /// Selects the component kind in every switch below; no method here ever assigns it, so it
        /// only changes through validatedata___(false).
        /// </summary>
        public Int32 model___;
        /// <summary>
        /// Latest meter reading written by run___ for models 3 and 6, and forwarded, scaled by
        /// 1000, to the quick variable.
        /// </summary>
        public float fetat1___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] symbol___;

        public UInt32 instance___;
        public UInt32 num___;

        public Int32 lastlightstate___;
        /// <summary>
        /// Last on/off value reported for the lamp; a quick-variable write happens only when run___
        /// computes a different value.
        /// </summary>
        public Int32 lightstate___;

        public float resistance___;
        public float intensity___;

        /// <summary>
        /// Tick count of the last property-258 write; model 6 zeroes intensity___ once more than
        /// 500 ticks have passed since it.
        /// </summary>
        public UInt32 intensitywritetime___;
        /// <summary>
        /// Tick count of the last run___ in which the lamp was lit, used to hold it on for 50 ticks
        /// afterwards.
        /// </summary>
        public UInt32 lasttimeon___;

        public float capacitor___;
        public float inductor___;

        /// <summary>
        /// Potential difference shown by visudraw___ for the meters; run___ writes it only for
        /// model 0, so for the meters it comes from property 268435457.
        /// </summary>
        public float ddp___;
    };
    /// <summary>
    /// Public so other code can reach the fields directly; the buffer only sees changes after
    /// validatedata___(true).
    /// </summary>
    public datas D = new datas();

    private nint acodata;  // Buffer to send to the server /////

    /// <summary>
    /// Only models 3 and 6 are changed: the volt meter gets a resistance of 1e11 and zero
    /// capacitance and inductance, and the intensity meter zero resistance. Every other model keeps
    /// the values from dllinit___ or from the buffer.
    /// </summary>
    public override void init___()
    {
        switch (D.model___)
        {
            case 3:
                D.resistance___ = (float)1e11;
                D.capacitor___ = (float)0.0;
                D.inductor___ = (float)0.0;
                break;
            case 6:
                D.resistance___ = (float)0.0;
                break;
        }
    }

    /// <summary>
    /// With read true, D is serialized into acodata. With read false, acodata is deserialized back
    /// into the same D instance, so values written into the buffer replace the managed fields.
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
        // Sets the symbol box to 70 by 40, which matches the drawing coordinates (x 0 to 70, y
        // mostly 0 to 40), and gives default resistance, capacitance and inductance before the
        // buffer is built.
        this.gasi = asi;
        D.largeur___ = 70;
        D.hauteur___ = 40;
        D.etat___ = 0;
        D.selectionne___ = 0;
        D.color___ = 65535;

        D.resistance___ = 100.0f;
        D.capacitor___ = 0.1f;
        D.inductor___ = 1.0f;

        // The size comes from the declared layout, including four 512-char slots, not from the
        // current contents of D, so it is the same before the arrays exist.
        datasize = (UInt32)Marshal.SizeOf(D);
        acodata = Marshal.AllocHGlobal((int)datasize);  // Allocate memory to build the buffer
        Marshal.StructureToPtr(D, (IntPtr)acodata, false);  // Build in the buffer

        // Alloc the memory for read/write 512 in char array C#
        D.ref___ = new char[512];
        // The four 512-char arrays are created only after the first copy into the buffer; from
        // here on they exist, which run___ relies on when it reads symbol___[0].
        D.desi___ = new char[512];
        D.fourni___ = new char[512];
        D.symbol___ = new char[512];
        return acodata;
    }

    /// <summary>
    /// Returns true and boxes the field for each known id, and false with value untouched for any
    /// other id. Ids 0 to 9 cover geometry and text fields, and the higher ids cover the electrical
    /// values and symbol___.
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
                // Id 3 always reads as boxed int 0 and cannot be written.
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
                value = D.intensity___;
                return true;
            case 546:
                value = D.capacitor___;
                return true;
            case 547:
                value = D.inductor___;
                return true;
            case 1280:
                value = D.symbol___;
                return true;
            // Read-only through this id in the sense that only setproperties___ id 268435457
            // writes ddp___.
            case 268435457:
                value = D.ddp___;
                return true;
            // Returns the same field as id 256; only this id can also be written, because
            // setproperties___ rejects 256.
            case 268435465:
                value = D.resistance___;
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the id was stored, false for width, height, id 3 and any id not listed,
    /// which includes 256, 546 and 547 even though they can be read. Each cast unboxes, so the
    /// boxed type must match exactly, or an InvalidCastException is thrown.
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
                // The value must be a boxed int; it is unboxed first and then converted, so -1
                // becomes 4294967295.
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
                // Stamps the write time so that run___ can drop a stale intensity for model 6.
                D.intensitywritetime___ = asi.GetTickCount();
                break;
            case 1280:
                D.symbol___ = (char[])value;
                break;
            // Write-only id: getproperties___ has no case for it, and it overwrites the state
            // run___ otherwise computes.
            case 268435458:
                D.etat___ = (int)value;
                break;
            case 268435457:
                D.ddp___ = (float)value;
                break;
            case 268435465:
                D.resistance___ = (float)value;
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Draws the fixed outline for the current model. Every primitive receives the rotation so that
    /// the same 70 by 40 coordinates are turned into place. Models outside 0 to 10 draw nothing.
    /// </summary>
    public override void draw___(asi.gdiobj staticpen, asi.gdiobj mobilpen, asi.gdiobj connexionpen, Int32 rotation)
    {
        switch (D.model___)
        {
            case 0: // Lamp
                SelectObject(staticpen);
                SelectObject(staticpen);
                SelectObject(GetStockObject(NULL_BRUSH));
                MoveToEx_(rotation, 0, 20);
                LineTo_(rotation, 20, 20);
                Ellipse_(rotation, 20, 5, 50, 35);
                MoveToEx_(rotation, 25, 10);
                LineTo_(rotation, 45, 30);
                MoveToEx_(rotation, 25, 30);
                LineTo_(rotation, 45, 10);
                MoveToEx_(rotation, 50, 20);
                LineTo_(rotation, 70, 20);
                break;
            case 1: // Switch simple
                {
                    SelectObject(staticpen);
                    SetBkMode(0);
                    SetTextColor(staticpen.value);
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(10, 30, 10, 10);
                    // Labels the two terminals near their ends at x 10 and x 55 with the text
                    // color taken from the static pen.
                    DrawText_(rotation, "1", 2, ref r, 0x105);
                    r = new AltSDK2.Runtime.Drawing.Rectangle(55, 30, 10, 10);
                    DrawText_(rotation, "2", 2, ref r, 0x105);

                    SelectObject(staticpen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    MoveToEx_(rotation, 0, 20);
                    LineTo_(rotation, 30, 20);
                    LineTo_(rotation, 30, 25);
                    Rectangle_(rotation, 25, 25, 45, 35);
                    MoveToEx_(rotation, 30, 35);
                    LineTo_(rotation, 27, 55);
                    LineTo_(rotation, 45, 50);
                    LineTo_(rotation, 40, 34);
                    MoveToEx_(rotation, 40, 25);
                    LineTo_(rotation, 40, 20);
                    LineTo_(rotation, 70, 20);
                }
                break;
            case 9: // Switch sans rebond
                {
                    SelectObject(staticpen);
                    SetBkMode(0);
                    SetTextColor(staticpen.value);
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(10, 30, 10, 10);
                    DrawText_(rotation, "1", 2, ref r, 0x105);
                    r = new AltSDK2.Runtime.Drawing.Rectangle(55, 30, 10, 10);
                    DrawText_(rotation, "2", 2, ref r, 0x105);

                    SelectObject(staticpen);
                    MoveToEx_(rotation, 0, 20);
                    LineTo_(rotation, 30, 20);
                    MoveToEx_(rotation, 30, 0);
                    LineTo_(rotation, 30, 40);
                    MoveToEx_(rotation, 40, 0);
                    LineTo_(rotation, 40, 40);
                    MoveToEx_(rotation, 40, 20);
                    LineTo_(rotation, 70, 20);
                }
                break;
            case 10: // Switch retour
                {
                    SelectObject(staticpen);
                    SetBkMode(0);
                    SetTextColor(staticpen.value);
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(10, 30, 10, 10);
                    DrawText_(rotation, "1", 2, ref r, 0x105);
                    r = new AltSDK2.Runtime.Drawing.Rectangle(55, 30, 10, 10);
                    DrawText_(rotation, "2", 2, ref r, 0x105);

                    SelectObject(staticpen);
                    MoveToEx_(rotation, 0, 20);
                    LineTo_(rotation, 10, 20);
                    SetArcDirection_(rotation, 0);
                    Arc_(rotation, 10, 10, 25, 30, 0, 20, 30, 20);
                    Arc_(rotation, 25, 10, 40, 30, 15, 20, 45, 20);
                    Arc_(rotation, 40, 10, 55, 30, 30, 20, 60, 20);
                    MoveToEx_(rotation, 55, 20);
                    LineTo_(rotation, 70, 20);
                }
                break;
            case 7: // Non
            case 8:
                SelectObject(staticpen);
                SetBkMode(0);
                SelectObject(staticpen);
                SelectObject(GetStockObject(NULL_BRUSH));
                MoveToEx_(rotation, 0, 20);
                LineTo_(rotation, 15, 20);
                Rectangle_(rotation, 15, 15, 55, 25);
                MoveToEx_(rotation, 55, 20);
                LineTo_(rotation, 70, 20);
                // Model 8 shares the model 7 rectangle and adds a diagonal arrow with a two-stroke
                // head at (50,5).
                if (D.model___ == 8)
                {
                    MoveToEx_(rotation, 20, 35);
                    LineTo_(rotation, 50, 5);
                    LineTo_(rotation, 43, 7);
                    MoveToEx_(rotation, 50, 5);
                    LineTo_(rotation, 49, 12);
                }
                break;
            case 2: // Oui ou
                {
                    SelectObject(staticpen);
                    SetBkMode(0);
                    SetTextColor(staticpen.value);
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(10, 30, 10, 10);
                    DrawText_(rotation, "1", 2, ref r, 0x105);
                    r = new AltSDK2.Runtime.Drawing.Rectangle(55, 30, 10, 10);
                    DrawText_(rotation, "2", 2, ref r, 0x105);

                    SelectObject(staticpen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    MoveToEx_(rotation, 0, 20);
                    LineTo_(rotation, 15, 20);
                    LineTo_(rotation, 15, 0);
                    LineTo_(rotation, 25, 0);
                    LineTo_(rotation, 25, 40);
                    LineTo_(rotation, 35, 40);
                    LineTo_(rotation, 35, 0);
                    LineTo_(rotation, 45, 0);
                    LineTo_(rotation, 45, 40);
                    LineTo_(rotation, 55, 40);
                    LineTo_(rotation, 55, 20);
                    LineTo_(rotation, 70, 20);
                }
                break;
            case 3: // Volt meter
            case 6: // Intensity meter
                {
                    SelectObject(staticpen);
                    SetBkMode(0);
                    SetTextColor(staticpen.value);
                    SelectObject(staticpen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    MoveToEx_(rotation, 0, 20);
                    LineTo_(rotation, 20, 20);
                    Ellipse_(rotation, 20, 5, 50, 35);
                    MoveToEx_(rotation, 50, 20);
                    LineTo_(rotation, 70, 20);
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(20, 10, 10, 10);
                    // The same circle serves both meters, and only the letter drawn inside
                    // differs: V for model 3, A for model 6.
                    DrawText_(rotation, (D.model___ == 3) ? "V" : "A", 1, ref r, 0x125);

                }
                break;
            case 4: // Diode
                {
                    int[,] pts = new int[3, 2];
                    SelectObject(staticpen);
                    SetBkMode(0);
                    SetTextColor(staticpen.value);
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(10, 30, 10, 10);
                    DrawText_(rotation, "1", 2, ref r, 0x105);
                    r = new AltSDK2.Runtime.Drawing.Rectangle(55, 30, 10, 10);
                    DrawText_(rotation, "2", 2, ref r, 0x105);
                    SelectObject(staticpen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    MoveToEx_(rotation, 0, 20);
                    LineTo_(rotation, 20, 20);
                    // This rectangle runs from y -10 to 50, beyond the 40-high box, and
                    // visudraw___ redraws the same rectangle in the state pen.
                    Rectangle_(rotation, 20, -10, 50, 50);
                    MoveToEx_(rotation, 50, 20);
                    LineTo_(rotation, 70, 20);
                    MoveToEx_(rotation, 30, 40);
                    LineTo_(rotation, 40, 20);
                    LineTo_(rotation, 30, 20);
                    LineTo_(rotation, 40, 0);
                    SelectObject(GetStockObject(BLACK_BRUSH));
                    pts[0, 0] = 40;
                    pts[0, 1] = 0;
                    pts[1, 0] = 40;
                    pts[1, 1] = 8;
                    pts[2, 0] = 33;
                    pts[2, 1] = 5;
                    // Filled with the stock black brush selected just above, giving a solid
                    // arrowhead at the end of the bent line.
                    Polygon_(rotation, pts, 3);
                    break;
                }
            case 5: // Pont
                {
                    SelectObject(staticpen);
                    SetBkMode(0);
                    SetTextColor(staticpen.value);
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(10, 30, 10, 10);
                    DrawText_(rotation, "1", 2, ref r, 0x105);
                    r = new AltSDK2.Runtime.Drawing.Rectangle(55, 30, 10, 10);
                    DrawText_(rotation, "2", 2, ref r, 0x105);

                    SelectObject(staticpen);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    // The bridge draws a circle with leads at y 10 and 30 on the left, matching
                    // its two connection points in getconnexion___.
                    Ellipse_(rotation, 15, 0, 55, 40);
                    MoveToEx_(rotation, 0, 10);
                    LineTo_(rotation, 18, 10);
                    MoveToEx_(rotation, 0, 30);
                    LineTo_(rotation, 18, 30);
                    MoveToEx_(rotation, 35, 0);
                    LineTo_(rotation, 70, 0);
                    LineTo_(rotation, 70, 20);
                    LineTo_(rotation, 54, 20);
                }
                break;
        }
    }

    /// <summary>
    /// Draws over the static symbol using truepen or falsepen according to etat___, etat1___ or
    /// etat2___, all of which run___ set. unknowpen is never selected. Models outside 0 to 10 draw
    /// nothing.
    /// </summary>
    public override void visudraw___(asi.gdiobj truepen, asi.gdiobj falsepen, asi.gdiobj unknowpen, Int32 rotation)
    {
        switch (D.model___)
        {
            case 0: // Lamp
                SelectObject(GetStockObject(NULL_PEN));
                // j fades from 255 at etat___ 0 to 0 at etat___ 255 or more, so each channel below
                // is at least j and a dark lamp is drawn white.
                int j = 255 - Math.Min(255, D.etat___);
                // The byte read from bits 16 to 23 is placed in the lowest byte of the brush
                // color, and the low byte in bits 16 to 23, so the two outer bytes swap. Example:
                // color 65535 with etat___ 255 gives j 0, bl 0, gr 255, re 255 and brush value
                // 0xFFFFFF00.
                uint bl = Math.Max((uint)j, (D.color___ & 0x00ff0000) >> 16);
                uint gr = Math.Max((uint)j, (D.color___ & 0x0000ff00) >> 8);
                uint re = Math.Max((uint)j, (D.color___ & 0x000000ff));

                // A new brush object is created on every redraw, with the top byte forced to 0xFF.
                asi.gdiobj brush = new asi.gdiobj(2, 0xff000000 | bl | (gr << 8) | (re << 16));
                SelectObject(brush);
                SelectObject(GetStockObject(NULL_PEN));
                Ellipse_(rotation, 20, 5, 50, 35);
                SelectObject(GetStockObject(NULL_BRUSH));

                // Each lead is colored by its own input: etat1___ for the left lead and etat2___
                // for the right.
                if (D.etat1___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                MoveToEx_(rotation, 0, 20);
                LineTo_(rotation, 20, 20);
                if (D.etat2___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                MoveToEx_(rotation, 50, 20);
                LineTo_(rotation, 70, 20);

                // The black outline and cross are drawn after the fill, so they stay visible on
                // top of the colored disc.
                SelectObject(GetStockObject(BLACK_PEN));
                Ellipse_(rotation, 20, 5, 50, 35);
                MoveToEx_(rotation, 25, 10);
                LineTo_(rotation, 45, 30);
                MoveToEx_(rotation, 25, 30);
                LineTo_(rotation, 45, 10);
                break;
            case 1: // Switch simple
                if (D.etat1___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                MoveToEx_(rotation, 0, 20);
                LineTo_(rotation, 30, 20);
                if (D.etat2___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                MoveToEx_(rotation, 40, 20);
                LineTo_(rotation, 70, 20);
                // For model 1 the lever and box follow etat___, while the two leads follow the
                // input levels.
                if (D.etat___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                SelectObject(GetStockObject(NULL_BRUSH));
                Rectangle_(rotation, 25, 25, 45, 35);
                MoveToEx_(rotation, 30, 35);
                LineTo_(rotation, 27, 55);
                LineTo_(rotation, 45, 50);
                LineTo_(rotation, 40, 34);
                break;
            case 10: // Switch retour
                if (D.etat___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                MoveToEx_(rotation, 0, 20);
                LineTo_(rotation, 10, 20);
                MoveToEx_(rotation, 55, 20);
                LineTo_(rotation, 70, 20);
                break;
            case 7: // Non
            case 8:
            case 9: // Switch sans rebond
                if (D.etat___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                MoveToEx_(rotation, 0, 20);
                LineTo_(rotation, 15, 20);
                MoveToEx_(rotation, 55, 20);
                LineTo_(rotation, 70, 20);
                break;
            case 2: // Oui ou
                if (D.etat___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);

                MoveToEx_(rotation, 0, 20);
                LineTo_(rotation, 15, 20);
                LineTo_(rotation, 15, 0);
                LineTo_(rotation, 25, 0);
                LineTo_(rotation, 25, 40);
                LineTo_(rotation, 35, 40);
                LineTo_(rotation, 35, 0);
                LineTo_(rotation, 45, 0);
                LineTo_(rotation, 45, 40);
                LineTo_(rotation, 55, 40);
                LineTo_(rotation, 55, 20);
                LineTo_(rotation, 70, 20);
                break;
            case 3: // Volt meter
            case 6: // Intensity meter
                {
                    string str;
                    AltSDK2.Runtime.Drawing.Rectangle r;
                    r = new AltSDK2.Runtime.Drawing.Rectangle(20, 20, 40, 40);
                    // Formats with three decimals, so 1.23456 becomes 1.235, and draws it in color
                    // 0 inside a 40 by 40 box at (20,20).
                    str = D.ddp___.ToString("0.000");
                    SetBkMode(0);
                    SetTextColor(0);
                    DrawText_(rotation, str, str.Length, ref r, 0x125);
                    SelectObject(GetStockObject(NULL_BRUSH));
                    if (D.etat1___ != 0) SelectObject(truepen);
                    else SelectObject(falsepen);
                    MoveToEx_(rotation, 0, 20);
                    LineTo_(rotation, 20, 20);
                    if (D.etat2___ != 0) SelectObject(truepen);
                    else SelectObject(falsepen);
                    MoveToEx_(rotation, 50, 20);
                    LineTo_(rotation, 70, 20);
                }
                break;
            case 4: // Diode
                if (D.etat___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                SelectObject(GetStockObject(NULL_BRUSH));
                Rectangle_(rotation, 20, -10, 50, 50);
                break;
            case 5: // Pont
                if (D.etat___ != 0) SelectObject(truepen);
                else SelectObject(falsepen);
                SelectObject(GetStockObject(NULL_BRUSH));
                Ellipse_(rotation, 15, 0, 55, 40);
                MoveToEx_(rotation, 0, 10);
                LineTo_(rotation, 18, 10);
                MoveToEx_(rotation, 0, 30);
                LineTo_(rotation, 18, 30);
                MoveToEx_(rotation, 35, 0);
                LineTo_(rotation, 70, 0);
                LineTo_(rotation, 70, 20);
                LineTo_(rotation, 54, 20);
                break;

        }
    }

    /// <summary>
    /// Every listed model reports two terminals of type 2, and the arrays need at least two
    /// entries. For a model outside 0 to 10 nothing is written and nconnexion keeps its incoming
    /// value.
    /// </summary>
    public override void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy)
    {
        switch (D.model___)
        {
            case 0: // Lamp
                nconnexion = 2;
                connexiontype[0] = 2;
                connexionsx[0] = 0;
                connexionsy[0] = 20;
                connexiontype[1] = 2;
                connexionsx[1] = 70;
                connexionsy[1] = 20;
                break;
            case 1: // Switch simple
            case 2: // Oui ou
            case 3: // Volt meter
            case 4: // Diode
            case 6: // Intensity meter
            case 7: // Non
            case 8:
            case 9: // Switch sans rebond
            case 10: // Switch retour
                nconnexion = 2;
                connexiontype[0] = 2;
                connexionsx[0] = 0;
                connexionsy[0] = 20;
                connexiontype[1] = 2;
                connexionsx[1] = 70;
                connexionsy[1] = 20;
                break;
            case 5: // Pont
                nconnexion = 2;
                connexiontype[0] = 2;
                connexionsx[0] = 0;
                // The bridge puts both terminals on the left edge, at y 10 and y 30, instead of at
                // opposite ends.
                connexionsy[0] = 10;
                connexiontype[1] = 2;
                connexionsx[1] = 0;
                connexionsy[1] = 30;
                break;
        }
    }

    /// <summary>
    /// matrixin[0] and matrixin[1] are the two terminal potentials. The method writes new
    /// potentials to matrixout with a mode in matrixwrite, updates the state fields and, when
    /// symbol___ is non-empty, pushes a value to the named quick variable.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
        double r;
        Int32 s;
        // Positive when terminal 0 is higher; models 0, 1, 2, 4, 5, 7 to 10 only look at its
        // magnitude.
        r = matrixin[0] - matrixin[1];
        switch (D.model___)
        {
            case 0: // Lamp
                D.ddp___ = (float)r;
                // Scales so that 24 volts maps to 255: r = 12 gives 127 after truncation, r = -24
                // gives 255, and r = 48 gives 510, which visudraw___ clamps through Math.Min.
                s = (int)Math.Abs((r / 24.0) * 255.0);
                D.etat___ = s;
                // The lamp counts as lit from etat___ 64 upward, which is a difference of about
                // 6.03 or more.
                s = (D.etat___ > 63) ? 1 : 0;
                if (s != 0)
                {
                    D.lasttimeon___ = asi.GetTickCount();
                }
                else if ((asi.GetTickCount() - D.lasttimeon___) < 50)
                {
                    // After dropping below the threshold the lamp stays reported as lit, with the
                    // minimum lit brightness 64, until 50 ticks have passed since the last lit
                    // run. Because the tick counts are unsigned, the subtraction stays correct
                    // across a counter wrap.
                    s = 1;
                    D.etat___ = 64;
                }
                // Only a change in the on/off value is forwarded, so a steady lamp does not
                // rewrite the variable on every step.
                if (D.lightstate___ != s)
                {
                    D.lightstate___ = s;
                    // Quick variable to sylva
                    if (D.symbol___[0]!=0) // variable exist
                    {
                        quickvarwrite___(D.symbol___, (int)(s));
                    }
                }
                // Each terminal moves one fiftieth of the way toward the other, so current flows
                // through the part. Example: inputs 24 and 0 give outputs 23.52 and 0.48.
                matrixout[0] = (matrixin[0] * 49.0 + matrixin[1]) / 50.0;
                matrixout[1] = (matrixin[1] * 49.0 + matrixin[0]) / 50.0;
                matrixwrite[0] = 1;
                matrixwrite[1] = 1;
                break;
            case 1: // Switch
            case 2: // Oui ou
            case 4: // Diode
            case 5: // Pont
            case 7: // Non
            case 8:
            case 9: // Switch sans rebond
            case 10: // Switch retour 
                // The cast truncates before the comparison, so a difference of 12.9 gives 12 and
                // counts as off, while 13.0 counts as on.
                s = (Math.Abs((int)r) > 12) ? 1 : 0;
                if (D.etat___ != s)
                {
                    // change state
                    D.etat___ = s;
                    // The written value is 0 or 1; since etat___ was just set to s, it equals s.
                    if (D.symbol___[0] != 0) // variable exist
                    {
                        quickvarwrite___(D.symbol___, (int)((D.etat___ == 0) ? 0 : 1));
                    }
                }
                matrixout[0] = (matrixin[0] * 49.0 + matrixin[1]) / 50.0;
                matrixout[1] = (matrixin[1] * 49.0 + matrixin[0]) / 50.0;
                matrixwrite[0] = 1;
                matrixwrite[1] = 1;
                break;
            case 3: // Volt meter
                // Same difference as r, stored as the displayed and exported reading.
                D.fetat1___ = (float)(matrixin[0] - matrixin[1]);

                // A hundredth of the difference is passed on, half the coupling of the other
                // models, so the meter loads the circuit less.
                matrixout[0] = (matrixin[0] * 99.0 + matrixin[1]) / 100.0;
                matrixout[1] = (matrixin[1] * 99.0 + matrixin[0]) / 100.0;

                if (D.symbol___[0] != 0) // variable exist
                {
                    // The reading is multiplied by 1000 and truncated toward zero, so 1.5 is sent
                    // as 1500 and -0.0004 as 0.
                    quickvarwrite___(D.symbol___, (int)(D.fetat1___ * 1000));
                }

                matrixwrite[0] = 1;
                matrixwrite[1] = 1;
                break;
            case 6: // Intensity meter
                // The reading is taken before the timeout check, so a stale intensity is still
                // reported once and only reads as zero from the next call.
                D.fetat1___ = D.intensity___;
                // If no property-258 write has arrived within the last 500 ticks, the intensity is
                // cleared.
                if (asi.GetTickCount() - D.intensitywritetime___ > 500) D.intensity___ = 0.0f;

                // Only terminal 0 gets an output, with mode 2 and value 1.0; matrixout[1] and
                // matrixwrite[1] keep whatever the caller put there.
                matrixout[0] = 1.0;
                matrixwrite[0] = 2;
                if (D.symbol___[0] != 0) // variable exist
                {
                    quickvarwrite___(D.symbol___, (int)(D.fetat1___ * 1000));
                }
                break;
        }
        // Runs for every model, including ones with no case above, and feeds the lead colors in
        // visudraw___.
        D.etat1___ = (matrixin[0] > 12.0) ? 1 : 0;
        D.etat2___ = (matrixin[1] > 12.0) ? 1 : 0;
    }
}
