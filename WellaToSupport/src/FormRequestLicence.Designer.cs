using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Elvito.Onyx;

namespace WellaTo.Support
{
    public partial class FormRequestLicence : Form
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRequestLicence));
            this.tabs = new Elvito.Onyx.VerticalTabControl();
            this.purchasePage = new Elvito.Onyx.VerticalTabPage();
            this.purchaseCost = new System.Windows.Forms.Label();
            this.purchaseProductButton = new System.Windows.Forms.Button();
            this.featureImage1 = new System.Windows.Forms.PictureBox();
            this.featureText1 = new System.Windows.Forms.Label();
            this.features = new System.Windows.Forms.Label();
            this.headerPurchase = new Elvito.Onyx.Header();
            this.enterRegKeyPage = new Elvito.Onyx.VerticalTabPage();
            this.pasteFromClipboard = new System.Windows.Forms.Button();
            this.loadFromFile = new System.Windows.Forms.Button();
            this.register = new System.Windows.Forms.Button();
            this.keyData = new System.Windows.Forms.TextBox();
            this.header = new Elvito.Onyx.Header();
            this.unregPage = new Elvito.Onyx.VerticalTabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.unregisterProduct = new System.Windows.Forms.Button();
            this.headerUnreg = new Elvito.Onyx.Header();
            this.regDetailsPage = new Elvito.Onyx.VerticalTabPage();
            this.registeredUserComputers = new System.Windows.Forms.Label();
            this.registeredUserAddress = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.registeredUserCompany = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.registeredUserFullName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.registeredUserApplication = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.headerRegDetails = new Elvito.Onyx.Header();
            this.footer1 = new Elvito.Onyx.Footer();
            this.tabs.SuspendLayout();
            this.purchasePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.featureImage1)).BeginInit();
            this.enterRegKeyPage.SuspendLayout();
            this.unregPage.SuspendLayout();
            this.regDetailsPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabs
            // 
            this.tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabs.Angle = 90F;
            this.tabs.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.tabs.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Stretch;
            this.tabs.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(180)))), ((int)(((byte)(200)))));
            this.tabs.BorderInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.tabs.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FixedSingle;
            this.tabs.Controls.Add(this.enterRegKeyPage);
            this.tabs.Controls.Add(this.regDetailsPage);
            this.tabs.Controls.Add(this.unregPage);
            this.tabs.Controls.Add(this.purchasePage);
            this.tabs.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(248)))));
            this.tabs.Location = new System.Drawing.Point(0, 0);
            this.tabs.Name = "tabs";
            this.tabs.PageIndex = 1;
            this.tabs.Pages.AddRange(new Elvito.Onyx.VerticalTabPage[] {
            this.purchasePage,
            this.enterRegKeyPage,
            this.regDetailsPage,
            this.unregPage});
            this.tabs.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabs.SelectedTabBackColor = System.Drawing.Color.White;
            this.tabs.SelectedTabHighlight = System.Drawing.SystemColors.Highlight;
            this.tabs.Size = new System.Drawing.Size(747, 454);
            this.tabs.StartColor = System.Drawing.Color.White;
            this.tabs.TabEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(200)))), ((int)(((byte)(217)))));
            this.tabs.TabIndex = 0;
            this.tabs.TabStartColor = System.Drawing.Color.White;
            this.tabs.Text = "verticalTabControl1";
            // 
            // purchasePage
            // 
            this.purchasePage.Angle = 270F;
            this.purchasePage.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.purchasePage.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Stretch;
            this.purchasePage.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FixedSingle;
            this.purchasePage.Controls.Add(this.purchaseCost);
            this.purchasePage.Controls.Add(this.purchaseProductButton);
            this.purchasePage.Controls.Add(this.featureImage1);
            this.purchasePage.Controls.Add(this.featureText1);
            this.purchasePage.Controls.Add(this.features);
            this.purchasePage.Controls.Add(this.headerPurchase);
            this.purchasePage.EndColor = System.Drawing.SystemColors.Control;
            this.purchasePage.Location = new System.Drawing.Point(140, 12);
            this.purchasePage.Name = "purchasePage";
            this.purchasePage.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.purchasePage.Size = new System.Drawing.Size(595, 430);
            this.purchasePage.StartColor = System.Drawing.Color.White;
            this.purchasePage.TabIndex = 5;
            this.purchasePage.Text = "Purchase Product";
            // 
            // purchaseCost
            // 
            this.purchaseCost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.purchaseCost.AutoSize = true;
            this.purchaseCost.BackColor = System.Drawing.Color.Transparent;
            this.purchaseCost.Location = new System.Drawing.Point(243, 393);
            this.purchaseCost.Name = "purchaseCost";
            this.purchaseCost.Size = new System.Drawing.Size(176, 13);
            this.purchaseCost.TabIndex = 8;
            this.purchaseCost.Tag = "{0} costs {1} per licensed computer. ";
            this.purchaseCost.Text = "{0} costs {1} per licensed computer.";
            // 
            // purchaseProductButton
            // 
            this.purchaseProductButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.purchaseProductButton.Image = ((System.Drawing.Image)(resources.GetObject("purchaseProductButton.Image")));
            this.purchaseProductButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.purchaseProductButton.Location = new System.Drawing.Point(18, 386);
            this.purchaseProductButton.Name = "purchaseProductButton";
            this.purchaseProductButton.Size = new System.Drawing.Size(210, 27);
            this.purchaseProductButton.TabIndex = 7;
            this.purchaseProductButton.Text = "Go to Site and Purchase";
            this.purchaseProductButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.purchaseProductButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.purchaseProductButton.UseVisualStyleBackColor = true;
            this.purchaseProductButton.Click += new System.EventHandler(this.purchaseProductButton_Click);
            // 
            // featureImage1
            // 
            this.featureImage1.BackColor = System.Drawing.Color.Transparent;
            this.featureImage1.Image = ((System.Drawing.Image)(resources.GetObject("featureImage1.Image")));
            this.featureImage1.Location = new System.Drawing.Point(36, 106);
            this.featureImage1.Name = "featureImage1";
            this.featureImage1.Size = new System.Drawing.Size(16, 16);
            this.featureImage1.TabIndex = 3;
            this.featureImage1.TabStop = false;
            // 
            // featureText1
            // 
            this.featureText1.AutoSize = true;
            this.featureText1.BackColor = System.Drawing.Color.Transparent;
            this.featureText1.Location = new System.Drawing.Point(58, 108);
            this.featureText1.Name = "featureText1";
            this.featureText1.Size = new System.Drawing.Size(52, 13);
            this.featureText1.TabIndex = 2;
            this.featureText1.Text = "Feature 1";
            // 
            // features
            // 
            this.features.AutoSize = true;
            this.features.BackColor = System.Drawing.Color.Transparent;
            this.features.Location = new System.Drawing.Point(15, 82);
            this.features.Name = "features";
            this.features.Size = new System.Drawing.Size(155, 13);
            this.features.TabIndex = 1;
            this.features.Text = "Features of Registered Version:";
            // 
            // headerPurchase
            // 
            this.headerPurchase.Description = "If you like using the product, and would like to purchase a licence. Use the form " +
                "below to purchase a licence from WellaTo.";
            this.headerPurchase.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPurchase.Image = ((System.Drawing.Image)(resources.GetObject("headerPurchase.Image")));
            this.headerPurchase.Location = new System.Drawing.Point(0, 0);
            this.headerPurchase.Name = "headerPurchase";
            this.headerPurchase.Size = new System.Drawing.Size(595, 66);
            this.headerPurchase.TabIndex = 0;
            this.headerPurchase.Title = "Purchase Licence";
            // 
            // enterRegKeyPage
            // 
            this.enterRegKeyPage.Angle = 270F;
            this.enterRegKeyPage.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.enterRegKeyPage.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Stretch;
            this.enterRegKeyPage.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FixedSingle;
            this.enterRegKeyPage.Controls.Add(this.pasteFromClipboard);
            this.enterRegKeyPage.Controls.Add(this.loadFromFile);
            this.enterRegKeyPage.Controls.Add(this.register);
            this.enterRegKeyPage.Controls.Add(this.keyData);
            this.enterRegKeyPage.Controls.Add(this.header);
            this.enterRegKeyPage.EndColor = System.Drawing.SystemColors.Control;
            this.enterRegKeyPage.Location = new System.Drawing.Point(140, 12);
            this.enterRegKeyPage.Name = "enterRegKeyPage";
            this.enterRegKeyPage.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.enterRegKeyPage.Size = new System.Drawing.Size(595, 430);
            this.enterRegKeyPage.StartColor = System.Drawing.Color.White;
            this.enterRegKeyPage.TabIndex = 2;
            this.enterRegKeyPage.Text = "Enter Registration Key";
            // 
            // pasteFromClipboard
            // 
            this.pasteFromClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("pasteFromClipboard.Image")));
            this.pasteFromClipboard.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pasteFromClipboard.Location = new System.Drawing.Point(5, 398);
            this.pasteFromClipboard.Name = "pasteFromClipboard";
            this.pasteFromClipboard.Size = new System.Drawing.Size(158, 27);
            this.pasteFromClipboard.TabIndex = 5;
            this.pasteFromClipboard.Text = "Paste from Clipboard";
            this.pasteFromClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pasteFromClipboard.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pasteFromClipboard.UseVisualStyleBackColor = true;
            this.pasteFromClipboard.Click += new System.EventHandler(this.pasteFromClipboard_Click);
            // 
            // loadFromFile
            // 
            this.loadFromFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadFromFile.Image = ((System.Drawing.Image)(resources.GetObject("loadFromFile.Image")));
            this.loadFromFile.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.loadFromFile.Location = new System.Drawing.Point(169, 398);
            this.loadFromFile.Name = "loadFromFile";
            this.loadFromFile.Size = new System.Drawing.Size(155, 27);
            this.loadFromFile.TabIndex = 4;
            this.loadFromFile.Text = "Load from Key File";
            this.loadFromFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.loadFromFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.loadFromFile.UseVisualStyleBackColor = true;
            this.loadFromFile.Click += new System.EventHandler(this.loadFromFile_Click);
            // 
            // register
            // 
            this.register.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.register.Image = ((System.Drawing.Image)(resources.GetObject("register.Image")));
            this.register.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.register.Location = new System.Drawing.Point(427, 398);
            this.register.Name = "register";
            this.register.Size = new System.Drawing.Size(163, 27);
            this.register.TabIndex = 3;
            this.register.Text = "Validate and Register";
            this.register.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.register.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.register.UseVisualStyleBackColor = true;
            this.register.Click += new System.EventHandler(this.register_Click);
            // 
            // keyData
            // 
            this.keyData.AcceptsReturn = true;
            this.keyData.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.keyData.Location = new System.Drawing.Point(5, 70);
            this.keyData.Multiline = true;
            this.keyData.Name = "keyData";
            this.keyData.Size = new System.Drawing.Size(585, 323);
            this.keyData.TabIndex = 2;
            this.keyData.Text = "[Paste Registration Key From Email Here]";
            // 
            // header
            // 
            this.header.Description = "When you have purchased the product, you can enter the registration key provided" +
                " via email, into the box below to register the product and gain access to all f" +
                "eatures.";
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Image = ((System.Drawing.Image)(resources.GetObject("header.Image")));
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(595, 66);
            this.header.TabIndex = 1;
            this.header.Title = "Enter Registration Key";
            // 
            // unregPage
            // 
            this.unregPage.Angle = 270F;
            this.unregPage.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.unregPage.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Stretch;
            this.unregPage.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FixedSingle;
            this.unregPage.Controls.Add(this.label7);
            this.unregPage.Controls.Add(this.label6);
            this.unregPage.Controls.Add(this.unregisterProduct);
            this.unregPage.Controls.Add(this.headerUnreg);
            this.unregPage.EndColor = System.Drawing.SystemColors.Control;
            this.unregPage.Location = new System.Drawing.Point(140, 12);
            this.unregPage.Name = "unregPage";
            this.unregPage.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.unregPage.Size = new System.Drawing.Size(595, 430);
            this.unregPage.StartColor = System.Drawing.Color.White;
            this.unregPage.TabIndex = 4;
            this.unregPage.Text = "Unregister Product";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(14, 101);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(512, 13);
            this.label7.TabIndex = 8;
            this.label7.Text = "NOTE: You will lose access to all features of the registered version until you en" +
                "ter a valid licence key again.";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(14, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(358, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "If you are sure that you want to unregister the product, click the link below.";
            // 
            // unregisterProduct
            // 
            this.unregisterProduct.Image = ((System.Drawing.Image)(resources.GetObject("unregisterProduct.Image")));
            this.unregisterProduct.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.unregisterProduct.Location = new System.Drawing.Point(15, 125);
            this.unregisterProduct.Name = "unregisterProduct";
            this.unregisterProduct.Size = new System.Drawing.Size(227, 27);
            this.unregisterProduct.TabIndex = 6;
            this.unregisterProduct.Text = "Delete Key and Unregister Product";
            this.unregisterProduct.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.unregisterProduct.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.unregisterProduct.UseVisualStyleBackColor = true;
            this.unregisterProduct.Click += new System.EventHandler(this.unregisterProduct_Click);
            // 
            // headerUnreg
            // 
            this.headerUnreg.Description = "If you would like to unregister the product and return to the unregistered versi" +
                "on. Please use this form to do so.";
            this.headerUnreg.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerUnreg.Image = ((System.Drawing.Image)(resources.GetObject("headerUnreg.Image")));
            this.headerUnreg.Location = new System.Drawing.Point(0, 0);
            this.headerUnreg.Name = "headerUnreg";
            this.headerUnreg.Size = new System.Drawing.Size(595, 66);
            this.headerUnreg.TabIndex = 0;
            this.headerUnreg.Title = "Unregister Product";
            // 
            // regDetailsPage
            // 
            this.regDetailsPage.Angle = 270F;
            this.regDetailsPage.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.regDetailsPage.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Stretch;
            this.regDetailsPage.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FixedSingle;
            this.regDetailsPage.Controls.Add(this.registeredUserComputers);
            this.regDetailsPage.Controls.Add(this.registeredUserAddress);
            this.regDetailsPage.Controls.Add(this.label4);
            this.regDetailsPage.Controls.Add(this.registeredUserCompany);
            this.regDetailsPage.Controls.Add(this.label3);
            this.regDetailsPage.Controls.Add(this.registeredUserFullName);
            this.regDetailsPage.Controls.Add(this.label2);
            this.regDetailsPage.Controls.Add(this.registeredUserApplication);
            this.regDetailsPage.Controls.Add(this.label1);
            this.regDetailsPage.Controls.Add(this.headerRegDetails);
            this.regDetailsPage.EndColor = System.Drawing.SystemColors.Control;
            this.regDetailsPage.Location = new System.Drawing.Point(140, 12);
            this.regDetailsPage.Name = "regDetailsPage";
            this.regDetailsPage.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.regDetailsPage.Size = new System.Drawing.Size(595, 430);
            this.regDetailsPage.StartColor = System.Drawing.Color.White;
            this.regDetailsPage.TabIndex = 3;
            this.regDetailsPage.Text = "Registration Details";
            // 
            // registeredUserComputers
            // 
            this.registeredUserComputers.AutoSize = true;
            this.registeredUserComputers.BackColor = System.Drawing.Color.Transparent;
            this.registeredUserComputers.Location = new System.Drawing.Point(131, 311);
            this.registeredUserComputers.Name = "registeredUserComputers";
            this.registeredUserComputers.Size = new System.Drawing.Size(239, 13);
            this.registeredUserComputers.TabIndex = 9;
            this.registeredUserComputers.Tag = "This licence covers use on up to {0} computer(s).";
            this.registeredUserComputers.Text = "This licence covers use on up to {0} computer(s).";
            // 
            // registeredUserAddress
            // 
            this.registeredUserAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registeredUserAddress.Location = new System.Drawing.Point(134, 159);
            this.registeredUserAddress.Multiline = true;
            this.registeredUserAddress.Name = "registeredUserAddress";
            this.registeredUserAddress.ReadOnly = true;
            this.registeredUserAddress.Size = new System.Drawing.Size(444, 140);
            this.registeredUserAddress.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(12, 162);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Address:";
            // 
            // registeredUserCompany
            // 
            this.registeredUserCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registeredUserCompany.Location = new System.Drawing.Point(134, 133);
            this.registeredUserCompany.Name = "registeredUserCompany";
            this.registeredUserCompany.ReadOnly = true;
            this.registeredUserCompany.Size = new System.Drawing.Size(444, 20);
            this.registeredUserCompany.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(12, 136);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Company:";
            // 
            // registeredUserFullName
            // 
            this.registeredUserFullName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registeredUserFullName.Location = new System.Drawing.Point(134, 107);
            this.registeredUserFullName.Name = "registeredUserFullName";
            this.registeredUserFullName.ReadOnly = true;
            this.registeredUserFullName.Size = new System.Drawing.Size(444, 20);
            this.registeredUserFullName.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(12, 110);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Full Name:";
            // 
            // registeredUserApplication
            // 
            this.registeredUserApplication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.registeredUserApplication.Location = new System.Drawing.Point(134, 81);
            this.registeredUserApplication.Name = "registeredUserApplication";
            this.registeredUserApplication.ReadOnly = true;
            this.registeredUserApplication.Size = new System.Drawing.Size(444, 20);
            this.registeredUserApplication.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Registered Application:";
            // 
            // headerRegDetails
            // 
            this.headerRegDetails.Description = "Below are the details you provided when you purchased the product.";
            this.headerRegDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerRegDetails.Image = ((System.Drawing.Image)(resources.GetObject("headerRegDetails.Image")));
            this.headerRegDetails.Location = new System.Drawing.Point(0, 0);
            this.headerRegDetails.Name = "headerRegDetails";
            this.headerRegDetails.Size = new System.Drawing.Size(595, 66);
            this.headerRegDetails.TabIndex = 0;
            this.headerRegDetails.Title = "Registered User Details";
            // 
            // footer1
            // 
            this.footer1.Angle = 0F;
            this.footer1.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.footer1.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Stretch;
            this.footer1.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FixedSingle;
            this.footer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footer1.EndColor = System.Drawing.SystemColors.Control;
            this.footer1.Location = new System.Drawing.Point(0, 456);
            this.footer1.Name = "footer1";
            this.footer1.OKButtonText = "Close";
            this.footer1.PixelBorderColor = System.Drawing.SystemColors.Control;
            this.footer1.ShowCancelButton = false;
            this.footer1.Size = new System.Drawing.Size(747, 34);
            this.footer1.StartColor = System.Drawing.SystemColors.Control;
            this.footer1.TabIndex = 1;
            this.footer1.Text = "footer1";
            this.footer1.OkClicked += new System.EventHandler(this.footer1_OkClicked);
            // 
            // FormRequestLicence
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 490);
            this.Controls.Add(this.footer1);
            this.Controls.Add(this.tabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRequestLicence";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Product Registration";
            this.Load += new System.EventHandler(this.FormRequestLicence_Load);
            this.tabs.ResumeLayout(false);
            this.purchasePage.ResumeLayout(false);
            this.purchasePage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.featureImage1)).EndInit();
            this.enterRegKeyPage.ResumeLayout(false);
            this.enterRegKeyPage.PerformLayout();
            this.unregPage.ResumeLayout(false);
            this.unregPage.PerformLayout();
            this.regDetailsPage.ResumeLayout(false);
            this.regDetailsPage.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private VerticalTabControl tabs;
        private VerticalTabPage regDetailsPage;
        private VerticalTabPage enterRegKeyPage;
        private Footer footer1;
        private VerticalTabPage purchasePage;
        private VerticalTabPage unregPage;
        private Button pasteFromClipboard;
        private Button loadFromFile;
        private Button register;
        private TextBox keyData;
        private Header header;
        private Header headerUnreg;
        private Header headerRegDetails;
        private Label registeredUserComputers;
        private TextBox registeredUserAddress;
        private Label label4;
        private TextBox registeredUserCompany;
        private Label label3;
        private TextBox registeredUserFullName;
        private Label label2;
        private TextBox registeredUserApplication;
        private Label label1;
        private Header headerPurchase;
        private PictureBox featureImage1;
        private Label featureText1;
        private Label features;
        private Label label7;
        private Label label6;
        private Button unregisterProduct;
        private Button purchaseProductButton;
        private Label purchaseCost;
    }
}
