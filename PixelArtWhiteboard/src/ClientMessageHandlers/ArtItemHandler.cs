/*
 * Registers artworks announced by the server as entries with only a name, size and frame count,
 * and no pixels.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using Elvito.Lapis;
    using PixelArtWhiteboard.NetworkMessages;

    public class ArtItemHandler : EncapsulatedMessageHandler<ArtItem, ClientApplication>
    {
        /// <summary>
        /// A single item is added to the art panel on its own.
        /// </summary>
        public override void HandleMessage(ArtItem message, ClientApplication client)
        {
            Art art = new Art
                          {
                              VirtualFrameCount = message.FrameCount,
                              VirtualHeight = message.Height,
                              VirtualWidth = message.Width,
                              Name = message.Name
                          };

            Hub.Client.ArtManager.AllArt.Add(art);
            Hub.ArtDock.AddArt(art, true);
        }

        /// <summary>
        /// A batch adds every item to the list first and then rebuilds the art panel once, instead
        /// of adding each one to the panel. Names are not checked for duplicates.
        /// </summary>
        public override void HandleMultiMessage(MultiMessage messages, ClientApplication client)
        {
            foreach (ArtItem item in messages)
            {
                Art art = new Art
                              {
                                  VirtualFrameCount = item.FrameCount,
                                  VirtualHeight = item.Height,
                                  VirtualWidth = item.Width,
                                  Name = item.Name
                              };

                Hub.Client.ArtManager.AllArt.Add(art);
            }
            Hub.ArtDock.Populate();
        }
    }
}
