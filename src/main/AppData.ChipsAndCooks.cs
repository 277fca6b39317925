/*
 * Places queued humans at building nodes, finds the cheapest reachable neighbour on a route-cost
 * map, and orders map chips by that cost. It also draws chip models and cooked dishes.
 * AdjustLinkedBuildings and AdjustLinkedMapChip price each chip through GetNearNeighborNode, then
 * hand the chip and cost arrays to AdjustMapChip for filtering and sorting. Every DrawChipModel
 * overload forwards to the full version, which fills z-sort list 3, sorts it and draws it.
 * GetOrderNodePosition returns a shared array that the next call overwrites. GetNearNeighborNode
 * and DrawCooks also reuse shared buffers, so none of these three is reentrant.
 */
using kairo.unity.ui;
using kairo.unity.util;
using data;
using game;

namespace main {

public partial class AppData {

	/// <summary>
	/// For index &gt; 0 the slot is recounted as the number of other humans queued at the same
	/// building and node whose queueIndex_ is below index or equal to 0, with a minimum of 1.
	/// Example: others at 0, 2 and 5 with index 4 give slot 2. With node facing 1 that yields x +
	/// 20, y + 10. Copy the result before calling again.
	/// </summary>
	public int[] GetOrderNodePosition(Building building, int node, int index, Human human) {
		FastVector humans = humans_[1];
		if (index > 0) {
			// Check about current queue id.
			int minimumIndex = int.MaxValue;
			int anchor = 0;
			for (int i = 0; i < humans.elementCount; i ++) {
				Human h = (Human)humans.elementData[i];
				// The human being placed, humans visiting elsewhere, humans on another node and
				// humans not in a queue (-1) are left out of the count.
				if (h == human
					|| h.visit_ != building
					|| h.queueThisNode_ != node || h.queueIndex_ == -1) {continue;}

				if (h.queueIndex_ < minimumIndex) {
					minimumIndex = h.queueIndex_;
				}

				int increase = 1;
				if (h.queueIndex_ < index || h.queueIndex_ == 0) {
					anchor += increase;
				}
			}
			// Forcing at least 1 keeps a queued human from being placed on the node position
			// itself.
			if (anchor == 0 && index != 0) {
				anchor = 1;
			}
			index = anchor;
		}

		ChipModel model = building.model_;
		int[] pos = building.GetNodePosition(node);
		int nodeModel = building.GetNode(node)[9];

		int dx, dy;
		// Element 9 of the node selects the facing: 0 gives (0,-1), 1 gives (1,0), 2 gives (0,1),
		// and any other value gives (-1,0).
		switch (nodeModel) {
		case 0 :
			dx = 0; dy = -1;
			break;
		case 1 :
			dx = 1; dy = 0;
			break;
		case 2 :
			dx = 0; dy = 1;
			break;
		default :
			dx = -1; dy = 0;
			break;
		}

		int spacing = 5 * index;

		// The x step is double the y step, so x = pos0 + 2*spacing*(dx-dy) and y = pos1 +
		// spacing*(dx+dy). Facing 0 with slot 1 moves x by +10 and y by -5.
		int x = pos[0] + (dx * spacing * 2) - (dy * spacing * 2);
		int y = pos[1] + (dx * spacing) + (dy * spacing);

		getOrderNodePosition[0] = x;
		getOrderNodePosition[1] = y;
		getOrderNodePosition[2] = 0;

		return getOrderNodePosition;
	}

	/// <summary>
	/// Looks only at neighbours whose edge cost for the route type is non-negative and whose node
	/// has flag bit 1 set, and keeps the one with the lowest edge cost plus node cost. A routeType
	/// of -1 tries type 0, then type 1, and returns the first hit. Returns null for an empty chip
	/// or when no neighbour qualifies.
	/// </summary>
	public RouteNode GetNearNeighborNode(RouteNode[][] nodeMap, int x, int y, int routeType) {
		int range = 1;
		getNearNeighborNode_list[0] = routeType;
		if (routeType == -1) {
			range = 2;
			getNearNeighborNode_list[0] = 0;
			getNearNeighborNode_list[1] = 1;
		}

		for (int _i = 0; _i < range; _i += 1) {
		int minimumCost = int.MaxValue;
		RouteNode nn = null;
		int i = getNearNeighborNode_list[_i];

		// Map chips and nodeMap are both indexed row first, as [y][x].
		MapChip mapchip = map_.mapchips_[y][x];
		if (mapchip == null) {continue;}
		for (int index = 0; index < mapchip.neighborRouteCost_[i].Length; index += 1) {
		if (mapchip.neighborRouteCost_[i][index] >= 0) {
			int nx = x + DIRECT1[index][0];
			int ny = y + DIRECT1[index][1];
			RouteNode routeNode = nodeMap[ny][nx];
			if ((routeNode.flag_ & 1) == 0) {continue;}

			// The sum is done in long and clamped, so a node already at int.MaxValue cannot wrap
			// negative. It stays at MaxValue, never beats the initial minimum, and so is never
			// chosen.
			int cost = (int)ClampMax((long)mapchip.neighborRouteCost_[i][index] + (long)routeNode.cost_, (long)int.MaxValue);
			if (cost < minimumCost) {
				minimumCost = cost;
				nn = routeNode;
			}
		}}

		// とりあえず歩行路最小
		if (nn != null) {
			return nn;
		}
		}

		return null;
	}

	/// <summary>
	/// Resolves the chip to its parent. The parent's xi_ and yi_ act as the highest corner of the
	/// footprint, which spans back to xi-(width-1) and yi-(height-1). Route types are tried in
	/// ROUTE_TYPE order. For the first type that has any reachable neighbour, it returns the
	/// footprint chip with the cheapest edge-plus-node cost, not the route node.
	/// </summary>
	public MapChip GetLowestMapChip(RouteNode[][] nodeMap, int xi, int yi) {
		MapChip mc = map_.mapchips_[yi][xi];
		if (mc == null) {return null;}
		mc = mc.GetParent();
		xi = mc.xi_; yi = mc.yi_;

		int width = 1;
		int height = 1;

		if (mc != null) {
			ChipModel model = mc.GetModel();
			width = model.GetWidthNum(mc.GetFrame());
			height = model.GetHeightNum(mc.GetFrame());
		}

		int cxi = (xi - (width - 1));
		int cyi = (yi - (height - 1));

		for (int ri = 0; ri < ROUTE_TYPE.Length; ri += 1) {
			int routeType = ROUTE_TYPE[ri];
			// MapChipを算出する
			int minimumCost = int.MaxValue;
			MapChip nmc = null;

			for (int y = 0; y < height; y += 1) {
			for (int x = 0; x < width; x += 1) {
				mc = map_.mapchips_[cyi + y][cxi + x];
				if (mc == null) {continue;}

				for (int index = 0; index < mc.neighborRouteCost_[routeType].Length; index += 1) {
				if (mc.neighborRouteCost_[routeType][index] >= 0) {
					int nx = mc.xi_ + DIRECT1[index][0];
					int ny = mc.yi_ + DIRECT1[index][1];
					RouteNode routeNode = nodeMap[ny][nx];
					if ((routeNode.flag_ & 1) == 0) {continue;}

					int cost = (int)ClampMax((long)mc.neighborRouteCost_[routeType][index] + (long)routeNode.cost_, (long)int.MaxValue);
					if (cost < minimumCost) {
						minimumCost = cost;
						nmc = mc;
					}
				}}
			}}

			// とりあえず歩行路最小
			if (nmc != null) {
				return nmc;
			}
		}

		return null;
	}

	/// <summary>
	/// Copies the first elementCount entries. A cast throws InvalidCastException if an element is
	/// not a MapChip; the same holds for Building in the next method.
	/// </summary>
	public MapChip[] MapChipFastVectorToArray(FastVector FastVector) {
		MapChip[] reList = new MapChip[FastVector.elementCount];
		for (int i = 0; i < reList.Length; i += 1) {
			reList[i] = (MapChip)FastVector.elementData[i];
		}
		return reList;
	}
	public Building[] BuildingFastVectorToArray(FastVector FastVector) {
		Building[] reList = new Building[FastVector.elementCount];
		for (int i = 0; i < reList.Length; i += 1) {
			reList[i] = (Building)FastVector.elementData[i];
		}
		return reList;
	}

	/// <summary>
	/// costs[j] belongs to mcs[j]. Entries at int.MaxValue are dropped and the rest are
	/// bubble-sorted by ascending cost. Swaps happen only on a strict less-than, so equal costs
	/// keep their input order. Example: costs [7, Max, 3, 7] give [mcs2, mcs0, mcs3].
	/// </summary>
	public MapChip[] AdjustMapChip(MapChip[] mcs, int[] costs) {
		int len = 0;
		for (int i = 0; i < costs.Length; i ++) {
			if (costs[i] < int.MaxValue) {
				len ++;
			}
		}

		MapChip[] reList = new MapChip[len];
		int[] reCosts = new int[len];
		int r = 0;

		for (int j = 0; j < mcs.Length; j += 1) {
			if (costs[j] == int.MaxValue) {continue;}
			reList[r] = mcs[j];
			reCosts[r] = costs[j];
			r ++;
		}

		for (int i = 0; i < reList.Length - 1; i ++) {
			for (int j = reList.Length - 1; j > i; j --) {
				if (reCosts[j] < reCosts[j - 1]) {
					MapChip tmp = reList[j]; reList[j] = reList[j - 1]; reList[j - 1] = tmp;
					int t = reCosts[j]; reCosts[j] = reCosts[j - 1]; reCosts[j - 1] = t;
				}
			}
		}

		return reList;
	}

	/// <summary>
	/// Null or empty input is returned as the same reference. Null chips, and chips under
	/// construction when includeConstruction is false, keep cost MaxValue and drop out. The stored
	/// cost is the chosen neighbour node's cost_ for route type 0, without the edge cost that
	/// selected it.
	/// </summary>
	public MapChip[] AdjustLinkedMapChip(MapChip[] mcs, RouteNode[][] nodeMap, bool includeConstruction) {
		if (mcs == null || mcs.Length == 0) {
			return mcs;
		}
		int[] costs = new int[mcs.Length];
		for (int i = 0; i < mcs.Length; i ++) {
			costs[i] = int.MaxValue;
			if (mcs[i] == null || (mcs[i].IsConstructing() && !includeConstruction)) {
				continue;
			}
			MapChip a = mcs[i];

			RouteNode nearNeighborNode = GetNearNeighborNode(nodeMap, a.xi_, a.yi_, 0);
			if (nearNeighborNode != null) {
				costs[i] = nearNeighborNode.cost_;
			}
		}

		return AdjustMapChip(mcs, costs);
	}

	/// <summary>
	/// Returns a new empty array, never null, for null or empty input. The buffers are sized from
	/// sizeWidth_ * sizeHeight_, while the fill loop walks GetWidthNum and GetHeightNum for the
	/// current frame, so the two counts must agree.
	/// </summary>
	public MapChip[] AdjustLinkedBuildings(Building[] buildings, RouteNode[][] nodeMap, bool includeConstruction) {
		if (buildings == null || buildings.Length == 0) {
			return new MapChip[0];
		}

		int size = 0;
		for (int bin = 0; bin < buildings.Length; bin += 1) {
			if (buildings[bin] == null) {continue;}
			ChipModel model = buildings[bin].model_;
			size += model.sizeWidth_ * model.sizeHeight_;
		}

		int[] costs = new int[size];
		MapChip[] mcs = new MapChip[size];
		int index = 0;
		for (int bin = 0; bin < buildings.Length; bin += 1) {
			if (buildings[bin] == null) {continue;}

			Building building = buildings[bin];
			ChipModel building_model = building.model_;
			// When a building still has buildWait_ > 0 and construction is excluded, its slots
			// stay null at MaxValue and are removed by AdjustMapChip.
			bool jmp = building.buildWait_ > 0 && !includeConstruction;

			MapChip[][] map_mapchips_ = map_.mapchips_;
			int width = building_model.GetWidthNum(building.frame_);
			int height = building_model.GetHeightNum(building.frame_);
			for (int y = 0; y < height; y ++) {
			for (int x = 0; x < width; x ++) {
				// Cells are read up and to the left of building.mapchip_, so that chip is the
				// footprint's highest-index corner.
				MapChip a = map_mapchips_[building.mapchip_.yi_ - y][building.mapchip_.xi_ - x];
				costs[index] = int.MaxValue;
				if (!jmp) {
					mcs[index] = a;
					if (a != null) {
						RouteNode nearNeighborNode = GetNearNeighborNode(nodeMap, a.xi_, a.yi_, 0);
						if (nearNeighborNode != null) {
							costs[index] = nearNeighborNode.cost_;
						}
					}
				}
				index ++;
			}}
		}

		// 重複削除
		for (int j = 0; j < mcs.Length; j ++) {
			if (costs[j] == int.MaxValue) {continue;}
			for (int i = j + 1; i < mcs.Length; i ++) {if (mcs[j] == mcs[i]) {
				costs[i] = int.MaxValue;
			}}
		}

		return AdjustMapChip(mcs, costs);
	}

	/// <summary>
	/// These overloads default frame to model.frame_ clamped at 0, chara, human and mc to null, and
	/// loop to 0, and all end in the full overload below.
	/// </summary>
	public void DrawChipModel(Graphics g, ChipModel model,
								int[] pos, bool nightEnable, bool centering) {
		DrawChipModel(g, model, pos[0], pos[1], nightEnable, centering);
	}
	public void DrawChipModel(Graphics g, ChipModel model,
								int x, int y, bool nightEnable, bool centering) {
		DrawChipModel(g, model, x, y,
						nightEnable, ClampMin(model.frame_, 0), centering, null, null, 0);
	}
	public void DrawChipModel(Graphics g, ChipModel model,
								int[] pos, bool nightEnable, int frame, bool centering) {
		DrawChipModel(g, model, pos[0], pos[1], nightEnable, frame, centering);
	}
	public void DrawChipModel(Graphics g, ChipModel model,
								int x, int y, bool nightEnable, int frame, bool centering) {
		DrawChipModel(g, model, x, y, nightEnable, frame, centering, null, null, 0);
	}
	public void DrawChipModel(Graphics g, ChipModel model, int[] pos,
							bool nightEnable, bool centering, Character chara, Human human, int loop) {
		DrawChipModel(g, model, pos[0], pos[1], nightEnable, centering, chara, human, loop);
	}
	public void DrawChipModel(Graphics g, ChipModel model, int x, int y,
							bool nightEnable, bool centering, Character chara, Human human, int loop) {
		DrawChipModel(g, model, x, y, nightEnable, ClampMin(model.frame_, 0), centering, chara, human, loop);
	}
	public void DrawChipModel(Graphics g, ChipModel model, int[] pos,
							bool nightEnable, int frame, bool centering, Character chara, Human human, int loop) {
		DrawChipModel(g, model, pos[0], pos[1], nightEnable, frame, centering, chara, human, loop);
	}
	public void DrawChipModel(Graphics g, ChipModel model, int[] pos,
							bool nightEnable, int frame, bool centering, Character chara, Human human, MapChip mc, int loop) {
		DrawChipModel(g, model, pos[0], pos[1], nightEnable, frame, centering, chara, human, mc, loop);
	}
	public void DrawChipModel(Graphics g, ChipModel model, int x, int y,
							bool nightEnable, int frame, bool centering, Character chara, Human human, int loop) {
		DrawChipModel(g, model, x, y, nightEnable, frame, centering, chara, human, null, loop);
	}
	/// <summary>
	/// List 3 is cleared at the start, so its entries last only for this call. Inserted objects are
	/// read back in the draw loop: kind in obj[0], seb in obj[3], frame in obj[4], position in
	/// obj[5] and obj[6], and an extra value in obj[8].
	/// </summary>
	public void DrawChipModel(Graphics g, ChipModel model, int x, int y,
							bool nightEnable, int frame, bool centering, Character chara, Human human, MapChip mc, int loop) {
		ResourceManager res = model.GetResource();

		short[] rect = res.seb[model.seb_ % 1000].GetBoundingRect(frame);
		// This is the sum of elements 1 and 3 of the frame's bounding rectangle. Centering shifts
		// y so that sum lands at 29: 1 and 3 summing to 20 move y by +9.
		int height = rect[1] + rect[3];

		if (centering) {
			y += 29 - height;
		}

		// Clear Renderer:
		ClearZSortObjects(3);

		// When the counter direction is not -1, a chair sprite is added at the chair offset. Its
		// level comes from the placed building when mc is given, otherwise from the model.
		if (model.type_ == 3) {
			int direct = model.GetCounterDirect(frame);
			if (direct != -1) {
				int[] offset = model.GetChairOffset(frame);
				int level = GetChairLevel(model);
				if (mc != null) {
					level = GetChairLevel(mc.GetBuilding());
				}
				InsertGameObject(3, 3, -1, (y + offset[1]) * ZSCALE, GetChairSeb(level), direct, x + offset[0], y + offset[1], 0, -1, 255);
			}
		}

		int baseDepth = y * ZSCALE;

		// Each depth layer adds one kind-2 object. layer[1] offsets its depth and layer[0] becomes
		// obj[8].
		for (int i = 0; i < model.depthLayers_[frame].Length; i += 1) {
			int[] layer = model.depthLayers_[frame][i];
			InsertGameObject(3, 2, -1, y * ZSCALE + layer[1], model.seb_, frame, x, y, 0, layer[0], 0);
		}

		// Models 18 and 13 get one seat sprite per footprint cell at a very low depth. Each cell
		// steps 30 in x and 15 in y, so cell xi=1, yi=0 sits at (x-30, y-15).
		if (model.id_ == 18 || model.id_ == 13) {
			ChipModel seat = chipModels_[10];
			int width = model.GetWidthNum(frame);
			int heightNum = model.GetHeightNum(frame);
			for (int yi = 0; yi < heightNum; yi += 1) {
			for (int xi = 0; xi < width; xi += 1) {
				InsertGameObject(3, 2, -1, -1000 * 1000, seat.seb_, 0, x - (xi * 30) + (yi * 30), y - (xi * 15) - (yi * 15), 0, -1, 255);
			}}
		}

		// Four seb-13 objects are stepped 0, 6, 13 and 19 units along DIRECT4[0], or DIRECT4[3]
		// for frame 1, with the x step doubled. The first two take their depth from the last layer
		// and the others from the second-to-last. Subtracting i*5 gives each a distinct depth.
		if (model.id_ == 18) {
			for (int i = 0; i < 4; i += 1) {
			int cx = x;
			int cy = y;

			int direct = 0;
			if (frame == 1) {
				direct = 3;
			}

			int spacing = i * 6;
			if (i >= 2) {
				spacing += 1;
			}

			cx += (spacing * DIRECT4[direct][0]) * 2;
			cy += (spacing * DIRECT4[direct][1]);

			int[][] layers = model.depthLayers_[frame];
			int subDepth = 0;

			if (i == 0 || i == 1) {
				subDepth = baseDepth + layers[layers.Length - 1][1] - ZSCALE - (i * 5);
			} else {
				subDepth = baseDepth + layers[layers.Length - 2][1] - ZSCALE - (i * 5);
			}

			InsertGameObject(3, 3, -1, subDepth, 13, frame, cx, cy, 0, -1, 255);
			}
		} else if (model.id_ == 60) {
			int[] node = model.GetNode(frame, 0);
			int cx = x + node[2];
			int cy = y + node[3];
			int direct = node[4];
			cx -= DIRECT4[node[4]][0] * 2;
			cy -= DIRECT4[node[4]][1] * 1;

			InsertGameObject(3, 3, -1, baseDepth + ((node[3] + 1) * ZSCALE) + 10, 10, direct, cx, cy, 0, -1, 255);
		} else if (model.id_ == 66) {
			int[] node = model.GetNode(frame, 0);
			int cx = x + node[2];
			int cy = y + node[3];
			int direct = node[4];
			InsertGameObject(3, 3, -1, baseDepth + ((node[3] + 1) * ZSCALE) + 10, 10, direct, cx, cy, 0, -1, 255);
		} else if (model.id_ == 68) {
			int[] node = model.GetNode(frame, 0);
			int cx = x + node[2];
			int cy = y + node[3];
			int direct = node[4];
			InsertGameObject(3, 3, -1, baseDepth + ((node[3] + 1) * ZSCALE) + 10, 10, direct, cx, cy, 0, -1, 255);
		} else if (model.id_ == 71) {
			// Models 71, 70 and 73 use fixed offsets. For 70 the building's pattern_ 1 selects
			// frame 6 over frame 0, and for 73 the frame is pattern_ * 2, or 0 without a placed
			// chip.
			InsertGameObject(3, 3, -1, baseDepth + 15 * ZSCALE + 10, 44, frame, x, y, 0, -1, 255);
		} else if (model.id_ == 70) {
			int cx = x + 30 - 10;
			int cy = y + 15 - 5;

			if (mc != null && mc.GetBuilding().pattern_ == 1) {
				InsertGameObject(3, 16, 4, baseDepth + 15 * ZSCALE + 5, 87, 6, cx, cy, 0, -1, 255);
			} else {
				InsertGameObject(3, 16, 5, baseDepth + 15 * ZSCALE + 5, 87, 0, cx, cy, 0, -1, 255);
			}
		} else if (model.id_ == 73) {
			int cx = x + 30 + 6;
			int cy = y + 15 - 2 + 3;

			int frm = 0;
			if (mc != null) {
				frm = mc.GetBuilding().pattern_ * 2;
			}

			InsertGameObject(3, 3, -1, baseDepth + 15 * ZSCALE + 10, 43, frm, cx, cy, 0, -1, 255);
		}

		// The kind-6 lane overlay sits just above the first depth layer. It is drawn from resLane_
		// using model.data_[0] as the image index and is skipped when that index is -1.
		if (model.type_ == 3) {
			InsertGameObject(3, 6, -1, y * ZSCALE + (model.depthLayers_[frame][0][1] + 1), 0, frame, x, y, 0, -1, 255);
		}

		if (chara != null) {
			if (model.type_ == 4) {
				// Character 6 uses entry 1 of node list 1, body 30 and a +20000 depth. Other
				// characters use entry 0 and body 50, with frame 2 or 3 alternating every 8 loop
				// ticks: loop 0-7 gives 2 and 8-15 gives 3.
				if (chara.id_ == 6) { // モブ
					int[] node = model.GetNodeList(frame, 1)[1];
					int seb = GetRotateBody(30, node[4]);

					int layer = (y + node[3]) * ZSCALE + node[7];
					layer += 20000;
					InsertGameObject(3, 1, -1, layer, seb, 1, x + node[2] + node[5], y + node[3] + node[6], 0, -1, 255);
				} else { // 店員
					int[] node = model.GetNodeList(frame, 1)[0];
					int seb = GetRotateBody(50, node[4]);

					InsertGameObject(3, 1, -1, (y + node[3]) * ZSCALE + node[7], seb, 2 + (loop / 8) % 2, x + node[2] + node[5], y + node[3] + node[6], 0, -1, 255);
				}
			}

			// The body is placed one row deeper than its node.
			if (model.id_ == 13) {	// cashier
				int[] node = model.GetNodeList(frame, 1)[0];
				int seb = GetRotateBody(6, node[4]);
				int layer = (y + node[3] + 1) * ZSCALE + node[7];
				InsertGameObject(3, 1, -1, layer, seb, 0, x + node[2] + node[5], y + node[3] + node[6], 0, -1, 255);
			}
		}

		Zsort(3);

		int size = gameObjectSize_[3];
		int[][] objs = gameObjects_[3];
		for (int i = 0; i < size; i += 1) {
			int[] obj = objs[i];
			switch (obj[0]) {
			case 1 :
				// chara.id_ is safe here only because kind-1 objects are inserted solely when
				// chara is non-null.
				DrawHuman(g, obj[5], obj[6], obj[3], obj[4], chara.id_);
				break;
			case 2 :

				Seb seb = res.seb[obj[3] % 1000];
				int fi = 0;
				int fm = seb.GetLayersNum();
				// obj[8] packs a layer range: the high 16 bits are the first layer and the low 16
				// bits the end, exclusive. 0x00020005 draws layers 2 to 4, and -1 draws all
				// layers.
				if (obj[8] != -1) {
					fi = obj[8] >> 16;
					fm = obj[8] & 65535;
				}

				for (int j = fi; j < fm; j += 1) {
					seb.DrawFrame(g, obj[5], obj[6], res.img, obj[4], j);
				}

				break;

			// Kinds 4 and 3 draw the single layer obj[8] from resCom_ and resGame_ respectively.
			// Kinds not listed are not drawn.
			case 4 :
				resCom_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resCom_.img, obj[4], obj[8]);
				break;
			case 3 :
				resGame_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resGame_.img, obj[4], obj[8]);
				break;
			case 6 :
				int[] sprtInfo = resLane_.seb[0].GetSprite(obj[4], 1);
				int laneIndex = model.data_[0];
				if (laneIndex != -1) {
					g.DrawImage(resLane_.img[laneIndex], obj[5] + sprtInfo[6], obj[6] + sprtInfo[7], sprtInfo[2], sprtInfo[3], sprtInfo[4], sprtInfo[5]);
				}
				break;
			case 10 :
				DrawGadget(g, obj[5], obj[6], obj[3], obj[4]);
				break;
			case 11 :
				break;
			}
		}
	}

	/// <summary>
	/// Id 1203 draws frame 3 of seb 12, so this packing holds frames 0 to 99 only.
	/// </summary>
	public void DrawGadget(Graphics g, int x, int y, int id) {
		// The id holds the seb as id / 100 and the frame as the remainder.
		int seb = id / 100;
		resGadget_.DrawSeb(g, x, y, seb, id % 100);
	}
	public void DrawGadget(Graphics g, int x, int y, int seb, int frame) {
		resGadget_.DrawSeb(g, x, y, seb, frame);
	}

	/// <summary>
	/// Logs nodeMap one row per line. ☆ marks the start, ◎ the target, ○ other chips of the
	/// target's building, and ■ nodes at MaxValue or with flag bit 1 clear. Any other cell shows
	/// cost_/10 padded to width 4. toXi == -1 means there is no target. The map is assumed to match
	/// nodeMap in size.
	/// </summary>
	public static void PrintNodeMap(RouteNode[][] nodeMap, int fromXi, int fromYi, int toXi, int toYi) {
		AppData app = GetInstance();
		Building toBuilding = null;
		if (toXi != -1) {
			toBuilding = app.map_.mapchips_[toYi][toXi].GetBuilding();
		}

		Log.Info("");
		Log.Info("nodeMap:" + fromXi + "," + fromYi + " -> " + toXi + "," + toYi);
		for (int y = 0; y < nodeMap.Length; y ++) {
			string s = "";
			for (int x = 0; x < nodeMap[y].Length; x ++) {
				RouteNode mc = nodeMap[y][x];
				MapChip m = app.map_.mapchips_[y][x];
				if (x == fromXi && y == fromYi) {
					s += "  ☆";
				} else if (x == toXi && y == toYi) {
					s += "  ◎";
				} else if (toBuilding != null && m != null && toBuilding == m.GetBuilding()) {
					s += "  ○";
				} else if (mc.cost_ == int.MaxValue || !BitUtil.Check(mc.flag_, 1)) {
					s += "  ■";
				} else {
					s += StringUtil.FormatString(java.lang.JString.ValueOf(mc.cost_ / 10), 4);
				}
			}
			Log.Info(s);
		}
		Log.Info("");
	}

	public int GetSushiMenuMax() {
		return 12;
	}

	/// <summary>
	/// A -1 in column 2 of BODY_PARAMS means no rotation set, so the base is returned. Otherwise
	/// dir indexes that set.
	/// </summary>
	public int GetRotateBody(int baseSeb, int dir) {
		if (BODY_PARAMS[baseSeb][2] == -1) {
			return baseSeb;
		}
		return BODY_SETS[BODY_PARAMS[baseSeb][2]][dir];
	}

	/// <summary>
	/// Out-of-range or null ids draw nothing. Centering subtracts (39,35), half of the 78x70 box
	/// DrawCooks clips to.
	/// </summary>
	public void DrawCook(Graphics g, int x, int y, int id, bool center = false) {
		if (id < 0 || resCook_.img.Length <= id || resCook_.img[id] == null) {return;}
		if (center){
			x -= 39;
			y -= 35;
		}
		g.DrawImage(resCook_.img[id], x, y);
	}

	public void DrawCooks(Graphics g, int x, int y, int cookType, int[][] list) {
		DrawCooks(g, x, y, cookType, list, false, 0, 0, false);
	}
	public void DrawCooks(Graphics g, int x, int y, int cookType, int[][] list, bool center) {
		DrawCooks(g, x, y, cookType, list, center, 0, 0, false);
	}
	/// <summary>
	/// list holds rows of ingredient ids, with -1 for empty slots. Drawing order is plate, an
	/// optional offset copy, shadow, body 0, sorted ingredients, then the remaining bodies. The
	/// ClipRect here is matched by PopClip at the end, and the recursive copy pushes and pops its
	/// own clip inside this one.
	/// </summary>
	public void DrawCooks(Graphics g, int x, int y, int cookTypeIndex, int[][] list, bool center, int plate, int h = 0, bool sub = false) {
		CookTypeData cookType = cookTypeData_[cookTypeIndex];

		if (center){
			x -= 39;
			y -= 35;
		}
		g.ClipRect(x, y, 78, 70, true);

		// dish image.

		if (plate != -1) {
			int px = x;
			int py = y;
			int deep = 0;

			if (list != null) {
				for (int i = 0; i < list.Length; i += 1) {
				for (int j = 0; j < list[i].Length; j += 1) {
					if (list[i][j] == -1) {continue;}
					IngredientData id = ingredientData_[list[i][j]];
					int[] data = id.paints_[cookType.id_];
					if (deep < data[5]) {deep = data[5];}
				}}
			}
			// The plate is lowered by the largest element 5 among the ingredients' paints.
			apdat_.resPlate_.DrawSeb(g, px, py + deep, 0, plate);
		}
		// up.
		if (!sub) {
			// The copy is drawn first, so it sits behind. Passing sub=true and plate -1 stops
			// further recursion and plate drawing. The x and y shifts made here also apply to the
			// main draw.
			if (cookType.id_ == 1 || cookType.id_ == 0) {
				x -= 5;
				y -= 1;
				DrawCooks(g, x + 10, y - 7, cookTypeIndex, list, false, -1, h, true);
			} else if (cookType.id_ == 2) {
				x -= 5;
				y += 1;
				DrawCooks(g, x + 18, y - 8, cookTypeIndex, list, false, -1, h, true);
			}
		}
		if (cookType.id_ == 2) {
			y -= 4;
		}

		// shadow.
		int resShadow = cookType.resShadow_;
		if (list != null) {
			for (int i = 0; i < list.Length; i += 1) {
			for (int j = 0; j < list[i].Length; j += 1) {
				if (list[i][j] == -1) {continue;}
				IngredientData id = ingredientData_[list[i][j]];
				int[] data = id.paints_[cookType.id_];
				// The last ingredient with a shadow value other than -1 overrides the cook type's
				// shadow.
				if (data[4] != -1) {resShadow = data[4];}
			}}
		}
		if (resShadow != -1) {
			g.SetRenderMode(1, 128, 128);
			DrawCook(g, x, y, resShadow, false);
			g.SetRenderMode(0, 255, 0);
		}

		y -= h;
		// body(bottom).
		if (cookType.resBody_.Length > 0) {
			DrawCook(g, x, y, cookType.resBody_[0], false);
		}


		if (list != null) {
		// drawCooks_tmp is a shared buffer. It must hold one entry per filled slot whose image
		// (element 0) is not -1.
		int[][] drawList = drawCooks_tmp;
		int count = 0;
		int subCount = 0;
		// subCount counts filled slots in row 0 only. It selects the cook type 2 layouts for type
		// 0 ingredients below.
		for (int i = 0; i < list[0].Length; i += 1) {
			if (list[0][i] != -1) {++subCount;}
		}
		int stackCount = 0;
		for (int i = 0; i < list.Length; i += 1) {
			int brasCount = 0;
			for (int j = 0; j < list[i].Length; j += 1) {
				if (list[i][j] != -1) {++brasCount;}
			}
		for (int j = 0; j < list[i].Length; j += 1) {
			if (list[i][j] == -1) {continue;}
			IngredientData id = ingredientData_[list[i][j]];
			int[] data = id.paints_[cookType.id_];
			if (data[0] == -1) {continue;}

			drawList[count][0] = id.id_;
			drawList[count][1] = data[6];
			drawList[count][2] = data[7];

			if (id.type_ == 0) {
				if (cookType.id_ == 1) {
					if (brasCount == 1) {
						drawList[count][1] += -9 + 5;
						drawList[count][2] += -5 + 3;
					} else if (2 <= brasCount) {
						// This reads slots 0 and 1 of the row directly, so such rows need those
						// two slots filled. si swaps the pair when slot 0 has the larger element
						// 2: si 0 adds (-9,-4) and si 1 adds (0,0).
						int si = j;
						if (ingredientData_[list[i][0]].paints_[cookType.id_][2] > ingredientData_[list[i][1]].paints_[cookType.id_][2]) {
							si = (j + 1) % 2;
						}

						drawList[count][1] += -9 + (si) * 9;
						drawList[count][2] += -4 + (si) * 4;
					}
				} else if (cookType.id_ == 2) {
					if (subCount == 2) {
						if (stackCount == 0) {
							drawList[count][1] += -3;
							drawList[count][2] += -1;
						}
						if (stackCount == 1) {
							drawList[count][1] += 3;
							drawList[count][2] += 2;
						}
					} else if (subCount == 3) {
						if (stackCount == 0) {
							drawList[count][1] += -3;
							drawList[count][2] += -3;
						}
						if (stackCount == 1) {
							drawList[count][1] += 4;
							drawList[count][2] += 1;
						}
						if (stackCount == 2) {
							drawList[count][1] += -2;
							drawList[count][2] += 4;
						}
					}
				}
			// stackCount counts only type 0 ingredients across all rows.
			stackCount += 1;
			} else if (cookType.id_ == 2) {
				drawList[count][1] += -2;
				drawList[count][2] += -3;
			} else if (cookType.id_ == 0) {
				// j=0 adds (-4,0) and j=1 adds (5,2).
				drawList[count][1] += -4 + j * 9;
				drawList[count][2] += -1 + j * (2) + 1;
			}

			++count;
		}}

		// ingredient.
		for (int i = 0; i < count - 1; i += 1) {
			for (int j = count - 1; j > i; j -= 1) {
				int[] t1 = drawList[j - 1];
				int[] t2 = drawList[j];
				if (ingredientData_[t1[0]].paints_[cookType.id_][2] + t1[2] >
					ingredientData_[t2[0]].paints_[cookType.id_][2] + t2[2]) {
					drawList[j] = t1;
					drawList[j - 1] = t2;
				}
			}
		}

		// Each item's y is raised by the heights stacked before it. For cook types 1 and 2, type 0
		// items add height only at the last type 0 item, adding the tallest among them; other
		// items add their own element 1. For cook type 0, heights 4, 6 and 3 give raises of 0, 4
		// and 10.
		int stack = 0;
		for (int i = 0; i < count; i += 1) {
			int[] data = drawList[i];
			IngredientData id = ingredientData_[data[0]];
			data[2] -= stack;
			if (cookType.id_ == 1 || cookType.id_ == 2) {
				if (id.type_ == 0) {
					bool top = true;
					for (int j = i + 1; j < count; j += 1) {
						if (ingredientData_[drawList[j][0]].type_ == 0) {top = false; break;}
					}
					if (top) {
						h = 0;
						for (int j = 0; j <= i; j += 1) {
							if (ingredientData_[drawList[j][0]].type_ == 0 &&
								ingredientData_[drawList[j][0]].paints_[cookType.id_][1] > h)
								h = ingredientData_[drawList[j][0]].paints_[cookType.id_][1];
						}
						stack += h;
					}
				} else {
					stack += id.paints_[cookType.id_][1];
				}
			} else {
				stack += id.paints_[cookType.id_][1];
			}
		}

		for (int i = 0; i < count; i += 1) {
			int[] data = drawList[i];
			IngredientData id = ingredientData_[data[0]];
			DrawCook(g, x + data[1], y + data[2], id.paints_[cookType.id_][0], false);
		}
		}

		// Bodies after index 0 are drawn over the ingredients.
		for (int i = 1; i < cookType.resBody_.Length; i += 1) {
			DrawCook(g, x, y, cookType.resBody_[i], false);
		}
		g.PopClip();

	}

	public void DrawMiniCook(Graphics g, int x, int y, int imgId) {
		DrawMiniCook(g, x, y, imgId, 0, 0);
	}
	/// <summary>
	/// Draws a 16x16 region at (u,v) from the gadget image and skips invalid or null ids.
	/// </summary>
	public void DrawMiniCook(Graphics g, int x, int y, int imgId, int u, int v) {
		if ((0 <= imgId && imgId < resGadget_.img.Length) && resGadget_.img[imgId] != null) {
		g.DrawImage(resGadget_.img[imgId], x, y, u, v, 16, 16);
		}
	}

	public void DrawMiniCooks(Graphics g, int x, int y, int cookType, int[][] list) {
		DrawMiniCooks(g, x, y, cookType, list, false);
	}
	public void DrawMiniCooks(Graphics g, int x, int y, int cookType, int[][] list, bool center) {
		DrawMiniCooks(g, x, y, cookType, list, center, 0, 0);
	}
	/// <summary>
	/// Cook types 0 and 1 get an extra copy at (+2,-2) drawn first. Type 2 shifts x by 1, then
	/// draws a copy at (+3,-1) from that shifted x. The final call always draws at the possibly
	/// shifted (x,y).
	/// </summary>
	public void DrawMiniCooks(Graphics g, int x, int y, int cookType, int[][] list, bool center, int u, int v) {
		if (cookType == 0) {_drawMiniCooks(g, x + 2, y - 2, cookType, list, center, u, v);}
		if (cookType == 1) {_drawMiniCooks(g, x + 2, y - 2, cookType, list, center, u, v);}
		if (cookType == 2) {
			x++;
			_drawMiniCooks(g, x + 3, y - 1, cookType, list, center, u, v);
		}
		_drawMiniCooks(g, x, y, cookType, list, center, u, v);
	}
}

}
