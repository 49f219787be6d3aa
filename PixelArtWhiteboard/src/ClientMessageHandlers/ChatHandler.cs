/*
 * Handles an incoming Chat message on the client by writing its text to the chat dock as a line
 * from the sender's identifier.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ClientMessageHandlers
{
    public class ChatHandler : EncapsulatedMessageHandler<Chat, ClientApplication>
    {
        public override void HandleMessage(Chat message, ClientApplication client)
        {
            Hub.ChatDock.WritePlayerLog(message.Text, message.FromIdentifier);
        }
    }
}
