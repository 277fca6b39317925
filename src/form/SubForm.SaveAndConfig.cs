using java.lang;
using kairo.common.cfg;
using kairo.unity.io;
using kairo.unity.media;
using kairo.unity.util;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		// dialogId_ of the questions the menus ask (AnswerMenuQuestion).
		private const int DLGID_SAVE_SLOT = 1;
		private const int DLGID_EXIT = 2;
		private const int DLGID_CONTINUE_SLOT = 3;
		private const int DLGID_CONTINUE_KIND = 4;
		private const int DLGID_DELETE_SLOT = 5;
		private const int DLGID_DELETE_CONFIRM = 6;
		private const int DLGID_ERASE = 7;

		/// <summary>The two save slots (AppData.currentSaveSlot_ 0 and 1), as dialog buttons.</summary>
		private const string SLOT_BUTTONS = "ｽﾛｯﾄ1\tｽﾛｯﾄ2";

		/// <summary>
		/// Where the settings that are not the game's own are kept: the index in sysSave_.ints for
		/// each CONFIG_ value. Picture quality and speed belong to the game (save_.ints[10] and
		/// [16], which the drawing and the config window's Init read), so they have none.
		/// </summary>
		private static readonly int[] CONFIG_SYSTEM_INTS = { -1, -1, 3, 4, 17, 18 };

		/// <summary>The sound channels the BGM and SE volumes go to; a volume is the setting times 51.</summary>
		private const int CHANNEL_BGM = 0;
		private const int CHANNEL_SE = 1;

		/// <summary>Whether the slot holds a game, saved by hand or by the autosave.</summary>
		private bool HasSaveData(int slot)
		{
			return HasSaveData(slot, false) || HasSaveData(slot, true);
		}

		/// <summary>Whether the record SaveGame writes for the slot (1 + slot by hand, 3 + slot for
		/// the autosave) holds a game.</summary>
		private bool HasSaveData(int slot, bool auto)
		{
			return RecordStore.ReadRecord(0, (auto ? 3 : 1) + slot).Length > 0;
		}

		/// <summary>A line for each slot: its game as the system save sums it up, the one saved by
		/// hand before the autosave.</summary>
		private string GetSlotsText()
		{
			string text = "";
			for (int slot = 0; slot < 2; slot++)
			{
				if (slot > 0)
				{
					text += "\n";
				}
				if (HasSaveData(slot, false))
				{
					text += GetSlotText(slot, false);
				}
				else if (HasSaveData(slot, true))
				{
					text += GetSlotText(slot, true);
				}
				else
				{
					text += (slot + 1) + ":" + LT("----");
				}
			}
			return text;
		}

		/// <summary>The summary SaveGame leaves in the system save: the slot, the date (year and
		/// month, shown from 1 as the top bar shows them) and the money; one short line, as a
		/// dialog has room for two.</summary>
		private string GetSlotText(int slot, bool auto)
		{
			int date = apdat_.sysSave_.ints[(auto ? 8 : 6) + slot];
			string money = apdat_.sysSave_.strs[(auto ? 8 : 4) + slot];
			int year = date / (100 * 10000);
			int month = date / 10000 % 100;
			string text = (slot + 1) + ":";
			if (auto)
			{
				text += LT("ｵｰﾄ");
			}
			text += LT("<0>年<1>月", (year + 1) + "\t" + (month + 1));
			if (StringEx.Length(money) > 0)
			{
				text += " " + YEN(long.Parse(money));
			}
			return text;
		}

		/// <summary>Whether the config window shows the currency row (Japanese and English only).</summary>
		private static bool IsCurrencyShown()
		{
			return Language.GetLanguageCode() == "ja-JP" || Language.GetLanguageCode() == "en-US";
		}

		/// <summary>The value of a CONFIG_ setting as the config window shows it.</summary>
		internal int GetConfigValue(int index)
		{
			if (index == CONFIG_QUALITY)
			{
				return apdat_.save_.ints[10];
			}
			if (index == CONFIG_SPEED)
			{
				return apdat_.save_.ints[16];
			}
			return apdat_.sysSave_.ints[CONFIG_SYSTEM_INTS[index]];
		}

		/// <summary>
		/// Sets a CONFIG_ setting and keeps it: a volume within 0 to its maximum, reaching the
		/// sound player at once; the other settings one of their values, where the fast speed
		/// (1) needs the game cleared once (sysSave_.ints[11]) and, in the Lite build with ads,
		/// the screen does not turn with the device (-1). The system save is written each time.
		/// </summary>
		internal void SetConfigValue(int index, int value)
		{
			if (index == CONFIG_BGM || index == CONFIG_SE)
			{
				value = main.AppData.Clamp(value, 0, CONFIG_VALUE_MAX[index] - 1);
			}
			else if (index == CONFIG_ORIENTATION)
			{
				if (value == -1 && Config.ADMOB_ENABLE && Config.TRIAL_VERSION)
				{
					return;
				}
			}
			else
			{
				value = main.AppData.Clamp(value, 0, CONFIG_VALUE_MAX[index] - 1);
				if (index == CONFIG_SPEED && value == 1 && apdat_.sysSave_.ints[11] == 0)
				{
					return;
				}
			}
			if (index == CONFIG_QUALITY)
			{
				apdat_.save_.ints[10] = value;
			}
			else if (index == CONFIG_SPEED)
			{
				apdat_.save_.ints[16] = value;
			}
			else
			{
				apdat_.sysSave_.ints[CONFIG_SYSTEM_INTS[index]] = value;
			}
			if (index == CONFIG_BGM && main.Main.GetJingle() == null)
			{
				// While a jingle plays the BGM channel stays muted; Main.SetJingle restores it.
				SoundPlayer.GetInstance().SetVolume(CHANNEL_BGM, value * 51);
			}
			else if (index == CONFIG_SE)
			{
				SoundPlayer.GetInstance().SetVolume(CHANNEL_SE, value * 51);
			}
			apdat_.SaveSystem();
		}

		/// <summary>The text input (MainPanel, 14 characters) for a new name of recipe_; an empty
		/// answer keeps the name. Every copy of the recipe in the lists takes the new name.</summary>
		private void RenameRecipe()
		{
			game.Recipe recipe = recipe_;
			panel.MainPanel input = new panel.MainPanel(LT("料理名"), recipe.name_);
			input.Show(canvas_, delegate(object result)
			{
				string name = result as string;
				if (name == null || StringEx.Length(name) == 0)
				{
					return;
				}
				recipe.name_ = name;
				game.Recipe kept = apdat_.SearchRecipeInstance(recipe.id_);
				if (kept != null)
				{
					kept.name_ = name;
				}
				for (int i = 0; i < apdat_.endorse_.Length; i++)
				{
					if (apdat_.endorse_[i] != null && apdat_.endorse_[i].id_ == recipe.id_)
					{
						apdat_.endorse_[i].name_ = name;
					}
				}
			});
		}

		/// <summary>Takes recipe_ out of the recipe lists and off the recommendations.</summary>
		private void EraseRecipe()
		{
			int[] at = apdat_.SearchRecipe(recipe_.id_);
			if (at != null)
			{
				apdat_.recipes_[at[0]].RemoveElementAt(at[1]);
			}
			for (int i = 0; i < apdat_.endorse_.Length; i++)
			{
				if (apdat_.endorse_[i] != null && apdat_.endorse_[i].id_ == recipe_.id_)
				{
					apdat_.endorse_[i] = null;
				}
			}
		}
	}
}
