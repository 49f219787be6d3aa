namespace Elvito.Plateau
{
	/// <summary>
	/// The built-in menu items that Menus registers. Edit stands for the built-in edit commands,
	/// Undo to Select All, as one group.
	/// </summary>
	public enum InternalMenuItem
	{
		NewFile,
		OpenFile,
		CloseFile,
		CloseAllFiles,
		CloseAllBrowsers,
		SaveFile,
		SaveFileAs,
		SaveAllFiles,
		PageSetup,
		PrintPreview,
		Print,
		RecentFiles,
		Quit,
		Undo,
		Redo,
		Cut,
		Copy,
		Paste,
		Delete,
		SelectAll,
		Edit,
		Toolbars,
		HideAllWindows,
		ShowAllWindows,
		KeyboardShortcuts,
		Options,
		Help,
		ShowTip,
		RegisterApplication,
		Donate,
		About
	}

	public enum InternalRootMenu
	{
		File,
		Edit,
		View,
		Tools,
		Help
	}

	/// <summary>
	/// Where a registered menu item is placed: at the top or the bottom of a section of the main
	/// menu. Every value stays below 10000, where the locations of items added straight to a root
	/// menu begin.
	/// </summary>
	public enum MenuItemLocation
	{
		None,
		FileNewSectionTop,
		FileNewSectionBottom,
		FileOpenSectionTop,
		FileOpenSectionBottom,
		FileCloseSectionTop,
		FileCloseSectionBottom,
		FileSaveSectionTop,
		FileSaveSectionBottom,
		FilePrintSectionTop,
		FilePrintSectionBottom,
		FileRecentSectionTop,
		FileRecentSectionBottom,
		FileQuitSectionTop,
		FileQuitSectionBottom,
		EditUndoRedoSectionTop,
		EditUndoRedoSectionBottom,
		EditClipboardSectionTop,
		EditClipboardSectionBottom,
		EditSelectionSectionTop,
		EditSelectionSectionBottom,
		ViewToolbarsSectionTop,
		ViewToolbarsSectionBottom,
		ViewToolWindowsSectionTop,
		ViewToolWindowsSectionBottom,
		ToolsGeneralSectionTop,
		ToolsGeneralSectionBottom,
		ToolsOptionsSectionTop,
		ToolsOptionsSectionBottom,
		HelpOpenHelpSectionTop,
		HelpOpenHelpSectionBottom,
		HelpRegisterSectionTop,
		HelpRegisterSectionBottom,
		HelpAboutSectionTop,
		HelpAboutSectionBottom,
		/// <summary>The top of the File menu.</summary>
		File = FileNewSectionTop,
		/// <summary>The top of the Edit menu.</summary>
		Edit = EditUndoRedoSectionTop
	}

	public enum DockLocation
	{
		Top,
		Bottom,
		Left,
		Right,
		Floating
	}

	public enum ApplicationLocations
	{
		Shortcuts,
		DefaultHelpFile,
		GeneralSettings
	}

	public enum RegistrationMechanism
	{
		None,
		Registration,
		Donation
	}

	public enum UserInterfaceStyle
	{
		FlatSilver
	}

	public enum PlateauApplicationType
	{
		Trial
	}

	public enum ErrorReportMethod
	{
		Defer
	}

	public enum ExceptionHandlingAction
	{
		Ignore,
		ShowDialog
	}
}
