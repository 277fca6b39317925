/*
 * Draws one of several SubForm windows, chosen by type_: a two-page shop summary and
 * income/expense report, paged recipe lists, the recipe editor, paged ingredient lists and
 * pickers, the scrolling purchase list, and a one-ingredient-per-page detail view; any other type
 * is passed on to _draw5. Each branch calls DrawWindow, which returns an int[] box rectangle read
 * through the WNDRET_ indices, and lays out rows by advancing a running y. Touch regions are
 * registered with GameView.AddTouch over the same rectangles as the drawn rows, so taps line up
 * with what is on screen. The branches read form state such as select_, page_, scrollValue_,
 * tabs_, ary1_, list1_ and list2_, which must be set before drawing.
 */
namespace form
{
	using kairo.unity;
	using kairo.unity.math;
	using kairo.unity.ui;
	using kairo.unity.util;
	using kairo.unity.form;
	using data;
	using game;
	using main;
using java.lang;
	using java.util;
	using GameView = surface.GameView;

	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Branches on type_ and draws the matching window. Besides drawing, it advances frame_ in
		/// the shop-info branch and increments list2_ entries in the shop branch, so calling it
		/// changes those fields on every frame.
		/// </summary>
		private void _draw4(Graphics g)
		{
			if (type_ == TYPE_SHOPINFO)
			{
				// The window is given page_ and a page count of 2. Page 0 is the summary below and
				// every other page is the income/expense report.
				int[] ws = DrawWindow(g, 218, 186, "お店の情報", 8, 24, 21, WNDFLAG_BOX, page_, 2);
				
				// frame_ grows by one on every draw of this window and drives the
				// one-slot-per-frame reveal and the sweeping strip further down.
				frame_++;

				int x = ws[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				if (page_ == 0)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString(apdat_.save_.strs[0], (float)120, y, 2);
					y = ws[WNDRET_BOX_TOP] + 14;
					g.SetColor(30, 100, 200);
					g.DrawString("ランキング", (float)(ws[WNDRET_BOX_LEFT] + 10), y, 17);
					g.SetColor(30, 30, 30);
					g.DrawString(LT("<0>点", apdat_.greatestScore_), (float)(ws[WNDRET_BOX_LEFT] + 10 + 30), y + 16, 2);
					// dy is -3, so each slot is drawn at y2 = y + 3. This first loop draws all
					// five empty slots (frame 0 of seb 74) at x2 = 107 + 20n, for example 147 for
					// n = 2, so they show even before the reveal reaches them.
					int dy = -3;
					for (int n = 0; n < 5; n++)
					{
						
						int x2 = 105 + (n * 20) + 2;
						int y2 = y - dy;
						apdat_.resGame_.DrawSeb(g, x2 + 8, y2 + 12, 57);
						apdat_.resCom_.DrawSeb(g, x2, y2, 74, 0);
					}
			
					// param[0] counts half-slots. Slot n is drawn filled when 2n < num, and drawn
					// with frame 2 instead of 1 when num == 2n + 1. For example, num = 5 gives
					// slots 0 and 1 frame 1, slot 2 frame 2, and slots 3 and 4 left empty.
					int[] param = AppData.RANKING_RANK_PARAM[apdat_.greatestRank_];
					int num = param[0];
					for (int n = 0; n < 5; n++)
					{
						// Only slots with n <= frame_ are drawn, so one more slot appears per
						// frame. With frame_ = 2, slots 0 to 2 show.
						if (n > frame_)
						{
							break;
						}
	
						int x2 = 105 + (n * 20) + 2;
						int y2 = y - dy;
						// df is the number of frames since this slot appeared. At df 0 the slot is
						// drawn 2 px higher (5 - 3), at df 2 it is drawn 1 px lower, and at every
						// other df it sits at its base position.
						int df = frame_ - n;
						if (df == 0)
						{
							y2 -= 5 - 3;
						}
						else if (df == 1)
						{
							y2 = y2;
						}
						else if (df == 2)
						{
							y2 += 1;
						}
						else
						{
							y2 = y2;
						}
						if (n * 2 < num)
						{
							int type = 1;
							if (num == n * 2 + 1)
							{
								type = 2;
							}
							apdat_.resCom_.DrawSeb(g, x2, y2, 74, type);
							// Once a slot has been shown for three frames, a strip at most 2 px
							// wide sweeps across it. sx = -15 + 2 * (frame_ % 40) runs from -15 to
							// 63. sw is sx + 2 clamped to the sprite's width bound, sprite[4] - 1.
							// Example: frame_ % 40 = 10 gives sx 5, sw 7 and swidth 2. For frame_
							// % 40 below 7, sw clamps to 0 and nothing is drawn, which makes a
							// pause between sweeps.
							if (df >= 3)
							{
								int[] sprite = apdat_.resCom_.seb[74].GetSprite(type, 0);
								int sx = -15 + ((frame_ % 40) * 2);
								int sw = AppData.Clamp(sx + 2, 0, sprite[4] - 1);
								if (sx < 0)
								{
									sx = 0;
								}
								int swidth = sw - sx;
								if (swidth > 0)
								{
									// Render mode 1 is set only for the strip and mode 0 is
									// restored straight after, so later drawing is not affected.
									g.SetRenderMode(1, 255, 255);
									g.DrawImage(apdat_.resCom_.img[sprite[1]], x2 + sprite[6] + sx, y + sprite[7] - dy, sprite[2] + sx, sprite[3], swidth, sprite[5]);
									g.SetRenderMode(0, 255, 0);
								}
							}
						}
					}
					// 最高段位の表示
					y += 36;
					g.SetColor(30, 100, 200);
					g.DrawString(LF("10,,+1"), "最高品質", (float)(ws[WNDRET_BOX_LEFT] + 10), y, 17);
					// The selection band is filled before the row is registered and its text
					// drawn, so the text sits on top. The three selectable rows use touch ids
					// 131072, 131073 and 131074, matching select_ values 0, 1 and 2.
					if (select_ == 0)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(90, y - 1, 122, 14);
					}
					GameView.AddTouch(g, 3, 90, y - 1, 122, 14, 131072, TouchOption.Create(256));
					g.SetColor(select_ == 0 ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
					// With no entries in ary1_, a "--" placeholder is shown. Otherwise element 0
					// is cast to Building, and its model name and GetSpec(1) are shown.
					if (ary1_.elementCount == 0)
					{
						if (select_ == 0)
						{
							g.SetColor(AppData.COLOR_SELECT_TEXT);
						}
						g.DrawString(LF("10,,+1"), "--", 150, y, 2);
					}
					else
					{
						Building building = (Building)ary1_.elementData[0];
						g.DrawString(LF("10,,+1"), building.model_.name_, 138, y, 2);
	
						apdat_.DrawNumImage(g, 24, building.GetSpec(1), ws[WNDRET_BOX_RIGHT] - 15, y, 0, 4);
					}
					if (select_ == 0)
					{
						// seb[6] is the cursor marker at x 220. It is drawn only on the row that
						// matches select_, and the same pattern repeats for the next two rows.
						apdat_.resCom_.seb[6].Draw(g, 220, y + 6, apdat_.resCom_.img, -1);
					}
					// 美味しさランキング
					y += 18;
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString(MyFormBase.LF("10,,+1"), "最高美味", (float)(ws[WNDRET_BOX_LEFT] + 10), (float)y, 17);
					if (select_ == 1)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(90, y - 1, 122, 14);
					}
					GameView.AddTouch(g, 3, 90, y - 1, 122, 14, 131073, TouchOption.Create(256));
					g.SetColor(select_ == 1 ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
					// The second row shows bestRecipe_'s name and its qualityRank_ as a number
					// image, right-aligned 15 px inside the box.
					g.DrawString(LF("10,,+1"), apdat_.bestRecipe_.name_, 138, y, 2);

					apdat_.DrawNumImage(g, 76, apdat_.bestRecipe_.qualityRank_, ws[WNDRET_BOX_RIGHT] - 15, y, 0, 4);
					if (select_ == 1)
					{
						apdat_.resCom_.seb[6].Draw(g, 220, y + 6, apdat_.resCom_.img, -1);
					}
					// 維持費ランキング
					y += 18;
					g.SetColor(30, 100, 200);
					g.DrawString(MyFormBase.LF("10,,+1"), "維持費", (float)(ws[WNDRET_BOX_LEFT] + 10), (float)y, 17);
					if (select_ == 2)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(90, y - 1, 122, 14);
					}
					GameView.AddTouch(g, 3, 90, y - 1, 122, 14, 131074, TouchOption.Create(256));
					g.SetColor(select_ == 2 ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
					// The upkeep row formats GetUpkeep() with YEN and inserts the result into the
					// per-month template.
					g.DrawString(LF("10,,+1"), LT("<0>/月", YEN(apdat_.GetUpkeep())), 138, y, 2);
					if (select_ == 2)
					{
						apdat_.resCom_.seb[6].Draw(g, 220, y + 6, apdat_.resCom_.img, -1);
					}

					y += 18;
					g.SetColor(30, 100, 200);
					g.DrawString(MyFormBase.LF("10,,+1"), "来客", (float)(ws[WNDRET_BOX_LEFT] + 10), (float)y, 17);
					g.SetColor(30, 30, 30);
					// The visitor count comes from save_.ints[70] and is formatted with Comma.
					g.DrawString(MyFormBase.LF("10,,+1"), LT("<0>人", Comma(apdat_.save_.ints[70])), 115, y, 4);
					// 優勝コンクール
					g.SetColor(30, 100, 200);
					g.DrawString(MyFormBase.LF("10,,+1"), "優勝ｺﾝｸｰﾙ", (float)(125), y, 17);
					// Counts the contests whose state_ equals 2.
					int prizeCount = 0;
					for (int n = 0; n < apdat_.contestData_.Length; n++)
					{
						if (apdat_.contestData_[n].state_ == 2)
						{
							prizeCount++;
						}
					}	
					g.SetColor(30, 30, 30);
					g.DrawString(MyFormBase.LF("10,,+1"), LT("", prizeCount), (float)(ws[WNDRET_BOX_RIGHT] - 10), y, 4);

					// The footer help line follows select_ and is blank for any value other than
					// 0, 1 or 2.
					y = GetBoxFooterY(ws[WNDRET_BOX_BOTTOM]);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					if (select_ == 0)
					{
						g.DrawString("店内で最も品質の高い施設です", (float)120, y, 2);
					}
					else if (select_ == 1)
					{
						g.DrawString("今までの中で最も美味しい料理です", (float)120, y, 2);
					}
					else if (select_ == 2)
					{
						g.DrawString("毎月引かれる維持費の合計です", (float)120, y, 2);
					}
				}
				else
				{
					// cap and recordReports_ are both indexed by scrollValue_, so the caption and
					// the rows always come from the same report.
					string[] cap = { "月間収支", "今季収支", "年間収支" };
					DrawScroll(g, ws, apdat_.recordReports_.Length, 1, 0, 131072);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString(MyFormBase.LF(""), cap[scrollValue_], x, (float)y, 17);
					g.DrawString(MyFormBase.LF(",-10"), "収入", x + 83, (float)y, 17);
					g.DrawString(MyFormBase.LF(",-20"), "支出", x + 156, (float)y, 17);
					// From here x is the box left minus 5, and the columns sit at x + 53 (labels),
					// x + 119 (income) and x + 197 (expense).
					x = ws[WNDRET_BOX_LEFT] - 5;
					y = ws[WNDRET_BOX_TOP];
					long total_in = 0;
					long total_out = 0;
					// report[0][n] is read as the income and report[1][n] as the expense of row n.
					long[][] report = apdat_.recordReports_[scrollValue_];
					// Seven rows (n = 0 to 6), 16 px apart from y + 9. Both totals add every row's
					// values, including cells that REPORTFLAGS hides, so the footer total can
					// include amounts that are not displayed.
					for (int n = 0; n <= 6; n++)
					{
						int uy = y + 9 + (n * 16);
						string str = AppData.REPORTTEXT[n];
						long inc = report[0][n];
						long outc = report[1][n];
						total_in += inc;
						total_out += outc;
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
						g.DrawString(MyFormBase.LF("10,+8,+1"), str, x + 53, uy, 4);
	
						// BitUtil.Check against flag 1 decides whether the income cell is drawn,
						// and against flag 2 whether the expense cell is drawn.
						if (BitUtil.Check(AppData.REPORTFLAGS[n], 1))
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 230));
							g.DrawString(MyFormBase.LF("10,+6,+1"), YEN(inc), x + 119, uy, 4);
						}
						if (BitUtil.Check(AppData.REPORTFLAGS[n], 2))
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(230, 30, 30));
							g.DrawString(MyFormBase.LF("10,,+1"), YEN(outc), x + 197, uy, 4);
						}

						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(240, 240, 255));
						g.DrawLine(x + 24, uy + 12, ws[WNDRET_BOX_RIGHT] - 6, uy + 12, 1);
					}
					// The totals are drawn on the footer line in the same three columns as the
					// rows.
					y = GetBoxFooterY(ws[WNDRET_BOX_BOTTOM]);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LF("10,+8,+1"), "合計", x + 53, y, 4);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 230));
					g.DrawString(MyFormBase.LF("10,+6,+1"), YEN(total_in), x + 119, y, 4);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(230, 30, 30));
					g.DrawString(MyFormBase.LF("10,,+1"), YEN(total_out), x + 197, y, 4);
				}
			}
			else if (type_ == TYPE_ORG_BASELIST || type_ == TYPE_ENDORSE_LIST || type_ == TYPE_RECIPE_LIST || type_ == TYPE_RECIPELIST_CONTEST)
			{
				// One branch serves four list types. They share the layout and differ only in the
				// title, the row data shape and the footer text.
				string title = null;
				int aw = 226;
				int ah = 186;
				if (type_ == TYPE_ENDORSE_LIST)
				{
					title = "おすすめ料理の選択";
				}
				else if (type_ == TYPE_RECIPE_LIST)
				{
					title = "料理の一覧";
				}
				else if (type_ == TYPE_ORG_BASELIST)
				{
					title = "ベースにする料理の一覧";
				}
				else if (type_ == TYPE_RECIPELIST_CONTEST)
				{
					title = "出品する料理の選択";
				}
				// The window is paged over pagesNum_ pages of 7 rows each.
				int[] ws = DrawWindow(g, aw, ah, title, 8, 24, 21, WNDFLAG_BOX, page_, pagesNum_);
	
				int x = ws[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				// tabs_[value1_] picks the column set, and both the header and each row switch on
				// this same tab value.
				int tab = tabs_[value1_];
	
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
				if (tab == 0)
				{
					// The header for the last column is shifted left 15 px for the "ko" language
					// code and 6 px for "en-US". Every other language keeps 0.
					int adjustx = 0;
					if (kairo.unity.util.Language.GetLanguageCode() == "ko")
					{
						adjustx = -15;
					}
					if (kairo.unity.util.Language.GetLanguageCode() == "en-US")
					{
						adjustx = -6;
					}
					g.DrawString("価格", ws[WNDRET_BOX_RIGHT] - 48 - 4, y, 4);
					g.DrawString("美味しさ", (float)(ws[WNDRET_BOX_RIGHT] + adjustx), y, 4);
				}
				else if (tab == 1)
				{
					g.DrawString("旬な季節", (float)(ws[WNDRET_BOX_RIGHT] - 10), y, 4);
				}
				else if (tab == 2)
				{
					// The element headers are drawn right to left. n = 0 puts ELEMENTNAME[3] at
					// right - 15, and n = 3 puts ELEMENTNAME[0] at right - 99, which lines up with
					// the row loop's 28 px spacing. Jp() chooses between the full and the
					// shortened names.
					for (int n = 0; n < 4; n++)
					{
						g.DrawString(Jp() ? Recipe.ELEMENTNAME[4 - n - 1] : Recipe.ELEMENTNAME_OMIT[4 - n - 1], (float)(ws[WNDRET_BOX_RIGHT] - 5 - ((n) * 28) - 10), y, 2);
					}
				}
				else if (tab == 3)
				{
					g.DrawString("調理", (float)(ws[WNDRET_BOX_RIGHT] - 90 - 10), y, 2);
					g.DrawString("食材ﾗﾝｸ", ws[WNDRET_BOX_RIGHT] - 43 - 20, y, 2);
					g.DrawString("費用", (float)(ws[WNDRET_BOX_RIGHT] - 10 - 10), y, 2);
				}
				else if (tab == 4)
				{
					g.DrawString("おすすめ効果", (float)(ws[WNDRET_BOX_RIGHT] - 10), y, 4);
				}
				
				int wx2 = ws[WNDRET_BOX_RIGHT] - 10;
				y = ws[WNDRET_BOX_TOP] + 9;
				// Seven slots per page. listno = page_ * 7 + n, so page 2, slot 3 is entry 17.
				for (int n = 0; n < 7; n++)
				{
					int listno = (page_ * 7) + n;
					// For the endorse and recipe lists, each ary1_ entry is an object[]. Length 1
					// is a section header holding a JInteger type, and length 2 or more is a
					// recipe row with its Recipe at [1]. For the other two types data stays null
					// and the entry itself is cast to Recipe.
					object[] data = null;
					if (type_ == TYPE_ENDORSE_LIST || type_ == TYPE_RECIPE_LIST)
					{
						if (listno < ary1_.elementCount)
						{
							data = (object[])ary1_.elementData[listno];
						}
					}
					// selectList_ marks rows already chosen, drawn as a green band behind the row.
					if (type_ == TYPE_ENDORSE_LIST)
					{
						if (listno < selectList_.Length)
						{
							if (selectList_[listno])
							{
								g.SetColor(116, 238, 182);
								g.FillRect(x + 20 - 1, y - 1, wx2 - x - 20 + 2, 14);
							}
						}
					}
					// Header rows (length 1) never get the selection band. Past the end of the
					// list the band starts at x instead of x + 20.
					if (select_ == listno)
					{
						if (data == null || data.Length >= 2)
						{
							int offsetx = select_ < ary1_.elementCount ? x + 20 : x;
							g.SetColor(AppData.COLOR_SELECT_BG);
							g.FillRect(offsetx - 1, y - 1, wx2 - offsetx + 2, 14);
						}
					}
					// Every slot registers a touch region with id 131072 | listno, including empty
					// slots past the end of the list.
					GameView.AddTouch(g, 10, ws[WNDRET_BOX_LEFT], y - 1, ws[WNDRET_BOX_WIDTH], 14, 131072 | listno);
					if (data != null && data.Length == 1)
					{
						// ヘッダ
						int type = ((java.lang.JInteger)data[0]).IntValue();
						int bx = ws[WNDRET_BOX_LEFT] + 2 + 5;
						int bw = ws[WNDRET_BOX_RIGHT] - 2 - 5;
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 200));
						g.FillRect(bx, y - 2, bw - bx, 15);
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
						if (type == 0)
						{
							g.DrawString(MyFormBase.LF("10,,+1"), "創作", (float)(ws[WNDRET_BOX_LEFT] + 30), y, 17);
						}
						else if (type == 1)
						{
							g.DrawString(MyFormBase.LF("10,,+1"), "定番", (float)(ws[WNDRET_BOX_LEFT] + 30), y, 17);
						}
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(153, 153, 153));
						g.DrawLine(bx, y + 13, bw - 1, y + 13, 1);
					}
					if (listno < ary1_.elementCount)
					{
						if (data == null || data.Length >= 2)
						{
							Recipe recipe = null;
							if (data == null)
							{
								recipe = (Recipe)ary1_.elementData[listno];
							}
							else
							{
								recipe = (Recipe)data[1];
							}
							// A null Recipe is an action row. Its caption depends on whether the
							// type is TYPE_RECIPE_LIST.
							if (recipe == null)
							{
								g.SetColor(select_ == listno ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
								if (type_ == TYPE_RECIPE_LIST)
								{
									g.DrawString(MyFormBase.LF("10,,+1"), "[ 新商品を開発する ]", 120, y, 2);
								}
								else
								{
									g.DrawString(MyFormBase.LF("10,,+1"), "[ おすすめを解除する ]", 120, y, 2);
								}
							}
							else
							{
								// ★ランク
								apdat_.resCom_.DrawSeb(g, x - 1, y - 1, 50, 0);
								// Clipped to the 14x14 icon cell, so the plate and mini cook
								// images cannot spill into the name column.
								g.SetClip(x - 1, y - 1, 14, 14);
								apdat_.resGame_.DrawSeb(g, x - 1 + 8, y - 1 + 10, 9, recipe.plate_);
								apdat_.DrawMiniCooks(g, x - 1 + 8, y - 1 + 10, recipe.cookType_, recipe.contents_, true);
								g.ClearClip();
	
								g.SetColor(select_ == listno ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
								if (tab == 0)
								{
									// 名前
									g.DrawString(MyFormBase.LF("10,,+1"), recipe.name_, x + 20, y, 17);

									// The price is drawn with one of two style values, chosen by
									// CheckBestSeason, and the quality rank is drawn at the right
									// edge.
									apdat_.DrawMoney(g, ws[WNDRET_BOX_RIGHT] - 40 - 13, y + 1, recipe.GetPrice(), 4, recipe.CheckBestSeason() ? 39 : 80, true);
									apdat_.DrawNumImage(g, 76, recipe.qualityRank_, ws[WNDRET_BOX_RIGHT] - 10, y, 0, 4);
								}
								else if (tab == 1)
								{
									// 名前
									g.DrawString(MyFormBase.LF("10,,+1"), recipe.name_, x + 20, y, 17);
									// 旬な季節
									for (int m = 0; m < recipe.season_.Length; m++)
									{
										// Each season icon uses frame m when recipe.season_[m] is
										// true and frame m + 4 when it is false. The icons are
										// right-aligned, so the last one ends at right - 10 - 16 +
										// 1.
										int idx = m;
										if (recipe.season_[m] == false)
										{
											idx += 4;
										}
										apdat_.resCom_.DrawSeb(g, ws[WNDRET_BOX_RIGHT] - 10 - 16 - (16 * (recipe.season_.Length - m - 1)) + 1, y - 2, 52, idx);
									}
								}
								else if (tab == 2)
								{
									// The name is clipped to 60 px so it stops before the four
									// element columns.
									g.SetClip(x + 20, y - 1, 60, 14);
									// 名前
									g.DrawString(MyFormBase.LF("10,,+1"), recipe.name_, x + 20, y, 17);
									g.ClearClip();
									// 得意不得意
									for (int m = 0; m < 4; m++)
									{
										apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 10 - (28 * (4 - m - 1)), y + 11, 78, recipe.elementRank_[m], 68);
									}
								}
								else if (tab == 3)
								{
									// Tab 3 shows the main ingredient instead of the recipe. Its
									// cook difficulty turns red when it exceeds value2_, and its
									// cost turns red when CheckMoney(cost) fails.
									IngredientData im = recipe.GetMainIngredientData();
									// 名前
									g.DrawString(MyFormBase.LF("10,,+1"), im.name_, x + 20, y, 17);
									// 調理の難しさ
									if (im.cookDifficulty_ <= value2_)
									{
										g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
									}
									else
									{
										g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
									}
									g.DrawString(MyFormBase.LF("10,,+1"), ""+im.cookDifficulty_, (float)(ws[WNDRET_BOX_RIGHT] - 90), y, 4);
									// 食材ランク
									apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 64
										 + (!Jp() && im.judgeDifficulty_ == 5 ? 2 : 0),
										y + 11, 79, im.judgeDifficulty_, 68);
									// 開発費
									int cost = im.GetDevelopCost();
									if (apdat_.CheckMoney(cost))
									{
										g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
									}
									else
									{
										g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
									}
									g.DrawString(MyFormBase.LF("10,,+1"), YEN(cost), (float)(ws[WNDRET_BOX_RIGHT] - 10), y, 4);
								}
								// Marks an in-season recipe. Outside Japanese, the marker's frame
								// toggles every 10 ticks: (loopCounter_ / 10) % 2 is 0 for ticks 0
								// to 9 and 1 for ticks 10 to 19.
								if (recipe.CheckBestSeason())
								{
									if (Jp())
									{
										apdat_.resCom_.DrawSeb(g, ws[WNDRET_BOX_RIGHT] - 5, y - 2, 38);								
									}
									else
									{
										apdat_.resCom_.DrawSeb(g, ws[WNDRET_BOX_RIGHT] - 5, y - 2, 38, (loopCounter_ / 10) % 2);
									}
								}
							}
						}
					}
					if (select_ == listno)
					{
						// The seb[7] cursor is drawn left of the selected slot even when that slot
						// is empty.
						apdat_.resCom_.seb[7].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				
				y = GetBoxFooterY(ws[WNDRET_BOX_BOTTOM]);
				if (type_ == TYPE_ENDORSE_LIST)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString("決定キーで設定します", 120, y, 2);
				}
				else
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString("決定キーで詳細を見ます", 120, y, 2);
				}
			}
			else if (type_ == TYPE_RECIPE_EDITOR)
			{
				// The editor window has no paging arguments, and everything in it reads recipe_,
				// which must be set.
				int[] ws = DrawWindow(g, 218, 170, "お寿司の開発", 8, 8, 21, WNDFLAG_BOX);
				int x = ws[WNDRET_BOX_LEFT] + 7;
				int y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				// Both powers are computed from the participant ids in ary1_. They are shown as
				// "-" when the list is empty.
				int cookPower = apdat_.GetCookPower(ary1_);
				int judgePower = apdat_.GetJudgePower(ary1_);
				y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
				y = ws[WNDRET_BOX_TOP] + 8;
				IngredientData mainIng = recipe_.GetMainIngredientData();
				int y2 = y;
				apdat_.resCook_.DrawSeb(g, x, y2, 0, 0);
				apdat_.DrawCooks(g, x, y2, recipe_.cookType_, recipe_.contents_, false, recipe_.plate_, 0, false);

				if (recipe_.CheckBestSeason())
				{
					if (Jp())
					{
						apdat_.resCom_.DrawSeb(g, x + 1, y2 + 1, 38);
					}
					else
					{
						apdat_.resCom_.DrawSeb(g, x + 1, y2 + 1, 38, (loopCounter_ / 10) % 2);
					}
				}
				
				// The right column starts 88 px in, past the 78 px dish image plus a 10 px gap.
				// The name is centered between x and right - 10.
				x += 78 + 10;
				y = ws[WNDRET_BOX_TOP] + 9;
				g.SetColor(30, 30, 30);
				g.DrawString(LF("10,,+1"), recipe_.name_, (x + (ws[WNDRET_BOX_RIGHT] - 10 - x) / 2), y, 2);
				y += 19;
	
				g.SetColor(30, 100, 200);
				g.DrawString(LF("10,,+1"), "食材ランク", x, y, 17);
				g.SetColor(30, 30, 30);
				apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 10 + (!Jp() && mainIng.judgeDifficulty_ == 5 ? 2 : 0), y + 11, 79, mainIng.judgeDifficulty_, 68);
				y += 19;
	
				g.SetColor(30, 100, 200);
				g.DrawString(LF("10,,+1"), "調理の手間", x, y, 17);
				g.SetColor(30, 30, 30);
				g.DrawString("" + mainIng.cookDifficulty_, ws[WNDRET_BOX_RIGHT] - 10, y, 4);
				y += 19;
	
				g.SetColor(30, 100, 200);
				g.DrawString(LF("10,,+1"), "開発費", x, y, 17);
	
				int cost = mainIng.GetDevelopCost();
				if (apdat_.CheckMoney(cost))
				{
					g.SetColor(30, 30, 30);
				}
				else
				{
					g.SetColor(255, 0, 0);
				}
	
				g.DrawString(YEN(cost), ws[WNDRET_BOX_RIGHT] - 10, y, 4);

				// The divider sits 75 px below the top of the dish image, y2 + 70 + 5.
				y = y2 + 70 + 5;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine(ws[WNDRET_BOX_LEFT], y, ws[WNDRET_BOX_RIGHT] - 1, y, 1);
				int y3 = y + 1;
				y += 8;

				ChipModel model = apdat_.chipModels_[27];
				x = ws[WNDRET_BOX_LEFT] + 10;
				int col = kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30);
				// Clips from just under the divider to 4 px above the box bottom, so the chip and
				// the figures cannot cover the divider or the frame.
				g.SetClip(0, y3 + 1, 240, ws[WNDRET_BOX_BOTTOM] - y3 - 4);
				if (select_ == 0)
				{
					col = AppData.COLOR_SELECT_TEXT;
					g.SetColor(AppData.COLOR_SELECT_BG);
					g.FillRect(x + 70 - 1, y - 1, ws[WNDRET_BOX_RIGHT] - 10 - (x + 70) + 2, 14);
				}
				// The participant row uses touch id 131072 and the start command uses 0x20001
				// (131073), matching select_ values 0 and 1.
				GameView.AddTouch(g, 2, x + 70 - 1, y - 1, ws[WNDRET_BOX_RIGHT] - 10 - (x + 70) + 2, 14, 131072, TouchOption.Create(256));
				apdat_.resChip_[0].DrawSeb(g, x + 0, y3 + 18 + 3, model.seb_, 1, 1);
				g.ClearClip();
				for (int n = 0; n < ary1_.elementCount; n++)
				{
					// Each participant gets an equal slice of x to x + 30 and is centered in it.
					// The frame alternates between 2 and 3 every 8 ticks.
					int[] area = apdat_.GetEvenlyDivisionArea(x, x + 30, 0, n, ary1_.elementCount);
					int comno = ((JInteger)ary1_.elementData[n]).IntValue();
					apdat_.DrawHuman(g, area[0] + (area[1] - area[0]) / 2, y + 30 - 7, 51, 2 + (loopCounter_ / 8) % 2, comno);
				}
	
				g.SetColor(30, 100, 200);
				g.DrawString(LF("10,+8,+1"), "参加", x + 70, y, 17);
				g.SetColor(30, 30, 30);
				g.DrawString(LF("10,+8,+1"), LT("<0>名", ary1_.elementCount), x + 70 + 24-12, y + 16, 2);
	
				g.SetColor(30, 100, 200);
				g.DrawString(LF("10,+10,+1"), "調理力", 130, y, 17);
				g.SetColor(col);
				// Only the cook power row takes the selection colour col. The judge power row is
				// always dark.
				g.DrawString(LF("10,,+1"), ary1_.elementCount == 0 ? "-" : "" + cookPower, ws[WNDRET_BOX_RIGHT] - 10 - 12, y, 4);
				if (select_ == 0)
				{
					apdat_.resCom_.DrawSeb(g, ws[WNDRET_BOX_RIGHT] - 5, y + 6, 6);
				}
				y += 16;
				g.SetColor(30, 100, 200);
				g.DrawString(LF("10,+10,+1"), "目利き", 130, y, 17);
				g.SetColor(30, 30, 30);
				g.DrawString(LF("10,,+1"), ary1_.elementCount == 0 ? "-" : "" + judgePower, ws[WNDRET_BOX_RIGHT] - 10 - 12, y, 4);
				
				y = GetBoxFooterY(ws[WNDRET_BOX_BOTTOM]);

				g.SetColor(30, 30, 30);
				// DrawCommand returns the rectangle it drew, and that rectangle is used as the
				// touch area, so the two cannot drift apart.
				int[] dcmdrect = DrawCommand(g, "開発を開始する", 120, y, 2, select_ == 1, 10, select_ == 1);
				GameView.AddTouch(g, 2, dcmdrect[0], dcmdrect[1], dcmdrect[2], dcmdrect[3], 0x20001);
			}
			else if (type_ == TYPE_RECIPE_EDITOR_INGREDIENT || type_ == TYPE_INGREDIENT_LIST || type_ == TYPE_POWERUP_INGRLIST)
			{
				// qselect is -1 for every type except TYPE_RECIPE_EDITOR_INGREDIENT, so the
				// qselect == 0 and qselect == 1 branches are skipped for the two plain lists.
				int qselect = -1;
				if (type_ == TYPE_RECIPE_EDITOR_INGREDIENT)
				{
					qselect = qselect_[0];
				}
				string title = string.Empty;
				if (type_ == TYPE_RECIPE_EDITOR_INGREDIENT)
				{
					title = qselect == 0 ? "寿司ネタの追加" : "トッピングの追加";
				}
				else if (type_ == TYPE_INGREDIENT_LIST)
				{
					title = "食材の一覧";
				}
				else if (type_ == TYPE_POWERUP_INGRLIST)
				{
					title = "食材の一覧";
				}
				// In topping mode (qselect 1) the window grows 16 px and hy grows 18 px, leaving
				// room for the affinity line under the footer.
				int wheight = 170;
				int hy = 21;
				if (type_ == TYPE_RECIPE_EDITOR_INGREDIENT && qselect == 1)
				{
					wheight += 16;
					hy += 18;
				}
				int[] ws = DrawWindow(g, 218, wheight, title, 8, 24, hy, WNDFLAG_BOX, page_, pagesNum_);
				int x = ws[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				// Here the tab comes from tabs_[tab_], not tabs_[value1_] as in the recipe lists.
				int tab = tabs_[tab_];

				int shiftX = 0;
	
				y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				
				if (tab == 3)
				{
	
					// When qselect is 1 the rank column is omitted, so the cook column moves 24 px
					// right into its space.
					if (qselect == 1)
					{
						shiftX += 24;
					}
					// 調理の難しさ
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString("調理", ws[WNDRET_BOX_RIGHT] - 95 + shiftX, y, 4);
					if (qselect == 0)
					{
						// 食材ランク
						g.DrawString("食材ﾗﾝｸ", ws[WNDRET_BOX_RIGHT] - 50, y, 4);
					}
					// 開発費
					g.DrawString("開発費", (float)(ws[WNDRET_BOX_RIGHT] - 10), y, 4);
				}
				else if (tab == 0)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString("名前", (float)(x + 20), y, 17);
	
					for (int n = 0; n < 4; n++)
					{
						apdat_.resCom_.DrawSeb(g, (float)(ws[WNDRET_BOX_RIGHT] - 10 - 26 * (4 - n - 1) - 14), y - 3, 18, n);
					}
				}
				else if (tab == 1)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					int ofx = x + 45;
					g.DrawString("Lv", (float)(ofx + 23), y, 4);
					g.DrawString("調理", ofx + 55, y, 4);
					g.DrawString(MyFormBase.LF(",-10"), "食材ﾗﾝｸ", (float)(ofx + 100), y, 4);
					g.DrawString(MyFormBase.LF(",+5"), "旬季", (float)(ws[WNDRET_BOX_RIGHT] - 15), y, 4);
				}
				int wx2 = ws[WNDRET_BOX_RIGHT] - 10;

				if (tab == 0)
				{
					// 食材ランク上昇欄の背景
					for (int n = 0; n < 4; n += 2)
					{
						g.SetColor(236, 236, 255);
						g.FillRect(ws[WNDRET_BOX_RIGHT] - 10 - (26 * (4 - n - 1)) - 12 - 5, ws[WNDRET_BOX_TOP] + 4, 22, ws[WNDRET_BOX_HEIGHT] - 8);
					}
				}
				
				y = ws[WNDRET_BOX_TOP] + 9;
	
				// Six slots per page in this branch, so listno = page_ * 6 + n.
				for (int n = 0; n < 6; n++)
				{
					int listno = (page_ * 6) + n;
					if (select_ == listno)
					{
						int offsetx = select_ < list1_.Length ? x + 20 : x;
						// Outside Japanese the band starts 4 px further left, matching the icon
						// shifted 2 px left and the name clip widened by 4 px.
						if (!Jp())
						{
							offsetx -= 4;
						}
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(offsetx - 1, y - 1, wx2 - offsetx + 2, 14);
					}
					GameView.AddTouch(g, 10, ws[WNDRET_BOX_LEFT], y - 1, ws[WNDRET_BOX_WIDTH], 14, 131072 | listno);
					if (listno < list1_.Length)
					{
						// A -1 entry is the remove action and shows the name of
						// ingredientData_[value1_].
						if (list1_[listno] == -1)
						{
							g.SetColor(select_ == listno ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK);
							g.DrawString(MyFormBase.LF("10,,+1"), LT("[ <0>を外す ]", apdat_.ingredientData_[value1_].name_), x + (ws[WNDRET_BOX_RIGHT] - 10 - x) / 2, y, 2);
						}
						else
						{
							IngredientData ing = apdat_.ingredientData_[list1_[listno]];
							int col = select_ == listno ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK;
							
							if (tab == 3)
							{							
								apdat_.DrawIcon(g, x - (Jp() ? 0 : 2), y - 1, ing, recipe_.cookType_, true, false);
								g.SetColor(col);
								// 名前
								g.DrawString(MyFormBase.LF("10,-4,+1"), ing.name_, (float)(x + 20), (float)y, 17);
	
								// 調理の難しさ
								g.SetColor(list2_[0] + ing.cookDifficulty_ > list2_[1] ? kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0) : col);
								g.DrawString(MyFormBase.LF("10,,+1"), "" + ing.cookDifficulty_, ws[WNDRET_BOX_RIGHT] - 90 + shiftX, y, 4);
								// 食材ランク
								if (qselect == 0)
								{
									apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 64
										 + (!Jp() && ing.judgeDifficulty_ == 5 ? 2 : 0),
										y + 11, 79, ing.judgeDifficulty_, 68);
								}
								// 開発費
								int cost = ing.GetDevelopCost();
								g.SetColor(list2_[2] + cost > apdat_.save_.lngs[0] ? kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0) : col);
								g.DrawString(MyFormBase.LF("10,,+1"), YEN(cost), (float)(ws[WNDRET_BOX_RIGHT] - 10), y, 4);
							}
							else if (tab == 0)
							{
	
								apdat_.DrawIcon(g, x - (Jp() ? 0 : 2), y - 1, ing, ing.mainViewCook_, true, false);
	
								g.SetColor(col);
								// 名前
								g.DrawString(MyFormBase.LF("10,-4,+1"), ing.name_, (float)(x + 20), (float)y, 17);
								for (int m = 0; m < 4; m++)
								{
									// An element value is shown for type_ 0 ingredients and, for
									// other types, only when it is nonzero.
									if (ing.type_ == 0 || ing.elements_[m] != 0)
									{
										g.DrawString(MyFormBase.LF("10,,+1"), "" + ing.elements_[m], (float)(ws[WNDRET_BOX_RIGHT] - 10 - 26 * (4 - m - 1)), y, 4);
									}
								}
							}
							else if (tab == 1)
							{
								apdat_.DrawIcon(g, x - (Jp() ? 0 : 2), y - 1, ing, ing.mainViewCook_, true, false);
	
								g.SetColor(col);
								// 名前
								g.ClipRect(x + 20 - (Jp() ? 0 : 4), y - 1, 24 + (Jp() ? 0 : 4), 14, true);
								g.DrawString(MyFormBase.LF("10,-4,+1"), ing.name_, (float)(x + 20), (float)y, 17);
								g.ClearClip();
								int levelX = x + 45;
								// Levels below 30 are drawn as a number. Level 30 and above show a
								// sprite instead.
								if (ing.level_ < 30)
								{
									apdat_.DrawNumImage(g, 64, ing.level_, levelX + 30 - 6, y, 0, 4);
								}
								else
								{
									apdat_.resCom_.DrawSebAnchor(g, levelX + 30, y + 1, 17, 4);
								}
								g.DrawString(MyFormBase.LF("10,,+1"), "" + ing.cookDifficulty_, levelX + 50, y, 4);
								if (ing.type_ == 0)
								{
									apdat_.resCom_.DrawSebAnchor(g, levelX + 66 + (!Jp() && ing.judgeDifficulty_ == 5 ? 2 : 0),
										y + 11, 79, ing.judgeDifficulty_, 68);
								}
								for (int m = 0; m < ing.season_.Length; m++)
								{
									int idx = m;
									if (ing.season_[m] == false)
									{
										idx += 4;
									}
									apdat_.resCom_.DrawSeb(g, ws[WNDRET_BOX_RIGHT] - 10 - 16 - (16 * (ing.season_.Length - m - 1)) + 1, y - 2, 52, idx);
								}
							}
							if (ing.CheckBestSeason())
							{
								if (Jp())
								{
									apdat_.resCom_.DrawSeb(g, (float)(ws[WNDRET_BOX_RIGHT] - 5), (float)(y - 2), (int)38);
								}
								else
								{
									apdat_.resCom_.DrawSeb(g, (float)(ws[WNDRET_BOX_RIGHT] - 5), (float)(y - 2), (int)38, (loopCounter_ / 10) % 2);
								}
							}
						}
					}
					if (select_ == listno)
					{
						apdat_.resCom_.seb[7].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				// ここから下は共通
				y = GetBoxFooterY(ws[WNDRET_BOX_BOTTOM]);
	
				// ingd stays null when the cursor is past the list end or on the -1 remove row,
				// which suppresses the whole footer below.
				IngredientData ingd = null;
				if (select_ < list1_.Length)
				{
					if (list1_[select_] != -1)
					{
						ingd = apdat_.ingredientData_[list1_[select_]];
					}
				}
				if (type_ == TYPE_RECIPE_EDITOR_INGREDIENT)
				{
					if (ingd != null)
					{
						// Element icons are spread evenly from the box left to right - 65.
						// GetAdditionalElementRank adds marks: rank 1 gives one mark at +17, rank
						// 2 two stacked at +17, rank 3 one at +24, rank 4 two at +24. Any other
						// value adds none.
						for (int n = 0; n < ingd.elements_.Length; n++)
						{
							int[] area = apdat_.GetEvenlyDivisionArea(ws[WNDRET_BOX_LEFT], ws[WNDRET_BOX_RIGHT] - 65, 2, n, ingd.elements_.Length);
							apdat_.resCom_.DrawSeb(g, area[0], y - 2, 18, n);
							int rank = ingd.GetAdditionalElementRank(n);
							if (rank == 1)
							{
								apdat_.resCom_.DrawSeb(g, area[0] + 17, y + 1, 57, 11);
							}
							if (rank == 2)
							{
								apdat_.resCom_.DrawSeb(g, area[0] + 17, y + 1 - 4, 57, 11);
								apdat_.resCom_.DrawSeb(g, area[0] + 17, y + 1 + 3, 57, 11);
							}
							if (rank == 3)
							{
								apdat_.resCom_.DrawSeb(g, area[0] + 24, y + 1, 57, 11);
							}
							if (rank == 4)
							{
								apdat_.resCom_.DrawSeb(g, area[0] + 24, y + 1 - 4, 57, 11);
								apdat_.resCom_.DrawSeb(g, area[0] + 24, y + 1 + 3, 57, 11);
							}
						}
						if (qselect == 1)
						{
							y += 19;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
							g.DrawString(MyFormBase.LF("10,-5,+1"), "相性 ", ws[WNDRET_BOX_LEFT], y, 17);
							// The affinity line lays out two slots (division count 2) and skips -1
							// entries in qlist1_[0].
							for (int n = 0; n < qlist1_[0].Length; n++)
							{
								if (qlist1_[0][n] == -1) continue;
								IngredientData nameing = apdat_.ingredientData_[qlist1_[0][n]];
								int[] area = apdat_.GetEvenlyDivisionArea(ws[WNDRET_BOX_LEFT] + 35, ws[WNDRET_BOX_RIGHT], 15, n, 2);
								g.SetColor(230, 255, 255);
								g.FillRect(area[0] - 1, y - 1, area[1] - area[0] + 2, 14);
								g.SetColor(30, 30, 30);
								g.DrawString(MyFormBase.LF("10,,+1"), nameing.name_, (float)(area[0] + 24), (float)y, 2);
								
								g.SetColor(30, 30, 30);
								g.DrawString(MyFormBase.LF("10,,+1"), "=", (float)(area[1] - 16), (float)y, 4);
								
								// If the pairing has not been found yet, a fixed marker is shown.
								// Otherwise GetToppingRank's result picks the colour: ranks 0 and
								// 1 red, 3 and 4 blue, anything else dark.
								if (nameing.toppingFind_[ingd.id_] == false)
								{
									g.SetColor(30, 30, 30);
									g.DrawString(MyFormBase.LF("10,,+1"), "初", (float)(area[1]), (float)y, 4);
								}
								else
								{
	
									int toppingRank = data.IngredientData.GetToppingRank(nameing.topping_[ingd.id_]);
									if (toppingRank == 0 || toppingRank == 1)
									{
										g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
									}
									else if (toppingRank == 3 || toppingRank == 4)
									{
										g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
									}
									else
									{
										g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
									}
									g.DrawString(MyFormBase.LF("10,,+1"), data.IngredientData.TOPPINGRANK_NAME[toppingRank], area[1], y, 4);
								}
							}
						}
					}
				}
				else if (type_ == TYPE_INGREDIENT_LIST)
				{
					if (ingd != null)
					{
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
						g.DrawString("決定キーで詳細を見ます", 120, y, 2);
					}
				}
				else if (type_ == TYPE_POWERUP_INGRLIST)
				{
					if (ingd != null)
					{
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
						g.DrawString("決定キーで詳細を見ます", 120, y, 2);
					}
				}
			}
			else if (type_ == TYPE_SHOP)
			{
				
				string title = "ツキジ鮮魚店";
				int ah = 186;
				int hy = 21;
				// The purchase window has no paging. DrawScroll is given the entry count and a
				// window of 5 rows.
				int[] ws = DrawWindow(g, 218, ah, title, 8, 24, hy, WNDFLAG_BOX);
				int x = ws[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
				DrawScroll(g, ws, ary1_.elementCount, 5, 0, 131072);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
				g.DrawString("価格", (float)(ws[WNDRET_BOX_RIGHT] - 10), y, 4);
				g.DrawString("在庫", (float)(ws[WNDRET_BOX_RIGHT] - 80 + 9), y, 4);
				g.DrawString("合計", x, (float)y, 17);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(LT("<0>種類", ary1_.elementCount), x + 65, y, 4);
				y = ws[WNDRET_BOX_TOP] + 7;
				
					// Draws at most five rows from scrollValue_ and stops at the list end, so
					// select_ values index ary1_ directly.
					for (int n = scrollValue_; n < scrollValue_ + 5; n++)
					{
						if (n >= ary1_.elementCount)
						{
							break;
						}
						// Each ary1_ entry is a JInteger id into itemData_.
						int ingid = ((java.lang.JInteger)ary1_.elementData[n]).IntValue();
						ItemData item = apdat_.itemData_[ingid];
						int col = select_ == n ? AppData.COLOR_SELECT_TEXT : kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30);
						if (select_ == n)
						{
							int offsetx = x + 20;
							g.SetColor(AppData.COLOR_SELECT_BG);
							g.FillRect(offsetx - 1, y - 1, ws[WNDRET_BOX_RIGHT] - 10 - offsetx + 2, 14);
						}
						int offsetx2 = x + 20;
						GameView.AddTouch(g, 11, offsetx2 - 1, y - 1, ws[WNDRET_BOX_RIGHT] - 10 - offsetx2 + 2, 14, 131072 | n, TouchOption.Create(16));
						g.SetColor(col);
						// 名前
						g.DrawString(MyFormBase.LF("10,,+1"), item.name_, (float)(x + 20), (float)y, 17);
						// 価格
						g.SetColor(apdat_.CheckMoney(item.price_) ? col : kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
						g.DrawString(MyFormBase.LF("10,,+1"), YEN(item.price_), (float)(ws[WNDRET_BOX_RIGHT] - 10), (float)y, 4);
	
						apdat_.DrawIcon(g, x, y - 3, item.icon_);
						if (item.new_)
						{
							apdat_.resCom_.DrawSeb(g, x - 6, y - 2, 20);
						}
						// The stock number appears only when saleNum_ is not -1 and Check(4) is
						// false. The TYPE_SHOP test always holds inside this branch.
						if (item.saleNum_ != -1 && item.Check(4) == false && type_ == TYPE_SHOP)
						{
							apdat_.DrawNumImage(g, 47, item.saleNum_, ws[WNDRET_BOX_RIGHT] - 80, y + 2, 0, 4);
						}
	
						if (select_ == n)
						{
							apdat_.resCom_.seb[7].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
						}
						y += 16;
						// list2_[item.id_] rises once per drawn frame for each visible new item,
						// so the count grows with how long the row stays on screen.
						if (item.new_)
						{
							list2_[item.id_]++;
						}
					}
					// With no entries, the loop draws nothing and the message lands at the first
					// row position, top + 7.
					if (ary1_.elementCount == 0)
					{
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(LF("10,,+1"), "在庫切れです", (float)120, y, 2);
					}
	
					// The divider sits 37 px above the box bottom, and the selected item's
					// description goes beneath it.
					y = ws[WNDRET_BOX_BOTTOM] - 21 - 16;
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(ws[WNDRET_BOX_LEFT] + 2, y, ws[WNDRET_BOX_RIGHT] - 3, y, 1);
					y += 4;
				
					ItemData selectedItem = null;
					if (select_ < ary1_.elementCount)
					{
						selectedItem = apdat_.itemData_[((java.lang.JInteger)ary1_.elementData[select_]).IntValue()];
					}
					if (selectedItem != null)
					{
						// Items with Check(4), or with category 1 or 3, get a 28 px text area and
						// no owned count. All other items get 12 px plus the owned count.
						bool ok = selectedItem.Check(4) || selectedItem.category_ == 1 || selectedItem.category_ == 3;
						hy = 12;
						if (ok)
						{
							hy += 16;
						}
						if (selectedItem.Check(32) == true)
						{
							TextLayout.Draw(g, selectedItem.explain_, ws[WNDRET_BOX_LEFT] + 10, y, ws[WNDRET_BOX_RIGHT] - ws[WNDRET_BOX_LEFT] - 20, hy,
								kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
						}
						else
						{
							TextLayout.Draw(g, selectedItem.explain_, ws[WNDRET_BOX_LEFT] + 10, y, ws[WNDRET_BOX_RIGHT] - ws[WNDRET_BOX_LEFT] - 20, hy, 
								kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
						}
						if (ok == false)
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
							g.DrawString("所有数", 130, y + 16, 17);
							int stock_ = selectedItem.stock_;
							// For category 2, the owned count is read from the chip model indexed
							// by purchaseScript_[0][1] instead of from stock_.
							if (selectedItem.category_ == 2)
							{
								stock_ = apdat_.chipModels_[selectedItem.purchaseScript_[0][1]].haveNum_;
							}
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(LT("", stock_), (float)(ws[WNDRET_BOX_RIGHT] - 10), (float)(y + 16), 4);
						}
					}
		
					x = ws[WNDRET_BOX_LEFT] + 5;
					y = GetBoxFooterY(ws[WNDRET_BOX_BOTTOM]);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString("決定キーで購入します", 120, y, 2);
			}
			else if (type_ == TYPE_POWERUP_INGRSELECT || type_ == TYPE_INGREDIENT)
			{
				string title = string.Empty;
				if (type_ == TYPE_POWERUP_INGRSELECT)
				{
					title = "食材の選択";
				}
				if (type_ == TYPE_INGREDIENT)
				{
					title = "食材";
				}
				// One ingredient per page. list1_.Length is the page count and list1_[page_] picks
				// the ingredient, so page_ must stay within list1_.
				int[] ws = DrawWindow(g, 218, 166, title, 8, 24, 21, WNDFLAG_BOX, page_, list1_.Length);
				IngredientData ing = apdat_.ingredientData_[list1_[page_]];
				int x = ws[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(ws[WNDRET_BOX_TOP]);
	
				int dx = 0, dy = 0;
				int x1 = x + 80;
				int y1 = ws[WNDRET_BOX_BOTTOM] - 18;
	
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(MyFormBase.LF("10,,+1"), ing.name_, (float)(ws[WNDRET_BOX_LEFT] + (x1 - ws[WNDRET_BOX_LEFT]) / 2), (float)y, 2);

				// The tab comes from tabs_[scrollValue_], and DrawScroll moves over tabs_.Length
				// positions one at a time.
				int tabb = tabs_[scrollValue_];
	
				if (ing.type_ == 0 && tabb == 0)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString(MyFormBase.LF("10,,+1"), "食材ランク", (float)(x1 + 3 + 22), (float)y, 17);
					apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 10 + (Jp() ? 0 : 7) + (!Jp() && ing.judgeDifficulty_ == 5 ? 2 : 0),
						y + 11, 79, ing.judgeDifficulty_, 68);
				}
				if (tabb == 1)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString(MyFormBase.LF("10,-5,+1"), "相性 ", (float)(x1 + 3), (float)y, 17);
					int[] xx = apdat_.GetEvenlyDivisionArea(x1 + 3 + 29, ws[WNDRET_BOX_RIGHT] - 10, 1, 0, 2);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
					g.DrawString(MyFormBase.LF("10,+2,+1"), "男性", (float)(xx[0] + (xx[1] - xx[0]) / 2), (float)y, 2);
					xx = apdat_.GetEvenlyDivisionArea(x1 + 3 + 29, ws[WNDRET_BOX_RIGHT] - 10, 1, 1, 2);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
					g.DrawString(MyFormBase.LF("10,+4,+1"), "女性", (float)(xx[0] + (xx[1] - xx[0]) / 2), (float)y, 2);
				}

			
				DrawScroll(g, ws, tabs_.Length, 1, 0, 131072);
	
				// ネタの描画
				dx = ws[WNDRET_BOX_LEFT] + ((x1 - ws[WNDRET_BOX_LEFT]) / 2) - 39 + 1;
				dy = ws[WNDRET_BOX_TOP] + ((y1 - ws[WNDRET_BOX_TOP]) / 2) - 35 + 1;
				apdat_.resCook_.DrawSeb(g, dx, dy, 0, 0);
				int cx = dx + 3;
				int cy = dy + 3;
				int cw = 72;
				int ch = 64;
				g.SetClip(cx, cy, cw, ch);
				// count is the number of cook types this ingredient can use that also have state_
				// 1. It sets how many slots the placement loop divides the area into.
				int count = 0;
				for (int n = 0; n < apdat_.cookTypeData_.Length; n++)
				{
					if (ing.CheckUse(n) == true && apdat_.cookTypeData_[n].state_ == 1)
					{
						count++;
					}
				}
				// Walks cook types from the highest index down. The first one drawn gets x slot
				// count - 1 and y slot 0, so the images run diagonally from top-right to
				// bottom-left. For count 3: (2,0), (1,1), (0,2).
				for (int n = apdat_.cookTypeData_.Length - 1, idx = 0; n >= 0; n--)
				{
					if (ing.CheckUse(n) == false || apdat_.cookTypeData_[n].state_ == 0)
					{
						continue;
					}
					int[] area = apdat_.GetEvenlyDivisionArea(cx + 10, cx + cw - 10, 0, count - idx - 1, count);
					int ccx = area[0] + (area[1] - area[0]) / 2;
					area = apdat_.GetEvenlyDivisionArea(cy + 15, cy + ch - 20, 0, idx, count);
					int ccy = area[0] + (area[1] - area[0]) / 2;
					
					if (n == 2) ccx += 2;
					// Builds a two-row contents array and puts only this ingredient's id in the
					// row for its type_, so DrawCooks shows the ingredient alone.
					int[][] cooks = JTool.MakeArray<int[][]>(new int[] { 2, 0 });
					cooks[ing.type_] = new int[] { ing.id_ };
					apdat_.DrawCooks(g, ccx, ccy, n, cooks, true, -1, 0, true);
					idx++;
				}

				g.ClearClip();
	
				// 調理方法
				y = ws[WNDRET_BOX_TOP] + 9;
				x = x1 + 3;
				if (tabb == 0)
				{
					for (int n = 0; n < 4; n++)
					{
						apdat_.resCom_.DrawSeb(g, x, y - 2, 18, n);
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
						g.DrawString(Recipe.ELEMENTNAME[n], (float)(x + 22), y, 17);
						if (ing.type_ == 0 || ing.elements_[n] != 0)
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString("" + ing.elements_[n], ws[WNDRET_BOX_RIGHT] - 10, y, 4);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString("+", ws[WNDRET_BOX_RIGHT] - 40, y, 17);
						}
						y += 19;
					}
					y = ws[WNDRET_BOX_BOTTOM] - 18;
					// The uses row appears if any of uses 0 to 2 applies. Each icon is drawn only
					// when its cookTypeData_ entry has state_ 1.
					if (ing.CheckUse(0) || ing.CheckUse(1) || ing.CheckUse(2))
					{
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
						g.DrawString(MyFormBase.LF("10,+25,+1"), "使い道", (float)(x + 22 - 12), (float)y, 17);
						g.SetColor(220, 240, 255);
						g.FillRectPoint(ws[WNDRET_BOX_RIGHT] - 10 - 24 - 12 - 1, y - 1, ws[WNDRET_BOX_RIGHT] - 10 + 1, y + 12 + 1);
						if (ing.CheckUse(0) && apdat_.cookTypeData_[0].state_ == 1)
						{
							apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 10 - 24, (float)y, (int)77, 0, 4);
						}
						if (ing.CheckUse(1) && apdat_.cookTypeData_[1].state_ == 1)
						{
							apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 10 - 12, (float)y, (int)77, 1, 4);
						}
						if (ing.CheckUse(2) && apdat_.cookTypeData_[2].state_ == 1)
						{
							apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_RIGHT] - 10, (float)y, (int)77, 2, 4);
						}
					}
				}
				else if (tabb == 1)
				{
					// Each VERTICAL_TABLE row is one line. ageRow[0] names the line, each column m
					// reads affinity group ageRow[m], column 0 uses the male colour and the rest
					// the female colour.
					for (int n = 0; n < data.Customer.VERTICAL_TABLE.Length; n++)
					{
						int[] ageRow = data.Customer.VERTICAL_TABLE[n];
						int group = ageRow[0];
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
						g.DrawString(MyFormBase.LF("9,-2,+2"), data.Customer.AGE_NAME[group], x, y, 17);
						
						for (int m = 0; m < ageRow.Length; m++)
						{
							int[] area = apdat_.GetEvenlyDivisionArea(x + 29, ws[WNDRET_BOX_RIGHT] - 10, 1, m, ageRow.Length);
							group = ageRow[m];
							if (m == 0)
							{
								g.SetColor(AppData.COLOR_AFFINITY_MALE);
							}
							else
							{
								g.SetColor(AppData.COLOR_AFFINITY_FEMALE);
							}
							g.FillRect(area[0], (float)(y - 3), area[1] - area[0], 18f);
							int aff = ing.affinities_[group];
							int affnum = data.IngredientData.AFFINITY_NUM[aff];
							int affSebNo = data.IngredientData.AFFINITY_SEB[aff];
							int wd = 9;
							if (affnum >= 4)
							{
								wd = 7;
							}
							// Centers affnum icons spaced wd apart: hx = center - (affnum - 1) *
							// wd / 2. With 3 icons and wd 9 they sit at center - 9, center and
							// center + 9. From 4 icons, wd drops to 7 so they fit.
							int hx = area[0] + (area[1] - area[0]) / 2 - ((affnum - 1) * wd / 2);
							for (int l = 0; l < affnum; l++)
							{
								apdat_.resCom_.DrawSebAnchor(g, (hx + (l * wd)), (float)(y), (int)affSebNo, 11, 2);
							}
							
						}
						y += 19;
					}
					y = ws[WNDRET_BOX_BOTTOM] - 18;
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString(MyFormBase.LF("10,+32,+1"), "調理の手間", x, y, 17);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LF("10,,+1"), "" + ing.cookDifficulty_, ws[WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				
				y = ws[WNDRET_BOX_BOTTOM] - 18;
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
	
				// The bottom-left label checks use 3 first, then use 4. Only when neither applies
				// does it show the type label and the level.
				if (ing.CheckUse(3))
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LF("10,+5,+1"), "ﾄﾞﾘﾝｸ", (float)(ws[WNDRET_BOX_LEFT] + (x1 - ws[WNDRET_BOX_LEFT]) / 2), (float)y, 2);
				}
				else if (ing.CheckUse(4))
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LF("10,+5,+1"), "ｽｲｰﾂ", (float)(ws[WNDRET_BOX_LEFT] + (x1 - ws[WNDRET_BOX_LEFT]) / 2), (float)y, 2);
				}
				else
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					if (ing.type_ == 0)
					{
						g.DrawString(MyFormBase.LF("10,+5,+1"), "寿司ﾈﾀ", (float)(ws[WNDRET_BOX_LEFT] + (x1 - ws[WNDRET_BOX_LEFT]) / 2 + 22 - 18), (float)y, 17);
					}
					else
					{
						g.DrawString(MyFormBase.LF("10,+5,+1"), "ﾄｯﾋﾟﾝｸﾞ", (float)(ws[WNDRET_BOX_LEFT] + (x1 - ws[WNDRET_BOX_LEFT]) / 2 + 22 - 18), (float)y, 17);
					}
	
					apdat_.resCom_.DrawSeb(g, ws[WNDRET_BOX_LEFT] + 6, y, 15);
	
					if (ing.level_ < 30)
					{
						apdat_.DrawNumImage(g, 24, ing.level_, ws[WNDRET_BOX_LEFT] + 6 + 29, y, 0, 2);
					}
					else
					{
						apdat_.resCom_.DrawSebAnchor(g, ws[WNDRET_BOX_LEFT] + 6 + 29, y + 3, 17, 2);
					}
				}
	
				y = GetBoxFooterY(ws[WNDRET_BOX_BOTTOM]);
				// On the first tab of TYPE_POWERUP_INGRSELECT the item command is shown, greyed
				// when GetUseItemStock() is 0. Every other case shows the four season icons from x
				// 56, 44 px apart.
				if (scrollValue_ == 0 && type_ == TYPE_POWERUP_INGRSELECT)
				{
					int[] dcmdrect;
					if (apdat_.GetUseItemStock() == 0)
					{
						g.SetColor(128, 128, 128);
					}
					else
					{
						g.SetColor(30, 30, 30);
					}
					dcmdrect = DrawCommand(g, "アイテムを使う", 120, y, 2, true, 10, true);
					GameView.AddTouch(g, 2, dcmdrect[0], dcmdrect[1], dcmdrect[2], dcmdrect[3]);
				}
				else
				{
					y += 2;
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 100, 200));
					g.DrawString(MyFormBase.LF("10,-7,+1"), "旬", (float)(ws[WNDRET_BOX_LEFT] + 6), (float)(y), 17);
					int fx = 56;
					for (int n = 0; n < 4; n++)
					{
						int idx = n;
						if (ing.season_[n] == false)
						{
							idx += 4;
						}
						apdat_.resCom_.DrawSeb(g, fx, y - 4, 52, idx);
						if (ing.season_[n])
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
						}
						else
						{
							g.SetColor(128, 128, 128);
						}
						g.DrawString(MyFormBase.LF("10,+2,+1"), main.AppData.SEASONNAME[n], fx + 17, y, 17);
						fx += 44;
					}
					GameView.AddTouch(2, TouchOption.Create(2));
				}
			}
			else
			{
				// Every type not handled above is drawn by _draw5.
				_draw5(g);
			}
		}
	}
}
