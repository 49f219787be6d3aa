using System.Windows.Forms;

namespace Elvito.Plateau
{
	/// <summary>
	/// A borderless window with the about image, shown while the application sets itself up and
	/// closed once the main form is shown.
	/// </summary>
	public sealed class SplashScreen
	{
		internal SplashScreen(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.Allowed = true;
		}

		public PlateauConfiguration Configuration { get; private set; }

		public bool Allowed { get; set; }

		internal void Show()
		{
			Form form = new Form
			{
				FormBorderStyle = FormBorderStyle.None,
				StartPosition = FormStartPosition.CenterScreen,
				ShowInTaskbar = false,
				BackgroundImage = this.Configuration.About.LargeImage,
				BackgroundImageLayout = ImageLayout.Stretch,
				ClientSize = this.Configuration.About.LargeImage.Size
			};
			form.Show();
			form.Refresh();
			this.Configuration.Window.MainForm.Shown += delegate { form.Dispose(); };
		}
	}
}
