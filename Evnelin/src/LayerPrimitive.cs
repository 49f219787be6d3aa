/*
 * Abstract base for layer shapes; each subclass supplies pairwise intersection, camera-space
 * drawing and its own copying.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    [Serializable]
    public abstract class LayerPrimitive : Entity, IBinarySerializable
    {
        public abstract bool Intersects(LayerPrimitive primitive);
        public abstract void Draw(UpdateState state, Camera camera);
        public abstract LayerPrimitive Copy();
    }
}
