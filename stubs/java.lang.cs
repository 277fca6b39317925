// Replacement for the Java-style string helpers the port calls (java.lang), on C# strings.
namespace java.lang
{
	public static class StringEx
	{
		public static int Length(string s) { return s.Length; }
		public static string SubstringJ(string s, int begin) { return s.Substring(begin); }
		public static string SubstringJ(string s, int begin, int end) { return s.Substring(begin, end - begin); }
	}
}
