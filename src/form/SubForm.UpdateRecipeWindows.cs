using java.lang;
using kairo.unity.util;
using data;
using game;
using main;

using CP = kairo.unity.@base.CP;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>The update of the recipe, development, ingredient and contest windows; null for a type it does not handle.</summary>
		private bool? UpdateRecipeWindows()
		{
			switch (type_)
			{
				case TYPE_RECIPE_STOCK:
					return UpdateRecipeStock();
				case TYPE_RECIPE_INFO:
				case TYPE_BEST_RECIPE:
					return UpdateRecipeInfo();
				case TYPE_RECIPE_CONTEST:
					return UpdateRecipeContest();
				case TYPE_TRIAL_RESULT:
					return UpdateTrialResult();
				case TYPE_ORG_BASELIST:
					return UpdateOrgBaseList();
				case TYPE_ORG_BASESEL:
					return UpdateOrgBaseSelect();
				case TYPE_RECIPE_EDITOR:
					return UpdateRecipeEditor();
				case TYPE_TRIAL_ROOM:
					return UpdateTrialRoom();
				case TYPE_RECIPE_EDITOR_INGREDIENT:
					return UpdateRecipeEditorIngredient();
				case TYPE_NEW_INGREDIENT:
				case TYPE_NEW_COOKTYPE:
					// As the new facility and customer type (SubForm.UpdateShopWindows.cs).
					return UpdateNewNotice();
				case TYPE_INGREDIENT:
					return UpdateIngredient();
				case TYPE_POWERUP_INGRITEM:
					return UpdatePowerupItem();
			}
			return null;
		}

		/// <summary>
		/// The keys of a window that shows one of pages entries with its tabs: left and right turn
		/// the page (the arrows in its header), up and down change the tab (the scroll bar beside
		/// the box), scrollValue_ being the tab shown.
		/// </summary>
		private void ControlPageAndTab(int pages)
		{
			TurnPage(pages);
			scrollValue_ = ScrollControl(tabs_.Length, 1, scrollValue_);
		}

		//--------------------------------------------------
		// 料理
		//--------------------------------------------------

		/// <summary>
		/// A recipe of the recipe list, paged through the list (ary1_): select uses an item on its
		/// main ingredient; the left soft key opens its command menu (rename, erase).
		/// </summary>
		private bool UpdateRecipeStock()
		{
			if (dialog_ != null)
			{
				// A power-up puts a new instance of the recipe in the list, and the command menu
				// may have erased it: the pages follow the list.
				for (int i = ary1_.elementCount - 1; i >= 0; --i)
				{
					Recipe recipe = apdat_.SearchRecipeInstance(((Recipe)ary1_.elementData[i]).id_);
					if (recipe == null)
					{
						ary1_.RemoveElementAt(i);
					}
					else
					{
						ary1_.elementData[i] = recipe;
					}
				}
				dialog_ = null;
				if (ary1_.elementCount == 0)
				{
					return Pop();
				}
				page_ = AppData.ClampMax(page_, ary1_.elementCount - 1);
			}
			ControlPageAndTab(ary1_.elementCount);
			Recipe current = (Recipe)ary1_.elementData[page_];
			if (scrollValue_ == 0 && canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				dialog_ = MakeIngredientItemList(current.GetMainIngredientData());
				if (dialog_ == null)
				{
					return Push("使えるアイテムがありません");
				}
				dialog_.recipe_ = current;
				return Push(dialog_);
			}
			else if (apdat_.IsPushSoftLabel(14))
			{
				dialog_ = new SubForm(TYPE_COMMAND_MENU);
				dialog_.recipe_ = current;
				return Push(dialog_);
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// A recipe shown alone (a dish on a lane, the best recipe): its tabs; select or the soft
		/// key closes it. The dish's left soft key renames an original recipe.
		/// </summary>
		private bool UpdateRecipeInfo()
		{
			ControlPageAndTab(ary1_.elementCount);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM) || apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			else if (apdat_.IsPushSoftLabel(15))
			{
				recipe_ = (Recipe)ary1_.elementData[page_];
				if (recipe_.CheckOriginal())
				{
					RenameRecipe();
				}
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// A recipe to enter in the contest (contest_), paged through the recipes that may enter
		/// (ary1_): select enters it, leaving it in recipe_ with a result for the list below.
		/// </summary>
		private bool UpdateRecipeContest()
		{
			ControlPageAndTab(ary1_.elementCount);
			if (scrollValue_ == 0 && canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				recipe_ = (Recipe)ary1_.elementData[page_];
				return Pop(0);
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// The recipe a development ended in (recipe_): left and right choose between keeping it
		/// (it joins the shop's recipes) and erasing it (after a question).
		/// </summary>
		private bool UpdateTrialResult()
		{
			if (TakeYes())
			{
				return Pop();
			}
			scrollValue_ = ScrollControl(tabs_.Length, 1, scrollValue_);
			if (scrollValue_ == 0)
			{
				if (canvas_.CheckKeyRepeat(CP.MN_LEFT) || canvas_.CheckKeyRepeat(CP.MN_RIGHT))
				{
					select_ = (select_ + 1) % 2;
				}
				if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
				{
					if (select_ == 0)
					{
						apdat_.recipes_[0].AddElement(recipe_);
						apdat_.UpdateBestRecipe();
						return Pop();
					}
					return Push(LT("『<0>』を\n消去しますか", recipe_.name_), BUTTONSTR_HAI_IIE);
				}
			}
			SetSoftlabel();
			return true;
		}

		//--------------------------------------------------
		// 商品開発
		//--------------------------------------------------

		/// <summary>
		/// The recipes a development can start from (ary1_, one a main ingredient of cookType_):
		/// select shows the one chosen; the answer of the windows after it comes back as this
		/// window's result.
		/// </summary>
		private bool UpdateOrgBaseList()
		{
			if (dialog_ != null)
			{
				select_ = dialog_.page_;
				ScrollUpdateTable(ary1_.elementCount, 7);
				if (dialog_.result_ != -1)
				{
					return Pop(dialog_.result_);
				}
				dialog_ = null;
			}
			ScrollControlTable(ary1_.elementCount, 7);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ < ary1_.elementCount)
				{
					dialog_ = new SubForm(TYPE_ORG_BASESEL);
					dialog_.ary1_ = ary1_;
					dialog_.page_ = select_;
					dialog_.value2_ = value2_;
					return Push(dialog_);
				}
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			else if (apdat_.IsPushSoftLabel(11))
			{
				value1_ = (value1_ + 1) % tabs_.Length;
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>The base recipe, paged through the list (ary1_): 次へ進む goes on to the development of the one shown.</summary>
		private bool UpdateOrgBaseSelect()
		{
			if (dialog_ != null)
			{
				if (dialog_.result_ != -1)
				{
					return Pop(dialog_.result_);
				}
				dialog_ = null;
			}
			ControlPageAndTab(ary1_.elementCount);
			if (scrollValue_ == 0 && canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				dialog_ = new SubForm(TYPE_RECIPE_EDITOR);
				dialog_.recipe_ = (Recipe)ary1_.elementData[page_];
				return Push(dialog_);
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// The development of recipe_ by the staff in ary1_: the first line opens the choice of
		/// the staff (TRIAL_ROOM), the second starts the development after a question, paying its
		/// cost.
		/// </summary>
		private bool UpdateRecipeEditor()
		{
			if (dialog_ != null)
			{
				if (dialog_.type_ == TYPE_TRIAL_ROOM)
				{
					ary1_ = new FastVector();
					for (int i = 0; i < dialog_.list1_.Length; ++i)
					{
						if (dialog_.list2_[i] == 1)
						{
							ary1_.AddElement(new JInteger(dialog_.list1_[i]));
						}
					}
				}
				else if (dialog_.result_ == 0)
				{
					StartTrial();
					return Pop(0);
				}
				dialog_ = null;
			}
			if (canvas_.CheckKeyRepeat(CP.MN_UP) || canvas_.CheckKeyRepeat(CP.MN_DOWN))
			{
				select_ = (select_ + 1) % 2;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ == 0)
				{
					FastVector staves = new FastVector();
					for (int i = 0; i < apdat_.staves_.elementCount; ++i)
					{
						Character chara = (Character)apdat_.staves_.elementData[i];
						if (chara.state_ == 1)
						{
							staves.AddElement(new JInteger(chara.id_));
						}
					}
					dialog_ = new SubForm(TYPE_TRIAL_ROOM);
					dialog_.recipe_ = recipe_;
					dialog_.list1_ = apdat_.IntegerFastVectorToIntAry(staves);
					dialog_.list2_ = new int[dialog_.list1_.Length];
					for (int i = 0; i < dialog_.list1_.Length; ++i)
					{
						for (int j = 0; j < ary1_.elementCount; ++j)
						{
							if (((JInteger)ary1_.elementData[j]).IntValue() == dialog_.list1_[i])
							{
								dialog_.list2_[i] = 1;
							}
						}
					}
					return Push(dialog_);
				}
				if (ary1_.elementCount == 0)
				{
					return Push("調理を行う人を選んでください");
				}
				if (!apdat_.CheckMoney(recipe_.GetMainIngredientData().GetDevelopCost()))
				{
					return Push("費用が不足しています");
				}
				return Push("これで宜しいですか？", BUTTONSTR_HAI_IIE);
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// Starts the development of recipe_ by the staff in ary1_: its cost is paid, a copy of
		/// the recipe with an id of its own becomes the trial recipe, its main ingredient the
		/// first to work on, and each of the staff gets a finished development kitchen (model
		/// 27) to go to (GameForm stops the development when one of them has no figure with a
		/// kitchen). Save ints 80 and 81 keep the first two of the staff, whom the next
		/// development puts first.
		/// </summary>
		private void StartTrial()
		{
			apdat_.SubMoney(recipe_.GetMainIngredientData().GetDevelopCost(), 5);
			Recipe recipe = new Recipe(recipe_);
			recipe.id_ = GetNewRecipeId();
			apdat_.trialRecipe_ = recipe;
			apdat_.trialStaves_ = new FastVector();
			for (int i = 0; i < ary1_.elementCount; ++i)
			{
				apdat_.trialStaves_.AddElement(ary1_.elementData[i]);
			}
			apdat_.trialIngredients_.RemoveAllElements();
			apdat_.trialIngredients_.AddElement(new int[] { 0, 0 });
			apdat_.trialIngredientProgress_ = -1;
			apdat_.trialMode_ = 0;
			apdat_.NextTrialRecipeProgress();
			for (int i = 0; i < 2; ++i)
			{
				apdat_.save_.ints[80 + i] = i < ary1_.elementCount ? ((JInteger)ary1_.elementData[i]).IntValue() : -1;
			}
			int member = 0;
			FastVector rooms = apdat_.map_.modelTable_[27];
			for (int i = 0; i < rooms.elementCount && member < ary1_.elementCount; ++i)
			{
				Building room = (Building)rooms.elementData[i];
				if (room.buildWait_ > 0)
				{
					continue;
				}
				int chara = ((JInteger)ary1_.elementData[member]).IntValue();
				Human human = apdat_.SearchHuman(chara);
				if (human == null)
				{
					human = apdat_.CreateHuman(Human.TYPE_WORKER, chara);
					human.workType_ = Human.WORKTYPE_COOK;
				}
				if (human.workshop_ == null)
				{
					// One of the staff with no kitchen of their own comes in for the
					// development, hidden until it enters the kitchen; it leaves again when
					// the development ends, having no workshop. The figure of the last
					// development, still on its way out, stops leaving and comes in again.
					human.ClearScript();
					human.ChangeState(Human.STATE_HIDE);
				}
				human.trialRoom_ = room;
				member++;
			}
		}

		/// <summary>One more than the highest id of the original recipes (0 without any).</summary>
		private int GetNewRecipeId()
		{
			int id = 0;
			for (int i = 0; i < apdat_.recipes_.Length; ++i)
			{
				for (int j = 0; j < apdat_.recipes_[i].elementCount; ++j)
				{
					Recipe recipe = (Recipe)apdat_.recipes_[i].elementData[j];
					if (recipe.id_ >= id)
					{
						id = recipe.id_ + 1;
					}
				}
			}
			return id;
		}

		/// <summary>
		/// The staff who may develop (list1_): select takes one in (list2_ 1) while there are
		/// fewer than the finished kitchens (value1_), or leaves one out; the soft key goes back
		/// with the choice.
		/// </summary>
		private bool UpdateTrialRoom()
		{
			ScrollControl(list1_.Length, 5);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ < list1_.Length)
				{
					if (list2_[select_] == 1)
					{
						list2_[select_] = 0;
					}
					else if (AppData.Sum(list2_) < value1_)
					{
						list2_[select_] = 1;
					}
				}
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// The ingredients a slot of the trial recipe may take (list1_, -1 the line that takes
		/// the slot's one out): select answers the ingredient, or -99 to take it out. An empty
		/// slot opens it on no line (select_ -1): the cursor starts on the first.
		/// </summary>
		private bool UpdateRecipeEditorIngredient()
		{
			if (select_ < 0)
			{
				select_ = 0;
			}
			ScrollControlTable(list1_.Length, 6);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ < list1_.Length)
				{
					return Pop(list1_[select_] == -1 ? -99 : list1_[select_]);
				}
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			else if (apdat_.IsPushSoftLabel(11))
			{
				tab_ = (tab_ + 1) % tabs_.Length;
			}
			SetSoftlabel();
			return true;
		}

		//--------------------------------------------------
		// 食材
		//--------------------------------------------------

		/// <summary>An ingredient, paged through the list (list1_): its tabs; select or the soft key closes it.</summary>
		private bool UpdateIngredient()
		{
			ControlPageAndTab(list1_.Length);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM) || apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// The list of the items found that work on ingredients, to use on the ingredient; null
		/// when none of them is owned.
		/// </summary>
		private SubForm MakeIngredientItemList(IngredientData ingredient)
		{
			FastVector items = new FastVector();
			bool stock = false;
			for (int i = 0; i < apdat_.itemData_.Length; ++i)
			{
				ItemData item = apdat_.itemData_[i];
				if (item == null || item.state_ != 1)
				{
					continue;
				}
				for (int j = 0; j < item.useEffectIngredient_.Length; ++j)
				{
					if (item.useEffectIngredient_[j] != null && item.useEffectIngredient_[j].Length > 0)
					{
						items.AddElement(new JInteger(i));
						stock |= item.stock_ > 0;
						break;
					}
				}
			}
			if (!stock)
			{
				return null;
			}
			SubForm form = new SubForm(TYPE_POWERUP_INGRITEM);
			form.ingredient_ = ingredient;
			form.list1_ = apdat_.IntegerFastVectorToIntAry(items);
			return form;
		}

		/// <summary>
		/// The items to use (list1_) on ingredient_, or on chipModel_ and the building on mapchip_,
		/// if any (TYPE_POWERUP_FACIITEM): up and down choose, select uses one owned, which opens
		/// the power-up that makes the change (POWERUP_INGREXEC, with recipe_ when the list came
		/// from a recipe, or POWERUP_FACIEXEC).
		/// </summary>
		private bool UpdatePowerupItem()
		{
			if (dialog_ != null)
			{
				// The power-up put a new instance of the recipe in the recipe list.
				if (recipe_ != null)
				{
					recipe_ = apdat_.SearchRecipeInstance(recipe_.id_);
				}
				dialog_ = null;
			}
			ScrollControl(list1_.Length, 5);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ < list1_.Length)
				{
					ItemData item = apdat_.itemData_[list1_[select_]];
					if (item.stock_ <= 0)
					{
						return Push("持っていません");
					}
					item.stock_--;
					dialog_ = new SubForm(type_ == TYPE_POWERUP_FACIITEM ? TYPE_POWERUP_FACIEXEC : TYPE_POWERUP_INGREXEC);
					dialog_.ingredient_ = ingredient_;
					dialog_.mapchip_ = mapchip_;
					dialog_.chipModel_ = chipModel_;
					dialog_.itemData_ = item;
					dialog_.recipe_ = recipe_;
					return Push(dialog_);
				}
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}
	}
}
