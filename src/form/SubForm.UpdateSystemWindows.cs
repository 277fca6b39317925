using kairo.unity.@base;
using kairo.unity.ui;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// The update of the title, menus, talk and system windows; null for a type it does not
		/// handle. Any window whose GetNotes has a description opens it on '#' first.
		/// </summary>
		private bool? UpdateSystemWindows()
		{
			if (type_ != TYPE_NOTES && canvas_.CheckKeyPulse(2048))
			{
				object[] notes = GetNotes();
				if (notes != null)
				{
					SubForm form = MakeNotes((string)notes[0], (string)notes[1]);
					form.object_ = notes[2];
					form.arg1_ = type_;
					return Push(form);
				}
			}
			if (!IsSystemWindow())
			{
				return null;
			}
			// The labels of a window closed over this one may still show.
			SetSoftlabel();
			switch (type_)
			{
				case TYPE_TALK:
					return UpdateTalk();
				case TYPE_DIALOG:
				case TYPE_NO_MYMENU:
					return UpdateDialog();
				case TYPE_MAIN_MENU:
				case TYPE_SHOP_MENU:
				case TYPE_INFO_MENU:
				case TYPE_SYSTEM_MENU:
				case TYPE_CONSUL_MENU:
				case TYPE_SAVE_MENU:
				case TYPE_COMMAND_MENU:
					return UpdateMenu();
				case TYPE_EVENT:
					return UpdateEvent();
				case TYPE_CONFIG:
					return UpdateConfig();
				case TYPE_MANUAL:
					return UpdateManual();
				case TYPE_SAVE:
					return UpdateSave();
				case TYPE_NEWS:
					return UpdateNews();
				case TYPE_WAIT:
					// Nothing is drawn while wait_ counts down; the window closes at 0.
					wait_--;
					return wait_ > 0 || Pop();
				case TYPE_CLEARPOINT:
					return UpdateClearPoint();
			}
			return null;
		}

		/// <summary>Whether UpdateSystemWindows is the update of this window's type.</summary>
		private bool IsSystemWindow()
		{
			return type_ <= TYPE_REPORT || type_ == TYPE_COMMAND_MENU;
		}

		/// <summary>
		/// Types the page out; select (or a touch anywhere) shows the rest of the page at once,
		/// then turns to the next page of textAry_. After the last page the talk that nextIndex_
		/// names follows, if any, and the window closes.
		/// </summary>
		private bool UpdateTalk()
		{
			if (frame_ == 0)
			{
				// The first page alone, as every later page is shown.
				textLay_.SetText(textAry_[textIdx_]);
			}
			frame_++;
			textLay_.Frame();
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (!textLay_.IsEnd())
				{
					textLay_.Flush();
				}
				else if (textIdx_ + 1 < textAry_.Length)
				{
					textIdx_++;
					textLay_.SetText(textAry_[textIdx_]);
				}
				else
				{
					if (nextIndex_ != -1)
					{
						Push(MakeTalkForm(nextIndex_, talkArg_));
					}
					return Pop(0);
				}
			}
			return true;
		}

		/// <summary>
		/// Left and right choose among the buttons; select answers the index of the chosen one to
		/// the form that opened the dialog (its result_), and the soft label closes it with no
		/// answer (-1).
		/// </summary>
		private bool UpdateDialog()
		{
			int buttons = selectButtons_.Length;
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT))
			{
				select_ = (select_ + buttons - 1) % buttons;
			}
			else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT))
			{
				select_ = (select_ + 1) % buttons;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				return Pop(select_);
			}
			if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			return true;
		}

		/// <summary>
		/// Every menu: the answer of a question it asked, else the cursor (FrameMenu) and the
		/// entry chosen. A greyed entry (state 0) opens nothing.
		/// </summary>
		private bool UpdateMenu()
		{
			if (dialog_ != null)
			{
				SubForm answered = dialog_;
				dialog_ = null;
				return AnswerMenuQuestion(answered.dialogId_, answered.result_);
			}
			// The main menu shows its cursor again once the window over it has closed.
			mode_ = 0;
			int[] menu = FrameMenu();
			if (menu == null || menu[1] == 0)
			{
				return true;
			}
			return OpenMenu(menu[0]);
		}

		/// <summary>The MENU_ entries that open a sub-menu beside the main menu, with its type.</summary>
		private static readonly int[][] MENU_SUBMENUS = {
			new int[]{ MENU_SYSTEM, TYPE_SYSTEM_MENU },
			new int[]{ MENU_INFO, TYPE_INFO_MENU },
			new int[]{ MENU_SHOP, TYPE_SHOP_MENU },
			new int[]{ MENU_PLAN, TYPE_CONSUL_MENU },
		};

		/// <summary>The MENU_ entries that open a window, with its type.</summary>
		private static readonly int[][] MENU_WINDOWS = {
			new int[]{ MENU_BUILD, TYPE_BUILD },
			new int[]{ MENU_COOK, TYPE_RECIPE_LIST },
			new int[]{ MENU_PURCHASE, TYPE_SHOP },
			new int[]{ MENU_ENDORSE, TYPE_ENDORSE },
			new int[]{ MENU_CONTEST, TYPE_CONTEST_INFO },
			new int[]{ MENU_COOKLIST, TYPE_MEMBERLIST },
			new int[]{ MENU_CUSTOMERLIST, TYPE_CUSTOMER_LIST },
			new int[]{ MENU_INGLIST, TYPE_INGREDIENT_LIST },
			new int[]{ MENU_SHOPINFO, TYPE_SHOPINFO },
			new int[]{ MENU_CONFIG, TYPE_CONFIG },
			new int[]{ MENU_TUTORIAL, TYPE_MANUAL },
		};

		/// <summary>What each MENU_ entry opens: a sub-menu beside the main menu, a window, or a
		/// question whose answer AnswerMenuQuestion takes.</summary>
		private bool OpenMenu(int menuId)
		{
			foreach (int[] submenu in MENU_SUBMENUS)
			{
				if (submenu[0] == menuId)
				{
					return OpenSubMenu(submenu[1]);
				}
			}
			foreach (int[] window in MENU_WINDOWS)
			{
				if (window[0] == menuId)
				{
					return Push(new SubForm(window[1]));
				}
			}
			switch (menuId)
			{
				case MENU_PERSON:
				case MENU_COMMODITY:
				case MENU_PUBLICITY:
				case MENU_SPECIAL:
					// The consulting window's pages are the same four categories, in menu order.
					SubForm consulting = new SubForm(TYPE_CONSULTING);
					consulting.page_ = menuId - MENU_PERSON;
					return Push(consulting);
				case MENU_SAVE:
					return Ask(DLGID_SAVE_SLOT, GetSlotsText(), SLOT_BUTTONS);
				case MENU_RANKING:
					return Push(LT("ｸﾘｱﾎﾟｲﾝﾄ <0>P", Comma(apdat_.GetHighScore())) + "\n" + LT("最高資金 <0>", YEN(apdat_.GetMoneyHighScore())));
				case MENU_EXIT:
					return Ask(DLGID_EXIT, LT("ゲームを終了しますか？"), BUTTONSTR_HAI_IIE);
				case MENU_CONTINUE:
					return OpenContinue();
				case MENU_NEWGAME:
					apdat_.NewGame();
					return true;
				case MENU_DELETE:
					if (!HasSaveData(0) && !HasSaveData(1))
					{
						return Push(LT("セーブデータがありません"));
					}
					return Ask(DLGID_DELETE_SLOT, GetSlotsText(), SLOT_BUTTONS);
				case MENU_RENAME:
					RenameRecipe();
					return Pop(MENU_RENAME);
				case MENU_ERASE:
					return Ask(DLGID_ERASE, LT("『<0>』を\n消去しますか", recipe_.name_), BUTTONSTR_HAI_IIE);
			}
			return true;
		}

		/// <summary>The sub-menu of type beside the main menu's row chosen.</summary>
		private bool OpenSubMenu(int type)
		{
			mode_ = 1;
			int x = x_ + MENU_WIDTH[0];
			if (!Jp())
			{
				x += 10;
			}
			return Push(MakeSubMenu(type, x, y_, select_));
		}

		/// <summary>Continue: the slot first when both hold a game, then the save or the autosave
		/// when the slot has both.</summary>
		private bool OpenContinue()
		{
			bool slot0 = HasSaveData(0);
			bool slot1 = HasSaveData(1);
			if (!slot0 && !slot1)
			{
				return Push(LT("セーブデータがありません"));
			}
			if (slot0 && slot1)
			{
				return Ask(DLGID_CONTINUE_SLOT, GetSlotsText(), SLOT_BUTTONS);
			}
			return OpenContinue(slot0 ? 0 : 1);
		}

		private bool OpenContinue(int slot)
		{
			bool manual = HasSaveData(slot, false);
			bool auto = HasSaveData(slot, true);
			if (manual && auto)
			{
				value1_ = slot;
				return Ask(DLGID_CONTINUE_KIND, GetSlotText(slot, false) + "\n" + GetSlotText(slot, true), LT("セーブ") + "\t" + LT("ｵｰﾄｾｰﾌﾞ"));
			}
			if (!manual && !auto)
			{
				return Push(LT("セーブデータがありません"));
			}
			apdat_.LoadGame(slot, auto);
			return true;
		}

		/// <summary>A question of this menu, with its id, as dialog_.</summary>
		private bool Ask(int id, string text, string buttons)
		{
			Push(text, buttons);
			dialog_.dialogId_ = id;
			return true;
		}

		/// <summary>Carries out the answer (the button's index; -1 when backed out) to a question
		/// this menu asked.</summary>
		private bool AnswerMenuQuestion(int id, int answer)
		{
			if (answer < 0)
			{
				return true;
			}
			switch (id)
			{
				case DLGID_SAVE_SLOT:
					apdat_.currentSaveSlot_ = answer;
					return Push(new SubForm(TYPE_SAVE));
				case DLGID_EXIT:
					if (answer == 0)
					{
						app_.Terminate();
					}
					return true;
				case DLGID_CONTINUE_SLOT:
					return OpenContinue(answer);
				case DLGID_CONTINUE_KIND:
					apdat_.LoadGame(value1_, answer == 1);
					return true;
				case DLGID_DELETE_SLOT:
					if (!HasSaveData(answer))
					{
						return Push(LT("セーブデータがありません"));
					}
					value1_ = answer;
					return Ask(DLGID_DELETE_CONFIRM, LT("ｽﾛｯﾄ<0>のデータを\n削除しますか", (answer + 1).ToString()), BUTTONSTR_HAI_IIE);
				case DLGID_DELETE_CONFIRM:
					if (answer == 0)
					{
						apdat_.DeleteGame(value1_);
						return Push(LT("削除しました"));
					}
					return true;
				case DLGID_ERASE:
					if (answer == 0)
					{
						EraseRecipe();
						return Pop(MENU_ERASE);
					}
					return true;
			}
			return true;
		}

		/// <summary>
		/// The event pictures one page at a time: the page's jingle first, then select (or a
		/// touch) shows the whole text, and once it is shown turns to the next page; after the
		/// last page the window closes.
		/// </summary>
		private bool UpdateEvent()
		{
			if (jingle_ != -1)
			{
				apdat_.PlayJingle(jingle_);
				jingle_ = -1;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				// The draw reveals the text 3 px a frame and shows the continue mark from frame 17.
				if (frame_ < 17)
				{
					frame_ = 17;
				}
				else if (page_ + 1 < eventIds_.Length)
				{
					page_++;
					frame_ = 0;
					frame2_ = 0;
					SetEvent(page_);
				}
				else
				{
					// Finish lets the pictures go.
					return Pop(0);
				}
			}
			return true;
		}

		/// <summary>
		/// Up and down choose a setting (the currency only where it is shown), left and right
		/// change it; each change is kept at once (SetConfigValue). The soft label closes the
		/// window; a changed picture quality redraws the shop's still layer.
		/// </summary>
		private bool UpdateConfig()
		{
			int rows = CONFIG_NAMES.Length;
			int move = 0;
			if (canvas_.CheckKeyRepeat(CP.MN_UP))
			{
				move = rows - 1;
			}
			else if (canvas_.CheckKeyRepeat(CP.MN_DOWN))
			{
				move = 1;
			}
			if (move != 0)
			{
				select_ = (select_ + move) % rows;
				if (select_ == CONFIG_CURRENCY && !IsCurrencyShown())
				{
					select_ = (select_ + move) % rows;
				}
			}
			int change = 0;
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT))
			{
				change = -1;
			}
			else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT))
			{
				change = 1;
			}
			if (change != 0)
			{
				int value = GetConfigValue(select_);
				if (select_ == CONFIG_BGM || select_ == CONFIG_SE)
				{
					value += change;
				}
				else if (select_ == CONFIG_ORIENTATION)
				{
					value = (value == -1) ? app_.GetOrientation() : -1;
				}
				else
				{
					value = (value + 1) % CONFIG_VALUE_MAX[select_];
				}
				SetConfigValue(select_, value);
			}
			if (apdat_.IsPushSoftLabel(2))
			{
				if (value1_ != GetConfigValue(CONFIG_QUALITY) && apdat_.frmGame_ != null)
				{
					apdat_.frmGame_.ResetOffscreen();
				}
				return Pop();
			}
			return true;
		}

		/// <summary>
		/// The pages of the manual: left and right (or the header arrows) turn them round, select
		/// turns to the next one and closes after the last, the soft label closes it.
		/// </summary>
		private bool UpdateManual()
		{
			frame_++;
			int pages = apdat_.manualTexts_.Length;
			int page = page_;
			TurnPage(pages);
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (page_ + 1 >= pages)
				{
					return Pop();
				}
				page_++;
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop();
			}
			if (page != page_)
			{
				textLay_.SetText(apdat_.manualTexts_[page_]);
				textLay_.Flush();
			}
			return true;
		}

		/// <summary>
		/// "ゲームセーブ中" is shown for a frame, then the game is saved to the slot chosen before
		/// (AppData.currentSaveSlot_) and the window becomes a message with its button.
		/// </summary>
		private bool UpdateSave()
		{
			if (saveState_ == 0)
			{
				saveState_ = 1;
				return true;
			}
			if (saveState_ == 1)
			{
				apdat_.SaveGame(false);
				InitDialog(LT("セーブしました"), string.Empty);
				saveState_ = 2;
				return true;
			}
			return UpdateDialog();
		}

		/// <summary>
		/// The pages of the news: left and right (or the header arrows) turn them, select turns to
		/// the next one and closes after the last, the soft label closes it.
		/// </summary>
		private bool UpdateNews()
		{
			if (canvas_.CheckKeyRepeat(CP.MN_LEFT))
			{
				if (page_ > 0)
				{
					page_--;
				}
			}
			else if (canvas_.CheckKeyRepeat(CP.MN_RIGHT))
			{
				if (page_ + 1 < pagesNum_)
				{
					page_++;
				}
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (page_ + 1 >= pagesNum_)
				{
					return Pop(0);
				}
				page_++;
			}
			else if (apdat_.IsPushSoftLabel(2))
			{
				return Pop(0);
			}
			return true;
		}

		/// <summary>
		/// The clear points, a row at a time: the shown figure (edEffectPoints_) counts POINT_ADD
		/// a frame towards the row's points, then the next row starts; select shows the rest of
		/// the page at once. When the page is whole ("次へ"), select turns the page, and after the
		/// last one the total is kept as the high score when it beats it and the window closes.
		/// </summary>
		private bool UpdateClearPoint()
		{
			int end = POINT_PAGE[page_];
			if (select_ < end)
			{
				long target = edPoints_[select_];
				long shown = edEffectPoints_[select_];
				if (shown < target)
				{
					shown = System.Math.Min(shown + POINT_ADD[select_], target);
				}
				else if (shown > target)
				{
					shown = System.Math.Max(shown - POINT_ADD[select_], target);
				}
				edEffectPoints_[select_] = shown;
				if (shown == target)
				{
					select_++;
				}
				if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
				{
					for (; select_ < end; select_++)
					{
						edEffectPoints_[select_] = edPoints_[select_];
					}
				}
				return true;
			}
			if (canvas_.CheckKeyPulse(CP.MN_CONFIRM))
			{
				if (page_ + 1 < POINT_PAGE.Length)
				{
					page_++;
					return true;
				}
				if (edPoints_[POINT_TOTAL2] > apdat_.GetHighScore())
				{
					apdat_.SetHighScore(edPoints_[POINT_TOTAL2]);
					apdat_.SaveSystem();
				}
				return Pop(0);
			}
			return true;
		}
	}
}
