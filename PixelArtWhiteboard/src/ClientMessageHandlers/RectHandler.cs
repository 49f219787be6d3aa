/*
 * Applies a server-sent rectangle to the client's copy of the named art: it draws the rectangle
 * filled or outlined on the chosen frame's texture, then marks the frame and the art modified and
 * repaints any open document view.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using Elvito.Lapis;
    using Evnelin;
    using Microsoft.Xna.Framework;
    using PixelArtWhiteboard.NetworkMessages;

    public class RectHandler : EncapsulatedMessageHandler<Rect, ClientApplication>
    {
        public override void HandleMessage(Rect message, ClientApplication client)
        {
            // A name that matches no art in the client's list ends the message here.
            Art art = Hub.Client.ArtManager.GetArt(message.ArtName);
            if (art == null)
            {
                return;
            }

            // Only frames 0 to FrameCount - 1 are drawn; with 4 frames, frame 4 or -1 is dropped
            // silently.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                // A filled rectangle is drawn as one block, an unfilled one as its four edges, as
                // the server draws them.
                Color color = new Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A);
                if (message.Filled)
                    art.Frames[message.Frame].Sprite.Texture.DrawFilledRectangle(new Rectangle(message.Area.X, message.Area.Y, message.Area.Width, message.Area.Height), color);
                else
                    ServerMessageHandlers.RectHandler.DrawOutline(art.Frames[message.Frame].Sprite.Texture, message.Area, color);
                art.Frames[message.Frame].Modified = true;
                art.Modified = true;
                if (art.Document != null && art.Document.SceneControl != null)
                    art.Document.SceneControl.Invalidate();
            }
        }
    }
}
