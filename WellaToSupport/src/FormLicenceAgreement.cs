using System.Reflection;
using System.Windows.Forms;

namespace WellaTo.Support
{
    /// <summary>
    /// Shows a licence read from an RTF resource, with a box the user ticks to accept it: the
    /// notice form, whose box is the acceptance.
    /// </summary>
    internal class FormLicenceAgreement : FormNotice
    {
        public FormLicenceAgreement(Assembly rtfAssembly, string rtfNamespacePath)
            : base(rtfAssembly, rtfNamespacePath)
        {
        }

        internal CheckBox accept
        {
            get { return doNotDisplay; }
        }
    }
}
