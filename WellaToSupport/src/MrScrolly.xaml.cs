/*
 * Shows RTF text in a RichTextBox that scrolls upward by itself and starts again from the bottom
 * once all of it has passed the top. On load, the box is filled from an optional stream, the
 * text's full height is measured, and a timer is started. Each timer tick moves the text up by
 * shifting the box's top margin. Unloading the control stops that timer.
 */
namespace WellaTo.Support
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.IO;

    /// <summary>
    /// Interaction logic for MrScrolly.xaml
    /// </summary>
    public partial class MrScrolly : UserControl
    {
        /// <summary>
        /// Must be assigned before the control loads; when it is null the box keeps whatever
        /// content the markup gave it.
        /// </summary>
        internal MemoryStream rtfFile;
        private DispatcherTimer timer = new DispatcherTimer();

        public MrScrolly()
        {
            InitializeComponent();
        }

        private double offset, richHeight;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (rtfFile != null)
            {
                TextRange tr = new TextRange(richText.Document.ContentStart, richText.Document.ContentEnd);
                tr.Load(rtfFile, System.Windows.DataFormats.Rtf);
            }
            
            // A huge grid height lets the rich text lay out at its full height so that
            // ActualHeight can be read; NaN then returns the grid to automatic sizing.
            grid.Height = 100000;
            grid.UpdateLayout();
            richHeight = richText.ActualHeight;
            grid.Height = double.NaN;
            grid.UpdateLayout();

            // Starting the top margin at the control's own height places the text just below the
            // visible area.
            offset = this.ActualHeight;
            richText.Margin = new Thickness(0, offset, 0, 0);

            // Each 16 ms tick moves the text 0.23 px, about 14 px per second; with a 200 px
            // control and 500 px of text, one pass takes 700 / 0.23, about 3043 ticks or roughly
            // 49 seconds.
            timer.Interval = TimeSpan.FromMilliseconds(16);
            timer.Tick += timer_Tick;
            timer.Start();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            // Loaded adds this handler each time the control loads, so without this removal a
            // second load would double the scroll speed.
            timer.Tick -= timer_Tick;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            offset -= 0.23f;
            // Once the offset is below minus the text height, the last line has left the top, so
            // the text restarts from below.
            if (offset < -richHeight) offset = this.ActualHeight;
            richText.Margin = new Thickness(0, offset, 0, 0);
        }

        private void richText_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
