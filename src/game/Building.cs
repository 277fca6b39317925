/*
 * Models one placed map object tied to the shared AppData map. It counts down construction,
 * advances timed fukidashi bubbles and tasks each Update, scores comfort from nearby chips, spawns
 * or detaches a worker Human, and saves or loads its state. SetModelId picks the model and resets
 * per-model state. BuildEnd then registers the footprint chips, and DestructEnd undoes that before
 * calling Dispose. Deserialize reads fields in exactly the order Serialize writes them and leaves
 * a human index in a buffer for DeserializeFinal to resolve. Several helpers return static scratch
 * arrays that the next call to the same helper overwrites.
 */
using kairo.unity.util;
using main;
using data;

namespace game {
	public class Building {
		/// <summary>
		/// Static and shared by every Building; Update adds one each time any building's non-draw
		/// bubble expires.
		/// </summary>
		public static int fukidashiCount_ = 0;

		/// <summary>
		/// Range passed to GetAroundRect by UpdateComfortable; it yields a band two chips deep
		/// around the footprint.
		/// </summary>
		public const int AROUND_RANGE     = 2;
		public const int FUKIDASHI_HEIGHT = 30;

		public const int BAR_ARG_FOOD  = 0;
		public const int BAR_ARG_FULL  = 1;
		public const int BAR_ARG_ERASE = 2;
		public const int BAR_ARG_END   = 3;

		/// <summary>
		/// Indices into each int[] held in task_. Update reads TASK_TIME and ENT_TASK_ADD, and the
		/// task built in Update starts as {0, -1, -1, 1}: time 0 and step +1.
		/// </summary>
		public const int TASK_TIME    = 0;
		public const int TASK_ENDTIME = 1;
		public const int TASK_NODE    = 2;
		public const int ENT_TASK_ADD = 3;

		/// <summary>
		/// Fetched lazily, either by the first constructed Building or by the first static
		/// GetAroundRect call, and shared by all instances.
		/// </summary>
		private static AppData apdat_;
		private static ChipModel[] chipModels_;

		public ChipModel model_;
		public int frame_;

		/// <summary>
		/// Counts Update calls left until construction ends; while it is positive, GetHeight
		/// returns 0, CheckEnable is false and UpdateComfortable stops at the base value.
		/// </summary>
		public int buildWait_;
		public int buildMaxWait_;

		public MapChip mapchip_;
		/// <summary>
		/// Footprint grid as [height][width]. Deserialize fills mapchips_[0][0] as the
		/// lowest-coordinate corner and sets mapchip_ to the highest corner, and BuildEnd walks
		/// back from mapchip_.
		/// </summary>
		public MapChip[][] mapchips_;

		public Human human_;

		public bool tmp_;
		public bool tmp2_;

		/// <summary>
		/// Guards invalidBuildings_ so this building is queued at most once for a comfort
		/// recompute; UpdateAroundInfluence clears it.
		/// </summary>
		public bool invalidAroundInfluence_;

		public int cookDist_;
		public int kitchenComfortable_;

		public int chairLevel_;

		public int pattern_;

		public int fukidashiTime_;
		public int fukidashiTimeMax_;
		public int fukidashiNo_;

		public int drawFukidashiTime_;
		public int drawFukidashiTimeMax_;
		public int drawFukidashiNo_;

		/// <summary>
		/// One row per node of the current model; BuildEnd allocates one empty row per node.
		/// </summary>
		public int[][] nodeArgs_;

		/// <summary>
		/// Created by AddTask on first use; Deserialize leaves it null when the saved count is 0.
		/// </summary>
		public FastVector task_;

		public Lane lane_;
		/// <summary>
		/// Slots for type-4 models, sized from model.data_[0]; a null entry is an empty slot, which
		/// is how GetMakedSushi counts.
		/// </summary>
		public Sushi[] sushi_;

		/// <summary>
		/// Allocated only when CheckUse holds, as 8 entries set to 2; UpdateComfortable overwrites
		/// them from the model's affinities.
		/// </summary>
		public int[] affinities_;

		public int comfortable_;

		/// <summary>
		/// Filled by ResetWaterTank as rows of 4, writing indices 0 to 2. It is not written by
		/// Serialize and is rebuilt after load.
		/// </summary>
		public int[][] waterTankFish_;

		/// <summary>
		/// Cache of GetCounterInfo; SetModelId sets it to null so the next query recomputes it.
		/// </summary>
		private int[] counterInfo_;

		/// <summary>
		/// Init(0, 0) binds to chip (0, 0) when a map already exists.
		/// </summary>
		public Building() {
			Init(0, 0);
		}

		public Building(int xi, int yi) {
			Init(xi, yi);
		}

		/// <summary>
		/// Fetches the singleton the first time it runs. It returns early without a map or with -1
		/// coordinates, which leaves mapchip_ and nodeArgs_ null.
		/// </summary>
		private void Init(int xi, int yi) {
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
				chipModels_ = apdat_.chipModels_;
			}

			if (apdat_.map_ == null || xi == -1 || yi == -1) {
				return;
			}

			mapchip_ = apdat_.map_.mapchips_[yi][xi];
			// Starts as a one-chip grid; Deserialize replaces it with the full footprint.
			mapchips_ = new MapChip[][]{ new MapChip[]{ mapchip_ } };

			nodeArgs_ = new int[0][];
		}

		/// <summary>
		/// Per-frame step run in this order: construction countdown, bubble timer, tasks, then
		/// per-model work. It returns true only on the call where construction finishes, so the
		/// caller can refresh.
		/// </summary>
		public bool Update(Human[] humans, int humanMax) {
			//----
			// 建物建作業チェック

			bool isRefresh = false;
			// When the countdown reaches 0, the building finishes, shows draw bubble 3 for 20, and
			// fires event 195 once if the model has flag 512.
			if (buildWait_ > 0) {
				buildWait_--;

				// 工事完了チェック
				if (buildWait_ == 0) {
					BuildEnd();

					isRefresh = true;

					SetFukidashi(3, 20, true);

					if (!apdat_.CheckAlreadyEvent(195) && model_.Check(512)) {
						apdat_.ExecEvent(195, model_.name_, (int[])null);
					}
				}

				// uics_キャッシュを更新
				apdat_.map_.UpdateBuildingList(this);
			}

			//----
			// ふきだし更新

			if (fukidashiNo_ != -1) {
				// Post-increment compares the old value, so a bubble set to max 20 survives 21
				// calls: it expires when the old time is 20. Only this timer advances here, not
				// the draw timer.
				if (this.fukidashiTime_++ >= this.fukidashiTimeMax_) {
					this.fukidashiNo_ = -1;
					fukidashiCount_++;

					// uics_キャッシュを更新
					apdat_.map_.UpdateBuildingList(this);
				}
			}

			//----
			// タスクリスト更新

			if (task_ != null && task_.elementCount > 0) {
				// Walks backwards so RemoveElementAt(i) does not skip the next task.
				for (int i = (task_.elementCount - 1); i >= 0; i--) {
					int[] task = (int[])task_.elementData[i];

					// For model 18, each task's time moves by its step, clamped to 0..40. At 40
					// the step flips to -1, and at 0 the task is removed. A fresh task {0,-1,-1,1}
					// climbs to 40 over 40 calls, then falls and is removed 40 calls later unless
					// it is re-armed below.
					if (model_.id_ == 18) {
						task[TASK_TIME] = AppData.Clamp(task[TASK_TIME] + task[ENT_TASK_ADD], 0, 40);
						if (task[TASK_TIME] >= 40) {
							task[ENT_TASK_ADD] = -1;
						}

						if (task[TASK_TIME] <= 0) {
							task_.RemoveElementAt(i);
						}
					}
				}
			}

			//---------
			// モデル別処理

			if (model_.id_ == 18) {
				bool on = false;

				// The proximity check runs only when save_.ints[26] is 1 or 2; other values do
				// nothing here.
				switch (apdat_.save_.ints[26]) {
				case 1:
				case 2:
					// Pixel point derived from the chip coordinates; for xi=3, yi=1, cx = 90-30+60
					// = 120 and cy = 15+45+15 = 75.
					int cx = mapchip_.xi_ * 30 - mapchip_.yi_ * 30 + 30 * 2;
					int cy = mapchip_.yi_ * 15 + mapchip_.xi_ * 15 + 15;

					// Stops at the first human found on a watched cell.
					for (int i = 0; i < humanMax && !on; i++) {
						Human human = humans[i];

						// Squared distance in long avoids both a square root and int overflow;
						// humans further than 80 pixels are skipped.
						long dx = cx - (long)human.x_;
						long dy = cy - (long)human.y_;
						long range = dx * dx + dy * dy;

						if (range > 80 * 80) {
							continue;
						}

						int[] point =
							apdat_.map_.GetCellLocation((int)human.x_, (int)human.y_);

						// Frame 0 watches cells with x in {xi, xi+1} and y in {yi, yi-1}; any
						// other frame watches y in {yi, yi+1} and x in {xi, xi-1}.
						if (frame_ == 0) {
							if (mapchip_.xi_ == point[0] || mapchip_.xi_ + 1 == point[0]) {
								if (mapchip_.yi_ == point[1] || mapchip_.yi_ - 1 == point[1]) {
									on = true;
								}
							}
						} else {
							if (mapchip_.yi_ == point[1] || mapchip_.yi_ + 1 == point[1]) {
								if (mapchip_.xi_ == point[0] || mapchip_.xi_ - 1 == point[0]) {
									on = true;
								}
							}
						}
					}

					if (on) {

						// Reuses the first task and creates one only when the list is empty, so at
						// most one task is added here.
						int[] task = null;
						if (this.task_ != null && task_.elementCount > 0) {
							task = (int[])this.task_.elementData[0];
						}
						if (task == null) {
							task = AddTask(new int[]{ 0, -1, -1, 1 });
						}

						// Re-arms the step to +1 only once time is below 5. A task falling from 40
						// keeps falling until then, and is then pushed up again while someone is
						// still near.
						if (task[TASK_TIME] < 5) {
							task[ENT_TASK_ADD] = 1;
						}
					}

					break;
				}
			} else if (model_.id_ == 21 && frame_ != 0) {
				// Model 21 with a nonzero frame alternates frames: loopCounter 0-7 gives 1, 8-15
				// gives 2, and so on.
				int frame = 1 + (apdat_.frmGame_.loopCounter_ / 8) % 2;
				if (frame_ != frame) {
					SetFrame(frame);
				}
			}

			return isRefresh;
		}

		/// <summary>
		/// Keeps the current frame.
		/// </summary>
		public void SetModelId(int id) {
			SetModelId(id, frame_);
		}

		/// <summary>
		/// An id of -1 selects no model. When both model and frame are unchanged it returns at
		/// once. Otherwise it clears both bubbles, the lane, the counter cache and affinities, then
		/// builds a Lane for type 3 or sushi slots for type 4.
		/// </summary>
		public void SetModelId(int id, int frame) {
			ChipModel model;
			if (id == -1) {
				model = null;
			} else {
				model = apdat_.chipModels_[id];
			}

			if (model == this.model_ && frame == this.frame_) {
				return;
			}

			this.model_ = model;
			frame_ = frame;

			fukidashiNo_ = -1;
			drawFukidashiNo_ = -1;

			lane_ = null;

			counterInfo_ = null;

			affinities_ = null;
			if (CheckUse()) {
				affinities_ = new int[8];
				for (int i = 0; i < affinities_.Length; i++) {
					affinities_[i] = 2;
				}
			}

			if (this.model_.type_ == 3) {
				lane_ = new Lane(this, frame);
			}

			if (this.model_.type_ == 4) {
				sushi_ = new Sushi[this.model_.data_[0]];
			}

			// キャラ向きを変更
			model = apdat_.ConvertRotateModel(model);

			// uics_キャッシュを更新
			apdat_.map_.UpdateBuildingList(this);

			//---------------
			// オフスクリーンを更新

			if (!apdat_.map_.loading_ && apdat_.map_.update_) {
				apdat_.frmGame_.ResetOffscreen();
			}
		}

		public void SetFrame(int frame) {
			// Only models with flag 2 force an offscreen reset, and only on a real frame change.
			if (this.frame_ != frame && Check(2)) {
				apdat_.frmGame_.ResetOffscreen();
			}

			this.frame_ = frame;
		}

		public void BuildEnd() {
			BuildEnd(false);
		}

		/// <summary>
		/// Clears buildWait_ even when there is no model. skip is passed to BuildEnd on each
		/// existing footprint chip.
		/// </summary>
		public void BuildEnd(bool skip) {
			MapChip[][] mapchips = apdat_.map_.mapchips_;
			ChipModel model = this.model_;

			buildWait_ = 0;

			if (model == null) {
				return;
			}

			// ChangeTree may change frame_, so it runs before the footprint size is read below.
			ChangeTree();

			//---------------
			// 料理人

			int[][] list = new int[][]{
					new int[]{58, -1, 0},
					new int[]{17, -1, 0},
					new int[]{13, 2, 1}};
			int index = -1;
			for (int i = 0; i < list.Length; i++) {
				if (list[i][0] == model.id_) {
					index = i;
					break;
				}
			}

			if (model.id_ == 13 || model.type_ == 4) {
				int idc = list[index][1];
				if (idc == -1) {
					// Starts from characters_[6] and keeps the staff member with the highest
					// status_[1]+status_[3]. It skips those whose Human is in trial mode, already
					// has a workshop, or has state other than 1; staff with no Human stay
					// eligible. Strict < keeps the first on ties, so levels 5, 7, 7 pick the first
					// 7.
					Character staff = apdat_.characters_[6];
					int staffmaxlevel = 0;
					for (int i = 0; i < apdat_.staves_.elementCount; i++) {
						Character chr = (Character)apdat_.staves_.elementData[i];
						Human hm = apdat_.SearchHuman(chr.id_);
						if (hm != null) {
							if (hm.CheckTrialMode() || hm.workshop_ != null || hm.state_ != 1) {
								continue;
							}
						}

						int level = chr.status_[1] + chr.status_[3];
						if (staffmaxlevel < level) {
							staffmaxlevel = level;
							staff = chr;
						}
					}

					if (staff != null) {
						idc = staff.id_;
					}
				}

				human_ = null;
				if (idc != -1) {
					// The new worker is bound to this building as workshop and visit, placed at
					// the first node of type 1, and given the model's height before entering state
					// 2.
					Human human = apdat_.CreateHuman(0, idc);

					int[] point = GetNode(1, 0);
					human.workshop_ = this;
					human.visit_ = this;
					human.SetVisitNode(point[0]);
					human.h_ = model.height_;

					human.workType_ = list[index][2];
					human.ChangeState(2);
					human_ = human;

					// When save_.ints[26] is 2 or 3, the worker gets flag 2 and switches to state
					// 1.
					if (apdat_.save_.ints[26] == 3 ||
							apdat_.save_.ints[26] == 2) {
						human.flag_ |= 2;
						human.ChangeState(1);
					}
				}

				if (model.id_ == 58) {
					apdat_.save_.ints[36] = 80;
				}
			}

			if (model.id_ == 48) {
				ResetWaterTank();
			}

			//--------------------
			// すべての箇所のマップチップ・エフェクトを作成

			int width = model.GetWidthNum(frame_);
			int height = model.GetHeightNum(frame_);

			// Walks the footprint from mapchip_ toward lower coordinates. Empty cells are built
			// with Build(0, ...), and existing chips finish their own build.
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					int xi = this.mapchip_.xi_ - x;
					int yi = this.mapchip_.yi_ - y;

					// 建物の間のマップチップを作る
					if (mapchips[yi][xi] == null) {
						apdat_.map_.Build(0, xi, yi, true);
					} else {
						mapchips[yi][xi].BuildEnd(skip);
					}
				}
			}

			//----

			nodeArgs_ = java.util.JTool.MakeArray<int[][]>(
				new int[]{GetNodeList().Length, 0});

			//----

			if (CheckSeat()) {
				SetFukidashi(34, 20, true);
			}

			// Model 70 gets pattern 1 on one AppData.Random(8) roll in eight, otherwise keeps its
			// pattern; model 73 takes AppData.Random(3). Both are written by Serialize.
			if (model_.id_ == 70) {
				if (AppData.Random(8) == 0) {
					pattern_ = 1;
				}
			}

			if (model_.id_ == 73) {
				pattern_ = AppData.Random(3);
			}

			//----

			if (!apdat_.map_.loading_) {
				if (!invalidAroundInfluence_) {
					apdat_.map_.invalidBuildings_.AddElement(this);
				}
				invalidAroundInfluence_ = true;
			}

			if (!apdat_.map_.loading_ && apdat_.map_.update_) {
				apdat_.map_.ChangeMapChip();
			}

			// uics_キャッシュを更新
			apdat_.map_.UpdateBuildingList(this);

			// Event 205 runs once. If there is no staff yet, it picks a random character with flag
			// 2, adds it to staves_, marks it in sysSave_.bins[1], stores its id in save_.ints[9],
			// and first fires event 204 with its name.
			if (model_.id_ == 27 && !apdat_.CheckAlreadyEvent(205)) {
				if (apdat_.staves_.elementCount == 0) {
					FastVector pool = new FastVector();
					for (int i = 0; i < apdat_.characters_.Length; i++) {
						if (apdat_.characters_[i].Check(2)) {
							pool.AddElement(apdat_.characters_[i]);
						}
					}

					int rnd = AppData.Random(pool.elementCount);
					Character staff = (Character) pool.elementData[rnd];
					apdat_.staves_.AddElement(staff);
					apdat_.sysSave_.bins[1][staff.id_] = 1;
					apdat_.save_.ints[9] = staff.id_;

					apdat_.ExecEvent(204, staff.name_);
				}

				apdat_.ExecEvent(205);
			}

			// Map recalculations follow the model: lanes and seat distances for type 3, seat
			// distances for type 4, and the entry point for model 18. DestructEnd repeats the same
			// block.
			if (!apdat_.map_.loading_) {
				if (model.type_ == 3) {
					apdat_.map_.UpdateLaneChains();
					apdat_.map_.UpdateSeatCookDistance();
				} else if (model.type_ == 4) {
					apdat_.map_.UpdateSeatCookDistance();
				} else if (model.id_ == 18) {
					apdat_.map_.UpdateEntryPoint();
				}
			}
		}

		/// <summary>
		/// Order matters: release humans, detach the worker, trim freeze_, drop sushi, clear chips,
		/// unregister, recalc, then Dispose. model is held locally because Dispose nulls model_.
		/// </summary>
		public void DestructEnd() {
			MapChip[][] mapchips = apdat_.map_.mapchips_;
			ChipModel model = this.model_;

			for (int i = 0; i < apdat_.allHumans_.elementCount; i++) {
				Human human = (Human) apdat_.allHumans_.elementData[i];

				// Humans of type 0 are left untouched.
				if (human.type_ == 0) {
					continue;
				}

				bool calc = false;

				//----
				// 建物目的をキャンセル

				if (human.visit_ == this) {
					human.visit_ = null;
					if (!Check(512)) {
						calc = true;
					}
				}
				if (human.seat_ == this) {
					human.seat_ = null;
					if (!human.Check(32)) {
						calc = true;
					}
				}

				//----

				if (calc) {
					human.ReturnExit();
				}
			}

			//--------------------------
			// 建物からオブジェクトを切り離し

			if (this.human_ != null) {
				// A worker still visiting is reset when in trial mode, with its held sushi sent
				// Back and state 1; otherwise it is removed. Both links are then cleared.
				if (this.human_.visit_ == this) {
					if (this.human_.CheckTrialMode()) {
						this.human_.ClearScript();
						this.human_.ClearQueue();

						if (this.human_.sushi_ != null) {
							this.human_.sushi_.Back();
						}
						this.human_.sushi_ = null;

						this.human_.ChangeState(1);
					} else {
						apdat_.RemoveHuman(this.human_);
					}
				}

				if (this.human_.workshop_ == this) {
					this.human_.workshop_ = null;
				}
				if (this.human_.visit_ == this) {
					this.human_.visit_ = null;
				}

				this.human_ = null;
			}

			if (model.id_ == 62) {
				// Trims freeze_ from the end down to GetFreezeMax() minus model.data_[0]; with max
				// 30, data 10 and 25 entries, the last 5 are removed.
				int freeze = apdat_.GetFreezeMax() - model.data_[0];

				while (freeze < apdat_.freeze_.elementCount) {
					apdat_.freeze_.RemoveElementAt(apdat_.freeze_.elementCount - 1);
				}
			}

			// Sushi in slots and on the lane are marked Lost before the lane list is emptied.
			if (sushi_ != null) {
				for (int i = 0; i < sushi_.Length; i++) {
					if (sushi_[i] != null) {
						sushi_[i].Lost();
					}
				}
			}

			if (lane_ != null) {
				for (int i = 0; i < lane_.sushi_.elementCount; i++) {
					Sushi sushi = (Sushi) lane_.sushi_.elementData[i];
					sushi.Lost();
				}
				lane_.sushi_.RemoveAllElements();
			}

			//--------------------------
			// すべての箇所のマップチップを削除

			for (int y = 0; y < mapchips_.Length; y++) {
				for (int x = 0; x < mapchips_[y].Length; x++) {
					mapchips_[y][x].DestructEnd();
				}
			}
			for (int y = 0; y < mapchips_.Length; y++) {
				for (int x = 0; x < mapchips_[y].Length; x++) {
					mapchips_[y][x] = null;
				}
			}
			mapchips_ = null;
			mapchip_ = null;

			// Always leaves buildings_ and updateBuildings_; the model and type tables and the
			// cache are touched only outside loading.
			apdat_.map_.buildings_.RemoveElement(this);
			apdat_.map_.updateBuildings_.RemoveElement(this);

			if (!apdat_.map_.loading_) {
				apdat_.map_.modelTable_[model_.id_].RemoveElement(this);
				if (model_.type_ != -1) {
					apdat_.map_.modelTypeTable_[model_.type_].RemoveElement(this);
				}

				apdat_.map_.ClearCache();
			}
			if (!apdat_.map_.loading_ && apdat_.map_.update_) {
				apdat_.map_.ChangeMapChip();
			}

			if (!apdat_.map_.loading_) {
				if (model.type_ == 3) {
					apdat_.map_.UpdateLaneChains();
					apdat_.map_.UpdateSeatCookDistance();
				} else if (model.type_ == 4) {
					apdat_.map_.UpdateSeatCookDistance();
				} else if (model.id_ == 18) {
					apdat_.map_.UpdateEntryPoint();
				}
			}

			Dispose();
		}

		public int GetUpkeep() {
			return model_.upkeep_;
		}

		public int GetDestructCost() {
			return model_.removal_;
		}

		public bool Check(int flag) {
			return (model_.flag_ & flag) != 0;
		}

		/// <summary>
		/// Layout: short model id, byte frame, short buildWait_ and buildMaxWait_, short x and y of
		/// the lowest corner, short human index. Then come node args when the model has flag 256,
		/// an int task count with each task, lane plus chairLevel_ for type 3, slots plus
		/// kitchenComfortable_ for type 4, and a pattern byte for models 70 and 73. Values are cast
		/// to short or sbyte.
		/// </summary>
		public void Serialize(java.io.OutputStream os) {
			short modelId = -1;
			if (model_ != null) {
				modelId = (short) model_.id_;
			}
			StreamUtil.WriteShort(os, modelId);
			StreamUtil.WriteByte(os, (sbyte) frame_);

			StreamUtil.WriteShort(os, (short) buildWait_);
			StreamUtil.WriteShort(os, (short) buildMaxWait_);

			// Writes the lowest-coordinate corner; Deserialize rebuilds the footprint upward from
			// it.
			MapChip mc = mapchips_[0][0];
			StreamUtil.WriteShort(os, (short) mc.xi_);
			StreamUtil.WriteShort(os, (short) mc.yi_);

			StreamUtil.WriteShort(os, (short) apdat_.allHumans_.IndexOf(human_));

			if (model_.Check(256)) {
				StreamUtil.WriteByte(os, (sbyte) nodeArgs_.Length);
				for (int i = 0; i < nodeArgs_.Length; i++) {
					StreamUtil.WriteByte(os, (sbyte) nodeArgs_[i].Length);

					for (int j = 0; j < nodeArgs_[i].Length; j++) {
						StreamUtil.WriteShort(os, (short) nodeArgs_[i][j]);
					}
				}
			}

			if (task_ == null) {
				StreamUtil.WriteInt(os, 0);
			} else {
				StreamUtil.WriteInt(os, task_.elementCount);

				for (int i = 0; i < task_.elementCount; i++) {
					int[] ary = (int[]) task_.elementData[i];

					StreamUtil.WriteInt(os, ary.Length);

					for (int j = 0; j < ary.Length; j++) {
						StreamUtil.WriteInt(os, ary[j]);
					}
				}
			}

			if (model_ != null && model_.type_ == 3) {
				lane_.Serialize(os);
				StreamUtil.WriteShort(os, (short) chairLevel_);
			}

			if (model_ != null && model_.type_ == 4) {
				StreamUtil.WriteShort(os, (short) (sushi_ != null ? sushi_.Length : 0));

				if (sushi_ != null) {
					for (int i = 0; i < sushi_.Length; i++) {
						StreamUtil.WriteBoolean(os, sushi_[i] != null);
						if (sushi_[i] != null) {
							sushi_[i].Serialize(os);
						}
					}
				}

				StreamUtil.WriteShort(os, (short) kitchenComfortable_);
			}

			if (model_.id_ == 70 || model_.id_ == 73) {
				StreamUtil.WriteByte(os, (sbyte) pattern_);
			}
		}

		/// <summary>
		/// Must read in Serialize's exact order. SetModelId runs first, so per-model state is reset
		/// before the saved fields overwrite it.
		/// </summary>
		public void Deserialize(java.io.InputStream stream, FastVector buf) {
			int modelId = StreamUtil.ReadShort(stream);
			this.frame_ = StreamUtil.ReadByte(stream);

			SetModelId(modelId, this.frame_);

			this.buildWait_ = StreamUtil.ReadShort(stream);
			this.buildMaxWait_ = StreamUtil.ReadShort(stream);

			int xi  = StreamUtil.ReadShort(stream);
			int yi  = StreamUtil.ReadShort(stream);

			int width = model_.GetWidthNum(this.frame_);
			int height = model_.GetHeightNum(this.frame_);

			// Each footprint chip is claimed by setting its building_, and mapchip_ becomes the
			// highest corner.
			mapchips_ = java.util.JTool.MakeArray<MapChip[][]>(new int[]{height, width});
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					mapchips_[y][x] = apdat_.map_.mapchips_[yi + y][xi + x];
					mapchips_[y][x].building_ = this;
				}
			}
			this.mapchip_ = mapchips_[mapchips_.Length - 1][mapchips_[0].Length - 1];

			// The human index is not resolved here. An empty array or a one-element array is
			// appended to buf, and DeserializeFinal must take it off the front in the same order
			// the buildings were read.
			int human_ = StreamUtil.ReadShort(stream);

			if (human_ == -1 ) {
				buf.AddElement(new int[0]);
			} else {
				buf.AddElement(new int[]{human_});
			}

			if (model_.Check(256)) {
				nodeArgs_ = new int[StreamUtil.ReadByte(stream)][];
				for (int i = 0; i < nodeArgs_.Length; i++) {
					int argLength = StreamUtil.ReadByte(stream);
					nodeArgs_[i] = new int[argLength];

					for (int j = 0; j < argLength; j++) {
						nodeArgs_[i][j] = StreamUtil.ReadShort(stream);
					}
				}
			}

			// A count of 0 leaves task_ null.
			this.task_ = null;
			int length = StreamUtil.ReadInt(stream);
			if (length > 0) {
				this.task_ = new FastVector();

				for (int i = 0; i < length; i++) {
					int l = StreamUtil.ReadInt(stream);

					int[] ary = new int[l];
					for (int j = 0; j < ary.Length; j++) {
						ary[j] = StreamUtil.ReadInt(stream);
					}

					this.task_.AddElement(ary);
				}
			}

			if (model_ != null && model_.type_ == 3) {
				lane_ = new Lane(this);
				lane_.Deserialize(stream);

				chairLevel_ = StreamUtil.ReadShort(stream);
			}

			if (model_ != null && model_.type_ == 4) {
				length = StreamUtil.ReadShort(stream);
				sushi_ = new Sushi[length];
				for (int i = 0; i < sushi_.Length; i++) {
					bool read = StreamUtil.ReadBoolean(stream);
					if (!read) {
						continue;
					}

					sushi_[i] = new Sushi();
					sushi_[i].Deserialize(stream);
				}

				kitchenComfortable_ = StreamUtil.ReadShort(stream);
			}

			// Ground is updated only after the footprint and all fields are in place.
			for (int y = 0; y < mapchips_.Length; y++) {
				for (int x = 0; x < mapchips_[y].Length; x++) {
					mapchips_[y][x].UpdateGround();
				}
			}

			// Fish layout is not saved, so it is rolled again on load.
			if (modelId == 48) {
				ResetWaterTank();
			}

			if (model_.id_ == 70 || model_.id_ == 73) {
				pattern_ = StreamUtil.ReadByte(stream);
			}
		}

		/// <summary>
		/// Consumes the head of buf. An empty array leaves human_ null; otherwise the index selects
		/// from allHumans_.
		/// </summary>
		public void DeserializeFinal(FastVector buf) {
			int[] ary = (int[]) buf.elementData[0];
			this.human_ = null;
			for (int i = 0; i < ary.Length; i++) {
				int index = ary[i];

				if (index != -1) {
					this.human_ = (Human) apdat_.allHumans_.elementData[index];
				}
			}

			buf.RemoveElementAt(0);
		}

		//
		// リソース

		public kairo.unity.ui.ResourceManager GetResource() {
			ChipModel model = model_;
			return apdat_.resChip_[0];
		}

		public bool CheckEnable() {
			return (this.buildWait_ <= 0);
		}

		private static int[] getAroundRect_tmp = new int[4];
		private int[] GetAroundRect(int range) {
			return GetAroundRect(this.model_, mapchip_.xi_, mapchip_.yi_, frame_, range);
		}

		/// <summary>
		/// Returns {left, top, width, height} in chip coordinates, treating (x, y) as the highest
		/// footprint corner. When the left edge is not -1, it adds one ring, then range-1 more per
		/// side. For a 2x2 model at (5,5) with range 2 it gives {2, 2, 6, 6}. The array is shared
		/// and overwritten by the next call.
		/// </summary>
		public static int[] GetAroundRect(ChipModel model, int x, int y, int frame, int range) {
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
				chipModels_ = apdat_.chipModels_;
			}

			MapChip[][] mapchips = apdat_.map_.mapchips_;

			int w = model.GetWidthNum(frame);
			int h = model.GetHeightNum(frame);

			int aix = x - (w - 1);
			int aiy = y - (h - 1);

			if (aix != -1) {
				aix--;
				aiy--;
				w += 2;
				h += 2;
			}

			range--;
			getAroundRect_tmp[0] = aix - range;
			getAroundRect_tmp[1] = aiy - range;
			getAroundRect_tmp[2] = w + (range * 2);
			getAroundRect_tmp[3] = h + (range * 2);

			return getAroundRect_tmp;
		}

		public void SetFukidashi(int id, int time) {
			SetFukidashi(id, time, false);
		}
		/// <summary>
		/// Slots whose time has reached max are cleared first. A new id replaces the current one
		/// only if CheckFukidashiPriority allows it, and draw selects the draw slot instead of the
		/// plain one.
		/// </summary>
		public void SetFukidashi(int id, int time, bool draw) {
			if (this.drawFukidashiTime_ >= this.drawFukidashiTimeMax_) {
				this.drawFukidashiNo_ = -1;
			}
			if (fukidashiTime_ >= fukidashiTimeMax_) {
				fukidashiNo_ = -1;
			}

			if (draw) {
				if (apdat_.CheckFukidashiPriority(id, this.drawFukidashiNo_)) {
					this.drawFukidashiNo_ = id;
					this.drawFukidashiTimeMax_ = time;
					this.drawFukidashiTime_ = 0;
				}
			} else {
				if (apdat_.CheckFukidashiPriority(id, this.fukidashiNo_)) {
					this.fukidashiNo_ = id;
					this.fukidashiTimeMax_ = time;
					this.fukidashiTime_ = 0;
				}
			}

			// uics_キャッシュを更新
			apdat_.map_.UpdateBuildingList(this);
		}

		public int GetHeight() {
			if (buildWait_ > 0) {
				return 0;
			}

			return model_.height_;
		}

		public int[] GetAroundChips() {
			return GetAroundChips(1);
		}

		public int[] GetAroundChips(int range) {
			return GetAroundChips(range, false);
		}

		private static int[] getAroundChips_tmp;
		private static bool[][] getAroundChips_check;
		/// <summary>
		/// Counts chips by model id in the outer band around the footprint. The result is a shared
		/// static array indexed by model id and zeroed each call. The check grid is 100 by 100, so
		/// the map must fit within that.
		/// </summary>
		public int[] GetAroundChips(int range, bool excludeDouble) {
			MapChip[][] mapchips = apdat_.map_.mapchips_;

			if (getAroundChips_tmp == null) {
				getAroundChips_tmp = new int[apdat_.chipModels_.Length];
			}

			for (int i = 0; i < getAroundChips_tmp.Length; i++) {
				getAroundChips_tmp[i] = 0;
			}

			if (getAroundChips_check == null) {
				getAroundChips_check = java.util.JTool.MakeArray<bool[][]>(new int[]{100, 100});
			}

			for (int y = 0; y < mapchips.Length; y++) {
				for (int x = 0; x < mapchips[y].Length; x++) {
					getAroundChips_check[y][x] = false;
				}
			}

			int[] rect = this.GetAroundRect(range);

			FastVector visited = null;
			if (excludeDouble) {
				visited = new FastVector();
			}

			for (int y = 0; y < rect[3]; y++) {
				for (int x = 0; x < rect[2]; x++) {
					// Skips the interior and keeps only the outer band. With range 1, range/2 is
					// 0, so only cells on the rectangle's edge are counted.
					if (range / 2 < y && y < rect[3] - range &&
							range / 2 < x && x < rect[2] - range) {
						continue;
					}

					int axi = rect[0] + x;
					int ayi = rect[1] + y;

					if (!apdat_.map_.CheckLot(axi, ayi)) {
						continue;
					}
					if (mapchips[ayi][axi] == null ||
							mapchips[ayi][axi].IsConstructing()) {
						continue;
					}

					if (getAroundChips_check[ayi][axi]) {
						continue;
					}
					getAroundChips_check[ayi][axi] = true;

					MapChip mc = mapchips[ayi][axi];
					ChipModel model = mc.GetModel();
					// The chip's model and, if it differs, its owning building's model are counted
					// separately. With excludeDouble, both share one visited list, so each
					// building is counted once per call.
					if (model != null) {
						bool flag = true;

						Building building = mc.GetBuilding();
						if (excludeDouble && building != null) {
							if (visited.IndexOf(building) != -1) {
								flag = false;
							} else {
								visited.AddElement(building);
							}
						}

						if (flag) {
							getAroundChips_tmp[model.id_]++;
						}
					}

					Building owner = mc.GetBuilding();
					if (owner != null && owner.model_ != model) {
						bool flag = true;
						if (excludeDouble) {
							if (visited.IndexOf(owner) != -1) {
								flag = false;
							} else {
								visited.AddElement(owner);
							}
						}

						if (flag) {
							getAroundChips_tmp[owner.model_.id_]++;
						}
					}

					// Space chips also count their ground model.
					if (mc.CheckSpace() & mc.groundModel_ != -1) {
						getAroundChips_tmp[mc.groundModel_]++;
					}
				}
			}

			return getAroundChips_tmp;
		}

		private static int[] getNodePosition_tmp = new int[2];
		/// <summary>
		/// Adds the node's offsets [2] and [3] to the isometric point of mapchip_. The array is
		/// shared and overwritten by the next call.
		/// </summary>
		public int[] GetNodePosition(int index) {
			int[][] list = GetNodeList();
			int[] node = list[index];

			int[] mapPoint = apdat_.GetIsometric(mapchip_.xi_, mapchip_.yi_);
			getNodePosition_tmp[0] = mapPoint[0] + node[2];
			getNodePosition_tmp[1] = mapPoint[1] + node[3];

			return getNodePosition_tmp;
		}

		/// <summary>
		/// Weights a cell by its place in the rectangle. In a 6x6 rect, (0,0) gives 4, (1,0) gives
		/// 3, (2,0) gives 2, (1,1) gives 1 and (2,1) gives 0. Higher values mean a stronger cut
		/// below.
		/// </summary>
		public static int GetAttractionEffectPower(int x, int y, int w, int h) {
			if (y == 0 || y == h - 1) {
				if (x == 0 || x == w - 1) {
					return 4;
				} else if (x == 1 || x == w - 2) {
					return 3;
				} else {
					return 2;
				}
			} else if (x == 0 || x == w - 1) {
				if (y == 1 || y == h - 2) {
					return 3;
				} else {
					return 2;
				}
			} else if (y == 1 || y == h - 2) {
				if (x == 1 || x == w - 2) {
					return 1;
				} else {
					return 0;
				}
			} else if (x == 1 || x == w - 2) {
				return 0;
			}

			return 0;
		}

		/// <summary>
		/// Clears the queue flag and the queue entry, then recomputes comfort only while the
		/// building is still registered.
		/// </summary>
		public void UpdateAroundInfluence(bool show) {
			invalidAroundInfluence_ = false;

			if (apdat_.map_ == null) return;

			apdat_.map_.invalidBuildings_.RemoveElement(this);

			if (apdat_.map_.buildings_.IndexOf(this) != -1) {
				UpdateComfortable(show);
			}
		}

		/// <summary>
		/// Indexed by affinity rank; ranks above 6 are clamped to the last entry.
		/// </summary>
		private static readonly int[] AFFINITY_FACILITY_RATIO = {0, 80, 100, 110, 120, 130, 140};
		private static readonly int[] AFFINITY_BONUS_RATIO = {0, 50, 100, 125, 150, 175, 200};
		private static readonly int[] AFFINITY_TOWARD_RATIO = {0, 25, 100, 200, 400, 800, 1600};

		/// <summary>
		/// Resets comfort to the model's spec 0 and copies its 8 affinities. It stops there while
		/// under construction, for flag 16384 models, or when the building is unusable. It then
		/// adds divided points from the two-ring band.
		/// </summary>
		public int UpdateComfortable(bool show) {
			MapChip[][] mapchips = apdat_.map_.mapchips_;
			ChipModel model = this.model_;

			int lastone = comfortable_;

			comfortable_ = model.GetSpec(0);

			if (affinities_ != null) {
				for (int i = 0; i < affinities_.Length; i++) {
					affinities_[i] = model.affinities_[i];
				}
			}

			if (buildWait_ > 0 || Check(16384) || !CheckUse()) { // 工事中
				return comfortable_;
			}

			int[] rect = this.GetAroundRect(AROUND_RANGE);
			for (int y = 0; y < rect[3]; y++) {
				for (int x = 0; x < rect[2]; x++) {
					// For a 2x2 model the rect is 6x6 and cells 2..3 on both axes, the footprint
					// itself, are skipped, leaving two rings.
					if (1 < y && y < rect[3] - 2 && 1 < x && x < rect[2] - 2) {
						continue;
					}

					int axi = rect[0] + x;
					int ayi = rect[1] + y;

					if (!apdat_.map_.CheckLot(axi, ayi)) {
						continue;
					}
					if (mapchips[ayi][axi] == null || mapchips[ayi][axi].IsConstructing()) {
						continue;
					}

					MapChip mc = mapchips[ayi][axi];
					ChipModel model_m = mc.GetModel();

					int pts = 0;
					if (model_m != null) {
						// Neighbours with flag 16384 give their spec 0. A type-4 neighbour gives
						// its kitchenComfortable_ only when this building is a seat.
						if (model_m.Check(16384)) {
							pts = model_m.GetSpec(0);
						} else if (model_m.type_ == 4 && CheckSeat()) {
							pts = mc.GetBuilding().kitchenComfortable_;
						}
					}
					if (pts > 0) {
						int uv = GetAttractionEffectPower(x, y, rect[2], rect[3]);

						// A neighbour worth 40 adds 40 at power 0 but only 4 at a corner, power 4.
						if (uv == 0) {
							pts /= 1;
						} else if (uv == 1) {
							pts /= 2;
						} else if (uv == 2) {
							pts /= 4;
						} else if (uv == 3) {
							pts /= 8;
						} else if (uv == 4) { // 角は大幅減
							pts /= 10;
						}

						comfortable_ += pts;
					}
				}
			}

			// Shows draw bubble 0 for a rise or 1 for a drop, only when show is set and the
			// previous value was positive.
			if (show && lastone > 0) {
				if (lastone < comfortable_) {
					SetFukidashi(0, 25, true);
				} else if (lastone > comfortable_) {
					SetFukidashi(1, 25, true);
				}
			}

			return comfortable_;
		}

		/// <summary>
		/// Drops references and empties tasks; the lane is disposed before being released.
		/// </summary>
		public void Dispose() {
			this.model_ = null;
			this.mapchip_ = null;

			if (this.mapchips_ != null) {
				for (int i = 0; i < this.mapchips_.Length; i++) {
					for (int j = 0; j < this.mapchips_[i].Length; j++) {
						this.mapchips_[i][j] = null;
					}
					this.mapchips_[i] = null;
				}
				this.mapchips_ = null;
			}

			this.human_ = null;
			if (nodeArgs_ != null) {
				for (int i = 0; i < nodeArgs_.Length; i++) {
					nodeArgs_[i] = null;
				}
				nodeArgs_ = null;
			}
			if (task_ != null) {
				task_.RemoveAllElements();
			}
			task_ = null;
			if (lane_ != null) {
				lane_.Dispose();
			}
			lane_ = null;
		}

		/// <summary>
		/// Derives the frame from save_.ints[2]. Model 32 uses GetSeason, model 33 is 1 only when
		/// the value is 6, and model 21 is 1 only when it is 11. Model 21 keeps an already nonzero
		/// frame, so its 1/2 alternation survives. Other models keep their frame.
		/// </summary>
		public void ChangeTree() {
			ChipModel model = model_;

			int f = this.frame_;
			int frame = apdat_.save_.ints[2];

			if (model.id_ == 32) {
				f = apdat_.GetSeason(apdat_.save_.ints[2]);
			}
			if (model.id_ == 33) {
				if (frame == 6) {
					f = 1;
				} else {
					f = 0;
				}
			}
			if (model.id_ == 21) {
				if (frame == 11) {
					f = 1;
				} else {
					f = 0;
				}
				if (this.frame_ != 0 && f != 0) {
					f = this.frame_;
				}
			}

			// A changed frame also queues a comfort recompute.
			if (f != this.frame_) {
				SetFrame(f);

				if (!apdat_.map_.loading_) {
					if (!invalidAroundInfluence_) {
						apdat_.map_.invalidBuildings_.AddElement(this);
					}
					invalidAroundInfluence_ = true;
				}
			}
		}

		public string GetName() {
			return model_.name_;
		}

		/// <summary>
		/// True exactly when Update has work: construction, an active bubble, pending tasks, model
		/// 18, or model 21 animating.
		/// </summary>
		public bool IsUpdatePossible() {
			if (this.buildWait_ > 0) {
				return true;
			}

			if (fukidashiNo_ != -1 || drawFukidashiNo_ != -1) {
				return true;
			}

			if (mapchip_ == null || model_ == null) {
				return false;
			}

			if (mapchip_ != null && task_ != null && task_.elementCount > 0) {
				return true;
			}

			if (model_.id_ == 18) {
				return true;
			}

			if (model_.id_ == 21 && frame_ != 0) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the same array, so callers can keep changing it in place.
		/// </summary>
		public int[] AddTask(int[] task) {
			if (task_ == null) {
				task_ = new FastVector();
			}

			task_.AddElement(task);

			apdat_.map_.UpdateBuildingList(this);

			return task;
		}

		public int GetTaskSize() {
			if (task_ == null) {
				return 0;
			}

			return task_.elementCount;
		}

		private static int[] getChairOffset_tmp = new int[2];

		/// <summary>
		/// -1 when this building is not a usable counter.
		/// </summary>
		public int GetCounterDirect() {
			int[] counterInfo = GetCounterInfo();

			if (counterInfo[0] == 0) {
				return -1;
			}

			return counterInfo[1];
		}

		/// <summary>
		/// The returned array is shared and overwritten by the next call; null when not a counter.
		/// </summary>
		public int[] GetChairOffset() {
			int[] counterInfo = GetCounterInfo();

			if (counterInfo[0] == 0) {
				return null;
			}

			getChairOffset_tmp[0] = counterInfo[2];
			getChairOffset_tmp[1] = counterInfo[3];

			return getChairOffset_tmp;
		}

		public bool CheckSeat() {
			int[] counterInfo = GetCounterInfo();

			return (counterInfo[0] == 1);
		}

		/// <summary>
		/// Only type-3 models with a counter direction qualify. The cell opposite the counter,
		/// (d+2)%4, is checked, so d=1 looks at 3. If that cell's model is neither type 4 nor type
		/// 0, it passes. Otherwise the move-map value one step toward the counter must be nonzero,
		/// and the cell's own value minus it must be 0 or 1: own 3 and next 2 passes, own 2 and
		/// next 3 fails.
		/// </summary>
		public static bool CheckCounter(int xi, int yi, int modelId, int frame) {
			ChipModel model = apdat_.chipModels_[modelId];

			if (model.type_ != 3) {
				return false;
			}

			int counterDirect = model.GetCounterDirect(frame);
			if (counterDirect == -1) {
				return false;
			}

			// 座れる場所のマップチップを取得
			int aiCounterDirect = (counterDirect + 2) % 4;
			int txi = xi + AppData.DIRECT1[aiCounterDirect][0];
			int tyi = yi + AppData.DIRECT1[aiCounterDirect][1];
			MapChip mc = apdat_.map_.mapchips_[tyi][txi];
			Building building = mc.GetBuilding();

			ChipModel model2 = mc.GetModel();
			if (model2.type_ != 4 && model2.type_ != 0) { // 歩けない環境物のせいで座れないのを回避
				return true;
			}

			int[][] mapData = mc.GetMoveMap();

			int offsetX = 1;
			int offsetY = 1;
			if (building != null) {
				// Offsets start at 1 and add the cell's position within its owning building before
				// indexing the move map.
				offsetX += mc.xi_ - building.mapchips_[0][0].xi_;
				offsetY += mc.yi_ - building.mapchips_[0][0].yi_;
			}

			int cur = mapData[offsetY + AppData.DIRECT1[counterDirect][1]][offsetX + AppData.DIRECT1[counterDirect][0]];
			int mapChipDirect = mapData[offsetY][offsetX] - cur;
			if (cur == 0 || mapChipDirect < 0 || 2 <= mapChipDirect) {
				return false;
			}

			return true;
		}

		public bool CheckCounter() {
			int[] counterInfo = GetCounterInfo();

			return (counterInfo[0] == 1);
		}

		/// <summary>
		/// Cached as {isCounter, direction, chairX, chairY}; the last three stay 0 when not a
		/// counter.
		/// </summary>
		public int[] GetCounterInfo() {
			if (counterInfo_ != null) {
				return counterInfo_;
			}

			counterInfo_ = new int[4];

			ChipModel model = model_;
			int frame = frame_;

			counterInfo_[0] = CheckCounter(mapchip_.xi_, mapchip_.yi_, model_.id_, frame_) ? 1 : 0;
			if (counterInfo_[0] == 1) {
				counterInfo_[1] = model.GetCounterDirect(frame);
				int[] offset = model.GetChairOffset(frame);
				counterInfo_[2] = offset[0];
				counterInfo_[3] = offset[1];
			}

			return counterInfo_;
		}

		public int GetMakedSushi() {
			int noSushi = 0;

			if (sushi_ == null) {
				return noSushi;
			}

			for (int i = 0; i < sushi_.Length; i++) {
				if (sushi_[i] != null) noSushi++;
			}

			return noSushi;
		}

		public int GetWidthNum() {
			return model_.GetWidthNum(frame_);
		}

		public int GetHeightNum() {
			return model_.GetHeightNum(frame_);
		}

		public int[][] GetNodeList() {
			if (model_ == null) {
				return null;
			}
			return model_.GetNodeList(frame_);
		}
		public int[][] GetNodeList(int type) {
			return model_.GetNodeList(frame_, type);
		}

		public int[] GetNode(int id) {
			return model_.GetNode(frame_, id);
		}
		public int[] GetNode(int type, int index) {
			return model_.GetNodeList(frame_, type)[index];
		}

		public int GetRotateDirect() {
			return model_.GetRotateDirect(frame_);
		}

		public bool CheckDestruction() {
			return model_.CheckDestruction();
		}

		/// <summary>
		/// Type 3 also needs a counter direction for the current frame.
		/// </summary>
		public bool CheckUse() {
			if (!model_.CheckUse()) {
				return false;
			}

			if (model_.type_ == 3) {
				int counterDirect = model_.GetCounterDirect(frame_);
				if (counterDirect == -1) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads the model's affinities, not this instance's affinities_.
		/// </summary>
		public int GetAffinityRank(Character chara) {
			return model_.affinities_[chara.GetCustomerType()];
		}

		/// <summary>
		/// Rank 3 gives 125; rank 9 is clamped to 6 and gives 200.
		/// </summary>
		public int GetAffinityBonus(Character chara) {
			int rank = GetAffinityRank(chara);
			int ratio = AFFINITY_BONUS_RATIO[AppData.ClampMax(rank, AFFINITY_BONUS_RATIO.Length - 1)];
			return ratio;
		}

		public int GetAffinityFacilityRatio(Character chara) {
			int rank = GetAffinityRank(chara);
			int ratio = AFFINITY_FACILITY_RATIO[AppData.ClampMax(rank, AFFINITY_FACILITY_RATIO.Length - 1)];

			return ratio;
		}

		public int GetAffinityTowardRatio(Character chara) {
			int rank = model_.affinities_[chara.GetCustomerType()];
			int ratio = AFFINITY_TOWARD_RATIO[AppData.ClampMax(rank, AFFINITY_TOWARD_RATIO.Length - 1)];

			return ratio;
		}

		public static int GetAffinityTowardRatio(Character chara, ChipModel model) {
			int rank = model.affinities_[chara.GetCustomerType()];
			int ratio = AFFINITY_TOWARD_RATIO[AppData.ClampMax(rank, AFFINITY_TOWARD_RATIO.Length - 1)];

			return ratio;
		}

		/// <summary>
		/// Pulls comfort×20 toward price: each time it exceeds a threshold of price, then +25% and
		/// +50% of it, half the excess is cut. Comfort 30 and price 200 give 600, then 400, 325,
		/// 312, and finally 310 after flooring to tens.
		/// </summary>
		public int GetComfortableCharge(int price) {
			int weight = 20;

			int n = comfortable_ * weight;
			int a = price;
			if (a < n) {
				n = a + (n - a) / 2;
			}
			a += price / 4;
			if (a < n) {
				n = a + (n - a) / 2;
			}
			a += price / 4;
			if (a < n) {
				n = a + (n - a) / 2;
			}
			n = n / 10 * 10;

			return n;
		}

		/// <summary>
		/// Same narrowing without weight or rounding: comfort 50 and quality 20 give 35, then 30,
		/// and the final threshold of 30 leaves it there.
		/// </summary>
		public int GetComfortableQuality(int quality) {
			int n = comfortable_;
			int a = quality;
			if (a < n) {
				n = a + (n - a) / 2;
			}
			a += quality / 4;
			if (a < n) {
				n = a + (n - a) / 2;
			}
			a += quality / 4;
			if (a < n) {
				n = a + (n - a) / 2;
			}

			return n;
		}

		/// <summary>
		/// Initial spec plus the model's bonus plus the comfort-derived part.
		/// </summary>
		public int GetSpec(int spec) {
			return model_.GetInitialSpec(spec) + GetBonusSpec(spec);
		}

		public int GetBonusSpec(int spec) {
			ChipModel model = model_;
			return model.GetBonusSpec(spec) + GetComfortableSpec(spec);
		}

		/// <summary>
		/// Applies the same three-step narrowing around the model's spec. Only spec 2 uses weight
		/// 20 and rounds down to tens.
		/// </summary>
		public int GetComfortableSpec(int spec) {
			ChipModel model = model_;

			int n = model.GetSpec(spec);
			int weight = 1;
			if (spec == 2) {
				weight = 20;
			}
			int value = comfortable_ * weight;
			int a = n;
			if (a < value) {
				value = a + (value - a) / 2;
			}
			a += n / 4;
			if (a < value) {
				value = a + (value - a) / 2;
			}
			a += n / 4;
			if (a < value) {
				value = a + (value - a) / 2;
			}
			if (spec == 2) {
				value = value / 10 * 10;
			}

			return value;
		}

		/// <summary>
		/// Returns 0 without a type-4 model and worker, or when the worker is in state 3, or in
		/// state 1 with character state 2. States other than 2 and 6 return the stored value.
		/// Otherwise it returns status_[3]/2, plus 10 for model 58: status 25 gives 12, or 22.
		/// </summary>
		public int GetKitchenComfortable() {
			if (model_.type_ != 4 || human_ == null) {
				return 0;
			}

			Human human = human_;
			Character chara = human.GetCharacter();
			if (human.state_ == 3 ||
					(human.state_ == 1 && chara.state_ == 2)) {
				return 0;
			}

			if (human.state_ != 6 && human.state_ != 2) {
				return kitchenComfortable_;
			}

			int cs = chara.status_[3];
			int n = cs / 2;

			if (model_.id_ == 58) {
				n += 10;
			}

			return n;
		}

		/// <summary>
		/// Created on the first AddCacheVisitor; InitCacheVisitor and ClearCacheVisitor both empty
		/// it.
		/// </summary>
		public FastVector cacheVisitor_;

		public void InitCacheVisitor() {
			if (cacheVisitor_ != null) {
				cacheVisitor_.RemoveAllElementsKeep();
			}
		}

		public void ClearCacheVisitor() {
			if (cacheVisitor_ != null) {
				cacheVisitor_.RemoveAllElementsKeep();
			}
		}

		public void AddCacheVisitor(Human h) {
			if (cacheVisitor_ == null) {
				cacheVisitor_ = new FastVector();
			}

			cacheVisitor_.AddElement(h);
		}

		/// <summary>
		/// Row count is 3 plus AppData.Random(3). Frames 0 and 1 set a base point and margins,
		/// while other frames keep base (0,0) and zero margins. Each fish gets up to 50 tries to
		/// sit at least 10 pixels from earlier fish, and the last try stands if all fail.
		/// </summary>
		public void ResetWaterTank() {
			int rand = 3 + AppData.Random(3);
			this.waterTankFish_ = java.util.JTool.MakeArray<int[][]>(new int[]{rand, 4});
			int _x = 0;
			int _y = 0;
			int _y_margin = 10;
			int _y_var = 15;
			int _margin1 = 0;
			int _margin2 = 0;
			if (this.frame_ == 0) { // 南から
				_x = 15;
				_y = 7;
				_margin1 = 12;
				_margin2 = 2;
			} else if (this.frame_ == 1) { // 東から
				_x = 45;
				_y = 7;
				_margin1 = 2;
				_margin2 = 12;
			}

			for (int i = 0; i < this.waterTankFish_.Length; i++) {
				for (int trial = 0; trial < 50; trial++) {
					this.waterTankFish_[i][0] = AppData.Random(20);
					this.waterTankFish_[i][1] = _x;
					this.waterTankFish_[i][2] = _y - _y_margin - AppData.Random(_y_var);
					int margin1 = AppData.Random(_margin1 * 2) - _margin1;
					int margin2 = AppData.Random(_margin2 * 2) - _margin2;
					// One margin1 unit shifts a fish by (+2, +1) and one margin2 unit by (-2, +1).
					this.waterTankFish_[i][1] += margin1 * 2 - margin2 * 2;
					this.waterTankFish_[i][2] += margin1 * 1 + margin2 * 1;

					bool calc = true;
					for (int j = 0; j < i; j++) {
						int w = this.waterTankFish_[i][1] - this.waterTankFish_[j][1];
						int h = this.waterTankFish_[i][2] - this.waterTankFish_[j][2];
						if (w * w + h * h < 10 * 10) {
							calc = false;
							break;
						}
					}

					if (calc) {
						break;
					}
				}
			}
		}

		/// <summary>
		/// Leaves an empty array rather than null.
		/// </summary>
		public void ClearWaterTank() {
			this.waterTankFish_ = new int[0][];
		}
	}
}
