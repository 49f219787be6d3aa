/*
 * Removes a logged-in client's subscription to the named art, so it stops receiving that art's
 * edits. The name itself is not checked.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class UnsubscribeHandler : EncapsulatedMessageHandler<Unsubscribe, ClientOnServer>
    {
        public override void HandleMessage(Unsubscribe message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            
            client.Unsubscribe(message.Name);
        }
    }
}
