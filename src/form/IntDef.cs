namespace form
{
	/// <summary>Named numbers of the shop screen's drawing: chip models and their layers, the depth
	/// lists the objects of a frame are sorted in, the fade and the contest state.</summary>
	public static class IntDef
	{
		/// <summary>No model: a cell without ground or building.</summary>
		public const int CHIPMODEL_ID_NONE = -1;
		/// <summary>The model whose corner frames (below) blend with the darkness of the cells
		/// beside them; its frames 0, 1, 6, 7, 8 and 11 are the ones the static pass leaves to the
		/// front pass (MakeStaticsZMapChips).</summary>
		public const int CHIPMODEL_ID_WATER = 6;
		/// <summary>A model drawn only where it covers the front clip. Which model of the tables
		/// that is the code does not show, so this id is kept outside them.</summary>
		public const int CHIPMODEL_ID_FORE = -2;

		// The corner frames of CHIPMODEL_ID_WATER, named row then column.
		public const int CHIPMODEL_FRAME_WATER00 = 0;
		public const int CHIPMODEL_FRAME_WATER01 = 1;
		public const int CHIPMODEL_FRAME_WATER10 = 2;
		public const int CHIPMODEL_FRAME_WATER11 = 3;

		// A depth layer of a chip model is {layer, priority}: the layer is the sprite range
		// drawn, the priority is added to the cell's depth.
		public const int CHIPMODEL_LAYER_IDX_LAYER = 0;
		public const int CHIPMODEL_LAYER_IDX_PRIORITY = 1;
		/// <summary>Priorities at or below this mark a layer drawn in front of the rest.</summary>
		public const int CHIPMODEL_PRIORITY_FRONT = -1000;

		// Sprite ranges of a layer value: the first sprite in the upper 16 bits, the end (not
		// drawn) in the lower 16 (AppData.DrawZSortObjects). TERRAIN<sprite><pair>: pair 0 is
		// sprite 0, pair 1 is sprite 1.
		public const int CHIPMODEL_LAYER_TERRAIN00 = 0 << 16;
		public const int CHIPMODEL_LAYER_TERRAIN10 = 1;
		public const int CHIPMODEL_LAYER_TERRAIN11 = 1 << 16;
		public const int CHIPMODEL_LAYER_TERRAIN21 = 2;

		/// <summary>The kind of a sorted object that draws a chip model's sprite.</summary>
		public const int GAMEOBJ_TYPE_CHIP = 2;

		// The depth lists: bit i of a list mask selects list i (AppData.gameObjects_).
		public const int ZLISTID_BIT0 = 1;
		public const int ZLISTID_MAX = 4;

		/// <summary>fadeType_ of a fade out to black; any other type (not -1) fades back in.</summary>
		public const int FADE_TO_BLACK = 1;
		/// <summary>Frames a fade takes.</summary>
		public const int FADE_COUNT = 10;

		/// <summary>GameForm.state_ while a contest is shown.</summary>
		public const int GAMESTATE_CONTEST_ID = 7;
	}
}
