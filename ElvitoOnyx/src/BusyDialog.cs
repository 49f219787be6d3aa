using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// A small modal window that shows a title and a status line while work runs on a worker thread.
	/// </summary>
	public class BusyDialog : Form {
		private readonly Label status = new Label();

		private BusyDialog(string caption, string title) {
			Label heading = new Label();
			heading.Text = title;
			heading.Font = new Font(Font, FontStyle.Bold);
			heading.SetBounds(12, 12, 296, 20);
			status.SetBounds(12, 40, 296, 20);
			Controls.Add(heading);
			Controls.Add(status);
			Text = caption;
			ClientSize = new Size(320, 72);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// Shows the dialog and runs the work on a worker thread; the work reports its progress
		/// through the action it is given. Returns when the work has finished and the dialog has
		/// closed; an exception of the work is thrown again here.
		/// </summary>
		public static void Show(string caption, string title, Action<Action<string>> work) {
			Exception error = null;
			using (BusyDialog dialog = new BusyDialog(caption, title)) {
				dialog.Shown += delegate {
					Thread thread = new Thread(delegate() {
						try {
							work(text => dialog.Invoke(new Action(() => dialog.status.Text = text)));
						}
						catch (Exception e) {
							error = e;
						}
						dialog.BeginInvoke(new Action(dialog.Close));
					});
					thread.IsBackground = true;
					thread.Start();
				};
				dialog.ShowDialog();
			}
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}
	}
}
