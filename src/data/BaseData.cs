namespace data
{
	using main;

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
	}
}
