/*
 * Previews the art of the selected scene document as an animation in a dock panel. It follows two
 * static hub events: a change of selected document swaps the art and reloads the player, and a
 * regenerated preview of that art refreshes the frame images. The tool strip drives the player
 * directly, and the play button's text follows the player's Starting and Stopping events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elvito.Plateau;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// Dock panel that plays the frames of the selected document's art as an animation.
    /// </summary>
    public class PreviewDockWindow : DockWindowControl
    {
        private AnimationPlayerControl player;
        private ToolStrip toolStrip;
        private ToolStripButton play;
        private ToolStripComboBox fps;
        private ToolStripComboBox zoom;
        private Art art;

        public PreviewDockWindow()
        {
            this.player = new AnimationPlayerControl();
            this.player.Dock = DockStyle.Fill;
            // The button text is set from these events rather than in the click handler, so it
            // also follows starts and stops made elsewhere.
            this.player.Starting += (s, e) => this.play.Text = "Stop";
            this.player.Stopping += (s, e) => this.play.Text = "Play";

            this.play = new ToolStripButton("Play", null, (s, e) => { if (this.player.IsPlaying) this.player.Stop(); else this.player.Start(); });
            this.fps = new ToolStripComboBox();
            this.fps.DropDownStyle = ComboBoxStyle.DropDownList;
            // Items are boxed ints, so the handlers below can unbox SelectedItem with (int).
            this.fps.Items.AddRange(new object[] { 1, 2, 5, 10, 15, 24, 30, 60 });
            this.fps.SelectedItem = this.player.FPS;
            this.fps.SelectedIndexChanged += (s, e) => this.player.FPS = (int)this.fps.SelectedItem;
            this.zoom = new ToolStripComboBox();
            this.zoom.DropDownStyle = ComboBoxStyle.DropDownList;
            this.zoom.Items.AddRange(new object[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            // Index 0 is a zoom of 1.
            this.zoom.SelectedIndex = 0;
            this.zoom.SelectedIndexChanged += (s, e) => this.player.Zoom = (int)this.zoom.SelectedItem;

            this.toolStrip = new ToolStrip();
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.play,
                new ToolStripButton("<", null, (s, e) => this.player.RegressFrame()),
                new ToolStripButton(">", null, (s, e) => this.player.AdavanceFrame()),
                new ToolStripLabel("FPS"), this.fps,
                new ToolStripLabel("Zoom"), this.zoom });

            this.Controls.Add(this.player);
            // The tool strip, added after the fill-docked player, is docked first, at the top by
            // default, so the player fills the area below it.
            this.Controls.Add(this.toolStrip);
            this.Name = "PreviewDockWindow";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handlers are subscribed on load, so no preview is shown before the window loads.
            Hub.Configuration.Documents.SelectedDocumentChanged += Documents_SelectedDocumentChanged;
            Hub.ArtPreviewGenerated += Hub_ArtPreviewGenerated;
        }

        private void Documents_SelectedDocumentChanged(object sender, SelectedDocumentChangedEventArgs e)
        {
            // Any document that is not a SceneDocument, or no document at all, clears the player.
            SceneDocument document = e.Document as SceneDocument;
            this.art = document == null ? null : document.Art;
            if (this.art == null)
                this.player.ClearImagesReset();
            else
                this.player.SetFrameImages(GetFrameImages(), true);
        }

        /// <summary>
        /// Previews are replaced when they are generated, so the list is built anew each time.
        /// </summary>
        private void Hub_ArtPreviewGenerated(object sender, Hub.HubArtPreviewGeneratedEventArgs e)
        {
            // Only previews of frames of the art on show are reloaded; previews of other art are
            // ignored.
            if (this.art != null && e.ArtFrame.Art == this.art)
                this.player.SetFrameImages(GetFrameImages(), false);
        }

        private List<Image> GetFrameImages()
        {
            return this.art.Frames.ConvertAll(frame => frame.LargePreview);
        }
    }
}
