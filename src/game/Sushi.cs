/*
 * Tracks one item on a lane: its recipe, position, state, flag bits and the order it is tied to.
 * Serialization stores the recipe as an AppData serialize id and the order as an index into
 * humans_[1]; Deserialize cannot link the order yet, so it queues a pair of this sushi and the
 * index in the static buffer_ for later resolution. Back, Lost and Collect all set STATE_DESTROY,
 * drop this sushi from the game form's focus and detach it from the order queue.
 */
using game;
using System;
using java.util;
using data;
using main;
using java.lang;
using util = kairo.unity.util;
using kairo.unity.util;

namespace game
{
	public class Sushi
	{
		public const int STATE_LANE = 0;

		public const int STATE_GET = 1;

		public const int STATE_TABLE = 2;

		public const int STATE_PLACE = 3;

		public const int STATE_COOK = 4;

		public const int STATE_DESTROY = 5;

		public const int FLAG_LOCK = 1;

		public const int FLAG_COOK = 2;

		public const int FLAG_PLATE = 4;

		public Lane lane_;

		public Recipe recipe_;

		public int pos_;

		public int flag_;

		public Human order_;

		public int state_;

		/// <summary>
		/// Must be created before Deserialize runs; collects the pending order links, where an
		/// index of -1 means no order.
		/// </summary>
		public static FastVector buffer_;

		public Sushi()
		{
			recipe_ = null;
			// New sushi start with FLAG_COOK and FLAG_PLATE set, value 6.
			flag_ = FLAG_COOK | FLAG_PLATE;
		}

		public Sushi(Lane lane)
		{
			lane_ = lane;
			recipe_ = null;
			flag_ = FLAG_COOK | FLAG_PLATE;
		}

		public Sushi(Lane lane, Recipe recipe)
		{
			lane_ = lane;
			recipe_ = recipe;
			flag_ = FLAG_COOK | FLAG_PLATE;
		}

		public void Serialize(java.io.OutputStream os)
		{
			AppData appData = AppData.GetInstance();
			kairo.unity.util.StreamUtil.WriteInt(os, appData.GetRecipeSerializeId(recipe_));
			kairo.unity.util.StreamUtil.WriteInt(os, pos_);
			kairo.unity.util.StreamUtil.WriteInt(os, state_);
			kairo.unity.util.StreamUtil.WriteInt(os, flag_);
			if (order_ == null)
			{
				kairo.unity.util.StreamUtil.WriteInt(os, -1);
			}
			else
			{
				kairo.unity.util.StreamUtil.WriteInt(os, appData.humans_[1].IndexOf(order_));
			}
		}

		public void Deserialize(java.io.InputStream stream)
		{
            AppData appData = AppData.GetInstance();
            recipe_ = (Recipe)appData.recipeSerializeBuffer_.elementData[kairo.unity.util.StreamUtil.ReadInt(stream)];
			pos_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			state_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			flag_ = kairo.unity.util.StreamUtil.ReadInt(stream);
			order_ = null;
			int index = kairo.unity.util.StreamUtil.ReadInt(stream);
			buffer_.AddElement(new object[]
			{
				this,
				new JInteger(index)
			});
		}

		public int GetPrice()
		{
			return recipe_.GetPrice();
		}

		public bool Check(int bits)
		{
			return kairo.unity.util.BitUtil.Check(flag_, bits);
		}

		public void On(int bits)
		{
			flag_ |= bits;
		}

		public void Off(int bits)
		{
			flag_ = kairo.unity.util.BitUtil.Off(flag_, bits);
		}

		public void Back()
		{
            AppData appData = AppData.GetInstance();
            state_ = STATE_DESTROY;
			if (appData.frmGame_.focusSushi_ == this)
			{
				appData.frmGame_.focusSushi_ = null;
			}
			OrderEraseCheck();
		}

		public void Lost()
		{
            AppData appData = AppData.GetInstance();
            state_ = STATE_DESTROY;
			if (appData.frmGame_.focusSushi_ == this)
			{
				appData.frmGame_.focusSushi_ = null;
			}
			// Lost also bumps a saved counter; Collect reaches it too, after adding the recipe to
			// collect_.
			appData.save_.ints[54]++;
			OrderEraseCheck();
		}

		public void Collect()
		{
            AppData appData = AppData.GetInstance();
            appData.collect_.AddElement(recipe_);
			Lost();
		}

		/// <summary>
		/// Clears slot 2 of every order queue entry that points at this sushi, leaving the entries
		/// themselves queued, then forgets order_.
		/// </summary>
		internal void OrderEraseCheck()
		{
			if (order_ == null)
			{
				return;
			}
			AppData appData = AppData.GetInstance();
			for (int i = 0; i < appData.orderQueue_.elementCount; i++)
			{
				object[] array = (object[])appData.orderQueue_.elementData[i];
				if (array[2] == this)
				{
					array[2] = null;
				}
			}
			order_ = null;
		}
	}
}
