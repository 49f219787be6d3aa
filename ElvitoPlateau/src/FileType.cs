/*
 * Describes one kind of document the application handles: its display names, file extensions,
 * icon, whether it appears on the New menu, and the control type that edits it. Every field starts
 * with a default, so a file type left unconfigured shows placeholder names rather than null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Elvito.Emerald;

namespace Elvito.Plateau
{
	public class FileType
	{
		private bool memberAppearsOnNewMenu = true;
		private string memberDescription = "Unknown File Type";
		private string memberName = "Badly Configured FileType";
		private string memberFilterTypeName = "Badly Configured FileTypes";
		/// <summary>
		/// Starts as an empty list; the setter swaps the list reference itself, so a caller still
		/// holding the old list no longer changes this file type.
		/// </summary>
		private List<string> memberExtensions = new List<string>();
		private string memberIconFileLocation = string.Empty;
		/// <summary>
		/// Off by default, so Image16 is not used for tabs unless a caller asks for it.
		/// </summary>
		private bool memberUseImage16ForTab = false;
		private Image memberImage16 = null;
		private bool memberRegisterOnStartup = false;
		/// <summary>
		/// Null until set; the setter accepts any Type without checking it.
		/// </summary>
		private Type memberDocumentControlType = null;

		public bool UseImage16ForTab
		{
			get
			{
				return this.memberUseImage16ForTab;
			}
			set
			{
				this.memberUseImage16ForTab = value;
			}
		}

		public Image Image16
		{
			get
			{
				return this.memberImage16;
			}
			set
			{
				this.memberImage16 = value;
			}
		}

		public bool AppearsOnNewMenu
		{
			get
			{
				return this.memberAppearsOnNewMenu;
			}
			set
			{
				this.memberAppearsOnNewMenu = value;
			}
		}

		public string Description
		{
			get
			{
				return this.memberDescription;
			}
			set
			{
				this.memberDescription = value;
			}
		}

		public string Name
		{
			get
			{
				return this.memberName;
			}
			set
			{
				this.memberName = value;
			}
		}

		public string FilterTypeName
		{
			get
			{
				return this.memberFilterTypeName;
			}
			set
			{
				this.memberFilterTypeName = value;
			}
		}

		public List<string> Extensions
		{
			get
			{
				return this.memberExtensions;
			}
			set
			{
				this.memberExtensions = value;
			}
		}

		public bool RegisterOnStartup
		{
			get
			{
				return this.memberRegisterOnStartup;
			}
			set
			{
				this.memberRegisterOnStartup = value;
			}
		}

		public string IconFileLocation
		{
			get
			{
				return this.memberIconFileLocation;
			}
			set
			{
				this.memberIconFileLocation = value;
			}
		}

		public Type DocumentControlType
		{
			get
			{
				return this.memberDocumentControlType;
			}
			set
			{
				this.memberDocumentControlType = value;
			}
		}
	}
}
