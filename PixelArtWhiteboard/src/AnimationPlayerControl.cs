/*
 * Plays a list of images as a pixel-art animation inside a double-buffered control. A timer built
 * in InitializeComponent ticks at the FPS rate, and each tick advances the frame index and
 * repaints. OnPaint draws the current image scaled by Zoom. Start and Stop switch the timer and
 * raise the Starting and Stopping events. SetFrameImages and ClearImagesReset swap the image list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PixelArtWhiteboard
{
    public class AnimationPlayerControl : UserControl
    {
        private IContainer components;
        private Timer timerPlayback;
        private List<System.Drawing.Image> images = new List<System.Drawing.Image>();
        private int memberCurrentFrame;
        private int memberFPS = 10;
        private float memberZoom = 1f;

        public AnimationPlayerControl()
        {
            this.InitializeComponent();
            this.DoubleBuffered = true;
        }

        public int FPS
        {
            get
            {
                return this.memberFPS;
            }
            set
            {
                this.memberFPS = value;
                // The interval is in milliseconds with integer division, so FPS 10 gives 100 and
                // FPS 3 gives 333.
                this.timerPlayback.Interval = 1000 / value;
            }
        }

        public float Zoom
        {
            get
            {
                return this.memberZoom;
            }
            set
            {
                this.memberZoom = value;
                this.Refresh();
            }
        }

        public int CurrentFrame
        {
            get
            {
                return this.memberCurrentFrame;
            }
            set
            {
                // The setter neither clamps nor repaints; an index outside the list makes OnPaint
                // draw nothing until the next advance wraps it.
                this.memberCurrentFrame = value;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return this.timerPlayback.Enabled;
            }
        }

        public void AdavanceFrame()
        {
            this.memberCurrentFrame++;
            // With 4 images, frame 3 advances to 4 and wraps to 0; an empty list keeps the index
            // at 0.
            if (this.memberCurrentFrame >= this.images.Count)
            {
                this.memberCurrentFrame = 0;
            }
            this.Refresh();
        }

        public void RegressFrame()
        {
            this.memberCurrentFrame--;
            if (this.memberCurrentFrame < 0)
            {
                // Stepping back from 0 wraps to the last frame, and the following check catches an
                // empty list, where Count - 1 is -1.
                this.memberCurrentFrame = this.images.Count - 1;
            }
            if (this.memberCurrentFrame < 0)
            {
                this.memberCurrentFrame = 0;
            }
            this.Refresh();
        }

        public void Start()
        {
            this.timerPlayback.Start();
            this.OnStarting();
        }

        public void Stop()
        {
            this.timerPlayback.Stop();
            this.OnStopping();
        }

        public void SetFrameImages(List<System.Drawing.Image> images, bool resetPosition)
        {
            // Without a reset the timer keeps running and the old index carries over to the new
            // list.
            if (resetPosition)
            {
                this.Stop();
                this.memberCurrentFrame = 0;
            }
            // The caller's list is kept by reference, so later changes to it show on the next
            // paint.
            this.images = images;
            this.Refresh();
        }

        public void ClearImagesReset()
        {
            this.Stop();
            this.images = new List<System.Drawing.Image>();
            this.Refresh();
        }

        private void timerPlayback_Tick(object sender, EventArgs e)
        {
            this.AdavanceFrame();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.timerPlayback = new Timer(this.components);
            this.SuspendLayout();
            this.timerPlayback.Tick += new EventHandler(this.timerPlayback_Tick);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "AnimationPlayerControl";
            this.ResumeLayout(false);
        }

        protected void OnStarting()
        {
            if (this.Starting != null)
            {
                this.Starting(this, EventArgs.Empty);
            }
        }

        protected void OnStopping()
        {
            if (this.Stopping != null)
            {
                this.Stopping(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Drawing is skipped for an empty list or an index past its end.
            if ((this.images.Count > 0) && (this.images.Count > this.memberCurrentFrame))
            {
                System.Drawing.Image image = this.images[this.memberCurrentFrame];
                // Nearest-neighbour sampling with no smoothing keeps each source pixel as a
                // hard-edged block when zoomed.
                e.Graphics.CompositingQuality = CompositingQuality.AssumeLinear;
                e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                e.Graphics.SmoothingMode = SmoothingMode.None;
                Rectangle srcRect = new Rectangle(0, 0, image.Width, image.Height);
                // The scaled size is truncated: a 16-pixel image at zoom 2.5 draws 40 wide, and at
                // 1.3 draws 20 wide from 20.8.
                Rectangle destRect = new Rectangle(0, 0, (int) (image.Width * this.memberZoom), (int) (image.Height * this.memberZoom));
                e.Graphics.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
            }
        }

        public event EventHandler Starting;

        public event EventHandler Stopping;
    }
}
