// Stand-ins for the native plug-ins (namespace native): billing, which has no store here and so always
// answers unpaid, and the web view, which has no screen to show a page on.
namespace native
{
	public static class AppPlugin
	{
		public static void Init(string language, bool print, string publicKey) { }
		public static void Finish() { }
	}

	public static class WebBoxPlugin
	{
		private static bool visible_;

		/// <summary>There is no web view to create.</summary>
		public static bool Create() { return false; }
		public static void SetViewRect(int x, int y, int width, int height) { }
		public static void LoadUrl(string url) { }
		public static void Dispose() { }
		public static bool Visible() { return visible_; }
		public static void SetVisible(bool visible) { visible_ = visible; }
	}
}
