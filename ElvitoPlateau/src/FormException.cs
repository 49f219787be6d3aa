/*
 * Shows an exception's details in a dialog, lets the user report it, and lets them choose to
 * continue, close the main window, or exit the application. The constructor stores the
 * configuration and the exception. It then builds the controls, fills the read-only text box with
 * text from Exceptions.ExtrapolateException, and puts the configuration's name into the {0}
 * placeholders of two option labels. Pressing OK in the footer acts on the checked option and then
 * closes the dialog.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvito.Plateau
{
	public class FormException : Form
	{
		#region Construction / Destruction

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	#endregion

		#region Controls / Initialization

		internal System.Windows.Forms.Label infoLabel;
		internal System.Windows.Forms.TextBox errorBox;
		internal System.Windows.Forms.RadioButton optionShutdown;
		internal System.Windows.Forms.RadioButton optionShutdownClean;
		internal System.Windows.Forms.RadioButton optionContinue;
		internal System.Windows.Forms.Button report;

		private System.Windows.Forms.GroupBox groupWhatNext;
		private System.Windows.Forms.FlowLayoutPanel optionFlow;

		private Elvito.Onyx.Header header;
		private Elvito.Onyx.Footer footer;

		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(FormException));
			this.footer = new Elvito.Onyx.Footer();
			this.header = new Elvito.Onyx.Header();
			this.infoLabel = new System.Windows.Forms.Label();
			this.errorBox = new System.Windows.Forms.TextBox();
			this.optionShutdown = new System.Windows.Forms.RadioButton();
			this.optionShutdownClean = new System.Windows.Forms.RadioButton();
			this.optionContinue = new System.Windows.Forms.RadioButton();
			this.report = new System.Windows.Forms.Button();
			this.groupWhatNext = new System.Windows.Forms.GroupBox();
			this.optionFlow = new System.Windows.Forms.FlowLayoutPanel();
			this.groupWhatNext.SuspendLayout();
			this.optionFlow.SuspendLayout();
			this.SuspendLayout();
			// 
			// footer
			// 
			this.footer.Angle = 0F;
			this.footer.BackgroundImagePadding = new System.Drawing.Point(6, 6);
			this.footer.BackgroundImageStyle = Elvito.Onyx.GradientPanel.ImageStyle.CenterUpperCenteredLowerCentered;
			this.footer.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.FlatFraming;
			this.footer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.footer.EndColor = System.Drawing.SystemColors.Control;
			this.footer.Location = new System.Drawing.Point(0, 363);
			this.footer.Name = "footer";
			this.footer.PixelBorderColor = System.Drawing.SystemColors.Control;
			this.footer.ShowCancelButton = false;
			this.footer.Size = new System.Drawing.Size(496, 34);
			this.footer.StartColor = System.Drawing.SystemColors.Control;
			this.footer.TabIndex = 1;
			this.footer.Text = "footer1";
			this.footer.OkClicked += new System.EventHandler(this.footer_OkClicked);
			// 
			// header
			// 
			this.header.Description = "An recoverable error has occurred within the application . Please use the \"report" +
			"\" button to report the exception to the developers so that it can be fixed.";
			this.header.Dock = System.Windows.Forms.DockStyle.Top;
			this.header.Image = ((System.Drawing.Image)(resources.GetObject("header.Image")));
			this.header.Location = new System.Drawing.Point(0, 0);
			this.header.Name = "header";
			this.header.Size = new System.Drawing.Size(496, 66);
			this.header.TabIndex = 0;
			this.header.Title = "An Unhandled Exception (error) has Occurred ";
			// 
			// infoLabel
			// 
			this.infoLabel.AutoSize = true;
			this.infoLabel.Location = new System.Drawing.Point(9, 77);
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new System.Drawing.Size(145, 13);
			this.infoLabel.TabIndex = 13;
			this.infoLabel.Text = "Information and Stack Trace:";
			// 
			// errorBox
			// 
			this.errorBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.errorBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.errorBox.Location = new System.Drawing.Point(12, 100);
			this.errorBox.Multiline = true;
			this.errorBox.Name = "errorBox";
			this.errorBox.ReadOnly = true;
			this.errorBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.errorBox.Size = new System.Drawing.Size(472, 157);
			this.errorBox.TabIndex = 11;
			this.errorBox.WordWrap = false;
			// 
			// optionShutdown
			// 
			this.optionShutdown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.optionShutdown.AutoSize = true;
			this.optionShutdown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optionShutdown.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optionShutdown.Location = new System.Drawing.Point(2, 46);
			this.optionShutdown.Margin = new System.Windows.Forms.Padding(2);
			this.optionShutdown.Name = "optionShutdown";
			this.optionShutdown.Size = new System.Drawing.Size(318, 18);
			this.optionShutdown.TabIndex = 10;
			this.optionShutdown.Text = "&Shut down {0} immediately without saving anything";
			// 
			// optionShutdownClean
			// 
			this.optionShutdownClean.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.optionShutdownClean.AutoSize = true;
			this.optionShutdownClean.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optionShutdownClean.Location = new System.Drawing.Point(2, 24);
			this.optionShutdownClean.Margin = new System.Windows.Forms.Padding(2);
			this.optionShutdownClean.Name = "optionShutdownClean";
			this.optionShutdownClean.Size = new System.Drawing.Size(318, 18);
			this.optionShutdownClean.TabIndex = 9;
			this.optionShutdownClean.Text = "Att&empt to shut down the application cleanly";
			// 
			// optionContinue
			// 
			this.optionContinue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.optionContinue.AutoSize = true;
			this.optionContinue.Checked = true;
			this.optionContinue.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optionContinue.Location = new System.Drawing.Point(2, 2);
			this.optionContinue.Margin = new System.Windows.Forms.Padding(2);
			this.optionContinue.Name = "optionContinue";
			this.optionContinue.Size = new System.Drawing.Size(318, 18);
			this.optionContinue.TabIndex = 7;
			this.optionContinue.TabStop = true;
			this.optionContinue.Text = "&Attempt to Continue. ({0} may be unstable after you continue)";
			// 
			// report
			// 
			this.report.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.report.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.report.Location = new System.Drawing.Point(351, 72);
			this.report.Name = "report";
			this.report.Size = new System.Drawing.Size(133, 22);
			this.report.TabIndex = 12;
			this.report.Text = "&Report This Error";
			this.report.Click += new System.EventHandler(this.report_Click);
			// 
			// groupWhatNext
			// 
			this.groupWhatNext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupWhatNext.Controls.Add(this.optionFlow);
			this.groupWhatNext.Location = new System.Drawing.Point(12, 263);
			this.groupWhatNext.Name = "groupWhatNext";
			this.groupWhatNext.Size = new System.Drawing.Size(472, 94);
			this.groupWhatNext.TabIndex = 14;
			this.groupWhatNext.TabStop = false;
			this.groupWhatNext.Text = "What to do next...";
			// 
			// optionFlow
			// 
			this.optionFlow.AutoSize = true;
			this.optionFlow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.optionFlow.Controls.Add(this.optionContinue);
			this.optionFlow.Controls.Add(this.optionShutdownClean);
			this.optionFlow.Controls.Add(this.optionShutdown);
			this.optionFlow.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.optionFlow.Location = new System.Drawing.Point(9, 19);
			this.optionFlow.Name = "optionFlow";
			this.optionFlow.Size = new System.Drawing.Size(322, 66);
			this.optionFlow.TabIndex = 11;
			// 
			// FormException
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(496, 397);
			this.Controls.Add(this.infoLabel);
			this.Controls.Add(this.errorBox);
			this.Controls.Add(this.footer);
			this.Controls.Add(this.header);
			this.Controls.Add(this.groupWhatNext);
			this.Controls.Add(this.report);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormException";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Unhandled Exception";
			this.Load += new System.EventHandler(this.FormException_Load);
			this.groupWhatNext.ResumeLayout(false);
			this.groupWhatNext.PerformLayout();
			this.optionFlow.ResumeLayout(false);
			this.optionFlow.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	#endregion


	#region Data

		private PlateauConfiguration memberConfiguration;
		private Exception memberException;

	#endregion
	#region Public Properties

		/// <summary>
		/// Retrieves the configuration of the application
		/// </summary>
		public PlateauConfiguration Configuration {
			get {
				 return memberConfiguration;
			}
		}

		/// <summary>
		/// The exception to handle
		/// </summary>
		public Exception Exception {
			get {
				 return memberException;
			}
		}

	#endregion 
	#region Constructor

		public FormException(PlateauConfiguration configuration, Exception ex )
		{
			 this.memberConfiguration = configuration;
			 this.memberException = ex;

			 // This call is required by the Windows Form Designer.
			 InitializeComponent();
	  
			// Add any initialization after the InitializeComponent() call
			errorBox.Text = Exceptions.ExtrapolateException(ex, null );

			// The designer labels contain {0}, so formatting must come after InitializeComponent;
			// a configuration named "Editor" yields "&Attempt to Continue. (Editor may be unstable
			// after you continue)".
			this.optionContinue.Text = String.Format( optionContinue.Text , configuration.Name );
			this.optionShutdown.Text = String.Format( optionShutdown.Text , configuration.Name );

		}

	#endregion


	#region Events

		private void report_Click(object sender , EventArgs e)
		{
			 // Passes the exception stored by the constructor to the configuration's
			 // Exceptions.Report.
			 this.Configuration.Exceptions.Report( this.Exception );
		}

		private void footer_OkClicked(object sender, EventArgs e)
		{
			// optionContinue starts checked, so OK with no change only closes this dialog;
			// otherwise Exit ends the application, while the clean option closes the main form
			// instead.
			if ( ! optionContinue.Checked )
			{
				if ( optionShutdown.Checked )
				{
					Application.Exit();
				}
				else if ( optionShutdownClean.Checked )
				{
					 this.Configuration.Window.MainForm.Close();
				}
			}
			// Runs on every path, including after Application.Exit.
			this.Close();
		}



		private void FormException_Load(object sender, EventArgs e)
		{
		}
	#endregion

	}
}
