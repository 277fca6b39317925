// Stand-in for the framework's text boxes (kairo.unity.ui): TextLayout wraps text to its width in
// Font's fixed-width metric, shows it a page (as many lines as its height holds) at a time and
// types it out a few characters a frame; Balloon is a speech balloon. Neither draws anything: what
// is visible goes to the Graphics' text, one entry a line.
using System;
using System.Collections.Generic;
using System.Text;

namespace kairo.unity.ui
{
	public class TextLayout
	{
		private readonly bool paging_ = true, clip_ = true;
		private float width_, height_;
		private int fontSize_ = Font.DEFAULT_SIZE;
		private int lineSpace_;
		private int speed_;
		private int checkSize_;
		private string text_ = "";
		private List<string> lines_ = new List<string>();
		private int length_;
		private int shown_;
		private int typed_;

		/// <summary>Shows a page at a time, turning with the typing, and no line past the height.</summary>
		public TextLayout()
		{
		}

		/// <summary>Without paging the page shown is the one Draw's offset names; without clipping
		/// every line from there on is shown.</summary>
		public TextLayout(bool paging, bool clip)
		{
			paging_ = paging;
			clip_ = clip;
		}

		public void SetSize(float width, float height)
		{
			width_ = width;
			height_ = height;
			Layout();
		}

		public void SetFontSize(int size)
		{
			fontSize_ = size;
			Layout();
		}

		public void SetLineSpace(int lineSpace) { lineSpace_ = lineSpace; }
		/// <summary>Thousandths of a character typed a frame (1000 is one a frame); 0 shows all at once.</summary>
		public void SetSpeed(int speed) { speed_ = speed; }
		public void SetAnchor(int anchor) { }
		public void SetColor(int color) { }
		/// <summary>-1 shows every line, past the height, instead of a page at a time.</summary>
		public void SetTextCheckSize(int checkSize) { checkSize_ = checkSize; }

		/// <summary>Takes a new text, with nothing of it typed yet.</summary>
		public void SetText(string text)
		{
			text_ = text ?? "";
			shown_ = 0;
			typed_ = 0;
			Layout();
		}

		/// <summary>Types the next characters.</summary>
		public void Frame()
		{
			if (speed_ <= 0)
			{
				Flush();
				return;
			}
			typed_ += speed_;
			shown_ = Math.Min(length_, shown_ + typed_ / 1000);
			typed_ %= 1000;
		}

		public void Flush() { shown_ = length_; }
		public bool IsEnd() { return shown_ >= length_; }

		/// <summary>Draws the page the typing has reached.</summary>
		public void Draw(Graphics g, float x, float y)
		{
			Draw(g, x, y, 0);
		}

		/// <summary>Draws the lines from offset pixels down the text (and, with paging, down the pages
		/// the typing has turned): as many as the height holds, or all of them with clipping or the
		/// size check (SetTextCheckSize(-1)) off.</summary>
		public void Draw(Graphics g, float x, float y, int offset)
		{
			int perPage = LinesPerPage();
			int first = Math.Max(0, offset / (fontSize_ + lineSpace_));
			if (paging_ && checkSize_ != -1)
			{
				int line = 0;
				for (int done = 0; line < lines_.Count - 1 && done + lines_[line].Length < shown_; line++)
				{
					done += lines_[line].Length;
				}
				first += line / perPage * perPage;
			}
			DrawLines(g, first, clip_ && checkSize_ != -1 ? perPage : lines_.Count - first);
		}

		/// <summary>The height of the whole text, in pixels.</summary>
		public int GetHeight()
		{
			return lines_.Count == 0 ? 0 : lines_.Count * (fontSize_ + lineSpace_) - lineSpace_;
		}

		/// <summary>Adds the typed part of count lines from first to the Graphics' text.</summary>
		private void DrawLines(Graphics g, int first, int count)
		{
			int before = 0;
			for (int i = 0; i < first && i < lines_.Count; i++)
			{
				before += lines_[i].Length;
			}
			for (int i = first; i < first + count && i < lines_.Count; i++)
			{
				int visible = Math.Min(lines_[i].Length, shown_ - before);
				if (visible > 0)
				{
					g.AddText(lines_[i].Substring(0, visible));
				}
				before += lines_[i].Length;
			}
		}

		/// <summary>Draws a whole text, wrapped to width, as much of it as height holds.</summary>
		public static void Draw(Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor)
		{
			Draw(null, g, text, x, y, width, height, color, lineSpace, anchor);
		}

		/// <summary>As above, in the font the spec (MyFormBase.LF) names.</summary>
		public static void Draw(string spec, Graphics g, string text, float x, float y, float width, float height, int color, int lineSpace, int anchor)
		{
			TextLayout layout = new TextLayout();
			layout.fontSize_ = g.GetFont(spec).GetSize();
			layout.SetLineSpace(lineSpace);
			layout.SetAnchor(anchor);
			layout.SetColor(color);
			layout.SetSize(width, height);
			layout.SetText(text);
			layout.Flush();
			layout.DrawLines(g, 0, layout.LinesPerPage());
		}

		/// <summary>At least one line a page.</summary>
		private int LinesPerPage()
		{
			return Math.Max(1, (int)((height_ + lineSpace_) / (fontSize_ + lineSpace_)));
		}

		/// <summary>Breaks the visible text into lines no wider than the width (an empty text has
		/// none): at a line break or tab, else before the character that would overflow (after the last space when the line
		/// has one). A line holds at least one character.</summary>
		private void Layout()
		{
			lines_ = new List<string>();
			string text = Visible(text_);
			StringBuilder line = new StringBuilder();
			float lineWidth = 0;
			length_ = 0;
			foreach (char c in text)
			{
				if (c == '\n' || c == '\t' || c == '\r')
				{
					if (c != '\r')
					{
						AddLine(line.ToString());
						line.Clear();
						lineWidth = 0;
					}
					continue;
				}
				float w = Font.CharWidth(c, fontSize_);
				if (width_ > 0 && line.Length > 0 && lineWidth + w > width_)
				{
					if (c == ' ')
					{
						// A space that overflows ends the line it follows.
						AddLine(line.Append(c).ToString());
						line.Clear();
						lineWidth = 0;
						continue;
					}
					string s = line.ToString();
					int space = s.LastIndexOf(' ');
					int cut = space > 0 ? space + 1 : s.Length;
					AddLine(s.Substring(0, cut));
					line.Remove(0, cut);
					lineWidth = Font.StringWidth(line.ToString(), fontSize_);
				}
				line.Append(c);
				lineWidth += w;
			}
			if (line.Length > 0)
			{
				AddLine(line.ToString());
			}
			if (shown_ > length_)
			{
				shown_ = length_;
			}
		}

		private void AddLine(string line)
		{
			lines_.Add(line);
			length_ += line.Length;
		}

		/// <summary>The text without its markup: a tag is '&lt;' then a letter or '/' up to '&gt;'
		/// (such as &lt;co=255,0,0&gt; and &lt;/co&gt;); &lt;br&gt; is a line break.</summary>
		internal static string Visible(string text)
		{
			if (text == null)
			{
				return "";
			}
			StringBuilder visible = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				int end = text.IndexOf('>', i + 1);
				if (text[i] == '<' && end > i + 1 && (char.IsLetter(text[i + 1]) || text[i + 1] == '/'))
				{
					if (string.Compare(text, i, "<br>", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
					{
						visible.Append('\n');
					}
					i = end;
					continue;
				}
				visible.Append(text[i]);
			}
			return visible.ToString();
		}
	}

	public class RectangleF
	{
		public float left, top, right, bottom;

		public RectangleF(float left, float top, float right, float bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
	}

	/// <summary>A speech balloon round a text, with room left and right of it: for a sprite frame,
	/// or drawn by the caller.</summary>
	public class Balloon
	{
		/// <summary>Draws into the room left and right of the text; y is the text's top.</summary>
		public delegate void SpaceDrawer(Graphics g, float y, RectangleF left, RectangleF right);

		private readonly string text_;
		private int spaceLeft_, spaceRight_, spaceTop_, spaceBottom_;
		private SpaceDrawer drawer_;

		public Balloon(string text, int color)
		{
			text_ = text ?? "";
		}

		/// <summary>Room for a sprite frame left of the text, as wide as the frame, moved by x, y.</summary>
		public void SetSpace(Image[] images, int margin, Seb seb, int frame, int x, int y, SpaceDrawer drawer)
		{
			spaceLeft_ = margin + (seb != null ? seb.GetBoundingRect(frame)[2] : 0);
			drawer_ = drawer;
		}

		public void SetSpace(int left, int right, int top, int bottom, SpaceDrawer drawer)
		{
			spaceLeft_ = left;
			spaceRight_ = right;
			spaceTop_ = top;
			spaceBottom_ = bottom;
			drawer_ = drawer;
		}

		/// <summary>The balloon centred on x with its bottom at y.</summary>
		public void Draw(Graphics g, float x, float y)
		{
			Font font = g.GetFont(null);
			string[] lines = TextLayout.Visible(text_).Split('\n');
			float textWidth = 0;
			foreach (string line in lines)
			{
				textWidth = Math.Max(textWidth, font.StringWidthF(line));
				g.AddText(line);
			}
			float width = spaceLeft_ + textWidth + spaceRight_;
			float height = spaceTop_ + lines.Length * font.GetHeight() + spaceBottom_;
			float left = x - width / 2;
			float top = y - height + spaceTop_;
			if (drawer_ != null)
			{
				RectangleF leftSpace = new RectangleF(left, top, left + spaceLeft_, top + height);
				RectangleF rightSpace = new RectangleF(left + spaceLeft_ + textWidth, top, left + width, top + height);
				drawer_(g, top, leftSpace, rightSpace);
			}
		}
	}
}
