using System;

using kairo.unity;
using kairo.unity.math;

using data;
using game;

using main;


namespace form
{
	public partial class GameForm : MyFormBase
	{

		// ============================================================
		public void MakeZObjects(int[] frontClips)
		{
			var timeEffect = apdat_.IsTimeEffectEnable();
			var shadowEnable = apdat_.save_.ints[/*IV.SHADOW*/10] == 1;
			var isStore = !sceneMode_;
			var active = Active();
			var isCustomerState = active && (state_ == 0 || state_ == 5);

			// Shoppers are hidden only while a road is being placed (state 2) or removed (state
			// 3), the preview has a start cell, the blink counter is below 10, and a front clip
			// list was given.
			bool isConstructToRoad = frontClips != null && buildRoadStartX_ != -1 && this.constructBlinkWait_ < 10 &&
				(
						(this.state_ == 2 && apdat_.chipModels_[this.buildNo_].type_ == 3) ||
						(this.state_ == 3 && destructRoadModel_ != -1 && apdat_.chipModels_[destructRoadModel_].type_ == 3)
				);

			// coordinate setting.		
			int offX = -camX_;
			int offY = VIEW_Y - camY_;


			MakeZMapChips(frontClips);


			errLine_ = 13;

			for ( int i = 0 ; i < apdat_.allHumans_.elementCount ; i++ )
			{
				Human person = (Human)apdat_.allHumans_.elementData[i];
				if ( person.draw_ == false )
				{
					continue;
				}
				if ( isConstructToRoad )
				{
					var cellLocation = apdat_.map_.GetCellLocation((int)person.x_, (int)person.y_);
					var mapChip = apdat_.map_.mapchips_[cellLocation[1]][cellLocation[0]];
					// A cell whose lane entry is not -1 lies under the road preview, so a person
					// standing there is skipped.
					if ( buildMapLane_[mapChip.yi_][mapChip.xi_] != -1 )
					{
						continue;
					}
					// A person inside a building is also hidden when any cell of that building
					// touches the preview, not only the cell they stand on.
					var owningBuilding = mapChip.GetBuilding();
					if ( owningBuilding != null )
					{
						var isThroughOtherBuilding = true;
						// Scans every cell of the building; one cell under the road preview is
						// enough to hide the person, and the outer condition stops scanning once
						// one is found.
						for ( int mY = 0 ; mY < owningBuilding.mapchips_.Length && isThroughOtherBuilding ; mY++ )
						{
							for ( int mX = 0 ; mX < owningBuilding.mapchips_[mY].Length ; mX++ )
							{
								mapChip = owningBuilding.mapchips_[mY][mX];
								if ( buildMapLane_[mapChip.yi_][mapChip.xi_] != -1 )
								{
									isThroughOtherBuilding = false;
									break;
								}
							}
						}
						if ( isThroughOtherBuilding ==false )
						{
							continue;
						}
					}
				}

				var location = apdat_.map_.GetCellLocation((int)person.x_, (int)person.y_);
				var standChip = apdat_.map_.mapchips_[location[1]][location[0]];
				int layer = 0;
				int addClip = 0;

				int alpha = 255;
				if ( timeEffect )
				{
					// With the time effect on, a person takes the alpha of the cell they stand on,
					// so they darken with the tile under them.
					alpha = standChip.alpha_;
				}
				for ( int j = 0 ; j < person.paintNum_ ; j++ )
				{
					int[] clip = person.paintInfo_[j];
					// A -1 object number is replaced with this person's index in allHumans_ and
					// written back into paintInfo_, so later frames keep the index.
					if ( clip[1] == -1 )
					{
						clip[1] = i;
					}
					apdat_.InsertGameObject(
					/*		 int layer,			int Type		int Object3dNo		int z_depth	*/
					layer,		clip[0],		clip[1],		clip[2],
					/*int Chip			int angle		int x			int y	*/
					clip[3], clip[4], clip[5], clip[6],
					/*int addclip		int timeframe		int alpha*/
					addClip, clip[8], alpha);
				}

				// When inactive, only the body is drawn; balloons, icons and balloon timers stay
				// frozen.
				if ( active == false )
				{
					continue;
				}

				if ( person.drawFukidashiNo_ != -1 )
				{
					var fukidashiX = person.headCenterX_;
					// The balloon sits 6 pixels above the head top, and 8 more (14 in all) while a
					// satisfaction or appetite effect is running, so the two do not overlap.
					var fukidashiY = person.headTopY_ - 2 - 4;

					if ( person.addSatisfactionFrame_ > 0 || person.addAppetiteFrame_ > 0 )
					{
						fukidashiY -= 8;

					}

					// Depth is one above the person's back-face depth, so the balloon draws just
					// in front of its owner.
					apdat_.InsertGameObject(
					/*		 int layer,			int Type		int Object3dNo			int z_depth	*/
					0/*GAMECLIP.LAYER0*/,		0/*GT3_*/,		-1 /*noene*/, person.paintInfo_[/*FACE*/0/*BACK*/][/*Z*/2] + 1,
					/*int Chip			int angle							int x			int y	*/
					9/*chipNo*/, person.drawFukidashiNo_, fukidashiX, fukidashiY,
					/*int addclip		int timeframe				int alpha*/
					0, person.drawFukidashiTime_, 255);

					// user inscription flag off.
					if ( (person.drawFukidashiTime_ += 1) >= person.drawFukidashiTimeMax_ )
					{
						// The timer advances once per call; when it reaches its maximum the
						// balloon is cleared and the pending balloon branch below can run again.
						person.drawFukidashiNo_ = -1;
					}
				}
				else if ( person.fukidashiNo_ != -1 && person.fukidashiDelay_ <= 0 && state_ == 0 )
				{
					int fukidashiX = person.headCenterX_;
					int fukidashiY = person.headTopY_ - 2 - 4;
					if ( person.addSatisfactionFrame_ > 0 || person.addAppetiteFrame_ > 0 )
					{
						fukidashiY -= 8;

					}

					int fukidashiNo = person.fukidashiNo_;
					// This balloon number passes the plate count as its object number so the count
					// can be shown with it; every other balloon passes -1.
					if ( fukidashiNo == 38/*FUKIDASHI_NO.EXC_DISH_ORDER*/ )
					{
						apdat_.InsertGameObject(
						/*		 int layer,			int Type		int Object3dNo			int z_depth	*/
						0/*GAMECLIP.LAYER0*/,		12/*placeNo*/,		person.plates_.elementCount,	person.paintInfo_[0/*F*/][2/*Z*/] + 1,
						/*int Chip			int angle							int x			int y	*/
						9/*chipNo*/,	person.fukidashiNo_, fukidashiX, fukidashiY,
						/*int addclip		int timeframe					int alpha*/
						0,	person.fukidashiTime_,	255);
					}
					else
					{
						apdat_.InsertGameObject(
						/*		 int layer,			int Type		int Object3dNo			int z_depth	*/
						0/*GAMECLIP.LAYER0*/,		0/*GT3_*/,		-1 /*noene*/, person.paintInfo_[/*FACE*/0/*BACK*/][/*Z*/2] + 1,
						/*int Chip			int angle							int x			int y	*/
						9/*chipNo*/,	person.fukidashiNo_, fukidashiX, fukidashiY,
						/*int addclip		int timeframe			int alpha*/
						0, person.fukidashiTime_, 255);
					}
				}

				// Icons below are drawn only in states 0 and 5 while active.
				if ( isCustomerState == false )
				{
					continue;
				}

				if ( person.customerType_ == 1 /*C_STORE*/ && person.addAppetiteFrame_ > 0 )
				{
					var iconX = person.headCenterX_;
					var iconY = person.headTopY_ - 2 - 5;
					var depthRect = apdat_.GetBRectSeb(apdat_.resCom_.seb[52/*BLURB*/], iconX, iconY, 0);
					// The icon rectangle is widened by 10 pixels on each side before the on-screen
					// test, so icons near the screen edge are not culled too early.
					if ( KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, offX + depthRect[0] - 10,
						offY + depthRect[1], depthRect[2] + 20, depthRect[3]) )
					{

						// Adding 10000 to the back-face depth puts the icon in front of nearby
						// objects as well as its owner.
						apdat_.InsertGameObject(
						/*		 int layer,			int Type		int Object3dNo	int z_depth	*/
						0/*GAMECLIP.LAYER0*/,		17/*BALLOON_HUMAN_INFO_3D_*/,		i,		person.paintInfo_[0/*BACK*/][2/*Z*/] + 10000,
						/*int Chip			int angle					int x			int y	*/
						0,					0, iconX, iconY,
						/*int addclip		int timeframe				int alpha*/
						0, -1, 255);
					}
				}
				else
				{					bool tourist_satisfy = person.customerType_ == 1/*C_STORE*/ && (person.addSatisfactionFrame_ > 0 || focus_ == person);
					if ( tourist_satisfy == true )
					{
						var iconX = person.headCenterX_;
						var iconY = person.headTopY_ - 2 - 5;
						var info = apdat_.GetBRectSeb(apdat_.resCom_.seb[52/*BLURB*/], iconX, iconY,
							0);
					if ( KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, offX + info[0] - 10,
						offY + info[1], info[2] + 20, info[3]) )
						{
						apdat_.InsertGameObject(
						/*		 int layer,			int Type		int Object3dNo	int z_depth	*/
						0/*GAMECLIP.LAYER0*/,		13/*BALLOON_HUMAN_INFO_3D_IDOL*/,		i,		person.paintInfo_[0/*BACK*/][2/*Z*/] + 10000,
						/*int Chip			int angle					int x			int y	*/
						0,					0, iconX, iconY,
						/*int addclip		int timeframe				int alpha*/
						0, -1, 255);
						}
					}
					else
					{
						if ( person.slipFrame_ > 0 )
						{
							var iconX = person.headCenterX_;
							var iconY = person.headTopY_ - 2 - 5;
							var info = apdat_.GetBRectSeb(apdat_.resCom_.seb[52/*BLURB*/],
								iconX, iconY, 0);
						if ( KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, offX + info[0] - 10,
							offY + info[1], info[2] + 20, info[3]) )
							{
							apdat_.InsertGameObject(
							/*		 int layer,			int Type		int Object3dNo	int z_depth	*/
							0/*GAMECLIP.LAYER0*/,		14/*BALLOON_HUMAN_INFO_3D_SLIP*/,		i,		person.paintInfo_[0/*BACK*/][2/*Z*/] + 10000,
							/*int Chip			int angle					int x			int y	*/
							0,					0, iconX, iconY,
							/*int addclip		int timeframe				int alpha*/
							0, -1, 255);
							}
						}
					}


					int[] firstScript = person.GetFirstScript();
					// The price icon shows only when the first script entry is a price step, no
					// balloon is pending or drawing, and an order exists.
					if ( firstScript != null && firstScript[0] == 25/*price*/ && person.fukidashiNo_ == -1 && person.drawFukidashiNo_ == -1 && person.order_ != null )
					{
						// willingness of person.
						if ( firstScript[1] < 60 || focus_ == person )
						{
							int iconX = person.headCenterX_;
							int iconY = person.headTopY_ - 2;
							if ( tourist_satisfy == true )
							{
								// When the satisfaction icon is also showing, the price icon moves
								// up 10 pixels, and 14 pixels left for the focused person.
								iconY -= 10;
								if ( focus_ == person )
								{
									iconX -= 14;
								}
							}
							// in display screen?
							if ( KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, offX + iconX - 30,
								offY + iconY - 20, iconX + 60, iconY + 40) )
							{
								apdat_.InsertGameObject(
								/*		 int layer,			int Type		int Object3dNo	int z_depth	*/
								0/*GAMECLIP.LAYER0*/,		15,		i,		person.paintInfo_[0/*BACK*/][2/*Z*/] + 10000,
								/*int Chip			int angle					int x			int y	*/
								0,					firstScript[1], iconX, iconY,
								/*int addclip		int timeframe				int alpha*/
								0, -1, 255);
							}
						}
					}
				}
			}

			// trays n other.
			for ( int i = 0 ; i < apdat_.allHumans_.elementCount ; i++ )
			{
				Human human = (Human)apdat_.allHumans_.elementData[i];
				// Plates are drawn only for humans of type 1 with at least one plate whose seat
				// model has type 3.
				if ( human.type_ != 1/*K_COOK*/ || human.plates_ == null ||
						human.plates_.elementCount == 0 || human.seat_ == null || human.seat_.model_.type_ != 3 )
				{
					continue;
				}
				var building = human.seat_;
				var direction = building.GetCounterDirect();
				if ( direction == -1 )
				{
					continue;
				}
				var owningMapChip = building.mapchip_;
				var seatOffset = building.GetChairOffset();
				int dirSize = 4;
				// Directions 1 and 2 move half as far from the seat as directions 0 and 3; for
				// example dirSize 4 gives an X shift of 4 × DIRECT4 × 2.
				if ( direction == 2/*DIR_RUR*/ || direction == 1/*DIR_RDR*/ )
				{
					dirSize = 2;
				}
				int objectMoveX = dirSize * main.AppData.DIRECT4[direction][0] * 2;
				int objectMoveY = dirSize * main.AppData.DIRECT4[direction][1] * 1;
				if ( direction == 0/*DIR_DDR*/ )
				{
					objectMoveX -= 12;
					objectMoveY -= 6;
				}
				else if ( direction == 3/*DIR_UUR*/ )
				{
					objectMoveX += 12;
					objectMoveY -= 6;
				}
				else if ( direction == 2/*DIR_RUR*/ )
				{
					objectMoveX -= 14;
					objectMoveY -= 7;
				}
				else if ( direction == 1/*DIR_RDR*/ )
				{
					objectMoveX += 14;
					objectMoveY -= 7;
				}
				int objectX = seatOffset[0] + owningMapChip.drawX_ + objectMoveX;
				int objectY = seatOffset[1] + owningMapChip.drawY_ + objectMoveY - 10;
				var objectInfo = apdat_.GetBRectSeb(apdat_.resGame_.seb[55/*WARES*/],
					objectX, objectY,
					AppData.Clamp(human.plates_.elementCount, 0, /*GameOBJECT.WARES*/apdat_.resGame_.seb[55].GetMaxFrame() - 1));
				var offObjDispX = offX + objectInfo[0] - 10;
				var offObjDispY = offY + objectInfo[1];
				// in display screen?
				if ( 0 <= offObjDispX + objectInfo[2] + 20 && 24/*VIEW_Y*/ <= offObjDispY + objectInfo[3] &&
						0 + VIEW_W >= offObjDispX && 24/*VIEW_Y*/ + VIEW_H >= offObjDispY )
				{
					// Depth is the screen row times 1000, minus 10 so the plate sorts just behind
					// objects on the same row; directions 1 and 2 add 10000 to come forward.
					int depth = (owningMapChip.drawY_ + seatOffset[1] + objectMoveY) * 1000 - 10;
					if ( direction == 2/*DIR_RUR*/ || direction == 1/*DIR_RDR*/ )
					{
						depth += 10000;
					}
					apdat_.InsertGameObject(
					/*		 int layer,			int Type			int Object3dNo				int z_depth	*/
					0/*GAMECLIP.LAYER0*/,		11/*GT3_PLATE_3D*/,		i,		depth,
					/*int Chip			int angle		int x			int y	*/
					0, 0, objectX, objectY,
					/*int addclip		int timeframe		int alpha*/
					0, -1, 255);
				}
			}

			i4_[0] = 0;
			i4_[1] = VIEW_Y;
			i4_[2] = VIEW_W;
			i4_[3] = VIEW_H;
			// Effects are drawn last, over the full view rectangle starting at VIEW_Y.
			apdat_.DrawEffect3D(0/*GAMECLIP.LAYER0*/, 0/*work*/, i4_);
		}

		public void MakeStaticsZMapChips()
		{
			var timeEffect = apdat_.IsTimeEffectEnable();
			var shadowEnable = apdat_.save_.ints[/*IV.SHADOW*/10] == 1;
			for ( int mapY = 0 ; mapY < apdat_.map_.mapchips_.Length ; mapY++ )
			{
				for ( int mapX = 0 ; mapX < apdat_.map_.mapchips_[mapY].Length ; mapX++ )
				{
					var mapChip = apdat_.map_.mapchips_[mapY][mapX];
					if ( mapChip == null )
					{
						continue;
					}
					var building = mapChip.building_;
					// A cell that belongs to a building draws with the building's model and frame,
					// not its own.
					var model = mapChip.building_ != null ? mapChip.building_.model_ : mapChip.model_;
					var frame = mapChip.building_ != null ? mapChip.building_.frame_ : mapChip.frame_;
					if ( model == null )
					{
						continue;
					}

					var positionX = mapChip.drawX_;
					var positionY = mapChip.drawY_;

					int zDepth = mapChip.drawY_ * 1000 - 10;
					int zOffset = 0;

					int alpha = 255;
					if ( timeEffect )
					{
						alpha = mapChip.alpha_;
					}

					int modelId = model.id_;
					// Frames marked in spaceTable_ draw the ground under the object first, one
					// depth step behind it.
					if ( model.spaceTable_ != null && 0 <= frame && frame < model.spaceTable_.Length && model.spaceTable_[frame] )
					{
						this.InsertGameObjectMapChip(positionX, positionY,
							zDepth - 1, zOffset, mapChip, mapChip.groundModel_, mapChip.groundFrame_, null, alpha, true);
					}

					// Only a building's anchor cell draws the building, so a multi-cell building
					// is drawn once.
					if ( building != null && building.mapchip_ != mapChip )
					{
						continue;
					}

					if ( building != null && building.buildWait_ > 0 )
					{
						continue;
					}
					// A cell with no building and model id 0 draws only ground.
					if ( mapChip.building_ == null && mapChip.model_.id_ == 0 )
					{
						continue;
					}

					if ( modelId == 6/*TABLE*/ )
					{
						// Table frames 0, 1, 6, 7, 8 and 11 are skipped here.
						if ( (1 << frame & (1 | 2 | 64 | 128 | 256 | 2048)) != 0 )
						{
							continue;
						}
					}

					InsertGameObjectMapChip(positionX, positionY,
						zDepth, zOffset, mapChip, modelId, frame, null, alpha, true);

				}
			}
		}
	}
}
