/*
 * Holds one ranking entry parsed from a tab-separated row: a name, a three-level bonus array and
 * two event scripts. The first constructor call caches the AppData instance in a static field that
 * all entries share.
 */
namespace data
{
	using java.lang;
	using main;
	using kairo.unity.util;

	public class RankingData : BaseData
	{
		public static AppData apdat_;

		public string name_;
		public int[][][] bonus_;
		/** 「大会終了状況」と対応 */
		public int[][] finalScript_;
		public int[][] hintScript_;

		public RankingData()
		{
		}

		public RankingData(int no, string src)
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}

			id_ = no;

			Load(src);
		}

		public void Load(string src)
		{
			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			name_			= b[n++];
			bonus_			= AppData.GetInt3Array(b[n++]);
			finalScript_	= EventData.ReadScript(b[n++]);
			hintScript_		= EventData.ReadScript(b[n++]);
		}
	}
}
