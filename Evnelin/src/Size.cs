namespace Evnelin
{
    /// <summary>
    /// A width and height in whole pixels.
    /// </summary>
    public struct Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }
    }
}
