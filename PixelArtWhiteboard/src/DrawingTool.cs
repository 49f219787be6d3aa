/*
 * The tools a user can pick to draw on or select from art.
 */
namespace PixelArtWhiteboard
{
    public enum DrawingTool
    {
        Pencil,
        Line,
        FloodFill,
        Rectangle,
        FilledRectangle,
        Oval,
        FilledOval,
        Select,
        Stamp
    }
}
