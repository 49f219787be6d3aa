/*
 * Admits or refuses a connecting client and, once it is admitted, sends it everything it needs to
 * join. The checks run in order: protocol version, connection limit, name validity, name clash,
 * and then password or guest permission. Each failed check ends in a refusal that gives the
 * reason. On success the client's state is set. The client then receives the server details, the
 * user list with itself first, the art list, the swatch and a completion message, after which its
 * own user entry is broadcast.
 */
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;
using System.Linq;

namespace PixelArtWhiteboard.ServerMessageHandlers
{
    public class LoginHandler : EncapsulatedMessageHandler<Login, ClientOnServer>
    {
        public override void HandleMessage(Login message, ClientOnServer client)
        {
            if (message.ProtocolVersion != VersionManager.LapisProtocolVersion)
            {
                client.Refuse("You are not using the correct version of PixelArt Whiteboard. Protocol version required: {0}. Your version: {1}.".Modify(VersionManager.LapisProtocolVersion, message.ProtocolVersion));
                return;
            }

            // inform about maximum connections.
            if (Hub.Server.Clients.Count > Hub.Settings.ListenWindow.MaximumConnections)
            {
                // The check uses greater-than. If the connecting client is already counted, a
                // count equal to the limit still passes and the next one is refused.
                client.Refuse("The maximum number of connections to the server has been reached, please try again later.");
                return;
            }

            // inform about name.
            if (string.IsNullOrWhiteSpace(message.Name) || message.Name.Length > 50)
            {
                client.Refuse("You must specify a valid name.");
                return;
            }

            // inform about name in use.
            if(Hub.Server.Clients.Any(c => c != client && c.Name != null && c.Name.ToLower() == message.Name.ToLower()))
            {
                // Names are compared case-insensitively against the other clients' names. Clients
                // whose Name is still null are skipped, because Name is set only at the end of a
                // successful login.
                client.Refuse("There is already a player with the name you have specified connected to this server.");
                return;
            }

            // check if username has a password.
            var account = Hub.Settings.Accounts.FirstOrDefault(a => a.Username.ToLower() == message.Name.ToLower());

            // Account usernames also match case-insensitively. When an account matches, the
            // password must be equal and available, and the client takes the account's own
            // spelling. Logging in as "painter" against the account "Painter" yields "Painter".
            if (account != null)
            {
                if(account.Password != message.Password || message.Password.Unavailable())
                {
                    client.Refuse("Password is incorrect, please try again.");
                    return;
                }
                message.Name = account.Username;
            }
            else
            {
                if (!Hub.Settings.ListenWindow.AllowGuests)
                {
                    client.Refuse("Guests are not allowed to connect to this server. Please connect with valid credentials.");
                    return;
                }
            }

            // From here on the other handlers treat the client as logged in. IsGuest is true
            // exactly when no account matched.
            client.LoggedIn = true;
            client.Account = account;
            client.IsGuest = account == null;

            // send server details.
            new ServerDetails
            {
                MOTD = Hub.Settings.ListenWindow.MessageOfTheDay,
                ServerName = Hub.Settings.ListenWindow.ServerName,
            }.Send(client);

            // Name is set only after all the checks, so a refused client never holds a name that
            // the clash check would see.
            client.Name = message.Name;

            // The new user goes first in the list, followed by every other client that has
            // logged in.
            MultiMessage users = new MultiMessage();
            // A guest gets the server's GuestsCanEdit value as its edit right and never gets art
            // administration.
            User newUser = new User
            {
                Username = message.Name,
                Identifier = client.Identifier,
                CanAdministerArt = (account != null && account.CanAdministerArt),
                CanEdit = (account == null ? Hub.Settings.ListenWindow.GuestsCanEdit : account.CanEdit),
                IsGuest = account == null,
                LastEdit = null,
            };
            users.Add(newUser);

            foreach (ClientOnServer networkClient in Hub.Server.Clients)
            {
                if (networkClient != client && networkClient.LoggedIn)
                {
                    users.Add(new User
                    {
                        Username = networkClient.Name,
                        Identifier = networkClient.Identifier,
                        CanAdministerArt = (networkClient.Account != null && networkClient.Account.CanAdministerArt),
                        CanEdit = (networkClient.Account == null ? Hub.Settings.ListenWindow.GuestsCanEdit : networkClient.Account.CanEdit),
                        IsGuest = networkClient.IsGuest,
                        LastEdit = networkClient.LastEdit,
                    });
                }
            }
            users.Send(client, false);

            // send all art info.
            MultiMessage art = new MultiMessage();
            // Frame counts are sent as bytes. Creation caps them at 128, so they fit.
            foreach(var item in Hub.Server.ArtManager.AllArt)
            {
                art.Add(new ArtItem
                {
                    FrameCount = (byte)item.FrameCount,
                    FromIdentifier = 0,
                    Height = item.Height,
                    Width = item.Width,
                    Name = item.Name,
                });
            }
            art.Send(client, false);

            client.SendSwatch();

            new ConnectComplete().Send(client);

            // broadcast login.
            Hub.Server.Broadcast(newUser, client);
        }
    }
}
