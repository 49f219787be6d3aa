/*
 * Applies swatch palette colours sent by the server, ignoring any index outside 0..MaxIndex-1.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using Elvito.Lapis;
    using PixelArtWhiteboard.NetworkMessages;

    public class SwatchColorHandler : EncapsulatedMessageHandler<SwatchColor, ClientApplication>
    {
        /// <summary>
        /// In a batch, each colour is set with false as the last argument, and the swatch is
        /// refreshed once after the loop.
        /// </summary>
        public override void HandleMultiMessage(MultiMessage messages, ClientApplication client)
        {
            foreach (SwatchColor message in messages)
            {
                if (message.Index >= 0 && message.Index < SwatchControl.MaxIndex)
                {
                    Hub.SwatchDock.swatch.SetColorAtIndex(message.Index, message.Color, false);
                }
            }
            Hub.SwatchDock.swatch.Refresh();
        }

        /// <summary>
        /// A single colour passes true instead, and no separate Refresh follows.
        /// </summary>
        public override void HandleMessage(SwatchColor message, ClientApplication client)
        {
            if (message.Index >= 0 && message.Index < SwatchControl.MaxIndex)
            {
                Hub.SwatchDock.swatch.SetColorAtIndex(message.Index, message.Color, true);
            }
        }
    }
}
