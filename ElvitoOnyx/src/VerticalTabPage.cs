namespace Elvito.Onyx {
	/// <summary>
	/// A page of a VerticalTabControl; Text is its tab caption.
	/// </summary>
	public class VerticalTabPage : GradientPanel {
	}
}
