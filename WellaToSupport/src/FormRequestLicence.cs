/*
 * Shows one of two page sets: the purchase and key-entry pages when the application is unlicensed,
 * the details and unregister pages when it is licensed. The constructor keeps references to all
 * four pages so they can be moved in and out of tabs.Pages. The Load handler sets the pages, then
 * builds the feature list and price text on the purchase page. Key text reaches keyData by paste,
 * file or typing; Register parses it before saving, and both Register and Unregister call
 * DisplayTabsBasedOnStatus again to swap the pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Onyx;
using WellaTo;
using Elvito.Jade;

namespace WellaTo.Support
{
    /// <summary>
    /// This form requests the user enter their licence key or data provided within the key
    /// file they have been emailed upon purchase of this product.
    /// </summary>
    public partial class FormRequestLicence : Form
    {
        /// <summary>
        /// These hold the four designer pages independently of whether each is currently in
        /// tabs.Pages, so DisplayTabsBasedOnStatus always has something to re-add.
        /// </summary>
        private VerticalTabPage cachedPurchasePage;
        private VerticalTabPage cachedEnterRegPage;
        private VerticalTabPage cachedRegDetailsPage;
        private VerticalTabPage cachedUnregPage;

        /// <summary>
        /// Initializes a new instance of the FormRequestLicence class.
        /// </summary>
        public FormRequestLicence()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because the designer fields are null until it runs.
            this.cachedEnterRegPage = this.enterRegKeyPage;
            this.cachedPurchasePage = this.purchasePage;
            this.cachedRegDetailsPage = this.regDetailsPage;
            this.cachedUnregPage = this.unregPage;
        }

        private void footer1_OkClicked(object sender, EventArgs e)
        {
            this.Close();
        }

        private void register_Click(object sender, EventArgs e)
        {
            // When Available rejects the text, nothing is parsed or saved and only the No Key Data
            // alert is shown.
            if (this.keyData.Text.Available())
            {
                // A null result marks the text as invalid; the text is saved only after it parses,
                // so unparsable text never reaches SaveLicenceFile.
                LicenceFile data = WellaToApplication.LoadLicenceFileFromString(this.keyData.Text);
                if (data == null)
                {
                    MessageBoxes.AlertExclamation("Invalid Key Data", "The key file you have entered is invalid. Make sure you have pasted all of the key data, or use the 'Load from Key File' button to load the .key file and avoid copy/paste mistakes.");
                }
                else
                {
                    WellaToApplication.SaveLicenceFile(this.keyData.Text);
                    // Refreshes the page set after the save, so a successful registration replaces
                    // the purchase and key-entry pages with the details and unregister pages.
                    this.DisplayTabsBasedOnStatus();
                    // The name comes from the key just parsed, not from
                    // WellaToApplication.Licence.
                    MessageBoxes.AlertInformation("Product Registered!", "Thank you {0}!\r\n{1} has been successfully registered and you now have access to all the application features.", new string[] { data.FullName, WellaToApplication.ApplicationFriendlyName });
                }
            }
            else
            {
                MessageBoxes.AlertExclamation("No Key Data", "Please paste key file data into the box above first (or load it from a .key file), and try again.");
            }
        }

        private void loadFromFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Multiselect = false;
                ofd.Title = "Select key file...";
                ofd.Filter = WellaToApplication.ApplicationFriendlyName + " Key Files (*.key)|*.key";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The file is checked for readability before ReadAllText; its whole contents
                    // replace keyData, and they are not validated until Register is clicked.
                    if (Paths.CheckFileCanRead(ofd.FileName))
                    {
                        this.keyData.Text = System.IO.File.ReadAllText(ofd.FileName);
                    }
                    else
                    {
                        MessageBoxes.AlertExclamation("Unable to read file", "Unable to read the file '{0}'.\r\nIt may be locked by another application.", new string[] { ofd.FileName });
                    }
                }
            }
        }

        private void pasteFromClipboard_Click(object sender, EventArgs e)
        {
            // Set both when reading the clipboard throws and when Available rejects the text;
            // either case shows the same alert and leaves keyData unchanged.
            bool failed = false;
            try
            {
                string clip = Clipboard.GetText();
                if (clip.Available())
                {
                    this.keyData.Text = clip;
                }
                else
                {
                    failed = true;
                }
            }
            catch
            {
                failed = true;
            }

            if (failed)
            {
                MessageBoxes.AlertExclamation("Failed to paste", "Failed to paste from the clipboard, make sure you have copied the key file text and try again.");
            }
        }

        private void purchaseProductButton_Click(object sender, EventArgs e)
        {
            Miscellaneous.GotoWebsite(WellaToApplication.PurchaseUrl);
        }

        private void unregisterProduct_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user answers Yes.
            if (MessageBoxes.AskYesNoQuestion("Unregister?", "Are you sure you want to unregister " + WellaToApplication.ApplicationFriendlyName + "?"))
            {
                WellaToApplication.Unregister();
                this.DisplayTabsBasedOnStatus();
            }
        }

        /// <summary>
        /// Displays the visible pages depending on the licencing status.
        /// </summary>
        public void DisplayTabsBasedOnStatus()
        {
            // Every Remove and Add is guarded by Contains, so repeated calls from Load, Register
            // and Unregister never duplicate a page or remove one that is absent.
            if (WellaToApplication.IsApplicationLicensed)
            {
                // Licensed copy, enable tabs appropriate.
                if (this.tabs.Pages.Contains(this.cachedPurchasePage))
                {
                    this.tabs.Pages.Remove(this.cachedPurchasePage);
                }
                if (this.tabs.Pages.Contains(this.cachedEnterRegPage))
                {
                    this.tabs.Pages.Remove(this.cachedEnterRegPage);
                }
                if (!this.tabs.Pages.Contains(this.cachedRegDetailsPage))
                {
                    this.tabs.Pages.Add(this.cachedRegDetailsPage);
                }
                if (!this.tabs.Pages.Contains(this.cachedUnregPage))
                {
                    this.tabs.Pages.Add(this.cachedUnregPage);
                }
                // Added pages are appended, so index 0 picks the first remaining page. Starting
                // from the designer order purchase, key, details, unregister, the licensed branch
                // leaves details and unregister and selects details. The address below has its \r
                // removed and each \n turned into \r\n, so "A\nB" and "A\r\nB" both show as two
                // lines in the multiline box.
                this.tabs.PageIndex = 0;

                // Fill in licence details page.
                this.registeredUserAddress.Text = (WellaToApplication.Licence.Address ?? "").Replace("\r", "").Replace("\n", "\r\n");
                // The template is read from Tag rather than Text because Text is overwritten here,
                // which keeps the {0} placeholder for later calls.
                this.registeredUserComputers.Text = ((string)this.registeredUserComputers.Tag).Modify(WellaToApplication.Licence.LicensedComputers);
                this.registeredUserCompany.Text = WellaToApplication.Licence.Company ?? "";
                this.registeredUserFullName.Text = WellaToApplication.Licence.FullName ?? "";
                this.registeredUserApplication.Text = WellaToApplication.ApplicationFriendlyName ?? "";
            }
            else
            {
                // Unlicensed copy.
                if (this.tabs.Pages.Contains(this.cachedUnregPage))
                {
                    this.tabs.Pages.Remove(this.cachedUnregPage);
                }
                if (this.tabs.Pages.Contains(this.cachedRegDetailsPage))
                {
                    this.tabs.Pages.Remove(this.cachedRegDetailsPage);
                }
                if (!this.tabs.Pages.Contains(this.cachedPurchasePage))
                {
                    this.tabs.Pages.Add(this.cachedPurchasePage);
                }
                if (!this.tabs.Pages.Contains(this.cachedEnterRegPage))
                {
                    this.tabs.Pages.Add(this.cachedEnterRegPage);
                }
                // After an unregister, both licensed pages are removed and purchase then key entry
                // are appended, so index 0 selects the purchase page.
                this.tabs.PageIndex = 0;
            }
        }

        private void FormRequestLicence_Load(object sender, EventArgs e)
        {
            this.DisplayTabsBasedOnStatus();
            // Show feature list
            this.featureImage1.Visible = false;
            this.featureText1.Visible = false;
            // i and j start at the hidden template rows; each feature gets a new label and icon at
            // the template columns, 21 pixels below the last. With the designer tops of 106 and
            // 108, the third feature lands at 148 and 150. An empty feature list adds no rows.
            int i = this.featureImage1.Top;
            int j = this.featureText1.Top;
            foreach (string key in WellaToApplication.RegistrationFeatures)
            {
                Label f = new Label();
                f.BackColor = Color.Transparent;
                f.Text = key;
                f.Left = this.featureText1.Left;
                f.Top = j;
                f.AutoSize = true;
                // Rows go onto the cached purchase page object, so they remain when that page is
                // removed and re-added.
                this.purchasePage.Controls.Add(f);

                PictureBox p = new PictureBox();
                p.BackColor = Color.Transparent;
                p.Left = this.featureImage1.Left;
                p.Image = this.featureImage1.Image;
                p.Top = i;
                p.Size = new Size(16, 16);
                this.purchasePage.Controls.Add(p);

                j += 21;
                i += 21;
            }
            // Filled from the Tag template, like the computers label, with the application name
            // and the cost.
            this.purchaseCost.Text = ((string)this.purchaseCost.Tag).Modify(WellaToApplication.ApplicationFriendlyName, WellaToApplication.PurchaseCost);
        }
    }
}
