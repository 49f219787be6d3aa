/*
 * Relays chat from a logged-in client to everyone, but only when the message's sender identifier
 * is the client's own. Messages that don't match are dropped silently.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class ChatHandler : EncapsulatedMessageHandler<Chat, ClientOnServer>
    {
        public override void HandleMessage(Chat message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            if(client.Identifier == message.FromIdentifier)
            {
                Hub.Server.Broadcast(message);
            }
        }
    }
}
