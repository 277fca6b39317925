/*
 * Writes the whole game state into one save record and updates the system data that summarizes
 * each slot. SaveGame serializes each part of the state into its own in-memory byte stream and
 * stores the bytes in a numbered entry of save_.bins. It then flattens save_ into one array and
 * writes it to the record store. Many references are written as list positions, character ids or
 * recipe serialize ids, so the lists they point into must be saved in the same pass. After the
 * record is written, a summary of the slot goes into sysSave_ and SaveSystem persists it.
 */
using System;
using kairo.unity.io;
using kairo.unity.util;
using kairo.common.cfg;
using java.lang;
using IOException=java.io.IOException;
using OutputStream=java.io.OutputStream;
using ByteArrayOutputStream=java.io.ByteArrayOutputStream;
using data;
using Building=game.Building;
using ChipModel=data.ChipModel;
using Recipe=game.Recipe;
using Sushi=game.Sushi;
using game;
using java.io;

namespace main
{
	public partial class AppData
	{
		/// <summary>
		/// Saves to currentSaveSlot_; auto selects the automatic record and summary entries instead
		/// of the manual ones. No exception is caught here: a failure at any stage goes to the
		/// caller after the finally block closes whatever stream or store is still open, and
		/// saveLine_ keeps the last stage marker that was set.
		/// </summary>
		public void SaveGame(bool auto)
		{
			RecordStore store = null;
			ByteArrayOutputStream bytes = null;
			try
			{
				//途中からのセーブ対応に戻した名残 Mapのセーブ番号バグ
				save_.ints[14] = AppData.defSaveI_[14];
				saveLine_ = 0;
				// イベント
				save_.pros[0].ints = eventNum_;
				saveLine_ = 1;
				// スクリプトの実行
				strTable_ = new FastVector();
				recipeSerializeBuffer_ = new FastVector();
				recipeInfoSerializeBuffer_ = new FastVector();
				bytes = new ByteArrayOutputStream();
				// Popup script layout: an int count, then for each entry a one-byte length of the
				// call array, that many ints, the line number and the string key.
				StreamUtil.WriteInt(bytes, popupScriptBuffer_.elementCount);
				saveLine_ = 2;
				for (int i = 0; i < popupScriptBuffer_.elementCount; ++i)
				{
					saveLine_ = 3;
					// Each popup entry is an object array holding the call ids, a boxed line
					// number and a string key, in that order.
					object[] objs = (object[])popupScriptBuffer_.elementData[i];
					saveLine_ = 4;
					int[] scriptCall = (int[])objs[0];
					int lineNo = ((JInteger)objs[1]).IntValue();
					string strKey = (string)objs[2];
					saveLine_ = 5;
					// The length is cast to sbyte, so a call array needs at most 127 elements to
					// read back as written.
					StreamUtil.WriteByte(bytes, (sbyte)scriptCall.Length);
					for (int j = 0; j < scriptCall.Length; ++j)
					{
						StreamUtil.WriteInt(bytes, scriptCall[j]);
					}
					saveLine_ = 6;
					StreamUtil.WriteInt(bytes, lineNo);
					StreamUtil.WriteString(bytes, strKey);
					saveLine_ = 7;
				}
				saveLine_ = 8;
				save_.bins[6] = bytes.ToByteArray();
				saveLine_ = 9;
				bytes.Close();
				//キャラクターデータ
				saveLine_ = 10;
				bytes = new ByteArrayOutputStream();
				saveLine_ = 11;
				// The loop runs to characterSource_.Length and writes no count, so the loader has
				// to expect that same number of characters.
				for (int i = 0; i < characterSource_.Length; ++i)
				{
					saveLine_ = 12;
					characters_[i].Serialize(bytes);
					saveLine_ = 13;
				}
				saveLine_ = 14;
				save_.bins[2] = bytes.ToByteArray();
				bytes.Close();
				// マップ上の人間
				saveLine_ = 15;
				bytes = new ByteArrayOutputStream();
				SerializeHumans(bytes, allHumans_);
				save_.bins[1] = bytes.ToByteArray();
				bytes.Close();
				//接客待ち
				bytes = new ByteArrayOutputStream();
				// Waiting humans are written as positions in allHumans_, the list written to
				// bins[1] just above, so the loader can map each position back to a restored
				// object.
				StreamUtil.WriteInt(bytes, waitHumans_.elementCount);
				for (int i = 0; i < waitHumans_.elementCount; ++i)
				{
					Human human = (Human)waitHumans_.elementData[i];
					StreamUtil.WriteInt(bytes, allHumans_.IndexOf(human));
				}
				save_.bins[3] = bytes.ToByteArray();
				bytes.Close();
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, delayEvents_.elementCount);
				for (int i = 0; i < delayEvents_.elementCount; ++i)
				{
					DelayEvent delayEvent = (DelayEvent)delayEvents_.elementData[i];
					delayEvent.Serialize(bytes);
				}
				save_.bins[0] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 24;
				bytes = new ByteArrayOutputStream();
				// Written as a flat run of longs with no dimensions, so reading back depends on
				// the loader using the same array shape.
				for (int s = 0; s < recordReports_.Length; ++s)
				{
					for (int lvl = 0; lvl < recordReports_[s].Length; ++lvl)
					{
						for (int id = 0; id < recordReports_[s][lvl].Length; ++id)
						{
							StreamUtil.WriteLong(bytes, recordReports_[s][lvl][id]);
						}
					}
				}
				save_.bins[4] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 25;
				bytes = new ByteArrayOutputStream();
				//アタッチ情報
				for (int i = 0; i < chipModels_.Length; ++i)
				{
					if (chipModels_[i] != null)
						chipModels_[i].Serialize(bytes);
				}
				save_.bins[5] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 26;
				bytes = new ByteArrayOutputStream();
				// The item count is one signed byte, so round trips stay correct only up to 127
				// items. The contest and order queue counts below use the same one-byte form.
				StreamUtil.WriteByte(bytes, (sbyte)itemData_.Length);
				for (int i = 0; i < itemData_.Length; ++i)
				{
					itemData_[i].Serialize(bytes);
				}
				save_.bins[7] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 27;
				bytes = new ByteArrayOutputStream();
				// The wait value comes first, then checkScriptIndex_ with no length, so its size
				// must match on load.
				StreamUtil.WriteInt(bytes, checkScriptWait_);
				for (int i = 0; i < checkScriptIndex_.Length; ++i)
				{
					StreamUtil.WriteInt(bytes, checkScriptIndex_[i]);
				}
				save_.bins[10] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 28;
				bytes = new ByteArrayOutputStream();
				map_.Serialize(bytes);
				save_.bins[8] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 29;
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, cookTypeData_.Length);
				for (int i = 0; i < cookTypeData_.Length; ++i)
				{
					cookTypeData_[i].Serialize(bytes);
				}
				save_.bins[11] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 30;
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, ingredientData_.Length);
				for (int i = 0; i < ingredientData_.Length; ++i)
				{
					ingredientData_[i].Serialize(bytes);
				}
				save_.bins[12] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 31;
				//トライアルのためのシリアライズ
				saveLine_ = 32;
				bytes = new ByteArrayOutputStream();
				// A boolean leads this bin, and the trial block follows only when trialRecipe_ is
				// set. Without a trial, the bin holds just that flag.
				StreamUtil.WriteBoolean(bytes, trialRecipe_ != null);
				if (trialRecipe_ != null)
				{
					trialRecipe_.Serialize(bytes);
					//スタッフのシリアライズ
					StreamUtil.WriteInt(bytes, trialStaves_.elementCount);
					for (int i = 0; i < trialStaves_.elementCount; ++i)
					{
						int staveId = ((JInteger)trialStaves_.elementData[i]).IntValue();
						StreamUtil.WriteInt(bytes, staveId);
					}
					//材料のシリアライズ
					StreamUtil.WriteInt(bytes, trialIngredients_.elementCount);
					for (int i = 0; i < trialIngredients_.elementCount; ++i)
					{
						int[] ingredient = (int[])trialIngredients_.elementData[i];
						StreamUtil.WriteInt(bytes, ingredient.Length);
						for (int j = 0; j < ingredient.Length; ++j)
						{
							StreamUtil.WriteInt(bytes, ingredient[j]);
						}
					}
					//トライアルのステータス情報
					for (int i = 0; i < trialStatusEffect_.Length; ++i)
						StreamUtil.WriteInt(bytes, trialStatusEffect_[i]);
					for (int i = 0; i < trialStatusAdd_.Length; ++i)
						StreamUtil.WriteInt(bytes, trialStatusAdd_[i]);
					for (int i = 0; i < trialStatusRankUpEffect_.Length; ++i)
						StreamUtil.WriteInt(bytes, trialStatusRankUpEffect_[i]);
					for (int i = 0; i < trialRankUpQualityValue_.Length; ++i)
						for (int j = 0; j < trialRankUpQualityValue_[i].Length; ++j)
							StreamUtil.WriteInt(bytes, trialRankUpQualityValue_[i][j]);
					// A null trialTask_ is saved as a count of 0. Each task array is then written
					// without its own length.
					StreamUtil.WriteInt(bytes, trialTask_ == null ? 0 : trialTask_.elementCount);
					for (int i = 0; trialTask_ != null && i < trialTask_.elementCount; ++i)
					{
						int[] task = (int[])trialTask_.elementData[i];
						for (int j = 0; j < task.Length; ++j)
						{
							StreamUtil.WriteInt(bytes, task[j]);
						}
					}
					StreamUtil.WriteInt(bytes, trialMode_);
					StreamUtil.WriteInt(bytes, trialIngredientProgress_);
					StreamUtil.WriteInt(bytes, trialTime_);
					StreamUtil.WriteInt(bytes, trialMaxTime_);
				}
				save_.bins[14] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 34;
				//レシピ
				bytes = new ByteArrayOutputStream();
				// Each recipe list writes its count and then one serialize id per recipe. The
				// contest and best recipes follow as single ids, with no list count.
				for (int i = 0; i < recipes_.Length; ++i)
				{
					StreamUtil.WriteInt(bytes, recipes_[i].elementCount);
					for (int j = 0; j < recipes_[i].elementCount; ++j)
					{
						Recipe recipe = (Recipe)recipes_[i].elementData[j];
						StreamUtil.WriteInt(bytes, GetRecipeSerializeId(recipe));
					}
				}
				StreamUtil.WriteInt(bytes, GetRecipeSerializeId(contestRecipe_));
				StreamUtil.WriteInt(bytes, GetRecipeSerializeId(bestRecipe_));
				save_.bins[17] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 35;
				saveLine_ = 36;
				//得意客
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, buyers_.elementCount);
				for (int i = 0; i < buyers_.elementCount; ++i)
				{
					Recipe recipe = (Recipe)buyers_.elementData[i];
					StreamUtil.WriteInt(bytes, GetRecipeSerializeId(recipe));
				}
				save_.bins[18] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 37;
				//店員
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, staves_.elementCount);
				for (int i = 0; i < staves_.elementCount; ++i)
				{
					// Staff are stored by character id, not by list position.
					data.Character ch = (data.Character)staves_.elementData[i];
					StreamUtil.WriteInt(bytes, ch.id_);
				}
				save_.bins[15] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 38;
				//依頼
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, customerTask_.elementCount);
				for (int i = 0; i < customerTask_.elementCount; ++i)
				{
					CustomerTask task = (CustomerTask)customerTask_.elementData[i];
					task.Serialize(bytes);
				}
				save_.bins[25] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 40;
				//フリーズ
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, freeze_.elementCount);
				for (int i = 0; i < freeze_.elementCount; ++i)
				{
					Recipe recipe = (Recipe)freeze_.elementData[i];
					StreamUtil.WriteInt(bytes, GetRecipeSerializeId(recipe));
				}
				// Frozen recipes and the collect list share this bin, each as a count followed by
				// serialize ids.
				StreamUtil.WriteInt(bytes, collect_.elementCount);
				for (int i = 0; i < collect_.elementCount; ++i)
				{
					Recipe recipe = (Recipe)collect_.elementData[i];
					StreamUtil.WriteInt(bytes, GetRecipeSerializeId(recipe));
				}
				save_.bins[26] = bytes.ToByteArray();
				bytes.Close();
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteByte(bytes, (sbyte)contestData_.Length);
				for (int i = 0; i < contestData_.Length; ++i)
				{
					contestData_[i].Serialize(bytes);
				}
				save_.bins[20] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 42;
				bytes = new ByteArrayOutputStream();
				// The plan count is written as a short, which covers up to 32767 entries.
				StreamUtil.WriteShort(bytes, (short)planData_.Length);
				for (int i = 0; i < planData_.Length; ++i)
				{
					planData_[i].Serialize(bytes);
				}
				save_.bins[24] = bytes.ToByteArray();
				bytes.Close();
				bytes = new ByteArrayOutputStream();
				// Each order is saved as two positions (obj[0] in humans_[1], obj[1] in
				// humans_[0]) and a flag for an attached sushi. When there is a sushi, a one-byte
				// tag follows, then its location.
				StreamUtil.WriteByte(bytes, (sbyte)orderQueue_.elementCount);
				for (int i = 0; i < orderQueue_.elementCount; ++i)
				{
					object[] obj = (object[])orderQueue_.elementData[i];
					StreamUtil.WriteInt(bytes, humans_[1].IndexOf(obj[0]));
					StreamUtil.WriteInt(bytes, humans_[0].IndexOf(obj[1]));
					StreamUtil.WriteBoolean(bytes, obj[2] != null);
					if (obj[2] != null)
					{
						Sushi sushi = (Sushi)obj[2];
						Lane lane = sushi.lane_;
						// Tag 0 means the sushi is on a lane: the lane building's tile coordinates
						// and the sushi's slot on that lane identify it.
						if (lane != null)
						{
							Building b = lane.building_;
							StreamUtil.WriteByte(bytes, 0);
							StreamUtil.WriteShort(bytes, (short)b.mapchip_.xi_);
							StreamUtil.WriteShort(bytes, (short)b.mapchip_.yi_);
							StreamUtil.WriteByte(bytes, (sbyte)lane.sushi_.IndexOf(sushi));
						}
						else
						{
							// If the sushi is not on a lane, the first human in humans_[0] holding
							// it gives tag 1 plus that human's position.
							int index = -1;
							for (int j = 0; j < humans_[0].elementCount; ++j)
							{
								Human human = (Human)humans_[0].elementData[j];
								if (human.sushi_ == sushi)
								{
									index = j;
									break;
								}
							}
							if (index != -1)
							{
								StreamUtil.WriteByte(bytes, (sbyte)1);
								StreamUtil.WriteShort(bytes, (short)index);
							}
							else
							{
								Building b = null;
								int plateIndex = -1;
								// Otherwise, the buildings in modelTypeTable_[4] are scanned, and
								// the b == null conditions stop both loops at the first slot
								// holding this sushi. That gives tag 2 with tile coordinates and
								// the slot index; for example, slot 2 of a plate at tile (5, 8)
								// writes 2, 5, 8, 2.
								for (int j = 0; j < map_.modelTypeTable_[4].elementCount && b == null; ++j)
								{
									Building plate = (Building)map_.modelTypeTable_[4].elementData[j];
									for (int k = 0; k < plate.sushi_.Length && b == null; ++k)
									{
										if (plate.sushi_[k] == sushi)
										{
											b = plate;
											plateIndex = k;
										}
									}
								}
								if (b != null)
								{
									StreamUtil.WriteByte(bytes, (sbyte)2);
									StreamUtil.WriteShort(bytes, (short)b.mapchip_.xi_);
									StreamUtil.WriteShort(bytes, (short)b.mapchip_.yi_);
									StreamUtil.WriteByte(bytes, (sbyte)plateIndex);
								}
								else
								{
									// Tag 3 means the sushi was found in none of the three places,
									// and no location follows it.
									StreamUtil.WriteByte(bytes, (sbyte)3);
									if (Config.PRINT)
										apdat_.AddErrorLog("注文キューのシリアライズに失敗");
								}
							}
						}
					}
				}
				save_.bins[21] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 43;
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, endorse_.Length);
				for (int i = 0; i < endorse_.Length; ++i)
				{
					StreamUtil.WriteInt(bytes, GetRecipeSerializeId(endorse_[i]));
				}
				save_.bins[22] = bytes.ToByteArray();
				bytes.Close();
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, regularRecipeData_.Length);
				for (int i = 0; i < regularRecipeData_.Length; ++i)
				{
					regularRecipeData_[i].Serialize(bytes);
				}
				save_.bins[13] = bytes.ToByteArray();
				bytes.Close();
				bytes = new ByteArrayOutputStream();
				// Section scores are written without lengths, greatest before latest, followed by
				// five single ints.
				for (int i = 0; i < greatestSectionScore_.Length; ++i)
				{
					StreamUtil.WriteInt(bytes, greatestSectionScore_[i]);
				}
				for (int i = 0; i < latestSectionScore_.Length; ++i)
				{
					StreamUtil.WriteInt(bytes, latestSectionScore_[i]);
				}
				StreamUtil.WriteInt(bytes, greatestScore_);
				StreamUtil.WriteInt(bytes, greatestRank_);
				StreamUtil.WriteInt(bytes, latestScore_);
				StreamUtil.WriteInt(bytes, latestRank_);
				StreamUtil.WriteInt(bytes, rankingPublishCount_);
				save_.bins[23] = bytes.ToByteArray();
				bytes.Close();
				//レシピ固有データ
				bytes = new ByteArrayOutputStream();
				StreamUtil.WriteInt(bytes, recipeSerializeBuffer_.elementCount);
				for (int i = 0; i < recipeSerializeBuffer_.elementCount; ++i)
				{
					Recipe recipe = (Recipe)recipeSerializeBuffer_.elementData[i];
					recipe.Serialize(bytes);
				}
				save_.bins[27] = bytes.ToByteArray();
				bytes.Close();
				//レシピinfoデータ
				bytes = new ByteArrayOutputStream();
				// Each info array is written without its length, so every entry must have the size
				// the loader expects.
				StreamUtil.WriteInt(bytes, recipeInfoSerializeBuffer_.elementCount);
				for (int i = 0; i < recipeInfoSerializeBuffer_.elementCount; ++i)
				{
					int[] recipeInfo = (int[])recipeInfoSerializeBuffer_.elementData[i];
					for (int j = 0; j < recipeInfo.Length; ++j)
					{
						StreamUtil.WriteInt(bytes, recipeInfo[j]);
					}
				}
				save_.bins[28] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 44;
				//テーブル
				bytes = new ByteArrayOutputStream();
				// Written last among the bins, so it includes any string added to strTable_
				// earlier in this save.
				StreamUtil.WriteInt(bytes, strTable_.elementCount);
				for (int i = 0; i < strTable_.elementCount; ++i)
				{
					StreamUtil.WriteString(bytes, (string)strTable_.elementData[i]);
				}
				save_.bins[9] = bytes.ToByteArray();
				bytes.Close();
				saveLine_ = 45;
				//ファイルに保存する
				bytes = null;
				// The whole save_ is flattened into one array first, because DisposeBin is called
				// on save_ right after. The single-element outer array is the record payload.
				byte[][] saddr = new byte[][]{save_.ToByteArray()};
				save_.DisposeBin();
				store = RecordStore.OpenRecordStore(0);
				// Manual saves go to record 1 plus the slot and auto saves to 3 plus the slot;
				// slot 1 gives record 2 manual or record 4 auto.
				store.WriteRecord((auto ? 3 : 1) + currentSaveSlot_, saddr);
				saveLine_ = 31;
				store.CloseRecordStore();
				// Nulled after closing so the finally block does not close the store a second
				// time.
				store = null;
				//システムデータにデータを保存する
				sysSave_.ints[(auto ? 8 : 6) + currentSaveSlot_] = save_.ints[1] 
					* 100 * 10000 
					+ save_.ints[2] * 10000 
					+ GetTime(save_.ints[3], save_.ints[4]) / 60;
				// The long in save_.lngs[0] is stored as text. For slot 1 it goes to strs[5] on a
				// manual save and strs[9] on an auto save, and save_.strs[0] goes to strs[3] or
				// strs[7].
				sysSave_.strs[(auto ? 8 : 4) + currentSaveSlot_] = JString.ValueOf(save_.lngs[0]);
				sysSave_.strs[(auto ? 6 : 2) + currentSaveSlot_] = save_.strs[0];
				saveLine_ = 46;
				// Persists sysSave_ so the slot summary matches the record just written.
				SaveSystem();
			}
			finally
			{
				// A stream is still open here only when an exception interrupted a stage before
				// its Close.
				if (bytes != null)
				{
					bytes.Close();
				}
				bytes = null;
				if (store != null)
				{
					store.CloseRecordStore();
				}
				store = null;
			}
		}
		/// <summary>
		/// Loads a slot by passing false as the second argument of the two-argument overload.
		/// </summary>
		public void LoadGame(int slot)
		{
			LoadGame(slot, false);
		}
	}
}
