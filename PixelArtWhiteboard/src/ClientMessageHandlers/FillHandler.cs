/*
 * Applies a received fill message to locally held art: it looks up the art by name, flood-fills
 * the chosen frame's texture with the message colour, flags the frame and art as modified, and
 * asks any open scene control to repaint.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using Elvito.Lapis;
    using Evnelin;
    using Microsoft.Xna.Framework;
    using PixelArtWhiteboard.NetworkMessages;

    public class FillHandler : EncapsulatedMessageHandler<Fill, ClientApplication>
    {
        public override void HandleMessage(Fill message, ClientApplication client)
        {
            // Fills are ignored until the client is logged in.
            if (!client.LoggedIn)
            {
                return;
            }

            Art art = Hub.Client.ArtManager.GetArt(message.ArtName);
            if (art == null)
            {
                return;
            }

            // A frame index of -1, or of FrameCount or above, is dropped without an error.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                // Flood fill starts at From and takes no end point.
                art.Frames[message.Frame].Sprite.Texture.FloodFill(new Point(message.From.X, message.From.Y), new Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A));
                art.Frames[message.Frame].Modified = true;
                art.Modified = true;
                // Art with no open document has no view to repaint.
                if (art.Document != null && art.Document.SceneControl != null)
                    art.Document.SceneControl.Invalidate();
            }
        }
    }
}
