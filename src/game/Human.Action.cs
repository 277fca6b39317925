/*
 * Runs one human's decisions each tick. Control is the entry point, and it only plans once the
 * command script is empty. It then picks what a guest (type 1) or a worker (type 0) queues next.
 * Action holds the seated guest's choices: ordering, eating, leaving and taking plates off the
 * belt. Decisions do not act at once; they append AddCommand steps that later ticks carry out, so
 * Control returns early while script_ still holds elements. Guests are handled in states 0, 4 and
 * 5, and workers in states 1, 2, 3, 6 and 7, entering and leaving their workshop through ShopIn
 * and ShopOut. chooseSushi_vec and chooseSushi_pts are scratch buffers reused for every plate
 * choice.
 */
using System;

namespace game
{
    using Mathf = UnityEngine.Mathf;

    using util = kairo.unity.util;
    using ResourceManager = kairo.unity.ui.ResourceManager;

    public partial class Human
    {
        /// <summary>
        /// Called once per tick; index is not read. State 8 ends the call at once. For a guest in
        /// state 4, visitTime_ counts the ticks of the visit, and a missing visit_ sends the guest
        /// back to the queue.
        /// </summary>
        public void Control(int index)
        {
            if(state_ == 8)
            {
                return;
            }
            int time = apdat_.GetTime();
            int hour = time / 3600;
            if(state_ == 4)
            {
                if(visit_ == null)
                {
                    ReturnQueue(false);
                    return;
                }
                visitTime_++;
            }
            // lastEatenTime_ is cleared whenever the guest has commands pending or is not seated
            // in state 5. It therefore counts only idle seated ticks, and Action increments it
            // while no plate is held.
            if(type_ == 1)
            {
                if(script_.elementCount > 0 || state_ != 5)
                {
                    lastEatenTime_ = 0;
                }
            }
            // No new plan is made while queued commands remain, so a plan is never appended twice
            // on top of itself.
            if(script_.elementCount > 0)
            {
                return;
            }
            data.Character chara = GetCharacter();
            if(type_ == 1)
            {
                if(state_ == 0 || state_ == 5)
                {
                    // Action returns false only when none of its branches applied outside state 5,
                    // and that sends the guest to the exit.
                    bool isStay = Action();
                    if(!isStay)
                    {
                        ReturnExit();
                    }
                }
                else if(state_ == 4)
                {
                    if(visit_ == null)
                    {
                        ReturnQueue(false);
                        return;
                    }
                    VisitAction();
                }
            }
            else if(type_ == 0)
            {
                // Both leave checks below are skipped in trial mode and for workType_ 1.
                if(workType_ == 0 && !CheckTrialMode())
                {
                    //退職
                    if(workshop_ == null)
                    {
                        // A worker without a workshop quits. In state 1 it is dropped from apdat_
                        // at once; in any other state it first walks out and then removes itself
                        // through the queued commands.
                        visit_ = null;
                        if(state_ == 1)
                        {
                            apdat_.RemoveHuman(this);
                        }
                        else
                        {
                            // Character id 6 and characters listed in apdat_.staves_ leave without
                            // a word; any other shows bubble 31 between two waits.
                            if(chara.id_ != 6 && apdat_.staves_.IndexOf(chara) == -1)
                            {
                                AddCommandWait(2);
                                AddCommandFukidashi(31, 10);
                                AddCommandWait(15);
                            }
                            // ChangeState(0) applies now, while ShopOut and Remove are queued and
                            // run on later ticks.
                            ChangeState(0);
                            AddCommandShopOut();
                            AddCommandRemove();
                        }
                        return;
                    }

                    //退勤
                    if(state_ != 1)
                    {
                        // A worker not in state 1 must stand on a chip whose building is its own
                        // workshop. Off that shop, or when chara.state_ is 2, it clears its visit
                        // and walks out.
                        MapChip mapChip = apdat_.map_.GetMapChip(x_, y_);
                        if(mapChip == null || mapChip.GetBuilding() != workshop_ || chara.state_ == 2)
                        {
                            visit_ = null;
                            ChangeState(0);

                            if(chara.state_ == 2)
                            {
                                AddCommandWait(2);
                                AddCommandFukidashi(30, 10);
                                AddCommandWait(15);
                            }
                            AddCommandShopOut();
                            // Unlike retirement, the worker is kept. The queued state 1 lets the
                            // entry branch below bring it back in while chara.state_ is 1.
                            AddCommandState(1);
                            return;
                        }
                    }
                }

                // A worker in state 1 whose character state is 1 enters its trial room in
                // preference to its workshop, but only while save slot 26 is 0 or 1. It returns
                // either way, so no work is planned on this tick.
                if(state_ == 1 && chara.state_ == 1)
                {
                    if(apdat_.save_.ints[26] == 0 || apdat_.save_.ints[26] == 1)
                    {
                        if(trialRoom_ != null)
                        {
                            ShopIn(trialRoom_);
                        }
                        else if(workshop_!= null)
                        {
                            ShopIn(workshop_);
                        }
                    }
                    return;
                }
                // In trial mode the same entry happens from states 0, 6 and 7, always into
                // trialRoom_.
                if(CheckTrialMode())
                {
                    if(state_ == 0 || state_ == 6 || state_ == 7)
                    {
                        if(chara.state_ == 1)
                        {
                            if(apdat_.save_.ints[26] == 0 || apdat_.save_.ints[26] == 1)
                            {
                                ShopIn(trialRoom_);
                            }
                            return;
                        }
                    }
                }

                if(workType_ == 0)
                {
                    int mode = apdat_.save_.ints[26];

                    // State 3 leaves the shop as soon as the trial room is gone.
                    if(state_ == 3)
                    {
                        if(trialRoom_ == null)
                        {
                            ShopOut();
                        }
                    }
                    else if(state_ == 2)
                    {
                        // Work in state 2 runs only while slot 26 is 0 or 1, and a worker that
                        // still has a trial room leaves instead. visit_ falls back to the workshop
                        // when it is unset.
                        if(mode == 1 || mode == 0)
                        {
                            if(trialRoom_ != null)
                            {
                                ShopOut();
                            }
                            else
                            {
                                if(visit_ == null)
                                {
                                    visit_ = workshop_;
                                }
                                // laneRatio stays 0 when there is no provide lane, so the belt
                                // never counts as full in that case.
                                Lane pl = GetProvideLane();
                                int laneRatio = 0;
                                if(pl != null)
                                {
                                    laneRatio = apdat_.map_.GetLaneFillRatio(pl.chain_);
                                }

                                // The checks below run in priority order, and each queues at most
                                // one plan: a received order, idling on a full belt, resting at
                                // zero power, serving finished plates, filling slots from frozen
                                // recipes, then cooking a new recipe.
                                int makeSushi = visit_.GetMakedSushi();
                                int mode2 = 0;
                                // Workshops of model 17 pass -1 as the move mode for
                                // cooking and serving; the idle and rest moves always pass 0.
                                if(visit_.model_.id_ == 17)
                                {
                                    mode2 = -1;
                                }

                                object[] rorder = GetRecvOrder();
                                // An order is taken only when the workshop has a free slot
                                // (makeSushi below sushi_.Length), slot 0 of the order record
                                // names a guest and slot 2 is still empty. That guest's first
                                // script command must also be 25, with order_ set.
                                if(rorder != null && makeSushi < visit_.sushi_.Length && rorder[0] != null && rorder[2] == null)
                                {
                                    Human nextshopman = (Human)rorder[0];
                                    int[] orderScript = nextshopman.GetFirstScript();
                                    if(orderScript != null && orderScript[0] == 25 && nextshopman.order_ != null)
                                    {
                                        makeRecipe_ = nextshopman.order_;
                                        makeRecipeNum_ = 1;
                                        // Node (1, 0) is the cooking spot. Its slots 2 and 3 are
                                        // offsets added to the chip's draw position, and slot 0 is
                                        // the node id passed to AddCommandSetVisitNode. isX is
                                        // true for rotation directions 1 and 3.
                                        int[] temp = visit_.GetNode(1, 0);
                                        MapChip tempbuild = visit_.mapchip_;
                                        int rotateDirect = visit_.GetRotateDirect();
                                        bool isX = rotateDirect == 1 || rotateDirect == 3;
                                        AddCommandMoveStep(tempbuild.drawX_ + temp[2], tempbuild.drawY_ + temp[3], mode2, isX);
                                        AddCommandSetVisitNode(temp[0]);
                                        AddCommandMakeSushi(true);
                                        return;
                                    }
                                }

                                // Only a workshop with nothing made goes idle. If the belt is
                                // fuller than the indicated ratio, the worker walks to the cooking
                                // spot and enters state 7.
                                int indicateLaneRatio = GetIndicateLaneRatio();
                                if(laneRatio > indicateLaneRatio && makeSushi == 0)
                                {
                                    int[] temp = visit_.GetNode(1, 0);
                                    MapChip tempbuild = visit_.mapchip_;
                                    int rotateDirect = visit_.GetRotateDirect();
                                    bool isX = rotateDirect == 1 || rotateDirect == 3;
                                    AddCommandMoveStep(tempbuild.drawX_ + temp[2], tempbuild.drawY_ + temp[3], 0, isX);
                                    AddCommandSetVisitNode(temp[0]);
                                    AddCommandState(7);
                                    return;
                                }
                                // With no power left and nothing made, the worker rests in state 6
                                // and shows bubble 13 one time in three.
                                if(power_ <= 0 && makeSushi == 0)
                                {
                                    int[] temp = visit_.GetNode(1, 0);
                                    MapChip tempbuild = visit_.mapchip_;
                                    int rotateDirect = visit_.GetRotateDirect();
                                    bool isX = (rotateDirect == 1 || rotateDirect == 3);
                                    AddCommandMoveStep(tempbuild.drawX_ + temp[2], tempbuild.drawY_ + temp[3], 0, isX);
                                    AddCommandSetVisitNode(temp[0]);
                                    if(main.AppData.Random(3) == 0)
                                    {
                                        AddCommandFukidashi(13, 20, 30);
                                    }
                                    AddCommandState(6);
                                    return;
                                }
                                // Finished plates are served from node (1, 1), and isX is the
                                // opposite of the cooking spot's.
                                if(makeSushi > 0)
                                {
                                    int[] temp = null;
                                    temp = visit_.GetNode(1, 1);
                                    MapChip tempbuild = visit_.mapchip_;
                                    int rotateDirect = visit_.GetRotateDirect();
                                    bool isX = !(rotateDirect == 1 || rotateDirect == 3);
                                    // The chip next to the workshop in its rotation direction is
                                    // found through DIRECT1, with [0] as the x step and [1] as the
                                    // y step. If that chip is a lane (model type 3) whose lane
                                    // CheckLockPushLane rejects, nothing is queued and the worker
                                    // tries again next tick.
                                    MapChip next = apdat_.map_.mapchips_[visit_.mapchip_.yi_ + main.AppData.DIRECT1[rotateDirect][1]][visit_.mapchip_.xi_ + main.AppData.DIRECT1[rotateDirect][0]];
                                    if(next.GetModelType() == 3 && !CheckLockPushLane(next.GetBuilding().lane_))
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        AddCommandMoveStep(tempbuild.drawX_ + temp[2], tempbuild.drawY_ + temp[3], mode2, isX);
                                        AddCommandSetVisitNode(temp[0]);
                                        AddCommandProvideSushi();
                                    }
                                }
                                else if(apdat_.freeze_.elementCount > 0)
                                {
                                    // Frozen recipes fill the workshop slots directly, with no
                                    // walk. Each is chosen at random, removed from apdat_.freeze_
                                    // and stored as a state-3 plate. The loop stops when either
                                    // the slots or the freezer run out.
                                    for(int i = 0; i < visit_.sushi_.Length && 0 < apdat_.freeze_.elementCount; i++)
                                    {
                                        int n = main.AppData.Random(apdat_.freeze_.elementCount);
                                        Recipe r = (Recipe)apdat_.freeze_.elementData[n];
                                        apdat_.freeze_.RemoveElementAt(n);
                                        Sushi s = new Sushi(null, r);
                                        s.state_ = 3;
                                        visit_.sushi_[i] = s;
                                    }
                                }
                                else
                                {
                                    // SetMakeSushi chooses makeRecipe_; if it yields none, the
                                    // worker does nothing this tick. Slot 5 of the recipe's info_
                                    // is incremented each time the recipe is queued for cooking.
                                    SetMakeSushi();
                                    if(makeRecipe_ != null)
                                    {
                                        int[] temp = visit_.GetNode(1, 0);
                                        MapChip tempbuild = visit_.mapchip_;
                                        int rotateDirect = visit_.GetRotateDirect();
                                        bool isX = rotateDirect == 1 || rotateDirect == 3;
                                        AddCommandMoveStep(tempbuild.drawX_ + temp[2], tempbuild.drawY_ + temp[3], mode2, isX);
                                        AddCommandSetVisitNode(temp[0]);
                                        AddCommandMakeSushi();
                                        makeRecipe_.info_[5]++;
                                    }
                                }
                            }
                        }
                    }
                    else if(state_ == 6)
                    {
                        // power is power_ scaled to POWER_WAIT_MAX against the character's
                        // status_[0].
                        int power = power_ * POWER_WAIT_MAX / chara.status_[0];
                        // Example: frame_ 40 gives (40-20)%28 = 20 and lies in the window, while
                        // frame_ 44 gives 24 and does not. Checks therefore happen at frame_ 40 to
                        // 43, 68 to 71, and so on.
                        if(frame_ >= 20)
                        {
                            // After the first 20 frames of rest, wake-up is only checked
                            // inside a repeating window of the 28-frame cycle, and only when
                            // power is at least 95. Otherwise the worker keeps resting.
                            int frame = (frame_ - 20) % 28;
                            if(20 <= frame && frame < 24 && power >= 95)
                            {
                                // On waking, bubble 14 and bubble 41 each show one time in four,
                                // and the worker returns to work in state 2.
                                AddCommandWakeUp(0);
                                int n = main.AppData.Random(4);
                                if(n == 0)
                                {
                                    AddCommandFukidashi(14, 20);
                                }
                                else if(n == 1)
                                {
                                    AddCommandFukidashi(41, 20);
                                }
                                AddCommandState(2);
                            }
                        }
                    }
                    else if(state_ == 7)
                    {
                        // The idle wait is an sbyte countdown. Once it passes below zero it is
                        // re-rolled in the range 0..19 and the belt is checked again.
                        workerIdleWait_--;
                        if(workerIdleWait_ < 0)
                        {
                            workerIdleWait_ = (sbyte)main.AppData.Random(20);
                            int laneRatio = 0;
                            Lane pl = GetProvideLane();
                            if(pl != null)
                            {
                                laneRatio = apdat_.map_.GetLaneFillRatio(pl.chain_);
                            }
                            // An order still waiting to be taken (slot 2 empty) ends idling at
                            // once.
                            object[] rorder = GetRecvOrder();
                            if(rorder != null && rorder[2] == null)
                            {
                                AddCommandState(2);
                            }
                            else
                            {
                                int indicateLaneRatio = GetIndicateLaneRatio();
                                // Otherwise work resumes only once the belt fill drops below
                                // indicateLaneRatio*65/POWER_WAIT_MAX. That mark is separate from
                                // the one that started idling in state 2.
                                if(laneRatio < indicateLaneRatio * 65 / POWER_WAIT_MAX)
                                {
                                    AddCommandState(2);
                                }
                            }
                        }
                    }
                }
                else if(workType_ == 1)
                {

                }
            }
        }

        /// <summary>
        /// Always returns true, so Action reports a worker as staying.
        /// </summary>
        public bool WorkerAction()
        {
            return true;
        }

        /// <summary>
        /// Returns true when the guest stays, including when it has queued its own leave sequence.
        /// Outside the opening hours (hour below 11, or 71 and later), or with flag 16, the guest
        /// goes to the register.
        /// </summary>
        public bool Action()
        {
            data.Character chara = GetCharacter();
            if(type_ == 0)
            {
                return WorkerAction();
            }
            int hour = apdat_.GetSeasonHour();
            if(Check(16) || hour < 11 || 71 <= hour)
            {
                GoRegi();
                return true;
            }
            // Flag 32 is set further down when a poor guest heads for a model-65 building. The
            // next decision sends the guest back to its seat, or to the exit if it has no seat.
            if(Check(32))
            {
                if(seat_ == null)
                {
                    ReturnExit();
                }
                else
                {
                    visit_ = seat_;
                    SetQueue(0, seat_.mapchip_.xi_, seat_.mapchip_.yi_, 0);
                }
                return true;
            }
            if(state_ == 5)
            {
                // A plate in state 2 that has passed its Check(2) is consumed according to its
                // cook type. Each plate adds 100 to facility desire, so with
                // 100 per plate about six plates pass the 600 threshold below.
                if(sushi_ != null && sushi_.state_ == 2 && sushi_.Check(2))
                {
                    int wait = 10;
                    data.CookTypeData ct = apdat_.cookTypeData_[sushi_.recipe_.cookType_];
                    // Cook types with flag 2 are eaten as sushi, id 4 as dessert and id 3 as a
                    // drink. Any other type queues nothing but still adds to desire.
                    if(ct.Check(2))
                    {
                        AddCommandWait(wait);
                        AddCommandEatSushi();
                    }
                    else if(ct.id_ == 4)
                    {
                        AddCommandWait(wait);
                        AddCommandEatDessert();
                    }
                    else if(ct.id_ == 3)
                    {
                        AddCommandWait(wait);
                        AddCommandDrink();
                    }
                    facilityDesire_ += 100;
                    return true;
                }

                if(facilityDesire_ >= 600)
                {
                    // If FreeUseFacility reports false, the guest goes on with the meal logic
                    // below.
                    bool regi = FreeUseFacility();
                    if(regi)
                    {
                        return true;
                    }
                }

                if(sushi_ == null)
                {
                    lastEatenTime_++;
                    // A guest with no tea yet drinks tea first, in meal mode 0. A change of meal
                    // mode is queued, and a rise in mode also queues another tea.
                    if(teaCount_ == 0)
                    {
                        mealMode_ = 0;
                        AddCommandDrinkTea();
                        return true;
                    }
                    int mealMode = GetMealMode();
                    if(mealMode != mealMode_)
                    {
                        AddCommandChangeMealMode(mealMode);
                        if(mealMode > mealMode_)
                        {
                            AddCommandDrinkTea();
                        }
                        return true;
                    }

                    // appetite is appetiteTime_ scaled to POWER_WAIT_MAX against the appetite max
                    // time. The max time is clamped to at least 1, so this never divides by zero,
                    // and reaching POWER_WAIT_MAX counts as full.
                    int appetite = appetiteTime_ * POWER_WAIT_MAX / main.AppData.ClampMin(GetAppetiteMaxTime(), 1);

                    bool okMode = true;
                    // Ordering is switched off while save slot 1 is 0 and slot 2 is 3, and after
                    // hour 65.
                    if(apdat_.save_.ints[1] == 0 && apdat_.save_.ints[2] == 3)
                    {
                        okMode = false;
                    }
                    if(hour > 65)
                    {
                        okMode = false;
                    }
                    if(okMode)
                    {
                        // Order attempts fall on lastEatenTime_ 1, 80, 140, 200 and every 60 ticks
                        // after that, so the guest does not roll every tick.
                        if(lastEatenTime_ == 1 || (lastEatenTime_ >= 80 && (lastEatenTime_ - 80) % 60 == 0))
                        {
                            int seatCustomerNum = apdat_.GetSeatCustomers();
                            int orderNum = apdat_.orderQueue_.elementCount;
                            // Order chance grows with seated guests and shrinks with queued
                            // orders. For example, 10 guests and 1 order give (10-4-1)*2 = 10,
                            // clamped to 1..20, and longer waits then add a bonus.
                            int r = main.AppData.Clamp((seatCustomerNum - orderNum * 4 - 1) * 2, 1, 20);
                            // A longer wait raises r: 100 to 199 adds 2, 200 to 299 adds 5, and
                            // 300 or more adds 10. The roll succeeds when Random(POWER_WAIT_MAX)
                            // is below r.
                            if(lastEatenTime_ >= 300)
                            {
                                r += 10;
                            }
                            else if(lastEatenTime_ >= 200)
                            {
                                r += 5;
                            }
                            else if(lastEatenTime_ >= 100)
                            {
                                r += 2;
                            }
                            if(main.AppData.Random(POWER_WAIT_MAX) < r)
                            {
                                // Candidates are every recipe, in every group of apdat_.recipes_,
                                // whose price fits money_.
                                util.FastVector candidates = new util.FastVector();
                                for(int i = 0; i < apdat_.recipes_.Length; i++)
                                {
                                    util.FastVector recipes = apdat_.recipes_[i];
                                    for(int j = 0; j < recipes.elementCount; j++)
                                    {
                                        Recipe result = (Recipe)recipes.elementData[j];
                                        if(result.GetPrice() <= money_)
                                        {
                                            candidates.AddElement(result);
                                        }
                                    }
                                }
                                int[] val = new int[candidates.elementCount];
                                for(int j = 0; j < val.Length; j++)
                                {
                                    Recipe r2 = (Recipe)candidates.elementData[j];
                                    // A recipe of cook type 4 scores double for a guest at
                                    // appetite 80 or more.
                                    val[j] = r2.qualityRank_ * POWER_WAIT_MAX;
                                    if(appetite >= 80 && r2.cookType_ == 4)
                                    {
                                        val[j] *= 2;
                                    }
                                    // The quality and cook-type score above is scaled by the
                                    // affinity bonus (in percent), as the satisfaction of eating it is.
                                    val[j] = val[j] * r2.GetAffinityBonus(chara) / POWER_WAIT_MAX;
                                }
                                // Bubble sort, highest score first. Candidate entries are swapped
                                // along with their scores so the two arrays stay paired.
                                for(int j = 0; j < val.Length - 1; j++)
                                {
                                    for(int k = val.Length - 1; k > j; k--)
                                    {
                                        if(val[k - 1] < val[k])
                                        {
                                            int vv = val[k];
                                            val[k] = val[k - 1];
                                            val[k - 1] = vv;
                                            object qq = candidates.elementData[k];
                                            candidates.elementData[k] = candidates.elementData[k - 1];
                                            candidates.elementData[k - 1] = qq;
                                        }
                                    }
                                }
                                if(candidates.elementCount > 0)
                                {
                                    // One of the top three candidates, or of all of them when
                                    // there are fewer, is picked at random and ordered after
                                    // bubble 20.
                                    int select = main.AppData.Random(main.AppData.ClampMax(3, candidates.elementCount));
                                    AddCommandFukidashi(20, 20);
                                    AddCommandWait(30);
                                    AddCommandOrder((Recipe)candidates.elementData[select]);
                                    return true;
                                }
                            }
                        }
                    }
                    // stop means the guest leaves. sticky marks an unhappy leave, because the
                    // guest cannot afford even the cheapest recipe.
                    bool stop = appetite >= POWER_WAIT_MAX;
                    bool sticky = false;
                    if(money_ < apdat_.lowestRecipePrice_)
                    {
                        stop = true;
                        sticky = true;
                    }
                    if(!stop)
                    {
                        int time2 = apdat_.GetSeasonTime();
                        // In meal mode 2 the guest stops once season time reaches (4260 -
                        // 240*appetite/POWER_WAIT_MAX)*60. With appetite 0 that is 255600, which
                        // equals 71*3600; a fuller guest gets a deadline up to 240*60 earlier. A
                        // stop here first waits 10 to 49 more.
                        if(mealMode_ == 2 && (4260 - 240 * appetite / POWER_WAIT_MAX) * 60 <= time2)
                        {
                            stop = true;
                        }
                        if(stop)
                        {
                            AddCommandWait(10 + main.AppData.Random(40));
                        }
                    }
                    // A poor guest periodically looks for a model-65 building, but only while not
                    // fuller than 80. The candidates are scored by route cost (capped at 30) plus
                    // queue length times 1000.
                    if(sticky && money_ < apdat_.lowestRecipePriceAvg_)
                    {
                        if(lastEatenTime_ <= 1 || lastEatenTime_ % 10 == 0)
                        {
                            if(apdat_.map_.modelTable_[65].elementCount > 0 && appetite < 80)
                            {
                                // Routes are searched from the guest's own cell. Each building is
                                // measured at its lowest chip on that route map, or at its own
                                // chip when none is found.
                                int[] loc = apdat_.map_.GetCellLocation((int)x_, (int)y_);
                                RouteNode[][] routeNode = apdat_.map_.GetRouteMapDFS(loc[0], loc[1]);
                                util.FastVector vec = new util.FastVector();
                                for(int i = 0; i < apdat_.map_.modelTable_[65].elementCount; i++)
                                {
                                    Building b2 = (Building)apdat_.map_.modelTable_[65].elementData[i];
                                    MapChip m2 = b2.mapchip_;
                                    m2 = apdat_.GetLowestMapChip(routeNode, m2.xi_, m2.yi_);
                                    if(m2 == null)
                                    {
                                        m2 = b2.mapchip_;
                                    }
                                    int pt = 0;
                                    int angle = 0;
                                    int queue = apdat_.GetQueueNum(m2.xi_, m2.yi_, 1);
                                    RouteNode rnode = apdat_.GetNearNeighborNode(routeNode, m2.xi_, m2.yi_, 0);
                                    if(rnode != null)
                                    {
                                        angle = rnode.cost_ / 10;
                                    }
                                    queue = main.AppData.ClampMin(queue, 0);
                                    // Example: route cost 250 gives 25, and with two queued guests
                                    // pt is 2025. A building with cost 500, capped to 30, and no
                                    // queue scores 30 and wins.
                                    int angle2 = main.AppData.ClampMax(angle, 30) * 30 / 30;
                                    int queue2 = queue * 1000;
                                    pt = angle2 + queue2;
                                    object[] pointData = new object[] { new java.lang.JInteger(pt), m2 };
                                    vec.AddElement(pointData);
                                }
                                if(vec.elementCount > 0)
                                {
                                    // Ascending bubble sort on pt, so entry 0 holds the building
                                    // with the lowest score.
                                    for(int i = 0; i < vec.elementCount - 1; i++)
                                    {
                                        for(int j = vec.elementCount - 1; j > i; j--)
                                        {
                                            if(((java.lang.JInteger)((object[])vec.elementData[j - 1])[0]).IntValue() > ((java.lang.JInteger)((object[])vec.elementData[j])[0]).IntValue())
                                            {
                                                object o = vec.elementData[j];
                                                vec.elementData[j] = vec.elementData[j - 1];
                                                vec.elementData[j - 1] = o;
                                            }
                                        }
                                    }
                                    MapChip m2 = (MapChip)((object[])vec.elementData[0])[1];
                                    // The pending queue and script are cleared before the new
                                    // visit is queued, so this walk replaces whatever was planned.
                                    flag_ |= 32;
                                    ClearQueue();
                                    ClearScript();
                                    visit_ = m2.GetBuilding();
                                    SetQueue(0, (int)m2.xi_, (int)m2.yi_, 0);
                                    return true;
                                }
                            }
                        }
                        // Counts affordable plates on this lane and the two before it. If there
                        // are none and the guest has waited more than 60 frames, it
                        // leaves unhappy.
                        int count = 0;
                        Lane nowLane = seat_.lane_;
                        for(int j = 0; j < 3; j++)
                        {
                            for(int i = 0; i < nowLane.sushi_.elementCount; i++)
                            {
                                Sushi r = (Sushi)nowLane.sushi_.elementData[i];
                                if(r.GetPrice() <= money_)
                                {
                                    count++;
                                }
                            }
                            nowLane = nowLane.GetPrevLane();
                        }
                        if(count == 0 && lastEatenTime_ > 60)
                        {
                            stop = true;
                            sticky = true;
                        }
                    }
                    // A guest idle for more than 350 seated ticks leaves regardless, but not as an
                    // unhappy leave unless sticky is already set.
                    if(lastEatenTime_ > 350)
                    {
                        stop = true;
                    }
                    if(stop)
                    {
                        // Unhappy leaves show bubble 24 or 55 at random. Other leaves pick from
                        // the first two bubbles below, or from all three in meal mode 2, which is
                        // the only mode where the third (id 11 + 19 + 24) can appear.
                        AddCommandWait(20);
                        if(sticky)
                        {
                            if(main.AppData.Random(2) == 0)
                            {
                                AddCommandFukidashi(24, 20);
                            }
                            else
                            {
                                AddCommandFukidashi(55, 20);
                            }
                        }
                        else
                        {
                            int fuki = 2;
                            if(mealMode_ == 2)
                            {
                                fuki = 3;
                            }
                            fuki = main.AppData.Random(fuki);
                            if(fuki == 0)
                            {
                                AddCommandFukidashi(2, 20);
                            }
                            else if(fuki == 1)
                            {
                                AddCommandFukidashi(53, 20);
                            }
                            else
                            {
                                AddCommandFukidashi(11 + 19 + 24, 20);
                            }
                        }
                        // The leave runs in this order: clear visit, state 0, flag 18, clear the
                        // seat, stand up. Later ticks carry it out.
                        AddCommandWait(25);
                        AddCommandClearVisit();
                        AddCommandState(0);
                        AddCommandWait(10);
                        AddCommandFlagOn(18);
                        AddCommandClearSeat();
                        AddCommandStandupSeat();
                        // Unhappy exits count up in save slot 56 until event 193 has run. The
                        // event fires from the eighth such exit on, while app flag 64 is set.
                        if(sticky && !apdat_.CheckAlreadyEvent(193))
                        {
                            apdat_.save_.ints[56]++;
                            if(apdat_.save_.ints[56] >= 8 && apdat_.Check(64))
                            {
                                apdat_.ExecEvent(193);
                            }
                        }
                        return true;
                    }
                    else
                    {
                        // From visit_'s own lane, only free plates count: no order_, state 0, and
                        // pos_ below half the lane length. The two previous lanes add all of their
                        // free plates. chooseSushi_vec is emptied and refilled on each call.
                        int val = visit_.lane_.GetLength() / 2;
                        util.FastVector nsush = chooseSushi_vec;
                        nsush.RemoveAllElementsKeep();
                        Lane nowLane = visit_.lane_;
                        for(int i = 0; i < nowLane.sushi_.elementCount; i++)
                        {
                            Sushi s = (Sushi)nowLane.sushi_.elementData[i];
                            if(s.order_ == null && s.pos_ < val && s.state_ == 0)
                            {
                                nsush.AddElement(s);
                            }
                        }
                        for(int j = 0; j < 2; j++)
                        {
                            nowLane = nowLane.GetPrevLane();
                            for(int i = 0; i < nowLane.sushi_.elementCount; i++)
                            {
                                Sushi s = (Sushi)nowLane.sushi_.elementData[i];
                                if(s.order_ == null && s.state_ == 0)
                                {
                                    nsush.AddElement(s);
                                }
                            }
                        }
                        if(nsush.elementCount > 0)
                        {
                            // chooseSushi_pts only grows and is zeroed on each call, so slots past
                            // this plate list hold 0.
                            if(chooseSushi_pts.Length < nsush.elementCount)
                            {
                                chooseSushi_pts = new int[nsush.elementCount];
                            }
                            int[] pt = chooseSushi_pts;
                            main.AppData.ArrayInit(pt, 0);
                            for(int i = 0; i < nsush.elementCount; i++)
                            {
                                Sushi r = (Sushi)nsush.elementData[i];
                                Recipe recipe = r.recipe_;
                                // Unaffordable plates and recipes with affinity rank 0 keep score
                                // 0; a choice that lands on a score of 0 is dropped.
                                if(money_ < recipe.GetPrice())
                                {
                                    continue;
                                }
                                int rank = r.recipe_.GetAffinityRank(chara);
                                if(rank == 0)
                                {
                                    continue;
                                }
                                int affinityBonus = r.recipe_.GetAffinityBonus(chara);
                                int elapsed = 0;
                                // Better affinity ranks need a shorter wait before the plate is
                                // taken: rank 1 waits 10*20 frames and rank 6 none.
                                // Meal mode 2 stretches the wait by 1.5.
                                if(rank == 1)
                                {
                                    elapsed = 10;
                                }
                                else if(rank == 2)
                                {
                                    elapsed = 5;
                                }
                                else if(rank == 3)
                                {
                                    elapsed = 3;
                                }
                                else if(rank == 4)
                                {
                                    elapsed = 2;
                                }
                                else if(rank == 5)
                                {
                                    elapsed = 1;
                                }
                                else if(rank == 6)
                                {
                                    elapsed = 0;
                                }
                                elapsed *= 20;
                                // Meal mode 0 halves the wait, so rank 1 waits
                                // 200*50/POWER_WAIT_MAX. Mode 1 leaves it unchanged.
                                if(mealMode_ == 0)
                                {
                                    elapsed = elapsed * 50 / POWER_WAIT_MAX;
                                }
                                else if(mealMode_ == 1)
                                {
                                    elapsed = elapsed * POWER_WAIT_MAX / POWER_WAIT_MAX;
                                }
                                else if(mealMode_ == 2)
                                {
                                    elapsed = elapsed * 150 / POWER_WAIT_MAX;
                                }
                                if(lastEatenTime_ < elapsed)
                                {
                                    continue;
                                }
                                // The score is the affinity bonus plus a nearness term, clamped to
                                // at least 1. With 5 plates, index 0 gets +5 and index 4 gets +1,
                                // and plates from the guest's own lane come first in the list.
                                pt[i] = affinityBonus;
                                pt[i] = main.AppData.ClampMin(pt[i] + (nsush.elementCount - i), 1);
                            }
                            int n = main.AppData.RandomChoice(pt);
                            if(n != -1 && pt[n] > 0)
                            {
                                // Among plates of the same recipe, the earliest one in the list
                                // with a positive score is taken instead.
                                sushi_ = (Sushi)nsush.elementData[n];
                                //同じ寿司があったら、その寿司にする
                                for(int a = 0; a < n; a++)
                                {
                                    Sushi p = (Sushi)nsush.elementData[a];
                                    Recipe r = p.recipe_;
                                    if(sushi_.recipe_ == r && pt[a] > 0)
                                    {
                                        sushi_ = p;
                                        break;
                                    }
                                }
                                AddCommandGetPlate();
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public int[] GetBoundingRect()
        {
            // Uses the first paint entry: slot 3 selects a seb from the shared body resource, and
            // slots 5, 6 and 4 are passed to GetBRectSeb in that order.
            ResourceManager resBody = GetResource();
            int[] br = apdat_.GetBRectSeb(resBody.seb[paintInfo_[0][3]], paintInfo_[0][5], paintInfo_[0][6], paintInfo_[0][4]);
            return br;
        }

        public ResourceManager GetResource()
        {
            // Every human reads the same resBody_ held by apdat_.
            return apdat_.resBody_;
        }
    }
}
