// Network stand-in (kairo.unity.io.Http): this build has no network, so every request fails, and
// the error the game shows for a failed request says so.
namespace kairo.unity.io
{
	public static class Http
	{
		/// <summary>The text of the last request's failure.</summary>
		public static string GetErrorText()
		{
			return "この環境には\n通信機能がありません";
		}
	}
}
