/*
 * Shows an about dialog filled at construction with the running product's name and version, plus a
 * release date, a large icon and an RTF text stream supplied by WellaToApplication. The designer's
 * texts act as templates: the product name is appended to the "About: " caption and substituted
 * into the product link. Each link handler opens a web page through the shell or starts an update
 * check.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WellaTo.Support
{
    partial class FormAbout : Form
    {
        #region Constructors

        public FormAbout()
        {
            InitializeComponent();

            title.Text = Application.ProductName;
            this.Text += Application.ProductName;
            version.Text = Application.ProductVersion;
            releaseDate.Text = WellaToApplication.ReleaseDate.ToLongDateString();
            giantIcon.Image = WellaToApplication.AboutIcon;
            // The designer text "{0}'s Webpage" is a format template, so a product named "Foo"
            // shows "Foo's Webpage".
            this.product.Text = String.Format(this.product.Text, Application.ProductName);

            // Enter and Escape both press the footer's OK button, whose OkClicked handler closes
            // the form.
            this.AcceptButton = this.footer.OKButton;
            this.CancelButton = this.footer.OKButton;
            // KeyPreview lets OnKeyDown see Escape before a focused child control consumes it.
            this.KeyPreview = true;

            mrScrolly.rtfFile = WellaToApplication.GetRTFStream();
            // Runs after rtfFile is assigned, so the host is created with the stream already set.
            this.elementHost.CreateControl();
        }

        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void FormAbout_Load(object sender, EventArgs e)
        {
        }

        private void wellaToSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.wellato.example/");
        }

        private void otherProducts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.wellato.example/Posts/Section/Products");
        }

        private void product_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(WellaToApplication.ApplicationWebAddressAbsolute);
        }

        private void twitter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.twitter.com/WellaTo");
        }

        private void check_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The form is not closed here, so the dialog stays up during the check.
            WellaToApplication.CheckForUpdates(false);
        }

        private void footer_OkClicked(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
