/*
 * Tests the program's modal object editor dialogs and its collection editor against copies of its
 * settings classes. The tests check row order, captions, focus and labels, that values are written
 * back only on OK, and that invalid input is refused. Show queues a driver through When and then
 * opens the dialog modally; the driver's timer ticks inside that dialog's message loop, finds the
 * form and runs the test's actions on it. A driver's exception is kept in failure, every form is
 * closed so ShowDialog returns, and Show then rethrows it. A When queued inside a driver handles a
 * warning form that opens while the dialog is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elvito.Diamond;
using Elvito.Onyx;
using Xunit;

namespace PixelArtWhiteboard.Tests
{
    // The dialogs are modal: a WinForms timer drives them from inside their message loop. Each
    // editor is named after its property (a Size: "<Name>" for the width, "<Name>Height"), OK is
    // the Footer's OKButton, Close() cancels; the collection editor's controls are "list", "add",
    // "edit" and "delete".
    public class DiamondTests : IDisposable
    {
        // Copies of the program's settings classes with their attributes (the program does not build here).
        [EditorDialogWindow("Begin Listening for Connections"), EditorDialogIcon("PixelArtWhiteboard.MainIcon.ico"), EditorDialogHeader(ShowHeader = true, HeaderTitle = "Begin Listening", HeaderDescription = "Enter the details of the server settings so that the Editor can begin listening.", HeaderImageNamespacePath = "PixelArtWhiteboard.Images.Listen.png"), EditorDialogFooter("Listen"), EditorDialogWidth(470), Serializable, SortOptions(false, false)]
        public class ListenWindow
        {
            /// <summary>
            /// The first test expects this row at the top and expects its editor to hold the focus
            /// when the dialog opens.
            /// </summary>
            [DisplayText("Server Name"), SortOrder(0), Accelerator('s'), Focus, LengthRange(2, 0x100)]
            public string ServerName { get; set; } = "Badly Configured Editor";
            /// <summary>
            /// SortOrder 8 places this second, because the remaining rows use 10, 11 and 30; the
            /// test also checks that its TextBox is multiline.
            /// </summary>
            [Multiline(100, false, true, true, ScrollBars.None, false), Accelerator('m'), DisplayText("MOTD"), LengthRange(0, 0x2000), SortOrder(8)]
            public string MessageOfTheDay { get; set; } = "Welcome to the server.";
            /// <summary>
            /// SortOrder 30 is the highest, so this check box is expected as the last row.
            /// </summary>
            [AdditionalInformation("If enabled, anyone will be able to connect", AdditionalInformationLocation.Right, 0, true, AdditionalInformationColor.Blue), Accelerator('a'), DisplayText("Allow Guests"), SortOrder(30)]
            public bool AllowGuests { get; set; }
            /// <summary>
            /// Declared before Port but sorted after it (11 against 10), which shows that rows
            /// follow SortOrder and not declaration order.
            /// </summary>
            [EditorWidth(120), NumericRange(1.0, 30000.0, 0, 1.0), DisplayText("Maximum Connections"), Accelerator('c'), SortOrder(11)]
            public int MaximumConnections { get; set; } = 32;
            /// <summary>
            /// There is no DisplayText, so the test expects the label to be the property name with
            /// the accelerator letter marked: "&amp;Port". The test's value 30000 fits in a short,
            /// whose maximum is 32767.
            /// </summary>
            [EditorWidth(120), Accelerator('p'), SortOrder(10)]
            public short Port { get; set; } = 25551;
        }

        [EditorDialogWindow("Edit Art"), EditorDialogHeader(ShowHeader = true, HeaderTitle = "Edit Art", HeaderDescription = "Use the controls below to edit details about the artwork.", HeaderImageNamespacePath = "PixelArtWhiteboard.Images.Edit.png"), EditorDialogIcon("PixelArtWhiteboard.MainIcon.ico"), EditorDialogWidth(350), Serializable, SortOptions(false, false)]
        public class EditArtWindow
        {
            /// <summary>
            /// A plain field, not a property. IsNewMethod hands it to EditorEnabled on Name, so
            /// setting it to false is expected to disable the Name editor.
            /// </summary>
            public bool IsNew = true;
            /// <summary>
            /// The theory's "" case breaks LengthRange(1, 400), and its "a/b" case breaks
            /// ValidateName.
            /// </summary>
            [SortOrder(0), Focus, DisplayText("Name"), LengthRange(1, 400), EditorEnabled(true, MethodName = "IsNewMethod"), FieldValidator(typeof(ValidateName))]
            public string Name { get; set; } = "Untitled";
            public bool IsNewMethod() { return IsNew; }
            /// <summary>
            /// A Size gets two editors, "Size" for the width and "SizeHeight" for the height.
            /// </summary>
            [DisplayText("Pixel Size"), SortOrder(1)]
            public Size Size { get; set; } = new Size(32, 32);
            /// <summary>
            /// NumericRange 1 to 128 is narrower than the byte type: 200 fits in a byte but is
            /// expected to be refused.
            /// </summary>
            [NumericRange(1.0, 128.0, 0, 1.0), SortOrder(2), DisplayText("Frame Count"), EditorWidth(80)]
            public byte FrameCount { get; set; } = 1;

            internal class ValidateName : FieldValidator
            {
                public override string Validate(object propertyField, object selectedObject, object oldValue, object newValue, IList allCllectionItems)
                {
                    // A non-null message refuses the value; the "a/b" case is caught by the "/"
                    // entry.
                    return (newValue as string).ContainsAny(new string[] { "..", "\\", "/" }, false) ? "Contains invalid character (.., \\ or /)" : null;
                }
            }
        }

        [Serializable, EditorDialogWidth(450), EditorDialogIcon("PixelArtWhiteboard.MainIcon.ico"), SortOptions(false, false), EditorDialogWindow("Provide Details for the Account"), EditorDialogHeader(ShowHeader = true, HeaderTitle = "Account", HeaderDescription = "Enter the details for the account.", HeaderImageNamespacePath = "PixelArtWhiteboard.Images.User.png")]
        public class Account
        {
            /// <summary>
            /// Username and Description have CollectionColumn with indexes 1 and 2, so the list
            /// shows those two columns in that order. Password has none and does not appear in the
            /// list.
            /// </summary>
            [CollectionColumn(200, 1, "Username", SortDataType.Text), SortOrder(0), LengthRange(4, 40), Accelerator('u'), Focus()]
            public string Username { get; set; }
            [LengthRange(5, 65536), DisplayText("Password"), Password(), SortOrder(1), Accelerator('s')]
            public string Password { get; set; }
            [CollectionColumn(280, 2, "Description", SortDataType.Text), SortOrder(8), Accelerator('d')]
            public string Description { get; set; }
            [SortOrder(10), Accelerator('c'), AdditionalInformation("If selected, the user can modify artwork (draw, edit).", AdditionalInformationLocation.Bottom, 0, true, AdditionalInformationColor.Gray), DisplayText("Can Edit")]
            public bool CanEdit { get; set; } = true;
        }

        /// <summary>
        /// Holds only the first exception a driver throws. xUnit makes a new test-class instance
        /// for each test, so it starts null in every test. The collection test does not go through
        /// Show, so it checks this field itself.
        /// </summary>
        private Exception failure;
        private readonly List<Timer> timers = new List<Timer>();

        // A driver that found no form must not act in the next test.
        public void Dispose()
        {
            // Disposing a timer that has already disposed itself does nothing, so every timer in
            // the list can be disposed here.
            timers.ForEach(t => t.Dispose());
        }

        // Runs act on the first visible open form that matches, from a timer of the running message
        // loop; after 5 s without one it fails and closes every form, so no test hangs.
        private void When(Func<Form, bool> match, Action<Form> act)
        {
            // 50 ms ticks with the 100-tick limit below give the 5 s timeout: 100 × 50 ms = 5000
            // ms.
            Timer timer = new Timer { Interval = 50 };
            timers.Add(timer);
            int ticks = 0;
            timer.Tick += delegate
            {
                // Visible keeps a form that exists but is not yet shown from being driven.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                // Empty ticks just wait. The first tick that finds a form, or the hundredth that
                // finds none, goes on.
                if (form == null && ++ticks < 100)
                    return;
                // Disposed before act runs, because act may open a nested modal loop, such as a
                // warning, in which this timer would otherwise tick again and run act twice.
                timer.Dispose();
                try
                {
                    if (form == null)
                        throw new TimeoutException("no form to drive");
                    act(form);
                }
                catch (Exception ex)
                {
                    // Closing every form ends each pending ShowDialog, so a failed driver cannot
                    // leave the test blocked. ToArray is needed because closing a form removes it
                    // from OpenForms during the loop.
                    failure = failure ?? ex;
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                        open.Close();
                }
            };
            timer.Start();
        }

        private DialogResult Show(object selected, string okText, Action<ObjectEditorDialog> drive)
        {
            using (ObjectEditorDialog dialog = new ObjectEditorDialog { SelectedObject = selected, OKButtonText = okText })
            {
                // Must be queued before ShowDialog, because ShowDialog blocks until the dialog
                // closes and only the timer can act while it is open.
                When(f => f == dialog, f => drive(dialog));
                DialogResult result = dialog.ShowDialog();
                // An assertion that fails inside the driver only reaches the test through this
                // rethrow; thrown in the Tick handler, it would be lost.
                if (failure != null)
                    throw failure;
                return result;
            }
        }

        private static T Editor<T>(Form dialog, string name) where T : Control
        {
            // Single throws when the name matches no control or several, so a renamed or
            // duplicated editor fails the test at once. The search goes through nested child
            // controls.
            return (T)dialog.Controls.Find(name, true).Single();
        }

        // Types as a user does: a NumericUpDown's own Text setter corrects the value at once.
        private static void Type(Control editor, string text)
        {
            (editor.Controls.OfType<TextBox>().FirstOrDefault() ?? editor).Text = text;
        }

        // Enter in a box goes to the form, which moves the focus to the OK button and presses it.
        private static void TypeAndEnter(Form dialog, string editor, string text)
        {
            // Focus goes on the editor first, so Enter is handled as if pressed in this box.
            Editor<Control>(dialog, editor).Focus();
            Type(Editor<Control>(dialog, editor), text);
            // ProcessDialogKey is protected, so reflection calls it as the message loop would for
            // an Enter key.
            typeof(Form).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(dialog, new object[] { Keys.Enter });
        }

        private static void PressOk(Form dialog)
        {
            // Only the dialog's direct children are searched for the Footer. PerformClick runs the
            // OK handling before it returns, so callers can check the dialog's state right after.
            dialog.Controls.OfType<Footer>().Single().OKButton.PerformClick();
        }

        [Fact]
        public void ListenDialogShowsRowsAndWritesBackOnlyOnOk()
        {
            ListenWindow listen = new ListenWindow();
            string[] order = null;
            DialogResult result = Show(listen, "Listen", dialog =>
            {
                // Sorting the names by each editor's Top gives their order on screen.
                order = new[] { "AllowGuests", "MaximumConnections", "Port", "MessageOfTheDay", "ServerName" }
                    .OrderBy(n => Editor<Control>(dialog, n).Top).ToArray();
                Assert.Equal("Begin Listening for Connections", dialog.Text);
                Assert.Equal("ServerName", dialog.ActiveControl.Name);
                Assert.Contains(dialog.Controls.OfType<Label>(), l => l.Text == "&Port");
                Assert.True(Editor<TextBox>(dialog, "MessageOfTheDay").Multiline);
                Editor<TextBox>(dialog, "ServerName").Text = "Art Room";
                Editor<CheckBox>(dialog, "AllowGuests").Checked = true;
                // Setting Value directly, as here, does not go through typed-text handling; the
                // typing path is tested separately with TypeAndEnter.
                Editor<NumericUpDown>(dialog, "MaximumConnections").Value = 8;
                Editor<NumericUpDown>(dialog, "Port").Value = 30000;
                PressOk(dialog);
            });
            Assert.Equal(DialogResult.OK, result);
            // Expected order by SortOrder: ServerName 0, MessageOfTheDay 8, Port 10,
            // MaximumConnections 11, AllowGuests 30.
            Assert.Equal(new[] { "ServerName", "MessageOfTheDay", "Port", "MaximumConnections", "AllowGuests" }, order);
            Assert.Equal("Art Room", listen.ServerName);
            Assert.True(listen.AllowGuests);
            Assert.Equal(8, listen.MaximumConnections);
            Assert.Equal((short)30000, listen.Port);

            // Same object, second dialog: the edits are made and then the dialog is closed with
            // Close, so the object must keep the values from the first OK.
            result = Show(listen, null, dialog =>
            {
                Editor<TextBox>(dialog, "ServerName").Text = "Changed";
                Editor<CheckBox>(dialog, "AllowGuests").Checked = false;
                dialog.Close();
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal("Art Room", listen.ServerName);
            Assert.True(listen.AllowGuests);
        }

        [Fact]
        public void EditArtDialogEditsSizeAndByteAndDisablesTheNameOfOldArt()
        {
            EditArtWindow art = new EditArtWindow { Name = "Cat", IsNew = false };
            bool nameEnabled = true;
            DialogResult result = Show(art, null, dialog =>
            {
                // Read while the dialog is open, because the editor is gone once the dialog is
                // disposed.
                nameEnabled = Editor<TextBox>(dialog, "Name").Enabled;
                // Width 64 and height 16 must come back together as Size(64, 16).
                Editor<NumericUpDown>(dialog, "Size").Value = 64;
                Editor<NumericUpDown>(dialog, "SizeHeight").Value = 16;
                Editor<NumericUpDown>(dialog, "FrameCount").Value = 3;
                PressOk(dialog);
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.False(nameEnabled);
            Assert.Equal(new Size(64, 16), art.Size);
            Assert.Equal((byte)3, art.FrameCount);
            // Name stays "Cat" because its editor is disabled and untouched.
            Assert.Equal("Cat", art.Name);
        }

        // A number typed into a NumericRange box and confirmed with Enter is kept as typed: stored
        // when in range, refused (not corrected to the maximum) when out of it.
        [Fact]
        public void ANumberTypedAndEnteredIsStoredOrRefusedAsTyped()
        {
            EditArtWindow art = new EditArtWindow();
            // "3" lies inside 1 to 128, so Enter is expected to store it and close the dialog with
            // OK.
            DialogResult result = Show(art, null, dialog => TypeAndEnter(dialog, "FrameCount", "3"));
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal((byte)3, art.FrameCount);

            bool warned = false;
            result = Show(art, null, dialog =>
            {
                // Queued inside the driver, after the outer driver's timer has been disposed. It
                // picks up the warning form that Enter opens, then closes the warning and the
                // dialog, so the result is Cancel.
                When(f => !(f is ObjectEditorDialog), box => { warned = true; box.Close(); dialog.Close(); });
                TypeAndEnter(dialog, "FrameCount", "200");
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.True(warned);
            // Still 3: the typed 200 was refused, not clamped to 128.
            Assert.Equal((byte)3, art.FrameCount);
        }

        [Theory]
        [InlineData("Name", "")]            // LengthRange(1, 400)
        [InlineData("Name", "a/b")]         // FieldValidator
        [InlineData("FrameCount", "200")]   // NumericRange(1, 128), typed
        [InlineData("SizeHeight", "5000")]  // Size editors take 1 to 2048
        public void RefusedValueShowsMessageKeepsDialogOpenAndObjectUnchanged(string editor, string text)
        {
            // Each case starts from a fresh object with its defaults, so the final asserts show
            // that no field changed, not only the one edited.
            EditArtWindow art = new EditArtWindow();
            bool warned = false, stayedOpen = false;
            DialogResult result = Show(art, null, dialog =>
            {
                Type(Editor<Control>(dialog, editor), text);
                // Queued before PressOk, because the warning that PressOk opens is modal and
                // blocks until this driver closes it.
                When(f => !(f is ObjectEditorDialog), box => { warned = true; box.Close(); });
                PressOk(dialog);
                // Read after the warning closed: a refused OK must leave the dialog showing.
                stayedOpen = dialog.Visible;
                dialog.Close();
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.True(warned);
            Assert.True(stayedOpen);
            Assert.Equal("Untitled", art.Name);
            Assert.Equal(new Size(32, 32), art.Size);
            Assert.Equal((byte)1, art.FrameCount);
        }

        [Fact]
        public void CollectionEditorAddsEditsAndDeletesInTheList()
        {
            List<Account> accounts = new List<Account> { new Account { Username = "anna", Password = "secret", Description = "first" } };
            // The collection editor sits on a plain modeless form. Only add and edit open a modal
            // dialog, and they do so inside PerformClick, so a driver is queued before each of
            // those clicks.
            using (Form form = new Form())
            {
                ObjectCollectionEditorControl editor = new ObjectCollectionEditorControl { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                form.Show();
                editor.SelectedCollection = accounts;
                ListView list = Editor<ListView>(form, "list");
                // Password has no CollectionColumn, so only two columns appear.
                Assert.Equal(new[] { "Username", "Description" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                // SubItems[1] is the Description column.
                Assert.Equal("first", list.Items[0].SubItems[1].Text);

                When(f => f is ObjectEditorDialog, dialog =>
                {
                    Editor<TextBox>(dialog, "Username").Text = "bert";
                    Editor<TextBox>(dialog, "Password").Text = "hidden";
                    PressOk(dialog);
                });
                // Blocks inside the dialog's modal loop until the driver presses OK.
                Editor<Button>(form, "add").PerformClick();
                // Checked here because no Show call rethrows a driver failure in this test.
                Assert.Null(failure);
                Assert.Equal(new[] { "anna", "bert" }, accounts.Select(a => a.Username));
                // Tag links each row to its account. The new account has no description, so its
                // cell is expected to be empty.
                Assert.Equal("", list.Items.Cast<ListViewItem>().Single(i => i.Tag == accounts[1]).SubItems[1].Text);

                When(f => f is ObjectEditorDialog, dialog =>
                {
                    Editor<TextBox>(dialog, "Description").Text = "second";
                    PressOk(dialog);
                });
                // The assertions below expect edit to open bert, the account just added.
                Editor<Button>(form, "edit").PerformClick();
                Assert.Null(failure);
                Assert.Equal("second", accounts[1].Description);
                Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "second");

                // Anna is selected explicitly, so delete removes her and not the account edited
                // above.
                list.Items.Cast<ListViewItem>().Single(i => i.Tag == accounts[0]).Selected = true;
                Editor<Button>(form, "delete").PerformClick();
                // No driver is queued, so the test expects delete to remove the account at once
                // without opening a form.
                Assert.Equal(new[] { "bert" }, accounts.Select(a => a.Username));
                Assert.Single(list.Items.Cast<ListViewItem>());
            }
        }
    }
}
