/*
 * Receives pixel data for an artwork the client already knows, logs its size, loads the bytes into
 * the artwork and then opens it. Data for an unknown name is ignored.
 */
namespace PixelArtWhiteboard.ClientMessageHandlers
{
    using Elvito.Lapis;
    using PixelArtWhiteboard.NetworkMessages;

    public class RequestArtHandler : EncapsulatedMessageHandler<RequestArt, ClientApplication>
    {
        public override void HandleMessage(RequestArt message, ClientApplication client)
        {
            Art art = Hub.Client.ArtManager.GetArt(message.Name);
            if (art != null)
            {
                Hub.Log("Received image data for artwork: " + message.Name + ". Size: " + message.Data.Length.ToFriendlyFilesize(true, 2), LogType.Server);
                art.InsertByteBundle(message.Data);
                art.Open();
            }
        }
    }
}
