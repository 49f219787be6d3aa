/*
 * Turns either a preset or a custom set of blend factors into a BlendState, builds it on first
 * use, caches it, and saves the choice to XML or binary. The custom flag decides which fields
 * matter. When it is set, the preset is ignored; otherwise the source, destination, function and
 * alpha flag are ignored. Both readers clear the cached state, so the next read of BlendState
 * rebuilds it from the loaded fields.
 */
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// Blending options for drawing actors or compositing layers and scenes: either a preset or
    /// custom source and destination factors with a function. Alpha is premultiplied alpha.
    /// </summary>
    public class Blender : IXmlTransform, IBinarySerializable
    {
        private BlenderPreset memberPreset;
        /// <summary>
        /// Set to true only by the four-argument constructor, by ReadXml meeting a Source element,
        /// or by a true flag in the binary stream.
        /// </summary>
        private bool memberCustom;
        private Blend memberSource;
        private Blend memberDestination;
        private BlendFunction memberFunction;
        private bool memberAlsoAlpha;
        /// <summary>
        /// Holds the result of CreateBlendState. It is null until first use and again after each
        /// deserialize.
        /// </summary>
        private BlendState memberBlendState;

        /// <summary>
        /// Chains to the Alpha preset, which CreateBlendState maps to BlendState.AlphaBlend through
        /// its default case.
        /// </summary>
        public Blender()
            : this(BlenderPreset.Alpha)
        {
        }

        public Blender(BlenderPreset preset)
        {
            this.memberPreset = preset;
        }

        /// <summary>
        /// Custom blending of the colour; when alsoAlpha is set, alpha is blended the same way.
        /// </summary>
        public Blender(Blend source, Blend destination, BlendFunction function, bool alsoAlpha)
        {
            this.memberCustom = true;
            this.memberSource = source;
            this.memberDestination = destination;
            this.memberFunction = function;
            this.memberAlsoAlpha = alsoAlpha;
        }

        public BlendState BlendState
        {
            get
            {
                if (this.memberBlendState == null)
                    this.memberBlendState = CreateBlendState();
                return this.memberBlendState;
            }
        }

        public void Apply(GraphicsDevice device)
        {
            device.BlendState = this.BlendState;
        }

        BlendState CreateBlendState()
        {
            if (this.memberCustom)
            {
                BlendState state = new BlendState();
                state.ColorSourceBlend = this.memberSource;
                state.ColorDestinationBlend = this.memberDestination;
                state.ColorBlendFunction = this.memberFunction;
                // Without alsoAlpha, the alpha settings keep the defaults of a new BlendState, so
                // only the colour follows the custom factors.
                if (this.memberAlsoAlpha)
                {
                    state.AlphaSourceBlend = this.memberSource;
                    state.AlphaDestinationBlend = this.memberDestination;
                    state.AlphaBlendFunction = this.memberFunction;
                }
                return state;
            }

            // Additive, Block and the default case return the shared built-in states. Maximum
            // builds a new state with One for both factors and Max as the function, so each
            // channel, alpha included, keeps the larger of source and destination.
            switch (this.memberPreset)
            {
                case BlenderPreset.Additive:
                    return BlendState.Additive;
                case BlenderPreset.Block:
                    return BlendState.Opaque;
                case BlenderPreset.Maximum:
                    BlendState maximum = new BlendState();
                    maximum.ColorSourceBlend = maximum.AlphaSourceBlend = Blend.One;
                    maximum.ColorDestinationBlend = maximum.AlphaDestinationBlend = Blend.One;
                    maximum.ColorBlendFunction = maximum.AlphaBlendFunction = BlendFunction.Max;
                    return maximum;
                // Alpha falls here, as does any preset value without a case of its own.
                default:
                    return BlendState.AlphaBlend;
            }
        }

        #region Serialization

        public void WriteXml(XmlElement element)
        {
            // Writes either the four custom elements or the Preset element, matching the way
            // ReadXml decides the mode from whether a Source element is present.
            if (this.memberCustom)
            {
                XmlTransformer.AddElement(element, "Source", this.memberSource);
                XmlTransformer.AddElement(element, "Destination", this.memberDestination);
                XmlTransformer.AddElement(element, "Function", this.memberFunction);
                XmlTransformer.AddElement(element, "AlsoAlpha", this.memberAlsoAlpha);
            }
            else
                XmlTransformer.AddElement(element, "Preset", this.memberPreset);
        }

        public void ReadXml(XmlElement element)
        {
            // Resetting the flag means XML without a Source element is read as a preset. The
            // preset field keeps its earlier value when no Preset element is present.
            this.memberBlendState = null;
            this.memberCustom = false;
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child == null)
                    continue;

                switch (child.Name)
                {
                    case "Preset":
                        this.memberPreset = child.ReadElementEnum<BlenderPreset>();
                        break;
                    case "Source":
                        // Only Source switches to custom mode. Destination, Function and AlsoAlpha
                        // on their own are stored but ignored by CreateBlendState.
                        this.memberCustom = true;
                        this.memberSource = child.ReadElementEnum<Blend>();
                        break;
                    case "Destination":
                        this.memberDestination = child.ReadElementEnum<Blend>();
                        break;
                    case "Function":
                        this.memberFunction = child.ReadElementEnum<BlendFunction>();
                        break;
                    case "AlsoAlpha":
                        this.memberAlsoAlpha = child.ReadElementBoolean(false);
                        break;
                }
            }
        }

        /// <summary>
        /// A custom flag, then either the three factors and the alpha flag, or the preset.
        /// </summary>
        public void BinarySerialize(BinaryWriter writer)
        {
            writer.Write(this.memberCustom);
            if (this.memberCustom)
            {
                writer.Write(this.memberSource);
                writer.Write(this.memberDestination);
                writer.Write(this.memberFunction);
                writer.Write(this.memberAlsoAlpha);
            }
            else
                writer.Write(this.memberPreset);
        }

        public void BinaryDeserialize(BinaryReader reader)
        {
            this.memberBlendState = null;
            // Unlike ReadXml, the stream states the mode directly. The fields of the other mode
            // keep their earlier values.
            this.memberCustom = reader.ReadBoolean();
            if (this.memberCustom)
            {
                this.memberSource = reader.ReadEnum<Blend>();
                this.memberDestination = reader.ReadEnum<Blend>();
                this.memberFunction = reader.ReadEnum<BlendFunction>();
                this.memberAlsoAlpha = reader.ReadBoolean();
            }
            else
                this.memberPreset = reader.ReadEnum<BlenderPreset>();
        }

        #endregion
    }
}
