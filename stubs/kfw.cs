// Replacement for the framework's text input panel (kfw.panel.MainPanel): the host types the text
// (its `text S` command) before the game asks for it; with none typed the default text stays.
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.ui;

namespace kfw.panel
{
	public class MainPanel
	{
		public static readonly Queue<string> typed_ = new Queue<string>();
		private string defaultText_ = "";
		private int maxLength_ = 14;

		public MainPanel()
		{
		}

		public MainPanel(string label, string defaultText, int maxLength, int mode, object option)
		{
			defaultText_ = defaultText ?? "";
			maxLength_ = maxLength;
		}

		/// <summary>The text typed, cut to the longest the panel takes.</summary>
		public virtual string Show(Canvas canvas)
		{
			string text = typed_.Count > 0 ? typed_.Dequeue() : defaultText_;
			return text.Length > maxLength_ ? text.Substring(0, maxLength_) : text;
		}

		public virtual void Show(Canvas canvas, OnFinishMethod onFinishMethod)
		{
			onFinishMethod(Show(canvas));
		}
	}
}
