// Replacement for the framework's stream and bit helpers (kairo.unity.util.StreamUtil, BitUtil).
// StreamUtil reads and writes values on the java.io streams, big-endian as they do; a string is its
// UTF-8 bytes after their count as an int, and a byte array may carry its length the same way.
using System.Text;
using java.io;

namespace kairo.unity.util
{
	public static class StreamUtil
	{
		public static void WriteBoolean(OutputStream os, bool v) { os.WriteBoolean(v); }
		public static void WriteByte(OutputStream os, sbyte v) { os.WriteByte(v); }
		public static void WriteShort(OutputStream os, short v) { os.WriteShort(v); }
		public static void WriteInt(OutputStream os, int v) { os.WriteInt(v); }

		public static void WriteLong(OutputStream os, long v)
		{
			os.WriteInt((int)(v >> 32));
			os.WriteInt((int)v);
		}

		/// <summary>What WriteLong writes: the high int, then the low one.</summary>
		public static long ReadLong(InputStream stream)
		{
			long hi = ReadInt(stream);
			return (hi << 32) | (ReadInt(stream) & 0xffffffffL);
		}

		/// <summary>A string as the count of its UTF-8 bytes (an int; -1 for null) and the bytes.</summary>
		public static void WriteString(OutputStream os, string s)
		{
			Write(os, s == null ? null : Encoding.UTF8.GetBytes(s), true);
		}

		/// <summary>The bytes of data; with withLength, after their count as an int (-1 for null).</summary>
		public static void Write(OutputStream os, byte[] data, bool withLength)
		{
			if (withLength)
			{
				os.WriteInt(data == null ? -1 : data.Length);
			}
			if (data != null)
			{
				foreach (byte b in data)
				{
					os.Write(b);
				}
			}
		}

		public static bool ReadBoolean(InputStream stream) { return stream.ReadBoolean(); }
		public static sbyte ReadByte(InputStream stream) { return stream.ReadByte(); }
		public static short ReadShort(InputStream stream) { return stream.ReadShort(); }
		public static int ReadInt(InputStream stream) { return stream.ReadInt(); }

		/// <summary>A string written by WriteString.</summary>
		public static string ReadString(InputStream stream)
		{
			byte[] bytes = Read(stream, true);
			return bytes == null ? null : Encoding.UTF8.GetString(bytes);
		}

		/// <summary>A byte array written by Write: with withLength, its count and then that many
		/// bytes (null for a count of -1); without, every byte left in the stream.</summary>
		public static byte[] Read(InputStream stream, bool withLength)
		{
			if (withLength)
			{
				int length = stream.ReadInt();
				if (length < 0)
				{
					return null;
				}
				byte[] data = new byte[length];
				for (int i = 0; i < length; i++)
				{
					data[i] = (byte)stream.ReadByte();
				}
				return data;
			}
			System.IO.MemoryStream rest = new System.IO.MemoryStream();
			for (int b = stream.Read(); b >= 0; b = stream.Read())
			{
				rest.WriteByte((byte)b);
			}
			return rest.ToArray();
		}
	}

	public static class BitUtil
	{
		/// <summary>Whether value has any of the bits set.</summary>
		public static bool Check(int value, int bits) { return (value & bits) != 0; }
		public static int On(int value, int bits) { return value | bits; }
		public static int Off(int value, int bits) { return value & ~bits; }
	}
}
