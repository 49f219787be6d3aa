/*
 * Handles a server notice that an artwork is gone. It closes every open document showing that
 * artwork, drops the artwork from the client's art list and refreshes the art panel.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using System.Linq;
    using Elvito.Lapis;
    using Elvito.Plateau;
    using PixelArtWhiteboard.NetworkMessages;

    public class ArtDeleteHandler : EncapsulatedMessageHandler<ArtDelete, ClientApplication>
    {
        public override void HandleMessage(ArtDelete message, ClientApplication client)
        {
            // ToArray loops over a copy, so documents closing during the loop do not change the
            // sequence. Every document control is cast to SceneDocument.
            foreach (DocumentControl documentControl in Hub.Configuration.Documents.GetAllDocumentControls().ToArray())
            {
                SceneDocument document = (SceneDocument)documentControl;
                if (document.Art.Name == message.Name)
                {
                    document.Close();
                }
            }

            Hub.Client.ArtManager.DeleteArt(message.Name, false);

            Hub.ArtDock.Populate();
        }
    }
}
