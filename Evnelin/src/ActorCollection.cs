/*
 * Holds the actors of one layer and drives them each frame. Update gives each actor the frame
 * multiplier scaled by its own speed, and Draw draws every actor through the camera. Reference and
 * Dereference attach and detach the collection and its actors from a layer. WriteXml writes each
 * actor under its runtime type name, and ReadXml maps child element names back to types through
 * Engine.ActorTypes, so the two must agree on naming.
 */
using System;
using System.Xml;
using Microsoft.Xna.Framework;
using Evnelin;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// A collection class for Actors.
    /// </summary>
    [Serializable]
    public class ActorCollection
        : BaseEntityCollection<Actor, Layer>
    {
        #region Constructors

        public ActorCollection(Layer parent, Int32 capacity)
            : base(parent, capacity)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates all actors in this collection.
        /// </summary>
        public virtual void Update(UpdateState state)
        {
            // The incoming multiplier is saved so each actor's speed scales the shared value
            // rather than the previous actor's result, and so it can be restored after the loop.
            Single frameMultiplier = state.memberFrameMultiplier;
            Int32 count = this.Count;
            for (var i = 0; i < count; ++i)
            {
                state.memberFrameMultiplier = frameMultiplier * this[i].memberSpeed;

                this[i].Update(state);
                // Example: count 3, and the actor at index 1 removes itself during its update.
                // Count drops to 2, both counters step back, and the loop's ++i returns to index
                // 1, where the next actor has moved.
                if (this.Count < count)
                {
                    count--; // Keep us in step, because an entity was removed during processing above us.
                    i--; // Keep us in step, because an entity was removed during processing above us.
                }
            }
            // Restores the shared multiplier so callers after this collection see the value they
            // passed in.
            state.memberFrameMultiplier = frameMultiplier;
        }

        /// <summary>
        /// Draws all actors in this collection.
        /// </summary>
        public virtual void Draw(UpdateState state, Camera camera, bool allowDebugRender)
        {
            // Count is read on every pass, so removals during drawing are not compensated as they
            // are in Update.
            for (var i = 0; i < this.Count; ++i)
                this[i].Draw(state, camera, allowDebugRender);
        }

        public void Reference(EvnelinGame game, Module module, Layer layer)
        {
            this.memberParent = layer;
            for (int i = 0; i < this.Count; ++i)
                this[i].Reference(game, module, layer);
        }

        public void Dereference()
        {
            this.memberParent = null;
            for (int i = 0; i < this.Count; ++i)
                this[i].Dereference();
        }

        /// <summary>
        /// INTERNAL USE ONLY. Repositions all actors in this collection by the specified offset.
        /// </summary>
        public void OffsetAll(Vector2 offset, bool resetCollisions)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                Actor actor = this[i];
                actor.memberLocation += offset;
                if (resetCollisions)
                    actor.previousLocation = actor.memberLocation;
            }
        }

        #endregion

        internal override void SetParent(Actor entity, Layer parent)
        {
            entity.memberParent = parent;
        }

        #region IXmlTransform Members

        public override void WriteXml(XmlElement element)
        {
            foreach (Actor actor in this)
                XmlTransformer.AddElement(element, actor.GetType().Name, actor);
        }

        public override void ReadXml(XmlElement element)
        {
            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
                if (node.NodeType == XmlNodeType.Element)
                {
                    var child = (XmlElement)node;
                    Type type = Engine.ActorTypes.FindType(child.Name);
                    // An element name with no registered actor type ends the read, and its later
                    // siblings are not loaded.
                    if (type == null)
                        return;
                    var actor = (Actor)Activator.CreateInstance(type);
                    actor.ReadXml(child);
                    Add(actor);
                }
        }

        #endregion
    }
}
