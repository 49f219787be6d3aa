namespace PixelArtWhiteboard
{
    using Elvito.Plateau;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    partial class ArtDockWindow : DockWindowControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArtDockWindow));
            this.arts = new Elvito.Onyx.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addArt = new System.Windows.Forms.ToolStripButton();
            this.deleteArt = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.open = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyArt = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // arts
            // 
            this.arts.AutoSort = true;
            this.arts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.arts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.arts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.arts.FullRowSelect = true;
            this.arts.HideSelection = false;
            this.arts.Location = new System.Drawing.Point(0, 25);
            this.arts.MultiSelect = false;
            this.arts.Name = "arts";
            this.arts.Size = new System.Drawing.Size(365, 345);
            this.arts.SmallImageList = this.imageList;
            this.arts.TabIndex = 0;
            this.arts.UseCompatibleStateImageBehavior = false;
            this.arts.View = System.Windows.Forms.View.Details;
            this.arts.ItemDeleted += new System.EventHandler(this.arts_ItemDeleted);
            this.arts.SelectedIndexChanged += new System.EventHandler(this.arts_SelectedIndexChanged);
            this.arts.DoubleClick += new System.EventHandler(this.arts_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Art Name";
            this.columnHeader1.Width = 131;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Size";
            this.columnHeader2.Width = 76;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Art");
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addArt,
            this.deleteArt,
            this.toolStripSeparator2,
            this.open,
            this.toolStripSeparator1,
            this.copyArt});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(365, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // addArt
            // 
            this.addArt.Image = ((System.Drawing.Image)(resources.GetObject("addArt.Image")));
            this.addArt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addArt.Name = "addArt";
            this.addArt.Size = new System.Drawing.Size(49, 22);
            this.addArt.Text = "Add";
            this.addArt.ToolTipText = "Add Art Asset";
            this.addArt.Click += new System.EventHandler(this.addArt_Click);
            // 
            // deleteArt
            // 
            this.deleteArt.Image = ((System.Drawing.Image)(resources.GetObject("deleteArt.Image")));
            this.deleteArt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteArt.Name = "deleteArt";
            this.deleteArt.Size = new System.Drawing.Size(23, 22);
            this.deleteArt.ToolTipText = "Delete Art Assets";
            this.deleteArt.Click += new System.EventHandler(this.deleteArt_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // open
            // 
            this.open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.open.Image = ((System.Drawing.Image)(resources.GetObject("open.Image")));
            this.open.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.open.Name = "open";
            this.open.Size = new System.Drawing.Size(23, 22);
            this.open.Text = "toolStripButton1";
            this.open.ToolTipText = "Open for painting";
            this.open.Click += new System.EventHandler(this.open_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator1.Visible = false;
            // 
            // copyArt
            // 
            this.copyArt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyArt.Image = ((System.Drawing.Image)(resources.GetObject("copyArt.Image")));
            this.copyArt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyArt.Name = "copyArt";
            this.copyArt.Size = new System.Drawing.Size(23, 22);
            this.copyArt.Text = "Duplicate";
            this.copyArt.ToolTipText = "Duplicate selected screen";
            this.copyArt.Visible = false;
            this.copyArt.Click += new System.EventHandler(this.copyArt_Click);
            // 
            // ArtDockWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.arts);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ArtDockWindow";
            this.Size = new System.Drawing.Size(365, 370);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Elvito.Onyx.ListViewEx arts;
        private ColumnHeader columnHeader1;
        private ImageList imageList;
        private ToolStrip toolStrip1;
        private ToolStripButton addArt;
        private ToolStripButton deleteArt;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton copyArt;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton open;
        private ColumnHeader columnHeader2;
    }
}
