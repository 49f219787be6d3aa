/*
 * Tests that launch the Plateau main window with a small set of menu items, one dock window and
 * one toolbar, then check menus, shortcuts, docking, documents, the status bar, options and
 * exception handling while the window is open. Each test builds a fresh configuration with
 * Configure and hands a body to Launch. Launch runs the body from the main form's Shown event,
 * closes the form, and rethrows any failure once the launch call returns. The clicks field is the
 * shared counter for every user item's handler. Persistence tests launch twice, carrying saved
 * settings text from the first launch into the second.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Elvito.Jade;
using Elvito.Onyx;
using Elvito.Plateau;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
	public class PlateauTests
	{
		/// <summary>
		/// An empty subclass gives AddStaticDocument a concrete document type to create from a
		/// Type.
		/// </summary>
		public class TestDocument : DocumentControl
		{
		}

		/// <summary>
		/// Every item that Configure registers with the shared click handler increments this
		/// counter, so a count shows how many of them fired, not which ones.
		/// </summary>
		int clicks;

		/// <summary>
		/// Set up as Hub.Launch sets it up, with a few of its items, one dock window and one toolbar.
		/// </summary>
		PlateauConfiguration Configure()
		{
			EventHandler click = delegate { clicks++; };
			// Removes the PlateauTests settings folder before configuring, so saved shortcuts or
			// layout left in it cannot change what this launch sees.
			Paths.DeleteDirectory(Paths.EnsureAppDataPath("PlateauTests"));
			PlateauConfiguration configuration = new PlateauConfiguration { Name = "PlateauTests", ApplicationIcon = SystemIcons.Application };
			configuration.Window.DefaultSize = new Size(800, 600);
			configuration.Help.Allowed = false;
			configuration.SplashScreen.Allowed = false;
			configuration.AllowPrint = false;
			configuration.AllowFileHandling = false;
			configuration.Registration.Mechanism = RegistrationMechanism.None;
			configuration.Exceptions.HandlingAction = ExceptionHandlingAction.Ignore;
			configuration.RecentFiles.Allowed = false;
			configuration.Menus[InternalMenuItem.Edit].Visible = false;
			configuration.Menus.Register("ConnectTo", "Connect", MenuItemLocation.File, null, Keys.None, click);
			// Animation and its NextFrame item sit under Tools, and the Tools root is then hidden.
			// A test still expects Ctrl+W to fire NextFrame, so shortcuts of items under a hidden
			// root keep working.
			ToolStripMenuItem animation = configuration.Menus.AddRootMenuItem(InternalRootMenu.Tools, "Animation");
			configuration.Menus.Register(animation, "NextFrame", "Next Frame", null, Keys.Control | Keys.W, click);
			configuration.Menus.GetRootMenuItem(InternalRootMenu.Tools).Visible = false;
			configuration.Menus.Register("Pencil", "Pencil Tool", MenuItemLocation.Edit, null, Keys.F1, click);
			configuration.Menus.Register("Line", "Line Tool", MenuItemLocation.Edit, null, Keys.F2, click);
			// Help starts with no shortcut; the Help test assigns one on the running form.
			configuration.Menus[InternalMenuItem.Help].Shortcut = Keys.None;
			// The dock goes to the Bottom area, whose Panel a persistence test resizes and expects
			// to keep its height after a restart.
			configuration.DockWindows.Register("Chat", new Guid("916918f4-8b72-4d86-a624-9c8ac9a48433"), null, new DockWindowControl(), DockLocation.Bottom);
			configuration.ToolBars.Register("Connection", new Guid("099ad5de-00f4-45c9-bbcc-48186b5a5bf6"), DockLocation.Top).RegisterButton("Connect", null, false, click);
			return configuration;
		}

		/// <summary>
		/// Launches, runs the body once the main form is shown, closes it, and removes the
		/// application's settings folder.
		/// </summary>
		static void Launch(PlateauConfiguration configuration, Action<PlateauMainForm> body)
		{
			// The body runs inside an event raised during configuration.Launch, so an assertion
			// failure could not reach xUnit directly. It is captured here and rethrown after
			// cleanup, keeping its original stack trace.
			ExceptionDispatchInfo failure = null;
			configuration.Window.MainForm.Shown += delegate
			{
				try
				{
					body(configuration.Window.MainForm);
				}
				catch (Exception e)
				{
					failure = ExceptionDispatchInfo.Capture(e);
				}
				// The form is closed even when the body fails, so configuration.Launch returns and
				// the cleanup and rethrow below still run.
				configuration.Window.MainForm.Close();
			};
			configuration.Launch(new string[0]);
			// Runs after the form has closed, so persistence tests must read any saved file inside
			// the body or in FormClosed.
			Paths.DeleteDirectory(Paths.EnsureAppDataPath(configuration.Name));
			if (failure != null)
				failure.Throw();
		}

		static ToolStripMenuItem Root(PlateauMainForm form, string text)
		{
			// The text includes the mnemonic ampersand, for example "&File". Single throws if the
			// form has no MenuStrip, has more than one, or has no exactly matching root.
			return form.Controls.OfType<MenuStrip>().Single().Items.OfType<ToolStripMenuItem>().Single(item => item.Text == text);
		}

		static string[] Shown(ToolStripMenuItem root)
		{
			// Hidden items drop out through Available, and separators become "-" so their
			// positions can be asserted, for example { "Connect", "-", "&Quit PlateauTests" }.
			return root.DropDownItems.Cast<ToolStripItem>().Where(item => item.Available).Select(item => item is ToolStripSeparator ? "-" : item.Text).ToArray();
		}

		static bool Press(Form form, Keys keys)
		{
			// The message carries only the key-code part; masking Ctrl+W with Keys.KeyCode leaves
			// W. The full keys value, modifiers included, goes to ProcessCmdKey as keyData.
			Message message = Message.Create(form.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero);
			// ProcessCmdKey is protected, so it is called through reflection. The result is true
			// when some shortcut handled the key.
			return (bool)typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { message, keys });
		}

		static T Find<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				// The search is depth-first. Each child is tested before its descendants, the
				// first match wins, and null comes back when no control of type T exists.
				T found = child as T ?? Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void UserMenuItemsLandInTheirSectionsAndTheirShortcutsFireOnce()
		{
			PlateauConfiguration configuration = Configure();
			Launch(configuration, form =>
			{
				Assert.Equal(new[] { "Connect", "-", "&Quit PlateauTests" }, Shown(Root(form, "&File")));
				Assert.Equal(new[] { "Pencil Tool", "Line Tool" }, Shown(Root(form, "&Edit")));
				Assert.False(configuration.Menus[InternalMenuItem.Cut].Enabled);
				Assert.Equal(Keys.Control | Keys.W, configuration.Menus["NextFrame"].Shortcut);

				// Resets the counter so only the presses below are counted.
				clicks = 0;
				Assert.True(Press(form, Keys.Control | Keys.W));
				Assert.True(Press(form, Keys.F2));
				// Ctrl+W fires NextFrame and F2 fires Line, one click each, giving 2.
				Assert.Equal(2, clicks);
				// With file handling switched off in Configure, Ctrl+O is expected to go
				// unhandled.
				Assert.False(Press(form, Keys.Control | Keys.O));
			});
		}

		[Fact]
		public void HelpAndDonateEachFireOnTheirOwnShortcut()
		{
			PlateauConfiguration configuration = Configure();
			// These two settings are changed before Launch. The Help shortcut and both click
			// handlers are replaced on the running form instead.
			configuration.Help.Allowed = true;
			configuration.Registration.Mechanism = RegistrationMechanism.Donation;
			Launch(configuration, form =>
			{
				int help = 0, donate = 0;
				configuration.Menus[InternalMenuItem.Help].Shortcut = Keys.Control | Keys.H;
				configuration.Menus[InternalMenuItem.Help].ClickHandler = delegate { help++; };
				configuration.Menus[InternalMenuItem.Donate].ClickHandler = delegate { donate++; };
				Assert.True(Press(form, Keys.Control | Keys.H));
				// Donate's shortcut is read from its item rather than written out, so the test
				// follows whatever the item holds.
				Assert.True(Press(form, configuration.Menus[InternalMenuItem.Donate].Shortcut));
				Assert.Equal(new[] { 1, 1 }, new[] { help, donate });
			});
		}

		[Fact]
		public void ToolbarAndDockWindowAppearAndTheViewMenuHidesAndShowsThem()
		{
			PlateauConfiguration configuration = Configure();
			Launch(configuration, form =>
			{
				// The Connection toolbar is expected to be the only control in the top
				// ToolBarContainer.
				Control toolbar = form.Controls.OfType<TD.SandBar.ToolBarContainer>().Single(dock => dock.Dock == DockStyle.Top).Controls.Cast<Control>().Single();
				Control chat = Find<DockWindowControl>(form);
				Assert.Equal("Connection", toolbar.Text);
				Assert.True(toolbar.Visible && chat.Visible && chat.FindForm() == form);

				ToolStripMenuItem view = Root(form, "&View");
				// The first View entry is taken as the toolbars submenu. Its first entry toggles
				// Connection, so two clicks hide it and then show it again.
				ToolStripMenuItem toolbars = (ToolStripMenuItem)view.DropDownItems[0];
				toolbars.DropDownItems[0].PerformClick();
				Assert.False(toolbar.Visible);
				toolbars.DropDownItems[0].PerformClick();
				Assert.True(toolbar.Visible);

				view.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == "&Hide All Windows").PerformClick();
				// Hide All Windows detaches the dock from the form entirely, so FindForm returns
				// null, rather than only making it invisible.
				Assert.Null(chat.FindForm());
				view.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == "Chat").PerformClick();
				Assert.True(chat.Visible && chat.FindForm() == form);
			});
		}

		[Fact]
		public void StaticDocumentOpensAsTheActiveTabAndClosingCanBeCancelledOrRaisesClosed()
		{
			PlateauConfiguration configuration = Configure();
			Launch(configuration, form =>
			{
				DocumentControl selected = null;
				int changes = 0, closed = 0;
				configuration.Documents.SelectedDocumentChanged += (s, e) => { selected = e.Document; changes++; };

				// Adding the document does not select it; the change count stays 0 until Open.
				DocumentControl document = configuration.Documents.AddStaticDocument(typeof(TestDocument), Guid.NewGuid(), "Art", true, null, false);
				Assert.Equal(0, changes);
				document.Title = "Sky";
				document.Closed += delegate { closed++; };
				document.Open();
				// DoEvents lets the queued tab activation run before the active and selected
				// documents are checked.
				Application.DoEvents();
				Assert.Same(document, configuration.Documents.ActiveDocument);
				Assert.Same(document, selected);
				// The title shows on the document's parent, the tab that hosts it.
				Assert.Equal("Sky", document.Parent.Text);
				Assert.Same(document, configuration.Documents.GetAllDocumentControls().Single());

				StatusStrip status = form.Controls.OfType<StatusStrip>().Single();
				// A custom status item is set so the test can see it replaced by "Idle..." once
				// the last document closes.
				configuration.StatusBar.SetStatusItems(new[] { (ToolStripItem)new ToolStripStatusLabel("Drawing") }.ToList());
				bool keep = true;
				// While keep is true every Close is cancelled, Closed is not raised and the
				// document stays active. The second Close goes through: Closed fires once, no
				// document is active and the selection changes to null.
				document.Closing += (s, e) => e.Cancel = keep;
				document.Close();
				Assert.Equal(0, closed);
				Assert.Same(document, configuration.Documents.ActiveDocument);
				keep = false;
				document.Close();
				Assert.Equal(1, closed);
				Assert.Null(configuration.Documents.ActiveDocument);
				Assert.Null(selected);
				Assert.Empty(configuration.Documents.GetAllDocumentControls());
				Assert.Equal("Idle...", status.Items.Cast<ToolStripItem>().Single().Text);
			});
		}

		[Fact]
		public void BrowserProgressPastItsMaximumFillsTheStatusBar()
		{
			PlateauConfiguration configuration = Configure();
			Launch(configuration, form =>
			{
				DocumentControl document = configuration.Documents.AddStaticDocument(typeof(BrowserDocumentControl), Guid.NewGuid(), "Help", false, null, true);
				// Marks the browser document as the activated tab without calling Open.
				document.TabActivated();
				// The protected OnProgressChanged is raised through reflection with 150 done of a
				// 100 maximum; the bar is expected to read 100, not 150.
				typeof(WebBrowser).GetMethod("OnProgressChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<WebBrowser>(document), new object[] { new WebBrowserProgressChangedEventArgs(150, 100) });
				Assert.Equal(100, form.Controls.OfType<StatusStrip>().Single().Items.OfType<ToolStripProgressBar>().Single().Value);
			});
		}

		[Fact]
		public void ClosingTheSelectedDocumentShowsTheOneThatTakesItsPlace()
		{
			PlateauConfiguration configuration = Configure();
			Launch(configuration, form =>
			{
				DocumentControl alpha = configuration.Documents.AddStaticDocument(typeof(TestDocument), Guid.NewGuid(), "Alpha", true, null, false);
				DocumentControl beta = configuration.Documents.AddStaticDocument(typeof(TestDocument), Guid.NewGuid(), "Beta", true, null, false);
				alpha.Open();
				beta.Open();
				// Alpha is activated after Beta was opened, so closing Alpha must hand the
				// selection back to Beta.
				alpha.Activate();
				Application.DoEvents();
				Assert.Same(alpha, configuration.Documents.ActiveDocument);

				alpha.Close();
				Application.DoEvents();
				Assert.Same(beta, configuration.Documents.ActiveDocument);
				Assert.True(beta.Visible);
			});
		}

		[Fact]
		public void ChangedShortcutsAreLoadedAgainWithoutDuplicates()
		{
			// Holds the file text between launches, because each Launch deletes the settings
			// folder after its form closes.
			string saved = null;
			PlateauConfiguration first = Configure();
			Launch(first, form =>
			{
				first.Menus["Pencil"].Shortcut = Keys.F10;
				// Both items get F10. After the reload Pencil keeps F10 and Line falls back to its
				// registered F2, so pressing F10 counts exactly 1 click.
				first.Menus["Line"].Shortcut = Keys.F10;
				first.Menus.SaveShortcuts(first.GetPath(ApplicationLocations.Shortcuts));
				saved = File.ReadAllText(first.GetPath(ApplicationLocations.Shortcuts));
			});

			PlateauConfiguration second = Configure();
			// Configure has just deleted the folder, so the saved shortcuts are written back
			// before the second launch.
			File.WriteAllText(second.GetPath(ApplicationLocations.Shortcuts), saved);
			Launch(second, form =>
			{
				Assert.Equal(Keys.F10, second.Menus["Pencil"].Shortcut);
				Assert.Equal(Keys.F2, second.Menus["Line"].Shortcut);
				clicks = 0;
				Assert.True(Press(form, Keys.F10));
				Assert.Equal(1, clicks);
			});
		}

		[Fact]
		public void ShortcutGivenToAnItemWithoutOneFiresAfterARestart()
		{
			string saved = null;
			PlateauConfiguration first = Configure();
			Launch(first, form =>
			{
				// ConnectTo was registered with Keys.None, so this checks that an added shortcut
				// is saved and bound after the restart, not only one that is changed.
				first.Menus["ConnectTo"].Shortcut = Keys.Control | Keys.Shift | Keys.C;
				first.Menus.SaveShortcuts(first.GetPath(ApplicationLocations.Shortcuts));
				saved = File.ReadAllText(first.GetPath(ApplicationLocations.Shortcuts));
			});

			PlateauConfiguration second = Configure();
			File.WriteAllText(second.GetPath(ApplicationLocations.Shortcuts), saved);
			Launch(second, form =>
			{
				clicks = 0;
				Assert.True(Press(form, Keys.Control | Keys.Shift | Keys.C));
				Assert.Equal(1, clicks);
			});
		}

		[Fact]
		public void ClosedDockHiddenToolbarAndDockAreaSizeAreKeptAfterARestart()
		{
			string saved = null;
			PlateauConfiguration first = Configure();
			Launch(first, form =>
			{
				// The bottom Panel holds the Bottom dock area; 230 is the height expected back
				// after the restart.
				form.Controls.OfType<Panel>().Single(area => area.Dock == DockStyle.Bottom).Height = 230;
				first.DockWindows.HideAll();
				((ToolStripMenuItem)Root(form, "&View").DropDownItems[0]).DropDownItems[0].PerformClick();
				// General settings are expected to be written as the form closes, so the file is
				// read in FormClosed, before Launch deletes the folder.
				form.FormClosed += delegate { saved = File.ReadAllText(first.GetPath(ApplicationLocations.GeneralSettings)); };
			});

			PlateauConfiguration second = Configure();
			File.WriteAllText(second.GetPath(ApplicationLocations.GeneralSettings), saved);
			Launch(second, form =>
			{
				Assert.Null(Find<DockWindowControl>(form));
				Assert.Equal(230, form.Controls.OfType<Panel>().Single(area => area.Dock == DockStyle.Bottom).Height);
				Assert.False(form.Controls.OfType<TD.SandBar.ToolBarContainer>().Single(dock => dock.Dock == DockStyle.Top).Controls[0].Visible);
				// The toolbar's View entry must also come back unchecked, matching the hidden
				// toolbar.
				Assert.False(((ToolStripMenuItem)((ToolStripMenuItem)Root(form, "&View").DropDownItems[0]).DropDownItems[0]).Checked);
			});
		}

		[Fact]
		public void KeyboardShortcutsOpenTheOptionsOnTheKeyboardPage()
		{
			PlateauConfiguration configuration = Configure();
			// Inserting General first means the Keyboard page is not index 0, so Ctrl+K must
			// select it rather than leave the dialog on its first page.
			configuration.Options.Pages.Insert(0, new OptionsPage { Text = "General", Type = typeof(OptionsPageControl) });
			Launch(configuration, form =>
			{
				string page = null;
				Timer timer = new Timer { Interval = 50 };
				// Press shows the options form modally, so the check runs from this timer inside
				// that modal loop. Closing the form lets Press return. Until the form appears,
				// each tick returns without doing anything.
				timer.Tick += delegate
				{
					Form options = Application.OpenForms.OfType<OptionsForm>().SingleOrDefault();
					if (options == null)
						return;
					timer.Stop();
					VerticalTabControl tabs = Find<VerticalTabControl>(options);
					page = tabs.Pages[tabs.PageIndex].Text.Trim();
					options.Close();
				};
				timer.Start();
				Assert.True(Press(form, Keys.Control | Keys.K));
				timer.Dispose();
				Assert.Equal("Keyboard", page);
			});
		}

		[Fact]
		public void UnhandledExceptionShowsFormExceptionOnlyWhenAskedTo()
		{
			PlateauConfiguration configuration = Configure();
			Launch(configuration, form =>
			{
				string trace = null;
				Timer timer = new Timer { Interval = 50 };
				// Same modal-loop technique; the timer is left running so it can catch a dialog
				// from the second exception after the first shows none.
				timer.Tick += delegate
				{
					Form dialog = Application.OpenForms.OfType<FormException>().SingleOrDefault();
					if (dialog == null)
						return;
					trace = Find<TextBox>(dialog).Text;
					dialog.Close();
				};
				timer.Start();
				Application.OnThreadException(new Exception("outer"));
				// Under Ignore no dialog appears, so trace is still null.
				Assert.Null(trace);

				configuration.Exceptions.HandlingAction = ExceptionHandlingAction.ShowDialog;
				Application.OnThreadException(new Exception("outer", new InvalidOperationException("inner")));
				timer.Dispose();
				// The dialog's text box must list both the outer exception and its inner
				// exception.
				Assert.Contains("System.Exception: outer", trace);
				Assert.Contains("System.InvalidOperationException: inner", trace);
			});
		}
	}
}
