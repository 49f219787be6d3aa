using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace WellaTo.Support
{
    /// <summary>
    /// Shows a licence read from an RTF resource, with a box the user ticks to accept it.
    /// </summary>
    internal partial class FormLicenceAgreement : Form
    {
        public FormLicenceAgreement(Assembly rtfAssembly, string rtfNamespacePath)
        {
            InitializeComponent();

            // A missing resource leaves the box empty.
            MemoryStream rtf = AssemblyExtensions.GetEmbeddedResource(rtfAssembly, rtfNamespacePath);
            if (rtf != null)
            {
                using (rtf) this.licence.LoadFile(rtf, RichTextBoxStreamType.RichText);
            }
        }

        private void footer_OkClicked(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
