using System.Collections.Generic;

/// <summary>
/// State of the challenge a player-mode scene sets through the manager: the number of steps,
/// which steps are done, and whether it is lost (with the message shown) or finished.
/// </summary>
public static class challengehandle
{
	public static int nsteps;
	public static bool[] stepsdone = new bool[0];
	public static bool finished;
	public static bool aborted;
	public static string abortmessage;

	/// <summary>
	/// Starts a challenge of n steps, none done.
	/// </summary>
	public static void initialize(int n)
	{
		if (n < 0) n = 0;
		nsteps = n;
		stepsdone = new bool[n];
		finished = false;
		aborted = false;
		abortmessage = null;
	}

	/// <summary>
	/// Marks step i (from 0) done; the challenge is finished once every step is. Steps out of
	/// range and steps after the end are ignored.
	/// </summary>
	public static void endstep(int i)
	{
		if (finished || aborted || i < 0 || i >= nsteps) return;
		stepsdone[i] = true;
		if (level() == nsteps)
		{
			finished = true;
			EasyMessageBox.Show(language.gettranslation("Défi terminé !"));
		}
	}

	/// <summary>
	/// The challenge is lost: message is shown to the player.
	/// </summary>
	public static void abort(string message)
	{
		if (finished || aborted) return;
		aborted = true;
		abortmessage = message;
		EasyMessageBox.Show(message);
	}

	/// <summary>
	/// Number of steps done.
	/// </summary>
	public static int level()
	{
		int n = 0;
		for (int i = 0; i < stepsdone.Length; i++)
			if (stepsdone[i]) n++;
		return n;
	}
}
