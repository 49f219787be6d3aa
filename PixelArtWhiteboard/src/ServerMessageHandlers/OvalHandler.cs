/*
 * Applies an oval drawing request on the server: it checks the client is logged in and may edit,
 * looks up the named art, draws the oval onto the chosen frame's texture, flags the art as
 * modified and rebroadcasts the same message to the art's subscribers.
 */
using Elvito.Lapis;
using Evnelin;
using Microsoft.Xna.Framework;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class OvalHandler : EncapsulatedMessageHandler<Oval, ClientOnServer>
    {
        public override void HandleMessage(Oval message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            // Guests are allowed only if the server setting permits guest edits, and an account
            // without edit rights is refused.
            if ((client.IsGuest && !Hub.Settings.ListenWindow.GuestsCanEdit) || (client.Account != null && !client.Account.CanEdit))
            {
                client.SendError("You do not have rights to edit art on the server.");
                return;
            }

            Art art = Hub.Server.ArtManager.GetArt(message.ArtName);

            if (art == null)
            {
                client.SendError("Art not found.");
                return;
            }

            // A frame index outside 0 to FrameCount-1 is ignored with no error sent back; art with
            // 3 frames drops a request for frame 3.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                art.Frames[message.Frame].Sprite.Texture.DrawOval(new Rectangle(message.Area.X, message.Area.Y, 
                    message.Area.Width, message.Area.Height), new Color(message.Color.R, message.Color.G,
                    message.Color.B, message.Color.A), message.Filled);

                art.Modified = true;

                Hub.Server.BroadcastToSubscribers(message, art, null);
            }
        }
    }
}
