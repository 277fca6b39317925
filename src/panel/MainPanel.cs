/*
 * Thin subclass of kfw.panel.MainPanel whose constructors default the maximum length to 14 and
 * pass 2 and null to the base; both Show overloads simply delegate.
 */
using kairo.common.util;
using kairo.unity.form;	
using kairo.unity.ui;
using kfw.panel;
using kairo.unity.util;
using main;
using form;

namespace panel
{
	public class MainPanel : kfw.panel.MainPanel
	{
		public MainPanel()
		{
		}

		public MainPanel(string label, string defaultText) : base(label, defaultText, 14, 2, null)
		{
		
		}

		public MainPanel(string label, string defaultText, int maxLength) : base(label, defaultText, maxLength, 2, null)
		{
			
		}

		public override string Show(Canvas canvas)
		{
			return base.Show(canvas);
		}

		public override void Show(Canvas canvas, OnFinishMethod onFinishMethod)
		{
			base.Show(canvas, onFinishMethod);
		}

	} // class MainPanel

} // panel
