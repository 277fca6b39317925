/*
 * Advances the in-game clock by a given step and runs each time-triggered rule that the step
 * passes. ProgressTime first reads the calendar fields in apdat_.save_.ints and the values of
 * GetTime and GetSeasonTime. It then adds the step to ints[4] and carries whole days of 86400
 * units into the date, month and ints[1] counters, so the before and after values can be compared.
 * Most rules fire when a threshold t satisfies pre < t <= post, so each fires once as time passes
 * it; others fire on a date, month or season change. A state machine in ints[26] then moves the
 * shop through its noon-preparation phases, and errLine_ is overwritten with a rising checkpoint
 * number before each block.
 */
using System;

using kairo.unity;
using kairo.unity.ui;

using main;
using java.lang;
using java.io;
using kairo.unity.util;
using kairo.unity.io;

using game;
using data;

namespace form
{
    public partial class GameForm : MyFormBase
    {
        //  時間を進める
        public void ProgressTime(int add, int frameCount)
        {
            // Takes the before-step values: the raw in-day counter ints[4], its quarter-day bucket
            // (21600 units each, so 0 to 3 for an in-range value), ints[1], the month ints[2], the
            // date ints[3] and both clock readings. Every later comparison needs these, so they
            // must be read before ints[4] changes.
            int pre = apdat_.save_.ints[4];
            int preDay = apdat_.save_.ints[4] / (60 * 60 * 6);
            int preSeason = apdat_.save_.ints[1];
            int preMonth = apdat_.save_.ints[2];
            int preDate = apdat_.save_.ints[3];
            int preTime = apdat_.GetTime();
            int preSeasonTime = apdat_.GetSeasonTime();
            // preDateTime is the whole-hour count of GetSeasonTime at 3600 units per hour. The
            // customer-bubble, time-sale and noon-preparation checks compare hours on this scale,
            // not on GetTime.
            int preDateTime = preSeasonTime / (60 * 60);

            // errLine_ is stamped with a larger number from 10000 upward as each block starts, so
            // its last value shows which block was running.
            errLine_ = 10000;
            apdat_.save_.ints[4] += add;
            errLine_ = 10001;
            // Carries the overflow upward: each full 86400 past the day bumps ints[3], which wraps
            // at 4 into ints[2], which wraps at 12 into ints[1]. A while loop is used instead of
            // an if, so a step longer than a day advances several days. Example: ints[4] at 80000
            // plus an add of 90000 gives 170000; one pass leaves 83600 and raises ints[3] by one,
            // and if ints[3] was 3 it becomes 0 and the month advances.
            while (apdat_.save_.ints[4] >= 86400)
            {
                apdat_.save_.ints[3]++;
                apdat_.save_.ints[4] -= 86400;
                if (apdat_.save_.ints[3] >= 4)
                {
                    apdat_.save_.ints[3] = 0;
                    apdat_.save_.ints[2]++;
                    if (apdat_.save_.ints[2] >= 12)
                    {
                        apdat_.save_.ints[2] = 0;
                        apdat_.save_.ints[1]++;
                    }
                }
            }

            // calcTime is GetTime computed with the old date and old in-day value. When the hour
            // now read from GetTime is lower than that old hour, autoSave_ is set; nothing in this
            // method clears it.
            int calcTime = apdat_.GetTime(preDate, pre);
            int calcHour = calcTime / (60 * 60);
            int nowHour = apdat_.GetTime() / (60 * 60);
            if (nowHour < calcHour)
            {
                autoSave_ = true;
            }

            errLine_ = 10002;
            // These are read after the carry loop, so they reflect the new date as well as the new
            // in-day value.
            int postTime = apdat_.GetTime();
            int postSeasonTime = apdat_.GetSeasonTime();
            int postDateTime = postSeasonTime / (60 * 60);

            int post = apdat_.save_.ints[4];
            int postDay = apdat_.save_.ints[4] / (60 * 60 * 6);
            // ints[17] to ints[20] are call countdowns. A quarter-day change sets ints[17] to 40,
            // a date change sets ints[18] to 80, and a month change sets ints[19] to 120. A month
            // change to an index divisible by 3 also sets ints[20] to 160. The countdowns are
            // lowered in this same call, so entering month 3 leaves 119 and 159.
            if (preDay != postDay)
            {
                apdat_.save_.ints[17] = 1 * 40;
            }
            if (preDate != apdat_.save_.ints[3])
            {
                apdat_.save_.ints[18] = 2 * 40;
            }
            if (preMonth != apdat_.save_.ints[2])
            {
                apdat_.save_.ints[19] = 3 * 40;
                if (apdat_.save_.ints[2] % 3 == 0)
                {
                    apdat_.save_.ints[20] = 4 * 40;
                }
            }
            // Each call lowers a running countdown by one, and the call that brings it to zero
            // resets the matching checkScriptIndex_ slot (2 to 5). Those slots are therefore
            // cleared 40, 80, 120 or 160 calls after the change. A new change restarts the
            // countdown from its full value.
            if (apdat_.save_.ints[17] > 0)
            {
                if (--apdat_.save_.ints[17] <= 0)
                {
                    apdat_.checkScriptIndex_[2] = 0;
                }
            }
            if (apdat_.save_.ints[18] > 0)
            {
                if (--apdat_.save_.ints[18] <= 0)
                {
                    apdat_.checkScriptIndex_[3] = 0;
                }
            }
            if (apdat_.save_.ints[19] > 0)
            {
                if (--apdat_.save_.ints[19] <= 0)
                {
                    apdat_.checkScriptIndex_[4] = 0;
                }
            }
            if (apdat_.save_.ints[20] > 0)
            {
                if (--apdat_.save_.ints[20] <= 0)
                {
                    apdat_.checkScriptIndex_[5] = 0;
                }
            }

            errLine_ = 10003;
            //  季節が変わったので、マップチップリソースを読み込み直す
            if (preMonth != apdat_.save_.ints[2])
            {
                // Chip images are reloaded only when the new month's GetSeason differs from
                // loadedChipResourceSeason_, so a month change within one season does no loading.
                // The old manager is disposed and the slot nulled before the new one is built, so
                // if building throws, the slot holds null and not the disposed manager. The file
                // name is "img" plus the season number plus ".inf", and the data comes from record
                // 1, 7.
                if (apdat_.loadedChipResourceSeason_ != apdat_.GetSeason(apdat_.save_.ints[2]))
                {
                    if (apdat_.resChip_[1] != null)
                    {
                        apdat_.resChip_[1].Dispose();
                    }
                    apdat_.resChip_[1] = null;

                    apdat_.loadedChipResourceSeason_ = apdat_.GetSeason(apdat_.save_.ints[2]);
                    apdat_.resChip_[1] = new ResourceManager("img" + apdat_.loadedChipResourceSeason_ + ".inf", null, null, null, null, null, null);
                    apdat_.resChip_[1].Load(RecordStore.ReadRecord(1, 7), 3);
                    AppData.Gc();

                    ResetOffscreen();
                }
            }

            //手持ちが30000円未満だったら借りる
            int loanYen = 100000;
            // Runs on every call, not only at a time threshold. While CheckAlreadyEvent(105) is
            // false and lngs[0] is below 30000, event 105 runs with 100000 as its parameter, and a
            // popup shows that amount in yen.
            if (!apdat_.CheckAlreadyEvent(105))
            {
                if (apdat_.save_.lngs[0] < 30000)
                {
                    apdat_.ExecEvent(105, null, new int[] { loanYen });
                    apdat_.AddPopupMessage(0, LT("臨時収入 <co=000080><0></co>を入手しました", YEN(loanYen)));
                }
            }

            errLine_ = 10004;
            //時間が1時間なったら
            if (apdat_.save_.ints[26] == 1)
            {
                // Only while ints[26] is 1 (the phase that case 0 of the switch below enters),
                // each change of GetTime's whole hour adds one to comeNotFrameCount_ of every
                // character. A step that spans several hours still adds just one.
                if (preTime / (60 * 60) != postTime / (60 * 60))
                {
                    for (int i = 0; i < apdat_.characters_.Length; i++)
                    {
                        Character character = apdat_.characters_[i];
                        character.comeNotFrameCount_++;
                    }
                }
            }

            errLine_ = 10005;
            //夕暮れまたは夜明けになったら
            if (apdat_.CheckNight() != apdat_.CheckNight(apdat_.GetTime(preDate, pre)))
            {
                // seasonFrame_ restarts at 0 when CheckNight gives a different answer for the
                // current time than for the old date and value, that is, when the step crosses
                // dusk or dawn.
                seasonFrame_ = 0;
            }

            // preDarkAlpha is read at the current time and postDarkAlpha at the old time. The map
            // is redrawn only when the alpha changed and one of the two values is 128, so changes
            // between other alpha values skip ResetOffscreen and UpdateAlpha.
            int preDarkAlpha = apdat_.map_.GetDarkAlpha(apdat_.GetTime());
            int postDarkAlpha = apdat_.map_.GetDarkAlpha(apdat_.GetTime(preDate, pre));
            if (preDarkAlpha != postDarkAlpha)
            {
                if (preDarkAlpha == 128 || postDarkAlpha == 128)
                {
                    ResetOffscreen();
                    apdat_.map_.UpdateAlpha();
                }
            }


            errLine_ = 10006;
            //季節が変わったら、果樹を変化させる
            if (preMonth != apdat_.save_.ints[2])
            {
                // On a month change, every building returned by GetMapChips(32768) runs ChangeTree
                // and is passed to UpdateBuildingList after its change.
                Building[] builds = apdat_.map_.GetMapChips(32768);
                for (int i = 0; i < builds.Length; i++)
                {
                    builds[i].ChangeTree();
                    apdat_.map_.UpdateBuildingList(builds[i]);
                }
            }


            // Threshold tests use the half-open window pre < t <= post. A threshold equal to the
            // old time belonged to the call whose new time equalled it, and one equal to the new
            // time fires now. If post is not above pre, the window is empty and the threshold is
            // skipped for that call. At 2700 of GetTime, every building in modelTable_[48] clears
            // its water tank.
            int tankTime = 60 * 45;
            if (preTime < tankTime && tankTime <= postTime)
            {
                for (int i = 0; i < apdat_.map_.modelTable_[48].Size(); i++)
                {
                    Building chunk = (Building)apdat_.map_.modelTable_[48].ElementAt(i);
                    chunk.ClearWaterTank();
                }
            }

            // At 3600 of GetTime the same buildings reset their water tank, so a cleared tank is
            // reset 900 units later as long as both crossings happen.
            tankTime = 60 * 60;
            if (preTime < tankTime && tankTime <= postTime)
            {
                for (int i = 0; i < apdat_.map_.modelTable_[48].Size(); i++)
                {
                    Building chunk = (Building)apdat_.map_.modelTable_[48].ElementAt(i);
                    chunk.ResetWaterTank();
                }
            }




            // Crossing hour 70 of GetSeasonTime puts bubble 57 over waiting customers. Candidates
            // are humans_[0] entries with no bubble (fukidashiNo_ -1), workType_ 0, state_ 0, 2, 3
            // or 7, and Visible().
            int nowLineTime = 70;
            if (preDateTime < nowLineTime && nowLineTime <= postDateTime)
            {
                FastVector customers = new FastVector();
                FastVector customers2 = new FastVector();

                // by and cm turn map coordinates into screen coordinates by subtracting the camera
                // position and moving y down by VIEW_Y, the top edge used by the view test.
                int by = 0 - camX_;
                int cm = VIEW_Y - camY_;

                for (int i = 0; i < apdat_.humans_[0].Size(); i++)
                {
                    Human human = (Human)apdat_.humans_[0].ElementAt(i);
                    if (human.fukidashiNo_ != -1)
                    {
                        continue;
                    }
                    int state = human.state_;
                    if (human.workType_ == 0)
                    {
                        if (state == 0 || state == 2 || state == 7 || state == 3)
                        {
                            if (human.Visible())
                            {
                                customers.AddElement(human);

                                // The tested box is 20 by 20, with its left edge 10 left of the
                                // human and its top 40 above. The test is an overlap test against
                                // the area VIEW_W wide from x 0 and VIEW_H high from VIEW_Y, so a
                                // box only partly in view still counts.
                                int bkx = (int)human.x_ + by - 10;
                                int bmy = (int)human.y_ + cm - 40;
                                int bfw = 20;
                                int bfh = 20;
                                if (0 <= bkx + bfw && VIEW_Y <= bmy + bfh && 0 + VIEW_W >= bkx && VIEW_Y + VIEW_H >= bmy)
                                {
                                    customers2.AddElement(human);
                                }
                            }
                        }
                    }
                }
                // If any candidate is on screen, exactly one random on-screen customer gets the
                // bubble. Otherwise 10 percent of all candidates, at least one, are chosen, and
                // each choice is removed so no one is picked twice. Example: 25 candidates give
                // 25*10/100 = 2 picks, and 5 candidates give 0, which ClampMin raises to 1.
                if (customers2.Size() > 0)
                {
                    Human target = (Human)customers2.ElementAt(AppData.Random(customers2.Size()));
                    target.SetFukidashi(57, 40);
                }
                else if (customers.Size() > 0)
                {
                    for (int max = AppData.ClampMin(customers.Size() * 10 / 100, 1), i = 0; i < max; i++)
                    {
                        int index = AppData.Random(customers.Size());
                        Human target = (Human)customers.ElementAt(index);
                        target.SetFukidashi(57, 40);
                        customers.RemoveElementAt(index);
                    }
                }
            }

            int missTime = 60 * 60 * 11;
            // AddTaskNotComeCustomer runs when the step crosses 39600 of GetTime.
            if (preTime < missTime && missTime <= postTime)
            {
                AddTaskNotComeCustomer();
            }

            int contestResultTime = 60 * 60 * 16;
            // At 16 hours, while ints[82] is not -1 and at least one contestData_ entry has state_
            // 1, ints[82] goes up by one. The crossing that takes it above 3 runs event 253 and
            // sets it to -1, which stops this block until ints[82] holds another value. Starting
            // from 0, that is the fourth qualifying crossing.
            if (apdat_.save_.ints[82] != -1 && preTime < contestResultTime && contestResultTime <= postTime)
            {
                int joinCount = 0;
                for (int i = 0; i < apdat_.contestData_.Length; i++)
                {
                    if (apdat_.contestData_[i].state_ == 1)
                    {
                        joinCount++;
                    }
                }
                if (joinCount > 0)
                {
                    apdat_.save_.ints[82]++;
                    if (apdat_.save_.ints[82] > 3)
                    {
                        apdat_.ExecEvent(253);
                        apdat_.save_.ints[82] = -1;
                    }
                }
            }


            errLine_ = 10007;
            //月が変わったら、月間記録をリセット
            if (preMonth != apdat_.save_.ints[2])
            {
                // A month change zeroes every cell of recordReports_[0] and adds one to ints[15].
                for (int i = 0; i < apdat_.recordReports_[0].Length; i++)
                {
                    for (int j = 0; j < apdat_.recordReports_[0][i].Length; j++)
                    {
                        apdat_.recordReports_[0][i][j] = 0;
                    }
                }
                apdat_.save_.ints[15]++;
            }

            // GetSeason of the old and new month is compared, so recordReports_[1] is cleared only
            // on a month change that starts a new season.
            if (apdat_.GetSeason(preMonth) != apdat_.GetSeason(apdat_.save_.ints[2]))
            {
                for (int i = 0; i < apdat_.recordReports_[1].Length; i++)
                {
                    for (int j = 0; j < apdat_.recordReports_[1][i].Length; j++)
                    {
                        apdat_.recordReports_[1][i][j] = 0;
                    }
                }
            }

            errLine_ = 10008;
            //年が変わったら、年間記録をリセット
            if (preSeason != apdat_.save_.ints[1])
            {
                for (int i = 0; i < apdat_.recordReports_[2].Length; i++)
                {
                    for (int j = 0; j < apdat_.recordReports_[2][i].Length; j++)
                    {
                        apdat_.recordReports_[2][i][j] = 0;
                    }
                }
            }

            errLine_ = 10009;
            //店の有名性
            if (preMonth != apdat_.save_.ints[2])
            {
                // On each month change, ints[38] drops by one (not below 0) while ints[40] is not
                // -1. Otherwise ints[39] counts down, and in the month it reaches 0, a joined
                // contest (state_ 1) posts the notice that the contest can be entered. If ints[39]
                // is already 0, nothing happens.
                if (apdat_.save_.ints[40] != -1)
                {
                    apdat_.save_.ints[38] = AppData.ClampMin(apdat_.save_.ints[38] - 1, 0);
                }
                else if (apdat_.save_.ints[39] > 0)
                {
                    apdat_.save_.ints[39] = AppData.ClampMin(apdat_.save_.ints[39] - 1, 0);

                    int joinCount = 0;
                    for (int i = 0; i < apdat_.contestData_.Length; i++)
                    {
                        if (apdat_.contestData_[i].state_ == 1)
                        {
                            joinCount++;
                        }
                    }
                    if (apdat_.save_.ints[39] == 0 && joinCount > 0)
                    {
                        apdat_.AddPopupScriptBuffer(null, 0, "コンクールに応募出来ます");
                    }
                }
            }

            errLine_ = 10010;
            //タイムセール
            if (apdat_.save_.ints[74] > 0)
            {
                // An open time sale (ints[74] above 0) closes from hour 71 of GetSeasonTime or
                // before hour 11. It closes only once no humans_[1] entry still has a seat_; every
                // entry is checked.
                if (71 <= postDateTime || postDateTime < 11)
                {
                    bool salemanAbs = true;
                    for (int j = 0; j < apdat_.humans_[1].Size(); j++)
                    {
                        Human human = (Human)apdat_.humans_[1].ElementAt(j);
                        if (human.seat_ != null)
                        {
                            salemanAbs = false;
                        }
                    }
                    if (salemanAbs)
                    {
                        // ints[75] keeps the highest ints[73] total seen. The first close records
                        // it with no popup. Later closes post popup 6 with "1" or "0" for a new
                        // high, the ints[74] count and the yen total, separated by tabs. Both sale
                        // counters are then zeroed, so the block stays idle until a new sale
                        // begins.
                        if (apdat_.save_.ints[75] == 0)
                        {
                            apdat_.save_.ints[75] = apdat_.save_.ints[73];
                        }
                        else
                        {
                            bool best = apdat_.save_.ints[75] < apdat_.save_.ints[73];
                            string param1 = (best ? "1" : "0") + "\t" + apdat_.save_.ints[74] + "\t" + YEN(apdat_.save_.ints[73]);
                            apdat_.AddPopupScriptBuffer(null, 6, param1);
                            if (best)
                            {
                                apdat_.save_.ints[75] = apdat_.save_.ints[73];
                            }
                        }
                        apdat_.save_.ints[74] = 0;
                        apdat_.save_.ints[73] = 0;
                    }
                }
            }

            //お客さんの時間通知
            for (int i = 0; i < apdat_.customerTask_.Size(); i++)
            {
                AppData.CustomerTask task = (AppData.CustomerTask)apdat_.customerTask_.ElementAt(i);
                // Pass one marks each unstarted task whose time_ lies in (preTime, postTime]. Pass
                // two spawns at most one started task per call, so tasks marked together are
                // released over later calls.
                if (task.start_)
                {
                    continue;
                }
                if (preTime < task.time_ && task.time_ <= postTime)
                {
                    task.start_ = true;
                }
            }

            errLine_ = 10011;
            for (int i = 0; i < apdat_.customerTask_.Size(); i++)
            {
                AppData.CustomerTask task = (AppData.CustomerTask)apdat_.customerTask_.ElementAt(i);
                if (!task.start_)
                {
                    continue;
                }

                // GetEntryPoint(1) may return null, in which case nothing spawns and the started
                // task waits for a later call. The chosen entry gets wait_ of 20 plus Random(10).
                Map.EntryPoint entry = GetEntryPoint(1);
                if (entry == null)
                {
                    break;
                }
                entry.wait_ = 20 + AppData.Random(10);

                Character character = apdat_.characters_[task.chara_];
                Human cus = apdat_.CreateHuman(1, character.id_);
                cus.important_ = 1;
                int[] entryPoint = apdat_.GetCellCenter(entry.from_[0], entry.from_[1]);
                // beX moves the spawn sideways along DIRECT4[(entry direction + 1) % 4], with x
                // steps doubled and y steps single. The same beX is applied to the destination, so
                // the start and end keep the same side offset.
                int beX = AppData.Random(7) - 3;
                int[] directXY = AppData.DIRECT4[(entry.from_[2] + 1)%4];
                entryPoint[0] += directXY[0] * beX * 2;
                entryPoint[1] += directXY[1] * beX * 1;
                cus.SetPosition(entryPoint, entry.from_[2]);

                // RandomChoice over toRatio_ picks one destination. If start and destination share
                // entry 0 or entry 1, one AddCommandMove is queued. Otherwise AddCommandMoveStep
                // is used with a flag that is true when the start's entry 1 is above half of
                // GetHeightNum. AddCommandRemove is queued after the move.
                int rd = AppData.RandomChoice(entry.toRatio_);
                int[] dest = entry.to_[rd];

                int[] destPoint = apdat_.GetCellCenter(dest[0], dest[1]);
                int[] destDirectXY = AppData.DIRECT4[(dest[2] + 1) % 4];
                destPoint[0] += destDirectXY[0] * beX * 2;
                destPoint[1] += destDirectXY[1] * beX * 1;

                if (entry.from_[0] == dest[0] || entry.from_[1] == dest[1])
                {
                    cus.AddCommandMove(destPoint);
                }
                else
                {
                    cus.AddCommandMoveStep(destPoint, entry.from_[1] > (apdat_.map_.GetHeightNum() / 2));
                }
                cus.AddCommandRemove();
                // The task is removed at index i and the loop breaks at once, so it never walks
                // the shifted indexes.
                apdat_.customerTask_.RemoveElementAt(i);
                break;
            }

            errLine_ = 10012;
            //毎月
            if (preMonth != apdat_.save_.ints[2] && Check(apdat_.save_.ints[7], 1))
            {
                FastVector arrivals = new FastVector();
                FastVector arrivals2 = new FastVector();

                errLine_ = 10013;
                for (int i = 0; i < apdat_.itemData_.Length; i++)
                {
                    ItemData item = apdat_.itemData_[i];
                    if (!item.Check(16))
                    {
                        continue;
                    }
                    if (item.state_ == 0)
                    {
                        continue;
                    }
                    if (item.purchaseData_[2] == 0)
                    {
                        continue;
                    }

                    item.arrivalMonth_++;
                    // In the month where arrivalMonth_ equals a positive arrivalData_[2],
                    // remaining stock drops to 0 unless the item has Check(64). That item is then
                    // left out of both lists for this month.
                    if (item.arrivalData_[2] > 0 && item.arrivalMonth_ == item.arrivalData_[2])
                    {
                        if (item.saleNum_ > 0)
                        {
                            if (!item.Check(64))
                            {
                                item.saleNum_ = 0;
                                continue;
                            }
                        }
                    }

                    if (item.Check(128))
                    {
                        arrivals2.AddElement(new JInteger(i));
                    }
                    else
                    {
                        arrivals.AddElement(new JInteger(i));
                    }
                }

                //定番の入荷
                errLine_ = 10014;
                // Regular restock. The cap max is arrivalData_[0] plus ints[32]. An item is
                // skipped when arrivalData_[4] is positive and buyNum_ plus saleNum_ has reached
                // it. It restocks only with saleNum_ at 0 and arrivalMonth_ above arrivalData_[1],
                // plus buyNum_ when Check(512) holds.
                for (int i = 0; i < arrivals.Size(); i++)
                {
                    // An exception thrown while handling one item is caught and ignored; the rest
                    // of that item's handling is skipped and the loop goes on to the next index.
                    try
                    {
                        ItemData item = apdat_.itemData_[(int)((JInteger)arrivals.ElementAt(i)).IntValue()];
                        int max = item.arrivalData_[0] + apdat_.save_.ints[32];
                        bool ok = true;
                        if (item.arrivalData_[4] > 0)
                        {
                            int num = item.buyNum_ + item.saleNum_;
                            if (num >= item.arrivalData_[4])
                            {
                                ok = false;
                            }
                        }
                        if (!ok)
                        {
                            continue;
                        }

                        int months = item.arrivalData_[1];
                        if (item.Check(512))
                        {
                            months += item.buyNum_;
                        }
                        if (item.arrivalMonth_ > months && item.saleNum_ == 0)
                        {
                            // Check(64) items refill to exactly arrivalData_[0]. Others roll
                            // against arrivalData_[3]: type 0 always succeeds, type 1 at 30
                            // percent, type 2 at 10 percent, and any other type never.
                            if (item.Check(64))
                            {
                                item.saleNum_ = item.arrivalData_[0];
                            }
                            else
                            {
                                int type = item.arrivalData_[3];
                                int couponProb = 0;

                                if (type == 0)
                                {
                                    couponProb = 100;
                                }
                                else if (type == 1)
                                {
                                    couponProb = 30;
                                }
                                else if (type == 2)
                                {
                                    couponProb = 10;
                                }

                                if (AppData.Random(100) < couponProb)
                                {
                                    // The quantity is min + Random(max). With ints[32] equal to 2,
                                    // the bottom rises by one and the count falls by one:
                                    // arrivalData_[0] of 3 gives max 5, which becomes 4 with min
                                    // 2, so the quantity is 2 plus Random(4).
                                    int min = 1;
                                    if (apdat_.save_.ints[32] == 2)
                                    {
                                        min++;
                                        max--;
                                    }
                                    int num = min + AppData.Random(max);
                                    item.saleNum_ = num;

                                }
                            }
                            // A successful restock sets arrivalMonth_ back to 0. Items with
                            // Check(2) also post an arrival popup with the item name.
                            if (item.saleNum_ > 0)
                            {
                                item.arrivalMonth_ = 0;
                                if (item.Check(2))
                                {
                                    apdat_.AddPopupScriptBuffer(null, 7, LT("<co=000080><0></co>を入荷", item.name_));
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {

                    }
                }

                // 陳列
                FastVector unArrivals = new FastVector();
                // Display top-up. Candidates are items with no stock, a positive arrivalData_[5],
                // state_ 1, Check(16), not Check(64), and notArrivalMonth_ at or above a
                // threshold. notArrivalMonth_ still holds last month's count here, because it is
                // updated at the end of this block.
                for (int i = 0; i < apdat_.itemData_.Length; i++)
                {
                    ItemData item = apdat_.itemData_[i];
                    if (item.saleNum_ > 0)
                    {
                        continue;
                    }
                    if (item.arrivalData_[5] <= 0)
                    {
                        continue;
                    }

                    // The threshold starts at arrivalData_[5] and drops by one at buyNum_ 30 and
                    // by another at 60. For example, 4 with buyNum_ 45 gives 3.
                    int show = item.arrivalData_[5];
                    if (item.buyNum_ >= 30)
                    {
                        show--;
                    }
                    if (item.buyNum_ >= 60)
                    {
                        show--;
                    }
                    if (item.state_ == 1 && item.Check(16) && !item.Check(64) && item.notArrivalMonth_ >= show)
                    {
                        unArrivals.AddElement(item);
                    }
                }

                // One random candidate gets stock by the same min + Random(max) rule, including
                // the ints[32] == 2 shift.
                if (unArrivals.Size() > 0)
                {
                    ItemData item = (ItemData)unArrivals.ElementAt(AppData.Random(unArrivals.Size()));
                    int max = item.arrivalData_[0] + apdat_.save_.ints[32];

                    int min = 1;
                    if (apdat_.save_.ints[32] == 2)
                    {
                        min++;
                        max--;
                    }
                    int num = min + AppData.Random(max);
                    item.saleNum_ = num;
                }

                errLine_ = 10015;
                // Refill candidates are arrivals items in category_ 2 that still have no stock
                // after the passes above, lack Check(64), and have arrivalMonth_ of at least
                // arrivalData_[1] + 1.
                FastVector refills = new FastVector();
                for (int i = 0; i < arrivals.Size(); i++)
                {
                    ItemData item = apdat_.itemData_[(int)((JInteger)arrivals.ElementAt(i)).IntValue()];
                    if (item.saleNum_ > 0 || item.category_ != 2)
                    {
                        continue;
                    }
                    if (item.Check(64))
                    {
                        continue;
                    }
                    if (item.arrivalMonth_ >= item.arrivalData_[1] + 1)
                    {
                        refills.AddElement(arrivals.ElementAt(i));
                    }
                }

                errLine_ = 10016;
                if (refills.Size() > 0)
                {
                    // The indexes are first shuffled by swapping each slot with a random one, then
                    // bubble-sorted by arrivalMonth_ in descending order. Bubble sort swaps only
                    // pairs that are strictly out of order, so items of equal age keep their
                    // shuffled order and ties fall at random. Example: ages 5, 7, 5 sort to 7
                    // first and then the two 5s in shuffled order. The 7 and one of the 5s are
                    // stocked.
                    int[] indexes = apdat_.IntegerFastVectorToIntAry(refills);
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        int swap = AppData.Random(indexes.Length);
                        if (i == swap)
                        {
                            continue;
                        }
                        int tmp = indexes[swap];
                        indexes[swap] = indexes[i];
                        indexes[i] = tmp;
                    }
                    for (int i = 0; i < indexes.Length - 1; i++)
                    {
                        for (int j = indexes.Length - 1; j > i; j--)
                        {
                            if (apdat_.itemData_[indexes[j - 1]].arrivalMonth_ < apdat_.itemData_[indexes[j]].arrivalMonth_)
                            {
                                int tmp = indexes[j];
                                indexes[j] = indexes[j - 1];
                                indexes[j - 1] = tmp;
                            }
                        }
                    }
                    // The first two entries, the longest waiting, each get saleNum_ 2 and restart
                    // their age at 0.
                    for (int i = 0; i < 2 && i < indexes.Length; i++)
                    {
                        apdat_.itemData_[indexes[i]].saleNum_ = 2;
                        apdat_.itemData_[indexes[i]].arrivalMonth_ = 0;
                    }
                }

                errLine_ = 10017;
                FastVector selects = null;
                // Check(128) items are rolled in up to 100 rounds with the same chance and
                // quantity rules. Each success adds {id_, quantity} to selects, and selects is
                // never cleared between rounds, so one item can appear more than once. Rounds stop
                // at two or more entries, or when a single entry has a quantity of 2 or more. If
                // every round fails, selects stays null.
                if (arrivals2.Size() > 0)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        for (int index = 0; index < arrivals2.Size(); index++)
                        {
                            ItemData item = apdat_.itemData_[(int)((JInteger)arrivals2.ElementAt(index)).IntValue()];
                            int max = item.arrivalData_[0] + apdat_.save_.ints[32];
                            if (item.arrivalMonth_ > item.arrivalData_[1] && item.saleNum_ == 0)
                            {
                                int type = item.arrivalData_[3];
                                int couponProb = 0;

                                if (type == 0)
                                {
                                    couponProb = 100;
                                }
                                else if (type == 1)
                                {
                                    couponProb = 30;
                                }
                                else if (type == 2)
                                {
                                    couponProb = 10;
                                }

                                if (AppData.Random(100) < couponProb)
                                {
                                    int min = 1;
                                    if (apdat_.save_.ints[32] == 2)
                                    {
                                        min++;
                                        max--;
                                    }
                                    int num = min + AppData.Random(max);
                                    if (selects == null)
                                    {
                                        selects = new FastVector();
                                    }
                                    selects.AddElement(new int[] { item.id_, num });
                                }
                            }
                        }
                        if (selects == null)
                        {
                            continue;
                        }
                        if (selects.Size() >= 2)
                        {
                            break;
                        }
                        int[] params0 = (int[])selects.ElementAt(0);
                        if (params0[1] >= 2)
                        {
                            break;
                        }
                    }
                }
                errLine_ = 10018;
                if (selects != null)
                {
                    // Keeps 2 entries, or 3 if there are at least 4, or 4 if there are at least 7,
                    // never more than exist; random entries are removed until that many remain.
                    // Example: 5 entries keep 3 after two random removals.
                    int max = 2;
                    if (selects.Size() >= 7)
                    {
                        max = 4;
                    }
                    else if (selects.Size() >= 4)
                    {
                        max = 3;
                    }

                    max = AppData.ClampMax(max, selects.Size());
                    while (max < selects.Size())
                    {
                        int index = AppData.Random(selects.Size());
                        selects.RemoveElementAt(index);
                    }
                    // Each remaining entry sets saleNum_ on itemData_[id_], and a later duplicate
                    // overwrites an earlier one's quantity.
                    for (int i = 0; i < selects.Size(); i++)
                    {
                        int[] params0 = (int[])selects.ElementAt(i);
                        ItemData item = apdat_.itemData_[params0[0]];
                        item.saleNum_ = params0[1];
                        if (item.saleNum_ > 0)
                        {
                            item.arrivalMonth_ = 0;
                        }
                    }
                }
                // This arrival notice is posted on every run of the monthly block, whether or not
                // any item was stocked.
                apdat_.AddPopupScriptBuffer(null, 7, "商品を入荷しました");

                // After all restocking, eligible items (state_ 1, Check(16), not Check(64)) add
                // one to notArrivalMonth_ while without stock and restart it at 0 when stocked.
                // The display top-up reads this value on the next monthly run.
                for (int i = 0; i < apdat_.itemData_.Length; i++)
                {
                    ItemData item = apdat_.itemData_[i];
                    if (item.state_ == 1 && item.Check(16) && !item.Check(64))
                    {
                        if (item.saleNum_ == 0)
                        {
                            item.notArrivalMonth_++;
                        }
                        else
                        {
                            item.notArrivalMonth_ = 0;
                        }
                    }
                }
                errLine_ = 10019;
            }

            errLine_ = 10020;
            //ナギック掲載
            int emergyTime1 = 60 * 60 * 12 + 60 * 10;
            // At 12 hours 10 minutes of GetTime, when preMonth + 1 is 8 or 2, event 172 runs and
            // the ranking sub-form is pushed. preMonth is the month before this step, so a month
            // change in the same step does not affect the test.
            if (preTime < emergyTime1 && emergyTime1 <= postTime)
            {
                int next = preMonth + 1;
                if (next == 8 || next == 2)
                {
                    apdat_.ExecEvent(172);
                    Push(new SubForm(SubForm.TYPE_RANKING));
                }
            }

            errLine_ = 10021;
            //爺さん
            int ojiTime = 60 * 60 * 11 + 60 * 10;
            // At 11 hours 10 minutes, when preMonth + 1 is 8, event 199 runs.
            if (preTime < ojiTime && ojiTime <= postTime)
            {
                int next = preMonth + 1;
                if (next == 8)
                {
                    apdat_.ExecEvent(199);
                }
            }

            errLine_ = 10022;
            //出店計画
            if (apdat_.Check(64))
            {
                // Runs only while apdat_.Check(64) holds. Plans in state_ 3 with reAppearInterval_
                // not -1, and with fewer reappearances than reAppearCountMax_ (-1 means no limit),
                // build up reAppearTime_ by the raw step. At interval times 86400 they return to
                // state_ 0, post popup 2 with {16, id_}, and count one more reappearance. The * 4
                // / 4 cancels, so interval 3 needs 259200.
                int[] planParams;
                for (int i = 0; i < apdat_.planData_.Length; i++)
                {
                    PlanData plan = apdat_.planData_[i];
                    if (plan.state_ != 3)
                    {
                        continue;
                    }
                    if (plan.reAppearInterval_ != -1)
                    {
                        if (plan.reAppearCountMax_ == -1 || plan.reAppearCount_ < plan.reAppearCountMax_)
                        {
                            plan.reAppearTime_ += add;
                            if (plan.reAppearTime_ >= plan.reAppearInterval_ * 24 * 60 * 60 * 4 / 4)
                            {
                                plan.state_ = 0;
                                apdat_.AddPopupScriptBuffer(new int[] { 16, plan.id_ },
                                    2, null);
                                plan.reAppearCount_++;
                            }
                        }
                    }
                }
                errLine_ = 10023;
                for (int i = 0; i < apdat_.planData_.Length; i++)
                {
                    PlanData plan = apdat_.planData_[i];
                    if (plan.state_ != 2)
                    {
                        continue;
                    }
                    // Plans in state_ 2 gain the raw step in developTime_, capped at
                    // developTimeMax_. A plan with finishTime_ -1 does not finish at night or
                    // while popupMessages_ holds entries. It is held one unit short, so the next
                    // call's step reaches the cap again and retries.
                    plan.developTime_ = AppData.ClampMax(plan.developTime_ + add, plan.developTimeMax_);
                    if (plan.developTime_ >= plan.developTimeMax_)
                    {
                        if (plan.finishTime_ == -1)
                        {
                            if (apdat_.CheckNight() || apdat_.popupMessages_.Size() > 0)
                            {
                                plan.developTime_ = plan.developTimeMax_ - 1;
                            }
                        }
                        if (plan.developTime_ >= plan.developTimeMax_)
                        {
                            plan.ChangeState(5);
                            apdat_.AddPopupMessage(2,
                                LT("『<co=008000><0></co>』が完了", plan.name_));

                            // name is the text passed to the finish script and may stay null. When
                            // SearchScript finds a type 18 entry, name is the size of a recruit
                            // list, after that entry's third value is raised by Random(2). For
                            // type_ 1 plans, the name of the first staff member in state_ 2
                            // replaces it.
                            string name = null;
                            if ((planParams = apdat_.SearchScript(plan.finishScript_, 18)) != null)
                            {
                                planParams[2] += AppData.Random(2);
                                FastVector targets = apdat_.GetRecruitList(planParams[1], planParams[2]);
                                name = JString.ValueOf(targets.Size());
                            }
                            if (plan.type_ == 1)
                            {
                                for (int j = 0; j < apdat_.staves_.Size(); j++)
                                {
                                    Character emp = (Character)apdat_.staves_.ElementAt(j);
                                    if (emp.state_ == 2)
                                    {
                                        name = emp.name_;
                                        break;
                                    }
                                }
                            }
                            // ints[9] is set to 3 either way. A plan with finishTime_ -1 queues
                            // its script as a DelayEvent in delayEvents_; any other plan runs
                            // ExecuteScript at once.
                            if (plan.finishTime_ == -1)
                            {
                                apdat_.save_.ints[9] = 3;
                                DelayEvent delayEvent = new DelayEvent(apdat_.GetDelayId(plan.finishScript_), 0,
                                    50, -1, apdat_.save_.ints[9], name, null);
                                apdat_.delayEvents_.AddElement(delayEvent);
                            }
                            else
                            {
                                apdat_.save_.ints[9] = 3;
                                apdat_.ExecuteScript(plan.finishScript_, true, name, null, 0);
                            }
                        }
                    }
                }
                errLine_ = 10024;
            }

            errLine_ = 10025;
            //毎月のイベント
            int upkeepTime = 60 * 60 * 7;
            // Upkeep is worked out on date 0 when the raw ints[4] crosses 25200; GetTime is not
            // used here. Each model with nonzero upkeep_ adds upkeep_ times its count in
            // modelTable_, and each staff member adds money_. Example: one model at 500 with 3
            // placed plus staff totalling 2000 gives 1500 + 2000 = 3500, posted with both parts
            // negated in the popup parameters. A total of 0 posts nothing.
            if (apdat_.save_.ints[3] == 0 && pre < upkeepTime && upkeepTime <= post)
            {
                int chipUpkeep = 0;
                for (int i = 0; i < apdat_.chipModels_.Length; i++)
                {
                    if (apdat_.chipModels_[i] == null || apdat_.chipModels_[i].upkeep_ == 0)
                    {
                        continue;
                    }
                    chipUpkeep += apdat_.chipModels_[i].upkeep_ * apdat_.map_.modelTable_[i].Size();
                }
                int empUpkeep = 0;
                for (int i = 0; i < apdat_.staves_.Size(); i++)
                {
                    Character emp = (Character)apdat_.staves_.ElementAt(i);
                    empUpkeep += emp.money_;
                }
                int upkeep = chipUpkeep + empUpkeep;
                if (upkeep > 0)
                {
                    apdat_.AddPopupScriptBuffer(new int[] { 35, -chipUpkeep, 3, -empUpkeep, 4 },
                        0, LT("維持費が <0> ひかれました", YEN(upkeep)));
                }
            }

            errLine_ = 10026;
            errLine_ = 10027;
            errLine_ = 10028;
            errLine_ = 10029;
            //お昼の仕込み
            {
                add /= 4;
                // ints[26] is the noon-preparation phase, and each call makes at most one
                // transition. Phase 0 waits for hour 11 of GetSeasonTime, 1 waits for
                // CheckLaneEnd, 2 waits until every humans_[0] entry has state_ 1, and 3 waits for
                // the 10.5-hour crossing and returns to 0.
                switch (apdat_.save_.ints[26])
                {
                    //仕込み前の営業時間
                    case 0:
                        errLine_ = 10030;
                        int noonRiceTime = 60 * 60 * 11;
                        // Phase 0 moves on whenever GetSeasonTime is at or past 11 hours, not only
                        // at the crossing, so a step that lands later in the day still starts
                        // preparation. It clears ints[44], ints[50], ints[51], ints[54], ints[55]
                        // and both info_ counters of every recipe.
                        if (noonRiceTime <= postSeasonTime && noonRiceTime < 60 * 60 * 71)
                        {
                            apdat_.save_.ints[26] = 1;
                            apdat_.save_.ints[44] = 0;
                            apdat_.save_.ints[50] = 0;
                            apdat_.save_.ints[51] = 0;

                            //季節の代わり目
                            if (apdat_.GetSeason(apdat_.save_.ints[2]) != apdat_.GetSeason((apdat_.save_.ints[2] - 1 + 12) % 12))
                            {
                                // Whenever the current month starts a new season (month - 1 + 12)
                                // % 12 compares month 0 with 11), each preparation in that month
                                // copies ints[48] and ints[49] into ints[64] and ints[65] and then
                                // clears them.
                                apdat_.save_.ints[64] = apdat_.save_.ints[48];
                                apdat_.save_.ints[65] = apdat_.save_.ints[49];
                                apdat_.save_.ints[48] = 0;
                                apdat_.save_.ints[49] = 0;

                            }

                            for (int i = 0; i < apdat_.recipes_.Length; i++)
                            {
                                for (int j = 0; j < apdat_.recipes_[i].Size(); j++)
                                {
                                    Recipe recipe = (Recipe)apdat_.recipes_[i].ElementAt(j);
                                    recipe.info_[1] = 0;
                                    recipe.info_[0] = 0;
                                }
                            }
                            apdat_.save_.ints[54] = 0;
                            apdat_.save_.ints[55] = 0;

                            apdat_.PlaySe(8);
                        }
                        errLine_ = 10031;
                        break;

                    //ネタの段取り中（仕込み内容の決定）
                    case 1:
                        errLine_ = 10032;

                        //スタッフが準備を終えるまでの処理
                        if (apdat_.CheckLaneEnd())
                        {
                            // Phase 1 ends once CheckLaneEnd holds. ints[28] restarts as the phase
                            // 2 counter, and event 214 runs, unless already recorded, with
                            // ints[49] and the yen form of ints[48].
                            apdat_.save_.ints[26] = 2;
                            apdat_.save_.ints[28] = 0;

                            if (!apdat_.CheckAlreadyEvent(214))
                            {
                                apdat_.ExecEvent(214, apdat_.save_.ints[49] + "\t" + YEN(apdat_.save_.ints[48]), null);
                            }

                            // Each workType_ 0 human in humans_[0] is sent off. Those in state_ 1
                            // or 3 with no queued script wait 10 and start leaving; those with a
                            // queued script are left alone. Any other state is reset to state_ 0.
                            // If such a human has a workshop_, it walks to that building's node
                            // 1,1 (flipped when GetRotateDirect is 1 or 3), marks the node, waits
                            // and cleans, and then it starts leaving.
                            for (int i = 0; i < apdat_.humans_[0].Size(); i++)
                            {
                                Human human = (Human)apdat_.humans_[0].ElementAt(i);
                                if (human.workType_ != 0)
                                {
                                    continue;
                                }
                                if (human.state_ == 1 || human.state_ == 3)
                                {
                                    if (human.GetFirstScript() == null)
                                    {
                                        human.AddCommandWait(10);
                                        human.AddCommandShopOutStart();
                                    }
                                }
                                else
                                {
                                    human.ClearScript();
                                    human.ChangeState(0);
                                    Building build = human.workshop_;
                                    if (build != null)
                                    {
                                        int[] point = build.GetNode(1, 1);
                                        MapChip chip = build.mapchip_;

                                        int direct = build.GetRotateDirect();
                                        bool flip = direct == 1 || direct == 3;

                                        human.AddCommandMoveStep(chip.drawX_ + point[2], chip.drawY_ + point[3], 0, flip);
                                        human.AddCommandSetVisitNode(point[0]);
                                        human.AddCommandWait(10);
                                        human.AddCommandCleaning();
                                    }
                                    human.AddCommandShopOutStart();
                                }
                            }

                        }
                        errLine_ = 10033;
                        break;

                    //ネタの段取り後（OPENまで）
                    case 2:
                        errLine_ = 10034;
                        // ints[28] counts the calls spent in phase 2.
                        apdat_.save_.ints[28]++;
                        //お客さんが入ってる場合の待ちぼうけ帰宅
                        bool anyOneWaitHome = false;
                        for (int i = 0; i < apdat_.humans_[0].Size(); i++)
                        {
                            Human emp = (Human)apdat_.humans_[0].ElementAt(i);
                            // If any humans_[0] entry with a workType_ other than 0 lacks
                            // Check(2), and GetInsideCustomers reports 0, every entry lacking
                            // Check(2) gets ShopOut, workType_ 0 entries included.
                            if (emp.workType_ != 0 && !emp.Check(2))
                            {
                                anyOneWaitHome = true;
                            }
                        }
                        //待ちぼうけ帰宅
                        if (anyOneWaitHome && apdat_.GetInsideCustomers() == 0)
                        {
                            for (int i = 0; i < apdat_.humans_[0].Size(); i++)
                            {
                                Human emp = (Human)apdat_.humans_[0].ElementAt(i);
                                if (!emp.Check(2))
                                {
                                    emp.ShopOut();
                                }
                            }
                        }

                        errLine_ = 10035;
                        // Preparation counts as finished only when every humans_[0] entry has
                        // state_ 1; an empty list counts as finished at once.
                        bool isNoonPrepareFinish = true;
                        for (int i = 0; i < apdat_.humans_[0].Size(); i++)
                        {
                            Human emp = (Human)apdat_.humans_[0].ElementAt(i);
                            if (emp.state_ != 1)
                            {
                                isNoonPrepareFinish = false;
                            }
                        }
                        errLine_ = 10036;
                        if (isNoonPrepareFinish)
                        {
                            apdat_.save_.ints[28] = 0;
                            // Entering phase 3 clears ints[28] and ints[43]. It collects every
                            // sushi on every lane of every chain and then empties each lane's
                            // list.
                            apdat_.save_.ints[26] = 3;
                            apdat_.save_.ints[43] = 0;

                            //レーンのネタを全て回収する
                            for (int i = 0; i < apdat_.map_.laneChains_.Length; i++)
                            {
                                for (int j = 0; j < apdat_.map_.laneChains_[i].Length; j++)
                                {
                                    Lane lane = apdat_.map_.laneChains_[i][j];
                                    for (int k = 0; k < lane.sushi_.Size(); k++)
                                    {
                                        Sushi sushi = (Sushi)lane.sushi_.ElementAt(k);
                                        sushi.Collect();
                                    }
                                    lane.sushi_.RemoveAllElements();
                                }
                            }

                            errLine_ = 10037;
                            //冷凍できる一番high値を冷凍ネタに割り当てる
                            apdat_.freeze_.RemoveAllElements();
                            // Freezing keeps the GetFreezeMax highest-priced recipes from
                            // collect_. Prices are bubble-sorted in descending order while
                            // ArrayChange swaps collect_ in step, so both stay aligned. Example:
                            // prices 300, 500, 200 with a limit of 2 sort to 500, 300, 200, and
                            // the first two are frozen. freeze_ is emptied before the sort and
                            // collect_ after it, whatever the limit.
                            int num = apdat_.GetFreezeMax();
                            if (num > 0)
                            {
                                int[] prices = new int[apdat_.collect_.Size()];
                                for (int i = 0; i < prices.Length; i++)
                                {
                                    Recipe recipe = (Recipe)apdat_.collect_.ElementAt(i);
                                    prices[i] = recipe.GetPrice();
                                }
                                for (int i = 0; i < prices.Length - 1; i++)
                                {
                                    for (int j = prices.Length - 1; j > i; j--)
                                    {
                                        if (prices[j - 1] < prices[j])
                                        {
                                            AppData.ArrayChange(prices, j - 1, j);
                                            AppData.ArrayChange(apdat_.collect_, j - 1, j);
                                        }
                                    }
                                }
                                for (int i = 0; i < num && i < apdat_.collect_.Size(); i++)
                                {
                                    Recipe recipe = (Recipe)apdat_.collect_.ElementAt(i);
                                    apdat_.freeze_.AddElement(recipe);
                                }
                            }
                            apdat_.collect_.RemoveAllElements();

                            errLine_ = 10038;
                            // The map alpha and off-screen image are refreshed, and sound 9 plays,
                            // when the shop reaches phase 3.
                            apdat_.map_.UpdateAlpha();
                            ResetOffscreen();

                            apdat_.PlaySe(9);
                        }
                        errLine_ = 10039;
                        break;

                    //お昼の準備OK状態
                    case 3:
                        errLine_ = 10040;
                        int noonReadyTime = 60 * 60 * 21 / 2;
                        // Phase 3 returns to 0 when GetSeasonTime crosses 37800, that is 10.5
                        // hours, with the same redraw. Phase 0 then waits for hour 11.
                        if (preSeasonTime < noonReadyTime && noonReadyTime <= postSeasonTime)
                        {
                            apdat_.save_.ints[26] = 0;

                            apdat_.map_.UpdateAlpha();
                            ResetOffscreen();
                        }
                        errLine_ = 10041;
                        break;
                }
            }
            errLine_ = 10042;
            // LostwayCheck runs on a date change, or when the raw ints[4] crosses 43200, half of
            // the 86400 day.
            if (preDate != apdat_.save_.ints[3] || (pre < 60 * 60 * 12 && 60 * 60 * 12 <= apdat_.save_.ints[4]))
            {
                LostwayCheck();
            }

            // ints[35] moves one unit per call toward 40 while CheckLamp holds and toward 0
            // otherwise, clamped to the range 0 to 40, so a full swing takes 40 calls.
            if (apdat_.CheckLamp())
            {
                apdat_.save_.ints[35] = AppData.Clamp(apdat_.save_.ints[35] + 1, 0, 40);
            }
            else
            {
                apdat_.save_.ints[35] = AppData.Clamp(apdat_.save_.ints[35] - 1, 0, 40);
            }
            errLine_ = 10043;
        }
    }
}
