using kairo.unity.form;
using kairo.unity.ui;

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

		/// <summary>Closes every form but form and leaves form as the current one; it is started
		/// (Init) only when init is true, so a screen already running goes on as it was.</summary>
		public void ChangeCurrentForm(FormBase form, bool init)
		{
			for (int i = forms_.Count - 1; i >= 0; i--)
			{
				FormBase other = forms_[i];
				if (other != form)
				{
					forms_.RemoveAt(i);
					other.Finish();
					// A form closing may open another (the rest of its script): that one closes
					// too, so the search starts again from the top.
					i = forms_.Count;
				}
			}
			if (forms_.Count == 0)
			{
				forms_.Add(form);
			}
			if (init)
			{
				form.Init();
			}
			else
			{
				form.Resume();
			}
		}

		/// <summary>Draws every form, bottom first.</summary>
		public void DrawAllForms()
		{
			DrawAllForms(Graphics.GetInstance());
		}
	}
}
