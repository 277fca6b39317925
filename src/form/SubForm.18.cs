namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>The update of the recipe, development, ingredient and contest windows; null for a type it does not handle.</summary>
		private bool? UpdateRecipeWindows()
		{
			return null;
		}
	}
}
