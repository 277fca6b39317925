namespace form
{
	/// <summary>The game's form stack: the shop screen at the bottom, its windows above it.</summary>
	public class FormManager : kairo.unity.form.FormManagerBase
	{
		private static FormManager instance_;

		public static FormManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new FormManager();
			}
			return instance_;
		}
	}
}
