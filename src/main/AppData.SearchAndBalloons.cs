/*
 * Helper methods on the application object cover a range of drawing and lookup tasks. They draw an
 * outlined copy of an image region through two scratch alpha images, rebuild data arrays so each
 * item sits at its own id, and search int, string and human lists linearly. They also draw
 * highlighted command and select rows, turn the saved week and time into hours and day zones, and
 * test a point against a polygon. Speech balloons are drawn in old and new styles, and z-sort rows
 * are collected per list. DrawCommand, DrawSelect and GetEvenlyDivisionArea return shared buffers
 * that the next call overwrites, so callers must copy the values before calling again.
 * ClearZSortObjects resets the counts that InsertGameObject then fills.
 */
using System;
using game;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.graphics;
using kairo.unity.ui;
using kairo.unity.util;


namespace main
{
    /// <summary>
    ///アプリケーションの状態遷移や汎用的なメソッド、変数を限定的に扱うクラス。
    /// </summary>
    public partial class AppData
    {
		// --------------------------------------
		// メソッド
		// --------------------------------------
		
		/**
		 * 縁取りを描画します。
		 */
		public void DrawOutline(Graphics g, int x, int y, Image img, 
								int u, int v, int w, int h, int lineWidth, int color)
		{
			// Both scratch images are the source size grown by lineWidth on every side; for
			// example w 10 and lineWidth 2 give a width of 14.
			Image tmp = Image.CreateImage(w+lineWidth*2, h+lineWidth*2, Image.Format.ALPHA, Image.Filter.NONE);
			Image outline = Image.CreateImage(tmp.GetWidth(), tmp.GetHeight(), Image.Format.ALPHA, Image.Filter.NONE);
			Graphics tmp_g = tmp.GetGraphics();
			Graphics outline_g = outline.GetGraphics();
			
			// 白い線を描画します。
			tmp_g.SetColor(Graphics.GetColorOfRGB(0xff, 0xff, 0xff));
			tmp_g.FillRect(0, 0, tmp.GetWidth(), tmp.GetHeight());
			tmp_g.SetRenderMode(0, 0, 0);
			// The nested loops stamp the source at offsets 0, lineWidth and 2*lineWidth on each
			// axis, which gives eight copies around a ring. The centre offset is skipped because
			// the source itself is drawn there later.
			for (var i=0; i<3; i++) {
				for (var j=0; j<3; j++) {
					if (i == 1 && j == 1) continue;
					tmp_g.DrawImage(img, j*lineWidth, i*lineWidth, u, v, w, h);
				}
			}
			
			// 縁取り用のレイヤを作成します。
			tmp_g.SetRenderMode(0, 0xff, 0);
			// The outline layer is filled with the outline color and then combined with the
			// stamped ring, so the color is kept only where the ring landed.
			outline_g.SetColor(color);
			outline_g.FillRect(0, 0, outline.GetWidth(), outline.GetHeight());
			outline_g.SetRenderMode(2, 0xff, 0xff);
			outline_g.DrawImage(tmp, 0, 0);

			// _X src draw
			outline_g.SetRenderMode(0, 0, 0);
			// The untouched source goes into the centre, offset by lineWidth, on top of the ring.
			outline_g.DrawImage(img, lineWidth, lineWidth, u, v, w, h);

			// original draw
			outline_g.SetRenderMode(0, 0xff, 0);
			// Black becomes transparent so that only the ring and the source show when the result
			// is drawn onto g.
			outline.SetTransparentColor(Graphics.GetColorOfRGB(0x0, 0x0, 0x0));
			outline.SetTransparentEnabled(true);
			// Shifting by -lineWidth puts the source part of the result exactly at x,y, with the
			// outline spilling outward.
			g.DrawImage(outline, x-lineWidth, y-lineWidth);
			// The scratch graphics and images are created on every call, so they are disposed here
			// once the result has been drawn.
			tmp_g.Dispose(false);
			tmp.Dispose();
			outline_g.Dispose(false);
			outline.Dispose();
		}
		
		/// <summary>
		///データリストをIDを元に再構成します。
		/// </summary>
		/// <returns>IDを元に再構成されたデータリスト</returns>
		public data.BaseData[] AdjustDataList(data.BaseData[] list, int id)
		{
            // The largest id_ fixes the result length as maxId+1, so each item can be stored at
            // the index equal to its id. For example, ids {0,3} give length 4, and slots 1 and 2
            // stay null.
            var maxId = 0;
			for (var i=0; i<list.Length; i++) {
                if (maxId < list[i].id_) maxId = list[i].id_;
			}
            maxId += 1;
            // An empty list still yields a length-1 array holding one null slot.
            data.BaseData[] list2 = null;
			// キャラクター
			if (id == 0) {
				// Only ids 0, 1 and 2 choose an element type. Because arrays are covariant, every
				// item must be of that type, or the store below throws ArrayTypeMismatchException.
				list2 = new data.Character[maxId];
			}
			// チップ
			if (id == 1) {
				list2 = new data.ChipModel[maxId];
			}
			// イベント
			if (id == 2) {
				list2 = new data.EventData[maxId];
			}
			// ---
			for (var i=0; i<list.Length; i++) {
				// If two items share an id, the later one overwrites the earlier. A negative id
				// throws IndexOutOfRangeException.
				list2[list[i].id_] = list[i];
			}
			return list2;
		}
		
        /// <summary>
        ///時刻が指定された時間帯に入っているか否かを判定する。
        /// </summary>
        /// <returns>時刻が指定された時間帯に入っているか否か</returns>
        public static bool CheckTimeZone(int time, int start, int end) {
            // When start > end the range wraps past the top of the scale; start is inclusive and
            // end exclusive. For start 20 and end 4, time 22 and time 2 are inside and time 10 is
            // outside. When start == end, the range is empty and the result is false.
            if (start > end) return start <= time || time < end;
            else return start <= time && time < end;
        }

        public void ResourceReDownload() {
        }

        /// <summary>
        ///int配列key を要素数array.lengthだけ参照し、最初に出てきた
        /// </summary>
        /// <param name="key">探索する値</param>
        public static int Search(int[] array, int key) {
            // Returns the index of the first element equal to key, or -1 for a null array.
            if (array == null) return -1;
            for (var i=0; i<array.Length; i++) {
                if (array[i] == key) return i;
            }
            return -1;
        }

        /// <summary>
        ///int配列key を要素数array.lengthだけ参照し、最初に出てきた
        /// </summary>
        /// <param name="key">探索する値</param>
        /// <param name="none">keyが配列に含まれていなかった場合の返り値</param>
        public static int Search(int[] array, int key, int none) {
            // A null array gives -1 here, not the none value; none is returned only when a
            // non-null array lacks key.
            if (array == null) return -1;
            for (var i=0; i<array.Length; i++) {
                if (array[i] == key) return i;
            }
            return none;
        }

        public static int Search(string[] array, string key) {
            if (array == null) return -1;
            for (var i=0; i<array.Length; i++) {
                // Uses string value equality, so a null key finds the first null element.
                if (array[i] == key || array[i] != null && array[i].Equals(key)) return i;
            }
            return -1;
        }

        public static int Search(string[] array, string key, int none) {
            // As with the int overload, a null array returns -1 rather than none.
            if (array == null) return -1;
            for (var i=0; i<array.Length; i++) {
                if (array[i] == key || array[i] != null && array[i].Equals(key)) return i;
            }
            return none;
        }

        public Human SearchHuman(int chara) {
            return SearchHuman(chara, allHumans_);
        }

        /// <summary>
        /// Returns null when no human in the list has the given character index.
        /// </summary>
        public Human SearchHuman(int chara, FastVector humans) {
            int index = SearchHumanIndex(chara, humans);
            if (index == -1) return null;
            else return (Human) humans.elementData[index];
        }

        public int SearchHumanIndex(int chara) {
            return SearchHumanIndex(chara, allHumans_);
        }

		public int SearchHumanIndex(int chara, FastVector humans)
		{
			// Only the first elementCount slots of elementData are live, so the scan stops there.
			// The first human whose characterIndex_ matches wins.
			for (var i=0; i<humans.elementCount; i++) {
				Human human = (Human) humans.elementData[i];
				if (human.characterIndex_ == chara) return i;
			}
			return -1;
		}

        public int[] DrawCommand(
            Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, FormBase form, int frame)
        {
            // Uses COLOR_COMMAND_TEXT as the highlighted text color.
            return DrawCommand(g, str, x, y, anchor, active, margin, cursor, form, frame, COLOR_COMMAND_TEXT);
        }

		public int[] DrawCommand(
            Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, FormBase form, int frame, int selectTextColor)
		{
			// size pads the highlight box: size*2 = 8 is added to the width and 2+size/2 = 4 to
			// the height, with the top raised by 1+size/4 = 2.
			const int size = 4;
			Font font = g.GetFont(null);
			float width = font.StringWidthF(str);float height = font.GetHeight();
			// point holds the top-left corner resolved from anchor, so the string is drawn below
			// with a fixed anchor of 17 instead of the caller's anchor.
			float[] point = Graphics.GetAnchorPositionF(x, y, width, height, anchor);
			int color = g.GetColor();
			// The background is painted only when the row is active and its form is on top.
			if (active && IsTopForm(form)) {
				g.SetColor(COLOR_COMMAND_BG);
				g.FillRect(point[0]-margin-size, point[1]-1-size/4, width+margin*2+size*2, height+2+size/2);
                // A current color of RGB 128,128,128 is kept as it is, so gray text stays gray
                // even on a highlighted row.
                if (color != Graphics.GetColorOfRGB(128, 128, 128)) {
                    color = selectTextColor;
                }
			}
            g.SetColor(color);
			g.DrawString(str, point[0], point[1], 17);
			if (cursor && IsTopForm(form)) {
				// The cursor sprite sits 7 pixels right of the padded text. Its frame is looped
				// with modulo over the max frame of seb[6].
				resCom_.DrawSeb(g, point[0]+width+margin+7, point[1]+6, 6, frame%resCom_.seb[6].GetMaxFrame());
			}
            // The highlight box is written into the shared drawCommand_tmp array, which both
            // DrawCommand overloads reuse. For example, width 40 with margin 3 gives a box width
            // of 40+6+8 = 54.
            drawCommand_tmp[0] = (int) (point[0]-margin-size);
            drawCommand_tmp[1] = (int)(point[1]-1-size/4);
            drawCommand_tmp[2] = (int)(width+margin*2+size*2);
            drawCommand_tmp[3] = (int)height+2+size/2;
			return drawCommand_tmp;
		}
		 
        public int[] DrawCommand(
            Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor, FormBase form, int frame)
		{
			Font font = g.GetFont(null);
			int height = font.GetHeight();
			int xpos = x, ypos = y;
			// Anchor bit 2 moves the text origin to the middle of w and bit 4 moves it to the
			// right edge. Bits 32 and 64 do the same vertically using the font height.
			if ((anchor&2) != 0) xpos += w/2;
			else if ((anchor&4) != 0) xpos += w;
			if ((anchor&32) != 0) ypos += height/2;
			else if ((anchor&64) != 0) ypos += height;			
			int color = g.GetColor();
			// Unlike the auto-sized overload, this one paints the background whenever active is
			// set, without checking IsTopForm. The cursor still requires the form to be on top.
			if (active) {
				g.SetColor(COLOR_COMMAND_BG);
				g.FillRect(x, y-1, w, height+2);
                if (color != Graphics.GetColorOfRGB(128, 128, 128)) {
				    color = COLOR_COMMAND_TEXT;
                }
			}
			g.SetColor(color);
			g.DrawString(str, xpos, ypos, anchor);
			if (cursor && IsTopForm(form)) {
				resCom_.DrawSeb(g, x+w+7, y+6, 6, frame%resCom_.seb[6].GetMaxFrame());
			}
            // The returned box is the fixed-width row itself, shifted up 1 pixel and 2 pixels
            // taller than the font.
            drawCommand_tmp[0] = (int)(x);
            drawCommand_tmp[1] = (int)(y-1);
            drawCommand_tmp[2] = (int)(w);
            drawCommand_tmp[3] = (int)height+2;
			return drawCommand_tmp;
		}
		
        public int[] DrawSelect(
            Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, FormBase form, int frame)
        {
            // Uses COLOR_SELECT_TEXT as the highlighted text color.
            return DrawSelect(g, str, x, y, anchor, active, margin, cursor, form, frame, COLOR_SELECT_TEXT);
        }
        public int[] DrawSelect(
            Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, FormBase form, int frame, int selectTextColor)
        {
            Font font = g.GetFont(null);
            float width = font.StringWidthF(str); float height = font.GetHeight();
            float[] point = Graphics.GetAnchorPositionF(x, y, width, height, anchor);
            int color = g.GetColor();
            if (active && IsTopForm(form)) {
                g.SetColor(COLOR_SELECT_BG);
                // Works like DrawCommand but without the size padding: the box is the text widened
                // by margin on each side and by 1 pixel vertically.
                g.FillRect(point[0] - margin, point[1] - 1, width + margin * 2, height + 2);
                if (color != Graphics.GetColorOfRGB(128, 128, 128)) {
                    color = selectTextColor;
                }
            }
            g.SetColor(color);
            g.DrawString(str, point[0], point[1], 17);
            if (cursor && IsTopForm(form)) {
                resCom_.DrawSeb(g, point[0] + width + margin + 7, point[1] + 6, 6, frame % resCom_.seb[6].GetMaxFrame());
            }
            // The result goes into drawSelect_tmp, which is shared by both DrawSelect overloads
            // and overwritten on the next call.
            drawSelect_tmp[0] = (int) (point[0]-margin);
            drawSelect_tmp[1] = (int)(point[1]-1);
            drawSelect_tmp[2] = (int)(width+margin*2);
            drawSelect_tmp[3] = (int)height+2;
            return drawSelect_tmp;
        }

        public int[] DrawSelect(
            Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor, FormBase form, int frame)
        {
            Font font = g.GetFont(null);
            int height = font.GetHeight();
            int xpos = x, ypos = y;
            if ((anchor & 2) != 0) xpos += w / 2;
            else if ((anchor & 4) != 0) xpos += w;
            if ((anchor & 32) != 0) ypos += height / 2;
            else if ((anchor & 64) != 0) ypos += height;
            int color = g.GetColor();
            // As in the fixed-width DrawCommand, the background here depends only on active and
            // not on the form being on top.
            if (active) {
                g.SetColor(COLOR_SELECT_BG);
                g.FillRect(x, y - 1, w, height + 2);
                if (color != Graphics.GetColorOfRGB(128, 128, 128)) {
                    color = COLOR_SELECT_TEXT;
                }
            }
            g.SetColor(color);
            g.DrawString(str, xpos, ypos, anchor);
            if (cursor && IsTopForm(form)) {
                resCom_.DrawSeb(g, x + w + 7, y + 6, 6, frame % resCom_.seb[6].GetMaxFrame());
            }
            drawSelect_tmp[0] = x;
            drawSelect_tmp[1] = y - 1;
            drawSelect_tmp[2] = w;
            drawSelect_tmp[3] = (int)height + 2;
            return drawSelect_tmp;
        }

        public int GetMainBGM() {
            // Returns the constant 1 whatever the state.
            int bgm = 1;
            return bgm;
        }

        public void AddReport(int type, int index, int add)
        {
            // The same amount is added at [type][index] in every entry of recordReports_.
            for (int i=0; i<recordReports_.Length; i++) {
                recordReports_[i][type][index] += add;
            }
        }

        public static void Gc()
        {
            // NOP
        }

        public static void Sort(int[] list)
        {
            // Ascending in-place bubble sort: each outer pass carries the smallest remaining value
            // down to index i. Empty and one-element arrays are left unchanged.
            for (int i=0; i<list.Length-1; i++) {
                for (int j=list.Length-1; j>i; j--) {
                    if (list[j-1] > list[j]) {
                        int tmp = list[j];
                        list[j] = list[j-1];
                        list[j-1] = tmp;
                    }
                }
            }
        }

        
        public int GetTime()
        {
            // save_.ints[3] supplies the week and save_.ints[4] the time counter.
            return GetTime(save_.ints[3], save_.ints[4]);
        }

        public int GetHour()
        {
            return GetTime() / TIME_HOUR;
        }
        
        public int GetTime(int week, int time)
        {
            int currentTime = 0;
            // Each week step adds 6*TIME_HOUR, and week%4 repeats this every 4 weeks. The raw time
            // counts in quarters, so it is divided by 4. For example, week 5 and time 40 give
            // 6*TIME_HOUR + 10.
            currentTime += week%4 * 6*AppData.TIME_HOUR;
            currentTime += time/4;
            return currentTime;
        }



        public int GetTimezone()
        {
            return GetTimezone(GetTime());
        }
        public int GetTimezone(int time)
        {
            // The hour is not wrapped by 24. Hours 9 to 16 give zone 0, hour 20 and above or hour
            // 4 and below give zone 2, and all other hours (5 to 8 and 17 to 19) give zone 1.
            int hour = time / AppData.TIME_HOUR;
            if (9 <= hour && hour <= 16) {
                return 0;
            }
            else if (20 <= hour || hour <= 4) {
                return 2;
            }
            return 1;
        }

        public bool CheckNight()
        {
            // Night means zone 2, the same as the overload that takes a time.
            return GetTimezone(GetTime()) == 2;
        }

        public bool CheckNight(int time)
        {
            return GetTimezone(time) == 2;
        }
        public bool CheckLamp()
        {
            //昼になったら篝火を消してください。
            int hour = GetTime() / AppData.TIME_HOUR;
            // The lamp span (hour 19 and above, or hour 5 and below) is one hour wider on each
            // side than the night zone.
            if (19 <= hour || hour <= 5) {
                return true;
            }
            return false;
        }

        internal bool CheckPointInPolygon(int x, int y, int[][] aPoint)
        {
            // Counts signed crossings of a ray from the point toward increasing x: an edge adds +1
            // or -1 by its vertical direction. A nonzero total means inside, so self-overlapping
            // polygons follow the winding rule. aPoint must hold at least one vertex.
            int nCross = 0;
            int[] aPoint1 = aPoint[0];
            bool a1x = x <= aPoint1[0];
            bool a1y = y <= aPoint1[1];
            // Running to Length with i % Length closes the polygon with the edge from the last
            // vertex back to the first.
            for (int i = 1; i < aPoint.Length+1; i++) {
                int[] aPoint2 = aPoint[i % aPoint.Length];

                bool a2x = x <= aPoint2[0];
                bool a2y = y <= aPoint2[1];

                // CheckNum_yが異なっているかどうかチェック
                // CheckNum_xが異なっているかどうかチェック
                if (a1y != a2y) {
                    // When both endpoints lie on the same side in x, the edge crosses the ray only
                    // if both are at or right of the point. No intersection has to be computed
                    // then.
                    if (a1x == a2x) {
                        // 座標が右にあるなら数える
                        if (a1x) nCross += a1y ? -1 : +1;
                        // CheckNum_xが違う場合は内外判定
                    }
                    else if (x <= aPoint1[0] + (aPoint2[0] - aPoint1[0]) * (y - aPoint1[1]) / (aPoint2[1] - aPoint1[1])) {
                        // 座標が左にあるなら数える
                        nCross += a1y ? -1 : +1;
                    }
                }

                // 過去の参照情報を更新。
                aPoint1 = aPoint2;
                a1x = a2x;
                a1y = a2y;
            }

            return (0 != nCross);
        }

        public void DrawFukidashiWindow(Graphics g, int x, int y, int width)
        {
            int size = width;
            // The width is rounded up to even and padded by 4; for example, 37 becomes 38 and then
            // 42. The caps are drawn at x-size/2 and x+size/2.
            size += size % 2;
            size += 4;
            resCom_.DrawSeb(g, x-size/2, y, 8, 0);
            resCom_.DrawSeb(g, x+size/2, y, 8, 1);
            int[] spr = resCom_.seb[8].GetSprite(2, 0);
            // The middle sprite is tiled across size in steps of its width spr[4]. The last tile
            // is clipped to the remaining width so it does not overrun the right cap.
            for (int i=0; i<size; i+=spr[4]) {
                int sprw = spr[4];
                if (i+sprw > size) {
                    sprw = size-i;
                }
                // Sprite entries are used as image index (1), source u and v (2 and 3), height (5)
                // and draw offset (6 and 7).
                g.DrawImage(resCom_.img[spr[1]], 
                        x-size/2+i+spr[6], y+spr[7], 
                        spr[2], spr[3], 
                        sprw, spr[5]);
            }
            // Frame 3 of seb[8] is drawn last, at the centre x.
            resCom_.DrawSeb(g, x, y, 8, 3);
        }

        public int GetFukidashiY(int y, int fukidashiId, int time)
        {
            // An id outside FUKIDASHITEXT leaves y unchanged.
            if (fukidashiId >= FUKIDASHITEXT.Length) {
                return y;
            }

            int type = FUKIDASHIPARAM[fukidashiId][0];

            int ypos = y;
            // 揺れる
            if (type == 1) {
                // 最初の1秒は表示
                if (time < 16) {
                    // (time/4)%2 switches between 0 and 1 every 4 ticks, raising the balloon 1
                    // pixel on odd steps; for example, time 5 gives y-1. From time 16 on, y stays
                    // put.
                    ypos = y - time/4 % 2;
                }
            }
            // ゆっくり動く
            else if (type == 2) {
                // Type 2 subtracts the easing value and type 3 adds it, so the two move in
                // opposite directions.
                ypos = y - Graph.Easing(0, 3, 3, time, 0);
            }
            // 上下に動く
            else if (type == 3) {
                ypos = y + Graph.Easing(0, 3, 3, time, 0);
            }
            // 激しく動く
            else if (type == 4) {
                // Like type 1 but with no time limit, so the 1-pixel bob continues.
                ypos = y - time/4 % 2;
            }

            return ypos;
        }

        public void DrawFukidashi(Graphics g, int x, int y, int fukidashiId, int time)
        {
            // Id 52 is skipped under English. The text comes from fukidashi, so that array needs
            // at least FUKIDASHITEXT.Length entries.
            if (fukidashiId >= FUKIDASHITEXT.Length || fukidashiId == 52 && Language.English()) {
                return;
            }
            var resCom = resCom_;


            // A missing translation falls back to the empty string, and the text is trimmed before
            // the balloon is built.
            Balloon balloon = new Balloon(Language.LT(fukidashi[fukidashiId], string.Empty).Trim(), -15972869);

            if (fukidashiId == 0) {
                // Ids 0 and 1 add frame 0 or frame 1 of seb[34] as an icon space in the balloon.
                balloon.SetSpace(null, 0, resCom.seb[34], 0, 0, 0, null);
            }
            if (fukidashiId == 1) {
                balloon.SetSpace(null, 0, resCom.seb[34], 1, 0, 0, null);
            }

            balloon.Draw(g, x, y);
        }

        public void DrawFukidashi_(Graphics g, int x, int y, int fukidashiId, int time, int val)
        {
            // This variant skips id 52 under any non-Japanese language, not just English.
            if (fukidashiId >= FUKIDASHITEXT.Length || fukidashiId == 52 && !Language.Japanese()) {
                return;
            }
            var resCom = resCom_;


            Balloon balloon = new Balloon(Language.LT(fukidashi[fukidashiId], string.Empty).Trim(), -15972869);

            if (fukidashiId == 0) {
                balloon.SetSpace(null, 0, resCom.seb[34], 0, 0, 0, null);
            }
            if (fukidashiId == 1) {
                balloon.SetSpace(null, 0, resCom.seb[34], 1, 0, 0, null);
            }

            // Counts the decimal digits of val, with 0 counted as one digit; for example, 345
            // gives floor(2.54)+1 = 3. The sign is ignored, so -42 counts 2 digits and reserves
            // 7+16 = 23 pixels.
            int ketasu = val == 0 ? 1 : (int)Math.Log10(Math.Abs(val)) + 1;
            balloon.SetSpace(7 + 8*ketasu, 0, 0, 0, delegate(Graphics gra, float fy, RectangleF left, RectangleF right){
                // The number is drawn 5 pixels left of the left edge of the reserved space, at y
                // -17 relative to the balloon, using the captured val.
                int x2 = (int)left.left - 5;
                int y2 = -17;
                int val2 = val;
                apdat_.DrawNumImage(gra, 26, ";", val2, string.Empty, x2, y2);
            });

            balloon.Draw(g, x, y);
        }

        public void OldDrawFukidashi(
            Graphics g, int x, int y, int fukidashiId, int time)
        {
            // 範囲外のIDだったら、表示しない。
            if (fukidashiId >= FUKIDASHITEXT.Length) return;

            // 符表示のY座標を揺らす。
            int ypos = GetFukidashiY(y, fukidashiId, time);

            // 文が設定されていない場合は符を表示して、抜ける。
            string str = FUKIDASHITEXT[fukidashiId];
            // An id with no text draws only its symbol, frame id of seb[9], at the bobbing height.
            if (str == null) {
                resCom_.DrawSeb(g, x, ypos, 9, fukidashiId);
                return;
            }
            
            // テキストの横幅を取得
            Font font = g.GetFont(null);
            // The text width sizes the window and places the icons for ids 0 and 1.
            float fukidashiSrcW = font.StringWidthF(str);

            // 符ウィンドウを描画する。
            DrawFukidashiWindow(g, x, ypos, (int)fukidashiSrcW);

            // 影
            g.SetColor(Graphics.GetColorOfRGB(172, 172, 172));
            // The gray copy sits 1 pixel below the colored text and acts as a shadow.
            g.DrawString(FUKIDASHITEXT[fukidashiId], x, ypos-15+1, 2);

            // 本文
            if (FUKIDASHIPARAM[fukidashiId][1] == 1) {
                g.SetColor(Graphics.GetColorOfRGB(225, 55, 75));
            }
            else {
                g.SetColor(Graphics.GetColorOfRGB(12, 69, 251));
            }
            g.DrawString(FUKIDASHITEXT[fukidashiId], x, ypos-15, 2);

            // エネルキーの場合は、雷マークを寄り添わせます。
            if (fukidashiId == 0) {
                // The icon is placed by half the text width from x, with a different offset for
                // each of the two frames.
                resCom_.DrawSeb(g, x+fukidashiSrcW/2-10, ypos-15-1, 34, 0);
            }
            if (fukidashiId == 1) {
                resCom_.DrawSeb(g, x+fukidashiSrcW/2-18, ypos-15-1, 34, 1);
            }
        }

        public bool CheckFukidashiPriority(int src, int dest)
        {
            // GetFukidashiPriority returns -1 for -1 and 0 for every other id. So src wins unless
            // src is -1 and dest is not: src 5 with dest -1 is true, src -1 with dest 3 is false,
            // and both -1 is true.
            int destValue = GetFukidashiPriority(dest);
            int srcValue = GetFukidashiPriority(src);
            return srcValue >= destValue;
        }

        public int GetFukidashiPriority(int fukidashi)
        {
            if (fukidashi == -1) {
                return -1;
            }
            return 0;
        }
        
		public int[] GetEvenlyDivisionArea(int left, int right, int padding, int index, int max)
		{
			// With one slot the whole span is returned, padding ignored.
			if (max == 1) {
				getEvenlyDivisionArea_tmp_[0] = left;
				getEvenlyDivisionArea_tmp_[1] = right;
				return getEvenlyDivisionArea_tmp_;
			}
			// Each slot width is the span minus the paddings, split evenly with truncation. For
			// left 0, right 100, padding 10 and max 3, w = 26, so index 1 gives [36, 62]. Any
			// leftover pixels stay at the right end. The returned array is shared between calls.
			int w = ((right-left) - padding*(max-1))/max;
			getEvenlyDivisionArea_tmp_[0] = left + index*(w + padding);
			getEvenlyDivisionArea_tmp_[1] = left + index*(w + padding) + w;
			return getEvenlyDivisionArea_tmp_;
		}

        /// <summary>
        /// Matches on id_, whereas SearchHuman matches on characterIndex_.
        /// </summary>
        public Human SearchHumanId(int id)
        {
            var humans = allHumans_;
            for (int i = 0; i < humans.elementCount; i++) {
                Human human = (Human)humans.elementData[i];
                if (human.id_ == id) return human;
            }
            return null;
        }
        
        public void BubbleSort(int[] list)
        {
            // Same pass structure as Sort, but the comparison is reversed, so the order is
            // descending.
            for (int i=0; i<list.Length-1; i++) {
                for (int j=list.Length-1; j>i; j--) {
                    if (list[j-1] < list[j]) {
                        int tmp = list[j];
                        list[j] = list[j-1];
                        list[j-1] = tmp;
                    }
                }
            }
        }

        public void ClearZSortObjects()
        {
            // Only the counts of the four lists are reset. The row arrays are kept and overwritten
            // by later inserts.
            for (int i = 0; i < 4; i++) {
                gameObjectSize_[i] = 0;
            }
        }
        
        public void ClearZSortObjects(int listId)
        {
            gameObjectSize_[listId] = 0;
        }

        public void InsertGameObject(
            int zlist, int type, int id, int depth, int seb, int frame, int x, int y, 
            int flag, int layer, int alpha)
        {
            int[][] list = gameObjects_[zlist];
            int size = gameObjectSize_[zlist];
            // A full list grows by 100 rows, and each new row is a fresh 10-int array. Existing
            // rows are reused, so every row below size must already be a 10-element array.
            if (list.Length <= size) {
                int[][] list2 = new int[list.Length+100][];
                for (int i=0; i<list.Length; i++) {
                    list2[i] = list[i];
                }
                for (int i=list.Length; i<list2.Length; i++) {
                    list2[i] = new int[10];
                }
                gameObjects_[zlist] = list = list2;
            }
            // Row layout: 0 type, 1 id, 2 depth, 3 seb, 4 frame, 5 x, 6 y, 7 flag, 8 layer, 9
            // alpha.
            int[] obj = list[size];
            obj[0] = type;
            obj[1] = id;
            obj[2] = depth;
            obj[3] = seb;
            obj[4] = frame;
            obj[5] = x;
            obj[6] = y;
            obj[7] = flag;
            obj[8] = layer;
            obj[9] = alpha;

            // Only the count advances; the row itself was filled in place.
            gameObjectSize_[zlist]++;
        }

        public void DrawZSortObjects(Graphics g, int zlist)
        {
            // Forwards to the three-argument overload with -1 as the last argument.
            DrawZSortObjects(g, zlist, -1);
        }
    }
}
