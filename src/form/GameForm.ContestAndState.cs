/*
 * Renders the cooking contest screen and handles this form's resume, finish and state-change
 * hooks. DrawContest reads contest progress fields (task, frame, current judge index, winner,
 * scores, per-character task queues) and paints in fixed layers: a header with the dish being
 * judged, bobbing audience rows, the message window, the scoreboard, and then a stage whose
 * judges, characters, bubbles and dishes are collected as int arrays, sorted by depth and drawn.
 * ChangeState records a new state and refreshes the soft-key labels through SetStateSoftLabel,
 * which skips the update while a fade is running.
 */
using form;
using game;
using main;
using data;

using java.lang;
using java.util;
using kairo.unity.ui;
using kairo.unity.util;


namespace form
{
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// Draws one frame of the contest. Nothing is changed here except the draw-list entries,
        /// which are built fresh on every call.
        /// </summary>
        private void DrawContest(Graphics g)
        {
            // The contest definition is chosen by the value stored at save slot 40.
            ContestData contest = apdat_.contestData_[apdat_.save_.ints[40]];

            g.SetColor(0, 0, 0);
            g.FillRect(0f, 0f, 240f, 240f);

            int viewx = 0;
            int viewy = 0;
            int w = 240;
            int h = 140;
            apdat_.resContest_.DrawSeb(g, viewx, viewy, 0);
            g.SetColor(255, 255, 255);
            // The contest name is drawn at x 120, which is half the 240-pixel width, with anchor
            // value 2.
            g.DrawStringBold(contest.name_, 120, 6, Graphics.GetColorOfRGB(0, 76, 255),
                    2);

            //-----------------------
            //コンテストサイズは 80*51
            {
                int x = 78;
                int y = 40;
                int cw = 80;
                int ch = 51;
                // The dish panel is clipped to an 80x51 box, so a large dish picture cannot spill
                // onto the rest of the header.
                g.SetClip(x, y, cw, ch);
                //お題
                if (this.contestJudgNo_ < contestRecipe_.Length)
                {
                    // The current dish shows from frame 20 of task 3 through tasks 4 and 5. The
                    // index check keeps it from reading past the recipe array once every entry has
                    // been judged.
                    if ((contestTask_ == 3 && contestFrame_ >= 20) || contestTask_ >= 4 && contestTask_ <= 5)
                    {
                        Recipe recipe = contestRecipe_[contestJudgNo_];
                        apdat_.DrawCooks(g, x + cw / 2, y + ch - 25, recipe.cookType_, recipe.contents_,
                                true, 0, 0, false);
                    }
                }
                //勝利
                if (contestTask_ >= 8)
                {
                    // From task 8 on, the winner's dish is drawn instead. With task 8 and a judge
                    // index still in range, both dishes are drawn in the same box.
                    Recipe recipe = contestRecipe_[contestWinner_];
                    apdat_.DrawCooks(g, x + cw / 2, y + ch - 25, recipe.cookType_, recipe.contents_,
                            true, 0, 0, false);
                }
                // Render mode 1 is set to blend a white fill over the clipped box. Mode 0 is
                // restored right afterwards, so later drawing is not affected.
                g.SetRenderMode(1, 50, 205); //重ならないようブラックマスク
                g.SetColor(255, 255, 255);
                g.FillRect(x, y, cw, ch);
                g.SetRenderMode(0, 255, 0);
                g.ClearClip();
            }

            //-----------------------
            int posy = viewy + h + 16;
            // The four audience rows each move 1 pixel up or down every 15 ticks. The offsets 0,
            // 6, 4 and 13 keep them out of step. For example, at loopCounter_ 10 the first row is
            // at posy+0 and the second row, (16/15)%2, is at posy+1.
            apdat_.resContest_.DrawSeb(g, 0, posy + (this.loopCounter_ / 15) % 2, 2, 2);
            apdat_.resContest_.DrawSeb(g, 0, posy + ((this.loopCounter_ + 6) / 15) % 2, 2, 3);
            posy = viewy + h + 10;
            apdat_.resContest_.DrawSeb(g, 0, posy + ((this.loopCounter_ + 4) / 15) % 2, 2, 0);
            apdat_.resContest_.DrawSeb(g, 0, posy + ((this.loopCounter_ + 13) / 15) % 2, 2, 1);

            //-------

            //BGチップは 48 x 100
            int gyou = 240 - (48 + 6);

            // gyou is 240-54 = 186, the top of the scoreboard. The 38-pixel message window sits
            // above it, at msgtop = 148.
            int msgh = 38;
            int msgtop = gyou - msgh;

            apdat_.resContest_.DrawSeb(g, 0, msgtop, 5, 0);
            // A speaker of -1 leaves the window empty, -2 shows the system icon, and any other
            // value is drawn as that character's portrait with contestMsgFace_.
            if (this.contestMsgChara_ == -1)
            {
                //空セリフ
            }
            else if (this.contestMsgChara_ == -2)
            {
                //システムメッセージの場合
                apdat_.resContest_.DrawSeb(g, 12, (msgtop + msgh), 1, 1);
            }
            else
            {
                apdat_.DrawHuman(g, 12, (msgtop + msgh), 1, 2, this.contestMsgChara_, 0,
                        -1, contestMsgFace_);
            }

            // The text frame and its laid-out text appear only when there is a speaker, so an
            // empty message shows just the window background.
            if (this.contestMsgChara_ != -1)
            {
                apdat_.resContest_.DrawSeb(g, 0, msgtop, 5, 1);
                if (contestMsgLay_ != null) contestMsgLay_.Draw(g, 28, msgtop + 3);
            }
            apdat_.resContest_.DrawSeb(g, 0, gyou, 4, 0);
            //-------
            for (int i = 0; i < this.contestDisplay_.Length; i++)
            {
                // Each row is 16 pixels tall, starting 5 pixels below gyou. Row 0 is at y 191 and
                // row 1 is at y 207.
                int dy = gyou + 5 + i * 16;
                bool bold = false;
                // A row is highlighted while its entry is being judged (task 2 or later), or once
                // it is the winner (task 8 or later). Highlighted rows get their own background
                // frame and black text.
                if (this.contestJudgNo_ == i && this.contestTask_ >= 2) bold = true;
                if (this.contestTask_ >= 8 && i == this.contestWinner_) bold = true;
                if (bold)
                {
                    apdat_.resContest_.DrawSeb(g, 0, gyou, 4, 1 + i);
                }
                g.SetColor(255, 255, 255);
                if (bold)
                {
                    g.SetColor(0, 0, 0);
                }
                apdat_.resCom_.DrawSebAnchor(g, 46, dy + 11, 71, i + 1, 64);
                g.DrawString(apdat_.characters_[this.contestChara_[i]].name_, 62, dy, 17);

                // A display score of -1 means the entry has not been scored yet, so a dash is
                // shown in its place.
                if (this.contestDisplay_[i] == -1)
                {
                    g.DrawString("-", 185, dy, 4);
                }
                else
                {
                    g.DrawString(JString.ValueOf(this.contestDisplay_[i]), 185, dy, 4);
                }
            }

            //---------

            FastVector vec = new FastVector();
            // Each stage entry is laid out as [kind, x, y, depth, frame group, frame, ...extras].
            // A depth of int.MaxValue is later replaced by the entry's y. Every y gets zure added
            // when it is drawn.
            vec.AddElement(new int[] { 0, 0, 0, 0, 3, 0 }); //BG上段
            vec.AddElement(new int[] { 0, 161, 0, 0, 3, 1 }); //BG下段
            vec.AddElement(new int[] { 0, 145, 0, int.MaxValue, 1, 0 }); //BG下段

            // zure is 0+140-20 = 120. It is the vertical offset that turns the stage-relative y
            // values below into screen coordinates.
            int zure = viewy + h - 20;

            int baseX = 180;
            int intervalW = 22;
            for (int i = 0; i < contest.judge_.Length; i++)
            {
                int display = contest.judge_[i];
                int score = -1;
                // Judges stand 22 pixels apart, starting at x 180. Judge 2, for example, is at x
                // 224.
                int x = baseX + i * intervalW;
                //タスクによる上下移動
                int y = -5;
                int[] task = this.contestJudgTask_[i];
                int frameNo = 12;
                int face = 0;
                if (task != null)
                {
                    int taskNo = task[0];
                    int taskFrame = task[1];
                    if (taskNo == 1)
                    {
                        //クライマックスの揺れチェーン
                        int frameW = 10;
                        // For the last entry the reaction runs with 10-frame steps; for the others
                        // it uses 5-frame steps. That gives 90 or 45 frames in total.
                        if (this.contestJudgNo_ != this.contestChara_.Length - 1)
                        {
                            //笛が鳴る回数が変わる
                            frameW = 5;
                        }
                        frameNo = 24;
                        int fw = 0;
                        // fw grows by frameW at each test, so the faces run 0,2,3,4,5,4,5,4,5,
                        // each held for frameW frames, on group 24. With frameW 5, taskFrame 22
                        // falls in the fifth slot (20–24), which gives face 5. After the last slot
                        // the judge returns to the idle group 12.
                        if (taskFrame < (fw += frameW))
                        {
                            face = 0;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 2;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 3;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 4;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 5;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 4;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 5;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 4;
                        }
                        else if (taskFrame < (fw += frameW))
                        {
                            face = 5;
                        }
                        else
                        {
                            frameNo = 12;
                            face = 0;
                        }
                    }
                    else if (taskNo == 2)
                    {
                        //得点表示
                        if (taskFrame >= 0 && this.contestJudgNo_ < this.contestJudgeScore_.Length)
                        {
                            // The score bubble has depth 2, so it sorts above the judge at depth
                            // 1. Its entry carries the current entry's score as the number to
                            // draw.
                            vec.AddElement(new int[] { 2, x, y - 30, 2, 26, this.contestJudgeScore_[contestJudgNo_][i] }); //吹き出し
                            // This value ends up in the judge entry's last field, which the draw
                            // step passes to DrawHuman as the face.
                            score = this.contestJudgeFace_[contestJudgNo_][i];
                        }
                    }
                }
                // The judge entry puts the animation frame in field 5, the judge character in
                // field 6 and the face in field 7.
                vec.AddElement(new int[] { 1, x, y, 1, frameNo, face, display, score });
                if (contestJudgTask_[i] != null)
                {
                    int taskNo = contestJudgTask_[i][0];
                    if (taskNo == 0 || taskNo == 1)
                    {
                        // During judge tasks 0 and 1, a dish of the current recipe is placed
                        // beside the judge. Task 0 uses mode 1, which shows plate and contents.
                        // Task 1 uses mode 0, which shows the plate only.
                        vec.AddElement(new int[] { 4, x - 10, y - 2, 2, this.contestJudgNo_, taskNo == 0 ? 1 : 0 });
                    }
                }
            }

            //---------
            for (int i = 0; i < this.contestChara_.Length; i++)
            {
                //鍋持ちのプレイヤーの演出
                int chara = this.contestChara_[i];
                int frameNo = 7;
                int fno = 0;
                // Only the first queued task of a character is shown. With an empty queue the
                // character stands on group 7, frame 0.
                if (this.contestCharaTask_[i].elementCount > 0)
                {
                    //特別な処理
                    int[] tso = (int[])this.contestCharaTask_[i].elementData[0];
                    int taskNo = tso[0];
                    int time = tso[1];
                    int efx = contestPos_[i][0] + 5;
                    int efy = -10;
                    int effno = 9;
                    int eft2x = contestPos_[i][0] + 5;
                    int effno2 = 9;
                    int eft2y = -8;
                    // In task 0, the effect sprite and the extra body entry use depths 9 and 10.
                    if (taskNo == 0)
                    {
                        //紫鍋を作成開始
                        if (time == 0)
                        {
                            frameNo = 7;
                            vec.AddElement(new int[] { 5, efx, efy, effno, 39, 0 });
                        }
                        else if (time < 30)
                        {
                            frameNo = 81;
                            // The frame toggles every 3 ticks, but it is held at 0 for the first
                            // 6. While it is 1, a second body entry at depth 10 draws frame 2 on
                            // top.
                            fno = (time / 3) % 2;
                            if (time < 6) fno = 0; //一発目は出さない
                            if (fno == 1)
                            {
                                vec.AddElement(new
                                int[] { 3, contestPos_[i][0], contestPos_[i][1], 10, frameNo, 2, chara, -1 });
                            }
                            vec.AddElement(new int[] { 5, efx, efy, effno, 39, fno });
                        }
                        else
                        {
                            //紫骨付き鍋つくる ささっ ささっ
                            time -= 30;
                            frameNo = 51;
                            //ピカー処理
                            if (time < 4)
                            {
                                frameNo = 7;
                                vec.AddElement(new int[] { 5, efx, efy, effno, 39, 0 });
                            }
                            else if (time < 8)
                            {
                                fno = 0;
                            }
                            else if (time < 12)
                            {
                                fno = 1;
                            }
                            else
                            {
                                fno = 2 + (time - 12) / 4 % 2;
                                // The plate-only dish here uses the character's own index as the
                                // recipe index, with depth 9.
                                vec.AddElement(new int[] { 4, eft2x, eft2y, effno2, i, 0 });
                            }
                        }
                    }
                    else if (taskNo == 1)
                    {
                        //成功
                        if (time < 10)
                        {
                            //笑う
                            frameNo = 59;
                            fno = 1;
                        }
                        // After a success the character's dish is shown with its contents (mode
                        // 1). For the first 10 ticks the character also shows the laughing pose.
                        vec.AddElement(new int[] { 4, eft2x, eft2y, effno2, i, 1 });
                    }
                    else if (taskNo == 2)
                    {
                        //ステップ
                        int cx = tso[2] - contestPos_[i][0];
                        int cy = tso[3] - contestPos_[i][1];
                        if (cx < 0)
                        {
                            //向き左
                            frameNo = 4;
                        }
                        else
                        {
                            //向き右
                            frameNo = 3;
                        }
                        fno = apdat_.GetBodyFrame(frameNo, time);
                    }
                    else if (taskNo == 3)
                    {
                        //纏う
                        if (time < 5)
                        {
                        }
                        else if (time < 10)
                        {
                            frameNo = 6;
                            fno = apdat_.GetBodyFrame(frameNo, time);
                        }
                        else if (time < 20)
                        {
                            frameNo = 58;
                            fno = 0;
                        }
                    }
                    else if (taskNo == 5)
                    {
                        frameNo = 83;
                        fno = apdat_.GetBodyFrame(frameNo, time);
                        // tso[2] equal to -1 marks the case where the last character gets a speech
                        // bubble 35 pixels above its head for 40 ticks. The bubble has depth 100,
                        // so it sorts after every other entry.
                        if (tso[2] == -1 && i == this.contestChara_.Length - 1 && time < 40)
                        {
                            vec.AddElement(new int[] { 6, contestPos_[i][0], contestPos_[i][1] - 35, 100, 19, fno, chara, -1 });
                        }
                    }
                    else if (taskNo == 6)
                    {
                        frameNo = 84;
                        fno = 1;
                    }
                    else if (taskNo == 4)
                    {
                        frameNo = 82;
                        fno = apdat_.GetBodyFrame(frameNo, time);
                        if (tso[2] == -1 && i == this.contestChara_.Length - 1 && time < 40)
                        {
                            vec.AddElement(new int[] { 6, contestPos_[i][0], contestPos_[i][1] - 35, 100, 32, fno, chara, -1 });
                        }
                    }
                }

                // The body entry leaves its depth as int.MaxValue, so characters sort by their y
                // position.
                vec.AddElement(new int[] { 3, contestPos_[i][0], contestPos_[i][1], int.MaxValue, frameNo, fno, chara, -1 });
            }

            //表示順を整理
            for (int i = 0; i < vec.elementCount; i++)
            {
                int[] draw = (int[])vec.elementData[i];
                if (draw[3] == int.MaxValue)
                {
                    // Replacing the placeholder depth with y means entries lower on the stage are
                    // drawn later, in front.
                    draw[3] = draw[2]; //初期値はあたり判定と同じにしておく
                }
            }
            // This is an adjacent-pair sort in ascending depth order. Swaps happen only when the
            // earlier key is strictly larger, so entries with equal depth keep the order in which
            // they were added.
            for (int i = 0; i < vec.elementCount - 1; i++)
            {
                for (int j = vec.elementCount - 1; j > i; j--)
                {
                    int[] d0 = (int[])vec.elementData[j - 1];
                    int[] d1 = (int[])vec.elementData[j];
                    if (d0[3] > d1[3])
                    {
                        AppData.ArrayChange(vec, j, j - 1);
                    }
                }
            }

            // The stage is clipped to the top 240x140 area, so sprites that reach below it do not
            // cover the audience or the scoreboard.
            g.SetClip(0, viewy, w, h);
            for (int i = 0; i < vec.elementCount; i++)
            {
                int[] draw = (int[])vec.elementData[i];
                int x = draw[1];
                int yy = draw[2] + zure;
                int baseZ = draw[3];
                int frameNo = draw[4];
                int frame = draw[5];
                switch (draw[0])
                {
                    case 0:
                        apdat_.resContest_.DrawSeb(g, x, yy, frameNo, frame);
                        break;
                    case 1:
                    case 3:
                        int chara = draw[6];
                        int face = draw[7];
                        Recipe recipe = null;
                        // Every human entry is given the recipe under judgement, or null once the
                        // judge index has passed the last recipe.
                        if (contestJudgNo_ < contestRecipe_.Length)
                        {
                            recipe = contestRecipe_[contestJudgNo_];
                        }
                        apdat_.DrawHuman(g, x, yy, frameNo, frame, chara, 0, -1, face, recipe);
                        break;
                    case 2:
                        apdat_.DrawFukidashiWindow(g, x, yy, 5);
                        // For bubbles, field 4 is the number image group and field 5 is the value
                        // to print, 15 pixels above the bubble.
                        apdat_.DrawNumImage(g, frameNo, (long)frame, x, yy - 15, 0, 2);
                        break;
                    case 4:
                        // Field 4 of a dish entry is a recipe index. Mode 0 draws the plate only,
                        // 1 draws the plate and contents, and 2 draws the contents only.
                        recipe = contestRecipe_[frameNo];
                        if (frame == 0 || frame == 1)
                        {
                            apdat_.resGame_.DrawSeb(g, x, yy, 9, recipe.plate_);
                        }
                        if (frame == 1 || frame == 2)
                        {
                            apdat_.DrawMiniCooks(g, x, yy, recipe.cookType_, recipe.contents_, true);
                        }
                        break;
                    case 5:
                        apdat_.resGame_.DrawSeb(g, x, yy, frameNo, frame);
                        break;
                    case 6:
                        apdat_.DrawFukidashi(g, x, yy, frameNo, frame);
                        break;
                }
            }
            // The confetti is drawn after the sorted stage, so it always appears on top, and it is
            // still inside the stage clip. Each particle is stored as x, y and frame.
            if (confettis_ != null)
            {
                for (int i = 0; i < confettis_.elementCount; i++)
                {
                    int[] ef = (int[])confettis_.elementData[i];
                    apdat_.resContest_.DrawSeb(g, ef[0], ef[1], 6, ef[2]);
                }
            }
            g.ClearClip();

            // This registers touch mode 2 with the game view for this frame.
            surface.GameView.AddTouch(2);
        }

        public override bool Resume()
        {
            base.Resume();
            return true;
        }

        /// <summary>
        /// This releases what the game scene built up: popups, effects, humans, recipe images and
        /// the map. It then restores the screen orientation.
        /// </summary>
        public override bool Finish()
        {
            base.Finish();
            apdat_.ClearPopupMessages();
            apdat_.effect_.RemoveAllElements();
            apdat_.RemoveAllHumans();
            apdat_.RemoveAllRecipeImages();
            apdat_.map_.Dispose();
            app_.ResetOrientation();
            return true;
        }

        public void ChangeState(int state)
        {
            // The labels are computed from the incoming state, so calling this before state_ is
            // assigned still shows the labels for the new state.
            SetStateSoftLabel(state);
            this.frame_ = 0;
            this.dialog_ = null;
            this.state_ = state;
            // Scene mode is on only for state 6 and is cleared for every other state. The frame
            // counter, dialog and track-building flag are reset on every change.
            if (this.state_ == 6)
            { //FUSIGI_SINKU
                this.sceneMode_ = true;
            }
            else
            {
                this.sceneMode_ = false;
            }
            this.isBuildTrack_ = false;
        }

        public void SetStateSoftLabel()
        {
            SetStateSoftLabel(this.state_);
        }

        public void SetStateSoftLabel(int state)
        {
            // While fadeType_ is anything other than -1, the labels are left as they are. They are
            // not updated later unless this method is called again.
            if (this.fadeType_ != -1)
            {
                //何か実行中なので除外
                return;
            }

            // softLabels_ holds a left and right label index for each state. A null pair leaves
            // the labels unchanged.
            int[] sls = softLabels_[state];
            if (sls != null)
            {
                int l = sls[0];
                int r = sls[1];
                // In these build situations, a chip model that can rotate changes the left key to
                // label 9, which is rotate and confirm.
                if ((state == 1) ||
                        (state == 2 && this.buildRoadStartX_ == -1) ||
                        (state == 4 && this.buildNo_ != -1))
                {

                    data.ChipModel model = apdat_.chipModels_[this.buildNo_];
                    if (model.CheckRotate())
                    {
                        l = 9; //回転・決定
                    }
                }
                // Once a road start point is set in state 2, the right key is forced to label 16,
                // which is confirm only.
                if (state == 2 && this.buildRoadStartX_ != -1)
                {
                    r = 16; //決定のみ
                }

                SetSoftLabel(AppData.softLabels_[l],
                        AppData.softLabels_[r], null, null);
            }
        }
    }
}
