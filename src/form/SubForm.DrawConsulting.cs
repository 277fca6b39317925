/*
 * Draws the inside of several SubForm popup windows, choosing one by type_: a proposal list with
 * progress or cost, a list of updated recipes with animated changes, a paged customer list, an
 * upkeep breakdown, a list of power-up items, and the animated result of a power-up on an
 * ingredient or a facility. Each branch calls DrawWindow first and places everything from the
 * returned rect, read through the WNDRET_ indices, and it reads scrollValue_, select_, page_ and
 * list fields that are filled before the draw. Hit areas are registered through AddTouch while
 * drawing, so touch regions match what was drawn in that frame. The power-up result branch is
 * driven by frame_ and writes to list2, qlist1_, qlist2_, qary1_ and value1_ as it animates, so
 * each call moves that animation one step. Any other type_ is passed to _draw7.
 */
using java.lang;
using kairo.unity.ui;
using main;
using data;
using game;
using form;
using kairo.unity.graph;
using kairo.unity.util;

namespace form{
	
public partial class SubForm : MyFormBase{
	private void _draw6(Graphics g){
if(type_ == TYPE_CONSULTING){
	// The page arguments let the window show page_ out of qlist1_.Length pages, one page per
	// category tab.
	int[] rect = DrawWindow
	(
		g, 218, 186, "提案書", 8, 24, 21,
		WNDFLAG_BOX,
		page_, qlist1_.Length
	);
	int left = rect[WNDRET_BOX_LEFT] + 10;
	int	top  = GetBoxHeaderY( rect[WNDRET_BOX_TOP] );

	// Scrolling works in rows: the row count of the current page, with 4 visible rows, which
	// matches the loop below that draws four rows from scrollValue_.
	DrawScroll(
		g, rect, qlist1_[page_].Length, 4, 0, 131072
	);
	
	g.SetColor( Graphics.GetColorOfRGB(60,100,200) );
	// tabs_ is read with the same page_ index as qlist1_, so the two must stay parallel by page.
	g.DrawString( LT("<0>に関する御提案", LT( PlanData.CATEGORYNAMES[ tabs_[ page_ ] ] ) ), 120, top, 2 );
	
	top = rect[WNDRET_BOX_TOP] + 7 + 2;
	
	// Entries are indices into planData_. A value of -1 is an empty slot: it is not drawn and gets
	// no touch area, but it still takes up a row.
	int[] list = qlist1_[page_];
	int elementNum = 0;
	for(int i = 0 ; i < list.Length ; i++){
		if(list[i] != -1){ elementNum++; }
	}
	// The placeholder appears only when every entry is -1, which includes an empty page.
	if(elementNum == 0){
		g.SetColor(128,128,128);
		g.DrawString( "提案はありません", 120, top, 2 );
	}

	// The loop stops early with break when the page has fewer rows than scrollValue_ + 4. top
	// advances by 19 for every row, empty or not.
	for(int i = scrollValue_ ; i < scrollValue_ + 4 ; i++){
		if(i >= list.Length){ break; }

		int j = list[i];
		if(j != -1){
			PlanData dat = apdat_.planData_[j];
			
			if(select_ == i){
				g.SetColor( AppData.COLOR_SELECT_BG );
				g.FillRect(left-1, top-1, rect[WNDRET_BOX_RIGHT] - 10 - left + 2, 14);
			}
			// The touch id is 131072 OR'd with the row index i, so the handler can get the row
			// back from the low bits. Only non-empty rows get one.
			surface.GameView.AddTouch(
				g, 11, left-1, top-1, rect[WNDRET_BOX_RIGHT] - 10 - left + 2, 14,
				131072 | i, TouchOption.Create(16)
			);

			apdat_.DrawIcon(g, left, top-3, dat.icon_ );
			
			if(dat.new_){
				apdat_.resCom_.DrawSeb(g, left-6, top-2, 20);
			}

			if(select_ == i){
				g.SetColor( AppData.COLOR_SELECT_TEXT );
			}else{
				g.SetColor(30,30,30);
			}

			g.DrawString( LF("10,,+1"), dat.name_, left + 20, top, 17 );

			// States 2 and 5 both count as running, the same test the footer uses to count running
			// plans. The percentage uses integer math, for example 30 of 120 gives 25%.
			// developTimeMax_ must be nonzero here, because integer division by zero throws.
			if(dat.state_ == 2 ||
				dat.state_ == 5){
				g.SetColor(30,30,30);
				g.DrawString( LF("10,,+1"), (dat.developTime_ * 100 / dat.developTimeMax_ ) + "%", rect[WNDRET_BOX_RIGHT] - 10 - 26, top, 4 );

				// The bar begins 2 px right of the percent anchor and ends at the box's right
				// inset. Its 8 px frame is inset by 1 px on each side before the fill. For
				// example, an outer width of 24 gives an inner width of 22, and at 30/120 the fill
				// is 22*30/120 = 5 px.
				int l = rect[WNDRET_BOX_RIGHT] - 10 - 26 + 2;
				int t = top + 2;
				int w = rect[WNDRET_BOX_RIGHT] - 10 - l;
				int h = 8;
				g.SetColor( Graphics.GetColorOfRGB(16,48,16) );
				g.FillRect(l, t, w, h);
				l++;
				t++;
				h -= 2;
				w -= 2;

				w = w * dat.developTime_ / dat.developTimeMax_;
				if(w > 0){
					g.SetColor( Graphics.GetColorOfRGB(100,255,100) );
					g.FillRect(l, t, w, h);
				}
			}else if(dat.type_ == 1){
				// For type 1 plans the range comes from staves_ members whose level_ is below
				// save_.ints[53]. min and max start at -1 as "none found", and in that case
				// nothing is drawn on the right.
				int min = -1, max = -1;
				for(int l = 0 ; l < ((FastVector<object>)apdat_.staves_).elementCount ; l++){
					data.Character ch = (data.Character)((FastVector<object>)apdat_.staves_).elementData[l];
					if(ch.level_ >= apdat_.save_.ints[ 53 ]){ continue; }
					int m = ch.GetLevelupData();
					if(min == -1 || m < min){
						min = m;
					}
					if(max == -1 || max < m){
						max = m;
					}
				}

				if(min != -1){
					// When all levels give the same value, only one number is drawn. Otherwise
					// "min ~ max" is laid out from the right, moving min left by the digit width
					// of max (8 px per digit + 2) plus 16. For example, max 120 moves it 42 px.
					if(min == max){
						apdat_.resCom_.DrawSebAnchor(g, rect[WNDRET_BOX_RIGHT] - 10 - 30, top + 12, 79, 68 );
						// The number style is 25 when the value is at most save_.ints[45],
						// otherwise 72. The same rule is used for every cost number in this list.
						apdat_.DrawNumImage(
							g, max <= apdat_.save_.ints[ 45 ] ? 25 : 72, max,
							rect[WNDRET_BOX_RIGHT] - 10, top, 0, 4
						);
					}else{
						apdat_.resCom_.DrawSebAnchor(
							g, rect[WNDRET_BOX_RIGHT] - 10 - ( StringEx.Length(JString.ValueOf(max)) * 8 + 2 ) - 16 - 30, top + 12,
						79, 68 );
						apdat_.DrawNumImage(
							g, min <= apdat_.save_.ints[ 45 ] ? 25 : 72, min,
							rect[WNDRET_BOX_RIGHT] - 10 - ( StringEx.Length(JString.ValueOf(max)) * 8 + 2 ) - 16, top, 0, 4
						);
						g.DrawString(LF("10,,+1"), Jp() ? "〜" : "-", rect[WNDRET_BOX_RIGHT] - 10 - ( StringEx.Length(JString.ValueOf(max)) * 8 + 2 ), top, 4 );
						apdat_.DrawNumImage(
							g, max <= apdat_.save_.ints[ 45 ] ? 25 : 72, max,
							rect[WNDRET_BOX_RIGHT] - 10, top, 0, 4
						);
					}
				}
			}else{
				// Plans that are not running and not type 1 show their cost. Cost type 1 is drawn
				// as yen, in red when CheckMoney fails. Other cost types reuse the icon-and-number
				// layout.
				int cost = dat.GetCost();
				if(dat.GetCostType() == 1){
					if( !apdat_.CheckMoney(cost) ){
						g.SetColor(255,0,0);
					}
					g.DrawString( LF("10,,+1"), YEN( cost ), rect[WNDRET_BOX_RIGHT] - 10, top, 4 );
				}else{
					apdat_.resCom_.DrawSebAnchor(g, rect[WNDRET_BOX_RIGHT] - 10 - 30, top + 12, 79, 68 );
					apdat_.DrawNumImage(
						g, cost <= apdat_.save_.ints[ 45 ] ? 25 : 72, cost,
						rect[WNDRET_BOX_RIGHT] - 10, top, 0, 4
					);
				}
			}
			
			// list2_ is counted per plan id and goes up on every draw in which a new_ row is
			// visible, not once per row.
			if(dat.new_){
				list2_[ dat.id_ ] ++;
			}
		}
		
		// The cursor is drawn on the selected row even when that slot is empty.
		if(select_ == i){
			apdat_.resCom_.seb[7].Draw(g, left-10, top + 6, apdat_.resCom_.img, -1);
		}

		top += 19;
	}
	
	top = rect[WNDRET_BOX_BOTTOM] - 21 - 16;
	g.SetColor( AppData.COLOR_RULED_LINE );
	g.DrawLine(rect[WNDRET_BOX_LEFT] + 2, top, rect[WNDRET_BOX_RIGHT] - 3, top, 1);		
	top += 4;

	// Only the upper bound of select_ is checked, so select_ must not be negative. An empty
	// selected slot shows no description and no resident.
	if(select_ < list.Length && list[select_] != -1){
        PlanData dat = apdat_.planData_[ list[select_] ];
        string text = dat.explain_;

		// For a running plan, explain_ is replaced by a status line plus the remaining time. For
		// type 1 plans the status names the first staves_ member with state_ 2, and if there is
		// none only the time line is shown.
		if(dat.state_ == 2 ||
			dat.state_ == 5){
			text = "";
			if(dat.type_ == 1){
				for(int l = 0 ; l < ((FastVector<object>)apdat_.staves_).elementCount ; l++){
					data.Character ch = (data.Character)((FastVector<object>)apdat_.staves_).elementData[l];
					if(ch.state_ != 2){ continue; }
					text += LT("<0>さんの修業中。\n", ch.name_);
					break;
				}
			}else{
				text += LT("この提案は実行中です。\n");
			}
			// The remaining ticks are divided by 240 to get minutes, then split into hours mod 24
			// and whole days. For example, 360000 ticks gives 1500, so h = 1 and day = 1, and the
			// day-and-hour text joins both with a tab. 2400 ticks gives 10 with h = 0 and day = 0,
			// so the minute text is used, with a minimum of 1 shown.
			int min = ( dat.developTimeMax_ - dat.developTime_ ) / 240;
			int h = ( min / 60 ) % 24;
			int day = min / 60 / 24;
			
			if(day > 0){
				if(h == 0){
					text += LT("完了まで約<0>ヶ月必要です。", day);
				}else{
					text += LT("完了まで約<0>ヶ月と<1>時間必要です。", day + "\t" + h);
				}
			}else{
				if(h == 0){
					text += LT("完了まで約<0>分必要です。", AppData.ClampMin(min,1) );
				}else{
					text += LT("完了まで約<0>時間必要です。", h);
				}
			}
		}

		// The text starts 30 px right of the box edge, which leaves room for the resident figure
		// drawn next at the left.
		TextLayout.Draw(
			g,
			text,
			rect[WNDRET_BOX_LEFT] + 30,
			top,
			rect[WNDRET_BOX_WIDTH]-5 - 30, 28,
			Graphics.GetColorOfRGB(60,100,200),
			4, 32
		);

		apdat_.DrawResident(
			g,
			rect[WNDRET_BOX_LEFT] + 15, rect[WNDRET_BOX_BOTTOM] - 3, 2,
			loopCounter_,  apdat_.characters_[3].talk_
		);
	}
	
	left = rect[WNDRET_BOX_LEFT] + 5;
	top  = GetBoxFooterY( rect[WNDRET_BOX_BOTTOM] );
	
	//実行中の提案の数を計算する。
	int countPlan = 0;
	// This counts running plans across all of planData_ and skips null slots, while the list rows
	// above assume that every index they use is non-null.
	for(int i = 0 ; i < apdat_.planData_.Length ; i++){
        PlanData dat = apdat_.planData_[i];
		if(dat == null){ continue; }
		if(dat.state_ == 2 ||
			dat.state_ == 5){
			countPlan++;
		}
	}
	
	// The remaining slots are the limit in save_.ints[72] minus the running plans. Zero or fewer
	// shows the "cannot run more" message.
	countPlan = apdat_.save_.ints[ 72 ] - countPlan;
	g.SetColor(60,100,200);
	if(countPlan <= 0){
		g.DrawString("これ以上は実行出来ません", 120, top, 2);
	}else{
		g.SetColor(30,30,30);
		// With a limit of exactly 1, the hint depends on the selected plan's type, and nothing is
		// drawn if the selection is empty. Other limits show the remaining count.
		if(apdat_.save_.ints[ 72 ] == 1){
			if(select_ < list.Length && list[select_] != -1){
				PlanData dat = apdat_.planData_[ list[select_] ];
				if(dat.type_ == 1){
					g.DrawString("決定キーで職人を選びます", 120, top, 2);
				}else{
					g.DrawString("決定キーで実行します", 120, top, 2);
				}
			}
		}else{
			g.DrawString2( LT("<0>", countPlan), 120, top, 2 );
		}
	}
}else if(type_ == TYPE_RECIPE_UPDATE){
	int[] rect = DrawWindow
	(
		g, 218, 186, "料理の更新", 8, 24, 21,
		WNDFLAG_BOX
	);
	int left = rect[WNDRET_BOX_LEFT] + 10;
	int	top  = GetBoxHeaderY( rect[WNDRET_BOX_TOP] );
	
	// value1_ is passed where other branches pass a row count, and 114 matches the clip height set
	// below. This list scrolls by pixels, since top is reduced by scrollValue_ directly.
	DrawScroll(
		g, rect, value1_, 114, 0, 131072
	);
	
	g.SetColor( Graphics.GetColorOfRGB(60,100,200) );
	g.DrawString2( LT("料理が <co=30,30,30><0>個</co>更新されました", ((FastVector<object>)ary1_).elementCount), 120, top, 2 );
	
	// Entries are placed in pixels: list1_[i] holds the height of entry i, and scrollValue_ moves
	// the whole column up.
	top = rect[WNDRET_BOX_TOP] + 5 - scrollValue_;
	
	int min = rect[WNDRET_BOX_TOP] + 5;
	int max =  min + 114;
	// The clip keeps entries inside the 114 px list band. It is removed with ClearClip after the
	// loop.
	g.SetClip(0, min, 240, max - min);
	
	// Each ary1_ element is an object[]: [0] the Recipe, [1] an int[] of quality and price changes
	// or null, [2] an optional int[] whose sum picks the affinity message.
	for(int i = 0 ; i < ((FastVector<object>)ary1_).elementCount ; i++){
		object[] ary = (object[])((FastVector<object>)ary1_).elementData[i];
		Recipe rec = (Recipe)ary[0];
		int[] list = (int[])ary[1];
		// An entry that lies entirely outside the band is skipped, but top still moves past it so
		// later entries stay in place.
		if(max < top || top + list1_[i] < min){
			top += list1_[i];
			continue;
		}
		int wy = top;
		int hy = top + list1_[i] - 2;
		int x = rect[WNDRET_BOX_LEFT] + 5 ;
		int rx = rect[WNDRET_BOX_RIGHT] - 5 ;
		// The card is drawn first, then the content inset moves 5 px in on every side.
		apdat_.DrawFillArcRect(g, x, wy, rx - x, hy - wy, 1, 255, 255, 255,  0, 0, 0);
		wy += 5;
		hy -= 5;
		x += 5;
		rx -= 5;
		
		int lx = x, ty = wy;
		int lrx = rx;
		g.SetColor( Graphics.GetColorOfRGB(116, 182, 238) );
		g.FillRect(lx-1, ty-1, lrx-lx+2, 14);

		g.SetColor( Graphics.GetColorOfRGB(255,255,255) );
		g.DrawString(LF("10,,+1"), "No." + ( i + 1 ), lx+1, ty, 17);
		
		apdat_.resCom_.DrawSeb(g, lx+37+1, ty-1, 50, 0);
		apdat_.resGame_.DrawSeb(g, lx+37+1+8, ty-1+10, 9, rec.plate_  );
		
		apdat_.DrawMiniCooks(g, lx+37+1, ty-1, rec.cookType_, rec.contents_, false);
			
		g.SetColor( Graphics.GetColorOfRGB(255,255,255) );
		g.DrawString(LF("10,,+1"), rec.name_, lx + 37 + 20, ty, 17);

		ty += 16;
		
		int numx = 102;
		
		g.SetColor(60,100,200);
		g.DrawString(LF("10,,+1"), "美味", x, ty, 17);
		
		lx = numx - 5 - 12 - 4;
		// A quality change slides the rank up from 12 px lower, 2 px per frame_, and settles at
		// frame_ 6. The delta blinks: it shows while (frame_/10) is even, for example frames 0 to
		// 9 and 20 to 29. Image 47 is used for gains and 48 for losses.
		if(list != null && list[0] != 0){
			g.ClipRect(0, ty-1, 240, 14, true);
			ty += AppData.ClampMin(12 - frame_ * 2, 0);
			apdat_.DrawNumImage(g, 76, rec.qualityRank_, lx, ty, 0, 4);
			g.PopClip();
			
			// ty is put back so the labels that follow stay on the row baseline.
			ty -= AppData.ClampMin(12 - frame_ * 2, 0);
			if(( frame_ / 10 ) % 2 == 0){
				if(list[0] > 0){
					apdat_.DrawNumImage(g, 47, ";", list[0], "", lx + 2, ty + 1, 1);
				}else if(list[0] < 0){
					apdat_.DrawNumImage(g, 48, ";", -list[0], "", lx + 2, ty + 1, 1);
				}
			}
		}else{
			apdat_.DrawNumImage(g, 76, rec.qualityRank_, lx, ty, 0, 4);
		}
		
		g.SetColor(60,100,200);
		g.DrawString(LF("10,,+1"), "価格", numx + 5, ty, 17);
		
		lx = rx - 28 - 4;
		g.SetColor(30,30,30);
		if(list != null && list[1] != 0){
			g.ClipRect(0, ty-1, 240, 14, true);
			ty += AppData.ClampMin(12 - frame_ * 2, 0);
			g.DrawString(LF("10,,+1") , YEN(rec.GetPrice()), lx, ty, 4);		
			g.PopClip();
			ty -= AppData.ClampMin(12 - frame_ * 2, 0);
			// When sysSave_.ints[17] is 1, the shown price change is divided by 100 with integer
			// division, for example 250 shows as +2. The colour still follows the sign of the raw
			// list[1].
			int flist1 = list[1];
			if(apdat_.sysSave_.ints[ 17 ] == 1){
				flist1 /= 100;
			}
			if(( frame_ / 10 ) % 2 == 0){
				if(list[1] > 0){
					g.SetColor(0,0,255);
					g.DrawString(LF("10,,+1"), "+" + flist1, lx+4, ty, 17);		
				}else if(list[1] < 0){
					g.SetColor(255,0,0);
					g.DrawString(LF("10,,+1"), "" + flist1, lx+4, ty, 17);		
				}
			}
		}else{
			g.DrawString(LF("10,,+1") , YEN(rec.GetPrice()), lx, ty, 4);		
		}
		
		// The affinity line sits 18 px lower and uses the same slide-in offset. lx is reused here
		// as its y coordinate. A sum of zero counts as an increase.
		if(ary[2] != null){
			ty += 18;
			lx = ty + AppData.ClampMin(12 - frame_ * 2, 0);
			g.ClipRect(0, ty-1, 240, 14, true);
			int num = AppData.Sum((int[])ary[2]);
			if(num < 0){
				g.SetColor(255,0,0);
				g.DrawString(LF("10,,+1"), "相性がダウンしました…", 120, lx, 2 );
			}else{
				g.SetColor(0,0,255);
				g.DrawString(LF("10,,+1"), "相性がアップしました!!", 120, lx, 2 );
			}
			g.PopClip();
		}
		top += list1_[i];
	}

	g.ClearClip();

	top = GetBoxFooterY( rect[WNDRET_BOX_BOTTOM] );
			
	// The OK command and its touch id 2 appear only in mode_ 1.
	if(mode_ == 1){
		g.SetColor(30,30,30);
		int[] rect2 =  DrawCommand
		(
			g,
			"了解", 120, top,
			2,
			true, 10, true
		);
		surface.GameView.AddTouch(g, 2, rect2[0], rect2[1], rect2[2], rect2[3] );
	}
}else if(type_ == TYPE_CUSTOMER_LIST){
	int[] rect = DrawWindow
	(
		g, 218, 199, "客層の一覧", 8, 8, 21,
		WNDFLAG_BOX,
		page_, pagesNum_
	);
	int left = rect[WNDRET_BOX_LEFT] + 10;
	int	top  = GetBoxHeaderY(rect[WNDRET_BOX_TOP]);
	int ec = rect[WNDRET_BOX_LEFT] + 2;
	int sc = rect[WNDRET_BOX_RIGHT] - 3;
	
	// Each page shows four slots. The global index is d = page_*4 + i, so page 2 slot 1 is entry
	// 9. A touch area is registered for every slot, even past the end of list1_.
	top  = rect[WNDRET_BOX_TOP] + 7;
	for(int i = 0 ; i < 4 ; i++){
		int d = page_ * 4 + i;
		surface.GameView.AddTouch(g, 3, ec, top - 6, sc - ec, 38, 131072 | d);
		if(d < list1_.Length){
			data.Character ch = apdat_.characters_[ list1_[d] ];
		
			// The animation frame is ((loopCounter_/5)*3) modulo the sprite's frame count. For
			// example, loopCounter_ 25 with 8 frames gives 15 % 8 = 7.
			apdat_.DrawHuman(
				g, left + 10, top + 26, 4, loopCounter_ / 5*3 % apdat_.resBody_.seb[4].GetMaxFrame(), ch.id_
			);
			
			g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
			g.DrawString(LF("10,,+1"), ch.name_, left + 30, top, 17 );
			g.DrawString( LF("10,,+1"), YEN(ch.money_), rect[WNDRET_BOX_RIGHT] - 10, top, 4 );

			top += 16;
			g.SetColor( Graphics.GetColorOfRGB(60,100,200) );
			
			g.DrawString(LF("10,,+1"), "ファン数", left + 30, top, 17 );
		
			int fanGaugeX = rect[WNDRET_BOX_RIGHT] - 10 - 24;
			// The fan gauge is 60 px wide, scaled against 100, and ends 24 px before the fan
			// number.
			apdat_.DrawRankingGauge(g, fanGaugeX - 60, top, 60, ch.fan_, 100, 1);
			apdat_.DrawNumImage(
				g,  26, ch.fan_,
				rect[WNDRET_BOX_RIGHT] - 10, top+1, 0, 4
			);
		}else{
			// An empty slot still moves down the same amount as a filled one, so slot spacing
			// stays fixed.
			top += 16;
		}
		
		if(select_ == d){
			apdat_.resCom_.seb[7].Draw(
				g,  left - 10, top, apdat_.resCom_.img, -1
			);
		}
		
		top += 16;
		// Ruled lines are drawn only between slots, three per page.
		if(i < 3){
			g.SetColor( AppData.COLOR_RULED_LINE );
			g.DrawLine(ec, top, sc, top, 1);
			top += 6;
		}
	}
	
	top = GetBoxFooterY( rect[WNDRET_BOX_BOTTOM] );
	
	data.Character selectedCh = null;
	// The footer describes the customer under select_. Past the end of the list, the labels are
	// drawn without values.
	if(select_ < list1_.Length){
		selectedCh = apdat_.characters_[list1_[select_]];
	}
	g.SetColor(60,100,200);
	if(Jp()){
		g.DrawString(LF("10,-6,+1"), "世代", rect[WNDRET_BOX_LEFT] + 5, top, 17 );
	}
	g.SetColor(30,30,30);
	if(selectedCh != null){
		g.DrawString(LF("10,-37,+1"), data.Customer.AGE_GENDER_NAME[selectedCh.GetCustomerType()], rect[WNDRET_BOX_LEFT] + 5 + 35, top, 17 );
	}
	g.SetColor(60,100,200);
	
	g.DrawString(LF("9,-24,+2"), "期待 " ,120, top, 17);
	if(selectedCh != null){
		// Five star sprites are laid out from the right with a 14 px step. The first expectRank
		// use frame 1, so rank 3 fills three. Outside Japanese, all stars move 5 px right.
		int expectRank = selectedCh.GetExpectRank();
		int right = rect[WNDRET_BOX_RIGHT] - 5 - 13;
		for(int i = 0 ; i < 5 ; i++){
			int x = right - ( 5 - i - 1) * 14;
			if(!Jp()){
				x += 5;
			}
			int frame = 0;
			if(i < expectRank){
				frame = 1;
			}
			apdat_.resCom_.DrawSeb(g, x, top - 1, 31, frame);
		}
	}
}else if(type_ == TYPE_UPKEEP){
	int wf = WNDFLAG_BOX;
	int[] rect = DrawWindow
	(
		g, 218, 186, "維持費の詳細", 8, 24, 21,
		wf
	);
	int left = rect[WNDRET_BOX_LEFT] + 10;
	int	top  = GetBoxHeaderY(rect[WNDRET_BOX_TOP]);
	
	DrawScroll(
		g, rect, ((FastVector<object>)ary1_).elementCount, 7, 0, -1
	);
	
	g.SetColor( Graphics.GetColorOfRGB(60,100,200) );
	g.DrawString("名前", rect[WNDRET_BOX_LEFT] + 10, top, 17);
	g.DrawString("建築", rect[WNDRET_BOX_RIGHT] - 80, top, 4);
	g.DrawString("維持費", rect[WNDRET_BOX_RIGHT] - 10, top, 4);
	
	top = rect[WNDRET_BOX_TOP] + 7;
	// Rows past the end are skipped with continue. Each int[] row has [0] 0 for a building (name
	// from chipModels_[ary[1]], build count ary[2], cost ary[3]) or a nonzero value for a
	// character (characters_[ary[1]], with no build column).
	for(int i = 0 ; i < 7 ; i++){
		int j = scrollValue_ + i;
		if(j >= ((FastVector<object>)ary1_).elementCount){ continue; }
		int[] ary = (int[])((FastVector<object>)ary1_).elementData[j];
		
		if(ary[0] == 0){
			g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
			g.DrawString(LF("10,,+1"), apdat_.chipModels_[ary[1]].name_, left, top, 17);

			g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
			g.DrawString(LF("10,,+1"), JString.ValueOf(ary[2]), rect[WNDRET_BOX_RIGHT] - 10 - 76, top, 4);
			
			g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
			g.DrawString(LF("10,,+1"), YEN(ary[3]), rect[WNDRET_BOX_RIGHT] - 10, top, 4);
		}else{
			data.Character ch = apdat_.characters_[ary[1]];
			apdat_.DrawHuman(
				g, left + 8, top + 12, 1, 1, ch.id_
			);
			
			g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
			g.DrawString(LF("10,,+1"), ch.name_, left + 20, top, 17);
			
			g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
			g.DrawString(LF("10,,+1"), YEN(ary[3]), rect[WNDRET_BOX_RIGHT] - 10, top, 4);
		}
		top += 16;
	}
	
	left = rect[WNDRET_BOX_LEFT] + 5;
	top  = GetBoxFooterY( rect[WNDRET_BOX_BOTTOM] );
	g.SetColor( Graphics.GetColorOfRGB(60,100,200) );
	g.DrawString("合計", rect[WNDRET_BOX_LEFT] + 10, top, 17);
	g.SetColor( Graphics.GetColorOfRGB(0,0,0) );
	// The footer shows the totals held in value1_ (count) and value2_ (yen).
	g.DrawString(JString.ValueOf(value1_), rect[WNDRET_BOX_RIGHT] - 10 - 76, top, 4);
	g.DrawString(YEN((long)value2_), rect[WNDRET_BOX_RIGHT] - 10, top, 4);
}else if(type_ == TYPE_POWERUP_INGRITEM || type_ == TYPE_POWERUP_FACIITEM){
	int[] rect = DrawWindow(
		g, 218, 186, "アイテムの一覧", 8, 24, 21, WNDFLAG_BOX, page_, pagesNum_
	);
	
	int left = rect[WNDRET_BOX_LEFT] + 10;
	int	top  = GetBoxHeaderY(rect[WNDRET_BOX_TOP]);
	DrawScroll(
		g, rect, list1_.Length, 5, 0, 131072
	);

	top  = GetBoxHeaderY(rect[WNDRET_BOX_TOP]);

	g.SetColor(60,100,200);
	if(type_ == TYPE_POWERUP_INGRITEM){
		g.DrawString(LF("10,,+1"), LT("<0> と", ingredient_.name_), rect[WNDRET_BOX_LEFT] + 5, top, 17);
	}else{
		g.DrawString(LF("10,,+1"), LT("<0> と", chipModel_.name_), rect[WNDRET_BOX_LEFT] + 5, top, 17);
	}
	g.DrawString(LF("10,,+1"), "所有", rect[WNDRET_BOX_RIGHT] - 10, top, 4);
	g.DrawString(LF("10,,+1"), "効果", rect[WNDRET_BOX_RIGHT] - 55, top, 4);
	
	int right = rect[WNDRET_BOX_RIGHT] - 10;

	top = rect[WNDRET_BOX_TOP] + 9;
	// Five rows are shown from scrollValue_. The highlight and touch area are drawn even for rows
	// past the end of list1_.
	for(int i = 0 ; i < 5 ; i++){
		int h = scrollValue_ + i;
		
		if(select_ == h){
			int selLeft = select_ < list1_.Length ? left + 20 : left;
			g.SetColor(AppData.COLOR_SELECT_BG);
			g.FillRect(selLeft-1, top-1, right - selLeft+2, 14);
		}
		// The touch area's left edge depends on whether select_ is in range, not on row h, so all
		// rows move together.
		int l = select_ < list1_.Length ? left + 20 : left;
		surface.GameView.AddTouch(
			g, 11, l-1, top-1, right - l +2, 14,
			131072 | h, TouchOption.Create(16)
		);

		if(h < list1_.Length){
			data.ItemData dat = apdat_.itemData_[ list1_[h] ];
			
			apdat_.DrawIcon(g, left, top-3, dat.icon_ );
			
			// Out of stock is checked first, so an empty item stays grey even when selected.
			if(dat.stock_ == 0){
				g.SetColor(128, 128, 128);
			}else if(select_ == h){
				g.SetColor(AppData.COLOR_SELECT_TEXT);
			}else{
				g.SetColor(AppData.COLOR_FONT_BLACK);
			}
			g.DrawString(LF("10,,+1"), dat.name_, left+20,top, 17);
			g.DrawString(LF("10,,+1"), LT("<0>個", dat.stock_), rect[WNDRET_BOX_RIGHT] - 10, top, 4);
			
			// The rank stays "？" until the item has been used on, or found for, this ingredient or
			// facility. Facility ranks use the building on mapchip_ when there is one.
			string rankName = "？";
			int powerupRank = -1;
			if(type_ == TYPE_POWERUP_INGRITEM){
				if(ingredient_.itemUseNum_[dat.id_] > 0 || ingredient_.itemUseFind_[dat.id_]){
					powerupRank = ingredient_.GetPowerupRank(dat);
				}
			}else if(type_ == TYPE_POWERUP_FACIITEM){
				if(chipModel_.itemUseNum_[dat.id_] > 0 || chipModel_.itemUseFind_[dat.id_]){
					powerupRank = GetPowerupRank(mapchip_ == null ? null : mapchip_.GetBuilding(), chipModel_, dat);
				}
			}
			
			// Rank 0 is always red. On the selected row the other ranks keep the selection colour.
			// Otherwise rank 1 is grey and higher ranks are blue. The rank is also the index into
			// POWERUP_RANK_NAME.
			if(powerupRank != -1){
				if(powerupRank == 0){
					g.SetColor(255,0,0);
				}else if(select_ != h){
					if(powerupRank == 1){
						g.SetColor(128,128,128);
					}else {
						g.SetColor(0,0,255);
					}
				}
				rankName = data.IngredientData.POWERUP_RANK_NAME[powerupRank];
			}
			g.DrawString(LF("10,,+1"), rankName, rect[WNDRET_BOX_RIGHT] - 55 - 12, top, 2);
		}
		if(select_ == h){
			apdat_.resCom_.seb[7].Draw(
				g,  left - 10, top + 6, apdat_.resCom_.img, -1
			);
		}
		
		top += 16;
	}

	top = rect[WNDRET_BOX_BOTTOM] - 21 - 16;
	g.SetColor( AppData.COLOR_RULED_LINE );
	g.DrawLine(rect[WNDRET_BOX_LEFT] + 2, top, rect[WNDRET_BOX_RIGHT] - 3, top, 1);		
	top += 4;

	data.ItemData selected = null;
	if(select_ < list1_.Length){
		selected = apdat_.itemData_[ list1_[select_] ];
	}
	// The description and this target's use count appear only when select_ points inside list1_.
	if( selected != null ){
		TextLayout.Draw(
			LF("10,,+1"), g, selected.explain_,
			rect[WNDRET_BOX_LEFT] + 10, top,
			rect[WNDRET_BOX_RIGHT] - rect[WNDRET_BOX_LEFT] - 20, 12,
			Graphics.GetColorOfRGB(30,30,30),
			4, 34
		);
		
		g.SetColor( Graphics.GetColorOfRGB(60,100,200) );
		g.DrawString(LF("10,,+1"), "使用回数" ,rect[WNDRET_BOX_RIGHT] - 10 - 42, top + 16, 4);
		int num = 0;
		if(type_ == TYPE_POWERUP_INGRITEM){
			num =  ingredient_.itemUseNum_[selected.id_];
		}else{
			num =  chipModel_.itemUseNum_[selected.id_];
		}
		
		g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
		g.DrawString(LF("10,,+1"), LT("" ,num), rect[WNDRET_BOX_RIGHT] - 10, top + 16, 4);
	}

	top = GetBoxFooterY( rect[WNDRET_BOX_BOTTOM] );
	g.SetColor(60,100,200);
	g.DrawString("決定キーで使用します", 120, top, 2);
}else if(type_ == TYPE_POWERUP_INGREXEC || type_ == TYPE_POWERUP_FACIEXEC){
	string title = type_ == TYPE_POWERUP_INGREXEC ? "食材の強化" : "施設の強化";
	int[] rect = DrawWindow
	(
		g, 218, 186, title, 8, 24, 21,
		WNDFLAG_BOX
	);

	// These are the pixel lifts for the rank-up bounce, read by the step counter in qlist2_[1][i].
	// After 10 steps the counter is reset to -1 and the bounce stops.
	int[] gaugeWaitList = {6,8,9,10,10,9,8,6,3,0};
	
	game.Building building = null;
	if(type_ == TYPE_POWERUP_FACIEXEC && mapchip_ != null){
		building = mapchip_.GetBuilding();
	}
	
	int left = rect[WNDRET_BOX_LEFT] + 10;
	int	top  = GetBoxHeaderY(rect[WNDRET_BOX_TOP]);
	
	g.SetColor( Graphics.GetColorOfRGB(0,0,0) );
	if(type_ == TYPE_POWERUP_INGREXEC && recipe_ != null){
		g.DrawString(LF("10,,+1"), ingredient_.name_ + " + " + itemData_.name_, 120, top, 2);
	}else{
		g.DrawString(itemData_.name_, 120, top, 2);
	}
	left = rect[WNDRET_BOX_LEFT] + 10;
	top  = rect[WNDRET_BOX_TOP] + 17;

	int imgx = 0;
	// imgx shifts the facility image by its footprint as -30 + (heightNum - widthNum)*15. For
	// example, a 2×1 model gives widthNum 1 and heightNum 0, so -30 - 15 = -45.
	if(chipModel_ != null){
		int frame = building != null ? building.frame_ : chipModel_.frame_;

		int widthNum  = chipModel_.GetWidthNum(frame) - 1;
		int heightNum = chipModel_.GetHeightNum(frame) - 1;

		imgx = -30 + ( - widthNum + heightNum ) * 30 / 2;
	}
	
	// ary1_ is read as header/data pairs. plural is true only with at least four elements, because
	// 4/2 = 2 > 1 but 3/2 = 1.
	bool plural = ((FastVector<object>)ary1_).elementCount / 2 > 1;

		// Header fields: [0] chooses the layout (0 numeric changes, 1 affinity table, 2
		// attractiveness), [1] == 0 marks an application with no effect, and [2] sets how strong
		// the result message is.
		int[] list = (int[])((FastVector<object>)ary1_).elementData[0];
		if(list[0] == 0){
			int[][] list2 = (int[][])((FastVector<object>)ary1_).elementData[1];
			bool successfulEffect = list[1] == 0;
			
			int x = 0, y = 0;
			// With a recipe, the dish moves into the left 100 px of the box so the gauges fit on
			// the right. x is an offset from the 120 px centre.
			if(type_ == TYPE_POWERUP_INGREXEC && recipe_ != null){
				int rectX2 = rect[WNDRET_BOX_LEFT] + 100;
				int centerX = rect[WNDRET_BOX_LEFT] + ( rectX2 - rect[WNDRET_BOX_LEFT] ) / 2;
				x = centerX - 120;
				y = -2;
			}
			
			int cookTop = top + 30;
			if(type_ == TYPE_POWERUP_INGREXEC){
				apdat_.resCook_.DrawSeb(g, 120 + x, cookTop + y, 0, 1);
				
				if(recipe_ != null){
					apdat_.DrawCooks(g, 120 + x, cookTop + y, recipe_.cookType_, recipe_.contents_, true, Recipe.GetPlate( (int)qlist1_[0][1] ), 0, false);
				}else{
					apdat_.DrawCook(g, 120 + x, cookTop + y, ingredient_.paints_[ ingredient_.mainViewCook_ ][0], true);
				}
			}else{
			
				// The bonus specs are saved, then replaced by the list5_ values until frame 49 so
				// the old figures show before the change lands. They are restored right after
				// drawing so the shared model is left unchanged.
				int backSpec1 = chipModel_.GetBonusSpec(2);
				int backSpec2 = chipModel_.GetBonusSpec(1);
				int backSpec3 = chipModel_.GetBonusSpec(0);
				if(frame_ < 49){
					chipModel_.SetBonusSpec(2, (int)list5_[0]);
					chipModel_.SetBonusSpec(1, (int)list5_[1]);
					chipModel_.SetBonusSpec(0, (int)list5_[2]);
				}
			
				apdat_.DrawChipModel(
					g,
					chipModel_,
					120 + imgx, cookTop,
					false,
					building != null ? building.frame_ : chipModel_.frame_,
					true,
					(data.Character)null, (game.Human)null, mapchip_, 0
				);
				chipModel_.SetBonusSpec(2, backSpec1);
				chipModel_.SetBonusSpec(1, backSpec2);
				chipModel_.SetBonusSpec(0, backSpec3);
			
				// A type 3 model plays chair-level sprite 41 after frame 49, two ticks per frame,
				// when value3_ is below the current level. It is positioned so the bounding rect's
				// bottom lands at cookTop + 29, plus the chair offset.
				if(chipModel_.type_ == 3 && frame_ >= 49){
					int lv = 0;
					if(mapchip_ != null){
						lv = apdat_.GetChairLevel( mapchip_.GetBuilding() );
					}else{
						lv = apdat_.GetChairLevel(chipModel_);
					}
					int t = frame_ - 49;
					if(value3_ < lv && t / 2 < apdat_.resGame_.seb[41].GetMaxFrame()){
						kairo.unity.ui.ResourceManager resource = chipModel_.GetResource();
						int drawFrame = building != null ? building.frame_ : chipModel_.frame_;
						
						short[] rect2 = resource.seb[chipModel_.seb_ % 1000].GetBoundingRect(drawFrame);
						int rect2b = rect2[1] + rect2[3];
						int imgy = cookTop + ( 29 - rect2b);
						
						int[] or2 = chipModel_.GetChairOffset(drawFrame);
						
						apdat_.resGame_.DrawSeb(
							g,
							120 + imgx + or2[0], imgy - 4 + or2[1],
							41, t / 2
						);
					}
				}
			}
			
			// The item icon falls in with Easing during frames 0 to 39. It is hidden on frames 31
			// and 35, where (frame_ - 29 + 2) % 4 == 0, which makes it flicker.
			if( (0 <= frame_ && frame_ <= 39)){
				if(!(frame_ >= 29 && ((frame_ - 29) + 2) % 4 == 0 && frame_ < 38)){
					apdat_.DrawIcon(g, 112 + x, top + Graph.Easing(-10, 40, 30 , frame_, 50 ) - 8 + y
						, itemData_.icon_ );
				}
			}
			
			// From frame 42 the burst uses sprite 67 for a single application with no effect,
			// otherwise 68. Both are clamped to their last frame.
			if(42 <= frame_){
				int effectFrame = ( frame_ - 42 );
				
				if(successfulEffect && !plural){
					apdat_.resCom_.DrawSeb(g, 120 + x, top + 40 - 4 + 12 +  y
						, 67, AppData.ClampMax(effectFrame, apdat_.resCom_.seb[67].GetMaxFrame()-1 ));
				}else{
					apdat_.resCom_.DrawSeb(g, 120 + x, top + 40 +  y
						, 68, AppData.ClampMax(effectFrame, apdat_.resCom_.seb[68].GetMaxFrame()-1 ));
				}
			}
			
			g.ClearClip();
			// flame counts from frame 43 and is negative before that, which holds back the gauge
			// and label stages.
			int flame = frame_ - 43;

			int l, r;
			if(type_ == TYPE_POWERUP_INGREXEC && recipe_ != null){
				// In the recipe path, qlist1_[0] holds the running quality and price ranks,
				// qlist1_[1] the gauge points per element, and qlist1_[2] the rank per element.
				int[] list3 = (int[])qlist1_[0];
				int[] listY1 = (int[])qlist1_[1];
				int[] listY2 = (int[])qlist1_[2];

				x = 120;
				y = top - 6 + y;
				for(int i = 0 ; i < listY1.Length ; i++){
					apdat_.resCom_.DrawSeb(g, x - 2, y - 2, 54, i );

					l = x + 16;
					r = rect[WNDRET_BOX_RIGHT] - 50;
					apdat_.DrawRankingGauge(g, l, y+1, r - l, (int)listY1[i], recipe_.GetRankUpPoint(i, (int)listY2[i]),0 );
					// The pending change blinks (flame % 14 ≥ 6) until flame 40, then stays
					// visible.
					if(flame >= 40 || flame % 14 >= 6){
						if(list2[i][0] != 0){
							g.SetColor(list2[i][0] < 0 ? Graphics.GetColorOfRGB(255,0,0) : Graphics.GetColorOfRGB(0,0,255) );
							g.DrawString( (list2[i][0] > 0 ? "+" : "") + list2[i][0], r + 2 + Graph.Easing(-2, 0, 2, flame - 6, 0), y + 1, 17);
						}
					}
					
					// From flame 50, pending points in list2[i][0] move one per frame into the
					// gauge, or every other frame when list2[i][1]/10 is 0. Reaching
					// GetRankUpPoint raises the rank, up to 30. Losses lower the rank down to 1,
					// with points held at 0.
					if(flame >= 50 && list2[i][0] != 0){
						if(list2[i][1] / 10 != 0 || flame % 2 == 0){
							if(list2[i][0] > 0){
								list2[i][0]--;
								listY1[i] += 1;
								if(listY2[i] < 30 && listY1[i]  >= recipe_.GetRankUpPoint(i, (int)listY2[i])){
									listY1[i] = 0;
									listY2[i] ++;
									// Setting 0 starts the bounce for this row. Rank-downs set -1
									// and get no bounce.
									qlist2_[1][i] = 0;
									if(Recipe.IsQualityElement(i)){
										// Quality elements change the quality rank and the others
										// change the price rank. Each new value is queued in
										// qary1_ to scroll in, and qlist2_[0][2 or 3] keeps the
										// net change for the arrow.
										list3[0] ++;
										qlist2_[0][2] ++;
										((FastVector<object>)qary1_[0]).AddElement( new JInteger(list3[0]) );
									}else{
										list3[1] ++;
										qlist2_[0][3] ++;
										((FastVector<object>)qary1_[1]).AddElement( new JInteger(list3[1]) );
									}
								}
							}else{
								list2[i][0] ++;
								listY1[i] -= 1;
								if(listY1[i] < 0){
									if(listY2[i] <= 1){
										listY1[i] = 0;
									}else{
										listY2[i] --;
										listY1[i] = (int)recipe_.GetRankUpPoint(i, (int)listY2[i] ) - 1;
										qlist2_[1][i] = -1;
										if(Recipe.IsQualityElement(i)){
											list3[0] --;
											qlist2_[0][2] --;
											((FastVector<object>)qary1_[0]).AddElement( new JInteger(list3[0]) );
										}else{
											list3[1] --;
											qlist2_[0][3] --;
											((FastVector<object>)qary1_[1]).AddElement( new JInteger(list3[1]) );
										}
									}
								}
							}
						}
					}
					
					int yx = y + 6;
					if(qlist2_[1][i] != -1){
						yx -= gaugeWaitList[(int)qlist2_[1][i]];
						qlist2_[1][i] ++;
						if(qlist2_[1][i] >= gaugeWaitList.Length){
							qlist2_[1][i] = -1;
						}
					}
					apdat_.resCom_.DrawSebAnchor(g, rect[WNDRET_BOX_RIGHT] - 10, yx, 78, listY2[i], 36);
					y += 20;
				}
				
				// Each queue shows its values rolling up 2 px per call while more than one is
				// queued. At 14 px the head is removed and the offset resets. For example, 3
				// queued values roll twice and stop with 1 left.
				for(int i = 0 ; i < qary1_.Length ; i++){
					FastVector ary = qary1_[i];
					int wy = rect[WNDRET_BOX_BOTTOM] - 5 - 31 + ( i *18 );
					g.SetClip(0, wy, 240, 12);
					int mx = 0;
					int my = wy - qlist2_[0][i];
		
					if(i == 0){
						g.SetColor(60,100,200);
						g.DrawString("美味しさ", 105, wy, 4);
						mx = 150;
						for(int j = 0 ; j < ((FastVector<object>)ary).elementCount ; j++){
							apdat_.DrawNumImage(g, 76, ((JInteger)((FastVector<object>)ary).elementData[j]).IntValue(), mx, my  + j * 14, 0, 2);
						}
					}else{
						g.SetColor(60,100,200);
						g.DrawString("価格", 93 + (Jp() ? 0 : 12), wy, 4);
						mx = 150;
						bool bestSeason = recipe_.CheckBestSeason();
						for(int j = 0 ; j < ((FastVector<object>)ary).elementCount ; j++){
							apdat_.DrawMoney(
								g, mx, my + j * 14,
								Recipe.GetPrice( ((JInteger)((FastVector<object>)ary).elementData[j]).IntValue(), bestSeason ),
								2, (bestSeason ? 39 : 80)
							);
						}
					}

					g.ClearClip();
					if(qlist2_[0][i] < (( ((FastVector<object>)ary).elementCount - 1 ) * 14) ){
						qlist2_[0][i] += 2;
						if(qlist2_[0][i] == 14){
							qlist2_[0][i] = 0;
							((FastVector<object>)ary).RemoveElementAt(0);
						}
					}
					
					// The net-change arrow uses frame 0, raised 3 px, for gains and frame 1 for
					// losses.
					if(qlist2_[0][2 + i] != 0){
						my = wy;
						if(qlist2_[0][2 + i] > 0){
							my -= 3;
						}
						apdat_.resCom_.DrawSeb(g, 180, my, 34, (qlist2_[0][2 + i] > 0 ? 0 : 1));
					}
				}
				
				// value1_ becomes 1 once the animation is done: at flame 7 when there was no
				// effect, otherwise once both queues hold one value and the first four rows have
				// no pending points. The footer waits for this.
				if(value1_ == 0){
				
					if(successfulEffect){
						if(flame >= 7){
							value1_ = 1;
						}
					}else{
					
						//効果チェック
						bool finished = true;
						if(((FastVector<object>)qary1_[0]).elementCount > 1 || ((FastVector<object>)qary1_[1]).elementCount > 1){
							finished = false;
						}
						for(int i = 0 ; i < 4 ; i++){
							if(list2[i][0] != 0){
								finished = false;
							}
						}
						if(finished){
							value1_ = 1;
						}
					}
				}
			}else{
				// Without a recipe, ingredient rows form two columns (i % 2 column, i / 2 row, 18
				// px apart). Facility rows are fee and quality. The fee row is hidden, and quality
				// moves up 12 px, when specEnables_[2] is false.
				top = rect[WNDRET_BOX_BOTTOM] - 5 - 32;
				for(int i = 0 ; i < list2.Length ; i++){
					int[] or2;
					if(type_ == TYPE_POWERUP_INGREXEC){
						or2 = apdat_.GetEvenlyDivisionArea(rect[WNDRET_BOX_LEFT] + 30, rect[WNDRET_BOX_RIGHT] - 10, 5, ( i % 2 ), 2);
						r = or2[0] +  52;
						y = top + (i/2) * 18;
						
						g.SetColor(Graphics.GetColorOfRGB(60,100,200) );
						g.DrawString(data.IngredientData.ELEMENTNAME[i], or2[0], y, 17);
						
					}else{
						or2 = apdat_.GetEvenlyDivisionArea(rect[WNDRET_BOX_LEFT] + 10, rect[WNDRET_BOX_RIGHT] - 10, 0, 0, 1);
						or2[0] = rect[WNDRET_BOX_LEFT] +  50;
						r = rect[WNDRET_BOX_RIGHT] -  50;
						or2[1] = rect[WNDRET_BOX_RIGHT] - 20;
						y = top +  i * 18;
						
						if(i == 0 && !chipModel_.specEnables_[2]){
							continue;
						}
						if(i == 1 && !chipModel_.specEnables_[2]){
							y-= 12;
						}
						g.SetColor(Graphics.GetColorOfRGB(60,100,200) );
						g.DrawString(i == 0 ? "料金" : "品質", or2[0], y, 17);
					}
					
					
					// list2[i][0] is the old value and list2[i][1] the new one. The facility fee
					// is shown as yen, and quality is padded with a full-width space to line up.
					string label1 = JString.ValueOf(list2[i][0]);
					string label2 = JString.ValueOf(list2[i][1]);
					if(type_ == TYPE_POWERUP_FACIEXEC){
						if(i == 0){
							label1 = YEN(list2[i][0]);
							label2 = YEN(list2[i][1]);
						}else{
							label1 += "　";
							label2 += "　";
						}
					}
					if(0 <= flame && list2[i][0] != list2[i][1]){
						// The change is new minus old. Row 0 is divided by 100 when
						// sysSave_.ints[17] is 1, and is always rounded up, so 1000 to 1250 gives
						// 2.5, which rounds to 3.
						double prev = list2[i][1] - list2[i][0];
						if(i == 0 && apdat_.sysSave_.ints[ 17 ] == 1){
							prev /= 100.0;
						}
						if(i == 0){
							prev = System.Math.Ceiling(prev);
						}
						string label3 = JString.ValueOf(prev);
						if( list2[i][1] >= list2[i][0]){
							label3 = "+" + label3;
						}
						if(flame < 40 && ( flame % 14 >= 6) ){
							g.SetColor( ( list2[i][1] < list2[i][0]) ? Graphics.GetColorOfRGB(255,0,0) : Graphics.GetColorOfRGB(0,0,255) );
							g.DrawString(label3 , or2[1] - 18, y, 17);
						}
						// Until flame 40 the old value stays while the change blinks. After that,
						// the old value and the change scroll up by flame - 40 while the new value
						// rises from 14 px below, clipped to the 12 px row.
						if(flame < 40){
							g.SetColor( 30, 30, 30 );
							g.DrawString(label1,  r, y, 4 );
						}else{
							int yy = flame - 40;
							g.SetClip(0, y, 240, 12);
							g.SetColor( 30, 30, 30 );
							g.DrawString(label1,  r, y - yy, 4 );
							g.SetColor( ( list2[i][1] < list2[i][0]) ? Graphics.GetColorOfRGB(255,0,0) : Graphics.GetColorOfRGB(0,0,255) );
							g.DrawString(label3, or2[1] - 18, y - yy, 17);
							g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
							g.DrawString(label2, r, y + AppData.ClampMin(14 - yy, 0), 4 );
							g.ClearClip();
						}
					}else{
						g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
						g.DrawString(label1, r, y, 4 );
					}
				}
			}
			
			top = GetBoxFooterY( rect[WNDRET_BOX_BOTTOM] );
			// The no-effect message appears only for a single application, at flame 7 without a
			// recipe, or when value1_ is 1 with one. Sprite 27 is advanced on each draw.
			if(successfulEffect){
				if(!plural){
					if( (recipe_ == null && flame >= 7) || (recipe_ != null && value1_ == 1) ){
						g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
						g.DrawString("効果がありませんでした…", 120, top, 2 );
						
						apdat_.resCom_.seb[27].Frame();
						apdat_.resCom_.seb[27].Draw(
							g,  rect[WNDRET_BOX_RIGHT] - 5, rect[WNDRET_BOTTOM] - 5,
							apdat_.resCom_.img, -1
						);
					}
				}
			}else{
				// The message names each changed element, joined with "と". The recipe path checks
				// for a nonzero list2[i][1], and the other path compares old and new. The ending
				// comes from list[2]: at most 0 for a drop, 1 to 4 for slight, 5 to 8 for up,
				// above 8 for large.
				if( (recipe_ == null && flame >= 54) || (recipe_ != null && value1_ == 1) ){
					string label = "";
					if(type_ == TYPE_POWERUP_INGREXEC && recipe_ != null){
						for(int i = 0 ; i < list2.Length ; i++){
							if(list2[i][1] == 0){ continue; }
							if(StringEx.Length(label) > 0){ label += LT("と"); }
							label += LT(Recipe.ELEMENTNAME[i]);
						}
					}else{
						for(int i = 0 ; i < list2.Length ; i++){
							if(list2[i][0] == list2[i][1]){ continue; }
							if(StringEx.Length(label) > 0){ label += LT("と"); }
							
							if(type_ == TYPE_POWERUP_INGREXEC){
								label += LT(Recipe.ELEMENTNAME[i]);
							}else{
								label += LT(i == 0 ? "料金" : "品質");
							}
						}
					}
					if(list[2] <= 0){
						label += LT("がダウン…");
					}else if(list[2] <= 4){
						label += LT("が少しアップしました");
					}else if(list[2] <= 8){
						label += LT("がアップしました!!");
					}else{
						label += LT("が大幅にアップしました!!");
					}
					
					g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
					TextLayout.Draw(
						g, label,
						rect[WNDRET_LEFT] + 5, top,
						rect[WNDRET_WIDTH] - 10, 12, g.GetColor(), 0, 2
					);
					apdat_.resCom_.DrawSeb(g, rect[WNDRET_BOX_RIGHT] - 5, rect[WNDRET_BOTTOM] - 5, 27, flame - 54);
				}
			}
			
			// Touch id 2 is registered on every frame of this layout, whatever stage the animation
			// is in.
			surface.GameView.AddTouch(2);
	}else{
		// Layout 2 holds old and new attractiveness in an int[]. After frame 40 the number scrolls
		// up to 14 px, swapping the old value for the new.
		if(list[0] == 2){
			int[] list2 = (int[])((FastVector<object>)ary1_).elementData[1];
			
			int y = top + 30;
			apdat_.DrawChipModel(
				g,
				chipModel_,
				120 + imgx, y,
				false,
				building != null ? building.frame_ : chipModel_.frame_,
				true,
				(data.Character)null, (game.Human)null, mapchip_, 0
			);
			int x = 84;
			int x2 = 156;
			top = rect[WNDRET_BOX_BOTTOM] - 5 - 20;
			
			g.SetColor(Graphics.GetColorOfRGB(60,100,200));
			
			g.DrawString("魅力" , x, top, 17);

			int lastP = list2[1] - list2[0];
			if(frame_ < 40 && ( frame_ % 14 >= 6) ){
				string label = JString.ValueOf(lastP);
				if(lastP >= 0){
					label = "+" + label;
				}
				g.SetColor( lastP < 0 ? Graphics.GetColorOfRGB(255,0,0) : Graphics.GetColorOfRGB(0,0,255) );
				g.DrawString(label , x2 + 10, top, 17);
			}
			int flame = AppData.ClampMin(frame_ - 40, 0);
			g.SetClip(0, top, 240, 12);
			apdat_.DrawNumImage(g, 71, list2[0], x2, top - AppData.ClampMax(flame, 14), 0, 4);
			apdat_.DrawNumImage(g, 71, list2[1], x2, top + 14 - AppData.ClampMax(flame, 14), 0, 4);
			g.ClearClip();
		}else if(list[0] == 1){
			// Layout 1 is an affinity table. Rows come from VERTICAL_TABLE, with column 0 in the
			// male colour and the others in the female colour, and the entries pick rows of list2
			// holding old and new affinity.
			int[][] list2 = (int[][])((FastVector<object>)ary1_).elementData[1];
			
			int x = rect[WNDRET_BOX_LEFT] + 90;
			
			int x2 = rect[WNDRET_BOX_LEFT] + ( x - rect[WNDRET_BOX_LEFT] ) / 2;
			
			int y = top + 55;
			
			apdat_.resCook_.DrawSeb(g, x2, y, 0, 1);
			
			if(recipe_ != null){
				apdat_.DrawCooks(g, x2, y, recipe_.cookType_, recipe_.contents_, true, recipe_.plate_, 0, false);
			}else{
				apdat_.DrawCook(g, x2, y, ingredient_.paints_[ ingredient_.mainViewCook_ ][0], true);
			}

			y = top + 19;
			x2 = x + 5;
			
			int y2 = y;
			for(int i = 0 ; i < data.Customer.VERTICAL_TABLE.Length ; i++){
				int[] list3 = data.Customer.VERTICAL_TABLE[i];
				for(int j = 0 ; j < list3.Length ; j++){
					
					int[] or2 = apdat_.GetEvenlyDivisionArea(x2 + 29, rect[WNDRET_BOX_RIGHT] - 10, 1, j, list3.Length);
					
					g.SetColor( j == 0 ? AppData.COLOR_AFFINITY_MALE : AppData.COLOR_AFFINITY_FEMALE );
					g.FillRect(or2[0], y2 - 3, or2[1] - or2[0], 18 );
					
				}
				y2 += 19;
			}

			for(int i = 0 ; i < data.Customer.VERTICAL_TABLE.Length ; i++){
				int[] list3 = data.Customer.VERTICAL_TABLE[i];
				int ageR = list3[0];
				
				g.SetColor(Graphics.GetColorOfRGB(60,100,200));
				g.DrawString(LF("9,-4,+2"), data.Customer.AGE_NAME[ageR], x2, y, 17);
			
				for(int j = 0 ; j < list3.Length ; j++){
					
					int[] or2 = apdat_.GetEvenlyDivisionArea(x2 + 29, rect[WNDRET_BOX_RIGHT] - 10, 1, j, list3.Length);
					
					ageR = list3[j];
					int w = or2[1] - or2[0];
					if(i == 0){
						if(j == 0){
							g.SetColor(0,0,255);
							g.DrawString(LF(""), "男性", or2[0] + w/2, y-19, 2);
						}else{
							g.SetColor(255,0,0);
							g.DrawString(LF(",+2"), "女性", or2[0] + w/2, y-19, 2);
						}
					}
					
					// The change is shown with one icon per point, centred with 12 px spacing. For
					// example, -2 draws two loss icons starting 6 px left of centre.
					int lastP = list2[ageR][1] - list2[ageR][0];

					if(frame_ < 40 && ( frame_ % 14 >= 6) && lastP != 0){
						int ico =  ( lastP < 0 ? 48 : 47);
						int times = JMath.Abs(lastP);
						int x4 = ( or2[0] + ( or2[1] - or2[0] ) / 2) - ( times - 1 ) * 6;
						for(int k = 0 ; k < times ; k++){
							apdat_.resCom_.DrawSebAnchor(
								g,  x4 + k * 12, y, ico, 11,
								2
							);
						}
					}
					
					int flame2 = AppData.ClampMin(frame_ - 40, 0);
					g.SetClip(0, y, 240, 12);
					if(flame2 >= 0){

						// The new affinity value picks the icon count and sprite from AFFINITY_NUM
						// and AFFINITY_SEB, sliding up from 14 px below. A value of 2 draws no
						// icons.
						int d = list2[ageR][1];

						if(d != 2 ){
							int j2 = data.IngredientData.AFFINITY_NUM[d];
							int seb = data.IngredientData.AFFINITY_SEB[d];
							int x4 = ( or2[0] + ( or2[1] - or2[0] ) / 2) - 3 - ( j2 - 1 ) * 4;
							for(int k = 0 ; k < j2 ; k++){
								apdat_.resCom_.DrawSeb(g, x4 + k * 8, y + 14 - AppData.ClampMax(flame2, 14), seb, 11);
							}
						}
					}
					g.ClearClip();
					
				}
				
				y += 19;
			}
		}
		
		top = GetBoxFooterY( rect[WNDRET_BOX_BOTTOM] );
		// After frame 54, layouts 1 and 2 show a button: "了解" when ary1_ holds at most one pair,
		// otherwise "さらに!!". Both use touch id 2.
		if(frame_ >= 54 && list[0] != 0){
			g.SetColor( Graphics.GetColorOfRGB(30,30,30) );
			
			int[] rect2 = null;
			if(((FastVector<object>)ary1_).elementCount <= 2){
				rect2 =  DrawCommand
				(
					g,
					"了解", 120, top,
					2,
					true, 10, true
				);
			}else{
				rect2 =  DrawCommand
				(
					g,
					"さらに!!", 120, top,
					2,
					true, 10, true
				);
			}
			surface.GameView.AddTouch(
				g, 2, rect2[0], rect2[1], rect2[2], rect2[3]
			);
		}
	}
}else {_draw7(g);}}}}
