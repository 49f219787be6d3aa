/*
 * Checks a client's rectangle request, draws it onto one frame of a server-held art texture, and
 * sends the message on to that art's subscribers. The checks run in order: login, edit rights, art
 * lookup, then frame range. Only a rectangle that is actually drawn marks the art modified.
 * DrawOutline is public and static and traces the four edges between inclusive corner points.
 */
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

            // Either test alone refuses: guests depend on the server-wide GuestsCanEdit setting,
            // and account holders on their own CanEdit flag.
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

            // A filled rectangle is drawn as one block, an unfilled one as its four edges.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                // The System.Drawing channels, alpha included, are copied into the XNA colour the
                // texture methods take.
                var color = new Microsoft.Xna.Framework.Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A);
                if (message.Filled == true)
                {
                    art.Frames[message.Frame].Sprite.Texture.DrawFilledRectangle(
                        new Microsoft.Xna.Framework.Rectangle(message.Area.X, message.Area.Y, message.Area.Width, message.Area.Height),
                        color);
                }
                else
                    DrawOutline(art.Frames[message.Frame].Sprite.Texture, message.Area, color);

                art.Modified = true;

                // The except argument defaults to null, so the sending client also receives the
                // message if it is subscribed.
                Hub.Server.BroadcastToSubscribers(message, art);
            }
        }

        /// <summary>
        /// Draws the edges of the area, corners included.
        /// </summary>
        public static void DrawOutline(Microsoft.Xna.Framework.Graphics.Texture2D texture, System.Drawing.Rectangle area, Microsoft.Xna.Framework.Color color)
        {
            // Right and Bottom are exclusive in System.Drawing, hence the minus one. For example,
            // area (2,3,4,5) gives corners (2,3), (5,3), (5,7) and (2,7).
            var topLeft = new Microsoft.Xna.Framework.Point(area.Left, area.Top);
            var topRight = new Microsoft.Xna.Framework.Point(area.Right - 1, area.Top);
            var bottomRight = new Microsoft.Xna.Framework.Point(area.Right - 1, area.Bottom - 1);
            var bottomLeft = new Microsoft.Xna.Framework.Point(area.Left, area.Bottom - 1);
            texture.DrawLine(topLeft, topRight, color);
            texture.DrawLine(topRight, bottomRight, color);
            texture.DrawLine(bottomRight, bottomLeft, color);
            texture.DrawLine(bottomLeft, topLeft, color);
        }
    }
}
