using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
namespace Evnelin {

	////<summary>
	////Represents an actor in Evnelin.
	////An actor is anything with a position on the screen that can be seen.
	////</summary>
    [Serializable]
    public class RenderTargetActor : Actor, IDisposable, IColorSupported {
		static Blender defaultBlender = new Blender(BlenderPreset.Alpha);
        static Camera defaultCamera = new Camera();
		bool userSetRenderTarget;
		EvnelinRenderTarget memberRenderTarget;
		bool targeted = false;
		Camera camera;
		SpriteBatch targetBatch;

		////<summary>
		////Initializes a new instance of the Actor class.
		////</summary>
		internal RenderTargetActor() {
		}

		[Browsable(false)]
		[Category("Appearance")]
		[DisplayName("RenderTarget")]
		[DefaultValue(null)]
		[Description("Gets or sets the render target the actor uses to render to the screen.")]
		public EvnelinRenderTarget RenderTarget {
			get {
				return memberRenderTarget;
			}
			set {
				// Only a target made by Create is owned and disposed here; once any value is
				// assigned, the actor stops owning its target, so neither this setter nor Dispose
				// will release it.
				if (!userSetRenderTarget && memberRenderTarget != null) {
					memberRenderTarget.Dispose();
				}
				memberRenderTarget = value;
				userSetRenderTarget = true;
			}
		}

		[DefaultValue(null)]
		[Browsable(false)]
		[Category("Appearance")]
		[DisplayName("Texture")]
		[Description("Gets the texture referenced by the actor.")]
		public Texture2D Texture {
			get {
				if (memberRenderTarget == null) {
					return null;
				} else {
					return memberRenderTarget.GetTexture();
				}
			}
		}

		// 255, 255, 255, 255, for sure in the New() we are assuming this!
		[DefaultValue(typeof(Color), "255,255,255,255")]
		[DisplayName("Color")]
		[Description("Gets or sets the color to render the target")]
		[Category("Appearance")]
		[Browsable(true)]
		[Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
		public Color Color {
			get {
				return memberColor;
			}
			set {
				memberColor = value;
				// The premultiplied copy is what Draw uses, so change the color only through this
				// setter to keep both fields in step.
				memberColorMultiplied = Utility.PreMultiply(value);
			}
		}
		
		[DefaultValue(1.0f)]
		[DisplayName("Alpha")]
		[Category("Appearance")]
		[Browsable(false)]
		[Description("The alpha transparency of the sprite. 0 is transparent, 1 is opaque.")]
		public float Alpha {
			get {
				return (float)memberColor.A / 255.0f;
			}
			set {
                Color c = memberColor;
				// Expects 0 to 1; the cast truncates, so 0.5 gives 127, not 128.
				c.A = (byte)(value * 255.0f);
				// Goes through Color so the premultiplied copy is refreshed too.
				Color = c;
			}
		}

		// spriteeffects
		[DefaultValue(SpriteEffects.None)]
		[DisplayName("SpriteEffects")]
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Very simple sprite effects to apply to the actor.")]
		[Editor("Evnelin.GameEditor.Design.FlagsEnumTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
		public SpriteEffects SpriteEffects {
			get {
				return memberSpriteEffects;
			}
			set {
				memberSpriteEffects = value;
			}
		}

		[Browsable(false)]
		[Category("Appearance")]
		[DisplayName("Size")]
		[Description("Gets the actual size of the render target. This is normally it's actual texture size and width.")]
		public override Size Size {
			get {
				if (memberRenderTarget == null) {
					return new Size(100, 100);
				}
				return new Size(memberRenderTarget.Width, memberRenderTarget.Height);
			}
		}

		internal SpriteEffects memberSpriteEffects;
        internal Color memberColor = new Color(255, 255, 255, 255);
        internal Color memberColorMultiplied = new Color(255, 255, 255, 255);

        EvnelinGame initialGame;
        #region Interface
        ////<summary>
        ////Creates an instance of a RenderTargetActor using the given EvnelinGame object.
        ////</summary>
        public static RenderTargetActor Create(EvnelinGame game, int width, int height) {
			RenderTargetActor actor = new RenderTargetActor();

			actor.initialGame = game;
			// PreserveContents keeps earlier painting when the target is bound again, so strokes
			// build up across Target/Untarget pairs.
			actor.memberRenderTarget = new EvnelinRenderTarget(game, width, height, RenderTargetUsage.PreserveContents);
			// Starts the image fully transparent, so unpainted areas show what lies behind the
			// actor.
			actor.memberRenderTarget.TargetAndClear(Color.Transparent);
			actor.memberRenderTarget.Untarget();
			// Marks the target as owned by this actor so Dispose releases it.
			actor.userSetRenderTarget = false;

			return actor;
		}

		public override EvnelinGame Game {
			get {
				// The game given to Create wins, so Target and the drawing calls can reach a
				// graphics device before the actor is referenced into a layer.
				if (initialGame != null) {
					return initialGame;
				}
				return base.Game;
			}
		} 

		public override void Update(UpdateState state) {
			// just call base
			base.Update(state);
		}

		public override void Draw(UpdateState state, Camera camera, bool allowDebugRender) {
			// In design mode hidden actors are still drawn so they can be selected.
			if (memberVisible || Engine.memberDesignMode) {
				Vector2 drawLocation = memberLocation - memberHotSpot + memberPivotPoint;

				if ((memberLayoutRounding == LayoutRoundingMethod.ApplyRounding
					|| (memberLayoutRounding == LayoutRoundingMethod.InheritsFromProject && state.memberGame.memberProject.memberGlobalLayoutRounding))) {
					// Round the drawlocation to keep it integral. This makes pixel graphics not "shudder"
					drawLocation.X = (float)Math.Round(drawLocation.X);
					drawLocation.Y = (float)Math.Round(drawLocation.Y);
				}

                Color color = memberColorMultiplied;
				// if the user hasn't assigned a render target, the texture will be null and
				// we should draw the "no image" stock image
				Texture2D texture = Texture;
				if (texture != null) {
					// The source rectangle covers the whole target, so the full image is always
					// shown.
					state.memberRenderer.Sprites.Draw(texture, drawLocation, new Rectangle(0, 0, memberRenderTarget.Width, memberRenderTarget.Height), color, memberRotationRadians, memberPivotPoint, memberScale, memberSpriteEffects, 0);
				} else {
					EvnelinGame.DrawStockImage(StockImage.NoImage, state.memberRenderer.Sprites, drawLocation, color, memberRotationRadians, memberHotSpot);
				}
			}

			base.Draw(state, camera, allowDebugRender);
		}
        #endregion

        #region App Interface
        public void Target() {
			Target(defaultCamera, defaultBlender);
		}

		public void Target(Blender blender) {
            Target(defaultCamera, blender);
		}

		public void Target(Camera camera) {
			Target(camera, defaultBlender);
		}

		public void Target(Camera camera, Blender blender) {
			// Target and Untarget must alternate; a second Target without Untarget would lose the
			// swapped-out renderer batch.
			if (targeted) {
				throw new EvnelinException("You must call Untarget after Target has been called and all painting has been performed.");
			}
			memberRenderTarget.Target();
			targetBatch = new SpriteBatch(Game.GraphicsDevice);
			targetBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, camera.GetMatrix());
			// Applied after Begin so that, in Immediate mode, the blender's device state takes the
			// place of the AlphaBlend state Begin has just set.
			blender.Apply(Game.GraphicsDevice);
			// Swaps the target batch in as the renderer's sprite batch, so anything drawn through
			// Renderer.Sprites lands on the render target until Untarget swaps it back.
			targetBatch = Game.Renderer.SwapSprites(targetBatch);
			this.camera = camera;

			targeted = true;
		}

		public void Untarget() {
			if (!targeted) {
				throw new EvnelinException("You must call Target before Untarget. You cannot untarget if you have not previously targeted the actor.");
			}
			// The batch must be swapped back before End, otherwise the renderer would keep handing
			// out a disposed batch.
			targetBatch = Game.Renderer.SwapSprites(targetBatch);
			targetBatch.End();
			targetBatch.Dispose();
			targetBatch = null;

			memberRenderTarget.Untarget();
			targeted = false;
		}

		public void Clear(Color color) {
			if (!targeted) {
				throw new EvnelinException("You must call Target before calls to Clear so that the render target is correctly initialized on the device.");
			}
			Game.stationaryStateObject.memberGraphicsDevice.Clear(color);
		}

		public void RenderTexture(Texture2D texture, int x, int y, Color color) {
			if (!targeted) {
				throw new EvnelinException("You must call Target before calls to RenderTexture so that the render target is correctly initialized on the device.");
			}
			Game.stationaryStateObject.Renderer.Sprites.Draw(texture, new Rectangle(x, y, texture.Width, texture.Height), color);			
		}

		// draw an actor to the render target, centered at some location
		public void DrawTo(Actor actor, Vector2 newLocation) {
			if (!targeted) {
				throw new EvnelinException("You must call Target before calls to DrawTo so that the render target is correctly initialized on the device.");
			}
			// store old location and temporarily change it
			Vector2 oldLocation = actor.memberLocation;
			// Moved only for this one draw and put back afterwards, so the actor's own location is
			// unchanged once DrawTo returns.
			actor.memberLocation = newLocation;

			// draw the actor
			actor.Draw(Game.stationaryStateObject, camera, false);

			// restore temporary changed location
			actor.memberLocation = oldLocation;
		}

		// draw an actor to the render target at it's current location
		public void DrawTo(Actor actor) {
			if (!targeted) {
				throw new EvnelinException("You must call Target before calls to DrawTo so that the render target is correctly initialized on the device.");
			}
			// draw the actor
			actor.Draw(Game.stationaryStateObject, defaultCamera, false);

		}

		#endregion

		#region Engine Interface
		////<summary>
		////Initializes this objects references and prepares it for being used in a runtime
		////application. This function is automatically called once it's created and placed
		////into the game state objects and you should never call this function.
		////</summary>
		////<remarks>This function is declared as "virtual" and may be overridden in custom objects.</remarks>
		////<param name="game">The runtime object controlling the engine.</param>
		public override void Reference(EvnelinGame game, Module module, Layer parent) {
			base.Reference(game, module, parent);
		}

		public override void Dereference() {
			base.Dereference();
		}

		////<summary>
		////Copies this actor and all inherited infomation into the provided 
		////actor reference. The shallow copy function is expected to create a new
		////object of the same type as this actor and call this function to copy data
		////into that object.
		////</summary>
		////<param name="newObject">
		////The newly created actor to copy information into.
		////</param>
		protected override Actor ShallowCopyInternal() {
            throw new EvnelinException("RenderTargetActor objects cannot be copied.");
		}

		protected override Actor DeepCopyInternal() {
			// A deep copy is refused the same way, since the shallow copy always throws.
			return ShallowCopyInternal();
		}


		#endregion

		#region Serialization
		////<summary>
		////Writes the inherited properties of this actor to an XML element. The element used
		////will be of element type "Actor" and the inheriting objects may call this function and then
		////append their own properties into the element. This is expected to be called from the serializer,
		////if you are using a custom serialized. NEVER CALL THIS DIRECTLY.
		////</summary>
		////<param name="element">The element to write into. This should be of element type "Actor".</param>
		public override void WriteXml(XmlElement element) {
			base.WriteXml(element);
			XmlDocument document = element.OwnerDocument;

			XmlTransformer.AddElement(element, "Color", memberColor);

			// write all the properties of this actor into the element
			XmlTransformer.AddElement(element, "SpriteEffects", memberSpriteEffects);
		}

		////<summary>
		////Reads the inherited properties of this actor from an XML element. The element used
		////will be of element type "Actor" and the inheriting objects may call this function and then
		////read their own properties from the element. This is expected to be called from the deserializer,
		////if you are using a custom deserializer. NEVER CALL THIS DIRECTLY.
		////</summary>
		////<param name="element">The element to read from. This should be of element type "Actor".</param>
		public override void ReadXml(XmlElement element) {
			base.ReadXml(element);
			XmlDocument document = element.OwnerDocument;

			for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling) {
				// we have found a matching property! we can now assign a special value to the target since
				// we know what it is we are looking for.
				if (node.NodeType == XmlNodeType.Element) {
					XmlElement subElement = (XmlElement)node;
					// Unknown elements are ignored, and a property whose element is missing keeps
					// its current value.
					switch (node.Name) {
						case "Color":
							// Assigned through the property so the premultiplied color is
							// refreshed as well.
							Color = XmlTransformer.ReadElementColor(subElement);
							break;
						case "SpriteEffects":
							memberSpriteEffects = XmlTransformer.ReadElementEnum<SpriteEffects>(subElement);
							break;
					}
				}
			}
			
		}
		#endregion

		#region IDisposable

		// dispose of any texture objects we are using
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				// dispose of the render target we created ourselves
				if (!userSetRenderTarget && memberRenderTarget != null) {
					memberRenderTarget.Dispose();
					// Cleared so a second Dispose does nothing to the target.
					memberRenderTarget = null;
				}
			}
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~RenderTargetActor() {
			// From the finalizer nothing is released, since the target is a managed object that
			// may already be finalized.
			Dispose(false);
		}
		#endregion

	}
}
