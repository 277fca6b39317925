// Replacement for the framework's language tables and text helpers (kairo.unity.util.Language,
// StringUtil, Log). A table row is the Japanese text first and its translations after it; this
// build runs in Japanese, the language the game is written in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using kairo.unity.io;

namespace kairo.unity.util
{
	public static class Language
	{
		private static readonly string code_ = "ja-JP";
		private static Dictionary<string, string[]> softLabels_ = new Dictionary<string, string[]>();
		private static Dictionary<string, string[]> texts_ = new Dictionary<string, string[]>();

		public static string Get() { return code_; }
		public static string GetLanguageCode() { return code_; }
		public static bool Japanese() { return code_ == "ja-JP"; }
		public static bool English() { return code_ == "en-US"; }
		public static bool IsJapaneseStyleCalendar() { return Japanese(); }

		public static void SetSoftLabelTable(string[][] table) { softLabels_ = Index(table); }
		public static void SetTextTable(string[][] table) { texts_ = Index(table); }

		private static Dictionary<string, string[]> Index(string[][] table)
		{
			Dictionary<string, string[]> index = new Dictionary<string, string[]>();
			foreach (string[] row in table)
			{
				if (row.Length > 0 && row[0].Length > 0)
				{
					index[row[0]] = row;
				}
			}
			return index;
		}

		private static string Translate(Dictionary<string, string[]> table, string text)
		{
			int column = Japanese() ? 0 : 1;
			string[] row;
			if (text != null && table.TryGetValue(text, out row) && column < row.Length && row[column].Length > 0)
			{
				return row[column];
			}
			return text;
		}

		public static string TranslateSoftLabel(string label) { return Translate(softLabels_, label); }
		public static string TranslateText(string text, bool withTable) { return withTable ? Translate(texts_, text) : text; }

		public static string LT(string text)
		{
			return Translate(texts_, text);
		}

		/// <summary>The text in this language, with each &lt;n&gt; replaced by the n-th of the
		/// arguments. args is one value, or several joined by tabs into one string ("a\tb" gives
		/// &lt;0&gt; = a and &lt;1&gt; = b). An empty text stands for the argument itself, in this
		/// language (LT("", name) is the name).</summary>
		public static string LT(string text, object args)
		{
			string s = Translate(texts_, text.Length == 0 ? Convert.ToString(args, CultureInfo.InvariantCulture) : text);
			string[] values = Convert.ToString(args, CultureInfo.InvariantCulture).Split('\t');
			for (int i = 0; i < values.Length; i++)
			{
				s = s.Replace("<" + i + ">", values[i]);
			}
			return s;
		}
	}

	public static class StringUtil
	{
		/// <summary>The lines of a UTF-8 text file in the archive, or null when it has none.</summary>
		public static string[] LoadStringArray(JarInflater jar, string name)
		{
			byte[] bytes = jar.GetFile(name);
			if (bytes == null)
			{
				return null;
			}
			string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Replace("\r\n", "\n");
			if (text.EndsWith("\n"))
			{
				text = text.Substring(0, text.Length - 1);
			}
			return text.Split('\n');
		}

		public static string[] Split(string text, string separator)
		{
			return Split(text, separator, false, false, false);
		}

		/// <summary>The pieces of text between the separators; with trim each piece loses the
		/// white space at its ends, with removeEmpty empty pieces are left out, and with ignoreCase
		/// the separator matches in any letter case.</summary>
		public static string[] Split(string text, string separator, bool trim, bool removeEmpty, bool ignoreCase)
		{
			List<string> pieces = new List<string>();
			StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			int start = 0;
			while (true)
			{
				int end = text.IndexOf(separator, start, comparison);
				string piece = text.Substring(start, (end < 0 ? text.Length : end) - start);
				if (trim)
				{
					piece = piece.Trim();
				}
				if (!removeEmpty || piece.Length > 0)
				{
					pieces.Add(piece);
				}
				if (end < 0)
				{
					return pieces.ToArray();
				}
				start = end + separator.Length;
			}
		}

		public static string Replace(string text, string from, string to)
		{
			return text.Replace(from, to);
		}

		/// <summary>text right-aligned in a field of width characters, padded with spaces on the
		/// left; a longer text is returned whole.</summary>
		public static string FormatString(string text, int width)
		{
			return text.PadLeft(width);
		}
	}

	public static class Log
	{
		public static void Info(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void Info(object message, object detail)
		{
			Console.Error.WriteLine(message + (detail != null ? " " + detail : ""));
		}
	}
}
