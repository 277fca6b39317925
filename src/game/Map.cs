/*
 * Keeps a rectangular grid of map chips and the buildings placed on them, and holds a set of
 * derived structures in step with that grid: lot bounds and a lot map, building tables by model id
 * and by model type, a spatial index of chips by screen bucket, entry and exit points, lane chains
 * and route maps. Init reads raw chip stacks with LoadMap and re-places every model through Build
 * while loading_ suppresses incremental upkeep, then Setup rebuilds all derived data in a fixed
 * order. Deserialize followed by DeserializeFinal restores saved data the same way and ends in
 * Setup. Later edits through Build, Destruct and ExpandLot patch the derived data cell by cell.
 * Both route searches write into one shared node grid and one 256-slot circular queue, so each
 * search overwrites the result of the previous one.
 */
namespace game
{
	using AppData							= main.AppData;
	using ChipModel							= data.ChipModel;
	using FastVector						= kairo.unity.util.FastVector;
	using KairoMath							= kairo.unity.math.KairoMath;
	using StreamUtil						= kairo.unity.util.StreamUtil;

	/// <summary>
	/// Several methods read state through apdat_.map_ rather than through this instance, so they
	/// expect this object to be the map that AppData holds.
	/// </summary>
	public class Map
	{
		/// <summary>
		/// Isometric step sizes in screen pixels. GetCellLocation divides by them, and Setup pads
		/// worldView_ by one step.
		/// </summary>
		public const int STEP_X							= 30;
		public const int STEP_Y							= 15;
		/// <summary>
		/// SIZE_W is the padding GetViewRange adds on the left, on the right and above the lot.
		/// </summary>
		public const int SIZE_W							= 60;
		public const int SIZE_H							= 29;
		/// <summary>
		/// Pixel size of one spatial-index bucket. GetBspRect divides world-view offsets by these
		/// sizes, so an x offset of 130 lands in column 130 / 60 = 2.
		/// </summary>
		public const int BSP_WIDTH						= 60;
		public const int BSP_HEIGHT						= 45;
		/// <summary>
		/// Selects which row of a chip's neighborRouteCost_ _getRouteMap reads at a target's edge.
		/// GetRouteMap switches to FORCE only for its retry and always restores DEFAULT in its
		/// finally block.
		/// </summary>
		public const int C3TYPE_DEFAULT					= 0;
		public const int C3TYPE_FORCE					= 1;
		/// <summary>
		/// Cost of one grid step. GetRouteMapDFS stores t * 10 for a cell t layers away.
		/// ConvertToCache divides by this value and caps the result at 127. _getRouteMap multiplies
		/// the Manhattan distance to the goal by three times this value.
		/// </summary>
		public const int ONE_STEP_COST					= 10;

		public static readonly int[][] MERGE_TABLE =
		{
			new int[]{0, 4, 4, 4},
			new int[]{0, 9, 2, 5},
			new int[]{0, 6, 8, 10},
			new int[]{0, 1, 7, 3}
		};

		/// <summary>
		/// Inclusive cell rectangle {left, top, right, bottom} that Serialize and Deserialize walk
		/// row by row: columns 14 to 33 and rows 16 to 35, so 20 by 20 = 400 cells, with one flag
		/// bit per cell.
		/// </summary>
		public static readonly int[] MY_AREA = {14, 16, 33, 35};

		/// <summary>
		/// Each row is {xi, yi, direction index into AppData.DIRECT1}. UpdateEntryPoint overwrites
		/// xi and yi in place with an off-screen cell, so these static arrays change and every
		/// later call starts from the already moved positions.
		/// </summary>
		public static int[][] ENTRY_POINT =
		{
			new int[]{34, 25, 2},
			new int[]{35, 36, 3},
			new int[]{35, 37, 0},
			new int[]{23, 37, 1}
		};

		/// <summary>
		/// Same layout as ENTRY_POINT. Exits are pushed off-screen along their own direction, while
		/// entries are pushed along the opposite direction (dir + 2) % 4.
		/// </summary>
		public static int[][] EXIT_POINT =
		{
			new int[]{35, 25, 0},
			new int[]{37, 37, 1},
			new int[]{34, 39, 2},
			new int[]{23, 36, 3}
		};

		private main.AppData apdat_;
		private kairo.unity.ui.Canvas canvas_;

		/// <summary>
		/// When false, Build and Destruct skip removing chips from bspList_ and adding them back.
		/// </summary>
		public bool update_								= true;
		public bool destructDust_						= true;

		/// <summary>
		/// Inclusive lot bounds, one cell inside the outermost columns and rows that hold a model
		/// of type 2; set by UpdateLotMap.
		/// </summary>
		public int lotLeft_								= 0;
		public int lotTop_								= 0;
		public int lotRight_							= 0;
		public int lotBottom_							= 0;
		/// <summary>
		/// Per-cell marker covering the lot plus a one-cell border. Cells outside that ring stay
		/// -1, and CheckLot treats any value other than -1 as lot.
		/// </summary>
		public int[][] lotMap_							= null;
		/// <summary>
		/// Screen rectangle (x, y, width, height) around the lot plus margins, set by
		/// UpdateViewRange; ScreenOut tests cell centres against it.
		/// </summary>
		public int viewX_								= 0;
		public int viewY_								= 0;
		public int viewW_								= 0;
		public int viewH_								= 0;
		/// <summary>
		/// {left, top, right, bottom} in screen pixels, computed by Setup from corner cell centres;
		/// this is the origin and extent of the bspList_ buckets.
		/// </summary>
		public int[] worldView_							= null;

		/// <summary>
		/// Indexed [yi][xi]. Multi-cell models share one Building across every cell of their
		/// footprint.
		/// </summary>
		public MapChip[][] mapchips_					= null;
		/// <summary>
		/// Buildings grouped by model id (256 lists) and by model type (64 lists). UpdateModelTable
		/// rebuilds them, and Build appends to them when not loading.
		/// </summary>
		public FastVector[] modelTable_					= null;
		public FastVector[] modelTypeTable_				= null;

		/// <summary>
		/// buildings_ holds every Building created by Build or Deserialize. updateBuildings_ holds
		/// those whose IsUpdatePossible is true, kept in step by UpdateBuildingList.
		/// </summary>
		public FastVector buildings_					= null;
		public FastVector updateBuildings_				= null;
		public FastVector invalidBuildings_				= null;

		/// <summary>
		/// True during bulk loading. While it is set, Build skips table, route-cost, spatial-index
		/// and counter upkeep, and UpdateModelTable and UpdateLaneChains return at once.
		/// </summary>
		public bool loading_							= false;
		public Map.EntryPoint[] entryPoint_				= null;
		/// <summary>
		/// [row][column] buckets holding every chip whose bounding rectangle overlaps that bucket,
		/// so one chip can sit in several buckets.
		/// </summary>
		public FastVector[][] bspList_					= null;
		public int c3Type_								= C3TYPE_DEFAULT;
		/// <summary>
		/// Evaluates to (int)(33.54... / 2) = 16.
		/// </summary>
		public static readonly int NORMAL_ONE_STEP_TIME	= (int)(kairo.unity.m3d4.util3d.FastMath.Sqrt(1125f) / 2d);

		/// <summary>
		/// Holds {JInteger flag, Building[]} pairs that memoize GetMapChips. ClearCache empties it
		/// whenever the model tables change.
		/// </summary>
		public FastVector cache_						= null;
		/// <summary>
		/// Node grid reused by every search that is not given its own map; each search resets it,
		/// so a returned map stays valid only until the next search.
		/// </summary>
		private RouteNode[][] routeMap_					= null;
		/// <summary>
		/// Circular queue with a fixed capacity of 256, indexed modulo its length. routeQueueIndex_
		/// is the head and routeQueueSize_ is the number of live entries.
		/// </summary>
		private RouteNode[] routeQueue_					= new RouteNode[256];
		private int routeQueueIndex_					= 0;
		private int routeQueueSize_						= 0;

		/// <summary>
		/// Filled by UpdateLaneChains. Each Lane's chain_ and index_ point back into laneChains_,
		/// and laneLoops_[i] is true when chain i closed on itself.
		/// </summary>
		public Lane[][] laneChains_						= null;
		public bool[] laneLoops_						= null;

		/// <summary>
		/// Only caches the singletons; the grid and the tables stay null until Init, or until
		/// Deserialize and DeserializeFinal run.
		/// </summary>
		public Map()
		{
			apdat_ = AppData.GetInstance();
			canvas_ = kairo.unity.ui.Canvas.GetInstance();
			cache_ = new FastVector();
		}

		public void Init(byte[] source)
		{
			// LoadMap sets loading_ and clears it again in its own finally block, so the flag is
			// raised once more here for the placement passes.
			LoadMap(source);
			loading_ = true;
			try
			{
				buildings_ = new FastVector();
				updateBuildings_ = new FastVector();
				invalidBuildings_ = new FastVector();
				// The first pass places one-by-one models and the second pass places larger ones.
				// Build destructs any building it finds in a footprint cell, so the larger models
				// are laid over the single cells they cover.
				for(int yi=0;yi<mapchips_.Length;yi++)
				{
					for(int xi=0;xi<mapchips_[yi].Length;xi++)
					{
						MapChip mc = mapchips_[yi][xi];
						if(mc == null)
							continue;
						ChipModel m = mc.GetModel(false);
						if(m.sizeWidth_ == 1 && m.sizeHeight_ == 1)
						{
							// skipConstruction is true, so each building finishes immediately with
							// the chip's stored frame.
							Build(m.id_, xi, yi, true, mc.GetFrame());
							// For models that pass Check(32), haveNum_ goes down by one per
							// placement and is clamped at zero.
							if(m.Check(32))
								m.haveNum_ = AppData.ClampMin(m.haveNum_ - 1, 0);
						}
					}
				}
				for(int yi=0;yi<mapchips_.Length;yi++)
				{
					for(int xi=0;xi<mapchips_[yi].Length;xi++)
					{
						MapChip mc = mapchips_[yi][xi];
						if(mc == null)
							continue;
						ChipModel m = mc.GetModel(false);
						if(m == null)
							continue;
						if(m.sizeWidth_ > 1 || m.sizeHeight_ > 1)
						{
							Build(m.id_, xi, yi, true, mc.GetFrame());
							if(m.Check(32))
								m.haveNum_ = AppData.ClampMin(m.haveNum_ - 1, 0);
						}
					}
				}
			}
			finally
			{
				// The finally block clears loading_ even on an exception; otherwise every later
				// edit would skip its incremental upkeep.
				loading_ = false;
			}
			// Setup runs only after loading_ is false, because UpdateModelTable and
			// UpdateLaneChains return early while it is set.
			Setup();
		}

		/// <summary>
		/// Order matters. The lot bounds feed the view range, ScreenOut inside UpdateEntryPoint
		/// reads that view range, the model tables must exist before the entry points, the kitchen
		/// loop, ResetFloor and the lane chains read them, and UpdateSeatCookDistance needs the
		/// lane chains.
		/// </summary>
		public void Setup()
		{
			invalidBuildings_ = new FastVector();

			int width = GetWidthNum();
			int height = GetHeightNum();
			worldView_ = new int[4];
			// Each bound comes from a corner cell centre offset by one step: x from cells (0,
			// height-1) and (width-1, 0), y from cells (0, 0) and (width-1, height-1).
			worldView_[0] = apdat_.GetCellCenter(0, height - 1)[0] - STEP_X;
			worldView_[1] = apdat_.GetCellCenter(0, 0)[1] - STEP_Y;
			worldView_[2] = apdat_.GetCellCenter(width - 1, 0)[0] - STEP_X;
			worldView_[3] = apdat_.GetCellCenter(width - 1, height - 1)[1] + STEP_Y;

			UpdateLotMap();
			UpdateNeighborRouteCost();
			UpdateNeighborChips();
			UpdateModelTable();
			UpdateViewRange();
			UpdateEntryPoint();
			//--------------------------------------------------
			// 台所快適度
			//--------------------------------------------------
			for(int i=0;i<apdat_.map_.modelTypeTable_[4].elementCount;i++)
			{
				// Type-4 buildings are read through apdat_.map_, so the model tables must already
				// be filled by UpdateModelTable above.
				Building b = (Building)apdat_.map_.modelTypeTable_[4].elementData[i];
				b.kitchenComfortable_ = b.GetKitchenComfortable();
			}
			//--------------------------------------------------
			// 土地更新
			//--------------------------------------------------
			ResetFloor();
			// For each ground model that passes Check(64), GetMergeFrame picks a frame from the
			// neighbours. A result of -1 means the model has no joint, and the frame is reset to
			// 0. Any other result swaps the ground model for its joint model and stores the frame.
			for(int yi=0;yi<mapchips_.Length;yi++)
			{
				for(int xi=0;xi<mapchips_[yi].Length;xi++)
				{
					MapChip mc = mapchips_[yi][xi];
					if(mc == null)
						continue;
					//土地
					if(mc.groundModel_ == -1 || !apdat_.chipModels_[mc.groundModel_].Check(64))
						continue;
					int newFrame = GetMergeFrame(xi, yi, mc.groundModel_);
					if(newFrame == -1)
					{
						//フィルナシ
						mc.groundFrame_ = 0;
						continue;
					}
					mc.groundModel_ = (short)apdat_.chipModels_[mc.groundModel_].jointMapChip_;
					mc.groundFrame_ = (short)newFrame;
				}
			}
			// UpdateAroundInfluence runs for every building, and both fukidashi numbers are reset
			// to -1.
			for(int i=0;i<buildings_.elementCount;i++)
			{
				Building building = (Building)buildings_.elementData[i];
				building.UpdateAroundInfluence(true);
				building.drawFukidashiNo_ = building.fukidashiNo_ = -1;
			}
			// The list is rebuilt from scratch so that it holds exactly the buildings whose
			// IsUpdatePossible is true after the changes above.
			updateBuildings_ = new FastVector();
			for(int i=0;i<buildings_.elementCount;i++)
			{
				Building building = (Building)buildings_.elementData[i];
				if(building.IsUpdatePossible())
					updateBuildings_.AddElement(building);
			}
			// The spatial index is built after the floor and ground frames are settled, because
			// GetBspRect reads the bounding rectangles of those frames.
			CreateBspList();
			UpdateLaneChains();
			UpdateSeatCookDistance();
			apdat_.frmGame_.ResetOffscreen();
		}

		/// <summary>
		/// Scans inward from each edge for the first column or row that holds a type-2 chip; the
		/// lot is the rectangle one cell inside those lines. For example, type-2 chips in columns 5
		/// and 20 give lotLeft_ 6 and lotRight_ 19.
		/// </summary>
		public void UpdateLotMap()
		{
			int width = GetWidthNum();
			int height = GetHeightNum();
			int l = 0;
			int t = 0;
			int r = 0;
			int b = 0;
			for(l = 0;l < width;l++)
			{
				bool turn = false;
				for(int yi=0;yi<height;yi++)
				{
					if(mapchips_[yi][l].GetModelType() == 2)
					{
						turn = true;
						break;
					}
				}
				if(turn)
					break;
			}
			for(r = width - 1;r >= 0;r--)
			{
				bool turn = false;
				for(int yi=0;yi<height;yi++)
				{
					if(mapchips_[yi][r].GetModelType() == 2)
					{
						turn = true;
						break;
					}
				}
				if(turn)
					break;
			}
			for(t = 0;t < height;t++)
			{
				bool turn = false;
				for(int xi=0;xi<width;xi++)
				{
					if(mapchips_[t][xi].GetModelType() == 2)
					{
						turn = true;
						break;
					}
				}
				if(turn)
					break;
			}
			for(b = height - 1;b >= 0;b--)
			{
				bool turn = false;
				for(int xi=0;xi<width;xi++)
				{
					if(mapchips_[b][xi].GetModelType() == 2)
					{
						turn = true;
						break;
					}
				}
				if(turn)
					break;
			}
			lotLeft_ = l + 1;
			lotTop_ = t + 1;
			lotRight_ = r - 1;
			lotBottom_ = b - 1;

			//地マップ
			if(lotMap_ == null)
				lotMap_ = java.util.JTool.MakeArray<int[][]>(new int[]{GetHeightNum(), GetWidthNum()});
			// Every cell starts at -1, and only the lot plus its one-cell border is classified
			// below.
			AppData.ArrayInit(lotMap_, -1);
			for(int yi=lotTop_ - 1;yi<=lotBottom_+1;yi++)
			{
				for(int xi=lotLeft_ - 1;xi<=lotRight_+1;xi++)
				{
					MapChip mc = mapchips_[yi][xi];
					int groundModel = mc.groundModel_;
					int joint = -1;
					if(mc.GetModelId() == 43)
					{
						// 交差点は土地に含めない
					}
					else if(mc.GetModelType() == 2 || mc.GetModelId() == 18)
					{
						// Type-2 chips and model 18 are marked 1. Type-1 chips, or chips whose
						// ground model is type 1, are marked 0. Every other cell stays -1.
						joint = 1;
					}
					else if(mc.GetModelType() == 1 || (groundModel != -1 && apdat_.chipModels_[groundModel].type_ == 1))
					{
						joint = 0;
					}
					lotMap_[yi][xi] = joint;
				}
			}
		}

		/// <summary>
		/// On the first call, builds one EntryPoint per ENTRY_POINT row with its allowed exits.
		/// Every call then pushes entries and exits off-screen, recomputes the exit weights from
		/// the new positions, and finds the distance to the nearest finished model-18 building.
		/// </summary>
		public void UpdateEntryPoint()
		{
			if(entryPoint_ == null)
			{
				entryPoint_ = new Map.EntryPoint[ENTRY_POINT.Length];
				for(int i=0;i<entryPoint_.Length;i++)
				{
					Map.EntryPoint ep = entryPoint_[i] = new Map.EntryPoint();
					ep.from_ = ENTRY_POINT[i];
					FastVector v = new FastVector();
					for(int j=0;j<EXIT_POINT.Length;j++)
					{
						// An exit is dropped when its direction is the reverse of the entry's, and
						// also for the pairs entry 0 to exit 1 and entry 3 to exit 2. With the
						// tables as given, entry direction 3 keeps exits 0 and 3, entry 0 keeps 0
						// and 3, entry 2 keeps 1, 2 and 3, and entry 1 keeps 0, 1 and 2.
						if(ENTRY_POINT[i][2] == 0 && EXIT_POINT[j][2] == 1)
							continue;
						if(ENTRY_POINT[i][2] == 3 && EXIT_POINT[j][2] == 2)
							continue;
						if((ENTRY_POINT[i][2] + 2) % 4 == EXIT_POINT[j][2])
							continue;
						v.AddElement(EXIT_POINT[j]);
					}
					// from_ and to_ hold references to the ENTRY_POINT and EXIT_POINT rows
					// themselves, so the in-place moves below also update them.
					ep.to_ = new int[v.elementCount][];
					for(int j=0;j<ep.to_.Length;j++)
						ep.to_[j] = (int[])v.elementData[j];
					ep.toRatio_ = new int[ep.to_.Length];
				}
			}
			for(int i=0;i<ENTRY_POINT.Length;i++)
			{
				// ScreenOut returns a shared buffer, so its values are copied out before the next
				// call.
				int[] pos = ScreenOut(ENTRY_POINT[i][0], ENTRY_POINT[i][1], (ENTRY_POINT[i][2] + 2) % 4);
				ENTRY_POINT[i][0] = pos[0];
				ENTRY_POINT[i][1] = pos[1];
			}
			for(int i=0;i<EXIT_POINT.Length;i++)
			{
				int[] pos = ScreenOut(EXIT_POINT[i][0], EXIT_POINT[i][1], EXIT_POINT[i][2]);
				EXIT_POINT[i][0] = pos[0];
				EXIT_POINT[i][1] = pos[1];
			}
			for(int i=0;i<entryPoint_.Length;i++)
			{
				Map.EntryPoint ep = entryPoint_[i];
				for(int j=0;j<ep.to_.Length;j++)
				{
					// Weight base: the Manhattan distance from entry to exit, halved when the two
					// share a row or a column, and at least 1.
					int dist = java.lang.JMath.Abs(ep.from_[0] - ep.to_[j][0]) + java.lang.JMath.Abs(ep.from_[1] - ep.to_[j][1]);
					if(ep.from_[0] == ep.to_[j][0] || ep.from_[1] == ep.to_[j][1])
						dist /= 2;
					ep.toRatio_[j] = AppData.ClampMin(dist, 1);
				}
				// Distances become weights by subtracting from half the average. If Avg returns
				// 18, then val is 9, and distances 4, 20 and 30 give weights 50, 1 and 1, so
				// nearer exits weigh more.
				int val = AppData.Avg(ep.toRatio_) / 2;
				for(int j=0;j<ep.toRatio_.Length;j++)
					ep.toRatio_[j] = AppData.ClampMin((val - ep.toRatio_[j]) * 10, 1);
			}
			// dist_ stays int.MaxValue when no model-18 building exists or all of them still have
			// buildWait_ above 0.
			FastVector stations = modelTable_[18];
			for(int i=0;i<entryPoint_.Length;i++)
			{
				Map.EntryPoint ep = entryPoint_[i];
				ep.dist_ = int.MaxValue;
				for(int j=0;j<stations.elementCount;j++)
				{
					Building b = (Building)stations.elementData[j];
					if(b.buildWait_ > 0)
						continue;
					int d = java.lang.JMath.Abs(b.mapchip_.xi_ - ep.from_[0]) + java.lang.JMath.Abs(b.mapchip_.yi_ - ep.from_[1]);
					if(d < ep.dist_)
						ep.dist_ = d;
				}
			}
		}

		internal int[] screenOutscreenOut_tmp = new int[2];
		/// <summary>
		/// Steps from (xi, yi) in moveDir until the cell centre falls outside the view rectangle or
		/// the next step would leave the grid. The result goes into a shared two-element buffer
		/// that each call overwrites.
		/// </summary>
		private int[] ScreenOut(int xi, int yi, int moveDir)
		{
			int left = apdat_.map_.viewX_;
			int top = apdat_.map_.viewY_;
			int width = apdat_.map_.viewW_;
			int height = apdat_.map_.viewH_;
			screenOutscreenOut_tmp[0] = xi;
			screenOutscreenOut_tmp[1] = yi;
			while(true)
			{
				int[] ijxy = apdat_.GetCellCenter(screenOutscreenOut_tmp[0], screenOutscreenOut_tmp[1]);
				if(!KairoMath.CheckHitPointRect(ijxy[0], ijxy[1], left, top, width, height))
					break;
				int nx = screenOutscreenOut_tmp[0] + AppData.DIRECT1[moveDir][0];
				int ny = screenOutscreenOut_tmp[1] + AppData.DIRECT1[moveDir][1];
				if(!apdat_.map_.CheckDataRange(nx, ny))
					break;
				screenOutscreenOut_tmp[0] = nx;
				screenOutscreenOut_tmp[1] = ny;
			}
			return screenOutscreenOut_tmp;
		}

		/// <summary>
		/// Format: a width byte and a height byte, then for each cell in row-major order a
		/// stack-count byte and that many entries. Each entry is a short model id followed by a
		/// frame byte, except id -1, which has no frame byte and becomes id 0. The first entry sets
		/// the chip's model, and later entries go to its under-stack.
		/// </summary>
		public void LoadMap(byte[] source)
		{
			loading_ = true;
			java.io.ByteArrayInputStream dis = null;
			try
			{
				dis = new java.io.ByteArrayInputStream(source);
				int width = StreamUtil.ReadByte(dis);
				int height = StreamUtil.ReadByte(dis);
				mapchips_ = java.util.JTool.MakeArray<MapChip[][]>(new int[]{height, width});
				for(int yi=0;yi<mapchips_.Length;yi++)
				{
					for(int xi=0;xi<mapchips_[yi].Length;xi++)
					{
						// A count of 0 still creates the chip, with model 0 and frame 0, so the
						// grid has no null cells after loading.
						int stackCount = StreamUtil.ReadByte(dis);
						if(stackCount == 0)
						{
							mapchips_[yi][xi] = new MapChip(xi, yi);
							mapchips_[yi][xi].SetModelId(0, 0);
							continue;
						}
						mapchips_[yi][xi] = new MapChip(xi, yi);
						mapchips_[yi][xi].SetModelId(0, 0);
						for(int i=0;i<stackCount;i++)
						{
							int id = StreamUtil.ReadShort(dis);
							int frame = 0;
							if(id == -1)
							{
								id = 0;
							}
							else
							{
								frame = StreamUtil.ReadByte(dis);
							}
							if(i == 0)
								mapchips_[yi][xi].SetModelId(id, frame);
							else
								mapchips_[yi][xi].AddUnderStack(id, frame);
						}
					}
				}
			}
			finally
			{
				// The stream is closed and loading_ cleared even when reading fails.
				if(dis != null)
					dis.Close();
				dis = null;
				loading_ = false;
			}
		}

		public void UpdateViewRange()
		{
			// The lot is widened by one column on each side but not by extra rows.
			int[] range = GetViewRange(lotLeft_ - 1, lotTop_, lotRight_ + 1, lotBottom_);
			viewX_ = range[0];
			viewY_ = range[1];
			viewW_ = range[2];
			viewH_ = range[3];
		}

		private int[] getViewRange_tmp = new int[4];
		/// <summary>
		/// Uses the isometric x of the bottom-left and top-right cells and the isometric y of the
		/// top-left and bottom-right cells. It then pads 60 px on the left, 120 px on the right, 60
		/// px on top and 60 px on the bottom, and returns a shared {x, y, width, height} buffer.
		/// </summary>
		private int[] GetViewRange(int l, int t, int r, int b)
		{
			int left = int.MaxValue;
			int top = int.MaxValue;
			int right = int.MinValue;
			int bottom = int.MinValue;
			// 原点は土地左端
			left = apdat_.GetIsometricX(l, b);
			right = apdat_.GetIsometricX(r, t) + SIZE_W;
			top = apdat_.GetIsometricY(l, t);
			bottom = apdat_.GetIsometricY(r, b) + STEP_X;
			left -= SIZE_W;
			right += SIZE_W;
			top -= SIZE_W;
			bottom += STEP_X;
			getViewRange_tmp[0] = left;
			getViewRange_tmp[1] = top;
			getViewRange_tmp[2] = right - getViewRange_tmp[0];
			getViewRange_tmp[3] = bottom - getViewRange_tmp[1];
			return getViewRange_tmp;
		}

		/// <summary>
		/// Reads the width from row 0 and returns 0 for an empty grid, so the grid is assumed to be
		/// rectangular.
		/// </summary>
		public int GetWidthNum()
		{
			if(mapchips_.Length > 0)
			{
				return mapchips_[0].Length;
			}
			return 0;
		}

		public int GetHeightNum()
		{
			return mapchips_.Length;
		}

		/// <summary>
		/// マップを保存する。
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			// The flag block is sized for the whole grid, but only MY_AREA's 400 cells set bits,
			// as bit index % 8 of byte index / 8. For example, cell (xi 16, yi 17) has index (17 -
			// 16) * 20 + (16 - 14) = 22, which is byte 2, bit 6.
			byte[] flags = new byte[(mapchips_.Length * mapchips_[0].Length + 7) / 8];
			int index = 0;
			for(int yi=MY_AREA[1];yi<=MY_AREA[3];yi++)
			{
				for(int xi=MY_AREA[0];xi<=MY_AREA[2];xi++,index++)
				{
					if(mapchips_[yi][xi] != null)
						flags[index / 8] |= (byte)(0x01 << (index % 8));
				}
			}
			// Header: one byte for the width, one byte for the height, then the flag block written
			// with StreamUtil.Write; Deserialize reads it back with StreamUtil.Read.
			StreamUtil.WriteByte(os, (sbyte)mapchips_[0].Length);
			StreamUtil.WriteByte(os, (sbyte)mapchips_.Length);
			StreamUtil.Write(os, flags, true);
			// Chip bodies are written only for flagged cells and in the same row-major order, and
			// Deserialize depends on that order.
			for(int yi=MY_AREA[1];yi<=MY_AREA[3];yi++)
			{
				for(int xi=MY_AREA[0];xi<=MY_AREA[2];xi++)
				{
					if(mapchips_[yi][xi] != null)
						mapchips_[yi][xi].Serialize(os);
				}
			}
			// The building count is written as a short, followed by every building in buildings_
			// order.
			StreamUtil.WriteShort(os, (short)buildings_.elementCount);
			for(int i=0;i<buildings_.elementCount;i++)
			{
				Building b = (Building)buildings_.elementData[i];
				b.Serialize(os);
			}
		}
		/// <summary>
		/// マップを読み込み。施設が復元できていない可能性あり。
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			// mapchips_ must already be allocated to cover MY_AREA, because only flagged cells
			// inside it are replaced; other cells keep whatever chips they held.
			try
			{
				loading_ = true;
				//--------------------------------------------------
				// 古いデータをクリアする
				//--------------------------------------------------
				AppData.Gc();
				buildings_ = new FastVector();
				updateBuildings_ = new FastVector();
				invalidBuildings_ = new FastVector();
				// Human references collected while reading buildings are kept here until
				// DeserializeFinal passes them back to chips and buildings.
				deserializeHumans_ = new FastVector();
				int width			= StreamUtil.ReadByte(stream);
				int height			= StreamUtil.ReadByte(stream);
				byte[] flags		= StreamUtil.Read(stream, true);
				int index = 0;
				for(int yi=MY_AREA[1];yi<=MY_AREA[3];yi++)
				{
					for(int xi=MY_AREA[0];xi<=MY_AREA[2];xi++,index++)
					{
						if((flags[index / 8] & (0x01 << (index % 8))) != 0)
						{
							mapchips_[yi][xi] = new MapChip(xi, yi);
							mapchips_[yi][xi].Deserialize(stream);
						}
					}
				}
				// Buildings are only appended to buildings_ here. The tables, the spatial index
				// and the route costs are rebuilt when DeserializeFinal calls Setup.
				int bc = StreamUtil.ReadShort(stream);
				for(int i=0;i<bc;i++)
				{
					Building b = new Building();
					b.Deserialize(stream, this.deserializeHumans_);
					buildings_.AddElement(b);
				}
			}
			finally
			{
				loading_ = false;
			}
		}

		public FastVector deserializeHumans_ = null;
		/// <summary>
		/// This is the second phase of loading and must follow Deserialize. Chips and buildings
		/// resolve their references against deserializeHumans_, then Setup rebuilds every derived
		/// structure.
		/// </summary>
		public void DeserializeFinal()
		{
			for(int yi=0;yi<mapchips_.Length;yi++)
			{
				for(int xi=0;xi<mapchips_[yi].Length;xi++)
				{
					if(mapchips_[yi][xi] != null)
						mapchips_[yi][xi].DeserializeFinal();
				}
			}
			for(int i=0;i<buildings_.elementCount;i++)
			{
				Building b = (Building)buildings_.elementData[i];
				b.DeserializeFinal(this.deserializeHumans_);
			}
			Setup();
		}

		/// <summary>
		/// Clears and refills the 256 id buckets and the 64 type buckets from buildings_, leaving
		/// out ids or types of -1. Because GetMapChips results come from modelTable_, the cache is
		/// cleared afterwards.
		/// </summary>
		public void UpdateModelTable()
		{
			if(loading_)
				return;
			if(modelTable_ == null)
				modelTable_ = new FastVector[256];
			for(int i=0;i<modelTable_.Length;i++)
			{
				if(modelTable_[i] == null)
					modelTable_[i] = new FastVector();
				else
					modelTable_[i].RemoveAllElements();
			}
			for(int i=0;i<buildings_.elementCount;i++)
			{
				Building b = (Building)buildings_.elementData[i];
				int modelId = b.model_.id_;
				if(modelId != -1)
					modelTable_[modelId].AddElement(b);
			}
			if(modelTypeTable_ == null)
				modelTypeTable_ = new FastVector[64];
			for(int i=0;i<modelTypeTable_.Length;i++)
			{
				if(modelTypeTable_[i] == null)
					modelTypeTable_[i] = new FastVector();
				else
					modelTypeTable_[i].RemoveAllElements();
			}
			for(int i=0;i<buildings_.elementCount;i++)
			{
				Building b = (Building)buildings_.elementData[i];
				ChipModel m = b.model_;
				if(m.type_ != -1)
					modelTypeTable_[m.type_].AddElement(b);
			}
			ClearCache();
		}

		/// <summary>
		/// The frame defaults to the model's own frame_.
		/// </summary>
		public MapChip Build(int buildId, int xi, int yi, bool skipConstruction)
		{
			ChipModel m = null;
			int newFrame = 0;
			if(buildId != -1)
			{
				m = apdat_.chipModels_[buildId];
				newFrame = m.frame_;
			}
			else
			{
				newFrame = 0;
			}
			return Build(buildId, xi, yi, skipConstruction, newFrame);
		}

		/// <summary>
		/// (xi, yi) is the highest-index corner of the footprint: a w by h model covers columns xi
		/// - w + 1 to xi and rows yi - h + 1 to yi. For example, a 2 by 3 model placed at (10, 8)
		/// covers xi 9 to 10 and yi 6 to 8.
		/// </summary>
		public MapChip Build(int buildId, int xi, int yi, bool skipConstruction, int frame)
		{
			MapChip[][] arr = mapchips_;
			if(arr[yi][xi] == null)
			{
				arr[yi][xi] = new MapChip(xi, yi);
				arr[yi][xi].SetModelId(0, 0);
			}
			ChipModel m = apdat_.chipModels_[buildId];
			MapChip mc = arr[yi][xi];

			//マップチップのBSPを消す
			int oldX = mc.GetParent().xi_;
			// The old footprint is taken from the chip's parent and current model before anything
			// changes, and the same rectangle is used both to unregister and to re-register below.
			int oldY = mc.GetParent().yi_;
			int oldW = mc.GetModel().GetWidthNum(mc.GetFrame());
			int oldH = mc.GetModel().GetHeightNum(mc.GetFrame());
			// Chips must leave the spatial index before their model or frame changes, because
			// UnregistBsp finds their buckets by recomputing the bounding rectangle.
			if(!loading_ && update_)
			{
				for(int j=0;j<oldW;j++)
				{
					for(int i=0;i<oldH;i++)
					{
						UnregistBsp(arr[oldY-i][oldX-j]);
					}
				}
			}

			//マップチップの建物がある場合
			if(m.Check(4096))
			{
				// Each placement of a model that passes Check(4096) creates a new Building shared
				// by every footprint chip.
				Building b = new Building(mc.xi_, mc.yi_);
				b.SetModelId(m.id_ , frame);
				b.buildWait_ = b.buildMaxWait_ = m.buildWait_;
				buildings_.AddElement(b);
				UpdateBuildingList(b);
				// Outside loading, the building is appended to the tables here instead of waiting
				// for a full rebuild, and the GetMapChips cache is cleared.
				if(!loading_)
				{
					modelTable_[m.id_].AddElement(b);
					if(m.type_ != -1)
					{
						modelTypeTable_[m.type_].AddElement(b);
					}
					ClearCache();
				}
				int w = m.GetWidthNum(frame);
				int h = m.GetHeightNum(frame);
				MapChip[][] blds = java.util.JTool.MakeArray<MapChip[][]>(new int[]{h, w});
				for(int yj=0;yj<blds.Length;yj++)
				{
					for(int xj=0;xj<blds[yj].Length;xj++)
					{
						int cx = xi - (w - 1) + xj;
						int cy = yi - (h - 1) + yj;
						// Missing footprint chips are created. A chip that already belongs to a
						// building has that building destructed first, which in turn calls back
						// into Build and Destruct.
						if(arr[cy][cx] == null)
						{
							arr[cy][cx] = new MapChip(cx, cy);
							arr[cy][cx].SetModelId(0, 0);
						}
						else
						{
							if(arr[cy][cx].GetBuilding() != null)
							{
								Destruct(arr[cy][cx]);
							}
						}
						MapChip tmp2 = arr[cy][cx];
						blds[yj][xj] = tmp2;
						tmp2.SetBuilding(b);
					}
				}
				b.mapchips_ = blds;
				// With skipConstruction, or with no build wait, BuildEnd runs at once. Otherwise
				// route costs around the footprint are refreshed from its top-left cell,
				// b.mapchips_[0][0].
				if(skipConstruction)
					b.buildWait_ = 0;
				if(b.buildWait_ == 0)
					b.BuildEnd(skipConstruction);
				else if(!loading_)
				{
					MapChip tmp = b.mapchips_[0][0];
					UpdateNeighborRouteCost(tmp.xi_, tmp.yi_, w, h);
				}
			}
			//マップチップの建物がない場合
			else
			{
				// Models without a building are set straight onto the chip and finished.
				mc.SetModelId(m.id_, frame);
				mc.BuildEnd(true);
			}
			//マップチップのBSPを建てる
			if(!loading_ && update_)
			{
				for(int j=0;j<oldW;j++)
				{
					for(int i=0;i<oldH;i++)
					{
						RegistBsp(arr[oldY-i][oldX-j]);
					}
				}
			}
			// Neighbour chips change only while the chip is constructing. After that, outside
			// loading, UpdateCounterTable rechecks the old footprint grown by one cell on each
			// side.
			if(!loading_ && mc.IsConstructing())
				mc.ChangeNeighborChips();

			//--------------------------------------------------
			// 更新
			//--------------------------------------------------
			if(!loading_)
				UpdateCounterTable(oldX - 1, oldY - 1, oldW + 2, oldH + 2);

			// Returns the chip at (xi, yi) itself, which for a multi-cell model is its footprint
			// corner.
			return arr[yi][xi];
		}

		/// <summary>
		/// Builds a mask with bit i set when the neighbour in DIRECT1[i] matches the model's joint
		/// id neither through its chip model nor through its ground model. The ground model counts
		/// only when CheckSpace is true, and neighbours off the grid always set their bit. The
		/// method returns the mask minus one, so a mismatch only at neighbour 2 gives mask 4 and
		/// frame 3.
		/// </summary>
		public int GetMergeFrame(int xi, int yi, int modelId)
		{
			MapChip[][] arr = mapchips_;
			MapChip mc = arr[yi][xi];
			// Returns 0 for a null cell, and returns -1 when the model has no joint, which Setup
			// treats as frame 0.
			if(mc == null)
				return 0;
			ChipModel m1 = apdat_.chipModels_[modelId];
			int flag = 0;
			if(m1.jointMapChip_ == -1)
				return -1;
			for(int i=0;i<AppData.DIRECT1.Length;i++)
			{
				int x2 = xi + AppData.DIRECT1[i][0];
				int y2 = yi + AppData.DIRECT1[i][1];
				int jInt = m1.jointMapChip_;
				int jChip = -1;
				int jLand = -1;
				if(CheckDataRange(x2, y2))
				{
					MapChip chip = arr[y2][x2];
					if(chip != null)
					{
						jChip = chip.GetModel().jointMapChip_;
					}
					if(chip != null && chip.CheckSpace() && chip.groundModel_ != -1)
					{
						// マップチップと土地の結合を相互に行う
						jLand = apdat_.chipModels_[chip.groundModel_].jointMapChip_;
					}
				}
				if(jInt != jChip && jInt != jLand)
					flag |= 1 << (i & 0x1F);
			}
			// When every neighbour matches, the mask is 0, and the result is the last frame of the
			// joint model's sprite set; its index is seb_ modulo 1000.
			if(flag == 0)
			{
				int seb = apdat_.chipModels_[m1.jointMapChip_].seb_;
				kairo.unity.ui.ResourceManager res = apdat_.resChip_[0];
				return res.seb[seb % 1000].GetMaxFrame() - 1;
			}
			return flag - 1;
		}

		public void Destruct(MapChip chip)
		{
			Destruct(chip, false);
		}
		/// <summary>
		/// Works on the whole footprint of the chip's parent. A model-18 footprint is refilled with
		/// model 6, with frames 0 and 1 swapped and any other frame becoming 0. With notEmpty,
		/// cells that report IsEmptyChip get model 2.
		/// </summary>
		public void Destruct(MapChip chip, bool notEmpty)
		{
			if(chip == null)
				return;
			Building b = chip.GetBuilding();
			ChipModel m = chip.GetModel();
			MapChip[][] arr = mapchips_;
			int frame		= chip.GetFrame();
			int width		= m.GetWidthNum(frame);
			int height		= m.GetHeightNum(frame);
			// The geometry is captured before DestructEnd, so the same rectangle is used to
			// unregister, to rebuild and to re-register.
			int oldX		= chip.GetParent().xi_;
			int oldY		= chip.GetParent().yi_;
			if(!loading_ && update_)
			{
				for(int j=0;j<width;j++)
				{
					for(int i=0;i<height;i++)
					{
						UnregistBsp(arr[oldY-i][oldX-j]);
					}
				}
			}

			if(b != null)
				b.DestructEnd();
			else
				chip.DestructEnd();

			// Each Build call here also updates its own spatial-index entries when update_ is set.
			if(m.id_ == 18)
			{
				int frame2 = 0;
				if(frame == 0)
					frame2 = 1;
				else if(frame == 1)
					frame2 = 0;
				for(int i=0;i<width;i++)
				for(int j=0;j<height;j++)
				{
					int x2 = oldX - i;
					int y2 = oldY - j;
					Build(6, x2, y2, true, frame2);
				}
			}
			// 空地を作る
			if(notEmpty)
			{
				for(int i=0;i<width;i++)
				for(int j=0;j<height;j++)
				{
					int x2 = oldX - i;
					int y2 = oldY - j;
					if(arr[y2][x2].IsEmptyChip())
						Build(2, x2, y2, true);
				}
			}
			if(!loading_ && update_)
			{
				for(int j=0;j<width;j++)
				{
					for(int i=0;i<height;i++)
					{
						RegistBsp(arr[oldY-i][oldX-j]);
					}
				}
			}
			//--------------------------------------------------
			// 更新メソッド
			//--------------------------------------------------
			if(!loading_)
			{
				// Outside loading, the offscreen buffer is reset and the counters in the footprint
				// plus a one-cell border are rechecked.
				ChangeMapChip();
				UpdateCounterTable(oldX - 1, oldY - 1, width + 2, height + 2);
			}
		}

		public RouteNode[][] GetRouteMapDFS(int xi, int yi)
		{
			return GetRouteMapDFS(xi, yi, int.MaxValue, null);
		}
		/// <summary>
		/// Expands outward one layer at a time from a FIFO queue, using only row 0 of each chip's
		/// neighborRouteCost_, where a negative value blocks the move. Layer t gets cost t * 10,
		/// and the search stops when the queue empties or t reaches max. For example, max 3 assigns
		/// costs 10 and 20 and then stops. The result goes into nodeMap when one is given,
		/// otherwise into the shared routeMap_.
		/// </summary>
		public RouteNode[][] GetRouteMapDFS(int xi, int yi, int max, RouteNode[][] nodeMap)
		{
			MapChip[][] arr		= mapchips_;
			int width			= GetWidthNum();
			int height			= GetHeightNum();
			if(nodeMap == null)
			{
				if(routeMap_ == null || routeMap_.Length != height || routeMap_[0].Length != width)
					routeMap_ = java.util.JTool.MakeArray<RouteNode[][]>(new int[]{height, width});
				nodeMap = routeMap_;
			}
			// Nodes are allocated only when [0][0] is null, so a node map is expected to be either
			// fully filled or empty.
			if(nodeMap[0][0] == null)
			{
				for(int yj=0;yj<height;yj++)
				{
					for(int xj=0;xj<width;xj++)
					{
						nodeMap[yj][xj] = new RouteNode(xj, yj);
					}
				}
			}
			for(int yj=0;yj<height;yj++)
			{
				for(int xj=0;xj<width;xj++)
				{
					nodeMap[yj][xj].fromX_ = -1;
					nodeMap[yj][xj].cost_ = int.MaxValue;
					nodeMap[yj][xj].flag_ = 0;
				}
			}
			// Bit 0x01 marks a node as reached. Because it is set when the node is queued, each
			// node keeps the fewest-step path to it.
			nodeMap[yi][xi].cost_ = 0;
			nodeMap[yi][xi].flag_ |= 0x01;

			int t = 1;
			routeQueueIndex_ = 0;
			routeQueue_[routeQueueIndex_] = nodeMap[yi][xi];
			routeQueueSize_ = 1;
			while(routeQueueSize_ > 0)
			{
				// Processes exactly the nodes queued in the previous layer before t advances.
				int cc = routeQueueSize_;
				for(int i=0;i<cc;i++)
				{
					RouteNode src = routeQueue_[routeQueueIndex_];
					routeQueueIndex_ = (routeQueueIndex_ + 1) % routeQueue_.Length;
					routeQueueSize_--;
					for(int j=0;j<AppData.DIRECT1.Length;j++)
					{
						if(arr[src.y_][src.x_] == null)
							continue;
						int curCost = arr[src.y_][src.x_].neighborRouteCost_[0][j];
						if(curCost < 0)
							continue;
						int nx = src.x_ + AppData.DIRECT1[j][0];
						int ny = src.y_ + AppData.DIRECT1[j][1];
						RouteNode tar = nodeMap[ny][nx];
						if((tar.flag_ & 0x01) != 0)
							continue;
						if(curCost != -1)
						{
							tar.fromX_ = src.x_;
							tar.fromY_ = src.y_;
							tar.cost_ = t * ONE_STEP_COST;
							tar.flag_ |= 0x01;
							routeQueue_[(routeQueueIndex_ + routeQueueSize_) % routeQueue_.Length] = tar;
							routeQueueSize_++;
						}
						else
						{
							tar.flag_ |= 0x01;
						}
					}
				}
				t++;
				if(t >= max)
					break;
			}
			return nodeMap;
		}

		public RouteNode[][] GetRouteMap(int xi, int yi)
		{
			return GetRouteMap(xi, yi, -1, -1, -1, false);
		}
		public RouteNode[][] GetRouteMap(int xi, int yi, int priorityDir)
		{
			return GetRouteMap(xi, yi, -1, -1 ,priorityDir, false);
		}
		public RouteNode[][] GetRouteMap(int xi1, int yi1, int xi2, int yi2)
		{
			return GetRouteMap(xi1, yi1, xi2, yi2, -1, false);
		}
		public RouteNode[][] GetRouteMap(int xi1, int yi1, int xi2, int yi2, bool force)
		{
			return GetRouteMap(xi1, yi1, xi2, yi2, -1, force);
		}
		public RouteNode[][] GetRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir)
		{
			return GetRouteMap(xi1, yi1, xi2, yi2, priorityDir, false);
		}
		public RouteNode[][] GetRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir, bool force)
		{
			return GetRouteMap(xi1, yi1, xi2, yi2, priorityDir, force, null);
		}
		int[] getRouteMap_tmp = new int[2];
		/// <summary>
		/// goal receives the chosen target cell, or -1, -1 when there is none; a shared buffer is
		/// used when goal is null. With force and a goal cell, a failed search is repeated under
		/// C3TYPE_FORCE, and the finally block always restores C3TYPE_DEFAULT.
		/// </summary>
		public RouteNode[][] GetRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir, bool force, int[] goal)
		{
			if(goal == null)
				goal = getRouteMap_tmp;
			try
			{
				RouteNode[][] rm = _getRouteMap(xi1, yi1, xi2, yi2, priorityDir, goal);
				if(force && xi2 != -1 && yi2 != -1 && goal[0] == -1)
				{
					c3Type_ = C3TYPE_FORCE;
					rm = _getRouteMap(xi1, yi1, xi2, yi2, priorityDir, goal);
				}
				return rm;
			}
			finally
			{
				c3Type_ = C3TYPE_DEFAULT;
			}
		}

		/// <summary>
		/// Best-first search into routeMap_ from (xi1, yi1). With a goal cell, it marks the goal's
		/// building and a ring of cells around it as targets (bit 0x04), orders the queue by hcost_
		/// = cost + 30 * the Manhattan distance to the goal, and keeps the cheapest target reached.
		/// With xi2 = -1 there is no estimate and no target, so it expands every reachable cell by
		/// cost, and goal stays -1.
		/// </summary>
		private RouteNode[][] _getRouteMap(int xi1, int yi1, int xi2, int yi2, int priorityDir, int[] goal)
		{
			MapChip[][] arr				= mapchips_;
			int width					= GetWidthNum();
			int height					= GetHeightNum();
			//////////////////////////////////////////////////////////////////
			// 経路マップ作成前の準備
			//////////////////////////////////////////////////////////////////
			if(routeMap_ == null || routeMap_.Length != height || routeMap_[0].Length != width)
				routeMap_ = java.util.JTool.MakeArray<RouteNode[][]>(new int[]{height, width});
			if(routeMap_[0][0] == null)
			{
				for(int yj=0;yj<height;yj++)
				{
					for(int xj=0;xj<width;xj++)
					{
						routeMap_[yj][xj] = new RouteNode(xj, yj);
					}
				}
			}
			for(int yj=0;yj<height;yj++)
			{
				for(int xj=0;xj<width;xj++)
				{
					RouteNode node = routeMap_[yj][xj];
					node.fromX_ = -1;
					// Flag bits used below: 0x01 popped, 0x02 currently queued, 0x04 target, 0x08
					// chosen goal.
					node.cost_ = node.hcost_ = int.MaxValue;
					node.flag_ = 0;
				}
			}
			// tcost becomes the smallest way into the building among the ring cells, or 0 if there
			// is none, and is subtracted from every target's entry cost so those costs are
			// measured relative to it.
			int tcost					= int.MaxValue;							//C3の追加ステップ
			// 建物の周囲を求める
			int x3						= 0;
			int y3						= 0;
			int w3						= 1;
			int h3						= 1;
			if(xi2 != -1)
			{
				MapChip tmp				= mapchips_[yi2][xi2];
				if(tmp != null)
				{
					tmp					= tmp.GetParent();
					routeMap_[yi2][xi2].flag_ |= 0x04;
					// The ring is one cell wide around the footprint. For a 2 by 2 model whose
					// parent is at (10, 10), w3 is 4 and x3 is 8, so the ring takes columns 8 and
					// 11 around footprint columns 9 to 10.
					w3 = h3 = 3;										// 建物を囲む四角形
					if(tmp != null)
					{
						ChipModel m = tmp.GetModel();
						w3 = m.GetWidthNum(tmp.GetFrame()) + 2;
						h3 = m.GetHeightNum(tmp.GetFrame()) + 2;
					}
					x3 = tmp.xi_ - (w3 - 2);
					y3 = tmp.yi_ - (h3 - 2);
					for(int yj=0;yj<h3;yj++)
					{
						for(int xj=0;xj<w3;xj++)
						{
							// Ring corners and cells off the grid are never targets.
							if((yj == 0 || yj == h3 - 1) && (xj == 0 || xj == w3 - 1))
								continue;
							int cx = x3 + xj;
							int cy = y3 + yj;
							if(cy < 0 || routeMap_.Length <= cy || cx < 0 || routeMap_[cy].Length <= cx)
								continue;
							//****************** 建物自身をC3対象に含める ******************
							if(1 <= yj && yj <= h3 - 2 && 1 <= xj && xj <= w3 - 2)
							{
								routeMap_[cy][cx].flag_ |= 0x04;
							}
							//****************** 建物周辺をC3対象に含める ******************
							else
							{
								// The side of the ring sets dir: the left column gives 3, the
								// right column 1, the top row 0 and the bottom row 2. f is the
								// adjacent cell in direction (dir + 2) % 4, and its cost toward
								// dir decides whether the ring cell is a target.
								int type = 0;
								if(c3Type_ == C3TYPE_FORCE)
									type = 1;
								int dir = -1;
								if(xj == 0)
									dir = 3;
								else if(xj == w3 - 1)
									dir = 1;
								else if(yj == 0)
									dir = 0;
								else
									dir = 2;

								// A ring cell whose default-row cost is also passable counts as a
								// free way in, with cost 0.
								MapChip f = arr[cy + AppData.DIRECT1[(dir + 2) % 4][1]][cx + AppData.DIRECT1[(dir + 2) % 4][0]];
								short cost = f.neighborRouteCost_[type][dir];
								if(cost >= 0 && f != null)
								{
									routeMap_[cy][cx].flag_ |= 0x04;
									if(f.neighborRouteCost_[0][dir] >= 0)
										cost = 0;
									if(cost < tcost)
										tcost = cost;
								}
							}
						}
					}
					if(tcost == int.MaxValue)
						tcost = 0;
				}
			}

			routeMap_[yi1][xi1].cost_ = 0;
			routeMap_[yi1][xi1].hcost_ = 0;
			routeQueueIndex_ = 0;
			routeQueue_[routeQueueIndex_] = routeMap_[yi1][xi1];
			routeQueueSize_ = 1;

			//--------------------------------------------------
			// 経路マップ作成
			//--------------------------------------------------
			bool reach = false; // ゴール発見フラグ
			int backup = int.MaxValue;
			RouteNode target = null;
			// When the start cell is already a target, backup starts from its entry cost, so the
			// search ends as soon as nothing cheaper can be popped.
			if((routeMap_[yi1][xi1].flag_ & 0x04) != 0)
			{
				RouteNode init = routeMap_[yi1][xi1];
				int cost = 0;
				// An extra entry cost applies only on the ring, and only when the default row
				// blocks the step into the building; it is then the selected row's cost minus
				// tcost.
				if(init.x_ == x3 || init.x_ == (x3 + w3) - 1 || init.y_ == y3 || init.y_ == (y3 + h3) - 1)
				{
					int dir = 0;
					if(init.x_ == x3)
						dir = 1;
					else if(init.y_ == y3)
						dir = 2;
					else if(init.x_ == x3 + w3 - 1)
						dir = 3;
					int type = 0;
					if(c3Type_ == C3TYPE_FORCE)
						type = 1;
					MapChip chip = arr[init.y_ + AppData.DIRECT1[dir][1]][init.x_ + AppData.DIRECT1[dir][0]];
					if(chip != null && chip.neighborRouteCost_[0][(dir + 2) % 4] < 0)
						cost = chip.neighborRouteCost_[type][(dir + 2) % 4] - tcost;
				}
				backup = cost + init.cost_;
				target = init;
			}
			// The queue is kept sorted by ascending hcost_, so the head is always the cheapest
			// entry.
			while(routeQueueSize_ > 0)
			{
				// 最小コストの経路を配列から取り出す。
				RouteNode qt		= routeQueue_[routeQueueIndex_];
				routeQueueIndex_	= (routeQueueIndex_ + 1) % routeQueue_.Length;
				routeQueueSize_--;
				// Clearing 0x02 lets a later, cheaper path put this node back into the queue.
				qt.flag_ &= ~0x02;
				qt.flag_ |= 0x01;
				//--------------------------------------------------
				// 到達不可能な場合は、抜ける
				//--------------------------------------------------
				if(qt.cost_ == int.MaxValue)
					break;
				//--------------------------------------------------
				// 建物にたどり着いた場合は、backupよりコストが小さくなるまで継続
				//--------------------------------------------------
				if((qt.flag_ & 0x04) != 0)
					reach = true;
				// Stops once a target has been popped and the best target cost found so far is no
				// higher than the cost of the node just popped.
				if(backup <= qt.cost_ && reach)
					break;
				//--------------------------------------------------
				// 隣接方向への経路チェック
				//--------------------------------------------------
				for(int i=0;i<AppData.DIRECT3.Length;i++)
				{
					MapChip mc = arr[qt.y_][qt.x_];
					if(mc == null)
						continue;
					// Row 0 holds the default costs; under C3TYPE_FORCE its blocks are ignored,
					// but row 1 must still be non-negative and supplies the step cost.
					int curCost = mc.neighborRouteCost_[0][AppData.DIRECT3_DIR[i]];
					//--------------------------------------------------
					// 通行禁止の場合はスキップ
					//--------------------------------------------------
					if(curCost < 0 && c3Type_ == C3TYPE_DEFAULT)
						continue;
					int f_curCost = mc.neighborRouteCost_[1][AppData.DIRECT3_DIR[i]];
					if(f_curCost < 0)
						continue;
					//--------------------------------------------------
					// 移動先のコストが既により小さい値で入力されていた場合はスキップ
					//--------------------------------------------------
					int nx = qt.x_ + AppData.DIRECT3[i][0];
					int ny = qt.y_ + AppData.DIRECT3[i][1];
					// For example, a node entered from (4, 5) at (5, 5) that moves on to (5, 6)
					// has turned, so it pays one extra.
					if(qt.fromX_ != -1)
					{
						// 曲がる方向によってプラスコストを掛ける。(0:直進 1:曲がる)
						if((nx - qt.x_) != (qt.x_ - qt.fromX_) || (ny - qt.y_) != (qt.y_ - qt.fromY_))
							f_curCost++;
					}
					else
					{
						// 曲がる方向によってプラスコストを掛ける。(0:直進 1:曲がる)
						if(priorityDir != -1 && AppData.DIRECT3_DIR[i] != priorityDir)
							f_curCost++;
					}
					int cost = qt.cost_ + f_curCost;
					int addCost = 0;
					if(xi2 != -1)
					{
						// 推測位置の計算
						int xDist = nx - xi2;
						if(xDist < 0)
							xDist = -xDist;
						int yDist = ny - yi2;
						if(yDist < 0)
							yDist = -yDist;
						// For example, a neighbour 3 columns and 2 rows from the goal adds 5 * 10
						// * 3 = 150.
						addCost = (xDist + yDist) * ONE_STEP_COST * 3; // マンハッタン距離*3程度
					}
					RouteNode tar = routeMap_[ny][nx];
					// Using <= lets a path with an equal estimate replace the recorded parent.
					if(cost + addCost <= tar.hcost_)
					{
						//--------------------------------------------------
						// 経路ステップ数の記入と、空間キューへの挿入
						//--------------------------------------------------
						tar.fromX_  = qt.x_;
						tar.fromY_  = qt.y_;
						tar.cost_   = cost;
						tar.hcost_  = cost + addCost;
						// A target's total is its entry cost plus its path cost, and the lowest
						// total is kept in backup and target.
						if((tar.flag_ & 0x04) != 0)
						{
							int bcost = 0;
							if(tar.x_ == x3 || tar.x_ == (x3 + w3) - 1 || tar.y_ == y3 || tar.y_ == (y3 + h3) - 1)
							{
								int dir = 0;
								if(tar.x_ == x3)
									dir = 1;
								else if(tar.y_ == y3)
									dir = 2;
								else if(tar.x_ == x3 + w3 - 1)
									dir = 3;
								int type = 0;
								if(c3Type_ == C3TYPE_FORCE)
									type = 1;
								MapChip chip = arr[tar.y_ + AppData.DIRECT1[dir][1]][tar.x_ + AppData.DIRECT1[dir][0]];
								if(chip != null && chip.neighborRouteCost_[0][(dir + 2) % 4] < 0)
									bcost = chip.neighborRouteCost_[type][(dir + 2) % 4] - tcost;
							}
							bcost += tar.cost_;
							if(bcost < backup)
							{
								backup = bcost;
								target = tar;
							}
						}
						if((tar.flag_ & 0x02) == 0)
						{
							//--------------------------------------------------
							// 末尾から要素を舐めて行く
							//--------------------------------------------------
							int j;
							// Insertion from the tail shifts higher hcost_ entries back one slot.
							// Equal values stop the shift, so ties leave the queue in FIFO order.
							for(j=routeQueueSize_-1;j>=0;j--)
							{
								RouteNode sc = routeQueue_[(routeQueueIndex_ + j) % routeQueue_.Length];
								if(tar.hcost_ >= sc.hcost_)
									break;
								routeQueue_[(routeQueueIndex_ + j + 1) % routeQueue_.Length] = sc;
							}
							routeQueue_[(routeQueueIndex_ + j + 1) % routeQueue_.Length] = tar;
							routeQueueSize_++;
							tar.flag_ |= 0x02;
						}
						else
						{
							// An already queued node has a lower or equal new estimate. Its old
							// slot i2 is at or after the first slot i1 whose hcost_ is at least
							// the new value, so shifting the entries from i1 to i2 back by one and
							// writing the node at i1 keeps the order.
							int i1;
							for(i1=0;i1<routeQueueSize_;i1++)
							{
								RouteNode tg = routeQueue_[(routeQueueIndex_ + i1) % routeQueue_.Length];
								if(tar.hcost_ <= tg.hcost_)
									break;
							}
							int i2;
							for(i2=i1;i2<routeQueueSize_;i2++)
							{
								RouteNode ag = routeQueue_[(routeQueueIndex_ + i2) % routeQueue_.Length];
								if(tar == ag)
									break;
							}
							for(int j=i2-1;j>=i1;j--)
							{
								routeQueue_[(routeQueueIndex_ + j + 1) % routeQueue_.Length] = routeQueue_[(routeQueueIndex_ + j) % routeQueue_.Length];
							}
							routeQueue_[(routeQueueIndex_ + i1) % routeQueue_.Length] = tar;
						}
					}
				}
			}
			// The goal stays -1, -1 unless a target was recorded, and the chosen node is marked
			// with 0x08.
			goal[0] = goal[1] = -1;
			if(target != null)
			{
				target.flag_ |= 0x08;
				goal[0] = target.x_;
				goal[1] = target.y_;
			}
			return routeMap_;
		}

		/// <summary>
		/// Collects the buildings of every model for which Check(flag) is true. Results are
		/// memoized per flag value in cache_ until ClearCache runs, so callers receive the same
		/// array instance.
		/// </summary>
		public Building[] GetMapChips(int flag)
		{
			for(int i=0;i<cache_.elementCount;i++)
			{
				object[] c = (object[])cache_.elementData[i];
				if(((java.lang.JInteger)c[0]).IntValue() == flag)
				{
					return (Building[])c[1];
				}
			}
			FastVector v		= new FastVector();
			for(int i=0;i<apdat_.chipModels_.Length;i++)
			{
				if(apdat_.chipModels_[i] == null)
					continue;
				if(apdat_.chipModels_[i].Check(flag))
				{
					for(int j=0;j<modelTable_[i].elementCount;j++)
					{
						v.AddElement(modelTable_[i].elementData[j]);
					}
				}
			}
			Building[] result = apdat_.BuildingFastVectorToArray(v);
			cache_.AddElement(new object[]{new java.lang.JInteger(flag), result});
			return result;
		}

		/// <summary>
		/// Converts the type bucket on every call, without caching.
		/// </summary>
		public Building[] GetTypeMapChips(int type)
		{
			return apdat_.BuildingFastVectorToArray(modelTypeTable_[type]);
		}

		/// <summary>
		/// False for cells off the grid and for cells that UpdateLotMap left at -1.
		/// </summary>
		public bool CheckLot(int xi, int yi)
		{
			if(!CheckDataRange(xi, yi))
				return false;
			return lotMap_[yi][xi] != -1;
		}

		/// <summary>
		/// Checks each row's own length, so it does not rely on the grid being rectangular.
		/// </summary>
		public bool CheckDataRange(int xi, int yi)
		{
			return 0 <= yi && yi < mapchips_.Length && 0 <= xi && xi < mapchips_[yi].Length;
		}

		public void ClearCache()
		{
			cache_.RemoveAllElements();
		}

		/// <summary>
		/// Converts a screen point to a cell and returns the chip's parent, or null when the cell
		/// is off the grid or empty.
		/// </summary>
		public MapChip GetMapChip(float x, float y)
		{
			int[] xy = GetCellLocation((int)x, (int)y);
			int xi = xy[0], yi = xy[1];
			if(CheckDataRange(xi, yi))
			{
				MapChip chip = mapchips_[yi][xi];
				if(chip == null)
					return null;
				return chip.GetParent();
			}
			return null;
		}

		/// <summary>
		/// With parent false, returns the cell's own chip instead of its parent.
		/// </summary>
		public MapChip GetMapChip(float x, float y, bool parent)
		{
			int[] xy = GetCellLocation((int)x, (int)y);
			int xi = xy[0], yi = xy[1];
			if(CheckDataRange(xi, yi))
			{
				MapChip chip = mapchips_[yi][xi];
				if(chip == null)
					return null;
				if(parent)
					return chip.GetParent();
				return chip;
			}
			return null;
		}

		public Building GetBuilding(float x, float y)
		{
			MapChip mchip = GetMapChip(x, y);
			if(mchip != null)
				return mchip.GetBuilding();
			return null;
		}

		public void UpdateNeighborChips()
		{
			for(int i=0;i<mapchips_.Length;i++)
			{
				for(int j=0;j<mapchips_[i].Length;j++)
				{
					if(mapchips_[i][j] != null)
						mapchips_[i][j].UpdateNeighborChips();
				}
			}
		}

		public void UpdateNeighborChips(int deck)
		{
			for(int i=0;i<mapchips_.Length;i++)
			{
				for(int j=0;j<mapchips_[i].Length;j++)
				{
					if(mapchips_[i][j] != null)
						mapchips_[i][j].UpdateNeighborChips();
				}
			}
		}

		/// <summary>
		/// Recomputes the route costs of every non-null chip.
		/// </summary>
		public void UpdateNeighborRouteCost()
		{
			long t1 = java.lang.JSystem.CurrentTimeMillis();
			for(int i=0;i<mapchips_.Length;i++)
			{
				for(int j=0;j<mapchips_[i].Length;j++)
				{
					if(mapchips_[i][j] != null)
						mapchips_[i][j].UpdateNeighborRouteCost();
				}
			}
		}

		public void ChangeMapChip()
		{
			apdat_.frmGame_.ResetOffscreen();
		}

		public int[] GetCellLocation(float x, float y)
		{
			return GetCellLocation((int)x, (int)y);
		}
		int[] getCellLocation_tmp = new int[2];
		/// <summary>
		/// Inverse isometric mapping into a shared two-element buffer. The +3000 and +1500 offsets
		/// equal 100 steps, which keeps moderately negative inputs positive through the division;
		/// the -100 then removes them. For example, point (60, 30) gives (3090 / 30 - 100) / 2 = 1
		/// and (1515 / 15 - 100) / 2 = 0, so cell (1, 0).
		/// </summary>
		public int[] GetCellLocation(int x, int y)
		{
			getCellLocation_tmp[0] = x + y * STEP_X / STEP_Y - STEP_X + 3000;
			getCellLocation_tmp[1] = y - x * STEP_Y / STEP_X + STEP_Y + 1500;
			getCellLocation_tmp[0] = (getCellLocation_tmp[0] / STEP_X - 100) / 2;
			getCellLocation_tmp[1] = (getCellLocation_tmp[1] / STEP_Y - 100) / 2;
			return getCellLocation_tmp;
		}

		/// <summary>
		/// Grows the rectangle by one cell on each side, skips its four corners and any cells off
		/// the grid. For example, (5, 5, 2, 2) refreshes the 4 by 4 block from 4 to 7 minus its
		/// corners, which is 12 chips.
		/// </summary>
		public void UpdateNeighborRouteCost(int x, int y, int w, int h)
		{
			x--;
			y--;
			w+=2;
			h+=2;
			MapChip[][] marr = mapchips_;
			for(int yj=y;yj<y+h;yj++)
			{
				for(int xj=x;xj<x+w;xj++)
				{
					if(yj < 0 || marr.Length <= yj || xj < 0 || marr[yj].Length <= xj)
						continue;
					if((yj == y || yj == y + h - 1) && (xj == x || xj == x + w - 1))
						continue;
					if(marr[yj][xj] != null) marr[yj][xj].UpdateNeighborRouteCost();
				}
			}
		}

		/// <summary>
		/// Packs two signed bytes per node in row-major order. The first is the parent side (0 when
		/// fromY_ is j - 1, 2 when it is j + 1, 3 when fromX_ is i - 1, 1 when it is i + 1,
		/// otherwise -1). The second is the cost in steps capped at 127, or -128 when the node is
		/// unreachable; a cost of 250 packs as 25.
		/// </summary>
		public sbyte[] ConvertToCache(RouteNode[][] routeMap)
		{
			sbyte[] proute = new sbyte[routeMap.Length * routeMap[0].Length * 2];
			int cnt = 0;
			for(int j=0;j<routeMap.Length;j++)
			{
				for(int i=0;i<routeMap[j].Length;i++)
				{
					RouteNode tar = routeMap[j][i];
					sbyte dir = -1;
					if(tar.fromY_ == j - 1)
						dir = 0;
					else if(tar.fromY_ == j + 1)
						dir = 2;
					else if(tar.fromX_ == i - 1)
						dir = 3;
					else if(tar.fromX_ == i + 1)
						dir = 1;
					sbyte cost = -128;
					if(tar.cost_ < int.MaxValue)
						cost = (sbyte)AppData.ClampMax(tar.cost_ / ONE_STEP_COST, 127);
					proute[cnt++] = dir;
					proute[cnt++] = cost;
				}
			}
			return proute;
		}

		/// <summary>
		/// Writes into routeMap_, which must already be allocated at the cached size. It rebuilds
		/// fromX_ and fromY_ from the side byte and multiplies the step count back by 10. hcost_ is
		/// not restored, and every node gets flag 0x02.
		/// </summary>
		public void ConvertFromCache(byte[] cache)
		{
			int cnt = 0;
			for(int j=0;j<routeMap_.Length;j++)
			{
				for(int i=0;i<routeMap_[j].Length;i++)
				{
					RouteNode tar = routeMap_[j][i];
					sbyte cost = (sbyte)cache[cnt + 1];
					tar.cost_ = int.MaxValue;
					if(cost != -128)
						tar.cost_ = cost * ONE_STEP_COST;
					tar.fromX_ = (sbyte)i;
					tar.fromY_ = (sbyte)j;
					tar.flag_ = 0x02;
					byte dir = cache[cnt];
					cnt += 2;
					if(dir == 0)
						tar.fromY_--;
					else if(dir == 1)
						tar.fromX_++;
					else if(dir == 2)
						tar.fromY_++;
					else if(dir == 3)
						tar.fromX_--;
					else
						tar.fromX_ = tar.fromY_ = -1;
				}
			}
		}

		/// <summary>
		/// mapchips_ is null afterwards, so the methods that walk the grid need Init or LoadMap
		/// again before use.
		/// </summary>
		public void Dispose()
		{
			if(mapchips_ != null)
			{
				for(int i=0;i<mapchips_.Length;i++)
				{
					for(int j=0;j<mapchips_[i].Length;j++)
					{
						if(mapchips_[i][j] != null)
							mapchips_[i][j].Dispose();
					}
					mapchips_[i] = null;
				}
			}
			mapchips_ = null;
			for(int i=0;i<buildings_.elementCount;i++)
			{
				Building building = (Building)buildings_.elementData[i];
				building.Dispose();
			}
			buildings_.RemoveAllElements();
			updateBuildings_.RemoveAllElements();
			AppData.Gc();
		}

		/// <summary>
		/// Bucket counts round up, so a view width of 700 px gives (700 + 59) / 60 = 12 columns.
		/// Every non-null chip is then registered.
		/// </summary>
		public void CreateBspList()
		{
			int w = worldView_[2] - worldView_[0];
			int h = worldView_[2] - worldView_[0];
			int nw = (w + BSP_WIDTH - 1) / BSP_WIDTH;
			int nh = (h + BSP_HEIGHT - 1) / BSP_HEIGHT;
			bspList_ = java.util.JTool.MakeArray<FastVector[][]>(new int[]{nh, nw});
			for(int i=0;i<bspList_.Length;i++)
			{
				for(int j=0;j<bspList_[i].Length;j++)
				{
					bspList_[i][j] = new FastVector();
				}
			}
			for(int yi=0;yi<mapchips_.Length;yi++)
			{
				for(int xi=0;xi<mapchips_[yi].Length;xi++)
				{
					if(mapchips_[yi][xi] == null)
						continue;
					MapChip mapchip = mapchips_[yi][xi];
					if(mapchip == null)
						continue;
					RegistBsp(mapchip);
				}
			}
		}
		/// <summary>
		/// (x, y) is the top-left cell, and the rectangle is not checked against the grid.
		/// </summary>
		public void RegistBsp(int x, int y, int width, int height)
		{
			for(int i=0;i<height;i++)
			{
				for(int j=0;j<width;j++)
				{
					MapChip mc = mapchips_[y + i][x + j];
					if(mc != null)
					{
						RegistBsp(mc);
					}
				}
			}
		}
		public void UnregistBsp(int x, int y, int width, int height)
		{
			for(int i=0;i<height;i++)
			{
				for(int j=0;j<width;j++)
				{
					MapChip mc = mapchips_[y + i][x + j];
					if(mc != null)
					{
						UnregistBsp(mc);
					}
				}
			}
		}

		/// <summary>
		/// Adds the chip to every bucket its bounding rectangle spans.
		/// </summary>
		public void RegistBsp(MapChip mc)
		{
			int[] bspInfo = GetBspRect(mc);
			if(bspInfo == null)
				return;
			for(int i=0;i<bspInfo[2];i++)
			{
				for(int j=0;j<bspInfo[3];j++)
				{
					bspList_[bspInfo[1]+j][bspInfo[0]+i].AddElement(mc);
				}
			}
		}

		/// <summary>
		/// Removes the chip from the buckets computed from its current rectangle, so it must be
		/// called before the chip's model, frame, ground or draw position change.
		/// </summary>
		public void UnregistBsp(MapChip mc)
		{
			int[] bspInfo = GetBspRect(mc);
			if(bspInfo == null)
				return;
			for(int i=0;i<bspInfo[2];i++)
			{
				for(int j=0;j<bspInfo[3];j++)
				{
					bspList_[bspInfo[1]+j][bspInfo[0]+i].RemoveElement(mc);
				}
			}
		}

		/// <summary>
		/// Unites the ground sprite's bounding rectangle (when the chip is not constructing and has
		/// a ground model) with the model sprite's rectangle (for chips that are not children),
		/// offsets the result by the draw position and the world origin, and converts it to a
		/// clamped bucket range of at least 1 by 1. For example, bx 100 and bw 50 give columns 1 to
		/// 2 and a width of 2. The range is returned in a shared buffer.
		/// </summary>
		private int[] GetBspRect(MapChip mc)
		{
			if(mc == null)
				return null;
			ChipModel model = mc.GetModel();
			bool construct = mc.IsConstructing();
			short[] rect = null;
			if(!construct && mc.groundModel_ != -1)
			{
				rect = apdat_.chipModels_[mc.groundModel_].GetSeb().GetBoundingRect(mc.groundFrame_);
			}
			if(!mc.CheckChild())
			{
				if(construct)
				{
					rect = apdat_.CompositeRect(rect, model.GetSeb().GetBoundingRect(mc.GetFrame()));
				}
				else
				{
					rect = apdat_.CompositeRect(rect, model.GetSeb().GetBoundingRect(mc.GetFrame()));
				}
			}
			if(rect == null)
				return null;
			int bx = rect[0];
			int by = rect[1];
			int bw = rect[2];
			int bh = rect[3];
			bx += mc.drawX_;
			by += mc.drawY_;
			bx -= worldView_[0];
			by -= worldView_[1];
			int locx = AppData.Clamp(bx / BSP_WIDTH, 0, bspList_[0].Length - 1);
			int locy = AppData.Clamp(by / BSP_HEIGHT, 0, bspList_.Length - 1);
			int locw = AppData.Clamp((bx + bw - 1) / BSP_WIDTH, 0, bspList_[0].Length - 1);
			int loch = AppData.Clamp((by + bh - 1) / BSP_HEIGHT, 0, bspList_.Length - 1);
			getBspRect_tmp1[0] = locx;
			getBspRect_tmp1[1] = locy;
			getBspRect_tmp1[2] = AppData.ClampMin(locw - locx + 1, 1);
			getBspRect_tmp1[3] = AppData.ClampMin(loch - locy + 1, 1);
			return getBspRect_tmp1;
		}
		int[] getBspRect_tmp1 = new int[4];

		int[] getMapChipPosition_tmp = new int[2];
		/// <summary>
		/// Copies the isometric position into its own shared buffer, which each call overwrites.
		/// </summary>
		public int[] GetMapChipPosition(int deck, int xi, int yi)
		{
			int[] pos = apdat_.GetIsometric(xi, yi);
			getMapChipPosition_tmp[0] = pos[0];
			getMapChipPosition_tmp[1] = pos[1];
			return getMapChipPosition_tmp;
		}

		/// <summary>
		/// Keeps membership in step with IsUpdatePossible without adding a building twice.
		/// </summary>
		public void UpdateBuildingList(Building b)
		{
			int i = updateBuildings_.IndexOf(b);
			if(i == -1)
			{
				if(b.IsUpdatePossible())
					updateBuildings_.AddElement(b);
			}
			else
			{
				if(!b.IsUpdatePossible())
					updateBuildings_.RemoveElementAt(i);
			}
		}

		/// <summary>
		/// For each type-3 model, takes a pool of its buildings and grows chains from the first one
		/// left: forward with GetLane(true), appending, then backward from the same start with
		/// GetLane(false), inserting at the front. A next lane whose building is not in the pool
		/// ends the chain and marks it as a loop; this also happens when the lanes come back to the
		/// start, which left the pool when the chain began.
		/// </summary>
		public void UpdateLaneChains()
		{
			if(loading_)
				return;
			FastVector allChains		= new FastVector();
			FastVector isLoops			= new FastVector();
			//--------------------------------------------------
			// １．集める
			//--------------------------------------------------
			for(int i=0;i<apdat_.chipModels_.Length;i++)
			{
				if(apdat_.chipModels_[i] == null || apdat_.chipModels_[i].type_ != 3)
					continue;
				FastVector allBuildings = new FastVector();
				for(int j=0;j<modelTable_[i].elementCount;j++)
				{
					allBuildings.AddElement(modelTable_[i].elementData[j]);
				}
				// 関連する全棟分ＬＯＯＰ
				while(allBuildings.elementCount > 0)
				{
					FastVector chain = new FastVector();
					Building first = (Building)allBuildings.elementData[0];
					Building tar = first;
					chain.AddElement(tar.lane_);
					allBuildings.RemoveElementAt(0);
					// 関連する１棟分ＬＯＯＰ
					bool loop = false;
					bool flag = true;
					while(true)
					{
						// When the forward walk finds no next lane, the walk restarts from the
						// first building in the backward direction; a missing lane in the backward
						// direction ends the chain with no loop.
						Lane next = tar.lane_.GetLane(flag);
						if(next == null)
						{
							if(!flag)
								break;
							flag = false;
							tar = first;
							continue;
						}
						int index = allBuildings.IndexOf(next.building_);
						if(index == -1)
						{
							loop = true;
							break;
						}
						if(flag)
							chain.AddElement(next);
						else
							chain.InsertElementAt(next, 0);
						allBuildings.RemoveElementAt(index);
						tar = next.building_;
					}
					allChains.AddElement(chain);
					isLoops.AddElement(new java.lang.JBoolean(loop));
				}
			}
			//--------------------------------------------------
			// ２．配列にする
			//--------------------------------------------------
			laneChains_ = new Lane[allChains.elementCount][];
			// Each Lane records its chain number and its position, which the other lane methods
			// here use to index laneChains_.
			for(int i=0;i<laneChains_.Length;i++)
			{
				FastVector chain = (FastVector)allChains.elementData[i];
				laneChains_[i] = new Lane[chain.elementCount];
				for(int j=0;j<laneChains_[i].Length;j++)
				{
					laneChains_[i][j] = (Lane)chain.elementData[j];
					laneChains_[i][j].chain_ = i;
					laneChains_[i][j].index_ = j;
				}
			}
			laneLoops_ = new bool[isLoops.elementCount];
			for(int i=0;i<laneLoops_.Length;i++)
				laneLoops_[i] = ((java.lang.JBoolean)isLoops.elementData[i]).BooleanValue();
			//--------------------------------------------------
			// ３．設定
			//--------------------------------------------------
			for(int i=0;i<laneChains_.Length;i++)
			{
				// Every lane's roll_ is copied from its chain's loop flag.
				Lane[] lanes = laneChains_[i];
				for(int j=0;j<lanes.Length;j++)
				{
					lanes[j].roll_ = laneLoops_[i];
				}
			}
		}

		/// <summary>
		/// 寿司載せ用の空き位置検査
		/// </summary>
		/// <param name="chain">レーンチェーン番号</param>
		/// <param name="lane">レーン番号</param>
		/// <param name="pos">レーン上の位置</param>
		public bool CheckNewSushi(int chain, int lane, int pos)
		{
			// Rejects pos when an item on this lane lies within 4 of it. Near the start (pos < 4)
			// it also checks the last item of the previous lane, and near the end it checks the
			// first item of the next lane, each against a gap of 5 measured across the join. For
			// example, a previous lane of length 20 with its last item at 18 and pos 2 gives 20 -
			// 18 + 2 = 4, so pos is rejected. Taking only the last and first items relies on
			// sushi_ being ordered by pos.
			Lane cur = laneChains_[chain][lane];
			for(int i=0;i<cur.sushi_.elementCount;i++)
			{
				Sushi sushi = (Sushi)cur.sushi_.elementData[i];
				if(java.lang.JMath.Abs(sushi.pos_ - pos) < 5)
					return false;
			}
			if(pos < 4)
			{
				Lane toward = cur.GetPrevLane();
				if(toward != null && toward.sushi_.elementCount > 0)
				{
					Sushi sushi = (Sushi)toward.sushi_.elementData[toward.sushi_.elementCount - 1];
					if(toward.GetLength() - sushi.pos_ + pos < 5)
						return false;
				}
			}
			if(cur.GetLength() - pos < 5)
			{
				Lane toward = cur.GetNextLane();
				if(toward != null && toward.sushi_.elementCount > 0)
				{
					Sushi sushi = (Sushi)toward.sushi_.elementData[0];
					if(cur.GetLength() - pos + sushi.pos_ < 5)
						return false;
				}
			}
			return true;
		}

		public bool CheckSushiMove(int chain, int lane, int sushiIndex)
		{
			// An item may move only when the next item on its lane is more than 5 away. For the
			// last item on a lane, the gap is measured across the join to the first item on the
			// next lane: length 30, curPos 27 and a next item at 2 give 3 + 2 = 5, so the item may
			// not move.
			Lane cur = laneChains_[chain][lane];
			int curPos = ((Sushi)cur.sushi_.elementData[sushiIndex]).pos_;
			if(sushiIndex + 1 < cur.sushi_.elementCount)
			{
				Sushi afterSushi = (Sushi)cur.sushi_.elementData[sushiIndex + 1];
				if(java.lang.JMath.Abs(afterSushi.pos_ - curPos) <= 5)
					return false;
			}
			else
			{
				Lane next = cur.GetNextLane();
				if(next != null && next.sushi_.elementCount > 0)
				{
					Sushi afterSushi = (Sushi)next.sushi_.elementData[0];
					if((cur.GetLength() - curPos) + afterSushi.pos_ <= 5)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns 128 outside timezone 1. Inside it, per rises from 0 at 17u to 100 at 20u when
		/// time is at least 12u, and falls from 100 at 5u to 0 at 9u otherwise; per is passed to
		/// Graph.Easing with 255 and 128. For example, time 66600 gives (66600 - 61200) * 100 /
		/// 10800 = 50.
		/// </summary>
		public int GetDarkAlpha(int time)
		{
			int darkAlpha = 128;
			int zone = apdat_.GetTimezone(time);
			if(zone == 1)
			{
				int per;
				int now = time;
				int u = 3600;
				if(12 * u <= now)
				{
					per = (now - 17 * u) * 100 / ((20 - 17) * u);
				}
				else
				{
					per = 100 - (now - 5 * u) * 100 / ((9 - 5) * u);
				}
				darkAlpha = kairo.unity.graph.Graph.Easing(255, darkAlpha, 100, per, 0);
			}
			return darkAlpha;
		}

		/// <summary>
		/// Uses the same curve with the current time. Outdoor chips take darkAlpha, or 255 in
		/// timezone 0. Indoor chips take 255 unless save_.ints[26] is 3, in which case they take at
		/// least 196.
		/// </summary>
		public void UpdateAlpha()
		{
			int special = apdat_.save_.ints[26];
			int darkAlpha = 128;
			int zone = apdat_.GetTimezone();
			if(zone == 1)
			{
				int per;
				int now = apdat_.GetTime();
				int u = 3600;
				if(12 * u <= now)
				{
					per = (now - 17 * u) * 100 / ((20 - 17) * u);
				}
				else
				{
					per = 100 - (now - 5 * u) * 100 / ((9 - 5) * u);
				}
				darkAlpha = kairo.unity.graph.Graph.Easing(255, darkAlpha, 100, per, 0);
			}
			for(int yi=0;yi<mapchips_.Length;yi++)
			{
				for(int xi=0;xi<mapchips_[yi].Length;xi++)
				{
					MapChip chip = mapchips_[yi][xi];
					// Alpha is reset to 255 on every pass, so only the branches below lower it.
					chip.alpha_ = 255;
					if(chip.CheckOutdoor())
					{
						if(zone == 0)
							continue;
						chip.alpha_ = darkAlpha;
					}
					else
					{
						if(special == 3)
							chip.alpha_ = AppData.ClampMin(darkAlpha, 196);
					}
				}
			}
		}

		/// <summary>
		/// Sets cookDist_ on lane buildings to the number of lanes walked from the nearest lane
		/// start, where a start is the lane after the type-3 chip in front of a type-4 building.
		/// Buildings that no start reaches keep -1.
		/// </summary>
		public void UpdateSeatCookDistance()
		{
			for(int i=0;i<modelTypeTable_[3].elementCount;i++)
			{
				Building building = (Building)modelTypeTable_[3].elementData[i];
				building.cookDist_ = -1;
			}
			for(int i=0;i<modelTypeTable_[4].elementCount;i++)
			{
				Building cook = (Building)modelTypeTable_[4].elementData[i];
				int dir = cook.GetRotateDirect();
				// The cook's facing cell is read without a bounds check, so a type-4 building is
				// expected to face a cell inside the grid.
				MapChip mc = apdat_.map_.mapchips_[cook.mapchip_.yi_ + AppData.DIRECT1[dir][1]][cook.mapchip_.xi_ + AppData.DIRECT1[dir][0]];
				if(mc.GetModelType() != 3)
					continue;
				Building lb = mc.GetBuilding();
				Lane l = lb.lane_;
				if(l != null)
					l = l.GetNextLane();
				if(l != null)
					l.building_.cookDist_ = 0;
			}
			for(int i=0;i<laneChains_.Length;i++)
			{
				Lane[] l = laneChains_[i];
				int firstIndex = -1;
				for(int j=0;j<l.Length;j++)
				{
					if(l[j].building_.cookDist_ != -1)
					{
						firstIndex = j;
						break;
					}
				}
				if(firstIndex == -1)
					continue;
				// The walk starts at the first marked lane and wraps modulo the chain length even
				// on chains that are not loops, resetting the count at every 0. For example, in a
				// chain of 5 with a 0 at index 1, indices 2, 3, 4 and 0 get 1, 2, 3 and 4.
				int cnt = 0;
				for(int j=0;j<l.Length;j++)
				{
					Lane cur = l[(firstIndex + j) % l.Length];
					if(cur.building_.cookDist_ == 0)
					{
						cnt = 0;
					}
					else
					{
						cur.building_.cookDist_ = cnt;
					}
					cnt++;
				}
			}
		}

		public int GetLaneFillRatio(int chainIndex)
		{
			return GetLaneFillRatio(laneChains_[chainIndex]);
		}
		/// <summary>
		/// Percentage of capacity at one item per 5 units of length. Lengths 30 and 20 give 10
		/// slots, so 4 items give 40. A total length below 5 returns 100.
		/// </summary>
		public int GetLaneFillRatio(Lane[] lanes)
		{
			int count = 0;
			int sumLen = 0;
			for(int i=0;i<lanes.Length;i++)
			{
				sumLen += lanes[i].GetLength();
				count += lanes[i].sushi_.elementCount;
			}
			sumLen /= 5;
			if(sumLen == 0)
				return 100;
			return count * 100 / sumLen;
		}

		public void ResetFloor()
		{
			for(int yi=lotTop_;yi<=lotBottom_;yi++)
			{
				for(int xi=lotLeft_;xi<=lotRight_;xi++)
				{
					MapChip mc = mapchips_[yi][xi];
					// Where SetFloor fails, floor 10 is inserted under the stack if the chip has
					// space; otherwise the chip's model is replaced with 10.
					bool success = mc.SetFloor(10, 0);
					if(!success)
					{
						if(mc.CheckSpace())
							mc.InsertUnderStack(10, 0, 0);
						else
							mc.SetModelId(10, 0);
					}
				}
			}
			for(int yi=lotTop_;yi<=lotBottom_;yi++)
			{
				for(int xi=lotLeft_;xi<=lotRight_;xi++)
				{
					MapChip mc = mapchips_[yi][xi];
					// Chips that pass Check(65536) take their fill frame. Each type-3 chip then
					// walks every offset pair in LANE_CLOSE for its frame and marks floor 11 on
					// each cell until it meets another type-3 chip.
					if(mc.Check(65536))
						mc.SetFloor(10, mc.GetFillFloorFrame());
					if(mc.GetModelType() != 3)
						continue;
					int[] closeMap = AppData.LANE_CLOSE[mc.GetFrame()];
					for(int i=0;i<closeMap.Length;i+=2)
					{
						int cx = xi;
						int cy = yi;
						while(true)
						{
							cx += closeMap[i];
							cy += closeMap[i + 1];
							MapChip next = mapchips_[cy][cx];
							if(next.GetModelType() == 3)
								break;
							next.SetFloor(11, 0);
						}
					}
				}
			}
			// Footprints of model-18 buildings get floor 10 even though they lie outside the lot
			// rectangle.
			for(int i=0;i<modelTable_[18].elementCount;i++)
			{
				Building b = (Building)modelTable_[18].elementData[i];
				for(int yi=0;yi<b.mapchips_.Length;yi++)
				{
					for(int xi=0;xi<b.mapchips_[yi].Length;xi++)
					{
						bool success = b.mapchips_[yi][xi].SetFloor(10, 0);
						if(!success)
						{
							b.mapchips_[yi][xi].InsertUnderStack(10, 0, 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Grows the lot to include the rectangle (x, y, w, h). A scratch grid over the union of
		/// the current lot with its border and the rectangle marks lot-like cells and the whole
		/// rectangle as -1 and leaves everything else at -99. TraceEdge then turns the outer
		/// outline into frame numbers. Outline cells become model 6 with that frame, and the other
		/// cells lose their type-2 models.
		/// </summary>
		public void ExpandLot(int x, int y, int w, int h)
		{
			MapChip[][] arr			= apdat_.map_.mapchips_;
			int l = lotLeft_ - 1;
			int r = lotRight_ + 1;
			int t = lotTop_ - 1;
			int b = lotBottom_ + 1;
			if(x < l)
				l = x;
			if(y < t)
				t = y;
			if(x + w - 1 > r)
				r = x + w - 1;
			if(y + h - 1 > b)
				b = y + h - 1;
			int cw = r - l + 1;
			int ch = b - t + 1;
			// The union is measured from the border ring, so a lot spanning 10 to 20 with x = 5
			// and w = 3 gives l = 5 and r = 21.
			int[][] arr2 = java.util.JTool.MakeArray<int[][]>(new int[]{ch, cw});
			AppData.ArrayInit(arr2, -99);
			for(int i=0;i<arr2.Length;i++)
			{
				for(int j=0;j<arr2[i].Length;j++)
				{
					// Uses the same classification as UpdateLotMap, with model 43 excluded.
					MapChip mc = arr[t+i][l+j];
					int landModel = mc.groundModel_;
					if(mc.GetModelId() == 43)
					{
						// 交差点は土地にしない
						continue;
					}
					else if(mc.GetModelType() == 2 || mc.GetModelId() == 18
						|| mc.GetModelType() == 1
						|| (landModel != -1 && apdat_.chipModels_[landModel].type_ == 1))
					{
						arr2[i][j] = -1;
					}
				}
			}
			// The requested rectangle always becomes lot, whatever it held before.
			for(int i=0;i<h;i++)
			{
				for(int j=0;j<w;j++)
				{
					arr2[y-t+i][x-l+j] = -1;
				}
			}
			TraceEdge(arr2);
			// The walk is widened by one cell so the new border ring is visited; cells outside the
			// scratch grid are skipped.
			x--;
			y--;
			w+=2;
			h+=2;
			//--------------------------------------------------
			// 空き地に変える
			//--------------------------------------------------
			for(int j=0;j<h;j++)
			{
				for(int i=0;i<w;i++)
				{
					int cx = x + i;
					int cy = y + j;
					MapChip mc = arr[cy][cx];
					cx -= l;
					cy -= t;
					if(cy < 0 || arr2.Length <= cy || cx < 0 || arr2[cy].Length <= cx)
						continue;
					// -1 or -99 means the cell is not on the traced outline: type-2 models there
					// are destructed, and interior cells that pass Check(4) get model 10.
					int dir = arr2[cy][cx];
					if(dir == -1 || dir == -99)
					{
						if(mc.GetModelType() == 2)
							apdat_.map_.Destruct(mc);
						if(1 <= i && i < w - 1 && 1 <= j && j < h - 1 && mc.Check(4))
						{
							mc.SetModelId(10, 0);
						}
					}
					else
					{
						// Outline cells get model 6 with the traced frame, on top of floor 10 when
						// the chip passes Check(4) or is type 1.
						int id = 6;
						if(mc.GetModelType() == 2)
						{
							Destruct(mc);
							if(mc.Check(4) || mc.GetModelType() == 1)
								mc.InsertUnderStack(10, 0, 0);
							Build(id, mc.xi_, mc.yi_, true, dir);
						}
						else if(mc.Check(4))
						{
							mc.InsertUnderStack(10, 0, 0);
							Build(id, mc.xi_, mc.yi_, true, dir);
						}
					}
				}
			}
			//--------------------------------------------------
			// 土地更新
			//--------------------------------------------------
			UpdateLotMap();
			// The lot bounds were just recomputed from the new outline. The view range, the entry
			// points (which read the view), the alpha values, the floors and the offscreen buffer
			// follow in that order.
			UpdateViewRange();
			UpdateEntryPoint();
			UpdateAlpha();
			ResetFloor();
			apdat_.frmGame_.ResetOffscreen();
		}

		/// <summary>
		/// Repeatedly takes the first -1 cell, in row-major order, that sits on the grid's left
		/// edge or right of a -99 cell, and traces its outline with the recursive overload, which
		/// stores a direction in each outline cell. It then walks the loop and replaces each
		/// direction with a frame.
		/// </summary>
		private void TraceEdge(int[][] map)
		{
			while(true)
			{
				//--------------------------------------------------
				// 開始点を探す
				//--------------------------------------------------
				int firstX = -1;
				int firstY = -1;
				// Stops when no such starting cell remains.
				for(int i=0;i<map.Length;i++)
				{
					for(int j=0;j<map[i].Length;j++)
					{
						if(map[i][j] != -1)
							continue;
						if(j == 0 || map[i][j-1] == -99)
						{
							firstX = j;
							firstY = i;
							break;
						}
					}
					if(firstX != -1)
						break;
				}
				//--------------------------------------------------
				// 見つからなければ終了
				//--------------------------------------------------
				if(firstX == -1)
					return;
				//--------------------------------------------------
				// 輪郭をたどる
				//--------------------------------------------------
				TraceEdge(map, firstX, firstY, 0, firstX, firstY);
				//--------------------------------------------------
				// 最初の進行方向を得る
				//--------------------------------------------------
				int lastDir = map[firstY][firstX];
				int prevX = firstX + AppData.DIRECT1[lastDir][0];
				int prevY = firstY + AppData.DIRECT1[lastDir][1];
				//--------------------------------------------------
				// 実際の方向に調整
				//--------------------------------------------------
				while(true)
				{
					int dir = map[prevY][prevX];
					int next = 0;
					// The frame comes from the pair (this cell's direction, the direction the walk
					// arrived with): straight runs give 0 to 3, turns give 4 to 11, and any pair
					// not listed gives 0. For example, direction 3 reached after direction 0 gives
					// 7.
					if(dir == 0)
					{
						if(lastDir == 0)
							next = 3;
						else if(lastDir == 3)
							next = 4;
						else if(lastDir == 1)
							next = 10;
					}
					else if(dir == 2)
					{
						if(lastDir == 2)
							next = 1;
						else if(lastDir == 3)
							next = 11;
						else if(lastDir == 1)
							next = 5;
					}
					else if(dir == 3)
					{
						if(lastDir == 3)
							next = 0;
						else if(lastDir == 0)
							next = 7;
						else if(lastDir == 2)
							next = 8;
					}
					else if(dir == 1)
					{
						if(lastDir == 1)
							next = 2;
						else if(lastDir == 0)
							next = 9;
						else if(lastDir == 2)
							next = 6;
					}
					// Cells are overwritten as the walk passes them. The start cell is rewritten
					// last, because its direction was read before the walk began.
					map[prevY][prevX] = next;
					if(prevX == firstX && prevY == firstY)
						break;
					prevX += AppData.DIRECT1[dir][0];
					prevY += AppData.DIRECT1[dir][1];
					lastDir = dir;
				}
			}
		}

		/// <summary>
		/// Depth-first contour trace that follows only -1 cells. It returns true when a step lands
		/// back on the start cell, writing the chosen direction into each cell on the path.
		/// </summary>
		private bool TraceEdge(int[][] map, int x, int y, int dir, int firstX, int firstY)
		{
			for(int i=0;i<3;i++)
			{
				// Tries dir - 1, dir and dir + 1 modulo 4 in that order, never reversing; from dir
				// 0 it tries 3, 0 and then 1.
				int nd = (dir - 1 + i + 4) % 4;
				int nx = x + AppData.DIRECT1[nd][0];
				int ny = y + AppData.DIRECT1[nd][1];
				if(nx == firstX && ny == firstY)
				{
					map[y][x] = nd;
					return true;
				}
				if(nx < 0 || ny < 0 || map.Length <= ny || map[ny].Length <= nx || map[ny][nx] != -1)
					continue;
				map[y][x] = nd;
				bool result = TraceEdge(map, nx, ny, nd, firstX, firstY);
				if(result)
					return true;
			}
			// Dead ends become -99, so later traces neither revisit them nor treat them as lot.
			map[y][x] = -99;
			return false;
		}

		/// <summary>
		/// For every lot cell in the rectangle that holds a type-3 building failing CheckCounter,
		/// each human with type_ other than 0 that is visiting that building has its visit_ cleared
		/// and is sent to ReturnExit.
		/// </summary>
		public void UpdateCounterTable(int x, int y, int w, int h)
		{
			for(int j=0;j<h;j++)
			{
				for(int i=0;i<w;i++)
				{
					int cx = x + i;
					int cy = y + j;
					if(!CheckLot(cx, cy))
						continue;
					MapChip mc = mapchips_[cy][cx];
					if(mc.GetModelType() != 3)
						continue;
					Building b = mc.GetBuilding();
					if(b.CheckCounter())
						continue;
					for(int k=0;k<apdat_.allHumans_.elementCount;k++)
					{
						Human hm = (Human)apdat_.allHumans_.elementData[k];
						if(hm.type_ == 0)
							continue;
						if(hm.visit_ == b)
						{
							hm.visit_ = null;
							hm.ReturnExit();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// from_ is the ENTRY_POINT row itself and to_ holds the EXIT_POINT rows it may lead to, so
		/// both move when UpdateEntryPoint shifts those tables. toRatio_ holds one weight per exit,
		/// and dist_ is the Manhattan distance to the nearest finished model-18 building, or
		/// int.MaxValue when there is none.
		/// </summary>
		public class EntryPoint
		{
			public int[] from_;
			public int[][] to_;
			public int[] toRatio_;
			public int wait_;
			public int dist_;
		}
	}
}
