/*
 * Applies the ground and lane grids planned in build mode to the live map chips, and spawns
 * customers at map entry points using weighted picks by fan level and time of day. Prepares a
 * contest: entrants' dishes and judge splits, the final dish scored through criteria weights and
 * judge affinities, then ranks, positions and task lists, ending with a fade. Each pass over the
 * order queue drops stale links and, once per 20 passes, assigns the best-placed free chef on the
 * customer's lane chain. Other members find the nearest sushi, schedule visits for absent
 * customers, scatter confetti, update chair levels, auto-rotate builds toward an adjacent counter,
 * mark customer buildings with no route, and route camera touches. All of them read and write the
 * shared apdat_ game data.
 */
using System;
using java.lang;
using java.util;
using kairo.unity;
using kairo.unity.util;
using kairo.unity.ui;
using map = game.Map;

namespace form
{
    public partial class GameForm : MyFormBase
    {
        //-----------------------------------
        // buildMapLane_, buildMapGround_を
        // mapchips_ に反映させる。
        //-----------------------------------
        void ReflectbuildMapLane()
        {
            // Walks every cell of the lane grid. buildMapGround_ and apdat_.map_.mapchips_ are
            // indexed with the same yi and xi, so both must be at least as large as buildMapLane_
            // in every row.
            for (int yi = 0; yi < buildMapLane_.Length; yi++)
            {
                for (int xi = 0; xi < buildMapLane_[yi].Length; xi++)
                {
                    game.MapChip mapchip = apdat_.map_.mapchips_[yi][xi];

                    //床素材の処理
                    if (buildMapGround_[yi][xi] != -1)
                    {
                        // A ground value of -1 means the cell has no ground change. Any other
                        // value is a model id, always placed with frame 0.
                        int modelId = buildMapGround_[yi][xi];
                        int frame = 0;
                        //フレームがないので強制
                        if (mapchip.GetModelType() == 1)
                        {
                            // When the chip's own model is of type 1, that model is replaced
                            // directly. Otherwise the ground lives in the under-stack handled
                            // below.
                            mapchip.SetModelId(modelId, frame);
                        }
                        else
                        {
                            short[] ground = null;
                            // Each under-stack entry is a short array of model id at index 0 and
                            // frame at index 1. The first entry whose chip model has type 1 is
                            // taken as the ground layer.
                            for (int i = 0; i < mapchip.GetUnderStackSize(); i++)
                            {
                                short[] baseModel = mapchip.GetUnderStack(i);
                                if (apdat_.chipModels_[baseModel[0]].type_ == 1)
                                {
                                    ground = baseModel;
                                    break;
                                }
                            }
                            if (ground == null)
                            {
                                // No ground layer was found, so a new entry is inserted with the
                                // chosen model and frame 0.
                                mapchip.InsertUnderStack(modelId, frame, 0);
                            }
                            else
                            {
                                // Writes the new model and frame into the found entry, then calls
                                // UpdateGround so the chip takes up the edited entry.
                                ground[0] = (short)modelId;
                                ground[1] = (short)frame;
                                mapchip.UpdateGround();
                            }
                        }
                    }

                    // A lane value of -1 leaves the cell untouched. Each lane case destroys what
                    // is on the chip first and then builds, so order matters here.
                    if (buildMapLane_[yi][xi] != -1)
                    {
                        // Each lane entry packs a model id and a frame as modelId *
                        // 100 + frame, so division recovers the model and the
                        // remainder recovers the frame.
                        int modelId = buildMapLane_[yi][xi] / 100;
                        // Worked example: 1203 gives model 12, frame 3. The demolition mark -99
                        // gives model 0 and frame -99, because C# integer division and remainder
                        // truncate toward zero.
                        int frame = buildMapLane_[yi][xi] % 100;

                        // Runs before any destruction, so haveNum_ is raised for the model that is
                        // still on the chip when flag 32 is set.
                        if (mapchip.Check(32))
                        {
                            int haveModelId = mapchip.GetModelId();
                            apdat_.chipModels_[haveModelId].haveNum_++;
                        }

                        //特殊な取り壊しマーク
                        if (buildMapLane_[yi][xi] == -99)
                        {
                            // Outside state 3, when the chip already holds the model computed from
                            // -99 (model 0), the demolition dust effect is turned off for this one
                            // Destruct.
                            if (state_ != 3)
                            {
                                if (mapchip.GetModelId() == modelId)
                                {
                                    //取り壊し演出なし
                                    apdat_.map_.destructDust_ = false;
                                }
                            }
                            //壊す
                            apdat_.map_.Destruct(mapchip);
                            // destructDust_ is set back to true after every Destruct that may have
                            // cleared it, so later demolitions show dust again.
                            apdat_.map_.destructDust_ = true;
                        }
                        else if (mapchip.GetModelId() == modelId)
                        {
                            //モデルが変わらないので取り壊し演出なし
                            apdat_.map_.destructDust_ = false;
                            // Same model as planned: the chip is destroyed without dust and then
                            // rebuilt, which reapplies the planned frame.
                            apdat_.map_.Destruct(mapchip);
                            apdat_.map_.destructDust_ = true;
                            //床素材を残す
                            if (mapchip.Check(4) || mapchip.GetModelType() == 1)
                            {
                                // Flag 4 or model type 1 marks the current model as ground.
                                // Pushing it into the under-stack before Build keeps it as the
                                // floor beneath the new model.
                                mapchip.InsertUnderStack(mapchip.GetModelId(), mapchip.GetFrame(), 0);
                            }
                            // Build takes the column index before the row index, and the frame
                            // decoded from the lane value.
                            apdat_.map_.Build(modelId, xi, yi, true, frame);
                        }
                        else
                        {
                            //取り壊し
                            game.Building building = mapchip.GetBuilding();
                            // Destruct is only called when a building occupies the chip.
                            // Ground-only chips go straight on to the under-stack step.
                            if (building != null)
                            {
                                apdat_.map_.Destruct(mapchip);
                            }
                            //床素材を残す
                            if (mapchip.Check(4) || mapchip.GetModelType() == 1)
                            {
                                mapchip.InsertUnderStack(mapchip.GetModelId(), mapchip.GetFrame(), 0);
                            }
                            apdat_.map_.Build(modelId, xi, yi, true, frame);
                        }
                    }
                }
            }
        }

        //-----------------------------------
        // お客さんを出現
        //-----------------------------------
        public void AppearCustomer()
        {
            //今から1時間後で判断
            int hour = (apdat_.GetHour() + 1) % 24;
            //出現できる場所を探す
            game.Map.EntryPoint entry = null;
            // While the humans_[1] list is empty, GetEntryPoint(1) returns the free entry with the
            // smallest dist_. Otherwise any free entry is picked at random.
            if (apdat_.humans_[1].elementCount == 0)
            {
                entry = GetEntryPoint(1);
            }
            else
            {
                entry = GetEntryPoint(0);
            }
            if (entry == null)
            {
                //出現できなかった
                return;
            }
            // A positive wait_ makes GetEntryPoint skip this entry, which spaces out spawns from
            // the same point.
            entry.wait_ = 20 + main.AppData.Random(10);

            // The weight buffer is kept between calls and sized to characters_ on first use. It is
            // zeroed below on each call.
            if (appearCustomer_list == null)
            {
                appearCustomer_list = new int[apdat_.characters_.Length];
            }

            //キャラの出現しやすさを計算
            int[] rate = appearCustomer_list;
            // Characters that fail the filter below keep weight 0, so they can never be picked.
            main.AppData.ArrayInit(rate, 0);
            for (int i = 0; i < apdat_.characters_.Length; i++)
            {
                data.Character character = apdat_.characters_[i];
                //ワールドマップで登場可能なお客だけ
                if (character.state_ != 1 || !character.Check(8))
                {
                    continue;
                }
                // Base weight is 10, raised to 20 at fan_ 10 and to 30 at fan_ 30. Example: fan_
                // 15 gives 20.
                int r = 10;
                if (character.fan_ >= 30)
                {
                    r = 30;
                }
                else if (character.fan_ >= 10)
                {
                    r = 20;
                }

                //客層ごとの活動時間
                if (character.age_ == 0)
                {
                    //若い子は夜間は来ない
                    if (hour>=19 || hour<7)
                    {
                        // Age group 0 gets weight 0 for the hour ahead when that hour is 19 or
                        // later, or before 7.
                        r = 0;
                    }
                }
                if (character.age_ == 3)
                {
                    //ジジババ短い活動
                    if (hour>=22 || hour<5)
                    {
                        // The age 3 and gender 1 cuts can both apply. Example: weight 30, age_ 3,
                        // gender_ 1 and hour 23 gives 30/3 = 10, then 10/3 = 3.
                        r/=3;
                    }
                }
                if (character.gender_ == 1)
                {
                    //おっさん短い活動
                    if (hour>=23 || hour<6)
                    {
                        r/=3;
                    }
                }
                rate[i]=r;
            }

            //出現キャラ選択
            int sum = main.AppData.Sum(rate);
            int rand = main.AppData.Random(sum);
            sum = 0;
            for (int i=0;i<apdat_.characters_.Length;i++)
            {
                sum += rate[i];
                if (rand < sum)
                {
                    rand = i;
                    break;
                }
            }
            data.Character character2 = apdat_.characters_[rand];

            // Creates a human for the chosen character's id_, passing 1 as the first argument.
            game.Human human = apdat_.CreateHuman(1, character2.id_);
            int[] pos = apdat_.GetCellCenter(entry.from_[0], entry.from_[1]);
            // rand2 shifts the human sideways from the cell centre. The offset direction is the
            // entry direction turned one step through DIRECT4, with x scaled by 2 and y by 1.
            int rand2 = main.AppData.Random(7) - 3;
            int[] dd = main.AppData.DIRECT4[(entry.from_[2] + 1) % 4];
            pos[0] += dd[0] * rand2 * 2;
            pos[1] += dd[1] * rand2 * 1;
            human.SetPosition(pos, entry.from_[2]);
            int rand3 = main.AppData.RandomChoice(entry.toRatio_);
            // The target is chosen from entry.to_ by the toRatio_ weights. The same rand2 offset
            // is applied there, so the walker keeps its sideways lane at both ends.
            int[] to = entry.to_[rand3];

            pos = apdat_.GetCellCenter(to[0], to[1]);
            dd = main.AppData.DIRECT4[(to[2] + 1) % 4];
            pos[0] += dd[0] * rand2 * 2;
            pos[1] += dd[1] * rand2 * 1;

            //歪まないように
            if (entry.from_[0] == to[0] || entry.from_[1] == to[1])
            {
                human.AddCommandMove(pos);
            }
            else
            {
                human.AddCommandMoveStep(pos, entry.from_[1] > apdat_.map_.GetHeightNum() / 2);
            }

            // Queued after the move, so the customer is removed once it reaches the target.
            human.AddCommandRemove();
        }

        /// <summary>
        /// Restarts the fade at frame 0 with fade type 1, stores the state to apply, enters scene
        /// mode and sets both soft labels to label 0.
        /// </summary>
        void SetFade(int state)
        {
            fadeType_ = 1;
            fadeFrame_ = 0;
            fadeState_ = state;
            sceneMode_ = true;
            SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[0]);
        }

        public void StartContest()
        {
            // The contest is chosen by save_.ints[40]. Every per-slot array gets one slot per
            // entrant plus a final slot for the contest recipe.
            data.ContestData contestData = apdat_.contestData_[apdat_.save_.ints[40]];
            contestChara_ = new int[contestData.entrant_.Length + 1];
            contestScore_ = new int[contestChara_.Length];
            contestRank_ = new int[contestChara_.Length];
            contestRecipe_ = new game.Recipe[contestChara_.Length];
            contestPos_ = JTool.MakeArray<int[][]>(contestChara_.Length, 2);
            contestJudgeFace_ = JTool.MakeArray<int[][]>(contestChara_.Length, contestData.judge_.Length);
            contestJudgeScore_ = JTool.MakeArray<int[][]>(contestChara_.Length, contestData.judge_.Length);
            contestJudgeComment_ = JTool.MakeArray<String[][]>(contestChara_.Length, contestData.judge_.Length);
            confettis_ = null;
            // Faces start at 0, so a judge score outside the ranges checked below keeps face 0.
            main.AppData.ArrayInit(contestJudgeFace_, 0);

            for (int i = 0; i < contestChara_.Length; i++)
            {
                int[] judgeFace = contestJudgeFace_[i];
                int[] judgeScore = contestJudgeScore_[i];
                String[] judgeComment = contestJudgeComment_[i];

                //出場者の料理を作成
                if (i < contestData.entrant_.Length)
                {
                    int[] item = contestData.entrantRecipeContents_[i];
                    game.Recipe recipe = new game.Recipe();
                    recipe.name_ = contestData.entrantRecipeName_[i];
                    recipe.cookType_ = contestData.entrantRecipeType_[i];
                    // For each contents_ category j, gathers the ids of this entrant's ingredients
                    // whose type_ equals j.
                    for (int j = 0; j < recipe.contents_.Length; j++)
                    {
                        FastVector ingredient = new FastVector();
                        for (int k = 0; k < item.Length; k++)
                        {
                            data.IngredientData ing = apdat_.ingredientData_[item[k]];
                            if (ing.type_ == j)
                            {
                                ingredient.AddElement(new JInteger(ing.id_));
                            }
                        }
                        recipe.contents_[j] = apdat_.IntegerFastVectorToIntAry(ingredient);
                    }
                    contestChara_[i] = contestData.entrant_[i];
                    contestScore_[i] = contestData.entrantScore_[i];
                    contestRecipe_[i] = recipe;

                    //審査員評価を決定
                    int score = contestScore_[i];
                    // Splits the preset score evenly across judges, and the last judge takes the
                    // remainder. Example: 23 over 3 judges gives 7, 7 and 9.
                    int p = score / judgeScore.Length;
                    for (int q = 0; q < judgeScore.Length; q++)
                    {
                        if (q == judgeScore.Length - 1)
                        {
                            p = score;
                        }
                        judgeScore[q] = p;
                        score -= p;
                    }
                    // Six attempts to move one point from a random judge to another. An attempt is
                    // skipped when both are the same judge, the donor has 0 or the receiver
                    // already has 10; the total never changes.
                    for (int q = 0; q < 6; q++)
                    {
                        int a1 = main.AppData.Random(judgeScore.Length);
                        int a2 = main.AppData.Random(judgeScore.Length);
                        if (a1 == a2)
                        {
                            continue;
                        }
                        if (judgeScore[a1] <= 0 || judgeScore[a2] >= 10)
                        {
                            continue;
                        }
                        judgeScore[a1]--;
                        judgeScore[a2]++;
                    }
                    // Face 3 for scores up to 5, face 0 for 6 to 9 and face 4 for 10.
                    for (int q = 0; q < judgeScore.Length; q++)
                    {
                        if (judgeScore[q] <= 5)
                        {
                            judgeFace[q] = 3;
                        }
                        else if (judgeScore[q] <= 9)
                        {
                            judgeFace[q] = 0;
                        }
                        else if (judgeScore[q] <= 10)
                        {
                            judgeFace[q] = 4;
                        }
                    }

                    // Entrant slots stop here. Only the last slot reaches the final dish scoring
                    // below.
                    continue;
                }

                //決勝料理

                contestChara_[i] = apdat_.save_.ints[41];
                contestScore_[i] = 0;
                contestRecipe_[i] = apdat_.contestRecipe_;
                game.Recipe cr = apdat_.contestRecipe_;

                // Criterion codes 0, 1, 2 and 3 map to weights 0, 1, 4 and 7. Any other code keeps
                // weight 0.
                int[] conc = new int[contestData.judgeCriterion_.Length];
                for (int k = 0; k < contestData.judgeCriterion_.Length; k++)
                {
                    int cri = contestData.judgeCriterion_[k];
                    switch (cri)
                    {
                        case 0: conc[k] = 0; break;
                        case 1: conc[k] = 1; break;
                        case 2: conc[k] = 4; break;
                        case 3: conc[k] = 7; break;
                    }
                }

                int c2s = 0;
                int con = main.AppData.Sum(conc);
                for (int k = 0; k < conc.Length; k++)
                {
                    // Each element is worth its rank times 100 plus the percent of points toward
                    // the next rank, unless GetRankUpPoint returns -1. Example: rank 2 with 30 of
                    // 60 points gives 250.
                    int com = cr.elementRank_[k] * 100;
                    if (cr.GetRankUpPoint(k) != -1)
                    {
                        com += cr.elementsPoint_[k] * 100 / cr.GetRankUpPoint(k);
                    }
                    // Weighted mean with integer division per term. Example: values 250 and 100
                    // with weights 1 and 4 give 250*1/5 + 100*4/5 = 50 + 80 = 130.
                    c2s += com * conc[k] / con;
                }

                int[] levelBonus = new int[] { 0, 0, 5, 6, 7, 8, 10, 11, 13, 14, 16, 17, 19 };
                int[] affinityBonus = new int[] { 25, 50, 100, 110, 120, 130, 140, 150 };

                String type = null;
                int j2 = 0;
                for (int j = 0; j < contestData.judge_.Length; j++)
                {
                    data.Character jc = apdat_.characters_[contestData.judge_[j]];

                    //相性評価たいぷ
                    int ct = jc.GetCustomerType();
                    // The judge's customer type selects the recipe affinity, and that affinity
                    // indexes affinityBonus, so it must lie in 0..7.
                    int ca = cr.affinities_[ct];
                    int caa = affinityBonus[ca];
                    // Example: c2s 130, bonus 120, level 2: 130*120/100 = 156, then 1560 / (5*100)
                    // = 3. The result is clamped to 0..10.
                    int js = main.AppData.Clamp(c2s * caa / 100 * 10 / (levelBonus[contestData.level_] * 100), 0, 10);
                    judgeScore[j] = js;

                    //文字列
                    int face = 0;
                    String com = String.Empty;
                    // The face follows the score band and the comment follows the affinity bonus
                    // band: below 100, below 120, or higher. The middle score band keeps face 0.
                    if (js <= 5)
                    {
                        face = 3;
                        if (caa < 100)
                        {
                            com = "私の世代には苦手な味付けですね。相性を考慮しては如何でしょう。";
                        }
                        else if (caa < 120)
                        {
                            com = "単純にパワー不足。改良の余地はあると思います。";
                        }
                        else
                        {
                            com = "ちょっと出てくるのは早かったのでは？";
                        }
                    }
                    else if (js <= 9)
                    {
                        if (caa < 100)
                        {
                            com = "料理は良いと思います。ただ、ちょっと味付けが苦手な部類だったかな…";
                        }
                        else if (caa < 120)
                        {
                            com = "ほうほう、中々良い感じですね。\nこれからも頑張ってください。";
                        }
                        else
                        {
                            com = "結構好きかも…。食材強化で磨きをかければ、もっと良くなると思います。";
                        }
                    }
                    else if (js <= 10)
                    {
                        face = 4;
                        if (caa < 100)
                        {
                            com = "凄いなこれは…。圧倒的なパワーを感じます!!";
                        }
                        else if (caa < 120)
                        {
                            com = "うまい!! うますぎる!!";
                        }
                        else
                        {
                            com = "うむ、満点!! 完璧な出来栄え。\n実に見事です。";
                        }
                    }

                    //前の審査員と同じコメントなら同意に変える
                    if (type != null && type.Equals(com))
                    {
                        if (j2 == 0)
                        {
                            com = "私も同意見です。";
                        }
                        else
                        {
                            com = "じゃ、私も。";
                        }
                        j2++;
                    }
                    else
                    {
                        type = com;
                    }

                    judgeFace[j] = face;
                    judgeComment[j] = com;

                    contestScore_[i] += js;
                }
            }

            //表示位置を決める
            for (int i = 0; i < contestChara_.Length; i++)
            {
                int[] pos = contestPos_[i];
                // Slots are laid out right to left: slot 0 at x 74, slot 3 at x 8, each 22 apart.
                pos[0] = 8 + (3 - i) * 22;
                pos[1] = -3;
            }

            //勝者決定！！
            contestWinner_ = main.AppData.GetMaxIndex(contestScore_);
            if (contestScore_[contestScore_.Length - 1] == contestScore_[contestWinner_])
            {
                contestWinner_ = contestScore_.Length - 1;
            }

            contestJudgNo_ = 0;
            contestMode_ = 0;
            contestFrame_ = 0;
            contestTask_ = 0;

            contestMsgChara_ = -1;
            contestMsgTime_ = 0;
            contestMsgLay_ = null;

            // Each slot gets its own task list, seeded with one two-int entry. Judge task rows are
            // left null.
            contestCharaTask_ = new FastVector[contestChara_.Length];
            contestJudgTask_ = new int[contestData.judge_.Length][];
            for (int i = 0; i < contestCharaTask_.Length; i++)
            {
                contestCharaTask_[i] = new FastVector();
                contestCharaTask_[i].AddElement(new int[2]);
            }

            //決勝料理順位決める
            int[][] contestSortTable = JTool.MakeArray<int[][]>(contestChara_.Length, 2);
            for (int i = 0; i < contestSortTable.Length; i++)
            {
                contestSortTable[i][0] = i;
                // Sort keys are score times 10, plus 1 for the last slot, so it ranks ahead on
                // ties. Example: scores 20, 25, 25 give keys 200, 250, 251.
                contestSortTable[i][1] = contestScore_[i] * 10;
                if (i == contestSortTable.Length - 1)
                {
                    contestSortTable[i][1]++;
                }
            }
            // Bubble sort in descending key order.
            for (int i = 0; i < contestSortTable.Length - 1; i++)
            {
                for (int j = contestSortTable.Length - 1; j > i; j--)
                {
                    if (contestSortTable[j - 1][1] < contestSortTable[j][1])
                    {
                        int[] t = contestSortTable[j];
                        contestSortTable[j] = contestSortTable[j - 1];
                        contestSortTable[j - 1] = t;
                    }
                }
            }
            contestRank_ = new int[contestChara_.Length];
            for (int i = 0; i < contestSortTable.Length; i++)
            {
                // Rank 0 is the best. In the example above the order is 2, 1, 0, so contestRank_
                // becomes 2, 1, 0.
                contestRank_[contestSortTable[i][0]] = i;
            }

            contestDisplay_ = new int[contestChara_.Length];
            main.AppData.ArrayInit(contestDisplay_, -1);

            // Called last, after all contest state is ready, to switch scenes through fade state
            // 7.
            SetFade(7);
        }

        //======================================================================
        // 注文キューを処理する
        //======================================================================
        internal void ProcessOrderQueue()
        {
            // save_.ints[46] is a pacing counter. It is 0 while the queue is empty and cycles
            // 1..19, 0 otherwise, so the chef search below runs on the first pass after the queue
            // fills and then once every 20 passes.
            if (apdat_.orderQueue_.elementCount == 0)
            {
                apdat_.save_.ints[46] = 0;
            }
            else
            {
                apdat_.save_.ints[46] = (apdat_.save_.ints[46] + 1) % 20;
            }

            // Each order is an object array: [0] the ordering human, [1] the assigned chef and [2]
            // the sushi, with null for an unset link.
            for (int i = 0; i < apdat_.orderQueue_.elementCount; i++)
            {
                object[] order = (object[])apdat_.orderQueue_.elementData[i];
                //不正なデータを消す
                if (!CheckOrderQueue(order))
                {
                    // Before an invalid order is removed, its sushi's back link is cleared so the
                    // sushi is no longer tied to it.
                    if (order[2] != null)
                    {
                        game.Sushi sushi = (game.Sushi)order[2];
                        sushi.order_ = null;
                    }
                    apdat_.orderQueue_.RemoveElementAt(i);
                    // Steps back after RemoveElementAt so the element that moved into slot i is
                    // not skipped.
                    i--;
                    continue;
                }

                //注文した人のレーン
                game.Human human1 = (game.Human)order[0];
                game.Lane lane1 = human1.seat_.lane_;

                if (order[1] != null)
                {
                    game.Human human2 = (game.Human)order[1];
                    // The chef link is dropped if the chef is in trial mode or in state 1 or 8,
                    // has no provide lane, or serves a different lane chain from the customer's
                    // seat.
                    if (human2.CheckTrialMode() || human2.state_ == 1 || human2.state_ == 8)
                    {
                        order[1] = null;
                    }
                    else
                    {
                        game.Lane lane2 = human2.GetProvideLane();
                        if (lane2 == null || lane2.chain_ != lane1.chain_)
                        {
                            order[1] = null;
                        }
                    }
                }
                if (order[2] != null)
                {
                    game.Sushi sushi = (game.Sushi)order[2];
                    // The sushi link is dropped if the sushi has lost its order, sits on another
                    // chain or is in state 5. Each check first re-tests order[2], because an
                    // earlier check may have cleared it.
                    if (order[2] != null && sushi.order_ == null)
                    {
                        order[2] = null;
                    }
                    if (order[2] != null && sushi.lane_ != null && sushi.lane_.chain_ != lane1.chain_)
                    {
                        sushi.order_ = null;
                        order[2] = null;
                    }
                    if (order[2] != null && sushi.state_ == 5)
                    {
                        sushi.order_ = null;
                        order[2] = null;
                    }

                    //誰かから引ったくられてないかチェック
                    if (order[2] != null && sushi.lane_ == null && apdat_.save_.ints[71] == 0)
                    {
                        int index = -1;
                        for (int j = 0; j < apdat_.humans_[0].elementCount; j++)
                        {
                            game.Human human3 = (game.Human)apdat_.humans_[0].elementData[j];
                            if (human3.sushi_ == sushi)
                            {
                                index = j;
                                break;
                            }
                        }
                        if (index == -1)
                        {
                            game.Building holder = null;
                            // The holder == null test in the loop condition stops the outer scan
                            // as soon as a holder is found.
                            for (int j = 0; j < apdat_.map_.modelTypeTable_[4].elementCount && holder == null; j++)
                            {
                                game.Building candidate = (game.Building)apdat_.map_.modelTypeTable_[4].elementData[j];
                                for (int k = 0; k < candidate.sushi_.Length; k++)
                                {
                                    if (candidate.sushi_[k] == sushi)
                                    {
                                        holder = candidate;
                                        break;
                                    }
                                }
                            }
                            if (holder == null)
                            {
                                sushi.order_ = null;
                                order[2] = null;
                            }
                        }
                    }
                }

                if (apdat_.save_.ints[46] == 1 && order[2] == null && order[1] == null)
                {
                    // Chef search, made only when the order has neither chef nor sushi. It walks
                    // the customer's lane chain backwards from the seat lane, wrapping around, and
                    // count holds how many lanes back each step is.
                    game.Lane[] lanes = apdat_.map_.laneChains_[lane1.chain_];

                    int start = lane1.index_;
                    game.Human nearest = null;
                    int min = int.MaxValue;
                    int count = 0;
                    for (int j1 = 0; j1 < lanes.Length; j1++)
                    {
                        int from = (start - j1 + lanes.Length) % lanes.Length;
                        game.Lane lane = lanes[from];

                        for (int j = 0; j < main.AppData.DIRECT1.Length; j++)
                        {
                            // Looks at the chips next to each lane building, using the DIRECT1
                            // offsets. A candidate must be a model type 4 building with a human
                            // who provides this exact lane.
                            game.MapChip m = apdat_.map_.mapchips_[lane.building_.mapchip_.yi_ + main.AppData.DIRECT1[j][1]][lane.building_.mapchip_.xi_ + main.AppData.DIRECT1[j][0]];
                            if (m.GetModelType() != 4 || m.GetBuilding().human_ == null)
                            {
                                continue;
                            }

                            game.Human human2 = m.GetBuilding().human_;
                            if (human2.GetProvideLane() != lane)
                            {
                                continue;
                            }

                            // Busy or unavailable chefs are skipped: trial mode, state 1 or 8, or
                            // already holding a received order.
                            if (human2.CheckTrialMode() || human2.state_ == 1 || human2.state_ == 8)
                            {
                                continue;
                            }
                            if (human2.GetRecvOrder() != null)
                            {
                                continue;
                            }

                            //調理速度差
                            int tt = human1.order_.GetCookSpeedDifference(human2.GetCharacter().status_[1]);
                            int skill = (int)main.AppData.Clamp(tt, -200, 200);

                            // The speed difference is clamped to ±200, so skill can offset up to 8
                            // lanes. Example: a chef 3 lanes back with difference 100 scores 3 - 4
                            // = -1, which beats a chef at the seat lane with difference 0.
                            int distance = count - skill / 25;

                            //一番近い職人を選ぶ
                            if (distance < min)
                            {
                                min = distance;
                                nearest = human2;
                            }
                        }
                        count++;
                    }
                    if (nearest != null)
                    {
                        game.Human human2 = nearest;
                        // A chef in state 6 or 7 is moved to state 2 before taking the order.
                        if (human2.state_ == 6 || human2.state_ == 7)
                        {
                            human2.ChangeState(2);
                        }
                        if (human2.sushi_ != null)
                        {
                            int[] scr = human2.GetFirstScript();
                            // If the chef's first script has opcode 36 while holding a sushi, that
                            // sushi is sent back and the script cleared, so the chef is free for
                            // the new order.
                            if (scr != null && scr[0] == 36)
                            {
                                human2.sushi_.Back();
                                human2.sushi_ = null;
                                human2.ClearScript();
                            }
                        }
                        order[1] = human2;

                        int[] op = human1.GetFirstScript();
                        // The balloon is shown on the chef only when the customer's first script
                        // is opcode 25 with a second value below 10.
                        if (op != null && op[0] == 25 && op[1] < 10)
                        {
                            human2.SetFukidashi(22, 20);
                        }
                    }
                }
            }

            //停止カウンタを減らし、尽きたら再設定
            apdat_.save_.ints[71]--;
            if (apdat_.save_.ints[71] < 0)
            {
                apdat_.save_.ints[71] = 40 + main.AppData.Random(40);
            }
        }

        /// <summary>
        /// An order is valid only when it has an ordering human with both order_ and seat_ set and
        /// a first script with opcode 25. order[0] must be a game.Human, or the cast throws.
        /// </summary>
        internal bool CheckOrderQueue(object[] order)
        {
            if (order[0] == null)
            {
                return false;
            }

            //スクリプトでのみ受け付ける
            game.Human human = (game.Human)order[0];
            if (human.order_ == null || human.seat_ == null)
            {
                return false;
            }
            int[] f = human.GetFirstScript();
            if (f == null || f[0] != 25)
            {
                return false;
            }
            return true;
        }

        //指定した座標から一番近いすしを返す
        public game.Sushi GetNearestSushi(int x, int y, int range)
        {
            //周囲のレーンからチェック
            game.Sushi nearest = null;
            int min = int.MaxValue;

            // The 3x3 search area is centred on the cell at save_.ints[5] and save_.ints[6], not
            // on the x and y arguments. Those are used only for the distance.
            int[] ms = apdat_.map_.GetCellLocation(apdat_.save_.ints[5], apdat_.save_.ints[6]);
            for (int y2 = -1; y2 < 2; y2++)
            {
                for (int x2 = -1; x2 < 2; x2++)
                {
                    // CheckLot guards against neighbour cells outside the map before mapchips_ is
                    // indexed.
                    if (!apdat_.map_.CheckLot(ms[0] + x2, ms[1] + y2))
                    {
                        continue;
                    }
                    game.MapChip map = apdat_.map_.mapchips_[ms[1] + y2][ms[0] + x2];

                    // Only model type 3 chips are searched, and every sushi on their building's
                    // lane is a candidate.
                    if (map.GetModelType() != 3)
                    {
                        continue;
                    }

                    game.Lane lane = map.GetBuilding().lane_;
                    for (int i = 0; i < lane.sushi_.elementCount; i++)
                    {
                        game.Sushi s = (game.Sushi)lane.sushi_.elementData[i];
                        //表示位置のズレを考慮
                        int[] ll = s.lane_ == null ? null : s.lane_.GetLanePosition(s.pos_);
                        if (ll == null)
                        {
                            continue;
                        }
                        // Shifts the lane position by -1 and -3 to match where the sushi is drawn
                        // before measuring.
                        ll[0] = ll[0] - 1;
                        ll[1] = ll[1] - 3;

                        int dx = ll[0] - x;
                        int dy = ll[1] - y;
                        int d = dx * dx + dy * dy;
                        // Squared distances avoid a square root. Example: range 10 admits only
                        // sushi with d below 100; with no candidates min stays int.MaxValue and
                        // null is returned.
                        if (d < min)
                        {
                            nearest = s;
                            min = d;
                        }
                    }
                }
            }
            if (min < range * range)
            {
                return nearest;
            }
            return null;
        }

        //来ていないお客さんに来店タスクを付与する
        //1日の最大伝票数を使ってお客さんの数を求める
        //来ていない時間が長いほど抽選は有利
        public void AddTaskNotComeCustomer()
        {
            int num = apdat_.GetEatCustomersMax();
            // Two is subtracted from the daily maximum, and the result is floored at 0.
            num = main.AppData.ClampMin(num - 2, 0);

            if (apdat_.save_.ints[1] == 0)
            {
                // No visits are scheduled when save_.ints[1] is 0 and save_.ints[2] is 3 or 4.
                if (apdat_.save_.ints[2] == 3 ||
                    apdat_.save_.ints[2] == 4)
                {
                    return;
                }
            }

            // Draws are num * 5 / 100 plus 1, with the remainder giving a fractional
            // chance of one more draw. The remainder is halved before the roll.
            int lotCount = 1 + num * 5 / 100;
            // Example: num 50 gives 250, so 3 draws, and a 4th when Random(100) is below 50 / 2 =
            // 25.
            int lotRemain = num * 5 % 100;
            //剰余の抽選
            if (main.AppData.Random(100) < lotRemain / 2)
            {
                lotCount++;
            }

            FastVector totalList = new FastVector();
            int totalRatio = 0;
            for (int i = 0; i < apdat_.characters_.Length; i++)
            {
                data.Character character = apdat_.characters_[i];
                if (!character.Check(8))
                {
                    continue;
                }
                if (character.state_ != 1)
                {
                    continue;
                }

                //最低でも1は入れておかないといけないね
                int c = main.AppData.ClampMin(character.comeNotFrameCount_ + 1, 1);
                totalRatio += c;
                totalList.AddElement(new int[] { i, c });
            }

            //タスク抽選
            FastVector taskList = new FastVector();
            // Draws without replacement. Each pick removes the character and subtracts its weight,
            // so totalRatio always equals the sum left in totalList. The loop ends when draws run
            // out or no one is left.
            while (totalList.elementCount > 0 && lotCount > 0 && totalRatio > 0)
            {
                int rand = main.AppData.Random(totalRatio);
                int t = 0;
                for (int i = 0; i < totalList.elementCount; i++)
                {
                    int[] l = (int[])totalList.elementData[i];
                    t += l[1];
                    if (rand < t)
                    {
                        main.AppData.CustomerTask task = new main.AppData.CustomerTask(l[0]);
                        taskList.AddElement(task);
                        totalRatio -= l[1];
                        totalList.RemoveElementAt(i);
                        break;
                    }
                }
                lotCount--;
            }

            //来店時刻を決める
            for (int i = 0; i < taskList.elementCount; i++)
            {
                main.AppData.CustomerTask task = (main.AppData.CustomerTask)taskList.elementData[i];
                // Each visit time is 41400 plus a random offset from Random(21600).
                task.time_ = 41400 + main.AppData.Random(21600);
            }

            //タスク追加
            for (int i = 0; i < taskList.elementCount; i++)
            {
                // Tasks are appended to apdat_.customerTask_ only after all their times are set.
                main.AppData.CustomerTask task = (main.AppData.CustomerTask)taskList.elementData[i];
                apdat_.customerTask_.AddElement(task);
            }
        }

        //紙吹雪の生成
        public void CreateConfettis()
        {
            // Default scale 1.
            CreateConfettis(1);
        }
        public void CreateConfettis(int scale)
        {
            // Each call replaces the whole list. Every piece is an int array of x, y, Random(9)
            // and Random(20).
            confettis_ = new FastVector();
            int randPhase = 0;

            int moveWait = 4;
            int movePow = -6;
            // Scale 2 halves both the starting horizontal spacing and the row step, giving a
            // denser field.
            if (scale == 2)
            {
                moveWait = 2;
                movePow = -3;
            }

            // Rows start at y -14 and move up by movePow until below -180. Each row also jitters
            // positions by about ±3.
            for (int yi = -14; yi >= -180; )
            {
                for (int xi = 10; xi < 240; )
                {
                    int x = xi + randPhase + main.AppData.Random(6) - 3;
                    int y = yi + main.AppData.Random(6) - 3;
                    confettis_.AddElement(new int[] { x, y, main.AppData.Random(9), main.AppData.Random(20) });
                    // The first row at scale 1 steps by 4 from x 10, giving 58 pieces up to x 238.
                    // moveWait grows by 3 each row, so higher rows are sparser.
                    xi += moveWait;
                }
                // The row phase cycles 0, 8, 16, 4, 12 and so on, so pieces in neighbouring rows
                // do not line up.
                randPhase = (randPhase + 8) % 20;
                moveWait += 3;
                yi += movePow;
            }
        }
        public void UpdateAllChair()
        {
            //椅子チェック
            for (int i = 0; i < apdat_.map_.modelTypeTable_[3].elementCount; i++)
            {
                game.Building chair = (game.Building)apdat_.map_.modelTypeTable_[3].elementData[i];
                // Each chair's level is recomputed and compared with the stored chairLevel_. Any
                // change is stored.
                int l = apdat_.GetChairLevel(chair);
                if (l != chair.chairLevel_)
                {
                    // Only a rise on a chair whose CheckSeat passes shows smoke and a balloon. A
                    // drop is stored silently.
                    if (l > chair.chairLevel_ && chair.CheckSeat())
                    {
                        //スモーク
                        int[] smokeOffset = chair.GetChairOffset();
                        apdat_.AddEffectSmoke(chair.mapchip_.drawX_ + smokeOffset[0], chair.mapchip_.drawY_ + smokeOffset[1], 2, 0, 0, 0.5f);
                        chair.SetFukidashi(35, 40, true);
                        // Event 213 runs once, on the first such rise, followed by ChangeState(0).
                        if (!apdat_.CheckAlreadyEvent(213))
                        {
                            apdat_.ExecEvent(213, "20");
                            ChangeState(0);
                        }
                    }
                    chair.chairLevel_ = l;
                }
            }
        }

        public game.Map.EntryPoint GetEntryPoint(int important)
        {
            //出現可能な位置を探す
            int c = 0;
            // Entries with positive wait_ are busy. Free ones are copied into the reused
            // getEntryPoint_tmp buffer, and only the first c slots are valid afterwards.
            for (int i = 0; i < apdat_.map_.entryPoint_.Length; i++)
            {
                map.EntryPoint entry = apdat_.map_.entryPoint_[i];
                if (entry.wait_ > 0)
                {
                    continue;
                }
                getEntryPoint_tmp[c] = entry;
                c++;
            }
            // No free entry gives null, and AppearCustomer then skips spawning.
            if (c == 0)
            {
                return null;
            }

            map.EntryPoint[] tmp = getEntryPoint_tmp;
            // Bubble sort of the first c entries by ascending dist_. The order matters only for
            // the important == 1 case.
            for (int i = 0; i < c - 1; i++)
            {
                for (int j = c - 1; j > i; j--)
                {
                    if (tmp[j - 1].dist_ > tmp[j].dist_)
                    {
                        map.EntryPoint t = tmp[j];
                        tmp[j] = tmp[j - 1];
                        tmp[j - 1] = t;
                    }
                }
            }

            if (important == 1)
            {
                return tmp[0];
            }

            // Any other value of important gives a uniformly random free entry.
            int rand = main.AppData.Random(c);
            return tmp[rand];
        }

        internal void AutoBuildRotate()
        {
            game.MapChip mapchip = GetCursorChip();
            // Nothing happens without a selected build model or a cursor chip.
            if (buildNo_ == -1 || mapchip == null)
            {
                return;
            }

            //隣の机に向ける
            if (buildPermissions_[mapchip.yi_][mapchip.xi_] && 
                !buildRotate_ && apdat_.chipModels_[buildNo_].Check(262144))
            {
                int buildFrame = -1;
                for (int i = 0; i < main.AppData.DIRECT1.Length; i++)
                {
                    int xi = mapchip.xi_ + main.AppData.DIRECT1[i][0];
                    int yi = mapchip.yi_ + main.AppData.DIRECT1[i][1];
                    game.MapChip mapchip2 = apdat_.map_.mapchips_[yi][xi];
                    if (mapchip2.GetModelType() != 3)
                    {
                        continue;
                    }
                    int bf = -1;
                    int f = mapchip2.GetFrame();
                    // For each DIRECT1 index, a neighbouring model type 3 chip whose frame is in
                    // that direction's list of three maps to one build frame: 2, 3, 0 or 1.
                    if (i == 0)
                    {
                        if (f == 0 || f == 5 || f == 6)
                        {
                            bf = 2;
                        }
                    }
                    else if (i == 1)
                    {
                        if (f == 2 || f == 5 || f == 7)
                        {
                            bf = 3;
                        }
                    }
                    else if (i == 2)
                    {
                        if (f == 3 || f == 4 || f == 7)
                        {
                            bf = 0;
                        }
                    }
                    else if (i == 3)
                    {
                        if (f == 1 || f == 4 || f == 6)
                        {
                            bf = 1;
                        }
                    }
                    if (bf != -1)
                    {
                        if (buildFrame == -1)
                        {
                            buildFrame = bf;
                        }
                        else
                        {
                            // Two or more matching neighbours make the facing ambiguous, so no
                            // frame is chosen.
                            buildFrame = -1;
                            break;
                        }
                    }
                }
                // The frame is changed, and the blink wait reset, only when a single neighbour
                // matched and the frame actually differs.
                if (buildFrame != -1 && buildFrame_ != buildFrame)
                {
                    constructBlinkWait_ = 0;
                    buildFrame_ = buildFrame;
                }
            }
        }

        //経路数を検査してもう行きどまりの人に×
        public void LostwayCheck()
        {
            // Checks every building returned for flag 1024, skipping any whose buildWait_ is still
            // positive.
            game.Building[] customer = apdat_.map_.GetMapChips(1024);
            for (int i = 0; i < customer.Length; i++)
            {
                game.Building building = customer[i];
                if (building.buildWait_ > 0)
                {
                    continue;
                }
                bool count = false;
                for (int j = 0; j < building.mapchips_.Length && !count; j++)
                {
                    for (int k = 0; k < building.mapchips_[j].Length && !count; k++)
                    {
                        // Only the border cells of the footprint are examined. Interior cells and
                        // null cells are skipped.
                        if (0 < j && j < building.mapchips_.Length - 1 && 0 < k && k < building.mapchips_[j].Length - 1)
                        {
                            continue;
                        }
                        game.MapChip mc = building.mapchips_[j][k];
                        if (mc == null)
                        {
                            continue;
                        }
                        for (int l = 0; l < mc.neighborRouteCost_[0].Length; l++)
                        {
                            int cost = mc.neighborRouteCost_[0][l];
                            // Any non-negative entry in neighborRouteCost_[0] on a border cell
                            // counts as a route out, and the scan stops.
                            if (cost >= 0)
                            {
                                count = true;
                                break;
                            }
                        }
                    }
                }
                // A building with no route gets balloon 39 for 40 frames from time 0, and the
                // map's building list is refreshed.
                if (!count)
                {
                    customer[i].fukidashiNo_ = 39;
                    customer[i].fukidashiTimeMax_ = 40;
                    customer[i].fukidashiTime_ = 0;
                    apdat_.map_.UpdateBuildingList(customer[i]);
                }
            }
        }

        public override int GetTouchValue(int type, int index)
        {
            // Passes through unchanged to the base form.
            return base.GetTouchValue(type, index);
        }

        public override void SetTouchValue(int type, int value)
        {
            // Passes through unchanged to the base form.
            base.SetTouchValue(type, value);
        }

        public override bool OnTouchEvent(TouchEvent e)
        {
            // Touches on component 17 go to the camera handler with the event type and component
            // value, and the method returns false. Every other component returns true.
            if (e.component.id == 17)
            {
                OnTouchCamera(e.type, e.component.value, e);
                return false;
            }
            return true;
        }
    }
}
