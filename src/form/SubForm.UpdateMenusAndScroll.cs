/*******************************

  サブフォームクラス


********************************/

using System;
using java.lang;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.io;



namespace form
{
    public partial class SubForm : MyFormBase
    {
        //----------

        /// <summary>
        /// フレーム更新
        /// </summary>
        /// <returns>
        ///  true  なにもしない
        ///  false  メインフォームがなくなったので、フォームマネージャを終了する
        /// </returns>
        bool _update4()
        {
            // Tasting runs as a state machine on mode_: 0 is a fixed opening, 1 works through the
            // queued parameter sets in ary1_ and animates value changes, 2 is a short pause, and 3
            // rolls up the quality rank and price and waits for B to show the result. frame_ is
            // the timer for every stage, and some stages start it at a negative value to get a
            // lead-in.
            if (type_ == TYPE_TASTING)
            {
                // レシピ作成
                game.Recipe recipe = apdat_.trialRecipe_;
                // 取得するパラメータが何かあるか
                object[] param = null;
                // The head of ary1_ is the parameter set for the step now on screen. Index 2 holds
                // per-element deltas and index 3 holds affinity deltas. When the queue is empty,
                // param stays null and nothing below is applied.
                if (ary1_.elementCount > 0)
                {
                    param = (object[])ary1_.elementData[0];
                }
                // frame_ is set to -20 whenever a new queue entry starts, so this block waits out
                // that negative lead-in. It runs only in mode 1 with a parameter set present.
                if (mode_ == 1 && frame_ >= -10 && param != null && frame_ >= 0)
                {
                    if (textLay_ != null)
                    {
                        textLay_.Frame();
                    }
                    // Above 0, frame_ advances only while the text layer reports IsEnd, so frame 5
                    // is reached once per entry, after its message has fully shown. If textLay_ is
                    // null, frame_ stops at 1 and the deltas are never applied.
                    if (frame_ == 5)
                    {
                        apdat_.PlaySe(12);
                        if (param[2] != null)
                        {
                            // Zero deltas are skipped, so their counters stay idle at -1 and do
                            // not hold up effEnd.
                            int[] elements = (int[])param[2];
                            for (int i = 0; i < elements.Length; i++)
                            {
                                if (elements[i] == 0)
                                {
                                    continue;
                                }
                                // Row 0 of qlist1_ holds points still waiting to move into the
                                // recipe, and it accumulates across entries. Row 1 keeps only this
                                // entry's delta. Setting qlist2_[0][i] to 0 starts that element's
                                // transfer counter.
                                qlist1_[0][i] = qlist1_[0][i] + elements[i];
                                qlist1_[1][i] = elements[i];
                                qlist2_[0][i] = 0;
                            }
                        }
                        if (param[3] != null)
                        {
                            // Affinity changes go straight into the recipe instead of draining
                            // over frames; only a display counter in qlist2_ row 1 is started.
                            int[] affs = (int[])param[3];
                            for (int i = 0; i < affs.Length; i++)
                            {
                                if (affs[i] == 0)
                                {
                                    continue;
                                }
                                // The affinity is clamped to the valid index range of
                                // AFFINITY_RATIO. For example, with five entries, 3 + 4 gives 7,
                                // which is clamped to 4. A result below zero becomes 0.
                                recipe.affinities_[i] = main.AppData.Clamp(recipe.affinities_[i] + affs[i], 0, data.IngredientData.AFFINITY_RATIO.Length - 1);
                                qlist2_[1][i] = 0;
                            }
                        }
                    }
                }
                // The opening plays for 54 frames. After that, mode 1 starts at -20, so the first
                // entry gets the same lead-in as the later ones.
                if (mode_ == 0)
                {
                    // 開始演出
                    frame_++;
                    if (frame_ >= 54)
                    {
                        mode_ = 1;
                        frame_ = -20;
                    }
                }
                else if (mode_ == 1)
                {
                    // メッセージ演出
                    if (frame_ <= 0 || (textLay_ != null && textLay_.IsEnd()))
                    {
                        // Negative frames count up on their own. Positive frames wait for the text
                        // to finish, which keeps the frame-5 delta step behind the message.
                        frame_++;
                    }
                    // メッセージ演出完了チェック
                    bool effEnd = true;
                    // effEnd is true only when every qlist2_ counter is idle (-1) and no element
                    // has pending points left in qlist1_[0]. B cannot advance past an entry while
                    // numbers are still moving.
                    for (int i = 0; i < qlist2_.Length; i++)
                    {
                        for (int j = 0; j < qlist2_[i].Length; j++)
                        {
                            if (qlist2_[i][j] != -1)
                            {
                                effEnd = false;
                            }
                        }
                    }
                    for (int i = 0; i < qlist1_[0].Length; i++)
                    {
                        if (qlist1_[0][i] != 0)
                        {
                            effEnd = false;
                        }
                    }
                    // A first B press flushes text that is still printing. A later press, once the
                    // animations are done and the deltas have been applied (frame_ > 5), drops the
                    // current entry. If entries remain, frame_ goes back to -20 so the next one
                    // replays the lead-in and reaches frame 5 again.
                    if (canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_B))
                    {
                        if (textLay_ != null)
                        {
                            if (!textLay_.IsEnd())
                            {
                                textLay_.Flush();
                            }
                            else if (effEnd && frame_ > 5)
                            {
                                if (ary1_.elementCount > 0)
                                {
                                    ary1_.RemoveElementAt(0);
                                }
                                if (ary1_.elementCount > 0)
                                {
                                    frame_ = -20;
                                }
                                // Sprite 27 is rewound to its first frame each time an entry is
                                // confirmed.
                                apdat_.resCom_.seb[27].SetCurFrame(0);
                            }
                        }
                    }
                    // This check runs every frame in mode 1. An empty queue, including one that
                    // was empty from the start, moves to mode 2 and sets the plate from the final
                    // valueRank_. The value-up loop below still runs on this frame.
                    if (ary1_.elementCount == 0)
                    {
                        mode_ = 2;
                        frame_ = 0;
                        recipe.plate_ = game.Recipe.GetPlate(recipe.valueRank_);
                    }

                    // 値アップ
                    for (int i = 0; i < qlist2_.Length; i++)
                    {
                        // Each counter that is not -1 counts up once per frame. Row 0 drives the
                        // point transfer, row 1 the affinity display and row 2 the rank-change
                        // display.
                        for (int j = 0; j < qlist2_[i].Length; j++)
                        {
                            if (qlist2_[i][j] != -1)
                            {
                                qlist2_[i][j]++;
                                if (i == 0)
                                {
                                    // 該当ランクまでの必要ランクポイントに達した時
                                    if (qlist2_[i][j] > 2 && qlist1_[0][j] != 0)
                                    {
                                        // Transfer starts once the counter passes 2. Each frame it
                                        // moves a fifth of the remaining pending points, with at
                                        // least 1. For example, 12 pending moves 2, then 2 (from
                                        // 10), then 1 per frame from 8 down to 0.
                                        int x = main.AppData.ClampMin(JMath.Abs(qlist1_[0][j]) / 5, 1);
                                        if (qlist1_[0][j] > 0)
                                        {
                                            // p is the point total the element needs for its next
                                            // rank, and -1 means it cannot rank up. In that case
                                            // the pending points still drain, but nothing is added
                                            // to elementsPoint_.
                                            int p = recipe.GetRankUpPoint(j);
                                            qlist1_[0][j] -= x;
                                            if (p != -1)
                                            {
                                                recipe.elementsPoint_[j] += x;
                                                // ランクポイントが規定値に達したらランクアップ
                                                if (recipe.elementsPoint_[j] >= p)
                                                {
                                                    recipe.elementRank_[j]++;
                                                    if (game.Recipe.IsQualityElement(j))
                                                    {
                                                        recipe.qualityRank_++;
                                                    }
                                                    else
                                                    {
                                                        recipe.valueRank_++;
                                                    }
                                                    // The overflow carries into the new rank. With p =
                                                    // 10 and 8 points, adding 3 gives 11, which raises
                                                    // the rank and leaves 1. At most one rank is gained
                                                    // per frame. Setting row 2 to 0 starts the
                                                    // rank-change display.
                                                    recipe.elementsPoint_[j] %= p;
                                                    qlist2_[2][j] = 0;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Negative pending points move up toward zero by x,
                                            // and the same amount is taken from the element's
                                            // points.
                                            qlist1_[0][j] += x;
                                            recipe.elementsPoint_[j] -= x;
                                            // At rank 1 or below, points cannot go under zero, so
                                            // the rank-down step below cannot fire.
                                            if (recipe.elementsPoint_[j] < 0 && recipe.elementRank_[j] <= 1)
                                            {
                                                recipe.elementsPoint_[j] = 0;
                                            }
                                            // ランクポイントが0を切ったらランクダウン
                                            if (recipe.elementsPoint_[j] < 0)
                                            {
                                                // On a rank-down, the element rank and either the
                                                // quality or the value rank drop together, mirroring
                                                // the rank-up path.
                                                recipe.elementRank_[j]--;
                                                if (game.Recipe.IsQualityElement(j))
                                                {
                                                    recipe.qualityRank_--;
                                                }
                                                else
                                                {
                                                    recipe.valueRank_--;
                                                }
                                                // GetRankUpPoint is called after the decrement, and
                                                // the negative remainder is taken from that
                                                // threshold. For example, -2 with p = 10 leaves 8.
                                                int p = recipe.GetRankUpPoint(j);
                                                recipe.elementsPoint_[j] = p + recipe.elementsPoint_[j];
                                                qlist2_[2][j] = 0;
                                            }
                                        }
                                    }
                                    // The transfer counter goes idle only after more than 20
                                    // frames and once pending points reach zero, so a large
                                    // transfer keeps it running past frame 20.
                                    if (qlist2_[i][j] > 20 && qlist1_[0][j] == 0)
                                    {
                                        qlist2_[i][j] = -1;
                                    }
                                }
                                else if (i == 1)
                                {
                                    // Affinity and rank-change displays simply end after 21
                                    // frames.
                                    if (qlist2_[i][j] > 20)
                                    {
                                        qlist2_[i][j] = -1;
                                    }
                                }
                                else if (i == 2)
                                {
                                    if (qlist2_[i][j] > 20)
                                    {
                                        qlist2_[i][j] = -1;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (mode_ == 2)
                {
                    // 先進ゲージア演出
                    frame_++;
                    // After a 16-frame pause, the gauge stage begins. value1_ is the displayed
                    // quality rank and value2_ the displayed price, and both count up from 0.
                    // select_ is reused here as the sub-step.
                    if (frame_ > 15)
                    {
                        mode_ = 3;
                        frame_ = 0;
                        select_ = 0;
                        value1_ = 0;
                        value2_ = 0;
                    }
                }
                else if (mode_ == 3)
                {
                    // 先進ゲージ演出
                    if (select_ == 0)
                    {
                        // 待ち
                        frame_++;
                        if (frame_ > 15)
                        {
                            select_ = 1;
                            frame_ = 0;
                        }
                    }
                    else if (select_ == 1)
                    {
                        frame_++;
                        // The displayed quality rank rises by one every second frame until it
                        // equals qualityRank_. It then holds for 11 frames, and the price step
                        // starts at -5, which adds a short lead-in.
                        if (recipe.qualityRank_ == value1_)
                        {
                            if (frame_ > 10)
                            {
                                select_ = 2;
                                frame_ = -5;
                            }
                        }
                        else
                        {
                            if (frame_ > 1)
                            {
                                value1_++;
                                frame_ = 0;
                            }
                        }
                    }
                    else if (select_ == 2)
                    {
                        frame_++;
                        // 価値演出
                        if (game.Recipe.GetPrice(recipe.valueRank_) <= value2_)
                        {
                            // Once the rolled-up price reaches or passes the real price, it holds
                            // for 11 frames. Then it snaps to the exact price and plays jingle 4.
                            // For example, for a price of 180 the display shows 0, 50, 100, 150
                            // and 200, then settles on 180.
                            if (frame_ > 10)
                            {
                                select_ = 3;
                                frame_ = 0;
                                value2_ = game.Recipe.GetPrice(recipe.valueRank_);
                                apdat_.PlayJingle(4);
                            }
                        }
                        else
                        {
                            // frame_ is reset to 0 after each step and incremented before this
                            // test, so once the -5 lead-in is over the price rises by 50 every
                            // frame.
                            if (frame_ > 0)
                            {
                                value2_ += 50;
                                frame_ = 0;
                            }
                        }
                    }
                    else if (select_ == 3)
                    {
                        frame_++;
                        // 完了
                        if (canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_B))
                        {
                            // B records best-ever values in the save: highest quality rank in
                            // ints[67], highest price in ints[68] and highest plate in ints[69].
                            // Each is written only when the new value is larger.
                            game.Recipe r = apdat_.trialRecipe_;
                            if (r.qualityRank_ > apdat_.save_.ints[67])
                            {
                                apdat_.save_.ints[67] = r.qualityRank_;
                            }
                            if (r.GetPrice(false) > apdat_.save_.ints[68])
                            {
                                apdat_.save_.ints[68] = r.GetPrice(false);
                            }
                            if (r.plate_ > apdat_.save_.ints[69])
                            {
                                apdat_.save_.ints[69] = r.plate_;
                            }
                            // The result form takes the recipe reference before TrialCookFinish is
                            // called. It is pushed, and this form pops itself, so the result
                            // replaces the tasting screen.
                            SubForm frmRes = new SubForm(TYPE_TRIAL_RESULT);
                            frmRes.recipe_ = apdat_.trialRecipe_;
                            apdat_.TrialCookFinish();
                            Push(frmRes);
                            return Pop();
                        }
                    }
                }

            }
            else if (type_ == TYPE_CONSULTING)
            {
                // コンサル（提案依頼）
                if (dialog_ != null)
                {
                    // dialog_ holds a sub form opened by this screen. Its selection index into
                    // planData_ comes from the current page and row of qlist1_.
                    data.PlanData pd = apdat_.planData_[qlist1_[page_][select_]];
                    // Result 0 starts the plan. Any other result just drops the dialog at the end
                    // of this block.
                    if (dialog_.result_ == 0)
                    {
                        // For a level-up plan, the chosen cook is set to state 2. The matching map
                        // human has its script cleared and, if it is in state 6 or 2, is put into
                        // state 0. The plan then starts with that character's level-up data and
                        // name.
                        if (dialog_.type_ == TYPE_LEVELUP_COOKSELECT)
                        {
                            data.Character chara = dialog_.chara_;
                            chara.ChangeState(2);
                            game.Human human = apdat_.SearchHuman(chara.id_);
                            if (human != null)
                            {
                                human.ClearScript();
                                if (human.state_ == 6 || human.state_ == 2)
                                {
                                    human.ChangeState(0); // 移動停止
                                }
                            }

                            apdat_.StartPlan(pd, chara.GetLevelupData(), chara.name_, null);
                        }
                        else
                        {
                            // Other plans start with their own cost.
                            apdat_.StartPlan(pd, pd.GetCost(), null, null);
                        }
                        // 新着フラグを書き換え
                        for (int j = 0; j < list2_.Length; j++)
                        {
                            // Entries in list2_ above zero mark plans shown as new. They are
                            // cleared by planData_ index once a plan has been started.
                            if (list2_[j] > 0)
                            {
                                apdat_.planData_[j].new_ = false;
                            }
                        }
                        apdat_.eventNum_[188] = 1;

                        // The number of plans that can run at once, ints[72], is reduced
                        // by each plan in state 2 or 5. This is counted after the new plan starts,
                        // so if the new plan used the last slot the form closes.
                        int notesCount = apdat_.save_.ints[72];
                        for (int i = 0; i < apdat_.planData_.Length; i++)
                        {
                            if (apdat_.planData_[i] != null)
                            {
                                if (apdat_.planData_[i].state_ == 2 || apdat_.planData_[i].state_ == 5)
                                {
                                    notesCount--;
                                }
                            }
                        }
                        if (notesCount <= 0)
                        {
                            return Pop();
                        }
                    }
                    // The dialog is cleared whatever its result, so a result is handled only once.
                    dialog_ = null;
                }
                // page更新と位置補正
                int _p = page_;
                if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_L))
                {
                    // Pages wrap. With 4 pages, L from page 0 goes to 3 and R from page 3 goes to
                    // 0.
                    page_ = (page_ - 1 + qlist1_.Length) % qlist1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_R))
                {
                    page_ = (page_ + 1 + qlist1_.Length) % qlist1_.Length;
                }
                if (_p != page_)
                {
                    // On a page change, the cursor keeps its offset inside the visible window
                    // while the scroll is limited to the new page's length minus 4 rows. For
                    // example, scroll 5 with select 7 (offset 2) on a 6-item page becomes scroll 2
                    // with select 4.
                    int p_ = select_ - scrollValue_;
                    scrollValue_ = main.AppData.ClampMax(scrollValue_, qlist1_[page_].Length - 4);
                    select_ = scrollValue_ + p_;
                }
                // The list shows 4 rows. ScrollControl moves select_ and keeps scrollValue_ around
                // it.
                ScrollControl(qlist1_[page_].Length, 4);
                // -1 in qlist1_ marks an empty slot, which cannot be selected.
                if (canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_B) && qlist1_[page_][select_] != -1)
                {
                    data.PlanData pd = apdat_.planData_[qlist1_[page_][select_]];
                    if (pd.state_ == 2 || pd.state_ == 5)
                    {
                        return Push("その提案は既に実行中です");
                    }

                    // This is the same capacity count as after a start, done before confirming.
                    // The allowed number of running plans is reduced by each plan in state 2 or 5.
                    int notesCount = apdat_.save_.ints[72];
                    for (int i = 0; i < apdat_.planData_.Length; i++)
                    {
                        if (apdat_.planData_[i] != null)
                        {
                            if (apdat_.planData_[i].state_ == 2 || apdat_.planData_[i].state_ == 5)
                            {
                                notesCount--;
                            }
                        }
                    }
                    if (notesCount <= 0)
                    {
                        return Push("これ以上同時に実行出来ません");
                    }

                    // Plan type 1 is a level-up. With no staff, event 182 plays and nothing opens.
                    // Otherwise event 183 plays and the cook-select form is pushed as dialog_, so
                    // its result is handled at the top of this branch.
                    if (pd.type_ == 1)
                    {
                        // レベルアップ演出
                        if (apdat_.staves_.elementCount == 0)
                        {
                            apdat_.ExecEvent(182);
                        }
                        else
                        {
                            apdat_.ExecEvent(183);
                            SubForm subForm = new SubForm(TYPE_LEVELUP_COOKSELECT);
                            return Push(dialog_ = subForm);
                        }
                    }
                    else
                    {
                        // コインの場合の値チェック
                        if (pd.GetCostType() == 1)
                        {
                            // Cost type 1 is checked against the money in lngs[0]. All other cost
                            // types are checked against the coin count in ints[45].
                            if (pd.cost_ > apdat_.save_.lngs[0])
                            {
                                return Push("お金が足りません");
                            }
                        }
                        else
                        {
                            if (pd.cost_ > apdat_.save_.ints[45])
                            {
                                return Push("すしｺｲﾝが足りません");
                            }
                        }
                        // This is a yes/no confirmation with the plan name in place of <0>.
                        // Starting the plan happens only when a dialog result arrives.
                        Push(LT("『<0>』を\n実行します", pd.name_), BUTTONSTR_HAI_IIE);
                    }
                }
                else if (apdat_.IsPushSoftLabel(2))
                {
                    // 新着解除
                    for (int j = 0; j < list2_.Length; j++)
                    {
                        if (list2_[j] > 0)
                        {
                            apdat_.planData_[j].new_ = false;
                        }
                    }

                    // Closing with soft label 2 clears the new flags and plays event 188 the first
                    // time only.
                    if (!apdat_.CheckAlreadyEvent(188))
                    {
                        apdat_.ExecEvent(188);
                    }
                    return Pop();
                }
            }
            else if (type_ == TYPE_RECIPE_UPDATE)
            {
                // レシピ更新
                if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_U))
                {
                    // The text scrolls in 19-pixel steps between 0 and value1_ - 114. For example,
                    // value1_ = 300 allows 0 to 186.
                    scrollValue_ = main.AppData.Clamp(scrollValue_ - 19, 0, value1_ - 114);
                }
                else if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_D))
                {
                    scrollValue_ = main.AppData.Clamp(scrollValue_ + 19, 0, value1_ - 114);
                }
                // 演出
                frame_++;
                // B is ignored for the first 7 frames, so a held or repeated press cannot close
                // the screen as soon as it opens.
                if (frame_ > 6)
                {
                    mode_ = 1;
                }
                if (mode_ == 1)
                {
                    if (canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_B))
                    {
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_CUSTOMER_LIST)
            {
                // お客さん情報
                ScrollControlTable(list1_.Length, 4);
                // B is read here but does nothing. Only soft label 2 closes the customer list.
                if (canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_B))
                {
                }
                else if (apdat_.IsPushSoftLabel(2))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_UPKEEP)
            {
                // 維持費
                frame_ = (frame_ + 1) % 20;
                // frame_ cycles from 0 to 19. The list scrolls one row at a time and shows 7 rows,
                // so the scroll range is 0 to count - 7.
                if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_U))
                {
                    scrollValue_ = main.AppData.Clamp(scrollValue_ - 1, 0, ary1_.elementCount - 7);
                }
                else if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_D))
                {
                    scrollValue_ = main.AppData.Clamp(scrollValue_ + 1, 0, ary1_.elementCount - 7);
                }
                else if (apdat_.IsPushSoftLabel(2))
                {
                    // 終了
                    return Pop();
                }
            }
            else if (type_ == TYPE_FACILITY_TOP10)
            {
                // コイン増加ランキング
                frame_ = (frame_ + 1) % 20;
                // This ranking shows 7 rows, and each entry of ary1_ is a building.
                ScrollControl(ary1_.elementCount, 7);
                if (canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_B))
                {
                    // Choosing a building starts catching its map chip in the game form. The game
                    // form becomes current, and this form pops.
                    if (select_ < ary1_.elementCount)
                    {
                        game.Building b = (game.Building)ary1_.elementData[select_];
                        apdat_.frmGame_.StartCatch(b.mapchip_);
                        formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
                        return Pop();
                    }
                }
                else if (apdat_.IsPushSoftLabel(2))
                {
                    return Pop();
                }
            }
            else if (type_==TYPE_NOTES)
            {
                // On the notes screen, either soft label 2 or B closes it.
                if (apdat_.IsPushSoftLabel(2, kairo.unity.ui.Canvas.NKEY_B))
                {
                    return Pop();
                }
            }

            // Soft labels are refreshed every frame that did not return early, because some types
            // change them based on the selection.
            SetSoftlabel();
            return true;
        }

        /// <summary>
        /// スクロール制御
        /// </summary>
        /// <param name="num"></param>
        /// <param name="showMax"></param>
        void ScrollControl(int num, int showMax)
        {
            // This is a convenience overload that moves and stores select_ directly.
            select_ = ScrollControl(num, showMax, select_);
        }

        /// <summary>
        /// スクロール制御
        /// </summary>
        /// <param name="num"></param>
        /// <param name="showMax"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        int ScrollControl(int num, int showMax, int value)
        {
            // An empty list always yields 0, and scrolling is left untouched.
            if (num <= 0) { return 0; }
            if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_U))
            {
                // The selection wraps. With 5 items, up from 0 gives 4 and down from 4 gives 0.
                value = (value - 1 + num) % num;
            }
            else if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_D))
            {
                value = (value + 1) % num;
            }
            // The scroll window is adjusted to the new value before it is returned.
            ScrollUpdate(num, showMax, value);
            return value;
        }

        /// <summary>
        /// スクロールの更新（呼び出し）
        /// </summary>
        /// <param name="num"></param>
        /// <param name="showMax"></param>
        public void ScrollUpdate(int num, int showMax)
        {
            ScrollUpdate(num, showMax, select_);
        }

        /// <summary>
        /// スクロールの更新
        /// </summary>
        /// <param name="num"></param>
        /// <param name="showMax"></param>
        /// <param name="value"></param>
        public void ScrollUpdate(int num, int showMax, int value)
        {
            // An empty list leaves scrollValue_ unchanged.
            if (num <= 0) { return; }

            // A value below the window makes it the last visible row. With showMax 4 and scroll 2,
            // value 6 sets the scroll to 3.
            if (value >= scrollValue_ + showMax)
            {
                scrollValue_ = value - (showMax - 1);
            }
            // A value above the window makes it the top row.
            if (value < scrollValue_)
            {
                scrollValue_ = value;
            }
            // The window is pulled back until it no longer runs past the end. For example, num 5,
            // showMax 4 and scroll 3 becomes 1. With fewer items than showMax, it goes back to 0.
            while (scrollValue_ > 0 && num < scrollValue_ + showMax)
            {
                scrollValue_--;
            }
        }

        /// <summary>
        /// テーブル型制御
        /// </summary>
        /// <param name="num"></param>
        /// <param name="showMax"></param>
        void ScrollControlTable(int num, int showMax)
        {
            // The table is a grid of columns with showMax rows each, and select_ counts down each
            // column in turn.
            if (num <= 0)
            {
                select_ = 0;
            }
            else
            {
                // The count is rounded up to a full column. For example, 10 items in columns of 4
                // gives 12, so L and R wrap over whole columns.
                int lineMaxValue = ((num + showMax - 1) / showMax) * showMax;   // CEIL
                // lineValue is the row inside the current column. U and D wrap within that column,
                // while L and R move select_ by one column and keep the row.
                int lineValue = select_ % showMax;
                if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_U))
                {
                    lineValue = (lineValue - 1 + showMax) % showMax;
                }
                else if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_D))
                {
                    lineValue = (lineValue + 1) % showMax;
                }
                else if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_L))
                {
                    select_ = (select_ - showMax + lineMaxValue) % lineMaxValue;
                }
                else if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_R))
                {
                    select_ = (select_ + showMax) % lineMaxValue;
                }

                // The column and row are recombined. For example, select 9 (column 2, row 1) with
                // R becomes (9 + 4) % 12 = 1, so column 0, row 1, gives 1.
                select_ = (select_ / showMax) * showMax + lineValue;
            }
            ScrollUpdateTable(num, showMax);
        }

        /// <summary>
        /// テーブル型のスクロールの更新
        /// </summary>
        /// <param name="num"></param>
        /// <param name="showMax"></param>
        public void ScrollUpdateTable(int num, int showMax)
        {
            // page_ here is the index of the column holding the selection. For example, select 9
            // with 4 rows gives column 2.
            if (num <= 0)
            {
                page_ = 0;
                return;
            }
            page_ =
                (select_ / showMax);
        }

        /// <summary>
        /// スクロールボタンの描画
        /// </summary>
        /// <param name="g"></param>
        /// <param name="wnd">ウィンドウ座標</param>
        /// <param name="num">要素数</param>
        /// <param name="showMax">１度に表示する数</param>
        /// <param name="expand">拡張</param>
        /// <param name="selectValueType">スクロール値のタイプ</param>
        void DrawScroll(Graphics g, int[] wnd, int num, int showMax, int expand, int selectValueType)
        {
            // A touch strip of type 12 is registered just right of the window box. It is 3 wide
            // and spans the box height minus 2 plus expand. The option carries num, showMax and
            // selectValueType so the touch handler can map a touch to a scroll position.
            surface.GameView.AddTouch(g,
                12,
                wnd[MyFormBase.WNDRET_BOX_RIGHT] + 2,
                wnd[MyFormBase.WNDRET_BOX_TOP] + 1,
                3,
                wnd[MyFormBase.WNDRET_BOX_BOTTOM] - wnd[MyFormBase.WNDRET_BOX_TOP] - 2 + expand,
                262144,
                TouchOption.Create(new int[] { num, showMax, selectValueType }));
        }

        /// <summary>
        /// スクロールボタンの描画
        /// </summary>
        /// <param name="g"></param>
        /// <param name="wnd">ウィンドウ座標</param>
        /// <param name="num">要素数</param>
        /// <param name="showMax">１度に表示する数</param>
        /// <param name="expand">拡張</param>
        /// <param name="value">スクロール値</param>
        /// <param name="selectValueType">スクロール値のタイプ</param>
        void DrawScroll(Graphics g, int[] wnd, int num, int showMax, int expand, int value, int selectValueType)
        {
            // This registers the same touch strip as the six-argument overload.
            surface.GameView.AddTouch(g,
                12,
                wnd[MyFormBase.WNDRET_BOX_RIGHT] + 2,
                wnd[MyFormBase.WNDRET_BOX_TOP] + 1,
                3,
                wnd[MyFormBase.WNDRET_BOX_BOTTOM] - wnd[MyFormBase.WNDRET_BOX_TOP] - 2 + expand,
                262144,
                TouchOption.Create(new int[] { num, showMax, selectValueType }));
        }

        /// <summary>
        /// メニューの追加
        /// </summary>
        void AddMenu(int menuId, int state)
        {
            // The list is created on first use. Each entry is {menuId, state}, and DrawMenu shows
            // state 0 in grey.
            if (menus_ == null)
            {
                menus_ = new int[0][];
            }
            // The array grows by one and the existing entries are copied, so items keep the order
            // in which they were added.
            int[][] newMenus = new int[menus_.Length + 1][];
            if (menus_.Length > 0)
            {
                JSystem.Arraycopy(menus_, 0, newMenus, 0, menus_.Length);
            }
            newMenus[newMenus.Length - 1] = new int[] { menuId, state };
            menus_ = newMenus;
        }

        /// <summary>
        /// オプションメニューの描画
        /// </summary>
        /// <param name="g"></param>
        void DrawMenu(Graphics g, int type)
        {
            // The cursor image is shown by default.
            DrawMenu(g, type, true);
        }
        void DrawMenu(Graphics g, int type, bool cursor)
        {
            // Rows overlap by one pixel. For example, height 26 and 5 items give a step of 25 and
            // a frame height of 25 * 5 + 3 = 128.
            int expandH = menuHeight_ - 1;
            int fh = expandH * menus_.Length + 3;
            int fw = MENU_WIDTH[type];
            // Type 2 menus are 10 pixels wider outside Japanese.
            if (!Jp() && type == 2)
            {
                fw += 10;
            }
            int x = 0;
            int y = 0;
            // If the menu would run past the right or bottom edge of the game area at the current
            // origin, it is shifted left or up to fit.
            if (g.GetOriginX() + fw > view_.GetGameWidth())
            {
                x = view_.GetGameWidth() - fw - g.GetOriginX();
            }
            if (g.GetOriginY() + fh > view_.GetGameHeight())
            {
                y = view_.GetGameHeight() - fh - g.GetOriginY();
            }

            g.SetColor(Graphics.GetColorOfRGB(32, 32, 32));
            // frame_ runs from 0 to 3, as capped by FrameMenu, and grows the box from nothing to
            // full size. At frame 1 it is one third of fw by fh.
            g.DrawRect(x, y, fw * frame_ / 3, fh * frame_ / 3);

            // 枠
            g.SetColor(Graphics.GetColorOfRGB(149, 76, 11));
            g.DrawRect(x, y, (fw - 1) * frame_ / 3, (fh - 1) * frame_ / 3);

            // 内側
            g.SetColor(Graphics.GetColorOfRGB(87, 44, 23));
            g.DrawRect(x, y, (fw - 1) * frame_ / 3, 0);

            for (int i = 0; i < menus_.Length; i++)
            {
                int[] m = menus_[i];
                // The row sprites scale with the same opening: 333, 666, then 1000.
                int anim = 1000 * frame_ / 3;

                // Each menu type uses two sprite frames, and the second one marks the selected
                // row.
                int f = type * 2;
                if (i == select_)
                {
                    f++;
                }
                apdat_.DrawSeb(g, x + 1, y + 1 + expandH * i, apdat_.resCom_.seb[18], apdat_.resCom_.img, f, anim, anim, -1, menuHeight_);
                // 文字
                int sx = x + 10;
                if (type == 0)
                {
                    sx += 10;
                }
                int sy = y + 5 + expandH * i;
                // 24-pixel rows move the text up by 1 pixel.
                if (menuHeight_ == 24)
                {
                    sy--;
                }

                int dx = 0;
                // textY is the text's y position, and the selected row is raised by one pixel.
                int textY = sy + 3;
                string str = LT(MENU_STR[m[0]]).Trim();
                if (type_ == TYPE_MAIN_MENU)
                {
                    // Main menu ids map to zodiac icon kinds. Ids not listed use kind 0, the same
                    // as id 11.
                    int kind = 0;
                    switch (m[0])
                    {
                        case 10:
                            kind = 4;
                            break;
                        case 0:
                            kind = 5;
                            break;
                        case 11:
                            kind = 0;
                            break;
                        case 12:
                            kind = 2;
                            break;
                        case 20:
                            kind = 6;
                            break;
                        case 18:
                            kind = 3;
                            break;
                        case 26:
                            kind = 1;
                            break;
                    }
                    // 星座マーク
                    if (menuHeight_ == 26)
                    {
                        // The icon is 19 pixels at row height 26 and 17 pixels otherwise.
                        apdat_.DrawSebScale(g, sx - 16, sy - 1, apdat_.resCom_.seb[14], kind, 19, 19);
                    }
                    else
                    {
                        apdat_.DrawSebScale(g, sx - 16, sy - 0, apdat_.resCom_.seb[14], kind, 17, 17);
                    }

                    // Main menu text is drawn from the center of the box plus 9, with anchor 2 at
                    // the DrawString call below.
                    dx = x + fw / 2 + 9;

                    // Touch areas carry the row index in the low bits with flag 131072 set. Main
                    // menu rows use touch type 8 and all other menus use 9.
                    surface.GameView.AddTouch(g, 8, x, y + expandH * i, fw, expandH, 131072 | i);
                }
                else
                {
                    // Save and command menus move the text 4 pixels left. Outside Japanese, every
                    // non-main menu moves 3 more.
                    if (type_ == TYPE_SAVE_MENU)
                    {
                        dx = sx - 4;
                    }
                    else if (type_ == TYPE_COMMAND_MENU)
                    {
                        dx = sx - 4;
                    }
                    else
                    {
                        dx = sx;
                    }
                    if (!Jp())
                    {
                        dx -= 3;
                    }

                    surface.GameView.AddTouch(g, 9, x, y + expandH * i, fw, expandH, 131072 | i);
                }

                // カテゴリメニューの場合はクラフトプラン数の表示
                if (type_ == TYPE_CONSUL_MENU && m[0] == 27)
                {
                    // Category rows of the consultation menu show how many plans each qlist1_ page
                    // holds, formatted to two digits.
                    str = str + LT(" <0>件", Format(qlist1_[0].Length, 2));
                }
                if (type_ == TYPE_CONSUL_MENU && m[0] == 28)
                {
                    str = str + LT(" <0>件", Format(qlist1_[1].Length, 2));
                }
                if (type_ == TYPE_CONSUL_MENU && m[0] == 29)
                {
                    str = str + LT(" <0>件", Format(qlist1_[2].Length, 2));
                }
                if (type_ == TYPE_CONSUL_MENU && m[0] == 30)
                {
                    str = str + LT(" <0>件", Format(qlist1_[3].Length, 2));
                }

                if (i == select_)
                {
                    textY--;
                }
                // Disabled rows (state 0) are grey whether selected or not. Other rows are black,
                // or white when selected.
                if (m[1] == 0)
                {
                    // 灰色
                    g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                }
                else if (i != select_)
                {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                }
                if (type_ == TYPE_MAIN_MENU)
                {
                    g.DrawString(str, dx, textY, 2);
                }
                else
                {
                    g.DrawString(str, dx, textY);
                }
                // アイコン
                int opType = m[0];
                bool newIcon = false;
                // Each case stops scanning at the first new entry. Id 20 counts an item only if it
                // is new and also has saleNum_ above 0. Ids 27 to 30 check plan categories 0, 2, 3
                // and 4. Ids 26 and 15 both check contests.
                switch (opType)
                {
                    case 11:
                        for (int j = 0; !newIcon && j < apdat_.chipModels_.Length; j++)
                        {
                            if (apdat_.chipModels_[j] != null)
                            {
                                newIcon = apdat_.chipModels_[j].new_;
                            }
                        }
                        break;
                    case 20:
                        for (int j = 0; !newIcon && j < apdat_.itemData_.Length; j++)
                        {
                            if (apdat_.itemData_[j] != null)
                            {
                                newIcon = apdat_.itemData_[j].new_ && apdat_.itemData_[j].saleNum_ > 0;
                            }
                        }
                        break;
                    case 18:
                        for (int j = 0; !newIcon && j < apdat_.planData_.Length; j++)
                        {
                            if (apdat_.planData_[j] != null)
                            {
                                newIcon = apdat_.planData_[j].new_;
                            }
                        }
                        break;
                    case 27:
                        if (type_ == TYPE_CONSUL_MENU)
                        {
                            for (int j = 0; !newIcon && j < apdat_.planData_.Length; j++)
                            {
                                if (apdat_.planData_[j] != null &&
                                    apdat_.planData_[j].category_ == 0)
                                {
                                    newIcon = apdat_.planData_[j].new_;
                                }
                            }
                        }
                        break;
                    case 28:
                        if (type_ == TYPE_CONSUL_MENU)
                        {
                            for (int j = 0; !newIcon && j < apdat_.planData_.Length; j++)
                            {
                                if (apdat_.planData_[j] != null &&
                                    apdat_.planData_[j].category_ == 2)
                                {
                                    newIcon = apdat_.planData_[j].new_;
                                }
                            }
                        }
                        break;
                    case 29:
                        if (type_ == TYPE_CONSUL_MENU)
                        {
                            for (int j = 0; !newIcon && j < apdat_.planData_.Length; j++)
                            {
                                if (apdat_.planData_[j] != null &&
                                    apdat_.planData_[j].category_ == 3)
                                {
                                    newIcon = apdat_.planData_[j].new_;
                                }
                            }
                        }
                        break;
                    case 30:
                        if (type_ == TYPE_CONSUL_MENU)
                        {
                            for (int j = 0; !newIcon && j < apdat_.planData_.Length; j++)
                            {
                                if (apdat_.planData_[j] != null &&
                                    apdat_.planData_[j].category_ == 4)
                                {
                                    newIcon = apdat_.planData_[j].new_;
                                }
                            }
                        }
                        break;
                    case 26:
                    case 15:
                        // コンテスト
                        for (int j = 0; !newIcon && j < apdat_.contestData_.Length; j++)
                        {
                            if (apdat_.contestData_[j] != null)
                            {
                                newIcon = apdat_.contestData_[j].new_;
                            }
                        }
                        break;
                }
                if (newIcon)
                {
                    // The new badge sits left of the row text.
                    apdat_.resCom_.DrawSeb(g, sx - 18, sy - 1, 20);
                }
                // カーソル画像
                if (i == select_ && cursor && apdat_.IsTopForm(this))
                {
                    // The cursor is drawn only when this form is on top. Menus whose left edge is
                    // under 120 get the cursor on their right side using sprite 6, and all others
                    // get it on the left using sprite 7.
                    int xx = 0;
                    if (type == 2)
                    {
                        xx = 3;
                    }
                    if (x < 120)
                    {
                        apdat_.resCom_.seb[6].Draw(g, x + 1 + fw + 1 + xx, y + 5 + expandH * i + 8, apdat_.resCom_.img, -1);
                    }
                    else
                    {
                        apdat_.resCom_.seb[7].Draw(g, x - 2, y + 5 + expandH * i + 8, apdat_.resCom_.img, -1);
                    }
                }
            }
        }

        /// <summary>
        /// メニューフレーム制御
        /// </summary>
        /// <returns></returns>
        int[] FrameMenu()
        {
            // The default back result is -1.
            return FrameMenu(-1);
        }

        /// <summary>
        /// メニューフレーム制御
        /// </summary>
        /// <returns></returns>
        int[] FrameMenu(int backResult)
        {
            // The opening advances 20 steps per second, and always at least 1 per call. At 10 fps
            // each call adds 2. At 60 fps each call adds 1 while the fraction builds up, and the
            // fraction is carried over to the next call.
            menuFrameDecimal_ += (20f / formMan_.GetFps());
            frame_ += main.AppData.ClampMin((int)menuFrameDecimal_, 1);
            menuFrameDecimal_ -= (int)menuFrameDecimal_;
            if (frame_ > 3)
            {
                frame_ = 3;
            }
            // All forms are redrawn every call so the growing menu appears over the forms beneath
            // it.
            formMan_.DrawAllForms();
            if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_U))
            {
                // The selection wraps over the menu items.
                select_ = (select_ + menus_.Length - 1) % menus_.Length;
            }
            if (canvas_.CheckKeyRepeat(kairo.unity.ui.Canvas.NKEY_D))
            {
                select_ = (select_ + 1) % menus_.Length;
            }

            bool prevForm = false;
            // The main menu, or a menu opened from a type 2 sub form, also accepts R as confirm
            // and L as back.
            if (type_ == TYPE_MAIN_MENU)
            {
                prevForm = true;
            }
            else
            {
                // 直前のフォームに対してもはいならば表示させる
                int index = formMan_.GetFormIndex(this);
                if (index > 0)
                {
                    FormBase prevFormBase = formMan_.GetForm(index - 1);
                    if (prevFormBase.GetId() == 4 && ((SubForm)prevFormBase).type_ == 2)
                    {
                        prevForm = true;
                    }
                }
            }
            if (canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_B) || (prevForm && canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_R)))
            {
                // 最後に描画しているのはこのフォームでないといけない
                frame_ = 3;
                // Redrawing at the full frame before returning makes this form's complete menu the
                // last thing drawn.
                formMan_.DrawAllForms();
                // The chosen {menuId, state} entry is returned. A null return means no choice was
                // made on this frame.
                return menus_[select_];
            }
            else if (apdat_.IsPushSoftLabel(2) || (prevForm && canvas_.CheckKeyPulse(kairo.unity.ui.Canvas.NKEY_L)))
            {
                // Backing out stores backResult in result_, pops this form and returns null.
                result_ = backResult;
                Pop();
            }
            else if (apdat_.IsPushSoftLabel(5))
            {
                // Soft label 5 opens the configured site URL in a browser.
                kairo.unity.ui.Canvas.OpenBrowser(Config.URL_SITE);
            }
            return null;
        }

        /// <summary>
        /// 演出の開始設定
        /// </summary>
        /// <param name="index"></param>
        void SetEvent(int index)
        {
            // Event graphics are loaded only when not already loaded. Loading one disposes every
            // other loaded event, so at most one event's images stay in memory.
            int id = eventIds_[index];
            if (resEvents_[id] == null)
            {
                for (int i = 0; i < resEvents_.Length; i++)
                {
                    if (resEvents_[i] != null)
                    {
                        resEvents_[i].Dispose();
                    }
                    resEvents_[i] = null;
                }
                resEvents_[id] = new ResourceManager("img" + id + ".inf", "seb" + id + ".inf", null, null, null, null, null);
                resEvents_[id].Load(RecordStore.ReadRecord(1, 3), 3);
                // frame_, the event animation counters and the jingle are reset only when new
                // resources are loaded. Calling again with the same event keeps its progress.
                frame_ = 0;
                if (eventAnim_ != null)
                {
                    for (int i = 0; i < eventAnim_.Length; i++)
                    {
                        eventAnim_[i] = 0;
                    }
                }
                if (type_ == TYPE_EVENT)
                {
                    // On event screens, resource id 0 uses jingle 4, ids 1 and 2 use jingle 5, and
                    // other ids leave jingle_ unchanged.
                    if (id == 0)
                    {
                        jingle_ = 4;
                    }
                    if (id == 1)
                    {
                        jingle_ = 5;
                    }
                    if (id == 2)
                    {
                        jingle_ = 5;
                    }
                }
            }
        }

        /// <summary>
        /// 入力値を描画
        /// </summary>
        /// <param name="g"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="value"></param>
        /// <param name="inputMode"></param>
        /// <param name="active"></param>
        public void DrawInputValue(Graphics g, int right, int top, int value, bool inputMode, bool active, int fig)
        {
            // The value is drawn with number image set 25 at the given right and top position.
            apdat_.DrawNumImage(g, 25, value, right, top, 2, 4);
        }

        // メニューフォーマットの使用状態
        public bool IsMenu()
        {
            // Column 3 of the per-type config row flags menu layouts. Columns 0 and 1 hold the
            // default soft label indices read by SetSoftlabel.
            return configData_[type_][3] == 1;
        }

        // ボックス上端ヘッダーのＹ座標
        public static int GetBoxHeaderY(int boxTop)
        {
            // Headers sit 16 pixels above the box top.
            return boxTop - 16;
        }

        // ボックス下端ヘッダーのＹ座標
        public static int GetBoxFooterY(int boxBottom)
        {
            // Footers sit 4 pixels below the box bottom.
            return boxBottom + 4;
        }

        // 選択肢を描画
        public int[] DrawCommand(Graphics g, string str, int x, int y, bool active, bool cursor)
        {
            // The default anchor is 0 and the default margin is 1.
            return DrawCommand(g, str, x, y, 0, active, 1, cursor);
        }

        // 選択肢を描画
        public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, bool cursor)
        {
            return DrawCommand(g, str, x, y, anchor, active, 1, cursor);
        }

        // 選択肢を描画
        public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor)
        {
            // This form and its loop counter are passed so the shared drawing code can tie the
            // cursor to this form.
            return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
        }

        // 選択肢を描画
        public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, int color)
        {
            return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_, color);
        }

        // 選択肢を描画
        public int[] DrawCommand(Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor)
        {
            return apdat_.DrawCommand(g, str, x, y, w, anchor, active, cursor, this, loopCounter_);
        }

        public override bool CheckMainWindow()
        {
            // Sub forms never report themselves as the main window.
            return false;
        }

        // ソフトラベルを設定
        public void SetSoftlabel()
        {
            // Default left and right labels come from the per-type config row. In the trial
            // version, menu-type forms use left label 5 instead.
            int left = configData_[type_][0];
            int right = configData_[type_][1];
            if (Config.TRIAL_VERSION)
            {
                if (IsMenu())
                {
                    left = 5;
                }
            }
            switch (type_)
            {
                case TYPE_TRIAL_ROOM:
                    break;
                case TYPE_BUILD:
                    int[][] wl = buildList_[buildCategory_];
                    // A valid build row (column 0 not negative) whose chip model passes Check(16)
                    // shows left label 7.
                    if (select_ < wl.Length && wl[select_][0] >= 0)
                    {
                        if (apdat_.chipModels_[wl[select_][1]].Check(16))
                        {
                            left = 7;
                        }
                    }
                    break;
                case TYPE_TRIAL_ADDITION:
                    // エレメント追加
                    if (select_ == list1_.Length)
                    {
                        left = 0;
                    }
                    else
                    {
                        // Entries pack the list index and the element as index * 100 + element.
                        // For example, 205 gives list 2 and element 5. A -1 in qlist1_ at that
                        // spot shows label 0.
                        int ti = list1_[select_] / 100;
                        int te = list1_[select_] % 100;
                        if (qlist1_[ti][te] == -1)
                        {
                            left = 0;
                        }
                    }
                    break;
                case TYPE_RANKING:
                    if (mode_ == 3)
                    {
                        // In mode 3 the ranking screen's right label is 2.
                        right = 2;
                    }
                    break;
            }
            // The indices chosen above are turned into label strings from the shared table.
            SetSoftLabel(main.AppData.softLabels_[left], main.AppData.softLabels_[right], (string)null, null);
        }

        // 選択肢を描画
        public int[] DrawSelect(Graphics g, string str, int x, int y, bool active, bool cursor)
        {
            // The DrawSelect overloads take the same arguments and defaults as DrawCommand.
            return DrawCommand(g, str, x, y, 0, active, 1, cursor);
        }

        // 選択肢を描画
        public int[] DrawSelect(Graphics g, string str, int x, int y, int anchor, bool active, bool cursor)
        {
            return DrawCommand(g, str, x, y, anchor, active, 1, cursor);
        }

        // 選択肢を描画
        public int[] DrawSelect(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor)
        {
            return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
        }

        // 選択肢を描画
        public int[] DrawSelect(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, int color)
        {
            return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_, color);
        }

        // 選択肢を描画
        public int[] DrawSelect(Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor)
        {
            return apdat_.DrawCommand(g, str, x, y, w, anchor, active, cursor, this, loopCounter_);
        }
    }
}
