using kairo.unity;
using kairo.unity.graph;
using kairo.unity.ui;
using game;
using main;
using data;
using surface;
using java.lang;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Draws the facility panel (type 22), the tasting-event panel (type 23) and the
		/// developer-selection panel (type 28); every other type falls through to _draw3.
		/// </summary>
		private void _draw2(kairo.unity.ui.Graphics g)
		{
			if (this.type_ == 22)
			{
				string text = "施設情報";
				// A chip model of type 3 is a seat, so the window title switches from facility
				// info to seat info; mapchip_ is checked first because the title only changes for
				// a placed chip.
				if (this.mapchip_ != null && this.chipModel_.type_ == 3)
				{
					text = "座席情報";
				}
				// DrawWindow returns the box edges indexed by the WNDRET_* constants; page_
				// selects the current tab and tabs_.Length sets the tab count.
				int[] array = this.DrawWindow(g, 218, 186, text, 8, 24, 21, MyFormBase.WNDFLAG_BOX, this.page_, this.tabs_.Length);
				// building stays null when the panel shows a model with no placed map chip, and
				// every later building access has to allow for that.
				game.Building building = null;
				if (this.mapchip_ != null)
				{
					building = this.mapchip_.GetBuilding();
				}
				int num = array[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int num2 = GetBoxHeaderY(array[MyFormBase.WNDRET_BOX_TOP]);
				// The second GetBoxHeaderY call repeats the first with the same argument and
				// leaves num2 unchanged.
				num2 = GetBoxHeaderY(array[MyFormBase.WNDRET_BOX_TOP]);
				int num3 = array[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int num4 = num2 + 10;
				// num5 is the content id of the current tab: 0 is the overview, 1 is the assigned
				// cook and 2 is the customer affinities.
				int num5 = this.tabs_[this.page_];
				if (num5 == 0 || num5 == 1)
				{
					// A facility with no upkeep shows only its centered name; otherwise the name
					// is centered in the left part and the upkeep cost is right-aligned.
					if (this.chipModel_.upkeep_ != 0)
					{
						g.SetColor(30, 30, 30);
						g.DrawString(this.chipModel_.name_, (float)(array[MyFormBase.WNDRET_BOX_LEFT] + (120 - array[MyFormBase.WNDRET_BOX_LEFT]) / 2), (float)num2, 2);
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(MyFormBase.LF(",+15"), "維持費", 120f, (float)num2, 17);
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString((this.chipModel_.upkeep_ != 0) ? MyFormBase.YEN((long)this.chipModel_.upkeep_) : "--", (float)array[MyFormBase.WNDRET_BOX_RIGHT], (float)num2, 4);
					}
					else
					{
						g.SetColor(30, 30, 30);
						g.DrawString(this.chipModel_.name_, 120f, (float)num2, 2);
					}
				}
				// array2, array3 and array4 hold the base, bonus and total values for each of the
				// three spec slots.
				int[] array2 = new int[3];
				int[] array3 = new int[3];
				int[] array4 = new int[3];
				for (int i = 0; i < 3; i++)
				{
					array2[i] = this.chipModel_.GetInitialSpec(i);
					// Without a placed building the model's own bonus and total are used, so an
					// unbuilt facility still shows numbers.
					if (building == null)
					{
						array3[i] = this.chipModel_.GetBonusSpec(i);
						array4[i] = this.chipModel_.GetSpec(i);
					}
					else
					{
						array3[i] = building.GetBonusSpec(i);
						array4[i] = building.GetSpec(i);
						// For a placed building, slot 0 is taken from comfortable_, and the bonus
						// is worked out as total minus base. For example, comfortable_ 35 with a
						// base of 20 shows a bonus of 15.
						if (i == 0)
						{
							array3[i] = building.comfortable_ - array2[i];
							array4[i] = building.comfortable_;
						}
					}
				}
				int[] affinities_ = this.chipModel_.affinities_;
				// Live affinities replace the model defaults only when the building passes
				// CheckUse.
				if (building != null && building.CheckUse())
				{
					affinities_ = building.affinities_;
				}
				// num6 marks the x where the text column starts to the right of the preview image
				// on the cook tab.
				int num6 = num + 80;
				if (num5 == 0)
				{
					int num7 = num;
					if (this.chipModel_.type_ == 3)
					{
						num7 += 100;
					}
					else
					{
						num7 += 70;
					}
					num2 = array[MyFormBase.WNDRET_BOX_TOP] + 10;
					// The spec table appears only when flag 256 is set and the model has specs
					// enabled; otherwise the preview uses the full box width.
					bool flag = this.chipModel_.Check(256) && this.chipModel_.CheckEnableSpec();
					// Slot 0 is captured before any drawing, so the value drawn with number images
					// matches the computed total.
					int num8 = array4[0];
					if (flag)
					{
						num2 += 8;
						num3 = num7 + 34;
						// num9 is the width of the spec table, running from just left of num7 to
						// the inner right margin.
						int num9 = array[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (num7 - 2) + 5;
						int num10 = 49;
						// A seat (type 3) shows a single spec column; other facilities show up to
						// two columns, where the second is a money value.
						if (this.chipModel_.type_ == 3)
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(206, 187, 153));
							g.DrawRect((float)(num7 - 5), (float)(num2 + 12 + 1), (float)(num9 - 1 + 2), 16f);
							g.DrawRect((float)(num7 - 5), (float)(num2 + 12 + 1 + 16), (float)(num9 - 1 + 2), 16f);
							g.DrawRect((float)(num7 + 42), (float)(num2 - 3), (float)(num9 - 42 - 4), (float)(num10 - 1));
							// Index 0 of specTable_ picks which spec is shown. Unlike the non-seat
							// branch, it is used here to index SPECNAMES and array2 before it is
							// checked against -1.
							int num11 = this.chipModel_.specTable_[0];
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[num11], (float)(num7 + 42 + (num9 - 42) / 2), (float)num2, 2);
							num2 += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "基本", (float)(num7 + 5), (float)num2, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(JString.ValueOf(array2[num11]), (float)(num7 + num9 - 15), (float)num2, 4);
							num2 += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "ﾎﾞｰﾅｽ", (float)(num7 + 5), (float)num2, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(JString.ValueOf(array3[num11]), (float)(num7 + num9 - 15), (float)num2, 4);
							num2 += 20;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString("合計", (float)(num7 + 5), (float)num2, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
							if (num11 != -1)
							{
								g.DrawString(JString.ValueOf(array4[num11]), (float)(num7 + num9 - 15), (float)num2, 4);
							}
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(ChipModel.SPECNAMES[0], (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)num2, 17);
							// A base of 0 in slot 0 is shown as "--" instead of a number image.
							if (array2[0] == 0)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString("--", (float)(num7 - 13), (float)num2, 4);
							}
							else
							{
								this.apdat_.DrawNumImage(g, 71, (long)num8, num7 - 13, num2, 0, 4);
							}
						}
						else
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(206, 187, 153));
							g.DrawRect((float)(num7 - 5), (float)(num2 + 12 + 1), (float)(num9 - 1 + 2), 16f);
							g.DrawRect((float)(num7 - 5), (float)(num2 + 12 + 1 + 16), (float)(num9 - 1 + 2), 16f);
							// Column offsets and widths differ between the Japanese and other
							// layouts to fit label lengths.
							int num12 = MyFormBase.Jp() ? 32 : 30;
							int num13 = MyFormBase.Jp() ? 31 : 35;
							g.DrawRect((float)(num7 + num12), (float)(num2 - 3), (float)num13, (float)(num10 - 1));
							g.DrawRect(num7 + num12 + num13, num2 - 3, (float)(num9 - 67 - (MyFormBase.Jp() ? 0 : 2)), (float)(num10 - 1));
							int num11 = this.chipModel_.specTable_[0];
							int num14 = this.chipModel_.specTable_[1];
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							// A specTable_ entry of -1 means that column is empty, so its header
							// and values are skipped.
							if (num11 != -1)
							{
								g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[num11], (float)(num3 + 14), (float)num2, 2);
							}
							if (num14 != -1)
							{
								g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[num14], (float)(num3 + 28 + (array[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (num3 + 28)) / 2 + 2), (float)num2, 2);
							}
							num2 += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "基本", (float)num7, (float)num2, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							if (num11 != -1)
							{
								g.DrawString(JString.ValueOf(array2[num11]), (float)(num3 + 28 - 2), (float)num2, 4);
							}
							if (num14 != -1)
							{
								g.DrawString(MyFormBase.YEN("\\", (long)array2[num14]), (float)(array[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
							}
							num2 += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "ﾎﾞｰﾅｽ", (float)num7, (float)num2, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							if (num11 != -1)
							{
								g.DrawString(JString.ValueOf(array3[num11]), (float)(num3 + 28 - 2), (float)num2, 4);
							}
							if (num14 != -1)
							{
								g.DrawString(MyFormBase.YEN("\\", (long)array3[num14]), (float)(array[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
							}
							num2 += 20;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "合計", (float)num7, (float)num2, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
							if (num11 != -1)
							{
								g.DrawString(JString.ValueOf(array4[num11]), (float)(num3 + 28 - 2), (float)num2, 4);
							}
							if (num14 != -1)
							{
								g.DrawString(MyFormBase.YEN("\\", (long)array4[num14]), (float)(array[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num2, 4);
							}
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[0], (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)num2, 17);
							if (array2[0] == 0)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString("--", (float)(num7 - 13), (float)num2, 4);
							}
							else
							{
								this.apdat_.DrawNumImage(g, 71, (long)num8, num7 - 13, num2, 0, 4);
							}
						}
						num2 += 16;
					}
					int num15 = array[MyFormBase.WNDRET_BOX_LEFT] + 2;
					int num16 = array[MyFormBase.WNDRET_BOX_TOP] + 2;
					int num17 = num7 - 5 - 2 - num15;
					int num18 = 60;
					// Without the spec table the clip covers the whole box width, and it is 16px
					// taller when slot 0 is disabled, because the slot-0 line below is not drawn.
					if (!flag)
					{
						num15 = array[MyFormBase.WNDRET_BOX_LEFT];
						num17 = array[MyFormBase.WNDRET_BOX_WIDTH];
						num18 = 60;
						if (!this.chipModel_.specEnables_[0])
						{
							num18 += 16;
						}
					}
					g.SetClip((float)num15, (float)num16, (float)num17, (float)num18);
					int num19 = this.chipModel_.GetWidthNum(this.buildFrame_) - 1;
					int num20 = this.chipModel_.GetHeightNum(this.buildFrame_) - 1;
					// Centers the isometric preview; (width-1 - height-1) * 15 moves it to offset
					// an uneven footprint.
					int num21 = num15 + num17 / 2 - 30 + (num19 - num20) * 30 / 2;
					int num22 = num16 + num18 - 29;
					data.Character character = null;
					Human human = null;
					// Model id 13 is always drawn with character index 2.
					if (this.chipModel_.id_ == 13)
					{
						character = this.apdat_.characters_[2];
					}
					// For model id 27 during a trial recipe, the preview shows the human whose
					// trialRoom_ is this building. If several match, the last one in the list
					// wins.
					if (this.chipModel_.id_ == 27 && this.apdat_.trialRecipe_ != null && building != null)
					{
						for (int i = 0; i < this.apdat_.humans_[0].elementCount; i++)
						{
							Human human2 = (Human)this.apdat_.humans_[0].elementData[i];
							if (human2.trialRoom_ == building)
							{
								human = human2;
							}
						}
						if (human != null)
						{
							character = human.GetCharacter();
						}
					}
					this.apdat_.DrawChipModel(g, this.chipModel_, num21, num22, true, this.buildFrame_, true, character, human, this.mapchip_, this.loopCounter_);
					g.ClearClip();
					num4 = array[MyFormBase.WNDRET_BOX_BOTTOM] - 38 - 3;
					num3 = num;
					// The slot-0 value line is drawn near the bottom only when slot 0 is enabled
					// and the spec table did not already show it.
					if (this.chipModel_.specEnables_[0] && !flag)
					{
						num4 = array[MyFormBase.WNDRET_BOX_BOTTOM] - 54;
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[0], 115f, (float)num4, 4);
						this.apdat_.DrawNumImage(g, 71, ":", (long)array4[0], string.Empty, 125, num4, 0);
					}
					int num23 = array[MyFormBase.WNDRET_BOX_BOTTOM] - 5 - 28 - 2;
					int num24 = 28;
					// link_ false means the facility cannot be reached from the entrance, and a
					// red warning replaces the description.
					if (this.link_)
					{
						string text2 = this.chipModel_.explain_;
						// explain2_ replaces explain_ while app flag 2 is not set, but only if
						// explain2_ is non-empty.
						if (!this.apdat_.Check(2) && StringEx.Length(this.chipModel_.explain2_) > 0)
						{
							text2 = this.chipModel_.explain2_;
						}
						kairo.unity.ui.TextLayout.Draw(g, text2, (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 8), (float)num23, (float)(array[MyFormBase.WNDRET_BOX_RIGHT] - array[MyFormBase.WNDRET_BOX_LEFT] - 16), (float)num24, kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
					}
					else
					{
						kairo.unity.ui.TextLayout.Draw(g, "玄関から辿りつけません", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 8), (float)num23, (float)(array[MyFormBase.WNDRET_BOX_RIGHT] - array[MyFormBase.WNDRET_BOX_LEFT] - 16), (float)num24, kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0), 4, 34);
					}
					num2 = GetBoxFooterY(array[MyFormBase.WNDRET_BOX_BOTTOM]);
					// Models with flag 131072 offer the use-item command. It is drawn in gray
					// unless some item is in state 1, has flag 32 and has stock left.
					if (this.chipModel_.Check(131072))
					{
						bool flag2 = false;
						for (int j = 0; j < this.apdat_.itemData_.Length; j++)
						{
							ItemData itemData = this.apdat_.itemData_[j];
							if (itemData.state_ == 1 && itemData.Check(32) && itemData.stock_ > 0)
							{
								flag2 = true;
							}
						}
						if (flag2)
						{
							g.SetColor(0, 0, 0);
						}
						else
						{
							g.SetColor(128, 128, 128);
						}
						int[] array5 = base.DrawCommand(g, "決定ｷｰでｱｲﾃﾑを使う", 120, num2, 2, true, 1, true);
						GameView.AddTouch(g, 2, array5[0], array5[1], array5[2], array5[3]);
						return;
					}
					// Model 27 is the development room. While a trial recipe exists the command is
					// replaced by a status line, and it is grayed when there are no trial-capable
					// members.
					if (this.chipModel_.id_ == 27)
					{
						if (this.apdat_.trialRecipe_ != null)
						{
							g.SetColor(128, 128, 128);
							g.DrawString("創作寿司の試作中", 120f, (float)num2, 2);
							return;
						}
						g.SetColor(30, 30, 30);
						if (this.apdat_.GetTrialPossibleMembers() == 0)
						{
							g.SetColor(128, 128, 128);
						}
						int[] array6 = base.DrawCommand(g, "新商品を開発する", 120, num2, 2, true, 10, true);
						GameView.AddTouch(g, 2, array6[0], array6[1], array6[2], array6[3]);
						return;
					}
				}
				else if (num5 == 2)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("相性によって品質と料金が更にｱｯﾌﾟ", 120f, (float)num2, 2);
					num2 = array[MyFormBase.WNDRET_BOX_TOP] + 7 + 18;
					for (int k = 0; k < Customer.VERTICAL_TABLE.Length; k++)
					{
						int[] array7 = Customer.VERTICAL_TABLE[k];
						num4 = num2 + 6 + k * 22;
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(MyFormBase.LF("9,-2,+2"), Customer.AGE_NAME[array7[0]], (float)num, (float)num4, 17);
						for (int l = 0; l < array7.Length; l++)
						{
							int num25 = array7[l];
							// Each row is divided into two equal cells, male and female, between
							// the age label and the right margin.
							int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(num + 29, array[MyFormBase.WNDRET_BOX_RIGHT] - 10, 2, l, 2);
							int num26 = evenlyDivisionArea[1] - evenlyDivisionArea[0];
							// The gender headers are drawn once, above the first row.
							if (k == 0)
							{
								string s;
								if (l == 0)
								{
									g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 255));
									s = "男性";
								}
								else
								{
									g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
									s = "女性";
								}
								g.DrawString(s, (float)(evenlyDivisionArea[0] + num26 / 2), (float)(num4 - 22), 2);
							}
							g.SetColor(220, 240, 255);
							g.FillRect((float)evenlyDivisionArea[0], (float)(num4 - 4), (float)num26, 20f);
							int num27 = affinities_[num25];
							int num28 = 0;
							// The number of affinity icons comes from AFFINITY_NUM. Levels below 2
							// use one icon sprite and the rest use the other, and a count of 0
							// draws nothing.
							if (IngredientData.AFFINITY_NUM[num27] != 0)
							{
								int num29 = IngredientData.AFFINITY_NUM[num27];
								int num30 = (num27 < 2) ? 48 : 47;
								// Centers num29 icons spaced 10px apart. For 3 icons the first
								// sits 10px left of the cell center, minus 2.
								int num31 = evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2 - 2 - (num29 - 1) * 5;
								for (int m = 0; m < num29; m++)
								{
									this.apdat_.resCom_.DrawSeb(g, (float)(num31 + m * 10), (float)num4, num30, 11);
								}
							}
						}
					}
					num2 = GetBoxFooterY(array[MyFormBase.WNDRET_BOX_BOTTOM]);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
					// specialEffect_ 0 marks an appetite facility; any other value marks a
					// sushi-coin facility.
					if (this.chipModel_.specialEffect_ == 0)
					{
						this.apdat_.resGame_.DrawSeb(g, (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 5), (float)(num2 - 3), 68);
						g.DrawString("食欲を増す効果がある施設です", 130f, (float)num2, 2);
						return;
					}
					this.apdat_.resCom_.DrawSeb(g, (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 5), (float)(num2 - 2), 79);
					g.DrawString("すしコインがGET出来る施設です", 130f, (float)num2, 2);
					return;
				}
				else if (num5 == 1)
				{
					Human human3 = null;
					if (building != null && building.human_ != null)
					{
						human3 = building.human_;
					}
					data.Character character2 = null;
					if (human3 != null)
					{
						character2 = human3.GetCharacter();
					}
					num4 = array[MyFormBase.WNDRET_BOX_TOP] + 6;
					int num32 = array[MyFormBase.WNDRET_BOX_LEFT] + 5;
					int num33 = array[MyFormBase.WNDRET_BOX_TOP] + 8;
					int num34 = num6 - 2 - num32;
					int num35 = 75;
					// Without a building there is no cook column, so the preview is widened and
					// centered at x 90.
					if (building == null)
					{
						num32 = array[MyFormBase.WNDRET_BOX_LEFT] + 10;
						num34 = array[MyFormBase.WNDRET_BOX_RIGHT] - 10 - num32;
						num3 = 90;
					}
					g.SetClip((float)num32, (float)num33, (float)num34, (float)num35);
					int num36 = this.chipModel_.GetWidthNum(this.buildFrame_) - 1;
					int num37 = this.chipModel_.GetHeightNum(this.buildFrame_) - 1;
					int num38 = num3 - (-num36 + num37) * 30 / 2;
					int num39 = num33 + num35 - 29;
					this.apdat_.DrawChipModel(g, this.chipModel_, num38, num39, true, this.buildFrame_, true, character2, human3, this.mapchip_, this.loopCounter_);
					g.ClearClip();
					num4 = array[MyFormBase.WNDRET_BOX_BOTTOM] - 38 - 3;
					num3 = num;
					// An unbuilt or still-constructing facility shows global staff and kitchen
					// counts instead of cook details.
					if (building == null || building.buildWait_ > 0)
					{
						num4 = array[MyFormBase.WNDRET_BOX_BOTTOM] - 22;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF(",-20"), "職人", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 30), (float)num4, 17);
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.LF(",-20"), MyFormBase.LT("<0>人", (long)this.apdat_.staves_.elementCount), 110f, (float)num4, 4);
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF(",-22"), "調理場", 130f, (float)num4, 17);
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.LF(",+18"), MyFormBase.LT("<0>個", (long)this.apdat_.map_.modelTypeTable_[4].elementCount), (float)(array[MyFormBase.WNDRET_BOX_RIGHT] - 30), (float)num4, 4);
					}
					else
					{
						num3 = num6 + 5;
						num4 = array[MyFormBase.WNDRET_BOX_TOP] + 22;
						int num40 = num6 + (array[MyFormBase.WNDRET_BOX_RIGHT] - 5 - num6) / 2;
						// Character id 6 gets its name raised by 5px.
						if (character2 != null && character2.id_ == 6)
						{
							num4 -= 5;
						}
						g.SetColor(30, 30, 30);
						g.DrawString((character2 == null) ? "職人が未設定" : character2.name_, (float)num40, (float)num4, 2);
						num4 += 20;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), data.Character.STATUSNAME[1], (float)num3, (float)num4, 17);
						g.SetColor(30, 30, 30);
						if (character2 != null)
						{
							g.DrawString(MyFormBase.LF("10,-10,+1"), JString.ValueOf(character2.status_[1]), (float)(num40 - 3), (float)num4, 4);
						}
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), data.Character.STATUSNAME[3], (float)(num40 + 3), (float)num4, 17);
						g.SetColor(30, 30, 30);
						if (character2 != null)
						{
							g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(character2.status_[3]), (float)(array[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)num4, 4);
						}
						num4 += 16;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), data.Character.STATUSNAME[0], (float)num3, (float)num4, 17);
						g.SetColor(30, 30, 30);
						if (character2 != null)
						{
							int num41 = character2.status_[0];
							if (human3 != null)
							{
								num41 = human3.power_;
							}
							g.DrawString(MyFormBase.LF("10,-10,+1"), JString.ValueOf(num41), (float)(num40 - 3), (float)num4, 4);
							int num42 = num40 + 5 - (MyFormBase.Jp() ? 0 : 10);
							int num43 = array[MyFormBase.WNDRET_BOX_RIGHT] - 10;
							int num44 = num43 - num42;
							int num45 = num4 + 2;
							int num46 = 7;
							g.SetColor(173, 240, 255);
							g.FillRect((float)num42, (float)num45, (float)num44, (float)num46);
							g.SetColor(4, 8, 219);
							g.FillRect((float)(num42 + 1), (float)(num45 + 1), (float)(num44 - 2), (float)(num46 - 2));
							g.SetColor(255, 255, 255);
							g.FillRect((float)(num42 + 2), (float)(num45 + 2), (float)(num44 - 4), (float)(num46 - 4));
							num44 -= 4;
							// Fills the power bar in proportion to current power over max status.
							// For example, power 30 of 60 on a 96px inner width gives 48px. A max
							// status of 0 would divide by zero.
							num44 = num41 * num44 / character2.status_[0];
							if (num44 > 0)
							{
								g.SetColor(255, 0, 0);
								g.FillRect((float)(num42 + 2), (float)(num45 + 2), (float)num44, (float)(num46 - 4));
							}
						}
						num4 += 18;
						num4 += 4;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), "魅力", (float)num3, (float)num4, 17);
						if (character2 != null)
						{
							// This line dereferences building with only character2 checked. That
							// holds because this branch runs only when building is non-null.
							this.apdat_.DrawNumImage(g, 71, ":", (long)building.kitchenComfortable_, string.Empty, array[MyFormBase.WNDRET_BOX_RIGHT] - 10, num4 + 1, 0, 4);
						}
						num4 = array[MyFormBase.WNDRET_BOX_BOTTOM] - 22;
						// characterIndex_ 6 offers only "set cook"; any other cook offers "change
						// cook" or "make part-timer", with select_ choosing the highlighted one
						// and touch ids 131072 and 131073.
						if (human3 != null && human3.characterIndex_ == 6)
						{
							g.SetColor(30, 30, 30);
							if (this.apdat_.staves_.elementCount == 0)
							{
								g.SetColor(128, 128, 128);
							}
							int[] array8 = base.DrawCommand(g, "職人を設定", 120, num4, 2, true, 5, true);
							GameView.AddTouch(g, 3, array8[0], array8[1], array8[2], array8[3]);
						}
						else
						{
							g.SetColor(30, 30, 30);
							if (this.apdat_.staves_.elementCount == 0)
							{
								g.SetColor(128, 128, 128);
							}
							int[] array9 = base.DrawCommand(g, "職人を変更", array[MyFormBase.WNDRET_BOX_LEFT] + (110 - array[MyFormBase.WNDRET_BOX_LEFT]) / 2 + 10, num4, 2, this.select_ == 0, 5, this.select_ == 0);
							GameView.AddTouch(g, 3, array9[0], array9[1], array9[2], array9[3], 131072);
							g.SetColor(30, 30, 30);
							array9 = base.DrawCommand(g, "ｱﾙﾊﾞｲﾄにする", 130 + (array[MyFormBase.WNDRET_BOX_RIGHT] - 130) / 2 - 10, num4, 2, this.select_ == 1, 5, this.select_ == 1);
							GameView.AddTouch(g, 3, array9[0], array9[1], array9[2], array9[3], 131073);
						}
					}
					num2 = GetBoxFooterY(array[MyFormBase.WNDRET_BOX_BOTTOM]);
					g.SetColor(60, 100, 200);
					if (this.mapchip_ == null)
					{
						kairo.unity.ui.TextLayout.Draw(g, this.chipModel_.explain_, (float)(array[MyFormBase.WNDRET_LEFT] + 5), (float)num2, (float)(array[MyFormBase.WNDRET_WIDTH] - 10), 12f, g.GetColor(), 0, 2);
						return;
					}
					// This line is reached only with a mapchip_; without an assigned human the
					// footer shows the model description.
					if (building.human_ == null)
					{
						kairo.unity.ui.TextLayout.Draw(g, this.chipModel_.explain_, (float)(array[MyFormBase.WNDRET_LEFT] + 5), (float)num2, (float)(array[MyFormBase.WNDRET_WIDTH] - 10), 12f, g.GetColor(), 0, 2);
						return;
					}
					this.apdat_.DrawHuman(g, array[MyFormBase.WNDRET_BOX_LEFT] + 10 - 2, num2 + 7, 0, 1, character2.id_);
					this.apdat_.resCom_.DrawSeb(g, (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 20 - 3), (float)(num2 - 3), 69);
					g.SetColor(30, 30, 30);
					// The footer status is chosen by state: a human in state 1 (or none) shows
					// training or done for the day, states 3, 6 and 7 have fixed messages, and
					// otherwise the footer shows the recipe being cooked or an idle line.
					if (human3 == null || human3.state_ == 1)
					{
						if (character2.state_ == 2)
						{
							kairo.unity.ui.TextLayout.Draw(g, "ただいま修業中です。", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 25), (float)num2, (float)(array[MyFormBase.WNDRET_RIGHT] - (array[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6), 12f, g.GetColor(), 0, 1);
							return;
						}
						kairo.unity.ui.TextLayout.Draw(g, "本日の業務は終了しました。", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 25), (float)num2, (float)(array[MyFormBase.WNDRET_RIGHT] - (array[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6), 12f, g.GetColor(), 0, 1);
						return;
					}
					else
					{
						if (human3.state_ == 3)
						{
							kairo.unity.ui.TextLayout.Draw(g, "創作寿司を開発しています。", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 25), (float)num2, (float)(array[MyFormBase.WNDRET_RIGHT] - (array[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6), 12f, g.GetColor(), 0, 1);
							return;
						}
						if (human3.state_ == 6)
						{
							kairo.unity.ui.TextLayout.Draw(g, "疲れたので休憩中です。", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 25), (float)num2, (float)(array[MyFormBase.WNDRET_RIGHT] - (array[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6), 12f, g.GetColor(), 0, 1);
							return;
						}
						if (human3.state_ == 7)
						{
							kairo.unity.ui.TextLayout.Draw(g, "ﾚｰﾝが埋まってきたので調整中。", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 25), (float)num2, (float)(array[MyFormBase.WNDRET_RIGHT] - (array[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6), 12f, g.GetColor(), 0, 1);
							return;
						}
						if (human3.makeRecipe_ != null)
						{
							kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("<0>を料理中。", human3.makeRecipe_.name_), (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 25), (float)num2, (float)(array[MyFormBase.WNDRET_RIGHT] - (array[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6), 12f, g.GetColor(), 0, 1);
							return;
						}
						kairo.unity.ui.TextLayout.Draw(g, "さて、何をしようかな。", (float)(array[MyFormBase.WNDRET_BOX_LEFT] + 25), (float)num2, (float)(array[MyFormBase.WNDRET_RIGHT] - (array[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6), 12f, g.GetColor(), 0, 1);
						return;
					}
				}
			}
			else if (this.type_ == 23)
			{
				string text3 = "試食会";
				int[] array10 = this.DrawWindow(g, 226, 186, text3, 8, 8, 18, 0);
				int num47 = array10[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int num48 = GetBoxHeaderY(array10[MyFormBase.WNDRET_BOX_TOP]);
				// The tasting panel assumes trialRecipe_ is non-null; its affinities, ranks and
				// points are read without a check.
				Recipe recipe_ = this.apdat_.trialRecipe_;
				int num49 = array10[MyFormBase.WNDRET_BOX_LEFT];
				int num50 = array10[MyFormBase.WNDRET_BOX_TOP];
				int num51 = array10[MyFormBase.WNDRET_BOX_RIGHT] - num49;
				int num52 = 120;
				this.apdat_.DrawBox(g, num49, num50, num49 + num51, num50 + num52);
				int num53 = num50 + num52 - 35;
				g.SetColor(247, 221, 177);
				g.DrawLine((float)array10[MyFormBase.WNDRET_BOX_LEFT], (float)num53, (float)(array10[MyFormBase.WNDRET_BOX_RIGHT] - 1), (float)num53, 1f);
				object[] array11 = null;
				// The first entry of ary1_ is the current judge comment. Slot 0 is the character
				// id, slot 1 is the text and slot 5 is the reaction kind.
				if (this.ary1_.elementCount > 0)
				{
					array11 = (object[])this.ary1_.elementData[0];
				}
				g.SetClip((float)(num49 + 3), (float)(num50 + 3), 97f, (float)(num53 - (num50 + 3) - 1));
				int num54 = num49 + 6;
				int num55 = num50 + 6;
				this.apdat_.resGame_.DrawSeb(g, (float)num54, (float)num55, 17);
				num54 += 28;
				num55 += 65;
				for (int num56 = 0; num56 < this.list1_.Length; num56++)
				{
					data.Character character3 = this.apdat_.characters_[this.list1_[num56]];
					int num57 = 2;
					int num58 = num54 + num56 * 22;
					int num59 = num55;
					int num60 = 24;
					int num61 = 0;
					// Plate position is the judge position moved along DIRECT4 direction 2.
					int num62 = num58 + 2 * AppData.DIRECT4[num57][0] * 2 + 4 * AppData.DIRECT4[num57][0];
					int num63 = num59 + 2 * AppData.DIRECT4[num57][1] * 1 + 2 * AppData.DIRECT4[num57][1] - 5;
					// In mode 0 every judge plays the eating animation: 15 frames of a fixed pose,
					// three 3-frame steps, then a loop alternating every 5 frames. The miniature
					// dish is shown for the first 15 frames only.
					if (this.mode_ == 0)
					{
						int num64 = 0;
						if (this.frame_ < (num64 += 15))
						{
							num60 = 12;
						}
						else if (this.frame_ < (num64 += 3))
						{
							num61 = 0;
						}
						else if (this.frame_ < (num64 += 3))
						{
							num61 = 1;
						}
						else if (this.frame_ < (num64 += 3))
						{
							num61 = 3;
						}
						else if ((this.frame_ - num64) % 10 < 5)
						{
							num61 = 4;
						}
						else
						{
							num61 = 5;
						}
						this.apdat_.DrawHuman(g, num58, num59, AppData.BODY_SETS[AppData.BODY_PARAMS[num60][2]][num57], num61, character3.id_, 0, -1, -1, this.apdat_.trialRecipe_);
						this.apdat_.resGame_.DrawSeb(g, (float)num62, (float)num63, 9, 0);
						if (this.frame_ < 15)
						{
							this.apdat_.DrawMiniCooks(g, num62, num63, this.apdat_.trialRecipe_.cookType_, this.apdat_.trialRecipe_.contents_, true);
						}
					}
					else if (this.mode_ == 1)
					{
						int num65 = -1;
						num60 = 12;
						bool flag3 = false;
						// In mode 1 only the judge matching the current comment reacts, and only
						// once frame_ is above 0. Reaction 1 maps to face 2, reaction 2 to face 4,
						// and the rest to face 1.
						if (array11 != null && ((JInteger)array11[0]).IntValue() == character3.id_ && this.frame_ > 0)
						{
							int num66 = ((JInteger)array11[5]).IntValue();
							if (num66 == 1)
							{
								num65 = 2;
							}
							else if (num66 == 2)
							{
								num65 = 4;
							}
							else
							{
								num65 = 1;
							}
							flag3 = true;
						}
						this.apdat_.DrawHuman(g, num58, num59, AppData.BODY_SETS[AppData.BODY_PARAMS[num60][2]][num57], 0, character3.id_, 0, -1, num65);
						if (flag3)
						{
							this.apdat_.DrawFukidashi(g, num58, num59 - 30, 29, 0);
						}
						this.apdat_.resGame_.DrawSeb(g, (float)num62, (float)num63, 9, 0);
					}
					else
					{
						num60 = 12;
						this.apdat_.DrawHuman(g, num58, num59, AppData.BODY_SETS[AppData.BODY_PARAMS[num60][2]][num57], 0, character3.id_, 0, -1);
						this.apdat_.resGame_.DrawSeb(g, (float)num62, (float)num63, 9, 0);
					}
				}
				g.ClearClip();
				// Bounce offsets by animation step. A step past the end is clamped to the last
				// entry, 0, so the icon settles back.
				int[] array12 = new int[]
				{
					6,
					8,
					9,
					10,
					10,
					9,
					8,
					6,
					3,
					0
				};
				int num70 = num49 + 100 + 5;
				int num71 = num50 + 10;
				for (int num72 = 0; num72 < Customer.VERTICAL_TABLE.Length; num72++)
				{
					int[] array13 = Customer.VERTICAL_TABLE[num72];
					int num73 = array13[0];
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(MyFormBase.LF("9,-2,+2"), Customer.AGE_NAME[num73], (float)num70, (float)num71, 17);
					for (int num74 = 0; num74 < array13.Length; num74++)
					{
						int[] evenlyDivisionArea2 = this.apdat_.GetEvenlyDivisionArea(num70 + 29, array10[MyFormBase.WNDRET_BOX_RIGHT] - 10, 1, num74, array13.Length);
						num73 = array13[num74];
						if (num74 == 0)
						{
							g.SetColor(AppData.COLOR_AFFINITY_MALE);
						}
						else
						{
							g.SetColor(AppData.COLOR_AFFINITY_FEMALE);
						}
						g.FillRect((float)evenlyDivisionArea2[0], (float)(num71 - 3), (float)(evenlyDivisionArea2[1] - evenlyDivisionArea2[0]), 18f);
						int num75 = recipe_.affinities_[num73];
						int num76 = IngredientData.AFFINITY_NUM[num75];
						int num77 = IngredientData.AFFINITY_SEB[num75];
						int num78 = 9;
						// Four or more icons are packed at 7px instead of 9px so they fit the
						// cell.
						if (num76 >= 4)
						{
							num78 = 7;
						}
						int num79 = num71;
						// A qlist2_ entry of -1 means no animation is running for that cell.
						if (this.qlist2_[1][num73] != -1)
						{
							num79 -= array12[AppData.ClampMax(this.qlist2_[1][num73], array12.Length - 1)];
						}
						int num80 = evenlyDivisionArea2[0] + (evenlyDivisionArea2[1] - evenlyDivisionArea2[0]) / 2 - (num76 - 1) * num78 / 2;
						for (int num81 = 0; num81 < num76; num81++)
						{
							this.apdat_.resCom_.DrawSebAnchor(g, (float)(num80 + num81 * num78), (float)num79, num77, 11, 2);
						}
					}
					num71 += 19;
				}
				num48 = num50 + num52 + 5;
				// Four element rows are laid out as two columns of two, with i/2 selecting the
				// column and i%2 the row.
				for (int num82 = 0; num82 < 4; num82++)
				{
					int[] evenlyDivisionArea3 = this.apdat_.GetEvenlyDivisionArea(array10[MyFormBase.WNDRET_BOX_LEFT], array10[MyFormBase.WNDRET_BOX_RIGHT], 0, num82 / 2, 2);
					num55 = num48 + num82 % 2 * 19 + 2;
					this.apdat_.resCom_.DrawSeb(g, (float)evenlyDivisionArea3[0], (float)(num55 - 4), 54, num82);
					int num83 = num55;
					if (this.qlist2_[2][num82] != -1)
					{
						num83 -= array12[AppData.ClampMax(this.qlist2_[2][num82], array12.Length - 1)];
					}
					this.apdat_.resCom_.DrawSebAnchor(g, (float)(evenlyDivisionArea3[0] + 16 + 20), (float)(num83 + 11), 78, recipe_.elementRank_[num82], 68);
					int num84 = evenlyDivisionArea3[0] + 40;
					int num85 = evenlyDivisionArea3[1] - 30;
					int num86 = num85 - num84;
					this.apdat_.DrawRankingGauge(g, num84, num55 + 1, num86, recipe_.elementsPoint_[num82], recipe_.GetRankUpPoint(num82), 0);
					// A pending score change is shown beside the gauge as green for a gain or red
					// for a loss. The gain slides in with a step capped at 3.
					if (this.qlist2_[0][num82] != -1 && this.qlist1_[1][num82] != 0)
					{
						if (this.qlist1_[1][num82] > 0)
						{
							this.apdat_.DrawNumImage(g, 47, ";", (long)this.qlist1_[1][num82], string.Empty, num85 + AppData.ClampMax(this.qlist2_[0][num82], 3), num55 + 1);
						}
						else if (this.qlist1_[1][num82] < 0)
						{
							this.apdat_.DrawNumImage(g, 48, ";", (long)(-this.qlist1_[1][num82]), string.Empty, num85 + 3, num55 + 1);
						}
					}
				}
				// The judge's portrait appears from frame -10, and the comment text starts at
				// frame 0.
				if (this.mode_ == 1 && this.frame_ >= -10 && array11 != null)
				{
					int num87 = num49 + 30;
					if (this.frame_ >= 0)
					{
						if (this.textLay_ == null)
						{
							this.textLay_ = new kairo.unity.ui.TextLayout();
							this.textLay_.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(7, 7, 7));
							this.textLay_.SetSpeed(2000);
							this.textLay_.SetSize((float)(array10[MyFormBase.WNDRET_BOX_RIGHT] - 5 - num87), 28f);
							this.textLay_.SetFontSize(10);
							this.textLay_.SetLineSpace(4);
							this.textLay_.SetAnchor(32);
						}
						// The text is set only on frame 0, so later frames continue typing instead
						// of restarting.
						if (this.frame_ == 0)
						{
							this.textLay_.SetText((string)array11[1]);
						}
						this.textLay_.Draw(g, (float)num87, (float)(num53 + 3));
						// The continue prompt appears only after the text has finished and every
						// score animation and pending delta is cleared.
						if (this.frame_ > 5 && this.textLay_.IsEnd())
						{
							bool flag4 = true;
							for (int num74 = 0; num74 < this.qlist2_.Length; num74++)
							{
								for (int num81 = 0; num81 < this.qlist2_[num74].Length; num81++)
								{
									if (this.qlist2_[num74][num81] != -1)
									{
										flag4 = false;
									}
								}
							}
							for (int num88 = 0; num88 < this.qlist1_[0].Length; num88++)
							{
								if (this.qlist1_[0][num88] != 0)
								{
									flag4 = false;
								}
							}
							if (flag4)
							{
								this.apdat_.resCom_.seb[27].Draw(g, (float)(array10[MyFormBase.WNDRET_BOX_RIGHT] - 8), (float)(num53 + 30), this.apdat_.resCom_.img, -1);
								this.apdat_.resCom_.seb[27].Frame();
							}
						}
					}
					int num89 = 3;
					if (this.frame_ >= 0)
					{
						int num66 = ((JInteger)array11[5]).IntValue();
						if (num66 == 1)
						{
							num89 = 2;
						}
						else if (num66 == 2)
						{
							num89 = 4;
						}
						else
						{
							num89 = 1;
						}
					}
					this.apdat_.DrawHuman(g, num49 + 14, num50 + num52 - 3, 7, 0, ((JInteger)array11[0]).IntValue(), 0, -1, num89);
				}
				num48 = GetBoxFooterY(array10[MyFormBase.WNDRET_BOX_BOTTOM]);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
				// Modes 2 and 3 show the result dialog, centered on a 240px game area. The y_
				// shift is undone in the finally block so later frames start from the original
				// offset.
				if (this.mode_ == 2 || this.mode_ == 3)
				{
					int num90 = this.y_;
					this.y_ += 23;
					int num91 = this.x_ + (this.view_.GetGameWidth() - 240) / 2;
					int num92 = this.y_ + (this.view_.GetGameHeight() - 240) / 2;
					g.BeginGLRender(true);
					g.PushOrigin(num91, num92, false);
					try
					{
						if (this.mode_ == 2)
						{
							// Mode 2 grows the result window width from 0 to 186 over 10 frames.
							this.DrawWindow(g, Graph.Easing(0, 186, 10, this.frame_, 0), 154, string.Empty, 8, 8, 8, MyFormBase.WNDFLAG_BOX);
						}
						else if (this.mode_ == 3)
						{
							int[] array14 = this.DrawWindow(g, 186, 154, recipe_.name_, 8, 8, 8, MyFormBase.WNDFLAG_BOX);
							g.ClipRect((float)(array14[MyFormBase.WNDRET_BOX_LEFT] + 2), (float)(array14[MyFormBase.WNDRET_BOX_TOP] + 2), (float)(array14[MyFormBase.WNDRET_BOX_RIGHT] - array14[MyFormBase.WNDRET_BOX_LEFT] - 4), (float)(array14[MyFormBase.WNDRET_BOX_BOTTOM] - array14[MyFormBase.WNDRET_BOX_TOP] - 4), true);
							int num93 = 81;
							int num94 = array14[MyFormBase.WNDRET_BOX_TOP] + 8;
							this.apdat_.resCook_.DrawSeb(g, (float)num93, (float)num94, 0, 0);
							// select_ reveals the result in steps: 1 shows taste, 2 shows price,
							// and 3 slides in the plate with the effects and prompt.
							if (this.select_ >= 3)
							{
								if (this.select_ == 3)
								{
									this.apdat_.resPlate_.DrawSeb(g, (float)Graph.Easing(num93 - 50, num93, 3, this.frame_, 50), (float)num94, 0, recipe_.plate_);
								}
								else
								{
									this.apdat_.resPlate_.DrawSeb(g, (float)num93, (float)num94, 0, recipe_.plate_);
								}
							}
							if (this.select_ >= 1 || this.frame_ > 5)
							{
								this.apdat_.DrawCooks(g, num93, num94, recipe_.cookType_, recipe_.contents_, false, -1, 0, false);
							}
							g.PopClip();
							int num95 = num94 + 70 + 7;
							if (this.select_ >= 1)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
								g.DrawString("美味しさ", (float)(array14[MyFormBase.WNDRET_BOX_LEFT] + 35), (float)num95, 17);
								if (value1_ != 0)
								{
									this.apdat_.DrawNumImage(g, 76, (long)this.value1_, array14[MyFormBase.WNDRET_BOX_RIGHT] - 35, num95, 0, 4);
								}
								// An icon marks a value that beats the stored record in the save
								// ints.
								if (this.value1_ > this.apdat_.save_.ints[67])
								{
									this.apdat_.resCom_.DrawSeb(g, (float)(array14[MyFormBase.WNDRET_BOX_RIGHT] - 35 + 2), (float)(num95 + 2), 2);
								}
							}
							num95 += 18;
							if (this.select_ >= 2)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
								g.DrawString("価格", (float)(array14[MyFormBase.WNDRET_BOX_LEFT] + 35), (float)num95, 17);
								if (this.value2_ != 0)
								{
									this.apdat_.DrawMoney(g, array14[MyFormBase.WNDRET_BOX_RIGHT] - 35, num95 + 1, (long)this.value2_, 4, 80);
								}
								if (this.value2_ > this.apdat_.save_.ints[68])
								{
									this.apdat_.resCom_.DrawSeb(g, (float)(array14[MyFormBase.WNDRET_BOX_RIGHT] - 35 + 2), (float)(num95 + 2), 2);
								}
							}
							if (this.select_ >= 3)
							{
								this.apdat_.resGame_.DrawSeb(g, (float)(array14[MyFormBase.WNDRET_BOX_LEFT] + 5), (float)array14[MyFormBase.WNDRET_BOX_BOTTOM], 28, (this.frame_ + 5) % this.apdat_.resGame_.seb[28].GetMaxFrame());
								this.apdat_.resGame_.DrawSeb(g, (float)(array14[MyFormBase.WNDRET_BOX_RIGHT] - 5), (float)array14[MyFormBase.WNDRET_BOX_BOTTOM], 28, (this.frame_ + 5) % this.apdat_.resGame_.seb[28].GetMaxFrame());
							}
							if (this.select_ >= 3)
							{
								this.apdat_.resCom_.seb[27].Draw(g, 120f, (float)(array10[MyFormBase.WNDRET_BOX_BOTTOM] + 3), this.apdat_.resCom_.img, -1);
								this.apdat_.resCom_.seb[27].Frame();
							}
						}
					}
					finally
					{
						this.y_ = num90;
						g.PopOrigin();
						g.EndGLRender(false);
					}
				}
				GameView.AddTouch(2);
				return;
			}
			else if (this.type_ == 28)
			{
				int[] array15 = this.DrawWindow(g, 218, 186, "開発者の選択", 8, 24, 21, MyFormBase.WNDFLAG_BOX, this.page_, this.tabs_.Length);
				int num96 = array15[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int num97 = GetBoxHeaderY(array15[MyFormBase.WNDRET_BOX_TOP]);
				int num98 = this.tabs_[this.page_];
				this.DrawCharacterList(g, array15, num98, this.list1_, 5, this.list2_);
				num96 = array15[MyFormBase.WNDRET_BOX_LEFT] + 5;
				num97 = array15[MyFormBase.WNDRET_BOX_BOTTOM] - 21 - 16;
				// Gathers the character ids whose list2_ flag is 1; these are the selected
				// developers whose powers are summed.
				kairo.unity.util.FastVector fastVector = new kairo.unity.util.FastVector();
				for (int num56 = 0; num56 < this.list2_.Length; num56++)
				{
					if (this.list2_[num56] == 1)
					{
						fastVector.AddElement(new JInteger(this.list1_[num56]));
					}
				}
				int cookPower = this.apdat_.GetCookPower(fastVector);
				int judgePower = this.apdat_.GetJudgePower(fastVector);
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine((float)(array15[MyFormBase.WNDRET_BOX_LEFT] + 2), (float)num97, (float)(array15[MyFormBase.WNDRET_BOX_RIGHT] - 3), (float)num97, 1f);
				num97 += 3;
				g.SetColor(60, 100, 200);
				g.DrawString(MyFormBase.LF("10,,+1"), "計", (float)(num96 + 1), (float)num97, 17);
				g.SetColor(AppData.COLOR_RULED_LINE);
				if (MyFormBase.Jp())
				{
					g.DrawLine((float)(num96 + 14), (float)(num97 - 3), (float)(num96 + 14), (float)(num97 - 4 + 18), 1f);
				}
				else
				{
					g.DrawLine((float)(num96 + 30), (float)(num97 - 3), (float)(num96 + 30), (float)(num97 - 4 + 18), 1f);
				}
				g.SetColor(30, 30, 30);
				// Shows selected count over the value1_ limit; the two numbers are tab-joined for
				// LT.
				g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.LT("<0> / <1> 人", AppData.Sum(this.list2_) + "\t" + this.value1_), (float)(num96 + 102 - 3), (float)num97, 4);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
				for (int num99 = 0; num99 < data.Character.TRIAL_STATUS.Length; num99++)
				{
					int num100 = data.Character.TRIAL_STATUS[num99];
					int num101 = array15[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (data.Character.TRIAL_STATUS.Length - num99 - 1) * 40;
					g.SetColor(30, 30, 30);
					if (num100 == 1)
					{
						g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(cookPower), (float)num101, (float)num97, 4);
					}
					if (num100 == 2)
					{
						g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(judgePower), (float)num101, (float)num97, 4);
					}
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine((float)(num101 - 30), (float)(num97 - 3), (float)(num101 - 30), (float)(array15[MyFormBase.WNDRET_BOX_BOTTOM] - 3), 1f);
				}
				num97 += 14;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine((float)(array15[MyFormBase.WNDRET_BOX_LEFT] + 2), (float)num97, (float)(array15[MyFormBase.WNDRET_BOX_RIGHT] - 3), (float)num97, 1f);
				num97 += 3;
				g.SetColor(60, 100, 200);
				g.DrawString(MyFormBase.LF("10,,+1"), this.recipe_.name_, (float)(num96 + (array15[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 40 - 30 - num96) / 2), (float)num97, 2);
				IngredientData mainIngredientData = this.recipe_.GetMainIngredientData();
				for (int num102 = 0; num102 < data.Character.TRIAL_STATUS.Length; num102++)
				{
					int num103 = array15[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (data.Character.TRIAL_STATUS.Length - num102 - 1) * 40;
					g.SetColor(30, 30, 30);
					if (num102 == 0)
					{
						// The cooking difficulty turns red when the combined cook power falls
						// short of it.
						if (cookPower < mainIngredientData.cookDifficulty_)
						{
							g.SetColor(255, 0, 0);
						}
						g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(mainIngredientData.cookDifficulty_), (float)num103, (float)num97, 4);
					}
					else
					{
						// Non-Japanese layouts move judge-difficulty icon 5 right by 2px.
						this.apdat_.resCom_.DrawSebAnchor(g, (float)(num103 + ((!MyFormBase.Jp() && mainIngredientData.judgeDifficulty_ == 5) ? 2 : 0)), (float)(num97 + 11), 42, mainIngredientData.judgeDifficulty_, 68);
					}
				}
				num97 = GetBoxFooterY(array15[MyFormBase.WNDRET_BOX_BOTTOM]);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("調理を行う人を選んでください", 120f, (float)num97, 2);
				return;
			}
			else
			{
				this._draw3(g);
			}
		}
	}
}
