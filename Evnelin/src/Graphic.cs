using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// A module image: one texture cut into frames (source rectangles) that sprites and glyphs
    /// refer to by the graphic's qualified name and a frame index.
    /// </summary>
    public class Graphic : Entity
    {
        internal Module memberParent;
        internal Texture2D memberTexture;
        internal List<GraphicFrame> memberFrames = new List<GraphicFrame>();

        public Graphic()
        {
        }

        public Graphic(Module module)
        {
            this.memberParent = module;
        }

        /// <summary>
        /// "@Module\Name", or null while the graphic has no module.
        /// </summary>
        public string QualifiedName
        {
            get { return this.memberParent != null ? this.memberParent.GetEntityQualifiedName(this) : null; }
        }

        public Texture2D Texture
        {
            get { return this.memberTexture; }
            set { this.memberTexture = value; }
        }

        public List<GraphicFrame> Frames
        {
            get { return this.memberFrames; }
        }

        public bool HasFrame(int index)
        {
            return index >= 0 && index < this.memberFrames.Count;
        }

        /// <summary>
        /// The entity data, the frame count, then each frame's rectangle. The texture is stored
        /// apart from the graphic.
        /// </summary>
        public override void BinarySerialize(BinaryWriter writer)
        {
            base.BinarySerialize(writer);
            writer.Write(this.memberFrames.Count);
            foreach (GraphicFrame frame in this.memberFrames)
                writer.Write(frame.memberRectangle);
        }

        public override void BinaryDeserialize(BinaryReader reader)
        {
            base.BinaryDeserialize(reader);
            this.memberFrames.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
                this.memberFrames.Add(new GraphicFrame(reader.ReadRectangle()));
        }

        public override void WriteXml(XmlElement element)
        {
            base.WriteXml(element);
            XmlElement frames = XmlTransformer.AddElement(element, "Frames");
            foreach (GraphicFrame frame in this.memberFrames)
                XmlTransformer.AddElement(frames, "Frame", frame.memberRectangle);
        }

        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name == "Frames")
                {
                    this.memberFrames.Clear();
                    foreach (XmlElement frame in node.SelectNodes("Frame"))
                        this.memberFrames.Add(new GraphicFrame(frame.ReadElementRectangle()));
                }
            }
        }
    }

    /// <summary>
    /// One frame of a graphic: its source rectangle in the texture.
    /// </summary>
    public class GraphicFrame
    {
        internal Rectangle memberRectangle;

        public GraphicFrame(Rectangle rectangle)
        {
            this.memberRectangle = rectangle;
        }

        public Rectangle Rectangle
        {
            get { return this.memberRectangle; }
        }
    }
}
