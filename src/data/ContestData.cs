namespace data
{
	using java.lang;
	using kairo.unity.util;

	/// <summary>A cooking contest: its judges, rivals, entry terms and prizes.</summary>
	public class ContestData : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int FLAG_INIT_FIND = 1;

		public string name_;
		public string explain_;
		/// <summary>Difficulty, 1 to 12.</summary>
		public int level_;
		/// <summary>The winner's prize money.</summary>
		public int prize_;
		/// <summary>副賞, given on the first win: {item id (-1 money, -2 sushi coins), amount} each.</summary>
		public int[][] bonus_;
		/// <summary>参加賞, given when not winning: as bonus_.</summary>
		public int[][] participation_;
		/// <summary>Character ids of the judges.</summary>
		public int[] judge_;
		/// <summary>By element: how much it is judged, 0 to 3.</summary>
		public int[] judgeCriterion_;
		/// <summary>Character ids of the rivals, and for each its recipe and score.</summary>
		public int[] entrant_;
		public string[] entrantRecipeName_;
		public int[] entrantRecipeType_;
		/// <summary>Per rival: the ingredient ids of its recipe.</summary>
		public int[][] entrantRecipeContents_;
		public int[] entrantScore_;
		/// <summary>The cook type entries must be, -1 any.</summary>
		public int termType_;
		/// <summary>The ingredient entries must hold, -1 any.</summary>
		public int termIngredient_;
		public int[][] findsScript_;
		public int[][] champScript_;

		public int state_;
		public bool new_;
		/// <summary>The bonus has been given.</summary>
		public bool bonusGet_;
		/// <summary>Best placing so far (0 is first), -1 before any.</summary>
		public int highRank_;
		public int tryCount_;

		public ContestData()
		{
		}

		public ContestData(int no, string src)
		{
			Load(no, src);
		}

		/// <summary>
		/// Columns (tab-separated): name, explanation, flags, level, prize, bonus "item,amount&amp;...",
		/// participation prize (same form), judges "c1,c2,...", judge criterion "k0,k1,k2,k3",
		/// rivals "c1,c2,...", rival recipe names "n1|n2|...", rival recipe cook types "t1,t2,...",
		/// rival recipe ingredients "i1,i2&amp;i1,i2&amp;..." (one list per rival), rival scores
		/// "s1,s2,...", term cook type, term ingredient, find script, champion script.
		/// </summary>
		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			name_					= b[n++];
			explain_				= b[n++];
			flag_					= JInteger.ParseInt(b[n++]);
			level_					= JInteger.ParseInt(b[n++]);
			prize_					= JInteger.ParseInt(b[n++]);
			bonus_					= ReadInts2(b[n++]);
			participation_			= ReadInts2(b[n++]);
			judge_					= ReadInts(b[n++]);
			judgeCriterion_			= ReadInts(b[n++]);
			entrant_				= ReadInts(b[n++]);
			entrantRecipeName_		= ReadStrings(b[n++]);
			entrantRecipeType_		= ReadInts(b[n++]);
			entrantRecipeContents_	= ReadInts2(b[n++]);
			entrantScore_			= ReadInts(b[n++]);
			termType_				= JInteger.ParseInt(b[n++]);
			termIngredient_			= JInteger.ParseInt(b[n++]);
			findsScript_			= EventData.ReadScript(b[n++]);
			champScript_			= EventData.ReadScript(b[n++]);
		}

		//状態

		public void ChangeState(int state)
		{
			if (state_ == STATE_UNFINDED && state == STATE_FINDED) {
				new_ = true;
			}
			state_ = state;
		}

		/// <summary>The prize money of a placing: the prize for first (rank 0), none for the rest.</summary>
		public int GetPrize(int rank)
		{
			return rank == 0 ? prize_ : 0;
		}

		//データ

		public void NewGame()
		{
			state_ = Check(FLAG_INIT_FIND) ? STATE_FINDED : STATE_UNFINDED;
			new_ = false;
			bonusGet_ = false;
			highRank_ = -1;
			tryCount_ = 0;
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
			new_				= StreamUtil.ReadBoolean(stream);
			bonusGet_			= StreamUtil.ReadBoolean(stream);
			highRank_			= StreamUtil.ReadInt(stream);
			tryCount_			= StreamUtil.ReadInt(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteBoolean(os, bonusGet_);
			StreamUtil.WriteInt(os, highRank_);
			StreamUtil.WriteInt(os, tryCount_);
		}
	}
}
