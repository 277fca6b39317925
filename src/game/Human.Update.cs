/*
 * Runs one human's per-tick logic on the map. Update advances bubble, eating and power timers,
 * runs the script, moves the human, sets the animation frame and facing, counts entrance visitors,
 * and may turn a passing walker into an eating or facility customer at an entrance door.
 * VisitAction runs when a building is visited: on the first visit it queues a visit with tick
 * values that depend on the building model, and otherwise it defers to Action. Visit is called
 * with a script array. Index 1 is its tick counter, index 2 the end tick (-1 for none), indexes 3
 * and 4 trigger ticks and index 5 an extra value. On those ticks it charges, applies effects and
 * bubbles, and it can send a special facility customer on to an eating building.
 */
using kairo.unity.util;
using java.lang;

namespace game {

    using data;
    using main;

    public partial class Human {

        public bool Visit(int[] script) {

            // The tick advances before any comparison, so a trigger tick of t fires on the t-th
            // call.
            ++script[1];

            int seatOff = script[3];
            int seatOn = script[4];

            // A facility customer (type 2) on its seatOn tick rolls for special status. seatOn is
            // then set to -1 whether or not the roll succeeds, so this customer type never gets
            // SpecialSatisfaction or PayVisitEffect.
            if (customerType_ == 2 && script[1] == seatOn) {
                int customers = apdat_.GetEatFacilityCustomers();
                int seatMax = visit_.GetSpec(1);
                int needSeat = 10 + customers * 10;
                // A facility customer may become special only when all three hold: save int 59 is
                // at least 6 (it counts facility turn-ins), there is seat room for this customer
                // plus everyone already eating, and the season hour is below 66. needSeat is
                // 10 per person, for example 3 eaters give 4 * 10.
                if (apdat_.save_.ints[59] >= 6 && needSeat <= seatMax && apdat_.GetSeasonHour() < 66) {
                    // Example: seatMax 50 and 3 eaters give needSeat 40, and 40 + 10 <= 50 raises
                    // rate from 25 to 50. While save int 60 is still 0, the rate is
                    // POWER_WAIT_MAX. Save int 60 is raised below each time a special customer is
                    // redirected.
                    int rate = 25;
                    if (needSeat + 10 <= seatMax) {
                        rate = 50;
                    }
                    if (apdat_.save_.ints[60] == 0) {
                        rate = POWER_WAIT_MAX;
                    }
                    if (AppData.Random(POWER_WAIT_MAX) < rate) {
                        special_ = true;
                        SetFukidashi(GetFacilityFukidashi(visit_.model_), 20);
                        // A special customer stays 30 ticks longer. The end test below already
                        // sees the new end tick.
                        script[2] += 30;
                    }
                }
                seatOn = -1;
            }

            if (seatOff != -1 && script[1] == seatOff) {
                PayVisitCharge(visit_);
            }
            if (seatOn != -1 && script[1] == seatOn) {
                SpecialSatisfaction(visit_);
            }
            if (seatOn != -1 && script[1] == seatOn) {
                PayVisitEffect(visit_);
            }

            // ended is computed once here and returned by both exits. The redirect below happens
            // on the same call that reports the end.
            bool ended = script[2] != -1 && script[1] > script[2];

            // Model 65 handles its own payout and returns early, so it skips the special redirect,
            // the position shift and the end bubbles.
            if (visit_.model_.id_ == 65) {
                if (seatOff != -1 && script[1] == seatOff) {
                    Character mc = GetCharacter();
                    // The payout is mc.money_ * 25 / POWER_WAIT_MAX, raised to ATM_MIN when it is
                    // smaller. It is added to this human's money_.
                    int del = AppData.ClampMin((mc.money_ * 25) / POWER_WAIT_MAX, ATM_MIN);
                    money_ += del;

                    // The effect is placed 6 above the head top, and 10 higher while a bubble is
                    // visible. Because && binds before ||, visible means either a bubble whose
                    // delay has run out or a bubble being drawn.
                    int y = headTopY_ - 6;
                    if (fukidashiNo_ != -1 && fukidashiDelay_ <= 0 || drawFukidashiNo_ != -1) {
                        y -= 10;
                    }
                    int[] xy = apdat_.map_.GetCellLocation((int)x_, (int)y_);
                    apdat_.AddEffectSurplus(xy[0], xy[1], headCenterX_, y, del);
                }
                return ended;
            }

            if (customerType_ == 2 && special_) {
                // The redirect needs at least one building in modelTable_[13]. The same table
                // feeds the candidate list below.
                if (((FastVector<object>)apdat_.map_.modelTable_[13]).elementCount > 0) {
                    // Bubble 33 appears 25 ticks before the (possibly extended) end tick.
                    if (script[1] == script[2] - 25) {
                        SetFukidashi(33, 20);
                    }
                    if (ended) {
                        int[] xyRe = apdat_.map_.GetCellLocation(x_, y_);
                        // Distances come from a route map built from the customer's current cell.
                        // Each candidate is scored by its nearest route node's cost.
                        RouteNode[][] nodesRe = apdat_.map_.GetRouteMapDFS(xyRe[0], xyRe[1]);

                        MapChip[] mcsRe = apdat_.AdjustLinkedBuildings(
                            apdat_.BuildingFastVectorToArray(apdat_.map_.modelTable_[13]), nodesRe, false);
                        int[] weightsRe = new int[mcsRe.Length];
                        for (int i = 0; i < mcsRe.Length; ++i) {
                            MapChip mc = mcsRe[i];
                            RouteNode n = apdat_.GetNearNeighborNode(nodesRe, mc.xi_, mc.yi_, 0);
                            int nRec = apdat_.GetQueueNum(mc.xi_, mc.yi_, 1, 2);
                            int costRec = n.cost_ / 10;
                            // A queued customer costs twice as much as one path step (cost_ /
                            // 10). For example, 2 queued and cost 4 * 10 give weight
                            // 8.
                            weightsRe[i] = nRec * 2 + costRec;
                        }
                        int index = AppData.GetMinIndex(weightsRe);
                        // When no candidate index comes back, the customer stays a facility
                        // customer and just ends.
                        if (index != -1) {
                            ++apdat_.save_.ints[60];
                            // Event 212 fires only once. Save int 9 is set to this human's
                            // character index just before the event runs.
                            if (!apdat_.CheckAlreadyEvent(212)) {
                                {
                                    apdat_.save_.ints[9] = characterIndex_;
                                    apdat_.ExecEvent(212, visit_.model_.name_);
                                }
                            }
                            {
                                MapChip nextMc = mcsRe[index];

                                // The customer becomes an eating customer (type 1) of the chosen
                                // building and queues a type-2 command to its cell with 200.
                                visit_ = nextMc.GetBuilding();
                                customerType_ = 1;

                                AddCommandSetQueue(2, nextMc.xi_, nextMc.yi_, 0, 200);
                            }
                        }
                    }
                }
            }

            // On ticks 45 and 46 of a model 64 visit, the human shifts by -2 x and -1 y each tick,
            // 4 and 2 in total.
            if (visit_.model_.id_ == 64) {
                int cm = script[1];
                if (cm == 45 || cm == 46) {
                    x_ -= 2;
                    --y_;
                }
            }
            // End-of-visit bubbles need an end tick and no bubble pending or drawn. Each model
            // fires a fixed number of ticks before the end, with its own chance.
            if (script[2] != -1 && fukidashiNo_ == -1 && drawFukidashiNo_ == -1) {
                switch (visit_.model_.id_) {
                case 64:
                    {
                        if (script[1] == script[2] - 30) {
                            // With script[5] 0, bubble 32 shows with a 1 in 3 chance; with 1,
                            // bubble 19 always shows; other values show nothing.
                            if (script[5] == 0 && AppData.Random(3) == 0) {
                                SetFukidashi(32, 20);
                            }
                            else if (script[5] == 1) {
                                SetFukidashi(19, 20);
                            }
                        }
                    }
                    break;
                case 71:
                    {
                        if (script[1] == script[2] - 5) {
                            // Values 0 and 1 out of 6 each pick a bubble, so a bubble shows with a
                            // 2 in 6 chance.
                            int fuki = AppData.Random(6);
                            if (fuki == 0) {
                                SetFukidashi(13, 20, 15);
                            }
                            if (fuki == 1) {
                                SetFukidashi(36, 20, 15);
                            }
                        }
                    }
                    break;
                case 59:
                    {
                        if (script[1] == script[2] - 5 && AppData.Random(8) == 0) {
                            SetFukidashi(51, 20, 10);
                        }
                    }
                    break;
                case 61:
                    {
                        // A 1 in 8 gate followed by 2 outcomes out of 10 gives a bubble with a 2
                        // in 80 chance.
                        if (script[1] == script[2] - 5 && AppData.Random(8) == 0) {
                            int fuki = AppData.Random(10);
                            if (fuki == 0) {
                                SetFukidashi(13, 20, 15);
                            }
                            if (fuki == 1) {
                                SetFukidashi(36, 20, 15);
                            }
                        }
                    }
                    break;
                case 66:
                    {
                        if (script[1] == script[2] - 5 && AppData.Random(8) == 0) {
                            SetFukidashi(51, 20, 10);
                        }
                    }
                    break;
                case 69:
                    {
                        // Model 69 uses a 1 in 5 chance, against 1 in 8 for models 59, 66 and 70.
                        if (script[1] == script[2] - 5 && AppData.Random(5) == 0) {
                            SetFukidashi(51, 20, 10);
                        }
                    }
                    break;
                case 70:
                    {
                        if (script[1] == script[2] - 5 && AppData.Random(8) == 0) {
                            SetFukidashi(51, 20, 10);
                        }
                    }
                    break;
                }


            }
            return ended;
        }

        public void VisitAction() {

            ChipModel model = visit_.model_;

            // Model 14 never calls Action. From season hour 68 on, it queues a wait of 10 plus
            // Random(20) ticks followed by a return; before that hour, this call queues nothing.
            if (model.id_ == 14) {
                if (68 <= apdat_.GetSeasonHour()) {
                    AddCommandWait(10 + AppData.Random(20));
                    AddCommandReturn();
                }
            }
            else {
                bool executed = false;

                // visitTime_ 1 marks the first call for this visit. executed is set even for model
                // ids not listed below, so on that call Action is never run.
                if (visitTime_ == 1) {

                    // The entry for queueBaseNode_ is replaced with an empty array only when it is
                    // in range and non-empty.
                    if (queueBaseNode_ < visit_.nodeArgs_.Length
                            && visit_.nodeArgs_[queueBaseNode_].Length > 0) {

                        visit_.nodeArgs_[queueBaseNode_] = new int[0];
                    }

                    // special_ is cleared so a status rolled on an earlier visit does not carry
                    // into this one.
                    special_ = false;

                    if (model.id_ == 30 || model.id_ == 29) {
                        // Under TEST the visit uses -1 for both trigger values and 60 as the last
                        // value.
                        if (TEST) {
                            AddCommandVisit(-1, -1, 60);
                        }
                        else {
                            // back 25, seatOff 45 and seatOn 65 are passed in the order 45, 25,
                            // 65.
                            int back = 25;
                            int seatOff = back + 20;
                            int seatOn = seatOff + 20;
                            AddCommandVisit(seatOff, back, seatOn);
                        }
                    }
                    else if (model.id_ == 28) {
                        int back = 30;
                        int seatOff = back + 20;
                        int seatOn = seatOff + 40;
                        AddCommandVisit(seatOff, back, seatOn);
                    }
                    else if (model.id_ == 60) {
                        int seatOn = 30;
                        // For example, model 60 uses ticks 30, then + 20, then +
                        // 2 * 20. In every branch the last argument is the largest tick.
                        int seatOff = seatOn + 20;
                        int back = seatOff + 20;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 61) {
                        int seatOn = 30;
                        int seatOff = seatOn + 20;
                        int back = seatOff + 40;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 59) {
                        int seatOn = 30;
                        int seatOff = seatOn + 20;
                        int back = seatOff + 20;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 63) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 30;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 65) {
                        //ATM
                        int seatOn = 100;
                        int seatOff = seatOn + 20;
                        // The ATM passes 100 and 120, with -1 in the middle slot.
                        AddCommandVisit(seatOn, -1, seatOff);
                    }
                    else if (model.id_ == 66) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 50;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 67) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 40;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 68) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 30;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 69) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 30;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 70) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 45;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 71) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 30;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 72) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 30;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 73) {
                        int seatOn = 40;
                        int seatOff = seatOn + 30;
                        int back = seatOff + 30;
                        AddCommandVisit(seatOff, seatOn, back);
                    }
                    else if (model.id_ == 64) {
                        int seatOn = 50;
                        int seatOff = seatOn + 60;
                        int back = seatOff + 60;
                        // The chance for recLog is 20, 50 for character id 37 and 80 for character
                        // id 42. It is drawn against Random(POWER_WAIT_MAX) and passed as a fourth
                        // value.
                        Character mc = GetCharacter();
                        int rec = 20;
                        if (mc.id_ == 37) {
                            rec = 50;
                        }
                        else if (mc.id_ == 42) {
                            rec = 80;
                        }
                        int recLog = 0;
                        if (AppData.Random(POWER_WAIT_MAX) < rec) {
                            recLog = 1;
                        }
                        AddCommandVisit(seatOff, seatOn, back, recLog);
                    }
                    executed = true;
                }
                if (!executed) {
                    // On later calls Action decides what to do next. When it reports no work, the
                    // human leaves through ReturnExit.
                    bool working = Action();
                    if (!working) {
                        ReturnExit();
                    }
                }

            }

        }

        public bool Update(int index) {

            // State 8 returns true at once, so no timer, movement or customer logic runs in that
            // state.
            if (state_ == 8) {
                return true;
            }

            overwriteSeb_ = -1;

            Character mc = GetCharacter();
            // A human carrying flag 8 (set when it becomes a customer) but not flag 2, and being
            // an eating customer, resets the character's comeNotFrameCount_ every tick.
            if (type_ == 1 && Check(8) && !Check(2) && customerType_ == 1) {
                mc.comeNotFrameCount_ = 0;
            }


            if (fukidashiNo_ != -1) {
                // The post-decrement compares the old delay. A delay of 2 waits two ticks, and
                // display time starts counting on the third. After that the delay keeps going
                // negative, which the visibility test in Visit relies on.
                if (fukidashiDelay_-- <= 0) {
                    if (++fukidashiTime_ >= fukidashiTimeMax_) {
                        fukidashiNo_ = -1;
                    }
                }
            }

            if (eraseWait_ > 0) {
                // When the erase wait runs out, the plate of the current sushi's recipe is added
                // to plates_ and the sushi is dropped. Both must be non-null.
                if (--eraseWait_ <= 0 && sushi_ != null && plates_ != null) {
                    plates_.AddElement(new java.lang.JInteger(sushi_.recipe_.plate_));
                    sushi_ = null;
                }
            }

            if (seat_ != null && Check(1) && !Check(2) && state_ == 5) {
                ++totalSeatTime_;

                // appetiteTime_ grows by 1 to 5 per seated tick, rising by 1 for each full 100 of
                // lastEatenTime_. For example, 250 gives 3, and anything above 400 gives 5.
                int p = 1;
                {
                    if (lastEatenTime_ > 400) {
                        p = 5;
                    }
                    else if (lastEatenTime_ > 300) {
                        p = 4;
                    }
                    else if (lastEatenTime_ > 200) {
                        p = 3;
                    }
                    else if (lastEatenTime_ > 100) {
                        p = 2;
                    }
                }
                appetiteTime_ += p;
            }

            // When save int 26 is 3, power is pinned to the character's maximum.
            if (apdat_.save_.ints[26] == 3) {
                power_ = mc.status_[0];
                powerWait_ = 0;
            }
            else {
                // In states 6, 1 and 7 power regenerates toward mc.status_[0]. powerWait_ drops by
                // status * POWER_WAIT_MAX / 200, but at least 1, and each time it reaches 0 one
                // point is gained. A status of 200 gains a point every tick.
                if (state_ == 6 || state_ == 1 || state_ == 7) {
                    if (power_ < mc.status_[0]) {
                        int adv = AppData.ClampMin(mc.status_[0] * POWER_WAIT_MAX / 200, 1);
                        powerWait_ -= adv;
                        if (powerWait_ <= 0) {
                            powerWait_ = POWER_WAIT_MAX;
                            ++power_;
                        }
                    }
                }
                else {
                    if (power_ > 0) {
                        // In all other states power drains by one point each time powerWait_,
                        // rising by 2 per tick, reaches POWER_WAIT_MAX.
                        powerWait_ += 2;
                        if (powerWait_ >= POWER_WAIT_MAX) {
                            powerWait_ = 0;
                            --power_;
                        }
                    }
                }
            }

            // When Script reports no work, Update returns false before the human moves or any
            // customer check runs.
            bool working = Script();
            if (!working) {
                return false;
            }

            // facilityDesire_ uses the same seated test as appetite, but it is checked after
            // Script, so it sees the state Script leaves behind.
            if (seat_ != null && Check(1) && !Check(2) && state_ == 5) {
                ++facilityDesire_;
            }

            {
                int moveSpeedDiv = 1;
                // Walking states animate only while moving and reset to frame 0 when standing. The
                // other animated states count up without the wrap.
                if (state_ == 0 || state_ == 2) {
                    if (vx_ != 0 || vy_ != 0) {
                        frame_ = (frame_ + moveSpeedDiv) % 1073741823;  //(1 << 30) - 1
                    }
                    else {
                        frame_ = 0;
                    }
                }
                else if (state_ == 3) {
                    ++frame_;
                }
                else if (state_ == 6 || state_ == 7) {
                    ++frame_;
                }
                else if (state_ == 4 && visit_ != null) {
                    ++frame_;
                }
                else {
                    frame_ = 0;
                }
            }

            {
                float sp = GetMoveSpeed();
                // Facing changes only when speed is at least half the move speed; the squared
                // values are compared. The velocity is sheared, and the larger sheared axis picks
                // the facing. Example: vx -2, vy 1 gives gvx 0 and gvy 2, so dir_ becomes 2. When
                // the two axes are equal, dir_ keeps its old value.
                if (vx_ * vx_ + vy_ * vy_ >= sp * sp / 4) {
                    float gvx = vx_ + vy_ * 30f / 15f;
                    float gvy = vy_ - vx_ * 15f / 30f;
                    float absVx = gvx >= 0 ? gvx : -gvx;
                    float absVy = gvy >= 0 ? gvy : -gvy;
                    if (absVx > absVy) {
                        if (gvx < 0) {
                            dir_ = 3;
                        }
                        else {
                            dir_ = 1;
                        }
                    }
                    else if (absVx < absVy) {
                        if (gvy < 0) {
                            dir_ = 0;
                        }
                        else {
                            dir_ = 2;
                        }
                    }
                }
            }

            // The position moves by the velocity, and then the velocity is zeroed. Movement must
            // therefore be set again before each Update.
            MapChip prev = apdat_.map_.GetMapChip(x_, y_);
            x_ += vx_;
            y_ += vy_;
            MapChip mapc = apdat_.map_.GetMapChip(x_, y_);
            vx_ = vy_ = 0;

            if (type_ == 1 && Check(8) && !Check(2) && apdat_.save_.ints[26] == 1) {
                if (prev.xi_ != mapc.xi_ || prev.yi_ != mapc.yi_) {
                    // Only stepping onto an entrance (model 18) cell from another cell counts.
                    // FLAG_VISITOR_COUNT limits the visitor total to once per human.
                    if (prev.GetModelId() != 18 && mapc.GetModelId() == 18) {
                        // The sound plays on every entry. Only the visitor count is limited.
                        apdat_.PlaySe(10);
                        if (!Check(FLAG_VISITOR_COUNT)) {
                            ++apdat_.save_.lngs[3];
                            flag_ |= FLAG_VISITOR_COUNT;
                        }
                    }
                }
            }

            int hour = apdat_.GetSeasonHour();
            // A walker who is not yet a customer is checked only when save int 26 is 1 and the
            // season hour is from 11 up to 68, and only on ticks where it changes cell.
            if (type_ == 1 && !Check(8) && apdat_.save_.ints[26] == 1 && 11 <= hour && hour < 69) {
                if (prev.xi_ != mapc.xi_ || prev.yi_ != mapc.yi_) {
                    Building prevEntBd = null;
                    Building entBd = null;

                    {
                        entBd = GetEntranceDoor(mapc.xi_, mapc.yi_);
                        if (entBd != null) {
                            // The previous cell's door is looked up only when the new cell has
                            // one. The trigger needs a different door, so walking along a line
                            // that leads to the same door does not trigger again.
                            prevEntBd = GetEntranceDoor(prev.xi_, prev.yi_);
                        }
                    }
                    if (entBd != null && prevEntBd != entBd) {
                        if (((FastVector<object>)apdat_.map_.modelTable_[13]).elementCount > 0) {
                            int eatPurposeCustomers = apdat_.GetEatPurposeCustomers();
                            // Each walker picks eating or a facility at random. Eating is forced
                            // when no one is eating yet.
                            int eatType = AppData.Random(2);

                            if (eatPurposeCustomers == 0) {
                                eatType = 0;
                            }
                            if (customerType_ == 0 && eatType == 0) {
                                {
                                    int customers = apdat_.GetEatCustomersMax();
                                    int rate = 0;

                                    if (important_ == 0) {
                                        // The rate depends on how many eat-purpose customers there
                                        // are compared with GetEatCustomersMax. Example: with a
                                        // max of 10 and 7 already there, 7 > 6 but 7 <= 7 gives
                                        // 50. More than max + 2 gives 0.
                                        if (eatPurposeCustomers <= customers - 4) {
                                            rate = POWER_WAIT_MAX;
                                        }
                                        else if (eatPurposeCustomers <= customers - 3) {
                                            rate = 50;
                                        }
                                        else if (eatPurposeCustomers <= customers - 2) {
                                            rate = 20;
                                        }
                                        else if (eatPurposeCustomers <= customers - 1) {
                                            rate = 5;
                                        }
                                        else if (eatPurposeCustomers <= customers) {
                                            rate = 2;
                                        }
                                        else if (eatPurposeCustomers <= customers + 1) {
                                            rate = 1;
                                        }
                                        else if (eatPurposeCustomers <= customers + 2) {
                                            rate = 1;
                                        }

                                        // When save int 1 is 0 and save int 2 is 3, nobody new
                                        // comes to eat before hour 18 once 2 customers are already
                                        // eating.
                                        if (apdat_.save_.ints[1] == 0 && apdat_.save_.ints[2] == 3
                                            && apdat_.GetHour() < 18 && eatPurposeCustomers >= 2) {
                                            rate = 0;
                                        }
                                    }
                                    else if (important_ == 1) {
                                        // An important_ value of 1 makes the rate POWER_WAIT_MAX.
                                        // Values other than 0 and 1 leave the rate at 0.
                                        rate = POWER_WAIT_MAX;
                                    }
                                    int rand = AppData.Random(POWER_WAIT_MAX);
                                    if (rand < rate) {
                                        {
                                            RouteNode[][] nodes = apdat_.map_.GetRouteMapDFS(mapc.xi_, mapc.yi_);

                                            MapChip[] mcs = apdat_.AdjustLinkedBuildings(
                                                apdat_.BuildingFastVectorToArray(apdat_.map_.modelTable_[13]), nodes, false);
                                            int[] weights = new int[mcs.Length];
                                            for (int i = 0; i < mcs.Length; ++i) {
                                                MapChip mc2 = mcs[i];
                                                int q = apdat_.GetQueueNum(mc2.xi_, mc2.yi_, 1, 2);
                                                RouteNode n = apdat_.GetNearNeighborNode(nodes, mc2.xi_, mc2.yi_, 0);
                                                int cost = n.cost_ / 10;
                                                // A building with more than 5 in its queue gets
                                                // int.MaxValue, so it is picked only if every
                                                // building is full. In that case the check below
                                                // rejects it.
                                                if (q > 5) {
                                                    weights[i] = int.MaxValue;
                                                }
                                                else {
                                                    weights[i] = q * 2 + cost;
                                                }
                                            }
                                            index = AppData.GetMinIndex(weights);
                                            if (index != -1 && weights[index] < int.MaxValue) {
                                                MapChip mc2 = mcs[index];

                                                customerType_ = 1;
                                                flag_ |= 8;

                                                // The script and queue are cleared before the new
                                                // queue is set, so the walk in progress is dropped.
                                                ClearScript();
                                                ClearQueue();

                                                SetQueue(2, mc2.xi_, mc2.yi_, 0, 200);
                                                // Save int 70 is shared by eating and facility
                                                // turn-ins. Event 211 fires once, when it reaches
                                                // 50.
                                                ++apdat_.save_.ints[70];
                                                if (apdat_.save_.ints[70] >= 50
                                                        && !apdat_.CheckAlreadyEvent(211)) {
                                                    apdat_.ExecEvent(211, null);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (customerType_ == 0 && eatType == 1) {
                                {
                                    int customers = apdat_.GetFacilityCustomers();
                                    int maximum = apdat_.GetFacilityCustomersMax();

                                    int rate = 0;
                                    // Facility rates go from 20 down to 1 as the free places
                                    // shrink. They are 0 once customers are above the maximum, and
                                    // 0 before hour 20 under the same save int 1 and 2 check as
                                    // eating.
                                    if (customers <= maximum - 4) {
                                        rate = 20;
                                    }
                                    else if (customers <= maximum - 3) {
                                        rate = 15;
                                    }
                                    else if (customers <= maximum - 2) {
                                        rate = 10;
                                    }
                                    else if (customers <= maximum - 1) {
                                        rate = 5;
                                    }
                                    else if (customers <= maximum) {
                                        rate = 1;
                                    }
                                    if (apdat_.save_.ints[1] == 0 && apdat_.save_.ints[2] == 3
                                        && apdat_.GetHour() < 20) {
                                        rate = 0;
                                    }
                                    int rand = AppData.Random(POWER_WAIT_MAX);
                                    if (rand < rate) {
                                        MapChip mc2 = ChooseFreeUseFacility(true);
                                        // When ChooseFreeUseFacility finds nothing, the walker
                                        // stays a non-customer and may try again at a later door.
                                        if (mc2 != null) {
                                            customerType_ = 2;
                                            flag_ |= 8;

                                            ClearScript();
                                            ClearQueue();

                                            visit_ = mc2.GetBuilding();

                                            SetQueue(0, mc2.xi_, mc2.yi_, 0, 400);
                                            if (!apdat_.CheckAlreadyEvent(210)) {
                                                apdat_.save_.ints[9] = characterIndex_;
                                                apdat_.ExecEvent(210, visit_.model_.name_);
                                            }
                                            // Save int 59 counts facility turn-ins. Visit needs it
                                            // to be at least 6 before any facility customer can
                                            // turn special.
                                            ++apdat_.save_.ints[59];
                                            ++apdat_.save_.ints[70];
                                            if (apdat_.save_.ints[70] >= 50
                                                    && !apdat_.CheckAlreadyEvent(211)) {
                                                apdat_.ExecEvent(211, null);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (slipFrame_ > 0) {
                // Once started, slipFrame_ counts up to 40 and then goes back to 0.
                ++slipFrame_;
                if (slipFrame_ > 40) {
                    slipFrame_ = 0;
                }
            }

            if (addSatisfactionFrame_ > 0) {
                ++addSatisfactionFrame_;
                int satisfactionMax = mc.GetSatisfactionMax();
                // Pending satisfaction is applied from frame 21 onward. Because the frame is reset
                // to 20 and then incremented, one step is applied every tick. Each step applies a
                // fifth of what remains, rounded toward zero, and at least 1 in size. Example: 23
                // applies 4, then 3, 3, 2, 2, and then ones. Once nothing is pending, the frame
                // climbs to 40 and goes back to 0.
                if (addSatisfactionFrame_ >= 21 && addSatisfactionValue_ != 0) {
                    int add = addSatisfactionValue_ / 5;
                    if (add == 0) {
                        if (0 < addSatisfactionValue_) {
                            add = AppData.ClampMax(1, addSatisfactionValue_);
                        }
                        if (addSatisfactionValue_ < 0) {
                            add = AppData.ClampMin(-1, addSatisfactionValue_);
                        }
                    }
                    addSatisfactionValue_ -= add;
                    // Resetting to 20 instead of 0 sets the gap until the next step.
                    addSatisfactionFrame_ = 20;
                    satisfaction_ = AppData.ClampMin(satisfaction_ + add, 0);
                    estimation_ = AppData.ClampMin(estimation_ + add, 0);
                    // When the character's fan_ is at least POWER_WAIT_MAX, estimation is only
                    // capped. Otherwise reaching estimationMax_ plays the effect, records the
                    // attainment and discards the rest of the pending value.
                    if (mc.fan_ >= POWER_WAIT_MAX) {
                        estimation_ = AppData.ClampMax(estimation_, estimationMax_);
                    }
                    else if (estimation_ >= estimationMax_) {
                        apdat_.AddEffectFanUp(this);
                        apdat_.AttainEstimation(this);
                        addSatisfactionValue_ = 0;
                    }
                }
                if (addSatisfactionFrame_ >= 40) {
                    addSatisfactionFrame_ = 0;
                }
            }
            if (addAppetiteFrame_ > 0) {
                ++addAppetiteFrame_;
                int appetitePointMax = mc.GetAppetitePointMax();
                // Appetite follows the same timing and fifth-per-step rule as satisfaction. It is
                // capped, or its max is attained, based on the character's appetite_.
                if (addAppetiteFrame_ >= 21 && addAppetiteValue_ != 0) {
                    int add = addAppetiteValue_ / 5;
                    if (add == 0) {
                        if (0 < addAppetiteValue_) {
                            add = AppData.ClampMax(1, addAppetiteValue_);
                        }
                        if (addAppetiteValue_ < 0) {
                            add = AppData.ClampMin(-1, addAppetiteValue_);
                        }
                    }
                    addAppetiteValue_ -= add;
                    addAppetiteFrame_ = 20;
                    appetitePoints_ = AppData.ClampMin(appetitePoints_ + add, 0);
                    if (mc.appetite_ >= POWER_WAIT_MAX) {
                        appetitePoints_ = AppData.ClampMax(appetitePoints_, appetiteMax_);
                    }
                    else if (appetitePoints_ >= appetiteMax_) {
                        apdat_.AddEffectAppetiteUp(this);
                        apdat_.AttainAppetite(this);
                        addAppetiteValue_ = 0;
                    }
                }
                if (addAppetiteFrame_ >= 40) {
                    addAppetiteFrame_ = 0;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks straight toward the lot from a cell outside it: sideways when the row is within
        /// the lot's vertical span, otherwise vertically. The start cell is not tested. The walk
        /// stops at the map edge, past the far side of the lot, or at a model-type-2 chip, and
        /// returns the first entrance (model 18) chip's building.
        /// </summary>
        Building GetEntranceDoor(int xi, int yi) {
            Map map = apdat_.map_;
            int dx = 0;
            int dy = 0;
            // A cell outside both spans walks vertically, toward the lot's rows.
            if (map.lotTop_ <= yi && yi <= map.lotBottom_) {
                if (xi < map.lotLeft_) {
                    dx = 1;
                }
                else if (map.lotRight_ < xi) {
                    dx = -1;
                }
            }
            else if (yi < map.lotTop_) {
                dy = 1;
            }
            else if (map.lotBottom_ < yi) {
                dy = -1;
            }
            while (true) {
                xi += dx;
                yi += dy;
                if (!map.CheckDataRange(xi, yi)) {
                    break;
                }
                if (dx < 0 && xi < map.lotLeft_) {
                    break;
                }
                if (dx > 0 && xi > map.lotRight_) {
                    break;
                }
                if (dy < 0 && yi < map.lotTop_) {
                    break;
                }
                if (dy > 0 && yi > map.lotBottom_) {
                    break;
                }
                // mapchips_ is indexed by row first, then column.
                MapChip mc = map.mapchips_[yi][xi];
                // A model-type-2 chip stops the walk before any entrance behind it is reached.
                if (mc.GetModelType() == 2) {
                    break;
                }
                else if (mc.GetModelId() == 18) {
                    return mc.GetBuilding();
                }
            }
            return null;
        }
    }
}
