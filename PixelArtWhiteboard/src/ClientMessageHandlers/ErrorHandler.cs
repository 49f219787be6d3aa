/*
 * Writes the text of a server Error message to the client log as an error; nothing else changes.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ClientMessageHandlers
{
    public class ErrorHandler : EncapsulatedMessageHandler<Error, ClientApplication>
    {
        public override void HandleMessage(Error message, ClientApplication client)
        {
            Hub.Log(message.Message, LogType.Error);
        }
    }
}
