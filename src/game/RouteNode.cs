/*
 * Holds one grid cell's state for a route search: two costs that start at int.MaxValue, sbyte
 * coordinates of the cell and of the cell it was reached from (-1 for none), and combinable FLAG_*
 * bits.
 */
using util = kairo.unity.util;

using java.util;
using java.lang;

using data;
using form;
using main;

using kairo.unity.util;

namespace game
{
	public class RouteNode
	{
		public const sbyte FLAG_FIX = 1;

		public const sbyte FLAG_QUEUE = 2;

		public const sbyte FLAG_GOAL = 4;

		public const sbyte FLAG_LAST_GOAL = 8;

		public const sbyte FLAG_NEIGHBOR = 16;

		public int cost_;

		public int hcost_;

		public sbyte x_;

		public sbyte y_;

		public sbyte fromX_;

		public sbyte fromY_;

		public sbyte flag_;

		public RouteNode(int x, int y)
		{
			cost_ = int.MaxValue;
			hcost_ = int.MaxValue;
			x_ = (sbyte)x;
			y_ = (sbyte)y;
			fromX_ = -1;
			fromY_ = -1;
			flag_ = 0;
		}
	}
}
