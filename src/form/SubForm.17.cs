namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>The update of the shop's windows (build, staff, customers, info); null for a type it does not handle.</summary>
		private bool? UpdateShopWindows()
		{
			return null;
		}
	}
}
