// Unity stand-in (namespace UnityEngine): the frame-rate settings the game sets (the host runs frames
// one after another and reads none of them), and Mathf.Abs.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Application
	{
		public static int targetFrameRate;
	}

	public static class Mathf
	{
		public static int Abs(int value) { return value < 0 ? -value : value; }
	}
}
