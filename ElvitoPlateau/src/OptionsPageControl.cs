/*
 * Provides a base options page, shown as a vertical tab, that keeps an unsaved-changes flag and
 * marks its tab title while the flag is set. A change to the flag raises ModifiedChanged and
 * repaints the parent so the tab header shows the new title. Subclasses override Initialize, Apply
 * and Reset, which each take a PlateauConfiguration and do nothing here. IgnoreChanges starts true
 * and is only stored by this class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elvito.Onyx;

namespace Elvito.Plateau
{
	public class OptionsPageControl : VerticalTabPage
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#region Event handling code
		private EventHandler m_eventOptionsModified;
		public event EventHandler ModifiedChanged
		{
			add { m_eventOptionsModified += value; }
			remove { m_eventOptionsModified -= value; }
		}

		protected virtual void OnModifiedChanged()
		{
			if (m_eventOptionsModified != null)
				m_eventOptionsModified(this, EventArgs.Empty);
		}
		#endregion
		#region Property Code
		private bool memberModified = false;
		public bool Modified
		{
			get
			{
				return memberModified;
			}
			set
			{
				// The event and repaint happen only on a real change, so setting the same value
				// twice does nothing. Parent is dereferenced here, so the page needs a parent
				// before Modified changes.
				if (memberModified != value)
				{
					memberModified = value;
					OnModifiedChanged();
					Parent.Refresh();
				}
			}
		}
		#endregion

		public override string Text
		{
			get
			{
				// Both suffixes are three characters long, so a title such as "General" reads
				// "General * " or "General   " and keeps the same width either way.
				return base.Text + (Modified ? " * " : "   ");
			}
			set
			{
				base.Text = value;
			}
		}
		private bool memberIgnoreChanges = true;
		public bool IgnoreChanges
		{
			get
			{
				return memberIgnoreChanges;
			}
			set
			{
				memberIgnoreChanges = value;
			}
		}

		public OptionsPageControl()
		{
			InitializeComponent();
		}

		public virtual void Apply(PlateauConfiguration configuration)
		{
		}

		public virtual void Reset(PlateauConfiguration configuration)
		{
		}

		public virtual void Initialize(PlateauConfiguration configuration)
		{
		}
	}
}
