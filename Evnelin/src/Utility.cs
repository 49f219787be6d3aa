using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// Expands in the property grid so Start and End can be edited as separate colors.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ColorSpread : IBinarySerializable
    {
        /// <summary>
        /// The fields are passed by ref to the random color helper, so they stay fields rather than
        /// auto-properties.
        /// </summary>
        internal Color memberStart;
        internal Color memberEnd;

        #region Class Methods

        /// <summary>
        /// Default constuctor
        /// </summary>
        public ColorSpread() { }

        /// <summary>
        /// Creates a spread range
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public ColorSpread(Color start, Color end)
        {
            memberStart = start;
            memberEnd = end;
        }

        #endregion

        #region Initial Properties

        /// <summary>
        /// Gets or sets the lower spread value
        /// </summary>
        [DefaultValue(typeof(Color), "0,0,0,0")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [DisplayName("Begin")]
        [Description("The lowerbound value in the spread")]
        [Category("Information")]
        public Color Start
        {
            get { return memberStart; }
            set { memberStart = value; }
        }

        /// <summary>
        /// Gets or sets the upper spread value
        /// </summary>
        [Browsable(true)]
        [DefaultValue(typeof(Color), "0,0,0,0")]
        [Description("The upperbound value in the spread")]
        [Category("Information")]
        [DisplayName("End")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public Color End
        {
            get { return memberEnd; }
            set { memberEnd = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Color is a value type, so the copy shares no state with this spread.
        /// </summary>
        public ColorSpread Copy()
        {
            return new ColorSpread(memberStart, memberEnd);
        }

        /// <summary>
        /// Gets a random color from the spread range
        /// </summary>
        public Color Random()
        {
            // Draws between Start and End using the current field values; a spread whose two
            // colors are equal always gives that color.
            return Mathematics.RandomColor(ref memberStart, ref memberEnd);
        }

        #endregion

        #region Serialize/Deserialize

        /// <summary>
        /// Writes exactly eight bytes in the order A, R, G, B for Start and then End;
        /// BinaryDeserialize reads the same order, so the two methods must change together.
        /// </summary>
        public void BinarySerialize(BinaryWriter writer)
        {
            writer.Write(this.memberStart.A);
            writer.Write(this.memberStart.R);
            writer.Write(this.memberStart.G);
            writer.Write(this.memberStart.B);
            writer.Write(this.memberEnd.A);
            writer.Write(this.memberEnd.R);
            writer.Write(this.memberEnd.G);
            writer.Write(this.memberEnd.B);
        }

        /// <summary>
        /// Expects the eight-byte layout written by BinarySerialize; a short stream makes ReadByte
        /// throw partway through, leaving Start partly overwritten.
        /// </summary>
        public void BinaryDeserialize(BinaryReader reader)
        {
            this.memberStart.A = reader.ReadByte();
            this.memberStart.R = reader.ReadByte();
            this.memberStart.G = reader.ReadByte();
            this.memberStart.B = reader.ReadByte();
            this.memberEnd.A = reader.ReadByte();
            this.memberEnd.R = reader.ReadByte();
            this.memberEnd.G = reader.ReadByte();
            this.memberEnd.B = reader.ReadByte();
        }

        #endregion

        /// <summary>
        /// Gets a fixed display text for the spread
        /// </summary>
        public override string ToString()
        {
            // A fixed label keeps the collapsed property grid row short no matter which colors are
            // set.
            return "Color Spread";
        }
    }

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
                    Graphic g = this.memberGame.FindGraphic(this.memberGraphicName);

                    // Both checks must pass; a missing graphic or an out-of-range index leaves
                    // every cached field untouched.
                    if (g != null && g.HasFrame(this.memberFrameIndex))
                    {
                        this.memberFrame = g.memberFrames[this.memberFrameIndex];
                        // The area and texture come from the same graphic as the frame, so the
                        // three always match after a successful lookup.
                        this.memberArea = this.memberFrame.memberRectangle;
                        this.memberTexture = g.memberTexture;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Provides a ContentManager class for easy loading of XNA content files directly from within the editor
    /// </summary>
    public class NoneTrackingContentManager : Microsoft.Xna.Framework.Content.ContentManager
    {
        /// <summary>
        /// Lets the editor load XNA content files directly.
        /// </summary>
        public NoneTrackingContentManager(IServiceProvider serviceProvider) : base(serviceProvider) { }
        /// <summary>
        /// RootDirectory is set after the base constructor, so relative asset names resolve against
        /// the given root.
        /// </summary>
        public NoneTrackingContentManager(IServiceProvider serviceProvider, string root) : base(serviceProvider) { RootDirectory = root; }

        public override T Load<T>(string assetName)
        {
            // This bypasses the base Load cache, so each call reads the asset again and returns a
            // new instance. The null callback means disposable objects are not recorded, so Unload
            // will not dispose them, and the caller owns what it loads.
            return this.ReadAsset<T>(assetName, null);
        }
    }
}
