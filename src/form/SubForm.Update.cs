using System;
using kairo.unity.ui;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// One frame of the window: the title, menus, talk and system windows first, then the
		/// shop's windows, then the recipe, development, ingredient and contest windows; each answers
		/// null for a type it does not handle, and the rest go to _update3.
		/// </summary>
		public override bool Update()
		{
			// A window stays hidden (untilActiveHide_) until its first frame on top.
			untilActiveHide_ = false;
			loopCounter_++;
			bool? result = UpdateSystemWindows();
			if (result == null)
			{
				result = UpdateShopWindows();
			}
			if (result == null)
			{
				result = UpdateRecipeWindows();
			}
			return result ?? _update3();
		}

		protected override int GetLoopCounter()
		{
			return loopCounter_;
		}

		/// <summary>
		/// A window of width x height centred on the 240x240 screen, its title in the header
		/// (AppData.DrawWindow). The box inside the body keeps marginX from the sides, marginTop from
		/// the header and marginBottom from the bottom edge, room for a heading line above it
		/// (GetBoxHeaderY) and a footer line below it (GetBoxFooterY); it is drawn when flag has
		/// WNDFLAG_BOX. Answers the window's and the box's edges, indexed by the WNDRET_ constants.
		/// </summary>
		public int[] DrawWindow(Graphics g, int width, int height, string title, int marginX, int marginTop, int marginBottom, int flag)
		{
			return DrawWindow(g, width, height, title, marginX, marginTop, marginBottom, 120, flag, 0, 1);
		}

		/// <summary>As above, the title centred at x = center.</summary>
		public int[] DrawWindow(Graphics g, int width, int height, string title, int marginX, int marginTop, int marginBottom, int center, int flag)
		{
			return DrawWindow(g, width, height, title, marginX, marginTop, marginBottom, center, flag, 0, 1);
		}

		/// <summary>As above, for a window of pages pages showing page (from 0): the title gets
		/// "page/pages" and the header arrows to turn the page (the left and right keys).</summary>
		public int[] DrawWindow(Graphics g, int width, int height, string title, int marginX, int marginTop, int marginBottom, int flag, int page, int pages)
		{
			return DrawWindow(g, width, height, title, marginX, marginTop, marginBottom, 120, flag, page, pages);
		}

		private int[] DrawWindow(Graphics g, int width, int height, string title, int marginX, int marginTop, int marginBottom, int center, int flag, int page, int pages)
		{
			if (pages > 1)
			{
				title = title + " " + (page + 1) + "/" + pages;
			}
			apdat_.DrawWindow(g, width, height, 0, title, center);
			// The same edges AppData.DrawWindow draws: the header 4 px above the centred box, the
			// body 20 px below the header's top.
			int left = (240 - width) / 2;
			int top = (240 - height) / 2 - 4;
			int right = left + width;
			int bottom = (240 + height) / 2;
			int[] wnd = new int[WNDRET_NUM];
			wnd[WNDRET_LEFT] = left;
			wnd[WNDRET_TOP] = top;
			wnd[WNDRET_RIGHT] = right;
			wnd[WNDRET_BOTTOM] = bottom;
			wnd[WNDRET_WIDTH] = width;
			wnd[WNDRET_HEIGHT] = bottom - top;
			wnd[WNDRET_BOX_LEFT] = left + marginX;
			wnd[WNDRET_BOX_TOP] = top + 20 + marginTop;
			wnd[WNDRET_BOX_RIGHT] = right - marginX;
			wnd[WNDRET_BOX_BOTTOM] = bottom - marginBottom;
			wnd[WNDRET_BOX_WIDTH] = wnd[WNDRET_BOX_RIGHT] - wnd[WNDRET_BOX_LEFT];
			wnd[WNDRET_BOX_HEIGHT] = wnd[WNDRET_BOX_BOTTOM] - wnd[WNDRET_BOX_TOP];
			if ((flag & WNDFLAG_BOX) != 0)
			{
				apdat_.DrawBox(g, wnd[WNDRET_BOX_LEFT], wnd[WNDRET_BOX_TOP], wnd[WNDRET_BOX_RIGHT], wnd[WNDRET_BOX_BOTTOM]);
			}
			if (pages > 1)
			{
				// The arrows sway outwards with the loop, as the manual's do.
				int sway = loopCounter_ % 20 / 5;
				surface.GameView.AddTouch(g, 1, left + 14 - sway, top + 11, apdat_.resCom_.seb[1], 3, 16);
				surface.GameView.AddTouch(g, 1, right - 17 + sway, top + 11, apdat_.resCom_.seb[1], 1, 18);
			}
			return wnd;
		}
	}
}
