// Stand-in for XNA 4.0's GameWindow and GraphicsDeviceManager: plain holders of the window and
// back-buffer settings they are given; there is no game window and ApplyChanges does nothing.
namespace Microsoft.Xna.Framework
{
    public class GameWindow
    {
        public string Title { get; set; }
        public bool AllowUserResizing { get; set; }
    }

    public class GraphicsDeviceManager
    {
        public bool SynchronizeWithVerticalRetrace { get; set; }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }

        public void ApplyChanges()
        {
        }
    }
}
