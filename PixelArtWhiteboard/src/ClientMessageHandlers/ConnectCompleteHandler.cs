/*
 * When the server reports the connection complete, marks the client logged in, enables the swatch
 * dock, populates and enables the art dock, and enables the toolbars.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ClientMessageHandlers
{
    public class ConnectCompleteHandler : EncapsulatedMessageHandler<ConnectComplete, ClientApplication>
    {
        public override void HandleMessage(ConnectComplete message, ClientApplication client)
        {
            Hub.Client.LoggedIn = true;
            Hub.SwatchDock.SetEnabled();
            Hub.ArtDock.Populate();
            Hub.ArtDock.SetEnabled();
            Hub.SetEnabledToolbars();
        }
    }
}
