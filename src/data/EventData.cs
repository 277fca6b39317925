namespace data
{
	using java.lang;
	using kairo.unity.util;

	/// <summary>
	/// One event: the script AppData.ExecEvent runs for it. The table is sparse: each row names
	/// its own id, and AppData.AdjustDataList puts the row at that index.
	/// </summary>
	public class EventData : BaseData
	{
		public const int EVENT_003 = 3;
		public const int EVENT_121 = 121;
		public const int EVENT_155 = 155;
		public const int EVENT_186 = 186;
		public const int EVENT_189 = 189;
		public const int EVENT_226 = 226;
		public const int EVENT_227 = 227;

		public int[][] execsScript_;

		public EventData()
		{
		}

		public EventData(int no, string src)
		{
			Load(no, src);
		}

		/// <summary>
		/// Columns (tab-separated): id, script (see ReadScript).
		/// </summary>
		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			id_					= JInteger.ParseInt(b[n++]);
			execsScript_		= ReadScript(b[n++]);
		}

		/// <summary>
		/// A script is lines of ints, each line a command code followed by its arguments. In a
		/// table cell the lines are separated by "&amp;" and the numbers of a line by ",", as in
		/// AppData.GetInt2Array: "30&amp;9,2,1&amp;32,5" gives {{30}, {9, 2, 1}, {32, 5}}. An empty
		/// cell gives no line.
		/// </summary>
		public static int[][] ReadScript(string src)
		{
			return ReadInts2(src);
		}
	}
}
