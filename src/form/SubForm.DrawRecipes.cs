/*
 * Draws the SubForm screens chosen by type_. Seven recipe-related types share one recipe window,
 * and four unlock types share an animated announcement. The cook test screen draws and also
 * handles its own input, and the customer type shows a customer profile window. Every other type
 * is passed to _draw4. The recipe and customer windows pick a tab from tabs_ and draw a header,
 * that tab's body and then a footer with touch regions. The cook test branch reads key repeats
 * during the draw and rewrites select_, page_, value1_, scrollValue_ and the per-cook-type
 * selection arrays. The announcement branch advances frame_ on each call, so repeated calls drive
 * its reveal animation.
 */
using kairo.unity.ui;
using kairo.unity.util;
using java.lang;
using java.util;
using data;
using game;
using main;



namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Tests type_ in order through one if/else chain, so each call runs exactly one branch.
		/// Because some branches change form state, calling this repeatedly advances animations and
		/// applies the cook test input.
		/// </summary>
		internal void _draw3(Graphics g)
		{
			if (type_ == TYPE_TRIAL_RESULT || type_ == TYPE_RECIPE_INFO || type_ == TYPE_BEST_RECIPE || type_ == TYPE_RECIPE_STOCK || type_ == TYPE_ORG_BASESEL || type_ == TYPE_RECIPE_CONTEST || type_ == TYPE_DESTROY_RECIPE)
			{	// 料理の完成
				// Sets the layout defaults that later type checks adjust. yy is an extra offset
				// added to the tab body's top. The stock and base-selection types drop that offset
				// and move the window down instead, to make room for their footer strips.
				string title = "創作寿司の完成";
				int y = 166;
				int yy = 9;
				if (type_ == TYPE_RECIPE_INFO)
				{
					title = "料理情報";
				}
				if (type_ == TYPE_RECIPE_STOCK)
				{
					title = "料理の選択";
					yy = 0;
					y += 4;
				}
				if (type_ == TYPE_RECIPE_CONTEST)
				{
					title = "出品する料理の選択";
				}
				if (type_ == TYPE_ORG_BASESEL)
				{
					title = "ベースにする料理の選択";
					yy = 0;
					y += 20;
				}
				if (type_ == TYPE_BEST_RECIPE)
				{
					title = "最も美味しい料理";
				}
				// num is the page count passed to DrawWindow. A trial result passes 0, while the
				// recipe shown still comes from ary1_ at page_.
				int num = ary1_.elementCount;
				if (type_ == TYPE_TRIAL_RESULT)
				{
					num = 0;
				}
				if (type_ == TYPE_DESTROY_RECIPE)
				{
					title = "料理の消去";
				}
				int[] wnd = null;
				// The info and best-recipe views use the DrawWindow overload that takes no page
				// arguments. All other recipe types pass page_ and num.
				if (type_ == TYPE_RECIPE_INFO || type_ == TYPE_BEST_RECIPE)
				{
					wnd = DrawWindow(g, 218, y, title, 8, 24, 21, MyFormBase.WNDFLAG_BOX);
				}
				else
				{
					wnd = DrawWindow(g, 218, y, title, 8, 24, 21, MyFormBase.WNDFLAG_BOX, page_, num);
				}
				// page_ must index an existing element of ary1_, because the recipe is read
				// without a bounds check.
				Recipe r = (Recipe)ary1_.elementData[page_];
				int x = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int yh = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				yh = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				int x2 = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
				// lnx1 is the divider between the left column (name and image) and the right
				// column (stats). The name is centred between the box's left edge and lnx1.
				int lnx1 = x + 80;
				int yf = wnd[MyFormBase.WNDRET_BOX_BOTTOM];
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(LF("10,,+1"), r.name_, wnd[MyFormBase.WNDRET_BOX_LEFT] + (lnx1-wnd[MyFormBase.WNDRET_BOX_LEFT])/2, yh, 2);
				// The tab comes from tabs_ at scrollValue_: 0 is status, 1 is affinity and 2 is
				// ingredients. The header labels drawn next depend on the tab, and the status
				// header is skipped for base selection.
				int tb = tabs_[scrollValue_];
				if (tb == 1)
				{	// 相性
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,-5,+1"), "相性 ", 125, yh, 17);
					
					// 相性情報
					int[] i = apdat_.GetEvenlyDivisionArea(154, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, 1, 0, 2);
					g.SetColor(0, 0, 255);
					g.DrawString(LF("10,+2,+1"), "男性", i[0]+(i[1]-i[0])/2, yh, 2);
					i = apdat_.GetEvenlyDivisionArea(154, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, 1, 1, 2);
					g.SetColor(255, 0, 0);
					g.DrawString(LF("10,+4,+1"), "女性", i[0]+(i[1]-i[0])/2, yh, 2);
				}
				else if (tb == 0 && type_ != TYPE_ORG_BASESEL)
				{	// ステータス
					g.SetColor(60, 100, 200);
					g.DrawString("調理の手間", lnx1+10+22, yh, 17);
					// In the non-Japanese layout, the rank sprite moves 2 pixels right when
					// cookSpeedRank_ is 5.
					apdat_.resCom_.DrawSebAnchor(g, wnd[MyFormBase.WNDRET_BOX_RIGHT]-1+(!Jp() && r.cookSpeedRank_ == 5 ? 2: 0), yh+11, 42, r.cookSpeedRank_, 68);
				}
				DrawScroll(g, wnd, tabs_.Length, 1, 0, 131072);
				if (type_ == TYPE_ORG_BASESEL)
				{
					// Shrinks the usable bottom yf to reserve a footer strip inside the box: 38
					// pixels for base selection and 20 for stock. That strip is drawn later from
					// the same yf.
					yf -= 38;
				}
				if (type_ == TYPE_RECIPE_STOCK)
				{
					yf -= 20;
				}
				if (tb == 0)
				{	// 料理の画像
					// Centres the dish image in the left column and the space above yf. For
					// example, with a box left of 20 and lnx1 at 110, x is 20 + 45 - 39 + 1 = 27.
					x = wnd[MyFormBase.WNDRET_BOX_LEFT] + (lnx1-wnd[MyFormBase.WNDRET_BOX_LEFT])/2 - 39 + 1;
					yh = wnd[MyFormBase.WNDRET_BOX_TOP] + (yf-wnd[MyFormBase.WNDRET_BOX_TOP])/2 - 35 + 1;
					apdat_.resCook_.DrawSeb(g, x, yh, 0, 0);
					apdat_.DrawCooks(g, x, yh, r.cookType_, r.contents_, false, r.plate_, 0, false);
					// Adds the in-season overlay. Outside the Japanese layout it alternates
					// between frames 0 and 1 every 10 ticks of loopCounter_: ticks 0 to 9 give
					// frame 0, and ticks 10 to 19 give frame 1.
					if (r.CheckBestSeason())
					{
						if (Jp())
						{
							apdat_.resCom_.DrawSeb(g, x+1, yh+1, 62);
						}
						else
						{
							apdat_.resCom_.DrawSeb(g, x+1, yh+1, 62, loopCounter_/10%2);
						}
					}
					yh = wnd[MyFormBase.WNDRET_BOX_TOP]+9+yy;
					x = lnx1+10;
					yh += 3;
					g.SetColor(60, 100, 200);
					g.DrawString("美味しさ", x, yh, 17);
					g.SetColor(30, 30, 30);
					apdat_.DrawNumImage(g, 76, r.qualityRank_, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10-12, yh, 0, 4);
					yh += 14;
					// Each gauge spans from x-1 to the box's right edge minus 10, plus 2. The
					// quality gauge is scaled against 20 and the price gauge below it against
					// 4000. The price colour argument changes when the recipe is in season.
					apdat_.DrawRankingGauge(g, x-1, yh, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10-x+2, r.qualityRank_, 20, 1);
					yh += 24;
					g.SetColor(60, 100, 200);
					g.DrawString("価格", x, yh, 17);
					apdat_.DrawMoney(g, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, yh+1, r.GetPrice(), 4, r.CheckBestSeason() ? 39: 80, true);
					yh += 14;
					apdat_.DrawRankingGauge(g, x-1, yh, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10-x+2, r.GetPrice(), 4000, 1);
					yh += 16;
				}
				else if (tb == 1)
				{	// 相性
					// In the affinity tab, a fixed divider at x=120 splits the body. The left side
					// shows the four element rows, and the right side shows the age-group table,
					// both 19 pixels apart.
					yh = wnd[MyFormBase.WNDRET_BOX_TOP]+12+yy;
					x2 = 120;
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(x2, wnd[MyFormBase.WNDRET_BOX_TOP], x2, yf-1);
					int INFO_TITLE_PITCH_COOK = 19;
					int x0 = wnd[MyFormBase.WNDRET_BOX_LEFT]+10;
					int y0 = yh;
					for(int i=0; i<4; i++)
					{
						apdat_.resCom_.DrawSeb(g, x0, y0-2, 54, i);
						g.SetColor(60, 100, 200);
						g.DrawString(LF("10,,+1"), Recipe.ELEMENTNAME_OMIT[i], x0+15+3+4, y0, 17);
						int rx = x0+40;
						int rw = x2-5-20-rx;
						// Each element gauge shows elementsPoint_ as progress toward
						// GetRankUpPoint for that element, and the element's rank sprite sits at
						// the divider.
						apdat_.DrawRankingGauge(g, rx, y0+1, rw, r.elementsPoint_[i], r.GetRankUpPoint(i), 0);
						apdat_.resCom_.DrawSebAnchor(g, x2-5, y0+11, 78, r.elementRank_[i], 68);
						y0 += INFO_TITLE_PITCH_COOK;
					}
					
					x0 = x2+5;
					y0 = yh;
					// Each VERTICAL_TABLE row lists group indices, and its first entry also
					// selects the age label. Every entry becomes one evenly divided cell: the
					// first cell gets the male colour and any later cell the female colour.
					for(int i=0; i<data.Customer.VERTICAL_TABLE.Length; i++)
					{
						int[] ageRow = data.Customer.VERTICAL_TABLE[i];
						int group = ageRow[0];
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LF("9,-2,+2"), data.Customer.AGE_NAME[group], x0, y0, 17);
						for(int j=0; j<ageRow.Length; j++)
						{
							int[] cell = apdat_.GetEvenlyDivisionArea(x0+29, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, 1, j, ageRow.Length);
							group = ageRow[j];
							if (j == 0)
							{	// male
								g.SetColor(AppData.COLOR_AFFINITY_MALE);
							}
							else
							{	// female
								g.SetColor(AppData.COLOR_AFFINITY_FEMALE);
							}
							g.FillRect(cell[0], y0-3, cell[1]-cell[0], 18);
							
							int cut = r.affinities_[group];
							// The recipe's affinity level for the group selects an icon count and
							// sprite. The icons are centred in the cell with a pitch of 9,
							// tightened to 7 at four or more. For example, 3 icons start 9 pixels
							// left of centre, and 4 icons start 21/2 = 10 pixels left of centre.
							int count = IngredientData.AFFINITY_NUM[cut];
							int sebno = IngredientData.AFFINITY_SEB[cut];
							int xpitch = 9;
							if (count >= 4) {
								
								xpitch = 7;
							}
							int xx = cell[0]+(cell[1]-cell[0])/2-(count-1)*xpitch/2;
							for(int k=0; k<count; k++)
							{
								apdat_.resCom_.DrawSebAnchor(g, xx+k*xpitch, y0, sebno, 11, 2);
							}
						}
						y0 += INFO_TITLE_PITCH_COOK;
					}
				}
				else if (tb == 2)
				{	// 食材
					yh = wnd[MyFormBase.WNDRET_BOX_TOP]+9+yy;
					x = wnd[MyFormBase.WNDRET_BOX_LEFT]+10;
					int y0 = yh;
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "使った食材", x, y0, 17);
					g.DrawString(LF("10,,+1"), "目利き", wnd[MyFormBase.WNDRET_BOX_RIGHT]-40, y0, 4);
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(x, y0+13, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, y0+13);
					y0 += 16;
					// Walks the jagged contents_ array and skips empty slots marked -1, so y0 only
					// advances for ingredients that are drawn. Only the very first slot, [0][0],
					// is drawn in blue, and its judge score is shown when CheckOriginal is true.
					for(int i=0; i<r.contents_.Length; i++)
					{
						for(int j=0; j<r.contents_[i].Length; j++)
						{
							int ic = r.contents_[i][j];
							if (ic == -1)
							{
								continue;
							}
							x = wnd[MyFormBase.WNDRET_BOX_LEFT]+10 + 12+12;
							IngredientData ind = apdat_.ingredientData_[ic];
							apdat_.DrawIcon(g, x-1, y0-1, ind, r.cookType_, true, i == 0 && j == 0);
							g.SetColor(30, 30, 30);
							if (i == 0 && j == 0)
							{
								g.SetColor(0, 0, 255);
							}
							g.DrawString(LF("10,,+1"), ind.name_, x+20, y0, 17);
							
							if (i == 0 && j == 0 && r.CheckOriginal())
							{
								g.DrawString(LF("10,+10,+1"), LT("<0>点", r.judgeScore_), wnd[MyFormBase.WNDRET_BOX_RIGHT]-40-3, y0, 4);
							}
							y0 += 16;
						}
					}
				}
				// The base-selection footer fills the strip reserved above: a two-line band with a
				// divider at x=120. Cook difficulty turns red when value2_ is below the
				// ingredient's cookDifficulty_. The development cost turns red when CheckMoney
				// reports it cannot be paid.
				if (type_ == TYPE_ORG_BASESEL)
				{
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT], yf, wnd[MyFormBase.WNDRET_BOX_RIGHT]-1, yf);
					g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT], yf+18, wnd[MyFormBase.WNDRET_BOX_RIGHT]-1, yf+18);
					g.DrawLine(120, yf, 120, yf+18);
					yh = yf+4;
					IngredientData ind = r.GetMainIngredientData();
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,-7,+1"), "食材ランク", wnd[MyFormBase.WNDRET_BOX_LEFT]+15, yh, 17);
					apdat_.resCom_.DrawSebAnchor(g, 110+(Jp()?0:3)+(!Jp() && ind.judgeDifficulty_ == 5 ? 2: 0), yh+11, 42, ind.judgeDifficulty_, 68);
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "調理の手間", 130, yh, 17);
					if (value2_ < ind.cookDifficulty_)
					{
						g.SetColor(255, 0, 0);
					}
					else
					{
						g.SetColor(30, 30, 30);
					}
					g.DrawString(LF("10,,+1"), JString.ValueOf(ind.cookDifficulty_), wnd[MyFormBase.WNDRET_BOX_RIGHT]-15, yh, 4);
					yh += 18;
					g.SetColor(60, 100, 200);
					g.DrawString("開発費", 105, yh, 4);
					int dcost = ind.GetDevelopCost();
					if (apdat_.CheckMoney(dcost))
					{
						g.SetColor(30, 30, 30);
					}
					else
					{
						g.SetColor(255,0, 0);
					}
					g.DrawString(YEN(dcost), 171, yh, 4);
				}
				// The stock footer draws a single line at yf and a centred message naming the
				// recipe's main ingredient.
				if (type_ == TYPE_RECIPE_STOCK)
				{
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT], yf, wnd[MyFormBase.WNDRET_BOX_RIGHT]-1, yf);
					yh = yf+4;
					g.SetColor(30, 30, 30);
					g.DrawString2(LT("<co=0,0,255><0></co> を強化します", r.GetMainIngredientData().name_), 120, yh, 2);
				}
				// The season row is shown on every tab except the first. On the first tab, only
				// the info view (when the sushi has no order) and the best-recipe view turn it on.
				y = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
				bool showSeason = scrollValue_ != 0;
				if (scrollValue_ == 0)
				{
					int[] a = null;
					if (type_ == TYPE_TRIAL_RESULT)
					{
						g.SetColor(30, 30, 30);
						// A trial result offers two commands, centred in the halves on either side
						// of x=120. Their touch codes differ by one, and select_ 0 or 1 chooses
						// which command is highlighted.
						a = DrawCommand(g, "保管する", 120-(120-wnd[MyFormBase.WNDRET_BOX_LEFT])/2, y, 2, select_ == 0, 10, select_ == 0);
						surface.GameView.AddTouch(g, 2, a[0], a[1], a[2], a[3], 131072);
						g.SetColor(255, 0, 0);
						a = DrawCommand(g, "消去する", 120+(wnd[MyFormBase.WNDRET_BOX_RIGHT]-120)/2, y, 2, select_ == 1, 10, select_ == 1, Graphics.GetColorOfRGB(255, 0, 0));
						surface.GameView.AddTouch(g, 2, a[0], a[1], a[2], a[3], 131073);
					}
					else if (type_ == TYPE_RECIPE_INFO)
					{
						g.SetColor(60, 100, 200);
						if (sushi_.order_ != null)
						{
							g.DrawString(LT("<0>さんの注文品です", sushi_.order_.GetCharacter().name_), 120, y, 2);
						}
						else
						{
							showSeason = true;
						}
						// These views register a touch with no rectangle, unlike the command-based
						// views.
						surface.GameView.AddTouch(2, TouchOption.Create(2));
					}
					else if (type_ == TYPE_BEST_RECIPE)
					{
						showSeason = true;
						surface.GameView.AddTouch(2, TouchOption.Create(2));
					}
					else if (type_ == TYPE_RECIPE_CONTEST)
					{
						g.SetColor(30, 30, 30);
						a = DrawCommand(g, "応募する", 120, y, 2, true, 10, true);
						surface.GameView.AddTouch(g, 2, a[0], a[1], a[2], a[3]);
					}
					else if (type_ == TYPE_RECIPE_STOCK)
					{
						int stock = apdat_.GetUseItemStock();
						g.SetColor(30, 30, 30);
						// With no items in stock, the command is drawn grey, but its touch region
						// is still registered.
						if (stock == 0)
						{
							g.SetColor(128, 128, 128);
						}
						a = DrawCommand(g, "決定ｷｰでｱｲﾃﾑを使う", 120, y, 2, true, 10, true);
						surface.GameView.AddTouch(g, 2, a[0], a[1], a[2], a[3]);
					}
					else if (type_ == TYPE_ORG_BASESEL)
					{
						g.SetColor(30, 30, 30);
						a = DrawCommand(g, "次へ進む", 120, y, 2, true, 10, true);
						surface.GameView.AddTouch(g, 2, a[0], a[1], a[2], a[3]);
					}
					else if (type_ == TYPE_DESTROY_RECIPE)
					{
						g.SetColor(30, 30, 30);
						a = DrawCommand(g, "消去する", 120, y, 2, true, 10, true);
						surface.GameView.AddTouch(g, 2, a[0], a[1], a[2], a[3]);
					}
				}
				// Draws four season icons starting at x=56, 44 pixels apart. Out-of-season entries
				// use frame index plus 4 and grey text; for example, a third season that is not
				// current uses frame 6.
				if (showSeason)
				{
					y += 2;
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,-7,+1"), "旬", wnd[MyFormBase.WNDRET_BOX_LEFT]+6, y, 17);
					x = 56;
					for (int i=0; i<4; i++)
					{
						int h = i;
						if (!r.season_[i])
						{
							h += 4;
						}
						apdat_.resCom_.DrawSeb(g, x, y-4, 61, h);

						if (r.season_[i])
						{
							g.SetColor(30, 30, 30);
						}
						else
						{
							g.SetColor(128, 128, 128);
						}
						g.DrawString(LF("10,+2,+1"), AppData.SEASONNAME[i], x+17, y, 17);
						x += 44;
					}
				}
			}
			else if (type_ == TYPE_NEW_INGREDIENT || type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_CUSTOMER || type_ == TYPE_NEW_COOKTYPE)
			{
				// The announcement is drawn only while this form is the top form. Otherwise the
				// branch returns before frame_ advances, so the reveal pauses.
				if (!apdat_.IsTopForm(this))
				{
					return;
				}
				string title = string.Empty;
				if (type_ == TYPE_NEW_BUILD)
				{
					if (arg1_ == 1)
					{
						title = "施設の取得";
					}
					else
					{
						title = "新しい施設";
					}
				}
				if (type_ == TYPE_NEW_INGREDIENT)
				{
					title = "新しい食材";
				}
				if (type_ == TYPE_NEW_CUSTOMER)
				{
					title = "新しい客層";
				}
				if (type_ == TYPE_NEW_COOKTYPE)
				{
					title = "新しい料理";
				}
				apdat_.DrawWindow(g, 200, 170, 0, title);
				apdat_.DrawBox(g, 26, 54, 212, 199);
				// The event graphics come from resEvents_ at eventIds_[page_]. Frame 0 cycles
				// through frames 0, 1 and 2, changing every 4 ticks of loopCounter_.
				int gid = eventIds_[page_];
				int y = 56;
				resEvents_[gid].seb[0].DrawFrame(g, 29, y+2, resEvents_[gid].img, loopCounter_/4%3, -1);
				// noId selects the side decoration sprite set: 4 for ingredients and cook types, 3
				// for buildings, and 5 otherwise (customers). Both decorations loop through every
				// frame of that set.
				int noId = 5;
				if (type_ == TYPE_NEW_INGREDIENT)
				{
					noId = 4;
				}
				else if (type_ == TYPE_NEW_BUILD)
				{
					noId = 3;
				}
				else if (type_ == TYPE_NEW_COOKTYPE)
				{
					noId = 4;
				}
				resEvents_[gid].DrawSeb(g, 60, y+80, noId, loopCounter_%resEvents_[gid].seb[noId].GetMaxFrame());
				resEvents_[gid].DrawSeb(g, 180, y+80, noId, loopCounter_%resEvents_[gid].seb[noId].GetMaxFrame());
				// frame_ grows by one per drawn call, and width = frame_ * 3 is capped at 49. That
				// width is used as the clip height for the message at 507, so the text is revealed
				// downward. The continue marker appears at frame_ 17, the first value past the
				// cap.
				frame_ += 1;
				int width = frame_*3;
				if (width >= 49)
				{
					width = 49;
				}
				if (type_ == TYPE_NEW_BUILD)
				{
					ResourceManager rm = apdat_.resChip_[0];
					if (chipModel_.seb_ >= 1000)
					{
						rm = apdat_.resChip_[1]; 
					}
					resEvents_[gid].DrawSeb(g, 120, y+42, 1);
					g.SetClip(84, y+42-32, 72, 64);
					int set = 90;
					int setY = y+70-29;
					// Moves the building model down 29 pixels for a 3x3 footprint and 15 pixels
					// for any other area of 6 or more. A non-square footprint also moves it 15
					// pixels left when taller than wide, or right when wider. For example, 2x3
					// gives setY+15 and set=75.
					if (chipModel_.sizeWidth_*chipModel_.sizeHeight_ == 9)
					{
						setY += 29;
					}
					else if (chipModel_.sizeWidth_*chipModel_.sizeHeight_ >= 6)
					{
						setY += 15;
					}
					if (chipModel_.sizeWidth_ != chipModel_.sizeHeight_)
					{
						if (chipModel_.sizeWidth_ < chipModel_.sizeHeight_)
						{
							set -= 15;
						}
						else
						{
							set += 15;
						}
					}
					// The model is clipped to a 72x64 box centred on x=120 and cleared right
					// after, so it cannot spill over the window.
					apdat_.DrawChipModel(g, chipModel_, set, setY, false, AppData.ClampMin(chipModel_.frame_, 0), true);
					g.ClearClip();
				}
				else if (type_ == TYPE_NEW_INGREDIENT)
				{
					apdat_.resCook_.DrawSeb(g, 120, y+42, 0, 1);
					int x = 84;
					int top = y+42-32;
					int ww = 72;
					int hh = 64;
					g.SetClip(x, top, ww, hh);
					// First counts the cook types that can use this ingredient and have state_ 1,
					// which gives dcnt and the size of the layout grid.
					int dcnt = 0;
					for (int i=0; i<apdat_.cookTypeData_.Length; i++)
					{
						if (ingredient_.CheckUse(i) && apdat_.cookTypeData_[i].state_ == 1)
						{
							dcnt += 1;
						}
					}
					int no = 0;
					// Walks the cook types from highest to lowest index, placing the no-th drawn
					// dish at column dcnt-no-1 and row no. This forms a diagonal from top right to
					// bottom left. For example, with dcnt 3 the dishes land at (2,0), (1,1) and
					// (0,2).
					for (int i=apdat_.cookTypeData_.Length-1; i>=0; i--)
					{
						if (!ingredient_.CheckUse(i) || apdat_.cookTypeData_[i].state_ == 0)
						{
							continue;
						}
						int[] area = apdat_.GetEvenlyDivisionArea(x+10, x+ww-10, 0, dcnt-no-1, dcnt);
						int cx = area[0]+(area[1]-area[0])/2;
						area = apdat_.GetEvenlyDivisionArea(top+15, top+hh-20, 0, no, dcnt);
						int cy = area[0]+(area[1]-area[0])/2;
						if (i == 2)
						{
							cx += 4/2;
						}
						// Builds a two-slot content array and puts only this ingredient into the
						// slot for its type_, so each preview dish shows just the new ingredient.
						int[][] icont = JTool.MakeArray<int[][]>(new int[]{2, 0});
						icont[ingredient_.type_] = new int[]{ingredient_.id_};
						apdat_.DrawCooks(g, cx, cy, i, icont, true, -1, 0, true);
						no += 1;
					}
					g.ClearClip();
				}
				else if (type_ == TYPE_NEW_COOKTYPE)
				{
					apdat_.resCook_.DrawSeb(g, 120, y+42, 0, 1);
					apdat_.DrawCooks(g, 120, y+42, cookType_.id_, null, true, 0, 0, false);
				}
				else if (type_ == TYPE_NEW_CUSTOMER)
				{
					resEvents_[gid].DrawSeb(g, 120, y+42, 1);
					apdat_.DrawHuman(g, 120, y+50+23, 4, apdat_.GetBodyFrame(4, loopCounter_), chara_.id_);
					apdat_.DrawFukidashi(g, 120, y+50+20-30, 11, 0);
				}
				g.SetClip(28, y+90, 182, width);
				string atext = null;
				if (type_ == TYPE_NEW_BUILD)
				{
					if (arg1_ == 1)
					{
						atext = LT("<co=3c64c8><0></co>が\n増えました!!", chipModel_.name_);
					}
					else
					{
						if (chipModel_.Check(32))
						{
							atext = LT("<co=3c64c8><0></co>が\n建築可能になりました!!", chipModel_.name_);
						}
						else
						{
							atext = LT("新たに<co=3c64c8><0></co>が\n建築可能になりました!!", chipModel_.name_);
						}
					}
				}
				if (type_ == TYPE_NEW_INGREDIENT)
				{
					atext = LT("新たに<co=3c64c8><0></co>が\n販売できるようになりました!!", ingredient_.name_);
				}
				if (type_ == TYPE_NEW_COOKTYPE)
				{
					atext = LT("新たに<co=3c64c8><0></co>が\n扱えるようになりました!!", cookType_.name_);
				}
				if (type_ == TYPE_NEW_CUSTOMER)
				{
					atext = LT("新たに<co=3c64c8><0></co>さんが\nお客様になりました!!", chara_.name_);
				}
				// The message is laid out inside the growing clip set at 507, which is cleared
				// afterwards.
				TextLayout.Draw(g, atext, 28, y+90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
				g.ClearClip();
				if (frame_ >= 17)
				{
					apdat_.resCom_.seb[27].Draw(g, 203, y+145, apdat_.resCom_.img);
					surface.GameView.AddTouch(2);
				}
			}
			else if (type_ == TYPE_COOKTEST)
			{
				g.SetColor(252, 249, 236);
				g.FillRect(0, 0, 240, 240);
				
				// 料理タイプ
				CookTypeData ctd = apdat_.cookTypeData_[page_];
				int sc = select_;
				int plateno = value1_;
				// The number of ingredient columns is the sum of the main and sub definition
				// counts of the current cook type.
				int lineMax = ctd.mainDefinition_[1]+ctd.subDefinition_[1];
				// お皿最大数
				int plateMax = apdat_.resPlate_.seb[0].GetMaxFrame();
				// ターゲットデータ取得
				int[] cq1 = qlist1_[ctd.id_];
				int[] cq2 = qlist2_[ctd.id_];
				int[][] cclist1 = clist1_[ctd.id_];

				// Makes two passes over the columns. Pass j collects the selected ingredients
				// whose type_ equals j into slot j, and ids of -1 are left out.
				int[][] icont = JTool.MakeArray<int[][]>(new int[] {2, 0});
				for (int j=0; j<2; j++) {
					// 食材のリストを作成する
					FastVector fary = new FastVector();
					for (int i=0; i<cq1.Length; i++) {
						int ind = cclist1[i][cq1[i]];
						if (ind != -1 && apdat_.ingredientData_[ind].type_ == j) {
							fary.AddElement(new JInteger(ind));
						}
					}
					icont[j] = apdat_.IntegerFastVectorToIntAry(fary);
				}
				
				int xx = 51;
				int yy = 2;
				apdat_.resCook_.DrawSeb(g, xx, yy, 0, 0);
				apdat_.DrawCooks(g, xx, yy, page_, icont, false, plateno, 0, false);
				// 調理情報
				int xx2 = xx-14-15;
				int yy2 = yy+28;
				apdat_.resCom_.DrawSeb(g, xx2, yy2, 50, 0);
				apdat_.resGame_.DrawSeb(g, xx2+8, yy2+10, 9, plateno);
				
				apdat_.DrawMiniCooks(g, xx2, yy2, page_, icont, false);
				
				yy = yy+70+4;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine(0, yy, 240, yy);
				g.SetColor(200, 200, 200);
				g.DrawLine(0, yy, 240, yy);
				g.SetColor(255, 255, 255);
				g.FillRect(0, yy+1, 240, 240);
				for(int i=0; i<lineMax; i++) {
					// Splits the 240-pixel width evenly into cq1.Length columns, clips drawing to
					// the current column, and lists at most 10 entries starting at that column's
					// scroll top.
					int[] column = apdat_.GetEvenlyDivisionArea(0, 240, 1, i, cq1.Length);
					g.SetColor(0, 0, 0);
					g.DrawLine(column[1]-1, yy, column[1]-1, 240);
					g.SetClip(column[0], 0, column[1]-column[0]-1, 240);
					// リスト
					int[] ingredientIds = cclist1[i];
					int cyy = yy+6;
					for(int j=cq2[i]; j<cq2[i]+10; j++) {
						if (j >= ingredientIds.Length) {
							break;
						}
						if (j == cq1[i]) {
							g.SetColor(AppData.COLOR_COMMAND_BG);
							g.FillRect(column[0], cyy-1, column[1]-column[0], 14);
							g.SetColor(AppData.COLOR_COMMAND_TEXT);
						}
						else {
							g.SetColor(30, 30, 30);
						}
						g.DrawString(ingredientIds[j] == -1 ? "なし": apdat_.ingredientData_[ingredientIds[j]].omit_, column[0]+2, cyy, 17);
						cyy += 16;
					}
					// スクロールゲージ
					int ogx = yy+1;
					// The scroll thumb uses a = max(count - 1, 9) and track height cslh = 240 -
					// ogx. For example, with 20 ids, ogx 77 and a scroll top of 5, the track is
					// 163, the thumb top is 77 + 5*163/20 = 117, and its height is 10*163/20 = 81.
					int a = ingredientIds.Length-1;
					int b = 10;
					if (a < b-1) {
						a = b-1;
					}
					if (a < 0) {
						a = 0;
					}
					int cslh = 240-ogx;
					cyy = ogx+cq2[i]*cslh/(a+1);
					int chh = b*cslh/(a+1);
					if (cyy+chh > ogx+cslh) {
						chh = cslh-cyy;
					}
					if (chh > 0) {
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
						g.FillRect(column[1]-3, cyy, 2, chh);
					}
					
					// Every column except the selected one gets a translucent black overlay. The
					// render mode is restored straight afterwards so later drawing is unaffected.
					if (sc != i) {
						g.SetRenderMode(1, 55, 200);
						g.SetColor(0, 0, 0);
						g.FillRect(column[0], yy+1, column[1]-column[0]-1, 240);
						g.SetRenderMode(0, 255, 0);
					}
					g.ClearClip();
				}
				g.SetColor(0, 0, 0);
				g.DrawString("種類 \uE6E2 "+Format(""+(page_+1)+"/"+qlist1_.Length, 5)+" \uE6E3", 140, 10, 17);
				g.DrawString("お皿 \uE6E8 "+Format(""+(plateno+1)+"/"+plateMax, 5)+" \uE6E9", 140, 26, 17);
				// ScrollControl uses scrollValue_ as an in/out value. It is loaded with the
				// selected column's scroll top, and afterwards copied back with the new selected
				// index stored in cq1.
				scrollValue_ = cq2[sc];
				cq1[sc] = ScrollControl(cclist1[sc].Length, 10, cq1[sc]);
				cq2[sc] = scrollValue_;
				// Adding the modulus before % keeps the wrap non-negative: with lineMax 3,
				// stepping back from 0 gives (0-1+3)%3 = 2. Changing page_ resets select_ to 0,
				// because the new cook type may have fewer columns.
				if (canvas_.CheckKeyRepeat(65536)) {
					select_ = (select_-1+lineMax)%lineMax;
				}
				if (canvas_.CheckKeyRepeat(262144)) {
					select_ = (select_+1+lineMax)%lineMax;
				}
				int olds = page_;
				if (canvas_.CheckKeyRepeat(2)) {
					page_ = (page_-1+qlist1_.Length)%qlist1_.Length;
				}
				if (canvas_.CheckKeyRepeat(4)) {
					page_ = (page_+1+qlist1_.Length)%qlist1_.Length;
				}
				if (olds != page_) {
					select_ = 0;
				}
				if (canvas_.CheckKeyRepeat(128)) {
					value1_ = (value1_-1+plateMax)%plateMax;
				}
				if (canvas_.CheckKeyRepeat(256)) {
					value1_ = (value1_+1+plateMax)%plateMax;
				}
				if (apdat_.IsPushSoftLabel(2))
				{
					base.Pop();
				}
			}
			else if (type_ == TYPE_CUSTOMER)
			{	// お客さん情報
				// tabs_[page_] picks the customer tab. The ingredient likes tab passes 8 instead
				// of 21 to DrawWindow, and tabs_.Length is the page count.
				int wfin = 21;
				int tb = tabs_[page_];
				if (tb == 2)
				{	// 食材の好き嫌い
					wfin = 8;
				}
				int[] wnd = DrawWindow(g, 218, 166, "お客さん情報", 8, 24, wfin, MyFormBase.WNDFLAG_BOX, page_, tabs_.Length);
				int x = wnd[MyFormBase.WNDRET_BOX_LEFT]+10;
				int yh = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				yh = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				int x2 = wnd[MyFormBase.WNDRET_BOX_LEFT]+10;
				int yh2 = yh+10;
				int ageSection = chara_.GetCustomerType();
				if (tb == 0)
				{	// ステータス
					g.SetColor(30, 30, 30);
					g.DrawString(LF(",-15"), chara_.name_, 96, yh, 2);
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,-12,+1"), data.Customer.AGE_GENDER_NAME[ageSection], wnd[MyFormBase.WNDRET_BOX_RIGHT]-5-24, yh, 2);
					yh = wnd[MyFormBase.WNDRET_BOX_TOP]+15;
					int ofx = 110;
					// A customerType_ of 0 draws no badge. A value of 1 shows one label, and any
					// other value shows the second label.
					if (human_.customerType_ != 0)
					{
						x = wnd[MyFormBase.WNDRET_BOX_LEFT]+(ofx-wnd[MyFormBase.WNDRET_BOX_LEFT])/2;
						if (!Jp()) {
							x-= 4;
						}
						yh2 = yh;
						apdat_.DrawFillArcRect(g, wnd[MyFormBase.WNDRET_BOX_LEFT]+15-2+(Jp() ? 0: -4), yh2-2, ofx-wnd[MyFormBase.WNDRET_BOX_LEFT]-30+4, 16, 1, 255, 255, 255, 247, 221, 177);
						g.SetColor(200, 100, 60);
						if (human_.customerType_ == 1)
						{
							g.DrawString("食事客", x, yh2, 2);
						}
						else
						{
							g.DrawString("利用客", x, yh2, 2);
						}
					}
					g.SetColor(60, 100, 200);
					g.DrawString(LF("9,-10,+2"), "期待 ", ofx, yh, 17);
					g.SetColor(30, 30, 30);
					int crank = chara_.GetExpectRank();
					// Draws five expectation icons, right-aligned, using frame 1 for the first
					// crank icons. For example, crank 3 fills icons 0 to 2. The pitch is 13 pixels
					// in Japanese and 12 otherwise.
					for(int i=0; i<5; i++)
					{
						x = wnd[MyFormBase.WNDRET_BOX_RIGHT]-10-13-(5-i-1)*13;
						if (!Jp()) {
							x = wnd[MyFormBase.WNDRET_BOX_RIGHT]-5-12-(5-i-1)*12;
						}
						int t = 0;
						if (i < crank) {
							t = 1;
						}
						apdat_.resCom_.DrawSeb(g, x, yh-1, 31, t);
					}
					yh = yh+18;
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "食欲", ofx, yh, 17);
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), JString.ValueOf(chara_.appetite_), wnd[MyFormBase.WNDRET_BOX_RIGHT]-42, yh, 4);
					x = wnd[MyFormBase.WNDRET_BOX_RIGHT]-42+5;
					// Once appetite_ reaches 100 the gauge is drawn full. Below that it shows
					// appetitePoints_ against GetAppetitePointMax.
					if (chara_.appetite_ >= 100)
					{
						apdat_.DrawRankingGauge(g, x, yh, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10-x, 100, 100, 0);
					}
					else
					{
						apdat_.DrawRankingGauge(g, x, yh, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10-x, chara_.appetitePoints_, chara_.GetAppetitePointMax(), 0);
					}
					yh = yh+18;
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "予算", ofx, yh, 17);
					g.SetColor(30, 30, 30);
					g.DrawString(LF("10,,+1"), YEN(human_.money_), wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, yh, 4);
					
					yh = wnd[MyFormBase.WNDRET_BOX_BOTTOM]-20;
					g.SetColor(60, 100, 200);
					g.DrawString(LF("10,,+1"), "ファン", wnd[MyFormBase.WNDRET_BOX_LEFT]+10, yh, 17);
					x = wnd[MyFormBase.WNDRET_BOX_LEFT]+10+58;
					yh2 = yh+1;
					apdat_.DrawFillArcRect(g, x-18, yh2-2, 36, 13, 1, 255, 255, 255, 0, 0, 0);
					apdat_.DrawNumImage(g, 41, chara_.fan_, x, yh2, 0, 2);
					apdat_.DrawRankingGauge(g, ofx, yh2, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10-ofx, chara_.estimation_, chara_.GetEstimationMax(), 1);
					
					x = wnd[MyFormBase.WNDRET_BOX_LEFT]+(ofx-wnd[MyFormBase.WNDRET_BOX_LEFT])/2;
					yh2 = wnd[MyFormBase.WNDRET_BOX_BOTTOM]-40;
					apdat_.DrawHuman(g, x, yh2, 4, apdat_.GetBodyFrame(4, loopCounter_), chara_.id_);
					yh = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
					apdat_.DrawHuman(g, wnd[MyFormBase.WNDRET_BOX_LEFT]+10-2, yh+7, 0, 1, chara_.id_);
					apdat_.resCom_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_LEFT]+20-3, yh-3, 69);
					g.SetColor(30, 30, 30);
					TextLayout.Draw(g, text_,
						wnd[MyFormBase.WNDRET_BOX_LEFT]+25, yh,
						wnd[MyFormBase.WNDRET_RIGHT]-(wnd[MyFormBase.WNDRET_BOX_LEFT]+25)-6, 12,
						g.GetColor(), 0, 1);
				}
				else if (tb == 1)
				{	// 食事履歴
					FastVector list = human_.history_;
					g.SetColor(60, 100, 200);
					g.DrawString("食事履歴", wnd[MyFormBase.WNDRET_BOX_LEFT]+10, yh, 17);
					g.DrawString("評価", wnd[MyFormBase.WNDRET_BOX_RIGHT]-55, yh, 4);
					g.DrawString("値段", wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, yh, 4);
					yh = wnd[MyFormBase.WNDRET_BOX_TOP]+12;
					DrawScroll(g, wnd, list.elementCount, 7, 0, -1);
					yh = wnd[MyFormBase.WNDRET_BOX_TOP]+6;
					// Shows up to six history rows from scrollValue_. A price_ or satisfaction_ of
					// -1 is left blank here and is also left out of the totals computed below.
					for(int i=scrollValue_; i<scrollValue_+6; i++)
					{
						if (i >= list.elementCount) {
							break;
						}
						Human.EatRecord de = (Human.EatRecord)list.elementData[i];
						apdat_.resCom_.DrawSeb(g, x, yh, 50, 0);
						g.SetClip(x, yh-2, 14, 15);
						apdat_.DrawMiniRecipePlate(g, x, yh, de.recipe_, de.plate_);
						g.ClearClip();
						g.SetColor(30, 30, 30);
						g.DrawString(LF("10,,+1"), de.recipe_.name_, x+20, yh, 17);
						if (de.satisfaction_ != -1)
						{
							g.DrawString(LF("10,,+1"), JString.ValueOf(de.satisfaction_), wnd[MyFormBase.WNDRET_BOX_RIGHT]-55-6, yh, 4);
						}
						if (de.price_ != -1)
						{
							g.DrawString(LF("10,,+1"), YEN(de.price_), wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, yh, 4);
						}
						yh = yh+16;
					}
					yh = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
					int pria = 0;
					int satin = 0;
					for(int i=0; i<list.elementCount; i++)
					{
						Human.EatRecord de = (Human.EatRecord)list.elementData[i];
						if (de.price_ != -1) {
							pria += de.price_;
						}
						if (de.satisfaction_ != -1) {
							satin += de.satisfaction_;
						}
					}
					g.SetColor(60, 100, 200);
					g.DrawString("合計", wnd[MyFormBase.WNDRET_BOX_LEFT]+5, yh, 17);
					g.SetColor(30, 30, 30);
					g.DrawString(LF(",+25"), LT("<0>品", list.elementCount), wnd[MyFormBase.WNDRET_BOX_LEFT]+5+55, yh, 4);
					g.DrawString(JString.ValueOf(satin), wnd[MyFormBase.WNDRET_BOX_RIGHT]-55-6, yh, 4);
					g.DrawString(YEN(pria), wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, yh, 4);
				}
				else if (tb == 2)
				{	// 食材の好き嫌い
					apdat_.DrawHuman(g, wnd[MyFormBase.WNDRET_BOX_LEFT]+10, wnd[MyFormBase.WNDRET_BOX_TOP]-1, 1, 2, chara_.id_);
					g.SetColor(60, 100, 200);
					g.DrawString("好き", wnd[MyFormBase.WNDRET_BOX_LEFT]+(120-wnd[MyFormBase.WNDRET_BOX_LEFT])/2, yh, 2);
					g.DrawString("嫌い", 120+(wnd[MyFormBase.WNDRET_BOX_RIGHT]-120)/2, yh, 2);
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(120, wnd[MyFormBase.WNDRET_BOX_TOP]+3, 120, wnd[MyFormBase.WNDRET_BOX_BOTTOM]-3);
					yh = wnd[MyFormBase.WNDRET_BOX_TOP]+6;
					for(int i=0; i<qlist1_.Length; i++)
					{
						int[] ix2 = apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT]+10, wnd[MyFormBase.WNDRET_BOX_RIGHT]-10, 10, i, 2);
						for(int j=0; j<qlist1_[i].Length; j++)
						{
							// qlist1_ holds two ingredient lists here: index 0 is drawn in the
							// left "like" column and index 1 in the right column in red. Rows are
							// 28 pixels apart, and a -1 entry leaves its row empty.
							int ind = qlist1_[i][j];
							yh2 = yh+j*28;
							if (ind == -1) {
								continue;
							}
							IngredientData ly = apdat_.ingredientData_[ind];
							apdat_.DrawIcon(g, ix2[0], yh2, ly, ly.mainViewCook_, true, true);
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							if (i == 1)
							{
								g.SetColor(255, 0, 0);
							}
							g.DrawString(LF("10,,+1"), ly.name_, ix2[0]+20, yh2, 17);
							
							int cut = ly.affinities_[chara_.GetCustomerType()];
							yh2 = yh2+12;
							int num = IngredientData.AFFINITY_NUM[cut];
							num = 4;
							// The icon sprite depends only on whether the customer's affinity
							// level for the ingredient is below 2.
							int sebno = cut < 2 ? 48 : 47;
							int xx = ix2[1]-10-20-2-(num-1)*5;
							for(int k=0; k<num; k++)
							{
								apdat_.resCom_.DrawSeb(g, xx+k*10, yh2, sebno, 11);
							}
						}
					}
				}
				surface.GameView.AddTouch(2, TouchOption.Create(2));
			}
			else
			{
				// Every type not handled above is drawn by _draw4.
				_draw4(g);
			}
		}
	}
}
