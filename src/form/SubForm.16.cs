namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>The update of the title, menus, talk and system windows; null for a type it does not handle.</summary>
		private bool? UpdateSystemWindows()
		{
			return null;
		}
	}
}
