using java.io;
using java.lang;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using game;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// New game, load game and deleting a saved game
		// --------------------------------------

		/// <summary>The money a new game starts with.</summary>
		public const int START_MONEY = 300000;
		/// <summary>The month a new game starts in (April; months count from 0): a year of play ends with March.</summary>
		public const int START_MONTH = 3;
		/// <summary>The most cooks a new game may employ (save_.ints[52]); scripts raise it.</summary>
		public const int START_STAFF_MAX = 4;
		/// <summary>The plans that may run at once in a new game (save_.ints[72]); scripts raise it.</summary>
		public const int START_PLAN_MAX = 1;
		/// <summary>The shop's name in a new game (save_.strs[0]).</summary>
		public const string START_SHOP_NAME = "すし屋";

		// The size of a game's save record: SaveGame writes bins 0 to 28 and pros[0].
		private const int SAVE_LNGS = 8;
		private const int SAVE_STRS = 16;
		private const int SAVE_BINS = 29;
		private const int SAVE_PROS = 1;
		/// <summary>The ints of a recipe's information (Recipe.info_), which bins[28] holds without their count.</summary>
		private const int RECIPE_INFO_LENGTH = 6;
		/// <summary>The ints of a trial task (NextTrialRecipeProgress), which bins[14] holds without their count.</summary>
		private const int TRIAL_TASK_LENGTH = 3;

		/// <summary>
		/// Starts a game: save_ from its defaults with the starting date and money, every data row
		/// as at the start, the first recipes and staff, the map of the start map file; then the
		/// shop screen becomes the current form and the opening event (EVENT_NEWGAME) runs over
		/// it.
		/// </summary>
		public void NewGame()
		{
			ClearGame();
			save_ = new SaveData(defSaveI_.Length, SAVE_LNGS, SAVE_STRS, SAVE_BINS, SAVE_PROS);
			JSystem.Arraycopy(defSaveI_, 0, save_.ints, 0, defSaveI_.Length);
			// No one speaks for a script yet, no contest is entered or judged (ints[82], the days to
			// the contest invitation, starts from 0).
			save_.ints[9] = -1;
			save_.ints[40] = -1;
			save_.ints[42] = -1;
			save_.ints[2] = START_MONTH;
			save_.ints[52] = START_STAFF_MAX;
			save_.ints[72] = START_PLAN_MAX;
			save_.lngs[0] = START_MONEY;
			save_.strs[0] = START_SHOP_NAME;

			// The items first: the facilities and ingredients size their tables by them.
			for (int i = 0; i < itemData_.Length; i++)
			{
				itemData_[i].NewGame();
			}
			for (int i = 0; i < characters_.Length; i++)
			{
				if (characters_[i] != null)
				{
					characters_[i].NewGame();
				}
			}
			for (int i = 0; i < chipModels_.Length; i++)
			{
				if (chipModels_[i] != null)
				{
					chipModels_[i].NewGame();
				}
			}
			for (int i = 0; i < cookTypeData_.Length; i++)
			{
				cookTypeData_[i].NewGame();
			}
			for (int i = 0; i < ingredientData_.Length; i++)
			{
				ingredientData_[i].NewGame();
			}
			for (int i = 0; i < contestData_.Length; i++)
			{
				contestData_[i].NewGame();
			}
			for (int i = 0; i < planData_.Length; i++)
			{
				planData_[i].NewGame();
			}
			for (int i = 0; i < regularRecipeData_.Length; i++)
			{
				regularRecipeData_[i].NewGame();
			}

			// The first staff: the cooks known from the start.
			for (int i = 0; i < characters_.Length; i++)
			{
				Character chara = characters_[i];
				if (chara != null && chara.Check(Character.FLAG_STAFF) && chara.Check(Character.FLAG_INIT_FIND))
				{
					staves_.AddElement(chara);
					sysSave_.bins[1][chara.id_] = 1;
				}
			}
			// The first recipes: the regular recipes of a kind of dish and ingredients known from
			// the start.
			for (int i = 0; i < regularRecipeData_.Length; i++)
			{
				RegularRecipeData recipe = regularRecipeData_[i];
				bool known = recipe.GetCookTypeData().state_ == CookTypeData.STATE_FINDED;
				for (int j = 0; j < recipe.contents_.Length; j++)
				{
					if (ingredientData_[recipe.contents_[j]].state_ != IngredientData.STATE_FINDED)
					{
						known = false;
					}
				}
				if (known)
				{
					recipe.Find(false);
				}
			}
			// The best recipe so far (the shop information and its best recipe window show it):
			// the best of the first recipes.
			UpdateBestRecipe();

			// The map's set-up redraws the shop screen's still layer, so the screen comes first.
			frmGame_ = new form.GameForm();
			LoadSeasonChips();
			map_ = new Map();
			map_.Init(startMap_);
			// The seats take the level their surroundings give them (building or removing updates it later).
			frmGame_.UpdateAllChair();
			// The cursor on the middle of the lot.
			int[] center = GetCellCenter((map_.lotLeft_ + map_.lotRight_) / 2, (map_.lotTop_ + map_.lotBottom_) / 2);
			save_.ints[5] = center[0];
			save_.ints[6] = center[1];

			form.FormManager.GetInstance().ChangeCurrentForm(frmGame_, true);
			ExecEvent(EVENT_NEWGAME, save_.strs[0]);
		}

		/// <summary>
		/// Reads the game SaveGame wrote in the slot's record (its autosave with auto) back into
		/// every object it came from, then makes the shop screen the current form. The sections
		/// are read in the order their contents need one another: the recipes before whatever
		/// refers to them, the map before the people, and the people before what refers to them.
		/// </summary>
		public void LoadGame(int slot, bool auto)
		{
			byte[][] record = RecordStore.ReadRecord(0, (auto ? 3 : 1) + slot);
			ClearGame();
			currentSaveSlot_ = slot;
			save_ = new SaveData(record[0]);
			eventNum_ = save_.pros[0].ints;

			// The data rows.
			InputStream stream = Section(2);
			for (int i = 0; i < characterSource_.Length; i++)
			{
				characters_[i].Deserialize(stream);
			}
			stream = Section(5);
			for (int i = 0; i < chipModels_.Length; i++)
			{
				if (chipModels_[i] != null)
				{
					chipModels_[i].Deserialize(stream);
				}
			}
			stream = Section(7);
			int count = StreamUtil.ReadByte(stream);
			for (int i = 0; i < count; i++)
			{
				itemData_[i].Deserialize(stream);
			}
			stream = Section(11);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				cookTypeData_[i].Deserialize(stream);
			}
			stream = Section(12);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				ingredientData_[i].Deserialize(stream);
			}
			stream = Section(20);
			count = StreamUtil.ReadByte(stream);
			for (int i = 0; i < count; i++)
			{
				contestData_[i].Deserialize(stream);
			}
			stream = Section(24);
			count = StreamUtil.ReadShort(stream);
			for (int i = 0; i < count; i++)
			{
				planData_[i].Deserialize(stream);
			}
			stream = Section(13);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				regularRecipeData_[i].Deserialize(stream);
			}

			// The counts.
			stream = Section(4);
			for (int s = 0; s < recordReports_.Length; s++)
			{
				for (int lvl = 0; lvl < recordReports_[s].Length; lvl++)
				{
					for (int id = 0; id < recordReports_[s][lvl].Length; id++)
					{
						recordReports_[s][lvl][id] = StreamUtil.ReadLong(stream);
					}
				}
			}
			stream = Section(10);
			checkScriptWait_ = StreamUtil.ReadInt(stream);
			for (int i = 0; i < checkScriptIndex_.Length; i++)
			{
				checkScriptIndex_[i] = StreamUtil.ReadInt(stream);
			}
			stream = Section(23);
			for (int i = 0; i < greatestSectionScore_.Length; i++)
			{
				greatestSectionScore_[i] = StreamUtil.ReadInt(stream);
			}
			for (int i = 0; i < latestSectionScore_.Length; i++)
			{
				latestSectionScore_[i] = StreamUtil.ReadInt(stream);
			}
			greatestScore_ = StreamUtil.ReadInt(stream);
			greatestRank_ = StreamUtil.ReadInt(stream);
			latestScore_ = StreamUtil.ReadInt(stream);
			latestRank_ = StreamUtil.ReadInt(stream);
			rankingPublishCount_ = StreamUtil.ReadInt(stream);
			stream = Section(9);
			strTable_ = new FastVector();
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				strTable_.AddElement(StreamUtil.ReadString(stream));
			}

			// The recipes: the information arrays they share, the recipes, then the lists.
			stream = Section(28);
			recipeInfoSerializeBuffer_ = new FastVector();
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				int[] info = new int[RECIPE_INFO_LENGTH];
				for (int j = 0; j < info.Length; j++)
				{
					info[j] = StreamUtil.ReadInt(stream);
				}
				recipeInfoSerializeBuffer_.AddElement(info);
			}
			stream = Section(27);
			recipeSerializeBuffer_ = new FastVector();
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				Recipe recipe = new Recipe();
				recipe.Deserialize(stream);
				recipeSerializeBuffer_.AddElement(recipe);
			}
			stream = Section(17);
			for (int i = 0; i < recipes_.Length; i++)
			{
				ReadRecipes(stream, recipes_[i]);
			}
			contestRecipe_ = ReadRecipe(stream);
			bestRecipe_ = ReadRecipe(stream);
			ReadRecipes(Section(18), buyers_);
			stream = Section(26);
			ReadRecipes(stream, freeze_);
			ReadRecipes(stream, collect_);
			stream = Section(22);
			endorse_ = new Recipe[StreamUtil.ReadInt(stream)];
			for (int i = 0; i < endorse_.Length; i++)
			{
				endorse_[i] = ReadRecipe(stream);
			}

			// The staff and the customers' requests.
			stream = Section(15);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				staves_.AddElement(characters_[StreamUtil.ReadInt(stream)]);
			}
			stream = Section(25);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				CustomerTask task = new CustomerTask();
				task.Deserialize(stream);
				customerTask_.AddElement(task);
			}

			// The map: the start map under the lot saved over it.
			frmGame_ = new form.GameForm();
			LoadSeasonChips();
			Sushi.buffer_ = new FastVector();
			map_ = new Map();
			map_.LoadMap(startMap_);
			map_.Deserialize(Section(8));

			// The people, then the links to them.
			stream = Section(1);
			allHumans_ = DeserializeHumans(stream);
			if (allHumans_ == null)
			{
				allHumans_ = new FastVector();
			}
			for (int i = 0; i < allHumans_.elementCount; i++)
			{
				Human human = (Human)allHumans_.elementData[i];
				humans_[human.type_].AddElement(human);
			}
			stream = Section(3);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				int index = StreamUtil.ReadInt(stream);
				if (index != -1)
				{
					waitHumans_.AddElement(allHumans_.elementData[index]);
				}
			}
			for (int i = 0; i < Sushi.buffer_.elementCount; i++)
			{
				object[] order = (object[])Sushi.buffer_.elementData[i];
				int index = ((JInteger)order[1]).IntValue();
				((Sushi)order[0]).order_ = index == -1 ? null : (Human)humans_[1].elementData[index];
			}
			Sushi.buffer_ = null;
			map_.DeserializeFinal();
			for (int i = 0; i < allHumans_.elementCount; i++)
			{
				((Human)allHumans_.elementData[i]).DeserializeFinal();
			}
			ReadOrderQueue(Section(21));

			// What is to come: delayed scripts, scripts waiting for the popups, the trial.
			stream = Section(0);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				delayEvents_.AddElement(new DelayEvent(stream));
			}
			stream = Section(6);
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				int[] call = new int[StreamUtil.ReadByte(stream)];
				for (int j = 0; j < call.Length; j++)
				{
					call[j] = StreamUtil.ReadInt(stream);
				}
				int popId = StreamUtil.ReadInt(stream);
				popupScriptBuffer_.AddElement(new object[] { call, new JInteger(popId), StreamUtil.ReadString(stream) });
			}
			ReadTrial(Section(14));

			save_.DisposeBin();
			form.FormManager.GetInstance().ChangeCurrentForm(frmGame_, true);
		}

		/// <summary>
		/// Deletes the games kept in the slot, saved by hand and automatically: both records and
		/// their summaries in the system save.
		/// </summary>
		public void DeleteGame(int slot)
		{
			RecordStore store = RecordStore.OpenRecordStore(0);
			store.WriteRecord(1 + slot, new byte[0][]);
			store.WriteRecord(3 + slot, new byte[0][]);
			store.CloseRecordStore();
			sysSave_.ints[6 + slot] = 0;
			sysSave_.ints[8 + slot] = 0;
			sysSave_.strs[2 + slot] = "";
			sysSave_.strs[4 + slot] = "";
			sysSave_.strs[6 + slot] = "";
			sysSave_.strs[8 + slot] = "";
			SaveSystem();
		}

		/// <summary>
		/// Empties everything a game holds, so the next one starts from nothing. The windows still
		/// open drop the rest of their scripts, which belong to the game that ends, and a shop
		/// screen still open closes: its Finish lets the people and the map go.
		/// </summary>
		private void ClearGame()
		{
			form.FormManager forms = form.FormManager.GetInstance();
			for (int i = 0; i < forms.GetFormsNum(); i++)
			{
				if (forms.GetForm(i) is form.SubForm)
				{
					((form.SubForm)forms.GetForm(i)).delayEvent_ = null;
				}
			}
			if (frmGame_ != null && forms.GetFormIndex(frmGame_) != -1)
			{
				forms.Pop(frmGame_);
			}
			eventNum_ = new int[Max(eventNum_.Length, eventData_.Length)];
			checkScriptIndex_ = new int[checkScriptIndex_.Length];
			checkScriptWait_ = 0;
			recordReports_ = java.util.JTool.MakeArray<long[][][]>(3, 2, REPORTTEXT.Length);
			recipes_ = new FastVector[] { new FastVector(), new FastVector() };
			endorse_ = new Recipe[endorse_.Length];
			bestRecipe_ = null;
			contestRecipe_ = null;
			tea_ = new Recipe();
			tea_.name_ = "お茶";
			buyers_.RemoveAllElements();
			collect_.RemoveAllElements();
			freeze_.RemoveAllElements();
			staves_.RemoveAllElements();
			orderQueue_.RemoveAllElements();
			allHumans_.RemoveAllElements();
			humans_[0].RemoveAllElements();
			humans_[1].RemoveAllElements();
			waitHumans_.RemoveAllElements();
			effect_.RemoveAllElements();
			effect3D_.RemoveAllElements();
			delayEvents_.RemoveAllElements();
			customerTask_.RemoveAllElements();
			popupScriptBuffer_.RemoveAllElements();
			ClearPopupMessages();
			RemoveAllRecipeImages();
			TrialCookFinish();
			ArrayInit(greatestSectionScore_, 0);
			ArrayInit(latestSectionScore_, 0);
			greatestScore_ = 0;
			greatestRank_ = 0;
			latestScore_ = 0;
			latestRank_ = 0;
			rankingPublishCount_ = 0;
			lowestRecipePrice_ = 0;
			lowestRecipePriceAvg_ = 0;
			scriptArgCharacter_ = -1;
			scriptArgMapChip_ = null;
			scriptArgVisitMoney_ = -1;
			scriptArgVisitSatisfaction_ = -1;
		}

		/// <summary>The chips of the season the game is in, as the month's change loads them.</summary>
		private void LoadSeasonChips()
		{
			if (loadedChipResourceSeason_ != GetSeason(save_.ints[2]))
			{
				loadedChipResourceSeason_ = GetSeason(save_.ints[2]);
				resChip_[1] = new ResourceManager("img" + loadedChipResourceSeason_ + ".inf", null, null, null, null, null, null);
				resChip_[1].Load(RecordStore.ReadRecord(1, 7), 3);
			}
		}

		/// <summary>The section SaveGame wrote to save_.bins[index], to read.</summary>
		private InputStream Section(int index)
		{
			return new ByteArrayInputStream(save_.bins[index]);
		}

		/// <summary>A recipe saved as its serialize id (GetRecipeSerializeId); null for -1.</summary>
		private Recipe ReadRecipe(InputStream stream)
		{
			int id = StreamUtil.ReadInt(stream);
			return id == -1 ? null : (Recipe)recipeSerializeBuffer_.elementData[id];
		}

		/// <summary>A count, then that many recipes as serialize ids, into list.</summary>
		private void ReadRecipes(InputStream stream, FastVector list)
		{
			int count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				list.AddElement(ReadRecipe(stream));
			}
		}

		/// <summary>
		/// The orders, as SaveGame writes them: customer and staff as indices into humans_[1] and
		/// humans_[0], then where the sushi is (see there); an order whose sushi was not found
		/// (tag 3) comes back without it.
		/// </summary>
		private void ReadOrderQueue(InputStream stream)
		{
			int count = StreamUtil.ReadByte(stream);
			for (int i = 0; i < count; i++)
			{
				int customer = StreamUtil.ReadInt(stream);
				int staff = StreamUtil.ReadInt(stream);
				Sushi sushi = null;
				if (StreamUtil.ReadBoolean(stream))
				{
					int tag = StreamUtil.ReadByte(stream);
					if (tag == 0)
					{
						int xi = StreamUtil.ReadShort(stream);
						int yi = StreamUtil.ReadShort(stream);
						int pos = StreamUtil.ReadByte(stream);
						sushi = (Sushi)map_.mapchips_[yi][xi].GetBuilding().lane_.sushi_.elementData[pos];
					}
					else if (tag == 1)
					{
						sushi = ((Human)humans_[0].elementData[StreamUtil.ReadShort(stream)]).sushi_;
					}
					else if (tag == 2)
					{
						int xi = StreamUtil.ReadShort(stream);
						int yi = StreamUtil.ReadShort(stream);
						int plate = StreamUtil.ReadByte(stream);
						sushi = map_.mapchips_[yi][xi].GetBuilding().sushi_[plate];
					}
				}
				orderQueue_.AddElement(new object[] {
					customer == -1 ? null : humans_[1].elementData[customer],
					staff == -1 ? null : humans_[0].elementData[staff],
					sushi });
			}
		}

		/// <summary>The trial in progress, when the section's leading flag says there is one.</summary>
		private void ReadTrial(InputStream stream)
		{
			if (!StreamUtil.ReadBoolean(stream))
			{
				return;
			}
			trialRecipe_ = new Recipe();
			trialRecipe_.Deserialize(stream);
			trialStaves_ = new FastVector();
			int count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				trialStaves_.AddElement(new JInteger(StreamUtil.ReadInt(stream)));
			}
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				int[] ingredient = new int[StreamUtil.ReadInt(stream)];
				for (int j = 0; j < ingredient.Length; j++)
				{
					ingredient[j] = StreamUtil.ReadInt(stream);
				}
				trialIngredients_.AddElement(ingredient);
			}
			for (int i = 0; i < trialStatusEffect_.Length; i++)
			{
				trialStatusEffect_[i] = StreamUtil.ReadInt(stream);
			}
			for (int i = 0; i < trialStatusAdd_.Length; i++)
			{
				trialStatusAdd_[i] = StreamUtil.ReadInt(stream);
			}
			for (int i = 0; i < trialStatusRankUpEffect_.Length; i++)
			{
				trialStatusRankUpEffect_[i] = StreamUtil.ReadInt(stream);
			}
			for (int i = 0; i < trialRankUpQualityValue_.Length; i++)
			{
				for (int j = 0; j < trialRankUpQualityValue_[i].Length; j++)
				{
					trialRankUpQualityValue_[i][j] = StreamUtil.ReadInt(stream);
				}
			}
			count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				int[] task = new int[TRIAL_TASK_LENGTH];
				for (int j = 0; j < task.Length; j++)
				{
					task[j] = StreamUtil.ReadInt(stream);
				}
				trialTask_.AddElement(task);
			}
			trialMode_ = StreamUtil.ReadInt(stream);
			trialIngredientProgress_ = StreamUtil.ReadInt(stream);
			trialTime_ = StreamUtil.ReadInt(stream);
			trialMaxTime_ = StreamUtil.ReadInt(stream);
		}
	}
}
