using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using SharpCircuit;
using Rectangle = AltSDK2.Runtime.Drawing.Rectangle;
using Color = AltSDK2.Runtime.Drawing.Color;
using PointF = AltSDK2.Runtime.Drawing.PointF;
using SizeF = AltSDK2.Runtime.Drawing.SizeF;
using Font = AltSDK2.Runtime.Drawing.Font;
using Brush = AltSDK2.Runtime.Drawing.Brush;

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
        public const int ASI_INTENSITE = 258;               // current through the part, float, written by the engine each step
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

        // A circuit document is its parts one after the other, each as its class name (a string
        // as BinaryWriter writes it), then the length of its data block (Int32) and the block, of
        // the size the part's dllinit___ gives.

        // Connection points a part may have (a contact of 32 changeover contacts has 96).
        const int MAXCON = 256;
        // Pixels per unit of the positions in the document.
        const int UNIT = 10;
        // The battery's own short-circuit flag (a bool).
        const int ASI_BATTERY_SHORTCIRCUITED = 0x10000004;

        bool runmode = false;
        uint lasttick;
        int[] first;                    // first[i]: number of part i's connection 0 among all the points
        Lead[] conleads;                // for each point, a lead of an element on its node, or null
        HashSet<(Lead, Lead)> links = new HashSet<(Lead, Lead)>();

        // The parts of a document, created, given their blocks and initialized; null when the
        // document is refused (unreadable, truncated, an unknown class or a block of the wrong size).
        List<asiobj> read(string filename, ref byte[] buff)
        {
            List<asiobj> l = new List<asiobj>();
            try
            {
                if (filename != null) buff = File.ReadAllBytes(filename);
                BinaryReader r = new BinaryReader(new MemoryStream(buff));
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    Type t = typeof(asi).Assembly.GetType(r.ReadString());
                    if (t == null || !t.IsSubclassOf(typeof(asiobj))) return null;
                    asiobj o = (asiobj)Activator.CreateInstance(t);
                    uint size = 0;
                    IntPtr block = o.dllinit___(this, ref size);
                    byte[] data = r.ReadBytes(r.ReadInt32());
                    if (data.Length != size) return null;
                    Marshal.Copy(data, 0, block, data.Length);
                    o.validatedata___(false);
                    o.init___();
                    l.Add(o);
                }
            }
            catch (Exception e) when (e is IOException || e is ArgumentException)
            {
                return null;
            }
            return l;
        }

        // Loads a circuit file (from its name, or from buff when the name is null); false, and no
        // part, when the document is refused.
        public bool startup(string filename, ref byte[] buff)
        {
            List<asiobj> l = read(filename, ref buff);
            asiobjs.Clear();
            sim = null;
            if (l == null) return false;
            asiobjs.AddRange(l);
            return true;
        }

        // Merges the parts of a circuit file into this one; their object numbers go to ids[0..count).
        // Nothing is merged from a refused document or one with more parts than ids holds. There
        // is no undo history.
        public bool AddObject(string filename, ref byte[] buff, ref uint[] ids, ref uint count, bool select, bool undo)
        {
            List<asiobj> l = read(filename, ref buff);
            if (l == null || l.Count > ids.Length) return false;
            count = 0;
            foreach (asiobj o in l)
            {
                if (select) o.setproperties___(ASI_SELECTIONNE, 1);
                ids[count++] = (uint)asiobjs.Count;
                asiobjs.Add(o);
            }
            return true;
        }

        // Where part o is drawn: its origin in pixels and its quarter turns.
        static void placement(asiobj o, out int x, out int y, out int rotation)
        {
            object v = null;
            x = o.getproperties___(ASI_XREAL, ref v) ? Convert.ToInt32(v) * UNIT : 0;
            y = o.getproperties___(ASI_YREAL, ref v) ? Convert.ToInt32(v) * UNIT : 0;
            rotation = o.getproperties___(ASI_ROTATION, ref v) ? Convert.ToInt32(v) & 3 : 0;
        }

        // The connection points of part o on the schematic, in pixels; returns their number.
        static int points(asiobj o, int[] px, int[] py)
        {
            int n = 0;
            int[] type = new int[MAXCON];
            o.getconnexion___(ref n, ref type, ref px, ref py);
            placement(o, out int x, out int y, out int rotation);
            for (int k = 0; k < n; k++)
            {
                turn(rotation, ref px[k], ref py[k]);
                px[k] += x;
                py[k] += y;
            }
            return n;
        }

        // The solver's elements of part o, which has c connections, each with the connections its
        // leads go to: the supplies and the battery (whose connection 0 is its + plate) are
        // sources, lamps, meters and motors resistors, an LED a diode from its connection 0, the
        // wires wires, and a contact one open switch between each two of its connections.
        static List<(CircuitElement, int[])> elements(asiobj o, int c)
        {
            List<(CircuitElement, int[])> l = new List<(CircuitElement, int[])>();
            object v = null;
            if (o is asi_alim0v) l.Add((new Ground(), new[] { 0 }));
            else if (o is asi_alim24v) l.Add((new VoltageInput(24), new[] { 0 }));
            else if (o is asi_battery && o.getproperties___(ASI_TENSIONNOMINALE, ref v)) l.Add((new DCVoltageSource(Convert.ToDouble(v)), new[] { 1, 0 }));
            else if ((o is asi_light || o is asi_mot) && c >= 2 && o.getproperties___(ASI_CIRCUITRESISTANCE, ref v)) l.Add((new Resistor(Convert.ToDouble(v)), new[] { 0, 1 }));
            else if (o is asi_led && c >= 2) l.Add((new LED(), new[] { 0, 1 }));
            else if (o is asi_hlink || o is asi_vlink) l.Add((new Wire(), new[] { 0, 1 }));
            else if (o is asi_contact)
            {
                for (int a = 0; a < c; a++)
                    for (int b = a + 1; b < c; b++) l.Add((new SwitchSPST(1), new[] { a, b }));
            }
            return l;
        }

        // Builds sim from the parts and their connections, and fills each part's sharpelements.
        // Connection points that meet are one node, and so are two virtual links joined by a
        // cable (getvconnexion___).
        public void tosharpcircuit()
        {
            sim = new Circuit();
            links.Clear();
            int n = asiobjs.Count;
            first = new int[n + 1];
            List<(int, int)> at = new List<(int, int)>();
            int[] px = new int[MAXCON], py = new int[MAXCON];
            for (int i = 0; i < n; i++)
            {
                first[i] = at.Count;
                int c = points(asiobjs[i], px, py);
                for (int k = 0; k < c; k++) at.Add((px[k], py[k]));
            }
            first[n] = at.Count;

            int[] parent = new int[at.Count];
            for (int p = 0; p < at.Count; p++) parent[p] = p;
            int find(int p) { while (parent[p] != p) p = parent[p] = parent[parent[p]]; return p; }
            Dictionary<(int, int), int> seen = new Dictionary<(int, int), int>();
            for (int p = 0; p < at.Count; p++)
            {
                if (seen.TryGetValue(at[p], out int q)) parent[find(p)] = find(q);
                else seen[at[p]] = p;
            }
            for (int i = 0; i < n; i++)
                for (int k = 0; first[i] + k < first[i + 1]; k++)
                {
                    List<vconnection> vl = asiobjs[i].getvconnexion___((uint)k);
                    if (vl == null) continue;
                    foreach (vconnection v in vl)
                        if (first[v.onum] < first[v.onum + 1]) parent[find(first[i] + k)] = find(first[v.onum]);
                }

            // The leads on one node are connected to the first of them.
            Lead[] lead = new Lead[at.Count];
            for (int i = 0; i < n; i++)
            {
                asiobj o = asiobjs[i];
                o.sharpelements.Clear();
                foreach ((CircuitElement e, int[] cons) in elements(o, first[i + 1] - first[i]))
                {
                    sim.AddElement(e);
                    o.sharpelements.Add(e);
                    for (int j = 0; j < cons.Length; j++)
                    {
                        int r = find(first[i] + cons[j]);
                        if (lead[r] == null) lead[r] = e.getLead(j);
                        else sim.Connect(lead[r], e.getLead(j));
                    }
                }
            }
            conleads = new Lead[at.Count];
            for (int p = 0; p < at.Count; p++) conleads[p] = lead[find(p)];
        }

        // Run mode: the parts' live view is drawn, and the time between steps counts from now.
        public void gotorunmode()
        {
            runmode = true;
            lasttick = GetTickCount();
        }

        /// <summary>
        /// One simulation step: the solver's tick, then each part's run___ over the voltages of its
        /// connections (matrixin). Of what run___ writes, the solver takes the joins: mode 2 joins
        /// connection k to connection matrixout[k] (a contact's switch between them is closed while
        /// it is joined, open otherwise), mode 9 joins connection k to connection 0 of part
        /// matrixout[k] from then on. The other modes move node values toward sources and through
        /// loads, which the solver computes itself. Each part is then given the current through its
        /// first element and, when a source is shorted, its short-circuit flag.
        /// </summary>
        public void runsc()
        {
            if (sim == null) return;
            uint now = GetTickCount();
            int ellapsed = (int)(now - lasttick);
            lasttick = now;
            sim.doTick();
            bool shorted = sim.error != null;
            double[] min = new double[MAXCON], mout = new double[MAXCON];
            int[] mwrite = new int[MAXCON];
            for (int i = 0; i < asiobjs.Count; i++)
            {
                asiobj o = asiobjs[i];
                int c = first[i + 1] - first[i];
                Array.Clear(min, 0, MAXCON);
                Array.Clear(mout, 0, MAXCON);
                Array.Clear(mwrite, 0, MAXCON);
                for (int k = 0; k < c; k++)
                {
                    Lead l = conleads[first[i] + k];
                    if (l != null) min[k] = l.elm.getVoltage(l.ndx);
                }
                o.run___(ellapsed, ref min, ref mout, ref mwrite);

                bool joined(int a, int b) => (mwrite[a] == 2 && (int)mout[a] == b) || (mwrite[b] == 2 && (int)mout[b] == a);
                if (o is asi_contact)
                {
                    int m = 0;
                    for (int a = 0; a < c; a++)
                        for (int b = a + 1; b < c; b++) ((SwitchSPST)o.sharpelements[m++]).setPosition(joined(a, b) ? 0 : 1);
                }
                for (int k = 0; k < c; k++)
                {
                    int p = (int)mout[k];
                    if (mwrite[k] != 9 || p < 0 || p >= asiobjs.Count || first[p] == first[p + 1]) continue;
                    Lead a = conleads[first[i] + k], b = conleads[first[p]];
                    if (a != null && b != null && a != b && links.Add((a, b))) sim.Connect(a, b);
                }

                if (o.sharpelements.Count > 0) o.setproperties___(ASI_INTENSITE, (float)o.sharpelements[0].getCurrent());
                if (o is asi_battery) o.setproperties___(ASI_BATTERY_SHORTCIRCUITED, shorted);
                else if (shorted && (o is asi_alim0v || o is asi_alim24v)) o.setproperties___(ASI_BOOLEAN_SHORTCIRCUITED, 1);
            }
        }

        // Pens the parts draw with: fixed lines, moving parts, connections, and in the live view
        // the wires at a high level, at a low level and unknown.
        static readonly gdiobj staticpen = new gdiobj(gdiobj.PEN, 0xFF000000);
        static readonly gdiobj mobilpen = new gdiobj(gdiobj.PEN, 0xFF0000FF);
        static readonly gdiobj connexionpen = new gdiobj(gdiobj.PEN, 0xFF008000);
        static readonly gdiobj truepen = new gdiobj(gdiobj.PEN, 0xFFFF0000);
        static readonly gdiobj falsepen = new gdiobj(gdiobj.PEN, 0xFF0000FF);
        static readonly gdiobj unknowpen = new gdiobj(gdiobj.PEN, 0xFFFF8000);

        bool lastlb = false;
        bool lastrb = false;

        /// <summary>
        /// Draws the circuit on g: each part (its live view too in run mode) and, in the cable's
        /// colour, a line from each virtual link to the ones it is joined to. A button pressed
        /// since the last call over an action zone of a part is handed to its mouseevent___: event
        /// 1 for the left button, 3 for the right one.
        /// </summary>
        public void loop(AltSDK2.Runtime.Drawing.IGraphics g, int x, int y, bool lb, bool rb)
        {
            this.g = g;
            g.Clear(Color.White);
            bool click = (lb && !lastlb) || (rb && !lastrb);
            lastlb = lb;
            lastrb = rb;
            int[] px = new int[MAXCON], py = new int[MAXCON], qx = new int[MAXCON], qy = new int[MAXCON];
            int[] zones = new int[4 * MAXCON], ids = new int[MAXCON];
            for (int i = 0; i < asiobjs.Count; i++)
            {
                asiobj o = asiobjs[i];
                placement(o, out ox, out oy, out int rotation);
                o.draw___(staticpen, mobilpen, connexionpen, rotation);
                if (runmode) o.visudraw___(truepen, falsepen, unknowpen, rotation);

                int n = points(o, px, py);
                for (int k = 0; k < n; k++)
                {
                    List<vconnection> vl = o.getvconnexion___((uint)k);
                    if (vl == null) continue;
                    foreach (vconnection v in vl)
                        if (points(asiobjs[v.onum], qx, qy) > 0) g.DrawLine(color(v.color), px[k], py[k], qx[0], qy[0]);
                }

                if (!click) continue;
                int nz = 0;
                o.getactionzones___(rotation, ref nz, ref zones, ref ids);
                for (int z = 0; z < nz; z++)
                    if (x >= ox + zones[4 * z] && x <= ox + zones[4 * z + 2] && y >= oy + zones[4 * z + 1] && y <= oy + zones[4 * z + 3])
                        o.mouseevent___(lb ? 1 : 3, ids[z]);
            }
            this.g = null;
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

        // The primitives below take part coordinates, turned by rotation and placed at the part,
        // and draw on the surface of the loop: lines with the pen, shapes filled with the brush
        // and outlined with the pen.

        AltSDK2.Runtime.Drawing.IGraphics g;     // the surface while loop draws
        int ox;                                 // origin of the part being drawn, in pixels
        int oy;
        static readonly Font font = new Font("Arial", 10);
        const uint DT_CALCRECT = 0x400;

        // Turns a point of a part by quarter turns about the part's origin, clockwise on the surface.
        static void turn(int rotation, ref int x, ref int y)
        {
            int t = x;
            switch (rotation & 3)
            {
                case 1: x = -y; y = t; break;
                case 2: x = -x; y = -y; break;
                case 3: x = y; y = -t; break;
            }
        }

        static void turnrect(int rotation, ref int left, ref int top, ref int right, ref int bottom)
        {
            turn(rotation, ref left, ref top);
            turn(rotation, ref right, ref bottom);
            int l = Math.Min(left, right), t = Math.Min(top, bottom);
            right = Math.Max(left, right);
            bottom = Math.Max(top, bottom);
            left = l;
            top = t;
        }

        PointF at(int rotation, int x, int y)
        {
            turn(rotation, ref x, ref y);
            return new PointF(ox + x, oy + y);
        }

        Rectangle place(int rotation, int left, int top, int right, int bottom)
        {
            turnrect(rotation, ref left, ref top, ref right, ref bottom);
            return Rectangle.FromLTRB(ox + left, oy + top, ox + right, oy + bottom);
        }

        static Color color(uint argb)
        {
            return Color.FromArgb((int)(argb >> 24), (int)(argb >> 16) & 255, (int)(argb >> 8) & 255, (int)argb & 255);
        }

        public void LineTo_(int rotation, int x, int y)
        {
            PointF a = at(rotation, curx, cury), b = at(rotation, x, y);
            g.DrawLine(color(pen.value), pen.width, a.X, a.Y, b.X, b.Y);
            curx = x;
            cury = y;
        }

        public void Rectangle_(int rotation, int left, int top, int right, int bottom)
        {
            Rectangle r = place(rotation, left, top, right, bottom);
            g.FillRectangle(color(brush.value), r);
            g.DrawRectangle(color(pen.value), r);
        }

        // The surface has no rounded rectangle: the corners stay square.
        public void RoundRect_(int rotation, int left, int top, int right, int bottom, int width, int height)
        {
            Rectangle_(rotation, left, top, right, bottom);
        }

        public void Ellipse_(int rotation, int left, int top, int right, int bottom)
        {
            Rectangle r = place(rotation, left, top, right, bottom);
            g.FillEllipse(color(brush.value), r.X, r.Y, r.Width, r.Height);
            g.DrawEllipse(color(pen.value), r.X, r.Y, r.Width, r.Height);
        }

        // The arc of the ellipse from the ray through (xstart, ystart) to the one through (xend,
        // yend): counterclockwise on the surface with arc direction 0, clockwise with 1.
        public void Arc_(int rotation, int left, int top, int right, int bottom, int xstart, int ystart, int xend, int yend)
        {
            Rectangle r = place(rotation, left, top, right, bottom);
            PointF s = at(rotation, xstart, ystart), e = at(rotation, xend, yend);
            float cx = r.X + r.Width / 2f, cy = r.Y + r.Height / 2f;
            double a1 = Math.Atan2(s.Y - cy, s.X - cx) * 180 / Math.PI;
            double a2 = Math.Atan2(e.Y - cy, e.X - cx) * 180 / Math.PI;
            double sweep = ((a2 - a1) % 360 + 360) % 360;     // clockwise, as the surface counts angles
            if (arcdirection == 0) sweep -= 360;
            g.DrawArc(color(pen.value), r.X, r.Y, r.Width, r.Height, (float)a1, (float)sweep);
        }

        // points[i, 0] and points[i, 1] are the x and y of point i.
        public void Polygon_(int rotation, int[,] points, int n)
        {
            PointF[] p = new PointF[n];
            for (int i = 0; i < n; i++) p[i] = at(rotation, points[i, 0], points[i, 1]);
            g.FillPolygon(color(brush.value), p);
            g.DrawPolygon(color(pen.value), p);
        }

        // The first length characters of text in rect, on a white ground in opaque mode; with
        // DT_CALCRECT it only sets rect's right and bottom to the text's size. The text colour
        // is opaque whatever its top byte (the parts also give plain 0xBBGGRR values).
        public void DrawText_(int rotation, string text, int length, ref Rectangle rect, uint format)
        {
            string s = text.Substring(0, Math.Min(length, text.Length));
            if ((format & DT_CALCRECT) != 0)
            {
                SizeF size = g.MeasureString(s, font);
                rect.Right = rect.Left + (int)Math.Ceiling(size.Width);
                rect.Bottom = rect.Top + (int)Math.Ceiling(size.Height);
                return;
            }
            Rectangle r = place(rotation, rect.Left, rect.Top, rect.Right, rect.Bottom);
            if (bkmode != 0) g.FillRectangle(Color.White, r);
            g.DrawString(s, font, new Brush(color(textcolor | 0xFF000000)), r);
        }

        // Text that keeps its reading direction whatever the rotation: as all text here.
        public void DrawRText_(int rotation, string text, int length, Rectangle rect, uint format)
        {
            DrawText_(rotation, text, length, ref rect, format);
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
            // Clickable zones of the part, turned by rotation: zone z is rects[4z..4z+3] (left, top,
            // right, bottom, from the part's origin) and is handed to mouseevent___ as ids[z].
            public virtual void getactionzones___(int rotation, ref int nzones, ref int[] rects, ref int[] ids) { }
            public virtual void mouseevent___(int evt, int zone) { }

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

            // Parameter param of the circuit's part n (1002 is its name: the text of its symbol); ok
            // tells whether the part has it; false past the last part.
            protected bool getsonparameter___(uint n, int param, ref object value, ref bool ok)
            {
                if (n >= gasi.asiobjs.Count) return false;
                asiobj o = gasi.asiobjs[(int)n];
                if (param != 1002)
                {
                    ok = o.getproperties___(param, ref value);
                    return true;
                }
                object s = null;
                ok = (o.getproperties___(1280, ref s) || o.getproperties___(10, ref s)) && s is char[];
                if (ok) value = tostr((char[])s);
                return true;
            }

            // Turns a rectangle of the part (left, top, right, bottom) by the part's rotation.
            protected void rotaterect_(int rotation, ref int left, ref int top, ref int right, ref int bottom)
            {
                turnrect(rotation, ref left, ref top, ref right, ref bottom);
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
