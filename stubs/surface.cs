// Replacement for the framework's game view (surface.GameView): where the game's screen stands in the
// window and at what scale (the host shows the game at its own size, at 100%), and the touch areas
// the forms register while drawing. A tap (the host's `tap X Y`) hits the topmost area the top form
// registered in the last drawn frame; at the next frame's form update that form gets a DOWN, an UP
// and a CLICK TouchEvent, and what its OnTouchEvent leaves to the view (by answering true to the
// click) is done as the area's values say: see Apply. PadView is the on-screen key pad, which the host
// does not show.
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.ui;

namespace surface
{
	public class GameView
	{
		/// <summary>Areas whose click, after setting their values, confirms (presses select).</summary>
		private static readonly int[] CONFIRM_IDS = { 2, 3, 8, 9 };
		/// <summary>List rows: a click selects the row, a click on the selected row confirms.</summary>
		private static readonly int[] ROW_IDS = { 10, 11 };

		private static GameView instance_;
		/// <summary>The form being drawn, which owns the areas registered meanwhile.</summary>
		internal static FormBase drawingForm_;
		private readonly List<TouchComponent> components_ = new List<TouchComponent>();
		private readonly List<int[]> taps_ = new List<int[]>();
		private readonly List<TouchComponent> tapped_ = new List<TouchComponent>();
		private readonly List<int> firstTouchIds_ = new List<int>();
		public int lastTouchX, lastTouchY;
		public long notesEffect_;

		public static GameView GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new GameView();
			}
			return instance_;
		}

		public int GetX() { return 0; }
		public int GetY() { return 0; }
		/// <summary>The scale in percent.</summary>
		public float GetScaleRatio() { return 100f; }

		/// <summary>The game's screen: the size the application set for its view.</summary>
		public int GetGameWidth() { return IApplication.GetCurrentApp().viewWidth_; }
		public int GetGameHeight() { return IApplication.GetCurrentApp().viewHeight_; }
		/// <summary>The host has no soft keys at the sides of the screen.</summary>
		public int GetSideSoftWidth() { return 0; }

		/// <summary>A whole-screen area.</summary>
		public static void AddTouch(int id)
		{
			AddTouch(id, 0, null);
		}

		public static void AddTouch(int id, TouchOption option)
		{
			AddTouch(id, 0, option);
		}

		public static void AddTouch(int id, int value, TouchOption option)
		{
			GetInstance().Add(new TouchComponent(id, value, 0, 0, 0, 0, true, option, drawingForm_));
		}

		/// <summary>An area at x, y, width, height in g's origin.</summary>
		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height)
		{
			AddTouch(g, id, x, y, width, height, 0, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height, int value)
		{
			AddTouch(g, id, x, y, width, height, value, null);
		}

		/// <summary>The part of the area inside g's clip takes touches.</summary>
		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			float left = g.ScreenX(x), top = g.ScreenY(y);
			float right = g.ScreenX(x + width), bottom = g.ScreenY(y + height);
			float[] clip = g.GetClip();
			if (clip != null)
			{
				left = System.Math.Max(left, clip[0]);
				top = System.Math.Max(top, clip[1]);
				right = System.Math.Min(right, clip[0] + clip[2]);
				bottom = System.Math.Min(bottom, clip[1] + clip[3]);
			}
			GetInstance().Add(new TouchComponent(id, value, left, top, right, bottom, false, option, drawingForm_));
		}

		/// <summary>The area of a sprite frame drawn at x, y.</summary>
		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value)
		{
			AddTouch(g, id, x, y, seb, frame, value, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value, TouchOption option)
		{
			short[] rect = seb.GetBoundingRect(frame);
			AddTouch(g, id, x + rect[0], y + rect[1], rect[2], rect[3], value, option);
		}

		private void Add(TouchComponent component)
		{
			components_.Add(component);
		}

		/// <summary>A new frame is drawn: the areas of the last one go.</summary>
		public void BeginFrame()
		{
			ClearTouchComponent();
		}

		/// <summary>Forgets the areas registered so far, so touches hit none until they are drawn again.</summary>
		public void ClearTouchComponent()
		{
			components_.Clear();
		}

		/// <summary>The area of the last drawn frame with this id and value; null when there is none.</summary>
		public TouchComponent GetComponent(int id, int value)
		{
			foreach (TouchComponent component in components_)
			{
				if (component.id == id && component.value == value)
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>An effect shown at a component; nothing is drawn here.</summary>
		public TouchEffect AddEffect(int type, int x, int y, int direction, TouchComponent component)
		{
			return new TouchEffect();
		}

		/// <summary>Whether this frame's touches began on an area with this id.</summary>
		public bool CheckFirstTouch(int id)
		{
			return firstTouchIds_.Contains(id);
		}

		/// <summary>A touch at game coordinates, for the top form at the next frame; false when it hits
		/// no area of that form.</summary>
		public bool Tap(int x, int y)
		{
			// An area hit itself goes before one hit only in its margins.
			TouchComponent hit = Find(x, y, false, false) ?? Find(x, y, false, true) ?? Find(x, y, true, false) ?? Find(x, y, true, true);
			if (hit == null)
			{
				return false;
			}
			taps_.Add(new int[] { x, y });
			tapped_.Add(hit);
			return true;
		}

		/// <summary>The topmost area of the top form at x, y, among the background areas or the others,
		/// with or without their margins.</summary>
		private TouchComponent Find(int x, int y, bool background, bool margins)
		{
			IApplication app = IApplication.GetCurrentApp();
			FormBase top = app != null ? app.GetFormManager().GetTopForm() : null;
			for (int i = components_.Count - 1; i >= 0; i--)
			{
				TouchComponent component = components_[i];
				bool back = component.option_ != null && (component.option_.flags_ & TouchOption.FLAG_BACKGROUND) != 0;
				if (back == background && (component.form_ == null || component.form_ == top) && component.Contains(x, y, margins))
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>Sends the touches since the last frame to the form; the form manager calls it
		/// before the form's update, so keys a touch presses count in that update.</summary>
		public void DeliverTouches(FormBase form)
		{
			firstTouchIds_.Clear();
			for (int i = 0; i < tapped_.Count && form != null; i++)
			{
				TouchComponent component = tapped_[i];
				lastTouchX = taps_[i][0];
				lastTouchY = taps_[i][1];
				firstTouchIds_.Add(component.id);
				form.OnTouchEvent(new TouchEvent(TouchEvent.DOWN, component));
				form.OnTouchEvent(new TouchEvent(TouchEvent.UP, component));
				if (form.OnTouchEvent(new TouchEvent(TouchEvent.CLICK, component)))
				{
					Apply(form, component);
				}
			}
			taps_.Clear();
			tapped_.Clear();
		}

		/// <summary>The step of a slider (TouchOption.Drag's track) under the touch.</summary>
		private int SliderStep(int[] slider)
		{
			int step = (lastTouchX - slider[0]) * slider[4] / System.Math.Max(slider[2], 1);
			return slider[5] + System.Math.Max(0, System.Math.Min(slider[4] - 1, step));
		}

		/// <summary>The scroll value of a scroll strip (TouchOption.Create's {count, rows shown,
		/// value type}) at the height touched: its top the first, its bottom the last.</summary>
		private int StripStep(TouchComponent component, int[] strip)
		{
			int positions = System.Math.Max(strip[0] - strip[1], 0) + 1;
			int step = (int)((lastTouchY - component.top_) * positions / System.Math.Max(component.bottom_ - component.top_, 1));
			return System.Math.Max(0, System.Math.Min(positions - 1, step));
		}

		/// <summary>A click the form left to the view: each value of the area (its own, then its
		/// option's) is set, a key value pressing its key (for this frame) and a form value going to
		/// the form's SetTouchValue (a slider's or a scroll strip's own value as the step tapped);
		/// then a confirming area presses select, and so does a list row that was already the one
		/// selected.</summary>
		private void Apply(FormBase form, TouchComponent component)
		{
			Canvas canvas = Canvas.GetInstance();
			bool rowAgain = System.Array.IndexOf(ROW_IDS, component.id) >= 0
				&& form.GetTouchValue(component.value, 0) == (short)component.value;
			List<int> values = new List<int>();
			values.Add(component.value);
			if (component.option_ != null)
			{
				values.AddRange(component.option_.values_);
			}
			foreach (int value in values)
			{
				int kind = (int)((uint)value >> 16);
				if (kind == 0 && value > 0 && value < 32)
				{
					canvas.KeyDown(1 << value, true);
				}
				else if (kind == 1)
				{
					canvas.KeyDown(1 << (value & 0xFFFF), true);
				}
				else if (kind > 1)
				{
					int[] slider = value == component.value && component.option_ != null ? component.option_.drag_ : null;
					int[] strip = value == component.value && component.option_ != null ? component.option_.params_ : null;
					form.SetTouchValue(value, slider != null && slider.Length == 6 ? SliderStep(slider)
						: strip != null && strip.Length == 3 ? StripStep(component, strip) : (short)value);
				}
			}
			if (System.Array.IndexOf(CONFIRM_IDS, component.id) >= 0 || rowAgain)
			{
				canvas.KeyDown(Canvas.NKEY_B, true);
			}
		}
	}

	/// <summary>The on-screen key pad. The host takes keys from its input and shows no pad: mode 0.
	/// (Mode 2 is a pad over the bottom of the game's screen.)</summary>
	public class PadView
	{
		private static PadView instance_;

		public static PadView GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new PadView();
			}
			return instance_;
		}

		public int GetMode() { return 0; }
		/// <summary>The scale in percent.</summary>
		public float GetScaleRatio() { return 100f; }
	}
}
