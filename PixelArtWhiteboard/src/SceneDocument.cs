using System.Linq;
using Elvito.Plateau;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// The document tab of an open art; Art.Open adds its SceneControl.
    /// </summary>
    public class SceneDocument : DocumentControl
    {
        public Art Art { get; set; }

        /// <summary>
        /// The drawing surface, or null before Art.Open added it.
        /// </summary>
        public SceneControl SceneControl
        {
            get { return Controls.OfType<SceneControl>().FirstOrDefault(); }
        }
    }
}
