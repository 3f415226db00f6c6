/*
 * Holds static state shared across the player: the player instance, request and session values,
 * logo text flags, the delimiters used for splitting, and the version strings.
 */
namespace SMPlayer
{
	public static class Globals
	{
		public static CPlayerLib player;
		public static string urlRequest;
		public static string sessionID;
		public static string logoText;

		public static string[] divider = new string[] { "#%$" };
		public static string[] divider13 = new string[] { "\n" };

		public static string versionStr = "1.10";
		public static string versionApp = "Lanrezo Media Player";
		/// <summary>
		/// Built once, when the type is first set up, from versionApp followed by " v" and
		/// versionStr.
		/// </summary>
		public static string versionFull = versionApp + " v" + versionStr;

		public static bool urlRequested = false;
		public static bool isSessionMode = false;

		public static bool videoTextEnabled = false;
		public static bool logoTextEnabled = false;
	}
}
