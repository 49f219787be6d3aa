using System;
using System.Collections.Generic;
using System.Collections;
using Evnelin.Effects;
using Microsoft.Xna.Framework;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;
using System.ComponentModel;
using Evnelin.Controllers;
using System.Windows.Forms;

namespace Evnelin {
    /// <summary>
    /// Represents a Scene, or subdivision of a Module.
    /// </summary>
    [Serializable()]
    public class Scene : Entity, IEnumerable<Layer> {
        internal LayerCollection memberLayers;
        internal Module memberParent;
        internal bool memberEnabled = true;
        internal bool memberVisible = true;
        internal string memberBaseType;
        internal CameraCollection memberCameras;
        internal Color memberColor = new Color(255, 255, 255, 255);
        internal LayerEffectCollection memberEffects;
        internal CompositingMode memberCompositingMode;
        internal Blender memberCompositingBlender = new Blender(BlenderPreset.Alpha);
        internal World memberWorld = new World();

        /// <summary>
        /// Occurs when the fade completes, allowing the scene to send operations in response to the fade being completed.
        /// </summary>
        public event EventHandler FadeComplete;

        /// <summary>
        /// Raises the FadeComplete event.
        /// </summary>
        protected void OnFadeComplete() {
            if(FadeComplete != null) {
                FadeComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Scene"/> class.
        /// </summary>
        public Scene() {
            memberLayers = new LayerCollection(this, Engine.memberCapacities.memberLayer);
            memberCameras = new CameraCollection(this);
            memberEffects = new LayerEffectCollection(this, Engine.memberCapacities.memberEffect);
            // Every new scene starts with one camera. Loading cameras from XML or binary data
            // replaces this default.
            memberCameras.Add(new Camera() { Name = "Default Camera" });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Scene"/> class.
        /// </summary>
        public Scene(Module module) : this() {
            memberParent = module;
        }

        /// <summary>
        /// Gets or sets a list of all layers in the scene.
        /// </summary>
        [DisplayName("Layers")]
        [Description("Gets or sets a list of all layers in the scene.")]
        [Category("Behavior")]
        [Browsable(false)]
        public LayerCollection Layers {
            get { return memberLayers; }
        }

        /// <summary>
        /// Gets the module being referenced by the scene.
        /// </summary>
        [Browsable(false)]
        public Module Parent {
            get { return memberParent; }
        }

        /// <summary>
        /// Gets or sets whether or not the scene is currently enabled. Disabled scenes receive no updates.
        /// </summary>
        [Description("Gets or sets whether or not the scene is currently enabled. Disabled scenes receive no updates.")]
        [DisplayName("Enabled")]
        [DefaultValue(true)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool Enabled {
            get { return memberEnabled; }
            set { memberEnabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the scene is currently visible to the user. Invisible scenes still receive updates if Enabled = true.
        /// </summary>
        [DisplayName("Visible")]
        [DefaultValue(true)]
        [Description("Gets or sets whether the scene is currently visible to the user. Invisible scenes still receive updates if Enabled = true.")]
        [Category("Appearance")]
        [Browsable(true)]
        public bool Visible {
            get { return memberVisible; }
            set { memberVisible = value; }
        }
        
        /// <summary>
        /// Gets or sets the base type instantiated for this scene if other than the Evnelin SceneClass.
        /// </summary>
        [DisplayName("Base Type")]
        [Browsable(true)]
        [Description("The assembly qualified name of the base type to instantiate instead of the Scene class for this scene. The type must be a class inheriting from Scene.")]
        [Category("Data")]
        [Editor("Evnelin.GameEditor.Design.SceneBaseTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string BaseType {
            get { return memberBaseType; }
            set { memberBaseType = value; }
        }

        /// <summary>
        /// Gets the game being referenced by the scene.
        /// </summary>
        [Browsable(false)]
        public EvnelinGame Game {
            get {
                // Game is null until the scene is attached to a module. Members that call Game,
                // such as Draw(), Advance and ToRenderTargetActor, require a parent.
                if(memberParent != null) {
                    return memberParent.memberParent;
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the layer with the specified name, or null if no such layer exists.
        /// </summary>
        [Browsable(false)]
        public Layer this[string name] {
            get {
                for(int i = 0; i < memberLayers.Count; i++) {
                    // Names are compared with ordinal equality and the first matching layer is
                    // returned.
                    if(memberLayers[i].memberName == name)
                        return memberLayers[i];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the layer at the specified index.
        /// </summary>
        [Browsable(false)]
        public Layer this[int index] {
            get { return memberLayers[index]; }
        }

        /// <summary>
        /// Gets or sets all cameras that are used for rendering the scene.
        /// </summary>
        [Description("All cameras that are used for rendering the scene.")]
        [DefaultValue(null)]
        [DisplayName("Cameras")]
        [Category("Appearance")]
        [Browsable(true)]
        public CameraCollection Cameras {
            get { return memberCameras; }
        }

        /// <summary>
        /// Gets or sets the color to render the scene.
        /// </summary>
        [Description("Gets or sets the color to render the scene")]
        [Browsable(true)]
        [DefaultValue(typeof(Color), "255,255,255,255")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayName("Color")]
        [Category("Appearance")]
        public Color Color {
            get { return memberColor; }
            set { memberColor = value; }
        }

        /// <summary>
        /// Gets or sets the layer effect collection for this scene.
        /// </summary>
        [Description("Effects to apply to the scene (all layers).")]
        [DisplayName("Effects")]
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue("None")]
        [Editor("Evnelin.GameEditor.Design.LayerEffectCollectionTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public LayerEffectCollection Effects {
            get { return memberEffects; }
        }

        /// <summary>
        /// Gets the qualified name of the entity in the parent module.
        /// </summary>
        [Browsable(false)]
        public string QualifiedName {
            get {
                if(memberParent != null) {
                    return memberParent.GetEntityQualifiedName(this);
                }
                else {
                    return null;
                }
            }
        }

        [Browsable(false)]
        public bool HasActiveLayerEffects {
            get {
                // The scene counts as having active effects if any of its own effects or any
                // layer's effects is not disabled.
                if(memberEffects.Count > 0) {
                    if(!memberEffects.IsAllDisabled()) {
                        return true;
                    }
                }

                if(memberLayers.Count > 0) {
                    for(int counter = 0; counter < memberLayers.Count; counter++) {
                        if(!memberLayers[counter].memberEffects.IsAllDisabled()) {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets compositing (render down) blending options.
        /// </summary>
        [DisplayName("Blending (Compositing)")]
        [DefaultValue(null)]
        [Description("Blending options which are applied when the scene is rendered down over other scenes.")]
        [Category("Appearance")]
        [Browsable(true)]
         public Blender CompositingBlender {
            get { return memberCompositingBlender; }
            set {
                // A null blender is rejected, because Draw passes the blender straight to
                // EndScene.
                if(value == null) {
                    throw new NullReferenceException();
                }
                memberCompositingBlender = value;
            }
        }

        /// <summary>
        /// Gets or sets the compositing mode used when rendering down this scene.
        /// </summary>
        [Description("The mode used by the entity to composite effects and render down. Transition Effects require the Advanced compositing mode.")]
        [DisplayName("Compositing Mode")]
        [DefaultValue(true)]
        [Category("Appearance")]
        [Browsable(true)]
        public CompositingMode CompositingMode {
            get { return memberCompositingMode; }
            set { memberCompositingMode = value; }
        }

        /// <summary>
        /// A null fadeRange means no fade is running. IsFading and Update both depend on this.
        /// </summary>
        private ColorRange fadeRange;
        private int fadeTotal;
        private int fadeCurrent;

        /// <summary>
        /// Gets whether or not a fade is currently active.
        /// </summary>
        [DisplayName("IsFading")]
        [DefaultValue(false)]
        [Description("Gets whether or not a fade is currently active.")]
        [Category("Logic")]
        [Browsable(false)]
        public bool IsFading {
            get { return fadeRange != null; }
        }

        /// <summary>
        /// Gets or sets world parameters relating to the controller system. World parameters are a holder of
        /// global simulation constants.
        /// </summary>
        [Browsable(true)]
        [Description("Controls world parameters that affect the SimplePhysicsControllers.")]
        [DisplayName("World")]
        [Category("Logic")]
        [DefaultValue(0)]
        public World World {
            get { return memberWorld; }
            set { memberWorld = value; }
        }

        /// <summary>
        /// Brings the scene to the front. Brings the scene to the front among scenes rendered in the
        /// module (appear above all other scenes in the scenes list, thus being rendered over the top
        /// of all other scenes when drawn). Does not affect global entity draw order, which can be affected
        /// with Layer.SetDepth and Actor.SetDepth.
        /// </summary>
        public void BringToFront() {
            if(memberParent != null) {
                memberParent.Scenes.BringToFront(this);
            }
        }

        /// <summary>
        /// Sends the scene to the back. Sends the scene to the back among scenes rendered in the
        /// module (appear below all other scenes in the scenes list, thus being rendered under all other scenes when drawn). Does not affect global entity draw order, which can be affected
        /// with Layer.SetDepth and Actor.SetDepth.
        /// </summary>
        public void SendToBack() {
            if(memberParent != null) {
                memberParent.Scenes.SendToBack(this);
            }
        }

        /// <summary>
        /// Moves up the scene height at which it is rendered. The scene is exchanged with the scene rendered
        /// behind it, thus being rendered over that scene. Does not affect global entity draw order, which can be affected
        /// with Layer.SetDepth and Actor.SetDepth.
        /// </summary>
        public void MoveUp() {
            if(memberParent != null) {
                memberParent.Scenes.MoveUp(this);
            }
        }

        /// <summary>
        /// Moves down the scene height at which it is rendered. The scene is exchanged with the scene rendered
        /// in front of it, thus being rendered under that scene. Does not affect global entity draw order, which can be affected
        /// with Layer.SetDepth and Actor.SetDepth.
        /// </summary>
        public void MoveDown() {
            if(memberParent != null) {
                memberParent.Scenes.MoveDown(this);
            }
            
        }

        /// <summary>
        /// Calls the update logic for all layers and active cameras.
        /// </summary>
        public virtual void Update(UpdateState state) {
            if(memberEnabled) {
                if(fadeRange != null) {
                    // Elapsed time is scaled by the frame multiplier and then truncated to whole
                    // milliseconds. A 16.7 ms frame at multiplier 1 adds 16, so short frames lose
                    // their fractional part on every step.
                    fadeCurrent += (int)(state.ElapsedGameTime.TotalMilliseconds * state.memberFrameMultiplier);

                    // The test is strictly greater, so a frame that lands exactly on fadeTotal
                    // still interpolates at 1.0, and completion happens on the following frame.
                    // With fadeTotal 1000 and 16 ms steps, frame 63 reaches 1008 and completes.
                    if(fadeCurrent > fadeTotal) {
                        // The end colour is assigned directly rather than interpolated, so the
                        // scene finishes on the exact target colour even when the last step
                        // overshoots.
                        memberColor = fadeRange.memberEnd;
                        // StopFade runs before the event is raised, so a FadeComplete handler can
                        // start a new fade without the new one being cleared afterwards.
                        StopFade();
                        OnFadeComplete();

                        // A FadeComplete handler may disable or deactivate the scene. Returning
                        // here keeps cameras and layers from being updated on the same frame after
                        // that.
                        if(!memberEnabled) {
                            return;
                        }
                    }
                    else {
                        // This is the fraction of the fade elapsed, in the range 0 to 1. With
                        // fadeCurrent 250 and fadeTotal 1000, the interpolation point is 0.25.
                        memberColor = fadeRange.Interpolate((float)fadeCurrent / (float)fadeTotal);
                    }
                }

                // Cameras are updated before layers so that the view matrices layers draw with
                // already reflect this frame.
                for(int i = 0; i < memberCameras.Count; i++) {
                    // active cameras make avaliable the matrixes we use to draw objects to the screen properly.
                    memberCameras[i].Update(state);
                }

                for(int i = 0; i < memberLayers.Count; i++) {
                    memberLayers[i].Update(state);
                }
            }
        }

        /// <summary>
        /// Draws the scene to the screen. Call Game.memberRenderer.BeginRendering and EndRendering.
        /// </summary>
        public void Draw() {
            // This overload uses Game, which is null while the scene has no parent module.
            Draw(Game.stationaryStateObject, false);
        }

        /// <summary>
        /// Draws the scene to the specified render target.
        /// </summary>
        public void Draw(UpdateState state, bool allowDebugRender, EvnelinRenderTarget finalTarget) {
            // A scene is drawn when it is visible, when the engine is in design mode, or when an
            // explicit target was given. An explicit target lets an invisible scene still be
            // captured, as ToRenderTargetActor does.
            if(this.memberVisible || Engine.memberDesignMode || finalTarget != null) {
                // A scene with no layers skips BeginScene and EndScene entirely, so its colour and
                // effects are never applied.
                if(memberLayers.Count > 0) {
                    // BeginScene and EndScene always run as a pair around the camera passes. Every
                    // visible camera draws into the same scene target.
                    state.memberRenderer.BeginScene(memberCompositingMode, finalTarget);

                    for(int i = 0; i < memberCameras.Count; i++) {
                        if(memberCameras[i].memberVisible) {
                            // The scissor is set only in Simple compositing when the camera
                            // clear colour is not fully transparent. In other modes, or with a
                            // transparent clear colour, the camera draws without it.
                            if((memberCompositingMode == CompositingMode.Simple) && (memberCameras[i].memberClearColor.A > 0)) {
                                memberCameras[i].SetScissor(state.memberGame);
                            }

                            // All layers are drawn once per visible camera. With two visible
                            // cameras, each layer is drawn twice.
                            memberLayers.Draw(state, memberCameras[i], allowDebugRender);
                        }
                    }

                    // The scene colour, including any fade in progress, is applied here at
                    // compositing time, together with the scene-level effects and blender.
                    state.memberRenderer.EndScene(state, memberColor, memberEffects, memberCompositingBlender);
                }
            }
        }

        /// <summary>
        /// Draws the scene to the default render target.
        /// </summary>
        public virtual void Draw(UpdateState state, bool allowDebugRender) {
            Draw(state, allowDebugRender, null);
        }
        
        /// <summary>
        /// Called when the scene is loaded.
        /// </summary>
        public virtual void Load() {

        }

        /// <summary>
        /// Called when the layer actors or effects are refreshed (for example after running console commands that effect these elements, only while running in the engine).
        /// Do not make function calls dependent on this call being triggered!
        /// </summary>
        public virtual void RefreshProperties() {

        }

        /// <summary>
        /// Called when the scene is unloaded.
        /// </summary>
        public virtual void Unload() {
        }

        /// <summary>
        /// Finds all actors at the specified point, accounting for movement of the scene point and the camera.
        /// </summary>
        public List<Actor> Pick(Camera camera, Point screenPoint) {
            // In design mode, actors on layers hidden in the designer are skipped. Results come in
            // layer order and then actor order within each layer. The list is empty when nothing
            // is hit.
            List<Actor> results = new List<Actor>();
            for(int layerCounter = 0; layerCounter < memberLayers.Count; layerCounter++) {
                for(int actorCounter = 0; actorCounter < memberLayers[layerCounter].memberActors.Count; actorCounter++) {
                    if((Engine.memberDesignMode && memberLayers[layerCounter].DesignerVisible) || !Engine.memberDesignMode) {
                        if(memberLayers[layerCounter].memberActors[actorCounter].Contains(camera, screenPoint)) {
                            results.Add(memberLayers[layerCounter].memberActors[actorCounter]);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Finds an actor by name in the scene.
        /// </summary>
        public Actor FindActor(string name) {
            // The first match wins, searching layers in collection order.
            for(int layerCounter = 0; layerCounter < memberLayers.Count; layerCounter++) {
                Actor result = memberLayers[layerCounter].FindActor(name);
                if(result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// This collects the matches from every layer in layer order. The list is empty, never
        /// null, when nothing matches.
        /// </summary>
        public List<Actor> FindActors(string name) {
            List<Actor> actors = new List<Actor>();
            for(int layerCounter = 0; layerCounter < memberLayers.Count; layerCounter++) {
                actors.AddRange(memberLayers[layerCounter].FindActors(name));
            }

            return actors;
        }

        /// <summary>
        /// Runs a color fade effect over the course of the specified interval, fading to the specified color. This
        /// will mask the scene for a few seconds. (Will cancel any other fade in progress when triggered).
        /// </summary>
        public void Fade(Color from, Color to, InterpolationMethod method, TimeSpan span) {
            // StopFade resets the elapsed counter, so any fade in progress is replaced rather than
            // continued.
            StopFade();
            // The span is truncated to whole milliseconds.
            fadeTotal = (int)span.TotalMilliseconds;
            fadeRange = new ColorRange(from, to, method);
        }

        /// <summary>
        /// Runs a fade out color fade effect over the course of the specified interval.
        /// </summary>
        public void FadeOut(InterpolationMethod method, TimeSpan span) {
            // The colour is set immediately so that a draw occurring before the next Update
            // already shows the fade's starting colour.
            memberColor = Color.White;
            Fade(Color.White, Color.Transparent, method, span);
        }

        /// <summary>
        /// Runs a fade in color fade effect over the course of the specified interval.
        /// </summary>
        public void FadeIn(InterpolationMethod method, TimeSpan span) {
            // The colour is set immediately, so the scene is hidden from the very next draw rather
            // than after the first Update.
            memberColor = Color.Transparent;
            Fade(Color.Transparent, Color.White, method, span);
        }

        /// <summary>
        /// Stops the fade effect. Does not reset the color of the scene.
        /// </summary>
        public void StopFade() {
            // The scene colour is left as it is, so stopping mid-fade freezes the colour at its
            // current value.
            fadeRange = null;
            fadeCurrent = 0;
            fadeTotal = 0;
        }

        /// <summary>
        /// Replaces all references to a resource in this resource collection with the new resource.
        /// </summary>
        /// <param name="current">Path to resource being replaced.</param>
        /// <param name="newResource">Path to desired new resource.</param>
        public override void UpdateResource(string current, Entity newResource) {
            base.UpdateResource(current, newResource);
            foreach(LayerEffect effect in memberEffects) {
                effect.UpdateResource(Game, current, newResource);
            }
        }

        /// <summary>
        /// Starts the scene if you've stopped it, calls onto all child elements using Module.Start()
        /// </summary>
        public virtual void Start() {

        }

        /// <summary>
        /// Stops the scene, calls onto all child elements using Module.Stop()
        /// </summary>
        public virtual void Stop() {

        }

        /// <summary>
        /// Activates the scene.
        /// </summary>
        public void Activate() {
            // The flags are set before Start so that Start sees the scene already active.
            this.Visible = true;
            this.Enabled = true;
            Start();
        }

        /// <summary>
        /// Deactivates the scene.
        /// </summary>
        public void Deactivate() {
            // The flags are cleared before Stop so that Stop sees the scene already inactive.
            this.Visible = false;
            this.Enabled = false;
            Stop();
        }

        /// <summary>
        /// Advances game go a certain number of frames ignoring elapsed game time.
        /// </summary>
        public void Advance(int frames) {
            EvnelinGame game = Game;
            for(int i = 0; i < frames; i++) {
                // Each frame uses the single-frame state object, so every step advances one frame
                // regardless of real elapsed time. A frame count of zero or less runs no updates.
                Update(game.singleFrameStateObject);
            }
        }

        /// <summary>
        /// Converts the scene to a render target actor. This holder is useful for capturing screen state
        /// and using it as a basis for scene transitions. You MUST manually dispose the render target object
        /// by calling Dispose or the graphics contents will remain in memory until the game exits.
        /// </summary>
        public RenderTargetActor ToRenderTargetActor(int width, int height) {
            // The capture is first rendered at the project render resolution so that layers and
            // cameras lay out as they do on screen. It is then scaled to the requested size below.
            RenderTargetActor intermediate = RenderTargetActor.Create(Game, Game.memberProject.RenderResolution.Width, Game.memberProject.RenderResolution.Height);
            // The swap chain is ensured before BeginRendering, because this method can be called
            // outside the normal draw cycle.
            Game.Renderer.EnsureSwapChain();
            Game.Renderer.BeginRendering();
            this.Draw(Game.stationaryStateObject, true, intermediate.RenderTarget);
            Game.Renderer.EndRendering();

            // A top-left hot spot and pivot, with the location at the origin, make ScaleToSize map
            // the intermediate image exactly onto the final target's bounds.
            intermediate.SetHotSpot(HandlePosition.TopLeft);
            intermediate.SetPivotPoint(HandlePosition.TopLeft);
            intermediate.ScaleToSize(width, height);
            intermediate.Location = new Vector2(0);

            RenderTargetActor final = RenderTargetActor.Create(Game, width, height);
            final.Target();
            final.DrawTo(intermediate);
            final.Untarget();

            // Only the intermediate target is released here. The returned actor belongs to the
            // caller, who must dispose it.
            intermediate.Dispose();
            return final;
        }

        /// <summary>
        /// Converts the scene to a render target actor using the game's render target resolution. This holder is useful for capturing screen state
        /// and using it as a basis for scene transitions. You MUST manually dispose the render target object
        /// by calling Dispose or the graphics contents will remain in memory until the game exits.
        /// </summary>
        public RenderTargetActor ToRenderTargetActor() {
            int width = Game.memberProject.memberRenderResolution.Width;
            int height = Game.memberProject.memberRenderResolution.Height;

            return ToRenderTargetActor(width, height);
        }

        /// <summary>
        /// Sets the parent and game properties for the scene and references sub elements.
        /// </summary>
        public void Reference(EvnelinGame game, Module module) {
            memberParent = module;
            memberLayers.Reference(game, this);
        }

        /// <summary>
        /// Resets the parent and game properties for the scene and dereferences sub elements.
        /// </summary>
        public void Dereference() {
            memberParent = null;
            memberLayers.Dereference();
        }

        /// <summary>
        /// Gets the enumerator used to enumerate the collection.
        /// </summary>
        public IEnumerator<Layer> GetEnumerator() {
            foreach(Layer layer in memberLayers) {
                yield return layer;
            }
        }

        /// <summary>
        /// Gets the enumerator used to enumerate the collection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            // Only the generic enumerator is supported. A foreach typed against Scene binds to the
            // generic GetEnumerator.
            throw new NotSupportedException("Enumeration through non generics is not supported.");
        }

        /// <summary>
        /// Writes schema based XML data that represents this scene in the specified element.
        /// </summary>
        public override void WriteXml(XmlElement element) {
            base.WriteXml(element);

            XmlDocument doc = element.OwnerDocument;

            XmlTransformer.AddElement(element, "Enabled", memberEnabled);
            XmlTransformer.AddElement(element, "Visible", memberVisible);
            XmlTransformer.AddElement(element, "CompositingMode", memberCompositingMode);
            XmlTransformer.AddElement(element, "BaseType", memberBaseType);
            XmlTransformer.AddElement(element, "Layers", memberLayers);
            XmlTransformer.AddElement(element, "Cameras", memberCameras);
            XmlTransformer.AddElement(element, "Color", memberColor);
            XmlTransformer.AddElement(element, "Effects", memberEffects);
            XmlTransformer.AddElement(element, "CompositingBlender", memberCompositingBlender);
            XmlTransformer.AddElement(element, "World", World);
        }

        /// <summary>
        /// Reads schema based XML data into this resource from a stream.
        /// </summary>
        public override void ReadXml(XmlElement element) {
            base.ReadXml(element);

            XmlDocument doc = element.OwnerDocument;

            // Elements that are absent keep their current values, and unknown element names are
            // ignored. Child order in the XML does not matter.
            for(XmlNode node = element.FirstChild; node != null; node = node.NextSibling) {
                if(node.NodeType == XmlNodeType.Element) {
                    XmlElement current = (XmlElement)node;
                    switch(node.Name) {
                        case "Enabled":
                            memberEnabled = current.ReadElementBoolean(true);
                            break;
                        case "Visible":
                            memberVisible = current.ReadElementBoolean(true);
                            break;
                        case "CompositingMode":
                            memberCompositingMode = current.ReadElementEnum<CompositingMode>();
                            break;
                        case "Color":
                            memberColor = current.ReadElementColor();
                            break;
                        case "BaseType":
                            memberBaseType = current.ReadElementString();
                            break;
                        case "Layers":
                            // A new collection replaces the existing one, so layers present before
                            // reading are discarded.
                            memberLayers = new LayerCollection(this, Engine.memberCapacities.memberLayer);
                            memberLayers.ReadXml(current);
                            break;
                        case "Cameras":
                            // Replacing the collection drops the default camera that was added in
                            // the constructor.
                            memberCameras = new CameraCollection(this);
                            memberCameras.ReadXml(current);
                            break;
                        case "Effects":
                            memberEffects = new LayerEffectCollection(this, Engine.memberCapacities.memberEffect);
                            memberEffects.ReadXml(current);
                            break;
                        case "CompositingBlender":
                            Blender blend = new Blender();
                            blend.ReadXml(current);
                            // This goes through the property setter, so the blender is assigned
                            // only when it is not null.
                            CompositingBlender = blend;
                            break;
                        case "World":
                            World world = new World();
                            world.ReadXml(current);
                            World = world;
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Writes binary data that represents this resource to the specified writer.
        /// </summary>
        public override void BinarySerialize(BinaryWriter writer) {
            base.BinarySerialize(writer);
            writer.Write(Enabled);
            writer.Write(Visible);
            writer.Write(this.CompositingMode);
            writer.Write(CompositingBlender);
            writer.Write(Color);
            writer.Write(World);
            writer.Write(Effects);

            // Each count is written ahead of its items so that the reader knows how many records
            // follow.
            writer.Write(Cameras.Count);
            foreach(Camera camera in Cameras) {
                camera.BinarySerialize(writer);
            }

            writer.Write(Layers.Count);
            foreach(Layer layer in Layers) {
                layer.BinarySerialize(writer);
            }
        }

        /// <summary>
        /// Reads binary data into this resource from a stream.
        /// </summary>
        public override void BinaryDeserialize(BinaryReader reader) {
            // Fields must be read in exactly the order BinarySerialize writes them: flags, mode,
            // blender, colour, world, effects, then the counted cameras and the counted layers.
            base.BinaryDeserialize(reader);
            this.memberEnabled = reader.ReadBoolean();
            this.memberVisible = reader.ReadBoolean();
            this.memberCompositingMode = reader.ReadEnum<CompositingMode>();
            this.memberCompositingBlender = reader.ReadBlender();
            this.memberColor = reader.ReadColor();
            this.memberWorld = reader.ReadWorld();
            this.memberEffects = reader.ReadLayerEffectCollection(this);

            // Cameras are cleared so that the default camera does not precede the deserialized
            // ones.
            memberCameras = new CameraCollection(this);
            memberCameras.Clear();

            int cameraCount = reader.ReadInt32();
            for(int counter = 0; counter < cameraCount; counter++) {
                Camera camera = new Camera();
                camera.BinaryDeserialize(reader);
                memberCameras.Add(camera);
            }

            int layerCount = reader.ReadInt32();
            for(int counter = 0; counter < layerCount; counter++) {
                Layer layer = new Layer();
                layer.BinaryDeserialize(reader);
                // Each layer's parent is set on the layer, and the layer is added to the current
                // layer collection.
                layer.memberParent = this;
                memberLayers.Add(layer);
            }
        }
    }
}
