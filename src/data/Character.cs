namespace data
{
	using java.lang;
	using kairo.unity.util;
	using main;

	/// <summary>
	/// A person of the game: a staff member (cook), a customer, or both. The table is sparse:
	/// each row names its own id, and AppData.AdjustDataList puts the row at that index.
	/// </summary>
	public class Character : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		/// <summary>修業の旅に出ている</summary>
		public const int STATE_TRAINING = 2;
		public const int FLAG_INIT_FIND = 1;
		/// <summary>雇用できる職人</summary>
		public const int FLAG_STAFF = 2;
		/// <summary>来店するお客</summary>
		public const int FLAG_CUSTOMER = 8;

		/// <summary>status_: 0 体力, 1 調理, 2 味覚, 3 接客</summary>
		public static readonly string[] STATUSNAME = new string[]{"体力", "調理", "味覚", "接客"};
		/// <summary>The statuses of the staff lists.</summary>
		public static readonly int[] MAIN_STATUS = new int[]{1, 2, 3};
		/// <summary>The statuses that count in developing a trial recipe: cooking and judging.</summary>
		public static readonly int[] TRIAL_STATUS = new int[]{1, 2};
		/// <summary>By age_.</summary>
		public static readonly string[] AGE = new string[]{"若者", "大人", "中年", "高齢"};
		/// <summary>By gender_.</summary>
		public static readonly string[] GENDER = new string[]{"男性", "女性"};
		/// <summary>By customer type (GetCustomerType).</summary>
		public static readonly string[] AGE_GENDER = Customer.AGE_GENDER_NAME;

		public string name_;
		/// <summary>The name shortened for narrow columns.</summary>
		public string omit_;
		/// <summary>0 若者, 1 大人, 2 中年, 3 高齢</summary>
		public int age_;
		/// <summary>0 男性, 1 女性</summary>
		public int gender_;
		/// <summary>体格: 0 普通, 1 小柄, 2 大柄 (body sprite set)</summary>
		public int physique_;
		/// <summary>The resident sprite shown when talking, -1 for the plain body.</summary>
		public int talk_;
		/// <summary>Per status: {value at level 1, value at the last level}.</summary>
		public int[][] statusDefinition_;
		/// <summary>Sushi coins to train from level i + 1 to i + 2.</summary>
		private int[] levelupData_;
		private int baseMoney_;
		private int baseAppetite_;
		/// <summary>期待: how much the customer expects, 0 to 5.</summary>
		public int expect_;
		public int satisfactionMax_;
		public string employComment_;
		public string layoffComment_;
		public int[][] employScript_;
		public int[][] layoffScript_;
		public int[][] execsScript_;

		public int state_;
		public bool new_;
		public int level_;
		public int[] status_;
		/// <summary>Staff: the monthly pay. Customer: the budget of a visit.</summary>
		public int money_;
		/// <summary>Fan level, 0 to 100.</summary>
		public int fan_;
		/// <summary>Progress toward the next fan level (GetEstimationMax).</summary>
		public int estimation_;
		/// <summary>Appetite, 0 to 100.</summary>
		public int appetite_;
		/// <summary>Progress toward the next appetite point (GetAppetitePointMax).</summary>
		public int appetitePoints_;
		/// <summary>Frames since the last visit; weights who comes next.</summary>
		public int comeNotFrameCount_;

		public Character()
		{
		}

		public Character(int no, string src)
		{
			Load(no, src);
		}

		/// <summary>
		/// Columns (tab-separated): id, name, short name, flags, age, gender, physique, talk
		/// sprite, money, status definition ("start,end&amp;..." for the 4 statuses), level-up
		/// costs ("c1,c2,...", one per level up), appetite, expect, satisfaction max, employ
		/// comment, layoff comment, employ script, layoff script, exec script.
		/// </summary>
		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			id_					= JInteger.ParseInt(b[n++]);
			name_				= b[n++];
			omit_				= b[n++];
			flag_				= JInteger.ParseInt(b[n++]);
			age_				= JInteger.ParseInt(b[n++]);
			gender_				= JInteger.ParseInt(b[n++]);
			physique_			= JInteger.ParseInt(b[n++]);
			talk_				= JInteger.ParseInt(b[n++]);
			baseMoney_			= JInteger.ParseInt(b[n++]);
			statusDefinition_	= ReadInts2(b[n++]);
			levelupData_		= ReadInts(b[n++]);
			baseAppetite_		= JInteger.ParseInt(b[n++]);
			expect_				= JInteger.ParseInt(b[n++]);
			satisfactionMax_	= JInteger.ParseInt(b[n++]);
			employComment_		= b[n++];
			layoffComment_		= b[n++];
			employScript_		= EventData.ReadScript(b[n++]);
			layoffScript_		= EventData.ReadScript(b[n++]);
			execsScript_		= EventData.ReadScript(b[n++]);
		}

		//状態

		public void ChangeState(int state)
		{
			if (state_ == STATE_UNFINDED && state == STATE_FINDED) {
				new_ = true;
			}
			state_ = state;
		}

		//データ

		public void NewGame()
		{
			state_ = Check(FLAG_INIT_FIND) ? STATE_FINDED : STATE_UNFINDED;
			new_ = false;
			level_ = 1;
			status_ = new int[statusDefinition_.Length];
			for (int i = 0; i < status_.Length; i++) {
				status_[i] = statusDefinition_[i][0];
			}
			money_ = baseMoney_;
			fan_ = 0;
			estimation_ = 0;
			appetite_ = baseAppetite_;
			appetitePoints_ = 0;
			comeNotFrameCount_ = 0;
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
			new_				= StreamUtil.ReadBoolean(stream);
			level_				= StreamUtil.ReadByte(stream);
			status_				= apdat_.SbyteArrayToInt(StreamUtil.Read(stream, true));
			money_				= StreamUtil.ReadInt(stream);
			fan_				= StreamUtil.ReadInt(stream);
			estimation_			= StreamUtil.ReadInt(stream);
			appetite_			= StreamUtil.ReadInt(stream);
			appetitePoints_		= StreamUtil.ReadInt(stream);
			comeNotFrameCount_	= StreamUtil.ReadInt(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteByte(os, (sbyte)level_);
			StreamUtil.Write(os, apdat_.IntToByteArray(status_), true);
			StreamUtil.WriteInt(os, money_);
			StreamUtil.WriteInt(os, fan_);
			StreamUtil.WriteInt(os, estimation_);
			StreamUtil.WriteInt(os, appetite_);
			StreamUtil.WriteInt(os, appetitePoints_);
			StreamUtil.WriteInt(os, comeNotFrameCount_);
		}

		//お客

		/// <summary>Index into affinities_ and the Customer tables: age_ * 2 + gender_.</summary>
		public int GetCustomerType()
		{
			return age_ * 2 + gender_;
		}

		/// <summary>Stars of expectation shown, 0 to 5.</summary>
		public int GetExpectRank()
		{
			return AppData.Clamp(expect_, 0, 5);
		}

		/// <summary>A fan expects more: the maximum rises by 1% per fan level.</summary>
		public int GetSatisfactionMax()
		{
			return AppData.ClampMin(satisfactionMax_ * (100 + fan_) / 100, 1);
		}

		/// <summary>
		/// Estimation that makes the next fan level. Half a full satisfaction at fan 0, rising by
		/// a twentieth of it per fan level. Never below 2, since the gauge divides by max - 1.
		/// </summary>
		public int GetEstimationMax()
		{
			return AppData.ClampMin(satisfactionMax_ * (10 + fan_) / 20, 2);
		}

		/// <summary>Appetite points that make the next appetite level: 20 plus the appetite.</summary>
		public int GetAppetitePointMax()
		{
			return 20 + appetite_;
		}

		//職人

		/// <summary>Sushi coins to train to the next level.</summary>
		public int GetLevelupData()
		{
			if (levelupData_.Length == 0) {
				return 0;
			}
			return levelupData_[AppData.Clamp(level_ - 1, 0, levelupData_.Length - 1)];
		}

		/// <summary>True when there is no level up left to train.</summary>
		public bool CheckLevelMax()
		{
			return level_ > levelupData_.Length;
		}
	}
}
