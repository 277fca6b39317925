using java.lang;
using kairo.unity.util;
using data;
using game;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// Staff, the tasting trial, plans and the recipe picture cache
		// --------------------------------------

		/// <summary>The cooking power of a group: status 1 (調理) weighted as in GetTalkPower.</summary>
		public int GetCookPower(FastVector list)
		{
			return GetGroupPower(list, 1);
		}

		/// <summary>The judging power of a group: status 2 (味覚) weighted as in GetTalkPower.</summary>
		public int GetJudgePower(FastVector list)
		{
			return GetGroupPower(list, 2);
		}

		/// <summary>The best counts in full, the second half and the rest a quarter; the list holds JInteger character indices.</summary>
		private int GetGroupPower(FastVector list, int status)
		{
			if (list == null)
			{
				return 0;
			}
			int[] values = new int[list.elementCount];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = characters_[((JInteger)list.elementData[i]).IntValue()].status_[status];
			}
			BubbleSort(values);
			int power = 0;
			for (int i = 0; i < values.Length; i++)
			{
				power += values[i] * (i == 0 ? 100 : i == 1 ? 50 : 25) / 100;
			}
			return power;
		}

		/// <summary>True when the character takes part in the running trial.</summary>
		public bool CheckLastTrialMember(Character chara)
		{
			if (trialStaves_ == null)
			{
				return false;
			}
			for (int i = 0; i < trialStaves_.elementCount; i++)
			{
				if (((JInteger)trialStaves_.elementData[i]).IntValue() == chara.id_)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Staff free to join a trial.</summary>
		public int GetTrialPossibleMembers()
		{
			int count = 0;
			for (int i = 0; i < staves_.elementCount; i++)
			{
				if (!CheckLastTrialMember((Character)staves_.elementData[i]))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>The trial's progress in percent.</summary>
		public int GetTrialRatio()
		{
			if (trialMaxTime_ <= 0)
			{
				return 100;
			}
			return Clamp(trialTime_ * 100 / trialMaxTime_, 0, 100);
		}

		/// <summary>The character who speaks for the trial: the best cook in it, or -1.</summary>
		public int GetTrialTalker()
		{
			int talker = -1;
			int best = -1;
			for (int i = 0; trialStaves_ != null && i < trialStaves_.elementCount; i++)
			{
				int chara = ((JInteger)trialStaves_.elementData[i]).IntValue();
				if (characters_[chara].status_[1] > best)
				{
					best = characters_[chara].status_[1];
					talker = chara;
				}
			}
			return talker;
		}

		/// <summary>
		/// Moves the trial on to its next ingredient and sets the cooks' tasks for it: one task
		/// per trial status, worth the ingredient's element scaled by how the group's cooking
		/// power compares with the recipe's difficulty, a failure (negative) when the power falls
		/// short. False when every ingredient is done.
		/// </summary>
		public bool NextTrialRecipeProgress()
		{
			if (trialRecipe_ == null || trialIngredientProgress_ + 1 >= trialIngredients_.elementCount)
			{
				return false;
			}
			trialIngredientProgress_++;
			int[] index = (int[])trialIngredients_.elementData[trialIngredientProgress_];
			int id = index.Length == 1 ? index[0] : trialRecipe_.contents_[index[0]][index[1]];
			IngredientData ingredient = ingredientData_[id];
			int power = GetCookPower(trialStaves_);
			int difficulty = ClampMin(trialRecipe_.cookDifficulty_, 1);
			trialTask_.RemoveAllElements();
			for (int status = 0; status < trialStatusEffect_.Length; status++)
			{
				int up = ingredient.elements_[status] * Clamp(power * 100 / difficulty, 0, 200) / 100;
				if (power < difficulty && Random(difficulty) >= power)
				{
					up = -1;
				}
				trialTask_.AddElement(new int[] { status, up, 40 + Random(40) });
			}
			trialTime_ = 0;
			trialMaxTime_ = trialTask_.elementCount * 80;
			return true;
		}

		/// <summary>Ends the trial, finished or stopped: the cooks go back to work and every trial value is cleared.</summary>
		public void TrialCookFinish()
		{
			for (int i = 0; i < humans_[0].elementCount; i++)
			{
				Human human = (Human)humans_[0].elementData[i];
				if (human.state_ == 3)
				{
					human.trialRoom_ = null;
					human.ChangeState(0);
				}
			}
			trialRecipe_ = null;
			trialStaves_ = null;
			trialIngredients_.RemoveAllElements();
			trialTask_.RemoveAllElements();
			ArrayInit(trialStatusEffect_, 0);
			ArrayInit(trialStatusAdd_, 0);
			ArrayInit(trialStatusRankUpEffect_, 0);
			ArrayInit(trialRankUpQualityValue_, 0);
			trialMode_ = 0;
			trialIngredientProgress_ = 0;
			trialTime_ = 0;
			trialMaxTime_ = 0;
		}

		/// <summary>Every recipe of the shop, to be checked by UpdateRecipe after ingredients change.</summary>
		public FastVector GetUpdateRecipes()
		{
			FastVector list = new FastVector();
			for (int i = 0; i < recipes_.Length; i++)
			{
				for (int j = 0; j < recipes_[i].elementCount; j++)
				{
					list.AddElement(recipes_[i].elementData[j]);
				}
			}
			return list;
		}

		/// <summary>
		/// Up to num customers of the customer type (-1 for any) who do not know the shop yet,
		/// picked at random: who an advertisement would bring.
		/// </summary>
		public FastVector GetRecruitList(int customerType, int num)
		{
			FastVector candidates = new FastVector();
			for (int i = 0; i < characters_.Length; i++)
			{
				Character chara = characters_[i];
				if (chara != null && chara.Check(Character.FLAG_CUSTOMER) && chara.state_ == Character.STATE_UNFINDED
					&& (customerType == -1 || chara.GetCustomerType() == customerType))
				{
					candidates.AddElement(chara);
				}
			}
			FastVector list = new FastVector();
			while (list.elementCount < num && candidates.elementCount > 0)
			{
				int n = Random(candidates.elementCount);
				list.AddElement(candidates.elementData[n]);
				candidates.RemoveElementAt(n);
			}
			return list;
		}

		/// <summary>
		/// The ids of the cooks who can be hired: known (found) and not on the staff; the list the
		/// hiring window (SubForm.TYPE_EMPLOY) takes in list1_.
		/// </summary>
		public int[] GetEmployList()
		{
			FastVector list = new FastVector();
			for (int i = 0; i < characters_.Length; i++)
			{
				Character chara = characters_[i];
				if (chara != null && chara.Check(Character.FLAG_STAFF) && chara.state_ == Character.STATE_FINDED
					&& staves_.IndexOf(chara) == -1)
				{
					list.AddElement(new JInteger(chara.id_));
				}
			}
			return IntegerFastVectorToIntAry(list);
		}

		/// <summary>
		/// Pays for a plan, in money or in coins (save_.ints[45]) as the plan is priced, starts
		/// its development and runs its start script with name and argi as arguments.
		/// </summary>
		public void StartPlan(PlanData plan, int cost, string name, int[] argi)
		{
			if (plan.GetCostType() == PlanData.COSTTYPE_MONEY)
			{
				SubMoney(cost, 6);
			}
			else
			{
				save_.ints[45] = ClampMin(save_.ints[45] - cost, 0);
			}
			plan.ChangeState(PlanData.STATE_DEVELOP);
			plan.developTime_ = 0;
			plan.executeCount_++;
			save_.ints[9] = 3;
			ExecuteScript(plan.execScript_, true, name, argi, 0);
		}

		/// <summary>
		/// Drops cached recipe pictures that were not drawn since the last check or whose recipe
		/// is gone, so the cache only keeps what is on screen.
		/// </summary>
		public void CheckRecipeImages()
		{
			for (int i = recipeImages_.elementCount - 1; i >= 0; i--)
			{
				RecipeImage image = (RecipeImage)recipeImages_.elementData[i];
				image.check_++;
				if (image.check_ > 1 || image.recipe_ == null || SearchRecipeInstance(image.recipe_.id_) != image.recipe_)
				{
					image.Dispose();
					recipeImages_.RemoveElementAt(i);
				}
			}
		}

		public void RemoveAllRecipeImages()
		{
			for (int i = 0; i < recipeImages_.elementCount; i++)
			{
				((RecipeImage)recipeImages_.elementData[i]).Dispose();
			}
			recipeImages_.RemoveAllElements();
		}
	}
}
