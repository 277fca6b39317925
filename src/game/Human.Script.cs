/*
 * Runs one update step of a figure's command list. script_ holds int[] commands: element 0 of the
 * head command picks a case, and its other slots carry both the arguments and the counters that
 * timed commands keep between calls. A finished command is removed and the loop goes straight on
 * to the next one, so several instant commands can run in one call, while a command that must wait
 * returns and is resumed at the head next call. Queue, seat, order, dish and register commands
 * work together through shared state in apdat_ (the map, humans_[1], orderQueue_ and waitHumans_)
 * and through this figure's visit_, sushi_ and queue fields. The result is false for opcode 6,
 * while opcode 8 still has frames left, and at two register checks of opcode 40; every other exit
 * returns true.
 */
using java.lang;
using kairo.unity.util;
using java.util;
using System;
using kairo.common.util;
using kairo.common.cfg;
using main;
namespace game {

	public  partial class Human {
		public  bool Script()
		{
			// The map grid is indexed row first, as mapchips[yi][xi], throughout this method.
			MapChip[][] mapchips = apdat_.map_.mapchips_;
			data.ChipModel   note_chip = null;


			// Each case either removes the head and breaks, so the next command runs in this same
			// call, or returns and leaves the head in place to resume on the next call. A case
			// that breaks without removing the head runs again at once.
			while (script_.elementCount > 0) {
				// Set to 1 while a command runs and put back to -1 by the finally block, even when
				// the command throws.
				insertScriptIndex_ = 1;
				try {
					// Timed cases write their progress into scr's own slots and read it back on
					// later calls, so each command array must be long enough for the slots its
					// case touches.
					int[]		scr = GetFirstScript();
					int			id =  scr [0];
					switch (id) {
					case    2:
						// Only starts the move and waits for nothing, so the next command follows
						// in the same call.
						MoveStart (scr [1], scr [2], scr [3], false, scr [4]);
						script_.RemoveElementAt (0);
						break;
					case	0:
						// The command stays at the head and the call returns until Move reports
						// true.
						if (Move(scr[1], scr[2], scr[3])) {
							script_.RemoveElementAt(0);
						}else {
							return	true;
						}
						break;
					case	1:
						// scr[4] is 1 for reverse, -1 to derive it from the facing, and any other
						// value for forward. Example: scr[4] = -1 with dir_ = 3 gives reverse
						// true; with dir_ = 0 it gives false.
						bool	reverse = scr[4] == 1;
						if (scr[4] == -1) {
							reverse = dir_ == 3 || dir_ == 1;
						}
						// The path starts from the current position truncated to whole pixels.
						AddMoveCommand((int)x_, (int)y_, scr[1], scr[2], scr[3], reverse);
						script_.RemoveElementAt(0);
						break;
					case	5:
						// scr[2] == 1 routes the change through ChangeState; any other value
						// writes state_ directly.
						if (scr[2] == 1) {
							ChangeState(scr[1]);
						}else {
							state_ = scr[1];
						}
						// The count is checked before removal, so this step does not fail if the
						// list is already empty after the state change.
						if (script_.elementCount > 0) {
							script_.RemoveElementAt(0);
						}
						break;
					case	6:
						// The head is left in place, so every call stops here with false until
						// other code removes it.
						return	false;
					case	7:
						// scr[1] is the number of frames left, and scr[2] == 1 also holds frame_
						// at 0. Example: scr[1] = 3 returns on the first two calls and is removed
						// on the third, when it reaches 0.
						if (scr[2] == 1) {
							frame_ = 0;
						}
						scr[1]--;
						if (scr[1] <= 0) {
							script_.RemoveElementAt(0);
						}else {
							return	true;
						}
						break;
					case	4:
						// scr[1] is the target direction and scr[2] a delay in calls. A half turn
						// passes through a side direction first. Example: dir_ 0 with target 2:
						// the first call sets dir_ 1 and scr[2] 1, the second call spends the
						// delay, and the third sets dir_ 2 and removes the command.
						if (scr[2] > 0) {
							scr[2]--;
							return	true;
						}else {
							if (JMath.Abs(dir_ - scr[1]) == 2) {
								if ((dir_ == 0) || (dir_ == 2)) {
									dir_ = 1;
								}else {
									dir_ = 2;
								}
								scr[2] = 1;
								return	true;
							}else {
								dir_ = scr[1];
								script_.RemoveElementAt(0);
							}
						}
						break;
					case	8:
						// scr[3] is the number of frames to play, and frame_ follows the
						// incremented scr[2]. Example: scr[2] = 0 and scr[3] = 2 shows frame 1 and
						// returns false, then shows frame 2 and finishes.
						overwriteSeb_ = scr[1];
						frame_ = ++scr[2];
						scr[3]--;
						if (scr[3] <= 0) {
							script_.RemoveElementAt(0);
						}else {
							return	false;
						}
						break;
					case	9:
						SetFukidashi(scr[1], scr[2], scr[3]);
						script_.RemoveElementAt(0);
						break;
					case	11:
						// Opcodes 11 and 10 are consumed without any effect.
						script_.RemoveElementAt(0);
						break;
					case	10:
						script_.RemoveElementAt(0);
						break;
					case	12:
						// Queue command. queueXi_ and queueYi_ name the chip being queued for, and
						// that chip must still hold the model queueModelId_.
						MapChip	mt = mapchips[queueYi_][queueXi_];
						// A vanished chip or a changed model ends the queue at once.
						if (mt == null || mt.GetModelId() != queueModelId_) {
							ReturnQueue(false);
							return	true;
						}
						// Model 65 or chip flag 512 is only open between hours 11 and 70. From
						// hour 70 a random roll can also make the figure give up.
						if (mt.GetModelId() == 65 || mt.Check(512)) {
							int	hour = apdat_.GetSeasonHour();
							// Example: hour 10 and hour 71 always leave; hour 70 passes this test
							// and then leaves when AppData.Random(50) returns 0.
							if (hour < 11 || 71 <= hour) {
								ReturnQueue(false);
								return	true;
							}
							if (70 <= hour && AppData.Random(50) == 0) {
								ReturnQueue(false);
								return	true;
							}
						}
						// front marks a queue head that is already close to its slot, so it skips
						// walking and goes straight to the arrival checks.
						bool	front = false;
						// queueIndex_ == -1 means no slot is held yet. The new slot is one past
						// the last one taken; example: a last index of 2 gives slot 3.
						if (queueIndex_ == -1) {
							int	qi = GetLastQueueIndex(queueXi_, queueYi_, type_, queueType_) + 1;
							queueIndex_ = qi;
							// For a model-65 counter, if another figure at the same building or
							// chip is already being served at a base node, it looks for a model-65
							// counter with an empty queue. The cost is the route cost divided by
							// 10, and the lowest wins; ties keep the first one found. It
							// then re-queues there.
							if (mt.GetModelId() == 65) {
								note_chip = mt.GetModel();
								Building	visit_building = mapchips[queueYi_][queueXi_].GetBuilding();
								bool	selected = false;
								// Only humans_[1] is scanned, and figures without a queue type or
								// whose queue chip is empty are skipped.
								for (int i = 0;i < apdat_.humans_[1].elementCount;i++) {
									Human	another = (Human)apdat_.humans_[1].elementData[i];
									if ((object)another == (object)this || another.queueType_ == -1 || mapchips[another.queueYi_][another.queueXi_] == null) {
										continue;
									}
									Building	another_building = mapchips[another.queueYi_][another.queueXi_].GetBuilding();
									if (((visit_building != null) && ((object)visit_building == (object)another_building)) || (another.queueXi_ == queueXi_ && another.queueYi_ == queueYi_)) {
										if (another.queueBaseNode_ != -1) {
											selected = true;
											break;
										}
									}
								}
								if (selected) {
									// ipos is this figure's cell, which is the start of the route
									// map built below.
									int[]	ipos = apdat_.map_.GetCellLocation((int)x_, (int)y_);
									RouteNode[][]	rmap = null;
									MapChip	new_note = null;
									int	note_point = int.MaxValue;
									// Every model-65 building is a candidate, and those that
									// already have a queue of this type are skipped before any
									// route work.
									for (int j = 0;j < apdat_.map_.modelTable_[65].elementCount;j++) {
										Building	note = (Building)apdat_.map_.modelTable_[65].elementData[j];
										MapChip	note_mc = note.mapchip_;
										int	qn = apdat_.GetQueueNum(note_mc.xi_, note_mc.yi_, 1, queueType_);
										if (qn > 0) {
											continue;
										}
										// The route map from GetRouteMapDFS is built at most once
										// per pass, and only when some candidate gets past the
										// queue check.
										if (rmap == null) {
											rmap = apdat_.map_.GetRouteMapDFS(ipos [0], ipos [1], 8, null);
										}
										// A candidate is skipped when its lowest chip on the route
										// map is missing, is the chip already queued for, or has
										// no near neighbour node.
										note_mc = apdat_.GetLowestMapChip(rmap, note_mc.xi_, note_mc.yi_);
										if (note_mc == null) {
											continue;
										}
										if ((object)note_mc == (object)mt) {
											continue;
										}
										int	np = 0;
										RouteNode	nn = apdat_.GetNearNeighborNode(rmap, note_mc.xi_, note_mc.yi_, 0);
										if (nn == null) {
											continue;
										}
										// Example: costs 57 and 59 both give 5, so the one found
										// first stays selected.
										np = nn.cost_ / 10;
										if (np < note_point) {
											note_point = np;
											new_note = note_mc;
										}
									}
									// Switching drops the current queue and script, targets the
									// new building and queues for it; the return skips the rest of
									// this command.
									if ((object)new_note != null) {
										ClearQueue();
										ClearScript();
										visit_ = new_note.GetBuilding();
										SetQueue(0, new_note.xi_, new_note.yi_, 0);
										return	true;
									}
								}
							}
							// pos holds the slot's x and y; element 2, when not -1, gives the
							// facing used on arrival.
							int[]	pos = apdat_.GetOrderPosition(queueXi_, queueYi_, queueDirection_, queueIndex_, this, queueType_);
							int		dx = pos [0] - (int)x_;
							int		dy = pos [1] - (int)y_;
							// Example: dx 6 and dy 8 give 100, which is not above 100, so a head
							// that close does not walk.
							int		dis = dx * dx + dy * dy;
							// Everyone except the queue head walks to the slot. The head walks
							// only if it is farther than 100 in squared pixel distance.
							if (queueIndex_ != 0 || (queueIndex_ == 0 && 100 < dis)) {
								// MoveStart returns the point it can actually head for; when that
								// differs from the slot, AddCommandMoveStep adds a further step
								// toward the slot.
								int[]	opos = MoveStart(pos [0], pos [1], 0, false, 0);
								if ((opos [0] != pos [0] || opos [1] != pos [1])) {
									AddCommandMoveStep(pos);
								}
								// The same scr is added back through AddCommand and the head is
								// removed, so this queue command runs again later with queueIndex_
								// already set and skips this first-pass block.
								AddCommand(scr);
								script_.RemoveElementAt(0);
								continue;
							}else {
								front = true;
							}
						}
						// The slot is recomputed on every call because queueIndex_ can move
						// forward while the figure waits.
						int[]	pos2 = apdat_.GetOrderPosition(queueXi_, queueYi_, queueDirection_, queueIndex_, this, queueType_);
						bool	flag = false;
						if (!front) {
							flag = Move(pos2 [0], pos2 [1], 0);
						}
						if (flag || front) {
							// The figure faces against the queue direction; example:
							// queueDirection_ 1 gives dir_ 3.
							dir_ = (queueDirection_ + 2) % 4;
							if (pos2 [2] != -1) {
								dir_ = pos2 [2];
							}
							frame_ = 0;
							// scr[2] is an idle countdown between checks. It reloads to 5 plus a
							// random value below 20.
							if (2 < scr.Length) {
								scr[2]--;
								if (scr[2] > 0) {
									return	true;
								}
								else {
									scr [2] = 5 + AppData.Random (20);
								}
							}else {
								// A command with no countdown slot is widened by one zero element
								// and stored back at the head. This call carries on to the checks,
								// and later calls count down in the new slot.
								int[]	oscr = new int[scr.Length + 1];
								JSystem.Arraycopy(scr, 0, oscr, 0, scr.Length);
								scr = oscr;
								script_.elementData[0] = scr;
							}
							// A head (index 0 or below) tries to be served; any other figure tries
							// to step into the slot ahead.
							if (queueIndex_ <= 0) {
								Building	visit_building2 = mapchips[queueYi_][queueXi_].GetBuilding();
								// At a register (model 13), the head only advances when no other
								// figure of the same queue type is being served at this building
								// or chip.
								if (mt.GetModelId() == 13) {
									bool	baseok = true;
									for (int i = 0;i < apdat_.humans_[1].elementCount;i++) {
										Human	another = (Human)apdat_.humans_[1].elementData[i];
										if ((object)another == (object)this || another.queueType_ != queueType_ || mapchips[another.queueYi_][another.queueXi_] == null) {
											continue;
										}
										Building	another_building = mapchips[another.queueYi_][another.queueXi_].GetBuilding();
										if (((visit_building2 != null) && ((object)visit_building2 == (object)another_building)) || (another.queueXi_ == queueXi_ && another.queueYi_ == queueYi_)) {
											if (another.queueBaseNode_ != -1) {
												baseok = false;
												break;
											}
										}
									}
									// ArriveQueue is called only once the building is free; on
									// success the command is removed and the loop goes on to the
									// next one.
									if (baseok && ArriveQueue()) {
										if (script_.elementCount > 0) {
											script_.RemoveElementAt(0);
										}
										break;
									}
								}else {
									// wn counts free service nodes and wnd is the number needed.
									// Without a building both stay 1, so ArriveQueue alone
									// decides. Example: three nodes with two marked busy gives wn
									// 1, which is enough to try ArriveQueue.
									int	wn = 1;
									int	wnd = 1;
									if (visit_building2 != null) {
										int[][]	nds = visit_building2.GetNodeList(0);
										// SCR_QUEUE_tmp is a shared buffer that only grows. It is
										// cleared each time, and entries past nds.Length are never
										// read.
										if (SCR_QUEUE_tmp.Length < nds.Length) {
											SCR_QUEUE_tmp = new bool[nds.Length];
										}
										bool[]	worked = SCR_QUEUE_tmp;
										AppData.ArrayInit(worked, false);
										for (int i = 0;i < apdat_.humans_[1].elementCount;i++) {
											Human	another = (Human)apdat_.humans_[1].elementData[i];
											if ((object)another == (object)this || another.queueType_ == -1 || mapchips[another.queueYi_][another.queueXi_] == null) {
												continue;
											}
											Building	another_building = mapchips[another.queueYi_][another.queueXi_].GetBuilding();
											if (((visit_building2 != null) && ((object)visit_building2 == (object)another_building)) || (another.queueXi_ == queueXi_ && another.queueYi_ == queueYi_)) {
												if (another.queueBaseNode_ != -1) {
													// Busy nodes are marked by the base node index that
													// other figures are being served at.
													worked[another.queueBaseNode_] = true;
												}
											}
										}
										wn = 0;
										for (int i = 0;i < nds.Length;i++) {
											if (worked [i] == false) {
												wn++;
											}
										}
										wnd = 1;
									}
									if (wn >= wnd && ArriveQueue()) {
										if (script_.elementCount > 0) {
											script_.RemoveElementAt(0);
										}
										break;
									}
								}
							}else {
								Building	visit_building2 = mapchips[queueYi_][queueXi_].GetBuilding();
								int	renzoku = -1;
								renzoku = queueIndex_ - 1;
								for (int i = 0;i < apdat_.humans_[1].elementCount;i++) {
									Human	another = (Human)apdat_.humans_[1].elementData[i];
									// Figures already being served (queueBaseNode_ not -1) do not
									// count toward the line here.
									if ((object)another == (object)this || another.queueType_ == -1 || another.queueBaseNode_ != -1 || mapchips[another.queueYi_][another.queueXi_] == null) {
										continue;
									}
									// At a register (model 13), figures of another queue type form
									// a separate line and are ignored.
									if (visit_building2 != null && visit_building2.model_.id_ == 13 && queueType_ != another.queueType_) {
										continue;
									}
									int	ms = 1;
									Building	another_mt = mapchips[another.queueYi_][another.queueXi_].GetBuilding();
									// && binds tighter than ||, so this is true for the same
									// building or for the same queue chip.
									bool	sameQueue = (visit_building2 != null) && (visit_building2 == another_mt) || another.queueXi_ == queueXi_ && another.queueYi_ == queueYi_;
									// With ms fixed at 1, the range test reduces to
									// another.queueIndex_ == queueIndex_ - 1, meaning the slot
									// ahead is taken.
									if (sameQueue && another.queueIndex_ <= queueIndex_ - 1 && queueIndex_ - 1 < (another.queueIndex_ + ms)) {
										renzoku = -1;
										break;
									}
								}
								// When the slot ahead is free, every figure behind in the same
								// line moves up one before this figure takes the freed slot.
								// Example: this figure at 3 with slot 2 empty and others at 4 and
								// 5: they become 3 and 4, and this figure becomes 2.
								if (renzoku != -1) {
									for (int i = 0;i < apdat_.humans_[1].elementCount;i++) {
										Human	another = (Human)apdat_.humans_[1].elementData[i];
										if ((object)another == (object)this || another.queueType_ == -1 || another.queueBaseNode_ != -1 || mapchips[another.queueYi_][another.queueXi_] == null) {
											continue;
										}
										if (visit_building2 != null && visit_building2.model_.id_ == 13 && queueType_ != another.queueType_) {
											continue;
										}
										Building	another_mt = mapchips[another.queueYi_][another.queueXi_].GetBuilding();
										if ((visit_building2 != null) && ((object)visit_building2 == (object)another_mt) || another.queueXi_ == queueXi_ && another.queueYi_ == queueYi_) {
											if (another.queueIndex_ > queueIndex_) {
												another.queueIndex_--;
											}
										}
									}
									queueIndex_ = renzoku;
								}else {
									// scr[1] is a patience count used only while blocked and
									// decremented once per idle countdown; -1 means unlimited.
									// Example: scr[1] = 2 leaves the queue on the second blocked
									// check.
									if (scr [1] != -1) {
										if ((scr [1] -= 1) <= 0) {
											ReturnQueue(true);
										}
									}
								}
							}
						}
						// Every path that did not finish the command waits here for the next call.
						return	true;
					case	13:
						// The head is not removed here; the loop goes on with whatever script_
						// holds after ReturnExit.
						ReturnExit();
						break;
					case	14:
						// Changes the state on the character data and records the change through
						// AddErrorLog.
						data.Character	chara = GetCharacter();
						chara.ChangeState(scr[1]);
						apdat_.AddErrorLog("SCR_CHARA_STATE:" + chara.name_ + "," + scr[1]);
						script_.RemoveElementAt(0);
						break;
					case	15:
						// The event receives save_.strs[0] and the character name joined by a tab.
						apdat_.ExecEvent(scr[1], apdat_.save_.strs[0] + "\t" + GetCharacter().name_, null);
						script_.RemoveElementAt(0);
						break;
					case	16:
						// Opcode 16 replaces all of flag_, 17 sets the bits given in scr[1], and
						// 18 clears them.
						flag_ = scr[1];
						script_.RemoveElementAt(0);
						break;
					case	17:
						flag_ = BitUtil.On(flag_, scr[1]);
						script_.RemoveElementAt(0);
						break;
					case	18:
						flag_ = BitUtil.Off(flag_, scr[1]);
						script_.RemoveElementAt(0);
						break;
					case	19:
						// Opcode 19 only leaves the queue; opcode 20 also returns to state 0.
						ClearQueue();
						script_.RemoveElementAt(0);
						break;
					case	20:
						ClearQueue();
						ChangeState(0);
						script_.RemoveElementAt(0);
						break;
					case    21:
						// Save slot 9 receives this figure's characterIndex_ before the rest of
						// the command runs as a global script. Example: {21, 5, 7} runs {5, 7}.
						apdat_.save_.ints[9] = characterIndex_;
						int[] bt = new int[scr.Length - 1];
						JSystem.Arraycopy(scr, 1, bt, 0, bt.Length);
						apdat_.ExecuteScript(bt);
						script_.RemoveElementAt(0);
						break;
					case	22:
						// When Action returns false, the figure exits.
						bool	back = Action();
						if (!back) {
							ReturnExit();
						}
						// The head is removed only if it still carries this opcode, so a list
						// reshaped by Action or ReturnExit keeps its new head.
						if (script_.elementCount > 0 && ((int[])script_.elementData[0])[0] == id) {
							script_.RemoveElementAt(0);
						}
						break;
					case	23:
						// Visit(scr) decides when the command is complete; until it returns true,
						// the command waits.
						if (Visit(scr)) {
							// Test-only branch: visiting a model-30 or model-29 building
							// pays out, plays an effect and changes the look.
							if (TEST) {
								if (visit_.model_.id_ == 30 || visit_.model_.id_ == 29) {
									AddMoney(money_, 1);
									apdat_.AddEffectExplosion((int)x_, (int)y_);
									characterIndex_ = 51;
									dir_ = 2;
									y_ += 8;
								}
							}
							// Outside the test branch, a visited building with specialEffect_ 0
							// shows balloon 36 when AppData.Random(5) returns 0.
							if (visit_ != null && visit_.model_.specialEffect_ == 0 && AppData.Random(5) == 0) {
								SetFukidashi(36, 20, 20);
							}
							script_.RemoveElementAt(0);
							break;
						}else {
							return	true;
						}
					case	24:
						SetVisitNode(scr[1]);
						script_.RemoveElementAt(0);
						break;
					case	25:
						// Ordering at a seat. scr[1] counts calls, scr[2] marks the order as
						// placed, and scr[3] tracks the dish: -1 while searching, 0 while
						// following it, and 1 or more while counting after pickup.
						if (scr[2] == 0) {
							// With no seat there is nothing to order, and the command ends at
							// once.
							if ((object)seat_ == (object)null) {
								script_.RemoveElementAt(0);
								break;
							}else {
								// Order sets hold the customer in element 0 and the dish in
								// element 2; this one starts with only the customer.
								object[]	orderSet = new object[3];
								orderSet[0] = this;
								apdat_.orderQueue_.AddElement(orderSet);
								scr[2] = 1;
							}
						}
						scr[1]++;
						// The order is checked from call 300 on, every 200 calls, so first at 400,
						// then at 600 and so on up to 1200, as long as order_ is set.
						if ((order_ != null) && ((scr[1] >= 300) && (scr[1] % 200 == 0))) {
							object[]	orderSet = null;
							for (int i = 0;i < apdat_.orderQueue_.elementCount;i++) {
								object[]	orderSet2 = (object[])apdat_.orderQueue_.elementData[i];
								if ((object)orderSet2 [0] == (object)this) {
									orderSet = orderSet2;
									break;
								}
							}
							Sushi	sushi = (orderSet != null) ? (Sushi)orderSet[2] : null;
							int	hh = apdat_.GetSeasonHour();
							// Outside hours 11 to 70, and at call 1200 or later, the order is
							// withdrawn.
							if ((orderSet != null) && ((hh < 11) || (71 <= hh))) {
								apdat_.orderQueue_.RemoveElement(orderSet);
								orderSet = null;
							}
							if (orderSet != null && scr [1] >= 1200) {
								apdat_.orderQueue_.RemoveElement(orderSet);
								orderSet = null;
							}
							// A withdrawn or still empty order fails. Save slot 83 counts
							// failures, event 106 runs once the count reaches 3, the estimation
							// drops by 10, the dish is released, and the figure waits 30 before
							// the command ends.
							if ((orderSet == null) || ((orderSet[2] == null) && (orderSet[1] == null))) {
								apdat_.save_.ints [83] ++;
								if (apdat_.save_.ints [83] >= 3 && !apdat_.CheckAlreadyEvent(106)) {
									apdat_.ExecEvent(106);
								}
								chara = GetCharacter();
								AddEstimation(-10);
								if (sushi != null) {
									sushi.order_ = null;
								}
								SetFukidashi(21, 20);
								AddCommandWait(30);
								script_.RemoveElementAt(0);
								break;
							}
						}
						// The search covers visit_'s lane and the two lanes before it, and takes
						// the first dish in state 0 that this figure ordered.
						if (scr[3] == -1) {
							Lane	ln = visit_.lane_;
							for (int i = 0;i < 3;i++) {
								for (int k = 0;k < ln.sushi_.elementCount && sushi_ == null;k++) {
									Sushi	sushi2 = (Sushi)ln.sushi_.elementData[k];
									if (sushi2.state_ == 0 && (object)sushi2.order_ == (object)this) {
										sushi_ = sushi2;
										scr [3] = 0;
										break;
									}
								}
								ln = ln.GetPrevLane();
							}
						}
						// A dish whose order has moved to someone else sends the command back to
						// searching.
						if (scr[3] == 0) {
							if ((object)sushi_.order_ != (object)this) {
								sushi_ = null;
								scr[3] = -1;
							}
							// The dish is taken once it reaches half the lane length on visit_'s
							// own lane; example: a length of 20 takes it at position 10 or beyond.
							// Every order set of this figure is then removed, walking backward so
							// that removals skip nothing.
							if (sushi_ != null && ((object)sushi_.lane_ == (object)visit_.lane_)) {
								int	half = visit_.lane_.GetLength() / 2;
								if (sushi_.pos_ >= half) {
									sushi_.state_ = 1;
									sushi_.lane_ = null;
									visit_.lane_.sushi_.RemoveElement(sushi_);
									scr[3] = 1;
									order_ = null;
									for (int i = apdat_.orderQueue_.elementCount - 1;i >= 0;i--) {
										object[]	orderSet = (object[])apdat_.orderQueue_.elementData[i];
										if ((object)orderSet [0] == (object)this) {
											apdat_.orderQueue_.RemoveElementAt(i);
										}
									}
								}
							}
						}
						// The pickup call already raises scr[3] to 2, so the recipe counts, record
						// and cook charge happen four calls later at 6. That same call sets the
						// dish to state 2 and ends the command.
						if (scr[3] > 0) {
							++scr[3];
							if (scr[3] == 6) {
								Recipe	recipe = sushi_.recipe_;
								recipe.info_[0]++;
								recipe.info_[2]++;
								AddRecord(recipe);
								PayCookCharge(recipe, false);
							}
							if (scr[3] >= 6) {
								sushi_.state_ = 2;
								script_.RemoveElementAt(0);
								break;
							}
						}
						return	true;
					case	26:
						if (visit_ != null) {
							// The node argument is written only when there is a visit target; the
							// command ends either way.
							visit_.nodeArgs_[scr [1]] [scr [2]] = scr [3];
						}
						script_.RemoveElementAt(0);
						break;
					case	27:
						// Node queue setup: the figure joins node scr[1] of visit_ one past its
						// last slot, walks there by route, and then adds a node-queue command.
						if (visit_ == null) {
							ReturnQueue(false);
							return	true;
						}
						queueThisNode_ = scr [1];
						queueIndex_ = apdat_.GetLastQueueIndexNode(visit_, queueThisNode_, this, queueType_) + 1;
						pos2 = apdat_.GetOrderNodePosition(visit_, queueThisNode_, queueIndex_, this);
						AddCommandMoveRoute(pos2, 0, 0);
						AddCommandNodeQueue(queueThisNode_);
						script_.RemoveElementAt(0);
						break;
					case	28:
						if (visit_ == null) {
							ReturnQueue(false);
							return	true;
						}
						note_chip = visit_.model_;
						// p2t is the node's data array; element 9 gives the line direction and
						// element 4 gives the head's facing.
						int[] p2t = visit_.GetNode(queueThisNode_);
						pos2 = apdat_.GetOrderNodePosition(visit_, queueThisNode_, queueIndex_, this);
						flag = Move (pos2 [0], pos2 [1], 0);
						if (flag) {
							dir_ = (p2t [9] + 2) % 4;
							frame_ = 0;
							int	reqIndex = 1;
							// Slot 0 is the head: it turns to the node's facing and the command
							// ends.
							if (queueIndex_ < reqIndex) {
								dir_ = p2t [4];
								if (script_.elementCount > 0) {
									script_.RemoveElementAt(0);
								}
								break;
							}
							int	renzoku = -1;
							renzoku = queueIndex_ - 1;
							for (int i = 0;i < apdat_.humans_[1].elementCount;i++) {
								Human	another = (Human)apdat_.humans_[1].elementData[i];
								// Figures count as ahead only if they visit the same building and
								// node; unlike opcode 12, there is no check on queueBaseNode_.
								if ((object)another == (object)this || (object)another.visit_ != (object)visit_ || another.queueThisNode_ != queueThisNode_ || mapchips[another.queueYi_][another.queueXi_] == null) {
									continue;
								}
								Building	another_mt = mapchips[another.queueYi_][another.queueXi_].GetBuilding();
								if (another.queueIndex_ == (queueIndex_ - 1)) {
									renzoku = -1;
									break;
								}
							}
							// As in opcode 12, the figures behind move up one and this figure
							// takes the freed slot.
							if (renzoku != -1) {
								for (int i = 0;i < apdat_.humans_[1].elementCount;i++) {
									Human	another = (Human)apdat_.humans_[1].elementData[i];
									if ((object)another == (object)this || (object)another.visit_ != (object)visit_ || another.queueThisNode_ != queueThisNode_) {
										continue;
									}
									if (another.queueIndex_ > queueIndex_) {
										another.queueIndex_--;
									}
								}
								queueIndex_ = renzoku;
							}
						}
						return	true;
					case	29:
						headDir_ = scr[1];
						script_.RemoveElementAt(0);
						break;
					case	30:
						// The command needs at least seven elements. scr[6] == -1 picks the
						// five-argument SetQueue, and any other value passes scr[6] and scr[7] as
						// well.
						if (scr[6] == -1) {
							SetQueue(scr[1], scr[2], scr[3], scr[4], scr[5]);
						}else {
							SetQueue(scr[1], scr[2], scr[3], scr[4], scr[5], scr[6], scr[7]);
						}
						script_.RemoveElementAt(0);
						break;
					case	31:
						// scr[1] is 0 while waiting for the dish and counts up after pickup. A
						// dish that was already taken (state 1) is swapped for a state-0 dish of
						// the same recipe on one of the two lanes before visit_'s lane.
						if (sushi_ != null) {
							if (scr[1] == 0) {
								if (visit_ != null && ((visit_.lane_ != null) && (sushi_.state_ == 1))) {
									Sushi	recv = null;
									Lane	ln = visit_.lane_;
									for (int i = 0;i < 2 && recv == null;i++) {
										ln = ln.GetPrevLane();
										for (int k = 0;k < ln.sushi_.elementCount;k++) {
											Sushi	sushi2 = (Sushi)ln.sushi_.elementData[k];
											if (sushi2.state_ == 0 && (object)sushi2.recipe_ == (object)sushi_.recipe_) {
												recv = sushi2;
												break;
											}
										}
									}
									sushi_ = recv;
									if (sushi_ == null) {
										// This break leaves the switch without removing the
										// command. The loop runs the command again at once with
										// sushi_ null, which reaches the 20-frame wait below.
										break;
									}
								}
								// Only a dish in state 0 can be received, and only at a building
								// with a lane.
								if (visit_ == null || visit_.lane_ == null || sushi_.state_ != 0) {
									sushi_ = null;
								}
								if (sushi_ != null) {
									Lane	sln = sushi_.lane_;
									Lane	vln = visit_.lane_;
									// The dish must be on visit_'s lane or one or two lanes before
									// it; a dish further away is dropped.
									if ((object)sln != (object)vln && ((object)sln.GetNextLane() != (object)vln && (object)sln.GetNextLane().GetNextLane() != (object)vln)) {
										sushi_ = null;
									}
								}
								// Unlike opcode 25, the dish is taken only at exactly half the
								// lane length, and one already past the middle is missed. Example:
								// a length of 20 takes it only at position 10.
								if (sushi_ != null && ((object)sushi_.lane_ == (object)visit_.lane_)) {
									int	half = visit_.lane_.GetLength() / 2;
									if (sushi_.pos_ > half) {
										sushi_ = null;
									}else {
										if (sushi_.pos_ == half) {
											sushi_.state_ = 1;
											sushi_.lane_ = null;
											visit_.lane_.sushi_.RemoveElement(sushi_);
											scr[1] = 1;
										}
									}
								}
							}else {
								// Pickup leaves scr[1] at 1, so the payment and the end come five
								// calls later, at 6.
								++scr[1];
								if (scr[1] == 6) {
									Recipe	recipe = sushi_.recipe_;
									recipe.info_ [0]++;
									recipe.info_ [2]++;
									AddRecord (recipe);
									PayCookCharge (recipe, false);
								}
								if (scr[1] >= 6) {
									sushi_.state_ = 2;
									script_.RemoveElementAt(0);
									break;
								}
							}
						}
						// Without a dish, the figure waits 20 frames and the command ends.
						if (sushi_ == null) {
							AddCommandWait(20);
							script_.RemoveElementAt(0);
							break;
						}else {
							return	true;
						}
					case	32:
						if (scr[1] == 0) {
							// The tea recipe is set on the first call only.
							eat_ = apdat_.tea_;
						}
						int	teaLength = 0;
						// The tea session lasts 75 frames for the first cup, and 50
						// frames after that. Satisfaction, visit effect and visit charge happen
						// only during the first cup, at fixed offsets before the end.
						if (teaCount_ == 0) {
							teaLength = 75;
						}else {
							teaLength = 50;
						}
						scr[1]++;
						// Example for the first cup: satisfaction at call 10, visit effect at 35,
						// visit charge at 60, and the end at 75.
						if (teaCount_ == 0) {
							if ((teaLength - 65) == scr[1]) {
								SpecialSatisfaction(visit_);
							}
							if ((teaLength - 40) == scr[1]) {
								PayVisitEffect(visit_);
							}
							if ((teaLength - 15) == scr[1]) {
								PayVisitCharge(visit_);
							}
						}
						if ((teaLength) <= scr[1]) {
							// lastEatenTime_ is reset and teaCount_ is raised, so later cups use
							// the shorter length of 50 and skip the payments.
							lastEatenTime_ = 0;
							teaCount_++;
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	33:
						// The dish's recipe becomes what is being eaten; this is set once, on the
						// first call.
						if (scr[1] == 0 && sushi_ != null) {
							eat_ = sushi_.recipe_;
							eatn_ = sushi_.recipe_;
							sushi_.Off(2);
						}
						int	drinkLength = 0;
						// A mealMode_ other than 0, 1 or 2 leaves the length at 0, which ends the
						// command on the first call.
						if (mealMode_ == 0) {
							drinkLength = 40;
						}else if (mealMode_ == 1) {
							drinkLength = 50;
						}else if (mealMode_ == 2) {
							drinkLength = 60;
						}
						scr[1]++;
						// Example for mode 0 (length 40): special satisfaction at call 15, erase
						// wait and satisfaction together at 30, and the end at 40.
						if ((drinkLength - 10) == scr[1]) {
							eraseWait_ = 20;
						}
						if ((drinkLength - 25) == scr[1]) {
							SpecialSatisfaction(eat_);
						}
						if ((drinkLength - 10) == scr[1]) {
							AddSatisfaction(eat_, special_);
						}
						if ((drinkLength) <= scr[1]) {
							lastEatenTime_ = 0;
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	34:
						if (scr[1] == 0 && sushi_ != null) {
							eat_ = sushi_.recipe_;
							eatn_ = sushi_.recipe_;
							sushi_.Off(2);
						}
						int	sushiLength = 0;
						if (mealMode_ == 0) {
							// Example for mode 0 (length 84): special satisfaction at 29,
							// satisfaction at 54, erase wait at 74, and the end at 84.
							sushiLength = 30 + 50 + 4;
						}else if (mealMode_ == 1) {
							sushiLength = 136;
						}else if (mealMode_ == 2) {
							sushiLength = 170;
						}
						scr[1]++;
						if ((sushiLength - 10) == scr[1]) {
							eraseWait_ = 20;
						}
						if ((sushiLength - 55) == scr[1]) {
							SpecialSatisfaction(eat_);
						}
						if ((sushiLength - 30) == scr[1]) {
							AddSatisfaction(eat_, special_);
						}
						if ((sushiLength) <= scr[1]) {
							lastEatenTime_ = 0;
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	35:
						// The counter is raised before the length is chosen. The recipe comes from
						// sushi_ directly, so without a dish only the timing runs.
						scr[1]++;
						int	dessertLength = 0;
						if (mealMode_ == 0) {
							dessertLength = 108;
						}else if (mealMode_ == 1) {
							dessertLength = 150;
						}else if (mealMode_ == 2) {
							dessertLength = 198;
						}
						// From length - 10 on, eraseWait_ is set to 20 on every call, not just
						// once. Example for mode 0 (108): special satisfaction at 53, satisfaction
						// at 78, erase wait from 98, and the end at 108.
						if (scr[1] >= (dessertLength - 10)) {
							eraseWait_ = 20;
						}
						if ((dessertLength - 55) == scr[1] && sushi_ != null) {
							SpecialSatisfaction(sushi_.recipe_);
						}
						if ((dessertLength - 30) == scr[1] && sushi_ != null) {
							AddSatisfaction(sushi_.recipe_, special_);
						}
						if ((dessertLength) <= scr[1]) {
							lastEatenTime_ = 0;
							if(sushi_ != null){
								sushi_.Off(2);
							}
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	36:
						if (scr[1] == 0) {
							// Cooking loop. One round is wt * 12 frames, and wt is this
							// figure's cook time.
							SetCookSpeed(makeRecipe_);
						}
						scr[1]++;
						int	wt = cookTime_;
						// scr[2] == 1 means cooking for an order. At the start and end of each
						// round, the order must still exist with a customer whose head command is
						// 25 and whose order_ is set; otherwise the round carries on as unordered.
						if (scr[2] == 1) {
							if (scr[1] == 1 || scr[1] == wt * 12) {
								object[]	orderSet = GetRecvOrder();
								if (orderSet == null || orderSet[0] == null) {
									scr[2] = 0;
								}else {
									Human	client = (Human)orderSet[0];
									int[]	cscr = client.GetFirstScript();
									if (cscr == null || cscr[0] != 25 || client.order_ == null) {
										scr[2] = 0;
									}
								}
							}
						}
						// Timeline with wt = 5: call 1 creates the dish and uses up one recipe
						// count, call 40 calls On(2), call 50 puts the dish in the first free
						// workshop slot, and call 60 ends the round.
						if (scr[1] == 1) {
							sushi_ = new Sushi(null, makeRecipe_);
							sushi_.state_ = 4;
							if (scr[2] == 1) {
								object[]	orderSet = GetRecvOrder();
								sushi_.order_ = (Human)orderSet[0];
								orderSet[2] = sushi_;
							}
							sushi_.Off(2);
							makeRecipeNum_--;
						}
						if (scr[1] == wt * 8) {
							sushi_.On(2);
						}
						if (scr[1] == wt * 10) {
							sushi_.On(2);
							int	selected = -1;
							for (int i = 0;i < visit_.sushi_.Length;i++) {
								if (visit_.sushi_[i] != null) {
									continue;
								}
								selected = i;
								break;
							}
							sushi_.state_ = 3;
							visit_.sushi_[selected] = sushi_;
							sushi_ = null;
						}
						if (scr[1] >= wt * 12){
							// An unordered round releases the order of every dish in the workshop
							// slots.
							if (scr[2] == 0) {
								for (int i = 0;i < visit_.sushi_.Length;i++) {
									if (visit_.sushi_[i] != null && visit_.sushi_[i].order_ != null) {
										visit_.sushi_[i].order_ = null;
									}
								}
							}
							// Another round starts while recipes remain and power_ is above 0.
							// Resetting scr[1] to 0 also reruns SetCookSpeed on the next call.
							if (makeRecipeNum_ > 0 && power_ > 0) {
								scr[1] = 0;
							}else {
								script_.RemoveElementAt(0);
								break;
							}
						}
						return	true;
					case	38:
						// Plating: On(2) at call 1, the dish goes to the first free workshop slot
						// at 4, and at 14 another make command is queued if a slot is still free.
						scr[1]++;
						if (scr [1] == 1) {
							sushi_.On(2);
						}
						if (scr [1] == 4) {
							int	selected = -1;
							for (int i = 0;i < visit_.sushi_.Length;i++) {
								if (visit_.sushi_[i] != null) {
									continue;
								}
								selected = i;
								break;
							}
							sushi_.state_ = 3;
							visit_.sushi_[selected] = sushi_;
							sushi_ = null;
						}
						if (scr [1] >= 14) {
							int	msn = visit_.GetMakedSushi();
							if (msn < visit_.sushi_.Length) {
								AddCommandMakeSushi();
							}
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	37:
						// scr[2] counts every call. scr[1] is -1 or 0 while waiting for the drop
						// slot, and then steps through taking and putting.
						scr[2]++;
						Lane	prln = GetProvideLane();
						if (prln == null) {
							// Without a lane, balloon 4 shows at calls 20, 100, 180 and so on.
							if (scr [2] % 80 == 20) {
								SetFukidashi(4, 20);
							}
						}else {
							int	prChain = prln.chain_;
							int	prIndex = prln.index_;
							// Example: a lane length of 20 gives drop position 4 and centre 9;
							// lengths of 12 or less give position 0 and centre 5.
							int	prPos = AppData.ClampMin(prln.GetLength() / 2 - 6, 0);
							int	prCenter = prPos + 5;
							if ((scr [1] == -1) || (scr [1] == 0)) {
								if (CheckLockPushLane(prChain, prIndex, prPos)) {
									scr [1] = 0;
								}else {
									//スロットに一定時間待っても入らない場合強制排除
									bool	lost = false;
									// After 100 frames, when an order is waiting, an
									// unordered dish sitting at the drop point is removed so the
									// slot frees up.
									if (scr[2] >= 100 && GetRecvOrder() != null) {
										for (int i = 0;i < prln.sushi_.elementCount;i++) {
											Sushi	s = (Sushi)prln.sushi_.elementData[i];
											if (s.order_ == null && s.pos_ == prCenter) {
												s.Lost();
												prln.sushi_.RemoveElement(s);
												scr [1] = 0;
												lost = true;
												break;
											}
										}
									}
									if (!lost) {
										scr [1] = -1;
										return	true;
									}
								}
							}
							// The same shared lock array is refilled and appended to
							// frmGame_.lock_ on every call while the lane has a chain.
							if (prChain != -1) {
								if (SCR_PROVIDE_SUSHI_lock == null) {
									SCR_PROVIDE_SUSHI_lock = new int[3];
								}
								SCR_PROVIDE_SUSHI_lock [0] = prChain;
								SCR_PROVIDE_SUSHI_lock [1] = prIndex;
								SCR_PROVIDE_SUSHI_lock [2] = prPos;
								apdat_.frmGame_.lock_.AddElement(SCR_PROVIDE_SUSHI_lock);
							}
							// Once started, the step advances each call; from 0 it starts only
							// when CheckNewSushi allows a dish at the centre.
							if (scr[1] > 0) {
								scr [1]++;
							}
							if (scr[1] == 0 && apdat_.map_.CheckNewSushi(prChain, prIndex, prCenter)) {
								scr [1]++;
							}
							int	putStep = 2;
							int	loopStep = 4;
							if (workshop_ != null && workshop_.model_.id_ == 17) {
								putStep *= 3;
								loopStep *= 3;
							}
							// Step 1 takes the first workshop dish. Step putStep puts it on the
							// belt, or returns it to a free slot if the spot is taken. At loopStep
							// the command loops while dishes remain, and after that it ends.
							// Workshop model 17 triples both steps.
							if (scr[1] == 1) {
								int	selected = 0;
								for (;selected < visit_.sushi_.Length;++selected) {
									if (visit_.sushi_[selected] != null) {
										break;
									}
								}
								sushi_ = visit_.sushi_[selected];
								visit_.sushi_[selected] = null;
								if (sushi_.order_ != null) {
									SetFukidashi(23, 20);
								}else {
									// A newly noticed recipe near seated customers shows balloon
									// 28. Example: newNoticeWait_ 900 becomes 300, and 400 becomes
									// 0.
									if (sushi_.recipe_.newNoticeWait_ > 0 && apdat_.GetSeatCustomers(prln) > 0) {
										SetFukidashi(28, 20);
										sushi_.recipe_.newNoticeWait_ = AppData.ClampMin(sushi_.recipe_.newNoticeWait_ - 600, 0);
									}
								}
							}else {
								// When the centre is taken at the put step, the dish goes back to
								// the first free slot and the cycle restarts from 0.
								if (scr [1] == putStep) {
									if (apdat_.map_.CheckNewSushi(prChain, prIndex, prCenter)) {
										sushi_.state_ = 0;
										prln.PutSushi(prCenter, sushi_);
										sushi_.recipe_.info_ [4]++;
									}else {
										int	selected = 0;
										for (;selected < visit_.sushi_.Length;++selected) {
											if (visit_.sushi_[selected] == null) {
												break;
											}
										}
										visit_.sushi_[selected] = sushi_;
										scr [1] = 0;
									}
									sushi_ = null;
								}else {
									if (scr [1] == loopStep) {
										if (visit_.GetMakedSushi() > 0) {
											scr [1] = 0;
										}
									}else {
										// Example with steps 2 and 4: take at 1, put at 2, loop
										// check at 4, and the end at 5 when the workshop holds no
										// more dishes.
										if (scr [1] > loopStep) {
											script_.RemoveElementAt(0);
											break;
										}
									}
								}
							}
						}
						return	true;
					case	39:
						Building	receiptRegister = apdat_.map_.mapchips_[queueYi_][queueXi_].GetBuilding();
						// The queue chip must still be a register (model 13); otherwise the figure
						// exits.
						if ((receiptRegister == null) || ((receiptRegister.model_ == null) || (receiptRegister.model_.id_ != 13))) {
							ReturnExit();
							return	true;
						}
						if (scr[1] == 0) {
							// Only starts during hours 11 to 68.
							if ((apdat_.GetSeasonHour() < 11) || (69 <= apdat_.GetSeasonHour())) {
								ReturnExit();
								return	true;
							}
						}
						// scr[1] counts up to 50 before the seat search starts, and the hour check
						// applies only while scr[1] is 0.
						if (scr[1] < 50) {
							scr[1] += 1;
						}else {
							if (scr[1] == 50 && seat_ == null) {
								// Seat search runs every 20 frames. SelectSeat is tried only
								// when nobody is already waiting. Otherwise, or when it fails, the
								// nearest model-14 building below capacity is used.
								if (scr [2] % 20 == 0) {
									RouteNode[][]	route = null;
									if (apdat_.waitHumans_.elementCount == 0) {
										pos2 = apdat_.map_.GetCellLocation((int)x_, (int)y_);
										route = apdat_.map_.GetRouteMap(pos2 [0], pos2 [1]);
										seat_ = SelectSeat(route);
									}
									if (seat_ == null) {
										if (route == null) {
											pos2 = apdat_.map_.GetCellLocation((int)x_, (int)y_);
											route = apdat_.map_.GetRouteMap(pos2 [0], pos2 [1]);
										}
										// Fallback: model-14 buildings whose queue is below
										// capacity_ are ordered by AdjustLinkedBuildings against
										// the route, and the first one is taken.
										FastVector	emptySeats = apdat_.map_.modelTable_[14];
										FastVector	emptySeats2 = new FastVector();
										for (int i = 0;i < emptySeats.elementCount;i++) {
											Building	seat = (Building)emptySeats.elementData[i];
											int	num = apdat_.GetQueueNum(seat.mapchip_.xi_, seat.mapchip_.yi_, 1);
											if (num < seat.model_.capacity_) {
												emptySeats2.AddElement(seat);
											}
										}
										MapChip[]	ordered = apdat_.AdjustLinkedBuildings(apdat_.BuildingFastVectorToArray(emptySeats2), route, false);
										if (ordered.Length > 0) {
											seat_ = ordered [0].GetBuilding();
										}
									}
								}
								if (seat_ == null) {
									// After 200 tries the figure gives up and leaves. A one-time
									// popup is stored under save slot 44.
									if (scr [2] == 200) {
										SetFukidashi(8, 20);
										ClearScript();
										AddCommandWait(10);
										AddCommandReturn();
										return	true;
									}
									if (scr [2] == 100) {
										SetFukidashi(7, 20);
									}
									if ((scr [2] == 100) && (apdat_.save_.ints[44] == 0) && apdat_.GetPopupMessage(1) == null) {
										apdat_.AddPopupMessage(0, "<co=c80000>座席が不足しています</co>", 1, 0, 44, 0, false);
										apdat_.save_.ints[44] = 1;
									}
								}
								// scr[2] rises once per call while the seat search runs, so the
								// 20-call spacing, the balloon at 100 and giving up at 200 all
								// count these calls.
								scr [2]++;
							}
						}
						// Once a seat is chosen, scr[1] keeps counting to 70, so the move waits
						// about 20 calls.
						if (seat_ != null) {
							if ((scr[1] += 1) >= 70) {
								int	fd = apdat_.map_.buildings_.IndexOf(seat_);
								// The seat must still be on the map and reachable through a
								// neighbour node.
								if (fd == -1) {
									seat_ = null;
								}
								if (seat_ != null) {
									pos2 = apdat_.map_.GetCellLocation((int)x_, (int)y_);
									RouteNode[][]	route2 = apdat_.map_.GetRouteMap(pos2 [0], pos2 [1]);
									RouteNode	neighbor = apdat_.GetNearNeighborNode(route2, seat_.mapchip_.xi_, seat_.mapchip_.yi_, 0);
									if (neighbor == null) {
										seat_ = null;
									}
								}
								// Resetting both counters and breaking without removal reruns this
								// command at once from the start, including the hour check.
								if (seat_ == null) {
									scr[1] = 0;
									scr [2] = 0;
									break;
								}
								// A model-14 building puts the figure on waitHumans_; any other
								// seat sets price_ to 0 and records this figure in seat_.human_.
								if (seat_.model_.id_ == 14) {
									AddCommandSetQueue(0, seat_.mapchip_.xi_, seat_.mapchip_.yi_, 0);
									visit_ = seat_;
									seat_ = null;
									apdat_.waitHumans_.AddElement(this);
								}else {
									AddCommandSetQueue(0, seat_.mapchip_.xi_, seat_.mapchip_.yi_, 0);
									visit_ = seat_;
									price_ = 0;
									seat_.human_ = this;
								}
								script_.RemoveElementAt(0);
								break;
							}
						}
						return	true;
					case	40:
						// A type 0 figure only waits at the register. The length depends on
						// scr[2]: 84, 84 - 15, or 45.
						if (type_ == 0) {
							// Example: scr[2] 0 waits 84 calls, 1 waits 69, and 2 waits 45.
							int	waitLength = 84;
							if (scr[2] == 1) {
								waitLength -= 15;
							}else {
								if (scr[2] == 2) {
									waitLength = 45;
								}
							}
							if ((scr[1] += 1) >= waitLength) {
								script_.RemoveElementAt(0);
								break;
							}
						}else {
							// The cashier side needs the queue chip to still be a register.
							Building	register = apdat_.map_.mapchips_[queueYi_][queueXi_].GetBuilding();
							if ((register == null) || ((register.model_ == null) || (register.model_.id_ != 13))) {
								ReturnQueue(false);
								return	true;
							}
							if (scr[1] != 0) {
								scr[1] += 1;
							}
							// Default step numbers: plates shown at 8 for 15, next step at 30,
							// payment at 61, exit at 74. scr[2] 1 shortens these steps, and scr[2]
							// 2 skips the plate display, since disp -1 never matches.
							int	disp = 8;
							int	dispTime = 15;
							int	nextStep = 30;
							int	visitStep = 61;
							int	payStep = 74;
							if (scr[2] == 1) {
								disp = 8;
								dispTime = 10;
								nextStep = 23;
								visitStep = 46;
								payStep = 59;
							}else {
								if (scr[2] == 2) {
									disp = -1;
									nextStep = 5;
									visitStep = 22;
									payStep = 35;
								}
							}
							// The cashier waits for a customer in register.human_ until that
							// customer's GetFirstScript returns null, then starts the customer's
							// register command with the same variant.
							if (scr[1] == 0) {
								if (register.human_ == null) {
									return	false;
								}
								Human	client = register.human_;
								if (client.GetFirstScript() != null) {
									return	true;
								}
								scr[1] = 1;
								client.AddCommandRegi(scr[2]);
							}else {
								if (scr[1] == disp) {
									Human	client = register.human_;
									// The customer is given this figure's plates_ only if there
									// are any.
									if (client != null && plates_.elementCount > 0) {
										client.plates_ = plates_;
										client.SetFukidashi(38, dispTime);
									}
								}else {
									if (scr[1] == nextStep) {
										if (plates_.elementCount > 0) {
											chara = GetCharacter();
											// satis scales satisfaction to POWER_WAIT_MAX;
											// example: 40 out of a maximum of 80 gives half of
											// POWER_WAIT_MAX.
											int	satis = satisfaction_ * POWER_WAIT_MAX / chara.GetSatisfactionMax();
											// Without apdat_.Check(2), every paying customer gives
											// a fixed 10 coins.
											if (!apdat_.Check(2)) {
												SetFukidashi(17, 20);
												AddSushiCoin(10);
											}else {
												int	faceType = -1;
												if (satis < 30) {
													faceType = 5;
												}
												if (satis < 70) {
													faceType = 16;
												}else {
													faceType = 17;
												}
												// When AppData.Random(5) returns 0, the estimation
												// rises by half the satisfaction (capped at the
												// maximum) and no coins are paid.
												int	dcp = AppData.Random(5);
												if (dcp == 0) {
													SetFukidashi(faceType, 20);
													int	gra = AppData.ClampMax(satisfaction_, chara.satisfactionMax_) / 2;
													if (gra > 0) {
														AddEstimation(gra);
													}
												}else {
													// Otherwise CheckGetSushiCoin decides whether coins
													// are paid; example: expect_ 2 with satis at
													// POWER_WAIT_MAX gives 1 + 6 = 7 coins.
													bool	sus = CheckGetSushiCoin(register);
													if (sus) {
														SetFukidashi(faceType, 20);
														satis = AppData.ClampMax(satis + 5, POWER_WAIT_MAX);
														int	zumi = (1 + chara.expect_ * 3) * satis / POWER_WAIT_MAX;
														if (zumi > 0) {
															AddSushiCoin(zumi);
														}
													}
												}
											}
										}
									}else {
										if (scr[1] == visitStep) {
											// Money is paid only for a positive price_, and event
											// 194 runs only the first time.
											if (price_ > 0) {
												if (register.human_ == null) {
													return	false;
												}
												AddMoney(price_, 0);
												if (!apdat_.CheckAlreadyEvent(194)) {
													apdat_.ExecEvent(194);
												}
											}
										}else {
											if (scr[1] >= payStep) {
												ReturnExit();
												return	true;
											}
										}
									}
								}
							}
						}
						return	true;
					case	41:
						// Opcode 41 drops the visit target, 43 drops the seat, and 42 sets the
						// meal mode used by opcodes 33 to 35.
						visit_ = null;
						script_.RemoveElementAt(0);
						break;
					case	43:
						seat_ = null;
						script_.RemoveElementAt(0);
						break;
					case	42:
						mealMode_ = scr[1];
						script_.RemoveElementAt(0);
						break;
					case	44:
						// Opcodes 44 and 49 wait 20 calls; opcode 45 also restores power_ from the
						// character's status_[0] at the end.
						if ((scr[1] += 1) >= 20) {
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	45:
						if ((scr[1] += 1) >= 20) {
							power_ = GetCharacter().status_[0];
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	46:
						scr[1]++;
						// Clearing up takes one dish per call: first the held dish, then the first
						// workshop dish, then the nearest belt dish.
						if (sushi_ != null) {
							sushi_.Collect();
							sushi_ = null;
						}else {
							if (workshop_.sushi_ != null) {
								bool	removed = false;
								for (int i = 0;i < workshop_.sushi_.Length;i++) {
									if (workshop_.sushi_[i] == null) {
										continue;
									}
									workshop_.sushi_[i].Collect();
									workshop_.sushi_[i] = null;
									removed = true;
									break;
								}
								if (removed) {
									return	true;
								}
							}
							Lane	ln9 = GetProvideLane();
							if (ln9 == null) {
								script_.RemoveElementAt(0);
								break;
							}
							Lane	forward = ln9;
							Lane	backward = ln9;
							// The belt is walked from the provide lane in both directions at once,
							// taking the first dish going forward and the last dish going
							// backward. Each direction stops when it comes back to the start lane
							// or has no next lane.
							while(forward != null || backward != null){
								if (forward != null && forward.sushi_.elementCount > 0) {
									Sushi	sushi2 = (Sushi)forward.sushi_.elementData[0];
									sushi2.Collect();
									forward.sushi_.RemoveElementAt(0);
									break;
								}
								if (forward != null) {
									forward = forward.GetNextLane();
									if (forward == ln9) {
										forward = null;
									}
								}
								if (backward != null && backward.sushi_.elementCount > 0) {
									Sushi	sushi2 = (Sushi)backward.sushi_.elementData[backward.sushi_.elementCount - 1];
									sushi2.Collect();
									backward.sushi_.RemoveElementAt(backward.sushi_.elementCount - 1);
									break;
								}
								if (backward != null) {
									backward = backward.GetPrevLane();
									if (backward == ln9) {
										backward = null;
									}
								}
							}
							// When both directions are exhausted, no dish was found and the
							// command ends; otherwise one dish was collected and the command
							// continues next call.
							if (forward == null && backward == null) {
								script_.RemoveElementAt(0);
								break;
							}else {
								return	true;
							}
						}
						return	true;
					case	47:
						ShopOut(false);
						script_.RemoveElementAt(0);
						break;
					case	48:
						if (scr[1] == -1) {
							// scr[1] = -1 waits until frame_ / 8 is even; for example, frame_ 16
							// starts it and frame_ 8 does not.
							if ((frame_ / 8 % 2) == 0) {
								scr[1] = 0;
							}
						}else {
							scr[1]++;
							// At call 8 the effect is placed at this figure's cell using its draw
							// position; at 13, scr[3] is added to trial status scr[2].
							if (scr[1] == 8 && apdat_.trialRecipe_ != null) {
								pos2 = apdat_.map_.GetCellLocation((int)x_, (int)y_);
								mt = apdat_.map_.mapchips_[pos2 [1]] [pos2 [0]];
								apdat_.AddEffectTrialPoint(pos2 [0], pos2 [1], mt.drawX_ + 40 - 2, mt.drawY_ + 20 + 1 - 30, scr [2], scr [3]);
							}
							if (scr[1] >= 13 && apdat_.trialRecipe_ != null) {
								apdat_.trialStatusAdd_ [scr [2]] += scr [3];
								apdat_.trialStatusEffect_ [scr [2]] = 1;
								script_.RemoveElementAt(0);
								break;
							}
						}
						return	true;
					case	49:
						if ((scr[1] += 1) >= 20) {
							script_.RemoveElementAt(0);
							break;
						}
						return	true;
					case	50:
						// scr[1] and scr[2] are the x and y of the chip; visit_ is set only if the
						// chip's model id equals scr[3].
						int	mid = apdat_.map_.mapchips_[scr [2]] [scr [1]].GetModelId();
						if (mid == scr [3]) {
							visit_ = apdat_.map_.mapchips_[scr [2]] [scr [1]].GetBuilding();
						}else {
							visit_ = null;
						}
						script_.RemoveElementAt(0);
						break;
					case   51:
						StandupSeat();
						script_.RemoveElementAt(0);
						break;
					default:
						// An unknown opcode leaves the head in place and returns true.
						return	true;
					}
				} catch (System.Exception e) {
					if (Config.PRINT) {
						// Example: a head command {12, -1, 5} is logged as "script=12,-1,5".
						string	log = string.Empty;
						if (script_.elementCount > 0) {
							int[]	scr = (int[])script_.elementData[0];
							for (int i = 0;i < scr.Length;i++) {
								if (i != 0) {
									log += ",";
								}
								log += scr[i];
							}
						}
						Log.Info("script=" + log, null);
					}
					throw	e;
				} finally {
					insertScriptIndex_ = -1;
				}
			}
			// Reached only when the command list is empty.
			return	true;
		}
	}
}
