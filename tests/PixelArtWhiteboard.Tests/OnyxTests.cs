/*
 * Tests a Windows Forms control library without real user input: Press simulates keys by invoking
 * the protected OnKeyDown through reflection, and showing forms or calling Application.DoEvents
 * lets them load and save their settings. Form bounds and the recent-files list persist into an
 * app-data folder named by a unique product string, which Dispose deletes. The other tests check
 * shortcut text, vertical tabs, a history text box, a busy dialog, a dialog footer, a list view
 * and a coloured log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elvito.Jade;
using Elvito.Onyx;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
	public class OnyxTests : IDisposable
	{
		/// <summary>
		/// Calling OnKeyDown directly runs the control's key handling without a window or focus.
		/// </summary>
		static void Press(Control control, Keys keys)
		{
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(control, new object[] { new KeyEventArgs(keys) });
		}

		/// <summary>
		/// The getter pads the caption with three spaces, so finding this page by its text works
		/// only if the text is trimmed.
		/// </summary>
		class MarkedPage : VerticalTabPage
		{
			public override string Text
			{
				get { return base.Text + "   "; }
				set { base.Text = value; }
			}
		}

		string product = "PixelArtWhiteboard.Tests-" + Guid.NewGuid();

		public void Dispose()
		{
			Paths.DeleteDirectory(Paths.EnsureAppDataPath(product));
		}

		/// <summary>
		/// A manual start position keeps Windows from moving the form when it is shown, so the
		/// bounds that were set or loaded stand. Both forms in a test share the product folder and
		/// Form.xml, so the second loads what the first saved on close.
		/// </summary>
		Form PersistedForm(Container components)
		{
			Form form = new Form();
			form.StartPosition = FormStartPosition.Manual;
			FormPersist persist = new FormPersist(components);
			persist.AttachedForm = form;
			persist.AutoLoadSaveApplicationSettings = true;
			persist.ProductFolder = product;
			persist.SaveFileName = "Form.xml";
			return form;
		}

		[Fact]
		public void FormReopensAtTheBoundsItWasClosedWith()
		{
			using (Container components = new Container())
			{
				Form first = PersistedForm(components);
				first.Bounds = new Rectangle(20, 30, 300, 200);
				first.Show();
				Application.DoEvents();
				Assert.Equal(new Rectangle(20, 30, 300, 200), first.Bounds);
				first.Bounds = new Rectangle(40, 50, 320, 240);
				Application.DoEvents();
				first.Close();

				Form second = PersistedForm(components);
				second.Show();
				Application.DoEvents();
				Assert.Equal(new Rectangle(40, 50, 320, 240), second.Bounds);
				second.Close();
			}
		}

		[Fact]
		public void RecentFilesKeepTheNewestFirstAndSurviveARestart()
		{
			Func<Container, Form, ToolStripMenuItem, RecentFilesList> create = (components, form, menu) =>
			{
				RecentFilesList list = new RecentFilesList(components);
				list.AttachedForm = form;
				list.AutoLoadSaveApplicationSettings = true;
				list.ToolStripMenuItem = menu;
				list.Capacity = 3;
				list.ProductFolder = product;
				list.SaveFileName = "RecentFiles.xml";
				return list;
			};
			using (Container components = new Container())
			using (ToolStripMenuItem menu = new ToolStripMenuItem())
			{
				Form form = new Form();
				RecentFilesList list = create(components, form, menu);
				form.Show();
				foreach (string name in new[] { "a.txt", "b.txt", "c.txt", "d.txt", "c.txt" })
					list.AddRecentItem(Path.Combine("/files", name));
				// With capacity 3, adding a, b, c, d leaves d, c, b. Adding c again moves it to
				// the front instead of duplicating it, giving c, d, b. The menu shows only file
				// names.
				Assert.Equal(new[] { "/files/c.txt", "/files/d.txt", "/files/b.txt" }, list.ToArray());
				Assert.Equal(new[] { "c.txt", "d.txt", "b.txt" }, menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());

				string opened = null;
				list.OpenRecentFile += (s, e) => opened = e.RecentFilePath;
				// The second menu item is d.txt, and clicking it reports the full path.
				menu.DropDownItems[1].PerformClick();
				Assert.Equal("/files/d.txt", opened);
				form.Close();

				Form again = new Form();
				RecentFilesList restarted = create(components, again, new ToolStripMenuItem());
				// The new list stays empty until its form is shown, which is when it reads the
				// saved file.
				Assert.Empty(restarted);
				again.Show();
				Assert.Equal(list.ToArray(), restarted.ToArray());
				again.Close();
			}
		}

		[Fact]
		public void ShortcutKeyStringsRoundTrip()
		{
			Assert.Equal("Ctrl+Shift+O", ShortcutBox.KeysToHumanString(Keys.Control | Keys.Shift | Keys.O));
			Assert.Equal("", ShortcutBox.KeysToHumanString(Keys.None));
			Assert.Equal(Keys.None, ShortcutBox.HumanStringToKeys(""));
			// An unknown key name makes the whole string parse to None.
			Assert.Equal(Keys.None, ShortcutBox.HumanStringToKeys("Ctrl+Nothing"));
			foreach (Keys keys in new[] { Keys.Control | Keys.Shift | Keys.O, Keys.F5, Keys.Alt | Keys.D1, Keys.Control | Keys.Delete })
				Assert.Equal(keys, ShortcutBox.HumanStringToKeys(ShortcutBox.KeysToHumanString(keys)));
		}

		[Fact]
		public void ShortcutBoxCapturesKeysAndReportsEachChange()
		{
			using (ShortcutBox box = new ShortcutBox())
			{
				List<Keys> changes = new List<Keys>();
				box.ShortcutChanged += (s, e) =>
				{
					changes.Add(box.Shortcut);
					if (box.Shortcut == (Keys.Control | Keys.Z))
						box.Shortcut = Keys.None;
				};
				// Pressing Ctrl alone changes nothing. Ctrl+K reports one change, and setting the
				// same value again reports none. Setting Ctrl+Z reports a change, and the
				// handler's reset to None inside that event reports a third.
				Press(box, Keys.Control | Keys.ControlKey);
				Press(box, Keys.Control | Keys.K);
				box.Shortcut = Keys.Control | Keys.K;
				box.Shortcut = Keys.Control | Keys.Z;
				Assert.Equal(new[] { Keys.Control | Keys.K, Keys.Control | Keys.Z, Keys.None }, changes.ToArray());
			}
		}

		[Fact]
		public void TabsSelectPagesByIndexAndTrimmedText()
		{
			using (Form form = new Form())
			{
				VerticalTabControl tabs = new VerticalTabControl();
				tabs.Dock = DockStyle.Fill;
				form.Controls.Add(tabs);
				form.Show();
				VerticalTabPage general = new VerticalTabPage { Text = "General" }, keyboard = new MarkedPage { Text = "Keyboard" };
				// The index is set before any page exists, and it still shows the second page once
				// both pages are added.
				tabs.PageIndex = 1;
				tabs.Pages.AddRange(new[] { general, keyboard });
				Assert.True(keyboard.Visible && !general.Visible);
				Assert.Same(tabs, keyboard.Parent);

				tabs.PageIndex = 0;
				tabs.SelectTabByText("Keyboard");
				Assert.Equal(1, tabs.PageIndex);
				Assert.True(keyboard.Visible && !general.Visible);

				// A removed page is hidden, and the remaining page shows at index 0.
				tabs.Pages.Remove(keyboard);
				tabs.PageIndex = 0;
				Assert.False(keyboard.Visible);
				Assert.True(general.Visible);
				form.Close();
			}
		}

		[Fact]
		public void HistoryBoxSendsOnEnterAndRecallsWithUp()
		{
			using (HistoryTextBox box = new HistoryTextBox())
			{
				List<string> sent = new List<string>();
				box.MessageEntered += (s, e) => sent.Add(e.Text);
				// Enter on an empty box sends nothing, and each send clears the box.
				Press(box, Keys.Enter);
				box.Text = "hello";
				Press(box, Keys.Enter);
				box.Text = "again";
				Press(box, Keys.Enter);
				Assert.Equal(new[] { "hello", "again" }, sent);
				Assert.Equal("", box.Text);

				// With two entries, three Ups stop at the oldest, hello. Two Downs go past the
				// newest and back to the empty line.
				Press(box, Keys.Up);
				Press(box, Keys.Up);
				Press(box, Keys.Up);
				Assert.Equal("hello", box.Text);
				Press(box, Keys.Down);
				Press(box, Keys.Down);
				Assert.Equal("", box.Text);
			}
		}

		[Fact]
		public void BusyDialogReturnsAfterItsWorkAndShowsTheStatus()
		{
			List<string> shown = new List<string>();
			// Show returns only after the work finishes and its dialog has closed. The status
			// texts are read through dialog.Invoke, so they are read on the thread that owns the
			// dialog.
			BusyDialog.Show("Caption", "Working", update =>
			{
				Form dialog = Application.OpenForms.OfType<BusyDialog>().Single();
				foreach (string status in new[] { "one", "two" })
				{
					update(status);
					dialog.Invoke(new Action(() => shown.AddRange(dialog.Controls.Cast<Control>().Select(c => c.Text).Where(t => t == status))));
				}
			});
			Assert.Equal(new[] { "one", "two" }, shown);
			Assert.Empty(Application.OpenForms.OfType<BusyDialog>());

			// An exception thrown by the work comes back out of Show.
			Assert.Throws<InvalidOperationException>(() => BusyDialog.Show("Caption", "Failing", update => { throw new InvalidOperationException(); }));
		}

		[Fact]
		public void FooterCancelClosesTheFormAndButtonsFollowTheFlags()
		{
			using (Form form = new Form())
			{
				Footer footer = new Footer { Dock = DockStyle.Bottom, Height = 34 };
				form.Controls.Add(footer);
				bool cancelled = false;
				footer.CancelClicked += (s, e) => cancelled = true;
				Button ok = footer.OKButton;
				Button cancel = footer.Controls.OfType<Button>().Single(b => b.Text == "Cancel");
				int okLeft = 0, okAlone = 0;
				// The checks run once the dialog is shown, after its buttons are laid out. Hiding
				// Cancel is expected to move OK to the right.
				form.Shown += (s, e) =>
				{
					okLeft = ok.Left;
					footer.ShowCancelButton = false;
					okAlone = ok.Left;
					footer.ShowCancelButton = true;
					cancel.PerformClick();
					// Ends the dialog should Cancel not close it.
					form.BeginInvoke(new Action(() => { if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Abort; }));
				};
				Assert.Equal(DialogResult.Cancel, form.ShowDialog());
				Assert.True(cancelled);
				Assert.True(okAlone > okLeft, okAlone + " > " + okLeft);
			}
		}

		[Fact]
		public void ListRaisesItemDeletedAndSortsByTheClickedColumn()
		{
			using (Form form = new Form())
			{
				ListViewEx list = new ListViewEx { View = View.Details, AutoSort = true };
				list.Columns.Add("Name");
				list.Columns.Add("Mode");
				form.Controls.Add(list);
				form.Show();
				foreach (string[] row in new[] { new[] { "b", "2" }, new[] { "a", "3" }, new[] { "c", "1" } })
					list.Items.Add(new ListViewItem(row) { Tag = row[0] });
				int deleted = 0;
				list.ItemDeleted += (s, e) => deleted++;
				// Delete with nothing selected raises no event. With a selection, it raises
				// ItemDeleted once but leaves the item in the list.
				Press(list, Keys.Delete);
				Assert.Null(list.SelectedTag<string>());

				list.Items[0].Selected = true;
				Press(list, Keys.Delete);
				Assert.Equal(1, deleted);
				Assert.Equal(3, list.Items.Count);

				Func<string> order = () => string.Concat(list.Items.Cast<ListViewItem>().Select(i => i.Text));
				list.Sort();
				Assert.Equal("abc", order());
				ColumnClickEventArgs mode = new ColumnClickEventArgs(1);
				System.Reflection.MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				// Clicking the Mode column sorts by its values b 2, a 3, c 1: ascending order
				// gives cba, and a second click reverses it to abc.
				click.Invoke(list, new object[] { mode });
				Assert.Equal("cba", order());
				click.Invoke(list, new object[] { mode });
				Assert.Equal("abc", order());
				form.Close();
			}
		}

		[Fact]
		public void LogKeepsColouredLinesWrittenBeforeItHasAWindow()
		{
			using (Elvito.Onyx.Controls.RichTextLog log = new Elvito.Onyx.Controls.RichTextLog())
			{
				// The log is never placed on a form. The sender name takes the first colour and
				// the text the second: Select(0, 6) covers Server, and Select(8, 5) covers hello
				// after the colon and space.
				log.Write("Server", Color.Red, "hello", Color.DarkRed);
				log.WriteError("bad");
				RichTextBox box = log.Controls.OfType<RichTextBox>().Single();
				Assert.Equal(new[] { "Server: hello", "bad" }, box.Lines);
				box.Select(0, 6);
				Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
				box.Select(8, 5);
				Assert.Equal(Color.DarkRed.ToArgb(), box.SelectionColor.ToArgb());
			}
		}
	}
}
