namespace PixelArtWhiteboard
{
    using Elvito.Plateau;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    partial class UsersDockWindow : DockWindowControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersDockWindow));
            this.users = new Elvito.Onyx.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // users
            // 
            this.users.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.users.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.users.Dock = System.Windows.Forms.DockStyle.Fill;
            this.users.FullRowSelect = true;
            this.users.HideSelection = false;
            this.users.Location = new System.Drawing.Point(0, 0);
            this.users.Name = "users";
            this.users.Size = new System.Drawing.Size(365, 370);
            this.users.SmallImageList = this.imageList;
            this.users.TabIndex = 0;
            this.users.UseCompatibleStateImageBehavior = false;
            this.users.View = System.Windows.Forms.View.Details;
            this.users.SelectedIndexChanged += new System.EventHandler(this.users_SelectedIndexChanged);
            this.users.DoubleClick += new System.EventHandler(this.users_DoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Username";
            this.columnHeader1.Width = 150;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "User");
            this.imageList.Images.SetKeyName(1, "Admin");
            this.imageList.Images.SetKeyName(2, "Guest");
            // 
            // UsersDockWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.users);
            this.Name = "UsersDockWindow";
            this.Size = new System.Drawing.Size(365, 370);
            this.ResumeLayout(false);

        }

        #endregion

        private Elvito.Onyx.ListViewEx users;
        private ColumnHeader columnHeader1;
        private ImageList imageList;
    }
}
