/*
 * Sends a logged-in client the full data of a named artwork and subscribes the client to it, so
 * later fill and line edits to that art reach it.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class RequestArtHandler : EncapsulatedMessageHandler<RequestArt, ClientOnServer>
    {
        public override void HandleMessage(RequestArt message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;

            Art art = Hub.Server.ArtManager.GetArt(message.Name);
            if (art == null)
            {
                client.SendError("Art not found.");
                return;
            }

            client.Subscribe(art.Name);

            // The request message is reused as the reply and carries the art as a byte bundle.
            message.Data = art.ToByteBundle();
            message.Send(client);
        }
    }
}
