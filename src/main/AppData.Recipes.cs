/*
 * Keeps a recipe's cached stats in step with its ingredients and adds drawing and text helpers to
 * AppData. UpdateRecipe recomputes slot contributions, applies rank changes to a clone, and writes
 * the clone back over the trial, stored and endorsed copies. It then reports old, new and delta
 * values in shared scratch arrays. RecipeImage releases its image or a recipe atlas cell, and the
 * Seb helpers draw sprite frames scaled or tiled.
 */
using System;

using kairo.common.cfg;
using kairo.common.util;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using kfw.panel;
using native;

using analytics;
using data;
using form;
using game;
using java.io;
using java.lang;
using java.util;
using surface;
using panel;
// AppData:
using kairo.unity.media;

namespace main{
	public partial class AppData
	{

		/// <summary>
		/// Serialize and Deserialize must keep the same field order (time, chara, start); a field
		/// added to only one of them would shift every later read.
		/// </summary>
		public class CustomerTask
		{
			public int time_;
			public int chara_;
			public bool start_;

			/// <summary>
			/// chara_ -1 means no character; time_ stays 0.
			/// </summary>
			public CustomerTask()
			{
				chara_	= -1;
				start_	= false;
			}

			public CustomerTask(int chara)
			{
				chara_		= chara;
				start_ 	= false;
			}

			public CustomerTask(int chara, int time)
			{
				chara_	= chara;
				time_	= time;
				start_ = false;
			}

			public void Serialize(OutputStream os)
			{
				StreamUtil.WriteInt(os, time_);
				StreamUtil.WriteInt(os, chara_);
				StreamUtil.WriteBoolean(os, start_);
			}

			public void Deserialize(InputStream stream)
			{
				time_	= StreamUtil.ReadInt(stream);
				chara_	= StreamUtil.ReadInt(stream);
				start_	= StreamUtil.ReadBoolean(stream);
			}
		}

		public class RecipeImage
		{
			public long imageID_;
			public Recipe recipe_;
			public kairo.unity.ui.Image img_;
			public int x_;
			public int y_;
			public int check_;

			public int tu_;
			public int tv_;
			public int tw_;
			public int th_;

			public RecipeImage()
			{
			}

			/// <summary>
			/// An atlas cell is wiped to transparent and its corner (tu_, tv_) is returned to
			/// recipeAtlasList_ for reuse. Disposing the shared atlas would destroy every other
			/// thumbnail in it, so only a standalone image is disposed.
			/// </summary>
			public void Dispose()
			{
				if(img_ != null)
				{
					AppData apdat = AppData.GetInstance();
					if(img_ == apdat.recipeAtlasImage_)
					{
						img_.Clear(tu_, tv_, tw_, th_, Graphics.GetColorOfRGB(0,0,0,0));
						apdat.recipeAtlasList_.Add(new int[]{tu_, tv_});
					}else
					{
						img_.Dispose();
					}
				}
				img_ = null;
				recipe_ = null;
			}
		}

		/// <summary>
		/// Returns null when nothing changed. Otherwise it returns a shared nine-slot array of old,
		/// new and delta entries for [qualityRank, price], element totals and affinities, with each
		/// delta set only if that part changed. All these arrays are reused fields, so callers must
		/// copy them before the next call.
		/// </summary>
		public int[][] UpdateRecipe(Recipe recipe)
		{
			int[] oldElements		= recipeUpdate_oldElements;
			int[] nowElements		= recipeUpdate_nowElements;
			int[] addElements		= recipeUpdate_addElements;
			int[] oldAffinity		= recipeUpdate_oldAffinity;
			int[] nowAffinity		= recipeUpdate_nowAffinity;
			int[] addAffinity		= recipeUpdate_addAffinity;
			int[] oldQualityPrice	= recipeUpdate_oldQualityPrice;
			int[] nowQualityPrice	= recipeUpdate_nowQualityPrice;
			int[] addQualityPrice	= recipeUpdate_addQualityPrice;

			// clear
			ArrayInit(oldElements	, 0);
			ArrayInit(nowElements	, 0);
			ArrayInit(oldAffinity	, 0);
			ArrayInit(nowAffinity	, 0);
			ArrayInit(oldQualityPrice	, 0);
			ArrayInit(nowQualityPrice	, 0);

			// calc
			IngredientData mainIngredient = recipe.GetMainIngredientData();
			// Old totals come from contentsElems_, the cached per-slot contribution, and new ones
			// from current ingredient data, which then overwrites the cache. Example: 33 at ratio
			// 50 gives 33*50/100 = 16, truncated.
			for(int i = 0; i < recipe.contents_.Length; i++)
			{
				for(int j = 0; j < recipe.contents_[i].Length; j++)
				{
					if(recipe.contents_[i][j] == -1)continue;

					IngredientData ingredient = apdat_.ingredientData_[(int)recipe.contents_[i][j]];
					int ratio = recipe.contentsRatio_[i][j];

					for(int k = 0; k < 4; k++)
					{
						oldElements[k] += recipe.contentsElems_[i][j][k];
						nowElements[k] += ingredient.elements_[k] * ratio / 100;
						recipe.contentsElems_[i][j][k] = ingredient.elements_[k] * ratio / 100;
					}
				}
			}
			// The affinity target is the main ingredient's list, not a per-slot sum.
			JSystem.Arraycopy(recipe.affinities_, 0, oldAffinity, 0, oldAffinity.Length);
			JSystem.Arraycopy(mainIngredient.affinities_, 0, nowAffinity, 0, nowAffinity.Length);

			// clone
			Recipe orgRecipe = recipe;
			// Ranks change on the clone; orgRecipe is kept to compare ids with trialRecipe_.
			recipe = recipe.Clone();

			// 変化割り出しと新たな要素ポイント
			ArrayInit(addElements, 0);
			ArrayInit(addQualityPrice, 0);
			oldQualityPrice[0] = recipe.qualityRank_;
			oldQualityPrice[1] = recipe.GetPrice();
			int addQ = 0, addV = 0;
			for(int i = 0; i < nowElements.Length; i++)
			{
				addElements[i] = nowElements[i] - oldElements[i];

				// Leftover points plus the change are spent on rank ups. Example: 4 + 25 with a
				// cost of 10 at each rank gives two rank ups and 9 points left.
				int point = recipe.elementsPoint_[i] + addElements[i];

				// ランクアップ
				int add = 0;
				while(recipe.elementRank_[i] < 30 && point >= recipe.GetRankUpPoint(i))
				{
					point -= recipe.GetRankUpPoint(i);
					recipe.elementRank_[i]++;
					add++;
				}

				// ランクダウン
				while(point < 0)
				{
					// Rank 1 is the floor: the remaining debt is dropped and the loop ends. Above
					// it, each step down refunds the cost read after the decrement.
					if(recipe.elementRank_[i] <= 1)
					{
						point = 0;
					}else
					{
						recipe.elementRank_[i]--;
						point += recipe.GetRankUpPoint(i);
						add--;
					}
				}

				// No points are kept at the rank 30 cap.
				if(recipe.elementRank_[i] >= 30)
				{
					point = 0;
				}

				recipe.elementsPoint_[i] = point;

				if(Recipe.IsQualityElement(i))
				{
					addQ += add;
				}else
				{
					addV += add;
				}
			}

			recipe.qualityRank_ += addQ;
			recipe.valueRank_ += addV;

			nowQualityPrice[0] = recipe.qualityRank_;
			nowQualityPrice[1] = recipe.GetPrice();
			addQualityPrice[0] = nowQualityPrice[0] - oldQualityPrice[0];
			addQualityPrice[1] = nowQualityPrice[1] - oldQualityPrice[1];

			// アームランクアップ＆ダウン
			ArrayInit(addAffinity, 0);
			bool isUpdatedAffinity = false;
			for(int i = 0; i < nowAffinity.Length; i++)
			{
				int add = nowAffinity[i] - oldAffinity[i];
				// Each affinity moves by the main ingredient's change and is held to 0..6,
				// recording the clamped step. Example: 5 with old 5 and new 8 becomes 6, delta +1.
				int nowVal = Clamp(recipe.affinities_[i] + add, 0, 6);
				addAffinity[i] = nowVal - recipe.affinities_[i];

				recipe.affinities_[i] = nowVal;

				if(addAffinity[i] != 0)isUpdatedAffinity = true;
			}

			// 現在のプラン更新
			if(trialRecipe_ == null || trialRecipe_.id_ != orgRecipe.id_)
			{
				recipe.plate_ = Recipe.GetPlate(recipe.valueRank_);
			}
			// A trial recipe is replaced alone. Otherwise the clone replaces the entry at
			// SearchRecipe's [list, index] and every endorse_ entry with its id.
			if(trialRecipe_ != null && trialRecipe_.id_ == orgRecipe.id_)
			{
				trialRecipe_ = recipe;
			}else
			{
				// 通常レシピを更新する
				int[] indices = apdat_.SearchRecipe(recipe.id_);
				if(indices != null){
					apdat_.recipes_[indices[0]].elementData[indices[1]] = recipe;
				}

				// 推薦済みレシピを更新する
				for(int i = 0; i < apdat_.endorse_.Length; i++)
				{
					if(apdat_.endorse_[i] != null && apdat_.endorse_[i].id_ == recipe.id_)
					{
						apdat_.endorse_[i] = recipe;
					}
				}
			}

			// ランクアップ＆ランクダウン
			bool isUpdatedElements = false;
			for(int i = 0; i < addElements.Length; i++)
			{
				if(addElements[i] != 0)
				{
					isUpdatedElements = true;
				}
			}

			// The clone is already stored, so null only means there is nothing to report.
			if(!isUpdatedAffinity && !isUpdatedElements && addQ == 0 && addV == 0)return null;

			// 結果生成
			for(int i = 0; i < recipeUpdate_result.Length; i++)
			{
				recipeUpdate_result[i] = null;
			}
			recipeUpdate_result[0] = oldQualityPrice;
			recipeUpdate_result[1] = nowQualityPrice;
			if(addQ != 0 || addV != 0)
			{
				recipeUpdate_result[2] = addQualityPrice;
			}
			recipeUpdate_result[3] = oldElements;
			recipeUpdate_result[4] = nowElements;
			if(isUpdatedElements)
			{
				recipeUpdate_result[5] = addElements;
			}
			recipeUpdate_result[6] = oldAffinity;
			recipeUpdate_result[7] = nowAffinity;
			if(isUpdatedAffinity)
			{
				recipeUpdate_result[8] = addAffinity;
			}
			return recipeUpdate_result;
		}

		/// <summary>
		/// Keeps the highest qualityRank_, starting from the current bestRecipe_; the strict
		/// comparison keeps the earlier recipe on ties.
		/// </summary>
		public void UpdateBestRecipe()
		{
			Recipe best = bestRecipe_;
			for(int i = 0; i < recipes_.Length; i++)
			{
				for(int j = 0; j < recipes_[i].elementCount; j++)
				{
					Recipe recipe = (Recipe)recipes_[i].elementData[j];
					if(bestRecipe_ == null)
					{
						bestRecipe_ = recipe;
					}else if(bestRecipe_.qualityRank_ < recipe.qualityRank_)
					{
						bestRecipe_ = recipe;
					}
				}
			}
		}

		/// <summary>
		/// Sprite rows hold the image index in s[1] (negative rows are skipped), the source
		/// rectangle in s[2]..s[5] and the offset in s[6], s[7]. A width or height of -1 keeps each
		/// sprite's source size; any other value applies to every sprite.
		/// </summary>
		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int width, int height)
		{
			ResourceManager resourceManager = seb.GetManager();
			foreach(int[] s in seb.GetSprites(frame))
			{
				if(s[1] < 0)continue;
				int w = width;
				int h = height;
				if(w == -1) w = s[4];
				if(h == -1) h = s[5];
				kairo.unity.ui.Image img = resourceManager.img[s[1]];
				g.DrawScaledImage(img, x + s[6], y + s[7], w, h, s[2], s[3], s[4], s[5]);
			}
		}

		/// <summary>
		/// The destination size and the source rectangle can each be overridden; -1 falls back to
		/// the sprite's own value.
		/// </summary>
		public void DrawSebScale(Graphics g, int x, int y, int width, int height, Seb seb, int frame, int sx, int sy, int swidth, int sheight)
		{
			ResourceManager resourceManager = seb.GetManager();
			foreach(int[] s in seb.GetSprites(frame))
			{
				if(s[1] < 0)continue;
				int w		= width == -1	? s[4] : width;
				int h		= height == -1	? s[5] : height;
				int u		= sx == -1		? s[2] : sx;
				int v		= sy == -1		? s[3] : sy;
				int suw		= swidth == -1	? s[4] : swidth;
				int suh		= sheight == -1	? s[5] : sheight;
				kairo.unity.ui.Image img = resourceManager.img[s[1]];
				g.DrawScaledImage(img, x + s[6], y + s[7], w, h, u, v, suw, suh);
			}
		}

		/// <summary>
		/// Tiles the frame in steps of its bounding size rect[2] by rect[3], clipped to width by
		/// height. A size of -1 gives one tile on that axis, and PopClip restores the pushed clip.
		/// </summary>
		public void DrawSebRepeat(Graphics g, int x, int y, Seb seb, int frame, int width, int height)
		{
			short[] rect = seb.GetBoundingRect(frame);
			if(width == -1)width = rect[2];
			if(height == -1)height = rect[3];
			g.ClipRect(x, y, width, height, true);
			ResourceManager resourceManager = seb.GetManager();
			for(int px = x; px < x + width; px += rect[2])
			{
				for(int py = y; py < y + height; py += rect[3])
				{
					seb.DrawFrame(g, px, py, resourceManager.img, frame);
				}
			}
			g.PopClip();
		}

		/// <summary>
		/// Strips closed &lt;...&gt; tags, and an unclosed '&lt;' stops the stripping. Returns null
		/// if nothing or only notes remains, else src with its tags intact. Example:
		/// "&lt;b&gt;notes&lt;/b&gt;" gives null.
		/// </summary>
		public static String GetNotes(String src)
		{
			String tmp = src;
			while(true)
			{
				int o = tmp.IndexOf('<');
				if(o == -1)break;
				int c = tmp.IndexOf('>', o);
				if(c == -1)break;
				tmp = StringEx.SubstringJ(tmp, 0, o) + StringEx.SubstringJ(tmp, c + 1);
			}
			tmp = tmp.Trim();
			if(StringEx.Length(tmp) == 0)return null;
			if(tmp.Equals("notes"))return null;
			return src;
		}

	} // class AppData

} // namespace
