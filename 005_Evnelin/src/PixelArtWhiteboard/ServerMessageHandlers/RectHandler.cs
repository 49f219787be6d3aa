using Elvito.Lapis;
using Evnelin;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class RectHandler : EncapsulatedMessageHandler<Rect, ClientOnServer>
    {
        public override void HandleMessage(Rect message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;

            if ((client.IsGuest == true && Hub.Settings.ListenWindow.GuestsCanEdit == false) ||
               (client.Account != null && client.Account.CanEdit == false))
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

            // Only filled rectangles are drawn here. Unfilled ones still mark the art modified and
            // are rebroadcast to subscribers.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                if (message.Filled == true)
                {
                    art.Frames[message.Frame].Sprite.Texture.DrawFilledRectangle(
                        new Microsoft.Xna.Framework.Rectangle(message.Area.X, message.Area.Y, message.Area.Width, message.Area.Height),
                        new Microsoft.Xna.Framework.Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A));
                }

                art.Modified = true;

                Hub.Server.BroadcastToSubscribers(message, art);
            }
        }
    }
}
