/*
 * Reads values from a BinaryReader in the order and widths their writers used. A colour is four
 * bytes, and vectors, rectangles, sizes and crops are 32-bit floats or integers. Enums are an
 * Int32. Nullable strings, attribute sets, worlds and blenders each start with a Boolean. Worlds
 * and blenders hand the same reader to their own BinaryDeserialize, so one field read with the
 * wrong width shifts every read after it.
 */
using System;
using System.IO;
using Evnelin.Controllers;
using Evnelin.Effects;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// The read side of <see cref="BinaryWriterExtensions"/>: each method consumes exactly what
    /// the matching Write wrote.
    /// </summary>
    public static class BinaryReaderExtensions
    {
        /// <summary>
        /// Alpha, red, green, blue.
        /// </summary>
        public static Color ReadColor(this BinaryReader reader)
        {
            byte a = reader.ReadByte();
            byte r = reader.ReadByte();
            byte g = reader.ReadByte();
            byte b = reader.ReadByte();
            // The bytes arrive as A, R, G, B, but the constructor takes r, g, b, a, hence the
            // reorder. For example, bytes 255, 10, 20, 30 give an opaque colour with red 10, green
            // 20 and blue 30.
            return new Color(r, g, b, a);
        }

        public static Vector2 ReadVector2(this BinaryReader reader)
        {
            float x = reader.ReadSingle();
            // C# evaluates arguments left to right, so the first value in the stream becomes X and
            // the read inside the call becomes Y.
            return new Vector2(x, reader.ReadSingle());
        }

        public static Rectangle ReadRectangle(this BinaryReader reader)
        {
            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            int width = reader.ReadInt32();
            return new Rectangle(x, y, width, reader.ReadInt32());
        }

        public static Size ReadSize(this BinaryReader reader)
        {
            int width = reader.ReadInt32();
            return new Size(width, reader.ReadInt32());
        }

        public static Crop ReadCrop(this BinaryReader reader)
        {
            int left = reader.ReadInt32();
            int top = reader.ReadInt32();
            int right = reader.ReadInt32();
            return new Crop(left, top, right, reader.ReadInt32());
        }

        /// <summary>
        /// An enum written as an Int32.
        /// </summary>
        public static T ReadEnum<T>(this BinaryReader reader)
        {
            // Enum.ToObject accepts any Int32, so a number with no named member still yields a T
            // holding that value. A T that is not an enum makes it throw.
            return (T)Enum.ToObject(typeof(T), reader.ReadInt32());
        }

        /// <summary>
        /// A flag, then the string when the flag is true; null otherwise.
        /// </summary>
        public static string ReadStringNullAware(this BinaryReader reader)
        {
            return reader.ReadBoolean() ? reader.ReadString() : null;
        }

        public static AttributeSet ReadAttributeSet(this BinaryReader reader)
        {
            // The attribute set travels as one string, which Utility.StringToAttributes turns back
            // into the set.
            return reader.ReadBoolean() ? Utility.StringToAttributes(reader.ReadString()) : null;
        }

        public static World ReadWorld(this BinaryReader reader)
        {
            if (!reader.ReadBoolean())
                return null;

            World world = new World();
            world.BinaryDeserialize(reader);
            return world;
        }

        public static Blender ReadBlender(this BinaryReader reader)
        {
            if (!reader.ReadBoolean())
                return null;

            Blender blender = new Blender();
            blender.BinaryDeserialize(reader);
            return blender;
        }

        /// <summary>
        /// Never null: a collection written as null comes back empty.
        /// </summary>
        public static LayerEffectCollection ReadLayerEffectCollection(this BinaryReader reader, Entity parent)
        {
            // The list starts at the engine's effect capacity, whose Capacities default is 4.
            LayerEffectCollection effects = new LayerEffectCollection(parent, Engine.memberCapacities.memberEffect);
            if (reader.ReadBoolean())
                effects.BinaryDeserialize(reader);
            return effects;
        }
    }
}
