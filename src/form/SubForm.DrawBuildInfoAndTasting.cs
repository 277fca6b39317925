/*
 * Draws one of three sub-form screens, chosen by type_: facility or seat information with tabs,
 * the animated tasting session, and the choice of developers for a trial room; every other type is
 * passed on to _draw3. Each screen starts with DrawWindow, whose returned array, read through the
 * WNDRET_ indices, supplies the box edges that all later coordinates are measured from. The build
 * screen reads chipModel_, mapchip_, page_ and tabs_, preferring live Building values over model
 * values when a placed building exists. The tasting screen is driven by mode_, frame_, select_ and
 * the qlist1_/qlist2_ animation counters and keeps its text layout in textLay_ between frames.
 * Commands are drawn with DrawCommand and then registered as touch areas with GameView.AddTouch
 * using the rectangle it returns.
 */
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
		/// Draws one frame of the current screen. Most branches return right after their footer, so
		/// code placed after a return inside a branch will not run for that case.
		/// </summary>
		private void _draw2(kairo.unity.ui.Graphics g)
		{
			if (this.type_ == TYPE_BUILD_INFO)
			{
				string title = "施設情報";
				// The seat title needs a map chip; a model shown without a placed chip keeps the
				// facility title even when its type is 3.
				if (this.mapchip_ != null && this.chipModel_.type_ == 3)
				{
					title = "座席情報";
				}
				// Passing page_ and tabs_.Length makes the window draw tab headers; the tab
				// content shown below is then chosen through tabs_[page_].
				int[] wnd = this.DrawWindow(g, 218, 186, title, 8, 24, 21, MyFormBase.WNDFLAG_BOX, this.page_, this.tabs_.Length);
				// building stays null when no map chip is given, that is, when a model is shown
				// without a placed instance; the spec, preview and cook code below branches on
				// this.
				game.Building building = null;
				if (this.mapchip_ != null)
				{
					building = this.mapchip_.GetBuilding();
				}
				int contentX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				// The second GetBoxHeaderY call repeats the first with the same argument and
				// leaves y unchanged.
				y = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				int x = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int rowY = y + 10;
				// tabContent is the content id of the current tab: 0 is the overview, 1 is the assigned
				// cook and 2 is the customer affinities.
				int tabContent = this.tabs_[this.page_];
				if (tabContent == 0 || tabContent == 1)
				{
					// With an upkeep cost, the name is centred between the box's left edge and x =
					// 120 and the upkeep is drawn on the right half. Without one, the name is
					// centred on x = 120 across the whole width.
					if (this.chipModel_.upkeep_ != 0)
					{
						g.SetColor(30, 30, 30);
						// The x is the midpoint between the box left and 120. For example, a box
						// left of 20 gives 20 + (120 - 20) / 2 = 70.
						g.DrawString(this.chipModel_.name_, wnd[MyFormBase.WNDRET_BOX_LEFT] + (120 - wnd[MyFormBase.WNDRET_BOX_LEFT]) / 2, y, 2);
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(MyFormBase.LF(",+15"), "維持費", 120f, y, 17);
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString((this.chipModel_.upkeep_ != 0) ? MyFormBase.YEN((long)this.chipModel_.upkeep_) : "--", wnd[MyFormBase.WNDRET_BOX_RIGHT], y, 4);
					}
					else
					{
						g.SetColor(30, 30, 30);
						g.DrawString(this.chipModel_.name_, 120f, y, 2);
					}
				}
				// baseSpecs, bonusSpecs and totalSpecs hold the base, bonus and total values for each of the
				// three spec slots.
				int[] baseSpecs = new int[3];
				int[] bonusSpecs = new int[3];
				int[] totalSpecs = new int[3];
				// Base values always come from the model. Bonus and total come from the building
				// when one exists, otherwise from the model.
				for (int i = 0; i < 3; i++)
				{
					baseSpecs[i] = this.chipModel_.GetInitialSpec(i);
					if (building == null)
					{
						bonusSpecs[i] = this.chipModel_.GetBonusSpec(i);
						totalSpecs[i] = this.chipModel_.GetSpec(i);
					}
					else
					{
						bonusSpecs[i] = building.GetBonusSpec(i);
						totalSpecs[i] = building.GetSpec(i);
						// For a building, slot 0 is taken from comfortable_ rather than GetSpec,
						// and the bonus is back-computed so that base plus bonus equals that
						// total. For example, base 10 and comfortable_ 14 give bonus 4 and total
						// 14.
						if (i == 0)
						{
							bonusSpecs[i] = building.comfortable_ - baseSpecs[i];
							totalSpecs[i] = building.comfortable_;
						}
					}
				}
				// The building's affinities replace the model's only when CheckUse() is true;
				// otherwise the affinity tab shows the model defaults.
				int[] affinities_ = this.chipModel_.affinities_;
				if (building != null && building.CheckUse())
				{
					affinities_ = building.affinities_;
				}
				// cookTextX marks the x where the text column starts to the right of the preview image
				// on the cook tab.
				int cookTextX = contentX + 80;
				if (tabContent == 0)
				{
					// Seats leave 100 px before the spec table and other models leave 70 px; the
					// preview clip below ends just left of this x, so the change also narrows or
					// widens the preview.
					int specX = contentX;
					if (this.chipModel_.type_ == 3)
					{
						specX += 100;
					}
					else
					{
						specX += 70;
					}
					// y is reset from the header position to the top of the box, because the spec
					// table is drawn from the top.
					y = wnd[MyFormBase.WNDRET_BOX_TOP] + 10;
					// The table is shown only when the model has flag 256 and CheckEnableSpec()
					// agrees. When the table is hidden, the preview gets the full box width and
					// slot 0 is shown as a single line further down.
					bool showSpecTable = this.chipModel_.Check(256) && this.chipModel_.CheckEnableSpec();
					// The slot-0 total is kept here and later drawn as a number image beside the
					// slot-0 label.
					int slot0Total = totalSpecs[0];
					if (showSpecTable)
					{
						y += 8;
						x = specX + 34;
						// tableWidth is the width of the spec table, running from just left of specX to
						// the inner right margin.
						int tableWidth = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (specX - 2) + 5;
						int tableHeight = 49;
						// Seat layout has one value column under a single spec heading. The
						// heading, base, bonus and total rows are spaced 16, 16 and 20 px apart.
						if (this.chipModel_.type_ == 3)
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(206, 187, 153));
							g.DrawRect(specX - 5, y + 12 + 1, tableWidth - 1 + 2, 16f);
							g.DrawRect(specX - 5, y + 12 + 1 + 16, tableWidth - 1 + 2, 16f);
							g.DrawRect(specX + 42, y - 3, tableWidth - 42 - 4, tableHeight - 1);
							// Index 0 of specTable_ picks which spec is shown. Unlike the non-seat
							// branch, it is used here to index SPECNAMES and baseSpecs before it is
							// checked against -1.
							int firstSpec = this.chipModel_.specTable_[0];
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[firstSpec], specX + 42 + (tableWidth - 42) / 2, y, 2);
							y += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "基本", specX + 5, y, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(JString.ValueOf(baseSpecs[firstSpec]), specX + tableWidth - 15, y, 4);
							y += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "ﾎﾞｰﾅｽ", specX + 5, y, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(JString.ValueOf(bonusSpecs[firstSpec]), specX + tableWidth - 15, y, 4);
							y += 20;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString("合計", specX + 5, y, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
							if (firstSpec != -1)
							{
								g.DrawString(JString.ValueOf(totalSpecs[firstSpec]), specX + tableWidth - 15, y, 4);
							}
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							// The slot-0 label sits at the box's left on the total row, with its
							// value right-anchored at specX - 13. "--" replaces the number when
							// the base value of slot 0 is zero.
							g.DrawString(ChipModel.SPECNAMES[0], wnd[MyFormBase.WNDRET_BOX_LEFT] + 10, y, 17);
							if (baseSpecs[0] == 0)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString("--", specX - 13, y, 4);
							}
							else
							{
								this.apdat_.DrawNumImage(g, 71, slot0Total, specX - 13, y, 0, 4);
							}
						}
						else
						{
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(206, 187, 153));
							g.DrawRect(specX - 5, y + 12 + 1, tableWidth - 1 + 2, 16f);
							g.DrawRect(specX - 5, y + 12 + 1 + 16, tableWidth - 1 + 2, 16f);
							// Column offset and width differ between the Japanese layout (32/31)
							// and the other layout (30/35); the last rectangle's width shrinks by
							// 2 in the latter.
							int columnOffset = MyFormBase.Jp() ? 32 : 30;
							int columnWidth = MyFormBase.Jp() ? 31 : 35;
							g.DrawRect(specX + columnOffset, y - 3, columnWidth, tableHeight - 1);
							g.DrawRect(specX + columnOffset + columnWidth, y - 3, tableWidth - 67 - (MyFormBase.Jp() ? 0 : 2), tableHeight - 1);
							// Each entry of specTable_ picks a spec index for one column, and -1
							// leaves that column empty. The second column is formatted with YEN
							// and a "\\" prefix, the first as a plain number.
							int firstSpec = this.chipModel_.specTable_[0];
							int secondSpec = this.chipModel_.specTable_[1];
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							if (firstSpec != -1)
							{
								g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[firstSpec], x + 14, y, 2);
							}
							if (secondSpec != -1)
							{
								// The heading is centred between x + 28 and the inner right
								// margin, then moved 2 px right.
								g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[secondSpec], x + 28 + (wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (x + 28)) / 2 + 2, y, 2);
							}
							y += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "基本", specX, y, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							if (firstSpec != -1)
							{
								g.DrawString(JString.ValueOf(baseSpecs[firstSpec]), x + 28 - 2, y, 4);
							}
							if (secondSpec != -1)
							{
								g.DrawString(MyFormBase.YEN("\\", (long)baseSpecs[secondSpec]), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							}
							y += 16;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "ﾎﾞｰﾅｽ", specX, y, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							if (firstSpec != -1)
							{
								g.DrawString(JString.ValueOf(bonusSpecs[firstSpec]), x + 28 - 2, y, 4);
							}
							if (secondSpec != -1)
							{
								g.DrawString(MyFormBase.YEN("\\", (long)bonusSpecs[secondSpec]), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							}
							y += 20;
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "合計", specX, y, 17);
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
							if (firstSpec != -1)
							{
								g.DrawString(JString.ValueOf(totalSpecs[firstSpec]), x + 28 - 2, y, 4);
							}
							if (secondSpec != -1)
							{
								g.DrawString(MyFormBase.YEN("\\", (long)totalSpecs[secondSpec]), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							}
							g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[0], wnd[MyFormBase.WNDRET_BOX_LEFT] + 10, y, 17);
							// Same slot-0 rule as the seat branch: "--" when the base is zero,
							// otherwise the number image of the stored slot-0 total.
							if (baseSpecs[0] == 0)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString("--", specX - 13, y, 4);
							}
							else
							{
								this.apdat_.DrawNumImage(g, 71, slot0Total, specX - 13, y, 0, 4);
							}
						}
						y += 16;
					}
					// With the table, the preview clip covers only the area left of the table.
					// Without it, the clip spans the whole box width and grows from 60 to 76 px
					// when slot 0 is disabled, because no slot-0 line will be drawn below.
					int clipX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 2;
					int clipY = wnd[MyFormBase.WNDRET_BOX_TOP] + 2;
					int clipWidth = specX - 5 - 2 - clipX;
					int clipHeight = 60;
					if (!showSpecTable)
					{
						clipX = wnd[MyFormBase.WNDRET_BOX_LEFT];
						clipWidth = wnd[MyFormBase.WNDRET_BOX_WIDTH];
						clipHeight = 60;
						if (!this.chipModel_.specEnables_[0])
						{
							clipHeight += 16;
						}
					}
					g.SetClip(clipX, clipY, clipWidth, clipHeight);
					// Extra cells beyond a 1×1 footprint move the preview by 15 px for each unit
					// of width minus height. For example, a 3×1 footprint gives (2 - 0) * 30 / 2 =
					// +30.
					int extraWidth = this.chipModel_.GetWidthNum(this.buildFrame_) - 1;
					int extraHeight = this.chipModel_.GetHeightNum(this.buildFrame_) - 1;
					int previewX = clipX + clipWidth / 2 - 30 + (extraWidth - extraHeight) * 30 / 2;
					int previewY = clipY + clipHeight - 29;
					data.Character character = null;
					Human human = null;
					// Model 13 is previewed with character 2. Model 27 with a running trial recipe
					// and a placed building is previewed with the human whose trialRoom_ is this
					// building; the loop does not stop, so the last match in humans_[0] wins.
					if (this.chipModel_.id_ == 13)
					{
						character = this.apdat_.characters_[2];
					}
					if (this.chipModel_.id_ == 27 && this.apdat_.trialRecipe_ != null && building != null)
					{
						for (int i = 0; i < this.apdat_.humans_[0].elementCount; i++)
						{
							Human member = (Human)this.apdat_.humans_[0].elementData[i];
							if (member.trialRoom_ == building)
							{
								human = member;
							}
						}
						if (human != null)
						{
							character = human.GetCharacter();
						}
					}
					this.apdat_.DrawChipModel(g, this.chipModel_, previewX, previewY, true, this.buildFrame_, true, character, human, this.mapchip_, this.loopCounter_);
					// The clip must be cleared before the text below, or that text would be cut to
					// the preview area.
					g.ClearClip();
					rowY = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 38 - 3;
					x = contentX;
					// With slot 0 enabled but no table, the slot-0 line is drawn at bottom - 54,
					// higher than the default row.
					if (this.chipModel_.specEnables_[0] && !showSpecTable)
					{
						rowY = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 54;
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(MyFormBase.LF("10,,+1"), ChipModel.SPECNAMES[0], 115f, rowY, 4);
						this.apdat_.DrawNumImage(g, 71, ":", totalSpecs[0], string.Empty, 125, rowY, 0);
					}
					int explainY = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 5 - 28 - 2;
					int explainHeight = 28;
					// When link_ is false, a red fixed message replaces the description. Otherwise
					// explain2_ is used instead of explain_ only when apdat_.Check(2) is false and
					// explain2_ is not empty.
					if (this.link_)
					{
						string explain = this.chipModel_.explain_;
						if (!this.apdat_.Check(2) && StringEx.Length(this.chipModel_.explain2_) > 0)
						{
							explain = this.chipModel_.explain2_;
						}
						kairo.unity.ui.TextLayout.Draw(g, explain, wnd[MyFormBase.WNDRET_BOX_LEFT] + 8, explainY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - wnd[MyFormBase.WNDRET_BOX_LEFT] - 16, explainHeight, kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30), 4, 34);
					}
					else
					{
						kairo.unity.ui.TextLayout.Draw(g, "玄関から辿りつけません", wnd[MyFormBase.WNDRET_BOX_LEFT] + 8, explainY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - wnd[MyFormBase.WNDRET_BOX_LEFT] - 16, explainHeight, kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0), 4, 34);
					}
					y = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
					// Models with flag 131072 offer the use-item command. It is drawn in gray
					// unless some item is in state 1, has flag 32 and has stock left.
					if (this.chipModel_.Check(131072))
					{
						// The scan does not stop at the first match; the outcome is the same,
						// since the flag is only ever set to true.
						bool hasUsableItem = false;
						for (int j = 0; j < this.apdat_.itemData_.Length; j++)
						{
							ItemData itemData = this.apdat_.itemData_[j];
							if (itemData.state_ == 1 && itemData.Check(32) && itemData.stock_ > 0)
							{
								hasUsableItem = true;
							}
						}
						if (hasUsableItem)
						{
							g.SetColor(0, 0, 0);
						}
						else
						{
							g.SetColor(128, 128, 128);
						}
						// DrawCommand returns the rectangle of the drawn command, and the first
						// four entries become the touch area for id 2.
						int[] command = base.DrawCommand(g, "決定ｷｰでｱｲﾃﾑを使う", 120, y, 2, true, 1, true);
						GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
						return;
					}
					if (this.chipModel_.id_ == 27)
					{
						// While a trial recipe exists, only a gray status label is drawn and no
						// touch area is added. Otherwise the develop command is registered even
						// when drawn gray because GetTrialPossibleMembers() returned 0.
						if (this.apdat_.trialRecipe_ != null)
						{
							g.SetColor(128, 128, 128);
							g.DrawString("創作寿司の試作中", 120f, y, 2);
							return;
						}
						g.SetColor(30, 30, 30);
						if (this.apdat_.GetTrialPossibleMembers() == 0)
						{
							g.SetColor(128, 128, 128);
						}
						int[] command = base.DrawCommand(g, "新商品を開発する", 120, y, 2, true, 10, true);
						GameView.AddTouch(g, 2, command[0], command[1], command[2], command[3]);
						return;
					}
				}
				else if (tabContent == 2)
				{
					// Affinity tab: a grid of age rows by the two gender columns, filled from
					// affinities_ chosen above.
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("相性によって品質と料金が更にｱｯﾌﾟ", 120f, y, 2);
					y = wnd[MyFormBase.WNDRET_BOX_TOP] + 7 + 18;
					// Each row of VERTICAL_TABLE is one age group, labelled by AGE_NAME of its
					// first entry; each entry is a customer kind used to index affinities_. Rows
					// are 22 px apart.
					for (int k = 0; k < Customer.VERTICAL_TABLE.Length; k++)
					{
						int[] ageRow = Customer.VERTICAL_TABLE[k];
						rowY = y + 6 + k * 22;
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(MyFormBase.LF("9,-2,+2"), Customer.AGE_NAME[ageRow[0]], contentX, rowY, 17);
						for (int l = 0; l < ageRow.Length; l++)
						{
							int customerKind = ageRow[l];
							// Column l of two equal parts between contentX + 29 and the inner
							// right margin; entries 0 and 1 of the result are used as the cell's
							// left and right edges.
							int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(contentX + 29, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, 2, l, 2);
							int cellWidth = evenlyDivisionArea[1] - evenlyDivisionArea[0];
							// Gender headings are drawn only once, 22 px above the first row:
							// column 0 in blue, column 1 in red.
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
								g.DrawString(s, evenlyDivisionArea[0] + cellWidth / 2, rowY - 22, 2);
							}
							g.SetColor(220, 240, 255);
							g.FillRect(evenlyDivisionArea[0], rowY - 4, cellWidth, 20f);
							int affinity = affinities_[customerKind];
							int num28 = 0;
							// The affinity value indexes AFFINITY_NUM for the icon count, and a
							// count of 0 leaves the cell empty. Values below 2 use icon 48, others
							// icon 47.
							if (IngredientData.AFFINITY_NUM[affinity] != 0)
							{
								int iconCount = IngredientData.AFFINITY_NUM[affinity];
								int iconSeb = (affinity < 2) ? 48 : 47;
								// Centers iconCount icons spaced 10px apart. For 3 icons the first
								// sits 10px left of the cell center, minus 2.
								int iconX = evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2 - 2 - (iconCount - 1) * 5;
								for (int m = 0; m < iconCount; m++)
								{
									this.apdat_.resCom_.DrawSeb(g, iconX + m * 10, rowY, iconSeb, 11);
								}
							}
						}
					}
					y = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
					// The footer text depends on specialEffect_: 0 gives one message with icon 68,
					// any other value gives another message with icon 79 from resCom_.
					if (this.chipModel_.specialEffect_ == 0)
					{
						this.apdat_.resGame_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_LEFT] + 5, y - 3, 68);
						g.DrawString("食欲を増す効果がある施設です", 130f, y, 2);
						return;
					}
					this.apdat_.resCom_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_LEFT] + 5, y - 2, 79);
					g.DrawString("すしコインがGET出来る施設です", 130f, y, 2);
					return;
				}
				else if (tabContent == 1)
				{
					// Cook tab: the cook is the building's human_, and its character supplies
					// names and status values; both stay null without a building or cook.
					Human cook = null;
					if (building != null && building.human_ != null)
					{
						cook = building.human_;
					}
					data.Character cookCharacter = null;
					if (cook != null)
					{
						cookCharacter = cook.GetCharacter();
					}
					rowY = wnd[MyFormBase.WNDRET_BOX_TOP] + 6;
					int clipX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
					int clipY = wnd[MyFormBase.WNDRET_BOX_TOP] + 8;
					// The clip ends 2 px left of cookTextX so the cook details on the right are
					// not overdrawn. Without a building, it widens to the inner margins and the
					// preview is centred near x = 90.
					int clipWidth = cookTextX - 2 - clipX;
					int clipHeight = 75;
					if (building == null)
					{
						clipX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
						clipWidth = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - clipX;
						x = 90;
					}
					g.SetClip(clipX, clipY, clipWidth, clipHeight);
					int extraWidth = this.chipModel_.GetWidthNum(this.buildFrame_) - 1;
					int extraHeight = this.chipModel_.GetHeightNum(this.buildFrame_) - 1;
					// This equals x + (extraWidth - extraHeight) * 15. For example, a 2×1
					// footprint with x = 90 gives 90 + 15 = 105.
					int previewX = x - (-extraWidth + extraHeight) * 30 / 2;
					int previewY = clipY + clipHeight - 29;
					this.apdat_.DrawChipModel(g, this.chipModel_, previewX, previewY, true, this.buildFrame_, true, cookCharacter, cook, this.mapchip_, this.loopCounter_);
					g.ClearClip();
					rowY = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 38 - 3;
					x = contentX;
					// Without a building, or while buildWait_ is above 0, no cook panel is drawn;
					// the bottom row shows the staff count and the count of entries in
					// modelTypeTable_[4].
					if (building == null || building.buildWait_ > 0)
					{
						rowY = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 22;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF(",-20"), "職人", wnd[MyFormBase.WNDRET_BOX_LEFT] + 30, rowY, 17);
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.LF(",-20"), MyFormBase.LT("<0>人", (long)this.apdat_.staves_.elementCount), 110f, rowY, 4);
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF(",-22"), "調理場", 130f, rowY, 17);
						g.SetColor(30, 30, 30);
						g.DrawString(MyFormBase.LF(",+18"), MyFormBase.LT("<0>個", (long)this.apdat_.map_.modelTypeTable_[4].elementCount), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 30, rowY, 4);
					}
					else
					{
						x = cookTextX + 5;
						rowY = wnd[MyFormBase.WNDRET_BOX_TOP] + 22;
						int nameX = cookTextX + (wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5 - cookTextX) / 2;
						// Character 6 has its name drawn 5 px higher than the others.
						if (cookCharacter != null && cookCharacter.id_ == 6)
						{
							rowY -= 5;
						}
						g.SetColor(30, 30, 30);
						g.DrawString((cookCharacter == null) ? "職人が未設定" : cookCharacter.name_, nameX, rowY, 2);
						rowY += 20;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), data.Character.STATUSNAME[1], x, rowY, 17);
						g.SetColor(30, 30, 30);
						if (cookCharacter != null)
						{
							g.DrawString(MyFormBase.LF("10,-10,+1"), JString.ValueOf(cookCharacter.status_[1]), nameX - 3, rowY, 4);
						}
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), data.Character.STATUSNAME[3], nameX + 3, rowY, 17);
						g.SetColor(30, 30, 30);
						if (cookCharacter != null)
						{
							g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(cookCharacter.status_[3]), wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowY, 4);
						}
						rowY += 16;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), data.Character.STATUSNAME[0], x, rowY, 17);
						g.SetColor(30, 30, 30);
						if (cookCharacter != null)
						{
							// The shown value is cook.power_ when a cook exists, and status_[0] is
							// used as the bar's maximum.
							int power = cookCharacter.status_[0];
							if (cook != null)
							{
								power = cook.power_;
							}
							g.DrawString(MyFormBase.LF("10,-10,+1"), JString.ValueOf(power), nameX - 3, rowY, 4);
							int barX = nameX + 5 - (MyFormBase.Jp() ? 0 : 10);
							int barRight = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10;
							int barWidth = barRight - barX;
							int barY = rowY + 2;
							int barHeight = 7;
							// The bar is drawn as three nested rectangles, each inset 1 px, and
							// the red fill covers power / status_[0] of the inner width. For
							// example, inner width 60, power 30 and maximum 60 give a 30 px fill.
							g.SetColor(173, 240, 255);
							g.FillRect(barX, barY, barWidth, barHeight);
							g.SetColor(4, 8, 219);
							g.FillRect(barX + 1, barY + 1, barWidth - 2, barHeight - 2);
							g.SetColor(255, 255, 255);
							g.FillRect(barX + 2, barY + 2, barWidth - 4, barHeight - 4);
							barWidth -= 4;
							barWidth = power * barWidth / cookCharacter.status_[0];
							if (barWidth > 0)
							{
								g.SetColor(255, 0, 0);
								g.FillRect(barX + 2, barY + 2, barWidth, barHeight - 4);
							}
						}
						rowY += 18;
						rowY += 4;
						g.SetColor(60, 100, 200);
						g.DrawString(MyFormBase.LF("10,-10,+1"), "魅力", x, rowY, 17);
						if (cookCharacter != null)
						{
							// This line dereferences building with only cookCharacter checked. That
							// holds because this branch runs only when building is non-null.
							this.apdat_.DrawNumImage(g, 71, ":", building.kitchenComfortable_, string.Empty, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowY + 1, 0, 4);
						}
						rowY = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 22;
						// A cook with characterIndex_ 6 gets a single set command. Otherwise,
						// including when no cook is assigned, two commands are drawn, select_
						// marks the active one, and extra codes 131072 and 131073 tell their touch
						// areas apart.
						if (cook != null && cook.characterIndex_ == 6)
						{
							g.SetColor(30, 30, 30);
							// Commands turn gray when staves_ is empty but are still registered.
							if (this.apdat_.staves_.elementCount == 0)
							{
								g.SetColor(128, 128, 128);
							}
							int[] command = base.DrawCommand(g, "職人を設定", 120, rowY, 2, true, 5, true);
							GameView.AddTouch(g, 3, command[0], command[1], command[2], command[3]);
						}
						else
						{
							g.SetColor(30, 30, 30);
							if (this.apdat_.staves_.elementCount == 0)
							{
								g.SetColor(128, 128, 128);
							}
							int[] command = base.DrawCommand(g, "職人を変更", wnd[MyFormBase.WNDRET_BOX_LEFT] + (110 - wnd[MyFormBase.WNDRET_BOX_LEFT]) / 2 + 10, rowY, 2, this.select_ == 0, 5, this.select_ == 0);
							GameView.AddTouch(g, 3, command[0], command[1], command[2], command[3], 131072);
							g.SetColor(30, 30, 30);
							command = base.DrawCommand(g, "ｱﾙﾊﾞｲﾄにする", 130 + (wnd[MyFormBase.WNDRET_BOX_RIGHT] - 130) / 2 - 10, rowY, 2, this.select_ == 1, 5, this.select_ == 1);
							GameView.AddTouch(g, 3, command[0], command[1], command[2], command[3], 131073);
						}
					}
					y = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
					g.SetColor(60, 100, 200);
					// Without a map chip, or with no cook on the building, the footer shows the
					// model's description instead of a cook status.
					if (this.mapchip_ == null)
					{
						kairo.unity.ui.TextLayout.Draw(g, this.chipModel_.explain_, wnd[MyFormBase.WNDRET_LEFT] + 5, y, wnd[MyFormBase.WNDRET_WIDTH] - 10, 12f, g.GetColor(), 0, 2);
						return;
					}
					if (building.human_ == null)
					{
						kairo.unity.ui.TextLayout.Draw(g, this.chipModel_.explain_, wnd[MyFormBase.WNDRET_LEFT] + 5, y, wnd[MyFormBase.WNDRET_WIDTH] - 10, 12f, g.GetColor(), 0, 2);
						return;
					}
					// The cook's figure and an icon go at the left of the footer, and the status
					// message starts 25 px right of the box edge.
					this.apdat_.DrawHuman(g, wnd[MyFormBase.WNDRET_BOX_LEFT] + 10 - 2, y + 7, 0, 1, cookCharacter.id_);
					this.apdat_.resCom_.DrawSeb(g, wnd[MyFormBase.WNDRET_BOX_LEFT] + 20 - 3, y - 3, 69);
					g.SetColor(30, 30, 30);
					// Messages are chosen in this order: state 1 (training when the character's
					// state is 2, otherwise finished for the day), then states 3, 6 and 7, then
					// the recipe being cooked, then an idle line.
					if (cook == null || cook.state_ == 1)
					{
						if (cookCharacter.state_ == 2)
						{
							kairo.unity.ui.TextLayout.Draw(g, "ただいま修業中です。", wnd[MyFormBase.WNDRET_BOX_LEFT] + 25, y, wnd[MyFormBase.WNDRET_RIGHT] - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6, 12f, g.GetColor(), 0, 1);
							return;
						}
						kairo.unity.ui.TextLayout.Draw(g, "本日の業務は終了しました。", wnd[MyFormBase.WNDRET_BOX_LEFT] + 25, y, wnd[MyFormBase.WNDRET_RIGHT] - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6, 12f, g.GetColor(), 0, 1);
						return;
					}
					else
					{
						if (cook.state_ == 3)
						{
							kairo.unity.ui.TextLayout.Draw(g, "創作寿司を開発しています。", wnd[MyFormBase.WNDRET_BOX_LEFT] + 25, y, wnd[MyFormBase.WNDRET_RIGHT] - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6, 12f, g.GetColor(), 0, 1);
							return;
						}
						if (cook.state_ == 6)
						{
							kairo.unity.ui.TextLayout.Draw(g, "疲れたので休憩中です。", wnd[MyFormBase.WNDRET_BOX_LEFT] + 25, y, wnd[MyFormBase.WNDRET_RIGHT] - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6, 12f, g.GetColor(), 0, 1);
							return;
						}
						if (cook.state_ == 7)
						{
							kairo.unity.ui.TextLayout.Draw(g, "ﾚｰﾝが埋まってきたので調整中。", wnd[MyFormBase.WNDRET_BOX_LEFT] + 25, y, wnd[MyFormBase.WNDRET_RIGHT] - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6, 12f, g.GetColor(), 0, 1);
							return;
						}
						if (cook.makeRecipe_ != null)
						{
							kairo.unity.ui.TextLayout.Draw(g, MyFormBase.LT("<0>を料理中。", cook.makeRecipe_.name_), wnd[MyFormBase.WNDRET_BOX_LEFT] + 25, y, wnd[MyFormBase.WNDRET_RIGHT] - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6, 12f, g.GetColor(), 0, 1);
							return;
						}
						kairo.unity.ui.TextLayout.Draw(g, "さて、何をしようかな。", wnd[MyFormBase.WNDRET_BOX_LEFT] + 25, y, wnd[MyFormBase.WNDRET_RIGHT] - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 25) - 6, 12f, g.GetColor(), 0, 1);
						return;
					}
				}
			}
			else if (this.type_ == TYPE_TASTING)
			{
				string title = "試食会";
				// The tasting window has no tabs; its box is split into a judge area, an affinity
				// table, a four-element gauge area and a comment line.
				int[] wnd = this.DrawWindow(g, 226, 186, title, 8, 8, 18, 0);
				int contentX = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				Recipe recipe = this.apdat_.trialRecipe_;
				int boxX = wnd[MyFormBase.WNDRET_BOX_LEFT];
				int boxY = wnd[MyFormBase.WNDRET_BOX_TOP];
				int boxWidth = wnd[MyFormBase.WNDRET_BOX_RIGHT] - boxX;
				int boxHeight = 120;
				this.apdat_.DrawBox(g, boxX, boxY, boxX + boxWidth, boxY + boxHeight);
				// The divider sits 35 px above the bottom of the 120 px box; the comment text and
				// its continue marker are drawn below it.
				int dividerY = boxY + boxHeight - 35;
				g.SetColor(247, 221, 177);
				g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT], dividerY, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 1, dividerY, 1f);
				// Only the first queued comment is used. Entry 0 is a JInteger character id, 1 the
				// text and 5 the reaction; no other entries are read here.
				object[] comment = null;
				if (this.ary1_.elementCount > 0)
				{
					comment = (object[])this.ary1_.elementData[0];
				}
				// Judges are clipped to a 97 px panel on the left, above the divider.
				g.SetClip(boxX + 3, boxY + 3, 97f, dividerY - (boxY + 3) - 1);
				int judgeX = boxX + 6;
				int rowY = boxY + 6;
				this.apdat_.resGame_.DrawSeb(g, judgeX, rowY, 17);
				judgeX += 28;
				rowY += 65;
				// Each judge is a character picked by list1_, placed 22 px apart and facing
				// direction 2. The plate is offset from the judge using DIRECT4 for that
				// direction.
				for (int judge = 0; judge < this.list1_.Length; judge++)
				{
					data.Character character3 = this.apdat_.characters_[this.list1_[judge]];
					int dir = 2;
					int humanX = judgeX + judge * 22;
					int humanY = rowY;
					int bodyParam = 24;
					int pose = 0;
					int plateX = humanX + 2 * AppData.DIRECT4[dir][0] * 2 + 4 * AppData.DIRECT4[dir][0];
					int plateY = humanY + 2 * AppData.DIRECT4[dir][1] * 1 + 2 * AppData.DIRECT4[dir][1] - 5;
					// Mode 0 plays a timeline: frames 0–14 use body set 12 with food shown on the
					// plate, 15–17 pose 0, 18–20 pose 1, 21–23 pose 3. After that, poses 4 and 5
					// alternate every 5 frames. For example, frame 26 gives (26 - 24) % 10 = 2, so
					// pose 4, and frame 30 gives pose 5.
					if (this.mode_ == 0)
					{
						int frameEnd = 0;
						if (this.frame_ < (frameEnd += 15))
						{
							bodyParam = 12;
						}
						else if (this.frame_ < (frameEnd += 3))
						{
							pose = 0;
						}
						else if (this.frame_ < (frameEnd += 3))
						{
							pose = 1;
						}
						else if (this.frame_ < (frameEnd += 3))
						{
							pose = 3;
						}
						else if ((this.frame_ - frameEnd) % 10 < 5)
						{
							pose = 4;
						}
						else
						{
							pose = 5;
						}
						this.apdat_.DrawHuman(g, humanX, humanY, AppData.BODY_SETS[AppData.BODY_PARAMS[bodyParam][2]][dir], pose, character3.id_, 0, -1, -1, this.apdat_.trialRecipe_);
						this.apdat_.resGame_.DrawSeb(g, plateX, plateY, 9, 0);
						if (this.frame_ < 15)
						{
							this.apdat_.DrawMiniCooks(g, plateX, plateY, this.apdat_.trialRecipe_.cookType_, this.apdat_.trialRecipe_.contents_, true);
						}
					}
					else if (this.mode_ == 1)
					{
						// In mode 1 only the judge whose id matches the comment's speaker, and
						// only after frame 0, changes face and gets a speech bubble. Reaction 1
						// maps to face 2, reaction 2 to face 4, and anything else to face 1.
						int face = -1;
						bodyParam = 12;
						bool speaking = false;
						if (comment != null && ((JInteger)comment[0]).IntValue() == character3.id_ && this.frame_ > 0)
						{
							int reaction = ((JInteger)comment[5]).IntValue();
							if (reaction == 1)
							{
								face = 2;
							}
							else if (reaction == 2)
							{
								face = 4;
							}
							else
							{
								face = 1;
							}
							speaking = true;
						}
						this.apdat_.DrawHuman(g, humanX, humanY, AppData.BODY_SETS[AppData.BODY_PARAMS[bodyParam][2]][dir], 0, character3.id_, 0, -1, face);
						if (speaking)
						{
							this.apdat_.DrawFukidashi(g, humanX, humanY - 30, 29, 0);
						}
						this.apdat_.resGame_.DrawSeb(g, plateX, plateY, 9, 0);
					}
					else
					{
						bodyParam = 12;
						this.apdat_.DrawHuman(g, humanX, humanY, AppData.BODY_SETS[AppData.BODY_PARAMS[bodyParam][2]][dir], 0, character3.id_, 0, -1);
						this.apdat_.resGame_.DrawSeb(g, plateX, plateY, 9, 0);
					}
				}
				g.ClearClip();
				// Offsets for a short hop, indexed by a per-icon counter from qlist2_ clamped to
				// the last entry. For example, counter 3 lifts 10 px, and any counter of 9 or more
				// lifts 0; -1 disables the hop.
				int[] bounce = new int[]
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
				int tableX = boxX + 100 + 5;
				int tableY = boxY + 10;
				// The affinity table sits right of the judge panel with rows 19 px apart, using
				// the trial recipe's affinities; column 0 gets the male colour and other columns
				// the female colour.
				for (int row = 0; row < Customer.VERTICAL_TABLE.Length; row++)
				{
					int[] ageRow = Customer.VERTICAL_TABLE[row];
					int customerKind = ageRow[0];
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(MyFormBase.LF("9,-2,+2"), Customer.AGE_NAME[customerKind], tableX, tableY, 17);
					for (int col = 0; col < ageRow.Length; col++)
					{
						int[] cell = this.apdat_.GetEvenlyDivisionArea(tableX + 29, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10, 1, col, ageRow.Length);
						customerKind = ageRow[col];
						if (col == 0)
						{
							g.SetColor(AppData.COLOR_AFFINITY_MALE);
						}
						else
						{
							g.SetColor(AppData.COLOR_AFFINITY_FEMALE);
						}
						g.FillRect(cell[0], tableY - 3, cell[1] - cell[0], 18f);
						int affinity = recipe.affinities_[customerKind];
						int iconCount = IngredientData.AFFINITY_NUM[affinity];
						int iconSeb = IngredientData.AFFINITY_SEB[affinity];
						int iconPitch = 9;
						// Icons are 9 px apart, packed to 7 px when there are four or more, and
						// centred on the cell. For example, 3 icons at pitch 9 start 9 px left of
						// centre.
						if (iconCount >= 4)
						{
							iconPitch = 7;
						}
						int iconY = tableY;
						if (this.qlist2_[1][customerKind] != -1)
						{
							iconY -= bounce[AppData.ClampMax(this.qlist2_[1][customerKind], bounce.Length - 1)];
						}
						int iconX = cell[0] + (cell[1] - cell[0]) / 2 - (iconCount - 1) * iconPitch / 2;
						for (int icon = 0; icon < iconCount; icon++)
						{
							this.apdat_.resCom_.DrawSebAnchor(g, iconX + icon * iconPitch, iconY, iconSeb, 11, 2);
						}
					}
					tableY += 19;
				}
				y = boxY + boxHeight + 5;
				// The four elements form a 2×2 grid: element / 2 picks the column and element % 2
				// the row. For example, element 3 is column 1, row y + 19 + 2.
				for (int element = 0; element < 4; element++)
				{
					int[] cell = this.apdat_.GetEvenlyDivisionArea(wnd[MyFormBase.WNDRET_BOX_LEFT], wnd[MyFormBase.WNDRET_BOX_RIGHT], 0, element / 2, 2);
					rowY = y + element % 2 * 19 + 2;
					this.apdat_.resCom_.DrawSeb(g, cell[0], rowY - 4, 54, element);
					int rankY = rowY;
					if (this.qlist2_[2][element] != -1)
					{
						rankY -= bounce[AppData.ClampMax(this.qlist2_[2][element], bounce.Length - 1)];
					}
					// Each element shows its rank image and a gauge of elementsPoint_ against
					// GetRankUpPoint, spanning from cell[0] + 40 to cell[1] - 30.
					this.apdat_.resCom_.DrawSebAnchor(g, cell[0] + 16 + 20, rankY + 11, 78, recipe.elementRank_[element], 68);
					int gaugeX = cell[0] + 40;
					int gaugeRight = cell[1] - 30;
					int gaugeWidth = gaugeRight - gaugeX;
					this.apdat_.DrawRankingGauge(g, gaugeX, rowY + 1, gaugeWidth, recipe.elementsPoint_[element], recipe.GetRankUpPoint(element), 0);
					// A change in points is shown only while its qlist2_[0] counter is active and
					// the change is nonzero. Gains use image 47 and slide right with the counter
					// clamped to 3; losses use image 48 with the absolute value at a fixed +3.
					if (this.qlist2_[0][element] != -1 && this.qlist1_[1][element] != 0)
					{
						if (this.qlist1_[1][element] > 0)
						{
							this.apdat_.DrawNumImage(g, 47, ";", this.qlist1_[1][element], string.Empty, gaugeRight + AppData.ClampMax(this.qlist2_[0][element], 3), rowY + 1);
						}
						else if (this.qlist1_[1][element] < 0)
						{
							this.apdat_.DrawNumImage(g, 48, ";", -this.qlist1_[1][element], string.Empty, gaugeRight + 3, rowY + 1);
						}
					}
				}
				// In mode 1 the speaker is drawn from frame -10, and the text layout only from
				// frame 0.
				if (this.mode_ == 1 && this.frame_ >= -10 && comment != null)
				{
					int textX = boxX + 30;
					if (this.frame_ >= 0)
					{
						// The layout is created once and kept in textLay_; its text is set only at
						// frame 0, so a new comment needs frame_ back at 0 to be shown.
						if (this.textLay_ == null)
						{
							this.textLay_ = new kairo.unity.ui.TextLayout();
							this.textLay_.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(7, 7, 7));
							this.textLay_.SetSpeed(2000);
							this.textLay_.SetSize(wnd[MyFormBase.WNDRET_BOX_RIGHT] - 5 - textX, 28f);
							this.textLay_.SetFontSize(10);
							this.textLay_.SetLineSpace(4);
							this.textLay_.SetAnchor(32);
						}
						if (this.frame_ == 0)
						{
							this.textLay_.SetText((string)comment[1]);
						}
						this.textLay_.Draw(g, textX, dividerY + 3);
						// The marker from seb 27 appears only after frame 5, once the text has
						// finished and every qlist2_ counter is -1 and every qlist1_[0] entry is
						// 0.
						if (this.frame_ > 5 && this.textLay_.IsEnd())
						{
							bool settled = true;
							for (int list = 0; list < this.qlist2_.Length; list++)
							{
								for (int slot = 0; slot < this.qlist2_[list].Length; slot++)
								{
									if (this.qlist2_[list][slot] != -1)
									{
										settled = false;
									}
								}
							}
							for (int element = 0; element < this.qlist1_[0].Length; element++)
							{
								if (this.qlist1_[0][element] != 0)
								{
									settled = false;
								}
							}
							if (settled)
							{
								this.apdat_.resCom_.seb[27].Draw(g, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 8, dividerY + 30, this.apdat_.resCom_.img, -1);
								this.apdat_.resCom_.seb[27].Frame();
							}
						}
					}
					// Face 3 is shown before frame 0; from frame 0 the reaction picks the face
					// with the same mapping as above.
					int face = 3;
					if (this.frame_ >= 0)
					{
						int reaction = ((JInteger)comment[5]).IntValue();
						if (reaction == 1)
						{
							face = 2;
						}
						else if (reaction == 2)
						{
							face = 4;
						}
						else
						{
							face = 1;
						}
					}
					this.apdat_.DrawHuman(g, boxX + 14, boxY + boxHeight - 3, 7, 0, ((JInteger)comment[0]).IntValue(), 0, -1, face);
				}
				y = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
				if (this.mode_ == 2 || this.mode_ == 3)
				{
					// Modes 2 and 3 draw an overlay window. y_ is raised 23 px for it and the
					// origin is centred for a 240×240 layout; the finally block restores y_, the
					// origin and GL rendering even if drawing throws.
					int savedY = this.y_;
					this.y_ += 23;
					int originX = this.x_ + (this.view_.GetGameWidth() - 240) / 2;
					int originY = this.y_ + (this.view_.GetGameHeight() - 240) / 2;
					g.BeginGLRender(true);
					g.PushOrigin(originX, originY, false);
					try
					{
						if (this.mode_ == 2)
						{
							// Mode 2 draws only an empty window whose width comes from
							// Graph.Easing between 0 and 186, driven by frame_.
							this.DrawWindow(g, Graph.Easing(0, 186, 10, this.frame_, 0), 154, string.Empty, 8, 8, 8, MyFormBase.WNDFLAG_BOX);
						}
						else if (this.mode_ == 3)
						{
							// Mode 3 reveals the result step by step with select_: 1 adds the dish
							// contents and taste value, 2 the price, 3 the plate and the side
							// animations. At step 3 the plate slides in from 50 px left.
							int[] result = this.DrawWindow(g, 186, 154, recipe.name_, 8, 8, 8, MyFormBase.WNDFLAG_BOX);
							g.ClipRect(result[MyFormBase.WNDRET_BOX_LEFT] + 2, result[MyFormBase.WNDRET_BOX_TOP] + 2, result[MyFormBase.WNDRET_BOX_RIGHT] - result[MyFormBase.WNDRET_BOX_LEFT] - 4, result[MyFormBase.WNDRET_BOX_BOTTOM] - result[MyFormBase.WNDRET_BOX_TOP] - 4, true);
							int dishX = 81;
							int dishY = result[MyFormBase.WNDRET_BOX_TOP] + 8;
							this.apdat_.resCook_.DrawSeb(g, dishX, dishY, 0, 0);
							if (this.select_ >= 3)
							{
								if (this.select_ == 3)
								{
									this.apdat_.resPlate_.DrawSeb(g, Graph.Easing(dishX - 50, dishX, 3, this.frame_, 50), dishY, 0, recipe.plate_);
								}
								else
								{
									this.apdat_.resPlate_.DrawSeb(g, dishX, dishY, 0, recipe.plate_);
								}
							}
							if (this.select_ >= 1 || this.frame_ > 5)
							{
								this.apdat_.DrawCooks(g, dishX, dishY, recipe.cookType_, recipe.contents_, false, -1, 0, false);
							}
							g.PopClip();
							int lineY = dishY + 70 + 7;
							if (this.select_ >= 1)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
								g.DrawString("美味しさ", result[MyFormBase.WNDRET_BOX_LEFT] + 35, lineY, 17);
								if (value1_ != 0)
								{
									this.apdat_.DrawNumImage(g, 76, this.value1_, result[MyFormBase.WNDRET_BOX_RIGHT] - 35, lineY, 0, 4);
								}
								// A marker is added when the taste value exceeds save_.ints[67];
								// the price below is compared with save_.ints[68] the same way.
								if (this.value1_ > this.apdat_.save_.ints[67])
								{
									this.apdat_.resCom_.DrawSeb(g, result[MyFormBase.WNDRET_BOX_RIGHT] - 35 + 2, lineY + 2, 2);
								}
							}
							lineY += 18;
							if (this.select_ >= 2)
							{
								g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
								g.DrawString("価格", result[MyFormBase.WNDRET_BOX_LEFT] + 35, lineY, 17);
								if (this.value2_ != 0)
								{
									this.apdat_.DrawMoney(g, result[MyFormBase.WNDRET_BOX_RIGHT] - 35, lineY + 1, (long)this.value2_, 4, 80);
								}
								if (this.value2_ > this.apdat_.save_.ints[68])
								{
									this.apdat_.resCom_.DrawSeb(g, result[MyFormBase.WNDRET_BOX_RIGHT] - 35 + 2, lineY + 2, 2);
								}
							}
							if (this.select_ >= 3)
							{
								this.apdat_.resGame_.DrawSeb(g, result[MyFormBase.WNDRET_BOX_LEFT] + 5, result[MyFormBase.WNDRET_BOX_BOTTOM], 28, (this.frame_ + 5) % this.apdat_.resGame_.seb[28].GetMaxFrame());
								this.apdat_.resGame_.DrawSeb(g, result[MyFormBase.WNDRET_BOX_RIGHT] - 5, result[MyFormBase.WNDRET_BOX_BOTTOM], 28, (this.frame_ + 5) % this.apdat_.resGame_.seb[28].GetMaxFrame());
							}
							if (this.select_ >= 3)
							{
								this.apdat_.resCom_.seb[27].Draw(g, 120f, wnd[MyFormBase.WNDRET_BOX_BOTTOM] + 3, this.apdat_.resCom_.img, -1);
								this.apdat_.resCom_.seb[27].Frame();
							}
						}
					}
					finally
					{
						this.y_ = savedY;
						g.PopOrigin();
						g.EndGLRender(false);
					}
				}
				// The touch area with id 2 is added in every mode of the tasting screen.
				GameView.AddTouch(2);
				return;
			}
			else if (this.type_ == TYPE_TRIAL_ROOM)
			{
				// Trial-room selection: DrawCharacterList draws list1_ with the flags in list2_,
				// and the characters flagged 1 are collected as JInteger ids to compute combined
				// cook and judge power.
				int[] wnd = this.DrawWindow(g, 218, 186, "開発者の選択", 8, 24, 21, MyFormBase.WNDFLAG_BOX, this.page_, this.tabs_.Length);
				int x = wnd[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(wnd[MyFormBase.WNDRET_BOX_TOP]);
				int tabContent = this.tabs_[this.page_];
				this.DrawCharacterList(g, wnd, tabContent, this.list1_, 5, this.list2_);
				x = wnd[MyFormBase.WNDRET_BOX_LEFT] + 5;
				y = wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 21 - 16;
				kairo.unity.util.FastVector fastVector = new kairo.unity.util.FastVector();
				for (int i = 0; i < this.list2_.Length; i++)
				{
					if (this.list2_[i] == 1)
					{
						fastVector.AddElement(new JInteger(this.list1_[i]));
					}
				}
				int cookPower = this.apdat_.GetCookPower(fastVector);
				int judgePower = this.apdat_.GetJudgePower(fastVector);
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT] + 2, y, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 3, y, 1f);
				y += 3;
				g.SetColor(60, 100, 200);
				g.DrawString(MyFormBase.LF("10,,+1"), "計", x + 1, y, 17);
				g.SetColor(AppData.COLOR_RULED_LINE);
				if (MyFormBase.Jp())
				{
					g.DrawLine(x + 14, y - 3, x + 14, y - 4 + 18, 1f);
				}
				else
				{
					g.DrawLine(x + 30, y - 3, x + 30, y - 4 + 18, 1f);
				}
				g.SetColor(30, 30, 30);
				// The count is the sum of list2_, which is a head count only when the flags are 0
				// or 1. value1_ is shown as the second number, and the two values are passed to LT
				// joined by a tab.
				g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.LT("<0> / <1> 人", AppData.Sum(this.list2_) + "\t" + this.value1_), x + 102 - 3, y, 4);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
				for (int column = 0; column < data.Character.TRIAL_STATUS.Length; column++)
				{
					int status = data.Character.TRIAL_STATUS[column];
					// Status columns are 40 px apart, counted back from the inner right margin,
					// with a vertical rule 30 px left of each value; status 1 shows cook power,
					// status 2 judge power.
					int valueX = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (data.Character.TRIAL_STATUS.Length - column - 1) * 40;
					g.SetColor(30, 30, 30);
					if (status == 1)
					{
						g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(cookPower), valueX, y, 4);
					}
					if (status == 2)
					{
						g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(judgePower), valueX, y, 4);
					}
					g.SetColor(AppData.COLOR_RULED_LINE);
					g.DrawLine(valueX - 30, y - 3, valueX - 30, wnd[MyFormBase.WNDRET_BOX_BOTTOM] - 3, 1f);
				}
				y += 14;
				g.SetColor(AppData.COLOR_RULED_LINE);
				g.DrawLine(wnd[MyFormBase.WNDRET_BOX_LEFT] + 2, y, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 3, y, 1f);
				y += 3;
				g.SetColor(60, 100, 200);
				g.DrawString(MyFormBase.LF("10,,+1"), this.recipe_.name_, x + (wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 40 - 30 - x) / 2, y, 2);
				IngredientData mainIngredientData = this.recipe_.GetMainIngredientData();
				for (int column = 0; column < data.Character.TRIAL_STATUS.Length; column++)
				{
					int valueX = wnd[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (data.Character.TRIAL_STATUS.Length - column - 1) * 40;
					g.SetColor(30, 30, 30);
					// For the recipe's main ingredient, column 0 shows cooking difficulty in red
					// when the combined cook power is lower. Other columns show a judge-difficulty
					// image, moved 2 px right outside the Japanese layout at difficulty 5.
					if (column == 0)
					{
						if (cookPower < mainIngredientData.cookDifficulty_)
						{
							g.SetColor(255, 0, 0);
						}
						g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(mainIngredientData.cookDifficulty_), valueX, y, 4);
					}
					else
					{
						this.apdat_.resCom_.DrawSebAnchor(g, valueX + ((!MyFormBase.Jp() && mainIngredientData.judgeDifficulty_ == 5) ? 2 : 0), y + 11, 42, mainIngredientData.judgeDifficulty_, 68);
					}
				}
				y = GetBoxFooterY(wnd[MyFormBase.WNDRET_BOX_BOTTOM]);
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("調理を行う人を選んでください", 120f, y, 2);
				return;
			}
			else
			{
				// All other screen types are drawn by _draw3.
				this._draw3(g);
			}
		}
	}
}
