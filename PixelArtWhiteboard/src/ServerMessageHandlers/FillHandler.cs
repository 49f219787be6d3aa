/*
 * Applies a flood fill with an RGBA color, starting from one point, to one frame of a named
 * artwork. It then marks the art modified and relays the message to that art's subscribers.
 */
using Elvito.Lapis;
using Evnelin;
using Microsoft.Xna.Framework;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class FillHandler : EncapsulatedMessageHandler<Fill, ClientOnServer>
    {
        public override void HandleMessage(Fill message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            
            // Guests need GuestsCanEdit to be enabled, and account holders need CanEdit. Every
            // logged-in client is either a guest or has an account.
            if ((client.IsGuest && !Hub.Settings.ListenWindow.GuestsCanEdit) ||
               (client.Account != null && !client.Account.CanEdit))
            {
                client.SendError("You do not have rights to edit art on the server.");
                return;
            }

            var art = Hub.Server.ArtManager.GetArt(message.ArtName);

            // invalid art.
            if (art == null)
            {
                client.SendError("Art not found.");
                return;
            }

            // Frame indices outside 0 to FrameCount - 1 are dropped without an error or a
            // broadcast. For art with three frames, only 0, 1 and 2 are applied.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                art.Frames[message.Frame].Sprite.Texture.FloodFill(
                    new Microsoft.Xna.Framework.Point(message.From.X, message.From.Y),
                    new Microsoft.Xna.Framework.Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A));

                art.Modified = true;

                Hub.Server.BroadcastToSubscribers(message, art);
            }
        }
    }
}
