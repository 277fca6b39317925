/*
 * Draws one frame of several sub-form screens, chosen by type_, and registers their touch areas
 * through surface.GameView.AddTouch. The screens are a three-mode ranking result (a scoring grid,
 * an overall rating with stars, and a touchable breakdown list), a paged cook-type picker, an
 * animated judgment sequence, and a trial-addition summary; any other type goes on to _draw6.
 * Every branch lays itself out from the box bounds that DrawWindow returns, read through the
 * WNDRET_ indices. The judgment branch is a state machine: each call advances mode_, frame_ and
 * frame2_, and it changes the trial recipe and ingredient_ in place. The branches share list1_,
 * qlist1_, qlist2_, list5_, select_ and value1_/value3_, which other code must fill to the shapes
 * traced below.
 */
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;

namespace form {

public partial class SubForm : MyFormBase{

	/// <summary>
	/// Each branch reads its layout from the int array that DrawWindow returns, indexed by WNDRET_
	/// constants, so positions follow the window size given in that call.
	/// </summary>
	private void _draw5(Graphics g){
		if (type_ == TYPE_RANKING){
			if (mode_ == 0){
				int[] wnd = DrawWindow(g, 223, 206,
					LT("<0> - 採点 -", apdat_.rankingData_[0].name_),
					8, 8, 8, WNDFLAG_BOX);

				int ex = wnd[WNDRET_BOX_LEFT] + 10, ey = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);

				ex = wnd[WNDRET_BOX_LEFT] + 10;
				ey = wnd[WNDRET_BOX_TOP] + 15;

				// Panel i sits in column i%2 of a two-way horizontal split and in row i/2 (top or
				// lower half). ex centres a 95-wide panel on its column: a column spanning 15..115
				// has centre 65, so ex is 18.
				for(int i = 0; i < 4; i++){
					int[] area = apdat_.GetEvenlyDivisionArea(
						wnd[WNDRET_BOX_LEFT] + 5, wnd[WNDRET_BOX_RIGHT] - 5, 0, i % 2, 2);
					ex = area[0] + (area[1] - area[0]) / 2 - 47;
					if (i / 2 == 0){
						ey = wnd[WNDRET_BOX_TOP] + 10;
					}
					else{
						ey = wnd[WNDRET_BOX_TOP] + 10 + (wnd[WNDRET_BOX_HEIGHT] - 20) / 2 + 5;
					}
					apdat_.DrawCookBg(g, ex, ey, 95, 64);
					apdat_.resGame_.DrawSeb(g, ex, ey, 35, i);

					// list1_[i] is the panel's reveal step, and content appears only once it is
					// positive. ary1_[i] holds an object[] of {item FastVector, int[] points}, and
					// the points are read in the same order as the items.
					if (list1_[i] > 0){
						object[] data = (object[])((FastVector<object>)ary1_).elementData[i];
						FastVector<object> list = (FastVector<object>)data[0];
						int[] pnts = (int[])data[1];
						int cy0 = ey + 4 + 14;
						int oy = 42;
						// Items are clipped to the panel interior, 4 px in from its edge and 87x56
						// in size.
						g.SetClip(ex + 4, ey + 4, 87, 56);
						if (list.elementCount == 0){
							g.SetColor(255, 255, 255);
							g.DrawStringBold("該当無し", ex + 47, ey + 32, Graphics.GetColorOfRGB(30, 30, 30), 34);
						}
						else{
							for(int j = 0; j < list.elementCount; j++){
								// Each item gets an equal slice of the panel between ex+3 and
								// ex+89. The ClipRect/PopClip pair keeps each drawing inside its
								// slice.
								area = apdat_.GetEvenlyDivisionArea(ex + 3, ex + 95 - 3*2, 0, j, list.elementCount);

								g.ClipRect(area[0], 0, area[1] - area[0], 240, true);
								// The panel index decides how an item is cast: panel 0 holds
								// recipes, panel 1 characters, and panels 2 and 3 buildings.
								if (i == 0){
									game.Recipe r = (game.Recipe)list.elementData[j];
									apdat_.DrawCooks(g, area[0] + (area[1] - area[0])/2, ey + 32 + 5, r.cookType_, r.contents_, true, r.plate_, 0, false);
								}
								else if (i == 3){
									game.Building bld = (game.Building)list.elementData[j];
									apdat_.DrawChipModel(g, bld.model_, apdat_.GetDrawChipModelPosition(
										area[0], cy0, area[1] - area[0], oy, bld), true, bld.frame_, true,
										(global::data.Character)null, (game.Human)null, bld.mapchip_, loopCounter_);
								}
								else if (i == 2){
									game.Building bld = (game.Building)list.elementData[j];
									apdat_.DrawChipModel(g, bld.model_, apdat_.GetDrawChipModelPosition(
										area[0], cy0, area[1] - area[0], oy, bld), true, bld.frame_, true,
										(global::data.Character)null, (game.Human)null, bld.mapchip_, loopCounter_);
								}
								else if (i == 1){
									global::data.Character ch = (global::data.Character)list.elementData[j];
									int id = 83;
									// The body frame comes from the reveal step minus one, clamped
									// at 0, so the figure's pose advances with the panel's reveal.
									apdat_.DrawHuman(g, area[0] + (area[1] - area[0])/2, cy0 + oy - 1, id, apdat_.GetBodyFrame(id, main.AppData.ClampMin(list1_[i] - 1, 0)), ch.id_);
								}
								g.PopClip();

								if (list1_[i] >= 1){
									// tgt is the reveal step counted from zero. For tgt below 4
									// the label's y comes from Graph.Easing between ey+30 and
									// ey+3; from 4 on it is eased between ey+3 and ey+5 with
									// tgt-4.
									int tgt = list1_[i] - 1;
									int vy = 0;
									if (tgt < 4){
										vy = Graph.Easing(ey + 30, ey + 3, 4, tgt, 50);
									}
									else{
										vy = Graph.Easing(ey + 3, ey + 5, 1, tgt - 4, -50);
									}
									// nx is 1 when Jp() is false. It nudges the label half a pixel
									// left and the suffix sprite one pixel right.
									int nx = (Jp() ? 0 : 1);

									// The number is centred on the slice assuming 8 px per digit
									// plus 10 px for the suffix. For 120 that is (24+10)/2 = 17 px
									// left of centre, and the first item moves a further 3 px
									// left.
									int dx = area[0] + (area[1] - area[0])/2 - (8*(pnts[j].ToString().Length)+10)/2 - nx/2;
									if (j == 0){
										dx -= 3;
									}
									apdat_.DrawNumImage(g, 47, pnts[j], dx,
										vy + 1, 0);
									apdat_.resGame_.DrawSeb(g, dx + 8*(pnts[j].ToString().Length) + nx, vy, 62, 0);
								}

								// The overlay with frame 4 is drawn over the whole panel when a
								// second item exists.
								if (j == 1){	// Hit
									apdat_.resGame_.DrawSeb(g, ex, ey, 35, 4);
								}
							}
						}

						g.ClearClip();
					}

					// Black stripes mask the panel until it is revealed. by is 4 at step 0, which
					// gives 14 rows 4 px apart and so a solid 56 px cover; it is 2 at step 1, a
					// half-striped cover; from step 2 it is 0 or less and nothing is drawn.
					int by = 4;
					if (list1_[i] > 0){
						by -= list1_[i]*2;
					}
					if (by > 0){
						for(int k = 0; k < 14; k++){
							g.SetColor(0, 0, 0);
							g.FillRect(ex + 4, ey + 4 + 4 * k, 87, by);
						}
					}

					apdat_.resGame_.DrawSeb(g, ex + 95 - 27, ey + 64 - 16, 36, i);

					int gaugew = 63;
					// The gauge and its value sit 66 px below the panel top and show
					// qlist1_[i][0].
					ey += 66;
					apdat_.DrawRankingGauge(g, ex, ey + 1, gaugew, qlist1_[i][0], 500, i);
					apdat_.DrawNumImage(g, 44, qlist1_[i][0], ex + gaugew/2, ey + 2, -1, 2);
					// From step 3 on, the signed difference qlist1_[i][1]-qlist1_[i][2] slides in,
					// driven by list1_[i]-3. Zero or positive uses image set 47; negative shows
					// its magnitude with set 48.
					if (list1_[i] >= 3){
						int diff = qlist1_[i][1] - qlist1_[i][2];
						int index = list1_[i] - 3;
						if (diff >= 0){
							apdat_.DrawNumImage(g, 47, ";", diff,
								"", ex + gaugew + Graph.Easing(-2, 0, 2, index, 50),
								ey + 1);
						}
						else if (diff < 0){
							apdat_.DrawNumImage(g, 48, ";", -diff,
								"", ex + gaugew + Graph.Easing(-2, 0, 2, index, 50),
								ey + 1);
						}
					}
				}

				ey = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);

				// The corner sprite 27 shows only while value1_ is 1. Frame() runs once per draw,
				// so its speed is tied to the draw rate.
				if (value1_ == 1){
					apdat_.resCom_.seb[27].Draw(g,
						wnd[WNDRET_BOX_RIGHT] - 10, wnd[WNDRET_BOX_BOTTOM]+3,
						apdat_.resCom_.img, -1);
					apdat_.resCom_.seb[27].Frame();
				}

				surface.GameView.AddTouch(2);
			}
			else if (mode_ == 1){
				int[] wnd = DrawWindow(g, 223, 206,
					LT("<0> - 総合評価 -", apdat_.rankingData_[0].name_),
					8, 8, 8, WNDFLAG_BOX);

				int ex = wnd[WNDRET_BOX_LEFT] + 10, ey = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);

				{
					// Background
					g.SetColor(246, 254, 255);
					// The background fill and clip are inset 4 px from the box. The six bottom
					// tiles, 34 px apart, span 204 px.
					g.FillRect(wnd[WNDRET_BOX_LEFT]+4, wnd[WNDRET_BOX_TOP]+4,
						wnd[WNDRET_BOX_WIDTH]-9, wnd[WNDRET_BOX_HEIGHT]-9);
					g.SetClip(wnd[WNDRET_BOX_LEFT]+4, wnd[WNDRET_BOX_TOP]+4,
						wnd[WNDRET_BOX_WIDTH]-9, wnd[WNDRET_BOX_HEIGHT]-9);
					for(int i = 0; i < 6; i++){
						apdat_.resGame_.DrawSeb(g, wnd[WNDRET_BOX_LEFT]+4+i*34, wnd[WNDRET_BOX_BOTTOM]-4, 56);
					}
					g.ClearClip();

					apdat_.resGame_.DrawSeb(g, 120, wnd[WNDRET_BOX_TOP] + 27, 58);
					g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
					g.DrawStringBold(apdat_.save_.strs[0], 120, wnd[WNDRET_BOX_TOP] + 45, Graphics.GetColorOfRGB(60, 200, 100), 2);
					// The best-score line appears only when a positive best exists.
					if (apdat_.greatestScore_ > 0){
						g.SetColor(60, 60, 100);
						g.DrawString("最高", 95, wnd[WNDRET_BOX_TOP]+85, 4);
						g.SetColor(60, 60, 60);
						g.DrawString(LT("<0>点", apdat_.greatestScore_), 95+63, wnd[WNDRET_BOX_TOP]+85, 4);
					}
					apdat_.resGame_.DrawSeb(g, 120, wnd[WNDRET_BOX_TOP] + 102, 59);

					ey = wnd[WNDRET_BOX_TOP] + 102 + 6;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawStringBold("合計", 95, ey, Graphics.GetColorOfRGB(255, 255, 255), 4);
					// list1_[0] holds the total. A negative value hides the number but still shows
					// the unit text.
					if (list1_[0] >= 0){
						apdat_.DrawNumImage(g, 75, list1_[0],
							95+45, ey - 2, 0, 4);
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("点", 146, ey, 17);
					// Sprite 2 marks a total above an earlier positive best, so a first score
					// (best 0) never gets it.
					if (apdat_.greatestScore_ > 0 && apdat_.greatestScore_ < list1_[0]){
						apdat_.resCom_.DrawSeb(g, 159, ey + 2, 2);
					}
					// Sprite 68 plays once, shown at frame_+1 until that index reaches its frame
					// count.
					if (value1_ == 1
						&& frame_ + 1 < apdat_.resCom_.seb[68].GetMaxFrame()){
						apdat_.resCom_.DrawSeb(g, 124, ey + 3, 68, frame_ + 1);
					}

					ey += 30;
					// Five empty star slots at x 72, 92, 112, 132, 152 are drawn first, and filled
					// stars are drawn over them.
					for(int i = 0; i < 5; i++){
						int cx = 70 + i*20 + 2;
						apdat_.resGame_.DrawSeb(g, cx + 8, ey + 12, 57);
						apdat_.resCom_.DrawSeb(g, cx, ey, 74, 0);
					}
					if (value1_ >= 1){
						// list1_[2] selects a row of RANKING_RANK_PARAM, and its first entry
						// counts half-stars. Slot i is filled when 2i is below that count, and
						// index 2 (half) is used when the count equals 2i+1. For a count of 7,
						// slots 0-2 are full, slot 3 is half and slot 4 stays empty.
						int[] param = main.AppData.RANKING_RANK_PARAM[list1_[2]];
						int[] gparam = main.AppData.RANKING_RANK_PARAM[apdat_.greatestRank_];
						int count = param[0];
						for(int i = 0; i < 5; i++){
							// Slot i appears once frame_ reaches i, so stars arrive one per frame.
							// For its first three frames it bounces by -2, 0 and +1 px.
							if (i > frame_)
								continue;

							int cx = 70 + i*20 + 2;
							int cy = ey;
							int elapse = frame_ - i;

							if (elapse == 0){
								cy -= 2;
							}
							else if (elapse == 1){
								cy += 0;
							}
							else if (elapse == 2){
								cy += 1;
							}
							else{
								cy += 0;
							}

							if (i*2 < count){
								int index = 1;
								if (count == (i*2)+1){
									index = 2;
								}
								apdat_.resCom_.DrawSeb(g, cx, cy, 74, index);

								// Three frames after a star appears, a shine band runs over it. gy
								// = -15 + (frame_%40)*2, and the band ends at gy+2, clamped to the
								// sprite width. At frame_%40 = 10, gy is 5, by is 7 and a 2 px
								// strip is drawn; at 0, by clamps to 0 and nothing is drawn.
								if (elapse >= 3){
									int[] framedata = apdat_.resCom_.seb[74].GetSprite(index, 0);
									int gy = -15 + frame_%40*2;
									int by = main.AppData.Clamp(gy + 2, 0, framedata[4] - 1);
									if (gy < 0){
										gy = 0;
									}
									int gh = by - gy;

									if (gh > 0){
										// Render mode 1 applies only to the shine strip. Mode 0 is
										// set back right after, or later sprites would blend too.
										g.SetRenderMode(1, 255, 255);
										g.DrawImage(apdat_.resCom_.img[framedata[1]],
											cx + framedata[6] + gy, ey + framedata[7],
											framedata[2] + gy, framedata[3],
											gh, framedata[5]);
										g.SetRenderMode(0, 255, 0);
									}

									// A blinking crown (10 frames on, 10 off) marks slots at or
									// past the half-star count of the greatest rank, and only when
									// rankingPublishCount_ is positive.
									if (gparam[0] <= i*2 && frame_%20 < 10 && apdat_.rankingPublishCount_ > 0){
										// Crown.
										apdat_.resCom_.DrawSeb(g, cx - 1, ey - 8 + 31, 20);
									}
								}
							}
						}

						ey += 20;
					}

					int flagframe = 0;
					if (value1_ >= 1){
						// The flags alternate every 12 frames: frame_ 0-11 gives 1 and 12-23 gives
						// 0. The four flags use frame pairs 0/1, 2/3, 4/5 and 6/7.
						flagframe = ((frame_ + 12)/12) % 2;
					}
					apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] + 27, wnd[WNDRET_BOX_TOP] + 70 + flagframe, 84, 0 + flagframe);
					apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] + 179, wnd[WNDRET_BOX_TOP] + 70 + flagframe, 84, 2 + flagframe);
					apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] + 24, wnd[WNDRET_BOX_TOP] + 120 + flagframe, 84, 4 + flagframe);
					apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] + 182, wnd[WNDRET_BOX_TOP] + 120 + flagframe, 84, 6 + flagframe);
					int starframe = 0;
					if (value1_ >= 1){
						// The star frame cycles modulo sprite 28's frame count, offset by 15.
						// Before value1_ is set it stays at frame 0.
						starframe = (frame_ + 15)%apdat_.resGame_.seb[28].GetMaxFrame();
					}
					apdat_.resGame_.DrawSeb(g, wnd[WNDRET_BOX_RIGHT] - 16, wnd[WNDRET_BOX_BOTTOM] - 10, 28, starframe);
					apdat_.resGame_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] + 20, wnd[WNDRET_BOX_BOTTOM] - 10, 28, starframe);

					frame2_ +=1;

					if (value1_ >= 1){
						apdat_.resCom_.seb[27].Draw(g,
							wnd[WNDRET_BOX_RIGHT] - 10, wnd[WNDRET_BOX_BOTTOM]+3,
							apdat_.resCom_.img, -1);
						apdat_.resCom_.seb[27].Frame();
					}
				}


				surface.GameView.AddTouch(2);
			}
			else if (mode_ == 2){
				int[] wnd = DrawWindow(g, 223, 206,
					LT("<0> - 内訳 -", apdat_.rankingData_[0].name_),
					8, 8, 24, 0);

				int ex = wnd[WNDRET_BOX_LEFT] + 10, ey = wnd[WNDRET_BOX_TOP];

				apdat_.resGame_.DrawSeb(g, wnd[WNDRET_BOX_LEFT], wnd[WNDRET_BOX_TOP], 60);

				// Each entry of ary1_ takes a 41 px row, laid out top to bottom from the box top.
				for(int i = 0; i < ((FastVector<object>)ary1_).elementCount; i++){
					int y = ey + 6;
					int textX = ex + 22 + 10;
					object[] data = (object[])((FastVector<object>)ary1_).elementData[i];
					FastVector<object> list = (FastVector<object>)data[0];
					int[] pnts = (int[])data[1];
					int color = Graphics.GetColorOfRGB(30, 30, 30);

					// An empty item list shows the placeholder text roughly centred in the text
					// column.
					if (list.elementCount == 0){
						g.SetColor(255, 255, 255);
						g.DrawStringBold("該当無し", textX+(wnd[WNDRET_BOX_RIGHT] - 10 - textX)/2 - 25, y + 14, Graphics.GetColorOfRGB(30, 30, 30), 34);
					}
					else if (i == 0){
						game.Recipe r = (game.Recipe)list.elementData[0];
						// With Jp() the plate icon sits beside the name. Otherwise it moves 31 px
						// left and 16 px down, and the name starts at textX.
						if (Jp()){
							apdat_.resGame_.DrawSeb(g, textX + 8, y + 8, 9, r.plate_);
							apdat_.DrawMiniCooks(g, textX + 8, y + 8, r.cookType_, r.contents_, true);
							g.SetColor(color);
							TextLayout.Draw(g, r.name_, textX + 20, y, wnd[WNDRET_BOX_RIGHT] - 50 - (textX + 20), 12, g.GetColor(), 0, 33);
						}
						else{
							apdat_.resGame_.DrawSeb(g, textX - 23, y + 8 + 16, 9, r.plate_);
							apdat_.DrawMiniCooks(g, textX - 23, y + 8 + 16, r.cookType_, r.contents_, true);
							g.SetColor(color);
							TextLayout.Draw(g, r.name_, textX, y, wnd[WNDRET_BOX_RIGHT] - 50 - (textX), 12, g.GetColor(), 0, 33);
						}
						g.SetColor(color);
						g.DrawString(LF(",+3"), LT("<0>点", pnts[0]), wnd[WNDRET_BOX_RIGHT] - 8, y, 4);

						y += 16;
						for(int j = 0; j < r.elementRank_.Length; j++){
							int[] area = apdat_.GetEvenlyDivisionArea(textX, wnd[WNDRET_BOX_RIGHT] - 8, 5, j, r.elementRank_.Length);
							apdat_.resCom_.DrawSeb(g, area[0], y - 3, 54, j);
							g.SetColor(color);
							g.DrawString(LF(",+3"), pnts[j+1].ToString(), area[1], y + 1, 4);
						}
					}
					else if (i == 1){	// Character.
						// Characters and buildings each get one 16 px line, paired with pnts[j] by
						// position.
						for(int j = 0; j < list.elementCount; j++){
							global::data.Character ch = (global::data.Character)list.elementData[j];
							g.SetColor(color);
							g.DrawString(ch.name_, textX, y, 17);
							g.SetColor(color);
							g.DrawString(LF(",+3"), LT("<0>点", pnts[j]), wnd[WNDRET_BOX_RIGHT] - 8, y, 4);
							y += 16;
						}
					}
					else{
						for(int j = 0; j < list.elementCount; j++){
							game.Building bld = (game.Building)list.elementData[j];
							g.SetColor(color);
							g.DrawString(bld.model_.name_, textX, y, 17);
							g.SetColor(color);
							g.DrawString(LF(",+3"), LT("<0>点", pnts[j]), wnd[WNDRET_BOX_RIGHT] - 8, y, 4);
							y += 16;
						}
					}

					// The touch spans the full game width, since subtracting GetOriginX converts
					// to screen space. Its code is 131072|i; the OK button uses 131072|4, so rows
					// stay distinct only below index 4.
					surface.GameView.AddTouch(g, 3, 0 - g.GetOriginX(), ey, view_.GetGameWidth() - g.GetOriginX(), 41, 131072|i);

					if (select_ == i){
						apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_RIGHT], ey + 16, 6);
					}

					ey += 41;
				}

				ey = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]) + 4;

				// The two arrows bob 1 px in opposite directions, switching every 8 loopCounter_
				// ticks.
				apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_RIGHT] - 12, wnd[WNDRET_BOX_TOP] - 5 - (loopCounter_/8)%2, 1, 0);
				apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_RIGHT] - 12, wnd[WNDRET_BOX_BOTTOM] + 7 + (loopCounter_/8)%2, 1, 2);

				g.SetColor(30, 30, 30);
				// select_ equal to 4 highlights the OK command, matching its touch code.
				int[] okRect = DrawCommand(g, "了解",
					120, ey, 2, select_ == 4, 5, select_ == 4);

				surface.GameView.AddTouch(g, 2, okRect[0], okRect[1], okRect[2], okRect[3],
					131072|4, TouchOption.Create(256));
			}
		}
		else if (type_ == TYPE_COOKTYPE_SELECT){
			// page_ and qlist1_.Length are passed to DrawWindow as the current page and page
			// count. qlist1_[page_] holds {cookTypeData_ index, count shown on the command}.
			int[] wnd = DrawWindow(g,
				218, 164,
				"お寿司の種類を選択",
				8, 24, 21, WNDFLAG_BOX, page_, qlist1_.Length);

			int ex = wnd[WNDRET_BOX_LEFT] + 10, ey = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);

			global::data.CookTypeData ctd = apdat_.cookTypeData_[qlist1_[page_][0]];

			g.SetColor(30, 30, 30);
			g.DrawString(ctd.name_, 120, ey, 2);

			ex = wnd[WNDRET_BOX_LEFT] + 5;
			ey = wnd[WNDRET_BOX_TOP] + 5;
			apdat_.resCook_.DrawSeb(g, ex, ey, 0, 0);
			apdat_.DrawCooks(g, ex, ey, ctd.id_, (int[][])null);
			int tx = ex + 78 + 5;
			TextLayout.Draw(LF("10,,+1"), g, ctd.explain_, tx, ey + 6, wnd[WNDRET_BOX_RIGHT] - 5 - tx, 61, Graphics.GetColorOfRGB(60, 100, 200), 4, 34);
			apdat_.resCook_.DrawSeb(g, ex, ey, 0, 0);
			apdat_.DrawCooks(g, ex, ey, ctd.id_, (int[][])null);
			ey = wnd[WNDRET_BOX_BOTTOM] - 18;
			g.SetColor(30, 30, 30);
			string str = null;
			// The message has two forms, depending on whether subContents_ is zero. The two values
			// are joined with a tab to fill the <0> and <1> placeholders.
			if (ctd.subContents_ == 0){
				str = LT("寿司ﾈﾀ <co=60,100,200><0>個</co>で開発", ctd.mainContents_);
			}
			else{
				str = LT("寿司ﾈﾀ <co=60,100,200><0>個</co>とﾄｯﾋﾟﾝｸﾞ <co=60,100,200><1>回</co>で開発", ctd.mainContents_ + "\t" + ctd.subContents_);
			}
			g.DrawString2(LF("10,,+1"), str, 120, ey, 2);

			ey = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			DrawCommand(g, LT("お寿司の選択(<0>種)", qlist1_[page_][1]),
				120, ey, 2, true, 10, true);

			surface.GameView.AddTouch(2, TouchOption.Create(2));
		}
		else if (type_ == TYPE_JUDGMENT){
			// preview covers the animated modes 0-2 outside input mode. It uses 8 instead of 21 as
			// DrawWindow's last size argument.
			bool preview = !inputMode_ &&
				(mode_ == 0 || mode_ == 1 || mode_ == 2);

			int wndhei = 21;
			if (preview){
				wndhei = 8;
			}
			int[] wnd = DrawWindow(g,
				205, 186,
				LT("<0>を選びます", ingredient_.name_),
				8, 8, wndhei, WNDFLAG_BOX);

			int ex = wnd[WNDRET_BOX_LEFT] + 10, ey = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);

			// eventIds_[page_] picks which entry of resEvents_ draws the scene background.
			int idx = eventIds_[page_];
			game.Recipe r = apdat_.trialRecipe_;
			// These are per-draw upward offsets for the rank-up pop. An element's list5_ value
			// walks through them, and after ten steps it resets to -1.
			int[] increases = new int[]{6, 8, 9, 10, 10, 9, 8, 6, 3, 0};

			g.SetColor(30, 30, 30);
			{
			ex = 31;
			ey = wnd[WNDRET_BOX_TOP] + 1 + 4;
			resEvents_[idx].DrawSeb(g, ex, ey, 0);
			}

			// Examine.
			int dx = 31, dy = wnd[WNDRET_BOX_TOP] + 1 + 4, dw = 180 - 2, dh = 81 - 2;
			// The scene is clipped 1 px inside a 178x79 frame. Every figure stands on fy, the
			// frame's bottom edge.
			g.SetClip(dx + 1, dy + 1, dw - 1, dh - 1);

			// list1_[0] is passed as the main figure and entries from 1 as companions. Each
			// companion is drawn 35 px left plus 15 px per step, and 1 px lower per step.
			int fig = list1_[0];
			int fy = dy + dh;
			int gy = fy - 34;
			if (inputMode_){
				for(int i = 1; i < list1_.Length; i++){
					int off = (-35 - (i-1) * 15);
					apdat_.DrawHuman(g, 120 + off, dy + dh-2 + (i-1), 51, 2, list1_[i]);
				}

				apdat_.DrawHuman(g, 120, dy + dh, 7, 0, fig);

				// The estimate text depends on the current recipe and the value3_ input shown
				// below it.
				string str = GetJudgmentEstimate(apdat_.trialRecipe_, value3_);
				int tx = dx + 2 + 5;
				int ty = dy + dh - 50;
				int tw = dw - 3 - 10;
				int th = 18;
				apdat_.resGame_.DrawSeb(g, 120, ty + th + 3, 65);
				g.SetColor(60, 100, 200);
				TextLayout.Draw(LF("10"), g, str, tx, ty,
					tw, th, g.GetColor(), 0, 34);

				g.ClearClip();

				dy += dh + 12;

				g.SetColor(main.AppData.COLOR_RULED_LINE);
				g.DrawRect2(90, dy - 5, 60, 20);
				apdat_.resCom_.DrawSeb(g, 94, dy - 2, 79, 0);
				DrawInputValue(g, 145, dy, value3_, inputMode_, true, 3);

				int gxL = 77;
				int gxR = 160;
				// The left and right arrows register touch codes 16 and 18, with margins that
				// widen each arrow's touch area.
				surface.GameView.AddTouch(g, 23, gxL, dy+5, apdat_.resCom_.seb[1], 3, 16,
					TouchOption.Create().Margin(30, 15, 25, 25));
				surface.GameView.AddTouch(g, 23, gxR, dy+5, apdat_.resCom_.seb[1], 1, 18,
					TouchOption.Create().Margin(15, 30, 25, 25));

				dy += 18+2;

				g.SetColor(60, 100, 200);
				g.DrawString("贈答すしコイン", 120, dy, 2);

				ey = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
				g.SetColor(30, 30, 30);
				int[] cmdwid = DrawCommand(g, "目利きスタート", 120, ey, 2, true, 10, false);

				surface.GameView.AddTouch(g, 2, cmdwid[0], cmdwid[1], cmdwid[2], cmdwid[3]);
			}
			else{
				// dialog_ is set when a level-up dialog is pushed during the count-up. The next
				// draw here raises each element's pending gain by any shortfall between target and
				// contents, then clears it. The target is the element scaled by the ratio percent:
				// element 80 at ratio 50 gives 40, and with contents 35 the gain rises by 5.
				if (dialog_ != null){
					for(int elementindex = 0; elementindex < 4; elementindex ++){
						int d = ingredient_.elements_[elementindex] * r.contentsRatio_[0][0] / 100 - r.contentsElems_[0][0][elementindex];
						if (d <= 0)
							continue;

						qlist2_[elementindex][0] += d;
						qlist2_[elementindex][1] += d;
						qlist2_[elementindex][2] = 0;
					}
					dialog_ = null;
				}

				int oy = 51;
				int mod = 0;
				// In mode 0 the pose toggles every 4 frames for 16 frames, then holds a different
				// pose. At frame 24 the sequence moves on to mode 1.
				if (mode_ == 0){
					if (frame_ < 16){
						apdat_.DrawHuman(g, 120, dy + dh, 82, (frame_/4)%2, fig, 0);
					}
					else if (frame_ < 20){
						apdat_.DrawHuman(g, 120, dy + dh, 51, 2, fig, 0);
					}
					else{
						apdat_.DrawHuman(g, 120, dy + dh, 50, 2, fig, 0);
					}
					if (frame_ >= 24){
						mode_ = 1;
						frame_ = 0;
					}
				}
				else if (mode_ == 1){
					oy = 50;
					if (62 <= frame_){
						oy = 51;
					}

					// mod accumulates the phase limits 50, 60 and 62, so each else-if compares
					// frame_ against the running sum. Frame 55, for example, lands in the second
					// phase.
					if (frame_ < (mod = mod + 50)){
						int cnt = 0;
						if (frame_ < 40 && (frame_/8)%2 == 1){
							cnt = 3;
						}
						apdat_.DrawHuman(g, 120, dy + dh, 50, 2, fig, 0, cnt);
					}
					else if (frame_ < (mod = mod + 10)){
						apdat_.DrawHuman(g, 120, fy, 50, 0, fig);
					}
					else if (frame_ < (mod = mod + 2)){
						apdat_.DrawHuman(g, 120, fy, 51, 1, fig);
					}
					else{
						apdat_.DrawHuman(g, 120, fy, 83, 1, fig, 0, -1, 0);
					}

					if (5 <= frame_ && frame_ <= 25){
						apdat_.DrawFukidashi(g, 120, gy, 25, 0);
					}
					if (40 <= frame_ && frame_ <= 60){
						apdat_.DrawFukidashi(g, 120, gy, 26, 0);
					}
					int mood = fy - 55;
					// Between frames 62 and 71, one icon stays centred and two more spread out to
					// ±50 px as frame_-62 advances.
					if (62 <= frame_ && frame_ < 72){
						int beginy = Graph.Easing(fy - 30, mood, 8, frame_ - 62, 25);
						apdat_.resGame_.DrawSeb(g, 120, beginy, 61, 0);
						apdat_.resGame_.DrawSeb(g, 120 - Graph.Easing(0, 50, 8, frame_ - 62, 25), beginy, 61, 0);
						apdat_.resCom_.DrawSeb(g, 120 + Graph.Easing(0, 50, 8, frame_ - 62, 25) - 7, beginy - 7, 79, 0);
					}

					// At frame 72, GetJudgment fills qlist1_ from the recipe and the value3_
					// input. qlist2_ becomes five rows of {pending, shown, slide}: rows 0-3 belong
					// to the elements and the last to experience. list5_ is set to -1 to mean no
					// pop is running.
					if (72 <= frame_){
						frame_ = 0;
						mode_ = 2;
						value2_ = 0;
						qlist1_ = GetJudgment(apdat_.trialRecipe_, value3_);
						qlist2_ = new int[5][];
						for(int i = 0; i < qlist2_.Length; i++){
							qlist2_[i] = new int[3];
						}
						select_ = 0;
						frame2_ = 0;
						list5_ = new int[4];
						main.AppData.ArrayInit(list5_, -1);
					}
				}
				else if (mode_ == 2){
					oy = 51;
					apdat_.DrawHuman(g, 120, fy, 83, 1, fig, 0, -1, 0);

					int basey = fy - 55;
					for(int i = 0; i < 3; i++){
						// The three result slots sit at x 70, 120 and 170. Earlier slots show
						// their values; the current one rises up to 10 px once frame2_ reaches 3.
						int fx = 120 + 50 * (i - 1);

						int kind = (i == 2 ? 1 : 0);
						if (i < select_ || (i == select_ && 3 <= frame2_)){
							int beginy = basey + 2 - 10;
							if (i == select_){
								beginy = basey + 2 - main.AppData.ClampMax(frame2_ - 3, 10);
							}

							// Slot 0, and slot 2 when its coin ratio is positive, show a score
							// with the 62 suffix. Otherwise slot 1 and slot 2 show experience
							// amounts.
							if (i == 0 || (i == 2 && qlist1_[JUDGEFF_RATIO][JUDGEFFP_COIN] > 0)){
								if (i == 0){
									apdat_.DrawNumImage(g, 47, qlist1_[JUDGEFF_SCORE][JUDGEFFP_COOK],
										fx + 3 - 1, beginy - 5, 0, 4);
								}
								else{
									apdat_.DrawNumImage(g, 47, ";", qlist1_[JUDGEFF_SCORE][JUDGEFFP_COIN],
										"", fx + 3 - 1, beginy - 5, 0, 4);
								}
								apdat_.resGame_.DrawSeb(g, fx + 3+1, beginy - 6, 62, 0);
							}
							else{
								if (i == 1){
									apdat_.DrawNumImage(g, 82, qlist1_[JUDGEFF_EXP][JUDGEFFP_TOTAL], fx - 1, beginy - 5, 0, 4);
								}
								else{
									apdat_.DrawNumImage(g, 82, qlist1_[JUDGEFF_EXP][JUDGEFFP_COIN], fx - 1, beginy - 5, 0, 4);
								}
								apdat_.resGame_.DrawSeb(g, fx + 1, beginy - 1, 63, 0);
							}
						}
						else if (frame2_ < 0 || select_ < i){
							if (kind == 1){
								apdat_.resCom_.DrawSeb(g, fx - 7, basey - 7, 79, 0);
							}
							else{
								apdat_.resGame_.DrawSeb(g, fx, basey, 61, kind);
							}
						}
						if (select_ == i && frame2_ < apdat_.resCom_.seb[68].GetMaxFrame()){
							apdat_.resCom_.DrawSeb(g, fx, basey, 68, frame2_);
						}
					}

					frame2_ ++;
					// At frame2_ 2 the current result is applied once. Ratio results add to
					// contentsRatio_[0][0] and queue each element's shortfall; experience results
					// queue into the last qlist2_ row.
					if (frame2_ == 2){
						int[] contents = r.contentsElems_[0][0];
						if (select_ == 0){
							int ratio = qlist1_[JUDGEFF_RATIO][JUDGEFFP_COOK];
							r.contentsRatio_[0][0] += ratio;
							for(int elementIndex = 0; elementIndex < 4; elementIndex ++){
								int d = ingredient_.elements_[elementIndex] * r.contentsRatio_[0][0] / 100 - contents[elementIndex];
								if (d <= 0)
									continue;
								qlist2_[elementIndex][0] = qlist2_[elementIndex][1] = d;
								qlist2_[elementIndex][2] = 0;
							}
						}
						else if (select_ == 1){
							int subs = qlist1_[JUDGEFF_EXP][JUDGEFFP_TOTAL];
							int lastIndex = qlist2_.Length - 1;
							qlist2_[lastIndex][0]
							= qlist2_[lastIndex][1] = subs;
							qlist2_[lastIndex][2] = 0;

							// Once the ingredient is at level 30 or above, a nonzero experience
							// gain makes frame2_ jump to 35. That skips the count-up held at frame
							// 30.
							if (subs != 0 && ingredient_.level_ >= 30){
								frame2_ = 35;
							}
						}
						else if (select_ == 2){
							if (qlist1_[JUDGEFF_RATIO][JUDGEFFP_COIN] != 0){	// Ratio.
								int ratio = qlist1_[JUDGEFF_RATIO][JUDGEFFP_COIN];
								r.contentsRatio_[0][0] += ratio;
								for(int elementIndex = 0; elementIndex < 4; elementIndex ++){
									int d = ingredient_.elements_[elementIndex] * r.contentsRatio_[0][0] / 100 - contents[elementIndex];
									if (d <= 0)
										continue;
									qlist2_[elementIndex][0] = qlist2_[elementIndex][1] = d;
									qlist2_[elementIndex][2] = 0;
								}
							}
							else{
								int subs = qlist1_[JUDGEFF_EXP][JUDGEFFP_COIN];
								int lastIndex = qlist2_.Length - 1;
								qlist2_[lastIndex][0]
								= qlist2_[lastIndex][1] = subs;
								qlist2_[lastIndex][2] = 0;
							}
						}
						apdat_.PlaySe(12);
					}
					else if (frame2_ == 30){
						// The count-up moves each pending value one unit toward zero per draw.
						// frame2_-- holds the timeline at 30 until everything is settled, so a
						// pending 3 takes three draws.
						bool settled = true;
						int[] ct = r.contentsElems_[0][0];
						for(int i = 0; i < 4; i++){
							if (qlist2_[i][0] == 0){
								continue;
							}
							int sign = main.AppData.Clamp(qlist2_[i][0], -1, 1);

							qlist2_[i][0] -= sign;
							if (sign < 0){
								ct[i] += sign;
								r.elementsPoint_[i] += sign;
								// When points fall below zero, the rank drops and the points
								// refill to one below the next threshold. At rank 1 or lower, the
								// points and contents are floored to 0 instead.
								if (r.elementsPoint_[i] < 0){
									if (r.elementRank_[i] <= 1){
										r.elementsPoint_[i] = 0;
										ct[i] = 0;
									}
									else{
										r.elementRank_[i] --;
										r.elementsPoint_[i] = r.GetRankUpPoint(i) - 1;

										if (game.Recipe.IsQualityElement(i)){
											r.qualityRank_= main.AppData.ClampMin(r.qualityRank_-1, 1);
										}
										else{
											r.valueRank_= main.AppData.ClampMin(r.valueRank_-1, 1);
										}
									}
								}
							}
							else if (sign > 0 && r.elementRank_[i] < 30){
								ct[i] += sign;
								r.elementsPoint_[i] += sign;
								if (r.elementsPoint_[i] >= r.GetRankUpPoint(i)){
									r.elementRank_[i] ++;
									r.elementsPoint_[i] = 0;
									list5_[i] = 0;

									if (game.Recipe.IsQualityElement(i)){
										r.qualityRank_++;
									}
									else{
										r.valueRank_++;
									}
								}
							}
							settled = false;
						}

						int lastIndex = qlist2_.Length - 1;

						// Pending experience is discarded at level 30 or above. Otherwise it moves
						// one unit per draw. Reaching GetNextExp resets experience to 0 and pushes
						// a level-up SubForm kept in dialog_.
						if (qlist2_[lastIndex][0] != 0){
							if (ingredient_.level_ >= 30){
								qlist2_[lastIndex][0] = 0;
							}
							else{
								int exe = main.AppData.Clamp(qlist2_[lastIndex][0], -1, 1);
								qlist2_[lastIndex][0] -= exe;
								ingredient_.experience_ += exe;
								if (ingredient_.experience_ >= ingredient_.GetNextExp()){
									ingredient_.experience_ = 0;
									dialog_ = new SubForm(TYPE_LEVELUP_INGREXEC);
									dialog_.ingredient_ = ingredient_;
									Push(dialog_);
								}
							}
							settled = false;
						}

						if (!settled){
							frame2_ --;
						}
					}
					else if (frame2_ == 50){
						// After the count-up ends, the floating numbers are cleared, and the next
						// result starts after frame 55. After the last one, mode 3 shows
						// the verdict.
						main.AppData.ArrayInit(qlist2_, 0);
					}
					else if (frame2_ > 55){
						frame2_ = 0;
						select_ ++;
						// After frame 55 the next result starts. Once select_ reaches
						// qlist1_.Length, the verdict mode takes over.
						if (select_ >= qlist1_.Length){
							mode_ = 3;
							frame_ = 0;
						}
					}
				}
				else if (mode_ == 3){
					int score = qlist1_[JUDGEFF_SCORE][JUDGEFFP_TOTAL];
					// A total of 70 or more picks one pose and balloon, below 40 another, and
					// anything between a third.
					if (score >= 70){
						oy = 82;
						apdat_.DrawHuman(g, 120, fy, 83, apdat_.GetBodyFrame(83, frame_), fig);

						apdat_.DrawFukidashi(g, 120, gy, 19, 0);
					}
					else if (score < 40){
						oy = 84;
						apdat_.DrawHuman(g, 120, fy, 84, apdat_.GetBodyFrame(84, frame_), fig);

						apdat_.DrawFukidashi(g, 120, gy, 27, 0);
					}
					else{
						oy = 82;
						apdat_.DrawHuman(g, 120, fy, 7, 0,
							fig);
						apdat_.DrawFukidashi(g, 120, gy, 37, 0);
					}
				}

				// oy doubles as the companions' body id. For ids 50 and 51 the frame is fixed at
				// 2, otherwise it follows frame_.
				int fr = apdat_.GetBodyFrame(oy, frame_);
				if (oy == 51 || oy == 50){
					fr = 2;
				}
				for(int i = 1; i < list1_.Length; i++){
					int off = (-35 - (i-1) * 15);
					apdat_.DrawHuman(g, 120 + off, dy + dh-2 + (i-1), oy, fr, list1_[i]);
				}
				g.ClearClip();

				g.SetColor(30, 30, 30);
				// The status text shows in mode 0 and the first 5 frames of mode 1. The element
				// gauges appear after frame 40 of mode 1 and in every later mode.
				if (mode_ == 0 || (mode_ == 1 && frame_ < 5)){
					ey = fy + (wnd[WNDRET_BOX_BOTTOM] - fy)/2 - 12;
					g.DrawString("目利き中…", 120, ey, 2);
				}
				else if (mode_ > 1 || (mode_ == 1 && frame_ > 40)){
					ey = fy + 22;
					for(int i = 0; i < 4; i++){
						int[] area = apdat_.GetEvenlyDivisionArea(wnd[WNDRET_BOX_LEFT] + 10, wnd[WNDRET_BOX_RIGHT] - 10, 5, i, 4);
						apdat_.resCom_.DrawSebAnchor(g, area[0], ey - 2, 54, i, 64);
						int x = area[0];
						int w = area[1] - area[0];
						apdat_.DrawRankingGauge(g, x, ey,
							w, r.elementsPoint_[i],
							r.GetRankUpPoint(i) - 1, 0);
						int y = ey - 2;
						// A running pop lifts the rank label by the current increases entry, then
						// advances. After the tenth entry it resets to -1.
						if (list5_ != null && list5_[i] != -1){
							y -= increases[list5_[i]];
							if (++ list5_[i] >= increases.Length){
								list5_[i] = -1;
							}
						}
						apdat_.resCom_.DrawSebAnchor(g, area[1] - 1, y, 78, r.elementRank_[i], 68);

						// A nonzero shown gain floats beside its gauge, with its x eased by the
						// slide counter qlist2_[i][2], which advances on each draw.
						if (qlist2_ != null && qlist2_[i][1] != 0){
							apdat_.DrawNumImage(g, 47, ";", qlist2_[i][1],
							"", area[1] + Graph.Easing(-10, 0, 5, qlist2_[i][2], 50),
							ey + 13, 0, 4);
							qlist2_[i][2] ++;
						}
					}
				}

				if (preview){
					ey = wnd[WNDRET_BOX_BOTTOM] - 18;
					// Charater Rank.
					Font oldfont = g.GetFont(null);
					string rkgaugestr = LT("<0>熟練度", ingredient_.name_);
					int oldsize = oldfont.GetSize();
					if (!Jp()){
						oldfont.SetSize(10, true);
					}
					float width = oldfont.StringWidthF(rkgaugestr);
					oldfont.SetSize(oldsize, true);
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), rkgaugestr,
						wnd[WNDRET_BOX_LEFT] + 10, ey, 17);

					float tmpw = wnd[WNDRET_BOX_LEFT] + 10 + width + 5f;
					apdat_.DrawRankingGauge(g, (int)tmpw, ey + 1, (int)(wnd[WNDRET_BOX_RIGHT] - 30 - tmpw),
						ingredient_.experience_, ingredient_.GetNextExp() - 1, 2);
					g.SetColor(30, 30, 30);

					// Draw the number.
					apdat_.DrawNumImage(g, 82, ingredient_.experience_,
						wnd[WNDRET_BOX_RIGHT] - 5, ey, 0, 4);

					// The last qlist2_ row floats the experience gain beside the experience
					// number, in the same way the element rows do.
					if (qlist2_ != null && qlist2_[qlist2_.Length - 1][1] != 0){
						int index = qlist2_.Length - 1;
						apdat_.DrawNumImage(g, 47, ";", qlist2_[index][1],
							"", wnd[WNDRET_BOX_RIGHT] - 5 + Graph.Easing(-10, 0, 5, qlist2_[index][2], 50),
							ey + 13, 0, 4);
						qlist2_[index][2] ++;
					}
				}

				if (mode_ == 3 && !preview){
					ey = wnd[WNDRET_BOX_BOTTOM] - 18;
					g.SetColor(60, 100, 200);
					g.DrawString("目利き評価",
						120, ey,
						4);
					int score = qlist1_[JUDGEFF_SCORE][JUDGEFFP_TOTAL];
					apdat_.DrawNumImage(g, 47, score,
						160, ey + 1, 0, 4);
					apdat_.resGame_.DrawSeb(g, 161, ey, 62, 0);
				}

				if (ingredient_.CheckBestSeason()){
					if (Jp()){
					apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] - 6, wnd[WNDRET_BOX_BOTTOM] - 18 - 2, 62);
					}
					else{
					apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] - 6, wnd[WNDRET_BOX_BOTTOM] - 18 - 2, 62, (loopCounter_/10)%2);
					}
				}

				ey = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
				g.SetColor(30, 30, 30);

				if (mode_ == 3 && !preview){
					int score = qlist1_[JUDGEFF_SCORE][JUDGEFFP_TOTAL];
					string str = "";
					// The verdict text is chosen by descending thresholds: 120, 101, 90, 80, 70,
					// 60, 50, 40, 30 and 20, with a final fallback below 20.
					if (score >= 120){
						str = LT("幻の<0>を獲得!!", ingredient_.name_);
					}
					else if (score >= 101){
						str = "最高級品を入手出来ました";
					}
					else if (score >= 90){
						str = "逸品を入手出来ました";
					}
					else if (score >= 80){
						str = "上等な品を入手出来ました";
					}
					else if (score >= 70){
						str = "良い品を入手出来ました";
					}
					else if (score >= 60){
						str = "少し良い品を入手出来ました";
					}
					else if (score >= 50){
						str = "並の食材を手に入れました!!";
					}
					else if (score >= 40){
						str = "珍品を入手しました";
					}
					else if (score >= 30){
						str = "キズものでした…";
					}
					else if (score >= 20){
						str = "劣悪な品を選んでしまいました…";
					}
					else{
						str = "こりゃダメだ…";
					}
					// Unlike the rest, this text uses the whole-window bounds (WNDRET_LEFT/WIDTH)
					// rather than the box bounds.
					TextLayout.Draw(g, str, wnd[WNDRET_LEFT] + 5, ey, wnd[WNDRET_WIDTH] - 10, 12, g.GetColor(), 0, 2);
					apdat_.resCom_.seb[27].Frame();
					apdat_.resCom_.seb[27].Draw(g,
						wnd[WNDRET_BOX_RIGHT] - 5, wnd[WNDRET_BOTTOM]-5,
						apdat_.resCom_.img, -1);
				}

				surface.GameView.AddTouch(2);
			}
		}
		else if (type_ == TYPE_TRIAL_ADDITION){
			game.Recipe rcp = apdat_.trialRecipe_;
			int[] wnd = DrawWindow(g,
				218, 186,
				"追加食材",
				8, 8, 21, WNDFLAG_BOX);

			int ex = wnd[WNDRET_BOX_LEFT] + 10, ey = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);

			int rts = apdat_.GetCookPower(apdat_.trialStaves_);
			// Cook difficulty.
			int cd = rcp.cookDifficulty_;
			// Develop cost.
			int dc = 0;
			// Each list1_ entry encodes row*100+slot into qlist1_, so 103 means qlist1_[1][3]. A
			// -1 slot is empty and is skipped. The loop adds each ingredient's difficulty to the
			// recipe's and sums its development cost.
			for(int i = 0; i < list1_.Length; i++){
				int b = list1_[i] / 100;	// Cooktype index.
				int a = list1_[i] % 100;	// Index.
				if (qlist1_[b][a] == -1)
					continue;
				global::data.IngredientData idat = apdat_.ingredientData_[qlist1_[b][a]];
				cd += idat.cookDifficulty_;
				dc += idat.GetDevelopCost();
			}

			{
				int x, y;
				// The dish art sits left of a divider 80 px right of ex. The ingredient list sits
				// below a rule 57 px above the box bottom.
				int right = ex + 80;
				int bottom = wnd[WNDRET_BOX_BOTTOM] - 57;
				g.SetColor(main.AppData.COLOR_RULED_LINE);
				g.DrawLine(right, wnd[WNDRET_BOX_TOP], right, bottom - 1, 1);
				g.DrawLine(wnd[WNDRET_BOX_LEFT], bottom, wnd[WNDRET_BOX_RIGHT] - 1, bottom, 1);

				// The dish art is centred in the upper-left cell by subtracting 39 and 35, then
				// shifted by 1 px.
				x = wnd[WNDRET_BOX_LEFT] + (right - wnd[WNDRET_BOX_LEFT])/2 - 39 + 1;
				y = wnd[WNDRET_BOX_TOP] + (bottom - wnd[WNDRET_BOX_TOP])/2 - 35 + 1;
				apdat_.resCook_.DrawSeb(g, x, y, 0, 0);
				apdat_.DrawCooks(g, x, y, rcp.cookType_, qlist1_, false, rcp.plate_, 0, false);
				if (rcp.CheckBestSeason()){
					if (Jp()){
					apdat_.resCom_.DrawSeb(g, x + 1, y + 1, 62);
					}
					else{
					apdat_.resCom_.DrawSeb(g, x + 1, y + 1, 62, (loopCounter_/10)%2);
					}
				}

				x += 88;
				y = wnd[WNDRET_BOX_TOP] + 9;
				g.SetColor(30, 30, 30);
				g.DrawString(rcp.GetMainIngredientData().name_, x + (wnd[WNDRET_BOX_RIGHT] - 10 - x)/2, y, 2);
				y += 19;
				y += 19;

				g.SetColor(60, 100, 200);
				g.DrawString("調理", x, y, 17);
				// Difficulty turns red when it exceeds the cook power from trialStaves_. Cost
				// turns red when CheckMoney fails.
				if (cd <= rts){
				g.SetColor(30, 30, 30);
				}
				else{
				g.SetColor(255, 0, 0);
				}
				g.DrawString(cd.ToString(), wnd[WNDRET_BOX_RIGHT] - 10 - 26, y, 4);
				g.SetColor(30, 30, 30);
				g.DrawString("/" + Format(rts, 3), wnd[WNDRET_BOX_RIGHT] - 10, y, 4);

				y += 19;
				g.SetColor(60, 100, 200);
				g.DrawString("開発費", x, y, 17);
				if (apdat_.CheckMoney(dc)){
				g.SetColor(30, 30, 30);
				}
				else{
				g.SetColor(255, 0, 0);
				}
				// A zero cost shows "--" instead of a money amount.
				if (dc == 0){
					g.DrawString("--", wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				else{
					g.DrawString(YEN(dc), wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
				}

				y = bottom + 4;
				g.SetColor(main.AppData.COLOR_RULED_LINE);
				// Rows are 17 px apart, and each registers touch code 131072|i. The continue
				// command uses 131072|list1_.Length, so select_ equal to list1_.Length means
				// continue.
				for(int i = 0; i < list1_.Length; i++){
					int b = list1_[i] / 100;	// Cooktype index.
					int a = list1_[i] % 100;	// Index.

					if (select_ == i){
						g.SetColor(main.AppData.COLOR_SELECT_BG);
						g.FillRectPoint(wnd[WNDRET_BOX_LEFT] + 30 - 1, y - 1, wnd[WNDRET_BOX_RIGHT] - 10 + 1, y + 12 + 1);
					}
					surface.GameView.AddTouch(g, 3,
						wnd[WNDRET_BOX_LEFT] + 30 - 1, y - 1, wnd[WNDRET_BOX_RIGHT] - 10 - (wnd[WNDRET_BOX_LEFT] + 30) + 2,
						12+1+1, 131072|i, TouchOption.Create(4).Margin(30, 30, 10, 10));
					// An empty slot offers to add a topping to the main cook-type row when b is 0,
					// and otherwise a topping.
					if (qlist1_[b][a] == -1){
						apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_LEFT] + 10, y, 50, 0);
						g.SetColor(select_ == i ? main.AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(b == 0
							? "寿司ネタを追加する"
							: "トッピングを追加する", wnd[WNDRET_BOX_LEFT] + 30, y, 17);
					}
					else{
						global::data.IngredientData idat = apdat_.ingredientData_[qlist1_[b][a]];
						// Icon.
						apdat_.DrawIcon(g, wnd[WNDRET_BOX_LEFT] + 10, y, idat, rcp.cookType_, true);
						g.SetColor(select_ == i ? main.AppData.COLOR_SELECT_TEXT : Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(idat.name_, wnd[WNDRET_BOX_LEFT] + 30, y, 17);
						// Only ingredients of type 0 show the judgment-difficulty sprite. When
						// Jp() is false it moves 2 px right at difficulty 5.
						if (idat.type_ == 0){
							apdat_.resCom_.DrawSebAnchor(g, wnd[WNDRET_BOX_RIGHT] - 39 - 2
								+ (!Jp() && idat.judgeDifficulty_ == 5 ? 2 : 0), y + 11, 42,
								idat.judgeDifficulty_, 68);
						}
						g.DrawString(idat.cookDifficulty_.ToString(), wnd[WNDRET_BOX_RIGHT] - 15, y, 4);
					}
					if (select_ == i){
						apdat_.resCom_.DrawSeb(g, wnd[WNDRET_BOX_RIGHT] - 5, y + 6, 6);
					}
					y += 17;
				}

				ey = GetBoxFooterY(wnd[WNDRET_BOX_BOTTOM]);
				g.SetColor(30, 30, 30);
				// The continue command is greyed when difficulty exceeds power or money is short.
				// Its touch area is registered either way.
				if (cd > rts || !apdat_.CheckMoney(dc)){
					g.SetColor(128, 128, 128);
				}
				int[] continueRect = DrawCommand(g, "開発続行", 120, ey, 2, select_ == list1_.Length, 10, select_ == list1_.Length);
				surface.GameView.AddTouch(g, 2, continueRect[0], continueRect[1], continueRect[2], continueRect[3], 131072|list1_.Length);
			}
		}
		else{
			// Every type not handled above is drawn by _draw6.
			this._draw6(g);
		}
	}
}

}
