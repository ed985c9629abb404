using System.Collections.Generic;

// Programs built as the block editor builds them: a palette block copied into the system's program,
// with its value slots as the renderer fills them and no links yet.
static class Blocks
{
    public static int append(interpretor inter, iscratch._iSi t, params string[] values)
    {
        var units = new List<iscratch._iSu>();
        iscratch.iS_parseblockname(t.name, ref units);
        t.values = new List<string>();
        t.valuesblock = new List<int>();
        for (int i = 0; i < units.Count; i++)
        {
            t.values.Add(i < values.Length && values[i] != null ? values[i] : units[i].initvalue);
            t.valuesblock.Add(-1);
        }
        t.pcvalues = new List<double>(); t.isnum = new List<int>(); t.pccvalues = new List<int>(); t.varindex = new List<int>();
        t.before = t.after = t.after2 = t.after3 = t.valueof = t.posvalueof = -1;
        inter.myiS._iSis.Add(t);
        return inter.myiS._iSis.Count - 1;
    }

    public static int add(interpretor inter, uint id, params string[] values) => append(inter, iscratch.iSis.Find(b => b.id == id), values);
}
