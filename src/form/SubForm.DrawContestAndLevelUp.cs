/*
 * Draws the body of one sub-form window, chosen by type_: contest details, the ingredient or cook
 * level-up animations, the recommended-dish picker, the facility quality ranking, or a description
 * note. Each branch first calls DrawWindow, then lays out its content from the int array it
 * returns, read through the WNDRET_ indexes. Touch areas are registered with GameView.AddTouch
 * while drawing. The timing fields mode_, frame_ and frame2_ are only read here. Drawing also
 * changes some state: the contest branch counts into list2_, the cook branch ages and removes
 * sparks in ary1_, and the note branch assigns ingredient_, recipe_, itemData_ or cookType_ from
 * object_.
 */
using kairo.unity.ui;
using java.lang;
using java.util;
using kairo.unity.util;
using data;
using game;
using main;
using surface;
using kairo.unity.graph;
using kairo.unity.m3d4.util3d;
using java.io;

namespace form
{
	public partial class SubForm : MyFormBase {
		
		/// <summary>
		/// Fields such as list1_, list2_ and ary1_ hold different data in each branch, so read each
		/// branch on its own terms.
		/// </summary>
		private void _draw7(Graphics g) {
			if (type_ == TYPE_CONTEST_INFO) {
				// list1_ holds contestData_ indexes, one per page, and page_ picks the contest
				// shown.
				int[] ary = DrawWindow(g, 218, 186, "コンクールの選択", 8, 24, 21, WNDFLAG_BOX, page_, list1_.Length);
				int x = ary[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(ary[WNDRET_BOX_TOP]);
				ContestData data = apdat_.contestData_[list1_[page_]];
				// Two scroll positions with one visible: scrollValue_ 0 shows the summary, 1 shows
				// the judges.
				DrawScroll(g, ary, 2, 1, 0, 131072);
				y = GetBoxHeaderY(ary[WNDRET_BOX_TOP]);
				g.SetColor(30, 30, 30);
				g.DrawString(data.name_, 120, y, 2);
				if (data.new_) {
					apdat_.resCom_.DrawSeb(g, ary[WNDRET_BOX_LEFT], y + 2, 20);
				}
				// This runs on every call for this branch, so the per-contest counter counts draws
				// while the contest is shown, not visits.
				list2_[data.id_]++;
				y = ary[WNDRET_BOX_TOP] + 12;
				if (scrollValue_ == 0) {
					int right = ary[WNDRET_BOX_LEFT] + 10;
					int top = y;
					int width = 70;
					int heifht = 66;
					int rightend = right + width + 10;
					int yoffset = y + 5;
					apdat_.resCom_.DrawSeb(g, ary[WNDRET_BOX_LEFT] + 10, yoffset - 1, 15);
					int num = 5;
					// Each icon covers two levels: frame 1 is full and frame 2 is half. For level
					// 5 the icons are full, full, half, empty, empty. Levels up to 10 use five
					// icons; above that, six icons cover up to 12.
					if (data.level_ <= num * 2) {
						for (int i = 0; i < num; i++) {
							int frame = 0;
							if (i * 2 + 1 < data.level_) {
								frame = 1;
							}
							else if (i * 2 + 1 == data.level_) {
								frame = 2;
							}
							// Frame 0 is always drawn first as the empty background, and the level
							// frame is laid over it. The five icons are right-aligned, from x 50
							// to 102.
							apdat_.resCom_.DrawSeb(g, 115 - (num - i - 1) * 13 - 13, yoffset + 11 - 13, 31, 0);
							apdat_.resCom_.DrawSeb(g, 115 - (num - i - 1) * 13 - 13, yoffset + 11 - 13, 31, frame);
						}
					}
					else {
						num = 6;
						for (int i = 0; i < num; i++) {
							int frame = 0;
							if (i * 2 + 1 < data.level_) {
								frame = 1;
							}
							else if (i * 2 + 1 == data.level_) {
								frame = 2;
							}
							// Six icons start at x 50 and step 12 px.
							apdat_.resCom_.DrawSeb(g, 63 + i * 12 - 13, yoffset + 11 - 13, 31, 0);
							apdat_.resCom_.DrawSeb(g, 63 + i * 12 - 13, yoffset + 11 - 13, 31, frame);
						}
					}
					g.SetColor(60, 100, 200);
					g.DrawString(LF(",-3"), "賞金", 125, yoffset, 17);
					g.SetColor(30, 30, 30);
					g.DrawString(YEN(data.prize_), ary[WNDRET_BOX_RIGHT] - 10, yoffset, 4);
					yoffset += 28;
					g.SetColor(60, 100, 200);
					g.DrawString("審査の基準", ary[WNDRET_BOX_LEFT] + 15, yoffset, 17);
					yoffset += 14;
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawRectPoint(ary[WNDRET_BOX_LEFT] + 10, yoffset, ary[WNDRET_BOX_RIGHT] - 10 - 1, yoffset + 37 - 1);
					for (int i = 0; i < data.judge_.Length; i++) {
						// Judge portraits are placed from the right edge, 20 px apart.
						apdat_.DrawHuman(g, ary[WNDRET_BOX_RIGHT] - 15 - 40 - 5 + i * 20, yoffset + 4, 12, 0, data.judge_[i]);
					}
					// state_ 2 replaces the criteria grid and the footer action with the completed
					// message.
					if (data.state_ == 2) {
						g.SetColor(60, 100, 200);
						g.DrawString("このコンクールは制覇しました", 120, yoffset + 21, 2);
						apdat_.resCom_.DrawSeb(g, 120, yoffset + 17, 85);
					}
					else {
						g.DrawLine(ary[WNDRET_BOX_LEFT] + 10, yoffset + 18, ary[WNDRET_BOX_RIGHT] - 12, yoffset + 18);
						g.DrawLine(120, yoffset, 120, yoffset + 35);
						// The four elements form a 2×2 grid: i % 2 picks the column and i / 2 the
						// row, 18 px apart. Each element shows three pips, filled while j <
						// judgeCriterion_[i]; a criterion of 2 gives two filled pips and one
						// empty.
						for (int i = 0; i < 4; i++) {
							int[] xx = apdat_.GetEvenlyDivisionArea(ary[WNDRET_BOX_LEFT] + 15, ary[WNDRET_BOX_RIGHT] - 15, 5, i % 2, 2);
							int yy = yoffset + 4 + i / 2 * 18;
							g.SetColor(60, 100, 200);
							g.DrawString(LF("10,,+1"), game.Recipe.ELEMENTNAME[i], xx[0], yy, 17);
							int xx2 = xx[0] + 24 + 5;
							// The pips start past a 24 px label plus 5 px, then move to the middle
							// of the remaining column minus 22 px, about half the 45 px the three
							// pips span.
							xx2 = xx2 + (xx[1] - xx2) / 2 - 22;
							if (!Jp()) {
								xx2 += 5;
							}
							for (int j = 0; j < 3; j++) {
								int frame = 0;
								if (j < data.judgeCriterion_[i]) {
									frame = 1;
								}
								apdat_.resCom_.DrawSeb(g, xx2 + j * 15, yy + 1, 45, frame);
							}
						}
						yoffset = ary[WNDRET_BOX_BOTTOM] - 18;
						g.DrawString2(LF("10,,+1"), data.explain_, 120, yoffset, 2);
					}
					y = GetBoxFooterY(ary[WNDRET_BOX_BOTTOM]);
					if (data.state_ == 2) {
					}
					else {
						// save_.ints[40] is the id of the contest entered, or -1 for none.
						// ints[38] is the months until it is held, and ints[39] the months until
						// entry opens. These choose among the held today, held in N months,
						// entered elsewhere, entry button and opens in N months footers.
						if (apdat_.save_.ints[40] != -1) {
							if (apdat_.save_.ints[40] == data.id_) {
								if (apdat_.save_.ints[38] == 0) {
									g.SetColor(60, 100, 200);
									TextLayout.Draw(LF("10"), g, "本日開催されます", ary[WNDRET_LEFT] + 5, y, ary[WNDRET_WIDTH] - 10, 12, g.GetColor(), 0, 34);
								}
								else {
									g.SetColor(60, 100, 200);
									TextLayout.Draw(LF("10"), g, LT("<0>ヶ月後に開催されます", apdat_.save_.ints[38]), ary[WNDRET_LEFT] + 5, y, ary[WNDRET_WIDTH] - 10, 12, g.GetColor(), 0, 34);
								}
							}
							else {
								ContestData enteredContest = apdat_.contestData_[apdat_.save_.ints[40]];
								g.SetColor(60, 100, 200);
								TextLayout.Draw(LF("10"), g, LT("<0>へ出場予定", enteredContest.name_), ary[WNDRET_LEFT] + 5, y, ary[WNDRET_WIDTH] - 10, 12, g.GetColor(), 0, 34);
							}
						}
						else if (apdat_.save_.ints[39] == 0) {
							// Staff with state_ 1 are counted. With none, the entry command is
							// greyed, but its touch area is still registered.
							int cnt = 0;
							for (int i = 0; i < apdat_.staves_.elementCount; i++) {
								Character chara = (Character)apdat_.staves_.elementData[i];
								if (chara.state_ == 1) {
									cnt++;
								}
							}
							if (cnt == 0) {
								g.SetColor(128, 128, 128);
							}
							else {
								g.SetColor(30, 30, 30);
							}
							int[] xy = DrawCommand(g, "応募する", 120, y, 2, true, 10, true);
							GameView.AddTouch(g, 2, xy[0], xy[1], xy[2], xy[3]);
						}
						else {
							g.SetColor(60, 100, 200);
							TextLayout.Draw(LF("10"), g, LT("<0>ヶ月後に応募可能になります", apdat_.save_.ints[39]), ary[WNDRET_LEFT] + 5, y, ary[WNDRET_WIDTH] - 10, 12, g.GetColor(), 0, 34);
						}
					}
				}
				else if (scrollValue_ == 1) {
					// The judges page lists each judge with portrait, name, age and gender.
					y = ary[WNDRET_BOX_TOP] + 9;
					for (int i = 0; i < data.judge_.Length; i++) {
						Character chara = apdat_.characters_[data.judge_[i]];
						int ox = ary[WNDRET_BOX_LEFT] + 10 + 15;
						apdat_.DrawHuman(g, ox, y + 27, 8, 0, chara.id_);
						ox += 25;
						g.SetColor(30, 30, 30);
						g.DrawString(LF("10,-10,+1"), chara.name_, ox, y + 8, 17);
						g.SetColor(60, 100, 200);
						g.DrawString(LF("10,,+1"), Character.AGE[chara.age_], ary[WNDRET_BOX_RIGHT] - 10, y + 8, 4);
						// gender_ 0 is drawn blue and any other value red.
						if (chara.gender_ == 0) {
							g.SetColor(0, 0, 255);
						}
						else {
							g.SetColor(255, 0, 0);
						}
						g.DrawString(LF("10,,+1"), Character.GENDER[chara.gender_], ary[WNDRET_BOX_RIGHT] - 10 - 36, y + 8, 4);
						// Leaving before the separator keeps a ruled line off the bottom of the
						// last judge. Each row otherwise advances 16 + 18 + 7 = 41 px.
						if (i == data.judge_.Length - 1) {
							break;
						}
						y += 16;
						y += 18;
						g.SetColor(AppData.COLOR_RULED_LINE);
						g.DrawLine(ary[WNDRET_BOX_LEFT], y, ary[WNDRET_BOX_RIGHT] - 1, y);
						y += 7;
					}
					y = GetBoxFooterY(ary[WNDRET_BOX_BOTTOM]);
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "審査員と料理の相性により高評価", 120, y, 2);
				}
			}
			else if (type_ == TYPE_LEVELUP_INGREXEC) {
				int[] ary = DrawWindow(g, 218, 156, "レベルアップ", 8, 24, 21, WNDFLAG_BOX);
				int left = ary[WNDRET_BOX_LEFT] + 10;
				int top = GetBoxHeaderY(ary[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
				g.DrawString(ingredient_.name_, 120, top, 2);
				left = ary[WNDRET_BOX_LEFT] + 10;
				top = ary[WNDRET_BOX_TOP] + 17;
				int right = 120;
				// The 78 px dish area is centred between the box's left edge and x 120.
				int x0 = ary[WNDRET_BOX_LEFT] + (right - ary[WNDRET_BOX_LEFT]) / 2 - 39;
				int y0 = ary[WNDRET_BOX_TOP] + 10;
				apdat_.resCook_.DrawSeb(g, x0, y0, 0, 0);
				int x00 = x0 + 2;
				int y00 = y0 + 2;
				int w = 72;
				int h = 64;
				int cnt1 = 0;
				// cnt1 counts the cook types that use this ingredient and have state_ 1, and sets
				// how many slots the dishes are spread over.
				for (int i = 0; i < apdat_.cookTypeData_.Length; i++) {
					if (ingredient_.CheckUse(i) && apdat_.cookTypeData_[i].state_ == 1) {
						cnt1++;
					}
				}
				int j = apdat_.cookTypeData_.Length - 1;
				int con = 0;
				// Cook types are walked from last to first, so lower-index dishes are drawn later
				// and overlap earlier ones.
				for (; j >= 0; j--) {
					if (!ingredient_.CheckUse(j) || apdat_.cookTypeData_[j].state_ == 0) {
						continue;
					}
					// The column slot counts down while the row slot counts up, placing dishes on
					// a diagonal. With cnt1 3, the first drawn lands in column 2, row 0, then
					// column 1, row 1, then column 0, row 2. Each position is the midpoint of the
					// span returned.
					int[] xx = apdat_.GetEvenlyDivisionArea(x00 + 10, x00 + w - 10, 0, cnt1 - con - 1, cnt1);
					int cx = xx[0] + (xx[1] - xx[0]) / 2;
					xx = apdat_.GetEvenlyDivisionArea(y00 + 15, y00 + h - 20, 0, con, cnt1);
					int cy = xx[0] + (xx[1] - xx[0]) / 2;
					if (j == 2) {
						cx += 2;
					}
					// contents is a two-slot array that holds only this ingredient's id, in the slot
					// for its type, so each dish is drawn containing just this ingredient.
					int[][] contents = JTool.MakeArray<int[][]>(new int[] { 2, 0 });
					contents[ingredient_.type_] = new int[] { ingredient_.id_ };
					apdat_.DrawCooks(g, cx, cy, j, contents, true, -1, 0, true);
					con++;
				}
				if (mode_ == 0 || mode_ == 1) {
					// GetSprite's result is used as image index [1], source x and y [2]/[3], width
					// [4] and height [5].
					int[] xx = apdat_.resCom_.seb[16].GetSprite(0, 0);
					// The sprite opens vertically by 2 px per frame from frame2_ 2, cropped evenly
					// top and bottom so it grows from its centre. From frame2_ 15 it blinks in
					// 8-frame halves: frame2_ 15–22 gives 0 and is hidden, 23–30 gives 1 and is
					// shown.
					if (frame2_ < 15 || (frame2_ - 15) / 8 % 2 == 1) {
						int ht = AppData.Clamp((frame2_ - 2) * 2, 0, xx[5]);
						if (ht > 0) {
							g.DrawImage(apdat_.resCom_.img[xx[1]], x00 + w / 2 - xx[4] / 2, y00 + 30 + (xx[5] - ht) / 2
									, xx[2], xx[3] + (xx[5] - ht) / 2, xx[4], ht);
						}
					}
				}
				else {
					int ex = x00 + w / 2 - 5;
					int ey = y00 + 30;
					int lvBfr = ingredient_.level_ + 1;
					// The new level slides up from 20 px below, settling at frame_ 10. The 14 px
					// clip hides it outside its row.
					int dy = AppData.ClampMin(20 - frame_ * 2, 0);
					g.SetClip(0, ey - 1, 240, 14);
					apdat_.resCom_.DrawSebAnchor(g, ex, ey + 11 + dy, 15, 68);
					// Values of 30 and up draw sprite 17 in place of digits.
					if (lvBfr >= 30) {
						apdat_.resCom_.DrawSebAnchor(g, ex + 15, ey + 11 + dy, 17, 66);
					}
					else {
						apdat_.DrawNumImage(g, 24, lvBfr, ex + 15, ey + 11 + dy, 0, 66);
					}
					g.ClearClip();
				}
				int spframe = 0;
				if (mode_ >= 2) {
					// Both side sprites share one frame, offset by 18 and wrapped by the sprite's
					// frame count. Below mode 2 they stay on frame 0.
					spframe = (frame_ + 18) % apdat_.resGame_.seb[28].GetMaxFrame();
				}
				apdat_.resGame_.DrawSeb(g, x00 - 1, y00 + h + 6, 28, spframe);
				apdat_.resGame_.DrawSeb(g, x00 + w + 4, y00 + h + 6, 28, spframe);
				x0 = right + 5;
				y0 = y0 + 3;
				for (int i = 0; i < ingredient_.elements_.Length; i++) {
					// dxx is a vertical offset for the change value. In mode 0, -40 keeps it above
					// the clip. In mode 1 each row drops in 32 frames' worth after the one above:
					// row 0 settles at frame_ 11 (10 − 32 + 22 = 0), row 1 at frame_ 27. From mode
					// 2 it is 0.
					int dxx = 0;
					if (mode_ == 0) {
						dxx = -40;
					}
					else if (mode_ == 1) {
						dxx = AppData.ClampMax(10 - 32 * (i + 1) + frame_ * 2, 0);
					}
					g.SetColor(60, 100, 200);
					g.DrawString(LF(",-5"), game.Recipe.ELEMENTNAME[i], x0, y0, 17);
					g.SetColor(30, 30, 30);
					g.DrawString(LF(",+2"), JString.ValueOf(ingredient_.elements_[i]), ary[WNDRET_BOX_RIGHT] - 35, y0, 4);
					// Here list1_ holds the change per element. Zero is drawn as "+0" in dark
					// text.
					int val = list1_[i];
					string valueString = JString.ValueOf(val);
					if (val >= 0) {
						valueString = "+" + valueString;
					}
					if (val < 0) {
						g.SetColor(255, 0, 0);
					}
					else if (val > 0) {
						g.SetColor(0, 0, 255);
					}
					else {
						g.SetColor(30, 30, 30);
					}
					g.SetClip(0, y0 - 1, 240, 14);
					g.DrawString(valueString, ary[WNDRET_BOX_RIGHT] - 35 + 6, y0 + dxx, 17);
					g.ClearClip();
					y0 += 18;
				}
				// The OK command and its touch area appear only once the animation reaches mode 2.
				if (mode_ == 2) {
					top = GetBoxFooterY(ary[WNDRET_BOX_BOTTOM]);
					int[] xy = DrawCommand(g, "了解", 120, top, 2, true, 10, true);
					GameView.AddTouch(g, 2, xy[0], xy[1], xy[2], xy[3]);
				}
			}
			else if (type_ == TYPE_LEVELUP_COOKEXEC) {
				int[] ary = DrawWindow(g, 218, 168, "レベルアップ", 8, 24, 21, WNDFLAG_BOX);
				int left = ary[WNDRET_BOX_LEFT] + 10;
				int top = GetBoxHeaderY(ary[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
				g.DrawString(chara_.name_, 120, top, 2);
				left = ary[WNDRET_BOX_LEFT] + 10;
				top = ary[WNDRET_BOX_TOP] + 17;
				int right = 120;
				int x0 = ary[WNDRET_BOX_LEFT] + (right - ary[WNDRET_BOX_LEFT]) / 2 - 30;
				int y0 = ary[WNDRET_BOX_TOP] + 10;
				int x1 = x0 + 30;
				int y1 = y0 + 53;
				apdat_.resGame_.DrawSeb(g, x1, y1, 30, 0);
				// In mode 2 the frame alternates every two frame_: frame_ 0–1 gives 1 and 2–3
				// gives 0. Other modes use 1.
				int frame = 1;
				if (mode_ == 2) {
					frame = (1 + frame_ / 2) % 2;
				}
				// Mode 0 shows the idle pose with a rising bubble. Mode 1 switches to pose 81 at
				// frame_ 5, with extra arguments until frame_ 15. Modes 2 and 3 animate pose 81.
				// Mode 4 shows pose 83 with bubble 19.
				if (mode_ == 0) {
					apdat_.DrawHuman(g, x1, y1, 7, 0, chara_.id_);
					if (frame_ > 5) {
						apdat_.DrawFukidashi(g, x1, y1 - 29 - Graph.Easing(0, 3, 3, frame_ - 5, 50), 18, 0);
					}
				}
				else if (mode_ == 1) {
					if (frame_ < 5) {
						apdat_.DrawHuman(g, x1, y1, 7, 0, chara_.id_);
					}
					else if (frame_ < 15) {
						apdat_.DrawHuman(g, x1, y1, 81, 0, chara_.id_, 0, -1, 3);
					}
					else {
						apdat_.DrawHuman(g, x1, y1, 81, 0, chara_.id_);
					}
				}
				else if (mode_ == 2) {
					apdat_.DrawHuman(g, x1, y1, 81, frame, chara_.id_);
				}
				else if (mode_ == 3) {
					apdat_.DrawHuman(g, x1, y1, 81, frame, chara_.id_);
				}
				else if (mode_ == 4) {
					apdat_.DrawHuman(g, x1, y1, 83, apdat_.GetBodyFrame(83, frame_), chara_.id_);
					apdat_.DrawFukidashi(g, x1, y1 - 29 - Graph.Easing(0, 3, 3, frame_ - 5, 50), 19, 0);
				}
				// These layers are drawn after the figure so they sit in front of it.
				if (mode_ == 2) {
					apdat_.resGame_.DrawSeb(g, x1, y1, 30, 2 + frame);
					apdat_.resBody_.DrawSeb(g, x1, y1, 81, frame, 2);
				}
				else if (mode_ < 2) {
					apdat_.resGame_.DrawSeb(g, x1, y1, 30, 2);
				}
				else if (mode_ == 3) {
					apdat_.resGame_.DrawSeb(g, x1, y1, 30, 1);
					if (frame != -1) {
						apdat_.resBody_.DrawSeb(g, x1, y1, 81, frame, 2);
					}
					// Effect 68 plays once: it is drawn only while frame_ is below its frame
					// count.
					if (frame_ < apdat_.resCom_.seb[68].GetMaxFrame()) {
						apdat_.resCom_.DrawSeb(g, x1 + 5, y1 - 4, 68, frame_);
					}
				}
				else if (mode_ == 4) {
					apdat_.resGame_.DrawSeb(g, x1, y1, 30, 1);
				}
				// Each spark is {angle, step}, drawn at radius (step + 1) × 8 from the centre,
				// with −8 on the cosine term so angle 0 points up. The step grows each draw, and
				// the spark is removed once it passes 4, so each one shows five times. Walking
				// backward keeps RemoveElementAt from skipping entries.
				if (ary1_.elementCount > 0) {
					for (int i = ary1_.elementCount - 1; i >= 0; i--) {
						int[] spark = (int[])ary1_.elementData[i];
						int xx = x1 + 6 + (int)(FastMath.Sin(spark[0]) * (spark[1] + 1) * 8);
						int yy = y1 - 3 + (int)(FastMath.Cos(spark[0]) * (spark[1] + 1) * -8);
						apdat_.resCom_.DrawSeb(g, xx, yy, 51, 0);
						spark[1]++;
						if (spark[1] > 4) {
							ary1_.RemoveElementAt(i);
						}
					}
				}
				x0 = right + 5;
				y0 = y0 + 3;
				for (int i = 0; i < chara_.status_.Length; i++) {
					g.SetColor(60, 100, 200);
					g.DrawString(LF(",-6"), Character.STATUSNAME[i], x0, y0, 17);
					g.SetColor(30, 30, 30);
					g.DrawString(JString.ValueOf(chara_.status_[i]), ary[WNDRET_BOX_RIGHT] - 35, y0, 4);
					// list2_ holds the status gains here; zero gains are not drawn. A nonzero
					// list3_[i] eases the value in from 4 px left.
					int val = list2_[i];
					if (val != 0) {
						string valueString = JString.ValueOf(val);
						if (val > 0) {
							valueString = "+" + valueString;
						}
						if (val < 0) {
							g.SetColor(255, 0, 0);
						}
						else if (val > 0) {
							g.SetColor(0, 0, 255);
						}
						else {
							g.SetColor(30, 30, 30);
						}
						int xx = ary[WNDRET_BOX_RIGHT] - 35 + 6;
						if (list3_[i] != 0) {
							xx += Graph.Easing(-4, 0, 2, list3_[i] - 1, 50);
						}
						g.DrawString(valueString, xx, y0, 17);
					}
					y0 += 18;
				}
				// Modes 3 and 4 show the salary change. The last list1_ entry is the increase, and
				// LT takes its arguments tab-separated. In mode 3 the line slides down from 14 px
				// above, settling at frame_ 7.
				if (mode_ == 3 || mode_ == 4) {
					y0 = ary[WNDRET_BOX_BOTTOM] - 18;
					int yy = 0;
					if (mode_ == 3) {
						yy = AppData.ClampMax(-14 + frame_ * 2, 0);
					}
					g.SetClip(0, y0 - 1, 240, 14);
					g.SetColor(30, 30, 30);
					g.DrawString(LT("月給 <0> → <1>", YEN(chara_.money_) + "\t" + YEN(chara_.money_ + list1_[list1_.Length - 1])), 120, y0 + yy, 2);
					g.ClearClip();
				}
				else {
					g.SetColor(60, 100, 200);
					g.DrawString(LT("修行を積んで Lv.<0> になります", chara_.level_ + 1), 120, y0, 2);
				}
				if (mode_ == 4) {
					top = GetBoxFooterY(ary[WNDRET_BOX_BOTTOM]);
					int[] xy = DrawCommand(g, "了解", 120, top, 2, true, 10, true);
					GameView.AddTouch(g, 2, xy[0], xy[1], xy[2], xy[3]);
				}
			}
			else if (type_ == TYPE_ENDORSE) {
				int[] ary = DrawWindow(g, 218, 154, "おすすめ料理", 8, 24, 21, WNDFLAG_BOX);
				int left = ary[WNDRET_BOX_LEFT] + 10;
				int top = GetBoxHeaderY(ary[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("おすすめ料理を優先して流します", 120, top, 2);
				left = ary[WNDRET_BOX_LEFT];
				top = ary[WNDRET_BOX_TOP] + 10;
				int ggap = 2;
				if (list1_.Length == 2) {
					ggap = 12;
				}
				// With three entries and gap 2, w is (box width − 12) / 3 − 4, capped at 78. Then
				// h takes w capped at 70, so small cells stay square.
				int w = (ary[WNDRET_BOX_WIDTH] - 12) / list1_.Length - ggap * (list1_.Length - 1);
				int h = 62;
				w = AppData.ClampMax(w, 78);
				h = AppData.ClampMax(w, 70);
				// The row is centred on x 120. Two 78 px cells with gap 12 span 168 px, so left
				// starts at 36.
				left = 120 - (w * list1_.Length + ggap * (list1_.Length - 1)) / 2;
				int xoffset = -1;
				for (int i = 0; i < list1_.Length; i++) {
					apdat_.DrawCookBg(g, left, top, w, h);
					if (select_ == i) {
						g.SetRenderMode(1, 128, 128);
						g.SetColor(0, 255, 255);
						g.FillRect(left + 3, top + 3, w - 6, h - 6);
						g.SetRenderMode(0, 255, 0);
					}
					// The cell index is ORed into the 131072 tag so the touch handler can recover
					// which cell was hit.
					GameView.AddTouch(g, 3, left + 3, top + 3, w - 6, h - 6, 131072 | i);
					Recipe recipe = list1_[i] == -1 ? null : apdat_.endorse_[list1_[i]];
					g.SetClip(left + 3, top + 3, w - 6, h - 6);
					// ex and ey centre the 78×70 dish drawing in the cell. They go negative for
					// smaller cells, and the clip trims the overflow.
					int ex = (w - 78) / 2;
					int ey = (h - 70) / 2;
					if (recipe != null) {
						apdat_.DrawCooks(g, left + ex, top + ey, recipe.cookType_, recipe.contents_, false, recipe.plate_, 0, false);
					}
					if (select_ == i) {
						// xoffset keeps the selected cell's left edge for the cursor drawn after
						// the loop. It stays -1 if select_ matches no cell.
						xoffset = left;
					}
					g.ClearClip();
					if (recipe != null && recipe.CheckBestSeason()) {
						if (Jp()) {
							apdat_.resCom_.DrawSeb(g, left + 1, top + 1, 62);
						}
						else {
							apdat_.resCom_.DrawSeb(g, left + 1, top + 1, 62, loopCounter_ / 10 % 2);
						}
					}
					left += w + ggap;
				}
				apdat_.resCom_.DrawSeb(g, xoffset + w + 2, top + 20, 6);
				top = GetBoxFooterY(ary[WNDRET_BOX_BOTTOM]);
				g.SetColor(30, 30, 30);
				// A -1 entry is an empty slot, so the footer is left blank.
				if (list1_[select_] == -1) {
					return;
				}
				Recipe selectedRecipe = apdat_.endorse_[list1_[select_]];
				// A slot whose endorse_ entry is null shows the prompt instead of recipe details.
				if (selectedRecipe == null) {
					g.DrawString("決定キーで設定します", 120, top, 2);
				}
				else {
					g.DrawString(LF("10,,+1"), selectedRecipe.name_, ary[WNDRET_BOX_LEFT] + (ary[WNDRET_BOX_RIGHT] - 118 - ary[WNDRET_BOX_LEFT]) / 2, top, 2);
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "美味しさ", ary[WNDRET_BOX_RIGHT] - 68, top, 4);
					apdat_.DrawNumImage(g, 76, selectedRecipe.qualityRank_, ary[WNDRET_BOX_RIGHT] - 46, top, 0, 4);
					int price = selectedRecipe.GetPrice();
					// The price is drawn in colour 39 in the recipe's best season and 80
					// otherwise.
					apdat_.DrawMoney(g, ary[WNDRET_BOX_RIGHT], top + 1, price, 4, selectedRecipe.CheckBestSeason() ? 39 : 80, price < 10000);
				}
			}
			else if (type_ == TYPE_FACILITY_TOP10) {
				// ary1_ holds Building objects in rank order. Seven rows are shown starting at
				// scrollValue_, and each row's rank and touch tag use the absolute index j.
				int flg = WNDFLAG_BOX;
				int[] ary = DrawWindow(g, 218, 186, "品質ﾗﾝｷﾝｸﾞ", 8, 24, 21, flg);
				int left = ary[WNDRET_BOX_LEFT] + 10;
				int top = GetBoxHeaderY(ary[WNDRET_BOX_TOP]);
				DrawScroll(g, ary, ary1_.elementCount, 7, 0, 131072);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("品質の高い施設TOP10", 120, top, 2);
				top = ary[WNDRET_BOX_TOP] + 7;
				for (int i = 0; i < 7; i++) {
					int j = scrollValue_ + i;
					// Indexes past the list end are skipped, so a short list leaves the lower rows
					// blank.
					if (j >= ary1_.elementCount) {
						continue;
					}
					game.Building data = (game.Building)ary1_.elementData[j];
					string dataName = data.model_.name_;
					if (select_ == j) {
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(left - 1, top - 1, ary[WNDRET_BOX_RIGHT] - 10 - left + 1, 14);
					}
					GameView.AddTouch(g, 11, left - 1, top - 1, ary[WNDRET_BOX_RIGHT] - 10 - left + 1, 14, 131072 | j);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(LF("10,,+1"), LT("<0>位", j + 1), left, top, 17);
					g.SetColor((select_ == j) ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
					g.DrawString(LF("10,,+1"), dataName, left + 24, top, 17);
					g.DrawString(LF("10,,+1"), LT("(<0>,<1>)", Format(data.mapchip_.xi_, 2) + "\t" + Format(data.mapchip_.yi_, 2)), ary[WNDRET_BOX_RIGHT] - 10 - 40, top, 4);
					int spec = data.GetSpec(1);
					// A spec of 0 is shown as "--" instead of a number.
					if (spec == 0) {
						g.DrawString(LF("10,,+1"), "--", ary[WNDRET_BOX_RIGHT] - 10, top, 4);
					}
					else {
						apdat_.DrawNumImage(g, 24, string.Empty, spec, string.Empty, ary[WNDRET_BOX_RIGHT] - 10, top - 1, 0, 4);
					}
					if (select_ == j) {
						apdat_.resCom_.seb[7].Draw(g, left - 10, top + 6, apdat_.resCom_.img, -1);
					}
					top += 16;
				}
				top = GetBoxFooterY(ary[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("決定キーでその施設へ移動します", 120, top, 2);
			}
			else if (type_ == TYPE_NOTES) {
				// arg1_ decides the window size and which field object_ is cast into. For an arg1_
				// matching no case, width and height stay 0.
				int width = 0;
				int height = 0;
				if (arg1_ == 27) {
					width = 218;
					height = 166;
					ingredient_ = (data.IngredientData)object_;
				}
				if (arg1_ == 24) {
					width = 218;
					height = 170;
					recipe_ = (Recipe)object_;
				}
				if (arg1_ == TYPE_SHOP) {
					width = 218;
					height = 186;
					itemData_ = (data.ItemData)object_;
				}
				if (arg1_ == TYPE_POWERUP_INGRITEM || arg1_ == TYPE_POWERUP_FACIITEM) {
					width = 218;
					height = 186;
					itemData_ = (data.ItemData)object_;
				}
				if (arg1_ == TYPE_COOKTYPE_SELECT) {
					width = 218;
					height = 164;
					cookType_ = (CookTypeData)object_;
				}
				int[] ary = DrawWindow(g, width, height, "Description", 8, 24, 21, WNDFLAG_BOX);
				int x0 = ary[WNDRET_BOX_LEFT] + 10;
				int y0 = GetBoxHeaderY(ary[WNDRET_BOX_TOP]);
				int strw = g.GetFont(null).StringWidth(textAry_[0]);
				g.SetColor(30, 30, 30);
				g.DrawString(textAry_[0], 120, y0, 2);
				if (ingredient_ != null) {
					apdat_.DrawIcon(g, ary[WNDRET_BOX_LEFT], y0 - 1, ingredient_, ingredient_.mainViewCook_, true, false);
				}
				if (recipe_ != null) {
					apdat_.resCom_.DrawSeb(g, ary[WNDRET_BOX_LEFT], y0 - 1, 50, 0);
					apdat_.resGame_.DrawSeb(g, ary[WNDRET_BOX_LEFT] + 8, y0 - 1 + 10, 9, Recipe.GetPlate(recipe_.valueRank_));
					apdat_.DrawMiniCooks(g, ary[WNDRET_BOX_LEFT], y0 - 1, recipe_.cookType_, recipe_.contents_, false);
				}
				if (itemData_ != null) {
					apdat_.DrawIcon(g, ary[WNDRET_BOX_LEFT], y0 - 3, itemData_.icon_);
				}
				if (cookType_ != null) {
					apdat_.resCom_.DrawSebAnchor(g, ary[WNDRET_BOX_RIGHT] - 10 - 24, y0, 77, cookType_.id_, 4);
				}
				// textAry_[0] is the title drawn above; textAry_[1] is the body laid out inside
				// the box.
				TextLayout.Draw(g, textAry_[1], ary[WNDRET_BOX_LEFT] + 10, ary[WNDRET_BOX_TOP] + 10, ary[WNDRET_BOX_WIDTH] - 20, ary[WNDRET_BOX_HEIGHT] - 20, Graphics.GetColorOfRGB(7, 7, 7), 4, 0);
				y0 = GetBoxFooterY(ary[WNDRET_BOX_BOTTOM]);
				g.SetColor(30, 30, 30);
				DrawCommand(g, "了解", 120, y0, 2, true, 10, true);
				// The OK command is registered through the single-argument AddTouch, without the
				// rectangle returned by DrawCommand.
				GameView.AddTouch(2);
			}
		}
	}
}
