/*
 * GraphicFont maps characters to glyphs and keeps character and line spacing plus two cached
 * metrics, the tallest glyph height and the average glyph width, that MeasureString uses to size
 * text. Reference binds the font to its module and each glyph, then recomputes both metrics; until
 * they are computed they stay zero. The resource methods scan the glyphs for a given graphic and
 * clear, narrow or remap the frame index each glyph uses. XML and binary serialization write
 * spacing first and glyphs second, and read them back in that order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.IO;
using System.Drawing.Design;
using Microsoft.Xna.Framework.Content;

namespace Evnelin
{
    public class GraphicFont : Entity
    {
        /// <summary>
        /// Set by the module constructor or Reference and cleared by Dereference; while null, Name
        /// assigns the field directly and QualifiedName returns null.
        /// </summary>
        internal Module memberParent;
        /// <summary>
        /// Keyed by Glyph.Character, so a font holds at most one glyph per character.
        /// </summary>
        internal Dictionary<char, Glyph> memberGlyphs = new Dictionary<char, Glyph>();

        /// <summary>
        /// Spacing values are added once per gap and multiplied by the scale in MeasureString;
        /// ReadXml falls back to 1 when a value can't be read.
        /// </summary>
        internal int memberCharacterSpacing = 1;
        internal int memberLineSpacing = 1;

        /// <summary>
        /// Both cached metrics change only in ComputeEmptyCharacterSpacing and
        /// ComputeMaxGlyphHeight, so editing Glyphs directly leaves them stale until one of those
        /// runs.
        /// </summary>
        internal int memberEmptyCharacterSpacing = 0;
        internal int memberMaxGlyphHeight = 0;

        #region Initial Options

        public GraphicFont() { }
        public GraphicFont(Module module)
            : this()
        {
            this.memberParent = module;
        }

        #endregion

        #region Public Properties

        #region Base Class - Entity Override

        /// <summary>
        /// Gets or sets the name of the font, and will change the key name in the collection entity collection if it has a parent module
        /// </summary>
        [Category("Information")]
        [Description("The name of the Font. The font can be accessed with module.Fonts[\"name\"].")]
        [DisplayName("Name")]
        public override string Name
        {
            get { return this.memberName; }
            set
            {
                // Setting the same name again skips validation, the rename and the change
                // notification.
                if (this.memberName != value)
                {
                    // Validation runs before the module collection or memberName is touched.
                    Entity.ValidateName(value, false);
                    string oldName = this.memberName;
                    // With a parent, this branch leaves memberName to the module's Fonts.Rename
                    // call and doesn't assign it here.
                    if (this.memberParent != null)
                        this.memberParent.Fonts.Rename(this.memberName, value);
                    else
                        this.memberName = value;
                    // oldName was captured before the change, so the notification receives the
                    // previous name.
                    base.OnNameChanged(oldName);
                }
            }
        }

        #endregion

        #region Graphic Font properties

        /// <summary>
        /// Gets a collection of all the glyphs in the font
        /// </summary>
        [DisplayName("Layers")]
        [Description("A collection of list of all glyphs in the font.")]
        [Category("Behavior")]
        [Browsable(false)]
        public Dictionary<char, Glyph> Glyphs
        {
            get { return this.memberGlyphs; }
        }

        /// <summary>
        /// Gets the module this font belongs to
        /// </summary>
        [Browsable(false)]
        public Module Parent
        {
            get { return this.memberParent; }
        }

        /// <summary>
        /// Gets or sets the spacing between characters in the written text
        /// </summary>
        [Browsable(true)]
        [DisplayName("Character Spacing")]
        [Description("The spacing between characters in rendered text")]
        [Category("Appearance")]
        [DefaultValue(1)]
        public int CharacterSpacing
        {
            get { return this.memberCharacterSpacing; }
            set { this.memberCharacterSpacing = value; }
        }

        /// <summary>
        /// Gets or sets the spacing between lines in the written text
        /// </summary>
        [Browsable(true)]
        [DefaultValue(1)]
        [Description("The spacing between lines in rendered text")]
        [Category("Appearance")]
        [DisplayName("Line Spacing")]
        public int LineSpacing
        {
            get { return this.memberLineSpacing; }
            set { this.memberLineSpacing = value; }
        }

        /// <summary>
        /// Gets the computed size of the space used for empty characters. This is average width of characters in the font.
        /// </summary>
        [DisplayName("EmptyCharacterSpacing")]
        [DefaultValue(null)]
        [Description("The computed size of the space used for empty characters. This is average width of characters in the font.")]
        [Category("Appearance")]
        [Browsable(false)]
        public int EmptyCharacterSpacing
        {
            get { return this.memberEmptyCharacterSpacing; }
        }

        /// <summary>
        /// Gets the computed tallest glyph size
        /// </summary>
        [DisplayName("MaxGlyphHeight")]
        [Browsable(false)]
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The computed tallest glyph size within the font.")]
        public int MaxGlyphHeight
        {
            get { return this.memberMaxGlyphHeight; }
        }

        /// <summary>
        /// Gets the qualified name of the entity including the module
        /// </summary>
        [Browsable(false)]
        public string QualifiedName
        {
            get
            {
                if (this.memberParent == null)
                    return null;
                // Module builds it as "@" + module name + "\" + font name, e.g. "@Main\Title".
                return this.memberParent.GetEntityQualifiedName(this);
            }
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a Size required for rendering the text
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public Size MeasureString(string text)
        {
            // Measures at unit scale; a null text throws when ToCharArray is called on it.
            return this.MeasureString(text.ToCharArray(), new Microsoft.Xna.Framework.Vector2(1,1));
        }

        /// <summary>
        /// Gets a Size required for rendering the text
        /// </summary>
        /// <returns></returns>
        public Size MeasureString(char[] chars, Microsoft.Xna.Framework.Vector2 scale)
        {
            int length = chars.Length;
            Size size = new Size();
            // Height starts with one line of the tallest glyph, so empty text still measures that
            // height with width 0.
            size.Height += (int)(this.memberMaxGlyphHeight * scale.Y);

            int currentLineWidth = 0;
            int renderedCharacters = 0;

            for (int i = 0; i < length; ++i)
            {
                char c = chars[i];
                // Carriage returns are skipped so a "\r\n" pair counts as a single line break.
                if (c == '\r')
                    continue;
                else if (c == '\n')
                {
                    currentLineWidth = 0;
                    renderedCharacters = 0;
                    // Each newline adds the tallest glyph plus the line spacing, both scaled and
                    // truncated together; with height 10, spacing 1 and scale 1, "a\nb" gives 10 +
                    // 11 = 21.
                    size.Height += (int)(this.memberMaxGlyphHeight * scale.Y + (this.memberLineSpacing * scale.Y));
                }
                else
                {
                    // Characters with no glyph, such as a space the font lacks, take the average
                    // width from EmptyCharacterSpacing.
                    if (this.memberGlyphs.ContainsKey(c))
                    {
                        Glyph glyph = this.memberGlyphs[c];
                        // Each width is scaled and truncated on its own, so a width of 5 at scale
                        // 1.5 adds 7.
                        currentLineWidth += (int)(glyph.area.Width * scale.X);
                    }
                    else
                        currentLineWidth += (int)(this.EmptyCharacterSpacing * scale.X);
                    // Spacing is added before every character except the first on a line; widths 5
                    // and 7 with spacing 1 measure "ab" as 5 + 7 + 1 = 13.
                    if (renderedCharacters > 0)
                        currentLineWidth += (int)(this.memberCharacterSpacing * scale.X);
                    // Width keeps the widest line seen so far, not the last one.
                    size.Width = Math.Max(size.Width, currentLineWidth);
                    renderedCharacters++;
                }
            }
            return size;
        }

        /// <summary>
        /// Recomputes the global max glyph height
        /// </summary>
        public void ComputeMaxGlyphHeight()
        {
            // Reset first so a font with no glyphs ends at 0 instead of keeping an old maximum.
            this.memberMaxGlyphHeight = 0;
            foreach (KeyValuePair<char, Glyph> pair in this.memberGlyphs)
                this.memberMaxGlyphHeight = Math.Max(this.memberMaxGlyphHeight, pair.Value.area.Height);
        }

        /// <summary>
        /// Recomputes the average character width (used for missing glyphs)
        /// </summary>
        public void ComputeEmptyCharacterSpacing()
        {
            // An empty font keeps its previous value, which also avoids dividing by zero.
            if (this.memberGlyphs.Count > 0)
            {
                int sum = 0;
                foreach (KeyValuePair<char, Glyph> pair in this.memberGlyphs)
                    sum += pair.Value.area.Width;
                // Integer division truncates: widths 5 and 6 give 11 / 2 = 5.
                this.memberEmptyCharacterSpacing = sum / this.memberGlyphs.Count;
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Recursively references all entities together and to the game
        /// </summary>
        public void Reference(EvnelinGame game, Module module)
        {
            this.memberParent = module;
            foreach (KeyValuePair<char, Glyph> glyph in this.memberGlyphs)
                glyph.Value.Reference(game, this);
            // The metrics are recomputed after every glyph has been referenced, so they are read
            // from the glyph areas as they stand after that step.
            this.ComputeEmptyCharacterSpacing();
            this.ComputeMaxGlyphHeight();
        }

        /// <summary>
        /// Dereferences the font from the module and all child entities
        /// </summary>
        public void Dereference()
        {
            // After this QualifiedName returns null and a rename no longer goes through the
            // module.
            this.memberParent = null;
            foreach (KeyValuePair<char, Glyph> glyph in this.memberGlyphs)
                glyph.Value.Dereference();
        }

        /// <summary>
        /// A negative index matches any frame of the graphic; otherwise a glyph must use exactly
        /// that frame. Entities other than a Graphic never match.
        /// </summary>
        public override bool IsUsingResource(Entity entity, int index)
        {
            // Check glyphs
            if (entity is Graphic)
            {
                foreach (KeyValuePair<char, Glyph> mGlyph in this.memberGlyphs)
                {
                    if (mGlyph.Value.Graphic == entity)
                    {
                        if (index < 0 || mGlyph.Value.memberFrameIndex == index)
                            return true;
                    }
                }
            }
            return false;
        }

        public override void DropResource(Entity entity)
        {
            // The -1 check asks whether any glyph uses the graphic at all before scanning again.
            if (this.IsUsingResource(entity, -1))
            {
                foreach (KeyValuePair<char, Glyph> mGlyph in this.memberGlyphs)
                {
                    if (mGlyph.Value.Graphic == entity)
                    {
                        // Every glyph on the dropped graphic loses both its graphic name and its
                        // frame index.
                        mGlyph.Value.GraphicName = "";
                        mGlyph.Value.memberFrameIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// If this font was referencing a graphic and frame index, this method updates it
        /// </summary>
        public override void DropResource(Entity entity, int index)
        {
            // Only a specific frame is handled here; dropping the whole graphic goes through the
            // single-argument overload.
            if (index < 0)
                return;

            if (this.IsUsingResource(entity, index))
            {
                foreach (KeyValuePair<char, Glyph> mGlyph in this.memberGlyphs)
                {
                    if (mGlyph.Value.Graphic == entity)
                        if (mGlyph.Value.memberFrameIndex == index)
                            mGlyph.Value.memberFrameIndex = -1;
                }
            }
        }

        /// <summary>
        /// Remaps the graphic frames that the entity is using
        /// </summary>
        public override void RemapGraphicFrames(Graphic graphic, Dictionary<int, int> remaps)
        {
            // Nothing happens for a graphic the font doesn't use or for a null or empty map.
            if (this.IsUsingResource(graphic, -1) && remaps != null && remaps.Count > 0)
            {
                foreach (KeyValuePair<char, Glyph> mGlyph in this.memberGlyphs)
                {
                    if (mGlyph.Value.Graphic == graphic)
                        if (mGlyph.Value.memberFrameIndex > -1 &&  remaps.ContainsKey(mGlyph.Value.memberFrameIndex))
                            mGlyph.Value.memberFrameIndex = remaps[mGlyph.Value.memberFrameIndex];
                }
            }
        }

        /// <summary>
        /// Updates all instancies of the current resource with the new
        /// </summary>
        /// <param name="current">Current name of the resource</param>
        /// <param name="newResource"></param>
        public override void UpdateResource(string current, Entity newResource)
        {
            // The base class update runs before the glyph names are rewritten.
            base.UpdateResource(current, newResource);
            // A renamed graphic: glyphs whose stored name equals the old name take the graphic's
            // new qualified name.
            if (newResource is Graphic)
            {
                foreach (KeyValuePair<char, Glyph> glyph in this.memberGlyphs)
                {
                    if (glyph.Value.memberGraphicName == current)
                        glyph.Value.memberGraphicName = (newResource as Graphic).QualifiedName;
                }
            }

            else if (newResource is Module && current.StartsWith("@"))
            {
                // A renamed module: only names under the old "@Module\" prefix change, e.g.
                // "@Old\Sheet" with new module "New" becomes "@New\Sheet" through RemapModule.
                foreach (KeyValuePair<char, Glyph> glyph in this.memberGlyphs)
                {
                    if (glyph.Value.memberGraphicName.StartsWith(current + "\\"))
                        glyph.Value.memberGraphicName = Utility.RemapModule(newResource.Name, glyph.Value.memberGraphicName);
                }
            }
        }

        public override void WriteXml(XmlElement element)
        {
            base.WriteXml(element);
            XmlDocument doc = element.OwnerDocument;

            // Only spacing and glyphs are written; the cached metrics are rebuilt by Reference
            // after loading.
            XmlTransformer.AddElement(element, "CharacterSpacing", this.memberCharacterSpacing);
            XmlTransformer.AddElement(element, "LineSpacing", this.memberLineSpacing);

            XmlElement glyphs = XmlTransformer.AddElement(element, "Glyphs");

            foreach (KeyValuePair<char, Glyph> pair in this.memberGlyphs)
                XmlTransformer.AddElement(glyphs, "Glyph", pair.Value);
        }

        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            XmlDocument doc = element.OwnerDocument;

            // Unknown elements are ignored, and elements absent from the file leave the current
            // values unchanged.
            for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    XmlElement childElement = (XmlElement)child;

                    switch (child.Name)
                    {
                        case "CharacterSpacing":
                            this.memberCharacterSpacing = XmlTransformer.ReadElementInt32(childElement, 1);
                            break;
                        case "LineSpacing":
                            this.memberLineSpacing = XmlTransformer.ReadElementInt32(childElement, 1);
                            break;

                        case "Glyphs":
                            // Existing glyphs are dropped so the file's set replaces them; two
                            // glyphs with the same Character make Dictionary.Add throw.
                            this.memberGlyphs.Clear();
                            foreach (XmlElement glyphElement in childElement.SelectNodes("Glyph"))
                            {
                                Glyph glyph = new Glyph();
                                glyph.ReadXml(glyphElement);
                                // Glyphs read here get no parent and the metrics aren't recomputed
                                // until Reference runs.
                                this.memberGlyphs.Add(glyph.Character, glyph);
                            }
                            break;
                    }
                }
            }
        }

        #endregion

        #region BinarySerialize/BinaryDeserialize

        /// <summary>
        /// The field order here, base data, character spacing, line spacing, glyph count and
        /// glyphs, must match BinaryDeserialize exactly.
        /// </summary>
        public override void BinarySerialize(BinaryWriter writer)
        {
            base.BinarySerialize(writer);
            writer.Write(this.CharacterSpacing);
            writer.Write(this.LineSpacing);

            writer.Write(this.Glyphs.Count);
            foreach (KeyValuePair<char, Glyph> pair in this.Glyphs)
                pair.Value.BinarySerialize(writer);
        }

        public override void BinaryDeserialize(BinaryReader reader)
        {
            base.BinaryDeserialize(reader);
            this.memberCharacterSpacing = reader.ReadInt32();
            this.memberLineSpacing = reader.ReadInt32();

            // The count tells how many glyph records follow, since glyphs carry no end marker in
            // the stream.
            int glyphCount = reader.ReadInt32();
            for (int i = 0; i < glyphCount; ++i)
            {
                Glyph glyph = new Glyph();
                glyph.BinaryDeserialize(reader);
                // Unlike ReadXml, each glyph gets its parent as soon as it is read.
                glyph.memberParent = this;
                // The dictionary isn't cleared first, so glyphs add to any already present and a
                // repeated character makes Add throw.
                this.Glyphs.Add(glyph.Character, glyph);
            }
        }
        #endregion
    }
}
