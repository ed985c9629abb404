/*
 * Converts a uint to and from a pronounceable text of syllables, each holding six bits: a
 * consonant from pho gives the upper three and a vowel from voy the lower three. utofc writes the
 * low 30 bits from the most significant group down, dropping leading zero groups, and fctou reads
 * the text from its end, so the last syllable fills the lowest bits. For example 12345 is groups
 * 3, 0, 57, giving TRATROUXOI, which fctou turns back into 12345.
 */
using UnityEngine;

public class friendlycode : MonoBehaviour
{
    static string[] pho = { "TR", "Z", "R", "T", "P", "M", "N", "X" };
    static string[] voy = { "OU", "OI", "IO", "A", "U", "I", "O", "E" };

    public static string getsy(uint v)
    {
        // v is expected below 64; v/8 picks the consonant and v%8 the vowel, e.g. 57 gives X plus
        // OI.
        return (pho[v/8]+voy[v%8]);
    }

    public static string utofc(uint u)
    {
        string result = "";

        uint mask = 0x3F000000;
        uint stop = 0;
        uint shift = 4 * 6;
        while (mask != 0)
        {
            uint v = u & mask;
            // Once a nonzero group is met every later group is written, and the lowest group is
            // always written, so 0 becomes the single syllable TROU.
            if(v!=0 || mask==0x3F)
            {
                stop = 1;
            }
            if (stop!=0)
            {
                for(int i=0;i<shift;i++)
                {
                    v >>= 1;
                }
                result += getsy(v);
            }
            mask >>= 6;
            shift -= 6;
        }

        return result;
    }

    public static bool fctou (string txt, out uint result)
    {
        // An empty string returns true with result still uint.MaxValue; the first parsed syllable
        // resets it to 0.
        result = uint.MaxValue;

        try
        {

            int pos = 0;
            int rpos = 0;
            txt = txt.ToUpper();
            while (pos<txt.Length)
            {
                int phon;
                int voyl;
                // Vowels are tried in array order against the text's end, so OU, OI and IO win
                // over the single letters; the consonant search likewise tries TR before R and T.
                for (voyl = 0;voyl<8;voyl++)
                {
                    int l = txt.Length - voy[voyl].Length - pos;
                    int s = voy[voyl].Length;
                    if (l < 0 || txt.Length < l + s)
                    {
                        continue;
                    }
                    string x = txt.Substring(l,s);
                    if(voy[voyl][0]!=0 && x == voy[voyl])
                    {
                        pos += voy[voyl].Length;
                        break;
                    }
                }

                if (voyl == 8)
                {
                    return false;
                }

                for (phon = 0; phon < 8; phon++)
                {
                    int l = txt.Length - pho[phon].Length - pos;
                    int s = pho[phon].Length;
                    if (l < 0 || txt.Length < l + s)
                    {
                        continue;
                    }
                    string x = txt.Substring(txt.Length - pho[phon].Length - pos, pho[phon].Length);
                    if (pho[phon][0]!=0 && x == pho[phon])
                    {
                        pos += pho[phon].Length;
                        break;
                    }
                }

                if (phon == 8)
                {
                    return false;
                }

                if (result == uint.MaxValue)
                {
                    result = 0;
                }

                result |= (uint)(voyl << rpos);
                rpos+=3;

                result |= (uint)(phon << rpos);
                rpos+=3;
            }


            

            return true;
        }
        catch (System.Exception)
        {
            // Any exception, such as from a null txt, is reported as failure instead of being
            // thrown.
            return false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        utofc(12345);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
