/*
 * UsersDockWindow lists the client's peers, with one item per user that keeps the User object in
 * Tag. Populate clears the list and rebuilds it, choosing each icon key from the user's role.
 */
namespace PixelArtWhiteboard
{
    using Elvito.Lapis;
    using Elvito.Plateau;
    using PixelArtWhiteboard.NetworkMessages;
    using System;
    using System.Windows.Forms;

    public partial class UsersDockWindow : DockWindowControl
    {
        public UsersDockWindow()
        {
            this.InitializeComponent();
        }

        public void Reset()
        {
            this.users.Items.Clear();
        }

        public void Populate()
        {
            this.Reset();
            foreach (User user in Hub.Client.Peers.Values)
            {
                var type = "User";
                if (user.IsGuest)
                    type = "Guest";
                // This check comes after the guest check, so a guest who can administer art still
                // gets the "Admin" icon. The keys match the image list names.
                if (user.CanAdministerArt)
                    type = "Admin";

                var item = new ListViewItem(user.Username, type);
                item.Tag = user;
                // A null LastEdit is stored as an empty string.
                item.SubItems.Add(user.LastEdit ?? "");
                this.users.Items.Add(item);
            }
        }

        private void users_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void users_DoubleClick(object sender, EventArgs e)
        {
        }
    }
}
