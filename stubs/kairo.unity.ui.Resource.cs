// Stand-in for the framework's images and sprite sets (kairo.unity.ui): the pictures, sprites and
// sounds live in resource records this build does not have, so every image, sprite set (Seb) and
// sound a ResourceManager holds is a blank placeholder of a plausible size, and drawing one draws
// nothing.
using System;
using kairo.unity.media;

namespace kairo.unity.ui
{
	/// <summary>A blank picture of a given size.</summary>
	public class Image
	{
		public enum Format { ALPHA = 3 }
		public enum Filter { NONE = -1 }

		private readonly int width_, height_;
		private Graphics graphics_;

		public Image(int width, int height)
		{
			width_ = width;
			height_ = height;
		}

		public static Image CreateImage(int width, int height, Format format, Filter filter)
		{
			return new Image(width, height);
		}

		/// <summary>A graphics drawing into this image; what it draws is not the screen's text.</summary>
		public Graphics GetGraphics()
		{
			if (graphics_ == null)
			{
				graphics_ = new Graphics();
			}
			return graphics_;
		}

		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }
		public void SetTransparentColor(int color) { }
		public void SetTransparentEnabled(bool enabled) { }
		public void Clear(int x, int y, int width, int height, int color) { }
		public void Dispose() { graphics_ = null; }

		/// <summary>The part of the image that holds pixels: [1],[2] its corner, [3],[4] the image's
		/// size, [5],[6] the part's size. A blank image counts as whole.</summary>
		public int[] GetOptimize(int x, int y, int alpha)
		{
			return new int[] { 0, 0, 0, width_, height_, width_, height_ };
		}
	}

	/// <summary>A set of sprite frames. A sprite is {layer, image index (negative for none), source
	/// x, source y, width, height, offset x, offset y}. A placeholder has one frame of one sprite.</summary>
	public class Seb
	{
		private const int SIZE = 16;
		private readonly ResourceManager manager_;
		private readonly int[][][] frames_;
		private int curFrame_;

		public Seb(ResourceManager manager)
		{
			manager_ = manager;
			frames_ = new int[][][] { new int[][] { new int[] { 0, 0, 0, 0, SIZE, SIZE, -SIZE / 2, -SIZE } } };
		}

		public ResourceManager GetManager() { return manager_; }
		public int GetMaxFrame() { return frames_.Length; }
		public int GetLayersNum() { return frames_[curFrame_].Length; }
		public void SetCurFrame(int frame) { curFrame_ = Frame(frame); }
		public void Frame() { curFrame_ = (curFrame_ + 1) % frames_.Length; }
		public int[][] GetSprites(int frame) { return frames_[Frame(frame)]; }
		/// <summary>A frame's sprite on a layer; a blank set answers its one blank sprite for any layer.</summary>
		public int[] GetSprite(int frame, int layer) { int[][] sprites = frames_[Frame(frame)]; return sprites[Math.Min(layer, sprites.Length - 1)]; }
		/// <summary>A frame's first sprite.</summary>
		public int[] GetSprite(int frame) { return GetSprite(frame, 0); }

		private int Frame(int frame) { return ((frame % frames_.Length) + frames_.Length) % frames_.Length; }

		/// <summary>The current frame's box: left, top, right, bottom.</summary>
		public int[] GetBoundingRect()
		{
			short[] rect = GetBoundingRect(curFrame_);
			return new int[] { rect[0], rect[1], rect[0] + rect[2], rect[1] + rect[3] };
		}

		/// <summary>A frame's box: x, y, width, height, around all its sprites.</summary>
		public short[] GetBoundingRect(int frame)
		{
			int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
			foreach (int[] sprite in GetSprites(frame))
			{
				left = Math.Min(left, sprite[6]);
				top = Math.Min(top, sprite[7]);
				right = Math.Max(right, sprite[6] + sprite[4]);
				bottom = Math.Max(bottom, sprite[7] + sprite[5]);
			}
			return new short[] { (short)left, (short)top, (short)(right - left), (short)(bottom - top) };
		}

		public void Draw(Graphics g, float x, float y, Image[] images) { }
		public void Draw(Graphics g, float x, float y, Image[] images, int anchor) { }
		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame) { }
		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame, int anchor) { }
	}

	/// <summary>The images, sprite sets and sounds named by a resource's index files.</summary>
	public class ResourceManager
	{
		/// <summary>Slots of each kind: the data tables name sprite sets modulo 1000.</summary>
		private const int SLOTS = 1000;
		private const int IMAGE_SIZE = 256;
		public Image[] img;
		public Seb[] seb;
		public SoundBase[] sound;

		/// <summary>The names of the index files (images, sprite sets, ...); null where there is none.</summary>
		public ResourceManager(params string[] names)
		{
			img = new Image[SLOTS];
			seb = new Seb[SLOTS];
			sound = new SoundBase[SLOTS];
			for (int i = 0; i < SLOTS; i++)
			{
				img[i] = new Image(IMAGE_SIZE, IMAGE_SIZE);
				seb[i] = new Seb(this);
				sound[i] = new SoundBase();
			}
		}

		/// <summary>Reads the parts (1 images, 2 sprite sets) from a resource record. The record's
		/// format is not known here, so the placeholders stay.</summary>
		public void Load(byte[][] record, int parts) { }

		public void Dispose() { }

		public void DrawSeb(Graphics g, float x, float y, int index) { }
		public void DrawSeb(Graphics g, float x, float y, int index, int frame) { }
		public void DrawSeb(Graphics g, float x, float y, int index, int frame, int anchor) { }
		public void DrawSebAnchor(Graphics g, float x, float y, int index, int anchor) { }
		public void DrawSebAnchor(Graphics g, float x, float y, int index, int frame, int anchor) { }
	}
}
