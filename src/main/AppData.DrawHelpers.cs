/*
 * Gathers AppData's shared helpers: squad talk power and tech-development scoring, array utilities
 * and parsing, length-prefixed byte serialization of flag and int arrays, drawing of windows,
 * boxes, Seb sprites and scrollbars, clamps, the shared random generator, and isometric coordinate
 * maps. Several methods return a scratch array field rather than a new array. The caller must read
 * or copy that result before calling the same method again, because the next call overwrites it.
 * The Seb drawing methods read each sprite record as an int array: the image index is at 1, the
 * source origin at 2 and 3, the size at 4 and 5, and the screen offset at 6 and 7.
 */
using java.io;
using java.lang;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using System;

namespace main
{
    public partial class AppData
    {
        /// <summary>
        /// Sorts the listed characters by status_[3], highest first, then sums that stat with
        /// weights of 100% for the best, 50% for the second and 25% for each one after. For values
        /// 80, 60, 40 and 20 the sum is 80 + 30 + 10 + 5 = 125. An empty list gives 0.
        /// </summary>
        public int GetTalkPower(FastVector list)
        {
            // The scratch array getTalkPower_tmp is reused, so it must hold at least
            // list.elementCount entries. Each list element is a boxed index into characters_.
            data.Character[] staves = getTalkPower_tmp;
            for (int i = 0; i < list.elementCount; i++)
            {
                staves[i] = characters_[((JInteger)list.elementData[i]).IntValue()];
            }
            int count = list.elementCount;
            // This is a bubble sort. Each pass moves the largest remaining value forward to slot
            // j. Because the swap uses a strict < test, equal values keep their list order.
            for (int j = 0; j < count - 1; j++)
            {
                for (int m = count - 1; m > j; m--)
                {
                    if (staves[m - 1].status_[3] < staves[m].status_[3])
                    {
                        data.Character character = staves[m];
                        staves[m] = staves[m - 1];
                        staves[m - 1] = character;
                    }
                }
            }
            int power = 0;
            for (int k = 0; k < count; k++)
            {
                int weight;
                switch (k)
                {
                    case 0:
                        weight = 100;
                        break;
                    case 1:
                        weight = 50;
                        break;
                    default:
                        weight = 25;
                        break;
                }
                // Each term is truncated on its own before it is added. For example, 45 * 50 / 100
                // adds 22, not 22.5.
                power += staves[k].status_[3] * weight / 100;
            }
            return power;
        }

        /// <summary>
        /// Returns the shared getDevelopRatio_tmp as two eased values plus the index of the
        /// DEVELOP_PARAM row that was chosen. GetDevelopRank and GetDevelopComment both use this
        /// index.
        /// </summary>
        public int[] GetDevelopRatio(int developRank, int tech)
        {
            // Score starts at -100 per rank level, counting from rank 0. Each DEVBASE band that
            // tech fully passes adds 100. The band tech stops inside adds a linear share of 100.
            // If DEVBASE were {10, 30}, rank 0 with tech 20 would go -100, then +100 for 0..10,
            // then (20-10)*100/20 = 50, ending at 50.
            int score = -100 * (developRank + 1);
            for (int i = -1; i < DEVBASE.Length - 1; i++)
            {
                int low = 0;
                int high = DEVBASE[i + 1];
                // The first band runs from 0 up to DEVBASE[0]. Every later band runs from the
                // previous threshold to the next one.
                if (i != -1)
                {
                    low = DEVBASE[i];
                }
                if (tech < high)
                {
                    score += (tech - low) * 100 / (high - low);
                    break;
                }
                score += 100;
            }
            int[] ratio = getDevelopRatio_tmp;
            // Picks the first row whose upper bound row[1] is above the score. The score is then
            // rebased to row[0]. The pairs row[2]→row[4] and row[3]→row[5] are passed to
            // Graph.Easing over the row span row[1]-row[0].
            for (int j = 0; j < DEVELOP_PARAM.Length; j++)
            {
                int[] row = DEVELOP_PARAM[j];
                if (score < row[1])
                {
                    score -= row[0];
                    ratio[0] = Graph.Easing(row[2], row[4], row[1] - row[0], score, 0);
                    ratio[1] = Graph.Easing(row[3], row[5], row[1] - row[0], score, 0);
                    ratio[2] = j;
                    return ratio;
                }
            }
            // When the score is at or beyond every row's bound, the last row's end values are
            // returned unchanged, along with its index.
            int last = DEVELOP_PARAM.Length - 1;
            ratio[0] = DEVELOP_PARAM[last][4];
            ratio[1] = DEVELOP_PARAM[last][5];
            ratio[2] = last;
            return getDevelopRatio_tmp;
        }

        public int GetDevelopRank(int developRank, int tech)
        {
            int[] developRatio = GetDevelopRatio(developRank, tech);
            return developRatio[2];
        }

        public string GetDevelopComment(int developRank, int tech)
        {
            int[] developRatio = GetDevelopRatio(developRank, tech);
            return DEVELOP_COMMENT[developRatio[2]];
        }

        /// <summary>
        /// Returns the index of the smallest value, or -1 for an empty array. The strict comparison
        /// keeps the first of equal values, so {4, 2, 2} gives 1.
        /// </summary>
        public static int GetMinIndex(int[] list)
        {
            int num = -1;
            for (int i = 0; i < list.Length; i++)
            {
                if (num == -1 || list[num] > list[i])
                {
                    num = i;
                }
            }
            return num;
        }

        /// <summary>
        /// Same scan as GetMinIndex, but for the largest value. Ties keep the earliest index, and
        /// an empty array gives -1.
        /// </summary>
        public static int GetMaxIndex(int[] list)
        {
            int num = -1;
            for (int i = 0; i < list.Length; i++)
            {
                if (num == -1 || list[num] < list[i])
                {
                    num = i;
                }
            }
            return num;
        }

        /// <summary>
        /// Compares magnitudes, so {-5, 3, -3} gives index 1, the first of the two values whose
        /// magnitude is 3. An empty array gives -1.
        /// </summary>
        public static int GetMinAbsIndex(int[] list)
        {
            int num = -1;
            for (int i = 0; i < list.Length; i++)
            {
                if (num == -1 || JMath.Abs(list[num]) > JMath.Abs(list[i]))
                {
                    num = i;
                }
            }
            return num;
        }

        /// <summary>
        /// Largest magnitude, first index on ties. For example {2, -7, 7} gives 1. An empty array
        /// gives -1.
        /// </summary>
        public static int GetMaxAbsIndex(int[] list)
        {
            int num = -1;
            for (int i = 0; i < list.Length; i++)
            {
                if (num == -1 || JMath.Abs(list[num]) < JMath.Abs(list[i]))
                {
                    num = i;
                }
            }
            return num;
        }

        /// <summary>
        /// Copies all of list to the front of a new zero-filled array. The copy needs newLength to
        /// be at least list.Length to fit.
        /// </summary>
        public static int[] ExpandArray(int[] list, int newLength)
        {
            int[] array = new int[newLength];
            JSystem.Arraycopy(list, 0, array, 0, list.Length);
            return array;
        }

        /// <summary>
        /// Parses comma-separated integers. For example "3,10,-2" gives {3, 10, -2}.
        /// </summary>
        public static int[] GetIntArray(string src)
        {
            string[] parts = StringUtil.Split(src, ",");
            int[] result = new int[parts.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = JInteger.ParseInt(parts[i]);
            }
            return result;
        }

        /// <summary>
        /// Splits on "&amp;" and then on ",". For example "1,2&amp;3" gives {{1, 2}, {3}}.
        /// </summary>
        public static int[][] GetInt2Array(string src)
        {
            string[] parts = StringUtil.Split(src, "&");
            int[][] result = new int[parts.Length][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = GetIntArray(parts[i]);
            }
            return result;
        }

        /// <summary>
        /// The outermost separator is "@". For example "1,2&amp;3@4" gives {{{1, 2}, {3}}, {{4}}}.
        /// </summary>
        public static int[][][] GetInt3Array(string src)
        {
            string[] parts = StringUtil.Split(src, "@");
            int[][][] result = new int[parts.Length][][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = GetInt2Array(parts[i]);
            }
            return result;
        }

        /// <summary>
        /// Writes the count with StreamUtil.WriteInt, then one byte per flag: 1 for true and 0 for
        /// false. SbyteArrayToBoolean reads this same layout back.
        /// </summary>
        public byte[] BooleanToByteArray(bool[] bools)
        {
            ByteArrayOutputStream byteArrayOutputStream = new ByteArrayOutputStream();
            StreamUtil.WriteInt(byteArrayOutputStream, bools.Length);
            for (int i = 0; i < bools.Length; i++)
            {
                StreamUtil.WriteByte(byteArrayOutputStream, (bools[i] ? ((sbyte)1) : ((sbyte)0)));
            }
            byte[] result = byteArrayOutputStream.ToByteArray();
            byteArrayOutputStream.Close();
            return result;
        }

        public bool[] SbyteArrayToBoolean(byte[] src)
        {
            return SbyteArrayToBoolean(src, -1);
        }

        /// <summary>
        /// A size of -1 sizes the result by the stored count. Any other size fixes the result
        /// length. Only the first min(count, size) flags are read and any remaining slots stay
        /// false. Any stored byte other than 1 reads as false.
        /// </summary>
        public bool[] SbyteArrayToBoolean(byte[] src, int size)
        {
            ByteArrayInputStream byteArrayInputStream = new ByteArrayInputStream(src);
            int num = StreamUtil.ReadInt(byteArrayInputStream);
            if (size == -1)
            {
                size = num;
            }
            bool[] array = new bool[size];
            for (int i = 0; i < num && i < array.Length; i++)
            {
                array[i] = StreamUtil.ReadByte(byteArrayInputStream) == 1;
            }
            byteArrayInputStream.Close();
            return array;
        }

        /// <summary>
        /// Writes the element count followed by each value using StreamUtil.WriteInt.
        /// SbyteArrayToInt reads this format.
        /// </summary>
        public byte[] IntToByteArray(int[] ints)
        {
            ByteArrayOutputStream byteArrayOutputStream = new ByteArrayOutputStream();
            StreamUtil.WriteInt(byteArrayOutputStream, ints.Length);
            for (int i = 0; i < ints.Length; i++)
            {
                StreamUtil.WriteInt(byteArrayOutputStream, ints[i]);
            }
            byte[] result = byteArrayOutputStream.ToByteArray();
            byteArrayOutputStream.Close();
            return result;
        }

        public int[] SbyteArrayToInt(byte[] src)
        {
            return SbyteArrayToInt(src, -1);
        }

        /// <summary>
        /// Works like the flag reader: -1 takes the stored count. A larger size leaves trailing
        /// zeros, and a smaller one truncates the values that are read.
        /// </summary>
        public int[] SbyteArrayToInt(byte[] src, int size)
        {
            ByteArrayInputStream byteArrayInputStream = new ByteArrayInputStream(src);
            int num = StreamUtil.ReadInt(byteArrayInputStream);
            if (size == -1)
            {
                size = num;
            }
            int[] array = new int[size];
            for (int i = 0; i < num && i < array.Length; i++)
            {
                array[i] = StreamUtil.ReadInt(byteArrayInputStream);
            }
            byteArrayInputStream.Close();
            return array;
        }

        /// <summary>
        /// Unboxes the first elementCount entries. Each entry must be a JInteger, or the cast
        /// fails.
        /// </summary>
        public int[] IntegerFastVectorToIntAry(FastVector ary)
        {
            int[] array = new int[ary.elementCount];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = ((JInteger)ary.elementData[i]).IntValue();
            }
            return array;
        }

        /// <summary>
        /// Assumes 20 frames per second, so 30 frames give 1000*30/20 = 1500 ms.
        /// </summary>
        public int FrameToMilliSecond(int frame)
        {
            return 1000 * frame / 20;
        }

        public void DrawWindow(Graphics g, int width, int height, int top, string title)
        {
            DrawWindow(g, width, height, top, title, 120);
        }

        /// <summary>
        /// The title is first mapped through the soft-label table. Then the text before its last
        /// space is translated on its own, and the final word is kept with its leading space. The
        /// window is centered on a 240 by 240 area and shifted down by top. center is the x
        /// position given to DrawString for the title.
        /// </summary>
        public void DrawWindow(Graphics g, int width, int height, int top, string title, int center)
        {
            title = Language.TranslateSoftLabel(title);
            int lastSpace = title.LastIndexOf(' ');
            if (lastSpace != -1)
            {
                string front = title.Substring(0, lastSpace);
                string translated = Language.TranslateText(front, true);
                if (front != translated)
                {
                    title = translated + title.Substring(lastSpace);
                }
            }
            // Example: width 200, height 100 and top 0 give winX 20 and winY 70. After the 4-pixel
            // grow and lift, height is 104 and winY is 66. The body then starts at 86 with height
            // 84.
            int screenW = 240;
            int screenH = 240;
            int winX = (screenW - width) / 2;
            int winY = (screenH - height) / 2 + top;
            height += 4;
            winY -= 4;
            if (width <= 0 || height <= 0)
            {
                return;
            }
            g.SetColor(Graphics.GetColorOfRGB(23, 19, 15));
            // The dark title bar is 22 pixels tall and one pixel wider on each side. The bar
            // sprite seb[33] is drawn at full scale, with maxWidth set to the window width so it
            // spans the window.
            g.FillRect(winX - 1, winY - 2, width + 2, 22f);
            DrawSeb(g, winX, winY - 2, resCom_.seb[33], resCom_.img, 0, 1000, 1000, width, -1);
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawString(title, center, winY + 5, 2);
            // The body begins 20 pixels below the bar top. If the height is used up by the bar,
            // only the bar is drawn.
            winY += 20;
            height -= 20;
            if (height <= 0)
            {
                return;
            }
            g.SetColor(Graphics.GetColorOfRGB(51, 51, 51));
            g.DrawRect(winX - 1, winY, width + 1, height);
            g.SetColor(Graphics.GetColorOfRGB(249, 249, 249));
            g.FillRect(winX, winY, width, height);
            g.SetColor(Graphics.GetColorOfRGB(190, 202, 225));
            // The two inner highlight borders are drawn only when their sizes stay positive, so
            // very thin windows skip them.
            if (width - 1 > 0 && height - 1 > 0)
            {
                g.DrawRect(winX, winY, width - 1, height - 1);
            }
            g.SetColor(Graphics.GetColorOfRGB(227, 236, 255));
            if (width - 2 - 1 > 0 && height - 2 - 1 > 0)
            {
                g.DrawRect(winX + 1, winY + 1, width - 2 - 1, height - 2 - 1);
            }
        }

        public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2)
        {
            DrawBox(g, BoxX1, BoxY1, BoxX2, BoxY2, 0);
        }

        /// <summary>
        /// Draws a filled panel between two corner points with four nested one-pixel borders. It
        /// then draws corner frames head to head+3 of seb[36] at the top-left, top-right,
        /// bottom-right and bottom-left corners, in that order. Boxes whose width or height is 6
        /// pixels or less are skipped.
        /// </summary>
        public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2, int head)
        {
            int w = BoxX2 - BoxX1;
            int h = BoxY2 - BoxY1;
            if (w - 6 <= 0 || h - 6 <= 0)
            {
                return;
            }
            g.SetColor(Graphics.GetColorOfRGB(252, 249, 236));
            g.FillRect(BoxX1, BoxY1, w, h);
            g.SetColor(Graphics.GetColorOfRGB(247, 221, 177));
            g.DrawRect2(BoxX1, BoxY1, w, h);
            g.DrawRect2(BoxX1 + 1, BoxY1 + 1, w - 2, h - 2);
            g.SetColor(Graphics.GetColorOfRGB(249, 242, 215));
            g.DrawRect2(BoxX1 + 2, BoxY1 + 2, w - 4, h - 4);
            g.DrawRect2(BoxX1 + 3, BoxY1 + 3, w - 6, h - 6);
            resCom_.seb[36].DrawFrame(g, BoxX1, BoxY1, resCom_.img, head);
            resCom_.seb[36].DrawFrame(g, BoxX2, BoxY1, resCom_.img, head + 1);
            resCom_.seb[36].DrawFrame(g, BoxX2, BoxY2, resCom_.img, head + 2);
            resCom_.seb[36].DrawFrame(g, BoxX1, BoxY2, resCom_.img, head + 3);
        }

        /// <summary>
        /// Fills the full rounded rectangle in the second color, then fills an area one pixel
        /// smaller on every side in the first color. This leaves a one-pixel outline in r1, g1, b1.
        /// </summary>
        public void DrawFillArcRect(Graphics g, int x, int y, int w, int h, int r, int r0, int g0, int b0, int r1, int g1, int b1)
        {
            g.SetColor(Graphics.GetColorOfRGB(r1, g1, b1));
            g.FillRoundRect(x, y, w, h, r);
            g.SetColor(Graphics.GetColorOfRGB(r0, g0, b0));
            g.FillRoundRect(x + 1, y + 1, w - 2, h - 2, r);
        }

        /// <summary>
        /// colors holds RGB triples. Row 0 is the outer outline, row 2 the top and left inner edge,
        /// row 3 the bottom and right inner edge, and row 1 the fill, which is inset 2 pixels.
        /// </summary>
        public void Draw3DBox(Graphics g, int offset_x, int offset_y, int width, int height, int[][] colors)
        {
            int outerX = offset_x;
            int outerY = offset_y;
            int outerW = width;
            int outerH = height;
            g.SetColor(Graphics.GetColorOfRGB(colors[0][0], colors[0][1], colors[0][2]));
            g.DrawRect(outerX, outerY, outerW - 1, outerH - 1);
            int edgeX = offset_x + 1;
            int edgeY = offset_y + 1;
            int edgeW = width - 2;
            int edgeH = height - 2;
            g.SetColor(Graphics.GetColorOfRGB(colors[2][0], colors[2][1], colors[2][2]));
            g.DrawLine(edgeX, edgeY, edgeX + edgeW - 1, edgeY, 1f);
            g.DrawLine(edgeX, edgeY + 1, edgeX, edgeY + edgeH - 2, 1f);
            g.SetColor(Graphics.GetColorOfRGB(colors[3][0], colors[3][1], colors[3][2]));
            g.DrawLine(edgeX, edgeY + edgeH - 1, edgeX + edgeW - 1, edgeY + edgeH - 1, 1f);
            g.DrawLine(edgeX + edgeW - 1, edgeY + 1, edgeX + edgeW - 1, edgeY + edgeH - 2, 1f);
            int fillX = offset_x + 2;
            int fillY = offset_y + 2;
            int fillW = width - 4;
            int fillH = height - 4;
            g.SetColor(Graphics.GetColorOfRGB(colors[1][0], colors[1][1], colors[1][2]));
            g.FillRect(fillX, fillY, fillW, fillH);
        }

        public bool IsTopForm(FormBase formBase)
        {
            form.FormManager instance = form.FormManager.GetInstance();
            // Compares references, so it is true only for the very instance that FormManager
            // reports as its top form.
            return (object)formBase == instance.GetTopForm();
        }

        public int[] DrawSeb(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, int w1000, int h1000)
        {
            return DrawSeb(g, x, y, seb, imgs, frame, w1000, h1000, -1, -1);
        }

        /// <summary>
        /// Draws every sprite of a frame scaled by w1000 and h1000, given in thousandths and
        /// clamped to 0..1000. It returns the shared drawSeb_tmp as {x, y, w, h}. With g null
        /// nothing is drawn, but the rectangle is still measured. A maxWidth or maxHeight of -1
        /// uses each sprite's own size.
        /// </summary>
        public int[] DrawSeb(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, int w1000, int h1000, int maxWidth, int maxHeight)
        {
            drawSeb_tmp[0] = x;
            drawSeb_tmp[1] = y;
            drawSeb_tmp[2] = 0;
            drawSeb_tmp[3] = 0;
            w1000 = Clamp(w1000, 0, 1000);
            h1000 = Clamp(h1000, 0, 1000);
            // With a zero scale the method returns at once. The result then reports the origin
            // with zero size and nothing is drawn.
            if (w1000 <= 0 || h1000 <= 0)
            {
                return drawSeb_tmp;
            }
            int drawn = 0;
            foreach (int[] sprite in seb.GetSprites(frame))
            {
                // Sprites with a negative image index are skipped entirely and do not count toward
                // the bounds.
                if (sprite[1] < 0)
                {
                    continue;
                }
                int srcW = maxWidth;
                int srcH = maxHeight;
                if (srcW == -1)
                {
                    srcW = sprite[4];
                }
                if (srcH == -1)
                {
                    srcH = sprite[5];
                }
                Image image = imgs[sprite[1]];
                // Scaling is done on size minus one and adds the pixel back afterwards. A
                // 100-pixel source at 500 gives 99*500/1000 + 1 = 50, and at 1000 it gives the
                // full 100.
                int drawW = (srcW - 1) * w1000 / 1000;
                int drawH = (srcH - 1) * h1000 / 1000;
                if (w1000 > 0)
                {
                    drawW++;
                }
                if (h1000 > 0)
                {
                    drawH++;
                }
                if (g != null)
                {
                    // When the requested size exceeds the sprite's source, the source region
                    // clamped to the sprite is stretched over it. Otherwise the source is cropped
                    // to drawW by drawH from its origin, which shows a partial image instead of a
                    // shrunk one.
                    if (sprite[4] < drawW || sprite[5] < drawH)
                    {
                        g.DrawScaledImage(image, x + sprite[6], y + sprite[7], drawW, drawH, sprite[2], sprite[3], ClampMax(drawW, sprite[4]), ClampMax(drawH, sprite[5]));
                    }
                    else
                    {
                        g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], drawW, drawH);
                    }
                }
                int right = x + sprite[6] + drawW;
                if (drawn == 0 && drawSeb_tmp[0] < right)
                {
                    drawSeb_tmp[0] = right;
                }
                int bottom = y + sprite[7] + drawH;
                if (drawn == 0 && drawSeb_tmp[1] < bottom)
                {
                    drawSeb_tmp[1] = bottom;
                }
                int left = x + sprite[6];
                int top = y + sprite[7];
                // The first drawn sprite sets the rectangle outright. Each later sprite can only
                // move the corner up or left and raise w and h to the largest single sprite size.
                if (drawn == 0)
                {
                    drawSeb_tmp[0] = left;
                    drawSeb_tmp[1] = top;
                    drawSeb_tmp[2] = drawW;
                    drawSeb_tmp[3] = drawH;
                }
                else
                {
                    if (left < drawSeb_tmp[0])
                    {
                        drawSeb_tmp[0] = left;
                    }
                    if (top < drawSeb_tmp[1])
                    {
                        drawSeb_tmp[1] = top;
                    }
                    if (drawW > drawSeb_tmp[2])
                    {
                        drawSeb_tmp[2] = drawW;
                    }
                    if (drawH > drawSeb_tmp[3])
                    {
                        drawSeb_tmp[3] = drawH;
                    }
                }
                drawn++;
            }
            return drawSeb_tmp;
        }

        /// <summary>
        /// Picks cell ucnt from a horizontal strip by shifting the source x by ucnt sprite widths.
        /// With origin 0, width 16 and ucnt 3, it draws from x 48 if 64 is below the image width.
        /// Otherwise it falls back to the sprite's own cell.
        /// </summary>
        public void DrawSebU(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, int ucnt)
        {
            foreach (int[] sprite in seb.GetSprites(frame))
            {
                Image image = imgs[sprite[1]];
                if (sprite[2] + ucnt * sprite[4] + sprite[4] < image.GetWidth())
                {
                    g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2] + ucnt * sprite[4], sprite[3], sprite[4], sprite[5]);
                }
                else
                {
                    g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
                }
            }
        }

        /// <summary>
        /// Same cell selection as the frame-wide DrawSebU, but for the single sprite at the given
        /// layer of the frame.
        /// </summary>
        public void DrawSebU(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, int layer, int ucnt)
        {
            int[] sprite = seb.GetSprite(frame, layer);
            Image image = imgs[sprite[1]];
            if (sprite[2] + ucnt * sprite[4] + sprite[4] < image.GetWidth())
            {
                g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2] + ucnt * sprite[4], sprite[3], sprite[4], sprite[5]);
            }
            else
            {
                g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
            }
        }

        /// <summary>
        /// This is the vertical counterpart of DrawSebU. The source y moves down vcnt sprite
        /// heights, and the sprite's own cell is used when the shifted cell would reach the image's
        /// bottom edge.
        /// </summary>
        public void DrawSebV(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, int vcnt)
        {
            foreach (int[] sprite in seb.GetSprites(frame))
            {
                Image image = imgs[sprite[1]];
                if (sprite[3] + vcnt * sprite[5] + sprite[5] < image.GetHeight())
                {
                    g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3] + vcnt * sprite[5], sprite[4], sprite[5]);
                }
                else
                {
                    g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
                }
            }
        }

        /// <summary>
        /// Takes every drawn sprite from the one image given, ignoring which image index each
        /// sprite names. A negative index still marks a sprite to skip.
        /// </summary>
        public void DrawSeb(Graphics g, int x, int y, Seb seb, Image img, int frame)
        {
            foreach (int[] sprite in seb.GetSprites(frame))
            {
                if (sprite[1] >= 0)
                {
                    g.DrawImage(img, x + sprite[6], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
                }
            }
        }

        /// <summary>
        /// Mirrors only the placement: each sprite sits at x minus its offset and width, reflected
        /// about x. The source region itself is drawn as it is.
        /// </summary>
        public void DrawSebReverse(Graphics g, int x, int y, Seb seb, int frame, Image[] imgs)
        {
            foreach (int[] sprite in seb.GetSprites(frame))
            {
                if (sprite[1] >= 0)
                {
                    g.DrawImage(imgs[sprite[1]], x - sprite[6] - sprite[4], y + sprite[7], sprite[2], sprite[3], sprite[4], sprite[5]);
                }
            }
        }

        public bool IsPushSoftLabel(int softlabel)
        {
            return IsPushSoftLabel(softlabel, 0);
        }

        /// <summary>
        /// Returns true when the left soft label equals softLabels_[softlabel] and key code 2097152
        /// pulses, or when the right label matches and key code 4194304 pulses. A pulse of key
        /// alone also returns true. The one-argument overload passes key 0.
        /// </summary>
        public bool IsPushSoftLabel(int softlabel, int key)
        {
            string softLabelL = canvas_.GetSoftLabelL();
            string softLabelR = canvas_.GetSoftLabelR();
            if (softLabelL.Equals(softLabels_[softlabel]) && canvas_.CheckKeyPulse(2097152) || canvas_.CheckKeyPulse(key))
            {
                return true;
            }
            if (softLabelR.Equals(softLabels_[softlabel]) && canvas_.CheckKeyPulse(4194304) || canvas_.CheckKeyPulse(key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The max bound is applied before the min bound, so if min exceeds max the result is min.
        /// For example, Clamp(5, 10, 3) gives 10.
        /// </summary>
        public static int Clamp(int val, int min, int max)
        {
            if (val > max)
            {
                val = max;
            }
            if (val < min)
            {
                val = min;
            }
            return val;
        }

        public static float Clamp(float val, float min, float max)
        {
            if (val > max)
            {
                val = max;
            }
            if (val < min)
            {
                val = min;
            }
            return val;
        }

        public static long Clamp(long val, long min, long max)
        {
            if (val > max)
            {
                val = max;
            }
            if (val < min)
            {
                val = min;
            }
            return val;
        }

        public static int ClampMin(int val, int min)
        {
            if (val < min)
            {
                return min;
            }
            return val;
        }

        public static int ClampMax(int val, int max)
        {
            if (val > max)
            {
                return max;
            }
            return val;
        }

        public static long ClampMin(long val, long min)
        {
            if (val < min)
            {
                return min;
            }
            return val;
        }

        public static long ClampMax(long val, long max)
        {
            if (val > max)
            {
                return max;
            }
            return val;
        }

        public static float ClampMin(float val, float min)
        {
            if (val < min)
            {
                return min;
            }
            return val;
        }

        public static float ClampMax(float val, float max)
        {
            if (val > max)
            {
                return max;
            }
            return val;
        }

        public static int Max(int v1, int v2)
        {
            if (v1 < v2)
            {
                return v2;
            }
            return v1;
        }

        public static int Min(int v1, int v2)
        {
            if (v1 < v2)
            {
                return v1;
            }
            return v2;
        }

        /// <summary>
        /// Groups digits in threes from the right, so 1234567 gives "1,234,567". The sign is put
        /// back in front, so -1000 gives "-1,000".
        /// </summary>
        public static string CommaSeparate(long value)
        {
            bool negative = value < 0;
            if (negative)
            {
                value = -value;
            }
            string digits = string.Empty + value;
            string result = string.Empty;
            int count = 0;
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                // A comma goes before every third digit counted from the end, but never before the
                // first digit placed.
                if (count > 0 && count % 3 == 0)
                {
                    result = ',' + result;
                }
                result = digits[i] + result;
                count++;
            }
            if (negative)
            {
                result = "-" + result;
            }
            return result;
        }

        /// <summary>
        /// Offsets the frame's stored bounding rectangle by x and y and returns it in the shared
        /// getBRectSeb_tmp. Width and height are copied unchanged.
        /// </summary>
        public int[] GetBRectSeb(Seb seb, int x, int y, int frame)
        {
            short[] boundingRect = seb.GetBoundingRect(frame);
            getBRectSeb_tmp[0] = x + boundingRect[0];
            getBRectSeb_tmp[1] = y + boundingRect[1];
            getBRectSeb_tmp[2] = boundingRect[2];
            getBRectSeb_tmp[3] = boundingRect[3];
            return getBRectSeb_tmp;
        }

        /// <summary>
        /// Draws a sprite-based vertical scrollbar from seb[60]. Frames 0 and 1 are the track caps,
        /// frame 2 is the track tile, frames 3 and 4 are the thumb caps and frame 5 is the thumb
        /// tile. w is not read.
        /// </summary>
        public void DrawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
        {
            // Raising maximum to largeChange-1 makes a fully visible list give a thumb as long as
            // the track, never a longer one.
            if (maximum < largeChange - 1)
            {
                maximum = largeChange - 1;
            }
            resCom_.DrawSeb(g, x, y, 60);
            resCom_.DrawSeb(g, x, y + h - 2, 60, 1);
            int[] sprite = resCom_.seb[60].GetSprite(2);
            int tileY = y + 2;
            int remain = h - 4;
            // Tiles the track body with frame 2. The last tile is cut short so the body ends
            // exactly 2 pixels above the bottom cap.
            while (remain > 0)
            {
                int tileH = ClampMax(sprite[5], remain);
                g.DrawImage(resCom_.img[sprite[1]], x + sprite[6], tileY + sprite[7], sprite[2], sprite[3], sprite[4], tileH);
                remain -= tileH;
                tileY += tileH;
            }
            x--;
            y += 2;
            h -= 4;
            // Example: h 104 gives a 100-pixel track. With maximum 99 and largeChange 25 the thumb
            // is 25 pixels, leaving 75 pixels of travel over a range of 75. A value of 30 then
            // places the thumb 30 pixels down.
            int thumbH = Clamp(largeChange * h / (maximum + 1), 0, h);
            h -= thumbH;
            int range = maximum + 1 - largeChange;
            if (range > 0)
            {
                // value is capped so the thumb stops at the end of the track. When everything fits
                // (range <= 0) the thumb stays at the top.
                value = ClampMax(value, range);
                if (maximum > 0)
                {
                    y += value * h / range;
                }
            }
            resCom_.DrawSeb(g, x, y - 2, 60, 3);
            resCom_.DrawSeb(g, x, y + thumbH, 60, 4);
            sprite = resCom_.seb[60].GetSprite(5);
            tileY = y;
            remain = thumbH;
            while (remain > 0)
            {
                int tileH = ClampMax(sprite[5], remain);
                g.DrawImage(resCom_.img[sprite[1]], x + sprite[6], tileY + sprite[7], sprite[2], sprite[3], sprite[4], tileH);
                remain -= tileH;
                tileY += tileH;
            }
        }

        /// <summary>
        /// Draws a flat horizontal scrollbar. A top line and two end posts are drawn in the light
        /// color, and the thumb is a darker block whose four corner pixels are repainted light.
        /// </summary>
        public void DrawHorizontallScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
        {
            if (maximum < largeChange - 1)
            {
                maximum = largeChange - 1;
            }
            g.SetColor(Graphics.GetColorOfRGB(59, 194, 228));
            g.FillRect(x, y + 1, w - 2, 1f);
            g.FillRect(x, y, 1f, h);
            g.FillRect(x - 1 + w - 2, y, 1f, h);
            if (maximum < 0)
            {
                maximum = 0;
            }
            // Thumb position and width scale with w / (maximum+1). For x 0, w 100, maximum 199,
            // largeChange 50 and value 180, the thumb starts at 90 with width 25. It is then cut
            // to 10 so it ends at the track edge.
            int thumbX = x + value * w / (maximum + 1);
            int thumbW = largeChange * w / (maximum + 1);
            if (thumbX + thumbW > x + w)
            {
                thumbW = x + w - thumbX;
            }
            if (thumbW <= 0)
            {
                return;
            }
            g.SetColor(Graphics.GetColorOfRGB(13, 161, 225));
            g.FillRect(thumbX, y, thumbW, h);
            g.SetColor(Graphics.GetColorOfRGB(59, 194, 228));
            g.FillRect(thumbX, y, 1f, 1f);
            g.FillRect(thumbX, y + h - 1, 1f, 1f);
            g.FillRect(thumbX + thumbW - 1, y, 1f, 1f);
            g.FillRect(thumbX + thumbW - 1, y + h - 1, 1f, 1f);
        }

        /// <summary>
        /// Reseeds the shared static generator, so the same seed gives the same later sequence from
        /// Random.
        /// </summary>
        public static void Randomize(long seed)
        {
            random.SetSeed(seed);
        }

        /// <summary>
        /// Returns a value from 0 to n-1. A call with n of zero or less is first written to the
        /// error log.
        /// </summary>
        public static int Random(int n)
        {
            if (n <= 0)
            {
                apdat_.AddErrorLog("random(" + n + ")");
            }
            return JMath.Abs(random.NextInt() % n);
        }

        /// <summary>
        /// Default isometric step is 30 pixels across and 15 pixels down per cell, which gives a
        /// 2:1 diamond grid. Cell (2, 1) maps to x 30 and y 45.
        /// </summary>
        public int GetIsometricX(int xi, int yi)
        {
            return xi * 30 - yi * 30;
        }

        public int GetIsometricY(int xi, int yi, int stepY)
        {
            return yi * stepY + xi * stepY;
        }

        public int GetIsometricX(int xi, int yi, int stepX)
        {
            return xi * stepX - yi * stepX;
        }

        public int GetIsometricY(int xi, int yi)
        {
            return yi * 15 + xi * 15;
        }

        public int[] GetIsometric(int xi, int yi)
        {
            getIsometricView_tmp[0] = GetIsometricX(xi, yi);
            getIsometricView_tmp[1] = GetIsometricY(xi, yi);
            return getIsometricView_tmp;
        }

        /// <summary>
        /// Adds half a cell (30, 15) to reach the diamond center. The sub-cell offsets are then
        /// applied on the same 2:1 slant. Offsets (1, 0) move the point 2 right and 1 down.
        /// </summary>
        public int[] GetCellCenter(int xi, int yi, int ofsx, int ofsy)
        {
            getCellCenter_tmp[0] = GetIsometricX(xi, yi) + 30 + (ofsx - ofsy) * 2;
            getCellCenter_tmp[1] = GetIsometricY(xi, yi) + 15 + (ofsx + ofsy) * 1;
            return getCellCenter_tmp;
        }

        public int[] GetCellCenter(int xi, int yi)
        {
            return GetCellCenter(xi, yi, 0, 0);
        }

        /// <summary>
        /// Converts between isometric and top-view space. Iso (10, 20) gives top (50, 15), and
        /// TransformIsometricView maps (50, 15) back to (10, 20). Odd values lose precision to
        /// integer division.
        /// </summary>
        public int TransformTopViewX(int isoX, int isoY)
        {
            return isoX + isoY * 2;
        }

        /// <summary>
        /// Integer division truncates toward zero, so odd or negative isoX values round inward.
        /// </summary>
        public int TransformTopViewY(int isoX, int isoY)
        {
            return isoY - isoX / 2;
        }

        public int[] TransformTopView(int isoX, int isoY)
        {
            transormTopView_tmp[0] = TransformTopViewX(isoX, isoY);
            transormTopView_tmp[1] = TransformTopViewY(isoX, isoY);
            return transormTopView_tmp;
        }

        public int TransformIsometricViewX(int topX, int topY)
        {
            return topX / 2 - topY;
        }

        public int TransformIsometricViewY(int topX, int topY)
        {
            // The top-view x is halved once, and the sum with topY is halved again. Each step
            // truncates.
            return (topY + topX / 2) / 2;
        }

        public int[] TransformIsometricView(int topX, int topY)
        {
            transormIsometricView_tmp[0] = TransformIsometricViewX(topX, topY);
            transormIsometricView_tmp[1] = TransformIsometricViewY(topX, topY);
            return transormIsometricView_tmp;
        }

        /// <summary>
        /// Masks lo to its low 32 bits before the OR so its sign bit cannot fill the upper half.
        /// With hi 1 and lo -1 the result is 8589934591.
        /// </summary>
        public long IntsToLong(int hi, int lo)
        {
            return ((long)hi << 32) | (lo & 0xFFFFFFFFL);
        }

        public static long Sum(long[] list)
        {
            long num = 0L;
            for (int i = 0; i < list.Length; i++)
            {
                num += list[i];
            }
            return num;
        }

        public static int Sum(int[] list)
        {
            int num = 0;
            for (int i = 0; i < list.Length; i++)
            {
                num += list[i];
            }
            return num;
        }

        /// <summary>
        /// The integer division truncates toward zero, and the list needs at least one element.
        /// </summary>
        public static int Avg(int[] list)
        {
            int num = 0;
            for (int i = 0; i < list.Length; i++)
            {
                num += list[i];
            }
            return num / list.Length;
        }

        public static void ArrayInit(int[] list, int value)
        {
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = value;
            }
        }

        public static void ArrayChange(int[] list, int index1, int index2)
        {
            int num = list[index1];
            list[index1] = list[index2];
            list[index2] = num;
        }

        public static void ArrayChange(object[] list, int index1, int index2)
        {
            object obj = list[index1];
            list[index1] = list[index2];
            list[index2] = obj;
        }

        /// <summary>
        /// Swaps entries of the backing elementData directly, without checking the indices against
        /// elementCount.
        /// </summary>
        public static void ArrayChange(FastVector list, int index1, int index2)
        {
            object obj = list.elementData[index1];
            list.elementData[index1] = list.elementData[index2];
            list.elementData[index2] = obj;
        }

        public static void ArrayInit(int[][] list, int value)
        {
            for (int i = 0; i < list.Length; i++)
            {
                for (int j = 0; j < list[i].Length; j++)
                {
                    list[i][j] = value;
                }
            }
        }

        public static void ArrayInit(bool[][] list, bool value)
        {
            for (int i = 0; i < list.Length; i++)
            {
                for (int j = 0; j < list[i].Length; j++)
                {
                    list[i][j] = value;
                }
            }
        }

        public static void ArrayInit(bool[] list, bool value)
        {
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = value;
            }
        }

        public static int[] ArrayCopy(int[] list)
        {
            int[] array = new int[list.Length];
            JSystem.Arraycopy(list, 0, array, 0, list.Length);
            return array;
        }

        /// <summary>
        /// Copies each row into a new array, so writes to the copy do not reach the source rows.
        /// </summary>
        public static int[][] ArrayCopy(int[][] list)
        {
            int[][] array = new int[list.Length][];
            for (int i = 0; i < list.Length; i++)
            {
                array[i] = new int[list[i].Length];
                JSystem.Arraycopy(list[i], 0, array[i], 0, list[i].Length);
            }
            return array;
        }

        /// <summary>
        /// Copies each 2-D slice deeply by reusing the 2-D ArrayCopy.
        /// </summary>
        public static int[][][] ArrayCopy(int[][][] list)
        {
            int[][][] array = new int[list.Length][][];
            for (int i = 0; i < list.Length; i++)
            {
                array[i] = ArrayCopy(list[i]);
            }
            return array;
        }

        public static int[] GetImageRect(Image img)
        {
            // Copies entries 1, 2, 5 and 6 of GetOptimize(0, 0, 0) into the shared
            // getImageRect_tmp.
            int[] optimize = img.GetOptimize(0, 0, 0);
            getImageRect_tmp[0] = optimize[1];
            getImageRect_tmp[1] = optimize[2];
            getImageRect_tmp[2] = optimize[5];
            getImageRect_tmp[3] = optimize[6];
            return getImageRect_tmp;
        }

        public void ContestFinish(int rank)
        {
            // save_.ints[40] selects the contest. Its try count goes up by one, and the given rank
            // is stored in save_.ints[42].
            data.ContestData contestData = contestData_[save_.ints[40]];
            contestData.tryCount_++;
            save_.ints[42] = rank;
        }
    }
}
