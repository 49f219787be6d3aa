using System.Collections.Generic;
using System.Drawing;

namespace Elvito.Plateau
{
	/// <summary>
	/// The pages of the Options dialog, starting with the Keyboard page, and the dialog's size.
	/// </summary>
	public sealed class Options
	{
		internal Options(PlateauConfiguration configuration)
		{
			this.Configuration = configuration;
			this.Pages = new List<OptionsPage>();
			this.Pages.Add(new OptionsPage { Text = "Keyboard", Type = typeof(OptionsKeyboard) });
			this.WindowSize = new Size(620, 468);
		}

		public PlateauConfiguration Configuration { get; private set; }

		public List<OptionsPage> Pages { get; private set; }

		/// <summary>
		/// The page with that caption, or null.
		/// </summary>
		public OptionsPage this[string text]
		{
			get { return this.Pages.Find(delegate(OptionsPage each) { return each.Text == text; }); }
		}

		public Size WindowSize { get; set; }
	}
}
