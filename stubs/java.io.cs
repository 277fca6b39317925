// Replacement for the Java-style byte streams the port calls (java.io). The streams carry the
// Read*/Write* members of Java's DataInput/DataOutput themselves: big-endian, floats as their
// IEEE 754 bits, booleans as one byte.
using System;
using System.IO;

namespace java.io
{
	public class IOException : Exception
	{
		public IOException(string message) : base(message) { }
	}

	public abstract class InputStream
	{
		/// <summary>The next byte (0 to 255), or -1 at the end of the stream.</summary>
		public abstract int Read();

		public virtual void Close() { }

		private int ReadUnsigned()
		{
			int b = Read();
			if (b < 0)
			{
				throw new IOException("end of stream");
			}
			return b;
		}

		public bool ReadBoolean() { return ReadUnsigned() != 0; }

		public sbyte ReadByte() { return (sbyte)ReadUnsigned(); }

		public short ReadShort()
		{
			int b0 = ReadUnsigned();
			int b1 = ReadUnsigned();
			return (short)((b0 << 8) | b1);
		}

		public int ReadInt()
		{
			int b0 = ReadUnsigned();
			int b1 = ReadUnsigned();
			int b2 = ReadUnsigned();
			int b3 = ReadUnsigned();
			return (b0 << 24) | (b1 << 16) | (b2 << 8) | b3;
		}

		public float ReadFloat()
		{
			return BitConverter.Int32BitsToSingle(ReadInt());
		}

		/// <summary>A float as an older iOS build wrote it: the same four IEEE 754 bytes in the
		/// device's own (little-endian) order instead of the big-endian order of ReadFloat.</summary>
		public float ReadFloat_iOS_OLD()
		{
			int b0 = ReadUnsigned();
			int b1 = ReadUnsigned();
			int b2 = ReadUnsigned();
			int b3 = ReadUnsigned();
			return BitConverter.Int32BitsToSingle((b3 << 24) | (b2 << 16) | (b1 << 8) | b0);
		}
	}

	public abstract class OutputStream
	{
		/// <summary>Writes the low 8 bits of b.</summary>
		public abstract void Write(int b);

		public virtual void Close() { }

		public void WriteBoolean(bool v) { Write(v ? 1 : 0); }

		public void WriteByte(sbyte v) { Write(v); }

		public void WriteShort(short v)
		{
			Write(v >> 8);
			Write(v);
		}

		public void WriteInt(int v)
		{
			Write(v >> 24);
			Write(v >> 16);
			Write(v >> 8);
			Write(v);
		}

		public void WriteFloat(float v)
		{
			WriteInt(BitConverter.SingleToInt32Bits(v));
		}
	}

	public class ByteArrayInputStream : InputStream
	{
		private readonly byte[] buf_;
		private int pos_;

		public ByteArrayInputStream(byte[] buf) { buf_ = buf; }

		public override int Read()
		{
			return pos_ < buf_.Length ? buf_[pos_++] : -1;
		}
	}

	public class ByteArrayOutputStream : OutputStream
	{
		private readonly MemoryStream buf_ = new MemoryStream();

		public override void Write(int b) { buf_.WriteByte((byte)b); }

		/// <summary>A copy of the bytes written so far.</summary>
		public byte[] ToByteArray() { return buf_.ToArray(); }
	}
}
