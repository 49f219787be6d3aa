/*
 * Deletes a named artwork when asked by a logged-in, non-guest account with art administration
 * rights, then tells every client about it.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class ArtDeleteHandler : EncapsulatedMessageHandler<ArtDelete, ClientOnServer>
    {
        public override void HandleMessage(ArtDelete message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            
            if (client.IsGuest)
            {
                client.SendError("Guests cannot delete artwork.");
                return;
            }

            // A logged-in non-guest always has an Account here, because LoginHandler sets IsGuest
            // exactly when no account matched.
            if (!client.Account.CanAdministerArt)
            {
                client.SendError("You do not have the correct privileges to add/delete artwork.");
                return;
            }

            // The name must be available, must not contain "..", a backslash or a slash, and must
            // name existing art. Any failure sends the same combined error.
            if (message.Name.Unavailable() || message.Name.ContainsAny(new string[] { "..", "\\", "/" }, false) || Hub.Server.ArtManager.GetArt(message.Name) == null)
            {
                client.SendError("Invalid artwork name. Either the artwork contained invalid characters or does not exist.");
                return;
            }

            // ensure no client is subscribed to this piece of art.
            foreach(ClientOnServer networkClient in Hub.Server.Clients)
            {
                // Every client is unsubscribed before the art is deleted, so no client keeps
                // receiving edits for it.
                networkClient.Unsubscribe(message.Name);
            }

            // delete the piece of art.
            Hub.Server.ArtManager.DeleteArt(message.Name, true);
            // Receivers get the deleting client's identifier rather than whatever identifier the
            // sender put in the message.
            message.FromIdentifier = client.Identifier;

            Hub.Server.Broadcast(message);
        }
    }
}
