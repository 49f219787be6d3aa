using System;
using System.Drawing;
using System.Windows.Forms;
using PixelArtWhiteboard.Properties;
using PixelArtWhiteboard.NetworkMessages;
using Elvito.Jade;
using Elvito.Emerald;

namespace PixelArtWhiteboard
{
	/// <summary>
	/// Control that displays a preview of the art frame.
	/// </summary>
	public partial class FramePreview : Elvito.Onyx.BorderedPanel
	{
		/// <summary>
		/// Is this frame selected for edit?
		/// </summary>
		bool memberIsSelected;
		/// <summary>
		/// Event occurs for IsSelected changed.
		/// </summary>
		public event EventHandler IsSelectedChanged;
		/// <summary>
		/// Called when [is selected changed].
		/// </summary>
		protected virtual void OnIsSelectedChanged()
		{
			if (this.IsSelectedChanged != null)
				IsSelectedChanged(this, EventArgs.Empty);
		}
		public Boolean IsSelected
		{
			get { return memberIsSelected; }
			set
			{
				// Only a real change repaints and raises IsSelectedChanged, so setting the same
				// value again fires no event.
				if (memberIsSelected != value)
				{
					memberIsSelected = value;

					this.BackColor = (value == true) ? SystemColors.Highlight : SystemColors.Control;
					this.name.ForeColor = (value == true) ? SystemColors.HighlightText : SystemColors.ControlText;

					OnIsSelectedChanged();
				}
			}
		}

		void any_Click(object sender, EventArgs e)
		{
			// Clicking the label, image or panel only selects; a frame is never deselected here.
			this.IsSelected = true;
		}

		/// <summary>
		/// Sets the preview image.
		/// </summary>
		/// <param name="img">The img.</param>
		public void SetPreview(Image img)
		{
			this.preview.Image = img;
		}
		/// <summary>
		/// Sets the name.
		/// </summary>
		/// <param name="name">The name.</param>
		public void SetName(String name)
		{
			this.name.Text = name;
		}

		public FramePreview()
		{
			InitializeComponent();
		}
	}
}
