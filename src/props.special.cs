public partial class props
{
	/// <summary>
	/// Values of prop.special for a localScale row, bit flags that refresh() tests: 0x1 alone
	/// shows the scale factor as it is; 0x1 | 0x2 shows the size of the renderer bounds in metres.
	/// </summary>
	public enum special : uint
	{
		notspecial = 0,
		localscalefactor = 0x1,
		localscaleabsolute = 0x1 | 0x2,
	}
}
