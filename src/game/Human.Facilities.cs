/*
 * Decides where a customer goes and what a facility visit costs and gives. ChooseFreeUseFacility
 * builds a candidate table from the route map, keeps the band nearest by walking cost and picks
 * one at random by weight; FreeUseFacility queues the commands to walk there and marks that model
 * used, while GoRegi routes to the cheapest building of model table 13. SpecialSatisfaction sets
 * special_, which GetVisitCharge and PayVisitEffect read to raise the charge or the reward. Coin
 * rewards pass through CheckGetSushiCoin, ClaimSushiCoin and AddSushiCoin, which share save slots
 * 45 and 76 and apdat_ flag 2. The appetite helpers relate plates eaten to GetAppetiteMaxTime to
 * give a fullness ratio and a meal mode.
 */
using System;

using data;
using main;
using kairo.unity.util;
using kairo.unity.graph;

namespace game
{
    public partial class Human
    {
        /// <summary>
        /// Plain record of one meal: the recipe, a plate value, and a price and satisfaction that
        /// start at -1 rather than 0.
        /// </summary>
        public class EatRecord
        {
            public Recipe recipe_ = null;
            public int plate_ = 0;
            public int price_ = -1;
            public int satisfaction_ = -1;
        }

        /// <summary>
        /// Walks the chain once around from laneIndex, adding free positions to s3 and occupied
        /// ones to s2 (5 per sushi), and reports whether at least 5 positions remain. The starting
        /// lane counts only the part past isLock + 5 on the first step and the part up to isLock +
        /// 5 on the wrap-around step. A middle lane with an entry in the lock list ends the walk at
        /// its locked position plus 5.
        /// </summary>
        public bool CheckLockPushLane(int chainIndex, int laneIndex, int isLock)
        {
            int s1 = isLock + 5;
            // The scratch array is reused across calls and only grows; entries past lockLength
            // keep stale values and are never read.
            if (checkLockPushLane_tmp.Length < apdat_.frmGame_.lock_.elementCount)
            {
                checkLockPushLane_tmp = new int[apdat_.frmGame_.lock_.elementCount][];
            }

            int lockLength = apdat_.frmGame_.lock_.elementCount;
            int[][] lck = checkLockPushLane_tmp;
            for (int j = 0; j < lockLength; j++)
            {
                // Each lock entry is read as chain, lane index and position, matched in the
                // middle-lane branch below.
                lck[j] = (int[])apdat_.frmGame_.lock_.elementData[j];
            }
            Lane[] c = apdat_.map_.laneChains_[chainIndex];
            int s2 = 0;
            int s3 = 0;
            // The bound is inclusive so the walk returns to the starting lane as its last step;
            // with a single lane, steps 0 and 1 both land on it. Example: two lanes of 20
            // positions, no locks, isLock 3 and one sushi at 10 on the start lane give s3 = 12 +
            // 20 + 8 = 40 and s2 = 5, so 35 ≥ 5 returns true.
            for (int i = 0; i <= c.Length; i++)
            {
                int index = (laneIndex + i) % c.Length;
                Lane l = c[index];
                if (i == 0)
                {
                    s3 += l.GetLength() - s1;
                    for (int j = 0; j < l.sushi_.elementCount; j++)
                    {
                        Sushi sushi = (Sushi)l.sushi_.elementData[j];
                        if (isLock < sushi.pos_)
                        {
                            s2 += 5;
                        }
                    }
                }
                else if (i == c.Length)
                {
                    s3 += s1;
                    for (int j = 0; j < l.sushi_.elementCount; j++)
                    {
                        Sushi sushi = (Sushi)l.sushi_.elementData[j];
                        if (sushi.pos_ <= isLock)
                        {
                            s2 += 5;
                        }
                    }
                }
                else
                {
                    int[] lock_ = null;
                    for (int sti = 0, stl = lockLength; sti < stl; sti++)
                    {
                        int[] st = lck[sti];
                        if (st[0] == chainIndex && st[1] == index)
                        {
                            lock_ = st;
                            break;
                        }
                    }
                    if (lock_ == null)
                    {
                        // No lock on this lane: its whole length is free space, minus 5 for every
                        // sushi on it.
                        s3 += l.GetLength();
                        s2 += l.sushi_.elementCount * 5;
                    }
                    else
                    {
                        s3 += lock_[2] + 5;
                        for (int j = 0; j < l.sushi_.elementCount; j++)
                        {
                            Sushi sushi = (Sushi)l.sushi_.elementData[j];
                            if (sushi.pos_ <= lock_[2])
                            {
                                s2 += 5;
                            }
                        }
                        // A locked lane stops the walk, so lanes beyond it and the wrap-around
                        // step are not counted.
                        break;
                    }
                }
            }

            return s3 - s2 >= 5;
        }

        /// <summary>
        /// Stores the added value, a frame counter of 1 and the estimation and its max before the
        /// change, then applies value to the character. The total never drops below 0, and reaching
        /// GetEstimationMax wraps it to 0 with the excess dropped: 90 + 15 against a max of 100
        /// gives 0, not 5.
        /// </summary>
        public void AddEstimation(int value)
        {
            data.Character chara = GetCharacter();
            addSatisfactionValue_ = value;
            addSatisfactionFrame_ = 1;
            estimation_ = chara.estimation_;
            estimationMax_ = chara.GetEstimationMax();
            chara.estimation_ = AppData.ClampMin(chara.estimation_ + value, 0);
            if (chara.estimation_ >= chara.GetEstimationMax())
            {
                chara.estimation_ = 0;
            }
        }

        /// <summary>
        /// True only when both trialRoom_ and apdat_.trialRecipe_ are set.
        /// </summary>
        public bool CheckTrialMode()
        {
            if (trialRoom_ == null || apdat_.trialRecipe_ == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Abandons the current visit and seat, resets the state to 0, sets FLAG_SEAT_OFF and sends
        /// the human to the building of model table 13 with the lowest cost, or to the exit when
        /// GetMinIndex returns -1.
        /// </summary>
        public void GoRegi()
        {
            ClearQueue();
            ClearScript();
            visit_ = null;
            seat_ = null;
            ChangeState(0);
            flag_ = BitUtil.Off(flag_, 48);
            flag_ |= FLAG_SEAT_OFF;

            // The route map is built from the human's current cell, so each nn.cost_ below is the
            // walking cost from here.
            int[] cell = apdat_.map_.GetCellLocation((int)x_, (int)y_);
            RouteNode[][] rnp = apdat_.map_.GetRouteMapDFS(cell[0], cell[1]);
            MapChip[] reishis = apdat_.AdjustLinkedBuildings(apdat_.BuildingFastVectorToArray(apdat_.map_.modelTable_[13]), rnp, false);
            int[] costArray = new int[reishis.Length];
            for (int i = 0; i < reishis.Length; i++)
            {
                MapChip reishi = reishis[i];
                RouteNode nn = apdat_.GetNearNeighborNode(rnp, reishi.xi_, reishi.yi_, 0);
                int cost = nn.cost_ / 10;
                int queueNum = apdat_.GetQueueNum(reishi.xi_, reishi.yi_, 1);
                // Each waiting customer weighs as 2 cost units: a node cost of 50 with 3 in the
                // queue gives 5 + 6 = 11.
                costArray[i] = cost + queueNum * 2;
            }
            int index = AppData.GetMinIndex(costArray);
            if (index == -1)
            {
                ReturnExit();
            }
            else
            {
                SetQueue(0, reishis[index].xi_, reishis[index].yi_, 0);
            }
            // sushi_ is cleared on both branches, after the queue or exit has been set.
            sushi_ = null;
        }

        /// <summary>
        /// Uses the building's spec 2 as the total and POWER_WAIT_MAX as the bonus, so the affinity
        /// step leaves the charge unchanged; a null building costs 0.
        /// </summary>
        public int GetVisitCharge(Building building)
        {
            if (building == null)
            {
                return 0;
            }
            return GetVisitCharge(building.model_, building.GetSpec(2), Human.POWER_WAIT_MAX);
        }

        /// <summary>
        /// Scales the charge by affinity, and by 150% for special guests. The charge as a share of
        /// the guest's money is then softened twice, halving the excess above 40 and then
        /// above 80. The result is rounded down to a multiple of 10 and clamped between the
        /// model's initial charge and the guest's money.
        /// </summary>
        public int GetVisitCharge(ChipModel model, int totalCharge, int affinityBonus)
        {
            data.Character c = GetCharacter();

            int s = totalCharge;
            int bonus = affinityBonus;
            s = s * bonus / POWER_WAIT_MAX;
            if (special_)
            {
                s = s * 150 / POWER_WAIT_MAX;
            }
            // r is the charge relative to the character's money in POWER_WAIT_MAX units. Tracing
            // the two softening steps: 60 becomes 50; 120 becomes 80 and stays; 200 becomes 120,
            // then 100.
            int r = (s * POWER_WAIT_MAX / c.money_);
            if (r > 40)
            {
                r = 40 + (r - 40) / 2;
            }
            if (r > 80)
            {
                r = 80 + (r - 80) / 2;
            }
            // The ratio is turned back into money with the character's money_, but the cap below
            // uses this human's own money_, floored at 0.
            s = c.money_ * r / POWER_WAIT_MAX;
            s = s / 10 * 10;
            s = AppData.ClampMin(s, model.GetInitialSpec(2));
            // The cap is applied last, so when the human holds less than the model's initial
            // charge the result is the human's money, not that minimum.
            s = AppData.ClampMax(s, AppData.ClampMin(money_, 0));
            return s;
        }

        /// <summary>
        /// Only facilities with spec 2 enabled charge. The computed charge is passed to AddMoney
        /// and subtracted from the human's money_, floored at 0; the return value is the amount
        /// paid, or 0 when nothing is charged.
        /// </summary>
        public int PayVisitCharge(Building facility)
        {
            if (facility == null || !facility.model_.specEnables_[2])
            {
                return 0;
            }
            int charge = money_;
            int payment = GetVisitCharge(facility);
            if (payment > 0)
            {
                AddMoney(payment, 1);
                money_ = AppData.ClampMin(money_ - payment, 0);
            }

            return payment;
        }

        /// <summary>
        /// Computes one reward from spec 1 and applies it by the model's specialEffect_: 2 adds
        /// satisfaction, 1 may grant coins, 0 adds appetite and shortens appetiteTime_. It returns
        /// 0 when the facility is null, has no visit effect or has spec 1 disabled.
        /// </summary>
        public int PayVisitEffect(Building facility)
        {
            if (facility == null)
            {
                return 0;
            }
            ChipModel model = facility.model_;
            if (!model.CheckSpecialEffectVisit())
            {
                return 0;
            }
            if (!model.specEnables_[1])
            {
                return 0;
            }
            data.Character c = GetCharacter();
            int s = facility.GetSpec(1);
            int bonus = facility.GetAffinityBonus(c);
            s = s * bonus / POWER_WAIT_MAX;
            int chara_aff_rank = facility.GetAffinityRank(c);
            // The affinity rank picks a base value from AFFINITY_RANGE_MIN, clamped to its last
            // entry, and AppData.Random(20) adds a random spread on top before scaling by
            // POWER_WAIT_MAX.
            int appRand = AFFINITY_RANGE_MIN[AppData.ClampMax(chara_aff_rank, AFFINITY_RANGE_MIN.Length - 1)];
            s = s * (appRand + AppData.Random(20)) / POWER_WAIT_MAX;

            if (model.specialEffect_ == 2)
            {
                AddSatisfaction(s, special_);
            }
            else if (model.specialEffect_ == 1)
            {
                // Special guests always get coins; others go through CheckGetSushiCoin, which can
                // refuse. When refused, s is returned as computed above, without conversion or
                // payment.
                if (special_ || CheckGetSushiCoin(facility))
                {
                    // Converts s to coins by dividing by 10. The remainder gives a
                    // proportional chance of one extra coin, and the result is at least 1.
                    int surplus = s % 10;
                    s = AppData.ClampMin(s / 10, 1);
                    if (AppData.Random(10) < surplus)
                    {
                        s++;
                    }
                    // Special guests get one extra coin for certain, others add AppData.Random(2),
                    // before ClaimSushiCoin softens the total.
                    if (special_)
                    {
                        s++;
                    }
                    else
                    {
                        s += AppData.Random(2);
                    }
                    // On this path the value returned by PayVisitEffect is the coin count actually
                    // added.
                    s = ClaimSushiCoin(s);
                    AddSushiCoin(s);
                }
            }
            else if (model.specialEffect_ == 0)
            {
                AddAppetite(s, special_);

                // A digestion level of 2 or more doubles both the time base and the cap.
                int digestionLevel = model.GetDigestionLevel();
                int digestionTime = 30;
                int digestionFix = 20;
                if (digestionLevel >= 2)
                {
                    digestionTime = 60;
                    digestionFix = 40;
                }
                // Repeated visits digest less: at a low digestion level s2 is 30, 15, then 10 for
                // the first three visits. s3 removes appetiteTime_ × s2 / POWER_WAIT_MAX, capped
                // at GetAppetiteMaxTime × digestionFix / POWER_WAIT_MAX.
                int s2 = digestionTime / (digestionCount_ + 1);
                int s3 = AppData.ClampMax(appetiteTime_ * s2 / POWER_WAIT_MAX, GetAppetiteMaxTime() * digestionFix / POWER_WAIT_MAX);
                appetiteTime_ = AppData.ClampMin(appetiteTime_ - s3, 0);

                // Incrementing after the calculation means the first such visit uses the full
                // digestionTime.
                digestionCount_++;
            }

            return s;
        }

        /// <summary>
        /// Leaving a seat follows the same path as GoRegi.
        /// </summary>
        public void StandupSeat()
        {
            GoRegi();
        }

        internal bool FreeUseFacility()
        {
            return FreeUseFacility(false);
        }

        /// <summary>
        /// Resets facilityDesire_, picks a destination and queues the commands that walk there: set
        /// visit, wait 10, join its queue. Unless exit is set, flag bit 32 is raised and a wait of
        /// 5 comes first. Returns false without queueing anything when no facility qualifies.
        /// </summary>
        internal bool FreeUseFacility(bool exit)
        {
            facilityDesire_ = 0;
            MapChip dst = ChooseFreeUseFacility();
            if (dst == null)
            {
                return false;
            }
            if (!exit)
            {
                flag_ |= 32;
                AddCommandWait(5);
            }
            AddCommandSetVisit(dst.xi_, dst.yi_);
            AddCommandWait(10);
            AddCommandSetQueue(0, dst.xi_, dst.yi_, 0, -1);

            ChipModel model = dst.GetModel();
            int fukidashi_ = 20;
            // Marks the chosen model as used so ChooseFreeUseFacility skips it on later calls.
            for (int i = 0; i < apdat_.freeUseModels_.Length; i++)
            {
                if (model == apdat_.freeUseModels_[i])
                {
                    freeUseFacility_[i] = true;
                    break;
                }
            }

            return true;
        }

        internal MapChip ChooseFreeUseFacility()
        {
            return ChooseFreeUseFacility(false);
        }

        /// <summary>
        /// Builds a table of reachable buildings of free-use models, trims it to those nearest by
        /// walking cost, then picks one at random weighted by capacity, affinity and queue length.
        /// facilityCustomer doubles the weight of model 28. Returns null when nothing qualifies.
        /// </summary>
        internal MapChip ChooseFreeUseFacility(bool facilityCustomer)
        {
            int[] cell = apdat_.map_.GetCellLocation(x_, y_);
            RouteNode[][] rnp = apdat_.map_.GetRouteMapDFS(cell[0], cell[1]);
            data.Character cp = GetCharacter();

            int destCnt = 0;
            for (int i = 0; i < freeUseFacility_.Length; i++)
            {
                // Candidates skip models already used, models with no building on the map, and
                // models whose initial charge is not strictly below the human's money.
                if (freeUseFacility_[i])
                {
                    continue;
                }
                data.ChipModel model = apdat_.freeUseModels_[i];
                if (apdat_.map_.modelTable_[model.id_].elementCount == 0)
                {
                    continue;
                }
                if (money_ <= model.GetInitialSpec(2))
                {
                    continue;
                }
                // Characters with a nonzero physique_ never consider models 66, 69, 71 or 64.
                if (cp.physique_ != 0)
                {
                    if (model.id_ == 66)
                    {
                        continue;
                    }
                    if (model.id_ == 69)
                    {
                        continue;
                    }
                    if (model.id_ == 71)
                    {
                        continue;
                    }
                    if (model.id_ == 64)
                    {
                        continue;
                    }
                }
                Building[] buildings = apdat_.BuildingFastVectorToArray(
                    apdat_.map_.modelTable_[model.id_]);
                foreach (Building building in buildings)
                {
                    // The target cell is the lowest chip on the route for the building, or the
                    // building's own chip when none is found; buildings with no neighbor node on
                    // the route are skipped.
                    MapChip tmpdest = apdat_.GetLowestMapChip(rnp, building.mapchip_.xi_, building.mapchip_.yi_);
                    if (tmpdest == null)
                    {
                        tmpdest = building.mapchip_;
                    }
                    RouteNode nn = apdat_.GetNearNeighborNode(rnp, tmpdest.xi_, tmpdest.yi_, 0);
                    if (nn == null)
                    {
                        continue;
                    }
                    // Grows the scratch table by 10 rows of 5 ints: x, y, cost, queue beyond
                    // capacity, and weight.
                    if (chooseFreeUseFacility_tmp.Length <= destCnt)
                    {
                        int[][] tmp = java.util.JTool.MakeArray<int[][]>(new int[] { chooseFreeUseFacility_tmp.Length + 10, 5 });
                        java.lang.JSystem.Arraycopy(chooseFreeUseFacility_tmp, 0, tmp, 0, chooseFreeUseFacility_tmp.Length);
                        chooseFreeUseFacility_tmp = tmp;
                    }
                    int cost = nn.cost_ / 10;
                    // Only customers beyond the model's capacity count as a queue, so a queue no
                    // longer than capacity records 0.
                    int queueNum = AppData.ClampMin(apdat_.GetQueueNum(tmpdest.xi_, tmpdest.yi_, 1) - model.capacity_, 0);
                    chooseFreeUseFacility_tmp[destCnt][0] = tmpdest.xi_;
                    chooseFreeUseFacility_tmp[destCnt][1] = tmpdest.yi_;
                    chooseFreeUseFacility_tmp[destCnt][2] = cost;
                    chooseFreeUseFacility_tmp[destCnt][3] = queueNum;
                    destCnt++;
                }
            }
            if (destCnt == 0)
            {
                return null;
            }

            int[][] costes = chooseFreeUseFacility_tmp;
            // Bubble sort ascending on raw cost; the division by 3 afterwards keeps this order.
            for (int i = 0; i < destCnt - 1; i++)
            {
                for (int j = destCnt - 1; j > i; j--)
                {
                    if (costes[j - 1][2] > costes[j][2])
                    {
                        AppData.ArrayChange(costes, j - 1, j);
                    }
                }
            }
            for (int i = 0; i < destCnt; i++)
            {
                costes[i][2] /= 3;
            }
            // Keeps only the leading run of entries close to the cheapest. After dividing, costs
            // 4, 5, 6, 6, 9 keep the first three: index 1 differs by 1, index 2 differs by 2 which
            // is allowed below index 3, and index 3 differs by 2 and ends the list.
            int basis = costes[0][2];
            for (int i = 1; i < destCnt; i++)
            {
                int differ = costes[i][2] - basis;
                if (differ == 0 || differ == 1)
                {
                    continue;
                }
                if (differ == 2 && i < 3)
                {
                    continue;
                }
                destCnt = i;
                break;
            }

            for (int i = 0; i < destCnt; i++)
            {
                // Rows store x in column 0 and y in column 1, while mapchips_ is indexed by y
                // first.
                MapChip mp = apdat_.map_.mapchips_[costes[i][1]][costes[i][0]];
                int cost = costes[i][2];
                int queueNum = costes[i][3];
                Building building = mp.GetBuilding();
                int affinityRatio = building.GetAffinityFacilityRatio(cp);
                int capacity = building.GetSpec(0);
                // The weight grows by 5 per unit of spec 0 and scales by the affinity ratio; an
                // excess queue of 1 cuts it to 80 and of 2 or more to 30 per POWER_WAIT_MAX. Model
                // 64 is doubled, and the floor of 1 keeps every kept entry pickable.
                int sv1 = (POWER_WAIT_MAX + (capacity * 5)) * affinityRatio / POWER_WAIT_MAX;
                if (queueNum == 1)
                {
                    sv1 = sv1 * 80 / POWER_WAIT_MAX;
                }
                else if (queueNum >= 2)
                {
                    sv1 = sv1 * 30 / POWER_WAIT_MAX;
                }
                if (building.model_.id_ == 64)
                {
                    sv1 *= 2;
                }
                if (facilityCustomer && building.model_.id_ == 28)
                {
                    sv1 *= 2;
                }
                costes[i][4] = AppData.ClampMin(sv1, 1);
            }

            int sv2 = 0;
            for (int i = 0; i < destCnt; i++)
            {
                sv2 += costes[i][4];
            }
            // Weighted pick over running totals: weights 3 and 1 give a total of 4, so a draw of 0
            // to 2 picks the first and 3 picks the second. If the draw is not below any running
            // total, null is returned.
            int sv3 = AppData.Random(sv2);
            int ridx = -1;
            sv2 = 0;
            for (int i = 0; i < destCnt; i++)
            {
                sv2 += costes[i][4];
                if (sv3 < sv2)
                {
                    ridx = i;
                    break;
                }
            }
            if (ridx == -1)
            {
                return null;
            }

            MapChip result = apdat_.map_.mapchips_[costes[ridx][1]][costes[ridx][0]];
            return result;
        }

        /// <summary>
        /// Rolls whether this visit is special. The chance comes from the affinity-rank table and
        /// drops by 10 percent per seated customer. On success it shows a speech bubble for
        /// the facility.
        /// </summary>
        public bool SpecialSatisfaction(Building building)
        {
            data.Character chara = GetCharacter();
            ChipModel model = building.model_;
            // special_ is cleared before the roll, so a failed roll also removes an earlier
            // special state; GetVisitCharge and PayVisitEffect read whatever this leaves.
            special_ = false;
            int chara_aff_rank = building.GetAffinityRank(chara);
            int[] sp = new int[] { 0, 5, 14, 20, 24, 28, 32 };
            // Ranks beyond the table use its last value of 32, and rank 0 gives a chance of 0.
            int s1 = sp[AppData.ClampMax(chara_aff_rank, sp.Length - 1)];
            if (s1 > 0)
            {
                int sc = apdat_.GetSeatCustomers();
                // The chance loses sc × 10 / POWER_WAIT_MAX of itself and is floored at 0, so
                // enough seated customers remove it entirely.
                s1 = AppData.ClampMin(s1 - s1 * (sc * 10) / POWER_WAIT_MAX, 0);
            }
            bool isSpecial = AppData.Random(POWER_WAIT_MAX) < s1;
            if (isSpecial)
            {
                SetFukidashi(GetFacilityFukidashi(model), 20);
                special_ = true;
            }
            return special_;
        }

        /// <summary>
        /// Maps a facility model to a speech-bubble number, picking among a few per model with
        /// AppData.Random. Each goto case is reached only when the draw matches none of the listed
        /// values, and then continues with the next case's pick. Models 63, 68, 72 and 73 have a
        /// fixed number, and any unlisted id gives 42.
        /// </summary>
        public int GetFacilityFukidashi(ChipModel model)
        {
            int r = 0;
            switch (model.id_)
            {
                case 34:
                case 35:
                case 12:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 15;
                    }
                    if (r == 1)
                    {
                        return 56;
                    }
                    if (r == 2)
                    {
                        return 36;
                    }
                    goto case 30;

                case 30:
                    r = AppData.Random(2);
                    if (r == 0)
                    {
                        return 26;
                    }
                    if (r == 1)
                    {
                        return 13;
                    }
                    goto case 29;

                case 29:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 26;
                    }
                    if (r == 1)
                    {
                        return 42;
                    }
                    if (r == 2)
                    {
                        return 19;
                    }
                    goto case 28;

                case 28:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 26;
                    }
                    if (r == 1)
                    {
                        return 56;
                    }
                    if (r == 2)
                    {
                        return 36;
                    }
                    goto case 59;

                case 59:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 42;
                    }
                    if (r == 1)
                    {
                        return 44;
                    }
                    if (r == 2)
                    {
                        return 46;
                    }
                    goto case 60;

                case 60:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 43;
                    }
                    if (r == 1)
                    {
                        return 26;
                    }
                    if (r == 2)
                    {
                        return 13;
                    }
                    goto case 61;

                case 61:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 42;
                    }
                    if (r == 1)
                    {
                        return 18;
                    }
                    if (r == 2)
                    {
                        return 25;
                    }
                    goto case 63;

                case 63:
                    return 42;

                case 64:
                    r = AppData.Random(2);
                    if (r == 0)
                    {
                        return 49;
                    }
                    if (r == 1)
                    {
                        return 18;
                    }
                    goto case 66;

                case 66:
                    r = AppData.Random(2);
                    if (r == 0)
                    {
                        return 25;
                    }
                    if (r == 1)
                    {
                        return 46;
                    }
                    goto case 67;

                case 67:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 44;
                    }
                    if (r == 1)
                    {
                        return 42;
                    }
                    return 37;

                case 68:
                    return 6;

                case 69:
                    r = AppData.Random(3);
                    if (r == 0)
                    {
                        return 48;
                    }
                    if (r == 1)
                    {
                        return 42;
                    }
                    return 45;

                case 70:
                    r = AppData.Random(2);
                    if (r == 0)
                    {
                        return 43;
                    }
                    return 44;

                case 71:
                    r = AppData.Random(2);
                    if (r == 0)
                    {
                        return 48;
                    }
                    return 45;

                case 72:
                    return 50;

                case 73:
                    return 47;
            }
            return 42;
        }

        /// <summary>
        /// Adds coins to the saved total, shows a floating effect with the amount above the head,
        /// and turns on apdat_ flag 2 when it is off, which CheckGetSushiCoin requires before it
        /// grants anything. Amounts of 0 or less are ignored entirely.
        /// </summary>
        public void AddSushiCoin(int point)
        {
            if (point <= 0)
            {
                return;
            }
            // The coin total is stored in save slot 45 and kept within 0 to 999.
            apdat_.save_.ints[45] = AppData.Clamp(apdat_.save_.ints[45] + point, 0, 999);
            int effectSpriteY = headTopY_ - 6;
            // && binds tighter than ||: the effect is raised 20 more when a bubble is set and its
            // delay has run out, or when a bubble is being drawn.
            if (fukidashiNo_ != -1 && fukidashiDelay_ <= 0 || drawFukidashiNo_ != -1)
            {
                effectSpriteY -= 20;
            }
            int[] cell = apdat_.map_.GetCellLocation((int)x_, (int)y_);
            apdat_.AddEffectData(cell[0], cell[1], headCenterX_, effectSpriteY, point);
            if (!apdat_.Check(2))
            {
                apdat_.On(2);
            }
        }

        /// <summary>
        /// Softens large payouts. Each time the amount exceeds expect × 10, then 2×, then 4×
        /// that, half of the excess is dropped. The expect value is treated as at least 1.
        /// </summary>
        public int ClaimSushiCoin(int point)
        {
            // Example with expect_ 3: the thresholds are 30, 60 and 120, so 100 coins become 65
            // after the first step, 62 after the second, and stay 62.
            data.Character chara = GetCharacter();
            int s1 = AppData.ClampMin(chara.expect_, 1) * 10;
            if (s1 < point)
            {
                point = s1 + (point - s1) / 2;
            }
            s1 *= 2;
            if (s1 < point)
            {
                point = s1 + (point - s1) / 2;
            }
            s1 *= 2;
            if (s1 < point)
            {
                point = s1 + (point - s1) / 2;
            }
            return point;
        }

        /// <summary>
        /// Decides whether a non-special visit pays coins. Save slot 76 tracks a streak: negative
        /// values count grants in a row, positive values count refusals. Two grants in a row force
        /// a refusal and two refusals force a grant, so neither outcome comes more than twice
        /// running. Otherwise the chance falls as the coin total in slot 45 grows: 90 below 10
        /// coins, 70 below 30, 60 below 60, 50 from 60 on, out of POWER_WAIT_MAX. Returns false
        /// while apdat_ flag 2 is off.
        /// </summary>
        public bool CheckGetSushiCoin(Building b)
        {
            if (!apdat_.Check(2))
            {
                return false;
            }
            if (apdat_.save_.ints[76] <= -2)
            {
                apdat_.save_.ints[76] = 1;
                return false;
            }
            else if (apdat_.save_.ints[76] >= 2)
            {
                apdat_.save_.ints[76] = -1;
                return true;
            }
            int eatAllCustomers = apdat_.GetEatAllCustomers();
            int s3 = 80;
            if (apdat_.save_.ints[45] < 10)
            {
                s3 = 90;
            }
            else if (apdat_.save_.ints[45] < 30)
            {
                s3 = 70;
            }
            else if (apdat_.save_.ints[45] < 60)
            {
                s3 = 60;
            }
            else
            {
                s3 = 50;
            }
            if (AppData.Random(POWER_WAIT_MAX) < s3)
            {
                // A grant ends any refusal streak before counting itself, and a refusal below
                // likewise ends any grant streak.
                if (apdat_.save_.ints[76] > 0)
                {
                    apdat_.save_.ints[76] = 0;
                }
                apdat_.save_.ints[76] = apdat_.save_.ints[76] - 1;
                return true;
            }
            if (apdat_.save_.ints[76] < 0)
            {
                apdat_.save_.ints[76] = 0;
            }
            apdat_.save_.ints[76] = apdat_.save_.ints[76] + 1;
            return false;
        }

        /// <summary>
        /// Finds this human's entry in the order queue by reference on element 1; returns the first
        /// match or null.
        /// </summary>
        public object[] GetRecvOrder()
        {
            for (int i = 0; i < apdat_.orderQueue_.elementCount; i++)
            {
                object[] obj = (object[])apdat_.orderQueue_.elementData[i];
                if (obj[1] == this)
                {
                    return obj;
                }
            }
            return null;
        }

        public int GetEatPace()
        {
            return 0;
        }

        /// <summary>
        /// When the lane exists and the save setting is on, the ratio drops outside the hours from
        /// 11 to 69. It is 0 if nobody is seated or waiting, 15 for up to 4 seated, and
        /// 30 above that. Otherwise it is 60%.
        /// </summary>
        public int GetIndicateLaneRatio()
        {
            Lane lane = GetProvideLane();
            int v = POWER_WAIT_MAX - 40;
            // With no provide lane or with save slot 26 at 0, the default ratio is kept regardless
            // of the hour.
            if (lane == null || apdat_.save_.ints[26] == 0)
            {
                return v;
            }
            int h = apdat_.GetSeasonHour();
            // The 0 case needs both this lane's seated count and the global wait list to be empty.
            int cs = apdat_.GetSeatCustomers(lane, false);
            if (h >= 69 || h < 11)
            {
                if (cs == 0 && apdat_.waitHumans_.elementCount == 0)
                {
                    v = 0;
                }
                else if (cs <= 4)
                {
                    v = 15;
                }
                else
                {
                    v = 30;
                }
            }
            return v;
        }

        public int GetEatSpeed()
        {
            return Graph.Easing(2, 20, POWER_WAIT_MAX, GetCharacter().appetite_, 0);
        }

        public int GetMealMode()
        {
            // The mode follows the fullness ratio from GetEatFullRatio, so it rises as plates
            // accumulate.
            int full = GetEatFullRatio();
            if (full < 30)
            {
                return 0;
            }
            if (full < 70)
            {
                return 1;
            }
            return 2;
        }

        public int GetEatFullRatio()
        {
            // One plate per 200 units of GetAppetiteMaxTime, at least 1. Example: a max time of
            // 1900 gives 9, so 3 plates give a ratio of 3 × POWER_WAIT_MAX / 9.
            int s1 = AppData.ClampMin(GetAppetiteMaxTime() / 200, 1);
            int full = plates_.elementCount * POWER_WAIT_MAX / s1;
            return full;
        }

        /// <summary>
        /// Appetite above 50 counts half. The chair level adds 10 per level up to
        /// 1, then 5 per level after that. The total is scaled by 20.
        /// </summary>
        public int GetAppetiteMaxTime()
        {
            // Example: appetite 70 adds 60 and chair level 3 adds 20, so with no bonus time the
            // result is (15 + 60 + 20) × 20 = 1900; without a seat the chair part is 0.
            data.Character chara = GetCharacter();
            int maxTime = 15;
            int addTime = 0;
            if (chara.appetite_ < 50)
            {
                addTime += chara.appetite_;
            }
            else
            {
                addTime += 50 + ((chara.appetite_ - 50) / 2);
            }
            int seatTime = 0;
            if (seat_ != null)
            {
                if (seat_.chairLevel_ <= 1)
                {
                    seatTime += (seat_.chairLevel_ * 10);
                }
                else
                {
                    seatTime += 10 + (seat_.chairLevel_ - 1) * 5;
                }
            }
            int result = (maxTime + addTime + seatTime + appetiteBonusTime_) * 20;
            return result;
        }
    }
}
