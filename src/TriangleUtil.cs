/*
 * Reverses the winding of a flat triangle index list, lazily, by emitting each group of three
 * indices in reverse order. The byte, ushort and uint overloads widen each index to int and hand
 * the sequence to the int version.
 */
using System.Collections.Generic;
using System.Linq;

public static class TriangleUtil
{
	public static IEnumerable<int> FlipTriangle(IEnumerable<byte> src)
	{
		return FlipTriangle(src.Select(x => (int)x));
	}

	public static IEnumerable<int> FlipTriangle(IEnumerable<ushort> src)
	{
		return FlipTriangle(src.Select(x => (int)x));
	}

	public static IEnumerable<int> FlipTriangle(IEnumerable<uint> src)
	{
		return FlipTriangle(src.Select(x => (int)x));
	}

	public static IEnumerable<int> FlipTriangle(IEnumerable<int> src)
	{
		IEnumerator<int> it = src.GetEnumerator();
		while (true)
		{
			// A trailing group of one or two indices is dropped.
			if (!it.MoveNext())
				yield break;
			int i0 = it.Current;
			if (!it.MoveNext())
				yield break;
			int i1 = it.Current;
			if (!it.MoveNext())
				yield break;
			int i2 = it.Current;
			yield return i2;
			yield return i1;
			yield return i0;
		}
	}
}
