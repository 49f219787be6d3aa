namespace Elvito.Diamond
{
	/// <summary>
	/// Where an AdditionalInformation note is shown next to its editor.
	/// </summary>
	public enum AdditionalInformationLocation
	{
		Right,
		Bottom
	}

	/// <summary>
	/// The text colour of an AdditionalInformation note.
	/// </summary>
	public enum AdditionalInformationColor
	{
		Blue,
		Gray
	}

	/// <summary>
	/// How a CollectionColumn is compared when the list is sorted.
	/// </summary>
	public enum SortDataType
	{
		Text
	}
}
