// Replacement for the framework's plane-geometry helpers (kairo.unity.math.KairoMath).
namespace kairo.unity.math
{
	public static class KairoMath
	{
		/// <summary>Whether (px, py) lies in the rectangle: left and top inclusive, right and bottom
		/// exclusive.</summary>
		public static bool CheckHitPointRect(float px, float py, float left, float top, float width, float height)
		{
			return px >= left && px < left + width && py >= top && py < top + height;
		}

		/// <summary>Whether two rectangles, each given as x, y, width, height, overlap.</summary>
		public static bool CheckHitRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}

		/// <summary>The dot product of the vectors from (x0, y0) to (x1, y1) and from (x0, y0) to
		/// (x2, y2): negative when the two points lie on opposite sides of (x0, y0) (an angle over
		/// 90 degrees there).</summary>
		public static int DotProduct(int x0, int y0, int x1, int y1, int x2, int y2)
		{
			return (x1 - x0) * (x2 - x0) + (y1 - y0) * (y2 - y0);
		}

		/// <summary>Which side of the line through (x1, y1) and (x2, y2) the point (px, py) lies on:
		/// 1 or -1 for the two sides (the sign of the cross product), 0 on the line.</summary>
		public static int GetLineSide(int px, int py, int x1, int y1, int x2, int y2)
		{
			long cross = (long)(x2 - x1) * (py - y1) - (long)(y2 - y1) * (px - x1);
			return cross > 0 ? 1 : (cross < 0 ? -1 : 0);
		}
	}
}
