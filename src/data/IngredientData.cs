namespace data
{
	using java.lang;
	using kairo.unity.util;
	using main;

	/// <summary>A sushi topping: its tastes (elements), who likes it, and how it grows with use.</summary>
	public class IngredientData : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int FLAG_INIT_FIND = 1;
		public const int LEVEL_MAX = 30;

		/// <summary>elements_: 0 旨味, 1 食感, 2 風味, 3 彩り</summary>
		public static readonly string[] ELEMENTNAME = new string[]{"旨味", "食感", "風味", "彩り"};
		/// <summary>
		/// Affinity ranks run 0 to 6, 2 being neutral. Per rank: how many marks are shown, their
		/// sprite (resCom_, 48 dislike, 47 like) and the appeal in percent.
		/// </summary>
		public static readonly int[] AFFINITY_NUM = new int[]{2, 1, 0, 1, 2, 3, 4};
		public static readonly int[] AFFINITY_SEB = new int[]{48, 48, 47, 47, 47, 47, 47};
		public static readonly int[] AFFINITY_RATIO = new int[]{0, 50, 100, 125, 150, 175, 200};
		/// <summary>By GetToppingRank: 0 最悪 ... 2 普通 ... 4 最高.</summary>
		public static readonly string[] TOPPINGRANK_NAME = new string[]{"×", "△", "－", "○", "◎"};
		/// <summary>By GetPowerupRank: 0 下がる, 1 変化なし, 2 少し上がる, 3 大きく上がる.</summary>
		public static readonly string[] POWERUP_RANK_NAME = new string[]{"×", "－", "○", "◎"};

		public string name_;
		/// <summary>The name shortened, used alone as a recipe name.</summary>
		public string omit_;
		public string notes_;
		/// <summary>0 (ネタ) or 1 (トッピング).</summary>
		public int type_;
		/// <summary>Per element: {value at level 1, value at LEVEL_MAX}.</summary>
		public int[][] elementsDefinition_;
		/// <summary>Element values by level: row l is level l (row 0 repeats level 1).</summary>
		public int[][] levelStatus_;
		/// <summary>調理の手間</summary>
		public int cookDifficulty_;
		/// <summary>審査の難しさ, 0 to 5.</summary>
		public int judgeDifficulty_;
		private int developCost_;
		private int mainDevelopCost_;
		/// <summary>Bit i set: usable in cook type i.</summary>
		private int useCooks_;
		/// <summary>The cook type its icon is drawn as.</summary>
		public int mainViewCook_;
		/// <summary>Per cook type: {cook sprite, height, depth}.</summary>
		public int[][] paints_;
		/// <summary>旬: spring, summer, autumn, winter.</summary>
		public bool[] season_;
		/// <summary>[1] 0: its naming word goes first, else second.</summary>
		public int[] namingPriority_;
		/// <summary>{first word, second word} of a two-ingredient recipe name.</summary>
		public string[] namingWord_;
		/// <summary>Whom an endorsed recipe of it draws: 0 男性, 1 女性, 2-5 an age; -1 nobody.</summary>
		public int endorseEffect_;
		/// <summary>By sub ingredient id: the ratio bonus (percent) it gives on top of this one.</summary>
		public int[] topping_;

		public int state_;
		public int level_;
		public int experience_;
		public int[] elements_;
		/// <summary>By customer type: affinity rank 0 to 6.</summary>
		public int[] affinities_;
		private int[] baseAffinities_;
		/// <summary>By sub ingredient id: the pairing has been tasted.</summary>
		public bool[] toppingFind_;
		/// <summary>By item id: times used on it.</summary>
		public int[] itemUseNum_;
		/// <summary>By item id: its effect is known.</summary>
		public bool[] itemUseFind_;

		public IngredientData()
		{
		}

		public IngredientData(int no, string src)
		{
			Load(no, src);
		}

		/// <summary>
		/// Columns (tab-separated): name, short name, notes, flags, type (0 main, 1 sub), elements
		/// "start,end&amp;..." (旨味 食感 風味 彩り), affinities "a0,...,a7" (by customer type), cook
		/// difficulty, judge difficulty, develop cost, develop cost as main topping, usable cook
		/// types "t1,t2,...", icon cook type, paints "sprite,height,depth&amp;..." (one per cook
		/// type), seasons "spring,summer,autumn,winter" (1 or 0), naming priority "p0,p1", naming
		/// words "first|second", endorse effect, toppings "sub id,bonus&amp;...".
		/// </summary>
		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			name_				= b[n++];
			omit_				= b[n++];
			notes_				= AppData.GetNotes(b[n++]);
			flag_				= JInteger.ParseInt(b[n++]);
			type_				= JInteger.ParseInt(b[n++]);
			elementsDefinition_	= ReadInts2(b[n++]);
			baseAffinities_		= ReadInts(b[n++]);
			cookDifficulty_		= JInteger.ParseInt(b[n++]);
			judgeDifficulty_	= JInteger.ParseInt(b[n++]);
			developCost_		= JInteger.ParseInt(b[n++]);
			mainDevelopCost_	= JInteger.ParseInt(b[n++]);
			int[] cooks			= ReadInts(b[n++]);
			mainViewCook_		= JInteger.ParseInt(b[n++]);
			paints_				= ReadInts2(b[n++]);
			season_				= ReadBools(b[n++]);
			namingPriority_		= ReadInts(b[n++]);
			namingWord_			= Fit(ReadStrings(b[n++]), 2);
			endorseEffect_		= JInteger.ParseInt(b[n++]);
			topping_			= ReadIdValues(b[n++], 0, 0);

			useCooks_ = 0;
			for (int i = 0; i < cooks.Length; i++) {
				useCooks_ |= 1 << cooks[i];
			}
			for (int i = 0; i < namingWord_.Length; i++) {
				if (namingWord_[i] == null) {
					namingWord_[i] = "";
				}
			}
			//レベルごとの値は、レベル1の値からLEVEL_MAXの値まで等分に上がる
			levelStatus_ = new int[LEVEL_MAX + 1][];
			for (int l = 0; l < levelStatus_.Length; l++) {
				levelStatus_[l] = new int[elementsDefinition_.Length];
				for (int i = 0; i < elementsDefinition_.Length; i++) {
					int start = elementsDefinition_[i][0];
					int end = elementsDefinition_[i][1];
					levelStatus_[l][i] = start + (end - start) * AppData.ClampMin(l - 1, 0) / (LEVEL_MAX - 1);
				}
			}
		}

		//データ

		/// <summary>Needs the ingredient and item tables loaded (their lengths size the per-id arrays).</summary>
		public void NewGame()
		{
			state_ = Check(FLAG_INIT_FIND) ? STATE_FINDED : STATE_UNFINDED;
			level_ = 1;
			experience_ = 0;
			elements_ = AppData.ArrayCopy(levelStatus_[level_]);
			affinities_ = AppData.ArrayCopy(baseAffinities_);
			toppingFind_ = new bool[apdat_.ingredientData_.Length];
			itemUseNum_ = new int[apdat_.itemData_.Length];
			itemUseFind_ = new bool[apdat_.itemData_.Length];
			topping_ = Fit(topping_, apdat_.ingredientData_.Length);
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
			level_				= StreamUtil.ReadByte(stream);
			experience_			= StreamUtil.ReadInt(stream);
			elements_			= apdat_.SbyteArrayToInt(StreamUtil.Read(stream, true));
			affinities_			= apdat_.SbyteArrayToInt(StreamUtil.Read(stream, true));
			toppingFind_		= apdat_.SbyteArrayToBoolean(StreamUtil.Read(stream, true), apdat_.ingredientData_.Length);
			itemUseNum_			= apdat_.SbyteArrayToInt(StreamUtil.Read(stream, true), apdat_.itemData_.Length);
			itemUseFind_		= apdat_.SbyteArrayToBoolean(StreamUtil.Read(stream, true), apdat_.itemData_.Length);
			topping_			= Fit(topping_, apdat_.ingredientData_.Length);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteByte(os, (sbyte)level_);
			StreamUtil.WriteInt(os, experience_);
			StreamUtil.Write(os, apdat_.IntToByteArray(elements_), true);
			StreamUtil.Write(os, apdat_.IntToByteArray(affinities_), true);
			StreamUtil.Write(os, apdat_.BooleanToByteArray(toppingFind_), true);
			StreamUtil.Write(os, apdat_.IntToByteArray(itemUseNum_), true);
			StreamUtil.Write(os, apdat_.BooleanToByteArray(itemUseFind_), true);
		}

		//調理

		public bool CheckUse(int cookType)
		{
			return (useCooks_ & (1 << cookType)) != 0;
		}

		/// <summary>True in the ingredient's season (旬).</summary>
		public bool CheckBestSeason()
		{
			return season_[apdat_.GetSeason(apdat_.save_.ints[2])];
		}

		/// <summary>Development cost when used as a sub topping or an extra main topping.</summary>
		public int GetDevelopCost()
		{
			return developCost_;
		}

		/// <summary>Development cost as the recipe's main topping.</summary>
		public int GetMainDevelopCost()
		{
			return mainDevelopCost_;
		}

		/// <summary>
		/// How much element n adds when it tops a recipe, 0 (nothing) to 4: up to 10 is 1, up to
		/// 25 is 2, up to 50 is 3, above is 4.
		/// </summary>
		public int GetAdditionalElementRank(int n)
		{
			int value = elements_[n];
			if (value <= 0) {
				return 0;
			}
			if (value <= 10) {
				return 1;
			}
			if (value <= 25) {
				return 2;
			}
			if (value <= 50) {
				return 3;
			}
			return 4;
		}

		//熟練度

		/// <summary>Experience that makes the next level.</summary>
		public int GetNextExp()
		{
			return 10 + level_ * 5;
		}

		//トッピング

		/// <summary>The ratio bonus in percent of a topping_ value: the value itself.</summary>
		public static int GetToppingBonus(int topping)
		{
			return topping;
		}

		/// <summary>0 (-20 or worse), 1 (below 0), 2 (0), 3 (below 20), 4 (20 or more).</summary>
		public static int GetToppingRank(int topping)
		{
			if (topping <= -20) {
				return 0;
			}
			if (topping < 0) {
				return 1;
			}
			if (topping == 0) {
				return 2;
			}
			if (topping < 20) {
				return 3;
			}
			return 4;
		}

		//アイテム

		/// <summary>
		/// What using item on this ingredient would do, worked out as the power-up screen applies
		/// it (SubForm, TYPE_POWERUP_INGREXEC): 1 no change, 0 a net loss, 2 a gain of 6 or less,
		/// 3 a larger gain. Element gains shrink to 75% per earlier use (unless item flag 8) and
		/// past the element's cap + 30 count half; affinities change on the first use only.
		/// </summary>
		public int GetPowerupRank(ItemData item)
		{
			int[][] effects = item.useEffectIngredient_[id_];
			int useCount = itemUseNum_[item.id_];
			int[] elements = AppData.ArrayCopy(elements_);
			int gain = 0;
			for (int i = 0; effects != null && i < effects.Length; i++) {
				int code = effects[i][0];
				int amount = 1 < effects[i].Length ? effects[i][1] : 0;
				if (3 <= code && code <= 6) {
					if (!item.Check(8)) {
						for (int j = 0; j < useCount; j++) {
							amount = amount * 75 / 100;
						}
					}
					int slot = code - 3;
					elements[slot] = AppData.ClampMin(elements[slot] + amount, 0);
				} else if (8 <= code && code <= 15 && useCount <= 0) {
					int slot = code - 8;
					gain += AppData.Clamp(affinities_[slot] + amount, 0, 6) - affinities_[slot];
				}
			}
			for (int i = 0; i < elements.Length; i++) {
				int diff = elements[i] - elements_[i];
				if (diff > 0) {
					int limit = elementsDefinition_[i][1] + 30;
					if (elements_[i] + diff > limit) {
						int allowed = AppData.ClampMin(limit - elements_[i], 0);
						diff = allowed + (diff - allowed) / 2;
					}
				}
				gain += diff;
			}
			if (gain == 0) {
				return 1;
			}
			if (gain < 0) {
				return 0;
			}
			if (gain <= 6) {
				return 2;
			}
			return 3;
		}
	}
}
