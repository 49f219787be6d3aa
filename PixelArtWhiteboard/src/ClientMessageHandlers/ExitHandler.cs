/*
 * Removes a departed peer from the client's peer table, refreshes the users panel and posts a
 * leave notice in chat. Unknown identifiers are ignored.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using System.Drawing;
    using Elvito.Lapis;
    using PixelArtWhiteboard.NetworkMessages;

    public class ExitHandler : EncapsulatedMessageHandler<Exit, ClientApplication>
    {
        public override void HandleMessage(Exit message, ClientApplication client)
        {
            if (client.Peers.ContainsKey(message.Identifier))
            {
                // The peer is read before removal so its username is still available for the
                // notice.
                User peer = client.Peers[message.Identifier];
                client.Peers.Remove(message.Identifier);

                Hub.UsersDock.Populate();

                Hub.ChatDock.WriteServerLog("Exiting",
                                            peer.Username + " has left the server.",
                                            Color.DarkRed);
            }
        }
    }
}
