using System;
using System.Windows.Forms;

namespace Elvito.Onyx {
	/// <summary>
	/// The button band at the bottom of a dialog: OK, Cancel and Apply at the right. OK and Apply
	/// only raise their events; Cancel raises CancelClicked and then closes the parent form with
	/// DialogResult.Cancel.
	/// </summary>
	public class Footer : GradientPanel {
		private readonly Button ok = new Button(), cancel = new Button(), apply = new Button();
		private bool memberShowOkButton = true, memberShowCancelButton = true, memberShowApplyButton;

		public Footer() {
			ok.Text = "OK";
			cancel.Text = "Cancel";
			apply.Text = "Apply";
			ok.Click += delegate { if (OkClicked != null) OkClicked(this, EventArgs.Empty); };
			apply.Click += delegate { if (ApplyClicked != null) ApplyClicked(this, EventArgs.Empty); };
			cancel.Click += new EventHandler(cancel_Click);
			apply.Visible = false;
			Controls.AddRange(new Control[] { ok, cancel, apply });
		}

		public event EventHandler OkClicked;
		public event EventHandler ApplyClicked;
		public event EventHandler CancelClicked;

		/// <summary>
		/// The OK button itself, e.g. for Form.AcceptButton.
		/// </summary>
		public Button OKButton {
			get { return ok; }
		}

		public string OKButtonText {
			get { return ok.Text; }
			set { ok.Text = value; }
		}

		public bool ShowOkButton {
			get { return memberShowOkButton; }
			set { memberShowOkButton = ok.Visible = value; PerformLayout(); }
		}

		public bool ShowCancelButton {
			get { return memberShowCancelButton; }
			set { memberShowCancelButton = cancel.Visible = value; PerformLayout(); }
		}

		public bool ShowApplyButton {
			get { return memberShowApplyButton; }
			set { memberShowApplyButton = apply.Visible = value; PerformLayout(); }
		}

		private void cancel_Click(object sender, EventArgs e) {
			if (CancelClicked != null)
				CancelClicked(this, EventArgs.Empty);
			Form form = FindForm();
			if (form == null)
				return;
			// A modal dialog closes through its DialogResult; closing it as well would ask its
			// FormClosing twice.
			if (form.Modal)
				form.DialogResult = DialogResult.Cancel;
			else
				form.Close();
		}

		/// <summary>
		/// Lines up the visible buttons at the right: OK, Cancel, Apply.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout(levent);
			int x = Width - 8;
			foreach (Button button in new[] { apply, cancel, ok }) {
				bool shown = button == ok ? memberShowOkButton : button == cancel ? memberShowCancelButton : memberShowApplyButton;
				if (!shown)
					continue;
				x -= button.Width;
				button.Location = new System.Drawing.Point(x, (Height - button.Height) / 2);
				x -= 6;
			}
		}
	}
}
