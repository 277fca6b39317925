using java.lang;
using kairo.unity.form;
using kairo.unity.util;
using data;
using game;
using form;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// The event script runner
		// --------------------------------------
		//
		// A script is the int[][] EventData.ReadScript makes: one line per command, the command
		// code first and its arguments after it. ExecuteScript carries the lines out in order:
		//
		//   0  {0, money[, report]}         money in (or out, when negative), counted in the
		//                                   report row (AddMoney/SubMoney; 6 when left out)
		//   1  {1, talk}                    talk window of talks_[talk] (SubForm.MakeTalkForm)
		//   2  {2, talk}                    event pictures, talks_[talk] as "picture&text\t..."
		//                                   (SubForm.MakeEvent)
		//   3  {3, news}                    news window of newsTexts_[news] (SubForm.MakeNews)
		//   4  {4, frames}                  the lines after it run that many frames later
		//   5  {5, hour}                    the lines after it run when the clock reaches the hour
		//   6  {6, not, kind, ...}          the next line runs only when the condition holds
		//                                   (CheckTermScript on the line without its code)
		//   7  {7, bits}                    flag bits on in the game's flag word (On)
		//   8  {8, event}                   runs another event (ExecEvent)
		//   9  {9, item, count}             items into stock
		//  10  {10, model}                  a facility can be built (window "新しい施設")
		//  11  {11, model, count}           units of a facility owned (window "施設の取得")
		//  12  {12, ingredient}             an ingredient can be used (window "新しい食材")
		//  13  {13, cookType}               a kind of dish can be made (window "新しい料理")
		//  14  {14, recipe}                 a regular recipe joins the menu (RegularRecipeData.Find)
		//  15  {15, character}              a cook can be hired: the hiring window opens over
		//                                   every cook who can (GetEmployList), the new first
		//  16  {16, plan}                   a plan is found (PlanData.Find)
		//  17  {17, character}              a customer starts coming (window "新しい客層")
		//  18  {18, customerType, count}    an advertisement: up to count customers of the type
		//                                   (-1 any) get to know the shop (GetRecruitList)
		//  19  {19, character}              a cook joins the staff
		//  20  {20, item}                   an item can be bought
		//  21  {21, contest}                a contest can be entered
		//  22  {22, code}                   runs {code, argi...}: the line made of the code and the
		//                                   numbers the caller passed (ExecEvent's argi)
		//  23  {23, index, value}           value added to save_.ints[index], for the numbers of
		//                                   the game that only scripts raise (the most staff
		//                                   ints[52], the stock a delivery adds ints[32], ...)
		//  24  {24, index, value}           save_.ints[index] set to value
		//  25  {25, coins}                  sushi coins (save_.ints[45])
		//  26  {26}                         the cook back from training (the first of the staff
		//                                   in Character.STATE_TRAINING, whom a type 1 plan's
		//                                   finish names): at work again, and the level-up window
		//                                   (TYPE_LEVELUP_COOKEXEC) opens over them
		//  30  {30}                         the talk of the plan whose script this is
		//                                   (PlanData.CheckSpecialTalk puts it first)
		//  32  {32, plan}                   the plan is complete (PlanData puts it last in its
		//                                   finish script)
		//  35  {35, money, report, ...}     several sums of money, each with its report row
		//
		// A window stops the script: the lines after it run once the window closes (SubForm's
		// delayEvent_), and a wait stops it likewise; for a script no table holds (GetDelayId
		// -1) they go on at once, the windows shown one after the other. direct false means the
		// caller tells what happened itself: the lines change the game and open no window or
		// popup of their own.

		public const int SCRIPT_MONEY = 0;
		public const int SCRIPT_TALK = 1;
		public const int SCRIPT_EVENT = 2;
		public const int SCRIPT_NEWS = 3;
		public const int SCRIPT_WAIT = 4;
		public const int SCRIPT_WAIT_HOUR = 5;
		public const int SCRIPT_IF = 6;
		public const int SCRIPT_FLAG = 7;
		public const int SCRIPT_EXEC_EVENT = 8;
		public const int SCRIPT_ITEM = 9;
		public const int SCRIPT_FIND_BUILD = 10;
		public const int SCRIPT_GET_BUILD = 11;
		public const int SCRIPT_FIND_INGREDIENT = 12;
		public const int SCRIPT_FIND_COOKTYPE = 13;
		public const int SCRIPT_FIND_RECIPE = 14;
		public const int SCRIPT_FIND_STAFF = 15;
		public const int SCRIPT_FIND_PLAN = 16;
		public const int SCRIPT_FIND_CUSTOMER = 17;
		public const int SCRIPT_RECRUIT = 18;
		public const int SCRIPT_EMPLOY = 19;
		public const int SCRIPT_FIND_ITEM = 20;
		public const int SCRIPT_FIND_CONTEST = 21;
		public const int SCRIPT_ARGI = 22;
		public const int SCRIPT_ADD_INT = 23;
		public const int SCRIPT_SET_INT = 24;
		public const int SCRIPT_COIN = 25;
		public const int SCRIPT_LEVELUP = 26;
		public const int SCRIPT_PLAN_TALK = 30;
		public const int SCRIPT_PLAN_COMPLETE = 32;
		public const int SCRIPT_MONEYS = 35;

		/// <summary>The report row of money with none named: the same as AddMoney(int).</summary>
		private const int SCRIPT_REPORT_DEFAULT = 6;

		/// <summary>True once the event has run.</summary>
		public bool CheckAlreadyEvent(int eventId)
		{
			return eventNum_[eventId] > 0;
		}

		public void ExecEvent(int eventId)
		{
			ExecEvent(eventId, null, null);
		}

		public void ExecEvent(int eventId, string args)
		{
			ExecEvent(eventId, args, null);
		}

		/// <summary>
		/// Counts the event as run (eventNum_) and runs its script with args (tab-separated, for
		/// the &lt;0&gt;, &lt;1&gt;... of its texts) and argi (for its {22, code} lines).
		/// </summary>
		public void ExecEvent(int eventId, string args, int[] argi)
		{
			EventData ev = eventId < eventData_.Length ? eventData_[eventId] : null;
			if (ev == null)
			{
				AddErrorLog("no event " + eventId);
				return;
			}
			eventNum_[eventId]++;
			ExecuteScript(ev.execsScript_, true, args, argi, 0);
		}

		/// <summary>One line, as a script of its own.</summary>
		public void ExecuteScript(int[] command)
		{
			ExecuteScript(command, true, null, null);
		}

		public void ExecuteScript(int[] command, bool direct, string args, int[] argi)
		{
			ExecuteScript(new int[][] { command }, direct, args, argi, 0);
		}

		public void ExecuteScript(int[][] script, bool direct)
		{
			ExecuteScript(script, direct, null, null, 0);
		}

		/// <summary>The form the last run's windows opened above, and the one of them on top.</summary>
		private FormBase scriptParent_, scriptWindow_;

		/// <summary>Runs the script from the line line on (see the list above).</summary>
		public void ExecuteScript(int[][] script, bool direct, string args, int[] argi, int line)
		{
			FormBase parent = null;
			for (int i = line; script != null && i < script.Length; i++)
			{
				int[] s = script[i];
				if (s == null || s.Length == 0)
				{
					continue;
				}
				if (s[0] == SCRIPT_IF)
				{
					int[] terms = new int[s.Length - 1];
					JSystem.Arraycopy(s, 1, terms, 0, terms.Length);
					if (!CheckTermScript(terms))
					{
						i++;
					}
					continue;
				}
				if (s[0] == SCRIPT_WAIT || s[0] == SCRIPT_WAIT_HOUR)
				{
					if (i + 1 >= script.Length)
					{
						return;
					}
					int delayId = GetDelayId(script);
					if (delayId != -1)
					{
						delayEvents_.AddElement(new DelayEvent(delayId, i + 1,
							s[0] == SCRIPT_WAIT ? s[1] : 1, s[0] == SCRIPT_WAIT ? -1 : s[1],
							save_.ints[9], args, argi));
						return;
					}
					continue;
				}
				SubForm form = ExecuteLine(script, s, direct, args, argi);
				if (form == null)
				{
					continue;
				}
				if (parent == null)
				{
					parent = FormManager.GetInstance().GetCurrentForm();
					// A run while the last run's first window is still on top opens its windows
					// under it, above the same form: windows show in the order their runs came.
					if (parent == scriptWindow_ && scriptParent_ != null)
					{
						parent = scriptParent_;
					}
				}
				// Windows of one run open one after the other above the form that was on top.
				FormManager.GetInstance().Push(parent, form);
				scriptParent_ = parent;
				scriptWindow_ = FormManager.GetInstance().GetTopForm();
				if (i + 1 < script.Length)
				{
					int delayId = GetDelayId(script);
					if (delayId != -1)
					{
						form.delayEvent_ = new DelayEvent(delayId, i + 1, 0, -1, save_.ints[9], args, argi);
						return;
					}
				}
			}
		}

		/// <summary>Carries out one line; the window it opens, not yet shown, or null.</summary>
		private SubForm ExecuteLine(int[][] script, int[] s, bool direct, string args, int[] argi)
		{
			switch (s[0])
			{
			case SCRIPT_MONEY:
				ScriptMoney(s[1], s.Length > 2 ? s[2] : SCRIPT_REPORT_DEFAULT);
				return null;
			case SCRIPT_MONEYS:
				for (int j = 1; j + 1 < s.Length; j += 2)
				{
					ScriptMoney(s[j], s[j + 1]);
				}
				return null;
			case SCRIPT_TALK:
				return SubForm.MakeTalkForm(s[1], args);
			case SCRIPT_EVENT:
				return SubForm.MakeEvent(talks_[s[1]], args);
			case SCRIPT_NEWS:
				return SubForm.MakeNews(s[1], args);
			case SCRIPT_FLAG:
				On(s[1]);
				return null;
			case SCRIPT_EXEC_EVENT:
				ExecEvent(s[1], args, argi);
				return null;
			case SCRIPT_ITEM:
			{
				ItemData item = itemData_[s[1]];
				item.stock_ += s[2];
				FindItem(item);
				return null;
			}
			case SCRIPT_FIND_BUILD:
			{
				ChipModel model = chipModels_[s[1]];
				if (model.state_ == ChipModel.STATE_UNFINDED)
				{
					model.state_ = ChipModel.STATE_FINDED;
					model.new_ = true;
				}
				return direct ? new SubForm(SubForm.TYPE_NEW_BUILD) { chipModel_ = model } : null;
			}
			case SCRIPT_GET_BUILD:
			{
				ChipModel model = chipModels_[s[1]];
				model.haveNum_ += s.Length > 2 ? s[2] : 1;
				if (model.state_ == ChipModel.STATE_UNFINDED)
				{
					model.state_ = ChipModel.STATE_FINDED;
					model.new_ = true;
				}
				return direct ? new SubForm(SubForm.TYPE_NEW_BUILD) { chipModel_ = model, arg1_ = 1 } : null;
			}
			case SCRIPT_FIND_INGREDIENT:
			{
				IngredientData ingredient = ingredientData_[s[1]];
				ingredient.state_ = IngredientData.STATE_FINDED;
				return direct ? new SubForm(SubForm.TYPE_NEW_INGREDIENT) { ingredient_ = ingredient } : null;
			}
			case SCRIPT_FIND_COOKTYPE:
			{
				CookTypeData cookType = cookTypeData_[s[1]];
				cookType.state_ = CookTypeData.STATE_FINDED;
				return direct ? new SubForm(SubForm.TYPE_NEW_COOKTYPE) { cookType_ = cookType } : null;
			}
			case SCRIPT_FIND_RECIPE:
				regularRecipeData_[s[1]].Find(direct);
				return null;
			case SCRIPT_FIND_STAFF:
			{
				characters_[s[1]].ChangeState(Character.STATE_FINDED);
				int[] candidates = GetEmployList();
				return direct && candidates.Length > 0 ? new SubForm(SubForm.TYPE_EMPLOY) { list1_ = candidates } : null;
			}
			case SCRIPT_FIND_PLAN:
				planData_[s[1]].Find(direct);
				return null;
			case SCRIPT_FIND_CUSTOMER:
			{
				Character chara = characters_[s[1]];
				chara.ChangeState(Character.STATE_FINDED);
				return direct ? new SubForm(SubForm.TYPE_NEW_CUSTOMER) { chara_ = chara } : null;
			}
			case SCRIPT_RECRUIT:
			{
				FastVector list = GetRecruitList(s[1], s[2]);
				for (int j = 0; j < list.elementCount; j++)
				{
					((Character)list.elementData[j]).ChangeState(Character.STATE_FINDED);
				}
				return null;
			}
			case SCRIPT_EMPLOY:
			{
				Character chara = characters_[s[1]];
				if (staves_.IndexOf(chara) == -1)
				{
					staves_.AddElement(chara);
					sysSave_.bins[1][chara.id_] = 1;
				}
				return null;
			}
			case SCRIPT_FIND_ITEM:
				FindItem(itemData_[s[1]]);
				return null;
			case SCRIPT_FIND_CONTEST:
				contestData_[s[1]].ChangeState(ContestData.STATE_FINDED);
				return null;
			case SCRIPT_ARGI:
			{
				if (argi == null)
				{
					return null;
				}
				int[] command = new int[argi.Length + 1];
				command[0] = s[1];
				JSystem.Arraycopy(argi, 0, command, 1, argi.Length);
				return ExecuteLine(script, command, direct, args, argi);
			}
			case SCRIPT_ADD_INT:
				save_.ints[s[1]] += s[2];
				return null;
			case SCRIPT_SET_INT:
				save_.ints[s[1]] = s[2];
				return null;
			case SCRIPT_COIN:
				save_.ints[45] += s[1];
				return null;
			case SCRIPT_LEVELUP:
				for (int j = 0; j < staves_.elementCount; j++)
				{
					Character chara = (Character)staves_.elementData[j];
					if (chara.state_ == Character.STATE_TRAINING)
					{
						chara.ChangeState(Character.STATE_FINDED);
						return direct ? new SubForm(SubForm.TYPE_LEVELUP_COOKEXEC) { chara_ = chara } : null;
					}
				}
				return null;
			case SCRIPT_PLAN_TALK:
			{
				string text = GetPlanTalk(script);
				return text == null ? null : SubForm.MakeTalkForm(text, args);
			}
			case SCRIPT_PLAN_COMPLETE:
				planData_[s[1]].ChangeState(PlanData.STATE_COMPLETE);
				return null;
			default:
				AddErrorLog("unknown script command " + s[0]);
				return null;
			}
		}

		private void ScriptMoney(int money, int report)
		{
			if (money < 0)
			{
				SubMoney(-money, report);
			}
			else
			{
				AddMoney(money, report);
			}
		}

		private static void FindItem(ItemData item)
		{
			if (item.state_ == ItemData.STATE_UNFINDED)
			{
				item.state_ = ItemData.STATE_FINDED;
				item.new_ = true;
			}
		}

		/// <summary>The talk text of the plan whose find, exec or finish script this is, or null.</summary>
		private string GetPlanTalk(int[][] script)
		{
			for (int i = 0; i < planData_.Length; i++)
			{
				PlanData plan = planData_[i];
				if (script == plan.findScript_)
				{
					return plan.findTalkText_;
				}
				if (script == plan.execScript_)
				{
					return plan.execTalkText_;
				}
				if (script == plan.finishScript_)
				{
					return plan.finishTalkText_;
				}
			}
			return null;
		}
	}
}
