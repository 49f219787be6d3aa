using System;

namespace Elvito.Onyx {
	/// <summary>
	/// Sort details of one column of a ListViewEx, kept in the form resources. It carries no
	/// settings: AutoSort compares every column by its text.
	/// </summary>
	[Serializable]
	public class ColumnHeaderDetails {
	}
}
