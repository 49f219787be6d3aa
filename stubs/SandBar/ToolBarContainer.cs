// Stand-in for the commercial TD.SandBar toolbar library, which cannot be had here: a docked strip
// of the form that lays out its toolbars. Plain WinForms, only the members Elvito.Plateau calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
    /// <summary>
    /// Lays its shown toolbars out in lines by DockLine, each line ordered by DockOffset (an order,
    /// not pixels), and sizes itself to them: rows when docked top or bottom, columns when docked
    /// left or right.
    /// </summary>
    public class ToolBarContainer : Control
    {
        public ToolBarContainer()
        {
            BackColor = SystemColors.Control;
        }

        public Guid Guid { get; set; }

        public SandBarManager Manager { get; set; }

        private bool Vertical
        {
            get { return Dock == DockStyle.Left || Dock == DockStyle.Right; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ((ToolBar)e.Control).SetVertical(Vertical);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            List<ToolBar> bars = new List<ToolBar>();
            foreach (Control control in Controls)
            {
                ToolBar bar = (ToolBar)control;
                if (bar.Shown)
                    bars.Add(bar);
            }
            bars.Sort(delegate(ToolBar a, ToolBar b)
            {
                return a.DockLine != b.DockLine ? a.DockLine.CompareTo(b.DockLine) : a.DockOffset.CompareTo(b.DockOffset);
            });

            // along = position in the current line, across = where the line starts.
            int along = 0, across = 0, thickness = 0;
            for (int i = 0; i < bars.Count; i++)
            {
                if (i > 0 && bars[i].DockLine != bars[i - 1].DockLine)
                {
                    across += thickness;
                    along = thickness = 0;
                }
                Size size = bars[i].Size;
                bars[i].Location = Vertical ? new Point(across, along) : new Point(along, across);
                along += Vertical ? size.Height : size.Width;
                thickness = Math.Max(thickness, Vertical ? size.Width : size.Height);
            }
            if (Vertical)
                Width = across + thickness;
            else
                Height = across + thickness;
        }
    }
}
