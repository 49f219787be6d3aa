using System.Windows;
using Elvito.Onyx;
using System.Windows.Forms;

namespace WellaTo.Support
{
    partial class FormAbout
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
            this.footer = new Footer();
            this.title = new System.Windows.Forms.Label();
            this.wellaToSite = new System.Windows.Forms.LinkLabel();
            this.giantIcon = new System.Windows.Forms.PictureBox();
            this.wellaToSiteLabel = new System.Windows.Forms.PictureBox();
            this.otherProductsIcon = new System.Windows.Forms.PictureBox();
            this.otherProducts = new System.Windows.Forms.LinkLabel();
            this.productIcon = new System.Windows.Forms.PictureBox();
            this.product = new System.Windows.Forms.LinkLabel();
            this.backPanel = new Elvito.Onyx.GradientPanel();
            this.releaseDate = new System.Windows.Forms.Label();
            this.releaseDateLabel = new System.Windows.Forms.Label();
            this.version = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.wpfBorder = new Elvito.Onyx.BorderedPanel();
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.mrScrolly = new MrScrolly();
            this.checkIcon = new System.Windows.Forms.PictureBox();
            this.check = new System.Windows.Forms.LinkLabel();
            this.twitterIcon = new System.Windows.Forms.PictureBox();
            this.twitter = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.giantIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wellaToSiteLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherProductsIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.productIcon)).BeginInit();
            this.backPanel.SuspendLayout();
            this.wpfBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.twitterIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // footer
            // 
            this.footer.Angle = 0F;
            this.footer.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.footer.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Tile;
            this.footer.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.None;
            this.footer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footer.EndColor = System.Drawing.SystemColors.Control;
            this.footer.Location = new System.Drawing.Point(0, 282);
            this.footer.Name = "footer";
            this.footer.OKButtonText = "Close";
            this.footer.PixelBorderColor = System.Drawing.SystemColors.Control;
            this.footer.ShowCancelButton = false;
            this.footer.Size = new System.Drawing.Size(549, 34);
            this.footer.StartColor = System.Drawing.SystemColors.Control;
            this.footer.TabIndex = 1;
            this.footer.Text = "footer1";
            this.footer.OkClicked += new System.EventHandler(this.footer_OkClicked);
            // 
            // title
            // 
            this.title.AutoSize = true;
            this.title.BackColor = System.Drawing.Color.Transparent;
            this.title.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.title.ForeColor = System.Drawing.Color.Gray;
            this.title.Location = new System.Drawing.Point(12, 9);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(161, 18);
            this.title.TabIndex = 0;
            this.title.Text = "WellaTo Application";
            // 
            // wellaToSite
            // 
            this.wellaToSite.AutoSize = true;
            this.wellaToSite.BackColor = System.Drawing.Color.Transparent;
            this.wellaToSite.Location = new System.Drawing.Point(34, 166);
            this.wellaToSite.Name = "wellaToSite";
            this.wellaToSite.Size = new System.Drawing.Size(88, 13);
            this.wellaToSite.TabIndex = 7;
            this.wellaToSite.TabStop = true;
            this.wellaToSite.Text = "WellaTo Website";
            this.wellaToSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.wellaToSite_LinkClicked);
            // 
            // giantIcon
            // 
            this.giantIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.giantIcon.BackColor = System.Drawing.Color.Transparent;
            this.giantIcon.Location = new System.Drawing.Point(280, 13);
            this.giantIcon.Name = "giantIcon";
            this.giantIcon.Size = new System.Drawing.Size(256, 256);
            this.giantIcon.TabIndex = 3;
            this.giantIcon.TabStop = false;
            // 
            // wellaToSiteLabel
            // 
            this.wellaToSiteLabel.BackColor = System.Drawing.Color.Transparent;
            this.wellaToSiteLabel.Image = ((System.Drawing.Image)(resources.GetObject("wellaToSiteLabel.Image")));
            this.wellaToSiteLabel.Location = new System.Drawing.Point(12, 165);
            this.wellaToSiteLabel.Name = "wellaToSiteLabel";
            this.wellaToSiteLabel.Size = new System.Drawing.Size(16, 16);
            this.wellaToSiteLabel.TabIndex = 5;
            this.wellaToSiteLabel.TabStop = false;
            // 
            // otherProductsIcon
            // 
            this.otherProductsIcon.BackColor = System.Drawing.Color.Transparent;
            this.otherProductsIcon.Image = ((System.Drawing.Image)(resources.GetObject("otherProductsIcon.Image")));
            this.otherProductsIcon.Location = new System.Drawing.Point(12, 187);
            this.otherProductsIcon.Name = "otherProductsIcon";
            this.otherProductsIcon.Size = new System.Drawing.Size(16, 16);
            this.otherProductsIcon.TabIndex = 7;
            this.otherProductsIcon.TabStop = false;
            // 
            // otherProducts
            // 
            this.otherProducts.AutoSize = true;
            this.otherProducts.BackColor = System.Drawing.Color.Transparent;
            this.otherProducts.Location = new System.Drawing.Point(34, 188);
            this.otherProducts.Name = "otherProducts";
            this.otherProducts.Size = new System.Drawing.Size(203, 13);
            this.otherProducts.TabIndex = 8;
            this.otherProducts.TabStop = true;
            this.otherProducts.Text = "Other WellaTo Products and Applications";
            this.otherProducts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.otherProducts_LinkClicked);
            // 
            // productIcon
            // 
            this.productIcon.BackColor = System.Drawing.Color.Transparent;
            this.productIcon.Image = ((System.Drawing.Image)(resources.GetObject("productIcon.Image")));
            this.productIcon.Location = new System.Drawing.Point(12, 209);
            this.productIcon.Name = "productIcon";
            this.productIcon.Size = new System.Drawing.Size(16, 16);
            this.productIcon.TabIndex = 9;
            this.productIcon.TabStop = false;
            // 
            // product
            // 
            this.product.AutoSize = true;
            this.product.BackColor = System.Drawing.Color.Transparent;
            this.product.Location = new System.Drawing.Point(34, 210);
            this.product.Name = "product";
            this.product.Size = new System.Drawing.Size(79, 13);
            this.product.TabIndex = 9;
            this.product.TabStop = true;
            this.product.Text = "{0}\'s Webpage";
            this.product.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.product_LinkClicked);
            // 
            // backPanel
            // 
            this.backPanel.Angle = 90F;
            this.backPanel.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.backPanel.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Tile;
            this.backPanel.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.None;
            this.backPanel.Controls.Add(this.releaseDate);
            this.backPanel.Controls.Add(this.releaseDateLabel);
            this.backPanel.Controls.Add(this.version);
            this.backPanel.Controls.Add(this.versionLabel);
            this.backPanel.Controls.Add(this.wpfBorder);
            this.backPanel.Controls.Add(this.checkIcon);
            this.backPanel.Controls.Add(this.check);
            this.backPanel.Controls.Add(this.twitterIcon);
            this.backPanel.Controls.Add(this.twitter);
            this.backPanel.Controls.Add(this.giantIcon);
            this.backPanel.Controls.Add(this.productIcon);
            this.backPanel.Controls.Add(this.title);
            this.backPanel.Controls.Add(this.product);
            this.backPanel.Controls.Add(this.wellaToSite);
            this.backPanel.Controls.Add(this.otherProductsIcon);
            this.backPanel.Controls.Add(this.wellaToSiteLabel);
            this.backPanel.Controls.Add(this.otherProducts);
            this.backPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backPanel.EndColor = System.Drawing.Color.White;
            this.backPanel.Location = new System.Drawing.Point(0, 0);
            this.backPanel.Name = "backPanel";
            this.backPanel.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.backPanel.Size = new System.Drawing.Size(549, 316);
            this.backPanel.StartColor = System.Drawing.SystemColors.ControlLight;
            this.backPanel.TabIndex = 0;
            this.backPanel.Text = "gradientPanel1";
            // 
            // releaseDate
            // 
            this.releaseDate.AutoSize = true;
            this.releaseDate.Location = new System.Drawing.Point(103, 144);
            this.releaseDate.Name = "releaseDate";
            this.releaseDate.Size = new System.Drawing.Size(75, 13);
            this.releaseDate.TabIndex = 6;
            this.releaseDate.Text = "1st June 2011";
            // 
            // releaseDateLabel
            // 
            this.releaseDateLabel.AutoSize = true;
            this.releaseDateLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.releaseDateLabel.Location = new System.Drawing.Point(9, 144);
            this.releaseDateLabel.Name = "releaseDateLabel";
            this.releaseDateLabel.Size = new System.Drawing.Size(88, 13);
            this.releaseDateLabel.TabIndex = 5;
            this.releaseDateLabel.Text = "Release Date:";
            // 
            // version
            // 
            this.version.AutoSize = true;
            this.version.Location = new System.Drawing.Point(103, 125);
            this.version.Name = "version";
            this.version.Size = new System.Drawing.Size(43, 13);
            this.version.TabIndex = 4;
            this.version.Text = "1.0.0.0";
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionLabel.Location = new System.Drawing.Point(9, 125);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(53, 13);
            this.versionLabel.TabIndex = 3;
            this.versionLabel.Text = "Version:";
            // 
            // wpfBorder
            // 
            this.wpfBorder.BackColor = System.Drawing.SystemColors.Control;
            this.wpfBorder.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.Fixed;
            this.wpfBorder.Controls.Add(this.elementHost);
            this.wpfBorder.Location = new System.Drawing.Point(12, 34);
            this.wpfBorder.Name = "wpfBorder";
            this.wpfBorder.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.wpfBorder.Size = new System.Drawing.Size(254, 84);
            this.wpfBorder.TabIndex = 2;
            this.wpfBorder.Text = "borderedPanel2";
            // 
            // elementHost
            // 
            this.elementHost.Location = new System.Drawing.Point(1, 1);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(252, 82);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = this.mrScrolly;
            // 
            // checkIcon
            // 
            this.checkIcon.BackColor = System.Drawing.Color.Transparent;
            this.checkIcon.Image = ((System.Drawing.Image)(resources.GetObject("checkIcon.Image")));
            this.checkIcon.Location = new System.Drawing.Point(12, 253);
            this.checkIcon.Name = "checkIcon";
            this.checkIcon.Size = new System.Drawing.Size(16, 16);
            this.checkIcon.TabIndex = 13;
            this.checkIcon.TabStop = false;
            // 
            // check
            // 
            this.check.AutoSize = true;
            this.check.BackColor = System.Drawing.Color.Transparent;
            this.check.Location = new System.Drawing.Point(34, 254);
            this.check.Name = "check";
            this.check.Size = new System.Drawing.Size(96, 13);
            this.check.TabIndex = 11;
            this.check.TabStop = true;
            this.check.Text = "Check for Updates";
            this.check.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.check_LinkClicked);
            // 
            // twitterIcon
            // 
            this.twitterIcon.BackColor = System.Drawing.Color.Transparent;
            this.twitterIcon.Image = ((System.Drawing.Image)(resources.GetObject("twitterIcon.Image")));
            this.twitterIcon.Location = new System.Drawing.Point(12, 231);
            this.twitterIcon.Name = "twitterIcon";
            this.twitterIcon.Size = new System.Drawing.Size(16, 16);
            this.twitterIcon.TabIndex = 11;
            this.twitterIcon.TabStop = false;
            // 
            // twitter
            // 
            this.twitter.AutoSize = true;
            this.twitter.BackColor = System.Drawing.Color.Transparent;
            this.twitter.Location = new System.Drawing.Point(34, 232);
            this.twitter.Name = "twitter";
            this.twitter.Size = new System.Drawing.Size(128, 13);
            this.twitter.TabIndex = 10;
            this.twitter.TabStop = true;
            this.twitter.Text = "Follow WellaTo on Twitter";
            this.twitter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.twitter_LinkClicked);
            // 
            // FormAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(549, 316);
            this.Controls.Add(this.footer);
            this.Controls.Add(this.backPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About: ";
            this.Load += new System.EventHandler(this.FormAbout_Load);
            ((System.ComponentModel.ISupportInitialize)(this.giantIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wellaToSiteLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.otherProductsIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.productIcon)).EndInit();
            this.backPanel.ResumeLayout(false);
            this.backPanel.PerformLayout();
            this.wpfBorder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.twitterIcon)).EndInit();
            this.ResumeLayout(false);

        }

        private Footer footer;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.LinkLabel wellaToSite;
        private System.Windows.Forms.PictureBox giantIcon;
        private System.Windows.Forms.PictureBox wellaToSiteLabel;
        private System.Windows.Forms.PictureBox otherProductsIcon;
        private System.Windows.Forms.LinkLabel otherProducts;
        private System.Windows.Forms.PictureBox productIcon;
        private System.Windows.Forms.LinkLabel product;
        private Elvito.Onyx.GradientPanel backPanel;
        private Label releaseDate;
        private Label releaseDateLabel;
        private Label version;
        private Label versionLabel;
        private BorderedPanel wpfBorder;
        private PictureBox checkIcon;
        private LinkLabel check;
        private PictureBox twitterIcon;
        private LinkLabel twitter;
        private System.Windows.Forms.Integration.ElementHost elementHost;
        private MrScrolly mrScrolly;

        #endregion
    }
}
