using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using game;

namespace main
{
	public partial class AppData
	{
		// --------------------------------------
		// Drawing helpers: people, dishes, icons, gauges, popups and the map effects
		// --------------------------------------

		/// <summary>Body part images each character has in resBody_.img, one block per character.</summary>
		private const int HUMAN_PARTS = 8;
		/// <summary>The body seb whose frames are the faces and mouths drawn over a head.</summary>
		private const int FACE_SEB = 95;
		/// <summary>The first resGame_ seb of the chairs, one seb per chair level.</summary>
		private const int CHAIR_SEB = 60;
		/// <summary>The first resGadget_ image of the 16x16 ingredient pictures, one image per cook type.</summary>
		private const int MINI_COOK_IMAGE = 0;
		/// <summary>The ticks a popup message stays up before it leaves.</summary>
		private const int POPUP_TIME = 100;
		private const int POPUP_HEIGHT = 18;

		private Image[][] humanImages_;

		/// <summary>
		/// One popup message: its kind (0 news, 2 plan, 6 script), its text, the key it can be
		/// found and removed by, its age, and an optional resCom_ icon.
		/// </summary>
		public class PopupMessage
		{
			public int type_;
			public string text_;
			public int key_;
			public int time_;
			public int icon_;
			public int iconFrame_;
		}

		// ---- people

		/// <summary>The ticks-per-frame and loop rules of BODY_PARAMS applied to a motion time.</summary>
		public int GetBodyFrame(int seb, int time)
		{
			int max = resBody_.seb[seb].GetMaxFrame();
			if (max <= 0)
			{
				return 0;
			}
			int[] param = BODY_PARAMS[seb % BODY_PARAMS.Length];
			int frame = time / param[1];
			if (param[0] == 1)
			{
				return ClampMax(frame, max - 1);
			}
			return frame % max;
		}

		/// <summary>The body seb drawn for a physique: each physique has its own copy of the bodies.</summary>
		public static int GetPhysiqueSeb(int physique, int seb)
		{
			return seb + physique * BODY_PARAMS.Length;
		}

		private Image[] GetHumanImages(int chara)
		{
			if (chara < 0)
			{
				chara = 0;
			}
			int num = resBody_.img.Length / HUMAN_PARTS;
			if (humanImages_ == null || humanImages_.Length != num)
			{
				humanImages_ = new Image[num][];
			}
			chara %= ClampMin(num, 1);
			if (num > 0 && humanImages_[chara] == null)
			{
				Image[] images = new Image[HUMAN_PARTS];
				System.Array.Copy(resBody_.img, chara * HUMAN_PARTS, images, 0, HUMAN_PARTS);
				humanImages_[chara] = images;
			}
			return num > 0 ? humanImages_[chara] : resBody_.img;
		}

		public void DrawHuman(Graphics g, int x, int y, int seb, int frame, Human human)
		{
			DrawHuman(g, x, y, seb, frame, human.characterIndex_, 0, -1, -1, human.sushi_ == null ? null : human.sushi_.recipe_);
		}

		public void DrawHuman(Graphics g, int x, int y, int seb, int frame, int chara)
		{
			DrawHuman(g, x, y, seb, frame, chara, 0, -1, -1, null);
		}

		public void DrawHuman(Graphics g, int x, int y, int seb, int frame, int chara, int lift)
		{
			DrawHuman(g, x, y, seb, frame, chara, lift, -1, -1, null);
		}

		public void DrawHuman(Graphics g, int x, int y, int seb, int frame, int chara, int lift, int mouth)
		{
			DrawHuman(g, x, y, seb, frame, chara, lift, mouth, -1, null);
		}

		public void DrawHuman(Graphics g, int x, int y, int seb, int frame, int chara, int lift, int mouth, int face)
		{
			DrawHuman(g, x, y, seb, frame, chara, lift, mouth, face, null);
		}

		/// <summary>
		/// Draws a character's body seb at (x, y - lift) with the character's own part images and
		/// physique. face (0 and up) and mouth (0 and up) put a face and a mouth frame of FACE_SEB
		/// on the head; -1 keeps the body's own. A recipe is drawn held in front of the body.
		/// </summary>
		public void DrawHuman(Graphics g, int x, int y, int seb, int frame, int chara, int lift, int mouth, int face, Recipe recipe)
		{
			y -= lift;
			int physique = 0;
			if (chara >= 0 && chara < characters_.Length && characters_[chara] != null)
			{
				physique = characters_[chara].physique_;
			}
			Seb body = resBody_.seb[GetPhysiqueSeb(physique, seb)];
			Image[] images = GetHumanImages(chara);
			body.DrawFrame(g, x, y, images, frame, -1);
			if (face != -1 || mouth != -1)
			{
				int[][] sprites = body.GetSprites(frame);
				for (int i = 0; i < sprites.Length; i++)
				{
					int[] sprite = sprites[i];
					if (sprite[1] != 0)
					{
						continue;
					}
					int hx = x + sprite[6];
					int hy = y + sprite[7];
					if (face != -1)
					{
						resBody_.seb[FACE_SEB].DrawFrame(g, hx, hy, images, face, -1);
					}
					if (mouth != -1)
					{
						resBody_.seb[FACE_SEB].DrawFrame(g, hx, hy, images, 6 + mouth, -1);
					}
					break;
				}
			}
			if (recipe != null)
			{
				DrawMiniRecipe(g, x, y - 6, recipe, true, 0, 0);
			}
		}

		/// <summary>A resident of the town, from resResident_, with the balloon of their talk number when it is set.</summary>
		public void DrawResident(Graphics g, int x, int y, int seb, int frame, int talk)
		{
			resResident_.DrawSeb(g, x, y, seb, frame % ClampMin(resResident_.seb[seb].GetMaxFrame(), 1));
			if (talk > 0 && talk < FUKIDASHITEXT.Length)
			{
				DrawFukidashi(g, x, y - 30, talk, frame);
			}
		}

		// ---- chairs

		/// <summary>A chair's level, 1 to 5, from its comfort (spec 0): 20, 40, 70 and 100 each add one.</summary>
		public int GetChairLevel(ChipModel model)
		{
			return ChairLevel(model.GetSpec(0));
		}

		public int GetChairLevel(Building building)
		{
			return ChairLevel(building.GetSpec(0));
		}

		private static int ChairLevel(int comfort)
		{
			int[] steps = { 20, 40, 70, 100 };
			int level = 1;
			for (int i = 0; i < steps.Length; i++)
			{
				if (comfort >= steps[i])
				{
					level++;
				}
			}
			return level;
		}

		public int GetChairSeb(int level)
		{
			return CHAIR_SEB + Clamp(level, 1, 5) - 1;
		}

		/// <summary>Night light and lamps follow the time of day unless the screen quality is set low (1).</summary>
		public bool IsTimeEffectEnable()
		{
			return GetQualityLevel() != 1;
		}

		/// <summary>
		/// The point DrawChipModel takes to show a building in the middle of an area: centred
		/// across, standing on the area's bottom. The result is a shared buffer.
		/// </summary>
		public int[] GetDrawChipModelPosition(int left, int top, int width, int height, Building building)
		{
			int wn = building.model_.GetWidthNum(building.frame_);
			int hn = building.model_.GetHeightNum(building.frame_);
			getIsometricView_tmp[0] = left + width / 2 - 30 + (wn - hn) * 15;
			getIsometricView_tmp[1] = top + height - 30;
			return getIsometricView_tmp;
		}

		// ---- dishes and icons

		public void DrawMiniRecipe(Graphics g, int x, int y, Recipe recipe, bool center, int u, int v)
		{
			DrawMiniCooks(g, x, y, recipe.cookType_, recipe.contents_, center, u, v);
		}

		public void DrawMiniRecipePlate(Graphics g, int x, int y, Recipe recipe, int plate)
		{
			resGame_.DrawSeb(g, x, y, 9, plate);
			DrawMiniRecipe(g, x, y, recipe, true, 0, 0);
		}

		/// <summary>
		/// The small picture of a dish: every ingredient's 16x16 picture for the cook type, the
		/// base first, each later one 2 px higher. center puts (x, y) in the middle of the
		/// picture; u and v shift the source cell.
		/// </summary>
		private void _drawMiniCooks(Graphics g, int x, int y, int cookType, int[][] list, bool center, int u, int v)
		{
			if (list == null)
			{
				return;
			}
			if (center)
			{
				x -= 8;
				y -= 8;
			}
			int stack = 0;
			for (int i = 0; i < list.Length; i++)
			{
				for (int j = 0; j < list[i].Length; j++)
				{
					int id = list[i][j];
					if (id == -1)
					{
						continue;
					}
					DrawMiniCook(g, x, y - stack, MINI_COOK_IMAGE + cookType, u + id % 16 * 16, v + id / 16 * 16);
					stack += 2;
				}
			}
		}

		/// <summary>An item or plan icon: the gadget id packs seb * 100 + frame.</summary>
		public void DrawIcon(Graphics g, int x, int y, int icon)
		{
			DrawGadget(g, x, y, icon);
		}

		public void DrawIcon(Graphics g, int x, int y, IngredientData ingredient, int cookType, bool frame)
		{
			DrawIcon(g, x, y, ingredient, cookType, frame, false);
		}

		/// <summary>An ingredient's picture for the cook type, with a frame when frame is set; main marks the main ingredient.</summary>
		public void DrawIcon(Graphics g, int x, int y, IngredientData ingredient, int cookType, bool frame, bool main)
		{
			if (frame)
			{
				resCom_.DrawSeb(g, x, y, 50, main ? 1 : 0);
			}
			DrawMiniCook(g, x, y, MINI_COOK_IMAGE + cookType, ingredient.id_ % 16 * 16, ingredient.id_ / 16 * 16);
		}

		/// <summary>The board a dish is shown on.</summary>
		public void DrawCookBg(Graphics g, int x, int y, int w, int h)
		{
			g.SetColor(Graphics.GetColorOfRGB(250, 245, 230));
			g.FillRect(x, y, w, h);
			g.SetColor(Graphics.GetColorOfRGB(200, 180, 150));
			g.DrawRect(x, y, w - 1, h - 1);
		}

		/// <summary>An amount held as a long, drawn as DrawMoney draws an int; larger amounts show the int limit.</summary>
		public void DrawMoney(Graphics g, int x, int y, long value, int anchor, int seb)
		{
			DrawMoney(g, x, y, (int)Clamp(value, int.MinValue, int.MaxValue), anchor, seb);
		}

		// ---- gauges

		/// <summary>A 3 px progress bar, full at max.</summary>
		public void DrawMeter(Graphics g, int x, int y, int w, int value, int max)
		{
			int fill = max <= 0 ? w : Clamp(value * w / max, 0, w);
			g.SetColor(Graphics.GetColorOfRGB(60, 60, 60));
			g.FillRect(x, y, w, 3);
			g.SetColor(Graphics.GetColorOfRGB(80, 200, 80));
			g.FillRect(x, y, fill, 3);
		}

		/// <summary>A 6 px gauge of value out of max; type picks its colour.</summary>
		public void DrawRankingGauge(Graphics g, int x, int y, int w, int value, int max, int type)
		{
			int[][] colors = {
				new int[] { 240, 120, 40 },
				new int[] { 60, 140, 230 },
				new int[] { 80, 190, 80 },
				new int[] { 200, 80, 200 },
			};
			int[] color = colors[type % colors.Length];
			int fill = max <= 0 ? w : Clamp(value * w / max, 0, w);
			g.SetColor(Graphics.GetColorOfRGB(220, 220, 220));
			g.FillRect(x, y, w, 6);
			g.SetColor(Graphics.GetColorOfRGB(color[0], color[1], color[2]));
			g.FillRect(x, y, fill, 6);
			g.SetColor(Graphics.GetColorOfRGB(120, 120, 120));
			g.DrawRect(x, y, w, 6);
		}

		// ---- popup messages

		public void AddPopupMessage(int type, string text)
		{
			AddPopupMessage(type, text, 0, 0, -1, 0, true);
		}

		/// <summary>wait holds the message that many extra ticks.</summary>
		public void AddPopupMessage(int type, string text, int key, int wait)
		{
			AddPopupMessage(type, text, key, wait, -1, 0, true);
		}

		public void AddPopupMessage(int type, string text, int key, int wait, int icon, int iconFrame)
		{
			AddPopupMessage(type, text, key, wait, icon, iconFrame, true);
		}

		/// <summary>Queues a message under the others; sound plays the notice sound.</summary>
		public void AddPopupMessage(int type, string text, int key, int wait, int icon, int iconFrame, bool sound)
		{
			PopupMessage message = new PopupMessage();
			message.type_ = type;
			message.text_ = text;
			message.key_ = key;
			message.time_ = -wait;
			message.icon_ = icon;
			message.iconFrame_ = iconFrame;
			popupMessages_.AddElement(message);
			if (sound)
			{
				PlaySe(7);
			}
		}

		/// <summary>The first message with the key, or null.</summary>
		public PopupMessage GetPopupMessage(int key)
		{
			for (int i = 0; i < popupMessages_.elementCount; i++)
			{
				PopupMessage message = (PopupMessage)popupMessages_.elementData[i];
				if (message.key_ == key)
				{
					return message;
				}
			}
			return null;
		}

		public void RemovePopupMessages(int key)
		{
			for (int i = popupMessages_.elementCount - 1; i >= 0; i--)
			{
				if (((PopupMessage)popupMessages_.elementData[i]).key_ == key)
				{
					popupMessages_.RemoveElementAt(i);
				}
			}
		}

		public void ClearPopupMessages()
		{
			popupMessages_.RemoveAllElements();
		}

		/// <summary>Ages the messages; the oldest leaves once it has been up POPUP_TIME ticks, one at a time.</summary>
		public void UpdatePopupMessage()
		{
			for (int i = 0; i < popupMessages_.elementCount; i++)
			{
				((PopupMessage)popupMessages_.elementData[i]).time_++;
			}
			if (popupMessages_.elementCount > 0 && ((PopupMessage)popupMessages_.elementData[0]).time_ >= POPUP_TIME)
			{
				popupMessages_.RemoveElementAt(0);
			}
		}

		/// <summary>The height the shown messages take.</summary>
		public int GetPopupMessageHeight()
		{
			return popupMessages_.elementCount * POPUP_HEIGHT;
		}

		public void DrawPopupMessage(Graphics g, int bottom, int key)
		{
			DrawPopupMessage(g, bottom, false, key);
		}

		/// <summary>
		/// Draws the messages upward from bottom, newest lowest: the boxes, or with text set the
		/// words (with their colour tags) and icons over them. key -1 shows every message, any other key only its own.
		/// </summary>
		public void DrawPopupMessage(Graphics g, int bottom, bool text, int key)
		{
			int y = bottom;
			for (int i = popupMessages_.elementCount - 1; i >= 0; i--)
			{
				PopupMessage message = (PopupMessage)popupMessages_.elementData[i];
				if (key != -1 && message.key_ != key)
				{
					continue;
				}
				y -= POPUP_HEIGHT;
				int x = 4;
				// A new message slides in from the left over its first 4 ticks.
				if (message.time_ < 4)
				{
					x = Graph.Easing(-236, 4, 4, ClampMin(message.time_, 0), 0);
				}
				if (!text)
				{
					g.SetColor(message.type_ == 2 ? Graphics.GetColorOfRGB(230, 250, 230) : Graphics.GetColorOfRGB(255, 255, 240));
					g.FillRect(x, y, 232, POPUP_HEIGHT - 2);
					g.SetColor(COLOR_RULED_LINE);
					g.DrawRect(x, y, 232, POPUP_HEIGHT - 2);
					continue;
				}
				int tx = x + 4;
				if (message.icon_ != -1)
				{
					resCom_.DrawSeb(g, x + 2, y + 1, message.icon_, message.iconFrame_);
					tx += 16;
				}
				g.SetColor(COLOR_FONT_BLACK);
				g.DrawString2(message.text_, tx, y + 2, 17);
			}
		}

		// ---- effects drawn in the map's depth order

		/// <summary>A burst at a map point: effect kind 0, 16 frames of resCom_ seb 86.</summary>
		public void AddEffectExplosion(int x, int y)
		{
			effect3D_.AddElement(new float[] { 0, x, y, 0, 0, 0, 1f, 16 });
		}

		/// <summary>
		/// num puffs of smoke at a map point, 8 px apart and started 3 ticks apart, drifting by
		/// (vx, vy) a tick as they rise; life scales how long they last (40 ticks at 1): effect
		/// kind 1, resCom_ seb 87.
		/// </summary>
		public void AddEffectSmoke(int x, int y, int num, int vx, int vy, float life)
		{
			for (int i = 0; i < num; i++)
			{
				effect3D_.AddElement(new float[] { 1, x + (i * 2 - num + 1) * 4, y, vx, vy, -i * 3, life, ClampMin((int)(40 * life), 1) });
			}
		}

		/// <summary>Ages the map effects, {kind, x, y, vx, vy, age, life scale, life ticks}, and drops the finished ones.</summary>
		public void UpdateEffect3D()
		{
			for (int i = effect3D_.elementCount - 1; i >= 0; i--)
			{
				float[] effect = (float[])effect3D_.elementData[i];
				effect[5]++;
				if (effect[5] > 0)
				{
					effect[1] += effect[3];
					effect[2] += effect[4] - 0.5f;
				}
				if (effect[5] >= effect[7])
				{
					effect3D_.RemoveElementAt(i);
				}
			}
		}

		/// <summary>
		/// Puts the started map effects inside rect {x, y, w, h} into z-list zlist as resCom_
		/// objects in front of what stands at their point; work is added to their depth.
		/// </summary>
		public void DrawEffect3D(int zlist, int work, int[] rect)
		{
			for (int i = 0; i < effect3D_.elementCount; i++)
			{
				float[] effect = (float[])effect3D_.elementData[i];
				if (effect[5] < 0)
				{
					continue;
				}
				int x = (int)effect[1];
				int y = (int)effect[2];
				if (x < rect[0] - 30 || rect[0] + rect[2] + 30 < x || y < rect[1] - 30 || rect[1] + rect[3] + 30 < y)
				{
					continue;
				}
				int seb = effect[0] == 0 ? 86 : 87;
				int frame = (int)effect[5] * resCom_.seb[seb].GetMaxFrame() / (int)effect[7];
				InsertGameObject(zlist, 4, -1, (y + 30) * ZSCALE + work, seb, frame, x, y, 0, -1, 255);
			}
		}
	}
}
