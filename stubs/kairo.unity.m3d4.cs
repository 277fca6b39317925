// Replacement for the framework's float helpers (kairo.unity.m3d4.util3d.FastMath). Angles are in
// degrees, as the callers pass them.
using System;

namespace kairo.unity.m3d4.util3d
{
	public static class FastMath
	{
		public static float Abs(float a) { return a < 0f ? -a : a; }
		public static float Sqrt(float a) { return (float)Math.Sqrt(a); }
		public static float Sin(float degrees) { return (float)Math.Sin(degrees * Math.PI / 180d); }
		public static float Cos(float degrees) { return (float)Math.Cos(degrees * Math.PI / 180d); }

		/// <summary>The float's own IEEE 754 bits as an int (as Java's Float.floatToRawIntBits):
		/// negative exactly when the sign bit is set.</summary>
		public static int FloatToInnerInt(float a) { return BitConverter.SingleToInt32Bits(a); }
	}
}
