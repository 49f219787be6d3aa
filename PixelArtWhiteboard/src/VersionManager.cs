namespace PixelArtWhiteboard
{
    public static class VersionManager
    {
        /// <summary>
        /// Sent with Login; the server refuses any other version.
        /// </summary>
        public const int LapisProtocolVersion = 1;
    }
}
