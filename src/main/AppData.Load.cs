using System.Collections.Generic;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using data;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// Loading the data tables and the resources at boot
		// --------------------------------------

		/// <summary>The resource record that holds the data tables and the start map, as a zip archive.</summary>
		public const int RECORD_DATA = 1;
		/// <summary>The resource record of the resources loaded at boot (no art ships: they load blank).</summary>
		public const int RECORD_RESOURCE = 2;

		/// <summary>The map a new game starts on, in the bytes Map.LoadMap reads.</summary>
		public byte[] startMap_;

		/// <summary>
		/// Reads every data table from the data record into its array, then groups the rows that
		/// have a find condition by their timing (checkScriptData_).
		/// </summary>
		public void LoadData()
		{
			JarInflater jar = null;
			try
			{
				jar = new JarInflater(RecordStore.ReadRecord(1, RECORD_DATA));

				characterSource_ = LoadTable(jar, "character.txt");
				BaseData[] list = new BaseData[characterSource_.Length];
				for (int i = 0; i < list.Length; i++)
				{
					list[i] = new Character(i, characterSource_[i]);
				}
				characters_ = (Character[])AdjustDataList(list, 0);
				chipModels_ = (ChipModel[])AdjustDataList(ReadRows<BaseData>(jar, "chipmodel.txt", delegate(int no, string src) { return new ChipModel(no, src); }), 1);
				eventData_ = (EventData[])AdjustDataList(ReadRows<BaseData>(jar, "event.txt", delegate(int no, string src) { return new EventData(no, src); }), 2);
				cookTypeData_ = ReadRows<CookTypeData>(jar, "cooktype.txt", delegate(int no, string src) { return new CookTypeData(no, src); });
				ingredientData_ = ReadRows<IngredientData>(jar, "ingredient.txt", delegate(int no, string src) { return new IngredientData(no, src); });
				itemData_ = ReadRows<ItemData>(jar, "item.txt", delegate(int no, string src) { return new ItemData(no, src); });
				contestData_ = ReadRows<ContestData>(jar, "contest.txt", delegate(int no, string src) { return new ContestData(no, src); });
				planData_ = ReadRows<PlanData>(jar, "plan.txt", delegate(int no, string src) { return new PlanData(no, src); });
				regularRecipeData_ = ReadRows<RegularRecipeData>(jar, "regularrecipe.txt", delegate(int no, string src) { return new RegularRecipeData(no, src); });
				rankingData_ = ReadRows<RankingData>(jar, "ranking.txt", delegate(int no, string src) { return new RankingData(no, src); });

				// Talk texts keep their tabs (SubForm.MakeTalkForm splits them); news and manual
				// pages are one text each. A literal \n in any of them is a new line.
				talks_ = LoadTexts(jar, "talk.txt");
				newsTexts_ = LoadTexts(jar, "news.txt");
				manualTexts_ = LoadTexts(jar, "manual.txt");

				startMap_ = jar.GetFile("start.map");
			}
			finally
			{
				if (jar != null)
				{
					jar.Close();
				}
			}

			List<Character> customers = new List<Character>();
			for (int i = 0; i < characters_.Length; i++)
			{
				if (characters_[i] != null && characters_[i].Check(Character.FLAG_CUSTOMER))
				{
					customers.Add(characters_[i]);
				}
			}
			customers_ = customers.ToArray();

			// The facilities a customer may visit on the way, besides eating (flag 512).
			List<ChipModel> freeUse = new List<ChipModel>();
			for (int i = 0; i < chipModels_.Length; i++)
			{
				if (chipModels_[i] != null && chipModels_[i].Check(512))
				{
					freeUse.Add(chipModels_[i]);
				}
			}
			freeUseModels_ = freeUse.ToArray();

			checkScriptData_ = new BaseData[checkScriptIndex_.Length][];
			for (int timing = 0; timing < checkScriptData_.Length; timing++)
			{
				List<BaseData> rows = new List<BaseData>();
				for (int i = 0; i < planData_.Length; i++)
				{
					if (planData_[i].GetTiming() == timing)
					{
						rows.Add(planData_[i]);
					}
				}
				checkScriptData_[timing] = rows.ToArray();
			}
		}

		/// <summary>
		/// The resources the game draws and plays from, each read from the boot resource record;
		/// with no art shipped they hold blank placeholders. The season's chips (resChip_[1]) are
		/// loaded when a game starts its month.
		/// </summary>
		public void LoadResources()
		{
			byte[][] record = RecordStore.ReadRecord(1, RECORD_RESOURCE);
			resCom_ = LoadResource(record, "com");
			resGame_ = LoadResource(record, "game");
			resBody_ = LoadResource(record, "body");
			resCook_ = LoadResource(record, "cook");
			resGadget_ = LoadResource(record, "gadget");
			resLane_ = LoadResource(record, "lane");
			resPlate_ = LoadResource(record, "plate");
			resResident_ = LoadResource(record, "resident");
			resContest_ = LoadResource(record, "contest");
			resChip_[0] = LoadResource(record, "chip");
			resSound_ = new ResourceManager(null, null, "sound.inf", null, null, null, null);
			resSound_.Load(record, 4);
		}

		private static ResourceManager LoadResource(byte[][] record, string name)
		{
			ResourceManager res = new ResourceManager("img_" + name + ".inf", "seb_" + name + ".inf", null, null, null, null, null);
			res.Load(record, 3);
			return res;
		}

		/// <summary>
		/// The rows of a tab-separated table in the archive. A line starting with '#' names the
		/// columns and is no row.
		/// </summary>
		private static string[] LoadTable(JarInflater jar, string name)
		{
			string[] lines = StringUtil.LoadStringArray(jar, name);
			if (lines == null)
			{
				throw new java.io.IOException("no table " + name);
			}
			List<string> rows = new List<string>();
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].Length > 0 && lines[i][0] != '#')
				{
					rows.Add(lines[i]);
				}
			}
			return rows.ToArray();
		}

		/// <summary>One object a row of the table, made from its row number and its text.</summary>
		private static T[] ReadRows<T>(JarInflater jar, string name, System.Func<int, string, T> make)
		{
			string[] rows = LoadTable(jar, name);
			T[] list = new T[rows.Length];
			for (int i = 0; i < rows.Length; i++)
			{
				list[i] = make(i, rows[i]);
			}
			return list;
		}

		private static string[] LoadTexts(JarInflater jar, string name)
		{
			string[] rows = LoadTable(jar, name);
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = StringUtil.Replace(rows[i], "\\n", "\n");
			}
			return rows;
		}
	}
}
