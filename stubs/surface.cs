// Replacement for the framework's game view (surface.GameView): where the game's screen stands in the
// window and at what scale. The host shows the game at its own size, at 100%.
namespace surface
{
	public class GameView
	{
		private static GameView instance_;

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

		/// <summary>A touch at game coordinates, handed to the form whose touch area it hits.</summary>
		public bool Tap(int x, int y) { return false; }
	}
}
