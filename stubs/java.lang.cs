// Replacement for the Java-style language helpers the port calls (java.lang): the boxed Integer and
// Boolean, Math, String.valueOf, System and the string helpers, on C# values and strings.
using System;
using System.Globalization;
using System.Text;

namespace java.lang
{
	public static class StringEx
	{
		private static Encoding shiftJis_;

		public static int Length(string s) { return s.Length; }
		public static char CharAt(string s, int index) { return s[index]; }
		public static string SubstringJ(string s, int begin) { return s.Substring(begin); }
		public static string SubstringJ(string s, int begin, int end) { return s.Substring(begin, end - begin); }

		/// <summary>The bytes of the string in the platform charset of the phones the game was written
		/// for, Shift_JIS: one byte for ASCII and half-width kana, two for the rest.</summary>
		public static byte[] GetBytes(string s)
		{
			if (shiftJis_ == null)
			{
				Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
				shiftJis_ = Encoding.GetEncoding(932);
			}
			return shiftJis_.GetBytes(s);
		}
	}

	/// <summary>A boxed int, as Java's Integer.</summary>
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value) { value_ = value; }

		public int IntValue() { return value_; }

		/// <summary>A decimal int, with an optional sign; throws FormatException otherwise.</summary>
		public static int ParseInt(string s)
		{
			return int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}

		public override string ToString() { return value_.ToString(CultureInfo.InvariantCulture); }
	}

	/// <summary>A boxed bool, as Java's Boolean.</summary>
	public class JBoolean
	{
		private readonly bool value_;

		public JBoolean(bool value) { value_ = value; }

		public bool BooleanValue() { return value_; }

		public override string ToString() { return value_ ? "true" : "false"; }
	}

	public static class JMath
	{
		public static int Abs(int a) { return a < 0 ? -a : a; }
		public static float Abs(float a) { return a < 0f ? -a : a; }
	}

	/// <summary>String.valueOf: the decimal text of a number.</summary>
	public static class JString
	{
		public static string ValueOf(long l) { return l.ToString(CultureInfo.InvariantCulture); }

		/// <summary>The shortest text that reads back as the same number, without a ".0" on a whole
		/// number (3.0 gives "3"), as the windows that show these values want.</summary>
		public static string ValueOf(double d) { return d.ToString(CultureInfo.InvariantCulture); }
	}

	public static class JSystem
	{
		/// <summary>Copies length elements from src[srcPos] to dest[destPos], as System.arraycopy.</summary>
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
		{
			Array.Copy(src, srcPos, dest, destPos, length);
		}

		/// <summary>Milliseconds since 1970-01-01 UTC.</summary>
		public static long CurrentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
