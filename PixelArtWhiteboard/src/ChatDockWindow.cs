/*
 * Shows chat and server messages in a log panel and sends what the user types to the server as a
 * chat message. Names and colours depend on the client's login state: the local user, known peers
 * and server notices each get their own colours.
 */
namespace PixelArtWhiteboard
{
    using System.Drawing;
    using System.Windows.Forms;
    using Elvito.Onyx;
    using Elvito.Plateau;
    using PixelArtWhiteboard.NetworkMessages;

    public partial class ChatDockWindow : DockWindowControl
    {
        public ChatDockWindow()
        {
            this.InitializeComponent();
        }

        public void WriteServerLog(string text)
        {
            this.log.Write("Server", Color.Red, text, Color.DarkRed);
        }

        public void WriteServerLog(string entity, string text, Color color)
        {
            this.log.Write(entity, color, text, color);
        }

        /// <summary>
        /// Writes nothing when logged out, or when identifier is neither the local user nor a known
        /// peer.
        /// </summary>
        public void WritePlayerLog(string text, int identifier)
        {
            if (Hub.Client.LoggedIn)
            {
                if (Hub.Client.Me.Identifier == identifier)
                {
                    this.log.Write(Hub.Client.Me.Username, Color.Blue, text, Color.DarkBlue);
                    return;
                }
                if (Hub.Client.Peers.ContainsKey(identifier))
                {
                    this.log.Write(Hub.Client.Peers[identifier].Username, Color.Black, text, Color.Gray);
                }
            }
        }

        /// <summary>
        /// When logged in, the typed text is sent with the local user's identifier. It is not
        /// written to the log here.
        /// </summary>
        private void chat_MessageEntered(object sender, HistoryTextBox.HistoryTextBoxMessageEnteredEventArgs e)
        {
            if (Hub.Client.LoggedIn)
            {
                Chat chat = new Chat { FromIdentifier = Hub.Client.Me.Identifier, Text = e.Text };
                chat.Send(Hub.Client);
            }
            else
            {
                this.log.WriteError("You are not connected to a server. Please connect first.");
            }
        }
    }
}
