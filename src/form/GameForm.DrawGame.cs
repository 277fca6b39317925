/*
 * Draws one frame of the game screen and also advances several animation counters and the trial
 * recipe's statistics, so calling it changes state as well as painting. It first registers the
 * touch areas. It then draws the top bar, the cached offscreen map scaled into the view, the
 * moving objects and the notification badge. A status bar follows at the bottom of the view, with
 * a prompt and a price that depend on state_ and on the chip under the cursor. In state 0 with a
 * trial recipe it draws the ingredient strip, applies queued point changes to the recipe's four
 * element ranks, and shows rise and fall popups for quality and price. The bottom area is laid out
 * in a 240-unit space, shrunk by a matrix when the game is narrower. Last come popup messages, the
 * popularity banner and an optional FPS counter, and errLine_ records which stage was reached.
 */
using data;
using game;
using kairo.common.cfg;
using kairo.unity;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using UnityEngine;
using Graphics = kairo.unity.ui.Graphics;

namespace form
{
    /// <summary>
    /// ゲーム画面
    /// ゲーム画面に関する設定を行う
    /// </summary>
    /// <remarks>
    /// 実際にゲームを行い娯楽施設を作り繁盛したり、依頼を引き受け処理をすることが出来る<p/>
    /// </remarks>
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// ゲーム画面の描画(web用描画時)
        /// ミニマップ、管理したりするモードの時の描画
        /// </summary>
        /// <remarks>
        /// ゲーム画面のグラフィックの描写を行う
        /// </remarks>
        public void _drawGame(kairo.unity.ui.Graphics g)
        {
            // Flag read from save integer 10; the trial strip further down tests the same slot
            // directly to choose bold white ingredient text over plain blue.
            bool isChildren = apdat_.save_.ints[10] == 1;
            // Screen offset of the map origin: the camera position negated, with y pushed down by
            // VIEW_Y so map content starts below the top bar.
            int dx = - camX_;
            int dy = VIEW_Y - camY_;
            // Help output (popup messages and the popularity banner near the end) is turned off in
            // scene mode and while any fade is running, that is while fadeType_ is anything but
            // -1.
            bool canHelp = !sceneMode_;
            if (fadeType_ != -1)
            {
                canHelp = false;
            }
            // errLine_ is set to checkpoint values (3, 4 and 33 at the end) as the frame proceeds,
            // so the last stage reached stays recorded if drawing throws partway.
            errLine_ = 3;
            // Type 3 is the lane type (see the relocation message below). When a type-3 model is
            // being built (state 2) or removed (state 3) and a drag start has been chosen, the
            // offscreen map is rebuilt only on the constructBlinkWait_ values 0, 10 and -5, not
            // every frame.
            if ((state_ == 2 && apdat_.chipModels_[buildNo_].type_ == 3) || (state_ == 3 && destructRoadModel_ != -1 && apdat_.chipModels_[destructRoadModel_].type_ == 3))
            {
                if (buildRoadStartX_ != -1)
                {
                    if (constructBlinkWait_ == 0 || constructBlinkWait_ == 10 || constructBlinkWait_ == -5)
                    {
                        ResetOffscreen();
                    }
                }
            }
            // The state list is 0 through 6, so this block runs for every state in that range; any
            // other value skips the touch setup, top bar, map, moving objects and badge.
            if (state_ == 0 || state_ == 1 || state_ == 3 || state_ == 2 || state_ == 5 || state_ == 6 || state_ == 4)
            {
                // While CheckFirstTouch(17) holds, the drag area for id 17 becomes a 2000-square
                // region from -1000,-1000 with extra flag 40, so it reaches far past the view;
                // otherwise it matches the map view rectangle.
                if (view_.CheckFirstTouch(17))
                {
                    surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
                }
                else
                {
                    surface.GameView.AddTouch(g, 17, 0, VIEW_Y, VIEW_W, VIEW_H, 0, TouchOption.Drag(1, 1));
                }
                if (state_ == 0)
                {
                    // Only in state 0, touch id 4 is a strip across the view width from y -200
                    // down to y 34, reaching above the top of the screen.
                    surface.GameView.AddTouch(g, 4, 0, -200, VIEW_W, 234, 22, TouchOption.Create(32));
                }
                game.MapChip mouseCursoedChip = GetCursorChip();
                errLine_ = 4;
                // The top bar is drawn before the map, and UpdateOffscreen must run before the
                // blit. If offGameScreen_ is still null afterwards, the map image is skipped and
                // only the moving objects are drawn.
                DrawTopBar(g);
                UpdateOffscreen();
                if (offGameScreen_ != null)
                {
                    g.DrawScaledImage(offGameScreen_.Image, 0, VIEW_Y, VIEW_W, VIEW_H, 0, VIEW_Y, GetGameWidth(), GetGameHeight());
                }
                DrawMovingObjects(g);
                // A positive count in save integer 45 turns flag 2 on, and flag 2 shows that count
                // as a badge near the top-right corner; this method only sets the flag, never
                // clears it.
                if (apdat_.save_.ints[45] > 0)
                {
                    apdat_.On(2);
                }
                if (apdat_.Check(2))
                {
                    // 新しいメニューの通知
                    apdat_.resCom_.DrawSeb(g, view_.GetGameWidth() - 52, 25, 79, 1);
                    apdat_.DrawNumImage(g, 25, apdat_.save_.ints[45], view_.GetGameWidth() - 5, 29, 0, 4);
                }
                // Throttle for CheckRecipeImages: the fewer recipe images there are, the longer
                // the wait in frames. For example, 5 images gives 200 frames, 15 gives 80, 25
                // gives 40 and 30 or more gives 20; the starting 10 is always overwritten.
                int dvalue = 10;
                if (apdat_.recipeImages_.elementCount < 10)
                {
                    dvalue = 200;
                }
                else if (apdat_.recipeImages_.elementCount < 20)
                {
                    dvalue = 80;
                }
                else if (apdat_.recipeImages_.elementCount < 30)
                {
                    dvalue = 40;
                }
                else
                {
                    dvalue = 20;
                }
                // The counter is incremented before the test, so with dvalue 200 the check runs on
                // the 200th call after each reset.
                if (++recipeImageCounter_ >= dvalue)
                {
                    apdat_.CheckRecipeImages();
                    recipeImageCounter_ = 0;
                }
            }
            // Clips to the map view so the drag outline and the edge hints cannot spill over the
            // top bar or the bottom status area.
            g.SetClip(0, VIEW_Y, VIEW_W, VIEW_H);
            // In states 1 to 4, while touch 17 drags outside a track build, this draws a fading
            // outline around the cell under the cursor plus scroll hints at the view edges.
            if (state_ == 1 || state_ == 4 || state_ == 2 || state_ == 3)
            {
                if (view_.CheckFirstTouch(17))
                {
                    if (!isBuildTrack_ && touchBuildDrag_)
                    {
                        // touchBuildDragFrame_ counts the frames of this drag. Alpha stays 255 up
                        // to frame 20, after which Graph.Easing moves it from 255 toward 0 over a
                        // span of 20 with frame-20 as the progress; at 0 the outline is skipped.
                        touchBuildDragFrame_++;
                        int dalpha = 255;
                        if (touchBuildDragFrame_ > 20)
                        {
                            dalpha = Graph.Easing(255, 0, 20, touchBuildDragFrame_ - 20);
                        }
                        if (dalpha > 0)
                        {
                            // カーソルチップを作る
                            g.SetRenderMode(1, dalpha);
                            // The cursor cell goes to isometric pixels, is offset by (30,15), made
                            // camera-relative and scaled by scale_ percent. For example, tPos
                            // (100,50), camera (40,20) and scale 200 give ddx (100+30-40)*200/100
                            // = 180 and ddy VIEW_Y + 90.
                            int[] tn = GetCurCellLocation();
                            int[] tPos = apdat_.GetIsometric(tn[0], tn[1]);
                            int ddx = 0 + (tPos[0] + 30 - camX_) * scale_ / 100;
                            int ddy = VIEW_Y + (tPos[1] + 15 - camY_) * scale_ / 100;

                            // 周囲の縁取りを作る
                            apdat_.resGame_.DrawSeb(g, ddx + 60, ddy - 30, 72, 0);
                            apdat_.resGame_.DrawSeb(g, ddx + 60, ddy + 30, 72, 1);
                            apdat_.resGame_.DrawSeb(g, ddx - 60, ddy + 30, 72, 2);
                            apdat_.resGame_.DrawSeb(g, ddx - 60 - 2, ddy - 30 - 7, 72, 3);
                            // Restores the normal render mode so the drag alpha does not carry
                            // over into later drawing.
                            g.SetRenderMode();
                        }
                        // Edge hints use the last touch point. The region height leaves out the
                        // 22-pixel status bar. Within 24 pixels of an edge, band sprite 70 is
                        // stretched along that edge and arrow sprite 71 is drawn at its middle,
                        // with frames 0 to 3 for top, right, bottom and left. Near a corner, two
                        // hints can show at once.
                        int dtx = view_.lastTouchX;
                        int dty = view_.lastTouchY;
                        int region_w = VIEW_W;
                        int region_h = VIEW_H - 22;
                        if (dty < VIEW_Y + 24)
                        {
                            apdat_.DrawSebScale(g, 0, VIEW_Y, apdat_.resGame_.seb[70], 0, region_w, -1);
                            apdat_.resGame_.DrawSeb(g, 0 + region_w / 2, 24, 71, 0);
                        }
                        if (dtx > 0 + region_w - 24)
                        {
                            apdat_.DrawSebScale(g, 0 + region_w, VIEW_Y, apdat_.resGame_.seb[70], 1, -1, region_h);
                            apdat_.resGame_.DrawSeb(g, 0 + region_w, VIEW_Y + region_h / 2, 71, 1);
                        }
                        if (dty > VIEW_Y + region_h - 24)
                        {
                            apdat_.DrawSebScale(g, 0, VIEW_Y + region_h, apdat_.resGame_.seb[70], 2, region_w, -1);
                            apdat_.resGame_.DrawSeb(g, 0 + region_w / 2, VIEW_Y + region_h, 71, 2);
                        }
                        if (dtx < 24)
                        {
                            apdat_.DrawSebScale(g, 0, VIEW_Y, apdat_.resGame_.seb[70], 3, -1, region_h);
                            apdat_.resGame_.DrawSeb(g, 0, VIEW_Y + region_h / 2, 71, 3);
                        }
                    }
                }
            }
            // Ends the map-view clip before the full-width bottom area is drawn.
            g.ClearClip();

            // The bottom area spans the game width minus the soft-key margin on both sides. If
            // that is under 240, a scale matrix is pushed and layout continues at width 240; for
            // example a width of 180 gives scale 0.75. BeginLocalCoordination adjusts x and y by
            // ref for the scaled space.
            int sideSoftWidth = view_.GetSideSoftWidth();
            int x = sideSoftWidth;
            int width = view_.GetGameWidth() - sideSoftWidth * 2;
            int y = VIEW_Y + VIEW_H;
            bool isMatrix = false;
            if (width < 240)
            {
                // 幅を240に固定し、拡縮して描画する
                float d_scale = width / 240.0f;
                g.PushMatrix(Matrix.ScaleTemporary(d_scale, d_scale, 0, 0));
                g.BeginLocalCoordination(ref x, ref y);
                width = 240;
                isMatrix = true;
            }
            // Right edge used for the price text, which is drawn 8 pixels in from it with anchor
            // 4.
            int writeDataX = x + width;
            // Starts at 32 and is raised to the largest popup bottom (y2 + 20) among the quality
            // and price popups drawn further down.
            int popupLimitY = 32;
            // State 1 places a facility. Status bar sprite 8 is stretched across the width in the
            // 22 pixels above y, and each status branch below draws the same bar.
            if (state_ == 1)
            {
                data.ChipModel tmodel = apdat_.chipModels_[buildNo_];
                string name = tmodel.name_;
                int price = tmodel.price_;
                // ステータスバーの背景
                apdat_.DrawSebScale(g, x, y - 22, apdat_.resGame_.seb[8], 0, width, -1);
                if (buildEffectWait_ > 0)
                {
                    // 施設名だけ表示して建設中を複雑化しない
                    string s = LT("", name);
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString(s, x + 8, (y - 17) + 1, 17);
                }
                else
                {
                    // Both values use -1 for "none". A cursor cell marked in buildPermissions_
                    // shows its address and the model price. A forbidden cell takes its reason
                    // code from buildPerInfo_, and no chip at all (cursor off the map) uses reason
                    // 1.
                    int impossible = -1;
                    int price2 = -1;
                    game.MapChip mouseCursoedChip_2 = GetCursorChip();
                    if (mouseCursoedChip_2 != null)
                    {
                        if (buildPermissions_[mouseCursoedChip_2.yi_][mouseCursoedChip_2.xi_])
                        {
                            g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                            // Both coordinates go in as one tab-separated argument for the <0> and
                            // <1> placeholders.
                            g.DrawString(LT("住所(<0>,<1>)", mouseCursoedChip_2.xi_ + "\t" + mouseCursoedChip_2.yi_), x + 8, (y - 17) + 1, 17);
                            price2 = price;
                        }
                        else
                        {
                            impossible = buildPerInfo_[mouseCursoedChip_2.yi_][mouseCursoedChip_2.xi_];
                        }
                    }
                    else
                    {
                        impossible = 1;
                    }
                    // The price turns red when it is above the money held in save_.lngs[0] and
                    // blue otherwise, so an exactly affordable price counts as affordable; the
                    // same rule is reused for every price below.
                    if (price2 != -1)
                    {
                        string ws = YEN(price2);
                        if (price2 > apdat_.save_.lngs[0])
                        {
                            g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                        }
                        else
                        {
                            g.SetColor(Graphics.GetColorOfRGB(0, 0, 200));
                        }
                        g.DrawString(ws, writeDataX - 8, (y - 17) + 1, 4);
                    }
                    if (impossible != -1)
                    {
                        string s_2 = GetBuildImpossibleExplain(impossible);
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.DrawString(s_2, x + 8, (y - 17) + 1, 17);
                    }
                }
            }
            // State 3 removes things. Before a start point is chosen, it shows the name and
            // removal cost of a permitted chip under the cursor. Once buildRoadStartX_ is set, it
            // shows the "how far to remove?" prompt with price 0, and no price is drawn because
            // only values above 0 are shown.
            if (state_ == 3)
            {
                int price_3 = -1;
                // ステータスバーの背景
                apdat_.DrawSebScale(g, x, y - 22, apdat_.resGame_.seb[8], 0, width, -1);
                game.MapChip mouseCursoedChip_3 = GetCursorChip();
                if (buildRoadStartX_ == -1)
                {
                    string name_2 = null;
                    if (mouseCursoedChip_3 != null && mouseCursoedChip_3.GetModel() != null && buildPermissions_[mouseCursoedChip_3.yi_][mouseCursoedChip_3.xi_])
                    {
                        data.ChipModel tmodel_2 = mouseCursoedChip_3.GetModel();
                        name_2 = tmodel_2.name_;
                        price_3 = tmodel_2.removal_;
                    }
                    if (name_2 != null)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.DrawString(LT("", name_2), x + 8, (y - 17) + 1, 17);
                    }
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString("どこまで撤去しますか？", x + 8, (y - 17) + 1, 17);
                    price_3 = 0;
                }
                if (price_3 > 0)
                {
                    string ws_2 = YEN(price_3);
                    if (price_3 > apdat_.save_.lngs[0])
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 200));
                    }
                    g.DrawString(ws_2, writeDataX - 8, (y - 17) + 1, 4);
                }
            }
            // State 2 lays lanes. It shows the model name until a start point is chosen, then the
            // "how far to lay?" prompt with the GetBuildRoadPrice total, where -1 means no price
            // to show.
            if (state_ == 2)
            {
                string name_3 = apdat_.chipModels_[buildNo_].name_;
                apdat_.DrawSebScale(g, x, y - 22, apdat_.resGame_.seb[8], 0, width, -1);
                if (buildRoadStartX_ == -1)
                {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString(LT("", name_3), x + 8, (y - 17) + 1, 17);
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.DrawString("どこまで敷きますか？", x + 8, (y - 17) + 1, 17);
                    int price2_2 = GetBuildRoadPrice();
                    if (price2_2 != -1)
                    {
                        string ws = YEN(price2_2);
                        if (price2_2 > apdat_.save_.lngs[0])
                        {
                            g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                        }
                        else
                        {
                            g.SetColor(Graphics.GetColorOfRGB(0, 0, 200));
                        }
                        g.DrawString(ws, writeDataX - 8, (y - 17) + 1, 4);
                    }
                }
            }
            // State 4 relocates facilities at a flat 5000. buildNo_ -1 means nothing is picked
            // yet: a permitted chip with a model shows its name and the fee, a type-3 chip gets
            // the "lanes cannot be relocated" notice, and anything else gets the "which facility?"
            // prompt.
            if (state_ == 4)
            {
                int price2_3 = -1;
                apdat_.DrawSebScale(g, x, y - 22, apdat_.resGame_.seb[8], 0, width, -1);
                game.MapChip mouseCursoedChip_4 = GetCursorChip();
                if (buildNo_ == -1)
                {
                    string name_4 = null;
                    if (mouseCursoedChip_4 != null)
                    {
                        if (mouseCursoedChip_4.GetModel() != null && buildPermissions_[mouseCursoedChip_4.yi_][mouseCursoedChip_4.xi_])
                        {
                            data.ChipModel tmodel_3 = mouseCursoedChip_4.GetModel();
                            name_4 = tmodel_3.name_;
                        }
                    }
                    if (name_4 != null)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.DrawString(LT("", name_4), x + 8, (y - 17) + 1, 17);
                        price2_3 = 5000;
                    }
                    else if (mouseCursoedChip_4 != null && mouseCursoedChip_4.GetModelType() == 3)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.DrawString("レーンは配置替え出来ません", x + 8, (y - 17) + 1, 17);
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.DrawString("どの施設を配置換えしますか？", x + 8, (y - 17) + 1, 17);
                    }
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    // After a pick, hovering the original cell costs nothing. If buildFrame_
                    // matches the chip's current frame it asks where to move; if not, it says the
                    // facility rotates in place. Any other cell asks where to place it and charges
                    // 5000.
                    if (mouseCursoedChip_4 != null && mouseCursoedChip_4.xi_ == replaceFromX_ && mouseCursoedChip_4.yi_ == replaceFromY_)
                    {
                        if (buildFrame_ == mouseCursoedChip_4.GetFrame())
                        {
                            g.DrawString("どこに移動しますか？", x + 8, (y - 17) + 1, 17);
                        }
                        else
                        {
                            g.DrawString("その場で回転します", x + 8, (y - 17) + 1, 17);
                        }
                    }
                    else
                    {
                        g.DrawString("どこに配置しますか？", x + 8, (y - 17) + 1, 17);
                        price2_3 = 5000;
                    }
                }
                if (price2_3 > 0)
                {
                    string ws_3 = YEN(price2_3);
                    if (price2_3 > apdat_.save_.lngs[0])
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 200));
                    }
                    g.DrawString(ws_3, writeDataX - 8, (y - 17) + 1, 4);
                }
            }
            // The trial strip shows only in state 0 with a trial recipe while Active(). Positions
            // are in 240-unit space times d_scale. Since width was forced to 240 under the matrix,
            // d_scale is 1 there, and only wider screens stretch horizontally; for example, 320
            // gives 1.333.
            if (state_ == 0 && apdat_.trialRecipe_ != null && Active())
            {
                game.Recipe trecipe = apdat_.trialRecipe_;
                int under_y = y - 30;
                apdat_.DrawSebScale(g, x, under_y, apdat_.resGame_.seb[66], 0, width, -1);
                float d_scale = width / 240.0f;
                int x_dat = 3;
                int y_dat = under_y + 4;
                int y_ct = y_dat + 2;
                apdat_.resCom_.DrawSeb(g, x + x_dat * d_scale, y_ct, 50);
                if (apdat_.trialIngredients_.elementCount > 0)
                {
                    // Each trialIngredients_ element is an int pair {row, column} into the
                    // recipe's contents_, and trialIngredientProgress_ selects the current one.
                    // Its icon number indexes ingredientData_.
                    int[] tindex = (int[])apdat_.trialIngredients_.elementData[apdat_.trialIngredientProgress_];
                    int tindex_y = tindex[0];
                    int tindex_x = tindex[1];
                    int icon_no = apdat_.trialRecipe_.contents_[tindex_y][tindex_x];

                    apdat_.DrawIcon(g, x + (int)(x_dat * d_scale), y_ct, apdat_.ingredientData_[icon_no], trecipe.cookType_, false, apdat_.trialIngredientProgress_ == 0);
                    // A trialMaxTime_ of 0 draws a full meter (100 of 100) in place of trialTime_
                    // over a zero maximum.
                    if (apdat_.trialMaxTime_ == 0)
                    {
                        apdat_.DrawMeter(g, x + (int)(x_dat * d_scale), y_ct + 16, (int)(64 * d_scale), 100, 100);
                    }
                    else
                    {
                        apdat_.DrawMeter(g, x + (int)(x_dat * d_scale), y_ct + 16, (int)(64 * d_scale), apdat_.trialTime_, apdat_.trialMaxTime_);
                    }
                    // The ingredient name sits between unit 17 and unit 70: 17 + (70-17)/2 + 1 =
                    // 44 in 240-unit space.
                    x_dat += 14;
                    if (apdat_.save_.ints[10] == 1)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                        g.DrawStringBold(LF("8,,+2"), apdat_.ingredientData_[icon_no].name_, x + (int)((x_dat + (70 - x_dat) / 2 + 1) * d_scale), y_ct + 1, Graphics.GetColorOfRGB(60, 160, 255), 2);
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 200));
                        g.DrawString(LF("8,,+2"), apdat_.ingredientData_[icon_no].name_, x + (int)((x_dat + (70 - x_dat) / 2 + 1) * d_scale), y_ct + 1, 2);
                    }
                }
                int under_x = 70;
                int value_upped = 0;
                int value_downed = 0;
                // Four element columns share units 72 to 240 evenly; area[0] and area[1] are the
                // start and end of column i.
                for (int i = 0; i < 4; i++)
                {
                    int[] area = apdat_.GetEvenlyDivisionArea(72, 240, 1, i, 4);
                    // A nonzero rank-up effect counter advances each frame and wraps to 0 after
                    // 59, which ends the effect.
                    if (apdat_.trialStatusRankUpEffect_[i] != 0)
                    {
                        apdat_.trialStatusRankUpEffect_[i] = (apdat_.trialStatusRankUpEffect_[i] + 1) % 60;
                    }
                    int uy = under_y;
                    int cy = 44;
                    // trialStatusEffect_[i] is the bounce frame. Frames 1 to 10 ease the column up
                    // 5 pixels, frames 11 to 17 hold it there, and from 18 it eases back down from
                    // 7 up. From frame 10 on, the frame holds while trialStatusAdd_[i] is nonzero,
                    // applying one point per call, and it resets to 0 on reaching 24.
                    if (apdat_.trialStatusEffect_[i] > 0)
                    {
                        if (apdat_.trialStatusEffect_[i] <= 10)
                        {
                            uy = Graph.Easing(under_y, under_y - 5, 3, apdat_.trialStatusEffect_[i], 90);
                        }
                        else if (apdat_.trialStatusEffect_[i] >= 18)
                        {
                            uy = Graph.Easing(under_y - 7, under_y, 5, apdat_.trialStatusEffect_[i] - 18, -90);
                        }
                        else
                        {
                            uy = under_y - 5;
                        }
                        if (apdat_.trialStatusEffect_[i] >= 10)
                        {
                            // A positive pending add moves one point into the element per call. At
                            // rank 30, the cap, the pending add is still consumed but no point is
                            // gained. Reaching GetRankUpPoint(i) raises the rank, clears the
                            // points, starts the rank-up effect, and counts toward quality or
                            // value by IsQualityElement.
                            if (apdat_.trialStatusAdd_[i] > 0)
                            {
                                apdat_.trialStatusAdd_[i]--;

                                if (trecipe.elementRank_[i] < 30)
                                {
                                    trecipe.elementsPoint_[i]++;
                                    if (trecipe.elementsPoint_[i] >= trecipe.GetRankUpPoint(i))
                                    {
                                        trecipe.elementRank_[i]++;
                                        trecipe.elementsPoint_[i] = 0;

                                        apdat_.trialStatusRankUpEffect_[i] = 1;
                                        if (Recipe.IsQualityElement(i))
                                        {
                                            value_upped++;
                                        }
                                        else
                                        {
                                            value_downed++;
                                        }
                                    }
                                }


                            }
                            else if (apdat_.trialStatusAdd_[i] < 0)
                            {
                                apdat_.trialStatusAdd_[i]++;
                                trecipe.elementsPoint_[i]--;
                                if (trecipe.elementsPoint_[i] < 0)
                                {
                                    if (trecipe.elementRank_[i] <= 1)
                                    {
                                        trecipe.elementsPoint_[i] = 0;
                                    }
                                    else
                                    {
                                        trecipe.elementRank_[i]--;
                                        trecipe.elementsPoint_[i] = trecipe.GetRankUpPoint(i) - 1;
                                        if (Recipe.IsQualityElement(i))
                                        {
                                            value_upped--;
                                        }
                                        else
                                        {
                                            value_downed--;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                apdat_.trialStatusEffect_[i]++;
                            }
                        }
                        else
                        {
                            apdat_.trialStatusEffect_[i]++;
                        }
                        if (apdat_.trialStatusEffect_[i] >= 24)
                        {
                            apdat_.trialStatusEffect_[i] = 0;
                        }
                    }

                    // Element icon sprite 54, frame i, which moves with the bounce offset uy.
                    apdat_.resCom_.DrawSeb(g, x + area[0] * d_scale, uy + 4, 54, i);

                    int rankBar_x = area[0] + 13;
                    int rankBar_x2 = area[1] - 5;
                    int rankBar_w = rankBar_x2 - rankBar_x;
                    int rankBar_y = uy + 21;
                    int rankBar_h = 7;
                    apdat_.resGame_.DrawSeb(g, x + rankBar_x * d_scale, rankBar_y, 67, 0);
                    // Bar fill is in thousandths: full at rank 30, otherwise
                    // points*1000/(GetRankUpPoint-1). For example, 3 points with a rank-up point
                    // of 7 gives 3000/6 = 500, so half the bar is filled.
                    int bar_scale = 1000;
                    if (trecipe.elementRank_[i] < 30)
                    {
                        bar_scale = trecipe.elementsPoint_[i] * 1000 / (trecipe.GetRankUpPoint(i) - 1);
                    }
                    apdat_.DrawSeb(g, (int)(x + rankBar_x * d_scale), rankBar_y, apdat_.resGame_.seb[67], apdat_.resGame_.img, 1, bar_scale, 1000);

                    apdat_.DrawNumImage(g, 44, trecipe.elementsPoint_[i], x + (int)((area[0] + 12) * d_scale), rankBar_y + rankBar_h, 0, 68);
                    apdat_.resCom_.DrawSebAnchor(g, x + (rankBar_x2 - 1) * d_scale, uy + 9 + 11, 78, trecipe.elementRank_[i], 68);
                }
                // Both popup timers advance once per frame while running and wrap to 0 after 59,
                // which hides the popup.
                for (int i = 0; i < apdat_.trialRankUpQualityValue_.Length; i++)
                {
                    if (apdat_.trialRankUpQualityValue_[i][0] != 0)
                    {
                        apdat_.trialRankUpQualityValue_[i][0] = (apdat_.trialRankUpQualityValue_[i][0] + 1) % 60;
                    }
                }
                // Entry 0 is the quality popup and entry 1 the price popup, holding {frame, new
                // rank, old rank, phase}. The phase alternates 0/1 against the other popup if that
                // one is active. For example, qualityRank_ 5 with value_upped 2 stores 7 and 5,
                // then the rank becomes 7.
                if (value_upped != 0)
                {
                    apdat_.trialRankUpQualityValue_[0][0] = 1;
                    apdat_.trialRankUpQualityValue_[0][1] = trecipe.qualityRank_ + value_upped;
                    apdat_.trialRankUpQualityValue_[0][2] = trecipe.qualityRank_;
                    apdat_.trialRankUpQualityValue_[0][3] = 0;
                    if (apdat_.trialRankUpQualityValue_[1][0] != 0)
                    {
                        apdat_.trialRankUpQualityValue_[0][3] = (apdat_.trialRankUpQualityValue_[1][3] + 1) % 2;
                    }
                    trecipe.qualityRank_ += value_upped;
                }
                if (value_downed != 0)
                {
                    apdat_.trialRankUpQualityValue_[1][0] = 1;
                    apdat_.trialRankUpQualityValue_[1][1] = trecipe.valueRank_ + value_downed;
                    apdat_.trialRankUpQualityValue_[1][2] = trecipe.valueRank_;
                    apdat_.trialRankUpQualityValue_[1][3] = 0;
                    if (apdat_.trialRankUpQualityValue_[0][0] != 0)
                    {
                        apdat_.trialRankUpQualityValue_[1][3] = (apdat_.trialRankUpQualityValue_[0][3] + 1) % 2;
                    }
                    trecipe.valueRank_ += value_downed;
                }
                // Both popups are lifted by the current popup message height so they stay above
                // those messages.
                int message_height = apdat_.GetPopupMessageHeight();

                for (int i = 0; i < apdat_.trialRankUpQualityValue_.Length; i++)
                {
                    int[] quality_value = apdat_.trialRankUpQualityValue_[i];
                    // Skips a popup whose timer is stopped, or whose new and old ranks are equal
                    // because the changes cancelled out.
                    if (quality_value[0] == 0 || quality_value[1] == quality_value[2])
                    {
                        continue;
                    }
                    int y2;
                    // x2 is the bottom y of the area. A rise eases from y-20 up to y-31 and, on
                    // frames 13 to 52, bobs 1 pixel every 4 frames: (1+(f-13)/4)%2 is 1 for frames
                    // 13 to 16 and 0 for 17 to 20. A fall eases from y-42 down to y-31.
                    int x2 = y;
                    if (quality_value[1] > quality_value[2])
                    {
                        y2 = Graph.Easing(x2 - 20, x2 - 31, 5, quality_value[0], 50);
                        if (quality_value[0] >= 13 && quality_value[0] < 53)
                        {
                            y2 -= (1 + (quality_value[0] - 13) / 4) % 2;
                        }
                    }
                    else
                    {
                        y2 = Graph.Easing(x2 - 42, x2 - 31, 5, quality_value[0], 50);
                    }
                    y2 -= message_height;
                    if (y2 + 20 > popupLimitY)
                    {
                        popupLimitY = y2 + 20;
                    }
                    // The quality popup is 39 units wide, or 49 for a fall, centred at 70 + 170/4
                    // = 112 units. The label is drawn twice, one pixel apart in a lighter colour,
                    // for a shadow. Arrow sprite 34 uses frame 0 for a rise and 1 for a fall.
                    if (i == 0)
                    {
                        // qualityのポップアップ
                        int quality_add = quality_value[1] - quality_value[2];
                        int value = 39;
                        if (quality_add < 0)
                        {
                            value += 10;
                        }
                        int dx2 = under_x + (240 - under_x) / 4;
                        apdat_.DrawFukidashiWindow(g, x + (int)(dx2 * d_scale), y2, value);
                        string quality_str = "品質";
                        int adx = 0;
                        int ady = 0;
                        if (Language.GetLanguageCode() == "en-US")
                        {
                            adx = -6;
                            ady = 1;
                        }
                        y2 = y2 - 15;
                        dx2 = dx2 - value / 2;
                        g.SetColor(Graphics.GetColorOfRGB(208, 214, 192));
                        g.DrawString(LF("10,,"), quality_str, x + dx2 * d_scale + adx, y2 + 1 + ady, 17);
                        g.SetColor(Graphics.GetColorOfRGB(34, 78, 87));
                        g.DrawString(LF("10,,"), quality_str, x + dx2 * d_scale + adx, y2 + ady, 17);
                        dx2 = dx2 + 26;
                        apdat_.resCom_.DrawSeb(g, x + dx2 * d_scale, y2 - 2, 34, quality_add > 0 ? 0 : 1);
                    }
                    else
                    {
                        // The price change is the difference of Recipe.GetPrice at the new and old
                        // rank. For en-US and ja-JP it is divided by 100 when system save integer
                        // 17 is 1.
                        int value_add = Recipe.GetPrice(quality_value[1]) - Recipe.GetPrice(quality_value[2]);
                        if (Language.GetLanguageCode() == "en-US" || Language.GetLanguageCode() == "ja-JP")
                        {
                            if (apdat_.sysSave_.ints[17] == 1)
                            {

                                value_add = value_add / 100;
                            }
                        }
                        // The price popup is 75 units wide, or 85 for a fall, centred at 70 + 42*3
                        // = 196 units and pulled back so its right edge stays at 230 or less. For
                        // 75 that gives 196 + 37 = 233, so the centre moves to 193.
                        int value = 75;
                        if (value_add < 0)
                        {
                            value += 10;
                        }
                        int dx2 = under_x + (240 - under_x) / 4 * 3;
                        if (dx2 + value / 2 > 230)
                        {
                            dx2 = 230 - value / 2;
                        }
                        apdat_.DrawFukidashiWindow(g, x + (int)(dx2 * d_scale), y2, value);
                        string value_str = "価格";
                        y2 = y2 - 15;
                        dx2 = dx2 - value / 2;
                        g.SetColor(Graphics.GetColorOfRGB(208, 214, 192));
                        g.DrawString(LF("10,,+1"), value_str, x + dx2 * d_scale, y2 + 1, 17);
                        g.SetColor(Graphics.GetColorOfRGB(34, 78, 87));
                        g.DrawString(LF("10,,+1"), value_str, x + dx2 * d_scale, y2, 17);
                        // Other languages draw the absolute change with DrawMoney. en-US and ja-JP
                        // draw currency sprite 39 (frame 11 or 12, chosen by system save integer
                        // 17) followed by the digits.
                        if (Language.GetLanguageCode() != "en-US" && Language.GetLanguageCode() != "ja-JP")
                        {
                            dx2 = dx2 + 25;
                            dx2 = dx2 + 10;
                            apdat_.DrawMoney(g, (int)(dx2 * d_scale) + 22, y2 + 1 + 1, Mathf.Abs(value_add), 4, 39, true);
                        }
                        else
                        {
                            dx2 = dx2 + 25;
                            apdat_.resCom_.DrawSeb(g, x + dx2 * d_scale, y2 + 1, 39, apdat_.sysSave_.ints[17] == 0 ? 11 : 12);
                            dx2 = dx2 + 10;
                            apdat_.DrawNumImage(g, 39, Mathf.Abs(value_add), x + (int)(dx2 * d_scale), y2 + 1);
                        }
                        dx2 = dx2 + 28;
                        apdat_.resCom_.DrawSeb(g, x + dx2 * d_scale, y2 - 2, 34, value_add > 0 ? 0 : 1);
                    }
                }

            }
            // Must pair with the PushMatrix and BeginLocalCoordination above, so later drawing
            // goes back to unscaled screen space.
            if (isMatrix)
            {
                g.EndLocalCoordination();
                g.PopMatrix();
            }
            // Popup messages appear only when this form is on top, help is allowed, and the state
            // is 0 to 3. bottomMargin is -1 in state 0 and 100 otherwise. The bottom is raised 30
            // for the trial strip or 22 for the status bar, and the clip keeps the messages above
            // those bars.
            if (apdat_.IsTopForm(this) && canHelp)
            {
                if (state_ == 0 || state_ == 1 || state_ == 2 || state_ == 3)
                {
                    int bottomMargin = -1;
                    if (state_ != 0)
                    {
                        bottomMargin = 100;
                    }
                    int bottom = VIEW_Y + VIEW_H;
                    if (state_ == 0 && apdat_.trialRecipe_ != null)
                    {
                        bottom -= 30;
                    }

                    if (state_ == 1 || state_ == 2 || state_ == 3)
                    {
                        bottom -= 22;
                    }

                    g.SetClip(0, VIEW_Y, VIEW_W, bottom - VIEW_Y);
                    apdat_.DrawPopupMessage(g, bottom, bottomMargin);
                    apdat_.DrawPopupMessage(g, bottom, true, bottomMargin);
                    g.ClearClip();
                }
            }
            // popularityFrame_ -1 hides the banner, and this method never advances the frame. The
            // height opens over 8 frames, stays at 23 through frame 52, then closes. The clip is
            // centred, so at height 10 it starts 6 below add_y. The arrow shows for a gain or a
            // loss, and none shows for 0.
            if (apdat_.IsTopForm(this) && canHelp)
            {
                // 人気度変化のポップアップを表示
                if (popularityFrame_ != -1)
                {
                    int add_y = VIEW_Y + 1;
                    int height = 23;
                    if (popularityFrame_ < 8)
                    {
                        height = Graph.Easing(0, 23, 8, popularityFrame_, 50);
                    }
                    else if (popularityFrame_ > 52)
                    {
                        height = Graph.Easing(23, 0, 8, popularityFrame_ - 52, -50);
                    }
                    if (height > 0)
                    {
                        g.SetClip(0, add_y + (23 - height) / 2, 240, height);
                        apdat_.resGame_.DrawSeb(g, 1, add_y, 53);
                        apdat_.DrawNumImage(g, 83, Mathf.Abs(popularityAdd_), 54, add_y + 5, 0, 4);
                        if (popularityAdd_ > 0)
                        {
                            apdat_.resCom_.DrawSeb(g, 60, add_y + 4, 34, 0);
                        }
                        else if (popularityAdd_ < 0)
                        {
                            apdat_.resCom_.DrawSeb(g, 55, add_y + 4, 34, 1);
                        }
                        g.ClearClip();
                    }
                }
            }
            // A red FPS counter appears when PTW is set, or when both SHOW_FPS and SHOW_DEBUG are
            // set, but not while the form manager is paused.
            if (Config.PTW || (Config.SHOW_FPS && Config.SHOW_DEBUG))
            {
                if (!formMan_.IsPause())
                {
                    g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                    apdat_.DrawNumImage(g, 26, formMan_.GetFps(), 5, 30);
                }
            }
            // Checkpoint 33 marks that the whole frame was drawn.
            errLine_ = 33;
        }
    }
}
