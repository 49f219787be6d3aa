using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// Pages with their captions in a strip on the left; one page at a time fills the area at the right.
	/// </summary>
	public class VerticalTabControl : GradientPanel {
		private const int StripWidth = 140, PageMargin = 12, CaptionHeight = 28;
		private int memberPageIndex = -1;

		public VerticalTabControl() {
			Pages = new VerticalTabPageCollection(this);
			Padding = new Padding(StripWidth, PageMargin, PageMargin, PageMargin);
			BorderColor = SystemColors.ControlDark;
			BorderInnerColor = SystemColors.ControlLight;
			SelectedTabBackColor = Color.White;
			SelectedTabHighlight = SystemColors.Highlight;
			TabStartColor = Color.White;
			TabEndColor = SystemColors.ControlLight;
		}

		/// <summary>
		/// The pages in tab order. Adding a page puts it into Controls; removing one hides it.
		/// </summary>
		public VerticalTabPageCollection Pages { get; private set; }

		public Color BorderColor { get; set; }
		public Color BorderInnerColor { get; set; }
		public Color SelectedTabBackColor { get; set; }
		public Color SelectedTabHighlight { get; set; }
		public Color TabStartColor { get; set; }
		public Color TabEndColor { get; set; }

		/// <summary>
		/// Index in Pages of the visible page, -1 for none. A value past the pages is kept and
		/// applied once that page is added; the first page added while it is -1 is selected.
		/// </summary>
		public int PageIndex {
			get { return memberPageIndex; }
			set { memberPageIndex = value; ShowSelectedPage(); }
		}

		/// <summary>
		/// Selects the page whose caption equals the text, both trimmed.
		/// </summary>
		public void SelectTabByText(string text) {
			for (int i = 0; i < Pages.Count; i++) {
				if (Pages[i].Text.Trim() == text.Trim()) {
					PageIndex = i;
					return;
				}
			}
		}

		internal void OnPageAdded(VerticalTabPage page) {
			page.Dock = DockStyle.Fill;
			if (!Controls.Contains(page))
				Controls.Add(page);
			if (memberPageIndex < 0)
				memberPageIndex = 0;
			ShowSelectedPage();
		}

		internal void OnPageRemoved(VerticalTabPage page) {
			page.Visible = false;
			ShowSelectedPage();
		}

		private void ShowSelectedPage() {
			for (int i = 0; i < Pages.Count; i++)
				Pages[i].Visible = i == memberPageIndex;
			Invalidate();
		}

		private static Rectangle CaptionBounds(int index) {
			return new Rectangle(8, PageMargin + index * (CaptionHeight + 2), StripWidth - 8, CaptionHeight);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			for (int i = 0; i < Pages.Count; i++) {
				if (CaptionBounds(i).Contains(e.Location))
					PageIndex = i;
			}
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			Graphics g = e.Graphics;
			for (int i = 0; i < Pages.Count; i++) {
				Rectangle caption = CaptionBounds(i);
				bool selected = i == memberPageIndex;
				using (Brush back = selected ? (Brush)new SolidBrush(SelectedTabBackColor) : new LinearGradientBrush(caption, TabStartColor, TabEndColor, 0f))
					g.FillRectangle(back, caption);
				using (Pen border = new Pen(selected ? BorderColor : BorderInnerColor))
					g.DrawRectangle(border, caption.X, caption.Y, caption.Width, caption.Height - 1);
				if (selected) {
					using (SolidBrush highlight = new SolidBrush(SelectedTabHighlight))
						g.FillRectangle(highlight, caption.X, caption.Y, 3, caption.Height);
				}
				TextRenderer.DrawText(g, Pages[i].Text, Font, new Rectangle(caption.X + 8, caption.Y, caption.Width - 10, caption.Height), ForeColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			}
			using (Pen border = new Pen(BorderColor))
				g.DrawRectangle(border, StripWidth - 1, PageMargin - 1, Width - StripWidth - PageMargin + 1, Height - 2 * PageMargin + 1);
		}
	}

	/// <summary>
	/// The pages of a VerticalTabControl, in tab order.
	/// </summary>
	public class VerticalTabPageCollection : Collection<VerticalTabPage> {
		private readonly VerticalTabControl owner;

		internal VerticalTabPageCollection(VerticalTabControl owner) {
			this.owner = owner;
		}

		public void AddRange(VerticalTabPage[] pages) {
			foreach (VerticalTabPage page in pages)
				Add(page);
		}

		protected override void InsertItem(int index, VerticalTabPage item) {
			base.InsertItem(index, item);
			owner.OnPageAdded(item);
		}

		protected override void RemoveItem(int index) {
			VerticalTabPage page = this[index];
			base.RemoveItem(index);
			owner.OnPageRemoved(page);
		}
	}
}
