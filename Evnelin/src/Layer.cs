/*
 * Holds one scene layer: a collection of actors plus primitives, the blending, color, effect and
 * viewport settings used to render them, and an optional timed color fade. Each frame, Update
 * advances the fade and then the actors. Draw brackets actor and primitive drawing between the
 * renderer's BeginLayer and EndLayer calls. Color changes keep a premultiplied copy, which is what
 * EndLayer receives. The layer saves and loads itself as XML and as a binary stream whose field
 * order BinarySerialize and BinaryDeserialize share, and Reference and Dereference attach it to or
 * detach it from its scene.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Evnelin.Controllers;
using Evnelin.Effects;
using Color = Microsoft.Xna.Framework.Color;

namespace Evnelin
{
    [Serializable()]
    public class Layer : Entity
    {
        /// <summary>
        /// The actor and effect collections receive this layer as owner and take their capacities
        /// from Engine; primitives are created by their field initializer, so every constructor
        /// leaves all three collections non-null.
        /// </summary>
        public Layer() :
            base()
        {
            this.memberActors = new ActorCollection(this, Engine.memberCapacities.memberActor);
            this.memberEffects = new LayerEffectCollection(this, Engine.memberCapacities.memberEffect);
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the collections exist before the
        /// parent scene is recorded.
        /// </summary>
        public Layer(Scene parent) :
            this()
        {
            this.memberParent = parent;
        }

        /// <summary>
        /// Draw uses this in place of Visible when Engine is in design mode, so hiding a layer in
        /// the editor leaves Visible untouched.
        /// </summary>
        internal bool DesignerVisible = true;
        internal Scene memberParent;
        internal ActorCollection memberActors;
        internal LayerPrimitiveCollection memberPrimitives = new LayerPrimitiveCollection(Engine.memberCapacities.memberLayerPrimitive);
        private bool memberEnabled = true;
        private bool memberVisible = true;
        private Blender memberActorBlender = new Blender(BlenderPreset.Alpha);
        private Blender memberCompositingBlender = new Blender(BlenderPreset.Alpha);
        internal CompositingMode memberCompositingMode;
        private Quality memberQuality = Quality.Filtered;
        /// <summary>
        /// memberColor is the tint as set, and memberColorMultiplied is its Utility.PreMultiply
        /// result, which Draw passes to EndLayer. Only the Color setter keeps the two in step, so
        /// assigning memberColor directly leaves the rendered tint stale.
        /// </summary>
        internal Color memberColor = new Color(255, 255, 255, 255);
        internal Color memberColorMultiplied = new Color(255, 255, 255, 255);
        /// <summary>
        /// The default clear color is fully transparent, and Draw counts a transparent clear color
        /// as nothing to draw.
        /// </summary>
        internal Color memberClearColor = new Color(0, 0, 0, 0);
        private Vector2 memberVisualOffset;
        internal LayerEffectCollection memberEffects;
        internal Rectangle memberViewPort;
        internal Rectangle memberViewPortDestination;
        internal bool memberCustomViewPort;
        internal World memberWorld = new World();
        /// <summary>
        /// fadeRange is non-null only while a fade runs, fadeCurrent counts the elapsed
        /// milliseconds and fadeTotal holds the fade length in milliseconds; StopFade resets all
        /// three.
        /// </summary>
        private ColorRange fadeRange;
        private int fadeTotal;
        private int fadeCurrent;

        public event EventHandler FadeComplete;
        /// <summary>
        /// Update raises this after it has applied the final fade color and cleared the fade state.
        /// </summary>
        protected void OnFadeComplete()
        {
            if (this.FadeComplete != null)
                this.FadeComplete(this, EventArgs.Empty);
        }

        #region Properties
        [Browsable(false)]
        public Scene Parent
        {
            get { return this.memberParent; }
        }
        [Description("Gets a list of all actors known by the layer"), Category("Actors"), DisplayName("Actors"), Browsable(false)]
        public ActorCollection Actors
        {
            get { return this.memberActors; }
        }
        [DisplayName("Primitives"), Category("Primitives"), Browsable(false), Description("Gets a list of all primitives known by the layer")]
        public LayerPrimitiveCollection Primitives
        {
            get { return this.memberPrimitives; }
        }
        [DefaultValue(true), Browsable(true), DisplayName("Enabled"), Category("Appearance"), Description("Gets or sets whether or not the layer is currently enabled. Disabled layers receive no updates.")]
        public bool Enabled
        {
            get { return this.memberEnabled; }
            set { this.memberEnabled = value; }
        }
        [DisplayName("Visible"), Description("Gets or sets whether the layer is currently visible to the user. Invisible layers still receive updates if Enabled = true."), Browsable(true), DefaultValue(true), Category("Appearance")]
        public bool Visible
        {
            get { return this.memberVisible; }
            set { this.memberVisible = value; }
        }
        [DefaultValue(null), Browsable(true), DisplayName("Blending (Actors)"), Description("Gets or sets blending options which are applied to actors on the layer."), Category("Appearance")]
        public Blender ActorBlender
        {
            get { return this.memberActorBlender; }
            set
            {
                // Rejecting null keeps a blender available for Draw. BinaryDeserialize assigns
                // through this setter, so a null read there throws as well.
                if(value == null) throw new NullReferenceException();
                this.memberActorBlender = value;
            }
        }
        [Description("Gets or sets blending options which are applied when the layer is rendered down."), DefaultValue(null), DisplayName("Blending (Compositing)"), Category("Appearance"), Browsable(true)]
        public Blender CompositingBlender
        {
            get { return this.memberCompositingBlender; }
            set
            {
                if (value == null) throw new NullReferenceException();
                this.memberCompositingBlender = value;
            }
        }
        [Browsable(true)]
        [DisplayName("Compositing Mode")]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("The mode used by the entity to composite effects and render down. Transition Effects require the Advanced compositing mode.")]
        public CompositingMode CompositingMode
        {
            get { return this.memberCompositingMode; }
            set { this.memberCompositingMode = value; }
        }
        [DisplayName("Visual Offset"), Browsable(true), DefaultValue(null), Description("Gets or sets a post-update visual offset to apply to all actors on the layer when rendering them."), Category("Appearance")]
        public Vector2 VisualOffset
        {
            get { return this.memberVisualOffset; }
            set { this.memberVisualOffset = value; }
        }
        [Browsable(true), DefaultValue(Quality.Filtered), DisplayName("Quality"), Description("Rendering quality for the whole layer. Filtered produces highest quality."), Category("Appearance")]
        public Quality Quality
        {
            get { return this.memberQuality; }
            set { this.memberQuality = value; }
        }
        [Category("Appearance"), Browsable(true), Editor("Evnelin.GameEditor.Design.LayerEffectCollectionTypeEditor, Evnelin.GameEditor", typeof(UITypeEditor)), DisplayName("Effects"), Description("Effects to use on the layer."), DefaultValue("None")]
        public LayerEffectCollection Effects
        {
            get { return this.memberEffects; }
        }
        [Browsable(false)]
        public Actor this[string name]
        {
            get
            {
                // A linear scan that returns the first actor whose name matches with ordinal,
                // case-sensitive equality, or null when none does.
                for (int i = 0; i < this.memberActors.Count; i++)
                {
                    if (this.memberActors[i].memberName == name)
                        return this.memberActors[i];
                }
                return null;
            }
        }
        [Browsable(false)]
        public Actor this[int index]
        {
            get { return this.memberActors[index]; }
        }
        [DefaultValue(typeof(Rectangle), "{X:0 Y:0 Width:0 Height:0}"), Browsable(false), DisplayName("View Port"), Description("The area of the layer which is visible on screen."), Category("Appearance")]
        public Rectangle ViewPort
        {
            get { return this.memberViewPort; }
            set { this.memberViewPort = value; }
        }
        [DefaultValue(typeof(Rectangle), "{X:0 Y:0 Width:0 Height:0}"), DisplayName("View Port"), Description("The screen location where the the custom viewport should be rendered."), Category("Appearance"), Browsable(false)]
        public Rectangle ViewPortDestination
        {
            get { return this.memberViewPortDestination; }
            set { this.memberViewPortDestination = value; }
        }
        [DisplayName("Color"), Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(UITypeEditor)), Description("The color to render the layer"), Category("Appearance"), Browsable(true), DefaultValue(typeof(Microsoft.Xna.Framework.Color), "255,255,255,255")]
        public Color Color
        {
            get { return this.memberColor; }
            set 
            {
                this.memberColor = value;
                this.memberColorMultiplied = Utility.PreMultiply(value);
            }
        }
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(UITypeEditor)), DisplayName("Clear Color"), Description("The color to clear the layer before rendering"), Category("Appearance"), Browsable(true), DefaultValue(typeof(Microsoft.Xna.Framework.Color), "0,0,0,0")]
        public Color ClearColor
        {
            get { return this.memberClearColor; }
            set { this.memberClearColor = value; }
        }
        [DisplayName("Alpha"), DefaultValue(1.0f), Description("The alpha transparency of the sprite. 0 is transparent, 1 is opaque."), Category("Appearance"), Browsable(false)]
        public float Alpha
        {
            // Alpha is derived from the color's A byte: an A of 128 gives about 0.502. The setter
            // truncates, so 0.5 becomes 127, and it assigns through Color so the premultiplied
            // copy is refreshed.
            get { return this.memberColor.A / 255f; }
            set { Color c = this.memberColor; c.A = (byte)(value * 255f); Color = c; }
        }
        [DefaultValue(false), DisplayName("IsFading"), Description("Gets whether or not a fade is currently active."), Category("Logic"), Browsable(false)]
        public bool IsFading
        {
            // True from Fade until the update that finishes the fade, or until StopFade is called.
            get { return this.fadeRange != null; }
        }
        [Description("Controls world parameters that affect the SimplePhysicsControllers."), DisplayName("World"), Category("Logic"), Browsable(true), DefaultValue(0)]
        public World World
        {
            get { return this.memberWorld; }
            set { this.memberWorld = value; }
        }
        [Description("This must be set to true if the camera will not be displaying across the whole screen."), DisplayName("Custom View Port"), DefaultValue(false), Category("Appearance"), Browsable(false)]
        public bool CustomViewPort
        {
            get { return this.memberCustomViewPort; }
            set { this.memberCustomViewPort = value; }
        }
        #endregion

        #region Methods
        public virtual void Update(UpdateState state)
        {
            // Nothing is updated on a disabled layer or on one without actors, so a fade on an
            // empty layer does not advance either.
            if (this.memberEnabled && this.memberActors.Count > 0)
            {
                // Progress is fadeCurrent divided by fadeTotal: 250 ms into a 1000 ms fade
                // interpolates at 0.25. The result goes through the Color setter, so the
                // premultiplied tint follows it.
                if (this.fadeRange != null)
                {
                    // Elapsed time is truncated to whole milliseconds; a frame of 16.67 ms adds
                    // 16.
                    this.fadeCurrent += (int)(float)state.ElapsedGameTime.TotalMilliseconds;
                    // The fade finishes only once the elapsed time is strictly past the total; a
                    // zero-length fade ends on the first update.
                    if (this.fadeCurrent > this.fadeTotal || this.fadeTotal == 0)
                    {
                        // The end color is applied first, then the fade state is cleared, then the
                        // event is raised. Because the state is cleared before the event, a
                        // handler can start a new fade without StopFade wiping it out afterwards.
                        this.Color = fadeRange.memberEnd;
                        this.StopFade();
                        this.OnFadeComplete();
                        // A FadeComplete handler may disable the layer; returning here skips this
                        // frame's actor update.
                        if (!this.memberEnabled) return;
                    }
                    else
                        this.Color = this.fadeRange.Interpolate((float)this.fadeCurrent / (float)this.fadeTotal);
                }
                this.memberActors.Update(state);
            }
        }
        public virtual void Draw(UpdateState state, Camera camera, bool allowDebugRender)
        {
            // In design mode DesignerVisible decides visibility; otherwise Visible decides it.
            if ((Engine.memberDesignMode && this.DesignerVisible) || (!Engine.memberDesignMode && this.memberVisible))
            {
                // A layer with no actors, no primitives and a transparent clear color is skipped
                // entirely, including its effects.
                if (this.memberActors.Count > 0 || this.memberClearColor != Color.Transparent || this.memberPrimitives.Count > 0)
                {
                    // BeginLayer and EndLayer must bracket all of the layer's actor and primitive
                    // drawing. EndLayer receives the premultiplied color, the viewport settings
                    // and the compositing blender to render the layer down.
                    state.memberRenderer.BeginLayer(state, camera, this.memberActorBlender, this.memberQuality, this.memberEffects, this.memberClearColor, this.memberCompositingMode, this.memberVisualOffset);
                    this.memberActors.Draw(state, camera, allowDebugRender);
                    if (Engine.memberDesignMode || Engine.memberShowGeometry)
                        this.memberPrimitives.Draw(state, camera);
                    state.memberRenderer.EndLayer(state, camera, this.memberEffects, this.memberColorMultiplied, this.memberCustomViewPort, this.memberViewPort, this.memberViewPortDestination, this.memberCompositingBlender, this.memberCompositingMode);
                }
            }
        }
        /// <summary>
        /// The ordering methods delegate to the parent scene's layer collection and do nothing on a
        /// layer without a parent.
        /// </summary>
        public void BringToFront()
        {
            if (this.memberParent != null)
                this.memberParent.Layers.BringToFront(this);
        }
        public void SendToBack()
        {
            if (this.memberParent != null)
                this.memberParent.Layers.SendToBack(this);
        }
        public void MoveUp()
        {
            if (this.memberParent != null)
                this.memberParent.Layers.MoveUp(this);
        }
        public void MoveDown()
        {
            if (this.memberParent != null)
                this.memberParent.Layers.MoveDown(this);
        }
        /// <summary>
        /// Name lookup uses the actor collection's string indexer, which returns one actor;
        /// FindActors returns every match through FindAll.
        /// </summary>
        public Actor FindActor(string name)
        {
            return this.memberActors[name];
        }
        public List<Actor> FindActors(string name)
        {
            return this.memberActors.FindAll(name);
        }
        public void OffsetAll(Vector2 offset, bool resetCollisions)
        {
            this.memberActors.OffsetAll(offset, resetCollisions);   
        }
        /// <summary>
        /// Same as OffsetAll(offset, true).
        /// </summary>
        public void OffsetAll(Vector2 offset)
        {
            this.memberActors.OffsetAll(offset, true);   
        }
        /// <summary>
        /// Passes a resource replacement to the base entity, then to every effect and every actor.
        /// Effects receive the parent scene's Game, so a layer with effects needs a parent here,
        /// otherwise reading memberParent.Game throws a NullReferenceException.
        /// </summary>
        public override void UpdateResource(string current, Entity newResource)
        {
            base.UpdateResource(current, newResource);
            foreach (var effect in this.memberEffects)
                effect.UpdateResource(this.memberParent.Game, current, newResource);
            foreach (var actor in this.memberActors)
                actor.UpdateResource(current, newResource);
        }
        #endregion

        #region Fading
        /// <summary>
        /// Starting a fade clears any previous one. The layer keeps its current color until the
        /// next Update applies an interpolated one. A span shorter than one millisecond truncates
        /// to 0 and finishes on the first update.
        /// </summary>
        public void Fade(Color from, Color to, InterpolationMethod method, TimeSpan span)
        {
            this.StopFade();
            this.fadeTotal = (int)span.TotalMilliseconds;
            this.fadeRange = new ColorRange(from, to, method);
        }
        public void FadeOut(InterpolationMethod method, TimeSpan span)
        {
            // Setting the start color right away avoids one frame drawn with the old tint before
            // the first Update; FadeIn does the same with Transparent.
            this.Color = Color.White;
            this.Fade(Color.White, Color.Transparent, method, span);
        }
        public void FadeIn(InterpolationMethod method, TimeSpan span)
        {
            this.Color = Color.Transparent;
            this.Fade(Color.Transparent, Color.White, method, span);
        }
        public void StopFade()
        {
            this.fadeRange = null;
            this.fadeCurrent = 0;
            this.fadeTotal = 0;
        }
        #endregion

        /// <summary>
        /// Activate and Deactivate switch Visible and Enabled together, so outside design mode a
        /// deactivated layer neither draws nor updates.
        /// </summary>
        public void Activate()
        {
            this.Visible = true;
            this.Enabled = true;
        }
        public void Deactivate()
        {
            this.Visible = false;
            this.Enabled = false;
        }

        #region Reference
        /// <summary>
        /// Attaches the layer to its scene, and when requested its actors are referenced against
        /// the game, the scene's Parent and this layer. Dereference clears the parent, after which
        /// the ordering methods do nothing.
        /// </summary>
        public void Reference(EvnelinGame game, Scene scene, bool referenceActors)
        {
            this.memberParent = scene;
            if (referenceActors)
                this.memberActors.Reference(game, scene.Parent, this);
        }
        public void Dereference(bool dereferenceActors)
        {
            this.memberParent = null;
            if (dereferenceActors)
                this.memberActors.Dereference();
        }
        #endregion

        #region XML
        public override void WriteXml(XmlElement element)
        {
            // The element names written here match the cases ReadXml recognises, and ReadXml
            // depends on those names rather than on their order.
            base.WriteXml(element);
            XmlDocument doc = element.OwnerDocument;
            XmlTransformer.AddElement(element, "Enabled", this.memberEnabled);
            XmlTransformer.AddElement(element, "Visible", this.memberVisible);
            XmlTransformer.AddElement(element, "CompositingMode", this.memberCompositingMode);
            XmlTransformer.AddElement(element, "ActorBlender", this.memberActorBlender);
            XmlTransformer.AddElement(element, "CompositingBlender", this.memberCompositingBlender);
            XmlTransformer.AddElement(element, "Quality", this.memberQuality);
            XmlTransformer.AddElement(element, "Effects", this.memberEffects);
            XmlTransformer.AddElement(element, "Color", this.memberColor);
            XmlTransformer.AddElement(element, "ClearColor", this.memberClearColor);
            XmlTransformer.AddElement(element, "VisualOffset", this.memberVisualOffset);
            XmlTransformer.AddElement(element, "DesignerVisible", this.DesignerVisible);
            XmlTransformer.AddElement(element, "World", this.World);
            XmlTransformer.AddElement(element, "Actors", this.memberActors);
            XmlTransformer.AddElement(element, "Primitives", this.memberPrimitives);
        }

        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            XmlDocument doc = element.OwnerDocument;
            // Children are handled by name in any order. Unknown elements are ignored, and missing
            // ones leave the current values, so the constructor and field-initializer defaults
            // stand.
            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement e = (XmlElement)node;
                    switch (node.Name)
                    {
                        case "Enabled":
                            this.memberEnabled = XmlTransformer.ReadElementBoolean(e, true);
                            break;
                        case "Visible":
                            this.memberVisible = XmlTransformer.ReadElementBoolean(e, true);
                            break;
                        case "CompositingMode":
                            this.memberCompositingMode = XmlTransformer.ReadElementEnum<CompositingMode>(e);
                            break;
                        // WriteXml does not write Mode, but it is still read: it maps a LayerMode
                        // to a preset actor blender, and any value not listed gives Alpha. If both
                        // Mode and ActorBlender appear, whichever comes later wins.
                        case "Mode":
                            switch(XmlTransformer.ReadElementEnum<LayerMode>(e))
                            {
                                case LayerMode.Additive: this.memberActorBlender = new Blender(BlenderPreset.Additive); break;
                                case LayerMode.Block: this.memberActorBlender = new Blender(BlenderPreset.Block); break;
                                case LayerMode.Maximum: this.memberActorBlender = new Blender(BlenderPreset.Maximum); break;
                                default: this.memberActorBlender = new Blender(BlenderPreset.Alpha); break;
                            }
                            break;
                        case "Quality":
                            this.memberQuality = XmlTransformer.ReadElementEnum<Quality>(e);
                            break;
                        case "Effects":
                            // Effects, Actors and Primitives are read into new collections, which
                            // replace the existing ones rather than adding to them.
                            this.memberEffects = new LayerEffectCollection(this, Engine.memberCapacities.memberEffect);
                            this.memberEffects.ReadXml(e);
                            break;
                        case "Color":
                            // Color goes through the property so the premultiplied copy is
                            // recomputed; ClearColor has no derived value and is set directly.
                            this.Color = XmlTransformer.ReadElementColor(e);
                            break;
                        case "ClearColor":
                            this.memberClearColor = XmlTransformer.ReadElementColor(e);
                            break;
                        case "VisualOffset":
                            this.memberVisualOffset = XmlTransformer.ReadElementVector2(e);
                            break;
                        case "DesignerVisible":
                            this.DesignerVisible= XmlTransformer.ReadElementBoolean(e, true);
                            break;
                        case "ActorBlender":
                            Blender actorBlender = new Blender();
                            actorBlender.ReadXml(e);
                            this.ActorBlender = actorBlender;
                            break;
                        case "CompositingBlender":
                            Blender compositingBlender = new Blender();
                            compositingBlender.ReadXml(e);
                            this.CompositingBlender = compositingBlender;
                            break;
                        case "World":
                            World world = new World();
                            world.ReadXml(e);
                            this.World = world;
                            break;
                        case "Actors":
                            this.memberActors = new ActorCollection(this, Engine.memberCapacities.memberActor);
                            this.memberActors.ReadXml(e);
                            break;
                        case "Primitives":
                            this.memberPrimitives = new LayerPrimitiveCollection(Engine.memberCapacities.memberLayerPrimitive);
                            this.memberPrimitives.ReadXml(e);
                            break;
                    }
                }
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// The binary layout, in order, is: base entity data, Enabled, Visible, CompositingMode,
        /// Color, ClearColor, World, both blenders, Quality, Effects, then a counted actor list and
        /// a counted primitive list. BinaryDeserialize reads in the same order, so any change must
        /// be made in both.
        /// </summary>
        public override void BinarySerialize(System.IO.BinaryWriter writer)
        {
            base.BinarySerialize(writer);
            writer.Write(this.Enabled);
            writer.Write(this.Visible);
            writer.Write(this.CompositingMode);
            writer.Write(this.Color);
            writer.Write(this.ClearColor);
            writer.Write(this.World);
            writer.Write(this.ActorBlender);
            writer.Write(this.CompositingBlender);
            writer.Write(this.Quality);
            writer.Write(this.Effects);
            writer.Write(this.memberActors.Count);
            foreach (var actor in this.memberActors)
            {
                // Each actor is prefixed by its runtime type name and its BaseType, which may be
                // null; BinaryDeserialize uses them to create the actor before the actor reads its
                // own data.
                writer.Write(actor.GetType().Name);
                writer.WriteStringNullAware(actor.BaseType);
                actor.BinarySerialize(writer);
            }
            writer.Write(this.memberPrimitives.Count);
            foreach (var prim in this.memberPrimitives)
            {
                // Primitives carry only their type name, which Engine.CreateLayerPrimitive turns
                // back into an instance.
                writer.Write(prim.GetType().Name);
                prim.BinarySerialize(writer);
            }
        }
        public override void BinaryDeserialize(System.IO.BinaryReader reader)
        {
            base.BinaryDeserialize(reader);
            this.Enabled = reader.ReadBoolean();
            this.Visible = reader.ReadBoolean();
            this.CompositingMode = reader.ReadEnum<CompositingMode>();
            // Color is assigned through the property so the premultiplied tint matches the loaded
            // value.
            this.Color = reader.ReadColor();
            this.ClearColor = reader.ReadColor();
            this.World = reader.ReadWorld();
            this.ActorBlender = reader.ReadBlender();
            this.CompositingBlender = reader.ReadBlender();
            this.Quality = reader.ReadEnum<Quality>();
            // Effects are replaced with a freshly read collection, but the actors and primitives
            // below are added to the existing collections, so deserializing into a layer that
            // already holds some appends rather than replaces.
            this.memberEffects = reader.ReadLayerEffectCollection(this);
            int count = reader.ReadInt32(), i = 0;
            for (; i < count; i++)
            {
                var type = reader.ReadString();
                var baseType = reader.ReadStringNullAware();
                // The actor instance comes from Engine using the saved base type and type name.
                // The actor then reads its own fields and must consume exactly what its
                // BinarySerialize wrote, or the entries that follow will not line up.
                var actor = Engine.CreateActorFromBaseTypeWithFallback(baseType, type);
                actor.BinaryDeserialize(reader);
                this.memberActors.Add(actor);
            }
            count = reader.ReadInt32();
            i = 0;
            for (; i < count; i++)
            {
                var type = reader.ReadString();
                var primitive = Engine.CreateLayerPrimitive(type);
                primitive.BinaryDeserialize(reader);
                this.memberPrimitives.Add(primitive);
            }
        }
        #endregion
    }
}
