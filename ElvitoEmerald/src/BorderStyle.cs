namespace Elvito.Emerald {
	/// <summary>
	/// Border of a FormatLabelControl.
	/// </summary>
	public enum BorderStyle {
		None
	}
}
