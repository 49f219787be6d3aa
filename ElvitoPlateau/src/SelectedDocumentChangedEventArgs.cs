using System;

namespace Elvito.Plateau
{
	/// <summary>
	/// Carries the document of the newly active tab, null when no tab is left.
	/// </summary>
	public class SelectedDocumentChangedEventArgs : EventArgs
	{
		private DocumentControl memberDocument;

		public SelectedDocumentChangedEventArgs(DocumentControl document)
		{
			this.memberDocument = document;
		}

		public DocumentControl Document
		{
			get
			{
				return this.memberDocument;
			}
		}
	}
}
