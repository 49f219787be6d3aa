/*
 * Maps one character of a graphic font to a frame of a named graphic, and caches that frame's
 * texture and source rectangle for drawing. Changing the name or frame index re-resolves the cache
 * through the parent chain, from the font up to the game's modules. When there is no parent, this
 * step is skipped. The XML and binary readers set the fields without resolving anything, so
 * Reference or ReferenceGraphic has to run before Texture is used.
 */
namespace Evnelin
{
    public class Glyph : IXmlTransform, IBinarySerializable
    {
        /// <summary>
        /// Holds the source rectangle of the chosen frame inside Texture. It is updated only when a
        /// lookup succeeds and is left as it was on failure.
        /// </summary>
        internal Microsoft.Xna.Framework.Rectangle area;

        #region Members

        private char memberCharacter;
        internal string memberGraphicName;
        internal int memberFrameIndex;
        internal Microsoft.Xna.Framework.Graphics.Texture2D memberTexture;
        internal GraphicFont memberParent;

        #endregion

        #region Constructors

        public Glyph()
        {
        }
        public Glyph(GraphicFont parent, char character, string graphicName, int frameIndex)
        {
	        this.memberParent = parent;
	        this.memberCharacter = character;
	        this.memberGraphicName = graphicName;
	        this.memberFrameIndex = frameIndex;
        }

        #endregion

        #region Public Members

        [System.ComponentModel.Description("The character this Glyph represents")]
        [System.ComponentModel.DisplayName("Character")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Browsable(true)]
        public char Character
        {
	        get { return this.memberCharacter; }
	        set { this.memberCharacter = value; }
        }
        [System.ComponentModel.DisplayName("GraphicName")]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Description("The name of the graphic which contains the image to render as the glyph.")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        public string GraphicName
        {
	        get { return this.memberGraphicName; }
	        set
	        {
		        this.memberGraphicName = value;
		        ReferenceGraphic();
	        }
        }
        [System.ComponentModel.Browsable(false)]
        public Graphic Graphic
        {
	        // Walks three parent links from the font, so it throws if the glyph or any ancestor
	        // has no parent.
	        get { return this.memberParent.memberParent.memberParent.Modules.FindGraphic(this.memberGraphicName); }
        }
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.DisplayName("FrameIndex")]
        [System.ComponentModel.Description("The frame index to render within the graphic.")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        public int FrameIndex
        {
	        get { return this.memberFrameIndex; }
	        set
	        {
		        this.memberFrameIndex = value;
		        ReferenceGraphic();
	        }
        }
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.DisplayName("Texture")]
        [System.ComponentModel.Description("Gets the texture referenced by the glyph. May not be populated until a GraphicName is specified.")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(false)]
        public Microsoft.Xna.Framework.Graphics.Texture2D Texture
        {
	        get { return this.memberTexture; }
        }
        [System.ComponentModel.Browsable(false)]
        public GraphicFont Parent
        {
	        get { return this.memberParent; }
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Assigns the texture and area only when the name is non-null, the graphic is found and
        /// the frame index lies in 0..Frames.Count−1. Otherwise Texture becomes null. For example,
        /// index 4 into a graphic with 4 frames clears the texture.
        /// </summary>
        internal void ReferenceGraphic(EvnelinGame game)
        {
	        if (this.memberGraphicName != null)
	        {
		        Graphic graphic = game.Modules.FindGraphic(this.memberGraphicName);
		        if (graphic != null)
		        {
			        if (this.memberFrameIndex > -1 && this.memberFrameIndex < graphic.Frames.Count)
			        {
				        this.memberTexture = graphic.Texture;
				        this.area = graphic.Frames[this.memberFrameIndex].Rectangle;
				        return;
			        }
		        }
	        }
	        this.memberTexture = null;
        }
        internal void ReferenceGraphic()
        {
	        // With no parent this does nothing, so the cached texture keeps its previous value.
	        if (this.Parent != null)
		        ReferenceGraphic(this.Parent.Parent.Parent.Modules.Game);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the parent and resolves through that font's chain, not through the game argument.
        /// </summary>
        public void Reference(EvnelinGame game, GraphicFont font)
        {
	        this.memberParent = font;
	        ReferenceGraphic();
        }
        public void Dereference()
        {
	        // Only the parent link is cleared; the cached texture and area remain.
	        this.memberParent = null;
        }

        #region IXmlTransform Members

        public void WriteXml(System.Xml.XmlElement element)
        {
	        System.Xml.XmlDocument document = element.OwnerDocument;

	        // Stores the character as text; ReadXml later keeps only its first char.
	        XmlTransformer.AddElement(element, "Character", this.memberCharacter.ToString());
	        XmlTransformer.AddElement(element, "GraphicName", this.memberGraphicName);
	        XmlTransformer.AddElement(element, "FrameIndex", this.memberFrameIndex);
        }
        public void ReadXml(System.Xml.XmlElement element)
        {
	        System.Xml.XmlDocument document = element.OwnerDocument;
	        // Skips non-element children and ignores element names it doesn't recognise, so those
	        // fields keep their current values.
	        for (System.Xml.XmlNode currentNode = element.FirstChild; currentNode != null; currentNode = currentNode.NextSibling)
	        {
		        if (currentNode.NodeType == System.Xml.XmlNodeType.Element)
		        {
			        System.Xml.XmlElement current = (System.Xml.XmlElement)currentNode;
			        switch (currentNode.Name)
			        {
			        case "Character":
				        string character = XmlTransformer.ReadElementString(current);
				        // An empty Character element leaves the previous character unchanged.
				        if (character.Length > 0)
					        this.memberCharacter = character[0];
				        break;
			        case "GraphicName":
				        this.memberGraphicName = XmlTransformer.ReadElementString(current);
				        break;
			        case "FrameIndex":
				        // Passes 0 as the second argument when reading the frame index.
				        this.memberFrameIndex = XmlTransformer.ReadElementInt32(current, 0);
				        break;
			        }
		        }
	        }
        }

        #endregion

        #region IBinarySerializable Members

        public void BinarySerialize(System.IO.BinaryWriter writer)
        {
	        writer.Write(this.Character);
	        writer.Write(this.FrameIndex);
	        // A null name is written as an empty string, so after a round trip GraphicName is ""
	        // rather than null. ReferenceGraphic then treats "" as a name to look up.
	        writer.Write(this.GraphicName ?? "");
        }
        public void BinaryDeserialize(System.IO.BinaryReader reader)
        {
	        // Reads the fields in the order BinarySerialize writes them: char, int, then string.
	        // The backing fields are assigned directly, so no graphic lookup happens here.
	        this.memberCharacter = reader.ReadChar();
	        this.memberFrameIndex = reader.ReadInt32();
	        this.memberGraphicName = reader.ReadString();
        }

        #endregion

        #endregion
    }
}
