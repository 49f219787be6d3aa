namespace PixelArtWhiteboard
{
	partial class FramePreview
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox preview;
		private System.Windows.Forms.Label name;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FramePreview));
			this.name = new System.Windows.Forms.Label();
			this.preview = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.preview)).BeginInit();
			this.SuspendLayout();
			// 
			// name
			// 
			this.name.AutoSize = true;
			this.name.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.name.Location = new System.Drawing.Point(3, 5);
			this.name.Margin = new System.Windows.Forms.Padding(0);
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(36, 13);
			this.name.TabIndex = 1;
			this.name.Text = "Frame";
			this.name.Click += new System.EventHandler(this.any_Click);
			// 
			// preview
			// 
			this.preview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.preview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("preview.BackgroundImage")));
			this.preview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.preview.Cursor = System.Windows.Forms.Cursors.Hand;
			this.preview.Location = new System.Drawing.Point(3, 22);
			this.preview.Name = "preview";
			this.preview.Size = new System.Drawing.Size(80, 80);
			this.preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.preview.TabIndex = 0;
			this.preview.TabStop = false;
			this.preview.Click += new System.EventHandler(this.any_Click);
			// 
			// FramePreview
			// 
			this.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FixedSingle;
			this.Controls.Add(this.name);
			this.Controls.Add(this.preview);
			this.Name = "FramePreview";
			this.Size = new System.Drawing.Size(86, 105);
			this.Click += new System.EventHandler(this.any_Click);
			((System.ComponentModel.ISupportInitialize)(this.preview)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
