/*
 * When the server refuses the connection, builds one message with the reason, logs it as an error,
 * shows it in an alert box and then closes the client.
 */
using Elvito.Lapis;
using Elvito.Jade;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ClientMessageHandlers
{
    public class RefusedHandler : EncapsulatedMessageHandler<Refused, ClientApplication>
    {
        public override void HandleMessage(Refused message, ClientApplication client)
        {
            var text = "Server refused your connection. Reason: " + message.Message;
            Hub.Log(text, LogType.Error);
            MessageBoxes.AlertExclamation("Refused", text);
           client.Close();
        }
    }
}
