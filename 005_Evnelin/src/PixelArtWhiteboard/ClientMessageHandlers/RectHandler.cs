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
            Art art = Hub.Client.ArtManager.GetArt(message.ArtName);
            if (art == null)
            {
                return;
            }

            if (message.Frame > -1 && message.Frame < art.FrameCount)
            {
                // Only filled rectangles are drawn; for an unfilled one only the art is flagged
                // modified and no pixels change.
                if (message.Filled)
                {
                    art.Frames[message.Frame].Sprite.Texture.DrawFilledRectangle(new Rectangle(message.Area.X, message.Area.Y, message.Area.Width, message.Area.Height), new Color(message.Color.R, message.Color.G, message.Color.B, message.Color.A));
                    art.Frames[message.Frame].Modified = true;
                }
                art.Modified = true;
            }
        }
    }
}
