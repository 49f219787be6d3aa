/*
 * Applies a line drawn by another client to the matching artwork frame and redraws the open view.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using Elvito.Lapis;
    using Evnelin;
    using Microsoft.Xna.Framework;
    using PixelArtWhiteboard.NetworkMessages;

    public class LineHandler : EncapsulatedMessageHandler<Line, ClientApplication>
    {
        public override void HandleMessage(Line message, ClientApplication client)
        {
            Art art = Hub.Client.ArtManager.GetArt(message.ArtName);
            if (art == null)
            {
                return;
            }

            // Messages naming an unknown artwork, or a frame outside 0..FrameCount-1, are dropped
            // without error.
            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                art.Frames[message.Frame].Sprite.Texture.DrawLine(new Point(message.From.X, message.From.Y), new Point(message.To.X, message.To.Y), new Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A));
                // Both the frame and the artwork are flagged as modified. The view is invalidated
                // only when the artwork has an open document with a scene control.
                art.Frames[message.Frame].Modified = true;
                art.Modified = true;
                if (art.Document != null)
                {
                    if (art.Document.SceneControl != null)
                    {
                        art.Document.SceneControl.Invalidate();
                    }
                }
            }
        }
    }
}
