/// <summary>
/// Requests the sign-in screen hands to the scene editor for a sub-user: a challenge to open
/// directly, or the solution of a user for a scene.
/// </summary>
public static class mainscript
{
	public static string pleaseopensubusedchallenge;
	public static string pleaseopensubuserid;
	public static string pleaseopensceneid;
}
