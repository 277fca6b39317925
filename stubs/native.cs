// Stand-ins for the native plug-ins (namespace native): billing, which has no store here and so always
// answers unpaid, and a plain web view, which keeps what it is handed and has no screen to show a page on.
namespace native
{
	public static class AppPlugin
	{
		public static void Init(string language, bool print, string publicKey) { }
		public static void Finish() { }
	}

	/// <summary>A plain web view: created, it keeps the rectangle, the url and the visibility it
	/// is handed, and shows no page (there is no screen here).</summary>
	public static class WebBoxPlugin
	{
		private static bool created_;
		private static bool visible_;
		/// <summary>The rectangle on the screen: x, y, width, height.</summary>
		public static int[] rect_;
		public static string url_;

		public static bool Create() { created_ = true; return true; }
		public static void SetViewRect(int x, int y, int width, int height) { rect_ = new int[] { x, y, width, height }; }
		public static void LoadUrl(string url) { url_ = url; }
		public static void Dispose() { created_ = false; visible_ = false; rect_ = null; url_ = null; }
		public static bool Visible() { return created_ && visible_; }
		public static void SetVisible(bool visible) { visible_ = visible; }
	}
}
