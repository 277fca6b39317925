using System;
using kairo.unity.form;
using kairo.unity.ui;

namespace form
{
	/// <summary>Shows an exception that stopped the game, one line of its text a row.</summary>
	public class SpForm : FormBase
	{
		private readonly string[] lines_;

		public SpForm(Exception e) : base(99)
		{
			lines_ = e.ToString().Split('\n');
		}

		public override void Draw(Graphics g)
		{
			g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			for (int i = 0; i < lines_.Length; i++)
			{
				g.DrawString(lines_[i].TrimEnd(), 0, i * 12, 20);
			}
		}
	}
}
