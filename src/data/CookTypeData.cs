namespace data
{
	using java.lang;
	using kairo.unity.util;
	using main;

	/// <summary>A kind of dish (にぎり, 軍艦, 巻き...): how many toppings of each type it takes and how it is drawn.</summary>
	public class CookTypeData : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int FLAG_INIT_FIND = 1;

		public string name_;
		/// <summary>The short name added to a recipe name (e.g. 軍艦).</summary>
		public string omit_;
		public string explain_;
		public string notes_;
		/// <summary>Main toppings (ingredient type 0): {fewest, most}.</summary>
		public int[] mainDefinition_;
		/// <summary>Sub toppings (ingredient type 1): {fewest, most}.</summary>
		public int[] subDefinition_;
		/// <summary>Main topping slots of a recipe: mainDefinition_[1].</summary>
		public int mainContents_;
		/// <summary>Sub topping slots of a recipe: subDefinition_[1].</summary>
		public int subContents_;
		/// <summary>Cook sprites of the dish body, drawn under the toppings.</summary>
		public int[] resBody_;
		/// <summary>The shadow sprite.</summary>
		public int resShadow_;

		public int state_;

		public CookTypeData()
		{
		}

		public CookTypeData(int no, string src)
		{
			Load(no, src);
		}

		/// <summary>
		/// Columns (tab-separated): name, short name, explanation, notes, flags, main toppings
		/// "fewest,most", sub toppings "fewest,most", body sprites "s1,s2,...", shadow sprite.
		/// </summary>
		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			name_				= b[n++];
			omit_				= b[n++];
			explain_			= b[n++];
			notes_				= AppData.GetNotes(b[n++]);
			flag_				= JInteger.ParseInt(b[n++]);
			mainDefinition_		= ReadInts(b[n++]);
			subDefinition_		= ReadInts(b[n++]);
			resBody_			= ReadInts(b[n++]);
			resShadow_			= JInteger.ParseInt(b[n++]);

			mainContents_		= mainDefinition_[1];
			subContents_		= subDefinition_[1];
		}

		//データ

		public void NewGame()
		{
			state_ = Check(FLAG_INIT_FIND) ? STATE_FINDED : STATE_UNFINDED;
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
		}
	}
}
