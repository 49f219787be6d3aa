using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Jade;

namespace Elvito.Onyx {
	/// <summary>
	/// Keeps a form's position, size and window state between runs. With
	/// AutoLoadSaveApplicationSettings they are read from
	/// &lt;ApplicationData&gt;/&lt;ProductFolder&gt;/&lt;SaveFileName&gt; when the attached form
	/// loads and written there when it closes.
	/// </summary>
	public class FormPersist : Component {
		private Form memberAttachedForm;

		public FormPersist(IContainer container) {
			container.Add(this);
		}

		public Form AttachedForm {
			get { return memberAttachedForm; }
			set {
				if (memberAttachedForm != null) {
					memberAttachedForm.Load -= new EventHandler(AttachedForm_Load);
					memberAttachedForm.FormClosing -= new FormClosingEventHandler(AttachedForm_FormClosing);
				}
				memberAttachedForm = value;
				if (value != null) {
					value.Load += new EventHandler(AttachedForm_Load);
					value.FormClosing += new FormClosingEventHandler(AttachedForm_FormClosing);
				}
			}
		}

		public bool AutoLoadSaveApplicationSettings { get; set; }
		public string ProductFolder { get; set; }
		public string SaveFileName { get; set; }

		private void AttachedForm_Load(object sender, EventArgs e) {
			if (!AutoLoadSaveApplicationSettings)
				return;
			// X, Y, width, height of the normal bounds, then the window state.
			int[] saved = Serialize.DeserializeFromXmlFile<int[]>(Paths.EnsureAppDataPath(ProductFolder, SaveFileName));
			if (saved == null || saved.Length != 5)
				return;
			memberAttachedForm.StartPosition = FormStartPosition.Manual;
			memberAttachedForm.Bounds = new Rectangle(saved[0], saved[1], saved[2], saved[3]);
			if ((FormWindowState)saved[4] == FormWindowState.Maximized)
				memberAttachedForm.WindowState = FormWindowState.Maximized;
		}

		private void AttachedForm_FormClosing(object sender, FormClosingEventArgs e) {
			if (!AutoLoadSaveApplicationSettings)
				return;
			Form form = memberAttachedForm;
			Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			Serialize.SerializeToXmlFile(Paths.EnsureAppDataPath(ProductFolder, SaveFileName),
				new int[] { bounds.X, bounds.Y, bounds.Width, bounds.Height, (int)form.WindowState });
		}
	}
}
