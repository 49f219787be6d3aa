/*
 * Draws a line between two points, in an RGBA color, on one frame of a named artwork. It then
 * marks the art modified and relays the message to the clients subscribed to that art.
 */
using Elvito.Lapis;
using Evnelin;
using Microsoft.Xna.Framework;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class LineHandler : EncapsulatedMessageHandler<Line, ClientOnServer>
    {
        public override void HandleMessage(Line message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            
            // Uses the same rights check as the fill handler: guests need GuestsCanEdit and
            // accounts need CanEdit.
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

            // An out-of-range frame index is ignored without an error, so no pixels change and
            // nothing is relayed.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                art.Frames[message.Frame].Sprite.Texture.DrawLine(
                    new Microsoft.Xna.Framework.Point(message.From.X, message.From.Y),
                    new Microsoft.Xna.Framework.Point(message.To.X, message.To.Y),
                    new Microsoft.Xna.Framework.Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A));

                art.Modified = true;

                // Only subscribers receive the line, and RequestArtHandler subscribes a client
                // when it asks for the art.
                Hub.Server.BroadcastToSubscribers(message, art);
            }
        }
    }
}
