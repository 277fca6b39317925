namespace kairo.common.cfg
{
	/// <summary>
	/// This program's settings. The trial (Lite) limits and the ad build stay on; the debug and
	/// money flags stay off; no store key ships; the site link points at this machine.
	/// </summary>
	public static class Config
	{
		public const bool TRIAL_VERSION = true;
		public const bool ADMOB_ENABLE = true;
		public const string BASE64_PUBLIC_KEY = "";
		public const bool DEBUG = false;
		public const bool DEBUG_FAST = false;
		public const bool DEBUG_SLOW = false;
		public const bool DEBUG_MONEYUP = false;
		public const bool FPS_UNLIMITED = false;
		public const bool PRINT = false;
		public const bool PTW = false;
		public const bool SHOW_DEBUG = false;
		public const bool SHOW_FPS = false;
		public const string URL_SITE = "http://127.0.0.1/";
	}
}
