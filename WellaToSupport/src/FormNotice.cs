using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace WellaTo.Support
{
    /// <summary>
    /// Shows a notice read from an RTF resource, with a box the caller reads to stop showing it.
    /// </summary>
    internal partial class FormNotice : Form
    {
        public FormNotice(Assembly rtfAssembly, string rtfNamespacePath)
        {
            InitializeComponent();

            // A missing resource leaves the box empty.
            MemoryStream rtf = AssemblyExtensions.GetEmbeddedResource(rtfAssembly, rtfNamespacePath);
            if (rtf != null)
            {
                using (rtf) this.notice.LoadFile(rtf, RichTextBoxStreamType.RichText);
            }
        }

        private void footer_OkClicked(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
