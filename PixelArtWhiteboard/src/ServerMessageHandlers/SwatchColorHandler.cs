/*
 * Updates the shared swatch colors from clients with edit rights and relays the changes to all
 * clients, either one color at a time or as a batch.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class SwatchColorHandler : EncapsulatedMessageHandler<SwatchColor, ClientOnServer>
    {
        /// <summary>
        /// Checks rights once for the whole batch. Entries with an Index of 100 or more are not
        /// applied, and the full batch is then broadcast as received.
        /// </summary>
        public override void HandleMultiMessage(MultiMessage messages, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            
            if ((client.IsGuest && !Hub.Settings.ListenWindow.GuestsCanEdit) ||
               (client.Account != null && !client.Account.CanEdit))
            {
                client.SendError("You do not have rights to edit art on the server.");
                return;
            }

            foreach (var message in messages)
            {
                var swatchColor = (message as SwatchColor);
                if (swatchColor.Index < 100)
                {
                    Hub.Settings.Swatch[swatchColor.Index].Color = swatchColor.Color;
                }
            }

            Hub.Server.Broadcast(messages);
        }

        public override void HandleMessage(SwatchColor message, ClientOnServer client)
        {
            if (!client.LoggedIn)
                return;
            
            if ((client.IsGuest == true && Hub.Settings.ListenWindow.GuestsCanEdit == false) ||
               (client.Account != null && client.Account.CanEdit == false))
            {
                client.SendError("You do not have rights to edit art on the server.");
                return;
            }

            // A single color is applied and relayed only when its Index is under 100. Otherwise
            // nothing happens and no error is sent.
            if (message.Index < 100)
            {
                Hub.Settings.Swatch[message.Index].Color = message.Color;
                Hub.Server.Broadcast(message);
            }
        }
    }
}
