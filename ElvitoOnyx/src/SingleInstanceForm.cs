using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// Base of a main form that a second start of the application would hand its command line to.
	/// </summary>
	/// <remarks>
	/// There is no cross-process check (Mono's named mutexes are process-local), so
	/// NewCommandLineArguments is only called by a derived class.
	/// </remarks>
	public class SingleInstanceForm : Form {
		/// <summary>
		/// Receives the command line of a later start of the application.
		/// </summary>
		public virtual void NewCommandLineArguments(string[] args) {
		}

		/// <summary>
		/// Brings a minimised window back to its normal state.
		/// </summary>
		public void Restore() {
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
		}
	}
}
