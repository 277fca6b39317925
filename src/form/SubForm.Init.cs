/*
 * Prepares a sub-form for display by resetting its frame counters and then branching on type_ to
 * build the state that form type needs: menu entries through AddMenu, sorted index lists, tab
 * sets, a text layout, score tables, or, in the power-up exec branches, the result of applying an
 * item to an ingredient or facility model. Almost every branch reads from apdat_ and writes into
 * shared scratch fields such as ary1_, list1_, list2_, qlist1_, clist1_, tabs_ and value1_, whose
 * meaning depends on type_. Several branches expect fields set before Init, such as list1_,
 * recipe_, mapchip_, chipModel_, itemData_, ingredient_, human_, cookType_ or page_. Types not
 * matched here fall through to _init2. Every path returns true.
 */
using System;

using kairo.unity.util;
using kairo.unity.ui;
using java.util;

namespace form
{
	public partial class SubForm:MyFormBase{
		public override bool Init(){
			// The base class is initialised first, so the resets and per-type setup below are
			// applied after it.
			base.Init ();
			// jingle_ stays at -1 unless the branch for new ingredients, buildings, customers or
			// cook types sets it to 4.
			jingle_ = -1;
			frame_ = 0;
			menuFrameDecimal_ = 0f;
			// Shared scratch vector that many branches replace. The ingredient-list branch appends
			// to this initial empty instance when list1_ is null.
			FastVector fastVector = new FastVector();
			if (type_ == TYPE_MAIN_MENU)
			{
				int saveFlags = apdat_.save_.ints [7];
				// The main menu builds its entries from a null menus_. Entries 20 and 18 are added
				// only when apdat_.Check passes for 1 and 64.
				menus_ = null;
				AddMenu (11, 1);
				AddMenu (12, 1);
				if (apdat_.Check (1)) {
					AddMenu (20, 1);
				}
				if (apdat_.Check (64)) {
					AddMenu (18, 1);
				}
				AddMenu (26, 1);
				AddMenu (10, 1);
				AddMenu (0, 1);
				value1_ = 0;
				// ary1_ collects recipe objects, and fastVector collects parallel triples
				// {position in ary1_, recipe id, count on lanes}. Stored recipes enter with a
				// count of 0.
				ary1_ = new FastVector ();
				fastVector = new FastVector ();
				for (int i = 0; i < apdat_.recipes_.Length; i++) {
					for (int j = 0; j < apdat_.recipes_ [i].elementCount; j++) {
						game.Recipe recipe = (game.Recipe)apdat_.recipes_ [i].elementData [j];
						fastVector.AddElement (new int[]{
							ary1_.elementCount,
							recipe.id_,
							0
						});
						ary1_.AddElement (recipe);
					}
				}
				// Every sushi on every lane chain is matched by recipe id through a linear search
				// of the triples. A match increments its count, and an unseen recipe is appended
				// with count 1. Example: stored ids 5 and 9, with lanes carrying two id-9 sushi
				// and one id-12 sushi, gives {0,5,0}, {1,9,2}, {2,12,1}.
				for (int k = 0; k < apdat_.map_.laneChains_.Length; k++) {
					for (int l = 0; l < apdat_.map_.laneChains_ [k].Length; l++) {
						for (int m = 0; m < apdat_.map_.laneChains_ [k] [l].sushi_.elementCount; m++) {
							game.Sushi sushi = (game.Sushi)apdat_.map_.laneChains_ [k] [l].sushi_.elementData [m];
							game.Recipe sushiRecipe = sushi.recipe_;
							int[] found = null;
							for (int n = 0; n < fastVector.elementCount; n++) {
								int[] entry = (int[])fastVector.elementData [n];
								if (entry [1] == sushi.recipe_.id_) {
									found = entry;
									break;
								}
							}
							if (found != null) {
								found [2]++;
							} else {
								fastVector.AddElement (new int[]{
									ary1_.elementCount,
									sushiRecipe.id_,
									1
								});
								ary1_.AddElement (sushiRecipe);
							}
						}
					}
				}
				// Each triple was added together with one recipe, so both arrays have the same
				// length, and entry[0] is a valid index into recipes.
				int[][] entries = new int[fastVector.elementCount][];
				game.Recipe[] recipes = new game.Recipe[ary1_.elementCount];
				for (int index = 0; index < entries.Length; index++) {
					entries [index] = (int[])fastVector.elementData [index];
					recipes [index] = (game.Recipe)ary1_.elementData [index];
				}
				// clist1_ holds two orderings of the same triple references: row 0 sorts by the
				// recipe's info_[0] and row 1 sorts by lane count, both descending.
				clist1_ = JTool.MakeArray<int[][][]> (new int[]{ 2, entries.Length });
				for (int sortType = 0; sortType < clist1_.Length; sortType++) {
					int[][] sorted = new int[entries.Length][];
					for (int copyIndex = 0; copyIndex < entries.Length; copyIndex++) {
						sorted [copyIndex] = entries [copyIndex];
					}
					// Bubble sort that moves larger keys toward the front. Swaps happen only on a
					// strict less-than, so equal keys keep their collection order.
					for (int pass = 0; pass < sorted.Length - 1; pass++) {
						for (int pos = sorted.Length - 1; pos > pass; pos--) {
							int prevKey = 0;
							int curKey = 0;
							if (sortType == 0) {
								prevKey = recipes [sorted [pos - 1] [0]].info_ [0];
								curKey = recipes [sorted [pos] [0]].info_ [0];
							} else {
								prevKey = sorted [pos - 1] [2];
								curKey = sorted [pos] [2];
							}
							if (prevKey < curKey) {
								int[] swap = sorted [pos];
								sorted [pos] = sorted [pos - 1];
								sorted [pos - 1] = swap;
							}
						}
					}
					clist1_ [sortType] = sorted;
				}
			} else if (type_ == TYPE_SHOP_MENU) {
				AddMenu (16, 1);
				// Counts contests whose state_ is non-zero. AddMenu for entry 15 gets 1 when at
				// least one is found and 0 otherwise. Entry 21 follows the same pattern based on
				// whether any staff exist.
				int activeContests = 0;
				for (int contestIndex = 0; contestIndex < apdat_.contestData_.Length; contestIndex++) {
					if (apdat_.contestData_ [contestIndex].state_ != 0) {
						activeContests++;
					}
				}
				AddMenu (15, (activeContests > 0) ? 1 : 0);
				AddMenu (21, (apdat_.staves_.elementCount > 0) ? 1 : 0);
			} else if (type_ == TYPE_INFO_MENU) {
				AddMenu (23, 1);
				AddMenu (22, 1);
				AddMenu (13, 1);
			} else if (type_ == TYPE_SYSTEM_MENU) {
				AddMenu (1, 1);
				AddMenu (2, 1);
				AddMenu (3, 1);
				AddMenu (4, 1);
				AddMenu (5, 1);
			} else if (type_ == TYPE_CONSUL_MENU) {
				// Each qlist1_ row holds planData_ indices with state_ 1 in one category, taken in
				// the order 0, 2, 3, 4. Category 1 is never listed. Menus 27 to 30 get 1 only when
				// their matching row is non-empty.
				int[] categories = new int[]{
					0,
					2,
					3,
					4
				};
				qlist1_ = new int[categories.Length][];
				for (int listIndex = 0; listIndex < qlist1_.Length; listIndex++) {
					int category = categories [listIndex];
					fastVector = new FastVector ();
					for (int planIndex = 0; planIndex < apdat_.planData_.Length; planIndex++) {
						data.PlanData planData = apdat_.planData_ [planIndex];
						if (planData.state_ == 1 && planData.category_ == category) {
							fastVector.AddElement (new java.lang.JInteger (planIndex));
						}
					}
					qlist1_ [listIndex] = apdat_.IntegerFastVectorToIntAry (fastVector);
				}
				AddMenu (27, (qlist1_ [0].Length > 0) ? 1 : 0);
				AddMenu (28, (qlist1_ [1].Length > 0) ? 1 : 0);
				AddMenu (29, (qlist1_ [2].Length > 0) ? 1 : 0);
				AddMenu (30, (qlist1_ [3].Length > 0) ? 1 : 0);
			} else if (type_ == TYPE_COMMAND_MENU) {
				// CheckOriginal decides the second argument for both entries 24 and 25 together.
				if (recipe_.CheckOriginal ()) {
					AddMenu (25, 1);
					AddMenu (24, 1);
				} else {
					AddMenu (25, 0);
					AddMenu (24, 0);
				}
				// The menu is anchored to the bottom of the game area, with 25 pixels per entry
				// plus 3. Example: game height 240 with two entries gives menuHeight 53 and y_ =
				// 240 - 53 - 15 + 1 = 173. frame_ = 20 overrides the 0 set at the top.
				x_ = 0;
				int gameHeight = view_.GetGameHeight ();
				int menuHeight = menus_.Length * 25 + 3;
				y_ = gameHeight - menuHeight - 15 + 1;
				frame_ = 20;
			} else if (type_ == TYPE_MANUAL) {
				textLay_ = new TextLayout ();
				// Jp() picks a narrower box with line space 6. Otherwise the box is wider, with
				// line space 8 and an explicit font size of 10. page_ must index an existing entry
				// of manualTexts_.
				if (MyFormBase.Jp ()) {
					textLay_.SetSize (146f, 124f);
					textLay_.SetLineSpace (6);
				} else {
					textLay_.SetSize (186f, 124f);
					textLay_.SetLineSpace (8);
					textLay_.SetFontSize (10);
				}
				textLay_.SetTextCheckSize (-1);
				textLay_.SetColor (Graphics.GetColorOfRGB (30, 30, 30));
				textLay_.SetText (apdat_.manualTexts_ [page_]);
				textLay_.Flush ();
			} else if (type_ == TYPE_CONFIG) {
				// The config form works on copies of save ints 10 and 16 held in value1_ and
				// value2_.
				value1_ = apdat_.save_.ints [10];
				value2_ = apdat_.save_.ints [16];
			} else if (type_ == TYPE_SAVE) {
				InitDialog ("ゲームセーブ中", string.Empty);
			} 
			else if (type_ == TYPE_NEWS) {
			}
			else if (type_ == TYPE_CLEARPOINT) {
				// All three arrays have 11 slots. Slots 5 and 10 are subtotals computed from the
				// weighted points below, not raw values.
				long[] values = new long[11];
				edItems_ = new string[11];
				edPoints_ = new long[11];
				edEffectPoints_ = new long[11];
				values [0] = apdat_.save_.lngs [0];
				values [1] = apdat_.save_.ints [45];
				for (int contestIndex = 0; contestIndex < apdat_.contestData_.Length; contestIndex++) {
					if (apdat_.contestData_ [contestIndex].state_ == 2) {
						values [2] += 1L;
					}
				}
				values [3] = apdat_.greatestScore_;
				values [9] = apdat_.save_.lngs [3];
				values [7] = apdat_.bestRecipe_.qualityRank_;
				for (int charIndex = 0; charIndex < apdat_.characters_.Length; charIndex++) {
					if (apdat_.characters_ [charIndex].Check (8) && apdat_.characters_ [charIndex].state_ == 1) {
						values [8] += 1L;
					}
				}
				for (int ingredientIndex = 0; ingredientIndex < apdat_.ingredientData_.Length; ingredientIndex++) {
					if (apdat_.ingredientData_ [ingredientIndex].state_ == 1) {
						values [4] += 1L;
					}
				}
				// Among chip models flagged 512, picks the finished building (buildWait_ <= 0)
				// with the highest GetSpec(1). On ties, the building found first is kept because
				// the comparison is strict.
				game.Building bestBuilding = null;
				for (int modelIndex = 0; modelIndex < apdat_.chipModels_.Length; modelIndex++) {
					if (apdat_.chipModels_ [modelIndex] != null) {
						data.ChipModel chipModel = apdat_.chipModels_ [modelIndex];
						if (chipModel.Check (512)) {
							for (int buildingIndex = 0; buildingIndex < apdat_.map_.modelTable_ [chipModel.id_].elementCount; buildingIndex++) {
								game.Building candidate = (game.Building)apdat_.map_.modelTable_ [chipModel.id_].elementData [buildingIndex];
								if (candidate.buildWait_ <= 0 && (bestBuilding == null || bestBuilding.GetSpec (1) < candidate.GetSpec (1))) {
									bestBuilding = candidate;
								}
							}
						}
					}
				}
				// Slot 6 and mapchip_ are set only when such a building exists. Otherwise slot 6
				// stays 0.
				if (bestBuilding != null) {
					mapchip_ = bestBuilding.mapchip_;
					values [6] = bestBuilding.GetSpec (1);
				}
				// Each raw value is weighted by POINT_MUL as a percentage, and integer division
				// truncates. Example: a value of 250 with a multiplier of 40 gives 100. Slots 5
				// and 10 are still 0 here, so their entries are overwritten next.
				for (int index = 0; index < values.Length; index++) {
					edPoints_ [index] = values [index] * POINT_MUL [index] / 100L;
				}
				// The first subtotal sums the weighted points of indices 0 up to POINT_PAGE[0] -
				// 3.
				for (int index = 0; index < POINT_PAGE [0] - 2; index++) {
					values [5] += edPoints_ [index];
				}
				edPoints_ [5] = values [5];
				// The second subtotal sums from index 0 up to POINT_PAGE[1] - 3. If that range
				// reaches index 5, the first subtotal stored just above is included.
				for (int index = 0; index < POINT_PAGE [1] - 2; index++) {
					values [10] += edPoints_ [index];
				}
				edPoints_ [10] = values [10];
				// Index 0 is formatted as a yen amount, and every other index uses comma grouping.
				for (int index = 0; index < edPoints_.Length; index++) {
					if (index == 0) {
						edItems_ [index] = MyFormBase.LT (POINT_STR [index], MyFormBase.YEN (values [index]));
					} else {
						edItems_ [index] = MyFormBase.LT (POINT_STR [index], main.AppData.CommaSeparate (values [index]));
					}
				}
			} else if (type_ == TYPE_EVENT) {
				// Five resource slots are allocated before the first event is started with
				// SetEvent(0).
				resEvents_ = new ResourceManager[5];
				SetEvent (0);
			} else if (type_ == TYPE_SAVE_MENU) {
				AddMenu (6, 1);
				AddMenu (7, 1);
				AddMenu (8, 1);
			} else if (type_ == TYPE_BUILD) {
				// Groups chip model indices with state_ 1 and flag 2048 into three category lists.
				// A negative category is clamped to 0.
				FastVector[] categoryLists = new FastVector[3];
				for (int index = 0; index < categoryLists.Length; index++) {
					categoryLists [index] = new FastVector();
				}
				for (int modelIndex = 0; modelIndex < apdat_.chipModels_.Length; modelIndex++) {
					if (apdat_.chipModels_ [modelIndex] != null) {
						if (apdat_.chipModels_ [modelIndex].state_ == 1) {
							data.ChipModel chipModel = apdat_.chipModels_ [modelIndex];
							if (chipModel.Check (2048)) {
								int category = main.AppData.ClampMin (chipModel.category_, 0);
								categoryLists [category].AddElement (new java.lang.JInteger (modelIndex));
							}
						}
					}
				}
				for (int listIndex = 0; listIndex < categoryLists.Length; listIndex++) {
					fastVector = categoryLists [listIndex];
					// Bubble sort ascending by sort_. Swaps happen only when the earlier value is
					// strictly greater, so equal sort_ values keep their model-index order.
					for (int pass = 0; pass < fastVector.elementCount - 1; pass++) {
						for (int pos = fastVector.elementCount - 1; pos > pass; pos--) {
							if (apdat_.chipModels_ [((java.lang.JInteger)fastVector.elementData [pos - 1]).IntValue ()].sort_ > apdat_.chipModels_ [((java.lang.JInteger)fastVector.elementData [pos]).IntValue ()].sort_) {
								object swap = fastVector.elementData [pos];
								fastVector.elementData [pos] = fastVector.elementData [pos - 1];
								fastVector.elementData [pos - 1] = swap;
							}
						}
					}
				}
				// Bit 8 of save int 7 reserves two leading slots in category 0 instead of one.
				// Model entries are stored as {haveNum_, modelIndex}.
				bool extended = kairo.unity.util.BitUtil.Check (apdat_.save_.ints [7], 8);
				buildList_ = new int[3][][];
				for (int category = 0; category < categoryLists.Length; category++) {
					int offset = 0;
					if (category == 0) {
						if (extended) {
							offset = 2;
						} else {
							offset = 1;
						}
					}
					buildList_ [category] = new int[categoryLists [category].elementCount + offset][];
					for (int index = 0; index < categoryLists [category].elementCount; index++) {
						int modelIndex = ((java.lang.JInteger)categoryLists [category].elementData [index]).IntValue ();
						buildList_ [category] [index + offset] = new int[]{apdat_.chipModels_ [modelIndex].haveNum_, modelIndex};
					}
				}
				// Moves models into the reserved slots and inserts marker rows {-1} and {-2}.
				// Extended example: [_, _, A, B, C] becomes [A, {-1}, B, {-2}, C]. Otherwise [_,
				// A, B] becomes [A, {-1}, B]. This relies on category 0 holding at least two
				// models in the extended case and one otherwise.
				if (extended) {
					buildList_ [0] [0] = buildList_ [0] [2];
					buildList_ [0] [1] = new int[]{ -1 };
					buildList_ [0] [2] = buildList_ [0] [3];
					buildList_ [0] [3] = new int[]{ -2 };
				} else {
					buildList_ [0] [0] = buildList_[0] [1];
					buildList_ [0] [1] = new int[]{ -1 };
				}
				buildCategory_ = 0;
				// Event 162 runs only the first time, because CheckAlreadyEvent guards it. Events
				// 138, 176, 143, 136 and 144 below use the same pattern.
				if (!apdat_.CheckAlreadyEvent (162)) {
					apdat_.ExecEvent (162);
				}
			} else if (type_ == TYPE_MEMBERLIST) {
				// Two fixed tabs, plus the ids of all staff in staves_ order.
				fastVector = new FastVector ();
				fastVector.AddElement (new java.lang.JInteger (0));
				fastVector.AddElement (new java.lang.JInteger (1));
				tabs_ = apdat_.IntegerFastVectorToIntAry (fastVector);
				fastVector = new FastVector ();
				for (int index = 0; index < apdat_.staves_.elementCount; index++) {
					data.Character character = (data.Character)apdat_.staves_.elementData [index];
					fastVector.AddElement (new java.lang.JInteger (character.id_));
				}
				list1_ = apdat_.IntegerFastVectorToIntAry (fastVector);
			} else if (type_ == TYPE_LAYOFF) {
				list1_ = new int[apdat_.staves_.elementCount];
				for (int index = 0; index < list1_.Length; index++) {
					data.Character character = (data.Character)apdat_.staves_.elementData [index];
					list1_ [index] = character.id_;
				}
			} else if (type_ == TYPE_COOK_INFO) {
				list1_ = new int[apdat_.staves_.elementCount];
				for (int index = 0; index < list1_.Length; index++) {
					data.Character character = (data.Character)apdat_.staves_.elementData [index];
					list1_ [index] = character.id_;
				}
			} else if (type_ == TYPE_EMPLOY) {
				// Sorts the list1_ supplied before Init in descending order of money_. New
				// characters get 100000000 added, so they lead. Example: a new character with 500
				// scores 100000500 and sorts ahead of an existing one with 9000.
				for (int pass = 0; pass < list1_.Length - 1; pass++) {
					for (int pos = list1_.Length - 1; pos > pass; pos--) {
						int prevMoney = apdat_.characters_ [list1_ [pos - 1]].money_;
						if (apdat_.characters_ [list1_ [pos - 1]].new_) {
							prevMoney += 100000000;
						}
						int curMoney = apdat_.characters_ [list1_ [pos]].money_;
						if (apdat_.characters_ [list1_ [pos]].new_) {
							curMoney += 100000000;
						}
						if (prevMoney < curMoney) {
							int swap = list1_ [pos];
							list1_ [pos] = list1_ [pos - 1];
							list1_ [pos - 1] = swap;
						}
					}
				}
				// list2_ is a zeroed array with one slot per character.
				list2_ = new int[apdat_.characters_.Length];
			} else if (type_ == TYPE_LEVELUP_COOKSELECT) {
				list1_ = new int[apdat_.staves_.elementCount];
				for (int index = 0; index < list1_.Length; index++) {
					data.Character character = (data.Character)apdat_.staves_.elementData [index];
					list1_ [index] = character.id_;
				}
			} else if (type_ == TYPE_BUILD_INFO) {
				// Without a mapchip_, chipModel_ must already be set, because it is read directly
				// below.
				if (mapchip_ != null) {
					chipModel_ = mapchip_.GetModel ();
				}
				buildFrame_ = chipModel_.frame_ * 100;
				workerFrame_ = 0;
				game.Building building = null;
				if (mapchip_ != null) {
					building = mapchip_.GetBuilding ();
				}
				// Tabs are {1} for model type 4, {0, 2} for models flagged 256 that pass
				// CheckEnableSpec, and {0} otherwise, since new int[1] holds a single zero.
				if (chipModel_.type_ == 4) {
					tabs_ = new int[]{
						1
					};
				} else if (chipModel_.Check (256) && chipModel_.CheckEnableSpec ()) {
					tabs_ = new int[]{
						0,
						2
					};
				} else {
					tabs_ = new int[1];
				}
				// Replaces the buildFrame_ computed above with the placed chip's own frame, or
				// with the model frame floored at 0.
				if (mapchip_ != null) {
					chipModel_ = mapchip_.GetModel ();
					buildFrame_ = mapchip_.GetFrame ();
				} else {
					buildFrame_ = main.AppData.ClampMin (chipModel_.frame_, 0);
				}
				// link_ starts true only for a model with no placed chip. A placed chip lacking
				// flag 1024, or one still constructing, also ends up true through the else branch.
				link_ = (mapchip_ == null);
				if (mapchip_ == null || (mapchip_.Check (1024) && !mapchip_.IsConstructing ())) {
					// For a finished, flagged chip, link_ becomes true only if a route exists. A
					// DFS route map is built from the first model-18 building, the target is moved
					// to the lowest map chip at its position when there is one, and a near
					// neighbour node is searched for. With no model-18 building, link_ stays
					// false.
					if (mapchip_ != null && apdat_.map_.modelTable_ [18].elementCount > 0) {
						game.Building origin = (game.Building)apdat_.map_.modelTable_ [18].elementData [0];
						game.RouteNode[][] routeMapDFS = apdat_.map_.GetRouteMapDFS ((int)origin.mapchip_.xi_, (int)origin.mapchip_.yi_);
						game.MapChip target = mapchip_;
						game.MapChip lowestMapChip = apdat_.GetLowestMapChip (routeMapDFS, target.xi_, target.yi_);
						if (lowestMapChip != null) {
							target = lowestMapChip;
						}
						game.RouteNode nearNeighborNode = apdat_.GetNearNeighborNode (routeMapDFS, target.xi_, target.yi_, 0);
						if (nearNeighborNode != null) {
							link_ = true;
						}
					}
				} else {
					link_ = true;
				}
			}
			else if (type_ == TYPE_TRIAL_ROOM) {
				tabs_ = new int[]{
					2
				};
				// value1_ counts finished buildings of model 27.
				value1_ = 0;
				for (int index = 0; index < apdat_.map_.modelTable_ [27].elementCount; index++) {
					game.Building building = (game.Building)apdat_.map_.modelTable_ [27].elementData [index];
					if (building.buildWait_ <= 0) {
						value1_++;
					}
				}
				// Selects the first entry whose list2_ flag is 1 and scrolls to it. Both list1_
				// and list2_ must be set before Init.
				for (int index = 0; index < list2_.Length; index++) {
					if (list2_ [index] == 1) {
						select_ = index;
						ScrollUpdate (list1_.Length, 5);
						break;
					}
				}
				// The two talk forms are pushed once. Save int 84 is set to 1 before they are
				// pushed, and the trigger requires exactly one finished model-27 building and at
				// least two entries in list1_.
				if (value1_ == 1 && list1_.Length >= 2 && apdat_.save_.ints [84] == 0) {
					apdat_.save_.ints [84] = 1;
					base.Push (MakeTalkForm (0, "職人が増えましたので、\n開発者が変更出来ます。", null));
					base.Push (MakeTalkForm (0, "参加状態の職人を選択すると、解除されて他の職人が選べるようになります。", null));
				}
			} else if (type_ == TYPE_DESTROY_RECIPE) {
				tabs_ = new int[]{
					0,
					1,
					2
				};
				// list2_ gets one zeroed flag per recipe in recipes_[0], and ary1_ holds the same
				// recipe references.
				list2_ = new int[apdat_.recipes_ [0].elementCount];
				ary1_ = new FastVector ();
				for (int index = 0; index < apdat_.recipes_ [0].elementCount; index++) {
					ary1_.AddElement (apdat_.recipes_ [0].elementData [index]);
				}
			} else if (type_ == TYPE_TRIAL_RESULT) {
				recipe_.new_ = true;
				// The notice counter is set to 60 * 20 = 1200.
				recipe_.newNoticeWait_ = 60 * 20;
				recipe_.UpdateCookSpeedRank ();
				ary1_ = new FastVector ();
				ary1_.AddElement (recipe_);
				tabs_ = new int[]{
					0,
					1,
					2
				};
			} else if (type_ == TYPE_RECIPE_INFO) {
				tabs_ = new int[]{
					0,
					1,
					2
				};
			} else if (type_ == TYPE_BEST_RECIPE) {
				tabs_ = new int[]{
					0,
					1,
					2
				};
				ary1_ = new FastVector ();
				ary1_.AddElement (apdat_.bestRecipe_);
			} else if (type_ == TYPE_RECIPE_STOCK) {
				tabs_ = new int[]{
					0,
					1,
					2
				};
			} else if (type_ == TYPE_RECIPE_CONTEST) {
				tabs_ = new int[]{
					1,
					2
				};
			} else if (type_ == TYPE_NEW_INGREDIENT || type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_CUSTOMER || type_ == TYPE_NEW_COOKTYPE) {
				resEvents_ = new ResourceManager[5];
				// Customer events use id 4, and the other three types use id 2. All four set
				// jingle_ to 4.
				if (type_ == TYPE_NEW_CUSTOMER) {
					eventIds_ = new int[]{4};
				} else {
					eventIds_ = new int[]{2};
				}
				SetEvent (0);
				jingle_ = 4;
			} else if (type_ == TYPE_ORG_BASELIST) {
				ary1_ = new FastVector ();
				// A single contents array, with main and sub slots filled with -1, is reused for
				// every candidate. Only the first main slot is set to the ingredient id before
				// each Create call.
				int[][] contents = new int[2][];
				contents [0] = new int[cookType_.mainContents_];
				contents [1] = new int[cookType_.subContents_];
				main.AppData.ArrayInit (contents, -1);
				for (int index = 0; index < apdat_.ingredientData_.Length; index++) {
					data.IngredientData ingredient = apdat_.ingredientData_ [index];
					if (ingredient.type_ != 1 && ingredient.state_ == 1 && ingredient.CheckUse (cookType_.id_)) {
						contents [0] [0] = ingredient.id_;
						game.Recipe recipe = game.Recipe.Create (cookType_.id_, contents);
						recipe.name_ = ingredient.name_;
						// Cook types 1 and 2 append cookType_.omit_ to the ingredient name.
						if (cookType_.id_ == 1 || cookType_.id_ == 2) {
							recipe.name_ += cookType_.omit_;
						}
						ary1_.AddElement (recipe);
					}
				}
				// Ceiling division into pages of 7. Example: 15 recipes gives (15 + 6) / 7 = 3
				// pages.
				pagesNum_ = (ary1_.elementCount + 7 - 1) / 7;
				tabs_ = new int[]{
					3,
					0,
					1,
					2
				};
				// Staff with any state_ other than 2 are sorted by status_[1] in descending order.
				fastVector = new FastVector ();
				for (int index = 0; index < apdat_.staves_.elementCount; index++) {
					data.Character staff = (data.Character)apdat_.staves_.elementData [index];
					if (staff.state_ != 2) {
						fastVector.AddElement (new java.lang.JInteger (staff.id_));
					}
				}
				for (int pass = 0; pass < fastVector.elementCount - 1; pass++) {
					for (int pos = fastVector.elementCount - 1; pos > pass; pos--) {
						data.Character prev = apdat_.characters_ [((java.lang.JInteger)fastVector.elementData [pos - 1]).IntValue ()];
						data.Character cur = apdat_.characters_ [((java.lang.JInteger)fastVector.elementData [pos]).IntValue ()];
						if (prev.status_ [1] < cur.status_ [1]) {
							main.AppData.ArrayChange (fastVector, pos - 1, pos);
						}
					}
				}
				int cookCount = 0;
				for (int index = 0; index < apdat_.map_.modelTable_ [27].elementCount; index++) {
					game.Building building = (game.Building)apdat_.map_.modelTable_ [27].elementData [index];
					if (building.buildWait_ <= 0) {
						cookCount++;
					}
				}
				// Trims the sorted staff to the number of finished model-27 buildings. Example: 5
				// staff and 3 buildings keeps the top 3, and no such building leaves the list
				// empty. GetCookPower then rates the kept staff.
				while (cookCount < fastVector.elementCount) {
					fastVector.RemoveElementAt (fastVector.elementCount - 1);
				}
				value2_ = apdat_.GetCookPower (fastVector);
				if (!apdat_.CheckAlreadyEvent (138)) {
					apdat_.ExecEvent (138);
				}
			} else if (type_ == TYPE_ORG_BASESEL) {
				tabs_ = new int[]{
					0,
					1
				};
			} else if (type_ == TYPE_RECIPE_EDITOR) {
				ary1_ = new FastVector ();
				int cookCount = 0;
				for (int index = 0; index < apdat_.map_.modelTable_ [27].elementCount; index++) {
					game.Building building = (game.Building)apdat_.map_.modelTable_ [27].elementData [index];
					if (building.buildWait_ <= 0) {
						cookCount++;
					}
				}
				FastVector activeStaff = new FastVector ();
				for (int index = 0; index < apdat_.staves_.elementCount; index++) {
					data.Character staff = (data.Character)apdat_.staves_.elementData [index];
					if (staff.state_ == 1) {
						activeStaff.AddElement (staff);
					}
				}
				data.Character[] staffArray = new data.Character[activeStaff.elementCount];
				for (int index = 0; index < activeStaff.elementCount; index++) {
					staffArray [index] = (data.Character)activeStaff.elementData [index];
				}
				// Staff whose id matches save int 80 or 81 get 1000 added to status_[1], so they
				// sort ahead of the others.
				for (int pass = 0; pass < staffArray.Length - 1; pass++) {
					for (int pos = staffArray.Length - 1; pos > pass; pos--) {
						int prevPower = staffArray [pos - 1].status_ [1];
						if (staffArray [pos - 1].id_ == apdat_.save_.ints [80] || staffArray [pos - 1].id_ == apdat_.save_.ints [81]) {
							prevPower += 1000;
						}
						int curPower = staffArray [pos].status_ [1];
						if (staffArray [pos].id_ == apdat_.save_.ints [80] || staffArray [pos].id_ == apdat_.save_.ints [81]) {
							curPower += 1000;
						}
						if (prevPower < curPower) {
							data.Character swap = staffArray [pos];
							staffArray [pos] = staffArray [pos - 1];
							staffArray [pos - 1] = swap;
						}
					}
				}
				// Takes at most one staff id per finished model-27 building, in sorted order.
				for (int index = 0; index < cookCount && index < staffArray.Length; index++) {
					ary1_.AddElement (new java.lang.JInteger (staffArray [index].id_));
				}
				select_ = 1;
				if (!apdat_.CheckAlreadyEvent (176)) {
					apdat_.ExecEvent (176);
				}
			} else if (type_ == TYPE_POWERUP_INGRLIST || type_ == TYPE_INGREDIENT_LIST || type_ == TYPE_RECIPE_EDITOR_INGREDIENT) {
				if (type_ == TYPE_RECIPE_EDITOR_INGREDIENT) {
					tabs_ = new int[]{
						3,
						0,
						1
					};
				} else if (type_ == TYPE_INGREDIENT_LIST) {
					tabs_ = new int[]{
						0,
						1
					};
				} else if (type_ == TYPE_POWERUP_INGRLIST) {
					tabs_ = new int[]{
						0,
						1
					};
				}
				// list1_ is built only when it was not supplied. It holds ingredients with state_
				// 1, and type-1 ingredients are left out for the power-up list.
				if (list1_ == null) {
					for (int index = 0; index < apdat_.ingredientData_.Length; index++) {
						data.IngredientData ingredient = apdat_.ingredientData_ [index];
						if (ingredient.state_ == 1) {
							if (type_ != TYPE_POWERUP_INGRLIST || ingredient.type_ != 1) {
								fastVector.AddElement (new java.lang.JInteger (ingredient.id_));
							}
						}
					}
					list1_ = apdat_.IntegerFastVectorToIntAry (fastVector);
				}
				// Ceiling division into pages of 6. Example: 13 ingredients gives 3 pages.
				pagesNum_ = (list1_.Length + 6 - 1) / 6;
				ScrollUpdateTable (list1_.Length, 6);
				if (type_ == TYPE_POWERUP_INGRLIST && !apdat_.CheckAlreadyEvent (143)) {
					apdat_.ExecEvent (143);
				}
			} else {
				if (type_ == TYPE_COOKTEST) {
					qlist1_ = new int[apdat_.cookTypeData_.Length][];
					qlist2_ = new int[apdat_.cookTypeData_.Length][];
					clist1_ = new int[apdat_.cookTypeData_.Length][][];
					value1_ = 0;
					select_ = 0;
					page_ = 0;
					int typeIndex = 0;
					while (typeIndex < apdat_.cookTypeData_.Length) {
						data.CookTypeData cookTypeData = apdat_.cookTypeData_ [typeIndex];
						// Each cook type gets main slots followed by sub slots. Main slots draw
						// ingredient type 0 and sub slots draw type 1.
						int slotCount = cookTypeData.mainDefinition_ [1] + cookTypeData.subDefinition_ [1];
						qlist1_ [typeIndex] = new int[slotCount];
						qlist2_ [typeIndex] = new int[slotCount];
						int[][] candidates = new int[slotCount][];
						clist1_ [typeIndex] = candidates;
						for (int slot = 0; slot < slotCount; slot++) {
							int ingredientType = 1;
							if (slot < cookTypeData.mainDefinition_ [1]) {
								ingredientType = 0;
							}
							fastVector = new FastVector ();
							// Each slot's candidate list starts with -1, followed by
							// ingredientData_ array indices, not ids.
							fastVector.AddElement (new java.lang.JInteger (-1));
							for (int index = 0; index < apdat_.ingredientData_.Length; index++) {
								data.IngredientData ingredient = apdat_.ingredientData_ [index];
								if (ingredient.type_ == ingredientType && ingredient.CheckUse (cookTypeData.id_)) {
									fastVector.AddElement (new java.lang.JInteger (index));
								}
							}
							candidates [slot] = apdat_.IntegerFastVectorToIntAry (fastVector);
						}
						typeIndex++;
					}
				} else if (type_ == TYPE_CUSTOMER) {
					data.Character character = human_.GetCharacter ();
					tabs_ = new int[]{
						0,
						1,
						2
					};
					ary1_ = new FastVector ();
					int customerType = character.GetCustomerType ();
					for (int index = 0; index < apdat_.ingredientData_.Length; index++) {
						data.IngredientData ingredient = apdat_.ingredientData_ [index];
						// Ingredients with state_ 1, type_ other than 1 and without flag 4 become
						// {index, affinity, score}. The score is affinity * 1000000 plus the first
						// two elements. Example: affinity 4 with elements 30 and 20 gives 4000050.
						if (ingredient.state_ == 1 && ingredient.type_ != 1 && !ingredient.Check (4)) {
							int affinity = ingredient.affinities_ [customerType];
							int score = affinity * 1000000 + ingredient.elements_ [0] + ingredient.elements_ [1];
							ary1_.AddElement (new int[]{
								index,
								affinity,
								score
							});
						}
					}
					// Sorted by score in descending order. Entries group by affinity as long as
					// the two element values sum below 1000000.
					for (int pass = 0; pass < ary1_.elementCount - 1; pass++) {
						for (int pos = ary1_.elementCount - 1; pos > pass; pos--) {
							int[] prev = (int[])ary1_.elementData [pos - 1];
							int[] cur = (int[])ary1_.elementData [pos];
							if (prev [2] < cur [2]) {
								main.AppData.ArrayChange (ary1_, pos - 1, pos);
							}
						}
					}
					qlist1_ = JTool.MakeArray<int[][]> (new int[]{
						2,
						4
					});
					main.AppData.ArrayInit (qlist1_, -1);
					// Row 0 takes up to four top entries and stops at the first with affinity <=
					// 2. Row 1 takes up to four from the bottom and stops at the first with
					// affinity >= 2. Affinity 2 appears in neither row, and unused slots stay -1.
					for (int index = 0; index < ary1_.elementCount && index < 4; index++) {
						int[] entry = (int[])ary1_.elementData [index];
						int affinity = entry [1];
						if (affinity <= 2) {
							break;
						}
						qlist1_ [0] [index] = entry [0];
					}
					for (int index = ary1_.elementCount - 1, slot = 0; index >= 0 && slot < 4; index--, slot++) {
						int[] entry = (int[])ary1_.elementData [index];
						int affinity = entry [1];
						if (affinity >= 2) {
							break;
						}
						qlist1_ [1] [slot] = entry [0];
					}
					// A first script of 25 with an order takes precedence. Otherwise the text
					// depends on customerType_.
					int[] firstScript = human_.GetFirstScript ();
					if (firstScript != null && firstScript [0] == 25 && human_.order_ != null) {
						text_ = MyFormBase.LT ("<0> を注文", human_.order_.name_);
					} else if (human_.customerType_ == 1) {
						// Fullness picks one of five messages, with bands at 30, 60, 90 and 100
						// and a last one above 100. Example: 75 falls in the third band. Flag 82
						// chooses a different set of five.
						int eatFullRatio = human_.GetEatFullRatio ();
						if (human_.Check (game.Human.FLAG_TEMPLEFT) && human_.visit_ != null && human_.visit_.model_.Check (512)) {
							text_ = MyFormBase.LT ("<0> に行こう。", human_.visit_.model_.name_);
						} else if (human_.Check (82)) {
							if (eatFullRatio <= 30) {
								text_ = "まだ物足りないなー。";
							} else if (eatFullRatio <= 60) {
								text_ = "もう少し食べれば良かったかも。";
							} else if (eatFullRatio <= 90) {
								text_ = "腹八分目だし、そろそろ帰ろう。";
							} else if (eatFullRatio <= 100) {
								text_ = "今日はたくさん食べたなー。";
							} else {
								text_ = "食べ過ぎて歩くの辛いや。";
							}
						} else if (eatFullRatio <= 30) {
							text_ = "はらぺこです。";
						} else if (eatFullRatio <= 60) {
							text_ = "まだまだ食べられそう。";
						} else if (eatFullRatio <= 90) {
							text_ = "そろそろお腹いっぱい。";
						} else if (eatFullRatio <= 100) {
							text_ = "もう満腹。";
						} else {
							text_ = "食べすぎたかも…。";
						}
					} else if (human_.customerType_ == 2) {
						if (human_.visit_ != null) {
							text_ = MyFormBase.LT ("<0> 目当てで来ました。", human_.visit_.model_.name_);
						} else {
							text_ = "お邪魔しました。";
						}
					} else {
						// For other customer types, one of four lines is picked at random.
						int pick = main.AppData.Random (4);
						if (pick == 0) {
							text_ = "うーん、お腹がすいた。";
						} else if (pick == 1) {
							text_ = "今日も疲れたな。";
						} else if (pick == 2) {
							text_ = "急に魚が食べたくなってきたぞ。";
						} else {
							text_ = "お、回転寿司か。いいかも。";
						}
					}
				} else if (type_ == TYPE_SHOP) {
					ary1_ = new FastVector ();
					// Lists items that are non-null, flagged 256, have state_ 1 and a non-zero
					// saleNum_. list2_ is a zeroed array with one slot per item.
					for (int index = 0; index < apdat_.itemData_.Length; index++) {
						data.ItemData item = apdat_.itemData_ [index];
						if (item != null && item.Check (256) && item.state_ == 1) {
							if (item.saleNum_ != 0) {
								ary1_.AddElement (new java.lang.JInteger (index));
							}
						}
					}
					list2_ = new int[apdat_.itemData_.Length];
					if (!apdat_.CheckAlreadyEvent (136)) {
						apdat_.ExecEvent (136, null, null);
					}
				} else if (type_ == TYPE_POWERUP_INGRSELECT || type_ == TYPE_INGREDIENT) {
					tabs_ = new int[]{
						0,
						1
					};
				} else if (type_ == TYPE_POWERUP_INGRITEM || type_ == TYPE_POWERUP_FACIITEM) {
					if (type_ == TYPE_POWERUP_INGRITEM && !apdat_.CheckAlreadyEvent (144)) {
						apdat_.ExecEvent (144);
					}
				} else if (type_ == TYPE_POWERUP_INGREXEC) {
					int[][] effects = itemData_.useEffectIngredient_ [ingredient_.id_];
					ary1_ = (fastVector = new FastVector ());
					FastVector results = fastVector;
					// Elements are stored as rows of [before, after], 4 of them, and affinities
					// likewise, 8 of them. Both columns start equal.
					int[][] elements = JTool.MakeArray<int[][]> (new int[]{
						4,
						2
					});
					for (int index = 0; index < elements.Length; index++) {
						elements [index] [0] = (elements [index] [1] = ingredient_.elements_ [index]);
					}
					int[][] affinities = JTool.MakeArray<int[][]> (new int[]{
						8,
						2
					});
					for (int index = 0; index < affinities.Length; index++) {
						affinities [index] [0] = (affinities [index] [1] = ingredient_.affinities_ [index]);
					}
					int useCount = ingredient_.itemUseNum_ [itemData_.id_];
					for (int index = 0; effects != null && index < effects.Length; index++) {
						int effectType = effects [index] [0];
						int amount = 0;
						int slot = 0;
						if (1 < effects [index].Length) {
							amount = effects [index] [1];
						}
						switch (effectType) {
						// Effects 3 to 6 change element slot effectType - 3. Unless the item has
						// flag 8, the amount shrinks to 75% per earlier use, truncating each time.
						// Example: 20 after two uses becomes 15 and then 11. The result is floored
						// at 0.
						case 3:
						case 4:
						case 5:
						case 6:
							{
								if (!itemData_.Check (8)) {
									for (int i = 0; i < useCount; i++) {
										amount = amount * 75 / 100;
									}
								}
								slot = effectType - 3;
								elements [slot] [1] = main.AppData.ClampMin (elements [slot] [1] + amount, 0);
								break;
							}
						// Effects 8 to 15 change affinity slot effectType - 8, clamped to 0..6,
						// and only when this item was never used on the ingredient. Any other
						// effect type is ignored.
						case 8:
						case 9:
						case 10:
						case 11:
						case 12:
						case 13:
						case 14:
						case 15:
							{
								if (useCount <= 0) {
									slot = effectType - 8;
									affinities [slot] [1] = main.AppData.Clamp (affinities [slot] [1] + amount, 0, 6);
								}
								break;
							}
						}
					}
					// Increases that push past the definition's upper value plus 30 are halved
					// beyond that limit. Example: current 100, limit 110 and gain 30 give 10 + 20
					// / 2 = 20, ending at 120. If the element is already over the limit, half the
					// gain is kept.
					for (int index = 0; index < elements.Length; index++) {
						if (elements [index] [0] < elements [index] [1]) {
							int current = ingredient_.elements_ [index];
							int limit = ingredient_.elementsDefinition_ [index] [1] + 30;
							int gain = elements [index] [1] - elements [index] [0];
							if (current + gain > limit) {
								int allowed = main.AppData.ClampMin (limit - current, 0);
								allowed += (gain - allowed) / 2;
								elements [index] [1] = elements [index] [0] + allowed;
							}
						}
					}
					// after starts at 1, so the third header value is the summed gain plus one.
					// Example: a gain of 20 gives 21.
					bool changed = false;
					int before = 0;
					int after = 1;
					int row = 0;
					while (row < elements.Length) {
						if (elements [row] [0] != elements [row] [1]) {
							changed = true;
						}
						before += elements [row] [0];
						after += elements [row] [1];
						row++;
					}
					// results is laid out as {0, changed, delta} followed by the element pairs,
					// then {1} and the affinity pairs when any affinity moved.
					results.AddElement (new int[]{
						0,
						changed ? 1 : 0,
						after - before
					});
					results.AddElement (elements);
					changed = false;
					for (int index = 0; index < affinities.Length; index++) {
						if (affinities [index] [0] != affinities [index] [1]) {
							changed = true;
						}
					}
					if (changed) {
						results.AddElement (new int[]{
							1
						});
						results.AddElement (affinities);
					}
					// Commits the change: the use count rises, and the after column is written
					// back to the ingredient.
					ingredient_.itemUseNum_ [itemData_.id_]++;
					for (int index = 0; index < ingredient_.elements_.Length; index++) {
						ingredient_.elements_ [index] = elements [index] [1];
					}
					for (int index = 0; index < ingredient_.affinities_.Length; index++) {
						ingredient_.affinities_ [index] = affinities [index] [1];
					}
					// With a recipe attached, the ingredient-level results are discarded and
					// replaced by the recipe-level outcome.
					if (recipe_ != null) {
						results.RemoveAllElements ();
						qlist1_ = new int[4][];
						// qlist1_ snapshots the ranks, points, element ranks and affinities before
						// UpdateRecipe. qlist2_ rows start at -1, except row 0, which is reset to
						// 0.
						qlist1_ [0] = new int[]{ recipe_.qualityRank_, recipe_.valueRank_ };
						qlist1_ [1] = main.AppData.ArrayCopy (recipe_.elementsPoint_);
						qlist1_ [2] = main.AppData.ArrayCopy (recipe_.elementRank_);
						qlist1_ [3] = main.AppData.ArrayCopy (recipe_.affinities_);
						qlist2_ = new int[3][];
						qlist2_ [0] = new int[4];
						qlist2_ [1] = new int[4];
						qlist2_ [2] = new int[8];
						main.AppData.ArrayInit (qlist2_, -1);
						main.AppData.ArrayInit (qlist2_ [0], 0);
						qary1_ = new FastVector[]{
							new FastVector (),
							new FastVector ()
						};
						qary1_ [0].AddElement (new java.lang.JInteger (recipe_.qualityRank_));
						qary1_ [1].AddElement (new java.lang.JInteger (recipe_.valueRank_));
						value1_ = 0;
						int[][] updateResult = apdat_.UpdateRecipe (recipe_);
						// recipe_ is looked up again by id after the update, and the affinities
						// read below come from that instance.
						recipe_ = apdat_.SearchRecipeInstance (recipe_.id_);
						int[] elementPoints = null;
						int[] affinityGain = null;
						if (updateResult != null) {
							elementPoints = updateResult [5];
							affinityGain = updateResult [8];
						}
						// Both columns of each point row hold the same updated value. The total
						// starts at 1 and adds every point. With no update result, the rows are
						// zero and flagged unchanged.
						int total = 1;
						bool pointsChanged;
						int[][] points;
						if (elementPoints == null) {
							points = JTool.MakeArray<int[][]> (new int[]{
								4,
								2
							});
							pointsChanged = false;
						} else {
							points = JTool.MakeArray<int[][]> (new int[]{
								4,
								2
							});
							pointsChanged = true;
							for (int index = 0; index < elementPoints.Length; index++) {
								points [index] [0] = (points [index] [1] = elementPoints [index]);
								total += elementPoints [index];
							}
						}
						results.AddElement (new int[]{
							0,
							pointsChanged ? 1 : 0,
							total
						});
						results.AddElement (points);
						if (affinityGain != null) {
							int[][] recipeAffinities = JTool.MakeArray<int[][]> (new int[]{
								8,
								2
							});
							for (int index = 0; index < recipeAffinities.Length; index++) {
								// Before values are rebuilt by subtracting the reported gain from
								// the updated affinities.
								recipeAffinities [index] [0] = recipe_.affinities_ [index] - affinityGain [index];
								recipeAffinities [index] [1] = recipe_.affinities_ [index];
							}
							results.AddElement (new int[]{
								1
							});
							results.AddElement (recipeAffinities);
						}
					}
				} else if (type_ == TYPE_POWERUP_FACIEXEC) {
					game.Building building = (mapchip_ == null) ? null : mapchip_.GetBuilding ();
					// value3_ gets a chair level only for model type 3, taken from the placed
					// building when there is one.
					if (chipModel_.type_ == 3) {
						if (building != null) {
							value3_ = apdat_.GetChairLevel (building);
						} else {
							value3_ = apdat_.GetChairLevel (chipModel_);
						}
					}
					ary1_ = (fastVector = new FastVector ());
					FastVector results = fastVector;
					// The first row of the effect gives gains for spec 2, spec 1 and comfort, in
					// that order. The second row gives affinity gains.
					int[][] itemUseEffect = GetItemUseEffect (building, chipModel_, itemData_);
					int[] specGain = itemUseEffect [0];
					int[] affinityGain = itemUseEffect [1];
					int[][] specs = JTool.MakeArray<int[][]> (new int[]{
						2,
						2
					});
					// Current values come from the placed building when there is one, and from the
					// model otherwise. Comfort uses the building's comfortable_ or the model's
					// spec 0.
					specs [0] [0] = (specs [0] [1] = ((building != null) ? building.GetSpec (2) : chipModel_.GetSpec (2)));
					specs [0] [1] += specGain [0];
					specs [1] [0] = (specs [1] [1] = ((building != null) ? building.GetSpec (1) : chipModel_.GetSpec (1)));
					specs [1] [1] += specGain [1];
					int[] comfort = new int[]{ 0, 0 };
					comfort [0] = (comfort [1] = ((building != null) ? building.comfortable_ : chipModel_.GetSpec (0)));
					comfort [1] += specGain [2];
					int[][] affinities = JTool.MakeArray<int[][]> (new int[]{
						8,
						2
					});
					for (int index = 0; index < affinities.Length; index++) {
						affinities [index] [0] = (affinities [index] [1] = chipModel_.affinities_ [index]);
						affinities [index] [1] += affinityGain [index];
					}
					bool changed = false;
					if (specGain [0] != 0 || specGain [1] != 0) {
						changed = true;
					}
					int primaryGain = specGain [0];
					// Spec-2 gain counts in steps of 25, plus the spec-1 gain. When both parts are
					// 0, any non-zero spec-2 gain still shows as 1 or -1. Examples: 60 and 0 give
					// 2, 10 and 0 give 1, and -10 and 0 give -1, since integer division truncates
					// toward zero.
					int rank = primaryGain / 25 + specGain [1];
					if (rank == 0 && primaryGain / 25 == 0) {
						if (primaryGain > 0) {
							rank = 1;
						} else if (primaryGain < 0) {
							rank = -1;
						}
					}
					results.AddElement (new int[]{
						0,
						changed ? 1 : 0,
						rank
					});
					results.AddElement (specs);
					changed = (specGain [2] != 0);
					if (changed) {
						results.AddElement (new int[]{
							2
						});
						results.AddElement (comfort);
					}
					changed = false;
					for (int index = 0; index < affinityGain.Length; index++) {
						if (affinityGain [index] != 0) {
							changed = true;
						}
					}
					if (changed) {
						results.AddElement (new int[]{
							1
						});
						results.AddElement (affinities);
					}
					// list5_ keeps the bonus specs from before this upgrade, in the order 2, 1, 0.
					// The new bonuses add each delta and are floored at 0.
					chipModel_.itemUseNum_ [itemData_.id_]++;
					list5_ = new int[3];
					list5_ [0] = chipModel_.GetBonusSpec (2);
					list5_ [1] = chipModel_.GetBonusSpec (1);
					list5_ [2] = chipModel_.GetBonusSpec (0);
					chipModel_.SetBonusSpec (2, main.AppData.ClampMin (chipModel_.GetBonusSpec (2) + (specs [0] [1] - specs [0] [0]), 0));
					chipModel_.SetBonusSpec (1, main.AppData.ClampMin (chipModel_.GetBonusSpec (1) + (specs [1] [1] - specs [1] [0]), 0));
					chipModel_.SetBonusSpec (0, main.AppData.ClampMin (chipModel_.GetBonusSpec (0) + (comfort [1] - comfort [0]), 0));
					for (int index = 0; index < chipModel_.affinities_.Length; index++) {
						chipModel_.affinities_ [index] = affinities [index] [1];
					}
					// A comfort change refreshes every building of this model through
					// UpdateComfortable(false).
					if (comfort [0] != comfort [1]) {
						FastVector buildings = apdat_.map_.modelTable_ [chipModel_.id_];
						for (int index = 0; index < buildings.elementCount; index++) {
							game.Building target = (game.Building)buildings.elementData [index];
							target.UpdateComfortable (false);
						}
					}
					// Save int 61 is set to 10 on every facility upgrade.
					apdat_.save_.ints [61] = 10;
				} else if (type_ == TYPE_COOK_SETTING) {
					// mapchip_ must hold a building. page_ moves to its occupant's position in
					// list1_, and it is left unchanged when there is no occupant or no match.
					list1_ = new int[apdat_.staves_.elementCount];
					for (int index = 0; index < apdat_.staves_.elementCount; index++) {
						list1_ [index] = ((data.Character)apdat_.staves_.elementData [index]).id_;
					}
					game.Building building = mapchip_.GetBuilding ();
					if (building.human_ != null) {
						game.Human human = building.human_;
						for (int index = 0; index < list1_.Length; index++) {
							if (human.characterIndex_ == list1_ [index]) {
								page_ = index;
								break;
							}
						}
					}
				} else if (type_ == TYPE_NEW_INGREDIENT || type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_CUSTOMER || type_ == TYPE_NEW_COOKTYPE) {
					jingle_ = 4;
				} else {
					// For any other type, setup is delegated to _init2. If this form is not
					// registered with formMan_ afterwards, Init returns early and skips
					// SetSoftlabel.
					_init2 ();
					if (formMan_.GetFormIndex (this) == -1) {
						return true;
					}
				}
			}
			// Soft labels are set after the type-specific setup, on every path except the early
			// return above.
			SetSoftlabel ();
			return true;
		}
	}
}
