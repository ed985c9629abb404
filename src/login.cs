/// <summary>
/// The signed-in user and the licence status, as the sign-in screen leaves them for the other
/// scenes, and the requests it hands on (a mode to open, a scene to load, a connection code with
/// its sub-user credentials). Nothing here is filled until a user has signed in.
/// </summary>
public static class login
{
	public static string talsarouserid;
	public static string talsarousername;
	public static string talsarofullname;
	public static string talsarouserstatus;
	public static string talsaromainuserstatus;

	public static string lastconnectioncode;
	public static string connectionusername;
	public static string connectionpassword;

	public static string pleaseselectmode;
	public static string pleasesloadscene;
}
