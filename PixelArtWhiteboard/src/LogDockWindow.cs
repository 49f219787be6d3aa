/*
 * Shows log entries in a fill-docked rich text log inside a dock panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Plateau;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// Dock panel with the program's log: one line per entry, coloured by its type.
    /// </summary>
    public class LogDockWindow : DockWindowControl
    {
        private Elvito.Onyx.Controls.RichTextLog log;

        public LogDockWindow()
        {
            this.log = new Elvito.Onyx.Controls.RichTextLog();
            this.log.BorderStyle = Elvito.Onyx.BorderedPanel.BorderedPanelBorderStyle.None;
            this.log.Dock = DockStyle.Fill;
            this.log.Name = "log";
            this.Controls.Add(this.log);
            this.Name = "LogDockWindow";
        }

        public void WriteLine(LogType type, string text)
        {
            // Errors use the log's own error formatting, without the time and type prefix.
            if (type == LogType.Error)
            {
                this.log.WriteError(text);
                return;
            }

            // MOTD is dark green, Text black, and System, Client and Server dark blue; each line
            // starts with the time and type name in gray, e.g. "14:03:21 Server".
            Color color = type == LogType.MOTD ? Color.DarkGreen : type == LogType.Text ? Color.Black : Color.DarkBlue;
            this.log.Write(DateTime.Now.ToLongTimeString() + " " + type, Color.Gray, text, color);
        }
    }
}
