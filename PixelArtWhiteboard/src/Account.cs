#region Using Directives


using Elvito.Emerald;
using Elvito.Diamond;

#endregion

namespace PixelArtWhiteboard
{
	/// <summary>
	/// Details about the account.
	/// </summary>
	[global::System.Serializable]
	[EditorDialogWidth(450)]
	[EditorDialogIcon("PixelArtWhiteboard.MainIcon.ico")]
	[SortOptions(false, false)]
	[EditorDialogWindow("Provide Details for the Account")]
	[EditorDialogHeader(ShowHeader = true, HeaderTitle = "Account", HeaderDescription = "Enter the details for the account.", HeaderImageNamespacePath = "PixelArtWhiteboard.Images.User.png")]
	public class Account
	{
		/// <summary>
		/// The username associated with the account.
		/// </summary>
		private string memberUsername;

		/// <summary>
		/// Gets or sets the username to log the user into the account.
		/// </summary>
		/// <value>The username.</value>
		[CollectionColumn(200, 1, "Username", SortDataType.Text)]
		[SortOrder(0)]
		[LengthRange(4, 40)]
		[Accelerator('u')]
		[Focus()]
		public string Username
		{
			get { return memberUsername; }
			set { memberUsername = value; }
		}

		/// <summary>
		/// The password associated with the account.
		/// </summary>
		private string memberPassword;

		/// <summary>
		/// Gets or sets the password for the username.
		/// </summary>
		/// <value>The password.</value>
		[LengthRange(5, 65536)]
		[DisplayText("Password")]
		[Password()]
		[SortOrder(1)]
		[Accelerator('s')]
		public string Password
		{
			get { return memberPassword; }
			set { memberPassword = value; }
		}

		/// <summary>
		/// The description of the user.
		/// </summary>
		private string memberDescription;

		/// <summary>
		/// Gets or sets the account description.
		/// </summary>
		/// <value>The description.</value>
		[CollectionColumn(280, 2, "Description", SortDataType.Text)]
		[SortOrder(8)]
		[Accelerator('d')]
		public string Description
		{
			get { return memberDescription; }
			set { memberDescription = value; }
		}

		/// <summary>
		/// The boolean value that determines if the user can edit artwork.
		/// </summary>
		private bool memberCanEdit = true;

		/// <summary>
		/// Gets or sets a value indicating whether the user is allowed to perform editing tasks of the artwork.
		/// </summary>
		/// <value><c>true</c> if this instance can edit; otherwise, <c>false</c>.</value>
		[SortOrder(10)]
		[Accelerator('c')]
		[AdditionalInformation("If selected, the user can modify artwork (draw, edit).", AdditionalInformationLocation.Bottom, 0, true, AdditionalInformationColor.Gray)]
		[DisplayText("Can Edit")]
		public bool CanEdit
		{
			get { return memberCanEdit; }
			set { memberCanEdit = value; }
		}

		/// <summary>
		/// The boolean value that determines if the user can add and delete artwork.
		/// </summary>
		private bool memberCanAdministerArt = false;

		/// <summary>
		/// Gets or sets a value indicating whether this instance can add and delete artwork.
		/// </summary>
		/// <value><c>true</c> if this instance can administer art; otherwise, <c>false</c>.</value>
		[SortOrder(20)]
		[Accelerator('a')]
		[AdditionalInformation("If selected, the user can add and delete artwork.", AdditionalInformationLocation.Bottom, 0, true, AdditionalInformationColor.Gray)]
		[DisplayText("Can Administer Art")]
		public bool CanAdministerArt
		{
			get { return memberCanAdministerArt; }
			set { memberCanAdministerArt = value; }
		}
	}
}
