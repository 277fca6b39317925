// Replacement for the framework's tweening helper (kairo.unity.graph.Graph).
using System;

namespace kairo.unity.graph
{
	public static class Graph
	{
		public static int Easing(int from, int to, int frames, int frame)
		{
			return Easing(from, to, frames, frame, 0);
		}

		/// <summary>The value going from `from` to `to` over `frames` frames, at `frame` (held at
		/// `from` before 0 and at `to` from `frames` on). curve runs from -100 to 100: 0 moves evenly,
		/// a positive curve starts fast and slows down (ease-out; 100 is a full quadratic), a
		/// negative one starts slow and speeds up (ease-in).</summary>
		public static int Easing(int from, int to, int frames, int frame, int curve)
		{
			if (frame <= 0)
			{
				return frames <= 0 ? to : from;
			}
			if (frame >= frames)
			{
				return to;
			}
			double r = (double)frame / frames;
			double p = Math.Max(-100, Math.Min(100, curve)) / 100d;
			if (p > 0)
			{
				r = r * (1 - p) + (1 - (1 - r) * (1 - r)) * p;
			}
			else if (p < 0)
			{
				r = r * (1 + p) + r * r * -p;
			}
			return from + (int)Math.Round((to - from) * r, MidpointRounding.AwayFromZero);
		}
	}
}
