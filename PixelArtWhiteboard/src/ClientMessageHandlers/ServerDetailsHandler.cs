/*
 * Stores the received server details on the client, then logs the server name and the message of
 * the day under their own log types.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ClientMessageHandlers
{
    public class ServerDetailsHandler : EncapsulatedMessageHandler<ServerDetails, ClientApplication>
    {
        public override void HandleMessage(ServerDetails message, ClientApplication client)
        {
            Hub.Client.ServerDetails = message;
            Hub.Log("Server Name: " + message.ServerName, LogType.Server);
            Hub.Log(message.MOTD, LogType.MOTD);
        }
    }
}
