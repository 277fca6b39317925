using main;
using kairo.unity.util;

namespace game {

	public partial class Human {

		/// <summary>
		/// The facings by how they look on the isometric screen: DIR_UP faces up-right, DIR_RIGHT
		/// down-right, DIR_DOWN down-left and DIR_LEFT up-left.
		/// </summary>
		public static class DIR {
			public const int UPPER_RIGHT = DIR_UP;
			public const int RIGHT       = DIR_RIGHT;
			public const int LOWER_LEFT  = DIR_DOWN;
			public const int LEFT        = DIR_LEFT;
		}

		/// <summary>
		/// Frames of one cooking step (a dish takes twelve) of a cook whose cooking matches the
		/// recipe's difficulty rank, and its limits.
		/// </summary>
		private const int COOK_TIME_BASE = 5;
		private const int COOK_TIME_MIN  = 2;
		private const int COOK_TIME_MAX  = 10;

		//--------------------------------------------------
		// 状態
		//--------------------------------------------------
		public bool Check(int flag) {
			return BitUtil.Check(flag_, flag);
		}

		/// <summary>
		/// Height at which the figure stands above the ground (h_): a cook on a raised kitchen, or
		/// a figure lifted by the player.
		/// </summary>
		public int GetHeight() {
			return h_;
		}

		public float GetMoveSpeed() {
			return BASE_SPEED;
		}

		/// <summary>
		/// Shows balloon no for time frames.
		/// </summary>
		public void SetFukidashi(int no, int time) {
			SetFukidashi(no, time, 0);
		}

		/// <summary>
		/// Shows balloon no for time frames after delay frames. A running balloon gives way only
		/// to one of higher priority (AppData.CheckFukidashiPriority); an ended one always does.
		/// </summary>
		public void SetFukidashi(int no, int time, int delay) {
			if (fukidashiNo_ != -1 && fukidashiTime_ >= fukidashiTimeMax_) {
				fukidashiNo_ = -1;
			}
			if (!apdat_.CheckFukidashiPriority(no, fukidashiNo_)) {
				return;
			}
			fukidashiNo_      = no;
			fukidashiTimeMax_ = time;
			fukidashiTime_    = 0;
			fukidashiDelay_   = delay;
		}

		/// <summary>
		/// Stands the figure on node (its id, GetNodeList()[node]) of the building it visits
		/// (visit_), facing the node's direction; a worker made at a building is put in place so.
		/// Without a visit or such a node it only records the node.
		/// </summary>
		public void SetVisitNode(int node) {
			visitNode_ = node;
			int[] nd = visit_ == null ? null : visit_.GetNode(node);
			if (nd == null) {
				return;
			}
			int[] pos = visit_.GetNodePosition(node);
			SetPosition(pos[0], pos[1], nd[4]);
		}

		//--------------------------------------------------
		// キュー
		//--------------------------------------------------
		/// <summary>
		/// Leaves no queue: type, cell, model, index and nodes all back to none.
		/// </summary>
		public void ClearQueue() {
			queueType_      = -1;
			queueXi_        = -1;
			queueYi_        = -1;
			queueModelId_   = -1;
			queueDirection_ = 0;
			queueIndex_     = -1;
			queueBaseNode_  = -1;
			queueThisNode_  = -1;
		}

		/// <summary>
		/// The last index taken in the queue of type queueType at cell (xi, yi) by humans of type
		/// humanType, -1 when it is empty.
		/// </summary>
		public int GetLastQueueIndex(int xi, int yi, int humanType, int queueType) {
			return apdat_.GetLastQueueIndex(xi, yi, humanType, queueType);
		}

		/// <summary>
		/// Queues a SET_QUEUE command with no wait limit (-1).
		/// </summary>
		public void AddCommandSetQueue(int type, int xi, int yi, int offset) {
			AddCommandSetQueue(type, xi, yi, offset, -1);
		}

		/// <summary>
		/// The head of the queue reaches the building it waits for (mapchips_[queueYi_][queueXi_]).
		/// A seat (model type 3) is taken at once: the figure claims it, leaves the queue, walks to
		/// the chair and sits facing the counter. Any other building is entered by a free base node
		/// (node type 0, the one nearest), whose index in that list stays in queueBaseNode_ while
		/// the figure is served, so the next in line waits: at the register (model 13) it is
		/// received (SCR_RECEIPT) or pays (SCR_REGI, the quick pace without plates), and at a
		/// waiting bench or a facility it visits (STATE_VISIT, with VisitAction). False while no
		/// base node is free.
		/// </summary>
		public bool ArriveQueue() {
			Building building = apdat_.map_.mapchips_[queueYi_][queueXi_].GetBuilding();
			if (building.model_.type_ == 3) {
				SitSeat(building);
				return true;
			}
			int index = GetFreeBaseNode(building);
			if (index == -1) {
				return false;
			}
			int[] node = building.GetNodeList(0)[index];
			queueBaseNode_ = index;
			int[] pos = building.GetNodePosition(node[0]);
			AddCommandMove(pos[0], pos[1]);
			AddCommandRotate(node[4]);
			if (building.model_.id_ == 13) {
				if (queueType_ == QUEUETYPE_RECEPTION) {
					AddCommandReceipt();
				} else {
					AddCommandRegi(plates_.elementCount == 0 ? 2 : GetEatPace());
				}
			} else {
				visit_ = building;
				visitNode_ = node[0];
				AddCommandState(STATE_VISIT);
			}
			return true;
		}

		/// <summary>
		/// Claims the seat, leaves the queue and sits on its chair (the model's chair offset from
		/// the seat's cell, or the cell's centre) facing the counter.
		/// </summary>
		private void SitSeat(Building seat) {
			seat_ = seat;
			visit_ = seat;
			seat.human_ = this;
			ClearQueue();
			int[] pos = seat.mapchip_.GetCenter();
			int[] offset = seat.GetChairOffset();
			if (offset != null) {
				pos[0] = seat.mapchip_.drawX_ + offset[0];
				pos[1] = seat.mapchip_.drawY_ + offset[1];
			}
			MoveStart(pos[0], pos[1], 0, false, 0);
			if (seat.GetCounterDirect() != -1) {
				AddCommandRotate(seat.GetCounterDirect());
			}
			AddCommandState(STATE_SEAT);
		}

		/// <summary>
		/// The index in the building's base nodes (node type 0) of the free one nearest this
		/// figure, -1 when every one serves another figure queued at the building.
		/// </summary>
		private int GetFreeBaseNode(Building building) {
			int[][] nodes = building.GetNodeList(0);
			if (arriveQueue_tmp.Length < nodes.Length) {
				arriveQueue_tmp = new bool[nodes.Length];
				arriveQueue_list = new int[nodes.Length];
			}
			bool[] taken = arriveQueue_tmp;
			AppData.ArrayInit(taken, false);
			FastVector humans = apdat_.humans_[type_];
			for (int i = 0; i < humans.elementCount; i++) {
				Human another = (Human)humans.elementData[i];
				if (another == this || another.queueBaseNode_ < 0 || another.queueBaseNode_ >= nodes.Length) {
					continue;
				}
				MapChip amc = apdat_.map_.mapchips_[another.queueYi_][another.queueXi_];
				if (amc != null && amc.GetBuilding() == building) {
					taken[another.queueBaseNode_] = true;
				}
			}
			int free = 0;
			for (int i = 0; i < nodes.Length; i++) {
				if (!taken[i]) {
					arriveQueue_list[free++] = i;
				}
			}
			int selected = -1;
			int nearest = int.MaxValue;
			for (int i = 0; i < free; i++) {
				int[] pos = building.GetNodePosition(nodes[arriveQueue_list[i]][0]);
				int dx = pos[0] - (int)x_;
				int dy = pos[1] - (int)y_;
				if (dx * dx + dy * dy < nearest) {
					nearest = dx * dx + dy * dy;
					selected = arriveQueue_list[i];
				}
			}
			return selected;
		}

		/// <summary>
		/// Gives up the queue (its building went, or the register closed; force when patience ran
		/// out, with balloon 8). A customer who left its seat for a facility (FLAG_TEMPLEFT) goes
		/// back to the seat unless forced; any other leaves the shop.
		/// </summary>
		public void ReturnQueue(bool force) {
			ClearQueue();
			if (!force && Check(FLAG_TEMPLEFT) && seat_ != null && apdat_.map_.buildings_.IndexOf(seat_) != -1) {
				ClearScript();
				visit_ = seat_;
				SetQueue(0, seat_.mapchip_.xi_, seat_.mapchip_.yi_, 0);
				return;
			}
			if (force) {
				SetFukidashi(8, 20);
			}
			ReturnExit();
		}

		//--------------------------------------------------
		// 店の出入り
		//--------------------------------------------------
		/// <summary>
		/// A worker comes in to work at building (its workshop, register or trial room): it
		/// appears on the building's first worker node (node type 1, else type 0; in a trial room
		/// the first one no other worker stands on), raised to the model's height, and after the
		/// SCR_SHOPIN wait it works there (STATE_TRIAL in the trial room, else STATE_WORKSHOP).
		/// </summary>
		public void ShopIn(Building building) {
			ClearScript();
			flag_ = BitUtil.Off(flag_, FLAG_EXIT);
			visit_ = building;
			h_ = building.model_.height_;
			int[][] nodes = building.GetNodeList(1);
			if (nodes.Length == 0) {
				nodes = building.GetNodeList(0);
			}
			if (nodes.Length > 0) {
				int[] node = nodes[0];
				for (int i = 0; i < nodes.Length && building == trialRoom_; i++) {
					if (SearchWorkerOnNode(building, nodes[i][0]) == null) {
						node = nodes[i];
						break;
					}
				}
				SetVisitNode(node[0]);
			} else {
				SetPosition(building.mapchip_.GetCenter(), dir_);
			}
			ChangeState(STATE_NORMAL);
			AddCommandShopIn();
			AddCommandState(building == trialRoom_ ? STATE_TRIAL : STATE_WORKSHOP);
		}

		private Human SearchWorkerOnNode(Building building, int node) {
			for (int i = 0; i < apdat_.humans_[TYPE_WORKER].elementCount; i++) {
				Human another = (Human)apdat_.humans_[TYPE_WORKER].elementData[i];
				if (another != this && another.visit_ == building && another.visitNode_ == node && another.state_ != STATE_HIDE) {
					return another;
				}
			}
			return null;
		}

		public void ShopOut() {
			ShopOut(true);
		}

		/// <summary>
		/// A worker goes off duty: after the SCR_SHOPOUT wait (which restores its power) it is
		/// hidden (STATE_HIDE) with FLAG_EXIT set. Without now (SCR_SHOPOUT_START, at closing) a
		/// cashier stays; GameForm sends it home once no customer is inside.
		/// </summary>
		public void ShopOut(bool now) {
			if (!now && workType_ == WORKTYPE_REGI) {
				return;
			}
			ClearScript();
			visit_ = null;
			flag_ |= FLAG_EXIT;
			ChangeState(STATE_NORMAL);
			AddCommandShopOut();
			AddCommandState(STATE_HIDE);
		}

		public Building SelectSeat() {
			int[] cell = apdat_.map_.GetCellLocation((int)x_, (int)y_);
			return SelectSeat(apdat_.map_.GetRouteMap(cell[0], cell[1]));
		}

		/// <summary>
		/// The nearest seat on route (a finished counter lane, Building.CheckSeat) that no other
		/// customer sits at, walks to or waits for; null when there is none. It is not claimed here.
		/// </summary>
		public Building SelectSeat(RouteNode[][] route) {
			MapChip[] seats = apdat_.AdjustLinkedBuildings(apdat_.BuildingFastVectorToArray(apdat_.map_.modelTypeTable_[3]), route, false);
			for (int i = 0; i < seats.Length; i++) {
				Building seat = seats[i].GetBuilding();
				if (seat == null || !seat.CheckSeat() || CheckSeatTaken(seat)) {
					continue;
				}
				return seat;
			}
			return null;
		}

		private bool CheckSeatTaken(Building seat) {
			FastVector customers = apdat_.humans_[TYPE_CUSTOMER];
			for (int i = 0; i < customers.elementCount; i++) {
				Human another = (Human)customers.elementData[i];
				if (another != this && (another.seat_ == seat || another.visit_ == seat)) {
					return true;
				}
			}
			return false;
		}

		//--------------------------------------------------
		// 調理
		//--------------------------------------------------
		/// <summary>
		/// The lane the workshop faces, which this cook puts the sushi on; null without a
		/// workshop or when no lane lies in front of it.
		/// </summary>
		public Lane GetProvideLane() {
			Building shop = workshop_;
			if (shop == null || shop.mapchip_ == null) {
				return null;
			}
			int dir = shop.GetRotateDirect();
			int xi = shop.mapchip_.xi_ + AppData.DIRECT1[dir][0];
			int yi = shop.mapchip_.yi_ + AppData.DIRECT1[dir][1];
			if (!apdat_.map_.CheckDataRange(xi, yi)) {
				return null;
			}
			MapChip mc = apdat_.map_.mapchips_[yi][xi];
			if (mc == null || mc.GetModelType() != 3 || mc.GetBuilding() == null) {
				return null;
			}
			return mc.GetBuilding().lane_;
		}

		/// <summary>
		/// Frames of one cooking step (cookTime_) for recipe: COOK_TIME_BASE when the cook's
		/// cooking (status 1) matches the recipe's rank, one frame less for every half rank
		/// (Recipe.GetCookSpeedDifference counts 100 a rank) above it and one more for every half
		/// rank below, within COOK_TIME_MIN to COOK_TIME_MAX.
		/// </summary>
		public void SetCookSpeed(Recipe recipe) {
			data.Character chara = GetCharacter();
			int difference = recipe.GetCookSpeedDifference(chara.status_[1]);
			cookTime_ = AppData.Clamp(COOK_TIME_BASE - difference / 50, COOK_TIME_MIN, COOK_TIME_MAX);
		}

		/// <summary>
		/// Whether lane has room for a dish at its drop point, 6 before its middle (as the provide
		/// command puts it there).
		/// </summary>
		public bool CheckLockPushLane(Lane lane) {
			return CheckLockPushLane(lane.chain_, lane.index_, AppData.ClampMin(lane.GetLength() / 2 - 6, 0));
		}

		/// <summary>
		/// Chooses what the cook makes next (makeRecipe_, null with no recipe): a recipe of the
		/// menu (recipes_) with the fewest dishes on the lane chain it feeds and in its workshop,
		/// one at random among equals, as many as the workshop's empty slots (makeRecipeNum_).
		/// </summary>
		public void SetMakeSushi() {
			makeRecipe_ = null;
			makeRecipeNum_ = 0;
			Building shop = visit_ != null ? visit_ : workshop_;
			if (shop == null || shop.sushi_ == null) {
				return;
			}
			int num = 0;
			for (int i = 0; i < apdat_.recipes_.Length; i++) {
				num += apdat_.recipes_[i].elementCount;
			}
			if (num == 0) {
				return;
			}
			if (setMake_RecipeBuf_ == null || setMake_RecipeBuf_.Length < num) {
				setMake_RecipeBuf_ = new Recipe[num];
				setMake_RecipeData_ = java.util.JTool.MakeArray<int[][]>(num, 1);
			}
			Lane lane = GetProvideLane();
			Lane[] chain = lane == null ? new Lane[0] : apdat_.map_.laneChains_[lane.chain_];
			int n = 0;
			int fewest = int.MaxValue;
			for (int i = 0; i < apdat_.recipes_.Length; i++) {
				for (int j = 0; j < apdat_.recipes_[i].elementCount; j++) {
					Recipe recipe = (Recipe)apdat_.recipes_[i].elementData[j];
					int dishes = 0;
					for (int k = 0; k < chain.Length; k++) {
						for (int m = 0; m < chain[k].sushi_.elementCount; m++) {
							if (((Sushi)chain[k].sushi_.elementData[m]).recipe_ == recipe) {
								dishes++;
							}
						}
					}
					for (int k = 0; k < shop.sushi_.Length; k++) {
						if (shop.sushi_[k] != null && shop.sushi_[k].recipe_ == recipe) {
							dishes++;
						}
					}
					setMake_RecipeBuf_[n] = recipe;
					setMake_RecipeData_[n][0] = dishes;
					fewest = AppData.Min(fewest, dishes);
					n++;
				}
			}
			int equals = 0;
			for (int i = 0; i < n; i++) {
				if (setMake_RecipeData_[i][0] == fewest) {
					equals++;
				}
			}
			int select = AppData.Random(equals);
			for (int i = 0; i < n; i++) {
				if (setMake_RecipeData_[i][0] == fewest && select-- == 0) {
					makeRecipe_ = setMake_RecipeBuf_[i];
					break;
				}
			}
			makeRecipeNum_ = shop.sushi_.Length - shop.GetMakedSushi();
		}

		/// <summary>
		/// The customer is charged the price of the recipe it ate: it comes off its purse (money_)
		/// and onto the bill it pays at the register (price_), or with pay into the shop at once.
		/// The recipe's takings (INFO_PROFIT, INFO_TOTAL_PROFIT) and the latest meal record of it
		/// without a price take the price too.
		/// </summary>
		public void PayCookCharge(Recipe recipe, bool pay) {
			int price = recipe.GetPrice();
			money_ = AppData.ClampMin(money_ - price, 0);
			if (pay) {
				apdat_.AddMoney(price, 0);
			} else {
				price_ = AppData.ClampMin(price_, 0) + price;
			}
			recipe.info_[Recipe.INFO_PROFIT] += price;
			recipe.info_[Recipe.INFO_TOTAL_PROFIT] += price;
			for (int i = history_.elementCount - 1; i >= 0; i--) {
				EatRecord record = (EatRecord)history_.elementData[i];
				if (record.recipe_ == recipe && record.price_ == -1) {
					record.price_ = price;
					break;
				}
			}
		}

		//--------------------------------------------------
		// 満足度・食欲・売上
		//--------------------------------------------------
		/// <summary>
		/// The shop takes value, counted in report column report (AppData.AddMoney). A sale
		/// (report 0, a customer's bill at the register) also counts in the season's takings and
		/// customers (save ints 48 and 49, which the season's end reports).
		/// </summary>
		public void AddMoney(int value, int report) {
			apdat_.AddMoney(value, report);
			if (report == 0) {
				apdat_.save_.ints[48] += value;
				apdat_.save_.ints[49]++;
			}
		}

		/// <summary>
		/// Adds value to this visit's satisfaction and to the character's estimation, half as
		/// much again for a special visit. The figure shows the rise step by step (Human.3) from
		/// the estimation it had, and the character's estimation starts over once it reaches its
		/// maximum.
		/// </summary>
		public void AddSatisfaction(int value, bool special) {
			if (special) {
				value = value * 150 / POWER_WAIT_MAX;
			}
			data.Character chara = GetCharacter();
			if (addSatisfactionValue_ == 0) {
				estimation_    = chara.estimation_;
				estimationMax_ = chara.GetEstimationMax();
			}
			addSatisfactionValue_ += value;
			addSatisfactionFrame_ = 1;
			chara.estimation_ = AppData.ClampMin(chara.estimation_ + value, 0);
			if (chara.estimation_ >= chara.GetEstimationMax()) {
				chara.estimation_ = 0;
			}
		}

		/// <summary>
		/// Satisfaction of eating recipe: its quality rank scaled by the character's affinity
		/// bonus (Recipe.GetAffinityBonus, in percent), at least 1. It is written to the latest
		/// eat record of the recipe that has none yet.
		/// </summary>
		public void AddSatisfaction(Recipe recipe, bool special) {
			if (recipe == null) {
				return;
			}
			data.Character chara = GetCharacter();
			int value = AppData.ClampMin(recipe.qualityRank_ * recipe.GetAffinityBonus(chara) / POWER_WAIT_MAX, 1);
			for (int i = history_.elementCount - 1; i >= 0; i--) {
				EatRecord record = (EatRecord)history_.elementData[i];
				if (record.recipe_ == recipe && record.satisfaction_ == -1) {
					record.satisfaction_ = value;
					break;
				}
			}
			AddSatisfaction(value, special);
		}

		/// <summary>
		/// Rolls whether eating recipe is special, by the character's affinity rank with it: from
		/// specialSatisfaction_RATIO percent, or specialSatisfaction_ORDER_RATIO for a dish this
		/// figure ordered.
		/// </summary>
		public bool SpecialSatisfaction(Recipe recipe) {
			data.Character chara = GetCharacter();
			int[] ratio = specialSatisfaction_RATIO;
			if (sushi_ != null && sushi_.recipe_ == recipe && sushi_.order_ == this) {
				ratio = specialSatisfaction_ORDER_RATIO;
			}
			int rank = recipe.GetAffinityRank(chara);
			special_ = AppData.Random(POWER_WAIT_MAX) < ratio[AppData.ClampMax(rank, ratio.Length - 1)];
			return special_;
		}

		/// <summary>
		/// Adds value to the character's appetite points, half as much again for a special visit,
		/// shown step by step (Human.3) like satisfaction. The points start over once they reach
		/// their maximum.
		/// </summary>
		public void AddAppetite(int value, bool special) {
			if (special) {
				value = value * 150 / POWER_WAIT_MAX;
			}
			data.Character chara = GetCharacter();
			if (addAppetiteValue_ == 0) {
				appetitePoints_ = chara.appetitePoints_;
				appetiteMax_    = chara.GetAppetitePointMax();
			}
			addAppetiteValue_ += value;
			addAppetiteFrame_ = 1;
			chara.appetitePoints_ = AppData.ClampMin(chara.appetitePoints_ + value, 0);
			if (chara.appetitePoints_ >= chara.GetAppetitePointMax()) {
				chara.appetitePoints_ = 0;
			}
		}

		/// <summary>
		/// Adds recipe to the meal history; its price and satisfaction are filled in when they
		/// are known (-1 until then).
		/// </summary>
		public void AddRecord(Recipe recipe) {
			EatRecord record = new EatRecord();
			record.recipe_ = recipe;
			record.plate_  = recipe.plate_;
			history_.AddElement(record);
		}

		//--------------------------------------------------
		// 破棄
		//--------------------------------------------------
		/// <summary>
		/// Lets go of everything the figure holds once it has left the lists (AppData.RemoveHuman).
		/// </summary>
		public void Dispose() {
			if (script_ != null) {
				script_.RemoveAllElements();
			}
			if (plates_ != null) {
				plates_.RemoveAllElements();
			}
			if (history_ != null) {
				history_.RemoveAllElements();
			}
			visit_     = null;
			seat_      = null;
			workshop_  = null;
			trialRoom_ = null;
			sushi_     = null;
			eat_       = null;
			eatn_      = null;
			makeRecipe_ = null;
			order_     = null;
		}
	}
}
