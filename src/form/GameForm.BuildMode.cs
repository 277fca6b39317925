/*
 * Implements the build side of the game screen: it queues map-chip sprites into draw layers, moves
 * the cursor by keys, touch edge-scroll or decaying touch inertia, and runs a small command script
 * queue. It also fills the per-cell permission grids for build, destruct and replace modes from
 * GetBuildPossible's result codes, plans road rectangles and prices, starts catches, and steps
 * sushi around looping lane chains. The cursor lives in apdat_.save_.ints[5] and [6], and most
 * methods read it from there. BuildMode must set buildNo_ and buildFrame_ before
 * UpdateBuildPermissions runs, because GetBuildPossible reads buildFrame_ while checking each
 * cell.
 */
namespace form
{
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// Queues every drawable sprite of one frame of a sprite set into the layer lists at the
        /// chip's depth. It returns early on a null chip or an empty frame. The hierarchy index
        /// depends on which resource is passed: 3 for the game resource, 6 for the lane resource, 5
        /// for the first chip resource and 4 for any other.
        /// </summary>
        public void DrawLayout(game.MapChip mc, kairo.unity.ui.ResourceManager res, int zlistBits, int x, int y, int seb, int frame, int flag, int depthOffset, int alpha, int id)
        {
            if (mc == null)
            {
                return;
            }

            int[][] sprites = res.seb[seb].GetSprites(frame);
            if (sprites.Length <= 0)
            {
                return;
            }

            int nHierarchyZIndicesIndex = 4;
            if (res == apdat_.resGame_)
            {
                nHierarchyZIndicesIndex = 3;
            }
            else if (res == apdat_.resLane_)
            {
                nHierarchyZIndicesIndex = 6;
            }
            else if (res == apdat_.resChip_[0])
            {
                nHierarchyZIndicesIndex = 5;
            }

            int spriteDepth = mc.GetDepth() + depthOffset;
            for (int i = 0; i < sprites.Length; i++)
            {
                // A sprite whose second element is -9 is never drawn. It re-bases the depth of the
                // sprites after it, using its own element 7. For sprites [A, marker, B], A is
                // drawn at mc.GetDepth() + depthOffset and B at mc.GetDepth(marker[7]) +
                // depthOffset.
                if (sprites[i][1] == -9)
                {
                    spriteDepth = mc.GetDepth(res.seb[seb].GetSprite(frame, i)[7]) + depthOffset;
                }
                else
                {
                    InsertGameObjectLayer(zlistBits, nHierarchyZIndicesIndex, id, spriteDepth, seb, frame, x, y, flag, i, alpha);
                }
            }
        }

        public bool MoveCursor()
        {
            // Same as MoveCursor(true), with the keys read.
            return MoveCursor(true);
        }

        /// <summary>
        /// Returns true when the saved cursor position changed, or when a touch-inertia step ran.
        /// The step size grows both with diffKeyTime_ and with how many frames in a row the cursor
        /// has been moving.
        /// </summary>
        public bool MoveCursor(bool key)
        {
            // The acceleration stays between 1 and 2. For example, diffKeyTime_ 75 gives 1.5.
            cursorAccel_ = main.AppData.Clamp((float)diffKeyTime_ / 50f, 1f, 2f);
            int dx = 0;
            int dy = 0;
            int straightStep;
            int diagStep;
            // The tier limits shrink as acceleration rises. At 1.5 the first tier lasts up to
            // press count 2 (3/1.5) and the second up to 13 (20/1.5 = 13.3, truncated). The first
            // tier then gives straight 4 (4.5 truncated) and diagonal 6. In the third tier the
            // straight step is larger than the diagonal step.
            if (cursorPressCnt_ <= (int)(3f / cursorAccel_))
            {
                straightStep = (int)(3f * cursorAccel_);
                diagStep = (int)(4f * cursorAccel_);
            }
            else if (cursorPressCnt_ <= (int)(20f / cursorAccel_))
            {
                straightStep = (int)(6f * cursorAccel_);
                diagStep = (int)(8f * cursorAccel_);
            }
            else
            {
                straightStep = (int)(12f * cursorAccel_);
                diagStep = (int)(10f * cursorAccel_);
            }

            // With key false, every key flag stays off, so only touch edge-scroll or inertia can
            // move anything.
            bool moveUp = key && canvas_.CheckKeyState(131072);
            bool moveDown = key && canvas_.CheckKeyState(524288);
            bool moveLeft = key && canvas_.CheckKeyState(65536);
            bool moveRight = key && canvas_.CheckKeyState(262144);
            bool edgeScroll = false;
            // Edge scrolling is tried only when no key is held, the state is 1 to 4, touch 17 is
            // active, no track build is in progress and touchBuildDrag_ is set.
            if (!moveUp && !moveDown && !moveLeft && !moveRight && (state_ == 1 || state_ == 2 || state_ == 3 || state_ == 4) && view_.CheckFirstTouch(17) && !isBuildTrack_ && touchBuildDrag_)
            {
                int lastTouchX = view_.lastTouchX;
                int lastTouchY = view_.lastTouchY;
                int viewW = VIEW_W;
                int viewH = VIEW_H - 22;
                // The edge bands are the top 48 pixels, below VIEW_H - 22 at the bottom, and
                // 24 wide at the left and right. A corner sets two flags and scrolls
                // diagonally.
                if (lastTouchY < 48)
                {
                    moveUp = true;
                }

                if (lastTouchX > 0 + viewW - 24)
                {
                    moveRight = true;
                }

                if (lastTouchY > VIEW_Y + viewH - 24)
                {
                    moveDown = true;
                }

                if (lastTouchX < 24)
                {
                    moveLeft = true;
                }

                // Records that touch, not keys, set the direction. The move branch below then
                // clamps the cursor and camera directly instead of calling SetCursor.
                edgeScroll = (moveUp || moveRight || moveDown || moveLeft);
            }

            // Diagonals move diagStep across and half of it vertically, a 2:1 slope. Division
            // truncates toward zero, so diagStep 5 gives -2, not -3. When opposite flags are both set,
            // up beats down and right beats left, by the order of these tests.
            if (moveRight && moveUp)
            {
                dx = diagStep / 1;
                dy = -diagStep / 2;
            }
            else if (moveRight && moveDown)
            {
                dx = diagStep / 1;
                dy = diagStep / 2;
            }
            else if (moveLeft && moveUp)
            {
                dx = -diagStep / 1;
                dy = -diagStep / 2;
            }
            else if (moveLeft && moveDown)
            {
                dx = -diagStep / 1;
                dy = diagStep / 2;
            }
            else if (moveUp)
            {
                dy = -straightStep;
            }
            else if (moveDown)
            {
                dy = straightStep;
            }
            else if (moveRight)
            {
                dx = straightStep;
            }
            else if (moveLeft)
            {
                dx = -straightStep;
            }

            // The position before any change, compared at the end to build the result.
            int oldCursorX = apdat_.save_.ints[5];
            int oldCursorY = apdat_.save_.ints[6];
            // With no key or edge input, the press count restarts so the next press begins in the
            // slowest tier. Any remaining touch speed then drives inertia.
            if (dx == 0 && dy == 0)
            {
                cursorPressCnt_ = 0;
                if (touchCameraSpeed_.GetX() != 0f || touchCameraSpeed_.GetZ() != 0f)
                {
                    // Adds the speed into a fractional accumulator, then divides the speed by 1.75
                    // and snaps any axis below 0.5 to zero. Speed 3 on X decays 3, 1.71, 0.98,
                    // 0.56, then 0.32 is snapped to 0.
                    touchCameraDecimal_.Add(touchCameraSpeed_);
                    touchCameraSpeed_.Set(touchCameraSpeed_.GetX() / 1.75f, touchCameraSpeed_.GetY() / 1.75f, touchCameraSpeed_.GetZ() / 1.75f);
                    if (java.lang.JMath.Abs(touchCameraSpeed_.GetX()) < 0.5f)
                    {
                        touchCameraSpeed_.SetX(0f);
                    }

                    if (java.lang.JMath.Abs(touchCameraSpeed_.GetZ()) < 0.5f)
                    {
                        touchCameraSpeed_.SetZ(0f);
                    }

                    // Only the whole part of the accumulator moves the view. It is subtracted
                    // back, so the fraction carries into the next frame. The Z axis of the speed
                    // vector drives screen y.
                    dx = (int)touchCameraDecimal_.GetX();
                    dy = (int)touchCameraDecimal_.GetZ();
                    touchCameraDecimal_.Add(-dx, 0f, -dy);
                    // States 1 to 4 move the cursor, and the other states pan the camera.
                    if (state_ == 1 || state_ == 2 || state_ == 3 || state_ == 4)
                    {
                        SetCursor(apdat_.save_.ints[5] + dx, apdat_.save_.ints[6] + dy);
                    }
                    else
                    {
                        SetCameraPosition(camX_ + dx, camY_ + dy);
                    }

                    // When inertia has stopped, cursorHideWait_ is reset to 40. In states 0 and 5,
                    // while gliding, it is set to 0.
                    if (touchCameraSpeed_.GetX() == 0f && touchCameraSpeed_.GetZ() == 0f)
                    {
                        cursorHideWait_ = 40;
                    }
                    else if (state_ == 0 || state_ == 5)
                    {
                        cursorHideWait_ = 0;
                    }

                    // This early return skips the position comparison and the cursorHideWait_
                    // countdown at the end.
                    return true;
                }
            }
            else
            {
                // Counts consecutive moving frames, which chooses the step tier on the next call.
                cursorPressCnt_++;
                // Edge scroll moves the cursor and the camera by the same delta. The cursor stays
                // within the map view minus 6 pixels, and the camera keeps the game view inside
                // the map view.
                if (edgeScroll)
                {
                    game.Map map = apdat_.map_;
                    int viewRight = map.viewX_ + map.viewW_;
                    int viewBottom = map.viewY_ + map.viewH_;
                    apdat_.save_.ints[5] = main.AppData.Clamp(apdat_.save_.ints[5] + dx, map.viewX_, viewRight - 6);
                    apdat_.save_.ints[6] = main.AppData.Clamp(apdat_.save_.ints[6] + dy, map.viewY_, viewBottom - 6);
                    camX_ = main.AppData.Clamp(camX_ + dx, map.viewX_, viewRight - GetGameWidth());
                    // The minimum is applied before the maximum. If the map view is shorter than
                    // the game height, the maximum wins and camY_ ends at viewBottom -
                    // GetGameHeight(), even above viewY_.
                    camY_ = main.AppData.ClampMin(camY_ + dy, map.viewY_);
                    camY_ = main.AppData.ClampMax(camY_, viewBottom - GetGameHeight());
                }
                else
                {
                    // When touchCursorRevision_ is set, the cursor is first re-centred on the
                    // camera, then the flag is cleared, so the key step starts from the centre of
                    // the screen.
                    if (touchCursorRevision_)
                    {
                        apdat_.save_.ints[5] = camX_ + GetGameWidth() / 2;
                        apdat_.save_.ints[6] = camY_ + GetGameHeight() / 2;
                        touchCursorRevision_ = false;
                    }

                    SetCursor(apdat_.save_.ints[5] + dx, apdat_.save_.ints[6] + dy);
                }

                // Any key or edge movement cancels leftover touch inertia.
                touchCameraSpeed_.Set(0f, 0f, 0f);
            }

            // A change keeps the cursor shown for 40 more calls. Otherwise the wait counts down by
            // one per call and never goes below 0.
            bool result = oldCursorX != apdat_.save_.ints[5] || (oldCursorY != apdat_.save_.ints[6]);
            if (result)
            {
                cursorHideWait_ = 40;
            }
            else
            {
                cursorHideWait_ = main.AppData.ClampMin(cursorHideWait_ - 1, 0);
            }

            return result;
        }

        /// <summary>
        /// Returns the head command array itself, not a copy, or null when the queue is empty.
        /// </summary>
        public int[] GetFirstScript()
        {
            if (script_.elementCount == 0)
            {
                return null;
            }

            return (int[])script_.elementData[0];
        }

        public void ClearScript()
        {
            script_.RemoveAllElements();
        }

        /// <summary>
        /// Each command is an int array whose first element is the code: 0 for event, 1 for wait, 2
        /// for scene, 3 for special.
        /// </summary>
        public void AddCommandWait(int wait)
        {
            script_.AddElement(new int[2] { 1, wait });
        }

        public void AddCommandEvent(int evtId)
        {
            script_.AddElement(new int[2] { 0, evtId });
        }

        public void AddCommandScene(int on)
        {
            script_.AddElement(new int[2] { 2, on });
        }

        /// <summary>
        /// A null argument list is treated as empty. The arguments are copied after code 3, so {7,
        /// 8} is stored as {3, 7, 8}.
        /// </summary>
        public void AddCommandSpecial(int[] arg)
        {
            if (arg == null)
            {
                arg = new int[0];
            }

            int[] command = new int[arg.Length + 1];
            command[0] = 3;
            if (arg.Length > 0)
            {
                java.lang.JSystem.Arraycopy(arg, 0, command, 1, arg.Length);
            }

            script_.AddElement(command);
        }

        /// <summary>
        /// Consumes commands from the head of the queue. Scene commands are applied in a row, and a
        /// wait, an event or a special ends the call. For the queue [scene 1, wait 30, event 5],
        /// one call sets sceneMode_ to true, pushes a 30 wait and leaves [event 5].
        /// </summary>
        public void Script()
        {
            while (script_.elementCount > 0)
            {
                int[] firstScript = GetFirstScript();
                int command = firstScript[0];
                if (command == 1)
                {
                    Push(SubForm.MakeWait(firstScript[1]));
                    script_.RemoveElementAt(0);
                    break;
                }

                if (command == 0)
                {
                    // The event runs with save_.strs[0] as its string argument.
                    apdat_.ExecEvent(firstScript[1], apdat_.save_.strs[0], null);
                    script_.RemoveElementAt(0);
                    break;
                }

                if (command == 2)
                {
                    // Only an argument of exactly 1 turns scene mode on. Any other value turns it
                    // off.
                    sceneMode_ = (firstScript[1] == 1);
                    script_.RemoveElementAt(0);
                    continue;
                }

                if (command != 3)
                {
                    break;
                }

                script_.RemoveElementAt(0);
                break;
            }
        }

        /// <summary>
        /// Returns the chip at the height-corrected cursor cell, or null when that cell is outside
        /// the data range. The chip grid is indexed [y][x].
        /// </summary>
        private game.MapChip GetCursorChip()
        {
            int[] curCellLocation = GetCurCellLocation();
            if (!apdat_.map_.CheckDataRange(curCellLocation[0], curCellLocation[1]))
            {
                return null;
            }

            return apdat_.map_.mapchips_[curCellLocation[1]][curCellLocation[0]];
        }

        /// <summary>
        /// Converts the cursor to a cell, then tries each offset in getCurCellLocation_check. For
        /// each neighbour inside the lot, the cell is computed again with that neighbour's height
        /// added to cursor y. The first probe that lands in a different cell replaces the result.
        /// </summary>
        private int[] GetCurCellLocation()
        {
            int cursorX = apdat_.save_.ints[5];
            int cursorY = apdat_.save_.ints[6];
            int[] cellLocation = apdat_.map_.GetCellLocation(cursorX, cursorY);
            int cellX = cellLocation[0];
            int cellY = cellLocation[1];
            for (int i = 0; i < getCurCellLocation_check.Length; i++)
            {
                int nx = cellX + getCurCellLocation_check[i][0];
                int ny = cellY + getCurCellLocation_check[i][1];
                if (!apdat_.map_.CheckLot(nx, ny))
                {
                    continue;
                }

                cellLocation = apdat_.map_.GetCellLocation(cursorX, cursorY + apdat_.map_.mapchips_[ny][nx].GetHeight());
                if (cellLocation[0] != cellX || cellLocation[1] != cellY)
                {
                    cellX = cellLocation[0];
                    cellY = cellLocation[1];
                    break;
                }
            }

            getCurCellLocation_tmp[0] = cellX;
            getCurCellLocation_tmp[1] = cellY;
            // Returns a shared buffer that the next call overwrites, so a caller that keeps the
            // location must copy it.
            return getCurCellLocation_tmp;
        }

        public bool BuildMode(int no)
        {
            return BuildMode(no, false);
        }

        public bool BuildMode(int no, bool init)
        {
            return BuildMode(no, init, null);
        }

        public bool BuildMode(int no, bool init, game.MapChip replace)
        {
            // The model's own frame_ becomes the build frame.
            return BuildMode(no, init, null, apdat_.chipModels_[no].frame_);
        }

        /// <summary>
        /// Enters placement for model no and always returns true. A negative frame is clamped to 0,
        /// the road start is cleared, and init resets the rotation.
        /// </summary>
        public bool BuildMode(int no, bool init, game.MapChip replace, int frame)
        {
            data.ChipModel chipModel = apdat_.chipModels_[no];
            buildNo_ = no;
            buildFrame_ = main.AppData.ClampMin(frame, 0);
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            if (init)
            {
                buildRotate_ = false;
            }

            // Models with flag bit 128 use state 2, and all others use state 1.
            if (kairo.unity.util.BitUtil.Check(chipModel.flag_, 128))
            {
                ChangeState(2);
            }
            else
            {
                ChangeState(1);
            }

            // Must run after buildNo_ and buildFrame_ are set, because the grids are computed from
            // both.
            UpdateBuildPermissions(replace);
            constructBlinkWait_ = 0;
            focus_ = null;
            focusSushi_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            return true;
        }

        public void UpdateBuildPermissions()
        {
            UpdateBuildPermissions(null);
        }

        /// <summary>
        /// Recomputes both grids for buildNo_. Arrays are reallocated only when the map size
        /// changed, and all grids are indexed [y][x].
        /// </summary>
        public void UpdateBuildPermissions(game.MapChip replace)
        {
            game.Map map = apdat_.map_;
            int widthNum = map.GetWidthNum();
            int heightNum = map.GetHeightNum();
            if (buildPermissions_ == null || buildPermissions_.Length != heightNum || buildPermissions_[0].Length != widthNum)
            {
                buildPermissions_ = java.util.JTool.MakeArray<bool[][]>(heightNum, widthNum);
            }

            if (buildPerInfo_ == null || buildPerInfo_.Length != heightNum || buildPerInfo_[0].Length != widthNum)
            {
                buildPerInfo_ = java.util.JTool.MakeArray<int[][]>(heightNum, widthNum);
            }

            for (int i = 0; i < buildPermissions_.Length; i++)
            {
                for (int j = 0; j < buildPermissions_[i].Length; j++)
                {
                    // buildPerInfo_ keeps the result code for each cell, so a caller can explain a
                    // refusal. A cell is permitted only when the code is 0.
                    buildPerInfo_[i][j] = GetBuildPossible(buildNo_, j, i, replace);
                    buildPermissions_[i][j] = (buildPerInfo_[i][j] == 0);
                }
            }

            if (buildAreaPermissions_ == null || buildAreaPermissions_.Length != heightNum || buildAreaPermissions_[0].Length != widthNum)
            {
                buildAreaPermissions_ = java.util.JTool.MakeArray<bool[][]>(heightNum, widthNum);
            }

            for (int k = 0; k < buildAreaPermissions_.Length; k++)
            {
                for (int l = 0; l < buildAreaPermissions_[k].Length; l++)
                {
                    // The area grid checks only the single cell itself (once = true), not the
                    // whole footprint anchored there.
                    buildAreaPermissions_[k][l] = (GetBuildPossible(buildNo_, l, k, replace, true) == 0);
                }
            }
        }

        /// <summary>
        /// Enters destruct state 3. A cell is permitted when it holds a chip whose CheckDestruction
        /// is true. buildPerInfo_ is only resized here, not filled, and the area grid mirrors the
        /// permission grid.
        /// </summary>
        public bool DestructMode()
        {
            ChangeState(3);
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            game.Map map = apdat_.map_;
            int widthNum = map.GetWidthNum();
            int heightNum = map.GetHeightNum();
            if (buildPermissions_ == null || buildPermissions_.Length != heightNum || buildPermissions_[0].Length != widthNum)
            {
                buildPermissions_ = java.util.JTool.MakeArray<bool[][]>(heightNum, widthNum);
            }

            if (buildPerInfo_ == null || buildPerInfo_.Length != heightNum || buildPerInfo_[0].Length != widthNum)
            {
                buildPerInfo_ = java.util.JTool.MakeArray<int[][]>(heightNum, widthNum);
            }

            for (int i = 0; i < buildPermissions_.Length; i++)
            {
                for (int j = 0; j < buildPermissions_[i].Length; j++)
                {
                    buildPermissions_[i][j] = false;
                    game.MapChip mapChip = map.mapchips_[i][j];
                    if (mapChip != null)
                    {
                        buildPermissions_[i][j] = mapChip.CheckDestruction();
                    }
                }
            }

            if (buildAreaPermissions_ == null || buildAreaPermissions_.Length != heightNum || buildAreaPermissions_[0].Length != widthNum)
            {
                buildAreaPermissions_ = java.util.JTool.MakeArray<bool[][]>(heightNum, widthNum);
            }

            for (int k = 0; k < buildAreaPermissions_.Length; k++)
            {
                for (int l = 0; l < buildAreaPermissions_[k].Length; l++)
                {
                    buildAreaPermissions_[k][l] = buildPermissions_[k][l];
                }
            }

            focus_ = null;
            focusSushi_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            return true;
        }

        /// <summary>
        /// With no source, it marks the cells a player may pick up. With a source, it enters build
        /// placement for that chip's model and frame. Either way the state ends at 4 and always
        /// returns true.
        /// </summary>
        public bool ReplaceMode(game.MapChip from)
        {
            game.Map map = apdat_.map_;
            int widthNum = map.GetWidthNum();
            int heightNum = map.GetHeightNum();
            if (buildPermissions_ == null || buildPermissions_.Length != heightNum || buildPermissions_[0].Length != widthNum)
            {
                buildPermissions_ = java.util.JTool.MakeArray<bool[][]>(heightNum, widthNum);
            }

            if (buildPerInfo_ == null || buildPerInfo_.Length != heightNum || buildPerInfo_[0].Length != widthNum)
            {
                buildPerInfo_ = java.util.JTool.MakeArray<int[][]>(heightNum, widthNum);
            }

            if (from == null)
            {
                for (int i = 0; i < buildPermissions_.Length; i++)
                {
                    for (int j = 0; j < buildPermissions_[i].Length; j++)
                    {
                        buildPermissions_[i][j] = false;
                        game.MapChip mapChip = map.mapchips_[i][j];
                        // Model 27 cannot be picked up while trialRecipe_ is set.
                        if (mapChip == null || (mapChip.GetModelId() == 27 && apdat_.trialRecipe_ != null))
                        {
                            continue;
                        }

                        // Only chips with flag 2048 and a model type other than 1 or 3 are
                        // offered.
                        if (mapChip.Check(2048) && mapChip.GetModelType() != 1 && mapChip.GetModelType() != 3)
                        {
                            buildPermissions_[i][j] = true;
                        }
                    }
                }

                if (buildAreaPermissions_ == null || buildAreaPermissions_.Length != heightNum || buildAreaPermissions_[0].Length != widthNum)
                {
                    buildAreaPermissions_ = java.util.JTool.MakeArray<bool[][]>(heightNum, widthNum);
                }

                for (int k = 0; k < buildAreaPermissions_.Length; k++)
                {
                    for (int l = 0; l < buildAreaPermissions_[k].Length; l++)
                    {
                        buildAreaPermissions_[k][l] = buildPermissions_[k][l];
                    }
                }

                replaceFromX_ = -1;
                replaceFromY_ = -1;
                buildNo_ = -1;
            }
            else
            {
                // The parent chip anchors the footprint, so its cell becomes the origin that the
                // chip is replaced from.
                from = from.GetParent();
                replaceFromX_ = from.xi_;
                replaceFromY_ = from.yi_;
                buildNo_ = from.GetModelId();
                // Passing the source as replace lets its own footprint count as free. The
                // ChangeState(4) below then overrides the state 1 or 2 that BuildMode set.
                BuildMode(buildNo_, false, from, from.GetFrame());
                buildRotate_ = false;
            }

            ChangeState(4);
            focus_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            return true;
        }

        public bool IsBuildPossible(int id, int xi, int yi)
        {
            return IsBuildPossible(id, xi, yi, null);
        }

        public bool IsBuildPossible(int id, int xi, int yi, game.MapChip replace)
        {
            return GetBuildPossible(id, xi, yi, replace) == 0;
        }

        public int GetBuildPossible(int id, int xi, int yi)
        {
            return GetBuildPossible(id, xi, yi, null);
        }

        public int GetBuildPossible(int id, int xi, int yi, bool once)
        {
            return GetBuildPossible(id, xi, yi, null, once);
        }

        public int GetBuildPossible(int id, int xi, int yi, game.MapChip replace)
        {
            return GetBuildPossible(id, xi, yi, replace, false);
        }

        /// <summary>
        /// Returns 0 when model id can be placed with its anchor at (xi, yi), or a code for the
        /// first refusal found. The footprint extends left and up from the anchor, so a 2×2 at
        /// (5,5) checks (5,5), (4,5), (5,4) and (4,4). Codes 2, 4 and 5 are never returned here.
        /// </summary>
        public int GetBuildPossible(int id, int xi, int yi, game.MapChip replace, bool once)
        {
            game.Map map = apdat_.map_;
            game.MapChip[][] mapchips = map.mapchips_;
            data.ChipModel chipModel = apdat_.chipModels_[id];
            int footprintW = chipModel.GetWidthNum(buildFrame_);
            int footprintH = chipModel.GetHeightNum(buildFrame_);
            if (once)
            {
                // A single-cell check used by the area grid.
                footprintW = (footprintH = 1);
            }

            for (int i = 0; i < footprintH; i++)
            {
                for (int j = 0; j < footprintW; j++)
                {
                    int cellX = xi - j;
                    int cellY = yi - i;
                    if (!map.CheckLot(cellX, cellY))
                    {
                        return 1;
                    }

                    if (replace != null)
                    {
                        data.ChipModel model = replace.GetModel();
                        int widthNum = model.GetWidthNum(replace.GetFrame());
                        int heightNum = model.GetHeightNum(replace.GetFrame());
                        // Cells covered by the chip being replaced are skipped. Its footprint,
                        // sized by its own frame, also extends left and up from its xi_, yi_.
                        if (replace.xi_ - (widthNum - 1) <= cellX && cellX <= replace.xi_ && replace.yi_ - (heightNum - 1) <= cellY && cellY <= replace.yi_)
                        {
                            continue;
                        }
                    }

                    game.MapChip mapChip = mapchips[cellY][cellX];
                    if (mapChip == null)
                    {
                        return 1;
                    }

                    data.ChipModel model2 = mapChip.GetModel();
                    int id2 = model2.id_;
                    // Model 0 can only go onto an empty chip.
                    if (chipModel.id_ == 0 && !mapChip.IsEmptyChip())
                    {
                        return 1;
                    }

                    // Placing a model onto a cell that already holds the same model is code 3.
                    if (id2 == chipModel.id_)
                    {
                        return 3;
                    }

                    // A type 1 model on a space chip with a different ground returns 0 at once.
                    // This happens either when the ground is of type 1 and no ground list exists,
                    // or when the ground is in buildGrounds_. Any footprint cells not yet checked
                    // are then skipped.
                    if (chipModel.type_ == 1 && mapChip.CheckSpace() && mapChip.groundModel_ != chipModel.id_)
                    {
                        if (chipModel.buildGrounds_.Length == 0)
                        {
                            if (mapChip.groundModel_ != -1 && apdat_.chipModels_[mapChip.groundModel_].type_ == 1)
                            {
                                return 0;
                            }
                        }
                        else if (main.AppData.Search(chipModel.buildGrounds_, mapChip.groundModel_) != -1)
                        {
                            return 0;
                        }
                    }

                    if (model2.CheckDestruction())
                    {
                        return 1;
                    }

                    // Model 18 on model 6 needs the opposite frame: build frame 0 needs chip frame
                    // 1, and build frame 1 needs chip frame 0. A model-43 neighbour at the offsets
                    // tested below gives code 6.
                    if (chipModel.id_ == 18 && model2.id_ == 6)
                    {
                        if (buildFrame_ == 0 && mapChip.GetFrame() != 1)
                        {
                            return 1;
                        }

                        if (buildFrame_ == 1 && mapChip.GetFrame() != 0)
                        {
                            return 1;
                        }

                        game.MapChip[][] mapchips_ = apdat_.map_.mapchips_;
                        if (buildFrame_ == 0)
                        {
                            if (mapchips_[mapChip.yi_][mapChip.xi_ + 1].GetModelId() == 43 || mapchips_[mapChip.yi_ - 1][mapChip.xi_ + 1].GetModelId() == 43)
                            {
                                return 6;
                            }
                        }
                        else if (buildFrame_ == 1 && (mapchips_[mapChip.yi_ + 1][mapChip.xi_].GetModelId() == 43 || mapchips_[mapChip.yi_ + 1][mapChip.xi_ - 1].GetModelId() == 43))
                        {
                            return 6;
                        }
                    }

                    // With no ground list, the existing chip must be of type 1. Otherwise flag
                    // 2048 gives code 3 and anything else gives 1. With a list, the existing model
                    // id must appear in it.
                    if (chipModel.buildGrounds_.Length == 0)
                    {
                        if (apdat_.chipModels_[id2].type_ != 1)
                        {
                            if (model2.Check(2048))
                            {
                                return 3;
                            }

                            return 1;
                        }
                    }
                    else if (main.AppData.Search(chipModel.buildGrounds_, id2) == -1)
                    {
                        return 1;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Maps result codes 1 to 6 to fixed messages. Code 0 and any unknown code give an empty
        /// string.
        /// </summary>
        public string GetBuildImpossibleExplain(int info)
        {
            switch (info)
            {
                case 1:
                    return "そこには建てられません";
                case 2:
                    return "そこにはまだ建てられません";
                case 3:
                    return "施設と重なっています";
                case 4:
                    return "壁と重なっています";
                case 5:
                    return "同じ場所に配置替えは出来ません";
                case 6:
                    return "道路に面していません";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns {left, top, width, height} in cells, spanning the road start and the cursor cell
        /// inclusively, or null before a start is set. A start of (2,5) with the cursor cell at
        /// (7,3) gives {2, 3, 6, 3}. The result is a shared buffer.
        /// </summary>
        private int[] GetBuildRoadRect()
        {
            if (buildRoadStartY_ == -1)
            {
                return null;
            }

            game.MapChip[][] mapchips_ = apdat_.map_.mapchips_;
            int startX = buildRoadStartX_;
            int startY = buildRoadStartY_;
            int cursorX = apdat_.save_.ints[5];
            int cursorY = apdat_.save_.ints[6];
            int[] cellLocation = apdat_.map_.GetCellLocation(cursorX, cursorY);
            // The end cell is clamped into the chip grid, so a cursor past the map edge snaps to
            // the border cell.
            int endX = main.AppData.Clamp(cellLocation[0], 0, mapchips_[0].Length - 1);
            int endY = main.AppData.Clamp(cellLocation[1], 0, mapchips_.Length - 1);
            int left = (startX < endX) ? startX : endX;
            int top = (startY < endY) ? startY : endY;
            int right = (startX < endX) ? endX : startX;
            int bottom = (startY < endY) ? endY : startY;
            getBuildRoadRect_tmp[0] = left;
            getBuildRoadRect_tmp[1] = top;
            getBuildRoadRect_tmp[2] = right - left + 1;
            getBuildRoadRect_tmp[3] = bottom - top + 1;
            return getBuildRoadRect_tmp;
        }

        /// <summary>
        /// Charges the model price for each planned lane cell (buildMapLane_ entry 0 or more) that
        /// does not already hold buildNo_. Four planned cells, one of them already that model, at
        /// price 10 gives 30. buildMapLane_ shares the [y][x] indexing of mapchips_.
        /// </summary>
        public int GetBuildRoadPrice()
        {
            int price = 0;
            for (int i = 0; i < buildMapLane_.Length; i++)
            {
                for (int j = 0; j < buildMapLane_[i].Length; j++)
                {
                    if (buildMapLane_[i][j] >= 0 && apdat_.map_.mapchips_[i][j].GetModelId() != buildNo_)
                    {
                        price += apdat_.chipModels_[buildNo_].price_;
                    }
                }
            }

            return price;
        }

        /// <summary>
        /// Each buildList entry is {x, y}. The model price is added for every listed cell where
        /// that model could be built, and a null list costs 0.
        /// </summary>
        public int GetDestructRoadPrice(int[][] buildList, int modelNo)
        {
            game.MapChip[][] array = apdat_.map_.mapchips_;
            int price = 0;
            if (buildList == null)
            {
                return 0;
            }

            for (int i = 0; i < buildList.Length; i++)
            {
                int x = buildList[i][0];
                int y = buildList[i][1];
                if (IsBuildPossible(apdat_.chipModels_[modelNo].id_, x, y))
                {
                    price += apdat_.chipModels_[modelNo].price_;
                }
            }

            return price;
        }

        public void BuildBefore()
        {
        }

        /// <summary>
        /// Clears the new mark of the model just used, except in destruct state 3 or when buildNo_
        /// is -1.
        /// </summary>
        public void BuildAfter()
        {
            if (state_ != 3 && buildNo_ != -1 && apdat_.chipModels_[buildNo_].new_)
            {
                apdat_.chipModels_[buildNo_].new_ = false;
            }
        }

        /// <summary>
        /// Starts catch state 5 on a person. The camera focus follows them, and the cursor position
        /// at the start is saved.
        /// </summary>
        public void StartCatch(game.Human human)
        {
            focus_ = human;
            focusSushi_ = null;
            catchHuman_ = human;
            catchMapChip_ = null;
            catchFrame_ = 0;
            catchStartCursorX_ = apdat_.save_.ints[5];
            catchStartCursorY_ = apdat_.save_.ints[6];
            ChangeState(5);
            trackingFocus_ = true;
        }

        /// <summary>
        /// Starts catch state 5 on a chip. A null chip is ignored, and the camera does not track
        /// anything.
        /// </summary>
        public void StartCatch(game.MapChip mc)
        {
            if (mc == null)
            {
                return;
            }

            focus_ = null;
            focusSushi_ = null;
            catchHuman_ = null;
            catchMapChip_ = mc;
            catchFrame_ = 0;
            catchStartCursorX_ = apdat_.save_.ints[5];
            catchStartCursorY_ = apdat_.save_.ints[6];
            ChangeState(5);
            trackingFocus_ = false;
        }

        /// <summary>
        /// Advances the sushi on every looping lane chain, at one of three speeds. It does nothing
        /// while save int 26 is 2 or 3, or unless chain 0 loops.
        /// </summary>
        public void UpdateRollLane()
        {
            if (apdat_.save_.ints[26] == 2 || apdat_.save_.ints[26] == 3)
            {
                return;
            }

            bool anyLoop = false;
            for (int i = 0; i < apdat_.map_.laneLoops_.Length; i++)
            {
                if (apdat_.map_.laneLoops_[i])
                {
                    anyLoop = true;
                }
            }

            if (!anyLoop)
            {
                return;
            }

            if (apdat_.map_.laneLoops_.Length == 0 || !apdat_.map_.laneLoops_[0])
            {
                return;
            }

            bool rollSlow = true;
            bool rollFast = true;
            bool rollMid = true;
            // Three tick counters decide the speeds. ints[24] fires on every third call, ints[78]
            // on every second call and ints[58] on every call. Starting from 0, ints[24] reads 1
            // and 2, then 3 fires and resets it.
            apdat_.save_.ints[24]++;
            if (apdat_.save_.ints[24] < 3)
            {
                rollSlow = false;
            }

            apdat_.save_.ints[58]++;
            if (apdat_.save_.ints[58] < 1)
            {
                rollFast = false;
            }

            apdat_.save_.ints[78]++;
            if (apdat_.save_.ints[78] < 2)
            {
                rollMid = false;
            }

            if (rollSlow)
            {
                apdat_.save_.ints[24] = 0;
                // The step counter wraps to 0 when it reaches int.MaxValue, because (MaxValue - 1)
                // + 1 taken modulo MaxValue is 0. The sum never overflows.
                apdat_.save_.ints[23] = (apdat_.save_.ints[23] + 1) % int.MaxValue;
            }

            if (rollFast)
            {
                apdat_.save_.ints[58] = 0;
                apdat_.save_.ints[57] = (apdat_.save_.ints[57] + 1) % int.MaxValue;
            }

            if (rollMid)
            {
                apdat_.save_.ints[78] = 0;
                apdat_.save_.ints[77] = (apdat_.save_.ints[77] + 1) % int.MaxValue;
            }

            for (int j = 0; j < apdat_.map_.laneLoops_.Length; j++)
            {
                if (!apdat_.map_.laneLoops_[j])
                {
                    continue;
                }

                game.Lane[] chain = apdat_.map_.laneChains_[j];
                if (chain.Length == 0)
                {
                    continue;
                }

                // The chain speed follows the first lane's building model: id 34 uses the
                // every-call tick, id 35 the every-second-call tick, and any other id the
                // every-third-call tick.
                if (chain[0].building_.model_.id_ == 34)
                {
                    if (!rollFast)
                    {
                        continue;
                    }
                }
                else if (chain[0].building_.model_.id_ == 35)
                {
                    if (!rollMid)
                    {
                        continue;
                    }
                }
                else if (!rollSlow)
                {
                    continue;
                }

                int count = 0;
                // Takes a snapshot of (lane, index) pairs from the last lane back to the first,
                // and within each lane from the last sushi to the first. Moves later in this call
                // therefore never shift the indices being walked.
                for (int laneIdx = chain.Length - 1; laneIdx >= 0; laneIdx--)
                {
                    game.Lane lane = chain[laneIdx];
                    for (int sushiIdx = lane.sushi_.elementCount - 1; sushiIdx >= 0; sushiIdx--)
                    {
                        if (count >= updateRollLane_moveSushiIndices.Length)
                        {
                            updateRollLane_moveLaneIndices = main.AppData.ExpandArray(updateRollLane_moveLaneIndices, updateRollLane_moveLaneIndices.Length + 10);
                            // The sushi index array is grown to the new length of the lane index
                            // array, so the two always have the same capacity.
                            updateRollLane_moveSushiIndices = main.AppData.ExpandArray(updateRollLane_moveSushiIndices, updateRollLane_moveLaneIndices.Length);
                        }

                        updateRollLane_moveLaneIndices[count] = laneIdx;
                        updateRollLane_moveSushiIndices[count] = sushiIdx;
                        count++;
                    }
                }

                // The sushi buffer follows the capacity of the index arrays, not the count; this
                // call fills only the first count entries.
                if (updateRollLane_moveSushi.Length != updateRollLane_moveSushiIndices.Length)
                {
                    updateRollLane_moveSushi = new game.Sushi[updateRollLane_moveSushiIndices.Length];
                }

                for (int k = 0; k < count; k++)
                {
                    game.Lane snapLane = chain[updateRollLane_moveLaneIndices[k]];
                    updateRollLane_moveSushi[k] = (game.Sushi)snapLane.sushi_.elementData[updateRollLane_moveSushiIndices[k]];
                }

                // lock_ entries are {chain, lane, position}. For this chain, each sushi at the
                // locked position gets On(1), and the ring walk below tests for it with Check(1).
                int lockedCount = 0;
                for (int l = 0; l < lock_.elementCount; l++)
                {
                    int[] lockEntry = (int[])lock_.elementData[l];
                    if (lockEntry[0] != j)
                    {
                        continue;
                    }

                    game.Lane lockedLane = chain[lockEntry[1]];
                    for (int m = 0; m < lockedLane.sushi_.elementCount; m++)
                    {
                        game.Sushi sushi = (game.Sushi)lockedLane.sushi_.elementData[m];
                        if (sushi.pos_ != lockEntry[2])
                        {
                            continue;
                        }

                        sushi.On(1);
                        lockedCount++;
                    }
                }

                int start = 0;
                if (lockedCount > 0)
                {
                    // The walk starts at the first snapshot entry that tests true for Check(1), or
                    // at 0 when no lock matched.
                    for (int n = 0; n < updateRollLane_moveSushi.Length; n++)
                    {
                        if (updateRollLane_moveSushi[n].Check(1))
                        {
                            start = n;
                            break;
                        }
                    }
                }

                int changeCount = 0;
                bool heldBack = false;
                for (int walk = 0; walk < count; walk++)
                {
                    // Walks the snapshot as a ring that starts at the first locked sushi, so the
                    // sushi queued behind it come right after it. The body runs only when count is
                    // above 0, so the modulo never divides by zero.
                    int slot = (start + walk) % count;
                    int laneIndex = updateRollLane_moveLaneIndices[slot];
                    int sushiIndex = updateRollLane_moveSushiIndices[slot];
                    game.Sushi dish = updateRollLane_moveSushi[slot];
                    game.Lane dishLane = chain[laneIndex];
                    // A locked sushi does not move this tick. Its mark is cleared with Off(1), and
                    // the sushi after it are held back.
                    if (dish.Check(1))
                    {
                        dish.Off(1);
                        heldBack = true;
                    }
                    else
                    {
                        // heldBack stays set while sushi are held back, so every sushi in a blocked
                        // run behind a lock is checked in turn. The first one that moves ends the
                        // run.
                        if (heldBack && !apdat_.map_.CheckSushiMove(j, laneIndex, sushiIndex))
                        {
                            continue;
                        }

                        heldBack = false;
                        // The sushi moves one position. When it passes the last position of its
                        // lane type, it is queued to transfer to the next lane.
                        dish.pos_++;
                        if (dish.pos_ < main.AppData.LANE_POSITION[dishLane.type_].Length)
                        {
                            continue;
                        }

                        if (changeCount >= updateRollLane_changeSushi.Length)
                        {
                            // Both change arrays grow by 10 together, and the already filled
                            // entries are copied across.
                            game.Sushi[] grown = new game.Sushi[updateRollLane_changeSushi.Length + 10];
                            java.lang.JSystem.Arraycopy(updateRollLane_changeSushi, 0, grown, 0, changeCount);
                            updateRollLane_changeSushi = grown;
                            updateRollLane_changeLane = main.AppData.ExpandArray(updateRollLane_changeLane, updateRollLane_changeSushi.Length);
                        }

                        updateRollLane_changeSushi[changeCount] = dish;
                        updateRollLane_changeLane[changeCount] = laneIndex;
                        changeCount++;
                    }
                }

                // Transfers run after the walk, so the snapshot indices stay valid while it runs.
                // Each leaving sushi restarts at position 0 at the front of the next lane, and the
                // last lane wraps to lane 0: in a three-lane chain, lane 2 feeds lane 0.
                for (int c = 0; c < changeCount; c++)
                {
                    int fromLane = updateRollLane_changeLane[c];
                    game.Sushi leaving = updateRollLane_changeSushi[c];
                    chain[fromLane].sushi_.RemoveElement(leaving);
                    leaving.pos_ = 0;
                    chain[(fromLane + 1) % chain.Length].InsertSushi(0, leaving);
                }
            }
        }

        /// <summary>
        /// Saves the cursor cell as the last lane cell. Then, if a road start is set, it rebuilds
        /// the lane list over the start-to-cursor rectangle with -1 and 0.
        /// </summary>
        public void UpdateDestructLaneList()
        {
            int[] cellLocation = apdat_.map_.GetCellLocation(apdat_.save_.ints[5], apdat_.save_.ints[6]);
            buildLaneLastXi_ = cellLocation[0];
            buildLaneLastYi_ = cellLocation[1];
            int[] buildRoadRect = GetBuildRoadRect();
            if (buildRoadRect == null)
            {
                return;
            }

            UpdateBuildLaneList(buildRoadRect[0], buildRoadRect[1], buildRoadRect[2], buildRoadRect[3], -1, 0);
        }
    }
}
