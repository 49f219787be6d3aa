/*
 * Closes a logged-in client's connection when its Exit message carries its own identifier. An Exit
 * that names any other identifier is ignored.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class ExitHandler : EncapsulatedMessageHandler<Exit, ClientOnServer>
    {
        public override void HandleMessage(Exit message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            if(message.Identifier == client.Identifier)
            {
                client.Close();
                return;
            }
        }
    }
}
