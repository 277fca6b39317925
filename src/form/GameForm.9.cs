using System;
using kairo.unity.ui;
using kairo.unity.util;
using game;
using main;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>Height of the top bar; the map is shown below it.</summary>
		public const int VIEW_Y = 24;
		/// <summary>dialog_.dialogId_ of the talk that ends the trial version; also the factor a
		/// lane entry of buildMapLane_ packs its model id with (model * 100 + frame).</summary>
		public const int DLGID_TESTLIMIT = 100;
		// The zoom in percent: the map is never drawn larger than its pixels.
		private const int SCALE_MIN = 50;
		private const int SCALE_MAX = 100;

		/// <summary>The soft keys of each state_ as {left, right} indexes into AppData.softLabels_;
		/// a null row leaves the labels as they are. 0 the shop, 1 build, 2 lane build, 3
		/// demolish, 4 move, 5 the cursor flies to a target, 6 the lot grows, 7 a contest.</summary>
		private static readonly int[][] softLabels_ = {
			new int[]{3, 0},
			new int[]{0, 2},
			new int[]{0, 2},
			new int[]{0, 2},
			new int[]{0, 2},
			null,
			new int[]{0, 0},
			new int[]{0, 0},
		};

		/// <summary>Neighbours, frontmost first, whose raised top may cover the cursor's cell.</summary>
		private static readonly int[][] getCurCellLocation_check = {
			new int[]{1, 1},
			new int[]{1, 0},
			new int[]{0, 1},
		};

		/// <summary>The static part of the shop drawn once into an image of the view's size;
		/// drawn under the moving part each frame.</summary>
		public class Offscreen
		{
			public Image Image;

			public void Dispose()
			{
				if (Image != null)
				{
					Image.Dispose();
					Image = null;
				}
			}
		}

		/// <summary>A camera motion in map units: x across, z down the map (y is carried along
		/// unused, the map being flat).</summary>
		public class CameraVector
		{
			private float x_;
			private float y_;
			private float z_;

			public float GetX()
			{
				return x_;
			}

			public float GetY()
			{
				return y_;
			}

			public float GetZ()
			{
				return z_;
			}

			public void Set(float x, float y, float z)
			{
				x_ = x;
				y_ = y;
				z_ = z;
			}

			public void SetX(float x)
			{
				x_ = x;
			}

			public void SetZ(float z)
			{
				z_ = z;
			}

			public void Add(float x, float y, float z)
			{
				x_ += x;
				y_ += y;
				z_ += z;
			}

			public void Add(CameraVector v)
			{
				Add(v.x_, v.y_, v.z_);
			}
		}

		// The view below the top bar, in screen pixels.
		public int VIEW_W;
		public int VIEW_H;

		public int state_;
		public int frame_;
		public int loopCounter_;
		public int seasonFrame_;
		public bool sceneMode_;
		public bool autoSave_;
		public int errLine_;
		public int errFunc_ = -1;

		// Camera: the map point at the top left of the view, and the zoom in percent.
		public int camX_;
		public int camY_;
		public int scale_ = 100;
		public CameraVector touchCameraSpeed_ = new CameraVector();
		public CameraVector touchCameraDecimal_ = new CameraVector();
		public bool touchCursorRevision_;

		// Cursor keys.
		public long lastKeyTime_;
		public long diffKeyTime_;
		public float cursorAccel_ = 1f;
		public int cursorPressCnt_;
		public int cursorHideWait_;

		// Focus: the person or dish under the cursor.
		public Human focus_;
		public Sushi focusSushi_;
		public int focusWait_;
		public bool trackingFocus_;

		// The cursor flying to a person or a cell (state 5).
		public Human catchHuman_;
		public MapChip catchMapChip_;
		public int catchFrame_;
		public int catchStartCursorX_;
		public int catchStartCursorY_;
		public bool hammerExplain_;

		// Build, lane build, demolish and move (states 1 to 4).
		public int buildNo_ = -1;
		public int buildFrame_;
		public bool buildRotate_;
		public int[][] buildPerInfo_;
		public bool[][] buildPermissions_;
		public bool[][] buildAreaPermissions_;
		public int[][] buildMapLane_;
		public int[][] buildMapGround_;
		public int buildRoadStartX_ = -1;
		public int buildRoadStartY_ = -1;
		public int buildLaneLastXi_ = -1;
		public int buildLaneLastYi_ = -1;
		public int destructRoadModel_ = -1;
		public int replaceFromX_ = -1;
		public int replaceFromY_ = -1;
		public int constructBlinkWait_;
		public int buildEffectWait_;
		public int buildEffectX_;
		public int buildEffectY_;
		public int buildTouchFrame_;
		public bool isBuildTrack_;
		public bool touchBuildDrag_;
		public int touchBuildDragFrame_;

		// The lot growing (state 6).
		public MapChip expandLotChip_;
		public int[] expandLotArea_;
		public int[] expandLotCam_;

		// Fade: -1 none, IntDef.FADE_TO_BLACK out, otherwise in; the state to enter after it.
		public int fadeType_ = -1;
		public int fadeFrame_;
		public int fadeState_;

		// The top bar as last drawn into the offscreen.
		public Offscreen offGameScreen_;
		public int offYear_ = -1;
		public int offMonth_ = -1;
		public int offMinute_ = -1;
		public int offSeason_ = -1;
		public long offMoney_ = -1;
		public int popularityAdd_;
		public int popularityFrame_ = -1;

		// Contest (state 7).
		public int contestMode_;
		public int contestTask_;
		public int contestFrame_;
		public int[] contestChara_;
		public int[] contestScore_;
		public int[] contestRank_;
		public int[] contestDisplay_;
		public Recipe[] contestRecipe_;
		public int[][] contestPos_;
		public int[][] contestJudgeFace_;
		public int[][] contestJudgeScore_;
		public string[][] contestJudgeComment_;
		public int[][] contestJudgTask_;
		public FastVector[] contestCharaTask_;
		public int contestJudgNo_;
		public int contestWinner_;
		public TextLayout contestMsgLay_;
		public int contestMsgChara_ = -1;
		public int contestMsgFace_;
		public int contestMsgTime_;
		public FastVector confettis_;

		/// <summary>The scene's queued commands ({kind, ...}; see AddCommandWait).</summary>
		public FastVector script_ = new FastVector();
		/// <summary>Lane positions held still for one step: {chain, lane, position}.</summary>
		public FastVector lock_ = new FastVector();
		public int recipeImageCounter_;
		public int[] recipePriceBuf_;
		public Human[] tmpHumans_ = new Human[10];
		public int tmpHumanCount_;

		// Buffers reused from call to call.
		public int[] i4_ = new int[4];
		public int[] appearCustomer_list;
		public int[] getBuildRoadRect_tmp = new int[4];
		public int[] getCurCellLocation_tmp = new int[2];
		public Map.EntryPoint[] getEntryPoint_tmp = new Map.EntryPoint[Map.ENTRY_POINT.Length];
		public int[] updateOffscreenTopBar_tmp = new int[2];
		public int[] updateRollLane_moveLaneIndices = new int[10];
		public int[] updateRollLane_moveSushiIndices = new int[10];
		public Sushi[] updateRollLane_moveSushi = new Sushi[0];
		public Sushi[] updateRollLane_changeSushi = new Sushi[10];
		public int[] updateRollLane_changeLane = new int[10];

		public GameForm() : base(2)
		{
			throw new NotImplementedException("GameForm: the shop screen runs frame by frame");
		}

		public override bool Init()
		{
			throw new NotImplementedException("GameForm: the shop screen runs frame by frame");
		}

		public override bool Update()
		{
			throw new NotImplementedException("GameForm: the shop screen runs frame by frame");
		}

		private static bool Check(int bits, int flag)
		{
			return (bits & flag) != 0;
		}

		/// <summary>Drops the static layer; it is drawn anew for the next frame.</summary>
		public void ResetOffscreen()
		{
			if (offGameScreen_ != null)
			{
				offGameScreen_.Dispose();
				offGameScreen_ = null;
			}
		}

		public int GetScaleMin()
		{
			return SCALE_MIN;
		}

		public int GetScaleMax()
		{
			return SCALE_MAX;
		}

		/// <summary>Zooms to scale percent, keeping the map point at the view's centre.</summary>
		public void SetScale(int scale)
		{
			int centerX = camX_ + VIEW_W * 50 / scale_;
			int centerY = camY_ + VIEW_H * 50 / scale_;
			scale_ = scale;
			SetCameraPosition(centerX - VIEW_W * 50 / scale_, centerY - VIEW_H * 50 / scale_);
		}

		/// <summary>Moves the camera, kept so that a whole game view stays inside the map view (as
		/// the edge scrolling of MoveCursor does).</summary>
		public void SetCameraPosition(int x, int y)
		{
			Map map = apdat_.map_;
			camX_ = AppData.Clamp(x, map.viewX_, map.viewX_ + map.viewW_ - GetGameWidth());
			// As there, ClampMax runs last: a map view shorter than the game wins.
			camY_ = AppData.ClampMin(y, map.viewY_);
			camY_ = AppData.ClampMax(camY_, map.viewY_ + map.viewH_ - GetGameHeight());
		}

		/// <summary>Puts the cursor at the map point (x, y), kept inside the map view as the edge
		/// scrolling keeps it, and brings the camera along so the cursor stays on the screen at
		/// least a cell from its edges.</summary>
		public void SetCursor(int x, int y)
		{
			Map map = apdat_.map_;
			x = AppData.Clamp(x, map.viewX_, map.viewX_ + map.viewW_ - 6);
			y = AppData.Clamp(y, map.viewY_, map.viewY_ + map.viewH_ - 6);
			apdat_.save_.ints[5] = x;
			apdat_.save_.ints[6] = y;
			// The part of the map on the screen, above the status bar.
			int width = VIEW_W * 100 / scale_;
			int height = (VIEW_H - 22) * 100 / scale_;
			int camX = camX_;
			int camY = camY_;
			if (x < camX + 60)
			{
				camX = x - 60;
			}
			else if (x > camX + width - 60)
			{
				camX = x - width + 60;
			}
			if (y < camY + 30)
			{
				camY = y - 30;
			}
			else if (y > camY + height - 30)
			{
				camY = y - height + 30;
			}
			SetCameraPosition(camX, camY);
		}

		/// <summary>A touch on the map: dragging the camera or, while building, the cursor.</summary>
		public void OnTouchCamera(int type, int value, TouchEvent e)
		{
			throw new NotImplementedException("GameForm: the shop screen runs frame by frame");
		}

		/// <summary>Plans the lane of model no (frame as the first piece) from the drag start to the
		/// cursor into buildMapLane_.</summary>
		public void UpdateBuildLaneList(int no, int frame)
		{
			throw new NotImplementedException("GameForm: the shop screen runs frame by frame");
		}

		/// <summary>Plans the lane of model no over the cells x, y, w, h into buildMapLane_; no -1
		/// marks the lanes there for demolition.</summary>
		public void UpdateBuildLaneList(int x, int y, int w, int h, int no, int frame)
		{
			throw new NotImplementedException("GameForm: the shop screen runs frame by frame");
		}

		/// <summary>The chips of the map for this frame's depth lists. With frontClips (the part of
		/// the view in front of what moves) only what covers it goes in, the rest being in the
		/// offscreen; MakeStaticsZMapChips fills the offscreen's lists.</summary>
		public void MakeZMapChips(int[] frontClips)
		{
			bool timeEffect = apdat_.IsTimeEffectEnable();
			MapChip[][] mapchips = apdat_.map_.mapchips_;
			for (int mapY = 0; mapY < mapchips.Length; mapY++)
			{
				for (int mapX = 0; mapX < mapchips[mapY].Length; mapX++)
				{
					MapChip mapChip = mapchips[mapY][mapX];
					if (mapChip == null)
					{
						continue;
					}
					Building building = mapChip.building_;
					// A cell that belongs to a building draws with the building's model and frame.
					data.ChipModel model = building != null ? building.model_ : mapChip.model_;
					int frame = building != null ? building.frame_ : mapChip.frame_;
					if (model == null)
					{
						continue;
					}
					int zDepth = mapChip.drawY_ * 1000 - 10;
					int alpha = 255;
					if (timeEffect)
					{
						alpha = mapChip.alpha_;
					}
					if (model.spaceTable_ != null && 0 <= frame && frame < model.spaceTable_.Length && model.spaceTable_[frame])
					{
						InsertGameObjectMapChip(mapChip.drawX_, mapChip.drawY_, zDepth - 1, 0, mapChip, mapChip.groundModel_, mapChip.groundFrame_, frontClips, alpha, false);
					}
					// A building is drawn once, from its anchor cell, and not while it is built.
					if (building != null && (building.mapchip_ != mapChip || building.buildWait_ > 0))
					{
						continue;
					}
					if (building == null && mapChip.model_.id_ == 0)
					{
						continue;
					}
					InsertGameObjectMapChip(mapChip.drawX_, mapChip.drawY_, zDepth, 0, mapChip, model.id_, frame, frontClips, alpha, false);
				}
			}
		}

		protected override int GetLoopCounter()
		{
			return loopCounter_;
		}
	}
}
