// Stand-in for the framework's screen classes (kairo.unity.ui): Canvas keeps the key state the host
// presses and the two soft-key labels; Graphics is a renderer stand-in that draws nothing, keeps the
// state its callers read back (origin, colour, clip, render mode, matrix) and keeps, in draw order,
// the text each frame draws; Font measures text in a fixed-width metric; Dialog is the system
// dialog, which the host prints.
using System;
using System.Collections.Generic;

namespace kairo.unity.ui
{
	/// <summary>Key state by bit: 0-9 the digits, 10 '*', 11 '#', 16 left, 17 up, 18 right, 19 down,
	/// 20 select, 21 soft1, 22 soft2.</summary>
	public class Canvas
	{
		public const int NKEY_L = 1 << 16;
		public const int NKEY_U = 1 << 17;
		public const int NKEY_R = 1 << 18;
		public const int NKEY_D = 1 << 19;
		public const int NKEY_B = 1 << 20;
		private const int REPEAT_DELAY = 8;
		private const int REPEAT_INTERVAL = 2;

		private static Canvas instance_;
		private int keys_, nextKeys_, lastKeys_;
		private int holdFrames_;
		private string softLabelL_ = "", softLabelR_ = "";
		public static string lastUrl_;

		public static Canvas GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Canvas();
			}
			return instance_;
		}

		/// <summary>Takes the keys pressed for the coming frame.</summary>
		public void BeginFrame()
		{
			lastKeys_ = keys_;
			keys_ = nextKeys_;
			holdFrames_ = keys_ != 0 && keys_ == lastKeys_ ? holdFrames_ + 1 : 0;
		}

		/// <summary>Holds the keys for the next frame (the host's typed key).</summary>
		public void SetNextKeys(int keys) { nextKeys_ = keys; }

		public void KeyDown(int key, bool down)
		{
			keys_ = down ? keys_ | key : keys_ & ~key;
		}

		public int GetKeypadState() { return keys_; }
		public bool CheckKeyState(int key) { return (keys_ & key) != 0; }
		public bool CheckKeyPulse(int key) { return (keys_ & ~lastKeys_ & key) != 0; }

		public bool CheckKeyRepeat(int key)
		{
			if (CheckKeyPulse(key))
			{
				return true;
			}
			return CheckKeyState(key) && holdFrames_ >= REPEAT_DELAY && (holdFrames_ - REPEAT_DELAY) % REPEAT_INTERVAL == 0;
		}

		public void SetSoftLabel(string left, string right)
		{
			softLabelL_ = left ?? "";
			softLabelR_ = right ?? "";
		}
		public string GetSoftLabelL() { return softLabelL_; }
		public string GetSoftLabelR() { return softLabelR_; }
		public void SetBackground(int color) { }
		public void SetDisplayCurrent(object display) { }
		/// <summary>No browser here: the address is only kept.</summary>
		public static void OpenBrowser(string url) { lastUrl_ = url; }
	}

	/// <summary>Renderer stand-in: keeps the text each frame draws, in draw order. Anchors: 1 left,
	/// 2 horizontal centre, 4 right, 16 top, 32 vertical centre, 64 bottom (0 is left and top).
	/// A font spec (MyFormBase.LF) is "size,x offset,y offset", any part may be empty.</summary>
	public class Graphics
	{
		public const int RENDER_NORMAL = 0;
		public const int RENDER_ALPHA = 1;

		private static Graphics instance_;
		private readonly List<string> texts_ = new List<string>();
		private readonly Font font_ = new Font(Font.DEFAULT_SIZE);
		private int color_;
		private int originX_, originY_;
		private readonly Stack<int[]> origins_ = new Stack<int[]>();
		private float[] clip_;
		private readonly Stack<float[]> clips_ = new Stack<float[]>();
		private int renderOperator_ = RENDER_NORMAL, renderSrc_ = 255, renderDst_ = 0;
		private readonly Stack<int[]> renderModes_ = new Stack<int[]>();
		private Matrix matrix_ = new Matrix();
		private readonly Stack<Matrix> matrices_ = new Stack<Matrix>();
		private readonly graphics.MeshManager meshManager_ = new graphics.MeshManager();

		/// <summary>The screen's graphics; an image's own comes from Image.GetGraphics.</summary>
		public static Graphics GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new Graphics();
			}
			return instance_;
		}

		public void BeginFrame() { texts_.Clear(); }
		public List<string> GetTexts() { return texts_; }
		internal void AddText(string text) { texts_.Add(text ?? ""); }

		public static int GetColorOfRGB(int r, int g, int b) { return (r << 16) | (g << 8) | b; }
		public static int GetColorOfRGB(int r, int g, int b, int a) { return (a << 24) | GetColorOfRGB(r, g, b); }
		public void SetColor(int color) { color_ = color; }
		public void SetColor(int r, int g, int b) { color_ = GetColorOfRGB(r, g, b); }
		public void SetColor(int r, int g, int b, int a) { color_ = GetColorOfRGB(r, g, b, a); }
		public int GetColor() { return color_; }

		/// <summary>The top-left corner of a width x height box placed at x,y by the anchor.</summary>
		public static float[] GetAnchorPositionF(float x, float y, float width, float height, int anchor)
		{
			if ((anchor & 2) != 0)
			{
				x -= width / 2;
			}
			else if ((anchor & 4) != 0)
			{
				x -= width;
			}
			if ((anchor & 32) != 0)
			{
				y -= height / 2;
			}
			else if ((anchor & 64) != 0)
			{
				y -= height;
			}
			return new float[] { x, y };
		}

		public void SetOrigin(int x, int y) { originX_ = x; originY_ = y; }
		public int GetOriginX() { return originX_; }
		public int GetOriginY() { return originY_; }

		/// <summary>Keeps the origin for PopOrigin and sets a new one, added to the old when relative.</summary>
		public void PushOrigin(int x, int y, bool relative)
		{
			origins_.Push(new int[] { originX_, originY_ });
			SetOrigin(relative ? originX_ + x : x, relative ? originY_ + y : y);
		}

		public void PopOrigin()
		{
			int[] origin = origins_.Pop();
			SetOrigin(origin[0], origin[1]);
		}

		/// <summary>The clip, in screen coordinates: x, y, width, height; null when there is none.</summary>
		internal float[] GetClip() { return clip_; }

		public void SetClip(float x, float y, float width, float height)
		{
			clip_ = new float[] { originX_ + x, originY_ + y, width, height };
		}

		/// <summary>Keeps the clip for PopClip and clips to the rectangle, within the old clip when
		/// intersect is set.</summary>
		public void ClipRect(float x, float y, float width, float height, bool intersect)
		{
			clips_.Push(clip_);
			float[] old = clip_;
			SetClip(x, y, width, height);
			if (intersect && old != null)
			{
				float left = Math.Max(old[0], clip_[0]);
				float top = Math.Max(old[1], clip_[1]);
				float right = Math.Min(old[0] + old[2], clip_[0] + clip_[2]);
				float bottom = Math.Min(old[1] + old[3], clip_[1] + clip_[3]);
				clip_ = new float[] { left, top, Math.Max(0, right - left), Math.Max(0, bottom - top) };
			}
		}

		public void PopClip() { clip_ = clips_.Count > 0 ? clips_.Pop() : null; }
		public void ClearClip() { clip_ = null; }

		public void SetImageClip(float x, float y, float width, float height) { }
		public void ClearImageClip() { }

		/// <summary>Operator 0 is plain, 1 alpha blending; src and dst are the blend ratios (0-255).</summary>
		public void SetRenderMode(int op, int src, int dst)
		{
			renderOperator_ = op;
			renderSrc_ = src;
			renderDst_ = dst;
		}

		public void SetRenderMode(int op, int src) { SetRenderMode(op, src, 255 - src); }
		public void SetRenderMode() { SetRenderMode(RENDER_NORMAL, 255, 0); }
		public int GetRenderModeOperator() { return renderOperator_; }
		public int GetRenderModeSrcRatio() { return renderSrc_; }

		public void PushRenderMode(int op, int src, int dst)
		{
			renderModes_.Push(new int[] { renderOperator_, renderSrc_, renderDst_ });
			SetRenderMode(op, src, dst);
		}

		public void PopRenderMode()
		{
			int[] mode = renderModes_.Pop();
			SetRenderMode(mode[0], mode[1], mode[2]);
		}

		/// <summary>Keeps the matrix for PopMatrix and goes on in the space of m within it.</summary>
		public void PushMatrix(Matrix m)
		{
			matrices_.Push(matrix_);
			matrix_ = matrix_.Multiply(m);
		}

		public void PopMatrix() { matrix_ = matrices_.Pop(); }

		/// <summary>Turns a screen point into the coordinates of the current matrix.</summary>
		public void BeginLocalCoordination(ref int x, ref int y)
		{
			x = (int)matrix_.InverseX(x);
			y = (int)matrix_.InverseY(y);
		}

		/// <summary>Nothing is kept by BeginLocalCoordination, so nothing is undone.</summary>
		public void EndLocalCoordination() { }

		/// <summary>A point of the current origin and matrix on the screen.</summary>
		internal float ScreenX(float x) { return matrix_.X(originX_ + x); }
		internal float ScreenY(float y) { return matrix_.Y(originY_ + y); }

		public graphics.MeshManager GetMeshManager() { return meshManager_; }
		public void SetSharpnessEnable(bool enable) { }
		public void SetSharpnessEnable(bool enable, int level, int width, int height) { }
		public void BeginGLRender(bool clear) { }
		public void EndGLRender(bool flush) { }
		public void Dispose(bool disposeImage) { }

		/// <summary>The font text is measured with; a spec gives one of that size.</summary>
		public Font GetFont(string spec)
		{
			return spec == null ? font_ : new Font(Font.SizeOfSpec(spec, font_.GetSize()));
		}

		public void DrawString(string text, float x, float y) { AddText(text); }
		public void DrawString(string text, float x, float y, int anchor) { AddText(text); }
		public void DrawString(string spec, string text, float x, float y, int anchor) { AddText(text); }
		public void DrawString(long value, float x, float y, int anchor) { AddText(value.ToString()); }

		/// <summary>Text with colour tags (&lt;co=r,g,b&gt;...&lt;/co&gt;); the tags are not shown.</summary>
		public void DrawString2(string text, float x, float y, int anchor) { AddText(TextLayout.Visible(text)); }
		public void DrawString2(string spec, string text, float x, float y, int anchor) { AddText(TextLayout.Visible(text)); }
		public void DrawStringBold(string text, float x, float y, int color, int anchor) { AddText(text); }
		public void DrawStringBold(string spec, string text, float x, float y, int color, int anchor) { AddText(text); }

		public void DrawLine(float x1, float y1, float x2, float y2) { }
		public void DrawLine(float x1, float y1, float x2, float y2, float width) { }
		public void DrawRect(float x, float y, float width, float height) { }
		public void DrawRect2(float x, float y, float width, float height) { }
		public void DrawRectPoint(float left, float top, float right, float bottom) { }
		public void FillRect(float x, float y, float width, float height) { }
		public void FillRectPoint(float left, float top, float right, float bottom) { }
		public void FillRoundRect(float x, float y, float width, float height, float radius) { }
		public void FillArc(float x, float y, float width, float height, int startAngle, int arcAngle) { }
		public void DrawImage(Image image, float x, float y) { }
		public void DrawImage(Image image, float x, float y, int u, int v, int width, int height) { }
		public void DrawScaledImage(Image image, float x, float y, float width, float height, int u, int v, int srcWidth, int srcHeight) { }
	}

	/// <summary>A scale and move: a point p of its space is p * s + t on the screen.</summary>
	public class Matrix
	{
		private static readonly Matrix temporary_ = new Matrix();
		internal float sx_ = 1, sy_ = 1, tx_, ty_;

		/// <summary>A scale by sx, sy about the point cx, cy, in a shared matrix the next call reuses.</summary>
		public static Matrix ScaleTemporary(float sx, float sy, float cx, float cy)
		{
			temporary_.sx_ = sx;
			temporary_.sy_ = sy;
			temporary_.tx_ = cx - cx * sx;
			temporary_.ty_ = cy - cy * sy;
			return temporary_;
		}

		/// <summary>This matrix applied after m, as a new matrix.</summary>
		internal Matrix Multiply(Matrix m)
		{
			Matrix result = new Matrix();
			result.sx_ = sx_ * m.sx_;
			result.sy_ = sy_ * m.sy_;
			result.tx_ = sx_ * m.tx_ + tx_;
			result.ty_ = sy_ * m.ty_ + ty_;
			return result;
		}

		internal float X(float x) { return x * sx_ + tx_; }
		internal float Y(float y) { return y * sy_ + ty_; }
		internal float InverseX(float x) { return sx_ == 0 ? 0 : (x - tx_) / sx_; }
		internal float InverseY(float y) { return sy_ == 0 ? 0 : (y - ty_) / sy_; }
	}

	/// <summary>A fixed-width metric: a half-width character is half the size wide, any other
	/// character the size; a line is the size high.</summary>
	public class Font
	{
		public const int DEFAULT_SIZE = 12;
		private int size_;

		public Font(int size) { size_ = size; }

		public int GetSize() { return size_; }
		public void SetSize(int size, bool apply) { size_ = size; }
		public int GetHeight() { return size_; }
		public float StringWidthF(string text) { return StringWidth(text, size_); }
		public int StringWidth(string text) { return (int)Math.Ceiling(StringWidthF(text)); }

		internal static float CharWidth(char c, int size)
		{
			bool half = c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F);
			return half ? size / 2f : size;
		}

		internal static float StringWidth(string text, int size)
		{
			float width = 0;
			foreach (char c in text ?? "")
			{
				width += CharWidth(c, size);
			}
			return width;
		}

		/// <summary>The size a font spec names ("10,,+1" is 10), or the given one when it names none.</summary>
		internal static int SizeOfSpec(string spec, int size)
		{
			int named;
			string first = spec == null ? "" : spec.Split(',')[0].Trim();
			return int.TryParse(first, out named) && named > 0 ? named : size;
		}
	}

	/// <summary>The system's message box; the host prints it.</summary>
	public class Dialog
	{
		public static readonly List<string> shown_ = new List<string>();
		private string title_;
		private string text_ = "";

		public Dialog(int type, string title) { title_ = title; }
		public void SetText(string text) { text_ = text; }
		public void Show() { shown_.Add(title_ + ": " + text_); }
	}
}
