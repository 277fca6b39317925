using java.lang;
using kairo.common.cfg;
using kairo.unity.util;
using data;
using game;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// Small helpers: flags, clock, money, counts, queues, searches, serialize ids
		// --------------------------------------

		/// <summary>True when the flag bits are set in the game's flag word, save_.ints[7].</summary>
		public bool Check(int flag)
		{
			return BitUtil.Check(save_.ints[7], flag);
		}

		public void On(int flag)
		{
			save_.ints[7] = BitUtil.On(save_.ints[7], flag);
		}

		/// <summary>Adds a line to the error log kept in the system save, keeping its last 1024 characters.</summary>
		public void AddErrorLog(string text)
		{
			if (Config.PRINT)
			{
				Log.Info(text);
			}
			if (sysSave_ == null)
			{
				return;
			}
			sysSave_.strs[10] += text + "\n";
			if (StringEx.Length(sysSave_.strs[10]) > 1024)
			{
				sysSave_.strs[10] = StringEx.SubstringJ(sysSave_.strs[10], StringEx.Length(sysSave_.strs[10]) - 1024);
			}
		}

		/// <summary>Seconds into the season: the three months of a season are one day of GetTime each.</summary>
		public int GetSeasonTime()
		{
			return save_.ints[2] % 3 * 24 * TIME_HOUR + GetTime();
		}

		/// <summary>Hours into the season, 0 to 71.</summary>
		public int GetSeasonHour()
		{
			return GetSeasonTime() / TIME_HOUR;
		}

		public bool CheckMoney(int money)
		{
			return save_.lngs[0] >= money;
		}

		/// <summary>
		/// Replaces the marks &lt;0&gt;, &lt;1&gt;... in text with the tab-separated parts of arg, in
		/// order. A null arg leaves the text as it is.
		/// </summary>
		public string Replace(string text, string arg)
		{
			if (text == null || arg == null)
			{
				return text;
			}
			string[] args = arg.Split('\t');
			for (int i = 0; i < args.Length; i++)
			{
				text = text.Replace("<" + i + ">", args[i]);
			}
			return text;
		}

		/// <summary>The shop's popularity: a tenth of the fans of every character who knows the shop.</summary>
		public int GetShopPopularity()
		{
			int fans = 0;
			for (int i = 0; i < characters_.Length; i++)
			{
				if (characters_[i] != null && characters_[i].state_ == 1)
				{
					fans += characters_[i].fan_;
				}
			}
			return fans / 10;
		}

		/// <summary>The longest chain of lanes, in centimetres: each plate position is 5 cm, a cell 1 m.</summary>
		public int GetMostLaneLength()
		{
			int most = 0;
			if (map_ == null || map_.laneChains_ == null)
			{
				return 0;
			}
			for (int i = 0; i < map_.laneChains_.Length; i++)
			{
				int length = 0;
				for (int j = 0; j < map_.laneChains_[i].Length; j++)
				{
					length += LANE_POSITION[map_.laneChains_[i][j].type_].Length;
				}
				most = Max(most, length);
			}
			return most * 5;
		}

		/// <summary>
		/// True once the day's business is over (GameForm then stops the lanes and sends the staff
		/// home): the season's opening hours, 11 to 71, have passed and every customer who came in
		/// (Human.FLAG_ENTERING) has left or is leaving (Human.FLAG_EXIT).
		/// </summary>
		public bool CheckLaneEnd()
		{
			int hour = GetSeasonHour();
			if (11 <= hour && hour < 71)
			{
				return false;
			}
			for (int i = 0; i < humans_[1].elementCount; i++)
			{
				Human human = (Human)humans_[1].elementData[i];
				if (human.Check(Human.FLAG_ENTERING) && !human.Check(Human.FLAG_EXIT))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Seats of every chair on the map.</summary>
		public int GetSeatTotal()
		{
			int seats = 0;
			FastVector chairs = map_.modelTypeTable_[3];
			for (int i = 0; i < chairs.elementCount; i++)
			{
				Building chair = (Building)chairs.elementData[i];
				seats += chair.model_.capacity_;
			}
			return seats;
		}

		/// <summary>How many recipes the freezers (model 62) on the map can hold.</summary>
		public int GetFreezeMax()
		{
			if (chipModels_.Length <= 62 || chipModels_[62] == null)
			{
				return 0;
			}
			return chipModels_[62].data_[0] * map_.modelTable_[62].elementCount;
		}

		/// <summary>The monthly cost: the upkeep of every building plus the wages of the staff.</summary>
		public int GetUpkeep()
		{
			int upkeep = 0;
			for (int i = 0; i < chipModels_.Length; i++)
			{
				if (chipModels_[i] != null && chipModels_[i].upkeep_ != 0)
				{
					upkeep += chipModels_[i].upkeep_ * map_.modelTable_[i].elementCount;
				}
			}
			for (int i = 0; i < staves_.elementCount; i++)
			{
				upkeep += ((Character)staves_.elementData[i]).money_;
			}
			return upkeep;
		}

		/// <summary>Items in stock that can be used on a facility or an ingredient.</summary>
		public int GetUseItemStock()
		{
			int stock = 0;
			for (int i = 0; i < itemData_.Length; i++)
			{
				ItemData item = itemData_[i];
				if (item == null)
				{
					continue;
				}
				if ((item.useEffectFacility_ != null && item.useEffectFacility_.Length > 0)
					|| (item.useEffectIngredient_ != null && item.useEffectIngredient_.Length > 0))
				{
					stock += item.stock_;
				}
			}
			return stock;
		}

		// ---- customers

		/// <summary>Customers sitting; with a lane, only those at a seat of its lane chain.</summary>
		public int GetSeatCustomers()
		{
			return GetSeatCustomers(null, false);
		}

		public int GetSeatCustomers(Lane lane)
		{
			return GetSeatCustomers(lane, false);
		}

		/// <summary>waiting also counts the customers queued for a seat at the lane.</summary>
		public int GetSeatCustomers(Lane lane, bool waiting)
		{
			int count = 0;
			FastVector customers = humans_[1];
			for (int i = 0; i < customers.elementCount; i++)
			{
				Human human = (Human)customers.elementData[i];
				bool seated = human.seat_ != null;
				if (!seated && !(waiting && waitHumans_.IndexOf(human) != -1))
				{
					continue;
				}
				if (lane != null && (!seated || human.seat_.lane_ == null || human.seat_.lane_.chain_ != lane.chain_))
				{
					continue;
				}
				count++;
			}
			return count;
		}

		/// <summary>Customers who came to eat (customerType_ 1).</summary>
		public int GetEatPurposeCustomers()
		{
			return CountCustomers(1, false);
		}

		/// <summary>Customers who came for a facility (customerType_ 2).</summary>
		public int GetFacilityCustomers()
		{
			return CountCustomers(2, false);
		}

		/// <summary>Facility customers who are eating there.</summary>
		public int GetEatFacilityCustomers()
		{
			return CountCustomers(2, true);
		}

		/// <summary>Customers eating, wherever they are.</summary>
		public int GetEatAllCustomers()
		{
			return CountCustomers(-1, true);
		}

		/// <summary>Customers inside the shop: seated or waiting for a seat.</summary>
		public int GetInsideCustomers()
		{
			return GetSeatCustomers() + waitHumans_.elementCount;
		}

		/// <summary>Customers seated at the counter.</summary>
		public int GetEatInsideCustomers()
		{
			return GetSeatCustomers();
		}

		/// <summary>How many eating customers the shop takes at once: the seats and half as many waiting.</summary>
		public int GetEatCustomersMax()
		{
			int seats = GetSeatTotal();
			return ClampMin(seats + seats / 2, 1);
		}

		/// <summary>How many customers the facilities customers may use hold.</summary>
		public int GetFacilityCustomersMax()
		{
			int max = 0;
			for (int i = 0; i < freeUseModels_.Length; i++)
			{
				FastVector buildings = map_.modelTable_[freeUseModels_[i].id_];
				for (int j = 0; j < buildings.elementCount; j++)
				{
					max += ((Building)buildings.elementData[j]).GetSpec(0);
				}
			}
			return max;
		}

		/// <summary>customerType -1 counts every customer; eating counts only those with a dish.</summary>
		private int CountCustomers(int customerType, bool eating)
		{
			int count = 0;
			FastVector customers = humans_[1];
			for (int i = 0; i < customers.elementCount; i++)
			{
				Human human = (Human)customers.elementData[i];
				if (customerType != -1 && human.customerType_ != customerType)
				{
					continue;
				}
				if (eating && human.eat_ == null)
				{
					continue;
				}
				count++;
			}
			return count;
		}

		/// <summary>The customer's estimation reached its maximum: its character gains a fan point and the count starts again.</summary>
		public void AttainEstimation(Human human)
		{
			Character chara = human.GetCharacter();
			chara.fan_ = ClampMax(chara.fan_ + 1, 100);
			human.estimation_ = 0;
			human.estimationMax_ = chara.GetEstimationMax();
		}

		/// <summary>The customer's appetite reached its maximum: its character's appetite grows and the count starts again.</summary>
		public void AttainAppetite(Human human)
		{
			Character chara = human.GetCharacter();
			chara.appetite_ = ClampMax(chara.appetite_ + 1, 100);
			human.appetitePoints_ = 0;
			human.appetiteMax_ = chara.GetAppetitePointMax();
		}

		// ---- queues

		/// <summary>Humans of a type queued at the cell.</summary>
		public int GetQueueNum(int xi, int yi, int type)
		{
			return GetQueueNum(xi, yi, type, -1);
		}

		/// <summary>queueType -1 counts every queue at the cell.</summary>
		public int GetQueueNum(int xi, int yi, int type, int queueType)
		{
			int count = 0;
			FastVector humans = humans_[type];
			for (int i = 0; i < humans.elementCount; i++)
			{
				Human human = (Human)humans.elementData[i];
				if (human.queueXi_ == xi && human.queueYi_ == yi && human.queueIndex_ != -1
					&& (queueType == -1 || human.queueType_ == queueType))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>The highest queue index taken at the cell, or -1 for an empty queue.</summary>
		public int GetLastQueueIndex(int xi, int yi, int type, int queueType)
		{
			int last = -1;
			FastVector humans = humans_[type];
			for (int i = 0; i < humans.elementCount; i++)
			{
				Human human = (Human)humans.elementData[i];
				if (human.queueXi_ == xi && human.queueYi_ == yi && human.queueType_ == queueType)
				{
					last = Max(last, human.queueIndex_);
				}
			}
			return last;
		}

		/// <summary>The highest queue index others hold at a building's node, or -1.</summary>
		public int GetLastQueueIndexNode(Building building, int node, Human human, int queueType)
		{
			int last = -1;
			FastVector humans = humans_[human.type_];
			for (int i = 0; i < humans.elementCount; i++)
			{
				Human h = (Human)humans.elementData[i];
				if (h != human && h.visit_ == building && h.queueThisNode_ == node && h.queueType_ == queueType)
				{
					last = Max(last, h.queueIndex_);
				}
			}
			return last;
		}

		/// <summary>
		/// Where the queue slot index stands: the head on the centre of the cell beside (xi, yi)
		/// on the queue's side (direction, the side it is approached from), the others a third of
		/// a cell apart further out. [2] is the direction to face, -1 for the queue's own. The
		/// result is a shared buffer.
		/// </summary>
		public int[] GetOrderPosition(int xi, int yi, int direction, int index, Human human, int queueType)
		{
			int[] center = GetCellCenter(xi + DIRECT1[direction][0], yi + DIRECT1[direction][1]);
			getOrderPosition_tmp[0] = center[0] + DIRECT4[direction][0] * index * 5 * 2;
			getOrderPosition_tmp[1] = center[1] + DIRECT4[direction][1] * index * 5;
			getOrderPosition_tmp[2] = -1;
			return getOrderPosition_tmp;
		}

		/// <summary>
		/// Picks an index with chance ratio[i] / sum, sum being the total of ratio; -1 when the
		/// total is not positive.
		/// </summary>
		public static int RandomChoice(int[] ratio, int sum)
		{
			if (sum <= 0)
			{
				return -1;
			}
			int r = Random(sum);
			for (int i = 0; i < ratio.Length; i++)
			{
				r -= ratio[i];
				if (r < 0)
				{
					return i;
				}
			}
			return ratio.Length - 1;
		}

		// ---- searches

		/// <summary>{list, index} of the recipe with the id in recipes_, or null.</summary>
		public int[] SearchRecipe(int id)
		{
			for (int i = 0; i < recipes_.Length; i++)
			{
				for (int j = 0; j < recipes_[i].elementCount; j++)
				{
					if (((Recipe)recipes_[i].elementData[j]).id_ == id)
					{
						return new int[] { i, j };
					}
				}
			}
			return null;
		}

		public Recipe SearchRecipeInstance(int id)
		{
			int[] indices = SearchRecipe(id);
			return indices == null ? null : (Recipe)recipes_[indices[0]].elementData[indices[1]];
		}

		/// <summary>The first line of the script whose command is command, or null.</summary>
		public int[] SearchScript(int[][] script, int command)
		{
			for (int i = 0; script != null && i < script.Length; i++)
			{
				if (script[i] != null && script[i].Length > 0 && script[i][0] == command)
				{
					return script[i];
				}
			}
			return null;
		}

		/// <summary>Every condition line must hold; no lines at all holds.</summary>
		public virtual bool CheckTermScript(int[][] terms)
		{
			for (int i = 0; terms != null && i < terms.Length; i++)
			{
				if (!CheckTermScript(terms[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The position of the recipe in this save's recipe list, adding it when it is not there
		/// yet; -1 for null. Matching is by reference.
		/// </summary>
		public int GetRecipeSerializeId(Recipe recipe)
		{
			if (recipe == null)
			{
				return -1;
			}
			int index = recipeSerializeBuffer_.IndexOf(recipe);
			if (index == -1)
			{
				recipeSerializeBuffer_.AddElement(recipe);
				index = recipeSerializeBuffer_.elementCount - 1;
			}
			return index;
		}

		/// <summary>The same for the recipe information arrays recipes share.</summary>
		public int GetRecipeSerializeInfoId(int[] info)
		{
			if (info == null)
			{
				return -1;
			}
			int index = recipeInfoSerializeBuffer_.IndexOf(info);
			if (index == -1)
			{
				recipeInfoSerializeBuffer_.AddElement(info);
				index = recipeInfoSerializeBuffer_.elementCount - 1;
			}
			return index;
		}
	}
}
