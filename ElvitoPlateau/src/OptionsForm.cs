/*
 * Builds the options dialog. The constructor creates one page control for each registered options
 * page, loads it from the shared configuration and adds it as a tab, then selects the requested
 * tab. Pages hold edits and a modified flag until ApplyAll pushes every page into the
 * configuration and clears the flags. OK applies, saves the settings and closes, while Apply only
 * applies. Every close passes through FormClosing, which asks before discarding modified pages.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Jade;
using Elvito.Onyx;

namespace Elvito.Plateau
{
	/// <summary>
	/// Dialog with one tab per registered options page, and OK, Apply and Cancel in the footer.
	/// </summary>
	public class OptionsForm : Form
	{
		private IContainer components;
		private VerticalTabControl tabs;
		private Footer footer;
		
		#region Exit Code
		
		protected override void  Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.tabs = new Elvito.Onyx.VerticalTabControl();
            this.footer = new Elvito.Onyx.Footer();
            this.SuspendLayout();
            // 
            // tabs
            // 
            this.tabs.Angle = 90F;
            this.tabs.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.tabs.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Zoom;
            this.tabs.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(180)))), ((int)(((byte)(200)))));
            this.tabs.BorderInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.tabs.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.None;
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(248)))));
            this.tabs.Location = new System.Drawing.Point(0, 0);
            this.tabs.Name = "tabs";
            this.tabs.PageIndex = -1;
            this.tabs.PixelBorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabs.SelectedTabBackColor = System.Drawing.Color.White;
            this.tabs.SelectedTabHighlight = System.Drawing.SystemColors.Highlight;
            this.tabs.Size = new System.Drawing.Size(614, 400);
            this.tabs.StartColor = System.Drawing.Color.White;
            this.tabs.TabEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(200)))), ((int)(((byte)(217)))));
            this.tabs.TabIndex = 0;
            this.tabs.TabStartColor = System.Drawing.Color.White;
            // 
            // footer
            // 
            this.footer.Angle = 0F;
            this.footer.BackgroundImagePadding = new System.Drawing.Point(6, 6);
            this.footer.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.Zoom;
            this.footer.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.None;
            this.footer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footer.EndColor = System.Drawing.SystemColors.Control;
            this.footer.Location = new System.Drawing.Point(0, 400);
            this.footer.Name = "footer";
            this.footer.PixelBorderColor = System.Drawing.SystemColors.Control;
            this.footer.ShowApplyButton = true;
            this.footer.Size = new System.Drawing.Size(614, 34);
            this.footer.StartColor = System.Drawing.SystemColors.Control;
            this.footer.TabIndex = 1;
            this.footer.OkClicked += new System.EventHandler(this.footer_OkClicked);
            this.footer.ApplyClicked += new System.EventHandler(this.footer_ApplyClicked);
            this.footer.CancelClicked += new System.EventHandler(this.footer_CancelClicked);
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 434);
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.footer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptionsForm_FormClosing);
            this.ResumeLayout(false);

		}
		
		#endregion
		
		#region Properties: Private
		
		private string selectedTab;
		private PlateauConfiguration memberConfiguration;
		
		#endregion
		
		#region Methods: Public
		
		public OptionsForm(PlateauConfiguration configuration, string selectedTab)
		{
			// Must be stored before the page loop, which reads it through Configuration.
			memberConfiguration = configuration;
			this.selectedTab = selectedTab;

			InitializeComponent();
			
			// Set after InitializeComponent so the saved size replaces the designer size.
			this.Size = configuration.Options.WindowSize;
			
			foreach(OptionsPage page in Configuration.Options.Pages)
			{
				try
				{
					// page.Type needs a public parameterless constructor and must derive from
					// OptionsPageControl. Otherwise creation or the cast throws and the catch
					// below reports that page.
					OptionsPageControl control = (OptionsPageControl)Activator.CreateInstance(page.Type);
					control.Initialize(Configuration);
					control.Reset(Configuration);
					control.Text = page.Text;
					// Cleared after Reset, since loading values into a page can mark it modified.
					control.Modified = false;
					tabs.Pages.Add(control);
				}
				catch
				{
					// A page that fails to build is reported and left out, and the remaining pages
					// still load.
					MessageBoxes.AlertExclamation("Unable to create page", "Plateau Debug: The OptionsPage named {0}, could not be created. Make sure it inherits from OptionsPageControl. And that the Type was registered correctly.", page.Text);
				}
			}
			
			// This runs after every page has been added, so the tab for any page can be chosen by
			// its text.
			if (this.selectedTab.Available())
				tabs.SelectTabByText(this.selectedTab);
		}
		
		/// <summary>
		/// This is true as soon as one page reports Modified. With no pages, or none changed, it is
		/// false.
		/// </summary>
		public bool HasModifications
		{
			get
			{
				foreach(OptionsPageControl page in tabs.Pages)
				{
					if (page.Modified)
						return true;
				}
				
				return false;
			}
		}
		
		public PlateauConfiguration Configuration
		{
			get	{	return memberConfiguration;	}
		}
		
		public void ResetModifications()
		{
			foreach(OptionsPageControl page in tabs.Pages)
			{
				page.Modified = false;
			}
		}
		
		/// <summary>
		/// Pages apply in tab order into the shared Configuration. Nothing is saved to settings
		/// here, which is left to the OK handler.
		/// </summary>
		public void ApplyAll()
		{
			foreach(OptionsPageControl page in tabs.Pages)
			{
				page.Apply(Configuration);
			}
			
			// Clearing the flags after applying keeps the close prompt from asking about changes
			// already applied.
			ResetModifications();
		}
		
		/// <summary>
		/// Returns true, keeping the dialog open, only when a page is modified and the user
		/// declines to discard.
		/// </summary>
		public bool Cancel()
		{
			if (HasModifications)
			{
				if (!MessageBoxes.AskYesNoQuestion("Options Modified", "The options have been modified. Are you sure you want to close without saving?"))
					return true;
			}
			
			return false;
		}
		
		#endregion
		
		#region Event Handlers
		
		private void footer_OkClicked(object sender, EventArgs e)
		{
			// ApplyAll clears the modified flags, so the close below passes FormClosing without a
			// prompt. It must come first: on Mono, setting DialogResult closes the form at once.
			ApplyAll();
			
			// Settings are saved only on OK, so values from Apply alone reach storage only through
			// a later OK.
			Configuration.Settings.Save();
			DialogResult = DialogResult.OK;
            Close();
		}
		
		private void footer_ApplyClicked(object sender, EventArgs e)
		{
			ApplyAll();
		}
		
		private void footer_CancelClicked(object sender, EventArgs e)
		{
		}
		
		private void OptionsForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// This handles OK, the title-bar close and any other close. A true result from Cancel
			// keeps the dialog open.
			e.Cancel = Cancel();
		}
		
		private void OptionsForm_Load(object sender, EventArgs e)
		{
		}
		
		#endregion
	}
}
