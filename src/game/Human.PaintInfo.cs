/*
 * Builds the paint entries that draw one human for the current frame: a main body entry, plus
 * extra entries for a second copy of body 8, a trial bubble, a cooking dish, a plate and a carried
 * item when they apply. Each entry is an int array from AddPaintInfo that holds a kind, a depth, a
 * body index into resBody_.seb, a frame and a screen x and y. The method starts from a walking
 * pose at the character's draw position and adjusts it for the map chip under the character. Then
 * overwriteSeb_, the visit or workshop node, the human's state and finally the first script
 * override body and frame in that order, so later steps win. After the frame is wrapped into the
 * body's frame count, the head position is read from the physique sprite and the carried item
 * entry is added.
 */
using System;
using data;
using main;
using kairo.unity;

namespace game
{
	public partial class Human
	{
		/// <summary>
		/// offsetX and offsetY are the view offset for this pass. Paint entries store positions
		/// with the offset added, while headCenterX_ and headTopY_ are stored with it removed. The
		/// method reads drawX_, drawY_, x_, y_, dir_, frame_, state_ and the script queue, and it
		/// writes the paint count, the paint offsets and the head fields.
		/// </summary>
		public void UpdatePaintInfo(int offsetX, int offsetY)
        {
            // ch is only used at the end, where its physique_ picks the physique sprite set and
            // the small head-height tweak.
            data.Character ch = this.GetCharacter();
            // The offsets of this pass are kept on the object, and paintNum_ is set to 0 before
            // the first AddPaintInfo call in this method.
            this.paintCalcOffsetX_ = offsetX;
            this.paintCalcOffsetY_ = offsetY;
            this.paintNum_ = 0;
            // drawY is used again at the end for the plain carried item, which is placed from the
            // feet rather than from the body entry's y.
            int drawX = this.drawX_;
            int drawY = this.drawY_;
            // topY is the screen y of the head top. For example, drawY 200 and GetHeight() 40 give
            // 160. With h_ 0 the body entry's y is then 160 + offsetY and its depth is 160000.
            int topY = drawY - this.GetHeight();
            // The cell comes from the map position x_, y_. cellLocation[0] is used as the column
            // and cellLocation[1] as the row, because mapchips_ is indexed row first. mapChip may
            // be null, and each chip-based step below tests for that.
            int[] cellLocation = apdat_.map_.GetCellLocation(this.x_, this.y_);
            MapChip mapChip = apdat_.map_.mapchips_[cellLocation[1]][cellLocation[0]];
            // Main body entry. Slot 0 is the kind, 2 the depth, 3 the body index into
            // resBody_.seb, 4 the frame, and 5 and 6 the screen x and y.
            int[] info = this.AddPaintInfo();
            info[1] = -1;
            info[5] = drawX + offsetX;
            // h_ lifts the sprite position and the depth below by the same amount, so a raised
            // character is also sorted by its raised y.
            info[6] = topY + offsetY - this.h_;
            info[0] = 1;
            // Depth follows the screen y of the head top, scaled by 1000. The later additive
            // tweaks (±1000, ±10, +2, +4000, +5000, +20000) shift an entry relative to
            // others at about the same y.
            info[2] = (topY - this.h_) * 1000;
            // Default pose: rotated body 2 for the facing, with the frame taken from frame_
            // through GetBodyFrame. It stays unless overwriteSeb_, the visit, the state or the
            // script sets a body or frame later.
            info[3] = apdat_.GetRotateBody(2, (int)this.dir_);
            info[4] = apdat_.GetBodyFrame(info[3], this.frame_);
            // This depth pull applies only when the cell holds a chip of model 14
            // showing frame 1 or 2, and only when the character is already under the chip.
            if (mapChip != null && mapChip.GetModelId() == 14 && (mapChip.GetFrame() == 1 || mapChip.GetFrame() == 2))
            {
                // Example: a chip depth of 150000 and an entry depth of 149000 give a gap of
                // -1000, which becomes -100, so the character ends at 149900 and stays under the
                // chip.
                int depth = mapChip.GetDepth(14);
                if (info[2] < depth)
                {
                    // Here info[2] is below the chip depth, so the gap is negative. Dividing it by
                    // 10 shrinks the gap toward the chip depth without crossing it, which
                    // keeps the character under the chip. A gap of -N becomes -N / 10,
                    // truncated toward zero, so characters that are close together may end up at
                    // the same depth.
                    info[2] = depth + (info[2] - depth) / 10;
                }
            }
            if (mapChip != null && mapChip.GetModelId() == 71)
            {
                // The two edges come from the chip's drawn position moved by ±14 in x
                // and ±7 in y, then taken through the top-view transform. They are compared in the
                // same space as the character's own position.
                int leftX = apdat_.TransformTopViewX(mapChip.drawX_ + 30 - 14, mapChip.drawY_ + 15 - 7);
                int rightX = apdat_.TransformTopViewX(mapChip.drawX_ + 30 + 14, mapChip.drawY_ + 15 + 7);
                // selfX uses the character's map position x_, y_ cast to int. The 16-pixel lift
                // below applies only when selfX lies strictly between the two edges, so a value
                // equal to either edge gets no lift.
                int selfX = apdat_.TransformTopViewX((int)this.x_, (int)this.y_);
                if (leftX < selfX && selfX < rightX)
                {
                    info[6] -= 16;
                }
            }
            if (mapChip != null && mapChip.GetModelId() == 64)
            {
                // Model 64 raises the sprite by 12 pixels. This stacks with any
                // shift applied above.
                info[6] -= 12;
            }
            // A value other than -1 forces that body and skips the whole node, state and script
            // block. In that case the frame stays the GetBodyFrame value from above, no bubble,
            // dish or plate entry is added, and only the final wrap, the body-8 copy, the head
            // lookup and the carried item still run.
            if (this.overwriteSeb_ != -1)
            {
                info[3] = this.overwriteSeb_;
            }
            else
            {
                // If visitNode_ is at or past the end of the visit's node list, node stays null,
                // and the node-driven visit pose below is skipped.
                int[] node = null;
                if (this.visit_ != null)
                {
                    int[][] nodeList = this.visit_.GetNodeList();
                    if (this.visitNode_ < nodeList.Length)
                    {
                        node = nodeList[this.visitNode_];
                    }
                }
                // With workType_ 1, node is replaced by the first node of the workshop's list 1,
                // and its slots 5, 6 and 7 shift x, y and depth. This needs workshop_ to be set.
                // The visit block below then uses this workshop node, because node holds whatever
                // was assigned last.
                if (this.workType_ == 1)
                {
                    node = this.workshop_.GetNodeList(1)[0];
                    info[5] += node[5];
                    info[6] += node[6];
                    info[2] += node[7];
                }
                // With no script, scriptId stays -1 and scriptTime stays 0. A script of one
                // element also gives time 0. Cases below that read script[2], script[3], script[4]
                // or script[5] need arrays that long.
                int[] script = this.GetFirstScript();
                int scriptId = -1;
                int scriptTime = 0;
                if (script != null)
                {
                    scriptId = script[0];
                    if (1 < script.Length)
                    {
                        scriptTime = script[1];
                    }
                }
                // The visit pose runs when state_ is 4 or the first script is SCR_VISIT, but only
                // if a visit is present. The clock is visitTime_, except under SCR_VISIT, where it
                // is the script time.
                if ((this.state_ == 4 || scriptId == SCR_VISIT) && this.visit_ != null)
                {
                    int time = this.visitTime_;
                    if (scriptId == SCR_VISIT)
                    {
                        time = scriptTime;
                    }
                    if (node != null)
                    {
                        // Node slot 8 is the body to rotate for the facing, and slots 5, 6 and 7
                        // add to x, y and depth. The frame is reset to 0, so the model cases below
                        // only need to set frames that differ from 0.
                        int rotateBody = apdat_.GetRotateBody(node[8], (int)this.dir_);
                        info[3] = rotateBody;
                        info[5] += node[5];
                        info[6] += node[6];
                        info[2] += node[7];
                        info[4] = 0;
                        int modelId = this.visit_.model_.id_;
                        // Every case below changes the pose only under SCR_VISIT, except model 14
                        // in the default branch, which animates on the chosen clock in any visit.
                        // A model with no case keeps the node's body at frame 0.
                        switch (modelId)
                        {
                            case 59:
                            {
                                // The cycle starts 5 ticks in. time / 6 < 8 limits it to time 0
                                // through 47. Within it, the body alternates between rotated
                                // 14 and rotated 2, depending on time % 12.
                                if (scriptId == SCR_VISIT)
                                {
                                    // Example: script[1] 12 gives time 7, and 7 % 12 = 7 selects
                                    // rotated body 2. script[1] 53 gives time 48, and 48 / 6 = 8
                                    // fails the test, so the node's body stays.
                                    info[4] = 0;
                                    time = script[1] - 5;
                                    if (0 <= time && time / 6 < 8)
                                    {
                                        if (time % 12 < 6)
                                        {
                                            info[3] = apdat_.GetRotateBody(14, this.dir_);
                                            info[4] = 0;
                                        }
                                        else
                                        {
                                            info[3] = apdat_.GetRotateBody(2, (int)this.dir_);
                                            info[4] = 0;
                                        }
                                    }
                                }
                                break;
                            }
                            case 60:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    // Needs at least four script entries. The unrotated body 79
                                    // shows from tick 5 through script[3] + 5 inclusive; for
                                    // example, script[3] 30 gives ticks 5 to 35. Outside that span
                                    // the node's body stays at frame 0.
                                    time = script[1];
                                    int endTime = script[3];
                                    info[4] = 0;
                                    if (5 <= time && time <= endTime + 5)
                                    {
                                        info[3] = 79;
                                        info[4] = 0;
                                    }
                                }
                                break;
                            }
                            case 61:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    // time is script[1] minus 5, so every band edge below falls 5
                                    // ticks later in script time. Any time under 10, including the
                                    // negative values of the first 5 script ticks, gives frame 1.
                                    // Frames 1 and 8 then alternate in 3-tick bands up to 22 and
                                    // in 2-tick bands up to 46. After that come frame 8 for 4
                                    // ticks, 1 for 2, 8 for 4, 1 for 2 and 8 for 8, up to 66. Then
                                    // frame 0 for 4 ticks, 2 for 4 and 9 for 20. From 94 on the
                                    // frame stays at the 0 set above.
                                    time = script[1];
                                    info[4] = 0;
                                    time -= 5;
                                    if (time < 10)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 13)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 16)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 19)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 22)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 24)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 26)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 28)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 30)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 32)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 34)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 36)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 38)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 40)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 42)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 44)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 46)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 50)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 52)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 56)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 58)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 66)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 70)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 74)
                                    {
                                        info[4] = 2;
                                    }
                                    else if (time < 94)
                                    {
                                        info[4] = 9;
                                    }
                                }
                                break;
                            }
                            case 63:
                            {
                                // Same timing as model 59, but the second half of each 12-tick
                                // round also switches to frame 1 instead of keeping frame 0.
                                if (scriptId == SCR_VISIT)
                                {
                                    info[4] = 0;
                                    time = script[1] - 5;
                                    if (0 <= time && time / 6 < 8)
                                    {
                                        if (time % 12 < 6)
                                        {
                                            info[3] = apdat_.GetRotateBody(14, this.dir_);
                                            info[4] = 0;
                                        }
                                        else
                                        {
                                            info[3] = apdat_.GetRotateBody(2, (int)this.dir_);
                                            info[4] = 1;
                                        }
                                    }
                                }
                                break;
                            }
                            case 64:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    // limit accumulates, so each band starts where the last one
                                    // ended: 5, then +40, +60, +5, +25 and +25. The clock is
                                    // the script time set above.
                                    int limit = 5;
                                    // Traced bands: frame 0 before 5, frame 1 for 5 to 44, frames
                                    // 2 and 3 alternating every 4 ticks for 45 to 104 (time 50
                                    // gives 50 / 4 % 2 = 0, so frame 2; time 54 gives frame 3),
                                    // then three bands chosen by script[5], ending at 160. After
                                    // that the frame is the 0 set above. The script[5] bands need
                                    // at least six script entries.
                                    if (time < limit)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < (limit += 40))
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < (limit += 60))
                                    {
                                        info[4] = 2 + time / 4 % 2;
                                    }
                                    else if (time < (limit += 5))
                                    {
                                        info[4] = script[5] == 1 ? 0 : 4;
                                    }
                                    else if (time < (limit += 25))
                                    {
                                        info[4] = script[5] == 1 ? 0 : 5;
                                    }
                                    else if (time < (limit += 25))
                                    {
                                        info[4] = script[5] == 1 ? 6 : 7;
                                    }
                                }
                                break;
                            }
                            case 65:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    info[4] = 0;
                                    time = script[1] - 5;
                                    // Same as model 63, except that the cycle count is capped by
                                    // 14 instead of 8.
                                    if (0 <= time && time / 6 < 14)
                                    {
                                        if (time % 12 < 6)
                                        {
                                            info[3] = apdat_.GetRotateBody(14, this.dir_);
                                            info[4] = 0;
                                        }
                                        else
                                        {
                                            info[3] = apdat_.GetRotateBody(2, (int)this.dir_);
                                            info[4] = 1;
                                        }
                                    }
                                }
                                break;
                            }
                            case 66:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    info[4] = 0;
                                    time = script[1];
                                    // Frame 0 until 21 and frame 1 until 41, then frame 2 for two
                                    // ticks. Frames 3 and 4 then alternate in 5-tick bands from 43
                                    // to 93, followed by frame 3 for six ticks up to 99 and frame
                                    // 4 for two ticks up to 101. Frame 5 runs until 121, and after
                                    // that the frame returns to the 0 set above.
                                    if (time < 21)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 41)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 43)
                                    {
                                        info[4] = 2;
                                    }
                                    else if (time < 48)
                                    {
                                        info[4] = 3;
                                    }
                                    else if (time < 53)
                                    {
                                        info[4] = 4;
                                    }
                                    else if (time < 58)
                                    {
                                        info[4] = 3;
                                    }
                                    else if (time < 63)
                                    {
                                        info[4] = 4;
                                    }
                                    else if (time < 68)
                                    {
                                        info[4] = 3;
                                    }
                                    else if (time < 73)
                                    {
                                        info[4] = 4;
                                    }
                                    else if (time < 78)
                                    {
                                        info[4] = 3;
                                    }
                                    else if (time < 83)
                                    {
                                        info[4] = 4;
                                    }
                                    else if (time < 88)
                                    {
                                        info[4] = 3;
                                    }
                                    else if (time < 93)
                                    {
                                        info[4] = 4;
                                    }
                                    else if (time < 99)
                                    {
                                        info[4] = 3;
                                    }
                                    else if (time < 101)
                                    {
                                        info[4] = 4;
                                    }
                                    else if (time < 121)
                                    {
                                        info[4] = 5;
                                    }
                                }
                                break;
                            }
                            case 67:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    info[4] = 0;
                                    // Example: time 72 falls in the 70 to 74 band and gives frame
                                    // 1, the same frame that time 22 gives in the first pass.
                                    time = script[1];
                                    // The pattern 0, 2, 1, 8, 9 plays twice, the second time from
                                    // 40 to 90. After that the frame is 0.
                                    if (time < 10)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 20)
                                    {
                                        info[4] = 2;
                                    }
                                    else if (time < 25)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 30)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 40)
                                    {
                                        info[4] = 9;
                                    }
                                    else if (time < 60)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 70)
                                    {
                                        info[4] = 2;
                                    }
                                    else if (time < 75)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 80)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 90)
                                    {
                                        info[4] = 9;
                                    }
                                }
                                break;
                            }
                            case 68:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    // This case does not reset the frame itself, but every band
                                    // sets it. Example: time 55 gives (55 - 40) / 10 % 2 = 1, so
                                    // frame 5, and time 65 gives 2 % 2 = 0, so frame 4.
                                    time = script[1];
                                    // After frame 3, frames 4 and 5 alternate every 10 ticks
                                    // from 40 onward, with no end.
                                    if (time < 10)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 20)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 30)
                                    {
                                        info[4] = 2;
                                    }
                                    else if (time < 40)
                                    {
                                        info[4] = 3;
                                    }
                                    else
                                    {
                                        info[4] = 4 + (time - 40) / 10 % 2;
                                    }
                                }
                                break;
                            }
                            case 69:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    // The unrotated body 8 shows before tick 5 and again once the
                                    // limit is reached, and the unrotated body 88 shows in
                                    // between. The limit is script[2] - 20, rounded down to a
                                    // multiple of 3. For example, script[2] 80 gives 60. From tick
                                    // 10 up to the limit, the frame steps every 3 ticks: script[1]
                                    // 31 gives 10 % GetMaxFrame(), which is 2 for a body with 4
                                    // frames. Body 8 also triggers the extra copied entry near the
                                    // end of this method.
                                    if (script[1] < 5)
                                    {
                                        info[3] = 8;
                                    }
                                    else if (script[1] < 10)
                                    {
                                        info[3] = 88;
                                    }
                                    else if (script[1] < (script[2] - 20) / 3 * 3)
                                    {
                                        info[3] = 88;
                                        info[4] = script[1] / 3 % apdat_.resBody_.seb[88].GetMaxFrame();
                                    }
                                    else
                                    {
                                        info[3] = 8;
                                    }
                                }
                                break;
                            }
                            case 70:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    // Frames 8 and then 9 play at 20, 70 and 120, for 5 and 15
                                    // ticks each, so the pattern repeats three times 50 ticks
                                    // apart. Frame 0 fills the gaps, and from 140 on the frame
                                    // stays at the 0 set above.
                                    time = script[1];
                                    if (time < 20)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 25)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 40)
                                    {
                                        info[4] = 9;
                                    }
                                    else if (time < 70)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 75)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 90)
                                    {
                                        info[4] = 9;
                                    }
                                    else if (time < 120)
                                    {
                                        info[4] = 0;
                                    }
                                    else if (time < 125)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 140)
                                    {
                                        info[4] = 9;
                                    }
                                }
                                break;
                            }
                            case 71:
                            {
                                // Uses the same rounded limit as model 69, and the frame steps
                                // every 3 ticks, counted against the frame count of body 89. The
                                // body stays the node's rotated body. Past the limit, or outside
                                // SCR_VISIT, the frame stays at 0.
                                if (scriptId == SCR_VISIT && script[1] < (script[2] - 20) / 3 * 3)
                                {
                                    info[4] = script[1] / 3 % apdat_.resBody_.seb[89].GetMaxFrame();
                                }
                                break;
                            }
                            case 72:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    info[4] = 0;
                                    time = script[1];
                                    // For 10 ticks starting at 40, the body switches
                                    // to the unrotated body 14.
                                    if (40 <= time && time < 40 + 10)
                                    {
                                        info[3] = 14;
                                    }
                                }
                                break;
                            }
                            case 73:
                            {
                                if (scriptId == SCR_VISIT)
                                {
                                    // The default here is the unrotated body 10. Before tick
                                    // 5 and from 85 on it is body 6. The bands in between only
                                    // toggle frames 1 and 8. The clock is the script time set
                                    // above.
                                    info[3] = 10;
                                    info[4] = 0;
                                    if (time < 5)
                                    {
                                        info[3] = 6;
                                    }
                                    else if (time < 10)
                                    {
                                        info[3] = 10;
                                    }
                                    else if (time < 17)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 24)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 31)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 38)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 45)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 52)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 59)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 66)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 73)
                                    {
                                        info[4] = 1;
                                    }
                                    else if (time < 80)
                                    {
                                        info[4] = 8;
                                    }
                                    else if (time < 85)
                                    {
                                        info[3] = 10;
                                    }
                                    else
                                    {
                                        info[3] = 6;
                                    }
                                }
                                break;
                            }
                            default:
                            {
                                if (modelId == 28)
                                {
                                    if (scriptId == SCR_VISIT)
                                    {
                                        // Needs at least five script entries. Rotated body 14
                                        // shows from script[4] - 4 through script[4] + 6
                                        // inclusive; for example, script[4] 30 gives ticks 26 to
                                        // 36. Outside that span the node's pose stays.
                                        time = script[1];
                                        int startTime = script[4];
                                        if (startTime - 4 <= time && time <= startTime + 6)
                                        {
                                            info[3] = apdat_.GetRotateBody(14, this.dir_);
                                            info[4] = 0;
                                        }
                                    }
                                }
                                else if (modelId == 28 + 1 || modelId == 28 + 2)
                                {
                                    if (scriptId == SCR_VISIT)
                                    {
                                        // When TEST is true, the unrotated body 0 is used: before
                                        // tick 50 the frame is time modulo body 0's frame count,
                                        // and from 50 on it is 18, which the final wrap below
                                        // still reduces by that count. Otherwise rotated body 14
                                        // shows from script[4] through script[4] + 10 inclusive.
                                        time = script[1];
                                        int startTime = script[4];
                                        if (TEST)
                                        {
                                            if (time >= 50)
                                            {
                                                info[3] = 0;
                                                info[4] = 18;
                                            }
                                            else
                                            {
                                                info[3] = 0;
                                                info[4] = time % apdat_.resBody_.seb[0].GetMaxFrame();
                                            }
                                        }
                                        else if (startTime <= time && time <= startTime + 10)
                                        {
                                            info[3] = apdat_.GetRotateBody(14, this.dir_);
                                            info[4] = 0;
                                        }
                                    }
                                }
                                else if (modelId == 14)
                                {
                                    // Frame 3 fills the first 100 ticks of each 220-tick cycle and
                                    // its last 4 ticks. In between, frames run 4, 5, 6, 5 in
                                    // repeating rounds and end with frame 7 for 16 ticks. Example:
                                    // time 345 gives 345 % 220 = 125, minus 100 gives 25, which
                                    // falls in the band that gives frame 4. A negative clock stays
                                    // negative after % in C#, so it keeps frame 3.
                                    info[4] = 3;
                                    time %= 220;
                                    time -= 100;
                                    if (time >= 0)
                                    {
                                        if (time < 4)
                                        {
                                            info[4] = 4;
                                        }
                                        else if (time < 8)
                                        {
                                            info[4] = 5;
                                        }
                                        else if (time < 16)
                                        {
                                            info[4] = 6;
                                        }
                                        else if (time < 20)
                                        {
                                            info[4] = 5;
                                        }
                                        else if (time < 32)
                                        {
                                            info[4] = 4;
                                        }
                                        else if (time < 36)
                                        {
                                            info[4] = 5;
                                        }
                                        else if (time < 44)
                                        {
                                            info[4] = 6;
                                        }
                                        else if (time < 48)
                                        {
                                            info[4] = 5;
                                        }
                                        else if (time < 60)
                                        {
                                            info[4] = 4;
                                        }
                                        else if (time < 64)
                                        {
                                            info[4] = 5;
                                        }
                                        else if (time < 72)
                                        {
                                            info[4] = 6;
                                        }
                                        else if (time < 76)
                                        {
                                            info[4] = 5;
                                        }
                                        else if (time < 88)
                                        {
                                            info[4] = 4;
                                        }
                                        else if (time < 92)
                                        {
                                            info[4] = 5;
                                        }
                                        else if (time < 100)
                                        {
                                            info[4] = 6;
                                        }
                                        else if (time < 116)
                                        {
                                            info[4] = 7;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else if (this.state_ == 5)
                {
                    // State 5 uses rotated body 10, is drawn 6 pixels higher and holds frame 0.
                    // Only the LOWER_LEFT and UPPER_RIGHT facings also add 5000 to the depth.
                    int rotateBody = apdat_.GetRotateBody(10, this.dir_);
                    info[3] = rotateBody;
                    info[6] += -6;
                    info[4] = 0;
                    if (this.dir_ == Human.DIR.LOWER_LEFT || this.dir_ == Human.DIR.UPPER_RIGHT)
                    {
                        info[2] += 5000;
                    }
                }
                else if (this.state_ == 2)
                {
                    // State 2 changes the pose only at a workshop of type 1: rotated body 6, with
                    // the frame still following frame_ through GetBodyFrame. Otherwise it keeps
                    // the pose set so far.
                    if (this.workType_ == 1)
                    {
                        info[3] = apdat_.GetRotateBody(6, (int)this.dir_);
                        info[4] = apdat_.GetBodyFrame(info[3], this.frame_);
                    }
                }
                else if (this.state_ == 6)
                {
                    info[3] = apdat_.GetRotateBody(78, (int)this.dir_);
                    info[4] = 0;
                    // After 20 frames, the frame loops every 28 frames as 1, 2,
                    // 3 and then back to 2.
                    if (this.frame_ >= 20)
                    {
                        // Example: frame_ 45 gives (45 - 20) % 28 = 25, which is 24 or more, so
                        // frame 2. frame_ 30 gives 10, which gives frame 1.
                        int loop = (this.frame_ - 20) % 28;
                        if (loop < 12)
                        {
                            info[4] = 1;
                        }
                        else if (loop < 16)
                        {
                            info[4] = 2;
                        }
                        else if (loop < 24)
                        {
                            info[4] = 3;
                        }
                        else
                        {
                            info[4] = 2;
                        }
                    }
                }
                else if (this.state_ == 7)
                {
                    // State 7 uses the same rotated body 78 as state 6 but holds frame 0 with no
                    // loop.
                    info[3] = apdat_.GetRotateBody(78, (int)this.dir_);
                    info[4] = 0;
                }
                else if (this.state_ == 3)
                {
                    // While SCR_TRIAL_COOK runs with time 0 to 7, rotated body 59 shows at frame
                    // 1. Otherwise rotated body 51 alternates frames 2 and 3 every 8 ticks of
                    // frame_: frame_ 17 gives 17 / 8 % 2 = 0, so frame 2, and frame_ 25 gives
                    // frame 3.
                    if (scriptId == SCR_TRIAL_COOK && 0 <= scriptTime && scriptTime < 8)
                    {
                        info[3] = apdat_.GetRotateBody(59, (int)this.dir_);
                        info[4] = 1;
                    }
                    else
                    {
                        info[3] = apdat_.GetRotateBody(51, this.dir_);
                        info[4] = 2 + this.frame_ / 8 % 2;
                    }
                    if (this.trialRoom_ != null && apdat_.trialRecipe_ != null)
                    {
                        // Needs both trialRoom_ and trialRecipe_. The bubble is placed from the
                        // room chip's drawn position, which after the constant sums is 38 right
                        // and 3 down, plus the view offset. It is sorted at the room chip's
                        // GetDepth(22), so it does not follow the character's position.
                        int[] bubble = this.AddPaintInfo();
                        MapChip roomChip = this.trialRoom_.mapchip_;
                        bubble[0] = 9;
                        bubble[2] = this.trialRoom_.mapchip_.GetDepth(22);
                        bubble[5] = offsetX + roomChip.drawX_ + 40 - 2;
                        bubble[6] = offsetY + roomChip.drawY_ + 20 + 1 - 11 - 7;
                        // The bubble keeps kind 9 only during SCR_TRIAL_COOK with a time from 0 to
                        // 8, and this code sets no body or frame for it then. Because this test
                        // uses > 8 while the body test above uses < 8, time 8 draws body 51 but
                        // still keeps the bubble at kind 9.
                        if (scriptId != SCR_TRIAL_COOK || scriptTime == -1 || scriptTime > 8)
                        {
                            bubble[0] = 3;
                            bubble[3] = 9;
                            bubble[4] = 0;
                        }
                    }
                }
                // The script switch runs after the state block, so a matching script id overrides
                // the body and frame set by the visit or the state. Ids that are not listed leave
                // the pose as it is.
                switch (scriptId)
                {
                    case 25:
                    {
                        // When script[3] is 0 or more, it drives the frame: 0 gives 1, 1 or 2
                        // gives 2, and 3 or more gives 1. Otherwise the frame blinks to 10
                        // for part of each cycle. The cycle is 20 ticks once script[1]
                        // reaches 1000, and 50 ticks before that.
                        if (script[3] >= 0)
                        {
                            if (script[3] == 0)
                            {
                                info[4] = 1;
                            }
                            else if (script[3] < 3)
                            {
                                info[4] = 2;
                            }
                            else
                            {
                                info[4] = 1;
                            }
                        }
                        else if (script[1] >= 1000)
                        {
                            // Needs at least four script entries. Examples: script[1] 1015 gives
                            // 15, which is 10 or more, so frame 0; 1005 gives frame 10. Below
                            // 1000, 30 % 50 = 30 is not under 25, so frame 0.
                            if (script[1] % 20 < 10)
                            {
                                info[4] = 10;
                            }
                            else
                            {
                                info[4] = 0;
                            }
                        }
                        else if (script[1] % 50 < 25)
                        {
                            info[4] = 10;
                        }
                        else
                        {
                            info[4] = 0;
                        }
                        break;
                    }
                    case 31:
                    {
                        // Frame 1 at time 0 and frame 2 at times 1 and 2. Any negative time is
                        // also under 3 and gives frame 2, and 3 or more returns to frame 1.
                        if (scriptTime == 0)
                        {
                            info[4] = 1;
                        }
                        else if (scriptTime < 3)
                        {
                            info[4] = 2;
                        }
                        else
                        {
                            info[4] = 1;
                        }
                        break;
                    }
                    case 32:
                    {
                        // Rotated body 18, with frame 3 by default. With teaCount_ 0 the frame is
                        // 1 until 15, 0 until 60 and 2 until 75, then 3. With any other count the
                        // same steps come sooner: 1 until 10, 0 until 40 and 2 until 50, then 3.
                        info[3] = apdat_.GetRotateBody(18, this.dir_);
                        info[4] = 3;
                        if (this.teaCount_ == 0)
                        {
                            if (scriptTime < 15)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 60)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 75)
                            {
                                info[4] = 2;
                            }
                        }
                        else if (scriptTime < 10)
                        {
                            info[4] = 1;
                        }
                        else if (scriptTime < 40)
                        {
                            info[4] = 0;
                        }
                        else if (scriptTime < 50)
                        {
                            info[4] = 2;
                        }
                        break;
                    }
                    case 33:
                    {
                        // Rotated body 18. mealMode_ picks one of three speeds with the same
                        // order, frame 1 then 0 then 2. Mode 0 switches at 8, 32 and 40, mode 1 at
                        // 10, 40 and 50, and mode 2 at 12, 48 and 60. After the last edge, or for
                        // any other mode, frame 3 stays.
                        info[3] = apdat_.GetRotateBody(18, this.dir_);
                        info[4] = 3;
                        if (this.mealMode_ == 0)
                        {
                            if (scriptTime < 8)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 32)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 40)
                            {
                                info[4] = 2;
                            }
                        }
                        else if (this.mealMode_ == 1)
                        {
                            if (scriptTime < 10)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 40)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 50)
                            {
                                info[4] = 2;
                            }
                        }
                        else if (this.mealMode_ == 2)
                        {
                            if (scriptTime < 12)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 48)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 60)
                            {
                                info[4] = 2;
                            }
                        }
                        break;
                    }
                    case 34:
                    {
                        // Rotated body 22. No default frame is set here, so past the last band, or
                        // with a mealMode_ other than 0 to 2, the frame set before this switch
                        // stays. The final wrap then applies body 22's frame count to it. Each
                        // mode plays frame 0, then frame 2 for an equally long band, then
                        // alternates frames 4 and 5. Mode 0 uses 6-tick opening bands and then
                        // 9-tick bands up to 84, mode 1 uses 8 and 12 up to 136, and mode 2 uses
                        // 10 and 15 up to 170.
                        info[3] = apdat_.GetRotateBody(22, this.dir_);
                        if (this.mealMode_ == 0)
                        {
                            if (scriptTime < 6)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 12)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 21)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 30)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 39)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 48)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 57)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 66)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 75)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 84)
                            {
                                info[4] = 5;
                            }
                        }
                        else if (this.mealMode_ == 1)
                        {
                            if (scriptTime < 8)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 16)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 28)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 40)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 52)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 64)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 76)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 88)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 100)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 112)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 124)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 136)
                            {
                                info[4] = 5;
                            }
                        }
                        else if (this.mealMode_ == 2)
                        {
                            if (scriptTime < 10)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 20)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 35)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 50)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 65)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 80)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 95)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 110)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 125)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 140)
                            {
                                info[4] = 5;
                            }
                            else if (scriptTime < 155)
                            {
                                info[4] = 4;
                            }
                            else if (scriptTime < 170)
                            {
                                info[4] = 5;
                            }
                        }
                        break;
                    }
                    case 35:
                    {
                        info[3] = apdat_.GetRotateBody(26, this.dir_);
                        info[4] = 0;
                        // Rotated body 26 with frame 0. Mode 0 holds frame 0 until 15, then
                        // repeats 17-tick rounds of frame 1 for 4 ticks, 2 for 4 and 0 for 9,
                        // ending at 108. Mode 1 holds frame 0 until 18, then repeats 24-tick
                        // rounds of 6, 6 and 12, ending at 150. Mode 2 holds frame 0 until 22,
                        // then repeats 32-tick rounds of 8, 8 and 16, ending at 198. After the
                        // end, or for other modes, frame 0 stays.
                        if (this.mealMode_ == 0)
                        {
                            if (scriptTime < 6)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 15)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 19)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 23)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 32)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 36)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 40)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 49)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 53)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 57)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 66)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 70)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 74)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 83)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 87)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 91)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 100)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 104)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 108)
                            {
                                info[4] = 2;
                            }
                        }
                        else if (this.mealMode_ == 1)
                        {
                            if (scriptTime < 6)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 18)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 24)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 30)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 42)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 48)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 54)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 66)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 72)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 78)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 90)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 96)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 102)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 114)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 120)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 126)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 138)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 144)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 150)
                            {
                                info[4] = 2;
                            }
                        }
                        else if (this.mealMode_ == 2)
                        {
                            if (scriptTime < 6)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 22)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 30)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 38)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 54)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 62)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 70)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 86)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 94)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 102)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 118)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 126)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 134)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 150)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 158)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 166)
                            {
                                info[4] = 2;
                            }
                            else if (scriptTime < 182)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < 190)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < 198)
                            {
                                info[4] = 2;
                            }
                        }
                        break;
                    }
                    case 36:
                    {
                        // cookTime_ is expected to be above 0, because the tail band below takes a
                        // remainder by it.
                        int cookTime = this.cookTime_;
                        int cookBody = 50;
                        // Needs makeRecipe_ set. Its cook type picks the body: 54 when check 4
                        // passes, 50 otherwise.
                        if (apdat_.cookTypeData_[this.makeRecipe_.cookType_].Check(4))
                        {
                            cookBody = 54;
                        }
                        info[3] = apdat_.GetRotateBody(cookBody, (int)this.dir_);
                        info[4] = 0;
                        // A time of 0 or less keeps frame 0. Example with cookTime 20: time 15
                        // gives frame 1. Time 25 becomes 5 after the subtraction, and 5 % 20 is
                        // under 10, so frame 2. Time 33 becomes 13, so frame 3, and time 45
                        // becomes 25, which wraps to 5, so frame 2 again. Frames 2 and 3 keep
                        // alternating every half cook time.
                        if (scriptTime > 0)
                        {
                            if (scriptTime < cookTime / 2)
                            {
                                info[4] = 0;
                            }
                            else if (scriptTime < cookTime)
                            {
                                info[4] = 1;
                            }
                            else
                            {
                                scriptTime -= cookTime;
                                info[4] = 2;
                                if (scriptTime % cookTime >= cookTime / 2)
                                {
                                    info[4] = 3;
                                }
                                // Drawing the dish needs visit_ and workshop_ to be set. The dish
                                // sits 10 px across and 5 px down per DIRECT4 step of the visit's
                                // rotation, then 10 higher.
                                if (this.sushi_ != null)
                                {
                                    int[] dish = this.AddPaintInfo();
                                    int rotateDirect = this.visit_.GetRotateDirect();
                                    dish[0] = 9;
                                    // The dish entry, kind 9, starts from the body's depth and
                                    // screen position, so any node or state offsets already
                                    // applied to the body carry over to it.
                                    dish[2] = info[2];
                                    dish[5] = info[5];
                                    dish[6] = info[6];
                                    dish[5] += 5 * AppData.DIRECT4[rotateDirect][0] * 2;
                                    dish[6] += 5 * AppData.DIRECT4[rotateDirect][1] * 1 - 10;
                                    // Workshop model 17 sets its own dish spot from the
                                    // anchor of its current sprite, which replaces the
                                    // direction-based position.
                                    if (this.workshop_.model_.id_ == 17)
                                    {
                                        kairo.unity.ui.Seb workSeb = this.workshop_.model_.GetSeb();
                                        // The anchor is read from slots 6 and 7 of sprite 0 at the
                                        // workshop's current frame. It is added to the workshop
                                        // chip's drawn position and the view offset, so the body's
                                        // node offsets do not apply here.
                                        int[] workSprite = workSeb.GetSprite(this.workshop_.frame_, 0);
                                        dish[5] = this.workshop_.mapchip_.drawX_ + workSprite[6] + offsetX;
                                        dish[6] = this.workshop_.mapchip_.drawY_ + workSprite[7] + offsetY;
                                    }
                                    // Rotations 1 and 2 move the dish 4000 up the depth order; all
                                    // other rotations move it 1000 down.
                                    if (rotateDirect == 1)
                                    {
                                        dish[2] += 4000;
                                    }
                                    else if (rotateDirect == 2)
                                    {
                                        dish[2] += 4000;
                                    }
                                    else
                                    {
                                        dish[2] -= 1000;
                                    }
                                }
                            }
                        }
                        break;
                    }
                    case 37:
                    {
                        // A time of -1 shows rotated body 6. Otherwise the character uses body
                        // 30 with 20000 extra depth, at frame 0 for the first step
                        // ticks and frame 1 after.
                        if (scriptTime == -1)
                        {
                            info[3] = apdat_.GetRotateBody(6, (int)this.dir_);
                            info[4] = 0;
                        }
                        else
                        {
                            int step = 2;
                            // The model-17 workshop triples the opening step, from 2 ticks to
                            // 6.
                            if (this.workshop_ != null && this.workshop_.model_.id_ == 17)
                            {
                                step *= 3;
                            }
                            info[3] = apdat_.GetRotateBody(30, this.dir_);
                            info[4] = 1;
                            info[2] += 20000;
                            // A negative time other than -1 keeps frame 1 here. A time of step or
                            // more also keeps frame 1, so frame 0 shows only from 0 up to step.
                            if (scriptTime < 0)
                            {
                                info[4] = 1;
                            }
                            else if (scriptTime < step)
                            {
                                info[4] = 0;
                            }
                        }
                        break;
                    }
                    case 38:
                    {
                        // Rotated body 58 shows at frame 0 for times below 4, including negative
                        // ones, and at frame 1 for 4 to 7. From 8 on, rotated body 6 shows at
                        // frame 0.
                        info[3] = apdat_.GetRotateBody(58, (int)this.dir_);
                        info[4] = 0;
                        if (scriptTime < 4)
                        {
                            info[4] = 0;
                        }
                        else if (scriptTime < 8)
                        {
                            info[4] = 1;
                        }
                        else
                        {
                            info[3] = apdat_.GetRotateBody(6, (int)this.dir_);
                            info[4] = 0;
                        }
                        if (scriptTime < 4)
                        {
                            // rotate is how far the rotated body lies from the unrotated body 58.
                            // The plate is added only for times below 4, when info[3] still holds
                            // the body-58 pose. Rotations 0 and 3 put the plate right or left and
                            // 16 up, with depth minus 10. Rotations 1 and 2 put it left, 13 up,
                            // with depth plus 10. Any other value leaves the plate at the body's
                            // position and depth.
                            int rotate = info[3] - 58;
                            int[] plate = this.AddPaintInfo();
                            plate[0] = 9;
                            plate[2] = info[2];
                            plate[5] = info[5];
                            plate[6] = info[6];
                            if (rotate == 0)
                            {
                                plate[5] += 11;
                                plate[6] += -16;
                                plate[2] -= 10;
                            }
                            else if (rotate == 1)
                            {
                                plate[5] += -9;
                                plate[6] += -13;
                                plate[2] += 10;
                            }
                            else if (rotate == 2)
                            {
                                plate[5] += -11;
                                plate[6] += -13;
                                plate[2] += 10;
                            }
                            else if (rotate == 3)
                            {
                                plate[5] += 10;
                                plate[6] += -16;
                                plate[2] -= 10;
                            }
                        }
                        break;
                    }
                    case 39:
                    {
                        info[4] = 0;
                        // Empty bands keep the body chosen earlier. For type 0 the body switches
                        // between 35 and 15. For other types, limit
                        // accumulates and rotated body 17 is shown in two bands.
                        if (this.type_ == 0)
                        {
                            // Type 0 bands: body 35 for times 5 to 14, body 15 for 20 to 29 and
                            // body 35 again for 35 to 46, with frame 0 throughout.
                            if (scriptTime < 5)
                            {
                            }
                            else if (scriptTime < 15)
                            {
                                info[3] = apdat_.GetRotateBody(35, this.dir_);
                            }
                            else if (scriptTime < 20)
                            {
                            }
                            else if (scriptTime < 30)
                            {
                                info[3] = apdat_.GetRotateBody(15, this.dir_);
                            }
                            else if (scriptTime < 35)
                            {
                            }
                            else if (scriptTime < 47)
                            {
                                info[3] = apdat_.GetRotateBody(35, this.dir_);
                            }
                        }
                        else
                        {
                            // limit grows 10, 30, 51, 61. Rotated body 17 shows for times 10 to
                            // 29, and its frame flips every 4 ticks: time 10 gives 0, 12 gives 1
                            // and 16 gives 0. It shows again for 51 to 60 at frame 1.
                            int limit = 10;
                            if (scriptTime < limit)
                            {
                            }
                            else if (scriptTime < (limit += 20))
                            {
                                info[3] = apdat_.GetRotateBody(17, this.dir_);
                                info[4] = scriptTime / 4 % 2;
                            }
                            else if (scriptTime < (limit += 21))
                            {
                            }
                            else if (scriptTime < (limit += 10))
                            {
                                info[3] = apdat_.GetRotateBody(17, this.dir_);
                                info[4] = 1;
                            }
                        }
                        break;
                    }
                    case 40:
                    {
                        if (this.type_ == 0)
                        {
                            // prevBody keeps the body chosen before this case, so the bands that
                            // restore it fall back to the visit, state or default pose. Their
                            // frame stays at the 0 set here.
                            int prevBody = info[3];
                            info[3] = apdat_.GetRotateBody(38, this.dir_);
                            info[4] = 0;
                            // Needs at least three script entries. script[2] picks one of three
                            // timings; any other value leaves body 38 at frame 0.
                            if (script[2] == 0)
                            {
                                // Timing 0: body 15 for 8 to 17, then body 38 from 27 to 50 with
                                // the frame flipping every 3 ticks from 0. Body 15 again for 60 to
                                // 69, and body 35 from 75 on. All other bands use prevBody.
                                if (scriptTime < 8)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 18)
                                {
                                    info[3] = apdat_.GetRotateBody(15, this.dir_);
                                }
                                else if (scriptTime < 27)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 30)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 33)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 36)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 39)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 42)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 45)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 48)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 51)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 60)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 70)
                                {
                                    info[3] = apdat_.GetRotateBody(15, this.dir_);
                                }
                                else if (scriptTime < 75)
                                {
                                    info[3] = prevBody;
                                }
                                else
                                {
                                    info[3] = apdat_.GetRotateBody(35, this.dir_);
                                }
                            }
                            else if (script[2] == 1)
                            {
                                // Timing 1 opens like timing 0 but flips frames in 2-tick steps
                                // from 27 to 38. It then shows body 15 for 45 to 54 and body 35
                                // from 60 on.
                                if (scriptTime < 8)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 18)
                                {
                                    info[3] = apdat_.GetRotateBody(15, this.dir_);
                                }
                                else if (scriptTime < 27)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 29)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 31)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 33)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 35)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 37)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 39)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 45)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 55)
                                {
                                    info[3] = apdat_.GetRotateBody(15, this.dir_);
                                }
                                else if (scriptTime < 60)
                                {
                                    info[3] = prevBody;
                                }
                                else
                                {
                                    info[3] = apdat_.GetRotateBody(35, this.dir_);
                                }
                            }
                            else if (script[2] == 2)
                            {
                                // Timing 2 is the shortest: prevBody until 5, 2-tick frame flips
                                // from 5 to 12, body 15 for 20 to 29 and body 35 from 35 on.
                                if (scriptTime < 5)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 7)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 9)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 11)
                                {
                                    info[4] = 0;
                                }
                                else if (scriptTime < 13)
                                {
                                    info[4] = 1;
                                }
                                else if (scriptTime < 20)
                                {
                                    info[3] = prevBody;
                                }
                                else if (scriptTime < 30)
                                {
                                    info[3] = apdat_.GetRotateBody(15, this.dir_);
                                }
                                else if (scriptTime < 35)
                                {
                                    info[3] = prevBody;
                                }
                                else
                                {
                                    info[3] = apdat_.GetRotateBody(35, this.dir_);
                                }
                            }
                        }
                        else
                        {
                            // For other types the frame is fixed at 0. Empty bands keep the
                            // earlier body, and set bands show rotated body 17.
                            info[4] = 0;
                            // script[2] 0 shows rotated body 17 for times 5 to 14 and 58 to 67.
                            // Timing 1 uses 5 to 14 and 43 to 52, and timing 2 only 19 to 28. Any
                            // other value leaves the earlier body.
                            if (script[2] == 0)
                            {
                                if (scriptTime < 5)
                                {
                                }
                                else if (scriptTime < 15)
                                {
                                    info[3] = apdat_.GetRotateBody(17, this.dir_);
                                }
                                else if (scriptTime < 58)
                                {
                                }
                                else if (scriptTime < 68)
                                {
                                    info[3] = apdat_.GetRotateBody(17, this.dir_);
                                }
                            }
                            else if (script[2] == 1)
                            {
                                if (scriptTime < 5)
                                {
                                }
                                else if (scriptTime < 15)
                                {
                                    info[3] = apdat_.GetRotateBody(17, this.dir_);
                                }
                                else if (scriptTime < 43)
                                {
                                }
                                else if (scriptTime < 53)
                                {
                                    info[3] = apdat_.GetRotateBody(17, this.dir_);
                                }
                            }
                            else if (script[2] == 2)
                            {
                                if (scriptTime < 19)
                                {
                                }
                                else if (scriptTime < 29)
                                {
                                    info[3] = apdat_.GetRotateBody(17, this.dir_);
                                }
                            }
                        }
                        break;
                    }
                    case 46:
                    {
                        // The frame comes from GetBodyFrame with the script time instead of
                        // frame_, so this animation follows the script clock.
                        info[3] = apdat_.GetRotateBody(74, (int)this.dir_);
                        info[4] = apdat_.GetBodyFrame(info[3], scriptTime);
                        break;
                    }
                    case 49:
                    {
                        // Rotated body 78 shows frame 4 for times below 16 and frame 0 after that.
                        info[3] = apdat_.GetRotateBody(78, (int)this.dir_);
                        info[4] = 0;
                        if (scriptTime < 16)
                        {
                            info[4] = 4;
                        }
                        break;
                    }
                }
            }
            // The frame is wrapped into the chosen body's frame count on every path, including
            // overwriteSeb_, so the timelines above may produce any non-negative frame. For
            // example, frame 9 on a body with 4 frames becomes 1.
            info[4] %= apdat_.resBody_.seb[info[3]].GetMaxFrame();
            // The test passes only when the body index is exactly 8. The extra entry is a full
            // copy of the main entry taken after the wrap, with its depth 2 higher. Its body stays
            // 8, because 8 + (info[3] - 8) is 8.
            if (8 <= info[3] && info[3] <= 8)
            {
                int[] copy = this.AddPaintInfo();
                Array.Copy(info, 0, copy, 0, info.Length);
                copy[2] = info[2] + 2;
                copy[3] = 8 + (info[3] - 8);
            }
            // The head position is read from the physique variant of the final body at the wrapped
            // frame. The first sprite whose part id is 0 or 1 sets it. If no sprite matches,
            // headCenterX_ and headTopY_ keep their earlier values.
            int physiqueSeb = AppData.GetPhysiqueSeb(ch.physique_, info[3]);
            int[][] sprites = apdat_.resBody_.seb[physiqueSeb].GetSprites(info[4]);
            for (int i = 0; i < sprites.Length; i++)
            {
                int[] sprite = sprites[i];
                int partId = sprite[1];
                if (partId == 0 || partId == 1)
                {
                    // The offsets are removed so the head is in the same space as drawX_ and
                    // drawY_. Example: info[5] 130 with offsetX 30, sprite x 8 to the left and
                    // sprite width 16 gives 100 - 8 + 8 = 100. The top is the sprite's center y
                    // minus 6, plus 4 for physique 1 or plus 2 for physique 2.
                    this.headCenterX_ = info[5] - offsetX + sprite[6] + sprite[4] / 2;
                    this.headTopY_ = info[6] - offsetY + sprite[7] + sprite[5] / 2 - 6;
                    if (ch.physique_ == 1)
                    {
                        this.headTopY_ += 4;
                    }
                    if (ch.physique_ == 2)
                    {
                        this.headTopY_ += 2;
                    }
                    break;
                }
            }
            // No item is drawn for sushi states 0, 4 and 5. By default the item sits 1000 below
            // the body in depth.
            if (this.sushi_ != null && this.sushi_.state_ != 0 && this.sushi_.state_ != 5 && this.sushi_.state_ != 4)
            {
                int[] item = this.AddPaintInfo();
                // The item entry has kind 9. Its offsets start at 0 and stay 0 unless a branch
                // below sets them.
                item[0] = 9;
                item[2] = info[2] - 1000;
                int itemOffsetX = 0;
                int itemOffsetY = 0;
                // In sushi state 1, offsets are set only for frames 1 and 2 while facing RIGHT,
                // LEFT, LOWER_LEFT or UPPER_RIGHT. Any other facing or frame leaves the item at
                // the body's position. RIGHT and LEFT use the same offsets mirrored in x.
                if (this.sushi_.state_ == 1)
                {
                    if (this.dir_ == Human.DIR.RIGHT)
                    {
                        if (info[4] == 1)
                        {
                            itemOffsetX = 14;
                            itemOffsetY = -13;
                        }
                        else if (info[4] == 2)
                        {
                            itemOffsetX = 14;
                            itemOffsetY = -17;
                        }
                    }
                    else if (this.dir_ == Human.DIR.LEFT)
                    {
                        if (info[4] == 1)
                        {
                            itemOffsetX = -14;
                            itemOffsetY = -13;
                        }
                        else if (info[4] == 2)
                        {
                            itemOffsetX = -14;
                            itemOffsetY = -17;
                        }
                    }
                    else if (this.dir_ == Human.DIR.LOWER_LEFT)
                    {
                        if (info[4] == 1)
                        {
                            itemOffsetX = -11;
                            itemOffsetY = -8;
                        }
                        else if (info[4] == 2)
                        {
                            itemOffsetX = -14;
                            itemOffsetY = -5;
                        }
                    }
                    else if (this.dir_ == Human.DIR.UPPER_RIGHT)
                    {
                        if (info[4] == 1)
                        {
                            itemOffsetX = 12;
                            itemOffsetY = -8;
                        }
                        else if (info[4] == 2)
                        {
                            itemOffsetX = 15;
                            itemOffsetY = -4;
                        }
                    }
                    item[5] = info[5] + itemOffsetX;
                    item[6] = info[6] + itemOffsetY;
                    if (info[4] == 2)
                    {
                        // At frame 2 the depth comes from the visit's chip, so visit_ must be set.
                        // It is the chip depth at the y anchor of lane sprite 0 for the visit's
                        // frame, plus 1000, plus how far the item's top (topY + itemOffsetY) lies
                        // below the chip's drawn y. Example: topY 160, itemOffsetY -17 and chip
                        // drawY 120 add 23.
                        int[] laneSprite = apdat_.resLane_.seb[0].GetSprite(this.visit_.frame_, 0);
                        item[2] = this.visit_.mapchip_.GetDepth(laneSprite[7]) + 1000 + (topY + itemOffsetY) - this.visit_.mapchip_.drawY_;
                    }
                }
                else if (this.sushi_.state_ == 3)
                {
                    // Like the cooking dish, the item position and depth side follow the visit's
                    // rotation. Rotations 1 and 2 add 10 to the depth, and rotations 0 and 3
                    // subtract it.
                    int rotateDirect = this.visit_.GetRotateDirect();
                    item[2] = info[2];
                    item[5] = info[5];
                    item[6] = info[6];
                    // Needs visit_. A rotation outside 0 to 3 leaves the item at the body's
                    // position and depth.
                    if (rotateDirect == 1)
                    {
                        item[5] += 3;
                        item[6] += -10;
                        item[2] += 10;
                    }
                    else if (rotateDirect == 2)
                    {
                        item[5] += -15;
                        item[6] += -11;
                        item[2] += 10;
                    }
                    else if (rotateDirect == 0)
                    {
                        item[5] += 12;
                        item[6] += -17;
                        item[2] -= 10;
                    }
                    else if (rotateDirect == 3)
                    {
                        item[5] += -10;
                        item[6] += -22;
                        item[2] -= 10;
                    }
                }
                else
                {
                    // Remaining drawn states, such as 2, hold the item ahead of the feet along the
                    // facing. A direction step of (a, b) moves it by (8a, 4b), or by (4a, 2b) for
                    // LOWER_LEFT and UPPER_RIGHT, where reach drops to 2.
                    int reach = 4;
                    if (this.dir_ == Human.DIR.LOWER_LEFT || this.dir_ == Human.DIR.UPPER_RIGHT)
                    {
                        reach = 2;
                    }
                    itemOffsetX = reach * AppData.DIRECT4[(int)this.dir_][0] * 2;
                    itemOffsetY = reach * AppData.DIRECT4[(int)this.dir_][1] * 1;
                    item[5] = info[5] + itemOffsetX;
                    // y is built from drawY and the view offset rather than from the body entry's
                    // y, so h_, the chip lifts and node offsets do not move the item. Its depth
                    // stays 1000 below the body, as set above.
                    item[6] = drawY + offsetY + itemOffsetY - 10;
                }
            }
        }
	}
}
