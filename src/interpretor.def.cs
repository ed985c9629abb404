using System;

public partial class interpretor
{
	/// <summary>
	/// Block states, as is_cycle reads them: 0 waits to be started, 1 was just activated, 2 runs.
	/// An extern handler that has finished its block sets it back to tostart.
	/// </summary>
	public static class def
	{
		public const Int32 tostart = 0;
	}
}
