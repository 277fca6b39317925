/*
 * Game-side helpers: script condition tests, script ids, pop-up effects, money drawing, sound
 * queuing, save serialization and small geometry and date maths. CheckTermScript turns one
 * condition record into a bool by reading save and character data, and GetDelayId and
 * GetDelayScript convert a script reference to a number and back. Effects are int arrays in
 * effect_: the Add methods append them, UpdateEffect ages and expires them, and DrawEffect draws
 * them each frame. PlaySe only queues a request, and PlaySeFinal later plays the queued sounds.
 * Several methods return shared member buffers that the next call overwrites.
 */
namespace main
{
	using System;
	using java.io;
	using java.lang;
	using kairo.common.cfg;
	using kairo.unity.ui;
	using KairoUnity = kairo.unity.ui;
	using kairo.unity.form;
	using kairo.unity.graph;
	using kairo.unity.io;
	using kairo.unity.media;
	using kairo.unity.util;
	using game;
	using data;
	using form;

	public partial class AppData
	{
		/// <summary>
		/// terms[0] set to 1 negates the result, terms[1] selects the value to test, and any
		/// further elements are operands. Kinds that set flag are yes/no tests; kinds that set num
		/// feed the range check below. Kind 0 is false before negation, so {1, 0} always passes.
		/// Cases that take an index read terms[2] and advance argIndex, so range operands start
		/// after it.
		/// </summary>
		public virtual bool CheckTermScript(int[] terms)
		{
			long num = 0L;
			int kind = terms[1];
			int argIndex = 2;
			bool flag = true;
			switch (kind)
			{
			case 0:
				flag = false;
				break;
			case 1:
				num = save_.lngs[0];
				break;
			case 2:
				flag = this.CheckAlreadyEvent(terms[argIndex++]);
				break;
			case 3:
				num = (long)save_.ints[1] + 1L;
				break;
			case 4:
				num = (long)save_.ints[2] + 1L;
				break;
			case 5:
				num = (long)save_.ints[3] + 1L;
				break;
			case 6:
				// Kinds 6 and 7 split GetTime by 3600 and 60. For example, 7384 gives 2 + 1 = 3
				// for kind 6, and 7384 % 3600 / 60 = 3 for kind 7.
				num = this.GetTime() / 3600L + 1L;
				break;
			case 7:
				num = this.GetTime() % 3600L / 60L;
				break;
			case 8:
				flag = (this.characters_[terms[argIndex++]].state_ == 1);
				break;
			case 9:
				num = this.characters_[terms[argIndex++]].fan_;
				break;
			case 10:
				num = (long)save_.ints[34];
				break;
			case 11:
			{
				ChipModel chipModel = this.chipModels_[terms[argIndex++]];
				// With operands left after the id, this case yields a count: haveNum_ plus the
				// model table's element count when Check(32) holds, else 1 if state_ is 1, else 0.
				// Without operands it is a plain state test.
				if (argIndex < terms.Length)
				{
					if (chipModel.Check(32))
					{
						num = (long)(chipModel.haveNum_ + this.map_.modelTable_[chipModel.id_].elementCount);
					}
					else if (chipModel.state_ == 1)
					{
						num = 1L;
					}
				}
				else
				{
					flag = (chipModel.state_ == 1);
				}
				break;
			}
			case 12:
				num = (long)(AppData.RANKING_RANK_PARAM[AppData.apdat_.greatestRank_][0] / 2);
				break;
			case 13:
				num = (long)AppData.RANKING_RANK_PARAM[AppData.apdat_.greatestRank_][0];
				break;
			case 14:
				flag = (this.planData_[terms[argIndex++]].state_ == 3);
				break;
			case 15:
				num = this.GetShopPopularity();
				break;
			case 16:
			{
				// Sums fan_ only over characters that are present, have state_ 1 and pass
				// Check(8); null slots are skipped.
				num = 0L;
				int index = 0;
				while (index < this.characters_.Length)
				{
					Character character = this.characters_[index];
					if (character != null && character.state_ == 1 && character.Check(8))
					{
						num += (long)character.fan_;
					}
					index++;
				}
				break;
			}
			case 17:
				num = this.planData_[terms[argIndex++]].executeCount_;
				break;
			case 18:
			{
				// Starts at 1, so an empty staff list or all-lower levels yield 1; otherwise the
				// highest level_.
				num = 1L;
				for (int i = 0; i < this.staves_.elementCount; i++)
				{
					Character staff = (Character)this.staves_.elementData[i];
					if (staff.level_ > num)
					{
						num = staff.level_;
					}
				}
				break;
			}
			case 19:
				flag = (this.contestData_[terms[argIndex++]].state_ == 2);
				break;
			case 20:
				num = this.GetMostLaneLength() / 100L;
				break;
			case 21:
				num = (long)(this.recipes_[0].elementCount + this.recipes_[1].elementCount);
				break;
			case 22:
			{
				num = 0L;
				for (int j = 0; j < this.planData_.Length; j++)
				{
					if (this.planData_[j] != null)
					{
						num += (long)this.planData_[j].executeCount_;
					}
				}
				break;
			}
			}
			// The range is inclusive, and the upper bound is optional. Example: {0, 3, 5, 10}
			// passes when 5 <= ints[1]+1 <= 10; {0, 3, 5} needs only num >= 5. The check runs
			// whenever flag is still true and operands remain, including after a yes/no kind.
			if (flag && argIndex < terms.Length)
			{
				flag = (terms[argIndex] <= num && (terms.Length <= argIndex + 1 || num <= terms[argIndex + 1]));
			}
			if (terms[0] == 1)
			{
				flag = !flag;
			}
			bool result;
			if (!flag)
			{
				result = false;
				return result;
			}
			result = true;
			return result;
		}

		/// <summary>
		/// Encodes which owner holds this script as base + index: events 0, characters
		/// 1000/2000/3000, items 4000/5000/6000, contests 7000/8000, plans 9000/10000/11000.
		/// Matching is by reference, not by content, and the first match in this scan order wins.
		/// It returns -1 when nothing matches. GetDelayScript inverts the encoding, so it
		/// round-trips only while indexes stay below 1000.
		/// </summary>
		public virtual int GetDelayId(int[][] script)
		{
			for (int i = 0; i < this.eventData_.Length; i++)
			{
				if (this.eventData_[i] != null && script == this.eventData_[i].execsScript_)
				{
					return 0 + i;
				}
			}
			for (int j = 0; j < this.characters_.Length; j++)
			{
				if (this.characters_[j] != null && script == this.characters_[j].execsScript_)
				{
					return 1000 + j;
				}
				if (this.characters_[j] != null && script == this.characters_[j].employScript_)
				{
					return 2000 + j;
				}
				if (this.characters_[j] != null && script == this.characters_[j].layoffScript_)
				{
					return 3000 + j;
				}
			}
			for (int k = 0; k < this.itemData_.Length; k++)
			{
				if (this.itemData_[k] != null && script == this.itemData_[k].execsScript_)
				{
					return 4000 + k;
				}
				if (this.itemData_[k] != null && script == this.itemData_[k].findsScript_)
				{
					return 5000 + k;
				}
				if (this.itemData_[k] != null && script == this.itemData_[k].purchaseScript_)
				{
					return 6000 + k;
				}
			}
			for (int l = 0; l < this.contestData_.Length; l++)
			{
				if (this.contestData_[l] != null && script == this.contestData_[l].findsScript_)
				{
					return 7000 + l;
				}
				if (this.contestData_[l] != null && script == this.contestData_[l].champScript_)
				{
					return 8000 + l;
				}
			}
			for (int m = 0; m < this.planData_.Length; m++)
			{
				if (this.planData_[m] != null && script == this.planData_[m].findScript_)
				{
					return 9000 + m;
				}
				if (this.planData_[m] != null && script == this.planData_[m].execScript_)
				{
					return 10000 + m;
				}
				if (this.planData_[m] != null && script == this.planData_[m].finishScript_)
				{
					return 11000 + m;
				}
			}
			if (Config.PRINT)
			{
				Log.Info("getDelayId:-1", null);
			}
			return -1;
		}

		public virtual int[][] GetDelayScript(int delayId)
		{
			// Splits the id into slot and base. For example, 2005 gives index 5 and base 2000,
			// which yields characters_[5].employScript_. An unknown base returns null.
			int index = delayId % 1000;
			int idBase = delayId / 1000 * 1000;
			int[][] result;
			if (idBase == 0)
			{
				result = this.eventData_[index].execsScript_;
			}
			else if (idBase == 1000)
			{
				result = this.characters_[index].execsScript_;
			}
			else if (idBase == 2000)
			{
				result = this.characters_[index].employScript_;
			}
			else if (idBase == 3000)
			{
				result = this.characters_[index].layoffScript_;
			}
			else if (idBase == 4000)
			{
				result = this.itemData_[index].execsScript_;
			}
			else if (idBase == 5000)
			{
				result = this.itemData_[index].findsScript_;
			}
			else if (idBase == 6000)
			{
				result = this.itemData_[index].purchaseScript_;
			}
			else if (idBase == 7000)
			{
				result = this.contestData_[index].findsScript_;
			}
			else if (idBase == 8000)
			{
				result = this.contestData_[index].champScript_;
			}
			else if (idBase == 9000)
			{
				result = this.planData_[index].findScript_;
			}
			else if (idBase == 10000)
			{
				result = this.planData_[index].execScript_;
			}
			else if (idBase == 11000)
			{
				result = this.planData_[index].finishScript_;
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Pushes the form on top of whatever form FormManager reports as current and returns its
		/// result.
		/// </summary>
		public virtual bool Push(FormBase form)
		{
			FormManager instance = FormManager.GetInstance();
			return instance.Push(instance.GetCurrentForm(), form);
		}

		/// <summary>
		/// Every effect record shares a layout: [type, xi, yi, x, y, age, ...]. Age at index 5
		/// starts at 0 and is advanced by UpdateEffect. Type 0 carries the amount at index 6.
		/// </summary>
		public virtual void AddEffectSurplus(int xi, int yi, int x, int y, int value)
		{
			this.effect_.AddElement(new int[]
			{
				0,
				xi,
				yi,
				x,
				y,
				0,
				value
			});
		}

		/// <summary>
		/// Type 1 carries a status at index 6 and a signed change at index 7; DrawEffect skips the
		/// record while the change is 0.
		/// </summary>
		public virtual void AddEffectTrialPoint(int xi, int yi, int x, int y, int status, int up)
		{
			this.effect_.AddElement(new int[]
			{
				1,
				xi,
				yi,
				x,
				y,
				0,
				status,
				up
			});
		}

		/// <summary>
		/// Types 2 and 4 store only the human id at index 6. DrawEffect looks the human up again
		/// every frame, so the effect follows the human and draws nothing once the human is gone or
		/// hidden.
		/// </summary>
		public virtual void AddEffectFanUp(Human human)
		{
			this.effect_.AddElement(new int[]
			{
				2,
				0,
				0,
				0,
				0,
				0,
				human.id_
			});
		}

		public virtual void AddEffectAppetiteUp(Human human)
		{
			this.effect_.AddElement(new int[]
			{
				4,
				0,
				0,
				0,
				0,
				0,
				human.id_
			});
		}

		public virtual void AddEffectData(int xi, int yi, int x, int y, int value)
		{
			this.effect_.AddElement(new int[]
			{
				3,
				xi,
				yi,
				x,
				y,
				0,
				value
			});
		}

		/// <summary>
		/// The shorter overloads default to anchor 17, digit sheet 39 and a currency mark.
		/// </summary>
		public virtual void DrawMoney(Graphics g, int x, int y, int value)
		{
			this.DrawMoney(g, x, y, value, 17, 39);
		}

		public virtual void DrawMoney(Graphics g, int x, int y, int value, int anchor)
		{
			this.DrawMoney(g, x, y, value, anchor, 39);
		}

		public virtual void DrawMoney(Graphics g, int x, int y, int value, int anchor, int seb)
		{
			this.DrawMoney(g, x, y, value, anchor, seb, true);
		}

		public virtual void DrawMoney(Graphics g, int x, int y, int value, int anchor, int seb, bool yenMark)
		{
			// When sysSave_.ints[17] is 1, the value is divided by 100 before anything is drawn,
			// and a different mark frame is used below.
			if (this.sysSave_.ints[17] == 1)
			{
				value /= 100;
			}
			int i = -1;
			// Only for positive values on sheet 39: i becomes the largest j (0..6) where the value
			// is divisible by 10^(j+2), or -1. Example: 1500000 is divisible up to 10^5, so i = 3.
			if (value > 0 && seb == 39)
			{
				int divisor = 100;
				for (int j = 0; j < 7; j++)
				{
					if (value % divisor == 0)
					{
						i = j;
					}
					else
					{
						break;
					}
					divisor *= 10;
				}
			}
			int cutLength = 0;
			if (i != -1)
			{
				// Counts the characters to drop from the end: i+2 zero digits plus the commas
				// among them. For 1500000, 5 + 5/3 = 6, so "1,500,000" is cut to "1,5" and frame 3
				// of sheet 40 is drawn after it.
				cutLength = i + 2 + (i + 2) / 3;
			}
			int width = 0;
			if (yenMark)
			{
				width = 9;
			}
			int digitCount = 0;
			int k = 0;
			int rest = value;
			// Builds the digits least significant first, with a 44 (',') before every third digit,
			// then reverses them into drawMoney_tmp2. For example, 12345 becomes "543,21" and then
			// "12,345". A value of 0 produces no digits. The shared buffers make this method
			// non-reentrant.
			while (rest != 0)
			{
				if (digitCount > 0 && digitCount % 3 == 0)
				{
					this.drawMoney_tmp1[k++] = 44;
				}
				this.drawMoney_tmp1[k] = 48 + rest % 10;
				rest /= 10;
				digitCount++;
				k++;
			}
			for (int l = 0; l < k; l++)
			{
				this.drawMoney_tmp2[l] = this.drawMoney_tmp1[k - l - 1];
			}
			// Width counts 8 per digit from the full digit count, plus 9 for the mark; commas add
			// no width because they are drawn over the next digit at x-2.
			width += digitCount * 8;
			// Only the first matching anchor bit applies: 2 centres, 4 right-aligns, 32 raises by
			// 5, and 64 raises by 10. The default 17 matches none, so the text is left-aligned at
			// x.
			if ((anchor & 2) != 0)
			{
				x -= width / 2;
			}
			else if ((anchor & 4) != 0)
			{
				x -= width;
			}
			else if ((anchor & 32) != 0)
			{
				y -= 5;
			}
			else if ((anchor & 64) != 0)
			{
				y -= 10;
			}
			// For languages other than ja-JP and en-US, x moves left by 9 and the mark is drawn
			// after the digits at x + width + 1. The later x += 9 still runs, so the digits start
			// at the caller's x.
			if (Language.GetLanguageCode() != "ja-JP" && Language.GetLanguageCode() != "en-US")
			{
				x -= 9;
			}
			k -= cutLength;
			if (yenMark)
			{
				if (Language.GetLanguageCode() != "ja-JP" && Language.GetLanguageCode() != "en-US")
				{
					this.resCom_.seb[39].DrawFrame(g, x + width + 1, y, this.resCom_.img, 13, -1);
				}
				else if (this.sysSave_.ints[17] == 0)
				{
					this.resCom_.seb[39].DrawFrame(g, (float)x, (float)y, this.resCom_.img, 11, -1);
				}
				else
				{
					this.resCom_.seb[39].DrawFrame(g, (float)x, (float)y, this.resCom_.img, 12, -1);
				}
				x += 9;
			}
			bool commaBefore = false;
			for (int m = 0; m < k; m++)
			{
				char c = (char)this.drawMoney_tmp2[m];
				if (c == ',')
				{
					commaBefore = true;
				}
				else
				{
					this.resCom_.seb[seb].DrawFrame(g, (float)x, (float)y, this.resCom_.img, (int)(c - '0'), -1);
					if (commaBefore)
					{
						this.resCom_.seb[seb].DrawFrame(g, (float)(x - 2), (float)y, this.resCom_.img, 10, -1);
						commaBefore = false;
					}
					x += 8;
				}
			}
			if (i != -1)
			{
				this.resCom_.seb[40].DrawFrame(g, (float)x, (float)y, this.resCom_.img, i, -1);
			}
		}

		public virtual void DrawEffect(Graphics g, int camX, int camY)
		{
			// Reads only indexes 3 to 7 of each record; x and y are world positions offset by the
			// camera. Types 0 and 3 rise by easing on age with the same parameters.
			for (int i = 0; i < this.effect_.elementCount; i++)
			{
				int[] effect = (int[])this.effect_.elementData[i];
				int type = effect[0];
				if (type == 0)
				{
					int amount = effect[6];
					this.DrawMoney(g, effect[3] - camX, effect[4] - Graph.Easing(2, 10, 4, effect[5], 100) - 2 - camY, amount, 2);
				}
				else if (type == 1)
				{
					if (effect[7] != 0)
					{
						int x = effect[3] - camX + 6;
						int y = effect[4] - Graph.Easing(-2, 22, 8, effect[5], 90) - camY;
						this.resCom_.DrawSeb(g, x - 15, y - 2, 54, effect[6]);
						if (effect[7] > 0)
						{
							this.DrawNumImage(g, 47, effect[7], x + 2, y + 2);
						}
						else
						{
							this.DrawNumImage(g, 48, ";", -effect[7], string.Empty, x + 2, y + 2);
						}
					}
				}
				else if (type == 2)
				{
					Human human = this.SearchHumanId(effect[6]);
					if (human != null)
					{
						if (human.Visible())
						{
							int x = human.drawX_ - camX + 2;
							// A parabola in age: (age-10)^2 - 100, divided by 10, is 0 at age 0,
							// -10 at age 10 and 0 again at age 20. The icon rises 10 pixels and
							// returns, matching the type's removal at age 20.
							int y = human.drawY_ - 30 + ((effect[5] - 10) * (effect[5] - 10) - 100) / 10 - 10 - camY;
							this.resCom_.DrawSeb(g, x, y, 70, 0);
						}
					}
				}
				else if (type == 4)
				{
					Human human = this.SearchHumanId(effect[6]);
					if (human != null)
					{
						if (human.Visible())
						{
							int x = human.drawX_ - camX + 2;
							int y = human.drawY_ - 50 - camY;
							// For the first three frames y eases 5 pixels up. After that it
							// alternates between 0 and 1 extra pixel every 4 frames.
							if (effect[5] < 3)
							{
								y = Graph.Easing(y, y - 5, 3, effect[5], 0);
							}
							else
							{
								y = y - 5 - effect[5] / 4 % 2;
							}
							this.resCom_.DrawSeb(g, x, y, 81, 0);
						}
					}
				}
				else if (type == 3)
				{
					int x = effect[3] - camX + 5;
					int y = effect[4] - Graph.Easing(2, 10, 4, effect[5], 100) - 2 - camY;
					this.resCom_.DrawSeb(g, x - 18 - 1, y - 1, 79, 0);
					AppData.apdat_.DrawNumImage(g, 25, effect[6], x + 1, y);
				}
			}
		}

		public virtual void UpdateEffect()
		{
			// Walks backward so RemoveElementAt does not shift records still to be visited. Every
			// record ages by 1 per call. Type 0 is removed once age exceeds 20, type 1 once it
			// exceeds 30, types 2 and 3 at age 20, and type 4 at age 26.
			for (int i = this.effect_.elementCount - 1; i >= 0; i--)
			{
				int[] array = (int[])this.effect_.elementData[i];
				int num = array[0];
				array[5]++;
				if (num != 0)
				{
					if (num != 1)
					{
						if (num != 2)
						{
							if (num != 4)
							{
								if (num == 3)
								{
									if (array[5] >= 20)
									{
										this.effect_.RemoveElementAt(i);
									}
								}
							}
							else if (array[5] >= 26)
							{
								this.effect_.RemoveElementAt(i);
							}
						}
						else if (array[5] >= 20)
						{
							this.effect_.RemoveElementAt(i);
						}
					}
					else if (array[5] > 30)
					{
						this.effect_.RemoveElementAt(i);
					}
				}
				else if (array[5] > 20)
				{
					this.effect_.RemoveElementAt(i);
				}
			}
		}

		/// <summary>
		/// Writes -1 for a null list; otherwise the count followed by each human's own serialized
		/// form. DeserializeHumans reads back the same layout.
		/// </summary>
		public virtual void SerializeHumans(OutputStream os, FastVector humans)
		{
			if (humans == null)
			{
				StreamUtil.WriteInt(os, -1);
			}
			else
			{
				StreamUtil.WriteInt(os, humans.elementCount);
				for (int i = 0; i < humans.elementCount; i++)
				{
					Human human = (Human)humans.elementData[i];
					human.Serialize(os);
				}
			}
		}

		public virtual FastVector DeserializeHumans(InputStream stream)
		{
			int count = StreamUtil.ReadInt(stream);
			FastVector result;
			if (count == -1)
			{
				result = null;
			}
			else
			{
				// Every Human is created and added to the list before any of them reads its data,
				// so reads happen only after the whole list exists.
				FastVector fastVector = new FastVector();
				for (int i = 0; i < count; i++)
				{
					Human human = new Human();
					fastVector.AddElement(human);
				}
				for (int j = 0; j < fastVector.elementCount; j++)
				{
					Human human = (Human)fastVector.elementData[j];
					human.Deserialize(stream);
				}
				result = fastVector;
			}
			return result;
		}

		/// <summary>
		/// Each script is written as its length followed by its ints, after a leading script count.
		/// A null list or a null entry is not handled here.
		/// </summary>
		public virtual void SerializeScripts(OutputStream os, FastVector scripts)
		{
			StreamUtil.WriteInt(os, scripts.elementCount);
			for (int i = 0; i < scripts.elementCount; i++)
			{
				int[] array = (int[])scripts.elementData[i];
				StreamUtil.WriteInt(os, array.Length);
				for (int j = 0; j < array.Length; j++)
				{
					StreamUtil.WriteInt(os, array[j]);
				}
			}
		}

		public virtual FastVector DeserializeScripts(InputStream stream)
		{
			FastVector fastVector = new FastVector();
			int count = StreamUtil.ReadInt(stream);
			for (int i = 0; i < count; i++)
			{
				int length = StreamUtil.ReadInt(stream);
				int[] script = new int[length];
				for (int j = 0; j < length; j++)
				{
					script[j] = StreamUtil.ReadInt(stream);
				}
				fastVector.AddElement(script);
			}
			return fastVector;
		}

		/// <summary>
		/// month is zero-based. After +1, months 3-5 give 0, 6-8 give 1, 9-11 give 2, and 12, 1 and
		/// 2 give 3; for example, month 0 becomes 1 and returns 3.
		/// </summary>
		public virtual int GetSeason(int month)
		{
			month++;
			int result;
			if (3 <= month && month <= 5)
			{
				result = 0;
			}
			else if (6 <= month && month <= 8)
			{
				result = 1;
			}
			else if (9 <= month && month <= 11)
			{
				result = 2;
			}
			else
			{
				result = 3;
			}
			return result;
		}

		public virtual void PlayBgm(int bgm)
		{
			// -1 stops every BGM entry in state 2. Otherwise a track already in state 2 is left
			// alone, so repeated calls do not restart it; any other track first stops the others
			// and then plays.
			if (bgm == -1)
			{
				for (int i = 0; i < AppData.BGM.Length; i++)
				{
					if (this.resSound_.sound[AppData.BGM[i]].GetState() == 2)
					{
						this.resSound_.sound[AppData.BGM[i]].Stop();
					}
				}
			}
			else if (this.resSound_.sound[bgm].GetState() != 2)
			{
				for (int j = 0; j < AppData.BGM.Length; j++)
				{
					if (this.resSound_.sound[AppData.BGM[j]].GetState() == 2)
					{
						this.resSound_.sound[AppData.BGM[j]].Stop();
					}
				}
				SoundPlayer instance = SoundPlayer.GetInstance();
				instance.Play(this.resSound_.sound[bgm]);
			}
		}

		public virtual void PlaySe(int se)
		{
			SoundPlayer instance = SoundPlayer.GetInstance();
			// Only queues the request: the entry records its 1-based request order so PlaySeFinal
			// can pick the newest. The SoundPlayer fetched here is not used.
			this.playSeTable_[se] = 1 + this.playSeCount_++;
		}

		public virtual void PlaySeFinal()
		{
			try
			{
				if (this.playSeFinal_table == null)
				{
					this.playSeFinal_table = new int[this.playSeTable_.Length];
				}
				int[] pending = this.playSeFinal_table;
				long now = JSystem.CurrentTimeMillis();
				int pendingCount = 0;
				// Requests for a sound played within the last 150 ms are dropped. The rest are
				// collected in pending, a scratch array sized like playSeTable_.
				for (int i = 0; i < this.playSeTable_.Length; i++)
				{
					if (this.playSeTable_[i] != 0)
					{
						if (now - this.playSeTime_[i] <= 150L)
						{
							this.playSeTable_[i] = 0;
						}
						else
						{
							pending[pendingCount] = i;
							pendingCount++;
						}
					}
				}
				if (pendingCount != 0)
				{
					SoundPlayer instance = SoundPlayer.GetInstance();
					// Bubble sort by request order, ascending, so the most recent request ends up
					// last. The play loop starts at index pendingCount - 1 as passed through
					// ClampMin, records the play time for the 150 ms rule, and then clears all
					// requests and the counter. Any exception is swallowed, so a failed play loses
					// the queued requests silently.
					for (int j = 0; j < pendingCount - 1; j++)
					{
						for (int k = pendingCount - 1; k > j; k--)
						{
							if (this.playSeTable_[pending[k - 1]] > this.playSeTable_[pending[k]])
							{
								int swap = pending[k - 1];
								pending[k - 1] = pending[k];
								pending[k] = swap;
							}
						}
					}
					int first = AppData.ClampMin(pendingCount - 1, 0);
					for (int l = first; l < pendingCount; l++)
					{
						this.playSeTime_[pending[l]] = now;
						instance.Play(this.resSound_.sound[pending[l]]);
					}
					this.playSeCount_ = 0;
					for (int m = 0; m < this.playSeTable_.Length; m++)
					{
						this.playSeTable_[m] = 0;
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		public virtual void PlayJingle(int jingle)
		{
			// The jingle is handed to Main with 20, and the same sound id is also queued through
			// PlaySe.
			Main.SetJingle(this.resSound_.sound[jingle], 20);
			this.PlaySe(jingle);
		}

		public string GetHttpErrorText()
		{
			// Fallback message used when Http reports no error text.
			string text = "通信を許可し電波状況\nを確認して下さい";
			if (Http.GetErrorText() != null)
			{
				text = Http.GetErrorText();
			}
			return text;
		}

		/// <summary>
		/// System-save slots: lngs[0] and lngs[1] hold the score records, and lngs[2] and lngs[3]
		/// hold the money records.
		/// </summary>
		public virtual long GetHighScore()
		{
			return this.sysSave_.lngs[0];
		}

		public virtual void SetHighScore(long score)
		{
			this.sysSave_.lngs[0] = score;
		}

		public virtual long GetNetHighScore()
		{
			return this.sysSave_.lngs[1];
		}

		public virtual void SetNetHighScore(long score)
		{
			this.sysSave_.lngs[1] = score;
		}

		public virtual long GetMoneyHighScore()
		{
			return this.sysSave_.lngs[2];
		}

		public virtual void SetMoneyHighScore(long score)
		{
			this.sysSave_.lngs[2] = score;
		}

		public virtual long GetMoneyNetHighScore()
		{
			return this.sysSave_.lngs[3];
		}

		public virtual void SetMoneyNetHighScore(long score)
		{
			this.sysSave_.lngs[3] = score;
		}

		/// <summary>
		/// Converts both points to top view and takes a corner of the axis-aligned rectangle they
		/// span: (x2, y1) when side is true, else (x1, y2). The corner is converted back to
		/// isometric coordinates. The returned array is crossPointTmp_, reused on every call.
		/// </summary>
		public virtual int[] GetCrossPoint(int x1, int y1, int x2, int y2, bool side)
		{
			int topX1 = this.TransformTopViewX(x1, y1);
			int topY1 = this.TransformTopViewY(x1, y1);
			int topX2 = this.TransformTopViewX(x2, y2);
			int topY2 = this.TransformTopViewY(x2, y2);
			int[] result;
			if (side)
			{
				this.crossPointTmp_[0] = this.TransformIsometricViewX(topX2, topY1);
				this.crossPointTmp_[1] = this.TransformIsometricViewY(topX2, topY1);
				result = this.crossPointTmp_;
			}
			else
			{
				this.crossPointTmp_[0] = this.TransformIsometricViewX(topX1, topY2);
				this.crossPointTmp_[1] = this.TransformIsometricViewY(topX1, topY2);
				result = this.crossPointTmp_;
			}
			return result;
		}

		public virtual int[][] GetCrossPoint(int x1, int y1, int x2, int y2)
		{
			int topX1 = this.TransformTopViewX(x1, y1);
			int topY1 = this.TransformTopViewY(x1, y1);
			int topX2 = this.TransformTopViewX(x2, y2);
			int topY2 = this.TransformTopViewY(x2, y2);
			// Same corners as the overload above, both at once: row 0 is (x2, y1) and row 1 is
			// (x1, y2). The shared crossPoint2Tmp_ is returned.
			this.crossPoint2Tmp_[0][0] = this.TransformIsometricViewX(topX2, topY1);
			this.crossPoint2Tmp_[0][1] = this.TransformIsometricViewY(topX2, topY1);
			this.crossPoint2Tmp_[1][0] = this.TransformIsometricViewX(topX1, topY2);
			this.crossPoint2Tmp_[1][1] = this.TransformIsometricViewY(topX1, topY2);
			return this.crossPoint2Tmp_;
		}

		public virtual int DateToTime(int year, int month, int day, int time)
		{
			// Days times 86400 plus a time offset, all in int arithmetic, so the result leaves the
			// int range past about 24855 days.
			return this.DateToDays(year, month, day) * 24 * 60 * 60 + time;
		}

		public virtual int DateToDays(int year, int month, int week)
		{
			// Uses 28-day months, 12 per year, and 7 days per unit of the third argument. For
			// example, (1, 2, 3) gives 336 + 56 + 21 = 413.
			return year * 12 * 28 + month * 28 + week * 7;
		}

		public virtual long AddMoney(int add)
		{
			// Report kind 6 is the default; passing -1 skips AddReport. Adds use report type 0 and
			// subtractions use type 1.
			return this.AddMoney(add, 6);
		}

		public virtual long AddMoney(int add, int report)
		{
			if (report != -1)
			{
				AppData.apdat_.AddReport(0, report, add);
			}
			this.save_.lngs[0] = AppData.Clamp(this.save_.lngs[0] + (long)add, long.MinValue, long.MaxValue);
			// The money record is updated only while save_.ints[12] is 0. The name in
			// save_.strs[0] is copied alongside it. SubMoney never touches the record.
			if (this.save_.ints[12] == 0 && this.save_.lngs[0] > this.GetMoneyHighScore())
			{
				this.sysSave_.strs[1] = this.save_.strs[0];
				this.SetMoneyHighScore(this.save_.lngs[0]);
			}
			return this.save_.lngs[0];
		}

		public virtual long SubMoney(int sub)
		{
			return this.SubMoney(sub, 6);
		}

		public virtual long SubMoney(int sub, int report)
		{
			if (report != -1)
			{
				AppData.apdat_.AddReport(1, report, sub);
			}
			this.save_.lngs[0] = AppData.Clamp(this.save_.lngs[0] - (long)sub, long.MinValue, long.MaxValue);
			return this.save_.lngs[0];
		}

		/// <summary>
		/// Quarter-turn rotations: dir 1 maps (3, 2) to (-2, 3), and dir 2 negates both. A dir
		/// outside 0-3 returns the buffer's previous contents, and the buffer is shared between
		/// calls.
		/// </summary>
		public virtual int[] RotatePoint(int x, int y, int dir)
		{
			if (dir == 0)
			{
				this.rotatePoint_tmp[0] = x;
				this.rotatePoint_tmp[1] = y;
			}
			else if (dir == 1)
			{
				this.rotatePoint_tmp[0] = -y;
				this.rotatePoint_tmp[1] = x;
			}
			else if (dir == 2)
			{
				this.rotatePoint_tmp[0] = -x;
				this.rotatePoint_tmp[1] = -y;
			}
			else if (dir == 3)
			{
				this.rotatePoint_tmp[0] = y;
				this.rotatePoint_tmp[1] = -x;
			}
			return this.rotatePoint_tmp;
		}

		public virtual float[] RotatePoint(float x, float y, int dir)
		{
			if (dir == 0)
			{
				this.rotatePointF_tmp[0] = x;
				this.rotatePointF_tmp[1] = y;
			}
			else if (dir == 1)
			{
				this.rotatePointF_tmp[0] = -y;
				this.rotatePointF_tmp[1] = x;
			}
			else if (dir == 2)
			{
				this.rotatePointF_tmp[0] = -x;
				this.rotatePointF_tmp[1] = -y;
			}
			else if (dir == 3)
			{
				this.rotatePointF_tmp[0] = y;
				this.rotatePointF_tmp[1] = -x;
			}
			return this.rotatePointF_tmp;
		}

		public virtual int[] RotateCellPoint(int x, int y, int dir)
		{
			// Stretches y by 2.107 and rotates, wraps negative results by 59 and 58.996, scales y
			// by 0.474, and rounds. For example, (10, 5) with dir 1 gives (-10.535, 10), then
			// (48.465, 4.74), then (48, 5).
			float[] array = this.RotatePoint((float)x * 1f, (float)y * 2.107f, dir);
			if (array[0] < 0f)
			{
				array[0] += 59f;
			}
			if (array[1] < 0f)
			{
				array[1] += 58.996f;
			}
			array[1] *= 0.474f;
			this.rotateCellPoint_tmp[0] = (int)(array[0] + 0.5f);
			this.rotateCellPoint_tmp[1] = (int)(array[1] + 0.5f);
			return this.rotateCellPoint_tmp;
		}

		public virtual bool RemoveAllMenuForms()
		{
			FormManager instance = FormManager.GetInstance();
			int formsNum = instance.GetFormsNum();
			// Walks from the top of the stack down so popping does not shift forms not yet
			// visited. Only forms with id 4 whose SubForm reports IsMenu are popped. The method
			// always returns true.
			for (int i = formsNum - 1; i >= 0; i--)
			{
				FormBase form = instance.GetForm(i);
				if (form.GetId() == 4)
				{
					SubForm subForm = (SubForm)form;
					if (subForm.IsMenu())
					{
						instance.Pop(subForm);
					}
				}
			}
			return true;
		}

		public virtual void DrawOutline(Graphics g, int x, int y, Seb[] seb, KairoUnity.Image[][] images, int[] frame, int[][] offset, int lineWidth, int color)
		{
			int[] bounds = new int[4];
			// The union of the part bounding rects, each moved by its offset, gives the outline
			// area. For example, bounds [-10, -20, 10, 0] with lineWidth 2 make a 24 by 24 buffer.
			JSystem.Arraycopy(seb[0].GetBoundingRect(), 0, bounds, 0, bounds.Length);
			bounds[0] += offset[0][0];
			bounds[1] += offset[0][1];
			bounds[2] += offset[0][0];
			bounds[3] += offset[0][1];
			for (int i = 1; i < seb.Length; i++)
			{
				int[] boundingRect = seb[i].GetBoundingRect();
				int left = boundingRect[0] + offset[i][0];
				int top = boundingRect[1] + offset[i][1];
				int right = boundingRect[2] + offset[i][0];
				int bottom = boundingRect[3] + offset[i][1];
				if (left < bounds[0])
				{
					bounds[0] = left;
				}
				if (top < bounds[1])
				{
					bounds[1] = top;
				}
				if (right > bounds[2])
				{
					bounds[2] = right;
				}
				if (bottom > bounds[3])
				{
					bounds[3] = bottom;
				}
			}
			int width = bounds[2] - bounds[0] + lineWidth * 2;
			int height = bounds[3] - bounds[1] + lineWidth * 2;
			// The two buffers are shared with the single-part overload. They are recreated
			// together only when too small, so they never shrink, and only the top-left width by
			// height area is copied out.
			if (this.imgOutline1_ != null)
			{
				if (this.imgOutline1_.GetWidth() < width || this.imgOutline1_.GetHeight() < height)
				{
					this.graOutline1_.Dispose(false);
					this.graOutline1_ = null;
					this.imgOutline1_.Dispose();
					this.imgOutline1_ = null;
					this.graOutline2_.Dispose(false);
					this.graOutline2_ = null;
					this.imgOutline2_.Dispose();
					this.imgOutline2_ = null;
				}
			}
			if (this.imgOutline1_ == null)
			{
				this.imgOutline1_ = KairoUnity.Image.CreateImage(width, height, (KairoUnity.Image.Format)3, (KairoUnity.Image.Filter)(-1));
				this.graOutline1_ = this.imgOutline1_.GetGraphics();
				this.imgOutline2_ = KairoUnity.Image.CreateImage(width, height, (KairoUnity.Image.Format)3, (KairoUnity.Image.Filter)(-1));
				this.graOutline2_ = this.imgOutline2_.GetGraphics();
			}
			// First pass: on white, each part is drawn at the eight neighbouring positions of a
			// 3x3 grid spaced lineWidth apart, skipping the centre. This makes a copy spread by
			// lineWidth in every direction.
			this.graOutline1_.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			this.graOutline1_.FillRect(0f, 0f, (float)this.imgOutline1_.GetWidth(), (float)this.imgOutline1_.GetHeight());
			this.graOutline1_.SetRenderMode(0, 0, 0);
			for (int j = 0; j < seb.Length; j++)
			{
				for (int k = 0; k < 3; k++)
				{
					for (int l = 0; l < 3; l++)
					{
						if (k != 1 || l != 1)
						{
							seb[j].DrawFrame(this.graOutline1_, l * lineWidth - bounds[0] + offset[j][0], k * lineWidth - bounds[1] + offset[j][1], images[j], frame[j], -1);
						}
					}
				}
			}
			this.graOutline1_.SetRenderMode(0, 255, 0);
			// Second pass: fills the requested color and composes the first buffer in render mode
			// 2. It then draws the parts unshifted at (lineWidth, lineWidth), so they sit on top
			// of the spread copy.
			this.graOutline2_.SetColor(color);
			this.graOutline2_.FillRect(0f, 0f, (float)this.imgOutline2_.GetWidth(), (float)this.imgOutline2_.GetHeight());
			this.graOutline2_.SetRenderMode(2, 255, 255);
			this.graOutline2_.DrawImage(this.imgOutline1_, 0f, 0f, 0, 0, width, height);
			this.graOutline2_.SetRenderMode(0, 0, 0);
			for (int m = 0; m < seb.Length; m++)
			{
				seb[m].DrawFrame(this.graOutline2_, lineWidth - bounds[0] + offset[m][0], lineWidth - bounds[1] + offset[m][1], images[m], frame[m], -1);
			}
			this.graOutline2_.SetRenderMode(0, 255, 0);
			// Black becomes transparent. The buffer is placed so that its (lineWidth - bounds[0],
			// lineWidth - bounds[1]) point lands on (x, y); in the example above that puts the
			// buffer's corner at (x - 12, y - 22).
			this.imgOutline2_.SetTransparentColor(Graphics.GetColorOfRGB(0, 0, 0));
			this.imgOutline2_.SetTransparentEnabled(true);
			g.DrawImage(this.imgOutline2_, x + bounds[0] - lineWidth, y + bounds[1] - lineWidth, 0, 0, width, height);
		}

		/// <summary>
		/// Single-part version of the overload above, with the same two passes and shared buffers
		/// and no per-part offsets; its area is the sprite's own bounding rect plus lineWidth on
		/// each side.
		/// </summary>
		public virtual void DrawOutline(Graphics g, int x, int y, Seb seb, KairoUnity.Image[] images, int frame, int lineWidth, int color)
		{
			int[] boundingRect = seb.GetBoundingRect();
			int width = boundingRect[2] - boundingRect[0] + lineWidth * 2;
			int height = boundingRect[3] - boundingRect[1] + lineWidth * 2;
			if (this.imgOutline1_ != null)
			{
				if (this.imgOutline1_.GetWidth() < width || this.imgOutline1_.GetHeight() < height)
				{
					this.graOutline1_.Dispose(false);
					this.graOutline1_ = null;
					this.imgOutline1_.Dispose();
					this.imgOutline1_ = null;
					this.graOutline2_.Dispose(false);
					this.graOutline2_ = null;
					this.imgOutline2_.Dispose();
					this.imgOutline2_ = null;
				}
			}
			if (this.imgOutline1_ == null)
			{
				this.imgOutline1_ = KairoUnity.Image.CreateImage(width, height, (KairoUnity.Image.Format)3, (KairoUnity.Image.Filter)(-1));
				this.graOutline1_ = this.imgOutline1_.GetGraphics();
				this.imgOutline2_ = KairoUnity.Image.CreateImage(width, height, (KairoUnity.Image.Format)3, (KairoUnity.Image.Filter)(-1));
				this.graOutline2_ = this.imgOutline2_.GetGraphics();
			}
			this.graOutline1_.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
			this.graOutline1_.FillRect(0f, 0f, (float)this.imgOutline1_.GetWidth(), (float)this.imgOutline1_.GetHeight());
			this.graOutline1_.SetRenderMode(0, 0, 0);
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					if (i != 1 || j != 1)
					{
						seb.DrawFrame(this.graOutline1_, (float)(j * lineWidth - boundingRect[0]), (float)(i * lineWidth - boundingRect[1]), images, frame, -1);
					}
				}
			}
			this.graOutline1_.SetRenderMode(0, 255, 0);
			this.graOutline2_.SetColor(color);
			this.graOutline2_.FillRect(0f, 0f, (float)this.imgOutline2_.GetWidth(), (float)this.imgOutline2_.GetHeight());
			this.graOutline2_.SetRenderMode(2, 255, 255);
			this.graOutline2_.DrawImage(this.imgOutline1_, 0f, 0f, 0, 0, width, height);
			this.graOutline2_.SetRenderMode(0, 0, 0);
			seb.DrawFrame(this.graOutline2_, (float)(lineWidth - boundingRect[0]), (float)(lineWidth - boundingRect[1]), images, frame, -1);
			this.graOutline2_.SetRenderMode(0, 255, 0);
			this.imgOutline2_.SetTransparentColor(Graphics.GetColorOfRGB(0, 0, 0));
			this.imgOutline2_.SetTransparentEnabled(true);
			g.DrawImage(this.imgOutline2_, x + boundingRect[0] - lineWidth, y + boundingRect[1] - lineWidth, 0, 0, width, height);
		}
	}
}
