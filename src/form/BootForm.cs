using kairo.unity.form;
using kairo.unity.ui;

namespace form
{
	/// <summary>The first form: shown while the program loads. Its id, 1, is what the windows
	/// opened over it check for.</summary>
	public class BootForm : FormBase
	{
		public BootForm() : base(1)
		{
		}

		public override void Draw(Graphics g)
		{
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString("Now Loading...", 120, 140, 2);
		}
	}
}
