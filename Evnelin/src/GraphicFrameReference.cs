using System.ComponentModel;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// Resolves a graphic name and frame index into the texture, source rectangle and frame needed
    /// for drawing.
    /// </summary>
    public class GraphicFrameReference
    {
        /// <summary>
        /// Graphic name, game
        /// </summary>
        private string memberGraphicName;
        private EvnelinGame memberGame;

        /// <summary>
        /// Texture, src, dest
        /// </summary>
        internal Microsoft.Xna.Framework.Graphics.Texture2D memberTexture;
        internal Rectangle memberArea;
        private GraphicFrame memberFrame = null;

        /// <summary>
        /// -1 means no frame is selected; HasFrame decides whether an index can be resolved.
        /// </summary>
        private int memberFrameIndex = -1;

        /// <summary>
        /// Leaves the game unset, so nothing resolves until Game is assigned.
        /// </summary>
        public GraphicFrameReference() { }
        public GraphicFrameReference(EvnelinGame game)
        {
            memberGame = game;
        }

        /// <summary>
        /// Resolves immediately; if the graphic or frame is not found yet, Texture and Frame stay
        /// null until a later Update succeeds.
        /// </summary>
        public GraphicFrameReference(EvnelinGame game, string graphicName, int frameIndex)
        {
            this.memberGame = game;
            this.memberGraphicName = graphicName;
            this.memberFrameIndex = frameIndex;
            this.Update();
        }

        /// <summary>
        /// Gets or sets the graphic name that this reference extracts texture, rectangle and frame from
        /// </summary>
        [DisplayName("Graphic Name")]
        [DefaultValue(null)]
        [Description("The name of the graphic")]
        [Category("Appearance")]
        [Browsable(true)]
        public string GraphicName
        {
            get { return this.memberGraphicName; }
            set
            {
                // Update runs after every assignment, so a property can be set in any order and
                // the reference fills in once all three values allow it. A new value drops the
                // frame already resolved, so Update looks it up again.
                this.memberGraphicName = value;
                this.memberFrame = null;
                this.Update();
            }
        }


        /// <summary>
        /// Gets or sets the index of the frame from the graphic
        /// </summary>
        [DefaultValue(-1)]
        [DisplayName("FrameIndex")]
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Gets or sets the index of the frame in the graphic")]
        public int FrameIndex
        {
            get { return this.memberFrameIndex; }
            set
            {
                this.memberFrameIndex = value;
                this.memberFrame = null;
                this.Update();
            }
        }

        /// <summary>
        /// Gets or sets the game that this object belongs to
        /// </summary>
        [Browsable(false)]
        public EvnelinGame Game
        {
            get { return this.memberGame; }
            set
            {
                this.memberGame = value;
                this.memberFrame = null;
                this.Update();
            }
        }

        /// <summary>
        /// Gets the texture referenced from the graphic name
        /// </summary>
        [Browsable(false)]
        public Microsoft.Xna.Framework.Graphics.Texture2D Texture
        {
            get { return this.memberTexture; }
        }

        /// <summary>
        /// Gets the area referenced by retrieved graphic name frame
        /// </summary>
        [Browsable(false)]
        public Rectangle Area
        {
            get { return this.memberArea; }
        }

        /// <summary>
        /// Gets the frame referenced by the graphic name and frame index.
        /// </summary>
        [Description("Gets the frame referenced by the graphic name and frame index.")]
        [DisplayName("Frame")]
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(null)]
        public GraphicFrame Frame
        {
            get { return this.memberFrame; }
        }

        /// <summary>
        /// Updates the texture and area fields using the game, graphic name and frame index
        /// </summary>
        public void Update()
        {
            // Once a frame has been resolved, later calls leave the texture, area and frame as
            // they are, until the name, index or game is set again.
            if (this.memberFrame == null)
            {
                // Without a game there is nowhere to look the graphic up, so the reference stays
                // unresolved.
                if (this.memberGame != null)
                {
                    Graphic graphic = this.memberGame.FindGraphic(this.memberGraphicName);

                    // Both checks must pass; a missing graphic or an out-of-range index leaves
                    // every cached field untouched.
                    if (graphic != null && graphic.HasFrame(this.memberFrameIndex))
                    {
                        this.memberFrame = graphic.memberFrames[this.memberFrameIndex];
                        // The area and texture come from the same graphic as the frame, so the
                        // three always match after a successful lookup.
                        this.memberArea = this.memberFrame.memberRectangle;
                        this.memberTexture = graphic.memberTexture;
                    }
                }
            }
        }
    }
}
