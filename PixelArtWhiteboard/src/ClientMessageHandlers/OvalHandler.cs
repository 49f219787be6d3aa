/*
 * Applies a server-sent oval to the client's copy of the named art: it draws on the chosen frame's
 * texture, marks the frame and the art modified, and repaints any open document view.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using Elvito.Lapis;
    using Evnelin;
    using Microsoft.Xna.Framework;
    using PixelArtWhiteboard.NetworkMessages;

    public class OvalHandler : EncapsulatedMessageHandler<Oval, ClientApplication>
    {
        public override void HandleMessage(Oval message, ClientApplication client)
        {
            // Art the client doesn't know is skipped.
            Art art = Hub.Client.ArtManager.GetArt(message.ArtName);
            if (art == null)
            {
                return;
            }

            // Only frames 0 to FrameCount - 1 are drawn; with 3 frames, 0 to 2 pass and any other
            // number is dropped silently.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                // One call draws both outlined and filled ovals, chosen by Filled.
                art.Frames[message.Frame].Sprite.Texture.DrawOval(new Rectangle(message.Area.X, message.Area.Y, message.Area.Width, message.Area.Height), new Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A), message.Filled);
                art.Frames[message.Frame].Modified = true;
                art.Modified = true;
                if (art.Document != null && art.Document.SceneControl != null)
                    art.Document.SceneControl.Invalidate();
            }
        }
    }
}
