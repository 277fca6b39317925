namespace data
{
	/// <summary>
	/// The customer types: a character's type is age * 2 + gender (Character.GetCustomerType),
	/// so types 0/1 are the young men and women, 2/3 the adults, 4/5 the middle-aged and 6/7 the
	/// elderly. Affinity tables (affinities_) have one entry per type.
	/// </summary>
	public class Customer
	{
		/// <summary>The age label of each customer type.</summary>
		public static readonly string[] AGE_NAME = new string[]{"若者", "若者", "大人", "大人", "中年", "中年", "高齢", "高齢"};
		public static readonly string[] AGE_GENDER_NAME = new string[]{"若者男性", "若者女性", "大人男性", "大人女性", "中年男性", "中年女性", "高齢男性", "高齢女性"};
		/// <summary>One row per age group: the male type, then the female type.</summary>
		public static readonly int[][] VERTICAL_TABLE = new int[][]{
			new int[]{0, 1},
			new int[]{2, 3},
			new int[]{4, 5},
			new int[]{6, 7},
		};
	}
}
