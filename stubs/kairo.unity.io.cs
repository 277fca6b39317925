// Replacement for the framework's storage (kairo.unity.io). A record store is a folder and a record
// is a folder of numbered chunk files. Store 0 holds the saves, under the folder that the GAME_SAVE_DIR
// environment variable names (./save when unset); store 1 holds the resources the build ships in
// records/ beside the program. JarInflater reads one zip archive held in a record.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace kairo.unity.io
{
	public class RecordStore
	{
		private readonly string folder_;

		private RecordStore(string folder) { folder_ = folder; }

		public static string GetFolder(int store)
		{
			if (store == 0)
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				return string.IsNullOrEmpty(dir) ? Path.GetFullPath("save") : dir;
			}
			return Path.Combine(AppContext.BaseDirectory, "records", store.ToString());
		}

		public static RecordStore OpenRecordStore(int store)
		{
			string folder = GetFolder(store);
			Directory.CreateDirectory(folder);
			return new RecordStore(folder);
		}

		public static byte[][] ReadRecord(int store, int record)
		{
			return new RecordStore(GetFolder(store)).ReadRecord(record);
		}

		/// <summary>The chunks of a record; an empty array when it was never written.</summary>
		public byte[][] ReadRecord(int record)
		{
			string dir = Path.Combine(folder_, record.ToString());
			List<byte[]> chunks = new List<byte[]>();
			for (int i = 0; File.Exists(Path.Combine(dir, i.ToString())); i++)
			{
				chunks.Add(File.ReadAllBytes(Path.Combine(dir, i.ToString())));
			}
			return chunks.ToArray();
		}

		public void WriteRecord(int record, byte[][] chunks)
		{
			string dir = Path.Combine(folder_, record.ToString());
			if (Directory.Exists(dir))
			{
				Directory.Delete(dir, true);
			}
			Directory.CreateDirectory(dir);
			for (int i = 0; i < chunks.Length; i++)
			{
				File.WriteAllBytes(Path.Combine(dir, i.ToString()), chunks[i] ?? new byte[0]);
			}
		}

		public void CloseRecordStore() { }
	}

	/// <summary>Reads the files of a zip archive kept in the first chunk of a record.</summary>
	public class JarInflater
	{
		private ZipArchive zip_;

		public JarInflater(byte[][] record)
		{
			zip_ = new ZipArchive(new MemoryStream(record[0]), ZipArchiveMode.Read);
		}

		/// <summary>The bytes of a file in the archive, or null when it has none of that name.</summary>
		public byte[] GetFile(string name)
		{
			ZipArchiveEntry entry = zip_.GetEntry(name);
			if (entry == null)
			{
				return null;
			}
			using (Stream s = entry.Open())
			{
				MemoryStream bytes = new MemoryStream();
				s.CopyTo(bytes);
				return bytes.ToArray();
			}
		}

		public void Close() { zip_.Dispose(); }
	}
}
