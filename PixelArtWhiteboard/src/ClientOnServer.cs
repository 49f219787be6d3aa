/*
 * Holds what the server keeps for one connection: its name, login state, account, guest flag, last
 * edit and the set of art names it is subscribed to. When the connection closes while logged in,
 * the other clients are told with an Exit message carrying this client's Identifier. The send
 * helpers build network messages aimed at this one client: an error, a refusal that also closes
 * the connection, or the whole swatch in one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// Client that Hub.Server uses
    /// </summary>
    public class ClientOnServer : Client
    {
        public String LastEdit;

        public String Name;
        public Boolean LoggedIn;
        public Account Account;
        public Boolean IsGuest;
        
        /// <summary>
        /// A set, so each art name is stored at most once; adding one that is already there changes
        /// nothing.
        /// </summary>
        HashSet<String> SubscribedArt;
        public ClientOnServer() : base() 
        {
            this.SubscribedArt = new HashSet<string>();
        }

        protected override void OnClosed(ClosureReason reason)
        {
            base.OnClosed(reason);

            // Clients that never logged in close silently; the flag is cleared after the
            // broadcast.
            if (LoggedIn)
            {
                Exit message = new Exit();
                message.Identifier = this.Identifier;
                Hub.Server.Broadcast(message, null);
                this.LoggedIn = false;
            }
        }
        protected override void OnError(Exception exception, SocketErrorOperation operation)
        {
            base.OnError(exception, operation);
        }

        public void Subscribe(String art)
        {
            if (this.SubscribedArt.Contains(art))
                return;
            this.SubscribedArt.Add(art);
        }
        public void Unsubscribe(String art)
        {
            if (this.SubscribedArt.Contains(art))
                this.SubscribedArt.Remove(art);
        }
        /// <summary>
        /// Names are matched exactly, as the HashSet compares strings by value.
        /// </summary>
        public Boolean IsSubscribed(String art)
        {
            return this.SubscribedArt.Contains(art);
        }
        /// <summary>
        /// Sends the text, then closes the connection through SendAndClose.
        /// </summary>
        public void Refuse(String text)
        {
            Refused refused = new Refused();
            refused.Message = text;
            refused.SendAndClose(this);
        }

        public void SendSwatch()
        {
            MultiMessage multi = new MultiMessage();
            // Index is each color's position in Hub.Settings.Swatch, starting at 0, so the
            // receiver can place every color.
            int i = 0;
            foreach (Elvito.Jade.SerializableColor color in Hub.Settings.Swatch)
            {
                SwatchColor msg = new SwatchColor();
                msg.Color = color.Color;
                msg.Index = i;
                multi.Add(msg);
                i++;
            }
            this.Send(multi, false);
        }

        public void SendError(String message)
        {
            Error error = new Error(){Message = message};
            error.Send(this);
        }

        /// <summary>
        /// Returns false, after sending an Error, for names that contain @, \ or /; a null name
        /// throws NullReferenceException at the first Contains.
        /// </summary>
        public bool ValidateEntitySendError(string name)
        {
            if (name.Contains("@") || name.Contains("\\") || name.Contains("/"))
            {
                this.SendError("Invalid entity name. Entity names cannot contain @ / or \\");
                return false;
            }
            return true;
        }
    }
}
