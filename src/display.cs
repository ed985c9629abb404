using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AltSDK2.Runtime.Drawing;
using AltSDK2.Runtime.Drawing.Drawing2D;
using AltSDK2.Runtime.IGUI;
using Color = AltSDK2.Runtime.Drawing.Color;
using Font = AltSDK2.Runtime.Drawing.Font;

/// <summary>
/// Static renderer of the block editor: draws the palette and the program of the edited system
/// (INTER) on the AltSDK2 surface of the current paint (ge), in the screen rectangle screenrect.
/// Callers ask for a redraw by raising pleaseinvalidate. As a component beside the surface's
/// AltSDK2DrawingPaint it repaints while redraws are owed, each paint paying one.
/// </summary>
public class display : MonoBehaviour
{
    // Number of redraws still asked for; 0 when the surface is up to date.
    public static int pleaseinvalidate = 0;

    // Set while a snapshot of the surface is waited for, cleared once it is taken.
    public static int wouldtakeasnapshot = 0;

    // When set, the blocks are not drawn.
    public static bool dontdraw = false;

    // Block runtime of the system whose program is edited; null outside the block editor.
    public static interpretor INTER = null;

    // Paint event being handled, whose Graphics receives the drawing.
    public static PaintEventArgs ge = null;

    // The drawing surface, in screen pixels.
    public static Rectangle screenrect;

    // The block grid in unscaled units, as iscratch's: rows of 80, value slots 60 high.
    const int HEIGHT = 80, VALUEHEIGHT = 60, VOIDVALUEWIDTH = 5, CATHEIGHT = 80;
    // The tab under a stack block; the next block of the chain overlaps it (iscratch: cy-14).
    const int NOTCH = 14;
    const int PAD = 15, HAT = 20, ARM = 30, BAR = 40, EMPTYAREA = 40, ARROW = 20;
    const uint FILLCOLORBUTTON = 0xFFFFFBF7, PENCOLORBUTTON = 0xFFC0C0C0;
    static readonly Font font = new Font("Arial", 28), smallfont = new Font("Arial", 20);
    // The program drawn when only the palette is shown (device editor).
    static iscratch._iS noprog = new iscratch._iS { _iSis = new List<iscratch._iSi>(), _iVis = new List<iscratch._iVi>() };

    AltSDK2DrawingPaint paint;

    void Start()
    {
        paint = GetComponentInChildren<AltSDK2DrawingPaint>();
        if (paint) paint.onPaint.AddListener(onpaint);
    }

    void Update()
    {
        if (pleaseinvalidate > 0 && paint) paint.Invalidate();
    }

    /// <summary>
    /// The palette on the left (palw wide, unscaled) and the program right of it, both scaled by
    /// the editor's zoom; the block being dragged or moved is drawn last, over both. The layouts
    /// go to the editor's lists (piPis, iUis, iPisP) that its hit-testing reads.
    /// </summary>
    void onpaint(PaintEventArgs e)
    {
        ge = e;
        screenrect = new Rectangle(0, 0, e.Graphics.Width, e.Graphics.Height);
        if (pleaseinvalidate > 0) pleaseinvalidate--;
        e.Graphics.Clear(Color.White);
        if (dontdraw || (INTER == null && !iseditor.drawonlypalette)) return;
        float scale = iseditor.palettescale;
        int pw = palw(screenrect.Right), h = screenrect.Height;
        Matrix m = new Matrix();
        m.Scale(scale, scale);
        e.Graphics.Transform = m;
        uint maxcy = 0;
        ref iscratch._iS prog = ref (INTER != null ? ref INTER.myiS : ref noprog);
        if (iscratch.iS_renderpalette(0, 0, iseditor.curcat, ref iscratch.iSis, 0, 0, (uint)pw, (uint)(h / scale), scale, ref iseditor.piPis,
            iseditor.curselectedpaletteitem, 1, ref iseditor.iUis, ref prog, iseditor.forcepaletteupdate, ref maxcy, iseditor.offsetscrollpalettey, 0) != 0)
            pleaseinvalidate++;
        iseditor.forcepaletteupdate = 0;
        iseditor.maxpalettey = (int)(maxcy * scale);
        iseditor.canscrollpalettey = iseditor.maxpalettey > h ? 1 : 0;
        if (iseditor.canscrollpalettey != 0)
            iscratch.iS_drawverticalscrollbar(0, 0, 0, (uint)pw, (uint)h, scale, (uint)iseditor.maxpalettey, (uint)iseditor.offsetscrollpalettey);
        if (INTER == null || iseditor.drawonlypalette) return;

        // The program: its origin is the palette's right edge, the scroll offsets are in pixels.
        int cw = screenrect.Right - (int)(pw * scale);
        uint mx = 0, my = 0;
        if (iscratch.iS_render(0, 0, INTER.myiS, pw, 0, (uint)cw, (uint)h, scale, 1, ref iseditor.iPisP, iseditor.curselectedprogitem, INTER.myiS.runing,
            INTER.myiS._iVis, ref mx, ref my, (uint)iseditor.offsetscrollprogx, (uint)iseditor.offsetscrollprogy) != 0)
            pleaseinvalidate++;
        iseditor.maxprogx = (int)(mx * scale) + iseditor.offsetscrollprogx;
        iseditor.maxprogy = (int)(my * scale) + iseditor.offsetscrollprogy;
        iseditor.canscrollprogx = iseditor.maxprogx > cw ? 1 : 0;
        iseditor.canscrollprogy = iseditor.maxprogy > h ? 1 : 0;
        e.Graphics.ResetClip();
        if (iseditor.canscrollprogy != 0)
            iscratch.iS_drawverticalscrollbar(0, pw, 0, (uint)(cw / scale), (uint)h, scale, (uint)iseditor.maxprogy, (uint)iseditor.offsetscrollprogy);
        if (iseditor.canscrollprogx != 0)
            iscratch.iS_drawhorizontalscrollbar(0, pw, 0, (uint)cw, (uint)(h / scale), scale, (uint)iseditor.maxprogx, (uint)iseditor.offsetscrollprogx);

        // The dragged palette block, or the moved stack, with its shadow; not recorded for hit-testing.
        List<iscratch._iPi> none = new List<iscratch._iPi>();
        uint gx = 0, gy = 0;
        if (iseditor.dragingitem != -1)
            iscratch.iS_renderblock(1, 1, 0, 0, (uint)iseditor.dragingitem, 0, 0, iseditor.dragx, iseditor.dragy, iseditor.dragingitem, ref gx, ref gy,
                -1, 1, 0, 0, ref none, ref iscratch.iSis, 0, ref INTER.myiS._iVis, 0, 0);
        else if (iseditor.movingitem != -1)
        {
            int ox = (int)(iseditor.offsetscrollprogx / scale), oy = (int)(iseditor.offsetscrollprogy / scale);
            iscratch.iS_renderblock(0, 0, 0, 0, (uint)iseditor.movingitem, pw, 0, pw + iseditor.movex - ox, iseditor.movey - oy, iseditor.movingitem, ref gx, ref gy,
                -1, 1, 0, 0, ref none, ref INTER.myiS._iSis, 0, ref INTER.myiS._iVis, (uint)ox, (uint)oy);
        }
    }

    /// <summary>
    /// Copy of a block's list, so a block taken from the palette does not share its values with
    /// the palette; null stays null.
    /// </summary>
    public static List<T> clonelist<T>(List<T> l)
    {
        if (l == null) return null;
        return new List<T>(l);
    }

    // Width of the palette for a surface whose right edge is at right: two fifths, in the
    // palette's unscaled units, so its share of the screen follows the zoom.
    public static int palw(int right)
    {
        return right * 2 / 5;
    }

    // Clips to the area at x, y (unscaled) of cx by cy pixels.
    public static void setclip(int x, int y, uint cx, uint cy, float scale)
    {
        ge.Graphics.SetClip(new Rectangle(x, y, (int)(cx / scale), (int)(cy / scale)));
    }

    public static void fill(int x, int y, uint cx, uint cy, uint color)
    {
        ge.Graphics.FillRectangle(col(color), x, y, cx, cy);
    }

    public static void line(int x1, int y1, int x2, int y2, uint color, float width)
    {
        ge.Graphics.DrawLine(col(color), width, x1, y1, x2, y2);
    }

    // Colours are 0xAARRGGBB; the definitions give none of alpha, so an alpha of 0 is opaque.
    static Color col(uint c)
    {
        int a = (int)(c >> 24);
        return Color.FromArgb(a == 0 ? 255 : a, (int)(c >> 16) & 255, (int)(c >> 8) & 255, (int)c & 255);
    }

    static int textwidth(string s, Font f) => (int)System.Math.Ceiling(ge.Graphics.MeasureString(s, f).Width);

    /// <summary>
    /// Draws one block (or with calconly only measures it) and returns its size in cx, cy and its
    /// fields in iSus.
    /// The header fields sit on one row; the {2:...} fields on the row under a C block's first
    /// inner area. A slot holding a block takes that block's size, measured at its last drawing,
    /// and places it; the inner areas of a C block take the height of the chain they hold. The
    /// field and area positions are absolute; area2x/area2y/area3x/area3y, kept in the block, are
    /// relative to it.
    /// </summary>
    public static void drawblock(int palette, int calconly, int type, string name, int x, int y, uint fcol, uint lcol, uint textcolor, float factor,
        ref uint cx, ref uint cy, ref List<iscratch._iSu> iSus, uint curpos, ref List<iscratch._iSi> iSis, ref int posintextarea, ref int posinarea3)
    {
        iscratch.iS_parseblockname(name, ref iSus);
        iscratch._iSi b = iSis[(int)curpos];
        bool value = type == iscratch.bt.value || type == iscratch.bt.bvalue;
        bool holder = type >= iscratch.bt.If;
        int top = type == iscratch.bt.starter ? HAT : 0;
        int n = iSus.Count, head = iSus.FindIndex(u => u.type == iscratch.su.String2);
        if (head < 0) head = n;
        int[] w = new int[n], h = new int[n];
        int rowh = 0, headw = 0, tailw = 0, tailh = 0;
        for (int j = 0; j < n; j++)
        {
            iscratch._iSu u = iSus[j];
            int k = link(b, j, iSis.Count);
            if (u.type == iscratch.su.String || u.type == iscratch.su.String2)
            {
                w[j] = textwidth(u.str, font);
                h[j] = font.Height;
            }
            else if (k != -1 && iSis[k].cx > 0)
            {
                w[j] = (int)iSis[k].cx;
                h[j] = (int)iSis[k].cy;
            }
            else
            {
                w[j] = u.type == iscratch.su.Bvalue ? VALUEHEIGHT : Mathf.Max(textwidth(text(b, u, j, n), font), VOIDVALUEWIDTH) + 2 * PAD + (u.options.Length > 0 ? ARROW : 0);
                h[j] = VALUEHEIGHT;
            }
            if (j < head) { headw += w[j]; rowh = Mathf.Max(rowh, h[j]); }
            else { tailw += w[j]; tailh = Mathf.Max(tailh, h[j]); }
        }
        rowh = Mathf.Max(value ? VALUEHEIGHT : HEIGHT, rowh + HEIGHT - VALUEHEIGHT);
        int width = Mathf.Max(headw, tailw + ARM) + 2 * PAD;
        place(ref iSus, 0, head, x + PAD, y + top, rowh, w, h, b, ref iSis);

        // C blocks: the first inner area, the row of the {2:...} fields, then for if-else the
        // second area and a closing row.
        List<int> areas = new List<int>();
        int yy = top + rowh;
        if (holder)
        {
            b.area2x = ARM;
            b.area2y = yy;
            posintextarea = y + yy;
            yy += area(iSis, b.after2);
            areas.Add(b.area2y); areas.Add(yy);
            int barh = Mathf.Max(BAR, tailh);
            place(ref iSus, head, n, x + ARM + PAD, y + yy, barh, w, h, b, ref iSis);
            yy += barh;
            if (type == iscratch.bt.ifelse)
            {
                b.area3x = ARM;
                b.area3y = yy;
                posinarea3 = y + yy;
                yy += area(iSis, b.after3);
                areas.Add(b.area3y); areas.Add(yy);
                yy += BAR;
            }
        }
        int notch = value || type == iscratch.bt.forever ? 0 : NOTCH;
        cx = (uint)width;
        cy = (uint)(yy + notch);
        iscratch._iSi s = iSis[(int)curpos];
        s.area2x = b.area2x; s.area2y = b.area2y; s.area3x = b.area3x; s.area3y = b.area3y;
        iSis[(int)curpos] = s;
        if (calconly != 0) return;

        IGraphics g = ge.Graphics;
        PointF[] p = shape(type, x, y, width, yy, top, areas, notch);
        if (type == iscratch.bt.starter) g.FillEllipse(col(lcol), x, y, 4 * HAT + 40, 4 * HAT);
        g.FillPolygon(col(lcol), p);
        for (int i = 0; i < p.Length; i++)
            line((int)p[i].X, (int)p[i].Y, (int)p[(i + 1) % p.Length].X, (int)p[(i + 1) % p.Length].Y, fcol, factor);
        Brush tb = new Brush(col(textcolor)), black = new Brush(Color.Black);
        for (int j = 0; j < n; j++)
        {
            iscratch._iSu u = iSus[j];
            int fx = (int)u.x, fy = (int)u.y;
            if (u.type == iscratch.su.String || u.type == iscratch.su.String2)
                g.DrawString(u.str, font, tb, new PointF(fx, fy));
            else if (link(b, j, iSis.Count) != -1)
                continue;
            else if (u.type == iscratch.su.Bvalue)
                g.FillPolygon(col(fcol), hexagon(fx, fy, w[j], h[j]));
            else
            {
                g.FillRectangle(Color.White, fx, fy, w[j], h[j]);
                g.DrawRectangle(col(fcol), fx, fy, w[j], h[j]);
                g.DrawString(text(b, u, j, n), font, black, new PointF(fx + PAD, fy + (h[j] - font.Height) / 2));
                if (u.options.Length > 0)
                    g.FillPolygon(col(fcol), new[] { new PointF(fx + w[j] - PAD - ARROW, fy + 25), new PointF(fx + w[j] - PAD, fy + 25), new PointF(fx + w[j] - PAD - ARROW / 2, fy + 35) });
            }
        }
    }

    // The block in slot j, or -1.
    static int link(iscratch._iSi b, int j, int count)
    {
        int k = b.valuesblock != null && j < b.valuesblock.Count ? b.valuesblock[j] : -1;
        return k < count ? k : -1;
    }

    // A slot shows the block's value, or the label's initial value while the values are not built.
    static string text(iscratch._iSi b, iscratch._iSu u, int j, int n) =>
        b.values != null && b.values.Count == n ? b.values[j] : u.initvalue;

    // Lays fields from..to out left to right from x, centred in the row at y of height rowh; a
    // block in a slot goes where the slot is, an empty value slot is the edit zone.
    static void place(ref List<iscratch._iSu> iSus, int from, int to, int x, int y, int rowh, int[] w, int[] h, iscratch._iSi b, ref List<iscratch._iSi> iSis)
    {
        for (int j = from; j < to; j++)
        {
            iscratch._iSu u = iSus[j];
            int fy = y + (rowh - h[j]) / 2;
            u.x = (uint)x; u.y = (uint)fy; u.width = (uint)w[j]; u.height = (uint)h[j];
            int k = link(b, j, iSis.Count);
            if (k != -1 && (u.type == iscratch.su.Value || u.type == iscratch.su.Bvalue))
            {
                iscratch._iSi c = iSis[k];
                c.x = x;
                c.y = fy;
                iSis[k] = c;
            }
            else if (u.type == iscratch.su.Value)
            {
                u.editx = x; u.edity = fy; u.editcx = (uint)w[j]; u.editcy = (uint)h[j];
            }
            iSus[j] = u;
            x += w[j];
        }
    }

    // Height of an inner area: the chain it holds, each block less its tab, or an empty slot.
    static int area(List<iscratch._iSi> iSis, int first)
    {
        int t = 0;
        for (int k = first; k != -1 && k < iSis.Count; k = iSis[k].after)
            t += Mathf.Max((int)iSis[k].cy - NOTCH, 0);
        return Mathf.Max(t, EMPTYAREA);
    }

    static PointF[] hexagon(int x, int y, int cx, int cy) => new[] {
        new PointF(x, y + cy / 2), new PointF(x + cy / 2, y), new PointF(x + cx - cy / 2, y),
        new PointF(x + cx, y + cy / 2), new PointF(x + cx - cy / 2, y + cy), new PointF(x + cy / 2, y + cy) };

    // Outline of a block: a boolean is a hexagon, a value has cut corners; a stack block is a
    // rectangle with its inner areas cut out on the right of the arm and a tab underneath.
    static PointF[] shape(int type, int x, int y, int cx, int cy, int top, List<int> areas, int notch)
    {
        if (type == iscratch.bt.bvalue) return hexagon(x, y, cx, cy);
        int r = cy / 4;
        if (type == iscratch.bt.value) return new[] {
            new PointF(x + r, y), new PointF(x + cx - r, y), new PointF(x + cx, y + r), new PointF(x + cx, y + cy - r),
            new PointF(x + cx - r, y + cy), new PointF(x + r, y + cy), new PointF(x, y + cy - r), new PointF(x, y + r) };
        List<PointF> p = new List<PointF> { new PointF(x, y + top), new PointF(x + cx, y + top) };
        for (int i = 0; i < areas.Count; i += 2)
        {
            p.Add(new PointF(x + cx, y + areas[i])); p.Add(new PointF(x + ARM, y + areas[i]));
            p.Add(new PointF(x + ARM, y + areas[i + 1])); p.Add(new PointF(x + cx, y + areas[i + 1]));
        }
        p.Add(new PointF(x + cx, y + cy));
        if (notch > 0)
        {
            p.Add(new PointF(x + 50, y + cy)); p.Add(new PointF(x + 45, y + cy + notch));
            p.Add(new PointF(x + 25, y + cy + notch)); p.Add(new PointF(x + 20, y + cy));
        }
        p.Add(new PointF(x, y + cy));
        return p.ToArray();
    }

    // Debug text shown beside a running block.
    public static void displayinfos(int x, int y, string infos)
    {
        SizeF s = ge.Graphics.MeasureString(infos, smallfont);
        ge.Graphics.FillRectangle(col(0xFFFFC0), x + 10, y, s.Width + 10, s.Height + 6);
        ge.Graphics.DrawString(infos, smallfont, Brushes.Black, new PointF(x + 15, y + 3));
    }

    /// <summary>
    /// Draws a category entry of the palette; returns its rectangle in catx..catcy and its size in
    /// cx, cy.
    /// An entry is a row of the category column (a third of the palette); the editor tests it
    /// around its centre catx, caty, catcx wide and catcy either side.
    /// </summary>
    public static void rendercatname(int x, int y, string name, uint color, ref int catx, ref int caty, ref uint catcx, ref uint catcy,
        ref uint cx, ref uint cy, int selected)
    {
        int w = palw(screenrect.Right) / 3;
        catx = x + w / 2;
        caty = y + CATHEIGHT / 2;
        catcx = (uint)w;
        catcy = CATHEIGHT / 2;
        cx = (uint)w;
        cy = CATHEIGHT;
        ge.Graphics.FillEllipse(col(color), catx - 15, y + 8, 30, 30);
        if (selected != 0) ge.Graphics.DrawEllipse(Color.Black, catx - 19, y + 4, 38, 38);
        ge.Graphics.DrawString(name, smallfont, Brushes.Black, new PointF(catx - textwidth(name, smallfont) / 2, y + 44));
    }

    public static void drawbutton(int x, int y, uint cx, uint cy, string text)
    {
        ge.Graphics.FillRectangle(col(FILLCOLORBUTTON), x, y, cx, cy);
        ge.Graphics.DrawRectangle(col(PENCOLORBUTTON), x, y, cx, cy);
        ge.Graphics.DrawString(text, font, Brushes.Black, new PointF(x + ((int)cx - textwidth(text, font)) / 2, y + ((int)cy - font.Height) / 2));
    }
}
