namespace data
{
	using java.lang;
	using kairo.unity.util;
	using main;

	/// <summary>Something sold in the shop: power-up items for ingredients and facilities, facilities, goods.</summary>
	public class ItemData : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int FLAG_INIT_FIND = 1;

		public string name_;
		public string explain_;
		public string notes_;
		public int icon_;
		/// <summary>0 to 3; 2 is a facility, whose purchase script's first line names its chip model ({code, model id}).</summary>
		public int category_;
		public int price_;
		/// <summary>
		/// Restocking: {most units per arrival, months between arrivals, months until unsold stock
		/// is dropped (0 never), arrival chance type (0 100%, 1 30%, 2 10%), cap on units bought
		/// and on sale (0 none), months without arrival before a random one (0 never)}.
		/// </summary>
		public int[] arrivalData_;
		/// <summary>{.., .., 0 when the item is never restocked}.</summary>
		public int[] purchaseData_;
		public int[][] purchaseScript_;
		public int[][] findsScript_;
		public int[][] execsScript_;
		/// <summary>By chip model id: the effects {code, value} of using it on that facility, or null.</summary>
		public int[][][] useEffectFacility_;
		/// <summary>By ingredient id: the effects {code, value} of using it on that ingredient, or null.</summary>
		public int[][][] useEffectIngredient_;

		public int state_;
		public bool new_;
		/// <summary>Units owned.</summary>
		public int stock_;
		/// <summary>Units on sale in the shop, -1 without limit.</summary>
		public int saleNum_;
		/// <summary>Units bought in all.</summary>
		public int buyNum_;
		public int arrivalMonth_;
		public int notArrivalMonth_;

		public ItemData()
		{
		}

		public ItemData(int no, string src)
		{
			Load(no, src);
		}

		/// <summary>
		/// Columns (tab-separated): name, explanation, notes, icon, flags, category, price,
		/// arrival data (6 numbers), purchase data (3 numbers), purchase script, find script, exec
		/// script, facility effects, ingredient effects. Effects are entries separated by "@",
		/// each "target id&amp;code,value&amp;code,value...".
		/// </summary>
		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			name_					= b[n++];
			explain_				= b[n++];
			notes_					= AppData.GetNotes(b[n++]);
			icon_					= JInteger.ParseInt(b[n++]);
			flag_					= JInteger.ParseInt(b[n++]);
			category_				= JInteger.ParseInt(b[n++]);
			price_					= JInteger.ParseInt(b[n++]);
			arrivalData_			= ReadInts(b[n++]);
			purchaseData_			= ReadInts(b[n++]);
			purchaseScript_			= EventData.ReadScript(b[n++]);
			findsScript_			= EventData.ReadScript(b[n++]);
			execsScript_			= EventData.ReadScript(b[n++]);
			useEffectFacility_		= ReadIdLists(b[n++], 0);
			useEffectIngredient_	= ReadIdLists(b[n++], 0);
		}

		//データ

		/// <summary>Needs the chip model and ingredient tables loaded (their lengths size the effect tables).</summary>
		public void NewGame()
		{
			state_ = Check(FLAG_INIT_FIND) ? STATE_FINDED : STATE_UNFINDED;
			new_ = false;
			stock_ = 0;
			saleNum_ = Check(16) ? 0 : -1;
			buyNum_ = 0;
			arrivalMonth_ = 0;
			notArrivalMonth_ = 0;
			FitEffects();
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
			new_				= StreamUtil.ReadBoolean(stream);
			stock_				= StreamUtil.ReadInt(stream);
			saleNum_			= StreamUtil.ReadInt(stream);
			buyNum_				= StreamUtil.ReadInt(stream);
			arrivalMonth_		= StreamUtil.ReadInt(stream);
			notArrivalMonth_	= StreamUtil.ReadInt(stream);
			FitEffects();
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, stock_);
			StreamUtil.WriteInt(os, saleNum_);
			StreamUtil.WriteInt(os, buyNum_);
			StreamUtil.WriteInt(os, arrivalMonth_);
			StreamUtil.WriteInt(os, notArrivalMonth_);
		}

		/// <summary>Gives the effect tables an entry for every chip model and ingredient.</summary>
		private void FitEffects()
		{
			if (useEffectFacility_.Length < apdat_.chipModels_.Length) {
				useEffectFacility_ = Fit(useEffectFacility_, apdat_.chipModels_.Length);
			}
			if (useEffectIngredient_.Length < apdat_.ingredientData_.Length) {
				useEffectIngredient_ = Fit(useEffectIngredient_, apdat_.ingredientData_.Length);
			}
		}
	}
}
