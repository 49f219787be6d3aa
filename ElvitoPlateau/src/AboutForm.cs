/*
 * Fills the about dialog from a PlateauConfiguration and scrolls the about text upward. The
 * constructor fills the labels' {0} placeholders, shows the registration box, the donate image or
 * neither, and widens the disclaimer into the freed space. Load starts the scroll timer, and
 * clicks are passed to the configuration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Emerald;

namespace Elvito.Plateau {
	public partial class AboutForm : Form {
		private float currentY = 0.0f;
		/// <summary>
		/// Pixels added per 16 ms tick; fractional steps build up in currentY before each cast to
		/// int.
		/// </summary>
		private float speedY = 0.3f;

		public AboutForm(PlateauConfiguration configuration) {
			InitializeComponent();

			Configuration = configuration;

			disclaimer.Text = String.Format(disclaimer.Text, configuration.About.Disclaimer);
			aboutText.Text = String.Format(aboutText.Text, configuration.About.Text);
			largeLogo.Image = configuration.About.LargeImage;
			this.Text = String.Format("About {0}", configuration.Name);
			this.Icon = configuration.ApplicationIcon;

			registrationName.Text = Configuration.Registration.RegisteredName;
			registrationCompany.Text = Configuration.Registration.RegisteredCompany;

			// Each case subtracts the hidden-control width plus margins from infoBackground's
			// width.
			switch(Configuration.Registration.Mechanism) {
				case RegistrationMechanism.None: {
					registrationGroup.Visible = false;
					donateBorder.Visible = false;
					disclaimer.Width = infoBackground.Width - 9;
					break;
				}

				case RegistrationMechanism.Registration: {
					donateBorder.Visible = false;
					disclaimer.Width = infoBackground.Width - 16 - registrationGroup.Width;
					break;
				}

				case RegistrationMechanism.Donation: {
					registrationGroup.Visible = false;
					disclaimer.Width = infoBackground.Width - 16 - donateBorder.Width;
					break;
				}
			}
		}

		public PlateauConfiguration Configuration { get; private set; }

		private void AboutForm_Load(object sender, EventArgs e) {
			versionText.Text = Application.ProductVersion;
			timerScroll.Start();
		}

		private void timerScroll_Tick(object sender, EventArgs e) {
			// For example, with scrollPanel 180 high and text 100 high, Top is 180 - currentY, so
			// the loop restarts once currentY passes 460.
			if(aboutText.Top < -(aboutText.Height + scrollPanel.Height)) {
				currentY = 0.0f;
			}

			currentY += speedY;
			aboutText.Top = (int)(scrollPanel.Height - currentY);
		}

		private void anyFormatLabel_LinkClicked(object sender, ClickLinkEventArgs e) {
			Configuration.About.OnLinkClicked(e.Link);
		}

		private void donateButton_Click(object sender, EventArgs e) {
			Close();
			Configuration.Registration.Donate();
		}
	}
}
