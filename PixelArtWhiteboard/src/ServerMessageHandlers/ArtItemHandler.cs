/*
 * Creates a new blank artwork for a logged-in account with art administration rights, after
 * checking its name, size and frame count. The art is then saved and registered, and the request
 * is broadcast to all clients.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class ArtItemHandler : EncapsulatedMessageHandler<ArtItem, ClientOnServer>
    {
        public override void HandleMessage(ArtItem message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            
            if (client.IsGuest)
            {
                client.SendError("Guests cannot add new artwork.");
                return;
            }

            if (!client.Account.CanAdministerArt)
            {
                client.SendError("You do not have the correct privileges to add/delete artwork.");
                return;
            }

            // Unlike deletion, the name must not match existing art, so adding a name that already
            // exists is refused.
            if(message.Name.Unavailable() || message.Name.ContainsAny(new string[] { "..", "\\", "/" }, false) || Hub.Server.ArtManager.GetArt(message.Name) != null)
            {
                client.SendError("Invalid artwork name. Either the artwork contained invalid characters or already exists.");
                return;
            }

            // The bounds are inclusive: 1 by 1 and 2048 by 2048 pass, while 0 or 2049 in either
            // dimension fails.
            if(message.Height < 1 || message.Width < 1 || message.Width > 2048 || message.Height > 2048)
            {
                client.SendError("Invalid image size. Art must be between 1 and 2048 pixels.");
                return;
            }

            if(message.FrameCount < 1 || message.FrameCount > 128)
            {
                client.SendError("Invalid frame count. Art must be between 1 and 128 frames.");
                return;
            }

            // create the new art.
            var art = Art.FromFrameCount(message.FrameCount, message.Width, message.Height);
            art.Name = message.Name;
            // The art is saved to the manager's folder before it is added to AllArt, which
            // LoginHandler lists to each new client.
            art.Save(Hub.Server.ArtManager.GetFolder(), false);

            Hub.Server.ArtManager.AllArt.Add(art);

            Hub.Server.Broadcast(message);
        }
    }
}
