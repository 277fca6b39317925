using System;
using kairo.common.cfg;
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
		/// <summary>dialog_.dialogId_ of the talk that ends the trial version.</summary>
		public const int DLGID_TESTLIMIT = 100;
		// The zoom in percent: the map is never drawn larger than its pixels.
		private const int SCALE_MIN = 50;
		private const int SCALE_MAX = 100;
		/// <summary>save_.ints index of the speed setting (SubForm.CONFIG_SPEED), where the config
		/// window keeps it (SubForm.GetConfigValue): 1 高速, two steps of the shop a frame; 0 普通,
		/// one.</summary>
		public const int SAVE_SPEED = 16;
		/// <summary>Frames the popularity popup shows (_drawGame: in over 8, out after 52).</summary>
		private const int POPULARITY_FRAMES = 60;
		/// <summary>Frames of one blink of the build preview (shown below 10).</summary>
		private const int CONSTRUCT_BLINK = 20;

		/// <summary>The soft keys of each state_ as {left, right} indexes into AppData.softLabels_;
		/// a null row leaves the labels as they are. 0 the shop, 1 build, 2 lane build, 3
		/// demolish, 4 move, 5 the cursor flies to a target, 6 the lot grows, 7 a contest. The
		/// shop's menu is on the right key, the one a touch on the top bar presses (_drawGame);
		/// the main menu goes back on the same key.</summary>
		private static readonly int[][] softLabels_ = {
			new int[]{0, 4},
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

		/// <summary>The static part of the shop drawn once into an image of the game's size, at
		/// the camera and zoom it was drawn for; drawn under the moving part each frame.</summary>
		public class Offscreen
		{
			public Image Image;
			public int CamX;
			public int CamY;
			public int Scale;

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
		// The touch on the map: where it was last, and its last move in map units (the fling).
		public int touchLastX_;
		public int touchLastY_;
		public int touchMoveX_;
		public int touchMoveY_;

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
		public int[] drawGame_frontClips = new int[4];
		public int[] updateRollLane_moveLaneIndices = new int[10];
		public int[] updateRollLane_moveSushiIndices = new int[10];
		public Sushi[] updateRollLane_moveSushi = new Sushi[0];
		public Sushi[] updateRollLane_changeSushi = new Sushi[10];
		public int[] updateRollLane_changeLane = new int[10];

		public GameForm() : base(2)
		{
		}

		/// <summary>The shop opens in its normal state with the view on the cursor.</summary>
		public override bool Init()
		{
			base.Init();
			VIEW_W = view_.GetGameWidth();
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			fadeType_ = -1;
			seasonFrame_ = int.MaxValue;
			ResetOffscreen();
			ClearBuildLaneList();
			ChangeState(0);
			SetCameraPosition(apdat_.save_.ints[5] - VIEW_W * 50 / scale_, apdat_.save_.ints[6] - VIEW_H * 50 / scale_);
			return true;
		}

		/// <summary>One frame: the window this screen waited on is acted on once it has closed,
		/// the build preview blinks on (before the keys, so the frame draws the restart they set),
		/// then the shop runs as many steps as the speed setting asks (_update), only the first
		/// reading the keys, and none while a fade runs (the shop goes on). Then the fade and the
		/// popups go on, the menu key opens the main menu and a new day is saved.</summary>
		public override bool Update()
		{
			loopCounter_++;
			if (dialog_ != null && formMan_.GetFormIndex(dialog_) == -1)
			{
				SubForm dialog = dialog_;
				dialog_ = null;
				if (dialog.dialogId_ == DLGID_TESTLIMIT)
				{
					// The Lite version ends here: the site of the full version opens and the
					// program ends, as the talk said.
					Canvas.OpenBrowser(Config.URL_SITE);
					app_.Terminate();
					return true;
				}
			}
			SetStateSoftLabel();
			if (state_ >= 1 && state_ <= 4)
			{
				constructBlinkWait_ = (constructBlinkWait_ + 1) % CONSTRUCT_BLINK;
			}
			int steps = apdat_.save_.ints[SAVE_SPEED] == 1 ? 2 : 1;
			for (int i = 0; i < steps; i++)
			{
				if (!_update(i, fadeType_ != -1))
				{
					break;
				}
			}
			UpdateFade();
			if (popularityFrame_ != -1 && ++popularityFrame_ >= POPULARITY_FRAMES)
			{
				popularityFrame_ = -1;
			}
			if (!Active() || dialog_ != null || state_ != 0 || fadeType_ != -1)
			{
				return true;
			}
			if (apdat_.IsPushSoftLabel(4))
			{
				return Push(new SubForm(SubForm.TYPE_MAIN_MENU));
			}
			if (autoSave_)
			{
				autoSave_ = false;
				apdat_.SaveGame(true);
			}
			return true;
		}

		/// <summary>A fade to black ends in the state SetFade named, which fades in; at the end of
		/// that the state's soft keys come back.</summary>
		private void UpdateFade()
		{
			if (fadeType_ == -1 || ++fadeFrame_ < IntDef.FADE_COUNT)
			{
				return;
			}
			if (fadeType_ == IntDef.FADE_TO_BLACK)
			{
				ChangeState(fadeState_);
				ResetOffscreen();
				fadeType_ = 0;
				fadeFrame_ = 0;
				sceneMode_ = true;
			}
			else
			{
				fadeType_ = -1;
				sceneMode_ = state_ == 6;
				SetStateSoftLabel();
			}
		}

		private static bool Check(int bits, int flag)
		{
			return BitUtil.Check(bits, flag);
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

		/// <summary>Draws the static part of the shop (MakeStaticsZMapChips) into a new offscreen
		/// unless the one there was drawn at this camera and zoom.</summary>
		private void UpdateOffscreen()
		{
			if (offGameScreen_ != null && offGameScreen_.CamX == camX_ && offGameScreen_.CamY == camY_ && offGameScreen_.Scale == scale_)
			{
				return;
			}
			ResetOffscreen();
			Offscreen offscreen = new Offscreen();
			offscreen.Image = Image.CreateImage(GetGameWidth(), GetGameHeight(), Image.Format.ALPHA, Image.Filter.NONE);
			offscreen.CamX = camX_;
			offscreen.CamY = camY_;
			offscreen.Scale = scale_;
			apdat_.ClearZSortObjects();
			MakeStaticsZMapChips();
			DrawZObjects(offscreen.Image.GetGraphics());
			offGameScreen_ = offscreen;
		}

		/// <summary>The moving part of the shop over the offscreen: the people, their balloons and
		/// icons, the plates, the effects and the chips in front of them (MakeZObjects, the front
		/// clip being the part of the map in the view). A person is drawn (draw_, which Key finds
		/// people by) when visible and standing in the view, with this frame's paint entries in map
		/// space.</summary>
		private void DrawMovingObjects(Graphics g)
		{
			int[] frontClips = drawGame_frontClips;
			frontClips[0] = camX_;
			frontClips[1] = camY_;
			frontClips[2] = VIEW_W * 100 / scale_;
			frontClips[3] = VIEW_H * 100 / scale_;
			for (int i = 0; i < apdat_.allHumans_.elementCount; i++)
			{
				Human human = (Human)apdat_.allHumans_.elementData[i];
				// The box round the feet holds the body and the balloon above the head.
				human.draw_ = human.Visible() && kairo.unity.math.KairoMath.CheckHitRect(frontClips[0], frontClips[1], frontClips[2], frontClips[3], human.drawX_ - 30, human.drawY_ - 60, 60, 70);
				if (human.draw_)
				{
					human.UpdatePaintInfo(0, 0);
				}
			}
			apdat_.ClearZSortObjects();
			MakeZObjects(frontClips);
			g.SetClip(0, VIEW_Y, VIEW_W, VIEW_H);
			DrawZObjects(g);
			g.ClearClip();
		}

		/// <summary>Draws depth list 0 sorted, map points placed in the view below the top bar at
		/// the camera and zoom, and empties the lists.</summary>
		private void DrawZObjects(Graphics g)
		{
			apdat_.Zsort(0);
			g.PushOrigin(-camX_, VIEW_Y - camY_, false);
			g.PushMatrix(Matrix.ScaleTemporary(scale_ / 100f, scale_ / 100f, 0, VIEW_Y));
			apdat_.DrawZSortObjects(g, 0);
			g.PopMatrix();
			g.PopOrigin();
			apdat_.ClearZSortObjects();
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

		/// <summary>A touch on the map (area 17, registered by _drawGame). In the shop a drag moves
		/// the camera, flinging on when let go, and a tap puts the cursor there and presses select,
		/// as the keys would; a second tap on the person followed opens their window. While
		/// building a drag carries the cursor (edges scroll, MoveCursor), a tap sends it to the
		/// tapped cell and a tap on the cursor's cell presses select.</summary>
		public void OnTouchCamera(int type, int value, TouchEvent e)
		{
			int sx = view_.lastTouchX;
			int sy = view_.lastTouchY;
			int mapX = camX_ + sx * 100 / scale_;
			int mapY = camY_ + (sy - VIEW_Y) * 100 / scale_;
			bool build = state_ == 1 || state_ == 2 || state_ == 3 || state_ == 4;
			if (type == TouchEvent.DOWN)
			{
				touchLastX_ = sx;
				touchLastY_ = sy;
				touchMoveX_ = 0;
				touchMoveY_ = 0;
				touchCameraSpeed_.Set(0f, 0f, 0f);
				touchBuildDrag_ = false;
			}
			else if (type == TouchEvent.MOVE)
			{
				touchMoveX_ = (sx - touchLastX_) * 100 / scale_;
				touchMoveY_ = (sy - touchLastY_) * 100 / scale_;
				touchLastX_ = sx;
				touchLastY_ = sy;
				if (build)
				{
					if (!isBuildTrack_)
					{
						touchBuildDrag_ = true;
						touchBuildDragFrame_ = 0;
						SetCursor(mapX, mapY);
					}
				}
				else if (state_ == 0 || state_ == 5)
				{
					SetCameraPosition(camX_ - touchMoveX_, camY_ - touchMoveY_);
					touchCursorRevision_ = true;
					cursorHideWait_ = 0;
				}
			}
			else if (type == TouchEvent.UP)
			{
				if (!build && (touchMoveX_ != 0 || touchMoveY_ != 0))
				{
					touchCameraSpeed_.Set(-touchMoveX_, 0f, -touchMoveY_);
				}
			}
			else if (type == TouchEvent.CLICK)
			{
				if (build)
				{
					int[] cell = apdat_.map_.GetCellLocation(mapX, mapY);
					if (!apdat_.map_.CheckDataRange(cell[0], cell[1]))
					{
						return;
					}
					MapChip chip = apdat_.map_.mapchips_[cell[1]][cell[0]];
					if (chip != null && chip == GetCursorChip())
					{
						canvas_.KeyDown(Canvas.NKEY_B, true);
					}
					else if (chip != null)
					{
						catchHuman_ = null;
						catchMapChip_ = chip;
						catchFrame_ = 0;
						catchStartCursorX_ = apdat_.save_.ints[5];
						catchStartCursorY_ = apdat_.save_.ints[6];
						isBuildTrack_ = true;
					}
				}
				else if (state_ == 0)
				{
					if (!(trackingFocus_ && focus_ != null && CheckHitHuman(focus_, mapX, mapY)))
					{
						focus_ = null;
						focusSushi_ = null;
						trackingFocus_ = false;
						SetCursor(mapX, mapY);
					}
					touchCursorRevision_ = false;
					cursorHideWait_ = 40;
					canvas_.KeyDown(Canvas.NKEY_B, true);
				}
			}
		}

		/// <summary>Whether the map point is on the person, in the box Key finds people by.</summary>
		private static bool CheckHitHuman(Human human, int x, int y)
		{
			int[] paintInfo = human.paintInfo_[0];
			return kairo.unity.math.KairoMath.CheckHitPointRect(x, y, paintInfo[5] - human.paintCalcOffsetX_ - 7, paintInfo[6] - human.paintCalcOffsetY_ - 25, 15, 25);
		}

		/// <summary>Plans the lane of model no from the drag start to the cursor into buildMapLane_
		/// (the area between them, see below), and notes the cursor's cell: Key plans anew when the
		/// cursor leaves it.</summary>
		public void UpdateBuildLaneList(int no, int frame)
		{
			int[] cell = apdat_.map_.GetCellLocation(apdat_.save_.ints[5], apdat_.save_.ints[6]);
			buildLaneLastXi_ = cell[0];
			buildLaneLastYi_ = cell[1];
			int[] rect = GetBuildRoadRect();
			if (rect == null)
			{
				return;
			}
			UpdateBuildLaneList(rect[0], rect[1], rect[2], rect[3], no, frame);
		}

		/// <summary>Plans the lane of model no over the cells x, y, w, h into buildMapLane_ (model *
		/// 100 + the lane's frame, the row of AppData.LANE_PARAM whose steps to the previous and
		/// the next piece join the pieces); no -1 marks with -99 the whole loop of each lane being
		/// demolished (destructRoadModel_) that has a piece there. A lane is a loop round the
		/// area's edge, so an area at least two cells wide and high; it runs clockwise (to the
		/// right along the top row), so that the inside, where ResetFloor lays the floor from each
		/// lane's AppData.LANE_CLOSE steps, is on the same side of every loop, whatever frame the
		/// model was turned to. A cell that can take neither the lane nor holds
		/// it already leaves nothing planned. The ground is left as it is (buildMapGround_ -1;
		/// ResetFloor lays the floor by the lanes once they stand).</summary>
		public void UpdateBuildLaneList(int x, int y, int w, int h, int no, int frame)
		{
			ClearBuildLaneList();
			MapChip[][] mapchips = apdat_.map_.mapchips_;
			if (no == -1)
			{
				for (int yi = y; yi < y + h; yi++)
				{
					for (int xi = x; xi < x + w; xi++)
					{
						MapChip chip = mapchips[yi][xi];
						// A lane goes as a whole loop, along its pieces' next steps: none is left open.
						for (int cx = xi, cy = yi; chip != null && chip.GetModelId() == destructRoadModel_ && buildPermissions_[cy][cx] && buildMapLane_[cy][cx] != -99; chip = mapchips[cy][cx])
						{
							buildMapLane_[cy][cx] = -99;
							int[] param = AppData.LANE_PARAM[chip.GetFrame()];
							cx += param[4];
							cy += param[5];
						}
					}
				}
				return;
			}
			if (w < 2 || h < 2)
			{
				return;
			}
			// The corners clockwise from the top left, and the cells from each up to the next.
			int[][] corners = {
				new int[] { x, y },
				new int[] { x + w - 1, y },
				new int[] { x + w - 1, y + h - 1 },
				new int[] { x, y + h - 1 },
			};
			int[][] cells = new int[(w + h - 2) * 2][];
			int n = 0;
			for (int c = 0; c < corners.Length; c++)
			{
				int[] from = corners[c];
				int[] to = corners[(c + 1) % corners.Length];
				int stepX = Math.Sign(to[0] - from[0]);
				int stepY = Math.Sign(to[1] - from[1]);
				for (int cx = from[0], cy = from[1]; cx != to[0] || cy != to[1]; cx += stepX, cy += stepY)
				{
					cells[n++] = new int[] { cx, cy };
				}
			}
			int[] frames = new int[cells.Length];
			for (int i = 0; i < cells.Length; i++)
			{
				int[] cell = cells[i];
				int[] prev = cells[(i + cells.Length - 1) % cells.Length];
				int[] next = cells[(i + 1) % cells.Length];
				frames[i] = GetLaneFrame(prev[0] - cell[0], prev[1] - cell[1], next[0] - cell[0], next[1] - cell[1]);
				if (frames[i] == -1 || GetBuildPossible(no, cell[0], cell[1]) != 0 && mapchips[cell[1]][cell[0]].GetModelId() != no)
				{
					return;
				}
			}
			for (int i = 0; i < cells.Length; i++)
			{
				buildMapLane_[cells[i][1]][cells[i][0]] = no * 100 + frames[i];
			}
		}

		/// <summary>The lane type (row of AppData.LANE_PARAM) whose piece joins the previous piece
		/// and the next one at these steps; -1 when there is none.</summary>
		private static int GetLaneFrame(int prevX, int prevY, int nextX, int nextY)
		{
			for (int i = 0; i < AppData.LANE_PARAM.Length; i++)
			{
				int[] param = AppData.LANE_PARAM[i];
				if (param[2] == prevX && param[3] == prevY && param[4] == nextX && param[5] == nextY)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>Plans nothing: buildMapLane_ and buildMapGround_ as large as the map, all -1.</summary>
		private void ClearBuildLaneList()
		{
			MapChip[][] mapchips = apdat_.map_.mapchips_;
			if (buildMapLane_ == null || buildMapLane_.Length != mapchips.Length || buildMapLane_[0].Length != mapchips[0].Length)
			{
				buildMapLane_ = java.util.JTool.MakeArray<int[][]>(mapchips.Length, mapchips[0].Length);
				buildMapGround_ = java.util.JTool.MakeArray<int[][]>(mapchips.Length, mapchips[0].Length);
			}
			AppData.ArrayInit(buildMapLane_, -1);
			AppData.ArrayInit(buildMapGround_, -1);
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
					if (mapChip.CheckSpace())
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
