/*
 * Kinds of log entry; LogDockWindow picks each line's colour from the kind.
 */
namespace PixelArtWhiteboard
{
    public enum LogType
    {
        Text,
        System,
        Client,
        Server,
        Error,
        MOTD
    }
}
