/*
 * Holds the server's saved settings: login and listen window settings, user accounts and a color
 * swatch. Load reads them from ServerSettings.xml in the application data folder, then makes sure
 * the swatch has exactly 100 colors.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Elvito.Jade;

namespace PixelArtWhiteboard
{
    public class ServerSettings : SerializableObject
    {

        private LoginWindow memberLoginWindow = new LoginWindow();
        public LoginWindow LoginWindow
        {
            get { return memberLoginWindow; }
            set { memberLoginWindow = value; }
        }

        private ListenWindow memberListenWindow = new ListenWindow();
        public ListenWindow ListenWindow
        {
            get { return memberListenWindow; }
            set{ memberListenWindow = value; }
        }

        private List<Account> memberAccounts = new List<Account>();
        /// <summary>
        /// Hands back a new empty list if the field is null, for example after a setter call with
        /// null, so callers never get null here.
        /// </summary>
        public List<Account> Accounts
        {
            get
            {
                if (memberAccounts == null)
                    this.memberAccounts = new List<Account>();

                return this.memberAccounts;
            }
            set { memberAccounts = value; }
        }

        private List<SerializableColor> memberSwatch;
        /// <summary>
        /// Unlike Accounts, nothing here replaces null; only Load fills the swatch.
        /// </summary>
        public List<SerializableColor> Swatch
        {
            get
            {
                return memberSwatch;
            }
            set
            {
                memberSwatch = value;
            }
        }

        public static ServerSettings Load()
        {
            String path = Paths.EnsureAppDataPath("PixelArtWhiteboard", "ServerSettings.xml");
            ServerSettings settings = TryLoad<ServerSettings>(path);
            // A swatch of any other size is dropped: one with 99 entries becomes null and is
            // rebuilt below.
            if (settings.Swatch != null && settings.Swatch.Count != 100)
            {
                settings.memberSwatch = null;
            }

            // A missing or dropped swatch is filled with 100 white colors.
            if (settings.memberSwatch == null)
            {
                settings.memberSwatch = new List<SerializableColor>();
                for (int i = 0; i < 100; i++)
                {
                    settings.memberSwatch.Add(new SerializableColor(Color.White));
                }
            }

            return settings;
        }
    }
}
