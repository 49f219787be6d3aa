/*
 * ArtDockWindow is a dock panel that lists art assets, with each list item carrying its Art object
 * in Tag. Populate rebuilds the list from Hub.Client.ArtManager, and SetEnabled gates the controls
 * on connection, login and art rights. The add, delete and load actions do not change the list
 * themselves; they send network messages through Hub.Client. Items are only added through AddArt
 * or Populate. The Open button and the list's delete event reuse the double-click and delete
 * handlers.
 */
namespace PixelArtWhiteboard
{
    using Elvito.Diamond;
    using Elvito.Jade;
    using Elvito.Lapis;
    using Elvito.Plateau;
    using Microsoft.Xna.Framework;
    using PixelArtWhiteboard.NetworkMessages;
    using System;
    using System.Windows.Forms;

    public partial class ArtDockWindow : DockWindowControl
    {
        public ArtDockWindow()
        {
            this.InitializeComponent();
        }

        public void Reset()
        {
            this.arts.Items.Clear();
        }

        public void SetEnabled()
        {
            // The add, duplicate and delete buttons also need CanAdministerArt, while opening and
            // using the list need only a connected, logged-in client. The null check comes first
            // and short-circuits the rest.
            addArt.Enabled = copyArt.Enabled = deleteArt.Enabled = (Hub.Client != null && Hub.Client.IsConnected && Hub.Client.LoggedIn && Hub.Client.Me.CanAdministerArt);
            open.Enabled = arts.Enabled = (Hub.Client != null && Hub.Client.IsConnected && Hub.Client.LoggedIn);
        }

        public void Populate()
        {
            // Clearing first keeps repeated calls from duplicating items.
            this.Reset();
            foreach (Art art in Hub.Client.ArtManager.AllArt)
            {
                this.AddArt(art);
            }
        }

        private void arts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.arts.HasSelection) {
            }
        }

        private void deleteArt_Click(object sender, EventArgs e)
        {
            // The rights check is repeated here because arts_ItemDeleted reaches this handler
            // without going through the toolbar button.
            if (Hub.CanAdminister && this.arts.HasSelection)
            {
                // Only the name is captured, and the item is not removed from the list here; the
                // ArtDelete message carries just the sender identifier and that name.
                var name = this.arts.SelectedTag<Art>().Name;
                if (MessageBoxes.AskYesNoQuestionSafe("Delete Artwork", "Are you sure you want to delete the artwork: '{0}'? This operation is permanent and the artwork will be deleted from the server.", name))
                {
                    var message = new ArtDelete {
                        FromIdentifier = Hub.Client.Me.Identifier,
                        Name = name
                    };
                    message.Send(Hub.Client);
                }
            }
        }

        private void edit_Click(object sender, EventArgs e)
        {
            MessageBoxes.NotImplemented();
        }

        private void arts_DoubleClick(object sender, EventArgs e)
        {
            if (this.arts.HasSelection) {
                var art = this.arts.SelectedTag<Art>();

                // Art whose data is already loaded opens locally. Otherwise a RequestArt is sent
                // by name and logged, and nothing opens in this handler.
                if (art.DataLoaded) {
                    art.Open();
                }
                else {
                    Hub.Log("Requesting artwork: " + art.Name, LogType.Client);
                    var message = new RequestArt {
                        Name = art.Name
                    };
                    message.Send(Hub.Client);
                }
            }
        }

        private void addArt_Click(object sender, EventArgs e)
        {
            // New art starts as "Untitled" at 32x32, and the dialog edits this object in place.
            // Only on OK is an ArtItem sent, built from the edited name, size and frame count.
            var window = new EditArtWindow();
            window.Name = "Untitled";
            window.IsNew = true;
            window.Size = new System.Drawing.Size(32, 32);
            using (var dialog = new ObjectEditorDialog()) {
                dialog.SelectedObject = window;
                if (dialog.ShowDialog() == DialogResult.OK) {
                    var message = new ArtItem {
                        FrameCount = window.FrameCount,
                        FromIdentifier = Hub.Client.Me.Identifier,
                        Height = window.Size.Height,
                        Width = window.Size.Width,
                        Name = window.Name
                    };
                    message.Send(Hub.Client);
                }
            }
        }

        public void AddArt(Art art, bool select = false)
        {
            // "Art" is the image key that the image list registers for the row icon.
            var item = new ListViewItem(art.Name, "Art");
            item.Tag = art;
            item.SubItems.Add("{0}x{1} ({2})".Modify(art.Width, art.Height, art.FrameCount));
            this.arts.Items.Add(item);
            if (select)
                item.Selected = true;
        }

        private void arts_ItemDeleted(object sender, EventArgs e)
        {
            // Null sender and arguments are passed, which deleteArt_Click does not read.
            this.deleteArt_Click(null, null);
        }

        private void copyArt_Click(object sender, EventArgs e)
        {
            MessageBoxes.NotImplemented();
        }

        private void open_Click(object sender, EventArgs e)
        {
            // Open acts on the current selection through the same path as a double-click.
            this.arts_DoubleClick(null, null);
        }
    }
}
