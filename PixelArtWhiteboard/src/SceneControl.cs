/*
 * Draws an art's scene into a WinForms control through a graphics device and turns mouse input
 * into drawing messages and view changes. A left press and the moves that follow send Line or Fill
 * messages through Hub.Client. The left release sends the finished line, rectangle or oval
 * spanning the press pixel and the release pixel. zoom and memberScrollOffset are shared state:
 * PixelAt uses them to map control points to art pixels, and OnPaint uses them to place the
 * camera, so changing both together keeps the picture and the pointer in step.
 */
using System;
using System.Windows.Forms;
using Elvito.Plateau;
using Evnelin;
using PixelArtWhiteboard.NetworkMessages;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// The drawing surface of an open art. The left button draws with Hub.Tool in Hub.Color: each
    /// stroke is only sent to the server, and the art changes when the server sends it back. The
    /// wheel zooms, and the middle or right button drags the view.
    /// </summary>
    public class SceneControl : GraphicsDeviceControl
    {
        /// <summary>
        /// Upper bound for the wheel zoom, which counts screen pixels per art pixel.
        /// </summary>
        private const int MaximumZoom = 32;

        /// <summary>
        /// Kept within 1..MaximumZoom by OnMouseWheel and ResetScale, so the divisions in PixelAt
        /// and OnPaint never divide by zero.
        /// </summary>
        private int zoom = 1;
        /// <summary>
        /// In control pixels. OnMouseWheel writes this field directly and invalidates the control
        /// itself, rather than going through ScrollOffset.
        /// </summary>
        private Vector2 memberScrollOffset;
        private bool memberCheckersEnabled;
        /// <summary>
        /// Created in Initialize from Renderer.Game, so Renderer must be set before the control
        /// initializes.
        /// </summary>
        private UpdateState state;
        /// <summary>
        /// Set only by a left press that is allowed to edit, and cleared by the left release. Move
        /// and release ignore the stroke while it is false.
        /// </summary>
        private bool drawing;
        /// <summary>
        /// anchor is the pixel where the press began; last is the pencil's most recently sent
        /// pixel.
        /// </summary>
        private Point anchor;
        private Point last;
        private bool panning;
        private Point panStart;
        private Vector2 panStartOffset;

        public Art Art { get; set; }
        public Renderer Renderer { get; set; }
        public Module Module { get; set; }
        public Scene Scene { get; set; }
        public PlateauConfiguration Configuration { get; set; }

        /// <summary>
        /// Shows the checkerboard under the art.
        /// </summary>
        public bool CheckersEnabled
        {
            get { return memberCheckersEnabled; }
            set
            {
                memberCheckersEnabled = value;
                Scene["Checkers"].Actors.Remove(Hub.checkers);
                if (value)
                    Scene["Checkers"].Actors.Add(Hub.checkers);
                Invalidate();
            }
        }

        /// <summary>
        /// Where the art's top left corner is on the control.
        /// </summary>
        public Vector2 ScrollOffset
        {
            get { return memberScrollOffset; }
            set
            {
                memberScrollOffset = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Shows the art one screen pixel per pixel again.
        /// </summary>
        public void ResetScale()
        {
            zoom = 1;
            Invalidate();
        }

        protected override void Initialize()
        {
            state = UpdateState.CreateRealTimeUpdateState(Renderer.Game);
            // Goes through the setter so that the checkers actor is put on the "Checkers" layer.
            // Scene must therefore be set before this runs.
            CheckersEnabled = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Camera camera = Scene.Cameras[0];
            camera.Scale = new Vector2(zoom, zoom);
            // The camera sits at the negated offset in art units. With offset (40, 20) and zoom 4,
            // the camera is at (-10, -5), so art pixel (0, 0) appears at control point (40, 20).
            camera.Location = memberScrollOffset * (-1f / zoom);
            Renderer.BeginRendering();
            Scene.Draw(state, false);
            Renderer.EndRendering();
            GraphicsDevice.Present(null, null, Handle);
        }

        /// <summary>
        /// The art pixel under a point of the control.
        /// </summary>
        private Point PixelAt(Point location)
        {
            // Floor, rather than a cast, maps points left of or above the art to negative pixels.
            // With offset X 10 and zoom 4, control X 7 gives floor(-0.75) = -1, whereas a cast
            // would give 0.
            return new Point((int)Math.Floor((location.X - memberScrollOffset.X) / zoom), (int)Math.Floor((location.Y - memberScrollOffset.Y) / zoom));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // WinForms sends wheel messages to the focused control, so focusing here lets the zoom
            // follow a click.
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                if (!Hub.CanEdit || !Art.DataLoaded)
                    return;
                drawing = true;
                // The pencil sends a one-pixel line at once, so a click without movement still
                // paints.
                anchor = last = PixelAt(e.Location);
                if (Hub.Tool == DrawingTool.Pencil)
                    SendLine(anchor, anchor);
                else if (Hub.Tool == DrawingTool.FloodFill && anchor.X >= 0 && anchor.Y >= 0 && anchor.X < Art.Width && anchor.Y < Art.Height)
                    new Fill { ArtName = Art.Name, Frame = Art.CurrentFrameIndex, Color = Hub.Color, From = anchor }.Send(Hub.Client);
            }
            else if (e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right)
            {
                panning = true;
                panStart = e.Location;
                // Each move then sets the offset from these start values rather than adding small
                // steps, so no rounding builds up during a drag.
                panStartOffset = memberScrollOffset;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (panning)
                ScrollOffset = panStartOffset + new Vector2(e.X - panStart.X, e.Y - panStart.Y);
            else if (drawing && Hub.Tool == DrawingTool.Pencil)
            {
                Point pixel = PixelAt(e.Location);
                // Sends only when the pointer enters a new pixel. Each segment starts where the
                // last one ended, so the stroke stays unbroken even when the mouse skips pixels.
                if (pixel != last)
                {
                    SendLine(last, pixel);
                    last = pixel;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Any release other than the left button ends panning.
            if (e.Button != MouseButtons.Left)
            {
                panning = false;
                return;
            }
            if (!drawing)
                return;
            drawing = false;

            Point end = PixelAt(e.Location);
            // The rectangle is normalised and includes both corners. For example, anchor (5, 8)
            // and release (2, 3) give X 2, Y 3, width 4, height 6.
            Rectangle area = new Rectangle(Math.Min(anchor.X, end.X), Math.Min(anchor.Y, end.Y), Math.Abs(end.X - anchor.X) + 1, Math.Abs(end.Y - anchor.Y) + 1);
            // Pencil and FloodFill have no case here because they already sent their messages on
            // press and move.
            switch (Hub.Tool)
            {
                case DrawingTool.Line:
                    SendLine(anchor, end);
                    break;
                case DrawingTool.Rectangle:
                case DrawingTool.FilledRectangle:
                    new Rect { ArtName = Art.Name, Frame = Art.CurrentFrameIndex, Color = Hub.Color, Area = area, Filled = Hub.Tool == DrawingTool.FilledRectangle }.Send(Hub.Client);
                    break;
                case DrawingTool.Oval:
                case DrawingTool.FilledOval:
                    new Oval { ArtName = Art.Name, Frame = Art.CurrentFrameIndex, Color = Hub.Color, Area = area, Filled = Hub.Tool == DrawingTool.FilledOval }.Send(Hub.Client);
                    break;
            }
        }

        /// <summary>
        /// One step of the wheel zooms in or out by one, keeping the point under the cursor in place.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Math.Sign makes each wheel event exactly one step, whatever its Delta. At either
            // limit newZoom equals zoom, so the ratio below is 1 and the offset is unchanged.
            int newZoom = Mathematics.Clamp(zoom + Math.Sign(e.Delta), 1, MaximumZoom);
            Vector2 cursor = new Vector2(e.X, e.Y);
            // Keeps the art point under the cursor fixed. With cursor X 100, offset 20 and zoom
            // going from 2 to 3, the new offset is 100 - 80 * 1.5 = -20. The art X under the
            // cursor is (100 - 20) / 2 = 40 before and (100 + 20) / 3 = 40 after.
            memberScrollOffset = cursor - (cursor - memberScrollOffset) * ((float)newZoom / zoom);
            zoom = newZoom;
            Invalidate();
        }

        private void SendLine(Point from, Point to)
        {
            new Line { ArtName = Art.Name, Frame = Art.CurrentFrameIndex, Color = Hub.Color, From = from, To = to }.Send(Hub.Client);
        }
    }
}
