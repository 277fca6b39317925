namespace data
{
	using java.lang;
	using main;
	using kairo.unity.util;

	/// <summary>What every data table row has: its number and its flag bits.</summary>
	public class BaseData
	{
		public int id_;
		public int flag_;

		protected static AppData apdat_
		{
			get { return AppData.GetInstance(); }
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		/// <summary>
		/// When the row's find condition is checked (AppData.checkScriptData_ groups rows by it).
		/// A row with no find condition answers 0.
		/// </summary>
		public virtual int GetTiming()
		{
			return 0;
		}

		/// <summary>Checks the row's find condition. A row with none is never found by it.</summary>
		public virtual bool CheckTerm()
		{
			return false;
		}

		/// <summary>True while the row waits to be found. A row with no find condition never waits.</summary>
		public virtual bool CheckNotFind()
		{
			return false;
		}

		//テーブルの欄の読み込み
		//数の並びは "," 区切り、その並びの並びは "&" 区切り、さらにその並びは "@" 区切り
		//（AppData.GetIntArray / GetInt2Array / GetInt3Array で読む）。空の欄は空の配列になる

		public static int[] ReadInts(string src)
		{
			if (src == null || src.Trim().Length == 0) {
				return new int[0];
			}
			return AppData.GetIntArray(src);
		}

		public static int[][] ReadInts2(string src)
		{
			if (src == null || src.Trim().Length == 0) {
				return new int[0][];
			}
			return AppData.GetInt2Array(src);
		}

		public static int[][][] ReadInts3(string src)
		{
			if (src == null || src.Trim().Length == 0) {
				return new int[0][][];
			}
			return AppData.GetInt3Array(src);
		}

		/// <summary>"1,0,1" gives {true, false, true}: any number but 0 is true.</summary>
		public static bool[] ReadBools(string src)
		{
			int[] b = ReadInts(src);
			bool[] result = new bool[b.Length];
			for (int i = 0; i < b.Length; i++) {
				result[i] = b[i] != 0;
			}
			return result;
		}

		/// <summary>Texts separated by "|". An empty cell gives no text.</summary>
		public static string[] ReadStrings(string src)
		{
			if (src == null || src.Length == 0) {
				return new string[0];
			}
			return StringUtil.Split(src, "|");
		}

		/// <summary>
		/// A list of "id,value" pairs separated by "&amp;" spread into an array indexed by id, at
		/// least length long; ids not listed get none.
		/// </summary>
		public static int[] ReadIdValues(string src, int length, int none)
		{
			int[][] pairs = ReadInts2(src);
			for (int i = 0; i < pairs.Length; i++) {
				if (pairs[i].Length == 2 && pairs[i][0] >= length) {
					length = pairs[i][0] + 1;
				}
			}
			int[] result = new int[length];
			AppData.ArrayInit(result, none);
			for (int i = 0; i < pairs.Length; i++) {
				if (pairs[i].Length == 2) {
					result[pairs[i][0]] = pairs[i][1];
				}
			}
			return result;
		}

		/// <summary>
		/// Entries separated by "@", each "id&amp;code,value&amp;code,value...", spread into an array
		/// indexed by id, at least length long; ids not listed are null.
		/// </summary>
		public static int[][][] ReadIdLists(string src, int length)
		{
			int[][][] entries = ReadInts3(src);
			for (int i = 0; i < entries.Length; i++) {
				if (entries[i].Length > 0 && entries[i][0][0] >= length) {
					length = entries[i][0][0] + 1;
				}
			}
			int[][][] result = new int[length][][];
			for (int i = 0; i < entries.Length; i++) {
				if (entries[i].Length == 0) {
					continue;
				}
				int[][] list = new int[entries[i].Length - 1][];
				System.Array.Copy(entries[i], 1, list, 0, list.Length);
				result[entries[i][0][0]] = list;
			}
			return result;
		}

		/// <summary>The array itself when it has length entries, else a copy cut or padded with defaults.</summary>
		public static T[] Fit<T>(T[] array, int length)
		{
			if (array != null && array.Length == length) {
				return array;
			}
			T[] result = new T[length];
			if (array != null) {
				System.Array.Copy(array, 0, result, 0, System.Math.Min(array.Length, length));
			}
			return result;
		}
	}
}
