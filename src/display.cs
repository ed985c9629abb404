using System.Collections.Generic;
using AltSDK2.Runtime.Drawing;
using AltSDK2.Runtime.IGUI;

/// <summary>
/// Static renderer of the block editor: draws the palette and the program of the edited system
/// (INTER) on the AltSDK2 surface of the current paint (ge), in the screen rectangle screenrect.
/// Callers ask for a redraw by raising pleaseinvalidate.
/// </summary>
public class display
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

    /// <summary>
    /// Copy of a block's list, so a block taken from the palette does not share its values with
    /// the palette; null stays null.
    /// </summary>
    public static List<T> clonelist<T>(List<T> l)
    {
        if (l == null) return null;
        return new List<T>(l);
    }

    // Width of the palette for a surface whose right edge is at right.
    public static int palw(int right)
    {
        throw new System.NotImplementedException("[blocks]");
    }

    public static void setclip(int x, int y, uint cx, uint cy, float scale)
    {
        throw new System.NotImplementedException("[blocks]");
    }

    public static void fill(int x, int y, uint cx, uint cy, uint color)
    {
        throw new System.NotImplementedException("[blocks]");
    }

    public static void line(int x1, int y1, int x2, int y2, uint color, float width)
    {
        throw new System.NotImplementedException("[blocks]");
    }

    /// <summary>
    /// Draws one block (or with calconly only measures it) and returns its size in cx, cy and its
    /// fields in iSus.
    /// </summary>
    public static void drawblock(int palette, int calconly, int type, string name, int x, int y, uint fcol, uint lcol, uint textcolor, float factor,
        ref uint cx, ref uint cy, ref List<iscratch._iSu> iSus, uint curpos, ref List<iscratch._iSi> iSis, ref int posintextarea, ref int posinarea3)
    {
        throw new System.NotImplementedException("[blocks]");
    }

    // Debug text shown beside a running block.
    public static void displayinfos(int x, int y, string infos)
    {
        throw new System.NotImplementedException("[blocks]");
    }

    /// <summary>
    /// Draws a category entry of the palette; returns its rectangle in catx..catcy and its size in
    /// cx, cy.
    /// </summary>
    public static void rendercatname(int x, int y, string name, uint color, ref int catx, ref int caty, ref uint catcx, ref uint catcy,
        ref uint cx, ref uint cy, int selected)
    {
        throw new System.NotImplementedException("[blocks]");
    }

    public static void drawbutton(int x, int y, uint cx, uint cy, string text)
    {
        throw new System.NotImplementedException("[blocks]");
    }
}
