using System.Drawing;
using Elvito.Plateau;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// Dock panel with the server's shared swatch. A left click on a colour makes it the drawing colour.
    /// </summary>
    public class SwatchDockWindow : DockWindowControl
    {
        public SwatchControl swatch;

        public SwatchDockWindow()
        {
            this.swatch = new SwatchControl();
            this.swatch.Location = new Point(0, 0);
            this.swatch.Size = new Size(170, 170);
            this.swatch.ColorPicked += (sender, e) => Hub.ChangeColor(e.Color);
            this.Controls.Add(this.swatch);
            this.Name = "SwatchDockWindow";
        }

        /// <summary>
        /// Clears every colour until the server sends its swatch.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < SwatchControl.MaxIndex; i++)
                this.swatch.SetColorAtIndex(i, Color.Transparent, false);
            this.swatch.Refresh();
        }

        /// <summary>
        /// The swatch can be used only while logged in to a server.
        /// </summary>
        public void SetEnabled()
        {
            this.swatch.Enabled = Hub.Client != null && Hub.Client.IsConnected && Hub.Client.LoggedIn;
        }
    }
}
