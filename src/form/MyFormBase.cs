using System;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace form
{
	/// <summary>
	/// The base of the game's own forms (the shop screen and its windows): the shared objects, the
	/// dialog a form opens and the answer it gets back, pushing and popping forms, and the text
	/// helpers the screens draw with.
	/// </summary>
	public class MyFormBase : FormBase
	{
		/// <summary>DrawWindow flag: draw the inner box inside the window body.</summary>
		public const int WNDFLAG_BOX = 1;

		// Indexes into the array the window-drawing helpers return.
		public const int WNDRET_LEFT = 0;
		public const int WNDRET_TOP = 1;
		public const int WNDRET_RIGHT = 2;
		public const int WNDRET_BOTTOM = 3;
		public const int WNDRET_WIDTH = 4;
		public const int WNDRET_HEIGHT = 5;
		public const int WNDRET_BOX_LEFT = 6;
		public const int WNDRET_BOX_TOP = 7;
		public const int WNDRET_BOX_RIGHT = 8;
		public const int WNDRET_BOX_BOTTOM = 9;
		public const int WNDRET_BOX_WIDTH = 10;
		public const int WNDRET_BOX_HEIGHT = 11;
		public const int WNDRET_NUM = 12;

		// The columns of a recipe list: price and taste, season, elements.
		public const int SCROLLTABLE_TAB_0 = 0;
		public const int SCROLLTABLE_TAB_1 = 1;
		public const int SCROLLTABLE_TAB_2 = 2;

		protected AppData apdat_;
		protected Canvas canvas_;
		protected FormManager formMan_;
		protected surface.GameView view_;
		protected surface.PadView pad_;

		/// <summary>The window this form opened and waits on; it reads the answer from
		/// dialog_.result_ once the window has closed.</summary>
		public SubForm dialog_;

		/// <summary>The answer this form leaves for the form that opened it; -1 while none.</summary>
		public int result_ = -1;

		public MyFormBase(int id) : base(id)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			view_ = surface.GameView.GetInstance();
			pad_ = surface.PadView.GetInstance();
		}

		/// <summary>The application, for the screen orientation.</summary>
		protected IApplication app_
		{
			get { return IApplication.GetCurrentApp(); }
		}

		/// <summary>Whether this form is on top of the stack, the one the keys go to.</summary>
		public bool Active()
		{
			return formMan_.GetTopForm() == this;
		}

		/// <summary>Whether this form is a main screen, one the game can go on with while it is in
		/// the stack; windows over it answer false.</summary>
		public virtual bool CheckMainWindow()
		{
			return true;
		}

		/// <summary>Opens form directly above this one. Answers true: this form goes on.</summary>
		public bool Push(FormBase form)
		{
			formMan_.Push(this, form);
			return true;
		}

		/// <summary>Opens a message with a single button; its answer is not waited on.</summary>
		public bool Push(string text)
		{
			return Push(SubForm.MakeDialog(text));
		}

		/// <summary>Opens a question with the tab-separated buttons as dialog_; the answer is the
		/// index of the button chosen, read from dialog_.result_ when it has closed.</summary>
		public bool Push(string text, string buttons)
		{
			dialog_ = SubForm.MakeDialog(text, buttons);
			return Push(dialog_);
		}

		/// <summary>Closes this form. Answers false when no main screen is left to go on with.</summary>
		public bool Pop()
		{
			formMan_.Pop(this);
			for (int i = 0; i < formMan_.GetFormsNum(); i++)
			{
				FormBase form = formMan_.GetForm(i);
				MyFormBase myForm = form as MyFormBase;
				if (myForm == null || myForm.CheckMainWindow())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Closes this form leaving result as its answer.</summary>
		public bool Pop(int result)
		{
			result_ = result;
			return Pop();
		}

		public void SetSoftLabel(string left, string right)
		{
			canvas_.SetSoftLabel(left, right);
		}

		/// <summary>The last two are the labels of a touch pad's own buttons, which this screen does
		/// not have (every caller passes null); the soft keys get the first two.</summary>
		public void SetSoftLabel(string left, string right, string padLeft, string padRight)
		{
			SetSoftLabel(left, right);
		}

		/// <summary>A command of a window: the text with its highlight and, when cursor, the
		/// cursor after it. Answers the area it covers as {x, y, w, h}.</summary>
		public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor)
		{
			return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, GetLoopCounter());
		}

		/// <summary>The frame count the cursor of a command animates by.</summary>
		protected virtual int GetLoopCounter()
		{
			return 0;
		}

		public int GetGameWidth()
		{
			return view_.GetGameWidth();
		}

		public int GetGameHeight()
		{
			return view_.GetGameHeight();
		}

		/// <summary>Whether the game runs in Japanese, the language its texts are written in.</summary>
		public static bool Jp()
		{
			return Language.Japanese();
		}

		/// <summary>The text in the current language.</summary>
		public static string LT(string text)
		{
			return Language.LT(text);
		}

		/// <summary>The text in the current language with &lt;n&gt; replaced by the n-th of the
		/// tab-separated arguments.</summary>
		public static string LT(string text, object args)
		{
			return Language.LT(text, args);
		}

		/// <summary>A font spec "size,x,y" (x and y an offset such as "+1"), for the draw calls that
		/// take one; returned as it is.</summary>
		public static string LF(string spec)
		{
			return spec;
		}

		/// <summary>The number with a comma every three digits.</summary>
		public static string Comma(long value)
		{
			return AppData.CommaSeparate(value);
		}

		/// <summary>Money as shown: yen with the yen mark, or, when the currency setting
		/// (sysSave_.ints[17]) is 1, dollars at 100 yen to the dollar.</summary>
		public static string YEN(long value)
		{
			AppData apdat = AppData.GetInstance();
			if (apdat.sysSave_.ints[17] == 1)
			{
				return YEN("$", value / 100);
			}
			return YEN("\\", value);
		}

		/// <summary>The amount after the given currency mark, as it is.</summary>
		public static string YEN(string mark, long value)
		{
			if (value < 0)
			{
				return "-" + mark + Comma(-value);
			}
			return mark + Comma(value);
		}

		/// <summary>The value right-aligned in a field of width characters.</summary>
		public static string Format(long value, int width)
		{
			return Format(value.ToString(), width);
		}

		public static string Format(string text, int width)
		{
			return StringUtil.FormatString(text, width);
		}

		/// <summary>A touch value: the kind in the upper 16 bits, the value in the lower.</summary>
		public static int Tv(int type, int value)
		{
			return type | (value & 0xFFFF);
		}
	}
}
