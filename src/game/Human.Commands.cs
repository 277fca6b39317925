/*
 * Keeps a per-character script queue of int-array commands, where element 0 is an opcode and the
 * rest are its arguments, and plans walking paths that feed that queue. Every AddCommand* helper
 * ends up in AddCommand, which appends to script_ or, when insertScriptIndex_ is not -1, inserts
 * at that index. MoveStart turns a route map into a point list, runs it through Smooth (which
 * first calls AdjustEvadeMoveline2) and emits move or step commands. Its points come from a static
 * pool that ResetMovePoint rewinds, so point arrays are only valid until the next MoveStart.
 * ReturnExit detaches the human from seat and visit and queues a route to a weighted random exit
 * followed by a remove command.
 */
using System;
using java.lang;
using kairo.unity.m3d4.util3d;
using kairo.unity.math;
using kairo.unity.util;

namespace game
{
	using AppData = main.AppData;
	using Character = data.Character;

	public partial class Human
	{

		/// <summary>
		/// Hands out the next paint slot, resetting it to PAINT_INITIALIZE. When full, the outer
		/// array grows by exactly one and only the new slot gets a fresh 10-int array. Slots below
		/// Length are reused as they are. Example: Length 3 and paintNum_ 3 give Length 4, a new
		/// array at index 3, paintNum_ 4, and index 3 is returned.
		/// </summary>
		private int[] AddPaintInfo()
		{
			if (paintNum_ >= paintInfo_.Length)
			{
				int[][] tmp = paintInfo_;
				paintInfo_ = new int[paintNum_ + 1][]
			   ;
				JSystem.Arraycopy(tmp, 0, paintInfo_, 0, paintNum_);
				paintInfo_[paintNum_] = new int[10];
			}
			JSystem.Arraycopy(PAINT_INITIALIZE, 0, paintInfo_[paintNum_], 0, PAINT_INITIALIZE.Length);
			paintNum_++;
			return paintInfo_[paintNum_ - 1];
		}

		/// <summary>
		/// Only states 8 and 1 yield false.
		/// </summary>
		public bool Visible()
		{
			if (state_ == 8 || state_ == 1)
			{
				return false;
			}
			if (state_ == 2 || state_ == 4)
			{
				data.ChipModel model_ = null;
				// In state 4 the model comes from the visit target when one is set. Otherwise it
				// comes from the map chip under the current position, where pos[0] is the column
				// and pos[1] the row.
				if (state_ == 4 && visit_ != null)
				{
					model_ = visit_.model_;
				}
				else
				{
					int[] pos = apdat_.map_.GetCellLocation((int) x_, (int) y_);
					model_ = apdat_.map_.mapchips_[pos[1]][pos[0]].GetModel();
				}
				if (model_ == null)
				{
					return true;
				}
			}
			return true;
		}

		/// <summary>
		/// Resets frame_ and headDir_ on every call, including when re-entering the same state. The
		/// checks below compare the old state_ with the new state, so state_ is assigned last.
		/// Calling ChangeState(5) while already in state 5 therefore clears sushi_ and then
		/// re-applies the flag changes.
		/// </summary>
		public void ChangeState(int state)
		{
			frame_ = 0;
			headDir_ = -1;
			if (state == 4)
			{
				visitTime_ = 0;
			}
			if (state_ == 5)
			{
				sushi_ = null;
				lastEatenTime_ = 0;
			}
			if (state == 5)
			{
				// Entering state 5 sets flag bit 1 if it is off and clears bit 32.
				if (!Check(1))
				{
					flag_ |= 1;
				}
				if (Check(32))
				{
					flag_ = BitUtil.Off(flag_, 32);
				}
			}
			// Runs event 170 only while it has not already happened. The character index is
			// written to save slot 9 before the event runs, and any exception the event throws is
			// swallowed.
			if (state == 5 && !apdat_.CheckAlreadyEvent(170))
			{
				apdat_.save_.ints[9] = characterIndex_;
				try
				{
					apdat_.ExecEvent(170);
				}
				catch (System.Exception)
				{
				}
			}
			state_ = state;
		}

		/// <summary>
		/// Empties the queue but keeps its capacity. An active insertion point is rewound to the
		/// front because the list is now empty, while -1 (append mode) stays as it is.
		/// </summary>
		public void ClearScript()
		{
			script_.RemoveAllElementsKeep();
			if (insertScriptIndex_ != -1)
			{
				insertScriptIndex_ = 0;
			}
			order_ = null;
		}

		/// <summary>
		/// Opcode 0 is a straight move laid out as {0, x, y, rapid}. Overloads without rapid store
		/// 0.
		/// </summary>
		public void AddCommandMove(int x, int y)
		{
			AddCommand(new int[] {0, x, y, 0});
		}

		public void AddCommandMove(int x, int y, int rapid)
		{
			AddCommand(new int[] {0, x, y, rapid});
		}

		public void AddCommandMove(int[] pos, int rapid)
		{
			AddCommand(new int[] {0, pos[0], pos[1], rapid});
		}

		public void AddCommandMove(int[] pos)
		{
			AddCommand(new int[] {0, pos[0], pos[1], 0});
		}

		/// <summary>
		/// Opcode 1 is a step move {1, x, y, rapid, side}, with side stored as 1 or 0. The
		/// overloads without side store -1.
		/// </summary>
		public void AddCommandMoveStep(int x, int y, int rapid, bool side)
		{
			AddCommand(new int[] {1, x, y, rapid, side ? 1 : 0});
		}

		public void AddCommandMoveStep(int x, int y, int rapid)
		{
			AddCommand(new int[] {1, x, y, rapid, -1});
		}

		public void AddCommandMoveStep(int[] pos, bool side)
		{
			AddCommand(new int[] {1, pos[0], pos[1], 0, side ? 1 : 0});
		}

		public void AddCommandMoveStep(int[] pos)
		{
			AddCommand(new int[] {1, pos[0], pos[1], 0, -1});
		}

		/// <summary>
		/// Opcode 2 is a routed move {2, x, y, rapid, offset}. The short overloads store 0 for both
		/// rapid and offset.
		/// </summary>
		public void AddCommandMoveRoute(int x, int y, int rapid, int offset)
		{
			AddCommand(new int[] {2, x, y, rapid, offset});
		}

		public void AddCommandMoveRoute(int[] pos, int rapid, int offset)
		{
			AddCommand(new int[] {2, pos[0], pos[1], rapid, offset});
		}

		public void AddCommandMoveRoute(int[] pos)
		{
			AddCommand(new int[] {2, pos[0], pos[1], 0, 0});
		}

		public void AddCommandMoveRoute(int x, int y)
		{
			AddCommand(new int[] {2, x, y, 0, 0});
		}

		/// <summary>
		/// Opcode 5 is {5, state, init}; this overload stores init as 1.
		/// </summary>
		public void AddCommandState(int state)
		{
			AddCommand(new int[] {5, state, 1});
		}

		public void AddCommandState(int state, bool init)
		{
			AddCommand(new int[] {5, state, init ? 1 : 0});
		}

		public void AddCommandRemove()
		{
			AddCommand(new int[] {6});
		}

		public void AddCommandWait(int wait, bool stopAnimation)
		{
			AddCommand(new int[] {7, wait, stopAnimation ? (1) : (0)});
		}

		/// <summary>
		/// The single-argument wait stops animation.
		/// </summary>
		public void AddCommandWait(int wait)
		{
			AddCommandWait(wait, true);
		}

		public void AddCommandRotate(int dir)
		{
			AddCommand(new int[] {4, dir, 0});
		}

		public void AddCommandAnimation(int seb, int frame, int count)
		{
			AddCommand(new int[] {8, seb, frame, count});
		}

		public void AddCommandFukidashi(int fukidashiNo, int time)
		{
			AddCommand(new int[] {9, fukidashiNo, time, 0});
		}

		public void AddCommandFukidashi(int fukidashiNo, int time, int delay)
		{
			AddCommand(new int[] {9, fukidashiNo, time, delay});
		}

		public void AddCommandPick()
		{
			AddCommand(new int[] {SCR_PICK});
		}

		public void AddCommandPut()
		{
			AddCommand(new int[] {SCR_PUT});
		}

		public void AddCommandQueue(int time)
		{
			AddCommand(new int[] {SCR_QUEUE, time, 0});
		}

		public void AddCommandReturn()
		{
			AddCommand(new int[] {SCR_RETURN});
		}

		public void AddCommandCharaState(int state)
		{
			AddCommand(new int[] {SCR_CHARA_STATE, state});
		}

		public void AddCommandEvent(int evtId)
		{
			AddCommand(new int[] {SCR_EVENT, evtId});
		}

		public void AddCommandFlag(int flag)
		{
			AddCommand(new int[] {16, flag});
		}

		public void AddCommandFlagOn(int bits)
		{
			AddCommand(new int[] {SCR_FLAG_ON, bits});
		}

		public void AddCommandFlagOff(int bits)
		{
			AddCommand(new int[] {SCR_FLAG_OFF, bits});
		}

		public void AddCommandClearQueue()
		{
			AddCommand(new int[] {SCR_CLEAR_QUEUE});
		}

		public void AddCommandIdle()
		{
			AddCommand(new int[] {SCR_IDLE});
		}

		/// <summary>
		/// Builds a new array that is one element longer, with SCR_SCRIPT_BIND first. For example,
		/// {3, 4} becomes {SCR_SCRIPT_BIND, 3, 4}, and the caller's array is left unchanged.
		/// </summary>
		public void AddCommandScriptBind(int[] script)
		{
			int[] newScript = new int[script.Length + 1];
			newScript[0] = SCR_SCRIPT_BIND;
			JSystem.Arraycopy(script, 0, newScript, 1, script.Length);
			AddCommand(newScript);
		}

		public void AddCommandAction()
		{
			AddCommand(new int[] {SCR_ACTION});
		}

		public void AddCommandSetVisitNode(int node)
		{
			AddCommand(new int[] {SCR_SET_VISIT_NODE, node});
		}

		/// <summary>
		/// The frame length defaults to 120 when a visit target is set and -1 when none is.
		/// </summary>
		public void AddCommandVisit(int chargeFrame, int estimationFrame)
		{
			int frameLength = -1;
			if (visit_ != null)
			{
				frameLength = 120;
			}
			AddCommandVisit(chargeFrame, estimationFrame, frameLength);
		}

		public void AddCommandVisit(int chargeFrame, int estimationFrame, int frameLength)
		{
			AddCommand(new int[] {SCR_VISIT, 0, frameLength, chargeFrame, estimationFrame});
		}

		public void AddCommandVisit(int chargeFrame, int estimationFrame, int frameLength, int arg)
		{
			AddCommand(new int[] {SCR_VISIT, 0, frameLength, chargeFrame, estimationFrame, arg});
		}

		/// <summary>
		/// The recipe is kept on the human in order_ rather than in the command, and ClearScript
		/// sets it back to null.
		/// </summary>
		public void AddCommandOrder(Recipe recipe)
		{
			order_ = recipe;
			AddCommand(new int[] {25, 0, 0, -1});
		}

		public void AddCommandSetVisitNodeArg(int nodeIndex, int argIndex, int value)
		{
			AddCommand(new int[] {SCR_SET_NODE_ARG, nodeIndex, argIndex, value});
		}

		public void AddCommandRegi(int pace)
		{
			AddCommand(new int[] {SCR_REGI, 0, pace});
		}

		public void AddCommandStartNodeQueue(int node)
		{
			AddCommand(new int[] {SCR_START_NODE_QUEUE, node});
		}

		public void AddCommandNodeQueue(int node)
		{
			AddCommand(new int[] {SCR_NODE_QUEUE, node});
		}

		public void AddCommandHeadDir(int dir)
		{
			AddCommand(new int[] {SCR_HEAD_DIR, dir});
		}

		/// <summary>
		/// The start cell defaults to -1, -1.
		/// </summary>
		public void AddCommandSetQueue(int type, int xi, int yi, int offset, int waitTime)
		{
			AddCommand(new int[] {SCR_SET_QUEUE, type, xi, yi, offset, waitTime, -1, -1});
		}

		public void AddCommandSetQueue(int type, int xi, int yi, int offset, int waitTime, int startXi, int startYi)
		{
			AddCommand(new int[] {SCR_SET_QUEUE, type, xi, yi, offset, waitTime, startXi, startYi});
		}

		public void AddCommandGetPlate()
		{
			AddCommand(new int[] {SCR_GET_PLATE, 0});
		}

		public void AddCommandDrinkTea()
		{
			AddCommand(new int[] {32, 0});
		}

		public void AddCommandDrink()
		{
			AddCommand(new int[] {SCR_DRINK, 0});
		}

		public void AddCommandEatSushi()
		{
			AddCommand(new int[] {SCR_EAT_SUSHI, 0});
		}

		public void AddCommandEatDessert()
		{
			AddCommand(new int[] {SCR_EAT_DESSERT, 0});
		}

		public void AddCommandMakeSushi()
		{
			AddCommandMakeSushi(false);
		}

		public void AddCommandMakeSushi(bool order)
		{
			AddCommand(new int[] {SCR_COOK_SUSHI, 0, order ? 1 : 0});
		}

		public void AddCommandProvideSushi()
		{
			AddCommand(new int[] {SCR_PROVIDE_SUSHI, 0, 0});
		}

		public void AddCommandPlaceSushi()
		{
			AddCommand(new int[] {SCR_PLACE_SUSHI, 0});
		}

		public void AddCommandReceipt()
		{
			AddCommand(new int[] {SCR_RECEIPT, 0, 0});
		}

		public void AddCommandClearVisit()
		{
			AddCommand(new int[] {SCR_CLEAR_VISIT});
		}

		public void AddCommandClearSeat()
		{
			AddCommand(new int[] {SCR_CLEAR_SEAT});
		}

		public void AddCommandChangeMealMode(int mode)
		{
			AddCommand(new int[] {SCR_CHANGE_MEALMODE, mode});
		}

		public void AddCommandShopIn()
		{
			AddCommand(new int[] {SCR_SHOPIN, 0});
		}

		public void AddCommandShopOut()
		{
			AddCommand(new int[] {SCR_SHOPOUT, 0});
		}

		public void AddCommandCleaning()
		{
			AddCommand(new int[] {SCR_CLEANING, 0});
		}

		public void AddCommandShopOutStart()
		{
			AddCommand(new int[] {SCR_SHOPOUT_START, 0});
		}

		public void AddCommandTrialCook(int status, int up, int success)
		{
			AddCommand(new int[] {SCR_TRIAL_COOK, -1, status, up, success});
		}

		public void AddCommandWakeUp(int type)
		{
			AddCommand(new int[] {SCR_WAKEUP, 0, type});
		}

		/// <summary>
		/// The model id is read from the chip at row yi, column xi when the command is queued, not
		/// when it runs.
		/// </summary>
		public void AddCommandSetVisit(int xi, int yi)
		{
			int modelId = apdat_.map_.mapchips_[yi][xi].GetModelId();
			AddCommand(new int[] {SCR_SET_VISIT, xi, yi, modelId});
		}

		public void AddCommandStandupSeat()
		{
			AddCommand(new int[] {SCR_STANDUP_SEAT});
		}

		/// <summary>
		/// The array is stored as given, not copied. In insert mode the index advances after each
		/// insert, so consecutive calls keep their order. With the index at 0, adding A then B
		/// gives [A, B, ...old commands].
		/// </summary>
		public void AddCommand(int[] script)
		{
			if (insertScriptIndex_ == -1)
			{
				script_.AddElement(script);
			}
			else
			{
				script_.InsertElementAt(script, insertScriptIndex_);
				insertScriptIndex_++;
			}
		}

		/// <summary>
		/// Returns true once the target is reached or jumped to; otherwise it sets the velocity for
		/// one step and returns false. A rapid value in [0, 0.1) means the default speed from
		/// GetMoveSpeed.
		/// </summary>
		public bool Move(float x, float y, float rapid)
		{
			if (0f <= rapid && rapid < 0.1f)
			{
				rapid = GetMoveSpeed();
			}
			float dx = x - x_;
			float dy = y - y_;
			// A negative rapid teleports to the target, restarts the position history with a
			// single record and zeroes the stored deltas and velocities.
			if (rapid < 0f)
			{
				x_ = x;
				y_ = y;
				positionListNum_ = 0;
				RecordPosition();
				odx_ = 0;
				ody_ = 0;
				ovx_ = 0;
				ovy_ = 0;
				return true;
			}
			float l2 = dx * dx + dy * dy;
			// Any position within 0.5 units (squared distance under 0.25) counts as arrived.
			if (l2 < 0.25f)
			{
				odx_ = 0;
				ody_ = 0;
				ovx_ = 0;
				ovy_ = 0;
				return true;
			}
			else
			{
				float length = FastMath.Sqrt(l2);
				// The speed is capped at the remaining distance so the step lands on the target.
				// With dx 3, dy 4 and rapid 2, length is 5 and velocity is (1.2, 1.6). With rapid
				// 10 it becomes (3, 4).
				if (length < rapid && FastMath.FloatToInnerInt(l2) >= 0)
				{
					rapid = length;
				}
				vx_ = dx * rapid / length;
				vy_ = dy * rapid / length;
				ovx_ = vx_;
				ovy_ = vy_;
			}
			odx_ = dx;
			ody_ = dy;
			return false;
		}

		/// <summary>
		/// Maps a delta onto four facing values by measuring it along the axes dx = tx + 2ty and dy
		/// = ty - tx/2, where the division truncates. The larger magnitude wins, with 1 or 3 on dx
		/// and 2 or 0 on dy, and ties return 0. Example: (0,0) to (-10,5) gives dx 0 and dy 10, so
		/// the result is 2.
		/// </summary>
		public int GetDirect(int x1, int y1, int x2, int y2)
		{
			int tx = x2 - x1;
			int ty = y2 - y1;
			int dx = tx + ty * 750 / 375;
			int dy = ty - tx * 375 / 750;
			float d = (dx >= 0 ? dx : -dx);
			float d2 = (dy >= 0 ? dy : -dy);
			if (d > d2)
			{
				if (dx < 0)
				{
					return 3;
				}
				return 1;
			}
			else if (d < d2)
			{
				if (dy < 0)
				{
					return 0;
				}
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// Splits the walk at the cross point from GetCrossPoint and skips any zero-length leg. If
		/// the cross point equals the start, only the leg to (x2, y2) is queued.
		/// </summary>
		public void AddMoveCommand(int x1, int y1, int x2, int y2, int rapid, bool side)
		{
			int[] middle = apdat_.GetCrossPoint(x1, y1, x2, y2, side);
			if (middle[0] != x1 || middle[1] != y1)
			{
				AddCommandMove(middle[0], middle[1], rapid);
			}
			if (middle[0] != x2 || middle[1] != y2)
			{
				AddCommandMove(x2, y2, rapid);
			}
		}

		/// <summary>
		/// Peeks at the head command without removing it, and returns null when the queue is empty.
		/// </summary>
		public int[] GetFirstScript()
		{
			return script_.elementCount == 0 ? null : (int[]) script_.elementData[0];
		}

		/// <summary>
		/// Returns the index of the first command whose opcode equals id, or -1 if there is none.
		/// </summary>
		public int SearchScript(int id)
		{
			for (int i = 0; i < script_.elementCount; i++)
			{
				if (((int[]) script_.elementData[i])[0] == id)
				{
					return i;
				}
			}
			return -1;
		}

		public int[] MoveStart(int x, int y, int rapid, bool justStop, int offset)
		{
			return MoveStart(x, y, rapid, justStop, offset, null);
		}

		public int[] MoveStart(int x, int y, int rapid, bool justStop, int offset, RouteNode[][] nodeMap)
		{
			return MoveStart(x, y, rapid, justStop, offset, nodeMap, null);
		}

		/// <summary>
		/// Plans a path to (x, y) and queues it as move commands. It returns the shared
		/// moveStart_tmp array, which holds the last queued point and keeps older values when
		/// nothing is queued. ResetMovePoint runs first, so point arrays handed out by earlier
		/// calls get overwritten.
		/// </summary>
		public int[] MoveStart(int x, int y, int rapid, bool justStop, int offset, RouteNode[][] nodeMap, int[] queue)
		{
			ResetMovePoint();
			Map map = apdat_.map_;
			FastVector way = moveStart_way;
			way.RemoveAllElementsKeep();
			int[] moveLocation = map.GetCellLocation((int) x_, (int) y_);
			int fromX = AppData.Clamp(moveLocation[0], 0, map.GetWidthNum() - 1);
			int fromY = AppData.Clamp(moveLocation[1], 0, map.GetHeightNum() - 1);
			moveLocation = map.GetCellLocation(x, y);
			int toX = AppData.Clamp(moveLocation[0], 0, map.GetWidthNum() - 1);
			int toY = AppData.Clamp(moveLocation[1], 0, map.GetHeightNum() - 1);
			// A caller can pass a ready-made nodeMap. Otherwise one is built from the current cell
			// to the clamped target cell.
			if (nodeMap == null)
			{
				nodeMap = map.GetRouteMap(fromX, fromY, toX, toY, dir_, true);
			}
			RouteNode node = nodeMap[toY][toX];
			// Bit 1 of flag_ marks a node the route search reached. When the target was not
			// reached, the path ends at the nearest reached neighbour and the target node is
			// appended afterwards at 628.
			bool nodeWasNull = (node.flag_ & 1) == 0;
			if (nodeWasNull)
			{
				node = apdat_.GetNearNeighborNode(nodeMap, toX, toY, -1);
			}
			if (node != null)
			{
				int dx = toX - node.x_;
				int dy = toY - node.y_;
				// Shifts the destination away from the substitute node by offset. Example: the
				// target one column right of the node (dx 1, dy 0) with offset 3 moves x by 6 and
				// y by 3.
				x += (dx - dy) * 2 * offset;
				y += (dx + dy) * 1 * offset;
			}
			if (node == null)
			{
				// When no neighbour was found, the lowest map chip or its nearest reached
				// neighbour becomes the path end.
				MapChip lowestMapChip = apdat_.GetLowestMapChip(nodeMap, toX, toY);
				if (lowestMapChip != null)
				{
					node = nodeMap[(int) lowestMapChip.yi_][(int) lowestMapChip.xi_];
					if ((node.flag_ & 1) == 0)
					{
						node = apdat_.GetNearNeighborNode(nodeMap, lowestMapChip.xi_, lowestMapChip.yi_, -1);
					}
				}
			}
			// Walks the fromX_/fromY_ back-links, inserting each node at the front, until a node
			// with fromX_ -1 ends the chain. The result runs start to end.
			while (node != null)
			{
				way.InsertElementAt(node, 0);
				if (node.fromX_ == -1)
				{
					break;
				}
				node = nodeMap[(int) node.fromY_][(int) node.fromX_];
			}
			if (nodeWasNull)
			{
				way.AddElement(nodeMap[toY][toX]);
			}
			FastVector lines = moveStart_lines;
			lines.RemoveAllElementsKeep();
			// Uses cell centres as waypoints, but the first point is replaced by the current
			// position and the last by the exact (x, y).
			for (int i = 0; i < way.elementCount; i++)
			{
				node = (RouteNode) way.elementData[i];
				moveLocation = apdat_.GetCellCenter((int) node.x_, (int) node.y_);
				int[] point = GetMovePoint();
				point[0] = moveLocation[0];
				point[1] = moveLocation[1];
				if (i == 0)
				{
					point[0] = (int) x_;
					point[1] = (int) y_;
				}
				if (i == way.elementCount - 1)
				{
					point[0] = x;
					point[1] = y;
				}
				lines.AddElement(point);
			}
			bool addPoint = true;
			if (lines.elementCount > 0)
			{
				moveLocation = (int[]) lines.elementData[lines.elementCount - 1];
				if (moveLocation[0] == x && moveLocation[1] == y)
				{
					addPoint = false;
				}
			}
			if (addPoint)
			{
				lines.AddElement(GetMovePoint(x, y));
			}
			// The queue point is appended only when DotProduct over the last point, the point
			// before it (or the current position) and the queue point is non-negative.
			if (lines.elementCount > 0 && queue != null)
			{
				int wpx = (int) x_;
				int wpy = (int) y_;
				int lpx = wpx;
				int lpy = wpy;
				if (lines.elementCount == 1)
				{
					moveLocation = (int[]) lines.elementData[0];
					lpx = moveLocation[0];
					lpy = moveLocation[1];
				}
				else
				{
					moveLocation = (int[]) lines.elementData[lines.elementCount - 2];
					wpx = moveLocation[0];
					wpy = moveLocation[1];
					moveLocation = (int[]) lines.elementData[lines.elementCount - 1];
					lpx = moveLocation[0];
					lpy = moveLocation[1];
				}
				int d = KairoMath.DotProduct(lpx, lpy, wpx, wpy, queue[0], queue[1]);
				if (d >= 0)
				{
					lines.AddElement(queue);
				}
			}
			Smooth(lines);
			int beforeX = (int) x_;
			int beforeY = (int) y_;
			for (int i = 0; i < lines.elementCount; i++)
			{
				int[] moveLocat = (int[]) lines.elementData[i];
				int nextX = moveLocat[0] - beforeX;
				int nextY = moveLocat[1] - beforeY;
				// A leg whose x extent is within 4 of twice its y extent is queued as a plain
				// move, and any other leg as a step move. Example: (20,10) gives |10-10| = 0, a
				// move, while (20,0) gives 10, a step.
				int spAbs = JMath.Abs(JMath.Abs(nextX / 2) - JMath.Abs(nextY));
				if (spAbs <= 4)
				{
					AddCommandMove(moveLocat[0], moveLocat[1], rapid);
				}
				else
				{
					AddCommandMoveStep(moveLocat[0], moveLocat[1], rapid);
				}
				beforeX = moveStart_tmp[0] = moveLocat[0];
				beforeY = moveStart_tmp[1] = moveLocat[1];
			}

			return moveStart_tmp;
		}

		/// <summary>
		/// The pool grows by five two-int arrays when exhausted, and the existing arrays stay in
		/// place. Contents are not cleared, so callers set both fields.
		/// </summary>
		internal static int[] GetMovePoint()
		{
			if (moveStart_count >= moveStart_buf.Length)
			{
				int[][] buf = new int[moveStart_buf.Length + 5][];
				JSystem.Arraycopy(moveStart_buf, 0, buf, 0, moveStart_buf.Length);
				for (int i = moveStart_buf.Length; i < buf.Length; i++)
				{
					buf[i] = new int[2];
				}
				moveStart_buf = buf;
			}
			return moveStart_buf[moveStart_count++];
		}

		internal static int[] GetMovePoint(int x, int y)
		{
			int[] p = GetMovePoint();
			p[0] = x;
			p[1] = y;
			return p;
		}

		internal static void ResetMovePoint()
		{
			moveStart_count = 0;
		}

		/// <summary>
		/// A characterIndex_ of -1 means no character, and null is returned.
		/// </summary>
		public Character GetCharacter()
		{
			if (characterIndex_ == -1)
			{
				return null;
			}
			return apdat_.characters_[characterIndex_];
		}

		public void ReturnExit()
		{
			ReturnExit(true);
		}

		/// <summary>
		/// Cancels queued work, releases the seat and visit only where they still point at this
		/// human, returns to state 0, and then queues the walk out.
		/// </summary>
		public void ReturnExit(bool clearScript)
		{
			ClearQueue();
			if (clearScript)
			{
				ClearScript();
			}
			if (seat_ != null && seat_.human_ == this)
			{
				seat_.human_ = null;
			}
			if (visit_ != null && visit_.human_ == this)
			{
				visit_.human_ = null;
			}
			visit_ = null;
			seat_ = null;
			flag_ = BitUtil.Off(flag_, 32);
			ChangeState(0);

			int[] nowPos = apdat_.map_.GetCellLocation(x_, y_);
			int exitXi = nowPos[0];
			int exitYi = nowPos[1];
			MapChip returnChip = null;
			// On a lot that has entrance (model 18) chips, the walk starts at the first linked building
			// reachable by DFS.
			if (apdat_.map_.CheckLot(nowPos[0], nowPos[1]) && apdat_.map_.modelTable_[18].elementCount > 0)
			{
				RouteNode[][] nodeMap = apdat_.map_.GetRouteMapDFS(nowPos[0], nowPos[1]);
				MapChip[] returns = apdat_.AdjustLinkedBuildings(apdat_.BuildingFastVectorToArray(apdat_.map_.modelTable_[18]), nodeMap, false);
				if (returns.Length > 0)
				{
					returnChip = returns[0];
					exitXi = returnChip.xi_;
					exitYi = returnChip.yi_;
					// Frame 0 takes the cell one column past the entrance chip, and any other
					// frame takes the cell one row past it.
					if (returnChip.GetFrame() == 0)
					{
						exitXi++;
					}
					else
					{
						exitYi++;
					}
				}
			}
			// Each exit is weighted by max((avg - distance) * 10, 1), where distance is the
			// Manhattan cell distance and avg is half of AppData.Avg. Exits nearer than avg are
			// favoured and all others keep weight 1. If Avg gives 30 for distances 10, 30 and 50,
			// the weights are 50, 1 and 1.
			int[] rank = new int[Map.EXIT_POINT.Length];
			for (int i = 0; i < rank.Length; i++)
			{
				rank[i] = JMath.Abs(Map.EXIT_POINT[i][0] - exitXi) + JMath.Abs(Map.EXIT_POINT[i][1] - exitYi);
			}
			int avg = AppData.Avg(rank) / 2;
			for (int i = 0; i < rank.Length; i++)
			{
				rank[i] = AppData.ClampMin((avg - rank[i]) * 10, 1);
			}
			int selectedNum = AppData.RandomChoice(rank);
			MapChip exitMapchip = apdat_.map_.mapchips_[Map.EXIT_POINT[selectedNum][1]][Map.EXIT_POINT[selectedNum][0]];
			if (returnChip != null)
			{
				// Steps the entrance-side cell back by one on the axis opposite the entrance frame
				// when the chosen exit lies on the lower side, then routes through that cell
				// first.
				if (returnChip.GetFrame() == 1 && exitMapchip.xi_ < exitXi)
				{
					exitXi--;
				}
				if (returnChip.GetFrame() == 0 && exitMapchip.yi_ < exitYi)
				{
					exitYi--;
				}
				AddCommandMoveRoute(apdat_.GetCellCenter(exitXi, exitYi));
			}
			AddCommandMoveRoute(exitMapchip.GetCenter());
			AddCommandRemove();
			// Sets flag bit 2 and drops the human from the waiting list after the exit route and
			// remove command are queued.
			flag_ |= 2;
			apdat_.waitHumans_.RemoveElement(this);
			sushi_ = null;
		}

		/// <summary>
		/// Straightens a waypoint list in place. It runs at most three passes, and because modified
		/// is never reset, it only breaks early when nothing has changed since the start. Each pass
		/// snaps middle points, drops duplicates, collinear repeats, near-zero legs and sharp
		/// back-turns inside one cell, and a first point equal to the current position is removed
		/// at the end.
		/// </summary>
		public void Smooth(FastVector lines)
		{
			AdjustEvadeMoveline2(lines, (int) x_, (int) y_);

			bool modified = false;
			for (int qq = 0; qq < 3; qq++)
			{
				// For each triple starting at an even index, the middle point moves to the cross
				// point lying on its side of the line from point0 to point2. When neither cross
				// point is on that side, it moves to the one in the middle point's own cell, or
				// else to cross[1].
				for (int i = 0; i + 2 < lines.elementCount; i += 2)
				{
					int[] point0 = (int[]) lines.elementData[i];
					int[] point1 = (int[]) lines.elementData[i + 1];
					int[] point2 = (int[]) lines.elementData[i + 2];
					int[][] cross = apdat_.GetCrossPoint(point0[0], point0[1], point2[0], point2[1]);
					int seg = KairoMath.GetLineSide(point1[0], point1[1], point0[0], point0[1], point2[0], point2[1]);
					if (seg == KairoMath.GetLineSide(cross[0][0], cross[0][1], point0[0], point0[1], point2[0], point2[1]))
					{
						if (point1[0] != cross[0][0] || point1[1] != cross[0][1])
						{
							modified = true;
						}
						point1[0] = cross[0][0];
						point1[1] = cross[0][1];
					}
					else if (seg == KairoMath.GetLineSide(cross[1][0], cross[1][1], point0[0], point0[1], point2[0], point2[1]))
					{
						if (point1[0] != cross[1][0] || point1[1] != cross[1][1])
						{
							modified = true;
						}
						point1[0] = cross[1][0];
						point1[1] = cross[1][1];
					}
					else
					{
						int[] c1 = apdat_.map_.GetCellLocation(point1[0], point1[1]);
						int c1X = c1[0];
						int c1Y = c1[1];
						c1 = apdat_.map_.GetCellLocation(cross[0][0], cross[0][1]);
						if (c1X == c1[0] && c1Y == c1[1])
						{
							if (point1[0] != cross[0][0] || point1[1] != cross[0][1])
							{
								modified = true;
							}
							point1[0] = cross[0][0];
							point1[1] = cross[0][1];
						}
						else
						{
							if (point1[0] != cross[1][0] || point1[1] != cross[1][1])
							{
								modified = true;
							}
							point1[0] = cross[1][0];
							point1[1] = cross[1][1];
						}
					}
				}
				for (int i = 0; i < lines.elementCount - 1; i++)
				{
					int[] point0 = (int[]) lines.elementData[i];
					int[] point1 = (int[]) lines.elementData[i + 1];
					if (point0[0] == point1[0] && point0[1] == point1[1])
					{
						lines.RemoveElementAt(i);
						i--;
						modified = true;
					}
				}
				int[] last2 = null;
				int[] last1 = null;
				for (int i = 0; i < lines.elementCount; i++)
				{
					int[] current = (int[]) lines.elementData[i];
					if (last2 == null)
					{
						last2 = current;
						continue;
					}
					if (last1 == null)
					{
						last1 = current;
						continue;
					}
					// Equal consecutive steps mean the middle point lies on a straight line, so it
					// is removed. Example: (0,0), (4,2), (8,4) drops (4,2).
					if (last1[0] - last2[0] == current[0] - last1[0] && last1[1] - last2[1] == current[1] - last1[1])
					{
						lines.RemoveElementAt(i - 1);
						i--;
						modified = true;
					}
					else
					{
						last2 = last1;
					}
					last1 = current;
				}
				for (int i = 0; i < lines.elementCount - 1; i++)
				{
					int[] point0 = (int[]) lines.elementData[i];
					int[] point1 = (int[]) lines.elementData[i + 1];
					int dx = point1[0] - point0[0];
					int dy = point1[1] - point0[1];
					// Removes a point at squared distance 2 or less from its predecessor, such as
					// (10,10) after (11,11), then checks the same index again.
					if (dx * dx + dy * dy <= 2)
					{
						lines.RemoveElementAt(i + 1);
						i--;
						modified = true;
					}
				}
				int beforeX = (int) x_;
				int beforeY = (int) y_;
				for (int i = 0; i < lines.elementCount; i++)
				{
					int[] dest = (int[]) lines.elementData[i];
					int[] c1 = apdat_.map_.GetCellLocation(beforeX, beforeY);
					// Only where the current cell has no evade map, a point that turns back
					// sharply (dot product below zero) is dropped if it lies in the same cell as
					// the previous position.
					if (i + 1 < lines.elementCount && apdat_.map_.mapchips_[c1[1]][c1[0]].GetEvadeMap() == null)
					{
						int[] nextDest = (int[]) lines.elementData[i + 1];
						int cross = KairoMath.DotProduct(beforeX, beforeY, dest[0], dest[1], nextDest[0], nextDest[1]);
						if (cross < 0)
						{
							int c1x = c1[0];
							int c1y = c1[1];
							c1 = apdat_.map_.GetCellLocation(dest[0], dest[1]);
							if (c1x == c1[0] && c1y == c1[1])
							{
								lines.RemoveElementAt(i);
								i--;
								modified = true;
								continue;
							}
						}
					}
					beforeX = dest[0];
					beforeY = dest[1];
				}
				if (!modified)
				{
					break;
				}
			}
			if (lines.elementCount > 0)
			{
				int[] point = (int[]) lines.elementData[0];
				if (point[0] == (int) x_ && point[1] == (int) y_)
				{
					lines.RemoveElementAt(0);
				}
			}
		}

		/// <summary>
		/// Reverses lines into vec and appends the start position, so vec runs from destination to
		/// start. The four-argument overload then processes each segment and returns the index to
		/// continue from, and the loop needs that index to advance. Finally lines is rebuilt in
		/// forward order, skipping vec's last element, where the start point was appended.
		/// </summary>
		public void AdjustEvadeMoveline2(FastVector lines, int x, int y)
		{
			FastVector vec = adjustEvadeMoveline2_vec;
			vec.RemoveAllElementsKeep();

			for (int i = lines.elementCount - 1; i >= 0; i--)
			{
				vec.AddElement(lines.elementData[i]);
			}
			vec.AddElement(GetMovePoint(x, y));
			int next = 0;
			while (next + 1 < vec.elementCount)
			{
				int[] point = (int[]) vec.elementData[next];
				next = AdjustEvadeMoveline2(vec, next + 1, point[0], point[1]);
			}
			lines.RemoveAllElementsKeep();
			for (int i = vec.elementCount - 2; i >= 0; i--)
			{
				lines.AddElement(vec.elementData[i]);
			}
		}
	}

}
