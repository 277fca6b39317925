namespace game
{
	using AppData							= main.AppData;
	using ChipModel							= data.ChipModel;
	using FastVector						= kairo.unity.util.FastVector;
	using StreamUtil						= kairo.unity.util.StreamUtil;

	/// <summary>
	/// One cell of the shop map. It holds its own model and frame, the layers stacked under that
	/// model (each a short[]{model id, frame}; index 0 lies right under the model), the ground drawn
	/// where the model leaves space, and the building standing on it, if any. A building's model and
	/// frame take the place of the cell's own in GetModel and GetFrame; the cell's own model then
	/// stays under the building.
	/// </summary>
	public class MapChip
	{
		/// <summary>
		/// Cost of a step that only the forced table (Map.C3TYPE_FORCE) opens, ten normal steps.
		/// </summary>
		public const short FORCE_STEP_COST				= Map.ONE_STEP_COST * 10;
		/// <summary>The lot's entrance, the one building walkers pass through.</summary>
		private const int MODEL_ENTRANCE				= 18;

		private static AppData apdat_;

		public short xi_;
		public short yi_;
		/// <summary>Top-left of the cell's diamond on the map, as AppData.GetIsometric gives it.</summary>
		public int drawX_;
		public int drawY_;
		public int alpha_								= 255;

		public ChipModel model_							= null;
		public int frame_								= 0;
		public Building building_						= null;

		/// <summary>The ground shown where the model leaves space, -1 for none.</summary>
		public short groundModel_						= -1;
		public short groundFrame_						= 0;

		/// <summary>
		/// The cost of a step from this cell to its neighbour in each AppData.DIRECT1 direction, -1
		/// when there is no way. [0] is the normal table and [1] the forced one.
		/// </summary>
		public short[][] neighborRouteCost_				= null;

		private FastVector underStack_					= null;

		public MapChip(int xi, int yi)
		{
			if(apdat_ == null)
				apdat_ = AppData.GetInstance();
			xi_ = (short)xi;
			yi_ = (short)yi;
			int[] pos = apdat_.GetIsometric(xi, yi);
			drawX_ = pos[0];
			drawY_ = pos[1];
			neighborRouteCost_ = new short[][]
			{
				new short[]{-1, -1, -1, -1},
				new short[]{-1, -1, -1, -1}
			};
			underStack_ = new FastVector();
		}

		//--------------------------------------------------
		// モデル
		//--------------------------------------------------
		public void SetModelId(int id, int frame)
		{
			model_ = null;
			if(id != -1)
				model_ = apdat_.chipModels_[id];
			frame_ = frame;
		}

		public ChipModel GetModel()
		{
			return GetModel(true);
		}

		/// <summary>
		/// With building set, the model of the building standing here, if any; otherwise the
		/// cell's own model.
		/// </summary>
		public ChipModel GetModel(bool building)
		{
			if(building && building_ != null)
				return building_.model_;
			return model_;
		}

		public int GetModelId()
		{
			ChipModel m = GetModel();
			if(m == null)
				return -1;
			return m.id_;
		}

		public int GetModelType()
		{
			ChipModel m = GetModel();
			if(m == null)
				return -1;
			return m.type_;
		}

		public int GetFrame()
		{
			if(building_ != null)
				return building_.frame_;
			return frame_;
		}

		public bool Check(int flag)
		{
			ChipModel m = GetModel();
			return m != null && m.Check(flag);
		}

		public int GetWidthNum()
		{
			ChipModel m = GetModel();
			if(m == null)
				return 1;
			return m.GetWidthNum(GetFrame());
		}

		public int GetHeightNum()
		{
			ChipModel m = GetModel();
			if(m == null)
				return 1;
			return m.GetHeightNum(GetFrame());
		}

		public int GetRotateDirect()
		{
			return GetModel().GetRotateDirect(GetFrame());
		}

		public bool CheckDestruction()
		{
			ChipModel m = GetModel();
			return m != null && m.CheckDestruction();
		}

		/// <summary>
		/// Whether the model shown in its frame leaves the ground under it visible.
		/// </summary>
		public bool CheckSpace()
		{
			ChipModel m = GetModel();
			int frame = GetFrame();
			return m != null && m.spaceTable_ != null && 0 <= frame && frame < m.spaceTable_.Length && m.spaceTable_[frame];
		}

		/// <summary>
		/// No building and the empty model (0) or none.
		/// </summary>
		public bool IsEmptyChip()
		{
			return building_ == null && (model_ == null || model_.id_ == 0);
		}

		/// <summary>
		/// A building's height once it is built, otherwise the model's.
		/// </summary>
		public int GetHeight()
		{
			if(building_ != null)
				return building_.GetHeight();
			if(model_ == null)
				return 0;
			return model_.height_;
		}

		/// <summary>
		/// The frame of the floor laid under a model with flag 65536 (Map.ResetFloor): the floor
		/// follows the frame the model stands in.
		/// </summary>
		public int GetFillFloorFrame()
		{
			return GetFrame();
		}

		//--------------------------------------------------
		// 建物
		//--------------------------------------------------
		public Building GetBuilding()
		{
			return building_;
		}

		public void SetBuilding(Building building)
		{
			building_ = building;
		}

		/// <summary>
		/// The building's anchor cell (its largest x and y), or this cell when no building stands
		/// here.
		/// </summary>
		public MapChip GetParent()
		{
			if(building_ != null && building_.mapchip_ != null)
				return building_.mapchip_;
			return this;
		}

		/// <summary>
		/// Whether this is a building's cell other than its anchor; only the anchor draws the
		/// building.
		/// </summary>
		public bool CheckChild()
		{
			return GetParent() != this;
		}

		public bool IsConstructing()
		{
			return building_ != null && building_.buildWait_ > 0;
		}

		/// <summary>
		/// A building in the lot can be picked for its information.
		/// </summary>
		public bool CheckSelect()
		{
			return building_ != null && apdat_.map_.CheckLot(xi_, yi_);
		}

		/// <summary>
		/// Anything but the lot's land (Map.lotMap_ 0) is outdoors and darkens at night.
		/// </summary>
		public bool CheckOutdoor()
		{
			int[][] lotMap = apdat_.map_.lotMap_;
			if(lotMap == null)
				return true;
			return lotMap[yi_][xi_] != 0;
		}

		/// <summary>
		/// Cell offset of this cell from the corner of smallest x and y of its building (0, 0 with
		/// no building). The result is a shared buffer that the next call overwrites.
		/// </summary>
		public int[] GeteRelationalOffset()
		{
			MapChip corner = GetCorner();
			geteRelationalOffset_tmp[0] = xi_ - corner.xi_;
			geteRelationalOffset_tmp[1] = yi_ - corner.yi_;
			return geteRelationalOffset_tmp;
		}
		private static int[] geteRelationalOffset_tmp = new int[2];

		/// <summary>
		/// The building's cell of smallest x and y, or this cell.
		/// </summary>
		private MapChip GetCorner()
		{
			if(building_ != null && building_.mapchips_ != null)
				return building_.mapchips_[0][0];
			return this;
		}

		//--------------------------------------------------
		// 位置
		//--------------------------------------------------
		public int[] GetCenter()
		{
			return new int[]{drawX_ + Map.STEP_X, drawY_ + Map.STEP_Y};
		}

		public int GetDepth()
		{
			return GetDepth(0);
		}

		/// <summary>
		/// Draw depth of a point y pixels below the top of the cell.
		/// </summary>
		public int GetDepth(int y)
		{
			return (drawY_ + y) * AppData.ZSCALE;
		}

		//--------------------------------------------------
		// 下に重なるチップ
		//--------------------------------------------------
		public int GetUnderStackSize()
		{
			return underStack_.elementCount;
		}

		/// <summary>
		/// The layer itself, {model id, frame}; a change to it shows after UpdateGround.
		/// </summary>
		public short[] GetUnderStack(int index)
		{
			return (short[])underStack_.elementData[index];
		}

		/// <summary>
		/// Puts a layer at the bottom.
		/// </summary>
		public void AddUnderStack(int id, int frame)
		{
			underStack_.AddElement(new short[]{(short)id, (short)frame});
			UpdateGround();
		}

		/// <summary>
		/// Puts a layer at index; 0 is right under the model.
		/// </summary>
		public void InsertUnderStack(int id, int frame, int index)
		{
			index = AppData.Clamp(index, 0, underStack_.elementCount);
			underStack_.InsertElementAt(new short[]{(short)id, (short)frame}, index);
			UpdateGround();
		}

		/// <summary>
		/// Whether the layer right under the model is model id.
		/// </summary>
		public bool CheckEqualUnderStack(int id)
		{
			return underStack_.elementCount > 0 && GetUnderStack(0)[0] == id;
		}

		/// <summary>
		/// The ground is the highest layer of a ground model (type 1), or the highest layer when
		/// there is none, or nothing without layers.
		/// </summary>
		public void UpdateGround()
		{
			groundModel_ = -1;
			groundFrame_ = 0;
			short[] ground = null;
			for(int i=0;i<underStack_.elementCount;i++)
			{
				short[] layer = GetUnderStack(i);
				ChipModel m = GetChipModel(layer[0]);
				if(m != null && m.type_ == 1)
				{
					ground = layer;
					break;
				}
			}
			if(ground == null && underStack_.elementCount > 0)
				ground = GetUnderStack(0);
			if(ground == null)
				return;
			groundModel_ = ground[0];
			groundFrame_ = ground[1];
		}

		/// <summary>
		/// Replaces the floor of the cell: its own model when that is a ground model (type 1) with
		/// nothing built on it, else the ground layer under it, else its own ground model under a
		/// building. Returns false when the cell has no floor.
		/// </summary>
		public bool SetFloor(int id, int frame)
		{
			if(building_ == null && model_ != null && model_.type_ == 1)
			{
				SetModelId(id, frame);
				return true;
			}
			for(int i=0;i<underStack_.elementCount;i++)
			{
				short[] layer = GetUnderStack(i);
				ChipModel m = GetChipModel(layer[0]);
				if(m != null && m.type_ == 1)
				{
					layer[0] = (short)id;
					layer[1] = (short)frame;
					UpdateGround();
					return true;
				}
			}
			if(building_ != null && model_ != null && model_.type_ == 1)
			{
				SetModelId(id, frame);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The highest layer becomes the cell's model; without layers the cell becomes empty
		/// (model 0).
		/// </summary>
		private void PopUnderStack()
		{
			if(underStack_.elementCount == 0)
			{
				SetModelId(0, 0);
				return;
			}
			short[] layer = GetUnderStack(0);
			underStack_.RemoveElementAt(0);
			SetModelId(layer[0], layer[1]);
		}

		private ChipModel GetChipModel(int id)
		{
			if(id < 0 || apdat_.chipModels_.Length <= id)
				return null;
			return apdat_.chipModels_[id];
		}

		//--------------------------------------------------
		// 建設・取り壊し
		//--------------------------------------------------
		/// <summary>
		/// Finishes the cell once the model (or the building on it) stands: the ground, the
		/// neighbours' joints and ways, and the comfort of the buildings around. A cell has no
		/// construction of its own, so skip changes nothing here.
		/// </summary>
		public void BuildEnd(bool skip)
		{
			UpdateGround();
			Map map = apdat_.map_;
			if(map.loading_)
				return;
			ChangeNeighborChips();
			UpdateAroundInfluence();
			if(map.update_)
				map.ChangeMapChip();
		}

		/// <summary>
		/// Takes what was built off the cell. The building leaves; the cell's own model stays under
		/// it unless it is the building's model (as a loaded layout leaves it). Without a building
		/// the model goes, and the highest layer under it comes up. Outside loading this raises
		/// dust unless Map.destructDust_ is off.
		/// </summary>
		public void DestructEnd()
		{
			Map map = apdat_.map_;
			Building b = building_;
			building_ = null;
			if(b == null || b.model_ == null || model_ == null || model_.id_ == b.model_.id_)
				PopUnderStack();
			UpdateGround();
			if(map.loading_)
				return;
			if(map.destructDust_)
				apdat_.AddEffectSmoke(drawX_ + Map.STEP_X, drawY_ + Map.STEP_Y, 2, 0, 0, 0.5f);
			ChangeNeighborChips();
			UpdateAroundInfluence();
		}

		/// <summary>
		/// Marks every building within Building.AROUND_RANGE cells for a comfort recalculation,
		/// which GameForm runs from Map.invalidBuildings_.
		/// </summary>
		public void UpdateAroundInfluence()
		{
			Map map = apdat_.map_;
			if(map == null || map.loading_)
				return;
			int range = Building.AROUND_RANGE;
			for(int yi=yi_ - range;yi<=yi_ + range;yi++)
			{
				for(int xi=xi_ - range;xi<=xi_ + range;xi++)
				{
					if(!map.CheckDataRange(xi, yi) || map.mapchips_[yi][xi] == null)
						continue;
					Building b = map.mapchips_[yi][xi].GetBuilding();
					if(b == null || b.invalidAroundInfluence_)
						continue;
					b.invalidAroundInfluence_ = true;
					map.invalidBuildings_.AddElement(b);
				}
			}
		}

		//--------------------------------------------------
		// 隣接チップ
		//--------------------------------------------------
		/// <summary>
		/// A model that joins its neighbours (flag 64), standing on its own, takes its joint model
		/// and the frame Map.GetMergeFrame gives, the way Map.Setup joins the ground.
		/// </summary>
		public void UpdateNeighborChips()
		{
			if(building_ != null || model_ == null || !model_.Check(64))
				return;
			int newFrame = apdat_.map_.GetMergeFrame(xi_, yi_, model_.id_);
			if(newFrame == -1)
			{
				frame_ = 0;
				return;
			}
			model_ = apdat_.chipModels_[model_.jointMapChip_];
			frame_ = newFrame;
		}

		/// <summary>
		/// After this cell changed: its joints and ways and those of its four neighbours.
		/// </summary>
		public void ChangeNeighborChips()
		{
			Map map = apdat_.map_;
			UpdateNeighborChips();
			UpdateNeighborRouteCost();
			for(int i=0;i<AppData.DIRECT1.Length;i++)
			{
				int nx = xi_ + AppData.DIRECT1[i][0];
				int ny = yi_ + AppData.DIRECT1[i][1];
				if(!map.CheckDataRange(nx, ny) || map.mapchips_[ny][nx] == null)
					continue;
				map.mapchips_[ny][nx].UpdateNeighborChips();
				map.mapchips_[ny][nx].UpdateNeighborRouteCost();
			}
		}

		//--------------------------------------------------
		// 経路
		//--------------------------------------------------
		/// <summary>
		/// Whether a walker may stand here: an empty cell or ground (type 0 or 1) with nothing
		/// built on it, or the finished entrance. Other buildings are reached from a cell beside
		/// them and entered by their nodes.
		/// </summary>
		public bool CheckWalk()
		{
			ChipModel m = GetModel();
			if(m == null)
				return false;
			if(building_ != null)
				return building_.buildWait_ <= 0 && m.id_ == MODEL_ENTRANCE;
			return m.type_ == 0 || m.type_ == 1;
		}

		/// <summary>
		/// Whether a forced route may cross here: anything but an object (type 2), so a walker can
		/// get through a lane, a kitchen or a building under construction when nothing else leads
		/// to the goal.
		/// </summary>
		private bool CheckForceWalk()
		{
			return GetModel() != null && GetModelType() != 2;
		}

		/// <summary>
		/// A step costs Map.ONE_STEP_COST onto a walkable neighbour. The forced table adds the
		/// neighbours only a forced route crosses, at FORCE_STEP_COST.
		/// </summary>
		public void UpdateNeighborRouteCost()
		{
			Map map = apdat_.map_;
			for(int i=0;i<neighborRouteCost_[0].Length;i++)
			{
				short cost = -1;
				short force = -1;
				int nx = xi_ + AppData.DIRECT1[i][0];
				int ny = yi_ + AppData.DIRECT1[i][1];
				MapChip next = null;
				if(map.CheckDataRange(nx, ny))
					next = map.mapchips_[ny][nx];
				if(next != null)
				{
					if(next.CheckWalk())
						cost = Map.ONE_STEP_COST;
					if(cost >= 0)
						force = cost;
					else if(next.CheckForceWalk())
						force = FORCE_STEP_COST;
				}
				neighborRouteCost_[0][i] = cost;
				neighborRouteCost_[1][i] = force;
			}
		}

		/// <summary>
		/// Walk levels of the building's cells (or of this cell) and of the ring of cells around
		/// them, indexed [y][x] from the ring's corner of smallest x and y: 1 where a walker may
		/// stand, 0 elsewhere and off the map.
		/// </summary>
		public int[][] GetMoveMap()
		{
			Map map = apdat_.map_;
			MapChip corner = GetCorner();
			MapChip parent = GetParent();
			int w = parent.xi_ - corner.xi_ + 1;
			int h = parent.yi_ - corner.yi_ + 1;
			int[][] moveMap = java.util.JTool.MakeArray<int[][]>(new int[]{h + 2, w + 2});
			for(int y=0;y<moveMap.Length;y++)
			{
				for(int x=0;x<moveMap[y].Length;x++)
				{
					int cx = corner.xi_ - 1 + x;
					int cy = corner.yi_ - 1 + y;
					if(!map.CheckDataRange(cx, cy) || map.mapchips_[cy][cx] == null)
						continue;
					if(map.mapchips_[cy][cx].CheckWalk())
						moveMap[y][x] = 1;
				}
			}
			return moveMap;
		}

		/// <summary>
		/// For a building's cell, the building's cells split three by three on each axis, [y][x]
		/// from its corner of smallest x and y: 1 where a walker may go, 0 where it should step
		/// around. Null when there is nothing to step around.
		/// </summary>
		public int[][] GetEvadeMap()
		{
			if(building_ == null)
				return null;
			int[][] moveMap = GetMoveMap();
			int h = moveMap.Length - 2;
			int w = moveMap[0].Length - 2;
			int[][] evadeMap = java.util.JTool.MakeArray<int[][]>(new int[]{h * 3, w * 3});
			bool evade = false;
			for(int y=0;y<evadeMap.Length;y++)
			{
				for(int x=0;x<evadeMap[y].Length;x++)
				{
					evadeMap[y][x] = moveMap[y / 3 + 1][x / 3 + 1];
					if(evadeMap[y][x] == 0)
						evade = true;
				}
			}
			if(!evade)
				return null;
			return evadeMap;
		}

		//--------------------------------------------------
		// 保存
		//--------------------------------------------------
		/// <summary>
		/// The model id (short, -1 for none) and frame (byte), then the number of layers under it
		/// (byte) and each layer's model id (short) and frame (byte). The building is saved by
		/// Building.Serialize and links itself back.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			short modelId = -1;
			if(model_ != null)
				modelId = (short)model_.id_;
			StreamUtil.WriteShort(os, modelId);
			StreamUtil.WriteByte(os, (sbyte)frame_);
			StreamUtil.WriteByte(os, (sbyte)underStack_.elementCount);
			for(int i=0;i<underStack_.elementCount;i++)
			{
				short[] layer = GetUnderStack(i);
				StreamUtil.WriteShort(os, layer[0]);
				StreamUtil.WriteByte(os, (sbyte)layer[1]);
			}
		}

		/// <summary>
		/// Reads what Serialize writes.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			int modelId = StreamUtil.ReadShort(stream);
			int frame = StreamUtil.ReadByte(stream);
			SetModelId(modelId, frame);
			underStack_.RemoveAllElements();
			int count = StreamUtil.ReadByte(stream);
			for(int i=0;i<count;i++)
			{
				int id = StreamUtil.ReadShort(stream);
				int layerFrame = StreamUtil.ReadByte(stream);
				underStack_.AddElement(new short[]{(short)id, (short)layerFrame});
			}
			UpdateGround();
		}

		/// <summary>
		/// Once the buildings are read: drops a link to a building the load did not bring back,
		/// and sets the ground.
		/// </summary>
		public void DeserializeFinal()
		{
			if(building_ != null && apdat_.map_.buildings_.IndexOf(building_) == -1)
				building_ = null;
			UpdateGround();
		}

		public void Dispose()
		{
			building_ = null;
			model_ = null;
			if(underStack_ != null)
				underStack_.RemoveAllElements();
			underStack_ = null;
			neighborRouteCost_ = null;
		}
	}
}
