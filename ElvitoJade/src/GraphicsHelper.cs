using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Elvito.Jade {
	/// <summary>
	/// Image helpers.
	/// </summary>
	public static class GraphicsHelper {
		/// <summary>
		/// Returns a new image of the given size with the source stretched over it, pixels kept sharp.
		/// The source is not disposed.
		/// </summary>
		public static Image ResizeImage(Image source, int width, int height) {
			Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(result)) {
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.DrawImage(source, new Rectangle(0, 0, width, height));
			}
			return result;
		}
	}
}
