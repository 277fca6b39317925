/*
 * Helpers for SubForm that hire and dismiss staff, gate the start of a trial, score ingredient
 * judgment and item use, route touch values, lay out submenus, look up notes text and draw the
 * Japanese config window. Most of them act on the shared game state in apdat_. GetJudgment,
 * GetItemUseEffect and GetNotes return reused buffers (judgment_tmp, getItemUseEffect_tmp,
 * getNotes_result), so the next call overwrites a caller's earlier result. GetJudgmentEstimate
 * builds on GetJudgment, and GetPowerupRank builds on GetItemUseEffect. DrawConfig_jp reads each
 * setting back through GetTouchValue and registers touch areas whose values SetTouchValue later
 * stores.
 */
using System;
using main;
using data;
using form;
using surface;
using game;
using java.lang;
using java.util;
using kairo.common;
using kairo.common.cfg;
using kairo.unity;
using kairo.unity.form;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Adds the character to the staff list, sets its flag in sysSave_.bins[1], stores its id
		/// in save_.ints[9] and charges chara.money_ through SubMoney with code 4. Then it runs the
		/// character's own employ script, or a fallback event when that script is empty. Returns
		/// the character's id.
		/// </summary>
		public int Employ(Character chara)
		{
			apdat_.staves_.AddElement(chara);
			apdat_.sysSave_.bins[1][chara.id_] = 1;
			apdat_.save_.ints[9] = chara.id_;
			apdat_.SubMoney(chara.money_, 4);
			if (chara.employScript_.Length > 0)
			{
				apdat_.ExecuteScript(chara.employScript_, true);
			}
			else
			{
				// The fallback event cycles by id over three entries: id 7 gives 300 + 1 = 301.
				apdat_.ExecEvent(300 + chara.id_ % 3);
			}
			return chara.id_;
		}

		/// <summary>
		/// Removes the character from staff and records its id in save_.ints[9] before the script
		/// or event runs, as Employ does. If the character has a Human on the map, it then detaches
		/// that Human from its scripts, its states and its workshop.
		/// </summary>
		public void Layoff(Character chara)
		{
			apdat_.staves_.RemoveElement(chara);
			apdat_.save_.ints[9] = chara.id_;
			if (chara.layoffScript_.Length > 0)
			{
				apdat_.ExecuteScript(chara.layoffScript_, true);
			}
			else
			{
				// The fallback cycles over four events here: id 7 gives 320 + 3 = 323.
				apdat_.ExecEvent(320 + chara.id_ % 4);
			}
			Human human = apdat_.SearchHuman(chara.id_);
			if (human != null)
			{
				human.ClearScript();
				// Only states 6 and 2 are reset to 0; a Human in any other state keeps it.
				if (human.state_ == 6 || human.state_ == 2)
				{
					human.ChangeState(0);
				}
				// Clears whatever human_ the workshop holds before dropping the Human's own
				// workshop link, so neither side keeps a reference afterwards.
				if (human.workshop_ != null && human.workshop_.human_ != null)
				{
					human.workshop_.human_ = null;
				}
				human.workshop_ = null;
			}
		}

		/// <summary>
		/// Chooses between two RGB triples: the first when b is true, the second otherwise.
		/// </summary>
		internal void SetColor(Graphics g, bool b, int r1, int g1, int b1, int r2, int g2, int b2)
		{
			if (b)
			{
				g.SetColor(r1, g1, b1);
			}
			else
			{
				g.SetColor(r2, g2, b2);
			}
		}

		internal static TextLayout CreateTextLayout(int width, int height, int speed, int color, int lineSpace)
		{
			// Passing null text makes the full overload skip SetText.
			return CreateTextLayout(width, height, speed, color, lineSpace, null);
		}

		internal static TextLayout CreateTextLayout(int width, int height, int speed, int color, int lineSpace, string text)
		{
			TextLayout textLayout = new TextLayout();
			textLayout.SetSize(width, height);
			textLayout.SetSpeed(speed);
			textLayout.SetColor(color);
			textLayout.SetLineSpace(lineSpace);
			if (text != null)
			{
				textLayout.SetText(text);
			}
			return textLayout;
		}

		/// <summary>
		/// Runs a chain of checks, and the first that fails fires its event and returns null. Some
		/// failures also Pop this form. Only when every check passes is a TYPE_COOKTYPE_SELECT form
		/// pushed and returned.
		/// </summary>
		internal SubForm OpenTrialStart()
		{
			// A trial recipe is already set, so the event gets the trial ratio as text and this
			// form stays open.
			if (apdat_.trialRecipe_ != null)
			{
				apdat_.ExecEvent(119, JString.ValueOf(apdat_.GetTrialRatio()));
				return null;
			}
			if (apdat_.map_.modelTable_[27].elementCount == 0)
			{
				apdat_.ExecEvent(123);
				Pop();
				return null;
			}
			// Counts entries in modelTable_[27] whose buildWait_ is zero or less. Entries still
			// waiting do not count.
			int readyCount = 0;
			for (int i = 0; i < apdat_.map_.modelTable_[27].elementCount; i++)
			{
				if (((Building)apdat_.map_.modelTable_[27].elementData[i]).buildWait_ <= 0)
				{
					readyCount++;
				}
			}
			if (readyCount == 0)
			{
				apdat_.ExecEvent(124);
				Pop();
				return null;
			}
			// With no staff, the message depends on whether any plan has flag 4 set and state 2 or
			// 5: event 118 if one does, 236 if none does.
			if (apdat_.staves_.elementCount == 0)
			{
				bool noPlanRunning = true;
				for (int j = 0; j < apdat_.planData_.Length; j++)
				{
					if (apdat_.planData_[j].Check(4) && (apdat_.planData_[j].state_ == 2 || apdat_.planData_[j].state_ == 5))
					{
						noPlanRunning = false;
					}
				}
				if (noPlanRunning)
				{
					apdat_.ExecEvent(236);
				}
				else
				{
					apdat_.ExecEvent(118);
				}
				return null;
			}
			if (apdat_.GetTrialPossibleMembers() == 0)
			{
				apdat_.ExecEvent(184);
				return null;
			}
			SubForm subForm = new SubForm(TYPE_COOKTYPE_SELECT);
			Push(subForm);
			return subForm;
		}

		/// <summary>
		/// Scores how well the trial staff can judge the recipe's main ingredient, given their
		/// judge power and the coin spent. Row 2 holds the raw power, coin and total scores. Row 0
		/// holds the same three eased by Graph.Easing. Row 1 holds a separate value that partly
		/// depends on randomness.
		/// </summary>
		internal int[][] GetJudgment(Recipe recipe, int coin)
		{
			IngredientData mainIngredientData = recipe.GetMainIngredientData();
			int power = apdat_.GetJudgePower(apdat_.trialStaves_);
			int seasonCoin = coin;
			if (mainIngredientData.CheckBestSeason())
			{
				// Best season raises both inputs by 10%, for example power 100 becomes 110.
				power = power * 110 / 100;
				seasonCoin = seasonCoin * 110 / 100;
			}
			AppData.ArrayInit(judgment_tmp, 0);
			int difficulty = mainIngredientData.judgeDifficulty_;
			int[] divisors = new int[6]
		{
			40,
			70,
			150,
			190,
			250,
			300
		};
			// judgeDifficulty_ must be an index from 0 to 5. A harder ingredient has a larger
			// divisor and so a lower score.
			int divisor = divisors[difficulty];
			int scale = 30;
			// Example: power 100 at difficulty 1 gives 100 * 30 / 70 = 42, and coin 50 gives 50 *
			// 20 / 70 = 14.
			int powerScore = power * scale / divisor;
			scale = 20;
			int coinScore = seasonCoin * scale / divisor;
			// Coin score beyond 20 counts half: a score of 30 becomes 20 + 10 / 2 = 25.
			if (coinScore > scale)
			{
				coinScore = scale + (coinScore - scale) / 2;
			}
			int maxTotal = 80;
			powerScore = AppData.ClampMax(powerScore, maxTotal);
			int total = AppData.ClampMax(powerScore + coinScore, maxTotal);
			// The total is capped at 80, and coinScore is recomputed so that power plus coin still
			// equals the total. Power keeps its share first.
			coinScore = total - powerScore;
			int easedTotal = 0;
			int easedPower = 0;
			int easedCoin = 0;
			// The eased total is built in three bands split at 20 and 70, each with its own
			// Graph.Easing arguments. Totals above 70 start from 100.
			if (total <= 70)
			{
				if (total < 20)
				{
					easedTotal = Graph.Easing(0, 50, 20, total, 0);
				}
				else
				{
					easedTotal = Graph.Easing(50, 100, 50, total - 20, 0);
				}
				// A zero total would divide by zero, so the coin share is set to 0 there. The
				// eased total is split in the same proportion as the raw scores.
				easedCoin = (total == 0) ? 0 : coinScore * easedTotal / total;
				easedPower = easedTotal - easedCoin;
			}
			else
			{
				int excess = total - 70;
				int maxFrame = 10;
				easedTotal = 100 + Graph.Easing(0, 20, maxFrame, excess, 0);
				easedCoin = coinScore * easedTotal / total;
				easedPower = easedTotal - easedCoin;
			}
			judgment_tmp[0][0] = easedPower;
			judgment_tmp[0][1] = easedCoin;
			judgment_tmp[0][2] = easedTotal;
			judgment_tmp[2][0] = powerScore;
			judgment_tmp[2][1] = coinScore;
			judgment_tmp[2][2] = total;
			// Example: power 100 gives 2 + 10 + Random(7). This part uses the unboosted coin, and
			// the best-season bonus is applied after the softening.
			int powerPart = 2 + power / 10 + AppData.Random(2 + power / 20);
			int coinPart = coin / 5;
			// Coin 200 gives a coinPart of 40, which is softened to 30 + 5 = 35 and then to 38 in
			// best season.
			if (coinPart > 30)
			{
				coinPart = 30 + (coinPart - 30) / 2;
			}
			if (mainIngredientData.CheckBestSeason())
			{
				coinPart = coinPart * 110 / 100;
			}
			judgment_tmp[1][0] = AppData.ClampMin(powerPart + coinPart, 1);
			// [1][1] is filled only when the eased coin share is 0. Otherwise it keeps the 0
			// written by ArrayInit.
			if (easedCoin == 0)
			{
				judgment_tmp[1][1] = AppData.ClampMin(coinPart, 1);
			}
			judgment_tmp[1][2] = judgment_tmp[1][0] + judgment_tmp[1][1];
			return judgment_tmp;
		}

		/// <summary>
		/// Maps the eased total from GetJudgment to one of nine fixed messages. The thresholds are
		/// 10, 20, 30, 40, 60, 75, 90 and 100, and the last message needs a total above 100, which
		/// only the over-70 band produces.
		/// </summary>
		internal string GetJudgmentEstimate(Recipe recipe, int coin)
		{
			int[][] judgment = GetJudgment(recipe, coin);
			int easedTotal = judgment[0][2];
			if (easedTotal < 10)
			{
				return "もう何がなんだか…";
			}
			if (easedTotal < 20)
			{
				return "期待しないでください…";
			}
			if (easedTotal < 30)
			{
				return "この目利きは難しいですね";
			}
			if (easedTotal < 40)
			{
				return "少し質は落ちるかも";
			}
			if (easedTotal < 60)
			{
				return "それなりを見つけてきます";
			}
			if (easedTotal < 75)
			{
				return "並以上を当てにいきます";
			}
			if (easedTotal < 90)
			{
				return "高級品を探してみます";
			}
			if (easedTotal <= 100)
			{
				return "一番上等なのを狙います";
			}
			return "特別な逸品が見つかるかも…";
		}

		/// <summary>
		/// Previews what using the item on the model, or on the given building, would change,
		/// without applying it. Each tracked value is kept as a [before, after] pair: spec 2 in
		/// specs[0], spec 1 in specs[1], comfort, and eight affinities. The result holds deltas:
		/// row 0 is spec 2, spec 1 and comfort, and row 1 holds the eight affinities. A null effect
		/// list yields all zeros.
		/// </summary>
		internal int[][] GetItemUseEffect(Building b, ChipModel model, ItemData item)
		{
			if (getItemUseEffect_tmp == null)
			{
				getItemUseEffect_tmp = new int[2][];
				getItemUseEffect_tmp[0] = new int[3];
				getItemUseEffect_tmp[1] = new int[8];
			}
			AppData.ArrayInit(getItemUseEffect_tmp, 0);
			int[][] result = getItemUseEffect_tmp;
			int[][] effects = item.useEffectFacility_[model.id_];
			int[][] specs = JTool.MakeArray<int[][]>(new int[2] { 2, 2 });
			// A building's own spec values take priority; without a building, the model's values
			// are used.
			specs[0][0] = (specs[0][1] = ((b != null) ? b.GetSpec(2) : model.GetSpec(2)));
			specs[1][0] = (specs[1][1] = ((b != null) ? b.GetSpec(1) : model.GetSpec(1)));
			int[][] affinities = JTool.MakeArray<int[][]>(new int[2] { 8, 2 });
			for (int i = 0; i < affinities.Length; i++)
			{
				affinities[i][0] = (affinities[i][1] = model.affinities_[i]);
			}
			int[] comforts = new int[2];
			comforts[0] = (comforts[1] = ((b != null) ? b.comfortable_ : model.GetSpec(0)));
			// useCount is how many times this item has already been used on the model. It drives the
			// diminishing returns below.
			int useCount = model.itemUseNum_[item.id_];
			for (int j = 0; effects != null && j < effects.Length; j++)
			{
				int effectCode = effects[j][0];
				int amount = 0;
				int slot = 0;
				// An effect entry holding only a code has amount 0.
				if (1 < effects[j].Length)
				{
					amount = effects[j][1];
				}
				int baseAmount = amount;
				switch (effectCode)
				{
				case 2:
					// Comfort and affinity effects count only on the item's first use on this
					// model.
					if (useCount > 0)
					{
						break;
					}
					comforts[1] += amount;
					break;
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
					if (useCount > 0)
					{
						break;
					}
					// Codes 8 to 15 map to affinity slots 0 to 7, and each affinity stays within 0
					// to 6.
					slot = effectCode - 8;
					affinities[slot][1] = AppData.Clamp(affinities[slot][1] + amount, 0, 6);
					break;
				case 0:
				case 1:
					// Unless the item has flag 8, each earlier use cuts the amount to 75%: 40
					// after two uses becomes 30 and then 22.
					if (!item.Check(8))
					{
						for (int k = 0; k < useCount; k++)
						{
							amount = amount * 75 / 100;
						}
					}
					if (effectCode == 0 && model.specEnables_[1])
					{
						// A positive effect on spec 1 that decayed to 0 still gives 1, for as long
						// as fewer than 10 uses have been made.
						if (amount == 0 && baseAmount > 0 && useCount < 10)
						{
							amount = 1;
						}
						specs[1][1] = AppData.ClampMin(specs[1][1] + amount, 0);
					}
					else if (effectCode == 1 && model.specEnables_[2])
					{
						// Spec 2 changes are rounded toward zero to tens: 22 becomes 20, and -25
						// becomes -20.
						amount = amount / 10 * 10;
						specs[0][1] = AppData.ClampMin(specs[0][1] + amount, 0);
					}
					break;
				}
			}
			// A gain that would pass the model's spec 2 maximum keeps all of the remaining room
			// plus a fifth of the excess, rounded down to tens. Example: spec 180, max 200 and
			// gain 60 give 20 + 40 / 5 = 28, which rounds to 20.
			if (specs[0][0] < specs[0][1])
			{
				int spec = model.GetSpec(2);
				int specMax = model.GetSpecMax(2);
				int gain = specs[0][1] - specs[0][0];
				if (spec + gain > specMax)
				{
					int allowedGain = AppData.ClampMin(specMax - spec, 0);
					allowedGain += (gain - allowedGain) / 5;
					allowedGain = allowedGain / 10 * 10;
					specs[0][1] = specs[0][0] + allowedGain;
				}
			}
			result[0][0] = specs[0][1] - specs[0][0];
			result[0][1] = specs[1][1] - specs[1][0];
			result[0][2] = comforts[1] - comforts[0];
			for (int l = 0; l < affinities.Length; l++)
			{
				result[1][l] = affinities[l][1] - affinities[l][0];
			}
			return result;
		}

		/// <summary>
		/// Ranks a preview from GetItemUseEffect: 1 when spec 2 and spec 1 are both unchanged, 0
		/// for a negative score, 2 for a score up to 6, and 3 above that.
		/// </summary>
		public int GetPowerupRank(Building b, ChipModel model, ItemData item)
		{
			int[][] itemUseEffect = GetItemUseEffect(b, model, item);
			if (itemUseEffect[0][0] == 0 && itemUseEffect[0][1] == 0)
			{
				return 1;
			}
			int score = 0;
			// The loop runs once per entry of row 0, three times in all, and each pass adds the
			// spec 2 delta / 25 and the spec 1 delta. Example: +50 and +1 give 3 * (2 + 1) = 9,
			// which is rank 3.
			for (int i = 0; i < itemUseEffect[0].Length; i++)
			{
				score += itemUseEffect[0][0] / 25;
				score += itemUseEffect[0][1];
			}
			if (score < 0)
			{
				return 0;
			}
			if (score <= 6)
			{
				return 2;
			}
			return 3;
		}

		public override int GetTouchValue(int type, int index)
		{
			// Masking with -65536 (0xFFFF0000) keeps only the kind in the upper 16 bits. The lower
			// 16 bits, such as a row index, are dropped, so 131072 | 3 routes to select_.
			type &= -65536;
			int result;
			switch (type)
			{
			case 131072:
				result = select_;
				break;
			case 262144:
				result = scrollValue_;
				break;
			case 327680:
				result = buildCategory_;
				break;
			default:
				// The config window reads each setting by its CONFIG_VALUES type.
				int config = Array.IndexOf(CONFIG_VALUES, type);
				if (config != -1)
				{
					result = GetConfigValue(config);
					break;
				}
				// Kinds not handled here and not config settings go to the base form.
				result = base.GetTouchValue(type, index);
				break;
			}
			return result;
		}

		/// <summary>
		/// Stores values in the same way as GetTouchValue reads them: select_, scroll value, build
		/// category, then config settings, then the base form.
		/// </summary>
		public override void SetTouchValue(int type, int value)
		{
			type &= -65536;
			switch (type)
			{
			case 131072:
				select_ = value;
				break;
			case 262144:
				scrollValue_ = value;
				break;
			case 327680:
				buildCategory_ = value;
				break;
			default:
				int config = Array.IndexOf(CONFIG_VALUES, type);
				if (config != -1)
				{
					SetConfigValue(config, value);
					break;
				}
				base.SetTouchValue(type, value);
				break;
			}
		}

		public override bool OnTouchEvent(TouchEvent e)
		{
			TouchComponent component = e.component;
			// A type 5 event on component 26, while notes exist, stamps the notes effect time and
			// sends key 2048 to the canvas.
			if (component.id == 26 && e.type == 5 && GetNotes() != null)
			{
				view_.notesEffect_ = JSystem.CurrentTimeMillis();
				canvas_.KeyDown(2048, true);
			}
			if (type_ == TYPE_BUILD)
			{
				bool result = true;
				int step = 0;
				switch (component.id)
				{
				case 3:
					// Tab components carry 327680 in the upper bits and the category in the lower
					// 16. A touch of type 1 or 2 steps straight to that tab.
					if ((component.value & -65536) != 327680)
					{
						break;
					}
					if (e.type == 1 || e.type == 2)
					{
						step = (component.value & 0xFFFF) - buildCategory_;
					}
					result = false;
					break;
				case 18:
					if (e.type == 5)
					{
						TouchEffect touchEffect = view_.AddEffect(0, component.paintX, component.paintY, (component.value == 16) ? 2 : 3, component);
						// Component value 16 is the left arrow, which steps back; any other value
						// steps forward.
						if (component.value == 16)
						{
							touchEffect.vx_ = -10f;
							step = -1;
						}
						else
						{
							touchEffect.vx_ = 10f;
							step = 1;
						}
						result = false;
					}
					break;
				}
				if (step != 0)
				{
					int oldCategory = buildCategory_;
					// Adding 3 keeps the modulo non-negative over three categories: from 0 a step
					// of -1 gives 2, and from 2 a step of -2 gives 0.
					buildCategory_ = (buildCategory_ + step + 3) % 3;
					// The list shows two entries per row: 5 entries give (5 + 1) / 2 - 1 = 2 as
					// the last scroll row.
					scrollMaximum_ = (buildList_[buildCategory_].Length + 1) / 2 - 1;
					scrollValue_ = 0;
					select_ = 0;
					if (oldCategory != buildCategory_)
					{
						// The soft label follows the new category's first entry. softLabels_[7] is
						// used when that entry is valid and its chip model has flag 16.
						if (select_ < buildList_[buildCategory_].Length && buildList_[buildCategory_][select_][0] != -1 && apdat_.chipModels_[buildList_[buildCategory_][select_][1]].Check(16))
						{
							SetSoftLabel(main.AppData.softLabels_[7], main.AppData.softLabels_[configData_[type_][1]]);
						}
						else
						{
							SetSoftLabel(main.AppData.softLabels_[configData_[type_][0]], main.AppData.softLabels_[configData_[type_][1]]);
						}
					}
					TouchComponent tab = view_.GetComponent(3, 327680 | buildCategory_);
					if (tab != null)
					{
						view_.AddEffect(1, tab.paintX, tab.paintY, -1, tab);
					}
				}
				return result;
			}
			return true;
		}

		/// <summary>
		/// The parent link and index set here are what UpdateMenuLayout uses to place the submenu.
		/// </summary>
		public SubForm MakeSubMenu(int type, int x, int y, int menuIndex)
		{
            return new SubForm(type, x, y)
            {
                submenuParent_ = this,
                submenuIndex_ = menuIndex
            };
		}

		/// <summary>
		/// Rows are 26 high unless the menu would run past the usable game height, in which case
		/// they are 24. Pad mode 2 reserves space at the bottom for the pad. A submenu is then
		/// aligned with its parent's row: index 3 at height 26 sits 75 below the parent.
		/// </summary>
		public void UpdateMenuLayout()
		{
			int gameHeight = view_.GetGameHeight();
			if (pad_.GetMode() == 2)
			{
				gameHeight -= (int)(44f * pad_.GetScaleRatio() / view_.GetScaleRatio()) + 10;
			}
			int num = y_ + menus_.Length * 26;
			if (submenuParent_ != null)
			{
				// A submenu measures the fit against its parent's menu, using 25 per row.
				num = submenuParent_.y_ + submenuParent_.menus_.Length * 25;
			}
			if (gameHeight < num)
			{
				menuHeight_ = 24;
			}
			else
			{
				menuHeight_ = 26;
			}
			if (submenuParent_ != null)
			{
				y_ = submenuParent_.y_ + submenuIndex_ * (menuHeight_ - 1);
			}
		}

		/// <summary>
		/// Returns null in the Japanese build or when the current item has no notes. Otherwise it
		/// fills the shared getNotes_result with name, notes text and the source object for the
		/// current form type.
		/// </summary>
		public object[] GetNotes()
		{
			object[] result = null;
			if (Jp())
			{
				return result;
			}
			if (type_ == TYPE_INGREDIENT)
			{
				IngredientData ingredientData = apdat_.ingredientData_[list1_[page_]];
				if (ingredientData.notes_ != null)
				{
					result = getNotes_result;
					result[0] = ingredientData.name_;
					result[1] = ingredientData.notes_;
					result[2] = ingredientData;
				}
			}
			else if (type_ == TYPE_RECIPE_STOCK)
			{
				Recipe recipe = (Recipe)ary1_.elementData[page_];
				if (!recipe.CheckOriginal())
				{
					// Regular recipes have negative ids: -1 maps to index 0 and -2 maps to index
					// 1.
					int regularIndex = -recipe.id_ - 1;
					if (apdat_.regularRecipeData_[regularIndex].notes_ != null)
					{
						result = getNotes_result;
						result[0] = apdat_.regularRecipeData_[regularIndex].name_;
						result[1] = apdat_.regularRecipeData_[regularIndex].notes_;
						result[2] = recipe;
					}
				}
			}
			else if (type_ == TYPE_SHOP)
			{
				if (select_ < ary1_.Size())
				{
					int val = ((JInteger)ary1_.elementData[select_]).IntValue();
					ItemData itemData = apdat_.itemData_[val];
					if (itemData.notes_ != null)
					{
						result = getNotes_result;
						result[0] = itemData.name_;
						result[1] = itemData.notes_;
						result[2] = itemData;
					}
				}
			}
			else if (type_ == TYPE_POWERUP_INGRITEM || type_ == TYPE_POWERUP_FACIITEM)
			{
				if (select_ < list1_.Length)
				{
					ItemData itemData = apdat_.itemData_[list1_[select_]];
					if (itemData.notes_ != null)
					{
						result = getNotes_result;
						result[0] = itemData.name_;
						result[1] = itemData.notes_;
						result[2] = itemData;
					}
				}
			}
			else if (type_ == TYPE_COOKTYPE_SELECT && page_ < qlist1_.Length)
			{
				CookTypeData cookTypeData = apdat_.cookTypeData_[qlist1_[page_][0]];
				if (cookTypeData.notes_ != null)
				{
					result = getNotes_result;
					result[0] = cookTypeData.name_;
					result[1] = cookTypeData.notes_;
					result[2] = cookTypeData;
				}
			}
			return result;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Draws one row per config setting. Each row registers a touch area for selecting it and
		/// either volume controls or two evenly spaced options, and a footer below shows help text
		/// for the selected row.
		/// </summary>
		private void DrawConfig_jp(Graphics g)
		{
			int[] rect = DrawWindow(g, 210, 186, "設定", 4, 4, 39, 80, MyFormBase.WNDFLAG_BOX);
			int x = rect[MyFormBase.WNDRET_BOX_LEFT] + 10;
			int y = rect[MyFormBase.WNDRET_BOX_TOP] + 10;
			int rowHeight = 24;
			int valueLeft = x + 65;
			int valueRight = rect[MyFormBase.WNDRET_BOX_RIGHT] - 15;
			for (int i = 0; i < CONFIG_NAMES.Length; i++)
			{
				int highlightWidth = 36;
				if (i == CONFIG_BGM || i == CONFIG_SE)
				{
					highlightWidth = 54;
				}
				else if (i == CONFIG_ORIENTATION)
				{
					highlightWidth = 48;
				}
				if (select_ == i)
				{
					g.SetColor(159, 189, 255);
					if (Jp())
					{
						g.FillRect(x - 1, y - 1, highlightWidth + 2, 14f);
					}
					else
					{
						g.FillRect(x - 1, y - 1, 56f, 14f);
					}
				}
				int labelRight = x + 30;
				GameView.AddTouch(g, 6, -120, y - 6, 120 + labelRight, rowHeight, 131072 | i);
				g.SetColor(30, 30, 30);
				g.DrawString(LT(CONFIG_NAMES[i]), x, y);
				int value = GetTouchValue(CONFIG_VALUES[i], 0);
				// Reversed settings are shown with 0 and 1 swapped. The touch values below swap
				// them back the same way.
				if (CONFIG_VALUE_REVERSE[i])
				{
					value = (value + 1) % 2;
				}
				if (i == CONFIG_BGM || i == CONFIG_SE)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString((long)value, valueLeft - 12, y, 4);
					// BGM and SE rows get a step button on each side and a drag area across the
					// value range.
					GameView.AddTouch(g, 21, labelRight, y - 6, valueLeft + 20 - labelRight, rowHeight, 131072 | i, TouchOption.Create().ExtendValues(65552));
					GameView.AddTouch(g, 20, valueRight - 20, y - 6, 240, rowHeight, 131072 | i, TouchOption.Create().ExtendValues(65554));
					GameView.AddTouch(g, 19, valueLeft + 25, y - 6, valueRight - valueLeft - 50, rowHeight, CONFIG_VALUES[i], TouchOption.Drag(g.GetOriginX() + valueLeft + 25, g.GetOriginY(), valueRight - valueLeft - 50, 0, 6, 0).Flag(4).ExtendValues(131072 | i));
				}
				else
				{
					for (int j = 0; j < CONFIG_VALUE_NAMES[i].Length; j++)
					{
						int[] evenlyDivisionArea = apdat_.GetEvenlyDivisionArea(valueLeft, valueRight, 2, j, 2);
						bool chosen = false;
						// Orientation stores -1 for the first option; any other value selects the
						// second.
						if (i == CONFIG_ORIENTATION)
						{
							if (j == 0 && value == -1)
							{
								chosen = true;
							}
							if (j == 1 && value != -1)
							{
								chosen = true;
							}
						}
						else if (value == j)
						{
							chosen = true;
						}
						if (chosen)
						{
							g.SetColor(159, 189, 255);
							g.FillRect(evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2 - 26 - 1, y - 1, 54f, 14f);
						}
						g.SetColor(30, 30, 30);
						// While sysSave_.ints[11] is 0, the first speed option is greyed out and
						// gets no touch area.
						if (i == CONFIG_SPEED && j == 0 && apdat_.sysSave_.ints[11] == 0)
						{
							g.SetColor(128, 128, 128);
						}
						if (Config.ADMOB_ENABLE && i == CONFIG_ORIENTATION && j == 0)
						{
							g.SetColor(128, 128, 128);
						}
						g.DrawString(LT(CONFIG_VALUE_NAMES[i][j]), evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2, y, 2);
						if (i == CONFIG_SPEED && j == 0 && apdat_.sysSave_.ints[11] == 0)
						{
							continue;
						}
						int touchValue;
						if (i == CONFIG_ORIENTATION)
						{
							// Choosing the second orientation option stores the app's current
							// orientation.
							touchValue = ((j != 0) ? app_.GetOrientation() : (-1));
						}
						else
						{
							touchValue = j;
							if (CONFIG_VALUE_REVERSE[i])
							{
								touchValue = (touchValue + 1) % 2;
							}
						}
						// The first option's touch area starts at the label so it also covers the
						// gap. The second reaches 240 to the right.
						if (j == 0)
						{
							GameView.AddTouch(g, 6, labelRight, y - 6, evenlyDivisionArea[1] + 2 - labelRight, rowHeight, Tv(CONFIG_VALUES[i], touchValue), TouchOption.Create().ExtendValues(131072 | i));
						}
						else
						{
							GameView.AddTouch(g, 6, evenlyDivisionArea[0] - 2, y - 6, 240, rowHeight, Tv(CONFIG_VALUES[i], touchValue), TouchOption.Create().ExtendValues(131072 | i));
						}
					}
					// The side arrows shift by loopCounter_ % 20 / 5, cycling through offsets 0 to
					// 3.
					apdat_.resCom_.DrawSeb(g, valueLeft - 7 - loopCounter_ % 20 / 5, y + 4 + 3, 1, 3);
					apdat_.resCom_.DrawSeb(g, valueRight + loopCounter_ % 20 / 5, y + 4 + 3, 1, 1);
				}
				y += rowHeight;
			}
			y = GetBoxFooterY(rect[MyFormBase.WNDRET_BOX_BOTTOM]);
			if (select_ == CONFIG_QUALITY)
			{
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(LT("速度優先にすると一部の演出や"), rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y, 17);
				g.DrawString(LT("表示が削除されます"), rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y + 18, 17);
			}
			else if (select_ == CONFIG_SPEED)
			{
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString("ゲームの動作速度を変更します", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y, 17);
				g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
				g.DrawString("ｹﾞｰﾑをｸﾘｱすると変更できます", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y + 18);
			}
			else if (select_ == CONFIG_BGM || select_ == CONFIG_SE)
			{
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString("ゲーム中のボリュームを", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y, 17);
				g.DrawString("設定します", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y + 18, 17);
			}
			else if (select_ == CONFIG_ORIENTATION)
			{
				if (Config.ADMOB_ENABLE)
				{
					g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					g.DrawString("横画面モードは", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y, 17);
					g.DrawString("正式版でご利用頂けます!!", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y + 18, 17);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("本体の向きに合わせて", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y, 17);
					g.DrawString("画面を回転するか設定します", rect[MyFormBase.WNDRET_BOX_LEFT] + 15, y + 18, 17);
				}
			}
		}
	}
}
