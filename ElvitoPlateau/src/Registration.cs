using Elvito.Jade;

namespace Elvito.Plateau
{
	/// <summary>
	/// How users support the application: not at all, by registering it or by donating. The Help
	/// menu shows only the item that fits.
	/// </summary>
	public sealed class Registration
	{
		internal Registration(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.Mechanism = RegistrationMechanism.None;
			this.RegisteredName = string.Empty;
			this.RegisteredCompany = string.Empty;
		}

		public PlateauConfiguration Configuration { get; private set; }

		public RegistrationMechanism Mechanism { get; set; }

		public string RegisteredName { get; private set; }

		public string RegisteredCompany { get; private set; }

		/// <summary>
		/// The web page that Donate opens.
		/// </summary>
		public string DonationAddress { get; set; }

		/// <summary>
		/// Opens the donation page; does nothing unless donations are the mechanism and a page is
		/// set.
		/// </summary>
		public void Donate()
		{
			if (this.Mechanism == RegistrationMechanism.Donation)
			{
				Miscellaneous.GotoWebsite(this.DonationAddress);
			}
		}

		internal void Setup()
		{
			if (this.Mechanism != RegistrationMechanism.Registration)
			{
				this.Hide(InternalMenuItem.RegisterApplication);
			}
			if (this.Mechanism != RegistrationMechanism.Donation)
			{
				this.Hide(InternalMenuItem.Donate);
			}
		}

		private void Hide(InternalMenuItem item)
		{
			this.Configuration.Menus[item].AllowUserShortcutModification = false;
			this.Configuration.Menus[item].Visible = false;
		}
	}
}
