using System;
using System.Windows.Forms;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// Application class. Contains <see cref="Main"/>
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Application entry point.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Visual styles and text rendering must be set before Hub.Launch creates any window.
            Hub.Launch(args);
        }
    }
}
