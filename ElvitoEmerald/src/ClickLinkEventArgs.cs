using System;

namespace Elvito.Emerald {
	/// <summary>
	/// The link that was clicked in a FormatLabelControl.
	/// </summary>
	public class ClickLinkEventArgs : EventArgs {
		public ClickLinkEventArgs(string link) {
			Link = link;
		}

		/// <summary>
		/// The href of the clicked link.
		/// </summary>
		public string Link { get; private set; }
	}

	public delegate void ClickLinkEventHandler(object sender, ClickLinkEventArgs e);
}
