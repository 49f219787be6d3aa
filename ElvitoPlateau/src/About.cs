/*
 * Holds what the about box shows (body text, disclaimer and large image) and routes clicks on its
 * links. A LinkClicked subscriber takes over link handling; with none attached, the URL is opened
 * through the configuration's documents. Setup reaches the main form through the configuration, so
 * the Window must already exist when it runs.
 */
using Elvito.Plateau;
using System.Windows.Forms;
using System.Drawing;
using Elvito.Emerald;
using Elvito.Jade;

namespace Elvito.Plateau
{
	public sealed class About
	{
		public delegate void LinkClickedEventHandler(object sender, AboutLinkClickedEventArgs e);
		public event LinkClickedEventHandler LinkClicked = null;

		/// <summary>
		/// Any subscriber fully replaces the default handling; without one, AddBrowser is called
		/// only when Available() holds for the URL.
		/// </summary>
		internal void OnLinkClicked(string url)
		{
			if (LinkClicked != null)
			{
				LinkClicked(this, new AboutLinkClickedEventArgs(url));
			}
			else
			{
				if (url.Available())
				{
					this.Configuration.Documents.AddBrowser(url, true);
				}
			}
		}

		/// <summary>
		/// Fills in placeholder text and the resource splash image, so an application that sets
		/// nothing still shows some content.
		/// </summary>
		internal About(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.Disclaimer = "This computer program is protected by law and international treaties.Unauthorised copying, " +
				"distribution or decompilation of this program, or any part of it, may result in severe civil and criminal " +
				"penalties. ";
			this.Text = "<b>Default About Text</b><hr /><br><br>Application is not properly configured. Please specify the " +
				"text about text in the PlateauConfiguration.";
			this.LargeImage = Plateau.Properties.Resources.Splash;
			this.UseApplicationIconForAbout = false;	
		}

		public PlateauConfiguration Configuration
		{
			get;
			private set;
		}

		public string Text
		{
			get;
			set;
		}

		public string Disclaimer
		{
			get;
			set;
		}

		public Image LargeImage
		{
			get;
			set;
		}

		public bool UseApplicationIconForAbout
		{
			get;
			set;
		}

		/// <summary>
		/// The menu image changes only when an application icon exists and
		/// UseApplicationIconForAbout is true; otherwise the menu keeps its current image.
		/// </summary>
		internal void Setup()
		{
			if (this.Configuration.ApplicationIcon != null && this.UseApplicationIconForAbout == true)
			{
				this.Configuration.Window.MainForm.menuAbout.Image = this.Configuration.GetApplicationImage(new Size(16, 16));
			}
		}
	}
}
