using kairo.unity.util;
using data;
using game;
using main;

using CP = kairo.unity.@base.CP;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>The update of the shop's windows (build, staff, customers, info); null for a type it does not handle.</summary>
		private bool? UpdateShopWindows()
		{
			switch (type_)
			{
			case TYPE_BUILD:
				return UpdateBuild();
			case TYPE_BUILD_INFO:
				return UpdateBuildInfo();
			case TYPE_NEW_BUILD:
			case TYPE_NEW_CUSTOMER:
				return UpdateNewNotice();
			case TYPE_MEMBERLIST:
				return UpdateMemberList();
			case TYPE_EMPLOY:
				return UpdateEmploy();
			case TYPE_LAYOFF:
				return UpdateLayoff();
			case TYPE_COOK_INFO:
				return UpdateCookInfo();
			case TYPE_CUSTOMER:
				return UpdateCustomer();
			case TYPE_SHOPINFO:
				return UpdateShopInfo();
			case TYPE_INGREDIENT_LIST:
				return UpdateIngredientList();
			case TYPE_SHOP:
				return UpdateShop();
			case TYPE_POWERUP_FACIITEM:
				// As the items for an ingredient (SubForm.UpdateRecipeWindows.cs).
				return UpdatePowerupItem();
			default:
				return null;
			}
		}

		/// <summary>Left and right turn page_ over count pages, wrapping round.</summary>
		private void TurnPage(int count)
		{
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT))
			{
				page_ = (page_ + count - 1) % count;
			}
			else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT))
			{
				page_ = (page_ + 1) % count;
			}
		}

		/// <summary>Whether the question this window asked (dialog_, with BUTTONSTR_HAI_IIE) got
		/// the first answer; the window is forgotten either way.</summary>
		private bool TakeYes()
		{
			bool yes = dialog_ != null && dialog_.result_ == 0;
			dialog_ = null;
			return yes;
		}

		/// <summary>
		/// The build list: left and right turn the category as the arrows over it do, up and down
		/// walk the entries (two to a row, three rows shown). Select puts the shop screen into
		/// build mode with the chosen model, or into removal (-1) or relocation (-2); the details
		/// soft label opens the model's information.
		/// </summary>
		private bool UpdateBuild()
		{
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT))
			{
				ChangeBuildCategory(-1);
			}
			else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT))
			{
				ChangeBuildCategory(1);
			}
			int[][] list = buildList_[buildCategory_];
			if (list.Length > 0)
			{
				if (canvas_.CheckKeyRepeat(CP.MN_UP))
				{
					select_ = (select_ + list.Length - 1) % list.Length;
					ScrollUpdate((list.Length + 1) / 2, 3, select_ / 2);
				}
				else if (canvas_.CheckKeyRepeat(CP.MN_DOWN))
				{
					select_ = (select_ + 1) % list.Length;
					ScrollUpdate((list.Length + 1) / 2, 3, select_ / 2);
				}
			}
			if (select_ < list.Length)
			{
				int[] item = list[select_];
				if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
				{
					GameForm shop = apdat_.frmGame_;
					if (item[0] == -1)
					{
						shop.DestructMode();
					}
					else if (item[0] == -2)
					{
						shop.ReplaceMode(null);
					}
					else
					{
						ChipModel model = apdat_.chipModels_[item[1]];
						// A model built from stock (flag 32) needs one in stock.
						if (model.Check(32) && model.haveNum_ <= 0)
						{
							return Push("在庫がありません");
						}
						shop.BuildMode(model.id_, true);
					}
					formMan_.ChangeCurrentForm(shop, false);
					return Pop();
				}
				if (item[0] >= 0 && apdat_.IsPushSoftLabel(7))
				{
					SubForm info = new SubForm(TYPE_BUILD_INFO);
					info.chipModel_ = apdat_.chipModels_[item[1]];
					return Push(info);
				}
			}
			if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>Turns the build list to the next or previous of the three categories, at its top.</summary>
		private void ChangeBuildCategory(int step)
		{
			buildCategory_ = (buildCategory_ + step + 3) % 3;
			scrollMaximum_ = (buildList_[buildCategory_].Length + 1) / 2 - 1;
			scrollValue_ = 0;
			select_ = 0;
		}

		/// <summary>
		/// A facility's information: left and right turn the tabs. On the first tab select uses an
		/// item on a facility that takes them, or starts a development in the development room;
		/// on the kitchen tab it sets the cook (up and down choose between changing the staff
		/// member and putting a part-timer there).
		/// </summary>
		private bool UpdateBuildInfo()
		{
			Building building = mapchip_ == null ? null : mapchip_.GetBuilding();
			if (dialog_ != null)
			{
				SubForm dialog = dialog_;
				dialog_ = null;
				if (dialog.type_ == TYPE_COOKTYPE_SELECT && dialog.result_ != -1)
				{
					return Pop();
				}
				if (dialog.type_ == TYPE_COOK_SETTING && dialog.result_ != -1)
				{
					return SetKitchenCook(building, dialog.result_);
				}
			}
			TurnPage(tabs_.Length);
			int tab = tabs_[page_];
			// The kitchen's commands: one for the part-timer, two for a staff member.
			bool kitchen = tab == 1 && building != null && building.buildWait_ <= 0;
			bool partTimer = kitchen && building.human_ != null && building.human_.characterIndex_ == 6;
			if (kitchen && !partTimer && (canvas_.CheckKeyRepeat(CP.MN_UP) || canvas_.CheckKeyRepeat(CP.MN_DOWN)))
			{
				select_ = (select_ + 1) % 2;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (tab == 0 && chipModel_.Check(131072))
				{
					FastVector items = new FastVector();
					bool stock = false;
					for (int i = 0; i < apdat_.itemData_.Length; i++)
					{
						ItemData item = apdat_.itemData_[i];
						if (item != null && item.state_ == 1 && item.Check(32))
						{
							items.AddElement(new java.lang.JInteger(i));
							stock |= item.stock_ > 0;
						}
					}
					if (!stock)
					{
						return Push("使えるアイテムがありません");
					}
					SubForm use = new SubForm(TYPE_POWERUP_FACIITEM);
					use.mapchip_ = mapchip_;
					use.chipModel_ = chipModel_;
					use.list1_ = apdat_.IntegerFastVectorToIntAry(items);
					return Push(use);
				}
				if (tab == 0 && chipModel_.id_ == 27 && apdat_.trialRecipe_ == null)
				{
					dialog_ = OpenTrialStart();
					return true;
				}
				if (kitchen)
				{
					if (!partTimer && select_ == 1)
					{
						return SetKitchenCook(building, 6);
					}
					if (apdat_.staves_.elementCount == 0)
					{
						return Push("職人を雇っていません");
					}
					SubForm setting = new SubForm(TYPE_COOK_SETTING);
					setting.mapchip_ = mapchip_;
					return Push(dialog_ = setting);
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
		/// Puts character chara (a staff member, or 6, the part-timer) to work at the kitchen
		/// building as Building.BuildEnd staffs a new one; the cook there so far leaves, and a
		/// staff member taken from another kitchen leaves the part-timer there. A member away
		/// training or in the development is refused.
		/// </summary>
		private bool SetKitchenCook(Building building, int chara)
		{
			Human old = building.human_;
			if (old != null && old.characterIndex_ == chara)
			{
				return true;
			}
			Human human = chara == 6 ? null : apdat_.SearchHuman(chara);
			Human trial = old != null && old.CheckTrialMode() ? old : human != null && human.CheckTrialMode() ? human : null;
			if (trial != null)
			{
				return Push(LT("<0>さんは\n創作寿司の開発中です", trial.GetCharacter().name_));
			}
			if (apdat_.characters_[chara].state_ == Character.STATE_TRAINING)
			{
				return Push(LT("<0>さんは\n修業中の旅に出ています", apdat_.characters_[chara].name_));
			}
			if (old != null)
			{
				building.human_ = null;
				apdat_.RemoveHuman(old);
			}
			if (human != null)
			{
				if (human.workshop_ != null && human.workshop_ != building)
				{
					SetKitchenCook(human.workshop_, 6);
				}
				else
				{
					apdat_.RemoveHuman(human);
				}
			}
			Human worker = apdat_.CreateHuman(Human.TYPE_WORKER, chara);
			int[] node = building.GetNode(1, 0);
			worker.workshop_ = building;
			worker.visit_ = building;
			worker.SetVisitNode(node[0]);
			worker.h_ = building.model_.height_;
			worker.workType_ = Human.WORKTYPE_COOK;
			worker.ChangeState(Human.STATE_WORKSHOP);
			building.human_ = worker;
			if (apdat_.save_.ints[26] == 3 || apdat_.save_.ints[26] == 2)
			{
				worker.flag_ |= 2;
				worker.ChangeState(Human.STATE_HIDE);
			}
			return true;
		}

		/// <summary>A new facility or customer type: its jingle once; select closes it when its text has opened.</summary>
		private bool UpdateNewNotice()
		{
			if (jingle_ != -1)
			{
				apdat_.PlayJingle(jingle_);
				jingle_ = -1;
			}
			if (frame_ >= 17 && canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>The staff list: left and right turn the tabs, select opens the member's information.</summary>
		private bool UpdateMemberList()
		{
			if (dialog_ != null)
			{
				// A member may have been laid off meanwhile.
				list1_ = GetStaffIds();
				select_ = AppData.Clamp(dialog_.page_, 0, AppData.ClampMin(list1_.Length - 1, 0));
				dialog_ = null;
				ScrollUpdate(list1_.Length, 6);
			}
			TurnPage(tabs_.Length);
			ScrollControl(list1_.Length, 6);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ < list1_.Length)
				{
					SubForm info = new SubForm(TYPE_COOK_INFO);
					info.page_ = select_;
					return Push(dialog_ = info);
				}
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>The ids of the staff, in the order of the staff list.</summary>
		private int[] GetStaffIds()
		{
			int[] ids = new int[apdat_.staves_.elementCount];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = ((Character)apdat_.staves_.elementData[i]).id_;
			}
			return ids;
		}

		/// <summary>
		/// Hiring, over the candidates in list1_ (one a page, left and right): select hires the one
		/// shown after a question, paying the first month's pay (Employ), while the staff is under
		/// its most (save int 52) and the money lasts. The window closes when no candidate is left.
		/// </summary>
		private bool UpdateEmploy()
		{
			if (TakeYes())
			{
				Character chara = apdat_.characters_[list1_[page_]];
				chara.new_ = false;
				Employ(chara);
				int[] rest = new int[list1_.Length - 1];
				for (int i = 0, j = 0; i < list1_.Length; i++)
				{
					if (i != page_)
					{
						rest[j++] = list1_[i];
					}
				}
				list1_ = rest;
				if (list1_.Length == 0)
				{
					ClearNewCharacters();
					return Pop();
				}
				page_ = page_ % list1_.Length;
			}
			TurnPage(list1_.Length);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				Character chara = apdat_.characters_[list1_[page_]];
				if (apdat_.staves_.elementCount >= apdat_.save_.ints[52])
				{
					return Push(LT("職人は最大 <0>人まで雇えます", apdat_.save_.ints[52]));
				}
				if (!apdat_.CheckMoney(chara.money_))
				{
					return Push("お金が足りません");
				}
				return Push(LT("<0>さんを\n雇用します", chara.name_), BUTTONSTR_HAI_IIE);
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				ClearNewCharacters();
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>The candidates whose new mark the hiring window has shown (list2_ counts the frames) lose it.</summary>
		private void ClearNewCharacters()
		{
			for (int i = 0; i < list2_.Length; i++)
			{
				if (list2_[i] > 0)
				{
					apdat_.characters_[i].new_ = false;
				}
			}
		}

		/// <summary>
		/// Laying off, over the staff (one a page, left and right): select lays off the one shown
		/// after a question (Layoff) and closes with result 0; a member in the development or away
		/// training is refused.
		/// </summary>
		private bool UpdateLayoff()
		{
			if (TakeYes())
			{
				Layoff(apdat_.characters_[list1_[page_]]);
				return Pop(0);
			}
			TurnPage(list1_.Length);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				Character chara = apdat_.characters_[list1_[page_]];
				if (apdat_.CheckLastTrialMember(chara))
				{
					return Push(LT("<0>さんは\n創作寿司の開発中です", chara.name_));
				}
				if (chara.state_ == Character.STATE_TRAINING)
				{
					return Push(LT("<0>さんは\n修業中の旅に出ています", chara.name_));
				}
				return Push(LT("<0>さんを\n解雇します", chara.name_), BUTTONSTR_HAI_IIE);
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// A staff member's information (one a page, left and right); the delete soft label opens
		/// the layoff of the one shown. Closes when no staff is left.
		/// </summary>
		private bool UpdateCookInfo()
		{
			if (dialog_ != null)
			{
				bool laidOff = dialog_.result_ != -1;
				dialog_ = null;
				if (laidOff)
				{
					list1_ = GetStaffIds();
					if (list1_.Length == 0)
					{
						return Pop();
					}
					page_ = AppData.ClampMax(page_, list1_.Length - 1);
				}
			}
			TurnPage(list1_.Length);
			if (apdat_.IsPushSoftLabel(13))
			{
				SubForm layoff = new SubForm(TYPE_LAYOFF);
				layoff.page_ = page_;
				return Push(dialog_ = layoff);
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>A customer's information: left and right turn the tabs, up and down scroll the
		/// meals eaten (six shown); select or back closes it.</summary>
		private bool UpdateCustomer()
		{
			TurnPage(tabs_.Length);
			if (tabs_[page_] == 1)
			{
				if (canvas_.CheckKeyRepeat(CP.MN_UP))
				{
					scrollValue_ = AppData.Clamp(scrollValue_ - 1, 0, human_.history_.elementCount - 6);
				}
				else if (canvas_.CheckKeyRepeat(CP.MN_DOWN))
				{
					scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, human_.history_.elementCount - 6);
				}
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM) || apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// The shop's information, two pages (left and right). On the first, up and down choose
		/// the best facility, the best recipe or the upkeep, and select opens its list; on the
		/// second they turn the balance between month, season and year.
		/// </summary>
		private bool UpdateShopInfo()
		{
			TurnPage(2);
			if (page_ == 0)
			{
				if (canvas_.CheckKeyRepeat(CP.MN_UP))
				{
					select_ = (select_ + 2) % 3;
				}
				else if (canvas_.CheckKeyRepeat(CP.MN_DOWN))
				{
					select_ = (select_ + 1) % 3;
				}
				if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
				{
					if (select_ == 0 && ary1_.elementCount > 0)
					{
						return Push(new SubForm(TYPE_FACILITY_TOP10));
					}
					if (select_ == 1)
					{
						return Push(new SubForm(TYPE_BEST_RECIPE));
					}
					if (select_ == 2)
					{
						return Push(new SubForm(TYPE_UPKEEP));
					}
				}
			}
			else
			{
				scrollValue_ = ScrollControl(apdat_.recordReports_.Length, 1, scrollValue_);
			}
			if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			SetSoftlabel();
			return true;
		}

		/// <summary>
		/// The ingredients, six to a column: the keys move as in the recipe list, the switch soft
		/// label turns the columns shown, select opens the ingredient's window (TYPE_INGREDIENT)
		/// over the same list.
		/// </summary>
		private bool UpdateIngredientList()
		{
			if (dialog_ != null)
			{
				select_ = dialog_.page_;
				dialog_ = null;
				ScrollUpdateTable(list1_.Length, 6);
			}
			ScrollControlTable(list1_.Length, 6);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ < list1_.Length)
				{
					SubForm ingredient = new SubForm(TYPE_INGREDIENT);
					ingredient.list1_ = list1_;
					ingredient.page_ = select_;
					return Push(dialog_ = ingredient);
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

		/// <summary>
		/// The shop of goods: up and down choose an item, select buys one after a question: the money
		/// goes (SubMoney), the shop has one fewer on sale and the stock one more, and its purchase
		/// script runs. Items whose new mark was shown (list2_) lose it when the shop closes.
		/// </summary>
		private bool UpdateShop()
		{
			if (TakeYes())
			{
				ItemData item = apdat_.itemData_[((java.lang.JInteger)ary1_.elementData[select_]).IntValue()];
				// A facility is equipment on the balance; the rest is other spending.
				apdat_.SubMoney(item.price_, item.category_ == 2 ? 1 : 6);
				if (item.saleNum_ > 0)
				{
					item.saleNum_--;
				}
				item.buyNum_++;
				item.stock_++;
				if (item.purchaseScript_.Length > 0)
				{
					apdat_.ExecuteScript(item.purchaseScript_, true);
				}
			}
			ScrollControl(ary1_.elementCount, 5);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (select_ < ary1_.elementCount)
				{
					ItemData item = apdat_.itemData_[((java.lang.JInteger)ary1_.elementData[select_]).IntValue()];
					if (item.saleNum_ == 0)
					{
						return Push("在庫切れです");
					}
					if (!apdat_.CheckMoney(item.price_))
					{
						return Push("お金が足りません");
					}
					return Push(LT("『<0>』を\n購入します", item.name_), BUTTONSTR_HAI_IIE);
				}
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				for (int i = 0; i < list2_.Length; i++)
				{
					if (list2_[i] > 0)
					{
						apdat_.itemData_[i].new_ = false;
					}
				}
				return Pop();
			}
			SetSoftlabel();
			return true;
		}
	}
}
