// Stand-in for the framework's touch classes (kairo.unity.ui): the touch areas the forms register
// while drawing (surface.GameView.AddTouch), their options, and the event a touch on one sends to
// the top form.
using System.Collections.Generic;

namespace kairo.unity.ui
{
	/// <summary>A touch on an area, sent to the top form's OnTouchEvent.</summary>
	public class TouchEvent
	{
		public const int DOWN = 1;
		public const int MOVE = 2;
		public const int UP = 3;
		/// <summary>Down and up again on the same area.</summary>
		public const int CLICK = 5;

		public int type;
		public TouchComponent component;

		public TouchEvent(int type, TouchComponent component)
		{
			this.type = type;
			this.component = component;
		}
	}

	/// <summary>A touch area. id tells what it is; value is what a touch sets: its upper 16 bits
	/// name a value of the form (1 a key, whose bit number is in the lower bits; 2 and up are the
	/// form's own, see FormBase.SetTouchValue), the lower 16 bits are the value itself. A value under
	/// 0x10000 other than 0 is a key's bit number.</summary>
	public class TouchComponent
	{
		public int id;
		public int value;
		/// <summary>Where the area was drawn on the screen (its top-left corner).</summary>
		public int paintX, paintY;
		internal readonly float left_, top_, right_, bottom_;
		internal readonly bool whole_;
		internal readonly TouchOption option_;
		internal readonly object form_;

		internal TouchComponent(int id, int value, float left, float top, float right, float bottom, bool whole, TouchOption option, object form)
		{
			this.id = id;
			this.value = value;
			paintX = (int)left;
			paintY = (int)top;
			left_ = left;
			top_ = top;
			right_ = right;
			bottom_ = bottom;
			whole_ = whole;
			option_ = option;
			form_ = form;
		}

		internal bool Contains(int x, int y, bool margins)
		{
			if (whole_)
			{
				return true;
			}
			int[] margin = option_ != null && margins ? option_.margin_ : new int[4];
			return x >= left_ - margin[0] && x < right_ + margin[1] && y >= top_ - margin[2] && y < bottom_ + margin[3];
		}
	}

	/// <summary>A touch effect the view shows at a component; vx_ is its horizontal speed.</summary>
	public class TouchEffect
	{
		public float vx_;
	}

	/// <summary>How a touch area behaves. Flags: 2 is a background area, hit only where no other area
	/// of the form is. Margins widen the area: left, right, top, bottom.</summary>
	public class TouchOption
	{
		public const int FLAG_BACKGROUND = 2;

		internal int flags_;
		internal int[] margin_ = new int[4];
		internal readonly List<int> values_ = new List<int>();
		internal int[] params_;
		internal int[] drag_;

		public static TouchOption Create()
		{
			return new TouchOption();
		}

		public static TouchOption Create(int flags)
		{
			TouchOption option = new TouchOption();
			option.flags_ = flags;
			return option;
		}

		/// <summary>Numbers the form's handler reads (a scroll bar's count, rows shown and value type).</summary>
		public static TouchOption Create(int[] parameters)
		{
			TouchOption option = new TouchOption();
			option.params_ = parameters;
			return option;
		}

		/// <summary>A dragged area: its steps across and down.</summary>
		public static TouchOption Drag(int stepX, int stepY)
		{
			TouchOption option = new TouchOption();
			option.drag_ = new int[] { stepX, stepY };
			return option;
		}

		/// <summary>A slider: the track (screen x, y, width, height), its number of steps and the
		/// first step's value.</summary>
		public static TouchOption Drag(int x, int y, int width, int height, int steps, int first)
		{
			TouchOption option = new TouchOption();
			option.drag_ = new int[] { x, y, width, height, steps, first };
			return option;
		}

		public TouchOption Flag(int flags)
		{
			flags_ |= flags;
			return this;
		}

		/// <summary>More values a touch sets, after the area's own.</summary>
		public TouchOption ExtendValues(int value)
		{
			values_.Add(value);
			return this;
		}

		public TouchOption Margin(int left, int right, int top, int bottom)
		{
			margin_ = new int[] { left, right, top, bottom };
			return this;
		}
	}
}
