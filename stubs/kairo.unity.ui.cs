// Stand-in for the framework's screen classes (kairo.unity.ui): Canvas keeps the key state the host
// presses and the two soft-key labels; Graphics is a renderer stand-in that draws nothing and keeps the
// text each frame draws; Dialog is the system dialog, which the host prints.
using System;
using System.Collections.Generic;

namespace kairo.unity.ui
{
	/// <summary>Key state by bit: 0-9 the digits, 10 '*', 11 '#', 16 left, 17 up, 18 right, 19 down,
	/// 20 select, 21 soft1, 22 soft2.</summary>
	public class Canvas
	{
		public const int NKEY_L = 1 << 16;
		public const int NKEY_U = 1 << 17;
		public const int NKEY_R = 1 << 18;
		public const int NKEY_D = 1 << 19;
		public const int NKEY_B = 1 << 20;
		private const int REPEAT_DELAY = 8;
		private const int REPEAT_INTERVAL = 2;

		private static Canvas instance_;
		private int keys_, nextKeys_, lastKeys_;
		private int holdFrames_;
		private string softLabelL_ = "", softLabelR_ = "";
		public object display_;
		public int background_;
		public static string lastUrl_;

		public static Canvas GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Canvas();
			}
			return instance_;
		}

		/// <summary>Takes the keys pressed for the coming frame.</summary>
		public void BeginFrame()
		{
			lastKeys_ = keys_;
			keys_ = nextKeys_;
			holdFrames_ = keys_ != 0 && keys_ == lastKeys_ ? holdFrames_ + 1 : 0;
		}

		/// <summary>Holds the keys for the next frame (the host's typed key).</summary>
		public void SetNextKeys(int keys) { nextKeys_ = keys; }

		public void KeyDown(int key, bool down)
		{
			keys_ = down ? keys_ | key : keys_ & ~key;
		}

		public int GetKeypadState() { return keys_; }
		public bool CheckKeyState(int key) { return (keys_ & key) != 0; }
		public bool CheckKeyPulse(int key) { return (keys_ & ~lastKeys_ & key) != 0; }

		public bool CheckKeyRepeat(int key)
		{
			if (CheckKeyPulse(key))
			{
				return true;
			}
			return CheckKeyState(key) && holdFrames_ >= REPEAT_DELAY && (holdFrames_ - REPEAT_DELAY) % REPEAT_INTERVAL == 0;
		}

		public void SetSoftLabel(string left, string right)
		{
			softLabelL_ = left ?? "";
			softLabelR_ = right ?? "";
		}
		public string GetSoftLabelL() { return softLabelL_; }
		public string GetSoftLabelR() { return softLabelR_; }
		public void SetBackground(int color) { background_ = color; }
		public void SetDisplayCurrent(object display) { display_ = display; }
		/// <summary>No browser here: the address is only kept.</summary>
		public static void OpenBrowser(string url) { lastUrl_ = url; }
	}

	/// <summary>Renderer stand-in: keeps the text each frame draws, in draw order.</summary>
	public class Graphics
	{
		private static Graphics instance_;
		private readonly List<string> texts_ = new List<string>();
		private int color_;
		private int originX_, originY_;

		public static Graphics GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Graphics();
			}
			return instance_;
		}

		public void BeginFrame() { texts_.Clear(); }
		public List<string> GetTexts() { return texts_; }

		public static int GetColorOfRGB(int r, int g, int b) { return (r << 16) | (g << 8) | b; }
		public void SetColor(int color) { color_ = color; }
		public int GetColor() { return color_; }
		public void SetOrigin(int x, int y) { originX_ = x; originY_ = y; }
		public int GetOriginX() { return originX_; }
		public int GetOriginY() { return originY_; }
		public void DrawString(string text, int x, int y) { texts_.Add(text); }
		public void DrawString(string text, int x, int y, int anchor) { texts_.Add(text); }
	}

	/// <summary>The system's message box; the host prints it.</summary>
	public class Dialog
	{
		public static readonly List<string> shown_ = new List<string>();
		private string title_;
		private string text_ = "";

		public Dialog(int type, string title) { title_ = title; }
		public void SetText(string text) { text_ = text; }
		public void Show() { shown_.Add(title_ + ": " + text_); }
	}

	public class TouchEvent
	{
	}
}
