/*
 * Keeps the client's peer table, keyed by identifier, in step with User messages and refreshes the
 * users dock after each change. A single message adds or replaces one peer and posts a connected
 * notice to chat.
 */
using Elvito.Lapis;
using System.Drawing;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard.ClientMessageHandlers
{
    public class UserHandler : EncapsulatedMessageHandler<User, ClientApplication>
    {
        public override void HandleMessage(User message, ClientApplication client)
        {
            client.Peers[message.Identifier] = message;
            Hub.UsersDock.Populate();
            Hub.ChatDock.WriteServerLog("Connected", message.Username + " has connected.", Color.DarkGreen);
        }

        /// <summary>
        /// A batch stores every user, and its first entry becomes client.Me; an empty batch sets Me
        /// to null. No connection notice is written for users that arrive in a batch.
        /// </summary>
        public override void HandleMultiMessage(MultiMessage messages, ClientApplication client)
        {
            User first = null;
            foreach (User message in messages)
            {
                if (first == null)
                    first = message;
                client.Peers[message.Identifier] = message;
            }
            client.Me = first;
            Hub.UsersDock.Populate();
        }
    }
}
