/*
 * Draws a scrolling, paged table of characters inside a window box, and implements the form's
 * finish and resume hooks. The list drawer first paints column headers for the chosen page, then
 * walks the visible slice starting at scrollValue_, registering one touch area per row tagged with
 * its list index. Finish disposes the event resources from last to first and, if a delayed event
 * is pending, copies its rideChara_ into save slot 9 and then runs its delay script.
 */
namespace form {
	using System;
	using java.lang;
	using kairo.unity;
	using kairo.unity.ui;
	using Math = System.Math;
	using main;
	using surface;

public partial class SubForm : MyFormBase {
	private void DrawCharacterList(Graphics g, int[] wnd, int pageId, int[] list, int showMax) {
		// Passing a null check array means every row shows the character figure, not the check
		// mark.
		DrawCharacterList(g, wnd, pageId, list, showMax, null);
	}

	private void DrawCharacterList(Graphics g, int[] wnd, int pageId, int[] list, int showMax, int[] check) {
	// 項目
	int x = wnd[WNDRET_BOX_LEFT] + 10;
	int y = GetBoxHeaderY(wnd[WNDRET_BOX_TOP]);
	int right = wnd[WNDRET_BOX_RIGHT] - 10;

		// スクロールバー
		DrawScroll(g, wnd, list.Length, showMax, 0, 0x00020000);
		g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		if (pageId == 0) {
			g.DrawString("名前", wnd[WNDRET_BOX_LEFT] + 30, y, 17);
		} else if (pageId == 1) {
			for (int i = 0; i < data.Character.MAIN_STATUS.Length; i++) {
				int index = data.Character.MAIN_STATUS[i];
				// Headers are right-aligned in 30-pixel steps back from the box's right edge. For
				// example, with three statuses, index 0 anchors at right-66 and the last at
				// right-6.
				int rightA = wnd[WNDRET_BOX_RIGHT] - 6 - (data.Character.MAIN_STATUS.Length - i - 1) * 30;
				g.DrawString(data.Character.STATUSNAME[index], rightA - 12, y, 2);
			}
		} else if (pageId == 2) {
			g.DrawString("名前", wnd[WNDRET_BOX_LEFT] + 30, y, 17);
			for (int i = 0; i < data.Character.TRIAL_STATUS.Length; i++) {
				int index = data.Character.TRIAL_STATUS[i];
				int rightA = wnd[WNDRET_BOX_RIGHT] - 6 - (data.Character.TRIAL_STATUS.Length - i - 1) * 40;
				g.DrawString(data.Character.STATUSNAME[index], rightA - 12, y, 2);
			}
		}
		// 項目終了

		y = wnd[WNDRET_BOX_TOP] + 9;
		// Draws at most showMax rows from scrollValue_ and stops early at the end of the list. For
		// example, with scrollValue_ 5, showMax 8 and 10 entries, rows 5 to 9 are drawn.
		for (int i = scrollValue_; i < scrollValue_ + showMax; i++) {
			if (i >= list.Length) {
				break;
			}

			data.Character p = apdat_.characters_[list[i]];

			if (select_ == i) {
				g.SetColor(AppData.COLOR_SELECT_BG);
				g.FillRect(x - 1, y - 1, right - x + 2 + 5, 14);
			}
			// The touch id ORs the same 0x00020000 flag given to DrawScroll with the list index i,
			// so the touched row can be recovered from it.
			GameView.AddTouch(g, 11, x - 1, y - 1, wnd[WNDRET_BOX_RIGHT] - 10 - x + 1, 14, 0x00020000 | i);
			// check is indexed by list position i, not by character id, so it must be at least as
			// long as list.
			if (check != null && check[i] == 1) {
				apdat_.resCom_.DrawSeb(g, x - 3, y, 53, 0);
			} else {
				apdat_.DrawHuman(g, x + 9, y + 13, 1, 1, p.id_);
			}

			int col = select_ == i ? AppData.COLOR_SELECT_TEXT : AppData.COLOR_FONT_BLACK;
			g.SetColor(col);
			if (pageId == 0) {
				g.DrawString(LF("10,,+1"), p.name_, wnd[WNDRET_BOX_LEFT] + 30, y, 17);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(LF("10,,+1"), "月給", wnd[WNDRET_BOX_RIGHT] - 58, y, 4);
				g.SetColor(col);
				g.DrawString(LF("10,,+1"), YEN(p.money_), wnd[WNDRET_BOX_RIGHT] - 10, y, 4);
			} else if (pageId == 1) {
				g.DrawString(LF("10,,+1"), p.omit_, wnd[WNDRET_BOX_LEFT] + 30, y, 17);
				for (int j = 0; j < data.Character.MAIN_STATUS.Length; j++) {
					int index = data.Character.MAIN_STATUS[j];
					int rightA = wnd[WNDRET_BOX_RIGHT] - 10
						- (data.Character.MAIN_STATUS.Length - j - 1) * 30;
					int value_ = p.status_[index];
					g.DrawString(LF("10,,+1"), JString.ValueOf(value_), rightA, y, 4);
				}
			} else if (pageId == 2) {
				g.DrawString(LF("10,,+1"), p.name_, wnd[WNDRET_BOX_LEFT] + 30, y, 17);
				for (int j = 0; j < data.Character.TRIAL_STATUS.Length; j++) {
					int index = data.Character.TRIAL_STATUS[j];
					int rightA = wnd[WNDRET_BOX_RIGHT] - 10
						- (data.Character.TRIAL_STATUS.Length - j - 1) * 40;
					int value_ = p.status_[index];
					g.DrawString(LF("10,,+1"), JString.ValueOf(value_), rightA, y, 4);
				}
			}
			// The marker is drawn only on the selected row, when list1_ is non-empty and its entry
			// at select_ is greater than -10.
			if (select_ == i && list1_.Length > 0) {
				if (list1_[select_] > -10) {
					apdat_.resCom_.seb[7].Draw(g, x - 10, y + 6, apdat_.resCom_.img, - 1);
				}
			}
			// Rows advance 16 pixels, leaving a 2-pixel gap below each 14-pixel highlight and
			// touch area.
			y += 16;
		}
	}

	public override bool Finish() {
		base.Finish();
		if (resEvents_ != null) {
			// Every slot is nulled even if it was already null, and then the array itself is
			// dropped.
			for (int i = resEvents_.Length - 1; i >= 0; i--) {
				if (resEvents_[i] != null) {
					resEvents_[i].Dispose();
				}
				resEvents_[i] = null;
			}
			resEvents_ = null;
		}
		if (delayEvent_ != null) {
			// The save slot is written before the script runs, so the delayed script can read
			// rideChara_ from it.
			apdat_.save_.ints[9] = delayEvent_.rideChara_;
			apdat_.ExecuteScript(apdat_.GetDelayScript(delayEvent_.delayId_), true, delayEvent_.args_, delayEvent_.argi_, delayEvent_.line_);
		}
		return true;
	}

	public override bool Resume() {
		base.Resume();
		return true;
	}
}
}
