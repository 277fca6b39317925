/*
 * Prepares the data a sub-screen shows, choosing one branch by type_ and filling the shared fields
 * list1_, list2_, list3_, qlist1_, qlist2_, ary1_, tabs_, pagesNum_, page_, select_ and value
 * fields from apdat_, chara_, ingredient_, contest_ or apdat_.trialRecipe_. Most branches collect
 * candidates into a FastVector, turn them into arrays, and order them with an in-place
 * adjacent-swap sort before storing them. Some branches also change game state: they run one-time
 * events, reshape or rescore the trial recipe, or update recipes. In the tasting branch, errLine_
 * is set at each step so that a failure can be traced to its stage.
 */
using System;

using kairo.unity.ui;
using kairo.unity.util;
using game;
using data;
using java.lang;
using java.util;
using kairo.unity.graph;
using kairo.unity;

namespace form
{
    public partial class SubForm : MyFormBase
    {
    /// <summary>
    /// Runs once per sub-screen setup and returns true. The recipe-update branch instead returns
    /// Pop()'s result when it has nothing to show.
    /// </summary>
    bool _init2()
    {

        // Scratch vector. The contest-info, recipe-update and customer-list branches use this
        // instance directly; other branches replace it before use.
        FastVector vec = new FastVector();

        if (type_ == TYPE_CONTEST_INFO){
            // Only contests whose state_ is not 0 are listed, as indices into contestData_.
            for (int i = 0; i < apdat_.contestData_.Length; i++){
                if (apdat_.contestData_[i].state_ != 0){
                    vec.AddElement(new JInteger(i));
                }
            }
            list1_ = apdat_.IntegerFastVectorToIntAry(vec);
            // Sorts by level_, lowest first. The strict comparison never swaps equal levels, so
            // contests with the same level keep their index order.
            for (int i = 0; i < list1_.Length - 1; i++){
                for (int n = list1_.Length - 1; n > i; n--){
                    if (apdat_.contestData_[list1_[n - 1]].level_ > apdat_.contestData_[list1_[n]].level_){
                        int a = list1_[n]; list1_[n] = list1_[n - 1]; list1_[n - 1] = a;
                    }
                }
            }
            // page_ starts on the first listed contest with state_ 1. The saved contest in
            // save_.ints[40] overrides it when Search finds that contest in the list; a result of
            // -1 leaves the earlier choice in place.
            for (int i = 0; i < list1_.Length; i++){
                if (apdat_.contestData_[list1_[i]].state_ == 1){
                    page_ = i;
                    break;
                }
            }
            int index = main.AppData.Search(list1_, apdat_.save_.ints[40]);
            if (index != -1){
                page_ = index;
            }
            
            list2_ = new int[apdat_.contestData_.Length];
        }
        else if (type_ == TYPE_LEVELUP_INGREXEC){
            // Four level-up gains: each entry is that status at level_+1 minus the same status at
            // level_. This needs levelStatus_ to have a row for the next level.
            list1_ = new int[4];
            for (int i = 0; i < list1_.Length; i++){
                int a = ingredient_.levelStatus_[ingredient_.level_][i];
                int b = ingredient_.levelStatus_[ingredient_.level_ + 1][i];
                list1_[i] = b - a;
            }
            list2_ = new int[3];
        }
        else if (type_ == TYPE_LEVELUP_COOKEXEC){
            list1_ = new int[5];
            for (int i = 0; i < chara_.status_.Length; i++){
                // The Easing curve is evaluated at level_-1 and level_ with the same parameters.
                // list1_[i] is the gain from that step, so for example 40 then 46 gives 6.
                int a = Graph.Easing(chara_.statusDefinition_[i][0], chara_.statusDefinition_[i][1], 8, chara_.level_ - 1, -10);
                int b = Graph.Easing(chara_.statusDefinition_[i][0], chara_.statusDefinition_[i][1], 8, chara_.level_, -10);
                list1_[i] = b - a;
            }
            // The last slot holds a cost: 20% of money_, rounded down to a whole hundred. For
            // example, money_ 1234 gives 246, and then 200.
            int n = list1_.Length - 1;
            list1_[n] = chara_.money_ * 20 / 100;
            list1_[n] = list1_[n] / 100 * 100;
            
            list2_ = new int[list1_.Length];
            list3_ = new int[list1_.Length];
            ary1_ = new FastVector();
        }
        else if (type_ == TYPE_ENDORSE){
            // The list is the identity order 0..n-1 over apdat_.endorse_.
            list1_ = new int[apdat_.endorse_.Length];
            for (int i = 0; i < list1_.Length; i++){
                list1_[i] = i;
            }
            // Event 189 runs only the first time this screen opens.
            if (!apdat_.CheckAlreadyEvent(EventData.EVENT_189)){
                apdat_.ExecEvent(EventData.EVENT_189);
            }
        }
        //=============================
        // 推薦リスト
        else if (type_ == TYPE_ENDORSE_LIST){
            tabs_ = new int[] {0, 1, 2};
            // Ceiling division into pages of 7. For example, 15 entries give (15+6)/7 = 3 pages.
            pagesNum_ = (ary1_.elementCount + 7 - 1) / 7;
            ScrollUpdateTable(ary1_.elementCount, 7);
        }
        //=============================
        // レシピ一覧
        else if (type_ == TYPE_RECIPE_LIST){
            ary1_ = new FastVector();
            int newSelect = -1;
            // bAddugaku is forced to false on the next line, so the header rows are not added.
            bool bAddugaku = apdat_.recipes_[0].elementCount > 0 && apdat_.recipes_[1].elementCount > 0;
            bAddugaku = false;
            for (int j = 0; j < apdat_.recipes_.Length; j++){
                JInteger ji = new JInteger(j);
                // ヘッダー
                if (bAddugaku){
                    ary1_.AddElement(new object[]{ji});
                }
                // 新規レシピ作成
                if (apdat_.chipModels_[27].GetTotalStock() > 0 && j == 0){
                    ary1_.AddElement(null);
                    newSelect = ary1_.elementCount - 1;
                }
                // 各レシピ
                for (int i = 0; i < apdat_.recipes_[j].elementCount; i++){
                    Recipe rcp = (Recipe)apdat_.recipes_[j].elementData[i];
                    // With no new-recipe row, the selection falls on the first real recipe. If the
                    // list ends up empty, select_ keeps its old value.
                    if (newSelect == -1){
                        newSelect = ary1_.elementCount;
                    }
                    // Each row is {group index, recipe}.
                    ary1_.AddElement(new object[]{ji, rcp});
                }
            }
            if (newSelect != -1){select_ = newSelect;}
            tabs_ = new int[] {SCROLLTABLE_TAB_0, SCROLLTABLE_TAB_1, SCROLLTABLE_TAB_2};
            pagesNum_ = (ary1_.elementCount + 7 - 1) / 7;
        }
        //=============================
        // 料理大会・エントリー制限
        else if (type_ == TYPE_RECIPELIST_CONTEST){
            //================
            // 各料理のアピールポイントを求める
            // 評価基準ごとに重み付け加算 (×100)
            int[] pts = new int[ary1_.elementCount];
            // A recipe's score for one criterion is its rank×100 plus its percentage progress
            // toward the next rank, times the contest's weight for that criterion. For example,
            // rank 2 with 30 of 60 points gives 250, and a weight of 3 makes it 750.
            for (int i = 0; i < ary1_.elementCount; i++){
                Recipe rcp = (Recipe)ary1_.elementData[i];
                int pt = 0;
                for (int type = 0; type < rcp.elementRank_.Length; type++){
                    int a = rcp.elementRank_[type] * 100;
                    // A rank-up point of -1 adds no progress term, which also avoids dividing by
                    // -1.
                    if (rcp.GetRankUpPoint(type) != -1){
                        a += rcp.elementsPoint_[type] * 100 / rcp.GetRankUpPoint(type);
                    }
                    pt += a * contest_.judgeCriterion_[type];
                }
                pts[i] = pt;
            }
            // 高い順に並び替え
            for (int i = 0; i < pts.Length - 1; i++){
                for (int n = pts.Length - 1; n > i; n--){
                    if (pts[n - 1] < pts[n]){
                        main.AppData.ArrayChange(pts, n , n - 1);
                        main.AppData.ArrayChange(ary1_, n , n - 1);
                    }
                }
            }
            // The tab order here differs from the recipe-list branch.
            tabs_ = new int[]{SCROLLTABLE_TAB_2, SCROLLTABLE_TAB_0, SCROLLTABLE_TAB_1};
            pagesNum_ = (ary1_.elementCount + 7 - 1) / 7;

            // The contest's name is passed to event 155.
            apdat_.ExecEvent(EventData.EVENT_155, contest_.name_, null);
        }
        else if (type_ == TYPE_RANKING){
            //==============================
            // 上位レシピ
            qlist1_ = JTool.MakeArray<int[][]>(new int[]{4, 3});
            // The ranking has four fixed slots, filled below: 0 recipes, 1 staff, 2 items, 3
            // players. Each qlist1_ row i is {latest section score, computed score, latest section
            // score}.
            ary1_ = new FastVector();
            for (int i = 0; i < 4; i++){
                ary1_.AddElement(null);
            }
            Recipe topRcp = null;
            int basePoint = 0;
            int[] topRankTable = new int[4];
            int[] ptTable = new int[4];
            for (int j = 0; j < apdat_.recipes_.Length; j++){
                for (int n = 0; n < apdat_.recipes_[j].elementCount; n++){
                    Recipe rcp = (Recipe)apdat_.recipes_[j].elementData[n];
                    int rtotal = 0;
                    // Each of the four elements scores rank×100 plus percentage progress, scaled
                    // by 500/5000, which is one tenth. For example, rank 3 at 50% gives 350, then
                    // 35.
                    for (int type = 0; type < 4; type++){
                        int point = rcp.elementRank_[type] * 100;
                        if (rcp.GetRankUpPoint(type) != -1){
                            point += rcp.elementsPoint_[type] * 100 / rcp.GetRankUpPoint(type);
                        }
                        point = point * 500 / 5000;
                        ptTable[type] = point;
                        rtotal += point;
                    }
                    // The null test makes the first recipe win even with a total of 0. Only
                    // strictly higher totals replace it, so the earliest of equal totals is kept.
                    if (topRcp == null || rtotal > basePoint){
                        topRcp = rcp;
                        basePoint = rtotal;
                        JSystem.Arraycopy(ptTable, 0, topRankTable, 0, ptTable.Length);
                    }
                }
            }
            // The top total is clamped through ClampMax with 500. topArray holds {total, four
            // element scores}.
            basePoint = main.AppData.ClampMax(basePoint, 500);
            FastVector rcps = new FastVector();
            rcps.AddElement(topRcp);
            int[] topArray = new int[5];
            topArray[0] = basePoint;
            JSystem.Arraycopy(topRankTable, 0, topArray, 1, topRankTable.Length);
            qlist1_[0][1] = basePoint;
            ary1_.elementData[0] = new object[]{rcps, topArray};
            //==============================
            // 上位アイテム
            FastVector chips = new FastVector();
            for (int i = 0; i < apdat_.chipModels_.Length; i++){
                ChipModel cm = apdat_.chipModels_[i];
                if (cm == null){continue;}
                // Only models passing Check(512) with an entertainment_ value other than -1 count
                // as items. Their placed buildings are included once buildWait_ is no longer
                // positive.
                if (!cm.Check(512)){continue;}
                if (cm.entertainment_ != -1){
                    int size = apdat_.map_.modelTable_[cm.id_].elementCount;
                    for (int j = 0; j < size; j++){
                        Building bldg = (Building)apdat_.map_.modelTable_[cm.id_].elementData[j];
                        if (bldg.buildWait_ > 0){continue;}
                        chips.AddElement(bldg);
                    }
                }
            }
			Building[] bldgAry1 = apdat_.BuildingFastVectorToArray(chips);
            int[] bldgIntAry1 = new int[bldgAry1.Length];
            for (int i = 0; i < bldgAry1.Length; i++){
                ChipModel cm = bldgAry1[i].model_;
                // The entertainment level raises the spec by 20% per step from a base of 80%, and
                // the result is then doubled (×500/250) and clamped with 500. For example, spec
                // 100 at entertainment 2 gives 120, then 240.
                int point = bldgAry1[i].GetSpec(1) * (80 + cm.entertainment_ * 20) / 100;
                bldgIntAry1[i] = main.AppData.ClampMax(point * 500 / 250, 500);
            }
            // Highest first, with the score and building arrays swapped together.
            for (int i = 0; i < bldgIntAry1.Length - 1; i++){
                for (int n = bldgIntAry1.Length - 1; n > i; n--){
                    if (bldgIntAry1[n - 1] < bldgIntAry1[n]){
                        main.AppData.ArrayChange(bldgIntAry1, n - 1, n);
                        main.AppData.ArrayChange(bldgAry1, n - 1, n);
                    }
                }
            }
            FastVector bldgVec1 = new FastVector();
            FastVector bldgVec2 = new FastVector();
            int hosei = 0;
            // Takes at most two buildings, each of a different model, from the top down. A second
            // building of a model already taken is skipped, so a lower-scored building of another
            // model can fill the slot.
            for (int i = 0; i < bldgIntAry1.Length && bldgVec1.elementCount < 2; i++){
                bool isNewModel = true;
                for (int n = 0; n < bldgVec1.elementCount; n++){
                    if (((Building)bldgVec1.elementData[n]).model_ == bldgAry1[i].model_){isNewModel = false;}
                }
                if (!isNewModel){continue;}
                hosei += bldgIntAry1[i];
                bldgVec1.AddElement(bldgAry1[i]);
                bldgVec2.AddElement(new JInteger(bldgIntAry1[i]));
            }
            qlist1_[2][1] = hosei;
            ary1_.elementData[2] = new object[]{bldgVec1, apdat_.IntegerFastVectorToIntAry(bldgVec2)};
            //==============================
            // 上位プレイヤー
            FastVector humans = new FastVector();
            for (int i = 0; i < apdat_.chipModels_.Length; i++){
                ChipModel cm = apdat_.chipModels_[i];
                if (cm == null){continue;}
                // Players are buildings of chip models with type_ 3 that pass CheckCounter and
                // have finished building.
                if (cm.type_ != 3){continue;}
                int size = apdat_.map_.modelTable_[cm.id_].elementCount;
                for (int j = 0; j < size; j++){
                    Building bldg = (Building)apdat_.map_.modelTable_[cm.id_].elementData[j];
                    if (bldg.CheckCounter() && bldg.buildWait_ <= 0){
                        humans.AddElement(bldg);
                    }
                }
            }
			Building[] bldgAry2 = apdat_.BuildingFastVectorToArray(humans);
            int[] bldgIntAry2 = new int[bldgAry2.Length];
            for (int i = 0; i < bldgAry2.Length; i++){
                int point = bldgAry2[i].GetSpec(1);
                // Spec is scaled by 500/350 and clamped with 500. For example, 175 gives 250.
                bldgIntAry2[i] = main.AppData.ClampMax(point * 500 / 350, 500);
            }
            for (int i = 0; i < bldgIntAry2.Length - 1; i++){
                for (int n = bldgIntAry2.Length - 1; n > i; n--){
                    if (bldgIntAry2[n - 1] < bldgIntAry2[n]){
                        main.AppData.ArrayChange(bldgIntAry2, n - 1, n);
                        main.AppData.ArrayChange(bldgAry2, n - 1, n);
                    }
                }
            }
            FastVector bldgVec3 = new FastVector();
            FastVector bldgVec4 = new FastVector();
            hosei = 0;
            // The same rule of two distinct models as for items, applied to players.
            for (int i = 0; i < bldgIntAry2.Length && bldgVec3.elementCount < 2; i++){
                bool isNewModel = true;
                for (int n = 0; n < bldgVec3.elementCount; n++){
                    if (((Building)bldgVec3.elementData[n]).model_ == bldgAry2[i].model_){isNewModel = false;}
                }
                if (!isNewModel){continue;}
                hosei += bldgIntAry2[i];
                bldgVec3.AddElement(bldgAry2[i]);
                bldgVec4.AddElement(new JInteger(bldgIntAry2[i]));
            }
            qlist1_[3][1] = hosei;
            ary1_.elementData[3] = new object[]{bldgVec3, apdat_.IntegerFastVectorToIntAry(bldgVec4)};
            //==============================
            // 上位スタッフ
            // スタッフを取ったり、働いてるプレイヤーを持って来たり
            FastVector chars1 = new FastVector();
            // Candidates are every staff member plus the character of any building in model type
            // group 4 whose human has characterIndex_ 6.
            for (int i = 0; i < apdat_.staves_.elementCount; i++){
                Character c = (Character)apdat_.staves_.elementData[i];
                chars1.AddElement(c);
            }
            for (int i = 0; i < apdat_.map_.modelTypeTable_[4].elementCount; i++){
                Building cl = (Building)apdat_.map_.modelTypeTable_[4].elementData[i];
                if (cl.human_ == null){continue;}
                Human hm = cl.human_;
                if (hm.characterIndex_ == 6){
                    chars1.AddElement(hm.GetCharacter());
                }
            }
            Character[] charAry3 = new Character[chars1.elementCount];
            for (int i = 0; i < chars1.elementCount; i++){
                charAry3[i] = (Character)chars1.elementData[i];
            }
            int[] charIntAry3 = new int[charAry3.Length];
            for (int i = 0; i < charAry3.Length; i++){
                int point = charAry3[i].status_[3];
                // status_[3] is doubled (×500/250) and clamped with 500.
                charIntAry3[i] = main.AppData.ClampMax((point * 500 / 250), 500);
            }
            for (int i = 0; i < charIntAry3.Length - 1; i++){
                for (int n = charIntAry3.Length - 1; n > i; n--){
                    if (charIntAry3[n - 1] < charIntAry3[n]){
                        main.AppData.ArrayChange(charIntAry3, n - 1, n);
                        main.AppData.ArrayChange(charAry3, n - 1, n);
                    }
                }
            }
            FastVector charVec3 = new FastVector();
            FastVector charVec4 = new FastVector();
            hosei = 0;
            // Unlike items and players, staff have no duplicate check, so the two highest are
            // taken as they are.
            for (int i = 0; i < charIntAry3.Length && charVec3.elementCount < 2; i++){
                hosei += charIntAry3[i];
                charVec3.AddElement(charAry3[i]);
                charVec4.AddElement(new JInteger(charIntAry3[i]));
            }
            qlist1_[1][1] = hosei;
            ary1_.elementData[1] = new object[]{charVec3, apdat_.IntegerFastVectorToIntAry(charVec4)};
            //==============================
            for (int i = 0; i < 4; i++){
                // Columns 0 and 2 both take the latest section score, and column 1 is clamped with
                // 500 after all four slots are set.
                qlist1_[i][2] = qlist1_[i][0] = apdat_.latestSectionScore_[i];
                qlist1_[i][1] = main.AppData.ClampMax(qlist1_[i][1], 500);
            }
            // Slot 0 gets -20 and the other three get -2000.
            list1_ = new int[4];
            for (int i = 0; i < list1_.Length; i++){
                if (i == 0){
                    list1_[i] = -20;
                } else {
                    list1_[i] = -2000;
                }
            }
        } else if (type_ == TYPE_COOKTYPE_SELECT){
            vec = new FastVector();
            // 調理メニューごとにループ
            for (int i = 0; i < apdat_.cookTypeData_.Length; i++){
                CookTypeData ctd = apdat_.cookTypeData_[i];
                // Only cook types that pass Check(2) and have a nonzero state_ are listed.
                if (!ctd.Check(2) || ctd.state_ == 0){continue;}
                int typeNum = 0;
                // 材料ごとにループ
                for (int n = 0; n < apdat_.ingredientData_.Length; n++){
                    IngredientData id = apdat_.ingredientData_[n];
                    // The count covers ingredients with state_ 1 and type_ 0 that CheckUse accepts
                    // for this cook type.
                    if (id.state_ == 1 && id.type_ == 0 && id.CheckUse(i)){
                        typeNum++;
                    }
                }
                // Each row is {cook type index, usable ingredient count}.
                vec.AddElement(new int[]{i, typeNum});
            }
            qlist1_ = new int[vec.elementCount][];
            for (int i = 0; i < qlist1_.Length; i++){
                qlist1_[i] = (int[])vec.elementData[i];
            }
            if (!apdat_.CheckAlreadyEvent(EventData.EVENT_121)){
                apdat_.ExecEvent(EventData.EVENT_121);
            }
        } else if (type_ == TYPE_JUDGMENT){
            resEvents_ = new kairo.unity.ui.ResourceManager[5];
            eventIds_ = new int[]{EventData.EVENT_003};
            SetEvent(0);
            // Trial staff are sorted by status_[2], highest first, so list1_[0] is the top
            // candidate.
            list1_ = apdat_.IntegerFastVectorToIntAry(apdat_.trialStaves_);
            for (int i = 0; i < list1_.Length - 1; i++){
                for (int n = list1_.Length - 1; n > i; n--){
                    if (apdat_.characters_[list1_[n - 1]].status_[2] <
                            apdat_.characters_[list1_[n]].status_[2]){
                        int a = list1_[n]; list1_[n] = list1_[n - 1]; list1_[n - 1] = a;
                    }
                }
            }
            inputFig_ = 0;
            inputMode_ = true;
            // value3_ comes from ClampMax of save_.ints[66] with save_.ints[45] as the limit.
            value3_ = main.AppData.ClampMax(apdat_.save_.ints[66], apdat_.save_.ints[45]);

            // The first time, the top candidate is stored in save_.ints[9] and named in event 227.
            // Later visits run event 226 only once.
            if (!apdat_.CheckAlreadyEvent(EventData.EVENT_227)){
                apdat_.save_.ints[9] = list1_[0];
                apdat_.ExecEvent(EventData.EVENT_227, apdat_.characters_[list1_[0]].name_, null);
            } else {
                if (!apdat_.CheckAlreadyEvent(EventData.EVENT_226)){
                    apdat_.ExecEvent(EventData.EVENT_226);
                }
            }
        } else if (type_ == TYPE_TRIAL_ADDITION){
            Recipe recipe = apdat_.trialRecipe_;
            CookTypeData ctd = apdat_.cookTypeData_[recipe.cookType_];
            // Resizes the recipe's main (0) and sub (1) slot arrays to the counts its cook type
            // defines. Slots that already match are left alone.
            for (int n = 0; n < 2; n++){ // 0:メイン　1:サブ
                int itemLen = n == 0 ? ctd.mainContents_ : ctd.subContents_;
                if (itemLen == recipe.contents_[n].Length){continue;}
                int[] tmpAry = null;
                tmpAry = new int[itemLen];
                // New content slots are set to -1, meaning empty. Rank and ratio slots beyond the
                // old length stay 0, and contentsElems_ gets rows of four element values.
                main.AppData.ArrayInit(tmpAry, -1);
                JSystem.Arraycopy(recipe.contents_[n], 0, tmpAry, 0, recipe.contents_[n].Length);
                recipe.contents_[n] = tmpAry;
                tmpAry = new int[itemLen];
                JSystem.Arraycopy(recipe.contentsRank_[n], 0, tmpAry, 0, recipe.contentsRank_[n].Length);
                recipe.contentsRank_[n] = tmpAry;
                tmpAry = new int[itemLen];
                JSystem.Arraycopy(recipe.contentsRatio_[n], 0, tmpAry, 0, recipe.contentsRatio_[n].Length);
                recipe.contentsRatio_[n] = tmpAry;

                int[][] itemAry = JTool.MakeArray<int[][]>(new int[]{itemLen, 4});
                JSystem.Arraycopy(recipe.contentsElems_[n], 0, itemAry, 0, recipe.contentsElems_[n].Length);
                recipe.contentsElems_[n] = itemAry;
            }
            qlist1_ = main.AppData.ArrayCopy(recipe.contents_);
            // Slot codes the player may fill: main slots from 1 upward (slot 0 is left out), then
            // sub slots coded as 100+i. For example, 3 main and 2 sub slots give {1, 2, 100, 101}.
            list1_ = new int[ctd.mainContents_ - 1 + ctd.subContents_];// 1個減らす
            int count = 0;
            for (int i = 1; i < ctd.mainContents_; i++){ list1_[count] = i; count++; }
            for (int i = 0; i < ctd.subContents_; i++){ list1_[count] = 100 + i; count++; }
        }
        //================================================
        // 試食会料理完成
        else if (type_ == TYPE_TASTING){
            errLine_ = 0;
            Recipe recipe = apdat_.trialRecipe_;
            //--------------------
            // 試食会に来た面子
            FastVector cusVec = new FastVector();
            // Candidates are the ids of customers whose state_ is 1.
            for (int i = 0; i < apdat_.customers_.Length; i++){
                Character cs = apdat_.customers_[i];
                if (cs.state_ != 1){continue;}
                cusVec.AddElement(new JInteger(apdat_.customers_[i].id_));
            }
            // A dump of every customer's state, beside the matching character's state, is built
            // ahead of time and only written to the error log if the draw fails.
            string bug = "buf=" + cusVec.elementCount + "\n";
            for (int i = 0; i < apdat_.customers_.Length; i++){
                Character cus = apdat_.customers_[i];
                bug = bug + cus.name_ + ":" + cus.state_ + " / " 
                    + apdat_.characters_[cus.id_].name_ + ":" + apdat_.characters_[cus.id_].state_ + "\n";
            }
            errLine_ = 1;
            FastVector idVec = new FastVector();

            try {
                // Draws three customers without repeats; each chosen id is removed before the next
                // draw. If any step throws, for example with fewer than three candidates, the
                // count and the dump are logged and the exception is thrown again.
                for (int i = 0; i < 3; i++){
                    int n = main.AppData.Random(cusVec.elementCount);
                    idVec.AddElement(cusVec.elementData[n]);
                    cusVec.RemoveElementAt(n);
                }
                //--------------------
                list1_ = apdat_.IntegerFastVectorToIntAry(idVec);
            } catch (System.Exception e){
                apdat_.AddErrorLog("list=" + idVec.elementCount + "+\n");
                apdat_.AddErrorLog(bug);
                throw e;
            }
errLine_ = 2;
            // qlist2_ rows have lengths 4, 8 and 4, and all are set to -1.
            qlist1_ = JTool.MakeArray<int[][]>(new int[]{2, 4});
            // 会話	ゲージ		材料ID	トッピング確認	ランダム表示
            qlist2_ = new int[3][];
            qlist2_[0] = new int[4];
            qlist2_[1] = new int[4 * 2];
            qlist2_[2] = new int[4];
            main.AppData.ArrayInit(qlist2_, -1);
            //--------------------
            errLine_ = 3;
            ary1_ = new FastVector();
errLine_ = 4;
            // 会話
            int[] gaugeAry = new int[4];
            // One element chosen through RandomChoice over elementRank_ gets a value of 5 to 9 for
            // the first entry.
            int gaugeIndex = main.AppData.RandomChoice(recipe.elementRank_);
errLine_ = 5;
            gaugeAry[gaugeIndex] = 5 + main.AppData.Random(5);
errLine_ = 6;
            // 見栄え
            ary1_.AddElement(new object[]{null, null, gaugeAry, null, new JInteger(-1), new JInteger(1)});
            int total = 0;
errLine_ = 7;
            // コメント
            vec = new FastVector();
            // Gathers each filled slot as {ingredient id, ratio}, and total is the sum of all
            // ratios.
            for (int i = 0; i < recipe.contents_.Length; i++){
                for (int n = 0; n < recipe.contents_[i].Length; n++){
                    if (recipe.contents_[i][n] == -1){continue;}
                    vec.AddElement(new int[]{recipe.contents_[i][n], recipe.contentsRatio_[i][n]});
                    total += recipe.contentsRatio_[i][n];
                }
            }
            // A total of 0 or less is logged before the random draw over it.
            if (total <= 0){
                apdat_.AddErrorLog("試食会:init() " + vec.elementCount + "," + total);
            }
errLine_ = 8;
            int rnd = main.AppData.Random(total);
errLine_ = 9;
            int mainTopping = -1;
            total = 0;
            for (int i = 0; i < vec.elementCount; i++){
                int[] candidate = (int[])vec.elementData[i];
                total += candidate[1];
                // Weighted pick: each ingredient owns a band of width equal to its candidate. For
                // example, ratios 30 and 70 give rnd 0–29 to the first ingredient and 30–99 to the
                // second.
                if (rnd < total){
                    mainTopping = candidate[0];
                    break;
                }
            }
errLine_ = 10;
            // The picked ingredient's comment carries a tenth of each of its elements as gauge.
            // For example, 45 gives 4.
            if (mainTopping != -1){
                IngredientData id = apdat_.ingredientData_[mainTopping];
                gaugeAry = new int[4];
                for (int i = 0; i < id.elements_.Length; i++){
                    gaugeAry[i] = id.elements_[i] * 10 / 100;
                }
                ary1_.AddElement(new object[]{null, 
                    LT("<co=0,0,255><0></co>が良い味を出していますね。", 
                            id.name_),
                    gaugeAry, null, new JInteger(-1), new JInteger(1)});
            }
errLine_ = 11;
            // Pairs each distinct sub ingredient with each distinct main ingredient. The inner
            // checks skip ids already seen at an earlier slot, so each pair is handled once.
            for (int i = 0; i < recipe.contents_[1].Length; i++){
                if (recipe.contents_[1][i] == -1){continue;}
errLine_ = 12;
                IngredientData idSub = apdat_.ingredientData_[recipe.contents_[1][i]];
errLine_ = 13;
                bool overlap = false;
                for (int n = 0; n < i; n++){
                    if (recipe.contents_[1][n] == idSub.id_){
                        overlap = true;
                    }
                }
                if (overlap){continue;}
errLine_ = 14;
                int[] subIds = recipe.contents_[0];
                int[] subRatios = recipe.contentsRatio_[0];
                for (int n = 0; n < subIds.Length; n++){
                    if (subIds[n] == -1){continue;}
errLine_ = 15;
                    IngredientData idMain = apdat_.ingredientData_[subIds[n]];
errLine_ = 16;
                    overlap = false;
                    for (int j = 0; j < n; j++){
                        if (subIds[j] == idMain.id_){
                            overlap = true;
                        }
                    }
                    if (overlap){continue;}
                    // 材料同士の相性が見れる
errLine_ = 17;
                    // Marks the pairing as discovered even when it gives no bonus.
                    idMain.toppingFind_[idSub.id_] = true;

                    int bonuspt = IngredientData.GetToppingBonus(idMain.topping_[idSub.id_]);
                    if (bonuspt == 0){continue;}
errLine_ = 18;
                    gaugeAry = new int[4];
                    // subRatios is the recipe's own main ratio array, so the bonus changes the
                    // recipe itself, with a floor of 1. The main slot's elements are recomputed as
                    // elements×ratio/100, and the gauge holds the change. For example, ratio 40
                    // with a bonus of -10 gives 30, and element 80 goes from 32 to 24, a gauge of
                    // -8.
                    subRatios[n] = main.AppData.ClampMin(subRatios[n] + bonuspt, 1);
                    for (int i2 = 0; i2 < idMain.elements_.Length; i2++){
                        int old = recipe.contentsElems_[0][n][i2];
                        int val = idMain.elements_[i2] * subRatios[n] / 100;
                        gaugeAry[i2] = val - old;
                        recipe.contentsElems_[0][n][i2] = val;
                    }
                    int result = IngredientData.GetToppingRank(idMain.topping_[idSub.id_]);
errLine_ = 19;
                    string str = string.Empty;
                    // Ranks 0 and 1 give negative remarks and ranks 3 and 4 give a random positive
                    // one. Any other rank leaves an empty string, which is not null, so the
                    // reaction pass keeps it unchanged.
                    if (result == 0){
                        str = LT("<co=255,0,0><0></co>に<co=255,0,0><1></co>かけたの誰？　ひどい事になってるよ。",
                            idMain.name_ + "\t" + idSub.name_);
                    }
                    if (result == 1){
                        str = LT("<co=255,0,0><0></co>の持ち味を<co=255,0,0><1></co>が損なっている…。",
                                idMain.name_ + "\t" + idSub.name_);
                    }
                    if (result == 3){
                        string[] arr = {
                                "<co=0,0,255><1></co>が<co=0,0,255><0></co>を活かしています。",
                                "<co=0,0,255><0></co>と<co=0,0,255><1></co>が良い組み合わせですね。",
                                "あ、<co=0,0,255><0></co>に<co=0,0,255><1></co>で良い感じ。",
                                "ふむふむ、<co=0,0,255><0></co>と<co=0,0,255><1></co>がハーモニー。"
                            };
                        str = LT(arr[main.AppData.Random(arr.Length)],
                                idMain.name_ + "\t" + idSub.name_);
                    }
                    if (result == 4){
                        string[] arr = {
                                "<co=0,0,255><1></co>が<co=0,0,255><0></co>の力を大幅に引き出しています!!",
                                "これは!! <co=0,0,255><0></co>と<co=0,0,255><1></co>が味の旋律を奏でています!!",
                                "むむむ…<co=0,0,255><0></co>に<co=0,0,255><1></co>を合わせるとは……うまいｯ!!",
                                "<co=0,0,255><0></co>と<co=0,0,255><1></co>が完全な融和(ﾌｭｰｼﾞｮﾝ)をしている!!"
                            };
                        str = LT(arr[main.AppData.Random(arr.Length)],
                                idMain.name_ + "\t" + idSub.name_);
                    }
                    // The last flag is 0 for a negative bonus and 1 otherwise.
                    ary1_.AddElement(new object[]{null, 
                        str, gaugeAry, null, new JInteger(-1), new JInteger(bonuspt < 0 ? 0 : 1)});
errLine_ = 20;
                }
            }
errLine_ = 21;
errLine_ = 23;
            // 客リアクション
            for (int i = 0; i < ary1_.elementCount; i++){
errLine_ = 24;
                object[] list = (object[])ary1_.elementData[i];
                int memIdx = list1_[main.AppData.Random(list1_.Length)];
                int reaction = ((JInteger)list[4]).IntValue(); // レスポンス反応
                int[] gaugeAry1 = (int[])list[2];
                int[] chkAry = (int[])list[3];
errLine_ = 25;
                list[0] = new JInteger(memIdx);
                if (list[1] != null){continue;}
errLine_ = 26;
                string stt = null;
                // 概評 : ガヤ先
                if (reaction == -1){
                    // Picks the element with the largest gauge, taking the earliest on ties: 0
                    // taste, 1 texture, 2 flavour, 3 colour.
                    if (gaugeAry1 != null){ // element
                        int num = 0;
                        for (int i2 = 0; i2 < gaugeAry1.Length; i2++){
                            if (gaugeAry1[i2] > gaugeAry1[num]){
                                num = i2;
                            }
                        }
                        if (num == 0){ // 旨味
                            stt = "濃縮された<co=0000ff>旨味</co>がたまらない!!";
                        } else if (num == 2){ // 風味
                            stt = "純な<co=0000ff>風味</co>が口の中を満たす。";
                        } else if (num == 1){ // 食感
                            stt = "<co=0000ff>食感</co>が実にシャッキリポン。";
                        } else if (num == 3){ // 彩り
                            stt = "鮮やかな<co=0000ff>彩り</co>だ。";
                        }
                    } else {
                        // 嗜好
                        int type = 0;
                        // 年齢, 性別
                        int num = 0;
                        // Finds the largest value in chkAry (earliest on ties), then looks for an
                        // even/odd pair where both values equal that maximum. Such a pair names an
                        // age group (index/2); otherwise the single age–gender entry is named. For
                        // example, {1,3,3,0} names AGE_GENDER[1], while {3,3,0,1} names AGE[0].
                        for (int i2 = 0; i2 < chkAry.Length; i2++){
                            if (chkAry[i2] > chkAry[num]){
                                num = i2;
                            }
                        }
                        for (int i2 = 0; i2 < chkAry.Length; i2 += 2){
                            if (chkAry[i2] == chkAry[num] && chkAry[i2 + 1] == chkAry[num]){
                                type = 1;
                                num = i2;
                                break;
                            }
                        }
                        if (type == 0){ // 特定の属性に特に受けそう
                            stt = LT("<co=0000ff><0></co>に特にウケそうですね。", Character.AGE_GENDER[num]);
                        } else if (type == 1){ // 年齢属性に受けそう
                            stt = LT("<co=0000ff><0></co>が好きそうな味だと思います。", Character.AGE[num / 2]);
                        }
                    }
                }
                if (stt != null){list[1] = stt;}
errLine_ = 27;
            }
            //--------------------
errLine_ = 28;
            // 名前をつける
            recipe.name_ = recipe.GetAutoNaming(true);
            //--------------------
errLine_ = 29;
            mode_ = 0;
errLine_ = 30;
        }
        //======= 相談
        else if (type_ == TYPE_CONSULTING){
            value1_ = 0;
            // Plan categories shown on the four tabs.
            tabs_ = new int[]{0, 2, 3, 4};
            qlist1_ = new int[tabs_.Length][];
            for (int i = 0; i < qlist1_.Length; i++){
                int category = tabs_[i];
                vec = new FastVector();
                int tabIndex = 0;
                for (int n = 0; n < apdat_.planData_.Length; n++){
                    PlanData pd = apdat_.planData_[n];
                    // 選択出来る方式
                    if (pd.state_ == 1 && pd.category_ == category){
                        vec.AddElement(new JInteger(n));
                        value1_ ++;
                    }
                    // 選択した方式
                    if (pd.state_ == 2 || pd.state_ == 5){
                        if (pd.category_ == category){
                            vec.InsertElementAt(new JInteger(n), tabIndex);
                            value1_ ++;
                            tabIndex ++;
                        }
                    }
                }
                // Each tab row is padded with -1 to at least four entries. value1_ counts only
                // real plans and is passed to event 186.
                while (vec.elementCount < 4){
                    vec.AddElement(new JInteger(-1));
                }
                qlist1_[i] = apdat_.IntegerFastVectorToIntAry(vec);
            }
            list2_ = new int[apdat_.planData_.Length];
            if (!apdat_.CheckAlreadyEvent(EventData.EVENT_186)){
                apdat_.ExecEvent(EventData.EVENT_186, JString.ValueOf(value1_));
            }

            // plan_ becomes the first chosen plan across all categories; if there is none, it
            // keeps its old value.
            for (int i = 0; i < apdat_.planData_.Length; i++){
                if (apdat_.planData_[i].state_ == 2
                        || apdat_.planData_[i].state_ == 5){
                    plan_ = apdat_.planData_[i];
                    break;
                }
            }
        }
        //======= レシピ更新
        else if (type_ == TYPE_RECIPE_UPDATE){
            // No updatable recipes means the screen closes at once.
            FastVector updatable = apdat_.GetUpdateRecipes();
            if (updatable.elementCount == 0){return Pop();}
            Recipe[] rcps = new Recipe[updatable.elementCount];
            for (int i = 0; i < updatable.elementCount; i++){
                rcps[i] = (Recipe)updatable.elementData[i];
            }
            for (int j = 0; j < rcps.Length; j++){
                Recipe rcp = rcps[j];
                // UpdateRecipe is called for every updatable recipe, including the trial recipe.
                // Only the trial recipe's listing is skipped, along with results that are null or
                // have neither part 2 nor part 8.
                int[][] rcpUpdated = apdat_.UpdateRecipe(rcp);
                if (rcpUpdated == null || (apdat_.trialRecipe_ != null && rcp.id_ == apdat_.trialRecipe_.id_)){continue;}
                int[] name  = rcpUpdated[2];
                int[] tora  = rcpUpdated[8];
                if (name == null && tora == null){
                    continue;
                }
                object[] update = new object[4];
                update[0] = rcp;
                if (name != null){
                    update[1] = new int[]{name[0], name[1]};
                }
                if (tora != null){
                    update[2] = main.AppData.ArrayCopy(tora);
                }
                // Score is the sum of the two name values plus ten times each absolute value in
                // part 8. For example, name {2,3} and {1,-2} give 5 + 30 = 35.
                int pt = 0;
                if (name != null){
                    pt += name[0] + name[1];
                }
                if (tora != null){
                    for (int i = 0; i < tora.Length; i++){
                        pt += JMath.Abs(tora[i]) * 10;
                    }
                }
                update[3] = new JInteger(pt);
                vec.AddElement(update);
            }
            // Highest score first.
            for (int i = 0; i < vec.elementCount - 1; i++){
                for (int n = vec.elementCount - 1; n > i; n--){
                    int pt1 = ((JInteger)((object[])vec.elementData[n - 1])[3]).IntValue();
                    int pt2 = ((JInteger)((object[])vec.elementData[n])[3]).IntValue();
                    if (pt1 < pt2){
                        main.AppData.ArrayChange(vec, n - 1, n);
                    }
                }
            }
            ary1_ = vec;
            if (ary1_.elementCount == 0){return Pop();}
            value1_ = 0;
            vec = new FastVector();
            for (int i = 0; i < ary1_.elementCount; i++){
                object[] update = (object[])ary1_.elementData[i];
                // Each shown update is worth 38, or 57 when it has a part 8 entry. value1_ is the
                // sum.
                int num = 2;
                if (update[2] != null){
                    num = 3;
                }
                int point = num * 19;
                vec.AddElement(new JInteger(point));
                value1_ += point;
            }
            list1_ = apdat_.IntegerFastVectorToIntAry(vec);
        }
        else if (type_ == TYPE_CUSTOMER_LIST){
            for (int i = 0; i < apdat_.characters_.Length; i++){
                Character a = apdat_.characters_[i];
                // Only characters that pass Check(8) and have state_ 1 are listed, four per page;
                // for example, 9 characters give 3 pages.
                if (a.Check(8) && a.state_ == 1){
                    vec.AddElement(new JInteger(i));
                }
            }
            list1_ = apdat_.IntegerFastVectorToIntAry(vec);
            pagesNum_ = (list1_.Length + 4 - 1) / 4;
        }
        else if (type_ == TYPE_UPKEEP){
            int[] allModelAry = new int[apdat_.chipModels_.Length];
            // Counts placed buildings per model, leaving out models with no upkeep.
            for (int i = 0; i < apdat_.chipModels_.Length; i++){ // 全ての機械のモデル分ループ
                if (apdat_.chipModels_[i] == null || apdat_.map_.modelTable_[i].elementCount == 0 || apdat_.chipModels_[i].upkeep_ == 0){continue;}
                allModelAry[i] += apdat_.map_.modelTable_[i].elementCount;
            }
            ary1_ = new FastVector();
            for (int i = 0; i < allModelAry.Length; i++){
                if (allModelAry[i] == 0){continue;}
                // value1_ and value2_ are added to, not reset, in this branch. Each row is {0,
                // model id, count, count×upkeep}; for example, 4 buildings at 30 give 120.
                value1_ += allModelAry[i];
                value2_ += apdat_.chipModels_[i].upkeep_ * allModelAry[i];
                ary1_.AddElement(new int[]{
                    0, // 0:機械、スタッフ
                    i, // モデルID
                    allModelAry[i], // 個数
                    apdat_.chipModels_[i].upkeep_ * allModelAry[i] // 維持費
                }); 
            }
            // Orders machine rows by the model's sort_, lowest first, keeping equal keys in place.
            for (int i = 0; i < ary1_.elementCount - 1; i++){
                for (int n = ary1_.elementCount - 1; n > i; n--){
                    int[] prev = (int[])ary1_.elementData[n - 1];
                    int[] next = (int[])ary1_.elementData[n];
                    if (apdat_.chipModels_[prev[1]].sort_ > apdat_.chipModels_[next[1]].sort_){
                        ary1_.elementData[n - 1] = next;
                        ary1_.elementData[n] = prev;
                    }
                }
            }
            // Staff rows are inserted at index i, so they come before every machine row in staff
            // order, and each staff member's money_ adds to value2_.
            for (int i = 0; i < apdat_.staves_.elementCount; i++){
                Character cs = (Character)apdat_.staves_.elementData[i];
                value2_ += cs.money_;
                ary1_.InsertElementAt(new int[]{
                    1, // 1:キャラ
                    cs.id_, // キャラID
                    1, // 個数
                    cs.money_ // 維持費
                }, i);
            }
        }
        //======= ご自慢の施設(店舗情報)
        else if (type_ == TYPE_SHOPINFO || type_ == TYPE_FACILITY_TOP10){
            FastVector bldgVec1 = new FastVector();
            // Collects finished buildings of models that pass Check(512), without the
            // entertainment filter used in the ranking.
            for (int i = 0; i < apdat_.chipModels_.Length; i++){
                if (apdat_.chipModels_[i] == null){continue;}
                ChipModel cm = apdat_.chipModels_[i];
                if (!cm.Check(512)){continue;}
                int size = apdat_.map_.modelTable_[cm.id_].elementCount;
                for (int j = 0; j < size; j++){
                    Building bldg = (Building)apdat_.map_.modelTable_[cm.id_].elementData[j];
                    if (bldg.buildWait_ > 0){continue;}
                    bldgVec1.AddElement(bldg);
                }
            }
            // Orders buildings by GetSpec(1), highest first.
            for (int i = 0; i < bldgVec1.elementCount - 1; i++){
                for (int n = bldgVec1.elementCount - 1; n > i; n--){
                    Building bldg1 = (Building)bldgVec1.elementData[n - 1];
                    Building bldg2 = (Building)bldgVec1.elementData[n];
                    if (bldg1.GetSpec(1) < bldg2.GetSpec(1)){
                        main.AppData.ArrayChange(bldgVec1, n - 1, n);
                    }
                }
            }
            if (type_ == TYPE_SHOPINFO){ // ご自慢の施設
                ary1_ = bldgVec1;
            } else { // 施設TOP10
                // bldgVec1のうち、10要素のみ切り出し
                int num = main.AppData.ClampMax(bldgVec1.elementCount, 10);
                ary1_ = new FastVector();
                for (int i = 0; i < num; i++){
                    ary1_.AddElement(bldgVec1.elementData[i]);
                }
            }
        }
        return true;
    }
    }
}
