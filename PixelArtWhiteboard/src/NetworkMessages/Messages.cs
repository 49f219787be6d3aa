using System.Drawing;
using Elvito.Lapis;

namespace PixelArtWhiteboard.NetworkMessages
{
    /// <summary>
    /// Client to server: the first message of a connection.
    /// </summary>
    public class Login : NetworkMessage
    {
        public string Name;
        public string Password;
        public int ProtocolVersion;
    }

    /// <summary>
    /// Server to client: why the login was refused; the connection closes after it.
    /// </summary>
    public class Refused : NetworkMessage
    {
        public string Message;
    }

    /// <summary>
    /// Server to client: an action of the client was refused.
    /// </summary>
    public class Error : NetworkMessage
    {
        public string Message;
    }

    public class ServerDetails : NetworkMessage
    {
        public string ServerName;
        public string MOTD;
    }

    /// <summary>
    /// A connected user and its rights; the identifier is the server's id of its connection.
    /// </summary>
    public class User : NetworkMessage
    {
        public int Identifier;
        public string Username;
        public bool CanEdit;
        public bool CanAdministerArt;
        public bool IsGuest;
        public string LastEdit;
    }

    public class ConnectComplete : NetworkMessage
    {
    }

    public class Exit : NetworkMessage
    {
        public int Identifier;
    }

    public class Chat : NetworkMessage
    {
        public int FromIdentifier;
        public string Text;
    }

    public class SwatchColor : NetworkMessage
    {
        public int Index;
        public Color Color;
    }

    public class ArtItem : NetworkMessage
    {
        public int FromIdentifier;
        public string Name;
        public int Width;
        public int Height;
        public byte FrameCount;
    }

    public class ArtDelete : NetworkMessage
    {
        public int FromIdentifier;
        public string Name;
    }

    /// <summary>
    /// Client to server with the name only; the server answers with the same message carrying the art's frames.
    /// </summary>
    public class RequestArt : NetworkMessage
    {
        public string Name;
        public byte[] Data;
    }

    public class Unsubscribe : NetworkMessage
    {
        public string Name;
    }

    public class Rect : NetworkMessage
    {
        public string ArtName;
        public int Frame;
        public Rectangle Area;
        public Color Color;
        public bool Filled;
    }

    public class Oval : NetworkMessage
    {
        public string ArtName;
        public int Frame;
        public Rectangle Area;
        public Color Color;
        public bool Filled;
    }

    public class Line : NetworkMessage
    {
        public string ArtName;
        public int Frame;
        public Point From;
        public Point To;
        public Color Color;
    }

    public class Fill : NetworkMessage
    {
        public string ArtName;
        public int Frame;
        public Point From;
        public Color Color;
    }
}
