using System;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Emerald;

namespace Elvito.Plateau {
	public partial class AboutForm : Form {
		private System.ComponentModel.IContainer components;
		private FormatLabelControl aboutText;
		private Elvito.Onyx.BorderedPanel backPanel;
		private System.Windows.Forms.Panel scrollPanel;
		private System.Windows.Forms.PictureBox largeLogo;
		private FormatLabelControl disclaimer;
		private System.Windows.Forms.Button close;
		private System.Windows.Forms.GroupBox registrationGroup;
		private System.Windows.Forms.Timer timerScroll;
		private System.Windows.Forms.Label registrationCompany;
		private System.Windows.Forms.Label companyLabel;
		private System.Windows.Forms.Label registrationName;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.FlowLayoutPanel infoBackground;
		private System.Windows.Forms.PictureBox donateButton;
		private Elvito.Onyx.BorderedPanel donateBorder;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Label versionText;
		
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.close = new System.Windows.Forms.Button();
			this.registrationGroup = new System.Windows.Forms.GroupBox();
			this.registrationCompany = new System.Windows.Forms.Label();
			this.companyLabel = new System.Windows.Forms.Label();
			this.registrationName = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.timerScroll = new System.Windows.Forms.Timer(this.components);
			this.disclaimer = new Elvito.Emerald.FormatLabelControl();
			this.backPanel = new Elvito.Onyx.BorderedPanel();
			this.scrollPanel = new System.Windows.Forms.Panel();
			this.aboutText = new Elvito.Emerald.FormatLabelControl();
			this.largeLogo = new System.Windows.Forms.PictureBox();
			this.infoBackground = new System.Windows.Forms.FlowLayoutPanel();
			this.donateBorder = new Elvito.Onyx.BorderedPanel();
			this.donateButton = new System.Windows.Forms.PictureBox();
			this.versionLabel = new System.Windows.Forms.Label();
			this.versionText = new System.Windows.Forms.Label();
			this.registrationGroup.SuspendLayout();
			this.backPanel.SuspendLayout();
			this.scrollPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.largeLogo)).BeginInit();
			this.infoBackground.SuspendLayout();
			this.donateBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.donateButton)).BeginInit();
			this.SuspendLayout();
			// 
			// close
			// 
			this.close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.close.Location = new System.Drawing.Point(441, 290);
			this.close.Name = "close";
			this.close.Size = new System.Drawing.Size(135, 23);
			this.close.TabIndex = 4;
			this.close.Text = "&Close Window";
			this.close.UseVisualStyleBackColor = true;
			// 
			// registrationGroup
			// 
			this.registrationGroup.Controls.Add(this.registrationCompany);
			this.registrationGroup.Controls.Add(this.companyLabel);
			this.registrationGroup.Controls.Add(this.registrationName);
			this.registrationGroup.Controls.Add(this.nameLabel);
			this.registrationGroup.Location = new System.Drawing.Point(337, 3);
			this.registrationGroup.Name = "registrationGroup";
			this.registrationGroup.Size = new System.Drawing.Size(224, 68);
			this.registrationGroup.TabIndex = 5;
			this.registrationGroup.TabStop = false;
			this.registrationGroup.Text = "Registration Information";
			// 
			// registrationCompany
			// 
			this.registrationCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.registrationCompany.Location = new System.Drawing.Point(62, 42);
			this.registrationCompany.Name = "registrationCompany";
			this.registrationCompany.Size = new System.Drawing.Size(153, 15);
			this.registrationCompany.TabIndex = 3;
			this.registrationCompany.Text = "[Company]";
			// 
			// companyLabel
			// 
			this.companyLabel.AutoSize = true;
			this.companyLabel.Location = new System.Drawing.Point(8, 42);
			this.companyLabel.Name = "companyLabel";
			this.companyLabel.Size = new System.Drawing.Size(54, 13);
			this.companyLabel.TabIndex = 2;
			this.companyLabel.Text = "Company:";
			// 
			// registrationName
			// 
			this.registrationName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.registrationName.Location = new System.Drawing.Point(62, 21);
			this.registrationName.Name = "registrationName";
			this.registrationName.Size = new System.Drawing.Size(153, 15);
			this.registrationName.TabIndex = 1;
			this.registrationName.Text = "[Name]";
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(24, 21);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(38, 13);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name:";
			// 
			// timerScroll
			// 
			this.timerScroll.Interval = 16;
			this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
			// 
			// disclaimer
			// 
			this.disclaimer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.disclaimer.AutoSizeHorizontal = false;
			this.disclaimer.AutoSizeVertical = false;
			this.disclaimer.BackColor = System.Drawing.SystemColors.Control;
			this.disclaimer.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.disclaimer.BorderStyle = Elvito.Emerald.BorderStyle.None;
			this.disclaimer.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.disclaimer.ImageList = null;
			this.disclaimer.InnerMargin = 0;
			this.disclaimer.Link_Color = System.Drawing.Color.Blue;
			this.disclaimer.Link_Color_Hover = System.Drawing.Color.Blue;
			this.disclaimer.Link_UnderLine = false;
			this.disclaimer.Link_UnderLine_Hover = true;
			this.disclaimer.Location = new System.Drawing.Point(5, 3);
			this.disclaimer.Name = "disclaimer";
			this.disclaimer.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.disclaimer.Size = new System.Drawing.Size(199, 61);
			this.disclaimer.TabIndex = 3;
			this.disclaimer.Text = "<font face=\"Microsoft Sans Serif\" size=\"9\">{0}</font>";
			this.disclaimer.WordWrap = true;
			this.disclaimer.ClickLink += new Elvito.Emerald.ClickLinkEventHandler(this.anyFormatLabel_LinkClicked);
			// 
			// backPanel
			// 
			this.backPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.backPanel.BackColor = System.Drawing.Color.White;
			this.backPanel.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FancyInner;
			this.backPanel.Controls.Add(this.scrollPanel);
			this.backPanel.Controls.Add(this.largeLogo);
			this.backPanel.Location = new System.Drawing.Point(8, 8);
			this.backPanel.Name = "backPanel";
			this.backPanel.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
			this.backPanel.Size = new System.Drawing.Size(568, 198);
			this.backPanel.TabIndex = 2;
			// 
			// scrollPanel
			// 
			this.scrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.scrollPanel.Controls.Add(this.aboutText);
			this.scrollPanel.Location = new System.Drawing.Point(9, 9);
			this.scrollPanel.Name = "scrollPanel";
			this.scrollPanel.Size = new System.Drawing.Size(236, 180);
			this.scrollPanel.TabIndex = 1;
			// 
			// aboutText
			// 
			this.aboutText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.aboutText.AutoSizeHorizontal = false;
			this.aboutText.AutoSizeVertical = true;
			this.aboutText.BackColor = System.Drawing.SystemColors.Window;
			this.aboutText.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.aboutText.BorderStyle = Elvito.Emerald.BorderStyle.None;
			this.aboutText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.aboutText.ImageList = null;
			this.aboutText.InnerMargin = 0;
			this.aboutText.Link_Color = System.Drawing.Color.Blue;
			this.aboutText.Link_Color_Hover = System.Drawing.Color.Blue;
			this.aboutText.Link_UnderLine = false;
			this.aboutText.Link_UnderLine_Hover = true;
			this.aboutText.Location = new System.Drawing.Point(0, 0);
			this.aboutText.Name = "aboutText";
			this.aboutText.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.aboutText.Size = new System.Drawing.Size(236, 13);
			this.aboutText.TabIndex = 0;
			this.aboutText.Text = "<font face=\"Microsoft Sans Serif\" size=\"9\">{0}</font>";
			this.aboutText.WordWrap = true;
			this.aboutText.ClickLink += new Elvito.Emerald.ClickLinkEventHandler(this.anyFormatLabel_LinkClicked);
			// 
			// largeLogo
			// 
			this.largeLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.largeLogo.Location = new System.Drawing.Point(256, 4);
			this.largeLogo.Name = "largeLogo";
			this.largeLogo.Size = new System.Drawing.Size(308, 190);
			this.largeLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.largeLogo.TabIndex = 0;
			this.largeLogo.TabStop = false;
			// 
			// infoBackground
			// 
			this.infoBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.infoBackground.Controls.Add(this.disclaimer);
			this.infoBackground.Controls.Add(this.donateBorder);
			this.infoBackground.Controls.Add(this.registrationGroup);
			this.infoBackground.Location = new System.Drawing.Point(8, 210);
			this.infoBackground.Name = "infoBackground";
			this.infoBackground.Padding = new System.Windows.Forms.Padding(2, 0, 2, 2);
			this.infoBackground.Size = new System.Drawing.Size(568, 77);
			this.infoBackground.TabIndex = 6;
			// 
			// donateBorder
			// 
			this.donateBorder.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FancyInner;
			this.donateBorder.Controls.Add(this.donateButton);
			this.donateBorder.Location = new System.Drawing.Point(210, 3);
			this.donateBorder.Name = "donateBorder";
			this.donateBorder.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
			this.donateBorder.Size = new System.Drawing.Size(121, 72);
			this.donateBorder.TabIndex = 8;
			this.donateBorder.Text = "borderedPanel1";
			// 
			// donateButton
			// 
			this.donateButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.donateButton.Image = global::Elvito.Plateau.Properties.Resources.PaypalLogo;
			this.donateButton.Location = new System.Drawing.Point(1, 1);
			this.donateButton.Name = "donateButton";
			this.donateButton.Size = new System.Drawing.Size(119, 70);
			this.donateButton.TabIndex = 7;
			this.donateButton.TabStop = false;
			this.donateButton.Click += new System.EventHandler(this.donateButton_Click);
			// 
			// versionLabel
			// 
			this.versionLabel.AutoSize = true;
			this.versionLabel.Location = new System.Drawing.Point(10, 295);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(45, 13);
			this.versionLabel.TabIndex = 7;
			this.versionLabel.Text = "Version:";
			// 
			// versionText
			// 
			this.versionText.AutoSize = true;
			this.versionText.Location = new System.Drawing.Point(61, 295);
			this.versionText.Name = "versionText";
			this.versionText.Size = new System.Drawing.Size(48, 13);
			this.versionText.TabIndex = 8;
			this.versionText.Text = "[Version]";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.close;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.close;
			this.ClientSize = new System.Drawing.Size(584, 321);
			this.Controls.Add(this.versionText);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.infoBackground);
			this.Controls.Add(this.close);
			this.Controls.Add(this.backPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About";
			this.Load += new System.EventHandler(this.AboutForm_Load);
			this.registrationGroup.ResumeLayout(false);
			this.registrationGroup.PerformLayout();
			this.backPanel.ResumeLayout(false);
			this.scrollPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.largeLogo)).EndInit();
			this.infoBackground.ResumeLayout(false);
			this.donateBorder.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.donateButton)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
