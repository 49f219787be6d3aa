using System;
using System.Windows.Forms;
using TD.SandDock;

namespace Elvito.Plateau {
	public class DocumentControl : UserControl {
		public delegate void ClosingEventHandler(Object sender, DocumentControlClosingEventArgs e);
		public event ClosingEventHandler Closing;
		public event EventHandler Closed;

		private System.ComponentModel.IContainer components;
		private String memberTitle = "Untitled";

		public DocumentControl() {
			InitializeComponent();
		}

		public PlateauConfiguration Configuration { get; internal set; }

		/// <summary>
		/// This event is fired when the title of the document changes.
		/// </summary>
		public event EventHandler TitleChanged;
		protected virtual void OnTitleChanged() {
			if(TitleChanged != null) {
				TitleChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Allows the title of the document to be changed.
		/// <b>The property Title should always be used rather than
		/// the property Text of this document so that it is properly displayed.</b>
		/// </summary>
		public String Title {
			get { return memberTitle; }
			set {
				if(memberTitle != value) {
					memberTitle = value;

					// The tab caption is updated only while this control sits directly in a
					// TabbedDocument. TitleChanged fires only when the new value differs from the
					// old one.
					TabbedDocument tab = GetParentTab();
					if(tab != null) {
						tab.Text = memberTitle;
					}

					OnTitleChanged();
				}
			}
		}

		/// <summary>
		/// Saves the document.
		/// </summary>
		/// <param name="path">Where to save the file at.</param>
		/// <returns>True on success, otherwise False</returns>
		public virtual bool SaveDocument(String path) {
			return true;
		}

		/// <summary>
		/// Loads the document.
		/// </summary>
		/// <param name="path">Where to load the file from.</param>
		/// <returns>True on success, otherwise False</returns>
		public virtual bool LoadDocument(String path) {
			return true;
		}

		/// <summary>
		/// Resets the document to it's initial state.
		/// </summary>
		public virtual void NewDocument() {
		}

		/// <summary>
		/// This is fired when the tab is activated.
		/// </summary>
		public virtual void TabActivated() {
		}

		public virtual void ShowingContextMenu(System.Windows.Forms.ContextMenu menu) {
		}

		protected void OnClosed() {
			if(Closed != null) {
				Closed(this, EventArgs.Empty);
			}
		}

		public void Close() {
			// Dispose makes closing the tab destroy it rather than hide it. This method, Activate
			// and Open throw when the control is not hosted in a TabbedDocument.
			GetParentTab().CloseAction = DockControlCloseAction.Dispose;
			GetParentTab().Close();
		}

		public void Activate() {
			GetParentTab().Activate();
		}

		public void Open() {
			GetParentTab().Open();
		}
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			if(!DesignMode) {
				TabbedDocument parentTab = GetParentTab();
				if(parentTab != null) {
					// Handlers are attached only if the parent is already a TabbedDocument at load
					// time. A control placed in a tab later never forwards Closing or Closed.
					parentTab.Closing += new DockControlClosingEventHandler(DocumentControl_Closing);
					parentTab.Closed += new EventHandler(DocumentControl_Closed);
				}
			}
		}

		private void DocumentControl_Closed(object sender, EventArgs e) {
			OnClosed();
		}

		private void DocumentControl_Closing(object sender, DockControlClosingEventArgs e) {
			DocumentControlClosingEventArgs args = OnClosing();

			// Every Closing handler gets the same args, which start uncancelled. The last handler
			// to set Cancel decides whether the tab closes.
			e.Cancel = args.Cancel;
		}

		protected virtual DocumentControlClosingEventArgs OnClosing() {
			DocumentControlClosingEventArgs args = new DocumentControlClosingEventArgs(false);
			if (Closing != null) {
				Closing(this, args);
			}

			return args;
		}

		/// <summary>
		/// Returns null for any other parent, including a container nested inside the tab.
		/// </summary>
		internal TabbedDocument GetParentTab() {
			if (this.Parent != null) {
				if (this.Parent is TD.SandDock.TabbedDocument) {
					return (TabbedDocument)this.Parent;
				}
			}

			return null;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DocumentControl";
			this.Size = new System.Drawing.Size(446, 338);
			this.ResumeLayout(false);

		}
	}
}
