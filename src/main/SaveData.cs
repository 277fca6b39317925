/*
 * Holds one save record as five arrays and turns it into bytes and back with BinaryWriter and
 * BinaryReader. Write puts out each array as a count and then its elements, in a fixed order:
 * ints, longs, strings, binary sections, then nested records, each written the same way. Read
 * takes in that same layout in the same order, so the two methods must always change together.
 */
using System.IO;

namespace main
{
	/// <summary>
	/// One save record: numbered ints, longs, strings and binary sections, and nested records
	/// (pros) for the parts kept as lists of ints. ToByteArray and the byte constructor are each
	/// other's reverse.
	/// </summary>
	public class SaveData
	{
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;
		public SaveData[] pros;

		/// <summary>
		/// Strings start as "" and each nested record starts empty, so a new record can be written
		/// at once; bins entries stay null.
		/// </summary>
		public SaveData(int intsNum, int lngsNum, int strsNum, int binsNum, int prosNum)
		{
			ints = new int[intsNum];
			lngs = new long[lngsNum];
			strs = new string[strsNum];
			for (int i = 0; i < strsNum; i++)
			{
				strs[i] = "";
			}
			bins = new byte[binsNum][];
			pros = new SaveData[prosNum];
			for (int i = 0; i < prosNum; i++)
			{
				pros[i] = new SaveData(0, 0, 0, 0, 0);
			}
		}

		public SaveData(byte[] bytes)
		{
			Read(new BinaryReader(new MemoryStream(bytes)));
		}

		private void Read(BinaryReader r)
		{
			ints = new int[r.ReadInt32()];
			for (int i = 0; i < ints.Length; i++) ints[i] = r.ReadInt32();
			lngs = new long[r.ReadInt32()];
			for (int i = 0; i < lngs.Length; i++) lngs[i] = r.ReadInt64();
			strs = new string[r.ReadInt32()];
			for (int i = 0; i < strs.Length; i++) strs[i] = r.ReadString();
			bins = new byte[r.ReadInt32()][];
			for (int i = 0; i < bins.Length; i++)
			{
				int n = r.ReadInt32();
				// Write puts a length of -1 for a null section, so a null section reads back as
				// null.
				bins[i] = n < 0 ? null : r.ReadBytes(n);
			}
			pros = new SaveData[r.ReadInt32()];
			for (int i = 0; i < pros.Length; i++)
			{
				// Each nested record reads from the same reader, starting where the parent's data
				// ends.
				pros[i] = new SaveData(0, 0, 0, 0, 0);
				pros[i].Read(r);
			}
		}

		private void Write(BinaryWriter w)
		{
			w.Write(ints.Length);
			foreach (int v in ints) w.Write(v);
			w.Write(lngs.Length);
			foreach (long v in lngs) w.Write(v);
			w.Write(strs.Length);
			// A null string is written as "", so it reads back as "" and not as null.
			foreach (string v in strs) w.Write(v ?? "");
			w.Write(bins.Length);
			foreach (byte[] v in bins)
			{
				w.Write(v == null ? -1 : v.Length);
				if (v != null) w.Write(v);
			}
			w.Write(pros.Length);
			foreach (SaveData p in pros) p.Write(w);
		}

		public byte[] ToByteArray()
		{
			MemoryStream bytes = new MemoryStream();
			BinaryWriter w = new BinaryWriter(bytes);
			Write(w);
			w.Flush();
			return bytes.ToArray();
		}

		/// <summary>Frees the binary sections once they are written out.</summary>
		public void DisposeBin()
		{
			// After this call, ToByteArray writes each section as -1, and a record read from those
			// bytes gets null sections.
			for (int i = 0; i < bins.Length; i++)
			{
				bins[i] = null;
			}
		}
	}
}
