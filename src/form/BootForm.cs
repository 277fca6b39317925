using kairo.unity.form;
using kairo.unity.ui;
using main;

namespace form
{
	/// <summary>The first form: shown while the program loads. Its id, 1, is what the windows
	/// opened over it check for. Once the data tables and the resources are loaded, it opens the
	/// title menu over itself.</summary>
	public class BootForm : FormBase
	{
		private bool loaded_;
		private bool drawn_;

		public BootForm() : base(1)
		{
		}

		/// <summary>Each start of the program shows the boot form anew and loads again.</summary>
		public override bool Init()
		{
			loaded_ = false;
			drawn_ = false;
			return true;
		}

		/// <summary>Once the boot form has been drawn, the next frame loads the data tables, the
		/// resources and the system save (the text tables are loaded by then) and opens the title
		/// menu; the boot form then stays under the forms that follow. On top again after that (the
		/// title menu backed out of), it ends the program.</summary>
		public override bool Update()
		{
			if (loaded_)
			{
				IApplication.GetCurrentApp().Terminate();
			}
			else if (drawn_)
			{
				AppData apdat = AppData.GetInstance();
				apdat.LoadData();
				apdat.LoadResources();
				apdat.LoadSystem();
				loaded_ = true;
				FormManager.GetInstance().Push(this, new SubForm(SubForm.TYPE_SAVE_MENU));
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			if (!loaded_)
			{
				drawn_ = true;
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString("Now Loading...", 120, 140, 2);
			}
		}
	}
}
