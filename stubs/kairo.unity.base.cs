// Replacement for the framework's menu key masks (kairo.unity.@base.CP). Each is a direction or
// select key together with the digit key that stands for it (2 up, 8 down, 4 left, 6 right,
// 5 confirm), as bit masks of the key state Canvas reports.
using kairo.unity.ui;

namespace kairo.unity.@base
{
	public static class CP
	{
		public const int MN_UP = Canvas.NKEY_U | (1 << 2);
		public const int MN_DOWN = Canvas.NKEY_D | (1 << 8);
		public const int MN_LEFT = Canvas.NKEY_L | (1 << 4);
		public const int MN_RIGHT = Canvas.NKEY_R | (1 << 6);
		public const int MN_CONFIRM = Canvas.NKEY_B | (1 << 5);
	}
}
