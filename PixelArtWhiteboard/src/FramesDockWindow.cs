/*
 * Shows one preview tile per frame of the art in the selected scene document, or a single "No
 * frames" label when there is no such document. It also keeps tile selection and the art's current
 * frame in step. OnLoad subscribes to document, frame index and preview events, and a document
 * change rebuilds the tiles, binds the art and copies each frame's small preview into its tile. A
 * tile's position in the flow panel equals its frame index, and every index lookup here relies on
 * that. The isNoFrames flag records that the panel holds a Label rather than tiles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace PixelArtWhiteboard
{
    public class FramesDockWindow : Elvito.Plateau.DockWindowControl
    {
        public FramesDockWindow()
        {
            InitializeComponent();
        }



        private IContainer components;
        private FlowLayoutPanel flowPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.flowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            this.flowPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.flowPanel.AutoSize = true;
            this.flowPanel.Location = new System.Drawing.Point(0, 0);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Size = new System.Drawing.Size(887, 100);
            this.flowPanel.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.flowPanel);
            this.Name = "FramesDockWindow";
            this.Size = new System.Drawing.Size(887, 399);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.SetNoFrames();
            Hub.Configuration.Documents.SelectedDocumentChanged += Documents_SelectedDocumentChanged;
            Hub.ArtCurrentFrameIndexChanged += Hub_ArtCurrentFrameIndexChanged;
            Hub.ArtPreviewGenerated += Hub_ArtPreviewGenerated;
        }

        private void Hub_ArtPreviewGenerated(object sender, Hub.HubArtPreviewGeneratedEventArgs e)
        {
            UpdatePreviews();
        }

        /// <summary>
        /// Ignores index changes that belong to any art other than the one shown. Otherwise it
        /// marks the tile at the new index as selected.
        /// </summary>
        private void Hub_ArtCurrentFrameIndexChanged(object sender, Hub.HubArtCurrentFrameIndexChangedEventArgs e)
        {
            if (art != null)
            {
                if (e.Art == art)
                {
                    (flowPanel.Controls[art.CurrentFrameIndex] as FramePreview).IsSelected = true;
                }
            }
        }

        private void Documents_SelectedDocumentChanged(object sender, Elvito.Plateau.SelectedDocumentChangedEventArgs e)
        {
            SceneDocument document = (e.Document as SceneDocument);
            if (document == null)
            {
                this.SetNoFrames();
                this.art = null;
                return;
            }
            // The tiles must exist before the art is bound and the previews are copied, because
            // UpdatePreviews looks up each frame's tile by the frame's Index.
            this.SetPreviewFrameCount(document.Art.FrameCount);
            this.art = document.Art;

UpdatePreviews();

            (this.flowPanel.Controls[art.CurrentFrameIndex] as FramePreview).IsSelected = true;
        }

        /// <summary>
        /// Does nothing while no art is bound.
        /// </summary>
        public void UpdatePreviews()
        {
            if(art != null)
            {
                foreach(ArtFrame frame in art.Frames)
                {
                    FramePreview preview = flowPanel.Controls[frame.Index] as FramePreview;
                    preview.SetPreview(frame.SmallPreview);
                }
            }
        }

        public void SetNoFrames()
        {
            this.ClearFrames();
            Label label = new Label();
            label.AutoSize = true;
            label.Margin = new Padding(2, 5, 0, 0);
            label.Text = "No frames to display.";
            flowPanel.Controls.Add(label);
            this.isNoFrames = true;
        }

        /// <summary>
        /// Hides the panel and processes pending window messages. Then it removes the old tiles,
        /// adds count new ones and wires each to the selection handler. Finally it numbers the
        /// tiles and shows the panel again.
        /// </summary>
        public void SetPreviewFrameCount(int count)
        {
            this.flowPanel.Visible = false;
            Application.DoEvents();
            this.ClearFrames();
            for (int i = 0; i < count; i++)
            {
                FramePreview framePreview = new FramePreview();
                framePreview.Margin = new Padding(1, 1, 1, 1);
                framePreview.IsSelectedChanged += preview_IsSelectedChanged;
                this.flowPanel.Controls.Add(framePreview);
            }
            this.isNoFrames = false;
            this.ResetNames();
            this.flowPanel.Visible = true;
        }

        /// <summary>
        /// Acts only when a tile becomes selected. It deselects every other tile and writes the
        /// tile's position as the art's current frame, so at most one tile stays selected.
        /// </summary>
        private void preview_IsSelectedChanged(object sender, EventArgs e)
        {
            FramePreview thisPanel = (FramePreview)sender;
            if (thisPanel.IsSelected && !this.isNoFrames)
            {
                foreach(FramePreview panel in flowPanel.Controls)
                {
                    if (panel != thisPanel)
                    {
                        panel.IsSelected = false;
                    }
                }
                if (art != null)
                    art.CurrentFrameIndex = flowPanel.Controls.IndexOf(thisPanel);
            }
        }

        /// <summary>
        /// Clears nothing while the hub is shutting down. When the panel holds the label, the panel
        /// is cleared directly, because the loop below casts every control to FramePreview.
        /// Otherwise each tile is unhooked from the selection handler and removed, and it is
        /// disposed only after the panel no longer holds it.
        /// </summary>
        public void ClearFrames()
        {
            // make the editor remain responsive when shutting down.
            if (Hub.ShuttingDown)
                return;

            if (isNoFrames)
            {
                this.flowPanel.Controls.Clear();
                this.isNoFrames = false;
                return;
            }

            List<FramePreview> toDispose = new List<FramePreview>();
            foreach (FramePreview preview in this.flowPanel.Controls)
            {
                preview.IsSelectedChanged -= this.preview_IsSelectedChanged;
                toDispose.Add(preview);
            }
            this.flowPanel.Controls.Clear();
            foreach (FramePreview preview in toDispose)
            {
                preview.Dispose();
            }
            this.isNoFrames = false;
        }

        /// <summary>
        /// Numbers the tiles from 1 in panel order, using at least two digits. The first tile
        /// becomes "Frame 01" and the twelfth becomes "Frame 12".
        /// </summary>
        public void ResetNames()
        {
            int index = 0;
            foreach(FramePreview preview in this.flowPanel.Controls)
            {
                index++;
                preview.SetName("Frame " + index.ToString("D2"));
            }
        }

        private bool isNoFrames;
        private Art art;
    }
}
