using System;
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

		private const string SHOP_ISSUE = "Human: customers and staff go through the shop";

		/// <summary>
		/// Cook time in frames of a cook whose cooking matches the recipe's difficulty rank, and
		/// its limits.
		/// </summary>
		private const int COOK_TIME_BASE = 20;
		private const int COOK_TIME_MIN  = 10;
		private const int COOK_TIME_MAX  = 40;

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

		public void SetVisitNode(int node) {
			visitNode_ = node;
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

		public bool ArriveQueue() {
			throw new NotImplementedException(SHOP_ISSUE);
		}

		public void ReturnQueue(bool force) {
			throw new NotImplementedException(SHOP_ISSUE);
		}

		//--------------------------------------------------
		// 店の出入り
		//--------------------------------------------------
		public void ShopIn(Building building) {
			throw new NotImplementedException(SHOP_ISSUE);
		}

		public void ShopOut() {
			throw new NotImplementedException(SHOP_ISSUE);
		}

		public void ShopOut(bool walk) {
			throw new NotImplementedException(SHOP_ISSUE);
		}

		public Building SelectSeat() {
			int[] cell = apdat_.map_.GetCellLocation((int)x_, (int)y_);
			return SelectSeat(apdat_.map_.GetRouteMap(cell[0], cell[1]));
		}

		public Building SelectSeat(RouteNode[][] route) {
			throw new NotImplementedException(SHOP_ISSUE);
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
		/// cooking (status 1) matches the recipe's rank, one frame less for every 25 of
		/// Recipe.GetCookSpeedDifference above it and one more for every 25 below, within
		/// COOK_TIME_MIN to COOK_TIME_MAX.
		/// </summary>
		public void SetCookSpeed(Recipe recipe) {
			data.Character chara = GetCharacter();
			int difference = recipe.GetCookSpeedDifference(chara.status_[1]);
			cookTime_ = AppData.Clamp(COOK_TIME_BASE - difference / 25, COOK_TIME_MIN, COOK_TIME_MAX);
		}

		/// <summary>
		/// Whether lane has room for a dish at its drop point, 6 before its middle (as the provide
		/// command puts it there).
		/// </summary>
		public bool CheckLockPushLane(Lane lane) {
			return CheckLockPushLane(lane.chain_, lane.index_, AppData.ClampMin(lane.GetLength() / 2 - 6, 0));
		}

		public void SetMakeSushi() {
			throw new NotImplementedException(SHOP_ISSUE);
		}

		public void PayCookCharge(Recipe recipe, bool pay) {
			throw new NotImplementedException(SHOP_ISSUE);
		}

		//--------------------------------------------------
		// 満足度・食欲・売上
		//--------------------------------------------------
		/// <summary>
		/// The shop takes value, counted in report column report (AppData.AddMoney).
		/// </summary>
		public void AddMoney(int value, int report) {
			apdat_.AddMoney(value, report);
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
