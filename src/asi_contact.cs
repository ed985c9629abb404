/*
 * Models one switchable contact element of a schematic. The variant is chosen by D.model___, the
 * state is the integer D.value___, and D.ncontact___ copies of the contact are stacked 20 units
 * apart. All persistent data sits in the nested datas record: dllinit___ sets its defaults and
 * copies it into an unmanaged block, and validatedata___ later copies between that block and D in
 * either direction. Each run___ call can reload value___ from a linked variable named by
 * symbol___, passes it through delay timers, marks joined connections in the caller's matrix and
 * records connection levels in the _etat arrays. draw___ paints the symbol from value___ alone,
 * while visudraw___ colours segments from the _etat flags, so it shows what the latest run___
 * stored. getactionzones___ and mouseevent___ turn clicks into new values that are also written
 * back to the linked variable.
 */
using System;
using System.Runtime.InteropServices;


using AltSDK2.Runtime.Drawing;

/// <summary>
/// Every override below branches on D.model___. Adding or changing a model number means touching
/// each of getconnexion___, run___, draw___, visudraw___, getactionzones___ and mouseevent___,
/// because each keeps its own list of which numbers belong together, and those lists differ from
/// one method to the next.
/// </summary>
internal class asi_contact : asics.asi.asiobj
{
    /// <summary>
    /// Sequential layout with Pack = 1 places the fields in declaration order with no padding.
    /// Marshal.SizeOf, StructureToPtr and PtrToStructure all rely on that one layout, so inserting,
    /// removing or reordering a field shifts every later offset in the unmanaged block. The
    /// ByValArray fields are stored inline with fixed lengths of 512 or 128 elements rather than as
    /// references.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private class datas
    {
        /// <summary>
        /// Symbol position, read and written through properties 5 and 6 as a boxed int.
        /// </summary>
        public int posx___;
        public int posy___;
        /// <summary>
        /// Stored and returned through property 4; draw___ and visudraw___ take their rotation as
        /// an argument instead of reading this field.
        /// </summary>
        public int rotation___;
        /// <summary>
        /// Width and height, set to 70 and 40 by dllinit___. Properties 0 and 1 return them but
        /// setproperties___ refuses both, so within this class they change only when
        /// validatedata___(false) reloads D from the unmanaged block.
        /// </summary>
        public uint largeur___;
        public uint hauteur___;
        /// <summary>
        /// Selection flag written through property 2, where a boxed int is unboxed and then
        /// converted to uint.
        /// </summary>
        public uint selectionne___;
        /// <summary>
        /// Name of a linked variable held in a fixed char buffer. A zero first character means
        /// there is no link, and run___, draw___ and mouseevent___ each test that character before
        /// using the name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] symbol___;
        /// <summary>
        /// Variant number; every method uses it to pick connection geometry, switching rule,
        /// drawing and click behaviour.
        /// </summary>
        public int model___;
        public uint instance___;
        /// <summary>
        /// Current switch state. Most models treat it as 0 versus nonzero, while models 13 and 25
        /// use three states 0, 1 and 2. run___ can overwrite it from the linked variable and from
        /// the delay timers, and property 0x10000006 reads and writes it directly.
        /// </summary>
        public int value___;
        public uint num___;
        public int dummy1___;
        public int dummy2___;
        /// <summary>
        /// Set to 1 by run___ only in a step where the linked variable was read successfully, and
        /// reset to 0 at the start of every step.
        /// </summary>
        public int quickread___;
        /// <summary>
        /// Number of stacked contacts; every loop treats 0 as 1. The _etat arrays hold 128 entries,
        /// so run___ needs this to stay at or below 128. Property 1024 packs it into bits 16 and
        /// up.
        /// </summary>
        public uint ncontact___;
        /// <summary>
        /// Per-contact flags written by run___ and read by visudraw___. _etat1 and _etat2 record
        /// whether contact i's two matrix inputs reached 4.0; _etat3 and _etat4 record whether
        /// inputs 2 and 3 reached 12.0, for the models that test them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] _etat1___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] _etat2___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] _etat3___;
        /// <summary>
        /// Delay in seconds shared by both timers, converted each step to whole milliseconds as
        /// (uint)(1000 * tempo___); the default 0.1 gives 100 ms.
        /// </summary>
        public double tempo___;
        /// <summary>
        /// On-delay timer state for models 6, 7, 10 and 11: valtempo___ is the tick when the input
        /// rose, tempolancee___ marks a running timer, tempofinie___ marks an elapsed delay, and
        /// lastvalue___ keeps the previous raw input for edge detection.
        /// </summary>
        public uint valtempo___;
        public int tempolancee___;
        public int tempofinie___;
        public int lastvalue___;
        /// <summary>
        /// The matching off-delay state for models 8 to 11, started on a falling edge instead of a
        /// rising one.
        /// </summary>
        public uint valtempo2___;
        public int tempolancee2___;
        public int tempofinie2___;
        public int lastvalue2___;
        public int sens___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] desi___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] ref___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public char[] fourni___;
        public int initialstate___;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] _etat4___;
        /// <summary>
        /// Read only through property 256; dllinit___ sets it to 0.
        /// </summary>
        public float resistance___;
        /// <summary>
        /// Read and written through property 258; the setter unboxes a float, so any other boxed
        /// type throws.
        /// </summary>
        public float intensity___;
        /// <summary>
        /// Raised to 1 by any write to property 259 whatever value is passed; only init___ and
        /// dllinit___ put it back to 0.
        /// </summary>
        public int shortcircuit___;
        /// <summary>
        /// Written through property 1026; getproperties___ has no case for it.
        /// </summary>
        public int pagenum___;

    }

    /// <summary>
    /// Used only in run___'s model test, where it stands for model number 32.
    /// </summary>
    const int MAXCONTACT = 32;
    /// <summary>
    /// Managed working copy of the data. Every method reads and writes D, and validatedata___ is
    /// the only place where it is exchanged with the unmanaged block.
    /// </summary>
    private datas D = new datas();
    /// <summary>
    /// Unmanaged block allocated by dllinit___ and returned to the caller. validatedata___ copies
    /// through this pointer, so dllinit___ must run before it.
    /// </summary>
    private IntPtr acodata;
    /// <summary>
    /// Clears only the short-circuit flag; value___, timer state and geometry keep what they hold.
    /// </summary>
    public override void init___() { D.shortcircuit___ = 0; }
    /// <summary>
    /// Sets defaults in D and reports the marshalled size through datasize. It then allocates an
    /// unmanaged block of exactly that size, copies D into it, keeps the pointer in acodata and
    /// returns it. gasi is saved here for the drawing calls.
    /// </summary>
    public override IntPtr dllinit___(asics.asi asi, ref uint datasize)
    {
        gasi = asi;
        D.shortcircuit___ = 0;
        D.largeur___ = 70;
        D.hauteur___ = 40;
        D.ncontact___ = 1;
        D.tempo___ = 0.1;


        D.tempofinie___ = 0;
        D.tempolancee___ = 0;
        D.valtempo___ = 0;
        D.tempofinie2___ = 0;
        D.tempolancee2___ = 0;
        D.valtempo2___ = 0;
        D.sens___ = 0;

        D.initialstate___ = 0;

        D.resistance___ = 0.0F;


        // Marshal.SizeOf follows the datas layout, including the fixed inline array lengths, so
        // this size tracks any change to the field list.
        datasize = (uint)Marshal.SizeOf(D);
        // The block has exactly datasize bytes, the same count reported to the caller through the
        // ref argument.
        IntPtr ptrdata = Marshal.AllocHGlobal((int)datasize);
        // fDeleteOld is false because the freshly allocated block holds nothing to release. This
        // copy is taken before the arrays below are created, so it reflects D as it stands at this
        // point.
        Marshal.StructureToPtr(D, ptrdata, false);


        // The char and int arrays are created only after the first copy; later
        // validatedata___(true) copies include them. run___, draw___ and visudraw___ index them
        // directly, so they must exist before any of those run. New arrays are all zeros, so
        // symbol___ and ref___ start with an empty first character.
        D.ref___ = new char[512];
        D.desi___ = new char[512];
        D.fourni___ = new char[512];

        D.symbol___ = new char[512];
        D._etat1___ = new int[128];
        D._etat2___ = new int[128];
        D._etat3___ = new int[128];
        D._etat4___ = new int[128];
        // Kept so that validatedata___ can copy in either direction later.
        acodata = ptrdata;
        return ptrdata;
    }

    /// <summary>
    /// With read true, D is pushed out to the unmanaged block; with read false, every field of D,
    /// arrays included, is reloaded from that block. Whatever was changed only on the side being
    /// overwritten is lost, so the direction of each call matters.
    /// </summary>
    public override void validatedata___(bool read)
    {
        if (read == true) Marshal.StructureToPtr(D, acodata, false);
        else Marshal.PtrToStructure(acodata, D);
    }

    /// <summary>
    /// Boxes the field matching the property id into value and returns true. Unknown ids, and id
    /// 1024 for models other than 0 and 1, return false and leave value untouched.
    /// </summary>
    public override bool getproperties___(int propertie, ref object value)
    {
        switch (propertie)
        {
            /*-------seuls parametres inclus dans une description composant-----------*/
            case 0: value = D.largeur___; return true;
            case 1: value = D.hauteur___; return true;
            case 2: value = D.selectionne___; return true;
            // Property 3 always reports 0, and setproperties___ refuses it.
            case 3: value = 0; /* visible mie par def*/ return true;
            case 4: value = D.rotation___; return true;
            case 5: value = D.posx___; return true;
            case 6: value = D.posy___; return true;
            // Properties 7 to 9 hand out the field's own char array rather than a copy, so a
            // caller editing that array edits D directly.
            case 7: value = D.ref___; return true;
            case 8: value = D.desi___; return true;
            case 9: value = D.fourni___; return true;

            case 256: value = D.resistance___; return true;
            case 259: value = D.shortcircuit___; return true;

            // Property 1024 puts a model-specific code in the low bits and ncontact___ in bits 16
            // and up. For model 0 with 3 contacts that is 0x7b | (3 << 16) = 0x3007b. The result
            // is a uint because ncontact___ is one.
            case 1024:
                if (D.model___ == 0) { value = 0x7b | (D.ncontact___ << 16); return true; }
                if (D.model___ == 1) { value = 0x7c | (D.ncontact___ << 16); return true; }
                break;
            // 1025 and 1280 both return symbol___; only 1280 can be set.
            case 1025: value = D.symbol___; return true;
            case 258: value = D.intensity___; return true;
            /*----------------------------------------------------------------------*/

            case 1280: value = D.symbol___; return true;
            // The state value___, boxed as an int.
            case 0x10000006: value = D.value___; return true;
        }
        return false;
    }

    /// <summary>
    /// Stores value into the field named by the property id and returns true. Ids 0, 1, 3 and any
    /// id not listed return false with nothing changed. The casts unbox, so value must box exactly
    /// the cast type (int, float or char[]); any other boxed type throws InvalidCastException.
    /// </summary>
    public override bool setproperties___(int propertie, object value)
    {
        switch (propertie)
        {
            case 0: return false;
            case 1: return false;
            // The box is opened as int and only then converted to uint, so a boxed uint here
            // throws.
            case 2: D.selectionne___ = (uint)(int)value; return true;
            case 3: return false; /* visible inutilisee par défaut*/
            case 4: D.rotation___ = (int)value; return true;
            case 5: D.posx___ = (int)value; return true;
            case 6: D.posy___ = (int)value; return true;
            // The caller's array reference itself is stored, so later edits to that array show up
            // in D until another array replaces it.
            case 7: D.ref___ = (char[])value; return true;
            case 8: D.desi___ = (char[])value; return true;
            case 9: D.fourni___ = (char[])value; return true;

            case 258: D.intensity___ = (float)value; return true;
            // The passed value is ignored; any write to 259 sets the flag.
            case 259: D.shortcircuit___ = 1; return true; // court circuit déclenché par le moteur de calcul

            // Written only here; no getter returns it.
            case 1026: D.pagenum___ = (int)value; return true;
            case 1280: D.symbol___ = (char[])value; return true;
            // Sets the state directly, but run___ may replace it on its next call if a linked
            // variable is read successfully or a delay timer applies to the model.
            case 0x10000006: D.value___ = (int)value; return true;

        }
        return false;
    }

    /// <summary>
    /// Fills the caller's arrays with connection points in symbol coordinates and sets nconnexion
    /// to how many were written; every point gets type 2. The arrays need room for up to three
    /// entries per contact (three in total for models 28 to 32). Each point writes type and x at
    /// slot i and then y with i++, which keeps the three arrays aligned.
    /// </summary>
    public override void getconnexion___(ref int nconnexion, ref int[] connexiontype, ref int[] connexionsx, ref int[] connexionsy)
    {
        int i = 0;

        // Models 28 to 32 have one fixed set of three points whatever ncontact___ holds: left
        // (0,30), right (70,30) and bottom (20,70).
        if ((D.model___ == 28) || (D.model___ == 29) || (D.model___ == 30) || (D.model___ == 31) || (D.model___ == 32))
        {
            connexiontype[i] = 2;
            connexionsx[i] = 0;
            connexionsy[i++] = 30;
            connexiontype[i] = 2;
            connexionsx[i] = 70;
            connexionsy[i++] = 30;
            connexiontype[i] = 2;
            connexionsx[i] = 20;
            connexionsy[i++] = 70;

        }
        else
        {
            // Each further contact moves its points 20 units down, the same step draw___ uses for
            // j. Example: model 0 with ncontact___ 2 yields (0,30), (70,30), (0,50) and (70,50),
            // and nconnexion becomes 4.
            uint j;
            uint h = D.ncontact___;
            // A ncontact___ of 0 still produces one contact's points, matching run___ and both
            // drawing loops.
            if (h == 0) h = 1;
            for (j = 0; j < h; j++)
            {

                // Models 24 and 25 are mirrored: the first point is on the right at x 70 and the
                // others on the left at x 0. Model 25 drops its second point to y 40 while 24
                // keeps it at 30, and both add a third point at y 20.
                if (D.model___ == 25 || D.model___ == 24)
                {
                    connexiontype[i] = 2;
                    connexionsx[i] = 70;
                    connexionsy[i++] = 30 + (int)j * 20;  /*objet pour les elements des deux branches*/
                    connexiontype[i] = 2;
                    connexionsx[i] = 0;
                    if (D.model___ == 25)
                    {
                        connexionsy[i++] = 40 + (int)j * 20;   /*objet pour les elements des deux branches*/
                    }
                    else
                    {
                        connexionsy[i++] = 30 + (int)j * 20;   /*objet pour les elements des deux branches*/
                    }

                    connexiontype[i] = 2;
                    connexionsx[i] = 0;
                    connexionsy[i++] = 20 + (int)j * 20;   /*objet pour les elements des deux branches*/


                }
                else
                {
                    // Other models start on the left and end on the right. Model 13 moves its
                    // right point down to y 40, and models 43, 13 and 12 add a third right-hand
                    // point at y 20, giving three points per contact instead of two.
                    connexiontype[i] = 2;
                    connexionsx[i] = 0;
                    connexionsy[i++] = 30 + (int)j * 20;   /*objet pour les elements des deux branches*/
                    connexiontype[i] = 2;
                    connexionsx[i] = 70;
                    if (D.model___ == 13)
                    {
                        connexionsy[i++] = 40 + (int)j * 20;   /*objet pour les elements des deux branches*/
                    }
                    else
                    {
                        connexionsy[i++] = 30 + (int)j * 20;   /*objet pour les elements des deux branches*/
                    }

                    if (D.model___ == 43 || D.model___ == 13 || D.model___ == 12)
                    {
                        connexiontype[i] = 2;
                        connexionsx[i] = 70;
                        connexionsy[i++] = 20 + (int)j * 20;   /*objet pour les elements des deux branches*/
                    }
                }
            }
        }
        // i counts the entries written. For two-point models, contact k therefore owns entries 2k
        // and 2k+1, the same index pattern run___ uses in matrixin and matrixout.
        nconnexion = i;
    }

    /// <summary>
    /// Called once per step with the caller's matrices. It reloads value___ from the linked
    /// variable when possible and applies the delay timers for models 6 to 11. Then, for each
    /// contact, it marks joined connections in matrixout and matrixwrite and stores input levels in
    /// the _etat arrays that visudraw___ reads. Elapsed time comes from GetTickCount, not from
    /// iEllapsed.
    /// </summary>
    public override void run___(int iEllapsed, ref double[] matrixin, ref double[] matrixout, ref int[] matrixwrite)
    {
        // The flag is cleared first so that it reports only this step's read. A failed read leaves
        // value___ as it was, for example as set by property 0x10000006 or by a click.
        D.quickread___ = 0;
        if (D.symbol___[0] != 0)
        {
            int v = 0;
            // The char buffer is passed as the variable name and the read value comes back through
            // v; when the call returns false, v is discarded.
            if (quickvarread___(D.symbol___, ref v) == true)
            {
                D.quickread___ = 1;
                D.value___ = v;
            }
        }

        // On-delay: the output becomes 1 only after the raw input has been nonzero for tempo___
        // seconds. Trace with tempo 0.1: the input rises at tick 5000, so valtempo___ = 5000 and
        // the timer starts. At 5080 elapsed is 80 < 100 and the output is 0. From 5100 the output
        // is 1 for as long as the input stays nonzero. An input of 0 resets both flags and makes
        // the output 0.
        if ((D.model___ == 6) || (D.model___ == 7) || (D.model___ == 10) || (D.model___ == 11))
        {
            if (D.value___ == 0) { D.tempofinie___ = 0; D.tempolancee___ = 0; }
            // A rising edge is a nonzero input after a zero stored in lastvalue___; restarting
            // here means a brief drop to 0 restarts the whole delay.
            if (D.value___ != 0 && D.lastvalue___ == 0) { D.valtempo___ = asics.asi.GetTickCount(); D.tempofinie___ = 0; D.tempolancee___ = 1; }
            // The tick difference is computed unsigned and gives the elapsed milliseconds since
            // the edge.
            if (D.tempolancee___ != 0 && asics.asi.GetTickCount() - D.valtempo___ >= (uint)(1000 * D.tempo___))
            {
                // Once finished, the start tick is set to exactly one delay before now. On later
                // steps the elapsed difference then stays at the threshold instead of growing for
                // as long as the input stays on.
                D.valtempo___ = asics.asi.GetTickCount() - (uint)(1000 * D.tempo___); D.tempofinie___ = 1;
            }
            // The raw input is saved before the next line replaces value___ with the timer output;
            // swapping the two lines would make edge detection see the output instead of the
            // input.
            D.lastvalue___ = D.value___;
            // From here value___ holds the timer output, and the off-delay block and the switch
            // below see that output. Unless a fresh value arrives before the next call (linked
            // variable or property write), the next call starts from this output as its input.
            if (D.tempolancee___ != 0 && D.tempofinie___ != 0) D.value___ = 1;
            else D.value___ = 0;

        }

        // Off-delay: the output stays 1 while the input is nonzero and for tempo___ seconds after
        // it falls, then becomes 0. Models 10 and 11 pass through both blocks, so for them the
        // on-delay output above is the input here.
        if ((D.model___ == 8) || (D.model___ == 9) || (D.model___ == 10) || (D.model___ == 11))
        {
            if (D.value___ != 0) { D.tempofinie2___ = 0; D.tempolancee2___ = 0; }
            // The falling edge requires the previous input to be exactly 1, not merely nonzero.
            // Starting from an input of 0 with no earlier edge, the timer never starts and the
            // output stays 1.
            if (D.value___ == 0 && D.lastvalue2___ == 1) { D.valtempo2___ = asics.asi.GetTickCount(); D.tempofinie2___ = 0; D.tempolancee2___ = 1; }
            // Same unsigned elapsed test as the on-delay, using the shared tempo___.
            if (D.tempolancee2___ != 0 && asics.asi.GetTickCount() - D.valtempo2___ >= (uint)(1000 * D.tempo___))
            {
                D.valtempo2___ = asics.asi.GetTickCount() - (uint)(1000 * D.tempo___); D.tempofinie2___ = 1;
            }
            // As in the on-delay block, the input is recorded before it is overwritten.
            D.lastvalue2___ = D.value___;
            // The output is the inverse of the on-delay convention: 0 only once the off-delay has
            // run out, 1 otherwise.
            if (D.tempolancee2___ != 0 && D.tempofinie2___ != 0) D.value___ = 0; else D.value___ = 1;
        }

        // One pass per stacked contact, with ncontact___ 0 treated as 1. i also indexes the
        // 128-entry _etat arrays, so it must stay below 128.
        uint i;
        uint h = D.ncontact___;
        if (h == 0) h = 1;
        for (i = 0; i < h; i++)
        {
            // Each write puts at matrixout[k] the index m of the connection that k is joined to,
            // numbered in getconnexion___'s order, and sets matrixwrite[k] to 2. The pairs match
            // the paths draw___ shows closed. Nothing is written for an open contact, so this
            // method only sets entries and never clears them.
            switch (D.model___)
            {/*0=R 1=L 2=C 3=MUCC 4=AUPC 5=SINT 6=TEMPR 7=TEMPT 8=TEMPR1D 9=TEMPT1D 10=TEMPRED 11=TEMPTED 12=RELAI_2CONTACTS*/
            /*13=RELAI_3CONTACTS 14=DIODE 15=VDC 16=VRID 17=ZENE 18=VDV 19=TRIAC 20=SCR 21=THYRISTOR 22=LED 24=REL_NO 25=REL_NF*/
            /*15=SOURCE DE COURANT 27=CAPA_CLASSIQUE 28=TRANSF_1PHASE 29=TRANSF_2PHASE 30=TRANSF_3PHASE 31=TRANSF_VARIABLE 32=TRANSF_3PHASE_3WIRES*/
            /*33=FUS 34=PARA 35=CYL_NO 36=CYL_NF 37=CYL_DOO 38=CYL_BIST 39=MAG 40=VOL 41=BATT_ACCU 42=SOURC_ALTER  43=DISJ*/
                case 12:
                case 43:
                case 24:
                    // Models 12, 43 and 24 always switch one of two pairs: value 0 joins
                    // connection 0 with 1, and any other value joins 2 with 0. These indices do
                    // not depend on i.
                    if (D.value___ == 0) { matrixout[0] = 1; matrixwrite[0] = 2; }
                    else { matrixout[2] = 0; matrixwrite[2] = 2; }
                    break;
                case 25:
                case 13:
                    // Models 25 and 13 use three states: 2 joins connection 0 with 1, 1 joins 2
                    // with 0, and 0 joins nothing.
                    if (D.value___ == 2) { matrixout[0] = 1; matrixwrite[0] = 2; }
                    if (D.value___ == 1) { matrixout[2] = 0; matrixwrite[2] = 2; }
                    break;
                case 0: case 2: case 4: case 6: case 8: case 10: case 14: case 16: case 17: case 19: case 20: case 21: case 22: case 26: case 33: case 35: case 37: case 39: case 41:
                    // This group closes on a nonzero value___ and joins contact i's left and right
                    // connections; for i = 1 that sets matrixout[2] = 3.
                    if (D.value___ != 0) { matrixout[i * 2] = (i * 2) + 1; matrixwrite[i * 2] = 2; }
                    break;
                case 1: case 3: case 5: case 7: case 9: case 11: case 15: case 18: case 23: case 27: case 34: case 36: case 38: case 40: case 42:
                    // The opposite group closes when value___ is 0, with the same slot pairing as
                    // above.
                    if (D.value___ == 0) { matrixout[i * 2] = (i * 2) + 1; matrixwrite[i * 2] = 2; }
                    break;
                case 28: case 29: case 30: case 31: case 32:
                    // Models 28 to 32 join connection 1 with 2 when value___ is nonzero; like
                    // their connection list, this ignores i.
                    if (D.value___ != 0) { matrixout[1] = 2; matrixwrite[1] = 2; }
                    break;

            }

            // Levels of contact i's two connections compared with 4.0; visudraw___ picks truepen
            // or falsepen from these flags.
            D._etat1___[i] = ((matrixin[i * 2] >= 4.0) ? (1) : (0));
            D._etat2___[i] = ((matrixin[i * 2 + 1] >= 4.0) ? (1) : (0));

            // For the listed models, and for model 32 through MAXCONTACT, _etat3 records whether
            // matrixin[2] reached 12.0. The index is fixed, so every row gets the same flag. Other
            // models leave _etat3 as it was.
            if (D.model___ == 12 || D.model___ == 43 || D.model___ == 43 || D.model___ == 13 || D.model___ == 24 || D.model___ == 25 || D.model___ == 28 || D.model___ == 29 || D.model___ == 30 || D.model___ == 31 || D.model___ == MAXCONTACT) D._etat3___[i] = ((matrixin[2] >= 12.0) ? (1) : (0));

            // _etat4 is filled for models 12, 43 and 13 from matrixin[3], with the same 12.0
            // threshold.
            if (D.model___ == 12 || D.model___ == 43 || D.model___ == 43 || D.model___ == 13) D._etat4___[i] = ((matrixin[3] >= 12.0) ? (1) : (0));
        }
    }

    /// <summary>
    /// Paints the symbol for the current value___ with the pens passed in. It draws an optional
    /// label from symbol___, then one drawing per stacked contact, each shifted down by j = 20 per
    /// contact. It does not read the _etat flags; visudraw___ is the method that colours segments
    /// from them.
    /// </summary>
    public override void draw___(asics.asi.gdiobj staticpen, asics.asi.gdiobj mobilpen, asics.asi.gdiobj connexionpen, int rotation)
    {
        int i, j = 0;
        // The static pen and text colour 0 are set first, so every line and label below uses them
        // unless a case selects another brush.
        gasi.SelectObject(staticpen);
        gasi.SetTextColor(0);
        // The label is drawn only when ref___ is empty and symbol___ is not, so a filled ref___
        // hides it.
        if (D.ref___[0] == 0)
        {
            if (D.symbol___[0] != 0)
            {
                Rectangle brect = new Rectangle(0, 0, 0, 0);

                gasi.SetTextColor(staticpen.value);
                gasi.SetBkMode(0);
                int right, left;
                string str = tostr(D.symbol___);
                // After this call the code reads brect's Left and Right back and uses them to
                // position both the tick line at x 35 and the label box below.
                gasi.DrawText_(rotation, str, str.Length, ref brect, 1318u);
                right = brect.Right;
                left = brect.Left;

                // rotation & 3 keeps the two low bits, giving four orientations. Orientations 0
                // and 2 place things from the measured Left, and 1 and 3 from Right. Each draws a
                // 10-unit tick just before the label box, for example from -left - 13 to -left -
                // 23.
                switch (rotation & 3)
                {
                    case 0:
                        MoveToEx_(rotation, 35, -left - 13);
                        LineTo_(rotation, 35, -left - 23);

                        brect = new Rectangle(25, left - 10, 45, 0);
                        DrawText_(rotation, str, str.Length, ref brect, 293u);
                        break;
                    case 1:
                        MoveToEx_(rotation, 35, -right - 3);
                        LineTo_(rotation, 35, -right - 13);

                        brect = new Rectangle(25, 0, 45, right);
                        DrawText_(rotation, str, str.Length, ref brect, 294u);
                        break;
                    case 2:
                        MoveToEx_(rotation, 35, -left - 13);
                        LineTo_(rotation, 35, -left - 23);

                        brect = new Rectangle(25, -left - 10, 45, 0);
                        DrawText_(rotation, str, str.Length, ref brect, 293u);
                        break;
                    case 3:
                        MoveToEx_(rotation, 35, -right - 3);
                        LineTo_(rotation, 35, -right - 13);
                        brect = new Rectangle(25, -right, 45, 0);
                        DrawText_(rotation, str, str.Length, ref brect, 294u);
                        break;
                }
            }
        }

        uint h = D.ncontact___;
        if (h == 0) h = 1;
        // j grows by 20 per contact, the same step getconnexion___ uses, so each row lines up with
        // its own connection points.
        for (i = 0; i < h; i++, j = j + 20)    // i : contact number j : incrément height of the symbol
        {
            switch (D.model___)
            {/*0=R 1=L 2=C 3=MUCC 4=AUPC 5=SINT 6=TEMPR 7=TEMPT 8=TEMPR1D 9=TEMPT1D 10=TEMPRED 11=TEMPTED 12=RELAI_2CONTACTS*/
            /*13=RELAI_3CONTACTS 14=DIODE 15=VDC 16=VRID 17=ZENE 18=VDV 19=TRIAC 20=SCR 21=THYRISTOR 22=LED 24=REL_NO 25=REL_NF*/
            /*15=SOURCE DE COURANT 27=CAPA_CLASSIQUE 28=TRANSF_1PHASE 29=TRANSF_2PHASE 30=TRANSF_3PHASE 31=TRANSF_VARIABLE 32=TRANSF_3PHASE_3WIRES*/
            /*33=FUS 34=PARA 35=CYL_NO 36=CYL_NF 37=CYL_DOO 38=CYL_BIST 39=MAG 40=VOL 41=BATT_ACCU 42=SOURC_ALTER 43=DISJ*/
                case 12:
                // Models 12 and 43 share the labels 11, 14 and 12. These are drawn at fixed
                // positions without j, so they land in the same place on every pass however many
                // contacts there are. Each row then gets its own marks and movable segment.
                case 43:
                    {
                        Rectangle rect;
                        SetBkMode(0);
                        rect = new Rectangle(10, 30, 10, 10);
                        DrawRText_(rotation, "11", 2, rect, 261u);
                        rect = new Rectangle(55, 30, 10, 10);
                        DrawRText_(rotation, "14", 2, rect, 261u);
                        rect = new Rectangle(55, 20, 10, 10);
                        DrawRText_(rotation, "12", 2, rect, 261u);

                        // Model 43 draws only a small bracket at the top; model 12 adds a longer
                        // mark made of several short strokes.
                        if (D.model___ == 43)
                        {
                            MoveToEx_(rotation, 29, 10 + j);
                            LineTo_(rotation, 29, 8 + j);
                            LineTo_(rotation, 39, 8 + j);
                            LineTo_(rotation, 39, 10 + j);
                        }
                        if (D.model___ == 12)
                        {
                            MoveToEx_(rotation, 29, 10 + j);
                            LineTo_(rotation, 29, 8 + j);
                            LineTo_(rotation, 39, 8 + j);
                            LineTo_(rotation, 39, 6 + j);
                            MoveToEx_(rotation, 30, 14 + j);
                            LineTo_(rotation, 38, 10 + j);
                            MoveToEx_(rotation, 30, 14 + j);
                            LineTo_(rotation, 32, 15 + j);
                            MoveToEx_(rotation, 34, 16 + j);
                            LineTo_(rotation, 38, 17 + j);
                        }

                        // Three short dashes on x 34 link the marks at the top down towards the
                        // movable segment.
                        MoveToEx_(rotation, 34, 8 + j);
                        LineTo_(rotation, 34, 11 + j);
                        MoveToEx_(rotation, 34, 14 + j);
                        LineTo_(rotation, 34, 17 + j);
                        MoveToEx_(rotation, 34, 20 + j);
                        LineTo_(rotation, 34, 23 + j);

                        // The null brush leaves the small circles hollow; they sit at the fixed
                        // contact ends (44,30) and (40,20).
                        SelectObject(GetStockObject(NULL_BRUSH));
                        Ellipse_(rotation, 42, 28 + j, 46, 32 + j);
                        Ellipse_(rotation, 38, 18 + j, 42, 22 + j);

                        // With value 0 the path runs straight along y 30 from 0 to 70, with the
                        // upper fixed line at y 20 and one more dash. Any nonzero value swings the
                        // segment from (25,30) up to (40,20) and on to 70, the path between
                        // connections 0 and 2 that run___ joins in that state.
                        if (D.value___ == 0)
                        {
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            MoveToEx_(rotation, 26, 30 + j);
                            LineTo_(rotation, 44, 30 + j);
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                            MoveToEx_(rotation, 40, 20 + j);
                            LineTo_(rotation, 70, 20 + j);
                            MoveToEx_(rotation, 34, 26 + j);
                            LineTo_(rotation, 34, 29 + j);
                        }
                        else
                        {
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            LineTo_(rotation, 40, 20 + j);
                            LineTo_(rotation, 70, 20 + j);
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                        }

                        break;
                    }
                // Model 24 is the left-to-right mirror of model 12: its circles sit between x 24
                // and 32, and its paths run from x 70 back to 0, matching its connection points in
                // getconnexion___.
                case 24:
                    MoveToEx_(rotation, 29, 10 + j);
                    LineTo_(rotation, 29, 8 + j);
                    LineTo_(rotation, 39, 8 + j);
                    LineTo_(rotation, 39, 6 + j);
                    MoveToEx_(rotation, 30, 14 + j);
                    LineTo_(rotation, 38, 10 + j);
                    MoveToEx_(rotation, 30, 14 + j);
                    LineTo_(rotation, 32, 15 + j);
                    MoveToEx_(rotation, 34, 16 + j);
                    LineTo_(rotation, 38, 17 + j);

                    MoveToEx_(rotation, 34, 8 + j);
                    LineTo_(rotation, 34, 11 + j);
                    MoveToEx_(rotation, 34, 14 + j);
                    LineTo_(rotation, 34, 17 + j);     // ajoute l'axe de rotation du relai actif
                    MoveToEx_(rotation, 34, 20 + j);
                    LineTo_(rotation, 34, 23 + j);

                    SelectObject(GetStockObject(NULL_BRUSH));
                    Ellipse_(rotation, 28, 28 + j, 24, 32 + j);
                    Ellipse_(rotation, 32, 18 + j, 28, 22 + j);

                    // With value 0 the path is straight at y 30, plus the line at y 20. A nonzero
                    // value links (70,30) through (45,30) to (30,20) and on to x 0, the path
                    // between its connections 0 and 2.
                    if (D.value___ == 0)
                    {
                        MoveToEx_(rotation, 70, 30 + j);
                        LineTo_(rotation, 45, 30 + j);
                        MoveToEx_(rotation, 44, 30 + j);
                        LineTo_(rotation, 26, 30 + j);
                        MoveToEx_(rotation, 25, 30 + j);
                        LineTo_(rotation, 0, 30 + j);
                        MoveToEx_(rotation, 30, 20 + j);
                        LineTo_(rotation, 0, 20 + j);
                        MoveToEx_(rotation, 34, 26 + j);
                        LineTo_(rotation, 34, 29 + j);
                    }
                    else
                    {
                        MoveToEx_(rotation, 70, 30 + j);    //sur actif, on modifie le contact noen permanent(contact haut) (connecté)
                        LineTo_(rotation, 45, 30 + j);
                        LineTo_(rotation, 30, 20 + j);
                        LineTo_(rotation, 0, 20 + j);
                        MoveToEx_(rotation, 25, 30 + j);
                        LineTo_(rotation, 0, 30 + j);    //contact normalement fermé maintenant ouvert !!
                    }
                    break;
                // Model 13 has a third fixed line lower down at y 40 (labels 11, 14 and 12) and
                // three drawings. With value 0 the segment rests straight, with value 2 it swings
                // down to (40,40), and with value 1 it swings up to (40,20).
                case 13:
                    {
                        SetBkMode(0);
                        Rectangle rect = new Rectangle(10, 30, 10, 10);
                        DrawRText_(rotation, "11", 2, rect, 261u);
                        rect = new Rectangle(50, 40, 10, 20);
                        DrawRText_(rotation, "14", 2, rect, 261u);
                        rect = new Rectangle(55, 20, 20, 10);
                        DrawRText_(rotation, "12", 2, rect, 261u);
                        MoveToEx_(rotation, 29, 10 + j);
                        LineTo_(rotation, 29, 8 + j);
                        LineTo_(rotation, 39, 8 + j);
                        LineTo_(rotation, 39, 6 + j);
                        MoveToEx_(rotation, 30, 14 + j);
                        LineTo_(rotation, 32, 13 + j);
                        MoveToEx_(rotation, 34, 12 + j);
                        LineTo_(rotation, 38, 11 + j);
                        MoveToEx_(rotation, 30, 14 + j);
                        LineTo_(rotation, 38, 14 + j);
                        MoveToEx_(rotation, 30, 14 + j);
                        LineTo_(rotation, 32, 15 + j);
                        MoveToEx_(rotation, 34, 16 + j);
                        LineTo_(rotation, 38, 17 + j);
                        MoveToEx_(rotation, 34, 8 + j);
                        LineTo_(rotation, 34, 11 + j);
                        MoveToEx_(rotation, 34, 14 + j);
                        LineTo_(rotation, 34, 17 + j);
                        MoveToEx_(rotation, 34, 20 + j);
                        LineTo_(rotation, 34, 23 + j);

                        SelectObject(GetStockObject(NULL_BRUSH));
                        Ellipse_(rotation, 38, 18 + j, 42, 22 + j);
                        Ellipse_(rotation, 38, 38 + j, 42, 42 + j);


                        if (D.value___ == 0)
                        {
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            MoveToEx_(rotation, 26, 30 + j);
                            LineTo_(rotation, 44, 30 + j);
                            MoveToEx_(rotation, 40, 40 + j);
                            LineTo_(rotation, 70, 40 + j);
                            MoveToEx_(rotation, 40, 20 + j);
                            LineTo_(rotation, 70, 20 + j);
                            MoveToEx_(rotation, 34, 26 + j);
                            LineTo_(rotation, 34, 29 + j);
                            // This break inside the if ends the case early for value 0; the else
                            // branch reaches the break further down.
                            break;
                        }
                        else
                        {
                            // Value 2 goes down to (70,40), which is connection 1, matching run___
                            // joining 0 with 1. Any other nonzero value goes up to (70,20), which
                            // is connection 2.
                            if (D.value___ == 2)
                            {
                                MoveToEx_(rotation, 0, 30 + j);
                                LineTo_(rotation, 25, 30 + j);
                                LineTo_(rotation, 40, 40 + j);
                                LineTo_(rotation, 70, 40 + j);
                                MoveToEx_(rotation, 40, 20 + j);
                                LineTo_(rotation, 70, 20 + j);
                                MoveToEx_(rotation, 34, 26 + j);
                                LineTo_(rotation, 34, 29 + j);
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                            else
                            {
                                MoveToEx_(rotation, 0, 30 + j);
                                LineTo_(rotation, 25, 30 + j);
                                LineTo_(rotation, 40, 20 + j);
                                LineTo_(rotation, 70, 20 + j);
                                MoveToEx_(rotation, 40, 40 + j);
                                LineTo_(rotation, 70, 40 + j);
                            }
                        }
                        break;
                    }
                // Model 25 mirrors model 13 from left to right: the segment pivots at (45,30) on
                // the right, and the fixed lines run left to x 0 at y 20 and y 40.
                case 25:
                    {
                        MoveToEx_(rotation, 29, 10 + j);
                        LineTo_(rotation, 29, 8 + j);
                        LineTo_(rotation, 39, 8 + j);
                        LineTo_(rotation, 39, 6 + j);
                        MoveToEx_(rotation, 30, 14 + j);
                        LineTo_(rotation, 32, 13 + j);
                        MoveToEx_(rotation, 34, 12 + j);
                        LineTo_(rotation, 38, 11 + j);
                        MoveToEx_(rotation, 30, 14 + j);
                        LineTo_(rotation, 38, 14 + j);
                        MoveToEx_(rotation, 30, 14 + j);
                        LineTo_(rotation, 32, 15 + j);
                        MoveToEx_(rotation, 34, 16 + j);
                        LineTo_(rotation, 38, 17 + j);
                        MoveToEx_(rotation, 34, 8 + j);
                        LineTo_(rotation, 34, 11 + j);
                        MoveToEx_(rotation, 34, 14 + j);
                        LineTo_(rotation, 34, 17 + j);
                        MoveToEx_(rotation, 34, 20 + j);
                        LineTo_(rotation, 34, 23 + j);

                        SelectObject(GetStockObject(NULL_BRUSH));
                        Ellipse_(rotation, 32, 18 + j, 28, 22 + j);
                        Ellipse_(rotation, 32, 38 + j, 28, 42 + j);

                        // With value 0 the segment stays straight along y 30. A nonzero value
                        // swings it from (45,30) to (30,20), which leads to the left-hand point at
                        // y 20.
                        if (D.value___ == 0)
                        {
                            MoveToEx_(rotation, 70, 30 + j);
                            LineTo_(rotation, 45, 30 + j);
                            MoveToEx_(rotation, 44, 30 + j);
                            LineTo_(rotation, 26, 30 + j);
                            MoveToEx_(rotation, 30, 40 + j);
                            LineTo_(rotation, 0, 40 + j);
                            MoveToEx_(rotation, 30, 20 + j);
                            LineTo_(rotation, 0, 20 + j);
                            MoveToEx_(rotation, 36, 26 + j);
                            LineTo_(rotation, 36, 29 + j);
                        }
                        else
                        {
                            if (D.value___ != 0)
                            {
                                MoveToEx_(rotation, 70, 30 + j);
                                LineTo_(rotation, 45, 30 + j);
                                LineTo_(rotation, 30, 20 + j);
                                LineTo_(rotation, 0, 20 + j);
                                MoveToEx_(rotation, 30, 40 + j);
                                LineTo_(rotation, 0, 40 + j);
                            }
                            else
                            {
                                MoveToEx_(rotation, 70, 30 + j);
                                LineTo_(rotation, 45, 30 + j);
                                LineTo_(rotation, 30, 40 + j);
                                LineTo_(rotation, 0, 40 + j);
                                MoveToEx_(rotation, 30, 20 + j);
                                LineTo_(rotation, 0, 20 + j);
                                MoveToEx_(rotation, 34, 26 + j);
                                LineTo_(rotation, 34, 29 + j);
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                        }
                        break;
                    }
                // This group closes on a nonzero value___. It draws a horizontal path at y 30 + j
                // that is straight when closed and lifted to about (40,20) when open. Per-model
                // marks follow, most of them drawn only on the first row, where j == 0.
                case 0: case 2: case 4: case 6: case 8: case 10: case 14: case 16: case 17: case 19: case 20: case 21: case 22: case 26: case 33: case 35: case 37: case 39: case 41:
                    {
                        SetBkMode(0);
                        Rectangle rect;
                        // With several contacts each row gets numbered labels: row i shows 2i+2 on
                        // the left and 2i+1 on the right, so row 0 reads 2 and 1 and row 1 reads 4
                        // and 3. A single contact (ncontact___ 0 or 1) gets 14 and 13 instead, at
                        // row 0's position.
                        if (D.ncontact___ > 1)
                        {
                            string st = (2 * i + 2).ToString();
                            rect = new Rectangle(10, 30 + j, 10, 10);
                            DrawRText_(rotation, st, st.Length, rect, 261u);
                            st = (2 * i + 1).ToString();
                            rect = new Rectangle(55, 30 + j, 10, 10);
                            DrawRText_(rotation, st, st.Length, rect, 261u);
                        }
                        else
                        {
                            rect = new Rectangle(10, 30, 10, 10);
                            DrawRText_(rotation, "14", 2, rect, 261u);
                            rect = new Rectangle(55, 30, 10, 10);
                            DrawRText_(rotation, "13", 2, rect, 261u);
                        }

                        if (D.model___ == 14 || D.model___ == 22)   //rond sur le dessous du symbole pour led et diode
                        {
                            SelectObject(GetStockObject(NULL_BRUSH));
                            Ellipse_(rotation, 42, 28 + j, 46, 32 + j);
                        }

                        // Closed drawing: left lead, centre segment from 26 to 44, then right
                        // lead. Model 16 replaces the centre with a slanted stroke and a small
                        // circle. Model 0 adds small dots at both ends of the gap, model 19 adds a
                        // box and model 17 a small bent stroke.
                        if (D.value___ != 0)
                        {
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            if (D.model___ == 0) Ellipse_(rotation, 24, 29 + j, 26, 31 + j);
                            if (D.model___ != 16)
                            {
                                MoveToEx_(rotation, 26, 30 + j);
                                LineTo_(rotation, 44, 30 + j);
                            }
                            else
                            {
                                LineTo_(rotation, 48, 28 + j);
                                Ellipse_(rotation, 45, 29 + j, 43, 31 + j);
                            }

                            if (D.model___ == 0) Ellipse_(rotation, 44, 29 + j, 46, 31 + j);
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);

                            if (D.model___ == 19)
                            {
                                SelectObject(GetStockObject(NULL_BRUSH));
                                Rectangle_(rotation, 28, 25 + j, 42, 35 + j);
                            }
                            if (D.model___ == 17)
                            {
                                MoveToEx_(rotation, 25, 30 + j);
                                LineTo_(rotation, 35, 25 + j);
                                LineTo_(rotation, 35, 30 + j);
                            }

                        }
                        else
                        {
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            if (D.model___ == 0) Ellipse_(rotation, 24, 29 + j, 26, 31 + j);
                            // Open drawing: the left lead continues up to about (40,20), or to
                            // (42,18) for model 16 and (39,20) for model 19, leaving the right
                            // lead unconnected.
                            if (D.model___ == 16)
                            {
                                LineTo_(rotation, 42, 18 + j);
                                Ellipse_(rotation, 45, 29 + j, 43, 31 + j);
                            }

                            else if (D.model___ == 19) LineTo_(rotation, 39, 20 + j);
                            else LineTo_(rotation, 40, 20 + j);

                            if (D.model___ == 0) Ellipse_(rotation, 44, 29 + j, 46, 31 + j);
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);

                            if (D.model___ == 17)
                            {
                                MoveToEx_(rotation, 25, 30 + j);
                                LineTo_(rotation, 28, 23 + j);
                                LineTo_(rotation, 33, 25 + j);
                            }

                            if (D.model___ == 19)
                            {
                                // Model 19 draws a tilted quadrilateral around the raised segment,
                                // with every corner shifted by j.
                                int[,] points = new int[4, 2] { { 25, 26 + j }, { 35, 18 + j }, { 39, 25 + j }, { 29, 33 + j } };
                                SelectObject(GetStockObject(NULL_BRUSH));
                                Polygon_(rotation, points, 4);
                            }
                        }

                        // Models 19, 20 and 26 add a short vertical stroke at x 45 on every row.
                        if (D.model___ == 19 || D.model___ == 20 || D.model___ == 26)
                        {
                            MoveToEx_(rotation, 45, 26 + j);
                            LineTo_(rotation, 45, 35 + j);
                        }
                        if (D.model___ == 26)
                        {
                            SelectObject(GetStockObject(NULL_BRUSH));
                            Ellipse_(rotation, 41, 28, 45, 32);
                        }
                        if (D.model___ == 21)
                        {
                            MoveToEx_(rotation, 40, 25 + j);
                            LineTo_(rotation, 50, 35 + j);
                            MoveToEx_(rotation, 50, 25 + j);
                            LineTo_(rotation, 40, 35 + j);
                        }

                        // The next blocks draw per-model marks only on the first row (j == 0),
                        // each ending in dashes on x 34 down towards the path. The last dash, from
                        // y 26 to 29, is drawn only when the contact is closed.
                        if (D.model___ == 33)// fusible
                        {
                            if (j == 0)
                            {
                                SelectObject(GetStockObject(NULL_BRUSH));
                                Rectangle_(rotation, 27, 0, 41, 14);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                if (D.value___ != 0) {
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                            }
                        }

                        if (D.model___ == 39) //le magnetique
                        {
                            if (j == 0)
                            {
                                MoveToEx_(rotation, 27, 3);
                                LineTo_(rotation, 41, 3);
                                MoveToEx_(rotation, 27, 11);
                                LineTo_(rotation, 41, 11);

                                MoveToEx_(rotation, 44, 7);
                                LineTo_(rotation, 38, -2);
                                MoveToEx_(rotation, 44, 7);
                                LineTo_(rotation, 38, 16);
                            }
                        }

                        if (D.model___ == 35) // cercle : 
                        {
                            if (j == 0)
                            {
                                SelectObject(GetStockObject(NULL_BRUSH));
                                Ellipse_(rotation, 30, 6, 38, 14);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                if (D.value___ != 0) {
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                            }
                        }
                        if (D.model___ == 37) // cylindrique : 
                        {
                            if (j == 0)
                            {
                                SelectObject(GetStockObject(NULL_BRUSH));
                                MoveToEx_(rotation, 28, 14);
                                LineTo_(rotation, 40, 14);
                                SetArcDirection_(rotation, 0);
                                Arc_(rotation, 28, 10, 40, 16, 28, 14, 40, 14);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                if (D.value___ != 0) {
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                            }
                        }

                        // hb = 24 and shift = -5 place a rounded box from (24,0) to (44,15) with
                        // two small crossing lines, the same outline model 42 draws further down.
                        if (D.model___ == 41) // acu : 
                        {
                            if (j == 0)
                            {
                                int hb;
                                int shift;
                                shift = -5;
                                hb = 24;
                                SelectObject(GetStockObject(NULL_BRUSH));
                                RoundRect_(rotation, hb, 5 + shift, 20 + hb, 20 + shift, 20, 10);
                                MoveToEx_(rotation, -10 + hb, 9 + shift);
                                LineTo_(rotation, 7 + hb, 9 + shift);
                                LineTo_(rotation, 15 + hb, 13 + shift);
                                MoveToEx_(rotation, 30 + hb, 15 + shift);
                                LineTo_(rotation, 13 + hb, 15 + shift);
                                LineTo_(rotation, 5 + hb, 11 + shift);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                if (D.value___ != 0) {
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                            }
                        }

                        if (D.model___ == 2) // capa
                        {
                            if (j == 0)
                            {
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 27, 7 + j);
                                LineTo_(rotation, 34, 0 + j);
                                LineTo_(rotation, 41, 7 + j);
                                LineTo_(rotation, 34, 14 + j);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                MoveToEx_(rotation, 36, 12 + j);
                                LineTo_(rotation, 36, 2 + j);
                                MoveToEx_(rotation, 32, 12 + j);
                                LineTo_(rotation, 32, 2 + j);

                                if (D.value___ != 0) {
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                            }
                        }

                        // Rows after the first draw three 4-unit dashes on x 34 that bridge the
                        // 20-unit gap to the row above. They start at 24 + j when open and at 30 +
                        // j when closed. For example, with j = 20 and the contact open, the dashes
                        // run 44 to 40, 36 to 32 and 28 to 24.
                        if (j > 0)
                        {
                            if (D.value___ == 0)
                            {
                                MoveToEx_(rotation, 34, 24 + j);
                                LineTo_(rotation, 34, 24 + j - 4);
                                MoveToEx_(rotation, 34, 24 + j - 8);
                                LineTo_(rotation, 34, 24 + j - 12);
                                MoveToEx_(rotation, 34, 24 + j - 16);
                                LineTo_(rotation, 34, 24 + j - 20);
                            }
                            else
                            {
                                MoveToEx_(rotation, 34, 30 + j);
                                LineTo_(rotation, 34, 30 + j - 4);
                                MoveToEx_(rotation, 34, 30 + j - 8);
                                LineTo_(rotation, 34, 30 + j - 12);
                                MoveToEx_(rotation, 34, 30 + j - 16);
                                LineTo_(rotation, 34, 30 + j - 20);
                            }
                        }

                        // Model 4 draws a small bracket that sits 4 units lower when closed (y 18
                        // to 22) than when open (y 14 to 18), with its dashes moving along.
                        if (D.model___ == 4) // AUPC 
                        {
                            if (j == 0)
                            {
                                if (D.value___ != 0)
                                {
                                    MoveToEx_(rotation, 29, 22 + j);
                                    LineTo_(rotation, 29, 18 + j);
                                    LineTo_(rotation, 39, 18 + j);
                                    LineTo_(rotation, 39, 22 + j);
                                    MoveToEx_(rotation, 34, 20 + j);
                                    LineTo_(rotation, 34, 23 + j);
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                                else
                                {
                                    MoveToEx_(rotation, 29, 18 + j);
                                    LineTo_(rotation, 29, 14 + j);
                                    LineTo_(rotation, 39, 14 + j);
                                    LineTo_(rotation, 39, 18 + j);
                                    MoveToEx_(rotation, 34, 14 + j);
                                    LineTo_(rotation, 34, 17 + j);
                                    MoveToEx_(rotation, 34, 20 + j);
                                    LineTo_(rotation, 34, 23 + j);
                                }
                            }
                        }
                        if (D.model___ == 22)  // led
                        {
                            if (j == 0)
                            {
                                MoveToEx_(rotation, 29, 10 + j);
                                LineTo_(rotation, 29, 8 + j);
                                LineTo_(rotation, 39, 8 + j);
                                LineTo_(rotation, 39, 6 + j);
                                MoveToEx_(rotation, 30, 14 + j);
                                LineTo_(rotation, 38, 10 + j);
                                MoveToEx_(rotation, 30, 14 + j);
                                LineTo_(rotation, 32, 15 + j);
                                MoveToEx_(rotation, 34, 16 + j);
                                LineTo_(rotation, 38, 17 + j);
                                MoveToEx_(rotation, 34, 8 + j);
                                LineTo_(rotation, 34, 11 + j);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);

                                if (D.value___ != 0) {
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                            }
                        }

                        SelectObject(GetStockObject(NULL_BRUSH));
                        // Models 14, 19, 20 and 26 draw a flat bar on the first row that also
                        // moves down 4 units when closed, with matching dashes beneath it.
                        if (D.model___ == 14 || D.model___ == 19 || D.model___ == 20 || D.model___ == 26)
                        {
                            if (j == 0)
                            {
                                if (D.value___ != 0)
                                {
                                    MoveToEx_(rotation, 29, 18 + j);
                                    LineTo_(rotation, 39, 18 + j);
                                    MoveToEx_(rotation, 34, 20 + j);
                                    LineTo_(rotation, 34, 23 + j);
                                    MoveToEx_(rotation, 34, 26 + j);
                                    LineTo_(rotation, 34, 29 + j);
                                }
                                else
                                {
                                    MoveToEx_(rotation, 29, 14 + j);
                                    LineTo_(rotation, 39, 14 + j);
                                    MoveToEx_(rotation, 34, 14 + j);
                                    LineTo_(rotation, 34, 17 + j);
                                    MoveToEx_(rotation, 34, 20 + j);
                                    LineTo_(rotation, 34, 23 + j);
                                }
                            }
                        }
                        // Models 6, 8 and 10 draw two vertical rods on x 32 and 36 whose tops move
                        // 4 units between states. An arc is added below the rods for models 6 and
                        // 10 and above them for models 8 and 10, so model 10 shows both.
                        if ((D.model___ == 6 || D.model___ == 8 || D.model___ == 10) && j == 0)
                        {
                            if (D.value___ != 0)
                            {
                                MoveToEx_(rotation, 32, 18);
                                LineTo_(rotation, 32, 30);
                                MoveToEx_(rotation, 36, 18);
                                LineTo_(rotation, 36, 30);

                                if (D.model___ == 6 || D.model___ == 10)
                                {
                                    SetArcDirection_(rotation, 1);
                                    Arc_(rotation, 26, 17, 43, 30, 43, 23, 26, 23);
                                }
                                if (D.model___ == 8 || D.model___ == 10)
                                {
                                    SetArcDirection_(rotation, 1);
                                    Arc_(rotation, 26, 5, 43, 18, 26, 11, 43, 11);
                                }
                            }
                            else
                            {
                                MoveToEx_(rotation, 32, 14);
                                LineTo_(rotation, 32, 25);
                                MoveToEx_(rotation, 36, 14);
                                LineTo_(rotation, 36, 23);

                                if (D.model___ == 6 || D.model___ == 10)
                                {
                                    SetArcDirection_(rotation, 1);
                                    Arc_(rotation, 26, 13, 43, 26, 43, 19, 26, 19);
                                }
                                if (D.model___ == 8 || D.model___ == 10)
                                {
                                    SetArcDirection_(rotation, 1);
                                    Arc_(rotation, 26, 1, 43, 14, 26, 7, 43, 7);
                                }
                            }
                        }
                        break;
                    }
                // Models 28 to 32 ignore j and ncontact___. They draw a 50 by 60 frame with leads
                // to getconnexion___'s left, right and bottom points, and a movable segment from
                // (30,30). That segment is flat to (45,30) when value___ is nonzero and lifted to
                // (40,25) when it is 0, followed by a small mark at the top and the model-specific
                // marks inside the frame.
                case 28: case 29: case 30: case 31: case 32:
                    {
                        // points is reused for each filled triangle of model 32; Polygon_ takes
                        // its three rows.
                        int[,] points = new int[3, 2];
                        SelectObject(GetStockObject(NULL_BRUSH));
                        Rectangle_(rotation, 10, 0, 60, 60);
                        MoveToEx_(rotation, 0, 30);
                        LineTo_(rotation, 10, 30);
                        MoveToEx_(rotation, 45, 30);
                        LineTo_(rotation, 70, 30);
                        MoveToEx_(rotation, 20, 70);
                        LineTo_(rotation, 20, 30);
                        LineTo_(rotation, 30, 30);
                        if (D.value___ != 0)
                        {
                            MoveToEx_(rotation, 30, 30);
                            LineTo_(rotation, 45, 30);
                        }
                        else
                        {
                            MoveToEx_(rotation, 30, 30);
                            LineTo_(rotation, 40, 25);
                        }
                        MoveToEx_(rotation, 24, 18);
                        LineTo_(rotation, 17, 11);
                        LineTo_(rotation, 24, 4);
                        LineTo_(rotation, 31, 11);
                        LineTo_(rotation, 24, 18);
                        MoveToEx_(rotation, 22, 16);
                        LineTo_(rotation, 22, 6);
                        MoveToEx_(rotation, 26, 16);
                        LineTo_(rotation, 26, 6);

                        // Inside the frame, model 29 adds two short bars with leads, model 30
                        // three rods joined by two arcs, model 31 a small open box with a cross
                        // line, and model 32 a set of strokes and filled triangles.
                        if (D.model___ == 29)
                        {
                            MoveToEx_(rotation, 40, 45);
                            LineTo_(rotation, 45, 45);
                            MoveToEx_(rotation, 45, 35);
                            LineTo_(rotation, 45, 55);
                            MoveToEx_(rotation, 50, 45);
                            LineTo_(rotation, 55, 45);
                            MoveToEx_(rotation, 50, 35);
                            LineTo_(rotation, 50, 55);
                        }

                        if (D.model___ == 30)
                        {
                            MoveToEx_(rotation, 35, 55);
                            LineTo_(rotation, 35, 44);
                            MoveToEx_(rotation, 45, 55);
                            LineTo_(rotation, 45, 44);
                            MoveToEx_(rotation, 55, 55);
                            LineTo_(rotation, 55, 45);

                            SetArcDirection_(rotation, 1);
                            Arc_(rotation, 46, 55, 35, 40, 46, 45, 35, 45);
                            Arc_(rotation, 56, 55, 45, 40, 56, 45, 45, 45);
                        }

                        if (D.model___ == 31)
                        {
                            MoveToEx_(rotation, 35, 40);
                            LineTo_(rotation, 35, 55);
                            LineTo_(rotation, 55, 55);
                            LineTo_(rotation, 55, 40);
                            MoveToEx_(rotation, 35, 50);
                            LineTo_(rotation, 55, 50);
                        }

                        if (D.model___ == 32)
                        {
                            MoveToEx_(rotation, 55, 50);
                            LineTo_(rotation, 40, 50);

                            MoveToEx_(rotation, 50, 55);
                            LineTo_(rotation, 50, 45);
                            LineTo_(rotation, 45, 50);
                            LineTo_(rotation, 50, 55);

                            MoveToEx_(rotation, 45, 45);
                            LineTo_(rotation, 45, 55);

                            MoveToEx_(rotation, 30, 45);
                            LineTo_(rotation, 30, 55);

                            MoveToEx_(rotation, 22, 57);
                            LineTo_(rotation, 30, 52);
                            MoveToEx_(rotation, 22, 43);
                            LineTo_(rotation, 30, 48);

                            MoveToEx_(rotation, 24, 41);
                            LineTo_(rotation, 25, 45);
                            LineTo_(rotation, 21, 45);


                            // The black brush fills the small triangles, and the null brush is put
                            // back before the plain strokes that follow.
                            SelectObject(GetStockObject(BLACK_BRUSH));
                            points[0, 0] = 31; points[0, 1] = 40;
                            points[1, 0] = 31; points[1, 1] = 43;
                            points[2, 0] = 34; points[2, 1] = 43;
                            Polygon_(rotation, points, 3);
                            points[0, 0] = 34; points[0, 1] = 44;
                            points[1, 0] = 34; points[1, 1] = 47;
                            points[2, 0] = 37; points[2, 1] = 47;
                            Polygon_(rotation, points, 3);

                            SelectObject(GetStockObject(NULL_BRUSH));
                            MoveToEx_(rotation, 32, 42);
                            LineTo_(rotation, 35, 39);
                            MoveToEx_(rotation, 35, 46);
                            LineTo_(rotation, 38, 43);

                            SelectObject(GetStockObject(BLACK_BRUSH));
                            points[0, 0] = 42; points[0, 1] = 43;
                            points[1, 0] = 42; points[1, 1] = 40;
                            points[2, 0] = 45; points[2, 1] = 40;
                            Polygon_(rotation, points, 3);
                            points[0, 0] = 45; points[0, 1] = 39;
                            points[1, 0] = 45; points[1, 1] = 36;
                            points[2, 0] = 48; points[2, 1] = 36;
                            Polygon_(rotation, points, 3);

                            SelectObject(GetStockObject(NULL_BRUSH));
                            MoveToEx_(rotation, 43, 41);
                            LineTo_(rotation, 46, 44);
                            MoveToEx_(rotation, 46, 37);
                            LineTo_(rotation, 49, 40);
                        }

                        break;
                    }
                // This group closes when value___ is 0, matching run___, which joins the two
                // connections of a row in that state.
                case 1: case 3: case 5: case 7: case 9: case 11: case 15: case 18: case 23: case 27: case 34: case 36: case 38: case 40: case 42:
                    {
                        // With value 0 the segment ends at (47,42), touching the vertical stub
                        // from (45,42) up to the right lead, so the path is drawn joined. A
                        // nonzero value pushes the segment's end to (45,45), past the stub.
                        if (D.value___ == 0)
                        {
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            LineTo_(rotation, 47, 42 + j);
                            MoveToEx_(rotation, 45, 42 + j);
                            LineTo_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);

                            if (D.model___ == 18)    // vdv
                            {
                                MoveToEx_(rotation, 25, 30 + j);
                                LineTo_(rotation, 40, 28 + j);
                                LineTo_(rotation, 37, 36 + j);
                            }
                        }
                        else
                        {
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            LineTo_(rotation, 45, 45 + j);
                            MoveToEx_(rotation, 45, 42 + j);
                            LineTo_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);

                            if (D.model___ == 18)    // vdv
                            {
                                MoveToEx_(rotation, 25, 30 + j);
                                LineTo_(rotation, 40, 32 + j);
                                LineTo_(rotation, 35, 38 + j);
                            }
                        }

                        // Models 15, 23 and 27 add a white-filled circle at the right contact
                        // point.
                        if (D.model___ == 15 || D.model___ == 23 || D.model___ == 27)
                        {
                            SelectObject(GetStockObject(WHITE_BRUSH));
                            Ellipse_(rotation, 45, 28 + j, 50, 32 + j);
                        }

                        // Model 42 reuses model 41's rounded outline at hb 24 and shift -5. Its
                        // final dash sits at y 32 to 35, one step lower than in the group that
                        // closes on nonzero.
                        if (D.model___ == 42 && j == 0)
                        {
                            int hb;
                            int shift;
                            shift = -5;
                            hb = 24;
                            SelectObject(GetStockObject(NULL_BRUSH));
                            RoundRect_(rotation, hb, 5 + shift, 20 + hb, 20 + shift, 20, 10);
                            MoveToEx_(rotation, -10 + hb, 9 + shift);
                            LineTo_(rotation, 7 + hb, 9 + shift);
                            LineTo_(rotation, 15 + hb, 13 + shift);
                            MoveToEx_(rotation, 30 + hb, 15 + shift);
                            LineTo_(rotation, 13 + hb, 15 + shift);
                            LineTo_(rotation, 5 + hb, 11 + shift);
                            MoveToEx_(rotation, 34, 14 + j);
                            LineTo_(rotation, 34, 17 + j);
                            MoveToEx_(rotation, 34, 20 + j);
                            LineTo_(rotation, 34, 23 + j);
                            if (D.value___ != 0) {
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                        }

                        if (D.model___ == 3 && j == 0) // mucc
                        {
                            MoveToEx_(rotation, 34, 14 + j);
                            LineTo_(rotation, 27, 7 + j);
                            LineTo_(rotation, 34, 0 + j);
                            LineTo_(rotation, 41, 7 + j);
                            LineTo_(rotation, 34, 14 + j);
                            MoveToEx_(rotation, 34, 14 + j);
                            LineTo_(rotation, 34, 17 + j);
                            MoveToEx_(rotation, 34, 20 + j);
                            LineTo_(rotation, 34, 23 + j);
                            MoveToEx_(rotation, 36, 12 + j);
                            LineTo_(rotation, 36, 2 + j);
                            MoveToEx_(rotation, 32, 12 + j);
                            LineTo_(rotation, 32, 2 + j);
                            MoveToEx_(rotation, 34, 26 + j);
                            LineTo_(rotation, 34, 29 + j);
                            if (D.value___ != 0) {
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                        }

                        if (D.model___ == 34 && j == 0)
                        {
                            SelectObject(GetStockObject(NULL_BRUSH));
                            Rectangle_(rotation, 27, 0, 41, 14);
                            MoveToEx_(rotation, 34, 14 + j);
                            LineTo_(rotation, 34, 17 + j);
                            MoveToEx_(rotation, 34, 20 + j);
                            LineTo_(rotation, 34, 23 + j);
                            MoveToEx_(rotation, 34, 26 + j);
                            LineTo_(rotation, 34, 29 + j);
                            if (D.value___ != 0) {
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                        }
                        if (D.model___ == 36 && j == 0)
                        {
                            SelectObject(GetStockObject(NULL_BRUSH));
                            Ellipse_(rotation, 30, 6, 38, 14);
                            MoveToEx_(rotation, 34, 14 + j);
                            LineTo_(rotation, 34, 17 + j);
                            MoveToEx_(rotation, 34, 20 + j);
                            LineTo_(rotation, 34, 23 + j);
                            MoveToEx_(rotation, 34, 26 + j);
                            LineTo_(rotation, 34, 29 + j);
                            if (D.value___ != 0) {
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                        }

                        if (D.model___ == 40 && j == 0)
                        {
                            MoveToEx_(rotation, 27, 3);
                            LineTo_(rotation, 41, 3);
                            MoveToEx_(rotation, 27, 11);
                            LineTo_(rotation, 41, 11);

                            MoveToEx_(rotation, 44, 7);
                            LineTo_(rotation, 38, -2);
                            MoveToEx_(rotation, 44, 7);
                            LineTo_(rotation, 38, 16);
                        }

                        if (D.model___ == 38 && j == 0)     //cyl
                        {
                            SelectObject(GetStockObject(NULL_BRUSH));
                            MoveToEx_(rotation, 28, 14);
                            LineTo_(rotation, 40, 14);
                            SetArcDirection_(rotation, 0);
                            Arc_(rotation, 28, 10, 40, 16, 28, 14, 40, 14);
                            MoveToEx_(rotation, 34, 14 + j);
                            LineTo_(rotation, 34, 17 + j);
                            MoveToEx_(rotation, 34, 20 + j);
                            LineTo_(rotation, 34, 23 + j);
                            MoveToEx_(rotation, 34, 26 + j);
                            LineTo_(rotation, 34, 29 + j);
                            // Unlike the rest of this group, model 38 draws its last dash when
                            // value___ is 0.
                            if (D.value___ == 0) {
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                        }

                        // Rows after the first bridge upward with three 4-unit dashes, starting at
                        // 35 + j when value___ is nonzero and at 37 + j when it is 0. For example,
                        // with j = 20 and a nonzero value, the dashes run 55 to 51, 47 to 43 and
                        // 39 to 35.
                        if (j > 0)
                        {
                            if (D.value___ != 0)
                            {
                                MoveToEx_(rotation, 34, 35 + j);
                                LineTo_(rotation, 34, 35 + j - 4);
                                MoveToEx_(rotation, 34, 35 + j - 8);
                                LineTo_(rotation, 34, 35 + j - 12);
                                MoveToEx_(rotation, 34, 35 + j - 16);
                                LineTo_(rotation, 34, 35 + j - 20);
                            }
                            else
                            {
                                MoveToEx_(rotation, 34, 37 + j);
                                LineTo_(rotation, 34, 37 + j - 4);
                                MoveToEx_(rotation, 34, 37 + j - 8);
                                LineTo_(rotation, 34, 37 + j - 12);
                                MoveToEx_(rotation, 34, 37 + j - 16);
                                LineTo_(rotation, 34, 37 + j - 20);
                            }
                        }

                        if (D.model___ == 5 && j == 0)
                        {
                            if (D.value___ != 0)
                            {
                                MoveToEx_(rotation, 29, 22 + j);
                                LineTo_(rotation, 29, 18 + j);
                                LineTo_(rotation, 39, 18 + j);
                                LineTo_(rotation, 39, 22 + j);
                                MoveToEx_(rotation, 34, 18 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                MoveToEx_(rotation, 34, 26 + j);
                                LineTo_(rotation, 34, 29 + j);
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                            else
                            {
                                MoveToEx_(rotation, 29, 18 + j);
                                LineTo_(rotation, 29, 14 + j);
                                LineTo_(rotation, 39, 14 + j);
                                LineTo_(rotation, 39, 18 + j);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                MoveToEx_(rotation, 34, 26 + j);
                                LineTo_(rotation, 34, 29 + j);
                            }
                        }

                        if (D.model___ == 23 && j == 0)
                        {
                            MoveToEx_(rotation, 29, 10 + j);
                            LineTo_(rotation, 29, 8 + j);
                            LineTo_(rotation, 39, 8 + j);
                            LineTo_(rotation, 39, 6 + j);
                            MoveToEx_(rotation, 30, 14 + j);
                            LineTo_(rotation, 38, 10 + j);
                            MoveToEx_(rotation, 30, 14 + j);
                            LineTo_(rotation, 32, 15 + j);
                            MoveToEx_(rotation, 34, 16 + j);
                            LineTo_(rotation, 38, 17 + j);
                            MoveToEx_(rotation, 34, 8 + j);
                            LineTo_(rotation, 34, 11 + j);
                            MoveToEx_(rotation, 34, 14 + j);
                            LineTo_(rotation, 34, 17 + j);
                            MoveToEx_(rotation, 34, 20 + j);
                            LineTo_(rotation, 34, 23 + j);
                            MoveToEx_(rotation, 34, 26 + j);
                            LineTo_(rotation, 34, 29 + j);
                            MoveToEx_(rotation, 34, 32 + j);
                            LineTo_(rotation, 34, 35 + j);
                        }

                        // Model 27 draws two short horizontal lines joined by a vertical on x 34
                        // that reaches down to y 40; the pair sits 10 units higher when value___
                        // is 0.
                        if (D.model___ == 27 && j == 0)// capa libre
                        {
                            if (D.value___ != 0)
                            {
                                MoveToEx_(rotation, 20, 10);
                                LineTo_(rotation, 34, 10);
                                LineTo_(rotation, 34, 40);
                                MoveToEx_(rotation, 20, 20);
                                LineTo_(rotation, 34, 20);
                            }
                            else
                            {
                                MoveToEx_(rotation, 20, 0);
                                LineTo_(rotation, 34, 0);
                                LineTo_(rotation, 34, 40);
                                MoveToEx_(rotation, 20, 10);
                                LineTo_(rotation, 34, 10);
                            }

                            MoveToEx_(rotation, 10, 15);
                            LineTo_(rotation, 24, 15);
                        }

                        if (D.model___ == 27)// empilage des capa
                        {
                            // With ncontact___ 0 the loop still runs once, and the first test
                            // catches that case. Without it, the unsigned ncontact___ - 1 would be
                            // 4294967295 and never match. Otherwise the closing lines are drawn
                            // only under the last row, for example at j = 40 when ncontact___ is
                            // 3.
                            if (D.ncontact___ == 0 || j / 20 == D.ncontact___ - 1)
                            {
                                MoveToEx_(rotation, 34, 40 + j);
                                LineTo_(rotation, 34, 44 + j);
                                MoveToEx_(rotation, 34, 48 + j);
                                LineTo_(rotation, 34, 52 + j);
                                MoveToEx_(rotation, 10, j + 50);
                                LineTo_(rotation, 20, j + 50);
                                LineTo_(rotation, 20, j + 60);
                                LineTo_(rotation, 48, j + 60);
                                LineTo_(rotation, 48, j + 50);
                                LineTo_(rotation, 58, j + 50);
                            }

                        }

                        if (D.model___ == 15 && j == 0)
                        {
                            if (D.value___ != 0)
                            {
                                MoveToEx_(rotation, 29, 18 + j);
                                LineTo_(rotation, 39, 18 + j);
                                MoveToEx_(rotation, 34, 18 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                MoveToEx_(rotation, 34, 26 + j);
                                LineTo_(rotation, 34, 29 + j);
                                MoveToEx_(rotation, 34, 32 + j);
                                LineTo_(rotation, 34, 35 + j);
                            }
                            else
                            {
                                MoveToEx_(rotation, 29, 14 + j);
                                LineTo_(rotation, 39, 14 + j);
                                MoveToEx_(rotation, 34, 14 + j);
                                LineTo_(rotation, 34, 17 + j);
                                MoveToEx_(rotation, 34, 20 + j);
                                LineTo_(rotation, 34, 23 + j);
                                MoveToEx_(rotation, 34, 26 + j);
                                LineTo_(rotation, 34, 29 + j);
                            }
                        }
                        // Models 7, 9 and 11 use the same arcs as 6, 8 and 10 but longer rods,
                        // reaching y 33 to 38, down to this group's lower path.
                        if (D.model___ == 7 || D.model___ == 9 || D.model___ == 11)
                        {
                            if (j == 0)
                            {
                                if (D.value___ != 0)
                                {
                                    MoveToEx_(rotation, 32, 18);
                                    LineTo_(rotation, 32, 35);
                                    MoveToEx_(rotation, 36, 18);
                                    LineTo_(rotation, 36, 38);
                                    if (D.model___ == 7 || D.model___ == 11)
                                    {
                                        SetArcDirection_(rotation, 1);
                                        Arc_(rotation, 26, 17, 43, 30, 43, 23, 26, 23);
                                    }
                                    if (D.model___ == 9 || D.model___ == 11)
                                    {
                                        SetArcDirection_(rotation, 1);
                                        Arc_(rotation, 26, 5, 43, 18, 26, 11, 43, 11);
                                    }
                                }
                                else
                                {
                                    MoveToEx_(rotation, 32, 14);
                                    LineTo_(rotation, 32, 33);
                                    MoveToEx_(rotation, 36, 14);
                                    LineTo_(rotation, 36, 36);
                                    if (D.model___ == 7 || D.model___ == 11)
                                    {
                                        SetArcDirection_(rotation, 1);
                                        Arc_(rotation, 26, 13, 43, 26, 43, 19, 26, 19);
                                    }
                                    if (D.model___ == 9 || D.model___ == 11)
                                    {
                                        SetArcDirection_(rotation, 1);
                                        Arc_(rotation, 26, 1, 43, 14, 26, 7, 43, 7);
                                    }
                                }
                            }
                        }

                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Redraws the conducting paths of each row with truepen or falsepen, chosen segment by segment
    /// from that row's _etat flags, so it shows the levels stored by the latest run___. The path
    /// geometry repeats draw___ for the same model and value___; labels and marks are not drawn
    /// here.
    /// </summary>
    public override void visudraw___(asics.asi.gdiobj truepen, asics.asi.gdiobj falsepen, asics.asi.gdiobj unknowpen, int rotation)
    {

        int i, j = 0;

        uint h = D.ncontact___;
        if (h == 0) h = 1;
        for (i = 0; i < h; i++, j = j + 20)    // i : contact number j : incrément height of the symbol
        {
            switch (D.model___)
            {
                // For models 28 to 32 the left, right and bottom leads take their pens from
                // _etat1, _etat2 and _etat3 in that order. The movable segment is drawn right
                // after the bottom lead and keeps its pen.
                case 28: case 29: case 30: case 31: case 32:
                    {
                        SelectObject(GetStockObject(NULL_BRUSH));
                        Rectangle_(rotation, 10, 0, 60, 60);
                        // Each SelectObject switches the pen for the strokes that follow, so the
                        // order of select and draw calls decides which segment gets which colour.
                        if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                        MoveToEx_(rotation, 0, 30);
                        LineTo_(rotation, 10, 30);
                        if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                        MoveToEx_(rotation, 45, 30);
                        LineTo_(rotation, 70, 30);
                        if (D._etat3___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                        MoveToEx_(rotation, 20, 70);
                        LineTo_(rotation, 20, 30);
                        LineTo_(rotation, 30, 30);
                        if (D.value___ != 0)
                        {
                            MoveToEx_(rotation, 30, 30);
                            LineTo_(rotation, 45, 30);
                        }
                        else
                        {
                            MoveToEx_(rotation, 30, 30);
                            LineTo_(rotation, 40, 25);
                        }
                        break;
                    }

                case 13:
                    {
                        // For model 13 the common lead and the segment take _etat1's pen. A fixed
                        // line that the segment touches is drawn in that same pen; an untouched
                        // line uses its own flag, _etat2 for the lower line and _etat3 for the
                        // upper one.
                        if (D.value___ == 0)
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            MoveToEx_(rotation, 26, 30 + j);
                            LineTo_(rotation, 44, 30 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 40, 40 + j);
                            LineTo_(rotation, 70, 40 + j);
                            Ellipse_(rotation, 38, 38 + j, 42, 42 + j);
                            if (D._etat3___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 40, 20 + j);
                            LineTo_(rotation, 70, 20 + j);
                            Ellipse_(rotation, 38, 18 + j, 42, 22 + j);
                            break;
                        }
                        else
                        {
                            if (D.value___ == 2)
                            {
                                if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 0, 30 + j);
                                LineTo_(rotation, 25, 30 + j);
                                LineTo_(rotation, 40, 40 + j);
                                LineTo_(rotation, 70, 40 + j);
                                Ellipse_(rotation, 38, 38 + j, 42, 42 + j);
                                if (D._etat3___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 40, 20 + j);
                                LineTo_(rotation, 70, 20 + j);
                                Ellipse_(rotation, 38, 18 + j, 42, 22 + j);
                            }
                            else
                            {
                                if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 0, 30 + j);
                                LineTo_(rotation, 25, 30 + j);
                                LineTo_(rotation, 40, 20 + j);
                                LineTo_(rotation, 70, 20 + j);
                                Ellipse_(rotation, 38, 18 + j, 42, 22 + j);
                                if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 40, 40 + j);
                                LineTo_(rotation, 70, 40 + j);
                                Ellipse_(rotation, 38, 38 + j, 42, 42 + j);
                            }
                        }
                        break;
                    }
                case 25:
                    {
                        // Model 25 follows the same pen rule as model 13, mirrored: the right-hand
                        // common lead and segment use _etat1, and the untouched left line at y 40
                        // or y 20 uses _etat2 or _etat3.
                        if (D.value___ == 0)
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 70, 30 + j);
                            LineTo_(rotation, 45, 30 + j);
                            MoveToEx_(rotation, 44, 30 + j);
                            LineTo_(rotation, 26, 30 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 30, 40 + j);
                            LineTo_(rotation, 0, 40 + j);
                            Ellipse_(rotation, 32, 38 + j, 28, 42 + j);
                            if (D._etat3___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 30, 20 + j);
                            LineTo_(rotation, 0, 20 + j);
                            Ellipse_(rotation, 32, 18 + j, 28, 22 + j);
                            break;
                        }
                        else
                        {
                            if (D.value___ != 0)
                            {
                                if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 70, 30 + j);
                                LineTo_(rotation, 45, 30 + j);
                                LineTo_(rotation, 30, 20 + j);
                                LineTo_(rotation, 0, 20 + j);
                                Ellipse_(rotation, 32, 18 + j, 28, 22 + j);
                                if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 30, 40 + j);
                                LineTo_(rotation, 0, 40 + j);
                                Ellipse_(rotation, 32, 38 + j, 28, 42 + j);
                            }
                            else
                            {
                                if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 70, 30 + j);
                                LineTo_(rotation, 45, 30 + j);
                                LineTo_(rotation, 30, 40 + j);
                                LineTo_(rotation, 0, 40 + j);
                                Ellipse_(rotation, 32, 38 + j, 28, 42 + j);
                                if (D._etat3___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                                MoveToEx_(rotation, 30, 20 + j);
                                LineTo_(rotation, 0, 20 + j);
                                Ellipse_(rotation, 32, 18 + j, 28, 22 + j);
                            }
                        }
                        break;
                    }

                // For models 12 and 43 the right lead at y 30 uses _etat2 and the upper line uses
                // _etat3 only while open. Once closed, the upper line is drawn as part of the
                // _etat1 path, and only the right lead keeps _etat2.
                case 12: case 43:
                    {
                        if (D.value___ == 0)
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            MoveToEx_(rotation, 26, 30 + j);
                            LineTo_(rotation, 44, 30 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                            Ellipse_(rotation, 42, 28 + j, 46, 32 + j);
                            if (D._etat3___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            Ellipse_(rotation, 38, 18 + j, 42, 22 + j);
                            MoveToEx_(rotation, 40, 20 + j);
                            LineTo_(rotation, 70, 20 + j);
                        }
                        else
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            LineTo_(rotation, 40, 20 + j);
                            LineTo_(rotation, 70, 20 + j);
                            Ellipse_(rotation, 38, 18 + j, 42, 22 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            Ellipse_(rotation, 42, 28 + j, 46, 32 + j);
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                        }
                        break;
                    }

                // Model 24 applies the same rule as 12 and 43, mirrored: the right-hand side uses
                // _etat1, the left lead at y 30 uses _etat2, and the left line at y 20 uses _etat3
                // only while open.
                case 24:
                    {
                        if (D.value___ == 0)
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 70, 30 + j);
                            LineTo_(rotation, 45, 30 + j);
                            MoveToEx_(rotation, 44, 30 + j);
                            LineTo_(rotation, 26, 30 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 25, 30 + j);
                            LineTo_(rotation, 0, 30 + j);
                            Ellipse_(rotation, 28, 28 + j, 24, 32 + j);
                            if (D._etat3___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            Ellipse_(rotation, 32, 18 + j, 28, 22 + j);
                            MoveToEx_(rotation, 30, 20 + j);
                            LineTo_(rotation, 0, 20 + j);
                        }
                        else
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 70, 30 + j);
                            LineTo_(rotation, 45, 30 + j);
                            LineTo_(rotation, 30, 20 + j);
                            LineTo_(rotation, 0, 20 + j);
                            Ellipse_(rotation, 32, 18 + j, 28, 22 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            Ellipse_(rotation, 28, 28 + j, 24, 32 + j);
                            MoveToEx_(rotation, 25, 30 + j);
                            LineTo_(rotation, 0, 30 + j);
                        }
                        break;
                    }

                // When closed, the whole path is drawn with _etat1's pen because both sides are
                // joined. When open, the left lead and lifted segment use _etat1 and the right
                // lead uses _etat2.
                case 0: case 2: case 4: case 6: case 8: case 10: case 14: case 16: case 17: case 19: case 20: case 21: case 22: case 26: case 33: case 35: case 37: case 39: case 41:
                    {
                        if (D.value___ != 0)
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            if (D.model___ == 14 || D.model___ == 22) { SelectObject(GetStockObject(NULL_BRUSH)); Ellipse_(rotation, 42, 28 + j, 46, 32 + j); }
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            if (D.model___ != 16)
                            {
                                MoveToEx_(rotation, 26, 30 + j);
                                LineTo_(rotation, 44, 30 + j);
                            }
                            else
                            {
                                LineTo_(rotation, 48, 28 + j);
                                Ellipse_(rotation, 45, 29 + j, 43, 31 + j);
                            }
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                        }
                        else
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            if (D.model___ == 16)
                            {
                                LineTo_(rotation, 42, 18 + j);
                                Ellipse_(rotation, 45, 29 + j, 43, 31 + j);
                            }
                            else if (D.model___ == 19) LineTo_(rotation, 39, 20 + j);
                            else LineTo_(rotation, 40, 20 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            if (D.model___ == 14 || D.model___ == 22) { SelectObject(GetStockObject(NULL_BRUSH)); Ellipse_(rotation, 42, 28 + j, 46, 32 + j); }
                            MoveToEx_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                        }
                        break;
                    }

                // Here value 0 is the joined state and is drawn in one pen from _etat1. When
                // value___ is nonzero, the left side and segment use _etat1 and the right side
                // uses _etat2.
                case 1: case 3: case 5: case 7: case 9: case 11: case 15: case 18: case 23: case 27: case 34: case 36: case 38: case 40: case 42:
                    {
                        if (D.value___ == 0)
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            LineTo_(rotation, 47, 42 + j);
                            MoveToEx_(rotation, 45, 42 + j);
                            LineTo_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                            if (D.model___ == 15 || D.model___ == 23 || D.model___ == 27)
                            {
                                SelectObject(GetStockObject(WHITE_BRUSH));
                                Ellipse_(rotation, 45, 28 + j, 50, 32 + j);
                            }
                        }
                        else
                        {
                            if (D._etat1___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 0, 30 + j);
                            LineTo_(rotation, 25, 30 + j);
                            LineTo_(rotation, 45, 45 + j);
                            if (D._etat2___[i] == 1) SelectObject(truepen); else SelectObject(falsepen);
                            MoveToEx_(rotation, 45, 42 + j);
                            LineTo_(rotation, 45, 30 + j);
                            LineTo_(rotation, 70, 30 + j);
                            if (D.model___ == 15 || D.model___ == 23 || D.model___ == 27)
                            {
                                SelectObject(GetStockObject(WHITE_BRUSH));
                                Ellipse_(rotation, 45, 28 + j, 50, 32 + j);
                            }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Reports at most one clickable zone. For the listed models it is the square from (25,10) to
    /// (45,30), adjusted by rotaterect_ according to modifier, with id 1. Any other model gets
    /// nactionzones 0 and the arrays are left untouched. rect needs four entries and id one.
    /// </summary>
    public override void getactionzones___(int modifier, ref int nactionzones, ref int[] rect, ref int[] id)
    {
        uint size = 0;

        switch (D.model___)
        {
            case 4:    //AUPC
            case 5:    //SINT

            case 12:   //relai_2contact
            case 13:   //relai_3contact
            case 14:   //DIODE
            case 15:

            case 19:   //triac
            case 20:   //SCR
            case 22:    //diode LED
            case 23:
            case 26:   //DIAC
            case 27:

            case 24:   //relai_active
            case 25:   //relai_sleep

            case 37:  //cyl droit
            case 38:  //cyl inverse
            case 39:
            case 40:

            case 43:  //disjoncteur

                // Before adjustment the zone is a 20 by 20 square around x 34, where the marks
                // above the path are drawn.
                rect[0] = 25;
                rect[1] = 10;
                rect[2] = 45;
                rect[3] = 30;

                size = 1;
                // The four corners are passed by ref so that rotaterect_ can change them in place
                // according to modifier.
                rotaterect_(modifier, ref rect[0], ref rect[1], ref rect[2], ref rect[3]);
                id[0] = 1;
                break;
        }

        // size stays 0 unless a listed model set it to 1.
        nactionzones = (int)size;
    }

    /// <summary>
    /// Changes value___ in response to a mouse event and, when symbol___ names a variable, writes
    /// the new value out with quickvarwrite___. Only events 1, 2 and 3 change anything.
    /// </summary>
    public override void mouseevent___(int evt, int zone)
    {
        switch (evt)
        {
            case 1:

                // Event 1: models in the inner list toggle, while models 4, 5 and 43, which are
                // only in the outer list, are set to 0. Models 39 and 40 get an action zone but
                // appear in none of these lists, so their events change nothing here.
                if (D.model___ == 12 || D.model___ == 13 || D.model___ == 14 || D.model___ == 15 || D.model___ == 4 || D.model___ == 5 || D.model___ == 43 || D.model___ == 23 || D.model___ == 19 || D.model___ == 20 || D.model___ == 22 || D.model___ == 24 || D.model___ == 25 || D.model___ == 26 || D.model___ == 27 || D.model___ == 37 || D.model___ == 38)
                {
                    if (D.model___ == 12 || D.model___ == 13 || D.model___ == 14 || D.model___ == 15 || D.model___ == 19 || D.model___ == 20 || D.model___ == 22 || D.model___ == 23 || D.model___ == 24 || D.model___ == 25 || D.model___ == 26 || D.model___ == 27 || D.model___ == 37 || D.model___ == 38)
                    {
                        // Models 13 and 25 step forward 0, 1, 2 and back to 0; a value outside 0
                        // to 2 is left as is. Every other model flips between 0 and 1, so any
                        // nonzero value becomes 0.
                        if (D.model___ == 13 || D.model___ == 25) switch (D.value___)
                            {

                                case 0: D.value___ = 1; break;
                                case 1: D.value___ = 2; break;
                                case 2: D.value___ = 0; break;
                            }
                        else D.value___ = (D.value___ == 0) ? (1) : (0);
                    }
                    else D.value___ = 0;
                    // Writing back keeps the linked variable and value___ in step. Otherwise the
                    // next run___, on a successful read, would reload the old variable value and
                    // undo the click.
                    if (D.symbol___[0] != 0) quickvarwrite___(D.symbol___, D.value___);
                }
                break;
            case 0:
                break;
            case 2:
                // Event 2 sets models 43, 4 and 5 to 1 and writes the value back the same way.
                if (D.model___ == 43 || D.model___ == 4 || D.model___ == 5) {
                    D.value___ = 1;
                    if (D.symbol___[0] != 0) quickvarwrite___(D.symbol___, D.value___);
                }
                break;
            case 3:
                // Event 3 steps models 13 and 25 backwards (0 to 2, 2 to 1, 1 to 0) and flips
                // models 4, 43 and 5 between 0 and 1, then writes the result back to the linked
                // variable when there is one.
                if (D.model___ == 4 || D.model___ == 43 || D.model___ == 5 || D.model___ == 13 || D.model___ == 25)
                {
                    if (D.model___ == 13 || D.model___ == 25) switch (D.value___)
                        {
                            case 1: D.value___ = 0; break;
                            case 2: D.value___ = 1; break;
                            case 0: D.value___ = 2; break;
                        }
                    else D.value___ = (D.value___ == 0) ? (1) : (0);
                    if (D.symbol___[0] != 0) quickvarwrite___(D.symbol___, D.value___);
                }
                break;
        }
    }
}
