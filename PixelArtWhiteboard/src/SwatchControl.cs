/*
 * Draws a 10 by 10 grid of color swatches over a checkerboard image and turns mouse clicks into
 * swatch indices, numbered row by row as y * Amount + x. A left click raises ColorPicked with that
 * swatch's color. A right click opens a PopupColorPicker, and if a color is chosen it sends a
 * SwatchColor message through Hub.Client rather than writing the grid itself. Colors is the shared
 * state: painting, GetColorAtIndex and SwatchToBitmap read it, and SetColorAtIndex writes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Elvito.Emerald;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard
{
    public class SwatchControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The array is 16 by 16, but only the first Amount columns and rows are drawn, indexed or
        /// exported. Unset cells hold an empty Color with alpha zero, so the checkerboard shows
        /// through.
        /// </summary>
        public Color[,] Colors = new Color[16, 16];
        public Image checkers = PixelArtWhiteboard.Properties.Resources.Checkers;
        /// <summary>
        /// This is the cell side in pixels. Cells sit one pixel apart, so the pitch is 17, the
        /// value GetSwatchAtPoint uses.
        /// </summary>
        public const int RenderSize = 16;
        /// <summary>
        /// Equals Amount * Amount, the number of addressable swatches.
        /// </summary>
        public const int MaxIndex = 100;
        public const int Amount = 10;
        
        public SwatchControl()
        {
            InitializeComponent();
            // Together with the empty OnPaintBackground this leaves all drawing to OnPaint, which
            // clears the whole surface itself.
            DoubleBuffered = true;
        }

        public class SwatchControlColorPickedEventArgs : EventArgs
        {
            private Color memberColor;
            
            public SwatchControlColorPickedEventArgs(Color color)
            {
                memberColor = color;
            }

            public Color Color
            {
                get { return memberColor; }
            }
        }

        public delegate void ColorPickedEventHandler(object sender,
            SwatchControlColorPickedEventArgs e);

        public event ColorPickedEventHandler ColorPicked;

        protected void OnColorPicked(Color color)
        {
            if (ColorPicked != null)
            {
                ColorPicked(this, new SwatchControlColorPickedEventArgs(color));
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do not paint general background here
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            e.Graphics.Clear(Color.Gray);
            for (int y = 0; y < Amount; y++)
            {
                for (int x = 0; x < Amount; x++)
                {
                    var color = Colors[x, y];
                    // For x = 3, left = 3 * 16 + 3 = 51, which leaves a one-pixel gray gap after
                    // each cell.
                    int left = x * RenderSize + x;
                    int top = y * RenderSize + y;
                    // The checkers go down first so that translucent swatch colors blend over the
                    // pattern.
                    e.Graphics.DrawImage(checkers,
                        new Rectangle(left, top, RenderSize, RenderSize),
                        new Rectangle(0, 0, RenderSize, RenderSize),
                        GraphicsUnit.Pixel);
                    using (SolidBrush brush = new SolidBrush(color))
                    {
                        e.Graphics.FillRectangle(brush, new Rectangle(left, top, RenderSize, RenderSize));
                    }
                }
            }
        }

        /// <summary>
        /// Clamps the point into the grid and then divides by the 17-pixel pitch. For example, (40,
        /// 20) becomes column 2, row 1, index 12, and (-5, 500) clamps to (0, 169), giving index
        /// 90. Gap pixels count toward the swatch before them.
        /// </summary>
        public int GetSwatchAtPoint(Point point)
        {
            const int maxPoint = 17 * Amount - 1;
            if (point.X > maxPoint)
            {
                point.X = maxPoint;
            }
            if (point.Y > maxPoint)
            {
                point.Y = maxPoint;
            }
            if (point.X < 0)
            {
                point.X = 0;
            }
            if (point.Y < 0)
            {
                point.Y = 0;
            }
            point.X /= 17;
            point.Y /= 17;
            return point.Y * Amount + point.X;
        }
        
        public Color GetColorAtIndex(int index)
        {
            // Indices of MaxIndex or more yield Transparent instead of reading the array.
            if (index >= MaxIndex)
            {
                return Color.Transparent;
            }
            var y = index / Amount;
            var x = index % Amount;
            return Colors[x, y];
        }

        /// <summary>
        /// Passing refresh as false lets a caller set several swatches and redraw once.
        /// </summary>
        public void SetColorAtIndex(int index, Color color, bool refresh)
        {
            if (index >= MaxIndex)
            {
                return;
            }
            var y = index / Amount;
            var x = index % Amount;
            Colors[x, y] = color;
            if (refresh)
            {
                Refresh();
            }
        }
        
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right)
            {
                var index = GetSwatchAtPoint(e.Location);
                var color = GetColorAtIndex(index);
                PopupColorPicker popup = new PopupColorPicker(color);
                popup.FormClosed += popup_FormClosed;
                // The index travels on the popup's Tag so that popup_FormClosed knows which swatch
                // to report.
                popup.Tag = index;
                popup.Show();
            }
            else if (e.Button == MouseButtons.Left)
            {
                var index = GetSwatchAtPoint(e.Location);
                var color = GetColorAtIndex(index);
                OnColorPicked(color);
            }
        }

        void popup_FormClosed(object sender, FormClosedEventArgs e)
        {
            PopupColorPicker picker = sender as PopupColorPicker;
            // A popup closed without a pick sends nothing. This handler never changes Colors
            // itself.
            if (picker.WasPicked)
            {
                var color = picker.SelectedColor;
                var index = (int)picker.Tag;
                SwatchColor msg = new SwatchColor();
                msg.Index = index;
                msg.Color = color;
                msg.Send(Hub.Client);
            }
            // Detaches this control's handler from the closed popup.
            picker.FormClosed -= popup_FormClosed;
        }

        /// <summary>
        /// Exports one pixel per swatch as an Amount by Amount bitmap.
        /// </summary>
        public Bitmap SwatchToBitmap()
        {
            Bitmap bitmap = new Bitmap(Amount, Amount);
            for (int y = 0; y < Amount; y++)
            {
                for (int x = 0; x < Amount; x++)
                {
                    bitmap.SetPixel(x, y, Colors[x, y]);
                }
            }
            return bitmap;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
