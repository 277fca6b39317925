/*
 * Defines one business plan read from a tab-separated row and tracks its progress through the
 * find, develop and execute states for a save game. Load parses the fixed fields and rewrites the
 * find, execute and finish scripts; NewGame or Deserialize then sets the per-game fields, which
 * Serialize writes back in the same order. Discovery goes through CheckTerm or NewGame into Find,
 * which calls ChangeState. Entering the found state recomputes cost_ from the base cost and the
 * number of found plans that share the same cost-up type, then runs the find script.
 */
namespace data
{
	using System;
	using kairo.unity.util;
	using game;
	using java.lang;
	using main;
	using form;

	public class PlanData : BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;
		public const int STATE_DEVELOP = 2;
		public const int STATE_COMPLETE = 3;
		public const int STATE_EXECUTE = 4;
		public const int STATE_WAITING = 5;
		public const int TYPE_NORMAL = 0;
		public const int TYPE_LEVELUP = 1;
		public const int TYPE_ETC = 2;
		public const int CATEGORY_PERSON = 0;
		public const int CATEGORY_MANAGE = 1;
		public const int CATEGORY_COMMODITY = 2;
		public const int CATEGORY_PUBLICITY = 3;
		public const int CATEGORY_SPECIAL = 4;
		public const int CATEGORY_END = 5;
		public const int FLAG_INIT_FIND = 1;
		public const int FLAG_STEALTH = 2;
		public const int FLAG_OFFER = 4;
		public const int COSTTYPE_MEDAL = 0;
		public const int COSTTYPE_MONEY = 1;
		public static readonly string[] CATEGORYNAMES = new string[]{"人事", "経営", "商品", "広報", "特殊"};

		public string name_;
		public int icon_;
		public int type_;
		public int category_;
		public string explain_;
		/// <summary>
		/// Indexed by cost type: element 1 is the money cost and element 0 the medal cost, so it
		/// must hold at least two entries for GetCostType.
		/// </summary>
		private int[] baseCost_;
		public int costUpType_;
		public int firstDevelopTimeMax_;
		public int finishTime_;
		public int timing_;
		public int reAppearInterval_;
		public int reAppearCountMax_;
		public int[][] termsScript_;
		public int[][] findScript_;
		public int[][] execScript_;
		public int[][] finishScript_;
		public string findTalkText_;
		public string execTalkText_;
		public string finishTalkText_;

		public int cost_;
		public int developTimeMax_;
		public int developTime_;
		public int reAppearTime_;
		public int reAppearCount_;
		public int executeCount_;
		public bool new_;
		public int state_;

		public PlanData()
		{
		}

		public PlanData(int no, string src)
		{
			Load(no, src);
		}

		public void Load(int no, string src)
		{
			id_ = no;

			int n = 0;
			string[] b = kairo.unity.util.StringUtil.Split(src, "\t");

			name_								= b[n++];
			icon_								= JInteger.ParseInt(b[n++]);
			type_								= JInteger.ParseInt(b[n++]);
			category_							= JInteger.ParseInt(b[n++]);
			explain_							= b[n++];
			baseCost_							= AppData.GetIntArray(b[n++]);
			costUpType_							= JInteger.ParseInt(b[n++]);
			// The column is multiplied by 86400 (24*60*60), so 2 becomes 172800.
			firstDevelopTimeMax_				= (JInteger.ParseInt(b[n++]) * 24 * 60 * 60);	//;試作時間は24時間表記で書かれているため
			finishTime_							= JInteger.ParseInt(b[n++]);
			timing_								= JInteger.ParseInt(b[n++]);	//;発見タイミング
			reAppearInterval_					= JInteger.ParseInt(b[n++]);
			reAppearCountMax_					= JInteger.ParseInt(b[n++]);


			termsScript_						= EventData.ReadScript(b[n++]);
			findScript_							= EventData.ReadScript(b[n++]);
			execScript_							= EventData.ReadScript(b[n++]);
			finishScript_						= EventData.ReadScript(b[n++]);
			// Reads three pairs of columns: a state, then lines split on '|'. Both columns are
			// consumed even when the pair is skipped. A state of -1 becomes 3, and the text is
			// state, -1, then each line, all joined by tabs, so -1 with a|b gives 3, -1, a, b. An
			// empty split leaves that text null.
			string[] talkTexts = new string[3];
			for (int i = 0; i < talkTexts.Length; i++) {
				int state = JInteger.ParseInt(b[n++]);
				string[] ss = kairo.unity.util.StringUtil.Split(b[n++], "|");
				if (ss.Length == 0) {
					continue;
				}
				if (state == -1) {
					state = 3;
				}
				talkTexts[i] = java.lang.JString.ValueOf(state) + "\t-1";
				for (int j = 0; j < ss.Length; j++) {
					talkTexts[i] += "\t" + ss[j];
				}
			}
			findTalkText_								= talkTexts[0];
			execTalkText_								= talkTexts[1];
			finishTalkText_								= talkTexts[2];
			// Each script gains a leading {30} entry only when its talk text is non-empty and no
			// entry already starts with 30.
			findScript_									= CheckSpecialTalk(findScript_, findTalkText_);
			execScript_									= CheckSpecialTalk(execScript_, execTalkText_);
			finishScript_								= CheckSpecialTalk(finishScript_, finishTalkText_);
			flag_										= JInteger.ParseInt(b[n++]);

			developTime_ = 0;

			if (!MyFormBase.Jp()) {
				if (name_.Equals("Fruit Gelatin")) {
					icon_ = 24;	//フルーツジェリー
				}
			}

			// Appends {32, id_} as the last finish-script entry; Load rebuilds finishScript_ from
			// the row each time, so it is added once per load.
			int n2 = finishScript_.Length + 1;
			int[][] newFinishScript = new int[n2][];
			JSystem.Arraycopy(finishScript_, 0, newFinishScript, 0, finishScript_.Length);
			newFinishScript[n2 - 1] = new int[]{32, id_};
			finishScript_ = newFinishScript;
		}

		/**
		 * 特殊会話のスクリプトが無い場合は追加
		 * 戻り値：スクリプト
		 */
		public static int[][] CheckSpecialTalk(int[][] script, string text)
		{
			if (text == null || StringEx.Length(text) == 0) {
				return script;
			}
			// Every entry must hold at least one element, since its first element is read.
			for (int i = 0; i < script.Length; i++) {
				if (script[i][0] == 30) {
					return script;
				}
			}
			int[][] newS = new int[script.Length + 1][];
			newS[0] = new int[]{30};
			JSystem.Arraycopy(script, 0, newS, 1, script.Length);
			return newS;
		}

		public void NewGame()
		{
			state_ = STATE_UNFINDED;
			new_ = false;
			developTimeMax_ = firstDevelopTimeMax_;
			developTime_ = 0;
			reAppearTime_ = 0;
			reAppearCount_ = 0;
			executeCount_ = 0;
			// Takes the base cost without any increase; for plans flagged FLAG_INIT_FIND, Find
			// below recomputes it through ChangeState without a popup.
			cost_ = baseCost_[GetCostType()];
			if (Check(FLAG_INIT_FIND)) {
				Find(false);
			}
		}

		/// <summary>
		/// Reads exactly the fields Serialize writes, in the same order, with state_ as a single
		/// byte; the fixed fields come from Load, not the stream.
		/// </summary>
		public void Deserialize(java.io.InputStream stream)
		{
			cost_					= StreamUtil.ReadInt(stream);
			state_				= StreamUtil.ReadByte(stream);
			new_					= StreamUtil.ReadBoolean(stream);
			developTimeMax_		= StreamUtil.ReadInt(stream);
			developTime_			= StreamUtil.ReadInt(stream);
			reAppearTime_			= StreamUtil.ReadInt(stream);
			reAppearCount_		= StreamUtil.ReadInt(stream);
			executeCount_			= StreamUtil.ReadInt(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteInt(os, cost_);
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, developTimeMax_);
			StreamUtil.WriteInt(os, developTime_);
			StreamUtil.WriteInt(os, reAppearTime_);
			StreamUtil.WriteInt(os, reAppearCount_);
			StreamUtil.WriteInt(os, executeCount_);
		}

		public void ChangeState(int state)
		{
			// new_ is set only on a move from unfound to found while reAppearCount_ is still zero.
			if (state_ == STATE_UNFINDED && state == STATE_FINDED && reAppearCount_ == 0) {
				new_ = true;
			}
			if (state == STATE_FINDED) {
				AppData data = AppData.GetInstance();

				int costType = GetCostType();
				cost_ = baseCost_[costType];
				// cnt counts plans already out of the unfound state that have the same cost-up
				// type. This plan counts only if it was not unfound before this change, and a type
				// of -1 leaves cnt at 0.
				int cnt = 0;

				if (costUpType_ != -1) {
					for (int i = 0; i < data.planData_.Length; i++) {
						PlanData plan = data.planData_[i];
						if (plan.state_ != PlanData.STATE_UNFINDED && plan.costUpType_ == costUpType_) {
							cnt += 1;
						}
					}
				}
				if (costUpType_ == 0) {		//社員育成
					if (costType == COSTTYPE_MONEY) {
						cost_ += 12000 * cnt;
						cost_ += (cnt / 4) * 6000;
					} else {
						cost_ += 5 * cnt;
						cost_ += (cnt / 4) * 5;
					}
				} else if (costUpType_ == 1) {	//設備拡張
					// Example with base 20000 and cnt 5: 20000 + 35000 + (5/4)*4000 = 59000, then
					// rounded down to a multiple of 100.
					cost_ += 7000 * cnt;
					cost_ += (cnt / 4) * 4000;
					cost_ = (cost_ / 100) * 100;
				} else if (costUpType_ == 2) {	//広告宣伝
					cost_ += 30 * cnt;
					cost_ += (cnt / 4) * 5;
				} else if (costUpType_ == 3) {	//コンサルタント
					cost_ += 20 * cnt;
					cost_ += (cnt / 4) * 5;
				} else if (costUpType_ == 4) {	//改良
					cost_ += 7 * cnt;
					cost_ += (cnt / 4) * 5;
					// Example with base 10 and cnt 20: 10 + 140 + 25 = 175, halved above 80 to
					// 127, kept at most 999, then rounded down to 125 by the medal rounding below.
					if (cost_ > 80) {
						cost_ = 80 + ((cost_ - 80) / 2);
					}
					cost_ = AppData.ClampMax(cost_, 999);
				}

				if (costType == COSTTYPE_MONEY) {
					cost_ = (cost_ / 100) * 100;
				} else {
					cost_ = (cost_ / 5) * 5;
				}
			}
			state_ = state;
		}

		public int GetCost()
		{
			return cost_;
		}

		public override int GetTiming()
		{
			return timing_;
		}

		public override bool CheckTerm()
		{
			//お知らせがある状態なら終了
			if (timing_ == 1 && apdat_.popupMessages_.elementCount > 0) {
				return false;
			}
			// Unless apdat_.Check(64) holds, only plans with FLAG_STEALTH go on to the term
			// script.
			if (!apdat_.Check(64) && !Check(FLAG_STEALTH)) {
				return false;
			}
			// A passing term script finds the plan at once, with a popup.
			bool result = apdat_.CheckTermScript(termsScript_);
			if (result) {
				Find();
			}
			return result;
		}

		public override bool CheckNotFind()
		{
			return state_ == STATE_UNFINDED;
		}

		public void Find()
		{
			Find(true);
		}

		public void Find(bool popup)
		{
			ChangeState(STATE_FINDED);
			// The ints[9] write, the find script and the popup run only when apdat_.Check(64)
			// holds; the state change above happens in every case.
			if (apdat_.Check(64)) {
				apdat_.save_.ints[9] = 3;
				apdat_.ExecuteScript(findScript_, true, name_, null, 0);
				if (popup) {
					apdat_.AddPopupMessage(2, MyFormBase.LT("", name_));
				}
			}
		}

		public int GetCostType()
		{
			// A non-zero money entry wins; otherwise the medal cost is used, even when both
			// entries are zero.
			if (baseCost_[COSTTYPE_MONEY] != 0) {
				return COSTTYPE_MONEY;
			} else {
				return COSTTYPE_MEDAL;
			}
		}
	}
}
