/*
 * Runs one tick of a SubForm screen for the screen kinds handled here, chosen by type_, and passes
 * any other kind on to _update4. Most branches follow one pattern. First they take in the result
 * of a child dialog_ that has just closed. Then they read the cursor keys, and on confirm they
 * either build and Push a child SubForm or Pop with a result. The animated screens (training,
 * level-ups, ranking, judgment) step frame_, frame2_, mode_ and value1_ on every call, so they
 * depend on one call per frame. Choices are written into apdat_, its save_.ints slots and its
 * event flags.
 */
using UnityEngine;

using java.lang;

using kairo;
using kairo.unity;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.util;

using data;
using game;
using main;

using CP = kairo.unity.@base.CP;

namespace form {
public partial class SubForm : MyFormBase {
	/// <summary>
	/// A branch that returns early skips SetSoftlabel at the end. Every branch that falls through
	/// refreshes the soft labels and returns true.
	/// </summary>
	private bool _update3() {
		if (type_ == TYPE_POWERUP_INGREXEC || type_ == TYPE_POWERUP_FACIEXEC) { //食材特訓実行
			frame_++;
			var end = false;
			// ary1_ is used up two entries at a time. The first entry of each pair is an int[]:
			// its [0] picks the ingredient display (0) or the character display, and its [1] marks
			// the active ingredient case (0).
			int[] pair = (int[])ary1_.elementData[0];
			if (pair[0] == 0) { //食材レンダリング中
				var active = pair[1] == 0;
				// The cue plays once per pair, on tick 40, because frame_ is reset to 0 for each
				// new pair.
				if (frame_ == 40) { //特訓終了アップ
					if (active) {
						apdat_.PlaySe(13);
					} else {
						apdat_.PlaySe(12);
					}
				}
				if (active) { //食材レンダリングがアクティブ
					// Without a recipe the step ends on a timer (55 ticks here, 97 in the other
					// case). With a recipe it ends when value1_ becomes 1.
					if (recipe_ == null && frame_ >= 55 || recipe_ != null && value1_ == 1) {//食材レンダリング終了
						// Three or more entries mean another pair follows, so the screen moves on
						// without a key press. Only the last pair waits for confirm.
						if (ary1_.elementCount >= 3) { //次もある
							frame_ = 0;
							value1_ = 0;
							ary1_.RemoveElementAt(0);
							ary1_.RemoveElementAt(0);
						} else if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
							end = true;
						}
					}
				} else { //次
					if (recipe_ == null && frame_ >= 97 || recipe_ != null && value1_==1) {
						if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
							if (ary1_.elementCount <= 2) {
								end = true;
							} else {
								frame_ = 0;
								value1_ = 0;
								ary1_.RemoveElementAt(0);
								ary1_.RemoveElementAt(0);
							}
						}
					}
				}
			} else { //キャラ
				// A character pair is removed only after at least 60 ticks and a confirm press.
				if (frame_ >= 60 && canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
					ary1_.RemoveElementAt(0);
					ary1_.RemoveElementAt(0);
					if (ary1_.elementCount == 0) {
						end = true;
					} else {
						frame_ = 0;
					}
				}
			}
			if (end) {
				// Ingredient training pushes the recipe-update screen before this form pops
				// itself. Facility training only closes.
				if (type_ == TYPE_POWERUP_INGREXEC) {
					Push(new SubForm(TYPE_RECIPE_UPDATE));
				}
				return Pop();
			}
		} else if (type_ == TYPE_COOK_SETTING) { //調理器具設定実行
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT)) {
				// Adding Length-1 instead of subtracting 1 keeps the index non-negative; with 4
				// entries, page 0 goes to 3.
				page_ = (page_ + (list1_.Length-1)) % list1_.Length;
			} else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT)) {
				page_ = (page_ + 1) % list1_.Length;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				return Pop(list1_[page_]);
			} else if (apdat_.IsPushSoftLabel(2)) {
				return Pop();
			}
		} else if (type_ == TYPE_LEVELUP_COOKSELECT) { //調理リーダー選択
			if (dialog_ != null) {
				// The finally block clears dialog_ on both paths, including the return, so a
				// closed dialog's result is read only once.
				try {
					// Result 0 is the first button of the yes/no prompt pushed below. The
					// character on the current page becomes chara_, and the form closes with 0.
					if (dialog_.result_ == 0) {
						chara_ = apdat_.characters_[list1_[page_]];
						return Pop(0);
					}
				} finally {
					dialog_ = null;
				}
			}
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT)) {
				page_ = (page_ + (list1_.Length-1)) % list1_.Length;
			} else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT)) {
				page_ = (page_ + 1) % list1_.Length;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				Character chara = apdat_.characters_[list1_[page_]];
				// A character already in the trial gets a message. A character at maximum level
				// gets no response.
				if (apdat_.CheckLastTrialMember(chara)) { //試練参加済み
					return Push(LT("<0>さんは\n創作寿司の開発中です", chara.name_));
				} else if (!chara.CheckLevelMax()) {
					int lv = chara.GetLevelupData();
					// The level-up cost lv is compared with save_.ints[45]. If the amount there is
					// smaller, a message is shown instead of the prompt.
					if (apdat_.save_.ints[45] < lv) {
						return Push("すしコインが不足しています");
					} else {
						// With empty text, LT returns the argument itself, so the yes/no prompt
						// shows the cost number.
						return Push(LT("",lv), BUTTONSTR_HAI_IIE);
					}
				}
			} else if (apdat_.IsPushSoftLabel(2)) {
				return Pop();
			}
		} else if (type_ == TYPE_CONTEST_INFO) { //レシピ開発開始
			if (dialog_ != null) {
				// A result of -1 means the recipe list was cancelled; the dialog is dropped and
				// this screen stays open.
				if (dialog_.result_ != -1) {
					Recipe recipe = dialog_.recipe_;
					ContestData ctest = apdat_.contestData_[list1_[page_]];

					// Registration stores the contest id in slot 40 and the schedule in slots 38
					// and 39. It also keeps a copy of the chosen recipe as contestRecipe_.
					apdat_.save_.ints[40] = ctest.id_;
					apdat_.save_.ints[38] = 1; //現在設定は来月審査用
					apdat_.save_.ints[39] = 3;
					apdat_.contestRecipe_ = new Recipe(recipe);
					string time = string.Empty;
					// Slot 38 picks the timing text: 0 gives this month, 1 next month, and any
					// larger n gives "n months later".
					if (apdat_.save_.ints[38] == 0) {
						time = LT("今月");
					} else if (apdat_.save_.ints[38] == 1) {
						time = LT("来月");
					} else {
						time = LT("<0>ヶ月後", apdat_.save_.ints[38]);
					}
					// The contest name and the timing text are joined by a tab, the form LT uses
					// for several arguments.
					apdat_.ExecEvent(157, ctest.name_ + "\t" + time);
					// Entries marked in list2_ lose their new flag here, and also when the player
					// leaves by the cancel label below.
					for (int i = 0; i < list2_.Length; ++i) {
						if (list2_[i] > 0) {
							apdat_.contestData_[i].new_ = false;
						}
					}
					apdat_.save_.ints[82] = -1;
					return Pop();
				} else {
					dialog_ = null;
				}
			}
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT)) {
				page_ = (page_ + (list1_.Length - 1)) % list1_.Length;
			} else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT)) {
				page_ = (page_ + 1) % list1_.Length;
			}
			ScrollControl(2, 1);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				// Confirm acts only while slot 40 is -1 and slot 39 is 0, and only for a contest
				// whose state_ is 1.
				if (apdat_.save_.ints[40] == -1 && apdat_.save_.ints[39] == 0) {
					ContestData ctest = apdat_.contestData_[list1_[page_]];
					if (ctest.state_ == 1) {

						//登録可能職人判定
						int count = 0;
						// Counts the staff whose state_ is 1. With none, the contest cannot be
						// entered.
						for (int i = 0; i < apdat_.staves_.elementCount; ++i) {
							Character chara = (Character)apdat_.staves_.elementData[i];
							if (chara.state_ == 1) {
								count++;
							}
						}
						if (count == 0) {
							return Push("参加出来る職人がいません");
						}

						// Gathers every recipe from all recipe groups that fits the contest terms.
						// termType_ -1 accepts any cook type, and any other value requires a
						// match. A termIngredient_ other than -1 requires that ingredient id
						// somewhere in the recipe's contents.
						FastVector flist = new FastVector();
						for (int i = 0; i < apdat_.recipes_.Length; ++i) {
							FastVector rlist = apdat_.recipes_[i];
							for (int t = 0; t < rlist.elementCount; ++t) {
								Recipe recipe = (Recipe)rlist.elementData[t];
								if (ctest.termType_ != -1 && ctest.termType_ != recipe.cookType_) {
									continue;
								}
								if (ctest.termType_ == -1 && recipe.GetTypeA().Check(4)) { //リズム部門は含まない
									continue;
								}
								if (ctest.termIngredient_ != -1) {
									bool hasIngredient = false;
									for (int k=0; k<recipe.contents_.Length; ++k) {
										var ary = recipe.contents_[k];
										// The inner break leaves only the row loop; the check
										// after it leaves the outer loop as well.
										for (int j=0; j<ary.Length; ++j) {
											if (ary[j] == ctest.termIngredient_) {
												hasIngredient = true;
												break;
											}
										}
										if (hasIngredient) {
											break;
										}
									}
									if (!hasIngredient) {
										continue;
									}
								}
								flist.AddElement(recipe);
							}
						}
						// With no qualifying recipe, event 156 runs with the contest name and the
						// method returns without opening a list.
						if (flist.elementCount == 0) {
							apdat_.ExecEvent(156, ctest.name_, null);
							return true;
						}
						// The contest list gets the filtered recipes and the contest. Its result
						// comes back through dialog_ at the top of this branch on a later tick.
						dialog_ = new SubForm(TYPE_RECIPELIST_CONTEST);
						dialog_.ary1_ = flist;
						dialog_.contest_ = ctest;
						return Push(dialog_);
					}
				}
			} else if (apdat_.IsPushSoftLabel(2)) {
				for (int i = 0; i < list2_.Length; ++i) {
					if (list2_[i] > 0) {
						apdat_.contestData_[i].new_ = false;
					}
				}
				return Pop();
			}
		} else if (type_ == TYPE_LEVELUP_INGREXEC) { //食材レベルアップ実行
			// mode_ runs from 0 (lead-in until frame_ passes 15) to 1 (element counting until
			// frame_ passes 64), then to 2 (waiting for confirm).
			frame2_++;
			frame_++;
			if (mode_ == 1) {
				for (int i = 0; i < ingredient_.elements_.Length; ++i) {
					// The test holds when frame_ is 8 + 16 * i, so element 0 sounds at tick 8 and
					// element 1 at tick 24. No element past index 3 (tick 56) is reached before
					// mode 2 begins.
					if (10 + 32 * i + 6 == frame_ * 2) {
						if (list1_[i] > 0) {
							apdat_.PlaySe(12);
						}
					}
				}
			}
			if (mode_ == 0 && frame_ > 15) {
				mode_ = 1;
				frame_ = 0;
			}
			if (mode_ == 1 && frame_ > 64) {
				mode_ = 2;
				frame_ = 0;
			}
			if (mode_ == 2 && canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				// The gains in list1_ are applied only on confirm, so leaving earlier changes
				// nothing. list1_ needs an entry for each element.
				for (int i = 0; i < ingredient_.elements_.Length; ++i) {
					ingredient_.elements_[i] += list1_[i];
				}
				ingredient_.level_++;
				SubForm form = new SubForm(TYPE_RECIPE_UPDATE);
				Push(form);
				return Pop();
			}
		} else if (type_ == TYPE_LEVELUP_COOKEXEC) { //料理人レベルアップ実行
			frame_++;
			// Modes 0 and 1 are 20-tick pauses. Mode 2 hands out points, mode 3 is a 10-tick
			// pause, and mode 4 waits for confirm.
			if (mode_ == 0) {
				if (frame_ > 20) {
					mode_ = 1;
					frame_ = 0;
				}
			} else if (mode_ == 1) {
				if (frame_ > 20) {
					mode_ = 2;
					frame_ = 0;
				}
			} else if (mode_ == 2) {
				// A nonzero flash marker steps 1, 2, 3 and back to 0, so each flash lasts three
				// ticks.
				for (int i = 0; i < list3_.Length; ++i) {
					if (list3_[i] != 0) {
						list3_[i] = (list3_[i] + 1) % 4;
					}
				}
				// Points are handed out on two of every four ticks (frame_ 1, 4, 5, 8, 9 and so
				// on). list1_ is the target gain for each status, and list2_ is the amount shown
				// so far.
				if (frame_ / 2 % 2 == 0) {
					bool statusLeft = false;
					for (int i = 0; i < chara_.status_.Length; ++i) {
						if (list1_[i] != list2_[i]) {
							statusLeft = true;
						}
					}
					if (!statusLeft) {
						mode_ = 3;
						frame_ = 0;
						apdat_.PlaySe(12);
					} else {
						// Picks random statuses until one is still short of its target. statusLeft
						// guarantees that one exists, so the loop ends. Each point adds a flash
						// and an int[] with a random offset to ary1_.
						for (;;) {
							int r = AppData.Random(chara_.status_.Length);
							if (list1_[r] == list2_[r]) {
								continue;
							}
							list2_[r]++;
							list3_[r] = 1;
							int s = AppData.Random(60) - 30;
							ary1_.AddElement(new int[] { s, 0 });
							break;
						}
					}
				}
			} else if (mode_ == 3) {
				if (frame_ > 10) {
					mode_ = 4;
					frame_ = 0;
				}
			}
			if (mode_ == 4 && canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				// On confirm the level rises and the gains in list1_ are added to the statuses.
				// The last element of list1_ is added to money_.
				chara_.level_++;
				for (int i = 0; i < chara_.status_.Length; ++i) {
					chara_.status_[i] += list1_[i];
				}
				chara_.money_ += list1_[list1_.Length - 1];
				return Pop();
			}
		} else if (type_ == TYPE_ENDORSE) { //推薦レシピ変更
			if (dialog_ != null) {
				// list1_ maps the cursor position to an endorsement slot, or to -1.
				int select = list1_[select_];
				if (dialog_.result_ != -1 && select != -1 &&
				   apdat_.endorse_[select] != dialog_.recipe_) {
					if (dialog_.recipe_ != null) {
						// If the chosen recipe is already endorsed in another slot, that slot
						// takes this slot's old recipe, so the two swap. A null choice just clears
						// the slot.
						for (int i = 0; i < apdat_.endorse_.Length; ++i) {
							if (select != i && apdat_.endorse_[i] == dialog_.recipe_) {
								apdat_.endorse_[i] = apdat_.endorse_[select];
								break;
							}
						}
					}
					apdat_.endorse_[select] = dialog_.recipe_;
				}
				dialog_ = null;
			}
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT)) {
				select_ = (select_ + (apdat_.endorse_.Length - 1)) % apdat_.endorse_.Length;
			} else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT)) {
				select_ = (select_ + 1) % apdat_.endorse_.Length;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				Recipe curRecipe = null;
				if (list1_[select_] != -1) {
					curRecipe = apdat_.endorse_[list1_[select_]];
				}
				FastVector flist = new FastVector();
				// A null first row lets the player clear the current endorsement. It is added only
				// when the slot is filled.
				if (curRecipe != null) {
					flist.AddElement(null);
				}
				// With withHeaders false, no single-element header rows are added, so after the
				// optional null every row is {group index, recipe}.
				bool withHeaders = false;
				int t = -1;
				for (int i = 0; i < apdat_.recipes_.Length; ++i) {
					JInteger a = new JInteger(i);
					if (withHeaders) {
						flist.AddElement(new object[] { a });
					}
					for (int j = 0; j < apdat_.recipes_[i].elementCount; ++j) {
						Recipe recipe = (Recipe)apdat_.recipes_[i].elementData[j];
						if (t == -1) {
							t = flist.elementCount;
						}
						flist.AddElement(new object[] { a, recipe });
					}
				}
				int pri = 0;
				// blist marks each row whose recipe is endorsed in any slot. pri becomes the row
				// of the current slot's recipe.
				bool[] blist = new bool[flist.elementCount];
				for (int i = 0; i < blist.Length; ++i) {
					object[] tuple = (object[])flist.elementData[i];
					if (tuple == null || tuple.Length == 1) {
						continue;
					}
					Recipe recipe = (Recipe)tuple[1];
					for (int j = 0; j < apdat_.endorse_.Length; ++j) {
						if (apdat_.endorse_[j] != recipe) {
							continue;
						}
						blist[i] = true;
						if (curRecipe == recipe) {
							pri = i;
						}
					}
				}
				// With no current recipe, the cursor starts at the first unendorsed recipe, or at
				// the last row if all recipes are endorsed.
				if (pri == 0 && flist.elementCount>0 && flist.elementData[0] != null) {
					for (int i = 0; i < flist.elementCount; ++i) {
						object[] temp = (object[])flist.elementData[i];
						if (temp.Length == 1) {
							continue;
						}
						pri = i;
						if (!blist[i]) {
							break;
						}
					}
				}
				dialog_ = new SubForm(TYPE_ENDORSE_LIST);
				dialog_.ary1_ = flist;
				dialog_.selectList_ = blist;
				dialog_.select_ = pri;
				return Push(dialog_);
			} else if (apdat_.IsPushSoftLabel(2)) {
				// Leaving runs event 237 once, the first time at least one slot is filled.
				if (!apdat_.CheckAlreadyEvent(237)) {
					int count = 0;
					for (int i = 0; i < apdat_.endorse_.Length; ++i) {
						if (apdat_.endorse_[i] != null) {
							count++;
						}
					}
					if (count > 0) {
						apdat_.ExecEvent(237);
					}
				}
				return Pop();
			} else if (apdat_.IsPushSoftLabel(6)) {
				if (list1_[select_] != -1) {
					apdat_.endorse_[list1_[select_]] = null;
				}
			}
		} else if (type_ == TYPE_ENDORSE_LIST) { //推薦レシピ選択
			ScrollControlTable(ary1_.elementCount, 7);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				if (select_ < ary1_.elementCount) {
					object[] row = (object[])ary1_.elementData[select_];
					// A null row returns no recipe and a two-element row returns its recipe, both
					// with result 1. Header rows ignore confirm.
					if (row == null) {
						recipe_ = null;
						return Pop(1);
					} else if (row.Length == 2) {
						recipe_ = (Recipe)row[1];
						return Pop(1);
					}
				}
			} else if (apdat_.IsPushSoftLabel(2)) {
				return Pop();
			} else if (apdat_.IsPushSoftLabel(11)) {
				value1_ = (value1_ + 1) % tabs_.Length;
			}
		} else if (type_ == TYPE_RECIPE_LIST) { //レシピ一覧
			if (dialog_ != null) {
				if (dialog_.type_ == TYPE_COOKTYPE_SELECT) {
					if (dialog_.result_ != -1) {
						return Pop();
					}
				} else if (dialog_.type_ == TYPE_RECIPE_STOCK) {
					// After the stock viewer closes, each row's recipe is looked up again by id_,
					// and rows whose recipe is gone are removed. Walking from the end keeps
					// removals from shifting rows not yet visited.
					for (int i = ary1_.elementCount - 1; i >= 0; --i) {
						object[] pair = (object[])ary1_.elementData[i];
						if (pair == null || pair.Length != 2) {
							continue;
						}
						Recipe recipe = apdat_.SearchRecipeInstance(((Recipe)pair[1]).id_);
						if (recipe == null) {
							ary1_.RemoveElementAt(i);
						} else {
							pair[1] = recipe;
						}
					}
					// The cursor then moves to the row of the recipe the viewer last showed, and
					// the scroll follows it.
					Recipe shownRecipe = (Recipe)dialog_.ary1_.elementData[dialog_.page_];
					for (int i = 0; i < ary1_.elementCount; ++i) {
						object[] pair = (object[])ary1_.elementData[i];
						if (pair != null && pair.Length == 2 && shownRecipe == pair[1]) {
							select_ = i;
							ScrollUpdateTable(ary1_.elementCount, 7);
							break;
						}
					}
				}
				dialog_ = null;
			}
			ScrollControlTable(ary1_.elementCount, 7);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				if (select_ < ary1_.elementCount) {
					int num = select_;
					object[] row = (object[])ary1_.elementData[num];
					if (row == null) {
						dialog_ = OpenTrialStart();
						return true;
					}
					// A header row moves the cursor forward, at most twice and never past the list
					// end, to reach a recipe row.
					for (int i = 0; i < 2; ++i) {
						if (row.Length == 1 && num + 1 < ary1_.elementCount) {
							num++;
							row = (object[])ary1_.elementData[num];
						}
					}
					if (row.Length == 2) {
						dialog_ = new SubForm(TYPE_RECIPE_STOCK);
						dialog_.ary1_ = new FastVector();
						// The viewer gets all recipes in list order, and page_ is set to the
						// chosen row's position among them.
						for (int i = 0; i < ary1_.elementCount; ++i) {
							object[] pair = (object[])ary1_.elementData[i];
							if (pair == null) {
								continue;
							}
							if (pair.Length == 2) {
								dialog_.ary1_.AddElement((Recipe)pair[1]);
							}
							if (pair == row) {
								dialog_.page_ = dialog_.ary1_.elementCount - 1;
							}
						}
						return Push(dialog_);
					}
				}
			} else if (apdat_.IsPushSoftLabel(2)) {
				return Pop();
			} else if (apdat_.IsPushSoftLabel(11)) {
				value1_ = (value1_ + 1) % tabs_.Length;
			}
		} else if (type_ == TYPE_RECIPELIST_CONTEST) { //コンテスト・レシピ一覧
			if (dialog_ != null) {
				// The detail view shares ary1_ and may page through it, so the cursor follows the
				// page it ended on.
				select_ = dialog_.page_;
				ScrollUpdateTable(ary1_.elementCount, 7);
				if (dialog_.result_ != -1) {
					recipe_ = dialog_.recipe_;
					return Pop(dialog_.result_);
				}
				dialog_ = null;
			}
			ScrollControlTable(ary1_.elementCount, 7);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				if (select_ < ary1_.elementCount) {
					dialog_ = new SubForm(TYPE_RECIPE_CONTEST);
					dialog_.contest_ = contest_;
					dialog_.ary1_ = ary1_;
					dialog_.page_ = select_;
					return Push(dialog_);
				}
			} else if (apdat_.IsPushSoftLabel(2)) {
				return Pop();
			} else if (apdat_.IsPushSoftLabel(11)) {
				value1_ = (value1_ + 1) % tabs_.Length;
			}
		} else if (type_ == TYPE_RANKING) {
			if (mode_ == 0) {
				// list1_ holds a timer for each row. A row starts moving its shown score once its
				// timer reaches 2.
				for (int i = 0; i < 4; ++i) {
					list1_[i]++;
					if (list1_[i] >= 2) {
						// Each tick the shown score moves a third of the remaining gap, at least
						// 1, so it never overshoots. Going from 0 toward 90 it shows 30, 50, 63
						// and so on until equal.
						int diff = qlist1_[i][1] - qlist1_[i][0];
						int abs = JMath.Abs(diff);
						int mod = AppData.ClampMin(abs / 3, 1);
						if (diff > 0) {
							qlist1_[i][0] += mod;
						} else if (diff < 0) {
							qlist1_[i][0] -= mod;
						}
					}
					// Once a row's score matches and its timer is at least 10, a next row still
					// below -100 is set to -20 and starts counting. After the last row, value1_
					// marks the end and the cue frame is set.
					if (qlist1_[i][1] == qlist1_[i][0] && list1_[i] >= 10) {
						if (i + 1 < list1_.Length && list1_[i + 1] < -100) {
							list1_[i + 1] = -20;
						} else if (i == list1_.Length - 1 && value1_ == 0) {
							value1_ = 1;
							apdat_.resCom_.seb[27].SetCurFrame(15); //ランキング最後
						}
					}
				}
				if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
					// A confirm before the end finishes all rows at once and starts any row not
					// yet running.
					if (value1_ == 0) {
						for (int i = 0; i < 4; ++i) {
							qlist1_[i][0] = qlist1_[i][1];
							if (list1_[i] < 0) {
								list1_[i] = 0;
							}
						}
					} else {
						mode_ = 1;
						value1_ = -10;
						frame_ = 0;

						// list1_ is reused as {shown total, total score, rank}. The total is the
						// sum of the four row targets.
						list1_ = new int[3];
						list1_[0] = 0;
						list1_[1] = 0; //ミコの評価点数
						for (int i = 0; i < qlist1_.Length; ++i) {
							list1_[1] += qlist1_[i][1];
						}
						list1_[2] = 0;
						// The rank is the first index whose column-1 threshold is at least the
						// total. If none matches, the rank stays 0.
						for (int i = 0; i < AppData.RANKING_RANK_PARAM.Length; ++i) {
							if (list1_[1] <= AppData.RANKING_RANK_PARAM[i][1]) {
								list1_[2] = i;
								break;
							}
						}
					}
				}
			} else if (mode_ == 1) {
				// value1_ runs from -10 up to 0 as a 10-tick pause. At 0 the total counts up, 1 is
				// a 10-tick pause, and 2 waits for confirm.
				if (value1_ < 0) {
					value1_++;
					if (value1_ == 0) {
						frame_ = 0;
						frame2_ = 0;
					}
				} else if (value1_ == 0) {
					// Higher totals count for longer: under 100 takes 5 ticks, under 500 takes 20,
					// under 1000 takes 40, and anything else 60.
					int total = 60;
					if (list1_[1] < 100) {
						total = 5;
					} else if (list1_[1] < 500) {
						total = 20;
					} else if (list1_[1] < 1000) {
						total = 40;
					}
					list1_[0] = Graph.Easing(0, list1_[1], total, frame_, 60);
					if (frame_ >= total || list1_[0] == list1_[1]) {
						frame2_++;
						if (frame2_ > 3) {
							list1_[0] = list1_[1];
							value1_ = 1;
							frame_ = 0;
							frame2_ = 0;
						}
					} else {
						frame_++;
					}
				} else if (value1_ == 1) {
					frame_++;
					if (frame_ > 10) {
						value1_ = 2;
					}
				} else if (value1_ == 2) {
					frame_++;
					if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
						frame_ = 0;
						mode_ = 2;
						select_ = 4;
						if (!apdat_.CheckAlreadyEvent(240)) {
							apdat_.ExecEvent(240);
						}
					}
				}
				// Confirm during any of these stages shows the full total and jumps to the waiting
				// stage.
				if (value1_ < 10 && canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
					list1_[0] = list1_[1];
					value1_ = 2;
				}
			} else if (mode_ == 2) {
				if (canvas_.CheckKeyPulse(CP.MN_UP)) {
					select_ = (select_ + (5 - 1)) % (5);
				}
				if (canvas_.CheckKeyPulse(CP.MN_DOWN)) {
					select_ = (select_ + 1) % (5);
				}
				if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
					if (select_ == 0) {
						apdat_.ExecEvent(206);
					} else if (select_ == 1) {
						apdat_.ExecEvent(207);
					} else if (select_ == 2) {
						apdat_.ExecEvent(208);
					} else if (select_ == 3) {
						apdat_.ExecEvent(209);
					} else {
						// The last menu row publishes the result. It updates the latest and
						// greatest score, rank and section scores, and pays the prize for the rank
						// through event 173.
						apdat_.rankingPublishCount_++;
						apdat_.latestScore_ = list1_[1];
						apdat_.greatestScore_ = AppData.Max(apdat_.greatestScore_, apdat_.latestScore_);
						apdat_.latestRank_ = list1_[2];
						// The previous best rank is read before greatestRank_ changes, so ranking1
						// < ranking2 means a new best.
						int ranking1 = apdat_.greatestRank_;
						apdat_.greatestRank_ = AppData.Max(apdat_.greatestRank_, apdat_.latestRank_);
						for (int i = 0; i < 4; ++i) {
							apdat_.latestSectionScore_[i] = qlist1_[i][1];
							apdat_.greatestSectionScore_[i] = AppData.Max(apdat_.greatestSectionScore_[i], apdat_.latestSectionScore_[i]);
						}
						int pri = AppData.RANKING_RANK_PRIZE[apdat_.latestRank_];
						apdat_.ExecEvent(173, YEN(pri), new int[] { pri }); //ランキング貰賞金
						RankingData rdata = apdat_.rankingData_[0];
						int ranking2 = list1_[2];
						if (ranking1 < ranking2) {
							// The star count is column 0 of the rank table, halved.
							int star1 = AppData.RANKING_RANK_PARAM[ranking1][0] / 2;
							int star2 = AppData.RANKING_RANK_PARAM[ranking2][0] / 2;
							bool hasBonus = false;
							// Bonus checks and grants cover every rank from the old best to the
							// new one, both ends included.
							for (int i = ranking1; i <= ranking2; ++i) {
								if (rdata.bonus_[i].Length>0) {
									hasBonus = true;
									break;
								}
							}
							// Reaching the last rank runs the ranking's final script instead of
							// the star announcement.
							if (ranking2 == AppData.RANKING_RANK_PARAM.Length-1) {
								apdat_.ExecuteScript(rdata.finalScript_, true, rdata.name_, null, 0);
							} else if (star1 < star2) {
								int star = AppData.RANKING_RANK_PARAM[ranking2][0] / 2;
								string count = string.Empty;
								if (star == 1) {
									count = LT("一つ星");
								} else if (star == 2) {
									count = LT("二つ星");
								} else if (star == 3) {
									count = LT("三つ星");
								} else if (star == 4) {
									count = LT("四つ星");
								} else if (star == 5) {
									count = LT("五つ星");
								}
								apdat_.ExecEvent(174, count, null);
								if (hasBonus) {
									apdat_.ExecEvent(175, count, null);
								}
								apdat_.save_.ints[43]++;
							}
							for (int i = ranking1; i <= ranking2; ++i) {
								for (int j = 0; j < rdata.bonus_[i].Length; ++j) {
									int[] data = rdata.bonus_[i][j];
									apdat_.AddPopupScriptBuffer(new int[] { 9, data[0], data[1] }, 0, LT("副賞『<co=000080><0></co>』<1>個獲得", apdat_.itemData_[data[0]].name_ + "\t" + data[1]));
								}
							}
						}
						// If neither event 191 nor 192 has run yet, one of them runs, depending on
						// whether any star was reached. Otherwise the event for the current star
						// runs while its 220-series check is unset. This test reads those checks
						// before the loop below runs the 220-series events.
						if (!apdat_.CheckAlreadyEvent(191) && !apdat_.CheckAlreadyEvent(192)) {
							int star = AppData.RANKING_RANK_PARAM[ranking2][0] / 2;
							if (star == 0) {
								apdat_.ExecEvent(191);
							} else {
								apdat_.ExecEvent(192);
							}
						} else {
							int star = AppData.RANKING_RANK_PARAM[ranking2][0] / 2;
							if (star > 0 && !apdat_.CheckAlreadyEvent(220 + (star - 1))) {
								apdat_.ExecEvent(215 + (star - 1));
							}
						}
						int maxStar = AppData.RANKING_RANK_PARAM[ranking2][0] / 2;
						for (int star = 1; star <= maxStar; ++star) { //最高地位到達フラグ
							if (!apdat_.CheckAlreadyEvent(220 + (star - 1))) {
								apdat_.ExecEvent(220 + (star - 1));
							}
						}
						return Pop();
					}
				}
			}
		} else if (type_ == TYPE_COOKTYPE_SELECT) { //部門選択
			if (dialog_ != null) {
				if (dialog_.result_ != -1) {
					return Pop(dialog_.result_);
				}
				dialog_ = null;
			}
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT)) {
				page_ = (page_ + (qlist1_.Length - 1)) % qlist1_.Length;
			} else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT)) {
				page_ = (page_ + 1) % qlist1_.Length;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				CookTypeData cdata = apdat_.cookTypeData_[qlist1_[page_][0]];
				dialog_ = new SubForm(TYPE_ORG_BASELIST);
				dialog_.cookType_ = cdata;
				return Push(dialog_);
			} else if (apdat_.IsPushSoftLabel(2)) {
				return Pop();
			}
		} else if (type_ == TYPE_JUDGMENT) { //審査実行
			frame_++;
			if (inputMode_) {
				int mul = 0;
				if (canvas_.CheckKeyRepeat(CP.MN_RIGHT)) {
					mul = 1;
				} else if (canvas_.CheckKeyRepeat(CP.MN_LEFT)) {
					mul = -1;
				}
				if (mul == 0) {
					pressFrame_ = 0;
				} else {
					// Holding a key speeds up the change: 1 per tick at first, 2 after 10 ticks, 5
					// after 60. Releasing the key resets it.
					pressFrame_++;
					if (pressFrame_ > 60) {
						mul *= 5;
					} else if (pressFrame_ > 10) {
						mul *= 2;
					}
				}
				if (mul != 0) {
					// The amount stays between 0 and the total held in slot 45.
					value3_ = AppData.Clamp(value3_ + mul, 0, apdat_.save_.ints[45]);
				}
				if (canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
					inputMode_ = false;
					frame_ = 0;
					// Confirm scores the trial recipe with the chosen amount, stores its total
					// score and deducts the amount from slot 45.
					int[][] judge = GetJudgment(apdat_.trialRecipe_, value3_);
					apdat_.trialRecipe_.judgeScore_ = judge[JUDGEFF_SCORE][JUDGEFFP_TOTAL];
					apdat_.save_.ints[45] -= value3_;
				}
			} else {
				if (mode_ == 3 && canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
					// Once mode_ is 3, confirm closes the screen. If neither event 228 nor 229 has
					// run yet, one of them runs: 228 for a total of 40 or more.
					if (!apdat_.CheckAlreadyEvent(229) && !apdat_.CheckAlreadyEvent(228)) {
						int point = qlist1_[JUDGEFF_SCORE][JUDGEFFP_TOTAL];
						apdat_.save_.ints[9] = list1_[0];
						if (point >= 40) {
							apdat_.ExecEvent(228, ingredient_.name_, null);
						} else {
							apdat_.ExecEvent(229, ingredient_.name_, null);
						}
					}
					return Pop();
				}
			}
		} else if (type_ == TYPE_TRIAL_ADDITION) {
			Recipe recipe = apdat_.trialRecipe_;
			if (dialog_ != null) {
				if (dialog_.type_ == TYPE_DIALOG && dialog_.result_ == 0) {
					int point = apdat_.GetCookPower(apdat_.trialStaves_);
					int cost = recipe.cookDifficulty_;
					int value = 0;
					for (int i = 0; i < list1_.Length; ++i) {
						// Each list1_ entry codes a cell as row * 100 + col, so 203 means row 2,
						// column 3. qlist1_ holds an ingredient index, or -1 for an empty cell.
						int row = list1_[i] / 100;
						int col = list1_[i] % 100;
						if (qlist1_[row][col] == -1) {
							continue;
						}
						IngredientData idata = apdat_.ingredientData_[qlist1_[row][col]];
						cost += idata.cookDifficulty_;
						value += idata.GetDevelopCost();
					}
					// With nothing added, the form closes without a charge.
					if (value == 0) {
						return Pop();
					}
					apdat_.SubMoney(value, 5);
					apdat_.save_.ints[9] = apdat_.GetTrialTalker();
					apdat_.ExecEvent(179, null); //試練食材追加完了

					// Every filled cell of qlist1_ except (0,0) is written into the recipe at rank
					// 2, with ratio 30 for the main ingredient or 50 otherwise. Its position is
					// recorded in trialIngredients_.
					for (int i = 0; i < qlist1_.Length; ++i) {
						for (int j = 0; j < qlist1_[i].Length; ++j) {
							if ((i == 0 && j == 0) || qlist1_[i][j] == -1) {
								continue;
							}
							IngredientData idata = apdat_.ingredientData_[qlist1_[i][j]];
							recipe.contents_[i][j] = idata.id_;
							recipe.contentsRank_[i][j] = 2;
							if (recipe.GetMainIngredient() == idata.id_) {
								recipe.contentsRatio_[i][j] = 30;
							} else {
								recipe.contentsRatio_[i][j] = 50;
							}
							apdat_.trialIngredients_.AddElement(new int[] { i, j });
						}
					}
					apdat_.NextTrialRecipeProgress();
					recipe.cookDifficulty_ = cost;
					return Pop();
				} else if (dialog_.type_ == TYPE_RECIPE_EDITOR_INGREDIENT) {
					if (dialog_.result_ != -1) {
						int result = dialog_.result_;
						// -99 from the ingredient editor means remove, and is stored as -1.
						if (result == -99) {
							result = -1;
						}
						int row = list1_[select_] / 100;
						int col = list1_[select_] % 100;
						qlist1_[row][col] = result;
					}
				}
				dialog_ = null;
			}
			// The row one past list1_ is the finish item.
			int total = list1_.Length + 1;
			if (canvas_.CheckKeyRepeat(CP.MN_UP)) {
				select_ = (select_ + (total - 1)) % total;
			} else if (canvas_.CheckKeyRepeat(CP.MN_DOWN)) {
				select_ = (select_ + 1) % total;
			}
			if (select_ < list1_.Length && canvas_.CheckKeyPulse(CP.MN_CONFIRM)) {
				int row = list1_[select_] / 100;
				int col = list1_[select_] % 100;
				int value = qlist1_[row][col];
				dialog_ = new SubForm(TYPE_RECIPE_EDITOR_INGREDIENT);
				dialog_.recipe_ = recipe;
				// The editor works on a copy of the grid, so cancelling leaves qlist1_ unchanged.
				dialog_.qlist1_ = AppData.ArrayCopy(qlist1_);
				dialog_.qselect_ = new int[] { row, col };
				dialog_.cookType_ = apdat_.cookTypeData_[recipe.cookType_];
				FastVector flist = new FastVector();
				// A filled slot gets -1 first as the remove choice. The candidates are ingredients
				// with state_ 1, of this row's type, that are usable in the recipe's cook type.
				if (value != -1) {
					flist.AddElement(new JInteger(-1));
				}
				for (int i = 0; i < apdat_.ingredientData_.Length; ++i) {
					IngredientData idata = apdat_.ingredientData_[i];
					if (idata.state_ != 1 || idata.type_ != row || !idata.CheckUse(recipe.cookType_)) {
						continue;
					}
					flist.AddElement(new JInteger(i));
				}
				dialog_.list1_ = apdat_.IntegerFastVectorToIntAry(flist);
				dialog_.select_ = AppData.Search(dialog_.list1_, value);
				dialog_.value1_ = value;
				// list2_ passes the difficulty, cook power and develop cost summed over the other
				// slots only, so the editor can add the candidate's own values.
				int point = apdat_.GetCookPower(apdat_.trialStaves_);
				int cost = recipe.cookDifficulty_;
				int developCost = 0;
				for (int i = 0; i < list1_.Length; ++i) {
					if (select_ == i) {
						continue;
					}
					int otherRow = list1_[i] / 100;
					int otherCol = list1_[i] % 100;
					if (qlist1_[otherRow][otherCol] == -1) {
						continue;
					}
					IngredientData idata = apdat_.ingredientData_[qlist1_[otherRow][otherCol]];
					cost += idata.cookDifficulty_;
					developCost += idata.GetDevelopCost();
				}
				dialog_.list2_ = new int[] { cost, point, developCost };
				return Push(dialog_);
			} else if ((select_ == list1_.Length && canvas_.CheckKeyPulse(CP.MN_CONFIRM)) || apdat_.IsPushSoftLabel(10)) {
				int point = apdat_.GetCookPower(apdat_.trialStaves_);
				int cost = recipe.cookDifficulty_;
				int value = 0;
				for (int i = 0; i < list1_.Length; ++i) {
					int row = list1_[i] / 100;
					int col = list1_[i] % 100;
					if (qlist1_[row][col] == -1) {
						continue;
					}
					IngredientData idata = apdat_.ingredientData_[qlist1_[row][col]];
					cost += idata.cookDifficulty_;
					value += idata.GetDevelopCost();
				}
				// If the added ingredients' total difficulty exceeds the staff's cook power, event
				// 254 runs and nothing else happens. Otherwise money is checked before the yes/no
				// prompt.
				if (value > 0 && cost > point) {
					apdat_.ExecEvent(254);
					return true;
				}
				if (!apdat_.CheckMoney(value)) {
					return Push("費用が不足しています");
				}
				return Push("これで宜しいですか？", BUTTONSTR_HAI_IIE);
			} else if (apdat_.IsPushSoftLabel(6)) {
				// Soft label 6 empties the selected slot; on the finish item it does nothing.
				if (select_ < list1_.Length) {
					int row = list1_[select_] / 100;
					int col = list1_[select_] % 100;
					qlist1_[row][col] = -1;
				}
			}
		} else {
			// Screen kinds not handled here are passed on, and their result is returned directly.
			return _update4();
		}
		SetSoftlabel();
		return true;
	}
}
}
