/*
 * Draws per-layer lists of game objects, each an int array with the kind of object at index 0, the
 * depth at index 2, the frame at 4, the position at 5 and 6, and a render ratio at 9 where 255
 * means normal. DrawZSortObjects dispatches on that kind to the matching drawer. Zsort reorders a
 * list in place by index 2, so drawing after sorting visits objects in ascending depth. Helpers
 * draw numbers from sprite glyphs, register and remove humans, and merge or clip rectangles.
 * GetContainRect and CompositeRect return shared buffers that the next call overwrites.
 */
namespace main {
	using System;
	using kairo = kairo;
	using java = java;
	using form = form;
	using game = game;
	using data = data;
	
public partial class AppData {
/// <summary>
/// Visits the first gameObjectSize_[zlist] entries and draws only kinds whose bit is set in
/// typeBits. For example, typeBits 6 (bits 1 and 2) draws only humans and map chips. Each kind
/// reads its own fields from the entry, and some cases write back into the entry.
/// </summary>
public void DrawZSortObjects(kairo.unity.ui.Graphics g, int zlist, int typeBits)
{
	game.Human human = null;
	data.Character chara = null;
	// nodraw is set unless the graphics is in operator 0 at ratio 255. While it is set, entries
	// with their own render ratio are skipped, and so are type 0 humans with workType_ 1.
	bool nodraw = !(g.GetRenderModeOperator() == 0 && g.GetRenderModeSrcRatio() == 255);
	// The same save slot is returned by GetQualityLevel, and here a value of 1 selects the
	// alternate drawing paths.
	bool techno = (save_.ints[10] == 1);
	int num = gameObjectSize_[zlist];
	int[][] temp_gameObjects = gameObjects_[zlist];
	kairo.unity.graphics.MeshManager mm = g.GetMeshManager();
	for (int i = 0; i < num; i++)
	{
		int[] obj = temp_gameObjects[i];
		int type = obj[0];
		// type check
		if ((typeBits & (1 << type)) == 0)
		{
			continue;
		}
		// renderMode check
		if (obj[9] != 255 && nodraw)
		{
			continue;
		}
		// renderMode set
		if (obj[9] != 255)
		{
			g.SetRenderMode(0, obj[9], 0);
		}
		// Depth comes from the sort key, so the mesh depth matches the order of drawing.
		// SetDepthFront after the loop restores it.
		mm.SetDepth(obj[2], false);
		// draw object
		switch (type)
		{
			case 0:
				DrawFukidashi(g, obj[5], obj[6], obj[4], obj[8]);
				break;
			case 12:
				DrawFukidashi_(g, obj[5], obj[6], obj[4], obj[8], obj[1]);
				apdat_.DrawNumImage(g, 26, string.Empty, obj[1], string.Empty, obj[5] - 6 - (form.MyFormBase.Jp() ? 0 : 7), obj[6] - 16, 0, 2);
				break;
			// human
			case 1:
				human = (game.Human)allHumans_.elementData[obj[1]];
				if (human.type_ == 0)
				{
					if (nodraw && human.workType_ == 1)
					{
						// With nodraw set, any entry reaching this point has obj[9] equal to 255,
						// so skipping the reset at the end of the loop leaves no render mode
						// changed.
						continue;
					}
					int[] listScript = (human.script_.elementCount == 0) ? null : (int[])human.script_.elementData[0];
					if (listScript != null)
					{
						// Script opcodes 44 and 45 share one animation driven by listScript[1].
						// Opcode 44 runs it backwards as 20 minus time. For example, a count of 5
						// under 44 gives time 15, which is the first step of the second half.
						if (listScript[0] == 44 || listScript[0] == 45)
						{
							int time = listScript[1];
							int dir = obj[3];
							if (listScript[0] == 44)
							{
								time = 20 - time;
							}
							if (human.workType_ == 0)
							{
								dir = BODY_SETS [10] [human.dir_];
								// This writes the frame back into the list entry, so it stays set
								// for later passes over the same entry.
								obj[4] = 2;
							}
							else
							{
								dir = BODY_SETS [3] [human.dir_];
							}
							int fanHeight = 0;
							// The shadow width is eased in two pieces split at time 15, and the
							// line is drawn only while it is wider than zero.
							if (time < 15)
							{
								fanHeight = kairo.unity.graph.Graph.Easing(0, 30, 5, time, 0);
							}
							else
							{
								fanHeight = kairo.unity.graph.Graph.Easing(30, 0, 5, time - 15, 0);
							}
							if (fanHeight > 0)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
								g.FillRect(obj[5] - fanHeight / 2, obj[6], fanHeight, 1);
							}
							int spd = 8;
							int y = 0;
							if (time < 6)
							{
								y = obj[6] + kairo.unity.graph.Graph.Easing(0, - spd, 6, time, 80);
							}
							else
							{
								y = obj[6] + kairo.unity.graph.Graph.Easing(- spd, 35, 9, time - 6, - 80);
							}
							// The clip is a 240 by 60 band whose bottom edge is maxY, so any part
							// of the body below that line is hidden while it moves.
							int maxY = ClampMax(y - 1, obj[6]);
							g.SetImageClip(0, maxY - 60, 240, 60);
							DrawHuman(g, obj[5], y, dir, obj[4], human);
							g.ClearImageClip();
							// This break leaves the switch, so the plain DrawHuman call below is
							// skipped for this animation.
							break;
						}
					}
				}
				// draw creature
				DrawHuman(g, obj[5], obj[6], obj[3], obj[4], human);
				break;
			// map chips
			case 2:
				// obj[3] packs the resource set as value / 1000 and the seb as value % 1000. For
				// example, 2005 selects resChip_[2] and seb 5.
				kairo.unity.ui.ResourceManager resChip = resChip_[obj[3] / 1000];
				// A value of -1 in obj[1] means the entry has no map cell or chip model.
				if (obj[1] == - 1)
				{
					kairo.unity.ui.Seb seb = resChip.seb[obj[3] % 1000];
					if (obj[8] == - 1)
					{
						seb.DrawFrame(g, obj[5], obj[6], resChip.img, obj[4], - 1);
					}
					else
					{
						// A packed obj[8] holds the first frame in its high 16 bits and the end
						// frame, which is exclusive, in its low 16 bits. For example, (2 << 16) |
						// 5 draws frames 2, 3 and 4. A value of -1 draws with frame -1 instead.
						int minFrame = obj[8] >> 16;
						int maxFrame = obj[8] & 65535;
						for (int k = minFrame; k < maxFrame; k++)
						{
							seb.DrawFrame(g, obj[5], obj[6], resChip.img, obj[4], k);
						}
					}
				}
				else
				{
					// mapchip
					int chipModelType = obj[1] / 10000;
					// obj[1] packs the model type as value / 10000. The remainder is a cell index
					// with 100 cells per row.
					int mx = obj[1] % 10000 % 100;
					int my = obj[1] % 10000 / 100;
					// For example, obj[1] 30512 gives model 3, column 12 and row 5.
					game.MapChip mc = map_.mapchips_ [my] [mx];
					data.ChipModel chipModel = (chipModels_ [chipModelType]);
					kairo.unity.ui.Seb seb = resChip.seb[obj[3] % 1000];
					if (obj[8] == - 1)
					{
						// draw solid layers
						if (zlist == 1 || zlist == 2 || techno)
						{
							seb.DrawFrame(g, obj[5], obj[6], resChip.img, obj[4], - 1);
						}
						else
						{
							if (chipModel.solidLayers_.Length == 0)
							{
								seb.DrawFrame(g, obj[5], obj[6], resChip.img, obj[4], - 1);
							}
							else
							{
								for (int n = 0; n < chipModel.solidLayers_.Length; n++)
								{
									seb.DrawFrame(g, obj[5], obj[6], resChip.img, obj[4], chipModel.solidLayers_ [n]);
								}
							}
						}
					}
					else
					{
						int minFrame = obj[8] >> 16;
						int maxFrame = obj[8] & 65535;
						for (int k = minFrame; k < maxFrame; k++)
						{
							seb.DrawFrame(g, obj[5], obj[6], resChip.img, obj[4], k);
						}
						// Lanterns are drawn only when this frame's lightingNum_ is positive,
						// save_.ints[35] is positive and IsTimeEffectEnable agrees. Sprite parts
						// whose index 1 holds -10 mark the anchor points, and each lantern is
						// centred on its part.
						if (chipModel.lightingNum_ [obj[4]] > 0 && 0 < save_.ints[35] && IsTimeEffectEnable())
						{
							// draw lighting
							for (int k = minFrame; k < maxFrame; k++)
							{
								int[] solidBuff = seb.GetSprite(obj[4], k);
								if (solidBuff [1] == - 10)
								{
									DrawLantern(g, obj[5] + solidBuff [6] + solidBuff [4] / 2, obj[6] + solidBuff [7] + solidBuff [5] / 2, mc);
								}
							}
						}
					}
				}
				break;
			// common
			case 4:
				resCom_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resCom_.img, obj[4], obj[8]);
				break;
			// main
			case 3:
				resGame_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resGame_.img, obj[4], obj[8]);
				break;
			// chip
			case 5:
				resChip_[0].seb[obj[3]].DrawFrame(g, obj[5], obj[6], resChip_ [0].img, obj[4], obj[8]);
				break;
			// lane
			case 6:
			{
				// This packs the cell differently from case 2: row is obj[1] / 100 % 100, column
				// is obj[1] % 100, and the model is obj[1] / 10000. Model 0 means the building's
				// model, or the cell's own model when there is no building.
				game.MapChip mc = map_.mapchips_ [obj[1] / 100 %100] [obj[1] % 100];
				int chipModelType = obj[1] / 10000;
				data.ChipModel chipModel = null;
				if (chipModelType == 0)
				{
					chipModel = (mc.building_ != null) ? mc.building_.model_ : mc.model_;
				}
				else
				{
					chipModel = (chipModels_ [chipModelType]);
				}
				int[] solidBuff = resLane_.seb[obj[3]].GetSprite(obj[4], 1);
				int id = -1;
				// The image id cycles through data_[0]..data_[1] and moves one step every data_[2]
				// ticks of the counter. For example, with data_ {10, 13, 4} and a counter of 9, 9
				// / 4 = 2, and 2 % 4 = 2, so the id is 12. data_[2] must not be 0.
				if (chipModelType == 34)
				{
					id = chipModel.data_[0] + (save_.ints[57] / chipModel.data_[2] % (chipModel.data_[1] - chipModel.data_[0] + 1));
				}
				else
				{
					id = chipModel.data_[0] + (save_.ints[23] / chipModel.data_[2] % (chipModel.data_[1] - chipModel.data_[0] + 1));
				}
				if (id != -1)
				{
					g.DrawImage(resLane_.img[id], obj[5] + solidBuff[6], obj[6] + solidBuff[7], solidBuff[2], solidBuff[3], solidBuff[4], solidBuff[5]);
				}
				break;
			}
			case 7:
			{
				// sushi
				game.MapChip mc = map_.mapchips_ [obj[1] / 10000] [obj[1] % 10000 / 100];
				game.Sushi sushi = (game.Sushi)mc.building_.lane_.sushi_.elementData[obj[1] % 100];
				game.Recipe recipe = sushi.recipe_;
				if ((sushi.flag_ & 4) != 0)
				{
					if (sushi.order_ != null)
					{
						resGame_.DrawSeb(g, obj[5], obj[6], 31);
						// This raises the plate 4 pixels above the order marker. The change is
						// written into the stored entry, so it persists.
						obj[6] -= 4;
					}
					resGame_.DrawSeb(g, obj[5], obj[6], 9, recipe.plate_);
				}
				if (sushi.Check(2))
				{
					DrawMiniRecipe(g, obj[5], obj[6], recipe, true, 0, 0);
				}
				break;
			}
			case 8:
			{
				// cooker material
				game.MapChip mc = map_.mapchips_ [obj[1] / 100] [obj[1] % 100];
				game.Building building = mc.GetBuilding();
				int direct = building.GetRotateDirect();
				// Directions 0 and 2 map to 1, and directions 1 and 3 map to 2. Any other value is
				// left as it is and indexes DIRECT4 directly.
				if (direct == 0)
				{
					direct = 1;
				}
				else if (direct == 1)
				{
					direct = 2;
				}
				else if (direct == 2)
				{
					direct = 1;
				}
				else if (direct == 3)
				{
					direct = 2;
				}
				for (int k = 0; k < building.sushi_.Length; k++)
				{
					if (building.sushi_ [k] == null)
					{
						continue;
					}
					game.Recipe recipe = building.sushi_ [k].recipe_;
					// Slot k is shifted by k*8 on x and k*4 on y along the chosen direction, and
					// empty slots keep their place in the staggered row.
					int sx = obj[5] + k * 8 * DIRECT4 [direct] [0];
					int sy = obj[6] + k * 4 * DIRECT4 [direct] [1];
					if (building.sushi_ [k].order_ != null)
					{
						resGame_.DrawSeb(g, sx, sy, 31);
						sy -= 4;
					}
					resGame_.DrawSeb(g, sx, sy, 9, recipe.plate_);
					DrawMiniRecipe(g, sx, sy, recipe, true, 0, 0);
				}
				break;
			}
			case 9:
			{
				// hand
				human = (game.Human)allHumans_.elementData[obj[1]];
				game.Recipe recipe = null;
				// During a trial, a two-row ingredient table is built with rows sized like
				// trialRecipe_.contents_ and filled with -1. Each single-value item up to
				// trialIngredientProgress_, inclusive, takes the first free slot of its type's
				// row. Items that find their row full are dropped, and type_ must be 0 or 1.
				if (human.state_ == 3 && trialRecipe_ != null)
				{
					recipe = trialRecipe_;
					// calc recipe for trial
					resGame_.DrawSeb(g, obj[5], obj[6], 9, 0);
					int[][] ingredients = new int[2][];
					for (int k = 0; k < ingredients.Length; k++)
					{
						ingredients [k] = new int[trialRecipe_.contents_ [k].Length];
						for (int n = 0; n < ingredients[k].Length; n++)
						{
							ingredients [k] [n] = -1;
						}
					}
					for (int k = 0; k <= trialIngredientProgress_; k++)
					{
						int[] item = (int[])trialIngredients_.elementData[k];
						if (item.Length == 1)
						{
							data.IngredientData d = ingredientData_ [item [0]];
							for (int n = 0; n < ingredients[d.type_].Length; n++)
							{
								if (ingredients [d.type_] [n] == -1)
								{
									ingredients [d.type_] [n] = d.id_;
									break;
								}
							}
						}
					}
					DrawMiniCooks(g, obj[5], obj[6], trialRecipe_.cookType_, ingredients, true);
				}
				else if (human.sushi_ != null)
				{
					recipe = human.sushi_.recipe_;
					if (human.sushi_.Check(4))
					{
						if (human.sushi_.order_ != null)
						{
							resGame_.DrawSeb(g, obj[5], obj[6], 31);
							obj[6] -= 4;
						}
						resGame_.DrawSeb(g, obj[5], obj[6], 9, recipe.plate_);
					}
					if (human.sushi_.Check(2))
					{
						DrawMiniRecipe(g, obj[5], obj[6], recipe, true, 0, 0);
					}
				}
				break;
			}
			case 10:
				DrawGadget(g, obj[5], obj[6], obj[3], obj[4]);
				break;
			// dishes
			case 11:
			{
				human = (game.Human)allHumans_.elementData[obj[1]];
				// In the alternate mode each plate is drawn on its own, 2 pixels higher each time.
				// Otherwise plates are drawn as stacks of up to 10. For example, 23 plates draw
				// frames 9, 9 and 2 at offsets 0, 20 and 40.
				if (techno)
				{
					for (int plateIndex = 0; plateIndex < human.plates_.elementCount; plateIndex++)
					{
						int plate = ((java.lang.JInteger)human.plates_.elementData[plateIndex]).IntValue();
						resGame_.DrawSeb(g, obj[5], obj[6] - plateIndex * 2, 9, plate);
					}
				}
				else
				{
					int count = human.plates_.elementCount;
					int y = 0;
					while (count > 0)
					{
						int c = ClampMax(count, 10);
						resGame_.DrawSeb(g, obj[5], obj[6] - y, 55, c - 1);
						y += c * 2;
						count -= c;
					}
				}
			}
				break;
			
			case 14:
			{
				human = (game.Human)allHumans_.elementData[obj[1]];
				chara = human.GetCharacter();
				int x2 = obj[5] - 24 + 3;
				int y2 = obj[6] - 7 - 5;
				if (human.eatn_ != null)
				{
					resGame_.DrawSeb(g, x2, y2, 32, 2);
					// draw order
					int[] scr = human.GetFirstScript();
					// Because && binds tighter than ||, the order icon shows either when the first
					// script op is 33, 34 or 35, or when the state is not 4 and slipFrame_ is
					// positive.
					if (scr != null && (scr[0] == 34 || scr[0] == 35 || scr[0] == 33) || (human.state_ != 4 && human.slipFrame_ > 0))
					{
						g.ClipRect(x2 + 2, y2 + 2, 11, 10, true);
						apdat_.DrawMiniRecipe(g, x2 + 2 + 6, y2 + 2 + 9, human.eatn_, true, 0, 0);
						g.PopClip();
					}
					// draw slip price
					int x3 = x2 + 16;
					int y3 = y2 + 2;
					apdat_.DrawMoney(g, x3, y3, human.slipPrice_);
				}
				break;
			}
			case 13:
			{
				human = (game.Human)allHumans_.elementData[obj[1]];
				chara = human.GetCharacter();
				int x2 = obj[5] - 24 + 3;
				int y2 = obj[6] - 7 - 2;
				// A customer without eatn_ gets a balloon shifted 7 pixels left and drawn with
				// frame 3 instead of frame 0.
				if (human.eatn_ == null)
				{
					x2 = x2 - 7;
				}
				// draw text balloon
				if (human.eatn_ != null)
				{
					resGame_.DrawSeb(g, x2, y2, 32, 0);
				}
				else
				{
					resGame_.DrawSeb(g, x2, y2, 32, 3);
				}
				// draw bar
				int height = 0;
				// A fan_ value of 100 forces a full bar and adds the marker icon drawn below.
				if (chara.fan_ == 100)
				{
					height = 1000;
				}
				else
				{
					// Scales the estimation to 0..1000 over 0..estimationMax_-1 and caps it at
					// full. estimationMax_ must not be 1.
					height = ClampMax(human.estimation_ * 1000 / (human.estimationMax_ - 1), 1000);
				}
				// The bar is frame 1 of seb 32, drawn with height given out of 1000.
				DrawSeb(g, x2, y2, resGame_.seb[32], resGame_.img, 1, height, 1000);
				if (chara.fan_ == 100)
				{
					resCom_.DrawSeb(g, x2 + 13, y2 - 1 - 3, 17);
				}
				if (human.eatn_ != null)
				{
					// draw order
					int[] scr = human.GetFirstScript();
					if (scr != null && (scr[0] == 34 || scr[0] == 35 || scr[0] == 33) || (human.state_ != 4 && human.addSatisfactionFrame_ > 0))
					{
						g.ClipRect(x2 + 2, y2 + 2, 11, 10, true);
						apdat_.DrawMiniRecipe(g, x2 + 2 + 6, y2 + 2 + 9, human.eatn_, true, 0, 0);
						g.PopClip();
					}
				}
				if (human.addSatisfactionValue_ > 0)
				{
					// The sign picks seb 47 or 48 and only the magnitude is printed, so a value of
					// 0 draws nothing.
					DrawNumImage(g, 47, ";", human.addSatisfactionValue_, string.Empty, x2 + 41, y2 + 2);
				}
				if (human.addSatisfactionValue_ < 0)
				{
					DrawNumImage(g, 48, ";", - human.addSatisfactionValue_, string.Empty, x2 + 41, y2 + 2);
				}
				break;
			}
			case 15:
			{
				human = (game.Human)allHumans_.elementData[obj[1]];
				if (human.order_ != null)
				{
					// sy alternates between 0 and -1 every 10 counts of obj[4]. For example, 0..9
					// gives 0, 10..19 gives -1 and 20..29 gives 0.
					int sy = - (obj[4] / 10) % 2;
					resGame_.DrawSeb(g, obj[5], obj[6] + sy + 1, 33);
					int y2 = obj[6] - 17 + sy;
					int containHeight = 15;
					g.ClipRect(obj[5] - 4, y2, 8, containHeight, true);
					apdat_.DrawMiniRecipe(g, obj[5] + 1, y2 + containHeight - 5, human.order_, true, 0, 0);
					g.PopClip();
				}
				break;
			}
			case 17: {
				human = (game.Human)allHumans_.elementData[obj[1]];
				chara = human.GetCharacter();
				// The balloon is centred on obj[5] using the width stored at index 4 of seb 49,
				// frame 0.
				int width = apdat_.resGame_.seb[49].GetSprite(0, 0)[4];
				int x2 = obj[5] - width / 2;
				int y2 = obj[6] - 5 - 2;
				resGame_.DrawSeb(g, x2, y2, 49, 0);

				// draw bar
				int height = 0;
				if (chara.appetite_ == 100)
				{
					height = 1000;
				}
				else
				{
					// As with estimation, appetiteMax_ must not be 1, or this divides by zero.
					height = ClampMax(human.appetitePoints_ * 1000 / (human.appetiteMax_ - 1), 1000);
				}
				DrawSeb(g, x2, y2, resGame_.seb[49], resGame_.img, 1, height, 1000);
				if (chara.appetite_ == 100) {
					resCom_.DrawSeb(g, x2 + width - 26, y2 - 1 - 3, 17);
				}
				
				if (human.addAppetiteValue_ > 0)
				{
					DrawNumImage(g, 47, ";", human.addAppetiteValue_, string.Empty, x2 + width + 2, y2);
				}
				
				if (human.addAppetiteValue_ < 0)
				{
					DrawNumImage(g, 48, ";", - human.addAppetiteValue_, string.Empty, x2 + width + 2, y2);
				}
			}
				break;

			case 16:
				// This DrawHuman overload takes the index from obj[1] instead of a Human object.
				DrawHuman(g, obj[5], obj[6], obj[3], obj[4], obj[1]); break;
		}
		// renderMode reset
		if (obj[9] != 255)
		{
			g.SetRenderMode(0, 255, 0);
		}
	}
	mm.SetDepthFront();
}
/// <summary>
/// Empty lists return early, since QuickSort needs a range of at least one entry. The sort reorders
/// entries ascending by index 2 and does not keep the order of equal keys.
/// </summary>
public void Zsort(int zlist)
{
	if (gameObjectSize_[zlist] <= 0)
	{
		return;
	}
	QuickSort(gameObjects_ [zlist], 0, gameObjectSize_[zlist] - 1);
}
/// <summary>
/// Nothing is drawn below a save_.ints[35] value of 17. In the alternate mode, alpha ramps over
/// three steps: 17 gives 0, 18 gives 85, 19 gives 170, and 20 or more gives 255. Five discs from 6
/// to 36 pixels wide are filled around (x, y). The other mode draws seb 73 with a pushed normal
/// render mode.
/// </summary>
public void DrawLantern(kairo.unity.ui.Graphics g, int x, int y, game.MapChip mc)
{
	bool techno = (save_.ints[10] == 1);
	if (17 <= save_.ints[35])
	{
		if (techno)
		{
			int alpha = 255 * Clamp(save_.ints[35] - 17, 0, 3) / 3;
			alpha = Clamp(alpha, 0, 255);
			g.SetRenderMode(1, alpha, 255);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(72, 72, 48));
			g.FillArc(x - 3, y - 3, 6, 6, 0, 360);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(48, 48, 32));
			g.FillArc(x - 4, y - 4, 8, 8, 0, 360);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(36, 36, 36));
			g.FillArc(x - 6, y - 6, 12, 12, 0, 360);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(24, 24, 18));
			g.FillArc(x - 14, y - 14, 28, 28, 0, 360);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(12, 12, 8));
			g.FillArc(x - 18, y - 18, 36, 36, 0, 360);
			g.SetRenderMode(0, 255, 0);
		}
		else
		{
			g.PushRenderMode(0, 255, 0);
			resGame_.DrawSeb(g, x, y, 73, 0);
			g.PopRenderMode();
		}
	}
}
/// <summary>
/// The pivot is the larger of a[i][2] and the first key that differs from it. At least one key is
/// then below the pivot and the pivot itself is not, so both halves are non-empty and each call
/// shrinks. For example, keys 3, 3, 1, 2 take pivot 3 and split into 1, 2 and 3, 3.
/// </summary>
private void QuickSort(int[][] a, int i, int j)
{
	// Recursion is stopped when i hits j
	if (i == j)
	{
		return;
	}
	// The value at location i is compared with subsequent values in the array
	// until either a value is encountered which is not equal to array[i] or
	// the end of the array is encountered.
	// If it is the end of the array, return since no sort is necessary.
	int k = i + 1; // <= j
	while (k <= j && a[i] [2] == a[k] [2])
	{
		k++;
	}
	if (k > j)
	{
		return;
	}
	// Set pivot
	int pivotIndex;
	if (a[i] [2] >= a[k] [2])
	{
		pivotIndex = i;
	}
	else
	{
		pivotIndex = k;
	}
	if (pivotIndex != - 1)
	{
		// Use the array index of the first element which is not equal to the
		// first element to partition the array
		int ti = i;
		int tj = j;
		int x = a[pivotIndex] [2];
		while (ti <= tj)
		{
			// increment left index until a[tind]a pivot point
			// or is the last element
			while (ti <= j && a[ti] [2] < x)
			{
				ti++;
			}
			// decrement right index until finding an element less than the pivot point
			// or is the first element
			while (tj >= i && a[tj] [2] >= x)
			{
				tj--;
			}
			if (ti > tj)
			{
				break;
			}
			// exchange elements
			int[] temp = a[ti];
			a[ti] = a[tj];
			a[tj] = temp;
			ti++;
			tj--;
		}
		// From ti onward every key is at least x, and before ti every key is below x.
		k = ti;
		QuickSort(a, i, k - 1);
		QuickSort(a, k, j);
	}
}

/// <summary>
/// Uses the same steps as QuickSort, split into Pivot and Partition, but its recursive calls go to
/// QuickSort.
/// </summary>
private void QuickSort2(int[][] a, int i, int j)
{
	// Recursion is stopped when i hits j
	if (i == j)
	{
		return;
	}
	// Set pivot
	int pivotIndex = Pivot(a, i, j);
	if (pivotIndex != - 1)
	{
		// Use the array index of the first element which is not equal to the
		// first element to partition the array
		int k = Partition(a, i, j, a[pivotIndex] [2]);
		QuickSort(a, i, k - 1);
		QuickSort(a, k, j);
	}
}

/// <summary>
/// Returns -1 when every key in i..j is equal, which tells the caller that the range is already
/// sorted.
/// </summary>
private int Pivot(int[][] a, int i, int j)
{
	//    If at least two of the elements
	// are not equal, the "pivot point" is the higher of these values.
	// The value at location i is compared with subsequent values in the array
	// until either a value is encountered which is not equal to array[i] or
	// the end of the array is encountered.
	// If it is the end of the array, return since no sort is necessary.
	int k = i + 1; // <= j
	while (k <= j && a[i] [2] == a[k] [2])
	{
		k++;
	}
	if (k > j)
	{
		return - 1;
	}
	if (a[i] [2] >= a[k] [2])
	{
		return i;
	}
	else
	{
		return k;
	}
}

/// <summary>
/// Moves entries with key below x to the front and returns the first index of the part whose keys
/// are at least x.
/// </summary>
private int Partition(int[][] a, int i, int j, int x)
{
	int tj = j;
	int ti = i;
	while (ti <= tj)
	{
		// increment left index until a[tind]a pivot point
		// or is the last element
		while (ti <= j && a[ti] [2] < x)
		{
			ti++;
		}
		// decrement right index until finding an element less than the pivot point
		// or is the first element
		while (tj >= i && a[tj] [2] >= x)
		{
			tj--;
		}
		if (ti > tj)
		{
			break;
		}
		// exchange elements
		int[] temp = a[ti];
		a[ti] = a[tj];
		a[tj] = temp;
		ti++;
		tj--;
	}
	return ti;
}
/// <summary>
/// Null arguments become an empty array or an empty string, so every stored entry is an object[] of
/// script, boxed popId and message.
/// </summary>
public void AddPopupScriptBuffer(int[] script, int popId, string popMsg)
{
	if (script == null)
	{
		script = new int[0];
	}
	if (popMsg == null)
	{
		popMsg = string.Empty;
	}
	popupScriptBuffer_.AddElement(new object[]{script, new java.lang.JInteger(popId), popMsg});
}
/// <summary>
/// Returns the model it is given, so null stays null.
/// </summary>
public data.ChipModel ConvertRotateModel(data.ChipModel model)
{
	if (model == null)
	{
		return null;
	}
	return model;
}

/// <summary>
/// Clips rectangle 2 to rectangle 1 and floors width and height at 0. For example, (0,0,10,10) and
/// (5,5,10,10) give (5,5,5,5).
/// </summary>
public int[] GetContainRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
{
	int x1w1 = x2 + w2;
	if (x1w1 > x1 + w1)
	{
		x1w1 = x1 + w1;
	}
	int y1h1 = y2 + h2;
	if (y1h1 > y1 + h1)
	{
		y1h1 = y1 + h1;
	}
	if (x2 < x1)
	{
		x2 = x1;
	}
	if (y2 < y1)
	{
		y2 = y1;
	}
	w2 = x1w1 - x2;
	h2 = y1h1 - y2;
	if (w2 < 0)
	{
		w2 = 0;
	}
	if (h2 < 0)
	{
		h2 = 0;
	}
	getContainRect_tmp [0] = x2;
	getContainRect_tmp [1] = y2;
	getContainRect_tmp [2] = w2;
	getContainRect_tmp [3] = h2;
	return getContainRect_tmp;
}
public int GetQualityLevel()
{
	return save_.ints[10];
}
/// <summary>
/// These overloads default to padding 0, anchor 1 and no header or footer.
/// </summary>
public void DrawNumImage(kairo.unity.ui.Graphics g, int seb, long value, int x, int y)
{
	DrawNumImage(g, seb, string.Empty, value, string.Empty, x, y, 0, 1);
}
public void DrawNumImage(kairo.unity.ui.Graphics g, int seb, long value, int x, int y, int padding)
{
	DrawNumImage(g, seb, string.Empty, value, string.Empty, x, y, padding, 1);
}

public void DrawNumImage(kairo.unity.ui.Graphics g, int seb, long value, int x, int y, int padding, int anchor)
{
	DrawNumImage(g, seb, string.Empty, value, string.Empty, x, y, padding, anchor);
}

public void DrawNumImage(kairo.unity.ui.Graphics g, int seb, string header, long value, string footer, int x, int y)
{
	DrawNumImage(g, seb, header, value, footer, x, y, 0, 1);
}
public void DrawNumImage(kairo.unity.ui.Graphics g, int seb, string header, long value, string footer, int x, int y, int padding)
{
	DrawNumImage(g, seb, header, value, footer, x, y, padding, 1);
}
/// <summary>
/// The glyph size comes from frame 0 of the seb. Anchor bit 2 centres on x, bit 4 right-aligns, bit
/// 32 centres on y and bit 64 bottom-aligns. For example, -120 with glyph width 6 and padding 1
/// counts 4 glyphs, so the width is 4*7-1 = 27.
/// </summary>
public void DrawNumImage(kairo.unity.ui.Graphics g, int seb, string header, long value, string footer, int x, int y, int padding, int anchor)
{
	int[] spr = resCom_.seb[seb].GetSprite(0, 0);
	int width = spr[4];
	int height = spr[5];
	bool minus = (value < 0);
	if (value < 0)
	{
		value *= - 1;
	}
	// count number length
	long numLen = 1;
	// After the loop, tmp2 is the highest power of ten in the value. For example, 120 gives numLen
	// 3 and tmp2 100, and 0 gives 1 and 1.
	long tmp2 = 1;
	long tmp = value;
	while (tmp / 10 > 0)
	{
		tmp /= 10;
		tmp2 *= 10;
		numLen++;
	}
	long totalLen = numLen + java.lang.StringEx.Length(header) + java.lang.StringEx.Length(footer);
	if (minus)
	{
		totalLen++;
	}
	totalLen = totalLen * (width + padding) - padding;
	if ((anchor & 2) != 0)
	{
		x -= (int)(totalLen / 2);
	}
	else if ((anchor & 4) != 0)
	{
		x -= (int)totalLen;
	}
	if ((anchor & 32) != 0)
	{
		y -= height / 2;
	}
	else if ((anchor & 64) != 0)
	{
		y -= height;
	}
	for (int i = 0; i < java.lang.StringEx.Length(header); i++)
	{
		char ch = java.lang.StringEx.CharAt(header, i);
		if (ch != ' ')
		{
			// A character selects frame ch - 48, so '0' draws frame 0. A space draws nothing but
			// still advances x.
			resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, ch - 48, - 1);
		}
		x += width + padding;
	}
	// draw minus sign
	if (minus)
	{
		// Frame 45 is used for the sign when the seb has more than 45 frames. Otherwise a text "-"
		// is drawn with a white copy offset by one pixel.
		if (45 < resCom_.seb[seb].GetMaxFrame())
		{
			resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, 45, - 1);
		}
		else
		{
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
			g.DrawString("-", x + 1, y + 1, 17);
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0));
			g.DrawString("-", x, y, 17);
		}
		x += width + padding;
	}
	// draw main numbers
	tmp = value;
	for (int i = 0; i < numLen; i++)
	{
		// Digits are emitted from the highest place down. For example, 120 draws 120/100 = 1, then
		// 20/10 = 2, then 0/1 = 0.
		resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, (int)(tmp / tmp2), - 1);
		tmp %= tmp2;
		tmp2 /= 10;
		x += width + padding;
	}
	for (int i = 0; i < java.lang.StringEx.Length(footer); i++)
	{
		char ch = java.lang.StringEx.CharAt(footer, i);
		if (ch != ' ')
		{
			resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, ch - 48, - 1);
		}
		x += width + padding;
	}
}
/// <summary>
/// The default anchor 17 sets none of bits 2, 4, 32 or 64, so the text starts at (x, y).
/// </summary>
public int DrawNumImage(kairo.unity.ui.Graphics g, int seb, string value, int x, int y)
{
	return DrawNumImage(g, seb, value, x, y, 0, 17);
}
public int DrawNumImage(kairo.unity.ui.Graphics g, int seb, string value, int x, int y, int padding)
{
	return DrawNumImage(g, seb, value, x, y, padding, 17);
}
public int DrawNumImage(kairo.unity.ui.Graphics g, int seb, string value, int x, int y, int padding, int anchor)
{
	int[] spr = resCom_.seb[seb].GetSprite(0, 0);
	int width = spr[4];
	int height = spr[5];
	int totalWidth = java.lang.StringEx.Length(value) * (width + padding) - padding;
	if ((anchor & 2) != 0)
	{
		x -= totalWidth / 2;
	}
	else if ((anchor & 4) != 0)
	{
		x -= totalWidth;
	}
	if ((anchor & 32) != 0)
	{
		y -= height / 2;
	}
	else if ((anchor & 64) != 0)
	{
		y -= height;
	}
	for (int i = 0; i < java.lang.StringEx.Length(value); i++)
	{
		char ch = java.lang.StringEx.CharAt(value, i);
		if (ch != ' ')
		{
			resCom_.seb[seb].DrawFrame(g, x, y, resCom_.img, ch - 48, - 1);
		}
		x += width + padding;
	}
	// The returned width is length*(width+padding)-padding, so an empty string returns -padding.
	return totalWidth;
}
/// <summary>
/// The new human is listed both in allHumans_ and in its type's list, and type must index humans_.
/// </summary>
public game.Human CreateHuman(int type, int charaIndex)
{
	game.Human human = new game.Human(type, charaIndex);
	allHumans_.AddElement(human);
	humans_ [type].AddElement(human);
	return human;
}
/// <summary>
/// The steps are: set state 8, lose the held sushi of type 0 humans, clear the focus, remove the
/// human from each list and dispose it. Any exception is caught and logged only when Config.PRINT
/// is set, and the remaining steps are skipped.
/// </summary>
public void RemoveHuman(game.Human human)
{
	if (human == null)
	{
		return;
	}
	try
	{
		human.ChangeState(8);
		if (human.sushi_ != null && human.type_ == 0)
		{
			human.sushi_.Lost();
			human.sushi_ = null;

		}
		if (frmGame_.focus_ == human)
		{
			frmGame_.focus_ = null;
		}
		allHumans_.RemoveElement(human);
		waitHumans_.RemoveElement(human);
		humans_ [human.type_].RemoveElement(human);
		human.Dispose();
	}
	catch (Exception t)
	{
		if (kairo.common.cfg.Config.PRINT)
		{
			kairo.unity.util.Log.Info(t);
		}
	}
}
public void RemoveAllHumans()
{
	// copy
	game.Human[] objs = new game.Human[allHumans_.elementCount];
	for (int i = 0; i < allHumans_.elementCount; i++)
	{
		objs[i] = (game.Human)allHumans_.elementData[i];
	}
	// remove
	for (int i = 0; i < objs.Length; i++)
	{
		RemoveHuman(objs[i]);
	}
	// The lists are cleared again so that humans left behind by a failed RemoveHuman call are
	// dropped too.
	allHumans_.RemoveAllElements();
	for (int i = 0; i < humans_.Length; i++)
	{
		humans_ [i].RemoveAllElements();
	}
	waitHumans_.RemoveAllElements();
}

/// <summary>
/// When one rectangle is null, the other array is returned as it is. Otherwise the union is written
/// into the shared compositeRect_.
/// </summary>
public int[] CompositeRect(int[] rc1, int[] rc2)
{
	if (rc1 == null)
	{
		return rc2;
	}
	else if (rc2 == null)
	{
		return rc1;
	}
	return CompositeRect(rc1[0], rc1[1], rc1[2], rc1[3], rc2[0], rc2[1], rc2[2], rc2[3]);
}
/// <summary>
/// Returns the bounding box of both rectangles. For example, (0,0,4,4) and (2,3,5,1) give
/// (0,0,7,4).
/// </summary>
public int[] CompositeRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
{
	// new x
	int nx1 = x1;
	if (x2 < nx1)
	{
		nx1 = x2;
	}
	// new y
	int ny1 = y1;
	if (y2 < ny1)
	{
		ny1 = y2;
	}
	// new w
	int nx2 = x1 + w1;
	if (nx2 < x2 + w2)
	{
		nx2 = x2 + w2;
	}
	// new h
	int ny2 = y1 + h1;
	if (ny2 < y2 + h2)
	{
		ny2 = y2 + h2;
	}
	compositeRect_ [0] = nx1;
	compositeRect_ [1] = ny1;
	compositeRect_ [2] = nx2 - nx1;
	compositeRect_ [3] = ny2 - ny1;
	return compositeRect_;
}

public short[] CompositeRect(short[] rc1, short[] rc2)
{
	if (rc1 == null)
	{
		return rc2;
	}
	else if (rc2 == null)
	{
		return rc1;
	}
	return CompositeRect(rc1[0], rc1[1], rc1[2], rc1[3], rc2[0], rc2[1], rc2[2], rc2[3]);
}
/// <summary>
/// The math is done in int and each result is cast back to short when stored.
/// </summary>
public short[] CompositeRect(short x1, short y1, short w1, short h1, short x2, short y2, short w2, short h2)
{
	// new x
	int nx1 = x1;
	if (x2 < nx1)
	{
		nx1 = x2;
	}
	// new y
	int ny1 = y1;
	if (y2 < ny1)
	{
		ny1 = y2;
	}
	// new w
	int nx2 = x1 + w1;
	if (nx2 < x2 + w2)
	{
		nx2 = x2 + w2;
	}
	// new h
	int ny2 = y1 + h1;
	if (ny2 < y2 + h2)
	{
		ny2 = y2 + h2;
	}
	compositeRectShort_ [0] = (short)nx1;
	compositeRectShort_ [1] = (short)ny1;
	compositeRectShort_ [2] = (short)(nx2 - nx1);
	compositeRectShort_ [3] = (short)(ny2 - ny1);
	return compositeRectShort_;
}
/// <summary>
/// Scales Sin(angle) by scale and rounds half away from zero, so 0 returns 0.
/// </summary>
public int RotaryMotion(int angle, int scale)
{
	float ratio = kairo.unity.m3d4.util3d.FastMath.Sin(angle) * scale;
	if (ratio == 0f)
	{
		return 0;
	}
	float abs = kairo.unity.m3d4.util3d.FastMath.Abs(ratio);
	int sign = (ratio >= 0f) ? 1 : - 1;
	return (int)(abs + 0.5f) * sign;
}
/// <summary>
/// Rounds half away from zero. For example, 2.5 gives 3 and -2.5 gives -3.
/// </summary>
public static int RoundFloat(float value)
{
	float abs = value;
	int sign = 1;
	if (abs < 0)
	{
		abs = - abs;
		sign = - 1;
	}
	return (int)(abs + 0.5f) * sign;
}
/// <summary>
/// Null or empty weights return -1. Otherwise the weights are summed and the two-argument overload
/// does the choice.
/// </summary>
public static int RandomChoice(int[] ratio)
{
	if (ratio == null || ratio.Length == 0)
	{
		return - 1;
	}
	int sum = 0;
	for (int i = 0; i < ratio.Length; i++)
	{
		sum += ratio[i];
	}
	return RandomChoice(ratio, sum);
}
}

}
