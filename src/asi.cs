using System;
using System.Collections.Generic;
using UnityEngine;
using SharpCircuit;
using Rectangle = AltSDK2.Runtime.Drawing.Rectangle;

namespace asics
{
    /// <summary>
    /// Electrical circuit engine: holds the parts of one circuit (asiobjs), turns them into a
    /// SharpCircuit (sim) to run it, and draws the schematic through a small GDI-like drawing
    /// context that the parts call from draw___ and visudraw___.
    /// </summary>
    public class asi
    {
        // Property ids of getproperties___ / setproperties___, common to every part.
        public const int ASI_LARGEUR = 0;                   // width, in pixels
        public const int ASI_HAUTEUR = 1;                   // height, in pixels
        public const int ASI_SELECTIONNE = 2;               // selected in the editor
        public const int ASI_MODIFIABLE = 3;                // can be edited
        public const int ASI_ROTATION = 4;                  // quarter turns in the low two bits
        public const int ASI_XREAL = 5;                     // position in the document
        public const int ASI_YREAL = 6;
        public const int ASI_REF = 7;                       // char[512] texts
        public const int ASI_DESIGNATION = 8;
        public const int ASI_FOURNISSEUR = 9;
        public const int ASI_POSX = 16;                     // position as written by the editor: refused, it goes through XREAL and YREAL
        public const int ASI_POSY = 17;
        public const int ASI_CIRCUITRESISTANCE = 256;
        public const int ASI_POINTSNUMBER = 257;
        public const int ASI_BOOLEAN_SHORTCIRCUITED = 259;  // set by the engine when the part is shorted
        public const int ASI_TENSIONNOMINALE = 260;         // nominal voltage of a source, float

        // DrawText_ formats, with the values of the Win32 DT_ flags (the parts also pass them as
        // numbers, e.g. 0x400 only measures the text into the rectangle).
        public const uint DT_CENTER = 0x1;
        public const uint DT_VCENTER = 0x4;
        public const uint DT_SINGLELINE = 0x20;
        public const uint DT_NOCLIP = 0x100;

        // Parts of the circuit; a part's index here is its object number.
        public List<asiobj> asiobjs = new List<asiobj>();

        // The circuit built by tosharpcircuit; null before.
        public Circuit sim = null;

        // Named integer values that parts share through quickvarwrite___ / quickvarread___.
        public Dictionary<string, int> quickvars = new Dictionary<string, int>();

        // The circuit created last: the one the scene's circuit components talk to.
        static asi current = null;

        public asi()
        {
            current = this;
        }

        public static asi getasi()
        {
            return current;
        }

        // Milliseconds, wrapping, as the parts' timers expect.
        public static uint GetTickCount()
        {
            return (uint)Environment.TickCount;
        }

        /// <summary>
        /// The SharpCircuit elements built for the parts of type t that belong to the scene object
        /// go, in part order; empty when there is no circuit.
        /// </summary>
        public static List<CircuitElement> getsharpelementfromassociatedasi(GameObject go, Type t)
        {
            List<CircuitElement> l = new List<CircuitElement>();
            if (current == null) return l;
            foreach (asiobj o in current.asiobjs)
            {
                if (o.linkedo == go && o.GetType() == t)
                    l.AddRange(o.sharpelements);
            }
            return l;
        }

        // Writes a property to every part that belongs to the scene object go.
        public static void setpropfromassociatedasi(GameObject go, int propertie, object value)
        {
            if (current == null) return;
            foreach (asiobj o in current.asiobjs)
            {
                if (o.linkedo == go)
                    o.setproperties___(propertie, value);
            }
        }

        // ---------------------------------------------------------------- object positions

        // Position of part i in the document; the schematic is flat, so z is 0.
        public bool GetObjectPos(int i, ref int x, ref int y, ref int z)
        {
            if (i < 0 || i >= asiobjs.Count) return false;
            object vx = null;
            object vy = null;
            if (!asiobjs[i].getproperties___(ASI_XREAL, ref vx) || !asiobjs[i].getproperties___(ASI_YREAL, ref vy)) return false;
            x = Convert.ToInt32(vx);
            y = Convert.ToInt32(vy);
            z = 0;
            return true;
        }

        public bool SetObjectPos(uint i, int x, int y, int z)
        {
            if (i >= asiobjs.Count) return false;
            bool bx = asiobjs[(int)i].setproperties___(ASI_XREAL, x);
            bool by = asiobjs[(int)i].setproperties___(ASI_YREAL, y);
            return bx && by;
        }

        public bool GetObjectSize(int i, ref uint w, ref uint h)
        {
            if (i < 0 || i >= asiobjs.Count) return false;
            object vw = null;
            object vh = null;
            if (!asiobjs[i].getproperties___(ASI_LARGEUR, ref vw) || !asiobjs[i].getproperties___(ASI_HAUTEUR, ref vh)) return false;
            w = Convert.ToUInt32(vw);
            h = Convert.ToUInt32(vh);
            return true;
        }

        // ---------------------------------------------------------------- loading and running

        // Loads a circuit file (from its name, or from buff when the name is null).
        public bool startup(string filename, ref byte[] buff)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        // Merges the parts of a circuit file into this one; their object numbers go to ids[0..count).
        public bool AddObject(string filename, ref byte[] buff, ref uint[] ids, ref uint count, bool select, bool undo)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        // Builds sim from the parts and their connections, and fills each part's sharpelements.
        public void tosharpcircuit()
        {
            throw new System.NotImplementedException("[circuit]");
        }

        public void gotorunmode()
        {
            throw new System.NotImplementedException("[circuit]");
        }

        // One simulation step.
        public void runsc()
        {
            throw new System.NotImplementedException("[circuit]");
        }

        // Draws the circuit on g and hands the mouse (x, y, buttons) to the parts' action zones.
        public void loop(AltSDK2.Runtime.Drawing.IGraphics g, int x, int y, bool lb, bool rb)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        // ---------------------------------------------------------------- drawing context

        // Stock objects of GetStockObject; a null pen or brush is fully transparent.
        static readonly gdiobj whitebrush = new gdiobj(gdiobj.BRUSH, 0xFFFFFFFF);
        static readonly gdiobj blackbrush = new gdiobj(gdiobj.BRUSH, 0xFF000000);
        static readonly gdiobj nullbrush = new gdiobj(gdiobj.BRUSH, 0x00000000);
        static readonly gdiobj blackpen = new gdiobj(gdiobj.PEN, 0xFF000000);
        static readonly gdiobj nullpen = new gdiobj(gdiobj.PEN, 0x00000000);

        // Parts read the stock ids through their host as well (gasi.NULL_BRUSH).
        public int WHITE_BRUSH => asiobj.WHITE_BRUSH;
        public int BLACK_BRUSH => asiobj.BLACK_BRUSH;
        public int NULL_BRUSH => asiobj.NULL_BRUSH;
        public int BLACK_PEN => asiobj.BLACK_PEN;
        public int NULL_PEN => asiobj.NULL_PEN;

        gdiobj pen = blackpen;
        gdiobj brush = whitebrush;
        uint textcolor = 0xFF000000;
        int bkmode = 1;                 // 0 transparent, 1 opaque
        int arcdirection = 0;
        int curx = 0;                   // current point, in the part's coordinates
        int cury = 0;

        public gdiobj GetStockObject(int id)
        {
            switch (id)
            {
                case asiobj.WHITE_BRUSH: return whitebrush;
                case asiobj.BLACK_BRUSH: return blackbrush;
                case asiobj.NULL_BRUSH: return nullbrush;
                case asiobj.BLACK_PEN: return blackpen;
                case asiobj.NULL_PEN: return nullpen;
            }
            return null;
        }

        // Makes o the current pen or brush, after its kind; returns the one it replaces.
        public gdiobj SelectObject(gdiobj o)
        {
            if (o == null) return null;
            gdiobj old;
            if (o.type == gdiobj.BRUSH) { old = brush; brush = o; }
            else { old = pen; pen = o; }
            return old;
        }

        public uint SetTextColor(uint color)
        {
            uint old = textcolor;
            textcolor = color;
            return old;
        }

        public int SetBkMode(int mode)
        {
            int old = bkmode;
            bkmode = mode;
            return old;
        }

        public int SetArcDirection_(int rotation, int direction)
        {
            int old = arcdirection;
            arcdirection = direction;
            return old;
        }

        public void MoveToEx_(int rotation, int x, int y)
        {
            curx = x;
            cury = y;
        }

        // The primitives below take part coordinates, turned by rotation and placed at the part.

        public void LineTo_(int rotation, int x, int y)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        public void Rectangle_(int rotation, int left, int top, int right, int bottom)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        public void RoundRect_(int rotation, int left, int top, int right, int bottom, int width, int height)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        public void Ellipse_(int rotation, int left, int top, int right, int bottom)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        public void Arc_(int rotation, int left, int top, int right, int bottom, int xstart, int ystart, int xend, int yend)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        // points[i, 0] and points[i, 1] are the x and y of point i.
        public void Polygon_(int rotation, int[,] points, int n)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        public void DrawText_(int rotation, string text, int length, ref Rectangle rect, uint format)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        // Text that keeps its reading direction whatever the rotation.
        public void DrawRText_(int rotation, string text, int length, Rectangle rect, uint format)
        {
            throw new System.NotImplementedException("[circuit]");
        }

        /// <summary>
        /// Base of the circuit parts: each part overrides the steps the circuit engine calls.
        /// </summary>
        public class asiobj
        {
            // Stock object ids of GetStockObject, with the Win32 values.
            public const int WHITE_BRUSH = 0;
            public const int BLACK_BRUSH = 4;
            public const int NULL_BRUSH = 5;
            public const int BLACK_PEN = 7;
            public const int NULL_PEN = 8;

            // The circuit the part belongs to, set by dllinit___.
            public asi gasi;

            // Scene object the part came with (the diagram whose circuit file held it), or null.
            public GameObject linkedo;

            // Elements that tosharpcircuit built for this part.
            public List<CircuitElement> sharpelements = new List<CircuitElement>();

            public virtual void init___() { }
            public virtual void validatedata___(bool read) { }
            public virtual IntPtr dllinit___(asi asi, ref uint datasize) { return IntPtr.Zero; }
            public virtual bool getproperties___(int propertie, ref object value) { return false; }
            public virtual bool setproperties___(int propertie, object value) { return false; }
            public virtual void draw___(gdiobj staticpen, gdiobj mobilpen, gdiobj connexionpen, int rotation) { }
            public virtual void visudraw___(gdiobj truepen, gdiobj falsepen, gdiobj unknowpen, int rotation) { }
            public virtual void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy) { }
            public virtual void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite) { }
            public virtual List<vconnection> getvconnexion___(uint conum) { return null; }
            public virtual void getactionzones___(int num, ref int nzones, ref int[] zonesx, ref int[] zonesy) { }
            public virtual void mouseevent___(int x, int y) { }

            // Text of a zero-terminated char buffer.
            public static string tostr(char[] s)
            {
                if (s == null) return "";
                int n = Array.IndexOf(s, '\0');
                return n < 0 ? new string(s) : new string(s, 0, n);
            }

            // Value of the shared variable named by symbol; false when nothing has written it yet.
            protected bool quickvarread___(char[] symbol, ref int value)
            {
                int v;
                if (!gasi.quickvars.TryGetValue(tostr(symbol), out v)) return false;
                value = v;
                return true;
            }

            protected void quickvarwrite___(char[] symbol, int value)
            {
                gasi.quickvars[tostr(symbol)] = value;
            }

            // Parameter param of the circuit's child object n; false past the last one.
            protected bool getsonparameter___(uint n, int param, ref object value, ref bool ok)
            {
                throw new System.NotImplementedException("[circuit]");
            }

            // Turns a rectangle of the part (left, top, right, bottom) by the part's rotation.
            protected void rotaterect_(int rotation, ref int left, ref int top, ref int right, ref int bottom)
            {
                throw new System.NotImplementedException("[circuit]");
            }

            // Drawing, through the circuit's drawing context.
            protected gdiobj GetStockObject(int id) { return gasi.GetStockObject(id); }
            protected gdiobj SelectObject(gdiobj o) { return gasi.SelectObject(o); }
            protected uint SetTextColor(uint color) { return gasi.SetTextColor(color); }
            protected int SetBkMode(int mode) { return gasi.SetBkMode(mode); }
            protected int SetArcDirection_(int rotation, int direction) { return gasi.SetArcDirection_(rotation, direction); }
            protected void MoveToEx_(int rotation, int x, int y) { gasi.MoveToEx_(rotation, x, y); }
            protected void LineTo_(int rotation, int x, int y) { gasi.LineTo_(rotation, x, y); }
            protected void Rectangle_(int rotation, int left, int top, int right, int bottom) { gasi.Rectangle_(rotation, left, top, right, bottom); }
            protected void RoundRect_(int rotation, int left, int top, int right, int bottom, int width, int height) { gasi.RoundRect_(rotation, left, top, right, bottom, width, height); }
            protected void Ellipse_(int rotation, int left, int top, int right, int bottom) { gasi.Ellipse_(rotation, left, top, right, bottom); }
            protected void Arc_(int rotation, int left, int top, int right, int bottom, int xstart, int ystart, int xend, int yend) { gasi.Arc_(rotation, left, top, right, bottom, xstart, ystart, xend, yend); }
            protected void Polygon_(int rotation, int[,] points, int n) { gasi.Polygon_(rotation, points, n); }
            protected void DrawText_(int rotation, string text, int length, ref Rectangle rect, uint format) { gasi.DrawText_(rotation, text, length, ref rect, format); }
            protected void DrawRText_(int rotation, string text, int length, Rectangle rect, uint format) { gasi.DrawRText_(rotation, text, length, rect, format); }
        }

        /// <summary>
        /// Pen or brush of the drawing context: its kind, its colour (ARGB) and, for a pen, its
        /// width.
        /// </summary>
        public class gdiobj
        {
            public const int PEN = 1;
            public const int BRUSH = 2;

            public int type;
            public uint value;
            public int width = 1;

            public gdiobj(int type, uint value)
            {
                this.type = type;
                this.value = value;
            }

            public gdiobj(int type, AltSDK2.Runtime.Drawing.Color color, int width)
            {
                this.type = type;
                value = (channel(color.A) << 24) | (channel(color.R) << 16) | (channel(color.G) << 8) | channel(color.B);
                this.width = width;
            }

            static uint channel(float c)
            {
                return (uint)Math.Round(c * 255.0f);
            }
        }
    }

    /// <summary>
    /// A virtual connection reported by a part: the object number of the part at the other end
    /// and the colour (ARGB) of the wire.
    /// </summary>
    public struct vconnection
    {
        public int onum;
        public uint color;
    }
}
