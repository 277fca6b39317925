/*
 * Describes a fixed recipe parsed from a tab-separated row and tracks whether the player has found
 * it; only the state and the new flag are saved. Finding it builds a game.Recipe from the listed
 * ingredients, fills the main or sub slots by ingredient type, and inserts the recipe into the
 * second recipe list with a negative id.
 */
namespace data
{
	using main;
	using kairo.unity.util;
	using game;
	using java.lang;
	using form;

	public class RegularRecipeData : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		public string name_;
		public int cookType_;
		public int[] contents_;
		public string notes_;
		public int state_;
		public bool new_;

		public RegularRecipeData()
		{
		}

		public RegularRecipeData(int no, string src)
		{
			id_ = no;

			Load(src);
		}

		public void Load(string src)
		{
			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			name_		= b[n++];
			cookType_	= JInteger.ParseInt(b[n++]);
			contents_	= AppData.GetIntArray(b[n++]);
			notes_		= AppData.GetNotes(b[n++]);
			if (!MyFormBase.Jp()) {
				if (name_.Equals("Fruit Gelatin")) {
					cookType_ = 4;	//野菜オードブル
				}
			}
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
			state_ = STATE_UNFINDED;
			new_ = false;
		}

		/// <summary>
		/// Must read in the order Serialize writes: one byte of state, then the flag.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			state_				= StreamUtil.ReadByte(stream);
			new_					= StreamUtil.ReadBoolean(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}

		public void Find(bool show)
		{
			// The early return keeps a second call from inserting the same recipe again.
			if (state_ == STATE_FINDED) {
				return;
			}
			ChangeState(STATE_FINDED);

			//料理を作る
			CookTypeData cookData = apdat_.cookTypeData_[cookType_];
			int[][] contents = new int[][]{new int[cookData.mainContents_], new int[cookData.subContents_]};
			// Every slot starts at -1, so the search below takes the first unfilled slot in row 0
			// (main) or row 1 (sub), as chosen by the ingredient type.
			AppData.ArrayInit(contents, -1);
			for (int i = 0; i < contents_.Length; i++) {
				IngredientData ingData = apdat_.ingredientData_[contents_[i]];
				int n = AppData.Search(contents[ingData.type_], -1);
				contents[ingData.type_][n] = ingData.id_;
			}
			game.Recipe recipe = game.Recipe.Create(cookData.id_, contents);
			//レシピ番号は、-1から順にマイナスしていく
			//全部同じ-1にすると、新しいレシピができた瞬間に
			//click_処理中に値が変わることになり、
			//クリック対象と違うレシピでキャリング状態になってしまう
			recipe.id_ = -(id_ + 1);
			//料理名を設定
			recipe.name_ = name_;

			//for文が終わる場所を示す
			int fin = 0;
			// Keeps the negative ids in descending order: the loop stops at the first recipe with
			// a smaller id. With -1, -2, -4 present, a new -3 stops at index 2 and gives -1, -2,
			// -3, -4; with no smaller id it goes at the end.
			for (fin = 0; fin < apdat_.recipes_[1].elementCount; fin++) {
				game.Recipe recp = (game.Recipe)apdat_.recipes_[1].elementData[fin];
				if (recp.id_ < recipe.id_) {
					break;
				}
			}
			apdat_.recipes_[1].InsertElementAt(recipe, fin);

			if (show) {
				apdat_.AddPopupMessage(0, MyFormBase.LT("", name_));
			}
		}

		public IngredientData GetIngredientData()
		{
			return apdat_.ingredientData_[contents_[0]];
		}

		public CookTypeData GetCookTypeData()
		{
			return apdat_.cookTypeData_[cookType_];
		}
	}
}
