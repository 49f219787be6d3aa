using System.Windows.Forms;

namespace Elvito.Plateau
{
	/// <summary>
	/// The base of the controls that an application shows in its dock windows.
	/// </summary>
	public class DockWindowControl : UserControl
	{
	}
}
