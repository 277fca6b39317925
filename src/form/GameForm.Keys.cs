/*
 * Handles one frame of input for the game screen and draws its top bar. Key records the time since
 * its previous call, then branches on state_. State 0 moves a focus between customers, sushi and
 * map chips and opens sub-forms for them. States 1 to 4 place buildings, lay or remove lanes,
 * destruct chips, and move or turn existing buildings, charging money through apdat_ and
 * refreshing chairs and floor after each change. RotateBuildModel steps buildFrame_ through the
 * model's rotation table and recomputes build permissions. DrawTopBar reads clock, calendar,
 * season and balance from apdat_ and copies each drawn value into an off* field.
 */
using game;
using data;
using java.lang;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.math;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using kairo.unity;
namespace form
{
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// Returns true on the normal path, including the early exit for the hammer explanation.
        /// Returns false when a press in state 0 opens a form for a focused human or sushi or
        /// starts a catch. When a chip info form or a dialog is pushed, it returns the result of
        /// base.Push.
        /// </summary>
        public bool Key()
        {
            long now = JSystem.CurrentTimeMillis();
            // Elapsed milliseconds since the previous call, clamped to 0..1000. A 2500 ms gap
            // stores 1000, and a clock that stepped backwards stores 0.
            this.diffKeyTime_ = AppData.Clamp(now - this.lastKeyTime_, 0L, 1000L);
            this.lastKeyTime_ = now;
            // State 0 is the plain view mode: the cursor picks a focus (a human or a sushi) and
            // the press key acts on that focus or on the chip under the cursor.
            if (this.state_ == 0)
            {
                // Counts down on every state-0 frame. A new focus sets it to 6, so for six frames
                // a focus is not dropped just because the cursor has left its target.
                this.focusWait_--;
                Human hitHuman = null;
                Sushi nearSushi = null;
                // The cursor position is copied before MoveCursor runs, so this frame's hit tests
                // use the position from before this frame's movement.
                int cursorX = this.apdat_.save_.ints[5];
                int cursorY = this.apdat_.save_.ints[6];
                bool moved = this.MoveCursor();
                if (moved)
                {
                    {
                        // Scans allHumans_ up to elementCount and stops at the first hit, so when
                        // boxes overlap, the human with the lowest index wins.
                        int humanIndex = 0;
                        while (humanIndex < this.apdat_.allHumans_.elementCount)
                        {
                            Human human = (Human)this.apdat_.allHumans_.elementData[humanIndex];
                            if (human.type_ == 1 && human.draw_)
                            {
                                int[] paintInfo = human.paintInfo_[0];
                                // The hit box is 15 wide and 25 tall, offset 7 left and 25 up from
                                // the paint anchor. With paintInfo[5]=100, paintInfo[6]=200 and
                                // zero offsets, the box spans left 93 and top 175. The strict
                                // comparisons accept x from 94 to 107 and y from 176 to 199.
                                int left = paintInfo[5] - human.paintCalcOffsetX_ - 7;
                                int top = paintInfo[6] - human.paintCalcOffsetY_ - 25;
                                bool hit = left < cursorX && cursorX < left + 15 && top < cursorY && cursorY < top + 25;
                                // Visible is consulted only after the rectangle test succeeds.
                                if (hit && human.Visible())
                                {
                                    hitHuman = human;
                                    break;
                                }
                            }
                            humanIndex++;
                        }
                    }
                    // Sushi within 7 of the cursor is looked up even when a human was hit. The
                    // branches below give the human priority.
                    nearSushi = this.GetNearestSushi(cursorX, cursorY, 7);
                    // When no human is under the cursor but a human focus exists, this branch only
                    // decides whether to drop that focus. A sushi found nearby is not focused in
                    // this frame, so it becomes the focus only on a later frame.
                    if (hitHuman == null && this.focus_ != null)
                    {
                        // A selectable chip under the cursor drops the human focus at once,
                        // without waiting for focusWait_.
                        MapChip cursorChip = this.GetCursorChip();
                        if (cursorChip != null && cursorChip.CheckSelect())
                        {
                            this.focus_ = null;
                        }
                        // With no selectable chip, the focus survives until focusWait_ has counted
                        // down to zero or below.
                        if (this.focusWait_ <= 0)
                        {
                            this.focus_ = null;
                        }
                    }
                    else
                    {
                        // Reached when a human was hit, or when there is no human focus. A sushi
                        // focus is dropped by the same two rules only when neither a human nor a
                        // sushi is now under the cursor.
                        if (nearSushi == null && this.focusSushi_ != null)
                        {
                            MapChip cursorChip = this.GetCursorChip();
                            if (cursorChip != null && cursorChip.CheckSelect())
                            {
                                this.focusSushi_ = null;
                            }
                            if (this.focusWait_ <= 0)
                            {
                                this.focusSushi_ = null;
                            }
                        }
                        else
                        {
                            // A hit human takes precedence over a nearby sushi. Each assignment
                            // clears the other focus field, so these branches never leave both
                            // set.
                            if (hitHuman != null)
                            {
                                this.focus_ = hitHuman;
                                this.focusSushi_ = null;
                                this.focusWait_ = 6;
                            }
                            else
                            {
                                if (nearSushi != null)
                                {
                                    this.focus_ = null;
                                    this.focusSushi_ = nearSushi;
                                    this.focusWait_ = 6;
                                }
                            }
                        }
                    }
                    // Any cursor movement ends tracking, even when the focus itself is kept.
                    this.trackingFocus_ = false;
                }
                else
                {
                    // With the cursor still, focus is re-acquired only when not tracking and
                    // cursorHideWait_ is positive. This pass can set a focus but never clears one.
                    if (!this.trackingFocus_ && this.cursorHideWait_ > 0)
                    {
                        {
                            int humanIndex = 0;
                            while (humanIndex < this.apdat_.allHumans_.elementCount)
                            {
                                Human human = (Human)this.apdat_.allHumans_.elementData[humanIndex];
                                if (human.type_ == 1 && human.draw_ && human.Visible())
                                {
                                    int[] paintInfo = human.paintInfo_[0];
                                    // Same 15×25 box as in the moved-cursor pass, here tested
                                    // through CheckHitPointRect, with Visible checked before the
                                    // box.
                                    if (kairo.unity.math.KairoMath.CheckHitPointRect(cursorX, cursorY, paintInfo[5] - human.paintCalcOffsetX_ - 7, paintInfo[6] - human.paintCalcOffsetY_ - 25, 15, 25))
                                    {
                                        hitHuman = human;
                                        break;
                                    }
                                }
                                humanIndex++;
                            }
                        }
                        nearSushi = this.GetNearestSushi(cursorX, cursorY, 7);
                        if (hitHuman != null)
                        {
                            this.focus_ = hitHuman;
                            this.focusSushi_ = null;
                            this.focusWait_ = 6;
                        }
                        else
                        {
                            if (nearSushi != null)
                            {
                                this.focus_ = null;
                                this.focusSushi_ = nearSushi;
                                this.focusWait_ = 6;
                            }
                        }
                    }
                }
                // While tracking, the cursor is moved onto the focused target on every frame
                // rather than the other way round.
                if (this.trackingFocus_)
                {
                    if (this.focusSushi_ != null)
                    {
                        // A tracked sushi is followed only while its state_ is 0. Any other state
                        // drops the sushi focus and stops tracking.
                        if (this.focusSushi_.state_ == 0)
                        {
                            // The cursor goes to the lane position returned for the sushi's pos_
                            // on its lane: index 0 as x, index 1 as y.
                            int[] lanePosition = this.focusSushi_.lane_ != null ? this.focusSushi_.lane_.GetLanePosition(this.focusSushi_.pos_) : null;
                            this.SetCursor(lanePosition[0], lanePosition[1]);
                        }
                        else
                        {
                            this.focusSushi_ = null;
                            this.trackingFocus_ = false;
                        }
                    }
                    else
                    {
                        if (this.focus_ != null)
                        {
                            // Puts the cursor 10 pixels above the top of the figure. With
                            // drawY_=200 and height 40, the cursor y is 150.
                            this.SetCursor(this.focus_.drawX_, this.focus_.drawY_ - this.focus_.GetHeight() - 10);
                        }
                        else
                        {
                            this.trackingFocus_ = false;
                        }
                    }
                }
                // Everything below reacts only to a pulse of key mask 1048576, which all build
                // states in this method also use for their press.
                if (this.canvas_.CheckKeyPulse(1048576))
                {
                    if (this.focus_ != null)
                    {
                        // A press while tracking a human opens the customer form for that human
                        // and its character. Without tracking, the same press starts a catch on
                        // the human instead.
                        if (this.trackingFocus_)
                        {
                            SubForm humanForm = new SubForm(SubForm.TYPE_CUSTOMER);
                            humanForm.human_ = this.focus_;
                            humanForm.chara_ = this.focus_.GetCharacter();
                            base.Push(humanForm);
                        }
                        else
                        {
                            this.StartCatch(this.focus_);
                        }
                        return false;
                    }
                    else
                    {
                        if (this.focusSushi_ != null)
                        {
                            // The recipe info form receives a one-element FastVector holding the
                            // sushi's recipe, plus the sushi itself.
                            SubForm sushiForm = new SubForm(SubForm.TYPE_RECIPE_INFO);
                            sushiForm.ary1_ = new FastVector();
                            sushiForm.ary1_.AddElement(this.focusSushi_.recipe_);
                            sushiForm.sushi_ = this.focusSushi_;
                            base.Push(sushiForm);
                            return false;
                        }
                        else
                        {
                            // With no focus of either kind, a press on a selectable chip opens its
                            // build info form.
                            MapChip selectChip = this.GetCursorChip();
                            if (selectChip != null && selectChip.CheckSelect())
                            {
                                SubForm chipForm = new SubForm(SubForm.TYPE_BUILD_INFO);
                                chipForm.mapchip_ = selectChip;
                                return base.Push(chipForm);
                            }
                        }
                    }
                }
            }
            else
            {
                // State 1 places one model, buildNo_, in orientation buildFrame_ at the cursor
                // chip.
                if (this.state_ == 1)
                {
                    this.MoveCursor();
                    MapChip cursorChip = this.GetCursorChip();
                    // Cancels the placement effect when the cursor is off the map or has left the
                    // effect's chip. Because && binds tighter than ||, the coordinate test applies
                    // only while buildEffectWait_ is positive.
                    if (cursorChip == null || this.buildEffectWait_ > 0 && (cursorChip.xi_ != this.buildEffectX_ || cursorChip.yi_ != this.buildEffectY_))
                    {
                        this.buildEffectWait_ = 0;
                    }
                    this.AutoBuildRotate();
                    if (this.canvas_.CheckKeyPulse(1048576) && cursorChip != null)
                    {
                        // buildNo_ indexes chipModels_, and cursorChip's xi_/yi_ index
                        // buildPermissions_ as [row][column].
                        ChipModel model = this.apdat_.chipModels_[this.buildNo_];
                        if (this.buildPermissions_[cursorChip.yi_][cursorChip.xi_])
                        {
                            // Building is refused only when the price exceeds the balance in
                            // save_.lngs[0]. An equal price is allowed and leaves the balance at
                            // zero.
                            if (model.price_ > this.apdat_.save_.lngs[0])
                            {
                                return base.Push(SubForm.MakeDialog("資金が足りません"));
                            }
                            // Popup messages with id 100 are cleared before the charge. Every exit
                            // back to state 0 also clears them.
                            this.apdat_.RemovePopupMessages(100);
                            this.apdat_.SubMoney(model.price_, 1);
                            this.apdat_.PlaySe(6);
                            this.BuildBefore();
                            // The footprint size depends on the chosen frame, so a rotated model
                            // can cover a different width and height.
                            int widthNum = model.GetWidthNum(this.buildFrame_);
                            int heightNum = model.GetHeightNum(this.buildFrame_);
                            {
                                // The footprint extends up and to the left of the cursor chip,
                                // which acts as its bottom-right corner. A 2×3 footprint at (10,8)
                                // covers columns 9 and 10 and rows 6 to 8.
                                int row = 0;
                                while (row < heightNum)
                                {
                                    {
                                        int col = 0;
                                        while (col < widthNum)
                                        {
                                            int xi = cursorChip.xi_ - col;
                                            int yi = cursorChip.yi_ - row;
                                            MapChip chip = this.apdat_.map_.mapchips_[yi][xi];
                                            // Chips with flag 4 or model type 1 keep their current
                                            // model and frame on the under stack, unless an equal
                                            // model is already there, so nothing is pushed twice.
                                            // This happens before Build overwrites the chips.
                                            if (chip.Check(4) || chip.GetModelType() == 1)
                                            {
                                                if (!chip.CheckEqualUnderStack(chip.GetModelId()))
                                                {
                                                    chip.InsertUnderStack(chip.GetModelId(), chip.GetFrame(), 0);
                                                }
                                            }
                                            col++;
                                        }
                                    }
                                    row++;
                                }
                            }
                            // For models with flag 32, one held unit is consumed before Build
                            // runs, and ClampMin stops the count at 0.
                            if (model.Check(32))
                            {
                                this.apdat_.chipModels_[this.buildNo_].haveNum_ = AppData.ClampMin(this.apdat_.chipModels_[this.buildNo_].haveNum_ - 1, 0);
                            }
                            // Build is called with false here. Turning a building in place in
                            // state 4 passes true.
                            this.apdat_.map_.Build(this.buildNo_, cursorChip.xi_, cursorChip.yi_, false, this.buildFrame_);
                            // A model with flag 32 and no units left returns to state 0. Otherwise
                            // BuildMode is re-entered with the same model and frame, so the player
                            // can keep placing.
                            if (this.apdat_.chipModels_[this.buildNo_].Check(32) && this.apdat_.chipModels_[this.buildNo_].haveNum_ <= 0)
                            {
                                this.apdat_.RemovePopupMessages(100);
                                this.ChangeState(0);
                            }
                            else
                            {
                                this.BuildMode(this.buildNo_, false, null, this.buildFrame_);
                            }
                            // The placement effect runs for 40 frames on the anchor chip, until
                            // the check at the top of this state cancels it.
                            this.buildEffectX_ = cursorChip.xi_;
                            this.buildEffectY_ = cursorChip.yi_;
                            this.buildEffectWait_ = 40;
                            this.BuildAfter();
                            this.UpdateAllChair();
                            this.apdat_.map_.ResetFloor();
                        }
                        else
                        {
                            // When the cell is not permitted, the dialog text comes from
                            // buildPerInfo_ for the same cell.
                            return base.Push(SubForm.MakeDialog(this.GetBuildImpossibleExplain(this.buildPerInfo_[cursorChip.yi_][cursorChip.xi_])));
                        }
                    }
                    else
                    {
                        // Without a press, soft label 2 leaves build mode for state 0, and soft
                        // label 9 rotates the model.
                        if (this.apdat_.IsPushSoftLabel(2))
                        {
                            this.apdat_.RemovePopupMessages(100);
                            this.ChangeState(0);
                        }
                        else
                        {
                            if (this.apdat_.IsPushSoftLabel(9))
                            {
                                // buildRotate_ records a manual rotation. State 4 reads it to stop
                                // automatic rotation.
                                this.buildRotate_ = true;
                                this.RotateBuildModel();
                            }
                        }
                    }
                }
                else
                {
                    // State 3 removes things from the map, either one chip or a range started on a
                    // chip with flag 128.
                    if (this.state_ == 3)
                    {
                        // While event 251 has not occurred and save_.ints[34] is positive, every
                        // frame in this state starts a catch on one fixed chip and returns before
                        // the cursor moves.
                        if (!this.apdat_.CheckAlreadyEvent(251) && this.apdat_.save_.ints[34] > 0)
                        {
                            this.hammerExplain_ = true;
                            // mapchips_ is indexed [row][column], so this is row 30, column 19.
                            this.StartCatch(this.apdat_.map_.mapchips_[30][19]);
                            return true;
                        }
                        this.MoveCursor();
                        int[] cell = this.apdat_.map_.GetCellLocation(this.apdat_.save_.ints[5], this.apdat_.save_.ints[6]);
                        // buildRoadStartX_ equal to -1 means no range has been started.
                        if (this.buildRoadStartX_ != -1)
                        {
                            // The lane list is rebuilt only when the cursor's cell differs from
                            // buildLaneLastXi_/buildLaneLastYi_ and the model at the range start
                            // has type 3. constructBlinkWait_ is then set to -5.
                            if (this.buildLaneLastXi_ != cell[0] || this.buildLaneLastYi_ != cell[1])
                            {
                                if (this.apdat_.chipModels_[this.destructRoadModel_].type_ == 3)
                                {
                                    this.UpdateDestructLaneList();
                                    this.constructBlinkWait_ = -5;
                                }
                            }
                        }
                        if (this.canvas_.CheckKeyPulse(1048576))
                        {
                            // A second press with a range started commits the removal.
                            if (this.buildRoadStartX_ != -1)
                            {
                                this.apdat_.PlaySe(7);
                                this.BuildBefore();
                                // map_.update_ is held false while the range is written back, then
                                // restored before UpdateLaneChains and ChangeMapChip run once over
                                // the result.
                                this.apdat_.map_.update_ = false;
                                this.ReflectbuildMapLane();
                                this.apdat_.map_.update_ = true;
                                this.apdat_.map_.UpdateLaneChains();
                                this.apdat_.map_.ChangeMapChip();
                                this.ResetOffscreen();
                                // DestructMode is re-entered so the player stays in removal mode
                                // after the commit.
                                this.DestructMode();
                                this.BuildAfter();
                            }
                            else
                            {
                                MapChip cursorChip = this.GetCursorChip();
                                if (cursorChip != null && this.buildPermissions_[cursorChip.yi_][cursorChip.xi_])
                                {
                                    // A chip with flag 128 is not removed directly. Its model id
                                    // and position become the start of a range.
                                    if (cursorChip.Check(128))
                                    {
                                        this.destructRoadModel_ = cursorChip.GetModelId();
                                        this.buildRoadStartX_ = cursorChip.xi_;
                                        this.buildRoadStartY_ = cursorChip.yi_;
                                        if (this.apdat_.chipModels_[this.destructRoadModel_].type_ == 3)
                                        {
                                            this.UpdateDestructLaneList();
                                        }
                                    }
                                    else
                                    {
                                        ChipModel model = cursorChip.GetModel();
                                        MapChip parent = cursorChip.GetParent();
                                        // Removing a chip whose model has flag 32 returns one unit
                                        // to that model's haveNum_.
                                        if (cursorChip.Check(32))
                                        {
                                            int modelId = cursorChip.GetModelId();
                                            this.apdat_.chipModels_[modelId].haveNum_++;
                                        }
                                        // Model id 43 is not destructed here. Its lot area and the
                                        // camera position are saved, and control moves to state 6.
                                        if (model.id_ == 43)
                                        {
                                            this.expandLotChip_ = cursorChip;
                                            // The area's top-left is the parent's bottom-right
                                            // corner minus the size minus one. A parent at (12,9)
                                            // that is 3 wide and 2 tall gives (10,8).
                                            int areaX = parent.xi_ - (parent.GetWidthNum() - 1);
                                            int areaY = parent.yi_ - (parent.GetHeightNum() - 1);
                                            this.expandLotArea_ = new int[] { areaX, areaY, model.sizeWidth_, model.sizeHeight_ };
                                            this.expandLotCam_ = new int[] { this.camX_, this.camY_ };
                                            this.ChangeState(6);
                                        }
                                        else
                                        {
                                            this.apdat_.PlaySe(7);
                                            this.apdat_.map_.Destruct(cursorChip, true);
                                            this.DestructMode();
                                        }
                                    }
                                }
                            }
                            // These refreshes run after every press in state 3, even when the
                            // press removed nothing.
                            this.UpdateAllChair();
                            this.apdat_.map_.ResetFloor();
                        }
                        else
                        {
                            if (this.apdat_.IsPushSoftLabel(2))
                            {
                                this.ResetOffscreen();
                                this.apdat_.RemovePopupMessages(100);
                                this.ChangeState(0);
                            }
                        }
                    }
                    else
                    {
                        // State 2 lays a range of lane or road. The first press fixes the start,
                        // and the second pays for and builds the whole range.
                        if (this.state_ == 2)
                        {
                            this.MoveCursor();
                            int[] cell = this.apdat_.map_.GetCellLocation(this.apdat_.save_.ints[5], this.apdat_.save_.ints[6]);
                            if (this.buildRoadStartX_ != -1)
                            {
                                // Uses the same cell-change test as state 3, but keyed on buildNo_
                                // and buildFrame_ instead of the model at the start chip.
                                if (this.buildLaneLastXi_ != cell[0] || this.buildLaneLastYi_ != cell[1])
                                {
                                    if (this.apdat_.chipModels_[this.buildNo_].type_ == 3)
                                    {
                                        this.UpdateBuildLaneList(this.buildNo_, this.buildFrame_);
                                        this.constructBlinkWait_ = -5;
                                    }
                                }
                            }
                            MapChip cursorChip = this.GetCursorChip();
                            if (this.canvas_.CheckKeyPulse(1048576))
                            {
                                // A first press off the map does nothing. On the map, the start is
                                // stored and the soft labels are refreshed for the new step.
                                if (this.buildRoadStartX_ == -1)
                                {
                                    if (cursorChip != null)
                                    {
                                        this.buildRoadStartX_ = cursorChip.xi_;
                                        this.buildRoadStartY_ = cursorChip.yi_;
                                        this.SetStateSoftLabel();
                                        if (this.apdat_.chipModels_[this.buildNo_].type_ == 3)
                                        {
                                            this.UpdateBuildLaneList(this.buildNo_, this.buildFrame_);
                                        }
                                    }
                                }
                                else
                                {
                                    // GetBuildRoadPrice prices the whole range. As in state 1,
                                    // only a price above the balance is refused.
                                    int price = this.GetBuildRoadPrice();
                                    if (price > this.apdat_.save_.lngs[0])
                                    {
                                        return base.Push(SubForm.MakeDialog("資金が足りません"));
                                    }
                                    this.apdat_.PlaySe(6);
                                    this.apdat_.SubMoney(price, 1);
                                    // The seat total is read before and after the build, so the
                                    // player can be told how many seats the range added.
                                    int seatsBefore = this.apdat_.GetSeatTotal();
                                    this.BuildBefore();
                                    // Same write sequence as the state-3 commit: update_ is held
                                    // false around ReflectbuildMapLane, then chains and chips are
                                    // refreshed once.
                                    this.apdat_.map_.update_ = false;
                                    this.ReflectbuildMapLane();
                                    this.apdat_.map_.update_ = true;
                                    this.apdat_.map_.UpdateLaneChains();
                                    this.apdat_.map_.ChangeMapChip();
                                    this.ResetOffscreen();
                                    this.BuildMode(this.buildNo_, false, null, this.buildFrame_);
                                    this.BuildAfter();
                                    this.UpdateAllChair();
                                    this.apdat_.map_.ResetFloor();
                                    int seatsAfter = this.apdat_.GetSeatTotal();
                                    // A popup appears only when the seat total grew. Going from 12
                                    // to 15 passes 3 into the message template.
                                    if (seatsAfter > seatsBefore)
                                    {
                                        this.apdat_.RemovePopupMessages(100);
                                        this.apdat_.AddPopupMessage(0, MyFormBase.LT("座席が <0>つ増えました!!", (long)(seatsAfter - seatsBefore)), 100, 0, 44, 0);
                                    }
                                }
                            }
                            else
                            {
                                if (this.apdat_.IsPushSoftLabel(2))
                                {
                                    this.ResetOffscreen();
                                    this.apdat_.RemovePopupMessages(100);
                                    this.ChangeState(0);
                                }
                                else
                                {
                                    if (this.apdat_.IsPushSoftLabel(9))
                                    {
                                        this.RotateBuildModel();
                                    }
                                    else
                                    {
                                        // Soft label 16 drops the range start but stays in state
                                        // 2, so a new start can be chosen.
                                        if (this.apdat_.IsPushSoftLabel(16))
                                        {
                                            this.ResetOffscreen();
                                            this.apdat_.RemovePopupMessages(100);
                                            this.buildRoadStartX_ = -1;
                                            this.buildRoadStartY_ = -1;
                                            this.SetStateSoftLabel();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // State 4 moves or turns an existing building. buildNo_ equal to -1
                            // means no building has been picked yet, and
                            // replaceFromX_/replaceFromY_ hold the picked building's chip.
                            if (this.state_ == 4)
                            {
                                this.MoveCursor();
                                // Automatic rotation runs only after a building is picked and only
                                // until the player rotates by hand.
                                if (this.buildNo_ != -1 && !this.buildRotate_)
                                {
                                    bool rotateNeeded = true;
                                    MapChip currentChip = this.GetCursorChip();
                                    // Over the origin chip with the original frame, automatic
                                    // rotation is skipped, so the building can be put back
                                    // unchanged.
                                    if (currentChip != null && this.replaceFromX_ == currentChip.xi_ && this.replaceFromY_ == currentChip.yi_ && currentChip.GetFrame() == this.buildFrame_)
                                    {
                                        rotateNeeded = false;
                                    }
                                    if (rotateNeeded)
                                    {
                                        this.AutoBuildRotate();
                                    }
                                }
                                MapChip selectChip = this.GetCursorChip();
                                if (this.canvas_.CheckKeyPulse(1048576) && selectChip != null)
                                {
                                    if (this.buildNo_ != -1)
                                    {
                                        if (this.buildPermissions_[selectChip.yi_][selectChip.xi_])
                                        {
                                            ChipModel model = this.apdat_.chipModels_[this.buildNo_];
                                            MapChip fromChip = this.apdat_.map_.mapchips_[this.replaceFromY_][this.replaceFromX_];
                                            Building building = fromChip.GetBuilding();
                                            // Dropping on the origin chip either cancels the move
                                            // (same frame) or turns the building in place. Neither
                                            // costs money.
                                            if (selectChip.xi_ == this.replaceFromX_ && selectChip.yi_ == this.replaceFromY_)
                                            {
                                                if (selectChip.GetFrame() == this.buildFrame_)
                                                {
                                                    this.ReplaceMode(null);
                                                }
                                                else
                                                {
                                                    // The turn keeps kitchenComfortable_. It also keeps
                                                    // the worker's characterIndex_, but only for a model
                                                    // of type 4 that has a human.
                                                    int comfortable = building.kitchenComfortable_;
                                                    int characterIndex = -1;
                                                    if (building.human_ != null && building.model_.type_ == 4)
                                                    {
                                                        characterIndex = building.human_.characterIndex_;
                                                    }
                                                    // destructDust_ is false only for this Destruct call
                                                    // and is restored right after.
                                                    this.apdat_.map_.destructDust_ = false;
                                                    this.apdat_.map_.Destruct(selectChip, true);
                                                    this.apdat_.map_.destructDust_ = true;
                                                    {
                                                        // The loop bounds call GetHeightNum and GetWidthNum
                                                        // with the new frame on every pass. fromChip is
                                                        // reused as the loop's chip variable.
                                                        int row = 0;
                                                        while (row < model.GetHeightNum(this.buildFrame_))
                                                        {
                                                            {
                                                                int col = 0;
                                                                while (col < model.GetWidthNum(this.buildFrame_))
                                                                {
                                                                    int xi = selectChip.xi_ - col;
                                                                    int yi = selectChip.yi_ - row;
                                                                    fromChip = this.apdat_.map_.mapchips_[yi][xi];
                                                                    if (fromChip.Check(4) || fromChip.GetModelType() == 1)
                                                                    {
                                                                        if (!fromChip.CheckEqualUnderStack(fromChip.GetModelId()))
                                                                        {
                                                                            fromChip.InsertUnderStack(fromChip.GetModelId(), fromChip.GetFrame(), 0);
                                                                        }
                                                                    }
                                                                    col++;
                                                                }
                                                            }
                                                            row++;
                                                        }
                                                    }
                                                    fromChip = this.apdat_.map_.Build(model.id_, selectChip.xi_, selectChip.yi_, true, this.buildFrame_);
                                                    building = fromChip.GetBuilding();
                                                    // A fresh worker is created from the saved character
                                                    // index. Any human the new building already has is
                                                    // removed first.
                                                    if (characterIndex != -1)
                                                    {
                                                        if (building.human_ != null)
                                                        {
                                                            this.apdat_.RemoveHuman(building.human_);
                                                        }
                                                        building.human_ = null;
                                                        Human worker = this.apdat_.CreateHuman(0, characterIndex);
                                                        // The worker's visit node is the first element
                                                        // returned by GetNode(1, 0) on the new building.
                                                        int[] node = building.GetNode(1, 0);
                                                        worker.workshop_ = building;
                                                        worker.visit_ = building;
                                                        worker.SetVisitNode(node[0]);
                                                        worker.h_ = building.model_.height_;
                                                        worker.workType_ = 0;
                                                        worker.ChangeState(2);
                                                        building.human_ = worker;
                                                        // When save_.ints[26] is 2 or 3, the worker gets
                                                        // flag bit 2 and ends in state 1 instead of the
                                                        // state 2 set just above.
                                                        if (this.apdat_.save_.ints[26] == 3 || this.apdat_.save_.ints[26] == 2)
                                                        {
                                                            worker.flag_ |= 2;
                                                            worker.ChangeState(1);
                                                        }
                                                    }
                                                    building.kitchenComfortable_ = comfortable;
                                                    this.ReplaceMode(null);
                                                }
                                            }
                                            else
                                            {
                                                // Moving to another chip carries over only
                                                // kitchenComfortable_ and chairLevel_ from the old
                                                // building.
                                                int comfortable = building.kitchenComfortable_;
                                                int chairLevel = building.chairLevel_;
                                                this.apdat_.map_.Destruct(fromChip, true);
                                                this.apdat_.PlaySe(6);
                                                // A flat 5000 is charged here. The balance was
                                                // checked against 5000 when the building was picked.
                                                this.apdat_.SubMoney(5000, 1);
                                                this.BuildBefore();
                                                {
                                                    int row = 0;
                                                    while (row < model.GetHeightNum(this.buildFrame_))
                                                    {
                                                        {
                                                            int col = 0;
                                                            while (col < model.GetWidthNum(this.buildFrame_))
                                                            {
                                                                int xi = selectChip.xi_ - col;
                                                                int yi = selectChip.yi_ - row;
                                                                fromChip = this.apdat_.map_.mapchips_[yi][xi];
                                                                if (fromChip.Check(4) || fromChip.GetModelType() == 1)
                                                                {
                                                                    if (!fromChip.CheckEqualUnderStack(fromChip.GetModelId()))
                                                                    {
                                                                        fromChip.InsertUnderStack(fromChip.GetModelId(), fromChip.GetFrame(), 0);
                                                                    }
                                                                }
                                                                col++;
                                                            }
                                                        }
                                                        row++;
                                                    }
                                                }
                                                // Unlike the in-place turn, the moved building is
                                                // built with false and gets no worker from this
                                                // code.
                                                fromChip = this.apdat_.map_.Build(model.id_, selectChip.xi_, selectChip.yi_, false, this.buildFrame_);
                                                building = fromChip.GetBuilding();
                                                building.kitchenComfortable_ = comfortable;
                                                building.chairLevel_ = chairLevel;
                                                this.ReplaceMode(null);
                                                this.buildEffectWait_ = 40;
                                                this.BuildAfter();
                                                this.apdat_.map_.ResetFloor();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Picking a building needs a permitted cell and a balance
                                        // of at least 5000.
                                        if (this.buildPermissions_[selectChip.yi_][selectChip.xi_])
                                        {
                                            if (5000L > this.apdat_.save_.lngs[0])
                                            {
                                                return base.Push(SubForm.MakeDialog("資金が足りません"));
                                            }
                                            this.ReplaceMode(selectChip);
                                        }
                                    }
                                }
                                else
                                {
                                    if (this.apdat_.IsPushSoftLabel(2))
                                    {
                                        this.apdat_.RemovePopupMessages(100);
                                        this.ChangeState(0);
                                    }
                                    else
                                    {
                                        if (this.apdat_.IsPushSoftLabel(9))
                                        {
                                            this.buildRotate_ = true;
                                            this.RotateBuildModel();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Advances buildFrame_ to the next entry of the model's rotate_ table, wrapping at the
        /// end, then recomputes build permissions.
        /// </summary>
        private void RotateBuildModel()
        {
            ChipModel model = this.apdat_.chipModels_[this.buildNo_];
            {
                int index = 0;
                while (index < model.rotate_.Length)
                {
                    // Column 1 of each rotate_ row holds a frame. If no row matches the current
                    // frame, the frame is left unchanged.
                    if (model.rotate_[index][1] == this.buildFrame_)
                    {
                        // With four rows holding frames 0 to 3 and the current frame 3, the match
                        // at index 3 wraps to (3+1)%4 = 0, giving frame 0.
                        this.buildFrame_ = model.rotate_[(index + 1) % model.rotate_.Length][1];
                        break;
                    }
                    index++;
                }
            }
            // In state 4 with a building picked, permissions are computed relative to the origin
            // chip. Every other case uses the overload without a chip.
            if (this.state_ == 4 && this.buildNo_ != -1)
            {
                this.UpdateBuildPermissions(this.apdat_.map_.mapchips_[this.replaceFromY_][this.replaceFromX_]);
            }
            else
            {
                this.UpdateBuildPermissions();
            }
            // Resets constructBlinkWait_ so the blink starts over for the new orientation.
            this.constructBlinkWait_ = 0;
        }
        /// <summary>
        /// Draws the bar background, calendar, clock, season icon and balance, and stores the drawn
        /// values in offYear_, offMonth_, offMinute_, offSeason_ and offMoney_.
        /// </summary>
        public void DrawTopBar(Graphics g)
        {
            int time = this.apdat_.GetTime();
            // The time is divided by 60 twice for hours, so it is treated as seconds. /60 gives
            // minutes, which are then rounded down to a multiple of 30. For example, 45000 gives
            // 750.
            int roundedMinute = time / 60 / 30 * 30;
            this.apdat_.resGame_.DrawSeb(g, 0f, 0f, 1, 0);
            int barLeft = 139;
            // The stretchable part of the bar runs from x 139 to the game width.
            int barWidth = this.view_.GetGameWidth() - barLeft;
            this.apdat_.resGame_.DrawSeb(g, barLeft, 0f, 1, 1);
            // The right cap sits 3 pixels before the end, and the repeated middle fills the 6
            // pixels less than the bar width between the two caps.
            this.apdat_.resGame_.DrawSeb(g, barLeft + barWidth - 3, 0f, 1, 2);
            this.apdat_.DrawSebRepeat(g, barLeft + 3, 0, this.apdat_.resGame_.seb[1], 3, barWidth - 6, -1);
            // offsetX is never changed in this method, so it only shifts nothing.
            int offsetX = 0;
            if (Language.IsJapaneseStyleCalendar())
            {
                this.apdat_.resGame_.DrawSeb(g, 47f, 6f, 0, 0);
                this.apdat_.DrawNumImage(g, 37, this.apdat_.save_.ints[1] + 1, 45, 6, 0, 4);
            }
            else
            {
                // Outside the Japanese-style calendar, the year number is drawn 4 pixels further
                // right once the displayed value ints[1]+1 reaches 100.
                if (this.apdat_.save_.ints[1] + 1 < 100)
                {
                    this.apdat_.resGame_.DrawSeb(g, 26f, 6f, 0, 0);
                    this.apdat_.DrawNumImage(g, 37, this.apdat_.save_.ints[1] + 1, offsetX + 60, 6, 0, 4);
                }
                else
                {
                    this.apdat_.resGame_.DrawSeb(g, 24f, 6f, 0, 0);
                    this.apdat_.DrawNumImage(g, 37, this.apdat_.save_.ints[1] + 1, offsetX + 60 + 4, 6, 0, 4);
                }
            }
            this.offYear_ = this.apdat_.save_.ints[1];
            if (Language.IsJapaneseStyleCalendar())
            {
                this.apdat_.resGame_.DrawSeb(g, 83f, 6f, 0, 1);
                this.apdat_.DrawNumImage(g, 37, this.apdat_.save_.ints[2] + 1, 81, 6, 0, 4);
            }
            else
            {
                this.apdat_.resGame_.DrawSeb(g, offsetX + 65, 6f, 0, 1);
                this.apdat_.DrawNumImage(g, 37, this.apdat_.save_.ints[2] + 1, offsetX + 98, 7, 0, 4);
            }
            this.offMonth_ = this.apdat_.save_.ints[2];
            int ampm = 1;
            // 43200 seconds is twelve hours, so earlier times pick frame 0 and later ones frame 1
            // of the indicator.
            if (time < 43200)
            {
                ampm = 0;
            }
            this.apdat_.resGame_.DrawSeb(g, 99f, 4f, 12, ampm);
            // The hour is taken modulo 12. For 750 minutes, the hour is 12 % 12 = 0 and the minute
            // is 30.
            int hour = roundedMinute / 60 % 12;
            int minute = roundedMinute % 60;
            // Because of the rounding, the minute is always 0 or 30, so the "0" prefix appears
            // only for 0.
            string minutePrefix = string.Empty;
            if (minute < 10)
            {
                minutePrefix = "0";
            }
            this.apdat_.DrawNumImage(g, 38, string.Empty, hour, string.Empty, 116, 10, 0, 4);
            this.apdat_.DrawNumImage(g, 38, minutePrefix, minute, string.Empty, 137, 10, 0, 4);
            this.apdat_.resCom_.DrawSeb(g, 117f, 10f, 38, 10);
            this.offMinute_ = roundedMinute;
            // seasonFrame_ equal to int.MaxValue means no season transition is running, so a still
            // icon is drawn. Timezone 2 replaces the season icon with icon 4.
            if (this.seasonFrame_ == int.MaxValue)
            {
                int season = this.apdat_.GetSeason(this.apdat_.save_.ints[2]);
                if (this.apdat_.GetTimezone() == 2)
                {
                    season = 4;
                }
                this.apdat_.resGame_.DrawSeb(g, 0f, 0f, 11, season);
                this.offSeason_ = season;
            }
            else
            {
                bool night = this.apdat_.GetTimezone() == 2;
                // updateOffscreenTopBar_tmp is reused as the two-slot buffer, so no array is
                // allocated per call.
                int[] seasons = this.updateOffscreenTopBar_tmp;
                // seasons[0] is drawn 24 pixels above seasons[1]. At night, icon 4 is the upper
                // one and the month's season icon the lower. By day the order is reversed.
                if (night)
                {
                    seasons[0] = 4;
                    seasons[1] = this.apdat_.GetSeason(this.apdat_.save_.ints[2]);
                }
                else
                {
                    seasons[0] = this.apdat_.GetSeason(this.apdat_.save_.ints[2]);
                    seasons[1] = 4;
                }
                // The clip keeps both sliding icons inside the 24×21 icon box. The icons are drawn
                // 24 pixels apart, so only the overlap inside the box shows.
                g.SetClip(1f, 1f, 24f, 21f);
                // seasonFrame_ is incremented before it is used, so the first frame drawn is one
                // past the stored value.
                this.seasonFrame_++;
                int slide = Graph.Easing(0, 24, 15, this.seasonFrame_, 50);
                this.apdat_.resGame_.DrawSeb(g, 0f, slide - 24, 11, seasons[0]);
                this.apdat_.resGame_.DrawSeb(g, 0f, slide, 11, seasons[1]);
                // At 15 the transition ends and the next call draws the still icon again.
                if (this.seasonFrame_ >= 15)
                {
                    this.seasonFrame_ = int.MaxValue;
                }
                g.ClearClip();
                // During the transition, offSeason_ is set to -1 instead of a season index.
                this.offSeason_ = -1;
            }
            // A negative balance is drawn in red, and zero or above in black.
            if (this.apdat_.save_.lngs[0] >= 0L)
            {
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
            }
            else
            {
                g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
            }
            // The balance is formatted by YEN and drawn bold 9 pixels in from the game width, with
            // white as the extra color argument.
            g.DrawStringBold(MyFormBase.YEN(this.apdat_.save_.lngs[0]), this.view_.GetGameWidth() - 9, 6f, Graphics.GetColorOfRGB(255, 255, 255), 4);
            this.offMoney_ = this.apdat_.save_.lngs[0];
        }
    }
}
