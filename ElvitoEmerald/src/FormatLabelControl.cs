using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Elvito.Emerald {
	/// <summary>
	/// A label that draws a small markup subset: &lt;b&gt;, &lt;i&gt;, &lt;br&gt;, &lt;hr /&gt;,
	/// &lt;font face size color&gt; and &lt;a href&gt;, with word wrap. Text returns the markup as set.
	/// A click on a link raises ClickLink.
	/// </summary>
	public class FormatLabelControl : Control {
		/// <summary>
		/// Three alternatives: a tag (with an optional slash, a name and raw attributes), a word
		/// together with its trailing whitespace, or a run of whitespace. A "&lt;" that starts no
		/// tag matches nothing and is dropped, as is any tag without a branch below.
		/// </summary>
		private static readonly Regex Tokens = new Regex("<(/?)(\\w+)([^>]*)>|[^<\\s]+\\s*|\\s+");
		/// <summary>
		/// Only double-quoted values are read.
		/// </summary>
		private static readonly Regex Attributes = new Regex("(\\w+)\\s*=\\s*\"([^\"]*)\"");

		/// <summary>
		/// One laid-out piece: a word, or a rule when Text is null.
		/// </summary>
		private class Piece {
			public string Text;
			public Font Font;
			public Color Color;
			public string Link;
			public Rectangle Bounds;
		}

		private readonly List<Piece> pieces = new List<Piece>();
		/// <summary>
		/// Fonts are cached by face, size and style, and the pieces share them. They are owned here
		/// and disposed in Dispose.
		/// </summary>
		private readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();
		private string hoverLink;
		private bool memberAutoSizeHorizontal, memberAutoSizeVertical, memberWordWrap = true;
		private int memberInnerMargin;

		public FormatLabelControl() {
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			Link_Color = Color.Blue;
			Link_Color_Hover = Color.Blue;
			Link_UnderLine_Hover = true;
		}

		public event ClickLinkEventHandler ClickLink;

		/// <summary>
		/// The width follows the widest line (the text is then not wrapped).
		/// </summary>
		public bool AutoSizeHorizontal {
			get { return memberAutoSizeHorizontal; }
			set { memberAutoSizeHorizontal = value; LayoutText(); }
		}

		/// <summary>
		/// The height follows the height of the laid-out text.
		/// </summary>
		public bool AutoSizeVertical {
			get { return memberAutoSizeVertical; }
			set { memberAutoSizeVertical = value; LayoutText(); }
		}

		public bool WordWrap {
			get { return memberWordWrap; }
			set { memberWordWrap = value; LayoutText(); }
		}

		/// <summary>
		/// Space between the edges and the text.
		/// </summary>
		public int InnerMargin {
			get { return memberInnerMargin; }
			set { memberInnerMargin = value; LayoutText(); }
		}

		public Color BorderColor { get; set; }
		public BorderStyle BorderStyle { get; set; }
		public ImageList ImageList { get; set; }
		public ScrollBars ScrollBars { get; set; }
		public Color Link_Color { get; set; }
		public Color Link_Color_Hover { get; set; }
		public bool Link_UnderLine { get; set; }
		public bool Link_UnderLine_Hover { get; set; }

		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			LayoutText();
		}

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			LayoutText();
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			LayoutText();
		}

		private Font GetFont(string face, float size, FontStyle style) {
			string key = face + "|" + size + "|" + style;
			Font font;
			if (!fonts.TryGetValue(key, out font)) {
				font = new Font(face, size, style);
				fonts[key] = font;
			}
			return font;
		}

		/// <summary>
		/// Parses the markup into pieces and places them, wrapping at the control's width.
		/// </summary>
		private void LayoutText() {
			pieces.Clear();
			int margin = memberInnerMargin;
			// A width that follows the text leaves nothing to wrap against.
			bool wrap = memberWordWrap && !memberAutoSizeHorizontal;
			int x = margin, y = margin, lineHeight = 0, widest = 0, bold = 0, italic = 0;
			List<Piece> line = new List<Piece>();
			// Holds face, size and colour. The bottom entry comes from the control's Font and
			// ForeColor, and a </font> is ignored while it is the only entry left.
			Stack<Tuple<string, float, Color>> fontStack = new Stack<Tuple<string, float, Color>>();
			fontStack.Push(Tuple.Create(Font.FontFamily.Name, Font.Size, ForeColor));
			// An <a> without href still links, with the empty string. </a> clears the link, so
			// links do not nest.
			string link = null;

			Action newLine = () => {
				// An empty line (a <br> with nothing before it) takes the current font's height,
				// so blank lines still take space.
				if (lineHeight == 0)
					lineHeight = GetFont(fontStack.Peek().Item1, fontStack.Peek().Item2, FontStyle.Regular).Height;
				// Aligns the bottoms of all pieces on the line, so mixed sizes share one baseline.
				foreach (Piece piece in line)
					piece.Bounds.Y = y + lineHeight - piece.Bounds.Height;
				widest = Math.Max(widest, x);
				line.Clear();
				x = margin;
				y += lineHeight;
				lineHeight = 0;
			};

			foreach (Match match in Tokens.Matches(Text ?? "")) {
				string tag = match.Groups[2].Value.ToLowerInvariant();
				bool closing = match.Groups[1].Value == "/";
				if (tag.Length == 0) {
					Tuple<string, float, Color> current = fontStack.Peek();
					// Bold and italic are counters, so nested tags stay bold or italic until the
					// last one closes.
					FontStyle style = (bold > 0 ? FontStyle.Bold : 0) | (italic > 0 ? FontStyle.Italic : 0);
					Piece piece = new Piece();
					// Entities are decoded after tokenising, so "&lt;" shows as "<" and never
					// starts a tag.
					piece.Text = WebUtility.HtmlDecode(Regex.Replace(match.Value, "\\s+", " "));
					piece.Font = GetFont(current.Item1, current.Item2, style);
					piece.Color = current.Item3;
					piece.Link = link;
					// A lone space at the start of a line is dropped.
					if (x == margin && piece.Text == " ")
						continue;
					// Measured with a mark after it, because trailing spaces are not measured.
					Size size = TextRenderer.MeasureText(piece.Text + "|", piece.Font, Size.Empty, TextFormatFlags.NoPadding);
					size.Width -= TextRenderer.MeasureText("|", piece.Font, Size.Empty, TextFormatFlags.NoPadding).Width;
					// Wraps only when the line already holds something, so a word wider than the
					// control goes on a line of its own. The width includes the word's trailing
					// space.
					if (wrap && x > margin && x + size.Width > Width - margin)
						newLine();
					piece.Bounds = new Rectangle(x, y, size.Width, size.Height);
					x += size.Width;
					lineHeight = Math.Max(lineHeight, size.Height);
					line.Add(piece);
					pieces.Add(piece);
				}
				else if (tag == "b")
					bold += closing ? -1 : 1;
				else if (tag == "i")
					italic += closing ? -1 : 1;
				else if (tag == "br")
					newLine();
				else if (tag == "hr") {
					if (x > margin)
						newLine();
					Piece rule = new Piece();
					// The rule is one pixel high, 3 below the line top, and it takes 7 pixels of
					// height.
					rule.Bounds = new Rectangle(margin, y + 3, Math.Max(0, Width - 2 * margin), 1);
					pieces.Add(rule);
					y += 7;
				}
				else if (tag == "a")
					link = closing ? null : ReadAttribute(match.Groups[3].Value, "href", "");
				else if (tag == "font" && closing && fontStack.Count > 1)
					fontStack.Pop();
				else if (tag == "font" && !closing) {
					Tuple<string, float, Color> current = fontStack.Peek();
					string color = ReadAttribute(match.Groups[3].Value, "color", null);
					float size;
					// The size is parsed in the invariant culture, such as "10.5". If it is
					// missing or unparsable, the current size is kept.
					if (!float.TryParse(ReadAttribute(match.Groups[3].Value, "size", ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out size))
						size = current.Item2;
					fontStack.Push(Tuple.Create(ReadAttribute(match.Groups[3].Value, "face", current.Item1), size,
						color == null ? current.Item3 : ColorTranslator.FromHtml(color)));
				}
			}
			// Flushes the last line; after this y is the full text height, margin included.
			if (line.Count > 0)
				newLine();

			// widest already includes the left margin, so adding margin gives an equal right
			// margin.
			if (memberAutoSizeHorizontal)
				Width = widest + margin;
			if (memberAutoSizeVertical)
				Height = y + margin;
			Invalidate();
		}

		private static string ReadAttribute(string attributes, string name, string fallback) {
			foreach (Match match in Attributes.Matches(attributes)) {
				if (string.Equals(match.Groups[1].Value, name, StringComparison.OrdinalIgnoreCase))
					return match.Groups[2].Value;
			}
			return fallback;
		}

		private Piece PieceAt(Point location) {
			foreach (Piece piece in pieces) {
				if (piece.Link != null && piece.Bounds.Contains(location))
					return piece;
			}
			return null;
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			Piece piece = PieceAt(e.Location);
			string link = piece == null ? null : piece.Link;
			Cursor = link == null ? Cursors.Default : Cursors.Hand;
			// Hover is matched by link text, so every piece with the same href lights up together.
			if (link != hoverLink) {
				hoverLink = link;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			hoverLink = null;
			Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			Piece piece = PieceAt(e.Location);
			if (piece != null && ClickLink != null)
				ClickLink(this, new ClickLinkEventArgs(piece.Link));
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			foreach (Piece piece in pieces) {
				if (piece.Text == null) {
					e.Graphics.DrawLine(SystemPens.ControlDark, piece.Bounds.Left, piece.Bounds.Top, piece.Bounds.Right, piece.Bounds.Top);
					continue;
				}
				Font font = piece.Font;
				Color color = piece.Color;
				if (piece.Link != null) {
					bool hover = piece.Link == hoverLink;
					color = hover ? Link_Color_Hover : Link_Color;
					if (hover ? Link_UnderLine_Hover : Link_UnderLine)
						font = GetFont(font.FontFamily.Name, font.Size, font.Style | FontStyle.Underline);
				}
				TextRenderer.DrawText(e.Graphics, piece.Text, font, piece.Bounds.Location, color, TextFormatFlags.NoPadding);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				foreach (Font font in fonts.Values)
					font.Dispose();
				fonts.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
