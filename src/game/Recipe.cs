/*
 * Models a dish recipe: its cook type, two groups of ingredient ids, four element scores kept as
 * leftover points plus ranks, customer affinities, season flags, and the derived price, plate,
 * difficulty and cook speed rank. Create builds a recipe from ingredient ids by scaling each
 * ingredient's elements by a slot ratio, pooling the unscaled element points, and spending each
 * pool on rank-ups whose cost grows with rank and depends on cook type. Taste and texture rank-ups
 * raise the quality rank and the others raise the value rank, which in turn sets the plate and
 * price. Serialize and Deserialize write and read the fields in one fixed order, sharing the info
 * array through an AppData buffer, and the AppData singleton is cached in apdat_ by the first
 * constructor call.
 */
using System;

using java.util;
using java.lang;

using kairo.unity.util;

using data;
using main;

using util = kairo.unity.util;

namespace game
{
	public class Recipe
	{
		public const int NAME_WMAX = 7;

		/// <summary>
		/// INFO_* index into info_, which _init sizes to six entries, matching INFO_END.
		/// </summary>
		public const int INFO_SALES = 0;

		public const int INFO_PROFIT = 1;

		public const int INFO_TOTAL_SALES = 2;

		public const int INFO_TOTAL_PROFIT = 3;

		public const int INFO_TOTAL_PROVIDE = 4;

		public const int INFO_TOTAL_COOK = 5;

		public const int INFO_END = 6;

		/// <summary>
		/// ELEMENT_* index into elementsPoint_, elementRank_ and the last dimension of
		/// contentsElems_; ELEMENT_END is the element count, four.
		/// </summary>
		public const int ELEMENT_TASTE = 0;

		public const int ELEMENT_TEXTURE = 1;

		public const int ELEMENT_FLAVOR = 2;

		public const int ELEMENT_LOOK = 3;

		public const int ELEMENT_END = 4;

		public const int NEWNOTICE_WAIT = 1200;

		public const int NEWNOTICE_PROVIDE_SUB = 600;

		/// <summary>
		/// Percent of an ingredient's elements that Create credits to an extra group-0 slot: 30
		/// when the slot repeats the main ingredient, 50 otherwise; every other filled slot gets
		/// 100.
		/// </summary>
		public const int ADDITINALRATIO_MAIN = 30;

		public const int ADDITINALRATIO_OTHER = 50;

		/// <summary>
		/// Cap on each element rank: GetRankUpPoint returns -1 at or above it, and Create discards
		/// the leftover points of a capped element.
		/// </summary>
		public const int ELEMENTRANK_MAX = 30;

		/// <summary>
		/// Display labels indexed by ELEMENT_*, full form here and one-character form in
		/// ELEMENTNAME_OMIT.
		/// </summary>
		public static readonly string[] ELEMENTNAME = new string[]
		{
			
			"旨味",
			
			"食感",
			
			"香り",
			
			"彩り"
		
		};

		public static readonly string[] ELEMENTNAME_OMIT = new string[]
		{
			
			"旨",
			
			"食",
			
			"香",
			
			"彩"
		
		};

		/// <summary>
		/// AppData singleton shared by all recipes, set by the first _init; Create reads it only
		/// after constructing its result, so it is set by then.
		/// </summary>
		internal static AppData apdat_;

		public int id_;

		public string name_;

		public int cookType_;

		/// <summary>
		/// Ingredient ids in two groups; -1 marks an empty slot, and group 0 slot 0 holds the main
		/// ingredient.
		/// </summary>
		public int[][] contents_;

		public int plate_;

		/// <summary>
		/// Points left toward the next rank of each element once Create has spent them on rank-ups.
		/// </summary>
		public int[] elementsPoint_;

		/// <summary>
		/// Eight entries indexed by age * 2 + gender or by a customer type; Create copies them from
		/// the main ingredient.
		/// </summary>
		public int[] affinities_;

		public bool[] season_;

		public bool new_;

		public int newNoticeWait_;

		/// <summary>
		/// Parallel to contents_; Create sets 2 for each filled slot.
		/// </summary>
		public int[][] contentsRank_;

		/// <summary>
		/// Per-slot percent used to scale an ingredient's elements into contentsElems_.
		/// </summary>
		public int[][] contentsRatio_;

		/// <summary>
		/// Per-slot element values, equal to the ingredient element times the slot ratio / 100 when
		/// built by Create.
		/// </summary>
		public int[][][] contentsElems_;

		public int judgeScore_;

		public int[] elementRank_;

		/// <summary>
		/// Starts at 1 and gains one per taste or texture rank-up in Create; valueRank_ gains one
		/// per flavor or look rank-up.
		/// </summary>
		public int qualityRank_;

		public int valueRank_;

		public int cookDifficulty_;

		public int cookSpeedRank_;

		public int tmp_;

		public int[] info_;

		/// <summary>
		/// Ascending value-rank thresholds for GetPlate: a value rank from PLATE_VALUE[i] up to
		/// below PLATE_VALUE[i + 1] gives plate i.
		/// </summary>
		internal static readonly int[] PLATE_VALUE = new int[]
		{
			0,
			2,
			6,
			10,
			15,
			20,
			25,
			30,
			35
		};

		public Recipe()
		{
			_init();
		}

		public Recipe(Recipe src)
		{
			_init();
			// Copy writes into the arrays _init has just allocated, so _init must run first.
			Copy(src);
		}

		internal void _init()
		{
			if (Recipe.apdat_ == null)
			{
				Recipe.apdat_ = AppData.GetInstance();
			}
			name_ = string.Empty;
			elementsPoint_ = new int[ELEMENT_END];
			elementRank_ = new int[ELEMENT_END];
			// Ranks start at 1, so the first rank-up of an element costs GetRankUpPoint at rank 1.
			AppData.ArrayInit(elementRank_, 1);
			affinities_ = new int[8];
			AppData.ArrayInit(affinities_, 2);
			qualityRank_ = 1;
			valueRank_ = 1;
			cookType_ = 0;
			// Two groups built with JTool.MakeArray from the dimensions {2, 0}; Create and
			// Deserialize fill in each group's slots, and their loops take the group count from
			// these arrays.
			contents_ = JTool.MakeArray<int[][]>(new int[]
			{
				2,
				0
			});
			contentsRank_ = JTool.MakeArray<int[][]>(new int[]
			{
				2,
				0
			});
			contentsRatio_ = JTool.MakeArray<int[][]>(new int[]
			{
				2,
				0
			});
			contentsElems_ = JTool.MakeArray<int[][][]>(new int[]
			{
				2,
				0
			});
			info_ = new int[6];
			season_ = new bool[4];
			new_ = false;
			cookDifficulty_ = 0;
			cookSpeedRank_ = 0;
		}

		/// <summary>
		/// Copies the scalars, duplicates the contents arrays through AppData.ArrayCopy, and copies
		/// the four fixed-size arrays element by element into this recipe's own arrays, so their
		/// lengths come from _init.
		/// </summary>
		public void Copy(Recipe src)
		{
			id_ = src.id_;
			name_ = src.name_;
			cookType_ = src.cookType_;
			plate_ = src.plate_;
			qualityRank_ = src.qualityRank_;
			valueRank_ = src.valueRank_;
			cookDifficulty_ = src.cookDifficulty_;
			cookSpeedRank_ = src.cookSpeedRank_;
			newNoticeWait_ = src.newNoticeWait_;
			// Assigned by reference, so the two recipes share one info array.
			info_ = src.info_;
			judgeScore_ = src.judgeScore_;
			contents_ = AppData.ArrayCopy(src.contents_);
			contentsRank_ = AppData.ArrayCopy(src.contentsRank_);
			contentsRatio_ = AppData.ArrayCopy(src.contentsRatio_);
			contentsElems_ = AppData.ArrayCopy(src.contentsElems_);
			java.lang.JSystem.Arraycopy(src.affinities_, 0, affinities_, 0, affinities_.Length);
			java.lang.JSystem.Arraycopy(src.season_, 0, season_, 0, season_.Length);
			java.lang.JSystem.Arraycopy(src.elementsPoint_, 0, elementsPoint_, 0, elementsPoint_.Length);
			java.lang.JSystem.Arraycopy(src.elementRank_, 0, elementRank_, 0, elementRank_.Length);
		}

		public Recipe Clone()
		{
			Recipe recipe = new Recipe();
			recipe.Copy(this);
			return recipe;
		}



		/// <summary>
		/// Writes the fields in the exact order Deserialize reads them, so any change must be
		/// mirrored there; each group is written as its slot count followed by id, rank, ratio and
		/// element values per slot.
		/// </summary>
		public void Serialize(java.io.OutputStream os)
		{
			kairo.unity.util.StreamUtil.WriteInt(os, id_);
			kairo.unity.util.StreamUtil.WriteString(os, name_);
			kairo.unity.util.StreamUtil.WriteInt(os, cookType_);
			kairo.unity.util.StreamUtil.WriteInt(os, qualityRank_);
			kairo.unity.util.StreamUtil.WriteInt(os, valueRank_);
			kairo.unity.util.StreamUtil.WriteInt(os, plate_);
			kairo.unity.util.StreamUtil.WriteInt(os, cookDifficulty_);
			kairo.unity.util.StreamUtil.WriteInt(os, cookSpeedRank_);
			kairo.unity.util.StreamUtil.WriteInt(os, judgeScore_);
			for (int i = 0; i < contents_.Length; i++)
			{
				kairo.unity.util.StreamUtil.WriteInt(os, contents_[i].Length);
				for (int j = 0; j < contents_[i].Length; j++)
				{
					kairo.unity.util.StreamUtil.WriteInt(os, contents_[i][j]);
					kairo.unity.util.StreamUtil.WriteInt(os, contentsRank_[i][j]);
					kairo.unity.util.StreamUtil.WriteInt(os, contentsRatio_[i][j]);
					for (int k = 0; k < contentsElems_[i][j].Length; k++)
					{
						kairo.unity.util.StreamUtil.WriteInt(os, contentsElems_[i][j][k]);
					}
				}
			}
			for (int l = 0; l < ELEMENT_END; l++)
			{
				kairo.unity.util.StreamUtil.WriteInt(os, elementsPoint_[l]);
				kairo.unity.util.StreamUtil.WriteInt(os, elementRank_[l]);
			}
			for (int m = 0; m < affinities_.Length; m++)
			{
				kairo.unity.util.StreamUtil.WriteInt(os, affinities_[m]);
			}
			for (int n = 0; n < season_.Length; n++)
			{
				kairo.unity.util.StreamUtil.WriteBoolean(os, season_[n]);
			}
			// info_ is stored as an index from AppData, which Deserialize turns back into an array
			// through recipeInfoSerializeBuffer_.
			kairo.unity.util.StreamUtil.WriteInt(os, apdat_.GetRecipeSerializeInfoId(info_));
			kairo.unity.util.StreamUtil.WriteInt(os, newNoticeWait_);
			kairo.unity.util.StreamUtil.WriteBoolean(os, new_);
		}

		public void Deserialize(java.io.InputStream stream)
		{
			id_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			name_ = kairo.unity.util.StreamUtil.ReadString(stream);
			cookType_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			qualityRank_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			valueRank_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			plate_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			cookDifficulty_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			cookSpeedRank_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			judgeScore_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			// The group count comes from contents_.Length, not the stream, so writer and reader
			// must agree on two groups.
			for (int i = 0; i < contents_.Length; i++)
			{
				int num = kairo.unity.util.StreamUtil.ReadInt(stream);
				contents_[i] = new int[num];
				contentsRank_[i] = new int[num];
				contentsRatio_[i] = new int[num];
				// Element rows are rebuilt with ELEMENT_END columns, so each slot written by
				// Serialize must hold exactly ELEMENT_END element values for the stream to stay
				// aligned.
				contentsElems_[i] = JTool.MakeArray<int[][]>(new int[]
				{
					num,
					ELEMENT_END
				});
				for (int j = 0; j < contents_[i].Length; j++)
				{
					contents_[i][j] = kairo.unity.util.StreamUtil.ReadInt(stream);
					contentsRank_[i][j] = kairo.unity.util.StreamUtil.ReadInt(stream);
					contentsRatio_[i][j] = kairo.unity.util.StreamUtil.ReadInt(stream);
					for (int k = 0; k < contentsElems_[i][j].Length; k++)
					{
						contentsElems_[i][j][k] = kairo.unity.util.StreamUtil.ReadInt(stream);
					}
				}
			}
			for (int l = 0; l < ELEMENT_END; l++)
			{
				elementsPoint_[l] = kairo.unity.util.StreamUtil.ReadInt(stream);
				elementRank_[l] = kairo.unity.util.StreamUtil.ReadInt(stream);
			}
			for (int m = 0; m < affinities_.Length; m++)
			{
				affinities_[m] = kairo.unity.util.StreamUtil.ReadInt(stream);
			}
			for (int n = 0; n < season_.Length; n++)
			{
				season_[n] = kairo.unity.util.StreamUtil.ReadBoolean(stream);
			}
			int infoIndex = kairo.unity.util.StreamUtil.ReadInt(stream);
			// The array comes from the shared buffer, which must be filled before any recipe is
			// read; the recipe then shares that buffered array.
			info_ = (int[])apdat_.recipeInfoSerializeBuffer_.elementData[infoIndex];
			newNoticeWait_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			new_ = kairo.unity.util.StreamUtil.ReadBoolean(stream);
			// Names longer than 30 characters are cut to their first 30.
			if (java.lang.StringEx.Length(name_) > 30)
			{
				name_ = java.lang.StringEx.SubstringJ(name_, 0, 30);
			}
			if (!CheckOriginal())
			{
				// A negative id marks a regular recipe whose name and cook type are refreshed from
				// regularRecipeData_ at index -id - 1: id -1 maps to 0, id -4 to 3. A null entry
				// keeps the values read from the stream.
				int regularIndex = -id_ - 1;
				RegularRecipeData regularRecipeData = apdat_.regularRecipeData_[regularIndex];
				if (regularRecipeData != null)
				{
					name_ = regularRecipeData.name_;
					cookType_ = regularRecipeData.cookType_;
				}
			}
		}

		/// <summary>
		/// Flattens age and gender into affinities_; with eight entries this fits age 0 to 3 and
		/// gender 0 or 1, so age 2, gender 1 reads index 5.
		/// </summary>
		public int GetNeeds(int age, int gender)
		{
			return affinities_[age * 2 + gender];
		}

		public void SetNeeds(int age, int gender, int value)
		{
			affinities_[age * 2 + gender] = value;
		}

		public static int GetNeeds(int[] needs, int age, int gender)
		{
			return needs[age * 2 + gender];
		}

		public static void SetNeeds(int[] needs, int age, int gender, int value)
		{
			needs[age * 2 + gender] = value;
		}

		/// <summary>
		/// Finds the current season through AppData.GetSeason and returns this recipe's flag for
		/// it.
		/// </summary>
		public bool CheckBestSeason()
		{
			AppData appData = AppData.GetInstance();
			return season_[appData.GetSeason(appData.save_.ints[2])];
		}

		public int GetPrice()
		{
			return GetPrice(true);
		}

		public int GetPrice(bool checkSeason)
		{
			bool bestSeason = false;
			// Passing false skips the season lookup and gives the base price.
			if (checkSeason)
			{
				bestSeason = CheckBestSeason();
			}
			return GetPrice(valueRank_, bestSeason);
		}

		/// <summary>
		/// Returns the index of the last threshold not above valueRank: 1 gives plate 0, 5 gives
		/// plate 1, 40 or more gives 8, and a negative rank gives -1.
		/// </summary>
		public static int GetPlate(int valueRank)
		{
			for (int i = 0; i < PLATE_VALUE.Length; i++)
			{
				if (valueRank < PLATE_VALUE[i])
				{
					return i - 1;
				}
			}
			return PLATE_VALUE.Length - 1;
		}

		public static int GetPrice(int valueRank, bool bestSeason)
		{
			int num = GetPrice(valueRank);
			if (bestSeason)
			{
				// Doubles the price in the recipe's best season, rounded down to a multiple of 50:
				// 1600 becomes 3200.
				num = num * 2 / 50 * 50;
			}
			return num;
		}

		/// <summary>
		/// Starts at 300 for rank 1 and adds 200 for each of the next five ranks, 150 for the five
		/// after, 100 for the five after that, then 50 per rank. Rank 8: 300 + 5 * 200 + 2 * 150 =
		/// 1600; rank 20: 300 + 1000 + 750 + 500 + 4 * 50 = 2750.
		/// </summary>
		public static int GetPrice(int valueRank)
		{
			valueRank--;
			int num = 300;
			num += AppData.ClampMax(valueRank, 5) * 200;
			valueRank = AppData.ClampMin(valueRank - 5, 0);
			num += AppData.ClampMax(valueRank, 5) * 150;
			valueRank = AppData.ClampMin(valueRank - 5, 0);
			num += AppData.ClampMax(valueRank, 5) * 100;
			valueRank = AppData.ClampMin(valueRank - 5, 0);
			return num + valueRank * 50;
		}

		public string GetAutoNaming()
		{
			return GetAutoNaming(false);
		}

		public string GetAutoNaming(bool trial)
		{
			AppData appData = AppData.GetInstance();
			FastVector fastVector = new FastVector();
			// Collects the ingredient data of every filled slot in group and slot order, so the
			// main ingredient comes first when group 0 slot 0 is filled.
			for (int i = 0; i < contents_.Length; i++)
			{
				for (int j = 0; j < contents_[i].Length; j++)
				{
					if (contents_[i][j] != -1)
					{
						fastVector.AddElement(apdat_.ingredientData_[contents_[i][j]]);
					}
				}
			}
			IngredientData mainIngredientData = GetMainIngredientData();
			string text = string.Empty;
			if (fastVector.elementCount == 0)
			{
				text = "酢飯";
			}
			else
			{
				if (fastVector.elementCount == 1)
				{
					text = mainIngredientData.omit_;
				}
				else
				{
					int[] array = new int[]
					{
						-1,
						-1
					};
					// The main ingredient takes the front slot, array[0], when its
					// namingPriority_[1] is 0, and the back slot otherwise.
					if (mainIngredientData.namingPriority_[1] == 0)
					{
						array[0] = mainIngredientData.id_;
					}
					else
					{
						array[1] = mainIngredientData.id_;
					}
					fastVector.RemoveElementAt(0);
					// num is the slot still empty: 0 if the main ingredient took the back, 1 if it
					// took the front.
					int num = 0;
					if (array[0] == -1)
					{
						num = 0;
					}
					else
					{
						num = 1;
					}
					// Candidates are the remaining ingredients with a naming word for that slot;
					// one is picked at random, so repeated calls can give different names.
					FastVector partners = new FastVector();
					for (int l = 0; l < fastVector.elementCount; l++)
					{
						IngredientData ingredientData2 = (IngredientData)fastVector.elementData[l];
						if (java.lang.StringEx.Length(ingredientData2.namingWord_[num]) > 0)
						{
							partners.AddElement(new java.lang.JInteger(ingredientData2.id_));
						}
					}
					if (partners.elementCount > 0)
					{
						int pick = AppData.Random(partners.elementCount);
						array[num] = ((java.lang.JInteger)partners.elementData[pick]).IntValue();
					}
					// With one slot filled, that ingredient's full name is used; with both, the
					// front naming word of the first is joined to the back naming word of the
					// second.
					if (array[0] == -1 && array[1] != -1)
					{
						text = appData.ingredientData_[array[1]].name_;
					}
					else if (array[0] != -1 && array[1] == -1)
					{
						text = appData.ingredientData_[array[0]].name_;
					}
					else if (array[0] == -1 && array[1] == -1)
					{
						text = "酢飯";
					}
					else
					{
						text = appData.ingredientData_[array[0]].namingWord_[0] + appData.ingredientData_[array[1]].namingWord_[1];
					}
				}
			}
			int nameBytes = java.lang.StringEx.GetBytes(text).Length;
			// Budget of 14 bytes for name plus suffix, measured with StringEx.GetBytes; a name of
			// 8 bytes leaves room 6, enough for the long suffix.
			int spare = 14 - nameBytes;
			// Tries the plain name, then appends 1, 2 and so on until no recipe in any list of
			// apdat_.recipes_ has the same name; the loop ends only by returning.
			for (int m = 0; ; m++)
			{
				int room = spare;
				if (m > 0)
				{
					// From the second attempt on, one byte of room is set aside for the appended
					// counter.
					room--;
				}
				string suffix = string.Empty;
				// Cook types 1 and 2 get a suffix, the long form when room is at least 4 bytes and
				// the short form when at least 2; other cook types get none.
				if (cookType_ == 1)
				{
					if (room >= 4)
					{
						suffix = "軍艦";
					}
					else
					{
						if (room >= 2)
						{
							suffix = "艦";
						}
					}
				}
				else
				{
					if (cookType_ == 2)
					{
						if (room >= 4)
						{
							suffix = "巻き";
						}
						else
						{
							if (room >= 2)
							{
								suffix = "巻";
							}
						}
					}
				}
				if (java.lang.StringEx.Length(suffix) > 0)
				{
					suffix = " " + form.MyFormBase.LT(suffix);
				}
				string name = form.MyFormBase.LT(text) + suffix;
				if (m > 0)
				{
					name += java.lang.JString.ValueOf(m);
				}
				bool unique = true;
				for (int n = 0; n < Recipe.apdat_.recipes_.Length && unique; n++)
				{
					for (int k = 0; k < Recipe.apdat_.recipes_[n].elementCount; k++)
					{
						Recipe recipe = (Recipe)Recipe.apdat_.recipes_[n].elementData[k];
						if (recipe.name_.Equals(name))
						{
							unique = false;
							break;
						}
					}
				}
				if (unique)
				{
					return name;
				}
			}
		}

		public int GetRankUpPoint(int elementType)
		{
			return GetRankUpPoint(cookType_, elementType, elementRank_[elementType]);
		}

		public int GetRankUpPoint(int elementType, int rank)
		{
			return GetRankUpPoint(cookType_, elementType, rank);
		}

		public static int GetRankUpPoint(int cookType, int elementType, int rank)
		{
			if (rank >= ELEMENTRANK_MAX)
			{
				return -1;
			}
			// Base cost 10 + rank + rank / 2: rank 1 costs 11 and rank 4 costs 16.
			int num = 10 + rank + rank / 2;
			// Cook type 2 doubles taste and texture costs and cuts the others to 75 percent, cook
			// type 0 does the reverse, and types 1, 3 and 4 keep the base. At rank 1 on type 0,
			// taste costs 11 * 75 / 100 = 8 and flavor costs 22.
			if (cookType == 2)
			{
				if (IsQualityElement(elementType))
				{
					num = num * 200 / 100;
				}
				else
				{
					num = num * 75 / 100;
				}
			}
			if (cookType == 0)
			{
				if (IsQualityElement(elementType))
				{
					num = num * 75 / 100;
				}
				else
				{
					num = num * 200 / 100;
				}
			}
			if (cookType == 1)
			{
				if (IsQualityElement(elementType))
				{
					num = num * 100 / 100;
				}
				else
				{
					num = num * 100 / 100;
				}
			}
			if (cookType == 3)
			{
				if (IsQualityElement(elementType))
				{
					num = num * 100 / 100;
				}
				else
				{
					num = num * 100 / 100;
				}
			}
			if (cookType == 4)
			{
				if (IsQualityElement(elementType))
				{
					num = num * 100 / 100;
				}
				else
				{
					num = num * 100 / 100;
				}
			}
			return num;
		}

		public int GetDevelopCost()
		{
			return GetDevelopCost(cookType_, contents_);
		}

		/// <summary>
		/// Sums ingredient develop costs, using GetMainDevelopCost for group 0 slot 0 and
		/// GetDevelopCost for every other filled slot; empty slots add nothing.
		/// </summary>
		public static int GetDevelopCost(int cookType, int[][] contents)
		{
			AppData appData = AppData.GetInstance();
			int num = 0;
			for (int i = 0; i < contents.Length; i++)
			{
				for (int j = 0; j < contents[i].Length; j++)
				{
					if (contents[i][j] != -1)
					{
						IngredientData ingredientData = appData.ingredientData_[contents[i][j]];
						if (i == 0)
						{
							if (j == 0)
							{
								num += ingredientData.GetMainDevelopCost();
								continue;
							}
						}
						num += ingredientData.GetDevelopCost();
					}
				}
			}
			return num;
		}

		public int GetMainIngredient()
		{
			return contents_[0][0];
		}

		public IngredientData GetMainIngredientData()
		{
			// Returns null when group 0 has no slots or its first slot is empty.
			if (contents_[0].Length == 0 || contents_[0][0] == -1)
			{
				return null;
			}
			return Recipe.apdat_.ingredientData_[contents_[0][0]];
		}

		/// <summary>
		/// Taste and texture count as quality elements; flavor and look count toward value.
		/// </summary>
		public static bool IsQualityElement(int elementType)
		{
			if (elementType == 0 || elementType == 1)
			{
				return true;
			}
			return false;
		}

		public int GetResembleRatio(Recipe recipe)
		{
			int[][] check = getResemble_check;
			int[] counts = getResemble_num;
			counts[0] = (counts[1] = 0);
			int longest = 0;
			// Row 0 of the shared scratch array receives this recipe's cook type followed by its
			// filled group-0 ids, row 1 the same for the argument, and counts holds each row's
			// fill length.
			for (int i = 0; i < 2; i++)
			{
				Recipe r = (i != 0) ? recipe : this;
				check[i][counts[i]++] = r.cookType_;
				int[] group0 = r.contents_[0];
				for (int j = 0; j < group0.Length; j++)
				{
					if (group0[j] != -1)
					{
						check[i][counts[i]++] = group0[j];
					}
				}
				if (longest < counts[i])
				{
					longest = counts[i];
				}
			}
			return 0;
		}

		public CookTypeData GetTypeA()
		{
			if (cookType_ == -1)
			{
				return null;
			}
			AppData appData = AppData.GetInstance();
			return appData.cookTypeData_[cookType_];
		}

		public int GetAffinityBonus(data.Character chara)
		{
			int affinityRank = GetAffinityRank(chara);
			int num = IngredientData.AFFINITY_RATIO[affinityRank];
			return num;
		}

		public int GetAffinityRank(data.Character chara)
		{
			int customerType = chara.GetCustomerType();
			// Caps the stored affinity at the last index of IngredientData.AFFINITY_RATIO, so
			// GetAffinityBonus can index that table with the result.
			int num = AppData.ClampMax(affinities_[customerType], IngredientData.AFFINITY_RATIO.Length - 1);
			return num;
		}

		/// <summary>
		/// Requires contents to have at least two groups and a filled group 0 slot 0, since the
		/// main ingredient's data is read unconditionally.
		/// </summary>
		public static Recipe Create(int cookType, int[][] contents)
		{
			Recipe recipe = new Recipe();
			CookTypeData cookTypeData = apdat_.cookTypeData_[cookType];
			recipe.cookType_ = cookTypeData.id_;
			for (int i = 0; i < recipe.contents_.Length; i++)
			{
				recipe.contents_[i] = AppData.ArrayCopy(contents[i]);
				recipe.contentsRank_[i] = new int[recipe.contents_[i].Length];
				recipe.contentsRatio_[i] = new int[recipe.contents_[i].Length];
				recipe.contentsElems_[i] = JTool.MakeArray<int[][]>(new int[]
				{
					recipe.contents_[i].Length,
					ELEMENT_END
				});
				for (int j = 0; j < recipe.contents_[i].Length; j++)
				{
					if (recipe.contents_[i][j] != -1)
					{
						recipe.contentsRank_[i][j] = 2;
						recipe.contentsRatio_[i][j] = 100;
						// Extra group-0 slots get a reduced ratio, 30 if they repeat the main
						// ingredient and 50 otherwise; all other filled slots stay at 100.
						if (i == 0)
						{
							if (j != 0)
							{
								IngredientData ingredientData = apdat_.ingredientData_[recipe.contents_[i][j]];
								if (recipe.GetMainIngredient() == ingredientData.id_)
								{
									recipe.contentsRatio_[i][j] = ADDITINALRATIO_MAIN;
								}
								else
								{
									recipe.contentsRatio_[i][j] = ADDITINALRATIO_OTHER;
								}
							}
						}
						IngredientData ingredientData2 = apdat_.ingredientData_[recipe.contents_[i][j]];
						for (int k = 0; k < ELEMENT_END; k++)
						{
							// Scaled element: an element of 40 at ratio 50 stores 20.
							recipe.contentsElems_[i][j][k] = ingredientData2.elements_[k] * recipe.contentsRatio_[i][j] / 100;
						}
					}
				}
			}
			IngredientData ingredientData3 = apdat_.ingredientData_[recipe.contents_[0][0]];
			// The pools add the unscaled ingredient elements, so slot ratios change contentsElems_
			// but not ranks.
			for (int l = 0; l < recipe.contents_.Length; l++)
			{
				for (int m = 0; m < recipe.contents_[l].Length; m++)
				{
					if (recipe.contents_[l][m] != -1)
					{
						IngredientData ingredientData4 = apdat_.ingredientData_[recipe.contents_[l][m]];
						for (int n = 0; n < ingredientData4.elements_.Length; n++)
						{
							recipe.elementsPoint_[n] += ingredientData4.elements_[n];
						}
					}
				}
			}
			java.lang.JSystem.Arraycopy(ingredientData3.affinities_, 0, recipe.affinities_, 0, ingredientData3.affinities_.Length);
			for (int num = 0; num < ingredientData3.season_.Length; num++)
			{
				recipe.season_[num] = ingredientData3.season_[num];
			}
			// Spends each pool on rank-ups until the next cost exceeds it. Type 0 taste with 20
			// points: rank 1 costs 8, leaving 12; rank 2 costs 9, leaving 3; rank 3 costs 10, so
			// it stops at rank 3 and qualityRank_ becomes 3.
			for (int element = 0; element < recipe.elementsPoint_.Length; element++)
			{
				while (true)
				{
					if (recipe.elementRank_[element] >= ELEMENTRANK_MAX)
					{
						recipe.elementsPoint_[element] = 0;
						break;
					}
					int rankUpPoint = recipe.GetRankUpPoint(element, recipe.elementRank_[element]);
					if (recipe.elementsPoint_[element] < rankUpPoint)
					{
						break;
					}
					recipe.elementsPoint_[element] -= rankUpPoint;
					recipe.elementRank_[element]++;
					if (IsQualityElement(element))
					{
						recipe.qualityRank_++;
					}
					else
					{
						recipe.valueRank_++;
					}
				}
			}
			// Plate follows the final value rank, and difficulty is the sum of the ingredients'
			// cookDifficulty_.
			recipe.plate_ = GetPlate(recipe.valueRank_);
			recipe.cookDifficulty_ = 0;
			for (int g = 0; g < recipe.contents_.Length; g++)
			{
				for (int k = 0; k < recipe.contents_[g].Length; k++)
				{
					if (recipe.contents_[g][k] != -1)
					{
						IngredientData ingredientData5 = apdat_.ingredientData_[recipe.contents_[g][k]];
						recipe.cookDifficulty_ += ingredientData5.cookDifficulty_;
					}
				}
			}
			recipe.UpdateCookSpeedRank();
			return recipe;
		}

		public bool CheckOriginal()
		{
			// Non-negative ids are original recipes; negative ids map to regular recipe data in
			// Deserialize.
			if (id_ >= 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Advances while the difficulty reaches the next threshold, stopping at
		/// COOK_SPEED_RANK_MAX - 1: difficulty 0 gives 1, 45 gives 2, and 500 gives 5.
		/// </summary>
		public void UpdateCookSpeedRank()
		{
			cookSpeedRank_ = 0;
			while (cookSpeedRank_ < COOK_SPEED_RANK_MAX - 1)
			{
				if (cookDifficulty_ < COOK_SPEED_RANK[cookSpeedRank_])
				{
					break;
				}
				cookSpeedRank_++;
			}
		}

		/// <summary>
		/// Converts cook into a fractional rank in hundredths and subtracts rank * 100: cook 45
		/// falls between 30 and 60, giving 200 + 15 * 100 / 30 = 250, so rank 2 yields 50; cook 240
		/// or more gives 900.
		/// </summary>
		public static int GetCookSpeedDifference(int rank, int cook)
		{
			int result = 0;
			for (int i = 0; i < COOK_SPEED_RANK.Length; i++)
			{
				if (cook < COOK_SPEED_RANK[i])
				{
					int num = COOK_SPEED_RANK[i] - COOK_SPEED_RANK[i - 1];
					cook -= COOK_SPEED_RANK[i - 1];
					result = i * 100 + cook * 100 / num;
					break;
				}
			}
			if (cook >= COOK_SPEED_RANK[COOK_SPEED_RANK.Length - 1])
			{
				result = COOK_SPEED_RANK.Length * 100;
			}
			return result - rank * 100;
		}

		public int GetCookSpeedDifference(int cook)
		{
			return GetCookSpeedDifference(cookSpeedRank_, cook);
		}

		/// <summary>
		/// Rebuilds the points spent on the way to the current rank: rank 3 with 3 leftover on type
		/// 0 taste gives 3 + 8 + 9 = 20.
		/// </summary>
		public int GetTotalElementPoint(int elementType)
		{
			int num = elementsPoint_[elementType];
			for (int i = 1; i < elementRank_[elementType]; i++)
			{
				num += GetRankUpPoint(elementType, i);
			}
			return num;
		}

		/// <summary>
		/// Searches the group named by the ingredient's type_ for slots holding this id and returns
		/// the slot index with the highest value for the element, keeping the first on ties;
		/// returns -1 if no slot matches.
		/// </summary>
		public int GetHighIngredient(int ingredient, int elementType)
		{
			IngredientData ingredientData = apdat_.ingredientData_[ingredient];
			int result = -1;
			int num = -1;
			for (int i = 0; i < contents_[ingredientData.type_].Length; i++)
			{
				if (ingredientData.id_ == contents_[ingredientData.type_][i])
				{
					if (num < contentsElems_[ingredientData.type_][i][elementType])
					{
						num = contentsElems_[ingredientData.type_][i][elementType];
						result = i;
					}
				}
			}
			return result;
		}

		public int GetEndorseEffect()
		{
			IngredientData mainIngredientData = GetMainIngredientData();
			return mainIngredientData.endorseEffect_;
		}

		/// <summary>
		/// Effects 0 and 1 match gender 0 and 1, effects 2 to 5 match age 0 to 3, and any other
		/// effect matches no one.
		/// </summary>
		public bool CheckEndorseApply(data.Character chara)
		{
			int endorseEffect = GetEndorseEffect();
			if (endorseEffect == 0 && chara.gender_ == 0)
			{
				return true;
			}
			if (endorseEffect == 1 && chara.gender_ == 1)
			{
				return true;
			}
			if (endorseEffect == 2 && chara.age_ == 0)
			{
				return true;
			}
			if (endorseEffect == 3 && chara.age_ == 1)
			{
				return true;
			}
			if (endorseEffect == 4 && chara.age_ == 2)
			{
				return true;
			}
			if (endorseEffect == 5 && chara.age_ == 3)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// For each filled slot whose element values no longer equal ingredient element * ratio /
		/// 100, recomputes the ratio from totals: base elements summing to 40 with stored values
		/// summing to 20 give ratio 50.
		/// </summary>
		public void AdjustContentsRatio() 
		{
			for (int i = 0; i < contents_.Length; i++)
			{
				for (int j = 0; j < contents_[i].Length; j++)
				{
					if (contents_[i][j] != -1)
					{
						int[] elements = contentsElems_[i][j];
						int ratio = contentsRatio_[i][j];
						IngredientData ingredientData = apdat_.ingredientData_[contents_[i][j]];
						bool matches = true;
						for (int k = 0; k < elements.Length; k++)
						{
							if (elements[k] != ingredientData.elements_[k] * ratio / 100)
							{
								matches = false;
							}
						}
						if (!matches)
						{
							int total = AppData.Sum(elements);
							int baseTotal = AppData.Sum(ingredientData.elements_);
							contentsRatio_[i][j] = total * 100 / baseTotal;
						}
					}
				}
			}
		}

		/// <summary>
		/// Ascending difficulty thresholds; UpdateCookSpeedRank reads only the first
		/// COOK_SPEED_RANK_MAX entries, while GetCookSpeedDifference uses all nine.
		/// </summary>
		internal static readonly int[] COOK_SPEED_RANK = new int[]
		{
			0,
			30,
			60,
			90,
			120,
			150,
			180,
			210,
			240
		};

		internal static readonly int COOK_SPEED_RANK_MAX = 6;

		/// <summary>
		/// Scratch arrays shared by every call to GetResembleRatio, two rows of eight entries each.
		/// </summary>
		private static int[][] getResemble_check = JTool.MakeArray<int[][]>(new int[]
		{
			2,
			8
		});

		private static int[] getResemble_num = new int[2];
	}
}
