using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin.Effects
{
    /// <summary>
    /// A shader effect applied to a layer or scene. Implementations are registered in
    /// Engine.LayerEffectTypes and need a public parameterless constructor.
    /// </summary>
    public abstract class LayerEffect : IXmlTransform, IBinarySerializable
    {
        internal bool memberEnabled = true;

        public bool Enabled
        {
            get { return this.memberEnabled; }
            set { this.memberEnabled = value; }
        }

        public abstract LayerEffect Copy();

        /// <summary>
        /// The shader the sprites are drawn through.
        /// </summary>
        public abstract Effect GetEffect(EvnelinGame game);

        /// <summary>
        /// Sets the shader's parameters for this pass; camera is null for scene effects.
        /// </summary>
        public abstract void Update(UpdateState state, Camera camera, Size renderResolution);

        /// <summary>
        /// Updates references to a renamed or replaced resource.
        /// </summary>
        public virtual void UpdateResource(EvnelinGame game, string current, Entity newResource)
        {
        }

        public virtual void WriteXml(XmlElement element)
        {
            XmlTransformer.AddElement(element, "Enabled", this.memberEnabled);
        }

        public virtual void ReadXml(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
                if (node.Name == "Enabled")
                    this.memberEnabled = ((XmlElement)node).ReadElementBoolean(true);
        }

        public virtual void BinarySerialize(BinaryWriter writer)
        {
            writer.Write(this.memberEnabled);
        }

        public virtual void BinaryDeserialize(BinaryReader reader)
        {
            this.memberEnabled = reader.ReadBoolean();
        }
    }
}
