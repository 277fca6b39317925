/*
 * Plans walking routes for a Human and saves and restores its state. AdjustEvadeMoveline2 reroutes
 * a pixel path where it crosses from one map chip to the next, running a small cost search over a
 * 5x5 grid of sub-cells. Serialize and Deserialize write and read the same fields in the same
 * fixed order. Deserialize keeps building and lane-sushi references as indices, and
 * DeserializeFinal turns them back into objects once the map holds its buildings. The SetQueue
 * overloads clear the current queue, choose a goal chip and approach side, and then either arrive
 * at once or start a move followed by a queue command.
 */
using System;
using java.io;
using java.util;
using java.lang;
using kairo.common.cfg;
using kairo.unity.util;
using main;

namespace game {

	public partial class Human {

		/// <summary>
		/// Finds the first path point from nextIndex that lies on a different chip than (x, y). If
		/// that chip is an orthogonal neighbour and either chip has an evade map, the method
		/// searches a route over sub-cells and splices the route's points into lines in place of
		/// that first point. It returns the index to continue from, or nextIndex unchanged when
		/// nothing is rerouted.
		/// </summary>
		public int AdjustEvadeMoveline2(FastVector lines, int nextIndex, int x, int y) {
			if (evadeNodeMap_ == null) {
				// The grid is 5x5 so that the current chip fills rows and columns 1..3, leaving a
				// one-cell border for the neighbour's facing strip.
				evadeNodeMap_ = JTool.MakeArray<int[][]>(new int[]{ 5, 5 });
			}
			
			int[][] nodeMap = evadeNodeMap_;
			MapChip[] chips = adjustEvadeMoveline2_tmp;
			// The scratch array is shared across calls, so the second slot is cleared to keep a
			// chip from an earlier call out of the null check below.
			chips[0] = chips[1] = null;
			int[] cell = apdat_.map_.GetCellLocation(x, y);
			chips[0] = apdat_.map_.mapchips_[cell[1]][cell[0]];
			
			int nextChipIndex = -1;
			// nextChipIndex becomes the index of the first point on the new chip, which is the
			// point that gets replaced.
			for (int lind = nextIndex; lind < lines.elementCount; lind++) {
				int[] point = (int[] )(lines.elementData[lind]);
				cell = apdat_.map_.GetCellLocation(point[0], point[1]);
				MapChip mc = apdat_.map_.mapchips_[cell[1]][cell[0]];
				if (mc != chips[0]) {
					chips[1] = mc;
					nextChipIndex = lind;
					break;
				}
			}
			
			if (chips[1] == null) {
				return nextIndex;
			}
			// 隣接していないチップは無視
			if (chips[1].xi_ != chips[0].xi_ && chips[1].yi_ != chips[0].yi_) {
				// A chip that differs on both axes is diagonal, so the path stays as it is.
				return nextIndex;
			}
			// 避けるべきものが無ければ無視
			if (chips[0].GetEvadeMap() == null && chips[1].GetEvadeMap() == null) {
				return nextIndex;
			}
			//回避ノードマップ
			main.AppData.ArrayInit(nodeMap, -1);

			//避けれない場所数
			int numNotEvade = 0;
			for (int i = 0; i < chips.Length; i++) {
				MapChip mc = chips[i];
				// For a neighbour one chip to the right, cellX is 1 + 3 = 4 and only x2 = 0 lands
				// inside the grid. For a neighbour to the left, cellX is -2 and only x2 = 2 lands,
				// at column 0. The neighbour therefore fills just the strip touching the current
				// chip.
				int cellX = 1 + (mc.xi_ - chips[0].xi_) * 3;
				int cellY = 1 + (mc.yi_ - chips[0].yi_) * 3;
				int[][] chipEvadeMap = mc.GetEvadeMap();
				int[] offset = mc.GeteRelationalOffset();
				// The relational offset picks which 3x3 block of the chip's evade map belongs to
				// this chip, so it is scaled by 3.
				int ofx1 = offset[0] * 3;
				int ofy1 = offset[1] * 3;
				//3毎に回避ノードをチップ単位から３倍に拡張する
				for (int y2 = 0; y2 < 3; y2++) {
					for (int x2 = 0; x2 < 3; x2++) {
						int ix = cellX + x2;
						int iy = cellY + y2;
						if (iy < 0 || nodeMap.Length <= iy || ix < 0 || nodeMap[iy].Length <= ix) {
							continue;
						}
						int v = 0;
						if (chipEvadeMap != null) {
							v = chipEvadeMap[ofy1 + y2][ofx1 + x2];
						}
						else {
							// A chip without an evade map counts as all 1.
							v = 1;
						}
						//床なら避けれないから2を設定
						if (i == 1 && v == 1) {
							// Only neighbour cells with value 1 become goals (2). numNotEvade
							// counts them to decide whether the fallback below is needed.
							numNotEvade++;
							v = 2;
						}
						nodeMap[iy][ix] = v;
					}
				}
			}
			
			//避けられない場所がなければ端っこを避けれない場所とする
			if (numNotEvade == 0) {
				// Fallback: border cells still at 0 become goals. Cells left at -1 because no chip
				// covered them stay -1. The current chip's block sits inside the border and is
				// never changed.
				for (int ny = 0; ny < nodeMap.Length; ny++) {
					if (nodeMap[ny][0] == 0) {
						nodeMap[ny][0] = 2;
					}
					if (nodeMap[ny][nodeMap[ny].Length - 1] == 0) {
						nodeMap[ny][nodeMap[ny].Length - 1] = 2;
					}
				}
				for (int nx = 0; nx < nodeMap[0].Length; nx++) {
					if (nodeMap[0][nx] == 0) {
						nodeMap[0][nx] = 2;
					}
					if (nodeMap[nodeMap.Length - 1][nx] == 0) {
						nodeMap[nodeMap.Length - 1][nx] = 2;
					}
				}
			}
			
			// Allocated once with nodeMap's size and reused, so only the per-call reset below runs
			// on later calls.
			if (evadeRouteMap_ == null) {
				evadeRouteMap_ = JTool.MakeArray<RouteNode[][]>(new int[]{ nodeMap.Length, nodeMap[0].Length });
				for (int ry = 0; ry < nodeMap.Length; ry++) {
					for (int rx = 0; rx < nodeMap[ry].Length; rx++) {
						evadeRouteMap_[ry][rx] = new RouteNode(rx, ry);
					}
				}
			}
			
			// Every node is reset for this search. In flag_, bit 4 marks a goal, bit 2 means
			// queued and bit 1 means popped.
			for (int ry = 0; ry < evadeRouteMap_.Length; ry++) {
				for (int rx = 0; rx < evadeRouteMap_[ry].Length; rx++) {
					RouteNode n = evadeRouteMap_[ry][rx];
					n.fromX_ = -1;
					n.cost_ = int.MaxValue;
					n.flag_ = 0;
					if (nodeMap[ry][rx] == 2) {
						n.flag_ |= 4;
					}
				}
			}
			
			int mx = x - chips[0].drawX_;
			int my = y - chips[0].drawY_;
			// Converts the pixel offset inside the current chip to a sub-cell 0..2, then adds 1 to
			// land in the chip's block. For mx = 30, my = 15: (30 + 30 - 30) * 3 / 60 = 1, and (15
			// - 15 + 15) * 3 / 30 = 1, giving start (2, 2), the centre.
			int startX = AppData.Clamp((mx + my * 30 / 15 - 30) * 3 / 60, 0, 2) + 1;
			int startY = AppData.Clamp((my - mx * 15 / 30 + 15) * 3 / 30, 0, 2) + 1;
			evadeRouteMap_[startY][startX].cost_ = 0;
			evadeRouteMap_[startY][startX].hcost_ = 0;
			// evadeQueue_ is a ring buffer with its head at evadeQueueIndex_ and evadeQueueSize_
			// entries. It is kept sorted by ascending cost, so the head is always the cheapest
			// node.
			evadeQueueIndex_ = 0;
			evadeQueue_[evadeQueueIndex_] = evadeRouteMap_[startY][startX];
			evadeQueueSize_ = 1;
			//避けれるなら１マス移動、そうでなければ回避不可時の移動コスト分移動
			int moveCost = 10;
			int eMoveCost = 1000;
			RouteNode goalNode = null;
			while (evadeQueueSize_ > 0) {
				RouteNode node = evadeQueue_[evadeQueueIndex_];
				
				evadeQueueIndex_ = (evadeQueueIndex_ + 1) % evadeQueue_.Length;
				evadeQueueSize_--;
				
				node.flag_ &= ~2;
				node.flag_ |= 1;
				
				// If the cheapest queued node is unreachable, every other queued node is too.
				if (node.cost_ == int.MaxValue) {
					break;
				}
				// Goals are only border or neighbour cells, so the start never matches. The first
				// goal popped is the cheapest one by queue order.
				if ((node.flag_ & 4) != 0) {
					goalNode = node;
					break;
				}
				
				for (int i = 0; i < AppData.DIRECT3.Length; i++) {
					int ix = node.x_ + AppData.DIRECT3[i][0];
					int iy = node.y_ + AppData.DIRECT3[i][1];
					
					if (ix < 0 || evadeRouteMap_[0].Length <= ix || iy < 0 || evadeRouteMap_.Length <= iy) {
						continue;
					}
					
					//避けれないなら重く
					int newCost = node.cost_ + moveCost;
					if (nodeMap[iy][ix] <= 0) {
						newCost += eMoveCost;
					}
					if (node.fromX_ != -1 && node.fromY_ != -1) {
						if (ix - node.x_ != node.x_ - node.fromX_ || iy - node.y_ != node.y_ - node.fromY_) {
							newCost++;
						}
					}
					if (newCost == int.MaxValue) {
						continue;
					}
					int cost = newCost;
					
					RouteNode nn = evadeRouteMap_[iy][ix];
					// Using <= lets an equal-cost arrival replace the parent.
					if (cost <= nn.cost_) {
						nn.fromX_ = node.x_;
						nn.fromY_ = node.y_;
						nn.cost_ = cost;
						
						// Insertion from the tail shifts each costlier entry one slot back, then
						// places nn. A node that is already queued keeps its slot even when its
						// cost drops.
						if ((nn.flag_ & 2) == 0) {
							int fIndex;
							for (fIndex = evadeQueueSize_ - 1; fIndex >= 0; fIndex--) {
								RouteNode fn = evadeQueue_[(evadeQueueIndex_ + fIndex) % evadeQueue_.Length];
								if (nn.cost_ >= fn.cost_) {
									break;
								}
								evadeQueue_[(evadeQueueIndex_ + fIndex + 1) % evadeQueue_.Length] = fn;
							}
							evadeQueue_[(evadeQueueIndex_ + fIndex + 1) % evadeQueue_.Length] = nn;
							evadeQueueSize_++;
							nn.flag_ |= 2;
						}
					}
				}
			}
			
			FastVector move = adjustEvadeMoveline2_move;
			move.RemoveAllElementsKeep();
			// Walks parents back from the goal. The start has fromX_ -1, so it is not emitted.
			// Inserting at 0 puts the points in start-to-goal order.
			while (goalNode != null && goalNode.fromX_ != -1) {
				int[] point = GetMovePoint();
				// This is the inverse of the start transform. For goal (4, 2): x = 30 + 40 - 20 =
				// 50 and y = 10 + 20 + 5 = 35, then drawX_ is added and 10 is taken from y (drawY_
				// - 10).
				point[0] = 30 + goalNode.x_ * 10 - goalNode.y_ * 10;
				point[1] = goalNode.y_ * 5 + goalNode.x_ * 5 + 5;
				point[0] += chips[0].drawX_ - 10 + 10;
				point[1] += chips[0].drawY_ - 5 - 5;
				move.InsertElementAt(point, 0);
				
				goalNode = evadeRouteMap_[(int)goalNode.fromY_][(int)goalNode.fromX_];
			}
			// No goal was reached, so the path is left unchanged.
			if (move.elementCount == 0) {
				return nextIndex;
			}
			// Example: with nextChipIndex 5 and two new points, they go in at 5 and 6. The
			// original first point on the next chip shifts to 7 and is removed there, and 6 is
			// returned.
			for (int i = 0; i < move.elementCount; i++) {
				lines.InsertElementAt(move.elementData[(int)(i)], nextChipIndex + i);
			}
			lines.RemoveElementAt(nextChipIndex + move.elementCount);
			
			return nextChipIndex + move.elementCount - 1;
		}
		
		/// <summary>
		/// The order and widths here must match Deserialize exactly. Values written as sbyte must
		/// fit -128..127, and those written as short must fit the short range, or the casts lose
		/// bits.
		/// </summary>
		public void Serialize(OutputStream os) {
	        os.WriteInt(id_);
			os.WriteShort((short)characterIndex_);
			os.WriteByte((sbyte)type_);
			os.WriteFloat(x_);
			os.WriteFloat(y_);
			os.WriteByte((sbyte)h_);
			os.WriteFloat(vx_);
			os.WriteFloat(vy_);
			os.WriteByte((sbyte)dir_);
			os.WriteInt(frame_);
			os.WriteInt(flag_);

	        os.WriteInt(headDir_);
	        os.WriteInt(satisfaction_);
	        os.WriteInt(addSatisfactionValue_);
	        os.WriteInt(addSatisfactionFrame_);
	        os.WriteInt(estimation_);
	        os.WriteInt(estimationMax_);
	        os.WriteInt(facilityDesire_);
	        os.WriteInt(teaCount_);
			os.WriteInt(appetitePoints_);
	        os.WriteInt(appetiteMax_);
	        os.WriteInt(appetiteTime_);
	        os.WriteInt(appetiteBonusTime_);
	        os.WriteInt(digestionCount_);
	        os.WriteInt(important_);
	        os.WriteInt(slipPrice_);
	        os.WriteInt(slipFrame_);
	        os.WriteInt(customerType_);

	        os.WriteInt(power_);
	        os.WriteInt(powerWait_);
			
			os.WriteInt(visitNode_);
			// Buildings are stored as their index in buildings_, or -1 for none. DeserializeFinal
			// maps them back.
			os.WriteShort((short)(visit_ == null ? -1 : apdat_.map_.buildings_.IndexOf(visit_)));
			os.WriteShort((short)(seat_ == null ? -1 : apdat_.map_.buildings_.IndexOf(seat_)));
			os.WriteShort((short)(workshop_ == null ? -1 : apdat_.map_.buildings_.IndexOf(workshop_)));
			os.WriteShort((short)(trialRoom_ == null ? -1 : apdat_.map_.buildings_.IndexOf(trialRoom_)));
			os.WriteShort((short)visitTime_);
			os.WriteByte((sbyte)state_);
			os.WriteByte((sbyte)queueType_);
			os.WriteByte((sbyte)queueXi_);
			os.WriteByte((sbyte)queueYi_);
			os.WriteShort((short)queueModelId_);
			os.WriteByte((sbyte)queueDirection_);
			os.WriteByte((sbyte)queueIndex_);
			os.WriteByte((sbyte)queueBaseNode_);
			os.WriteByte((sbyte)queueThisNode_);

			os.WriteInt(money_);
			os.WriteInt(price_);
			os.WriteInt(workType_);

			// The plate count comes first, so Deserialize knows how many ints follow.
			os.WriteInt(plates_.elementCount);
			for (int i = 0; i < plates_.elementCount; i++) {
				int plate = ((JInteger) (plates_.elementData[i])).IntValue();
				os.WriteInt(plate);
			}

	        // Tag 0 means no sushi, 1 means a sushi written in full here, and 2 means a sushi on a
	        // lane, stored by reference.
	        if (sushi_ == null) {
	        	os.WriteByte(0);
	        }
			else if (sushi_.lane_ == null) {
	        	os.WriteByte(1);
	        }
			else {
				os.WriteByte(2);
	        }
	        if (sushi_ != null) {
	        	if (sushi_.lane_ == null) {
		        	sushi_.Serialize(os);
	        	}
				else {
		        	Lane l = sushi_.lane_;
		        	Building b = l.building_;
		        	// A lane sushi is identified by its lane building's chip coordinates and its
		        	// index in the lane's sushi list.
		        	os.WriteShort((short)b.mapchip_.xi_);
		        	os.WriteShort((short)b.mapchip_.yi_);
		        	os.WriteByte((sbyte)l.sushi_.IndexOf(sushi_));
	        	}
	        }
	        
			os.WriteInt(eraseWait_);
	        // Recipes are written as serialize ids. Deserialize reads -1 as null.
	        os.WriteInt(apdat_.GetRecipeSerializeId(eat_));
	        os.WriteInt(apdat_.GetRecipeSerializeId(eatn_));
	        os.WriteInt(apdat_.GetRecipeSerializeId(makeRecipe_));
	        os.WriteInt(makeRecipeNum_);
	        os.WriteInt(apdat_.GetRecipeSerializeId(order_));
	        os.WriteInt(cookTime_);
	        os.WriteInt(cookMode_);
	        // These placeholder fields keep the byte layout. Deserialize reads and discards them.
	        os.WriteByte(0);    //past food num
	        os.WriteByte(0);    //past food num
	        os.WriteByte(0);    //past food num
	        os.WriteInt(-1);    //upperPastMaterial
	        os.WriteByte(0);    //past food num
	        os.WriteByte(0);    //past food num

	        os.WriteInt(history_.elementCount);
	        for (int i = 0; i < history_.elementCount; i++) {
	        	EatRecord record = (EatRecord) history_.elementData[i];
	        	os.WriteInt(apdat_.GetRecipeSerializeId(record.recipe_));
	        	os.WriteByte((sbyte)record.plate_);
	        	os.WriteShort((short)record.price_);
	        	os.WriteShort((short)record.satisfaction_);
	        }

	        os.WriteInt(lastEatenTime_);
			os.WriteInt(totalSeatTime_);
			os.WriteInt(mealMode_);
	        os.WriteBoolean(special_);

	        // A count of 0 is written. Deserialize skips four shorts per counted entry.
	        os.WriteByte(0);  //past plates
		    // No length is written, so both sides rely on freeUseFacility_ having the same length.
		    for (int i = 0; i < freeUseFacility_.Length; i++) {
			    os.WriteBoolean(freeUseFacility_[i]);
		    }
			
			apdat_.SerializeScripts(os, script_);
		}

		public void Deserialize(InputStream stream) {
	        id_ = stream.ReadInt();
	        characterIndex_ = stream.ReadShort();
	        type_ = stream.ReadByte();
	        // When save_.ints[85] is 1, positions and velocities are read with ReadFloat_iOS_OLD
	        // instead of ReadFloat. The field order is the same.
	        if (apdat_.save_.ints[85] == 1) {
	            x_ = stream.ReadFloat_iOS_OLD();
	            y_ = stream.ReadFloat_iOS_OLD();
	            h_ = stream.ReadByte();
	            vx_ = stream.ReadFloat_iOS_OLD();
	            vy_ = stream.ReadFloat_iOS_OLD();
	        }
	        else {
	            x_ = stream.ReadFloat();
	            y_ = stream.ReadFloat();
	            h_ = stream.ReadByte();
	            vx_ = stream.ReadFloat();
	            vy_ = stream.ReadFloat();
	        }
	        dir_ = stream.ReadByte();
	        frame_ = stream.ReadInt();
	        flag_ = stream.ReadInt();
	        
	        headDir_ = stream.ReadInt();
	        
	        satisfaction_ = stream.ReadInt();
	        addSatisfactionValue_ = stream.ReadInt();
	        addSatisfactionFrame_ = stream.ReadInt();
	        estimation_ = stream.ReadInt();
	        estimationMax_ = stream.ReadInt();
	        facilityDesire_ = stream.ReadInt();
	        teaCount_ = stream.ReadInt();
	        appetitePoints_ = stream.ReadInt();
	        appetiteMax_ = stream.ReadInt();
	        appetiteTime_ = stream.ReadInt();
	        appetiteBonusTime_ = stream.ReadInt();
	        digestionCount_ = stream.ReadInt();
	        important_ = stream.ReadInt();
	        slipPrice_ = stream.ReadInt();
	        slipFrame_ = stream.ReadInt();
	        customerType_ = stream.ReadInt();
			
	        power_ = stream.ReadInt();
	        powerWait_ = stream.ReadInt();
	        
			visitNode_ = stream.ReadInt();
			// These are raw building indices (-1 for none). DeserializeFinal resolves them.
			deserializeVisit_ = stream.ReadShort();
			deserializeSeat_ = stream.ReadShort();
			deserializeWorkshop_ = stream.ReadShort();
			deserializeTrialRoom_ = stream.ReadShort();
			visitTime_ = stream.ReadShort();
	        state_ = stream.ReadByte();
	        queueType_ = stream.ReadByte();
	        queueXi_ = stream.ReadByte();
	        queueYi_ = stream.ReadByte();
	        queueModelId_ = stream.ReadShort();
	        queueDirection_ = stream.ReadByte();
	        queueIndex_ = stream.ReadByte();
	        queueBaseNode_ = stream.ReadByte();
	        queueThisNode_ = stream.ReadByte();

	        money_ = stream.ReadInt();
	        price_ = stream.ReadInt();
	        workType_ = stream.ReadInt();

	        // New vectors replace any earlier contents instead of appending to them.
	        plates_ = new FastVector();
	        int cnt = stream.ReadInt();
	        for (int i = 0; i < cnt; i++) {
	        	int plate = stream.ReadInt();
	            plates_.AddElement(new JInteger(plate));
	        }
			
	        deserializeSushi_ = null;
	        sushi_ = null;
	        // Tag 2 stores xi, yi and the lane index for DeserializeFinal. Tag 0 leaves both sushi
	        // fields null.
	        int t = stream.ReadByte();
	        if (t == 1) {
	        	sushi_ = new Sushi();
	        	sushi_.Deserialize(stream);
	        }
			else if (t == 2) {
				deserializeSushi_ = new int[3];
				deserializeSushi_[0] = stream.ReadShort();
				deserializeSushi_[1] = stream.ReadShort();
				deserializeSushi_[2] = stream.ReadByte();
			}

			int num = -1;
	        eraseWait_ = stream.ReadInt();
	        num = stream.ReadInt();
	        // -1 means null. Any other value indexes recipeSerializeBuffer_, which must list
	        // recipes in the order their serialize ids were given when saving.
	        eat_ = num == -1 ? null : (Recipe) apdat_.recipeSerializeBuffer_.elementData[num];
	        num = stream.ReadInt();
	        eatn_ = num == -1 ? null : (Recipe) apdat_.recipeSerializeBuffer_.elementData[num];
	        num = stream.ReadInt();
	        makeRecipe_ = num == -1 ? null : (Recipe) apdat_.recipeSerializeBuffer_.elementData[num];
	        makeRecipeNum_ = stream.ReadInt();
	        num = stream.ReadInt();
	        order_ = num == -1 ? null : (Recipe) apdat_.recipeSerializeBuffer_.elementData[num];
	        cookTime_ = stream.ReadInt();
	        cookMode_ = stream.ReadInt();
	        stream.ReadByte();    //past food num
	        stream.ReadByte();    //past food num
	        stream.ReadByte();    //past food num
	        stream.ReadInt();    //upperPastMaterial
	        stream.ReadByte();    //past food num
	        stream.ReadByte();    //past food num

	        history_ = new FastVector();
	        cnt = stream.ReadInt();
	        for (int i = 0; i < cnt; i++) {
	        	EatRecord record = new EatRecord();
	        	num = stream.ReadInt();
	        	record.recipe_ = (Recipe) apdat_.recipeSerializeBuffer_.elementData[num];
	        	record.plate_ = stream.ReadByte();
	        	record.price_ = stream.ReadShort();
	        	record.satisfaction_ = stream.ReadShort();
	            history_.AddElement(record);
	        }
	        
	        lastEatenTime_ = stream.ReadInt();
			totalSeatTime_ = stream.ReadInt();
			mealMode_ = stream.ReadInt();
	        special_ = stream.ReadBoolean();

	        // The count read here matches the zero byte written by Serialize. Each entry is four
	        // shorts, read and discarded.
	        cnt = stream.ReadByte();
	        for (int i = 0; i < cnt; i++) {
				stream.ReadShort();
				stream.ReadShort();
				stream.ReadShort();
				stream.ReadShort();
	        }
		    for (int i = 0; i < freeUseFacility_.Length; i++) {
			    freeUseFacility_[i] = stream.ReadBoolean();
		    }
	        
			script_ = apdat_.DeserializeScripts(stream);
			
			// Runs after every field is read, so _setup and SetPosition see the restored state.
			_setup();
			
			SetPosition(x_, y_, dir_);
	    }
	    
		/// <summary>
		/// Must run after the map's buildings and lanes are restored in the same order as when
		/// saving. visit_ and seat_ are cleared first, while workshop_ and trialRoom_ are only
		/// assigned when an index is present.
		/// </summary>
		public void DeserializeFinal() {
			//訪問店と座っている場所
			visit_ = null;
			seat_ = null;
			if (deserializeVisit_ != -1) {
				visit_ = (Building) (apdat_.map_.buildings_.elementData[deserializeVisit_]);
			}
			if (deserializeSeat_ != -1) {
				seat_ = (Building) (apdat_.map_.buildings_.elementData[deserializeSeat_]);
			}
			if (deserializeWorkshop_ != -1) {
				workshop_ = (Building) (apdat_.map_.buildings_.elementData[deserializeWorkshop_]);
			}
			if (deserializeTrialRoom_ != -1) {
				trialRoom_ = (Building) (apdat_.map_.buildings_.elementData[deserializeTrialRoom_]);
			}
			//操作中の寿司
			if (deserializeSushi_ != null && deserializeSushi_[2] != -1) {
				// Element 0 is xi and element 1 is yi, so the row index is element 1.
				Building building = apdat_.map_.mapchips_[deserializeSushi_[1]][deserializeSushi_[0]].GetBuilding();
				sushi_ = (Sushi) (building.lane_.sushi_.elementData[deserializeSushi_[2]]);
			}
		}
		//===============================================================
	    // 動作関係
	    //===============================================================
		public void SetQueue(int type, int xi, int yi, int offset) {
			// Forwards with offset 0 and waitTime -1, starting from the current position.
			this.SetQueue(type, xi, yi, 0, -1);
		}
		public void SetQueue(int type, int xi, int yi, int offset, int waitTime) {
			// The start chip is the cell under the Human's current pixel position.
			int[] cell = apdat_.map_.GetCellLocation((int)x_, (int)y_);
			this.SetQueue(type, xi, yi, offset, waitTime, cell[0], cell[1]);
		}
		/// <summary>
		/// Plans a walk toward chip (xi, yi). The target can move to the lowest reachable chip, or
		/// for the register (model 13), to the reachable neighbour it faces. queueDirection_ records
		/// which side of the target the approach comes from.
		/// </summary>
		public void SetQueue(int type, int xi, int yi, int offset, int waitTime, int startXi, int startYi) {
			MapChip[][] chips = apdat_.map_.mapchips_;
			// 待ち時間が無い処理は-1をセットしておく。
			if (waitTime == 0) { 
				// A waitTime of 0 is treated the same as -1, meaning no waiting.
				waitTime = -1;
			}	
			this.ClearQueue();

			RouteNode[][] rnodes = null;
			RouteNode goalNode = null;
			// The final argument is false only when the start chip is the target chip.
			if (startXi == xi && startYi == yi) {
				rnodes = apdat_.map_.GetRouteMap(startXi, startYi, xi, yi, dir_, false);
			} else {
				rnodes = apdat_.map_.GetRouteMap(startXi, startYi, xi, yi, dir_, true);
			}
			// The model is read from the original target, before the target may be moved to the
			// lowest chip.
			data.ChipModel m = chips[yi][xi].GetModel();
			MapChip mc = apdat_.GetLowestMapChip(rnodes, xi, yi);
			if (mc != null) {
				xi = mc.xi_;
				yi = mc.yi_;
			}
			this.queueDirection_ = 0;
			goalNode = apdat_.GetNearNeighborNode(rnodes, xi, yi, -1);
			// For model id 13, when the rotate direction's neighbour has a non-negative route cost
			// and was reached in rnodes, that neighbour becomes the goal.
			if (m.id_ == 13 && mc != null) {
				int dir = mc.GetRotateDirect();
				short costp = mc.neighborRouteCost_[0][dir];
				if (costp >= 0) {
					RouteNode ret = rnodes[yi + AppData.DIRECT1[dir][1]][xi + AppData.DIRECT1[dir][0]];
					if (ret.fromX_ != -1) {
						goalNode = ret;
					}
				}
			}
			
			// Later tests overwrite earlier ones. A goal at (xi + 1, yi) gives 1, and a goal at
			// (xi, yi - 1) gives 0.
			if (goalNode != null) {
				if (goalNode.y_ == yi - 1) {
					this.queueDirection_ = 0;
				}
				if (goalNode.y_ == yi + 1) {
					this.queueDirection_ = 2;
				}
				if (goalNode.x_ == xi - 1) {
					this.queueDirection_ = 3;
				}
				if (goalNode.x_ == xi + 1) {
					this.queueDirection_ = 1;
				}
			}
			mc = chips[yi][xi];
			// With no chip at the target, the method returns after ClearQueue, leaving no queue
			// set.
			if (mc == null) {
				if (Config.PRINT) {
					Log.Info("[setQueue] nullチップを歩こうとしました。:" + xi + "," + yi);
				}
				return;
			}
			this.queueType_ = type;
			if (mc != null) {
				this.queueModelId_ = mc.GetModelId();
			}
			this.queueXi_ = xi;
			this.queueYi_ = yi;
			this.queueIndex_ = -1;
			this.queueBaseNode_ = -1;
			this.queueThisNode_ = -1;

			// The Human already stands on the target and no queue index exists for it, so it
			// arrives immediately without moving.
			if (startXi == xi && startYi == yi && apdat_.GetLastQueueIndex(xi, yi, type_, type) < 0) {
				this.ClearScript();
				this.queueIndex_ = 0;
				this.ChangeState(0);
				this.ArriveQueue();
			}
			else {
				// Otherwise the order is: command state, then a move toward the goal if it is
				// reachable, then the queue command with the wait time.
				this.AddCommandState(0);
				//新規に移動、
				if (goalNode != null && goalNode.fromX_ != -1) {
					mc = chips[goalNode.y_][goalNode.x_];
					int[] center = mc.GetCenter();
					int[] dirPoint = null;
					// For a goal chip of model type 3, the point shifts 10 px horizontally and 5
					// px vertically toward a side chosen by the target chip's frame.
					if (mc.GetModelType() == 3) {
						int frame = chips[yi][xi].GetFrame();
						if (frame == 1) {	//右向き
							center[0] += 10;
							center[1] += 5;
						} else if (frame == 0) {	//左向き
							center[0] -= 10;
							center[1] += 5;
						} else if (frame == 2) {	//後ろ向き
							center[0] -= 10;
							center[1] -= 5;
						} else if (frame == 3) {	//前向き
							center[0] += 10;
							center[1] -= 5;
						}
					}
					//座標をチップから逸脱させるかもしれない
					int[][] evmap = mc.GetEvadeMap();
					if (evmap != null) {
						int[] relOffset = mc.GeteRelationalOffset();
						int ofx = relOffset[0] * 3;
						int ofy = relOffset[1] * 3;
						int mx = center[0] - mc.drawX_;
						int my = center[1] - mc.drawY_;
						int adjustedX = AppData.Clamp((mx + my * 30 / 15 - 30) * 3 / 60, 0, 2);
						int adjustedY = AppData.Clamp((my - mx * 15 / 30 + 15) * 3 / 30, 0, 2);
						// When the sub-cell under the point is 0, it moves one sub-cell toward the
						// target chip, clamped to 0..2, and is rebuilt with the same transform as
						// AdjustEvadeMoveline2. For example, (1, 1) with the target one chip to +x
						// becomes (2, 1), which is drawX_ + 40, drawY_ + 20.
						if (evmap[ofy + adjustedY][ofx + adjustedX] == 0) {
							int nodeStepX = 10;
							int nodeStepY = 5;
							int ofChipX = xi - mc.xi_;
							int ofChipY = yi - mc.yi_;
							
							adjustedX = AppData.Clamp(adjustedX + ofChipX, 0, 2);
							adjustedY = AppData.Clamp(adjustedY + ofChipY, 0, 2);
							
							center[0] = mc.drawX_ + 30 + adjustedX * nodeStepX - adjustedY * nodeStepX;
							center[1] = mc.drawY_ + nodeStepY + adjustedX * nodeStepY + adjustedY * nodeStepY;
						}
					}
					// For a non-type-3 target, the line from the point to the target's node 0 is
					// intersected. The first crossing point lying on the goal chip becomes the
					// destination.
					if (m.type_ != 3) {
						MapChip tmp = chips[yi][xi];
						int[] relativeNode = m.GetNode(tmp.GetFrame(), 0);
						int[][] crossPoints = apdat_.GetCrossPoint(
								center[0],
								center[1], 
								tmp.drawX_ + relativeNode[2], 
								tmp.drawY_ + relativeNode[3]);
						for (int i = 0; i < crossPoints.Length; i++) {
							int[] cell = apdat_.map_.GetCellLocation(crossPoints[i][0], crossPoints[i][1]);
							if (cell[0] == goalNode.x_ && cell[1] == goalNode.y_) {
								center = crossPoints[i];
								break;
							}
						}
					}
					this.MoveStart(center[0], center[1], 0, false, offset, rnodes, dirPoint);
				}
				this.AddCommandQueue(waitTime);
			}
		}
	}
}
