using System;

using System.ComponentModel;
using System.IO;
using System.Xml;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Evnelin
{
	/// <summary>
	/// Represents an actor supporting one or many graphic frames. SpriteActor supports cropping and can be animated.
	/// </summary>
	[Serializable]
	public class SpriteActor : Actor, IColorSupported

	{
		/// <summary>
		/// Initializes a new instance of the SpriteActor class.
		/// </summary>
		public SpriteActor()
			: base()

		{
		}

		/// <summary>
		/// Initializes a new instance of the SpriteActor class using the specified graphic and index.
		/// </summary>
		/// <param name="graphic">The graphic to render.</param>
		/// <param name="index">The index of the frame to render from the graphic.</param>
		public SpriteActor(Graphic graphic, int index)
			: base()

		{
			memberGraphicName = graphic.QualifiedName;
			memberModule = graphic.memberParent;
			memberFrameIndex = index;
			memberTexture = graphic.Texture;
			area = graphic.Frames[index].Rectangle;
		}

		/// <summary>
		/// Initializes a new instance of the SpriteActor class with layer, graphic name and frame index properties.
		/// </summary>
		/// <param name="layer">The parent layer.</param>
		/// <param name="graphicName">The qualified name of the graphic to render.</param>
		/// <param name="frameIndex">The index of the frame to render from the graphic</param>
		public SpriteActor(Layer layer, string graphicName, int frameIndex)
		{
			memberFrameIndex = frameIndex;
			memberParent = layer;
			GraphicName = graphicName;
		}

		/// <summary>
		/// Initializes a new instance of the SpriteActor class with a graphic name and frame index.
		/// </summary>
		/// <param name="graphicName">The qualified name of the graphic to render.</param>
		/// <param name="frameIndex">The index of the frame to render from the graphic</param>
		public SpriteActor(string graphicName, int frameIndex)
		{
			memberFrameIndex = frameIndex;
			GraphicName = graphicName;
		}

		/// <summary>
		/// Initializes a new instance of the SpriteActor class.
		/// </summary>
		/// <param name="graphicName">The qualified name of the graphic to render.</param>
		public SpriteActor(string graphicName)
			: base()

		{
			GraphicName = graphicName;
		}

		/// <summary>
		/// Initializes a new instance of the SpriteActor class.
		/// </summary>
		/// <param name="layer">The parent layer.</param>
		public SpriteActor(Layer layer)
			: base()

		{
			memberParent = layer;
		}

		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Editor("Evnelin.GameEditor.Design.GraphicPickerTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[Description("Gets or sets the name of the graphic used to render for this sprite")]
		[DisplayName("Graphic")]
		public string GraphicName
		{
			get { return memberGraphicName; }
			set
			{
				memberGraphicName = value;
				// Changing the name re-resolves the texture and frame rectangle straight away, but
				// only when the actor's layer is attached to a game.
				ReferenceGraphic();
			}
		}

		[Browsable(false)]
		public Graphic Graphic
		{
			get
			{ return memberModule.memberParent.Modules.FindGraphic(memberGraphicName); }
		}

		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue(0)]
		[Description("Gets or sets the zero-based index of the frame to render ")]
		[DisplayName("Frame Index")]
		public int FrameIndex
		{
			get { return memberFrameIndex; }
			set
			{
				memberFrameIndex = value;
				// Setting an index of -1 or one past the last frame leaves the texture null, so
				// the placeholder image is drawn.
				ReferenceGraphic();
			}
		}

		[Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[DisplayName("Color")]
		[Description("Gets or sets the color to render the sprite")]
		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue(typeof(Color), "255,255,255,255")]
		public Color Color
		{
			get
			{
				return memberColor;
			}
			set
			{
				memberColor = value;
				// Drawing uses the premultiplied colour, so every change has to refresh it here.
				memberColorMultiplied = Utility.PreMultiply(value);
			}
		}


		[Browsable(true)]
		[Description("Values for cropping around the texture used to render the sprite.")]
		[Category("Appearance")]
		[DisplayName("Crop")]
		[DefaultValue(typeof(Crop), "0, 0, 0, 0")]
		public Crop Crop { get; set; }

		[DisplayName("Alpha")]
		[DefaultValue(1.0f)]
		[Description("The alpha transparency of the sprite. 0 is transparent, 1 is opaque.")]
		[Category("Appearance")]
		[Browsable(false)]
		public float Alpha
		{
			// Alpha is derived from the colour's A byte. Setting it goes through Color so the
			// premultiplied copy stays in step; values outside 0..1 wrap when cast to a byte.
			get { return (float)memberColor.A / 255f; }
			set
			{
				Color color = memberColor;
				color.A = (byte)(value * 255);
				this.Color = color;
			}
		}

		[Editor("Evnelin.GameEditor.Design.FlagsEnumTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[Browsable(true)]
		[DefaultValue(SpriteEffects.None)]
		[DisplayName("SpriteEffects")]
		[Description("Very simple sprite effects to apply to the actor.")]
		[Category("Appearance")]
		public SpriteEffects SpriteEffects
		{
			get { return memberSpriteEffects; }
			set { memberSpriteEffects = value; }
		}

		[Browsable(false)]
		[Description("Gets the texture referenced by the actor. May not be populated until a GraphicName is specified.")]
		[Category("Appearance")]
		[DisplayName("Texture")]
		[DefaultValue(null)]
		public Texture2D Texture
		{
			get { return memberTexture; }
		}

		[Browsable(false)]
		[DisplayName("Size")]
		[Description("Gets the actual size of the sprite. This is normally it's actual texture size and width.")]
		[Category("Appearance")]
		public override Size Size
		{
			get
			{
				// Without a texture the size falls back to 100x100 so the placeholder image still
				// has a usable extent.
				if (memberTexture == null) return new Size(100, 100);
				return new Size(area.Width, area.Height);
			}
		}

		[Description("The mode the SpriteActor should render in. In Tiled mode Scale is used to determine the number of tiles and each graphic is rendered 1:1. Also, Cropping is disabled in Tiled mode.")]
		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue(SpriteActorMode.Standard)]
		[DisplayName("Mode")]
		public SpriteActorMode Mode
		{
			get { return memberMode; }
			set { memberMode = value; }
		}

		/// <summary>
		/// Initializes a new instance of the SpriteActor class from a texture.
		/// </summary>
		/// <param name="texture">The texture to draw.</param>
		/// <returns>A SpriteActor instance rendering the whole texture.</returns>
		public static SpriteActor Create(Texture2D texture)
		{
			return new SpriteActor()

			{
				memberTexture = texture,
				area = new Rectangle(0, 0, texture.Width, texture.Height)
			};
		}


		/// <summary>
		/// Initializes a new instance of the SpriteActor class with the specified graphicName and index of
		/// the frame of the graphic to render.
		/// </summary>
		/// <param name="graphicName">The qualified name of the graphic to render.</param>
		/// <param name="index">The frame within the graphic to render.</param>
		/// <returns>A SpriteActor instance. If the graphicName is invalid the size will likely be improper.</returns>
		public static SpriteActor Create(string graphicName, int index)
		{
			return Create(graphicName, index, null);
		}

		/// <summary>
		/// Initializes a new instance of the SpriteActor class with a specified graphicName and index of
		/// the frame of the graphic to render.
		/// </summary>
		/// <param name="graphicName">The qualified name of the graphic to render.</param>
		/// <param name="index">The frame within the graphic to render.</param>
		/// <param name="layer">The parent layer.</param>
		/// <returns>A SpriteActor instance. If the graphicName is invalid the size will likely be improper.</returns>
		public static SpriteActor Create(string graphicName, int index, Layer layer)
		{
			SpriteActor actor = new SpriteActor(graphicName, index);
			if (layer != null)
			{
				// The graphic can only be resolved once the layer is attached to a game; otherwise
				// the texture stays null until Reference is called.
				if (layer.Parent != null && layer.Parent.Game != null)
					actor.Reference(layer.Parent.Game, layer.Parent.Parent, layer);
				layer.Actors.Add(actor);
			}
			return actor;
		}

		/// <summary>
		/// Updates the actor in the specified state.
		/// </summary>
		/// <param name="state">The UpdateState instance to use.</param>
		public override void Update(UpdateState state)
		{
			base.Update(state);
		}

		/// <summary>
		/// Draws the actor.
		/// </summary>
		/// <param name="state">The state to use while drawing.</param>
		/// <param name="camera">The camera to use while drawing.</param>
		/// <param name="allowDebugRender">If set to <c>true</c> debug rendering will occur if enabled.</param>
		public override void Draw(UpdateState state, Camera camera, bool allowDebugRender)
		{
			if (memberVisible || Engine.memberDesignMode)
			{
				Vector2 pos = (memberLocation - memberHotSpot) + memberPivotPoint;
				if (memberLayoutRounding == LayoutRoundingMethod.ApplyRounding ||
					(memberLayoutRounding == LayoutRoundingMethod.UseGlobalSetting && state.memberGame.memberProject.memberGlobalLayoutRounding))
				{
					// Rounding to whole pixels keeps sprites from shimmering as they sit between
					// texels; it applies when the actor forces it or defers to a project setting
					// that is on.
					pos.X = (float)Math.Round(pos.X);
					pos.Y = (float)Math.Round(pos.Y);
				}

				Color color = memberColorMultiplied;
				if (memberParent != null && memberParent.memberCompositingMode == CompositingMode.Simple && memberParent.memberColor.A < 255)
				{
					// The layer's alpha scales all four channels, not just A, because the colour
					// is already premultiplied. For example, a layer alpha of 128 gives a percent
					// near 0.5, so a white sprite becomes about (127,127,127,127).
					float percent = memberParent.memberColor.A / 255f;
					color = new Color((byte)(color.R * percent), (byte)(color.G * percent), (byte)(color.B * percent), (byte)(color.A * percent));
				}

				Rectangle source = area;
				if (memberTexture == null)
				{
					EvnelinGame.DrawStockImage(
						StockImage.NoImage,
						state.memberRenderer.Sprites,
						pos,
						color,
						memberRotationRadians,
						memberHotSpot);
				}
				else
				{
					switch (memberMode)
					{
						case SpriteActorMode.Standard:
							// Cropping offsets the draw position by the left and top amounts so
							// the visible part stays where it sat in the uncropped sprite.
							if (Crop.hasValue)
							{
								Crop.CropRectangle(ref source);
								pos.X += Crop.memberLeft;
								pos.Y += Crop.memberTop;
							}
							state.memberRenderer.Sprites.Draw(
								memberTexture,
								pos,
								source,
								color,
								memberRotationRadians,
								memberPivotPoint,
								memberScale,
								memberSpriteEffects,
								0f);
							break;
						case SpriteActorMode.Tiled:
							{
								// Tiles are drawn at 1:1 and Scale only sets the area to fill. For
								// example, a 32x32 frame with Scale (2.5,1) fills 80x32 with two
								// full tiles and a 16-pixel-wide partial one.
								float tileWidth = source.Width;
								float tileHeight = source.Height;
								float width = tileWidth * memberScale.X;
								float height = tileHeight * memberScale.Y;
								float posX = pos.X;
								float posY = pos.Y;

								// A scale of zero or less gives no tiles. A frame of zero width or
								// height would never advance the loop.
								for (float y = 0; y < height; y += tileHeight)
								{
									for (float x = 0; x < width; x += tileWidth)
									{
										Rectangle tileSource = source;
										float localwidth = width - x;
										float localheight = height - y;
										// The last tile in a row or column is clipped to the
										// remaining space instead of overrunning it; the cast
										// truncates fractional pixels.
										if (localwidth < tileWidth)
											tileSource.Width = (int)localwidth;
										if (localheight < tileHeight)
											tileSource.Height = (int)localheight;
										state.memberRenderer.Sprites.Draw(
											memberTexture,
											new Vector2(posX + x, posY + y),
											tileSource,
											color,
											memberRotationRadians,
											memberPivotPoint,
											Vector2.One,
											memberSpriteEffects,
											0f);
									}
								}
							}
							break;
					}
				}
			}

			base.Draw(state, camera, allowDebugRender);
		}

		internal override SpriteEffects GetSpriteEffects() { return memberSpriteEffects; }

		/// <summary>
		/// Determines if the specified resource is in use by this instance.
		/// </summary>
		/// <param name="entity">The entity to check for usage.</param>
		/// <param name="index">The index to check for usage.</param>
		/// <returns>If the entity and index are in use, this method returns a value of true. For example,
		/// if this instance is a SpriteActor and it is using the a specified graphic and index, this method
		/// returns true.</returns>
		public override bool IsUsingResource(Entity entity, int index)
		{
			if (entity is Graphic)
			{
				// An index of -1 or less asks whether any frame of the graphic is in use;
				// otherwise only the matching frame counts.
				if (index > -1)
				{
					if (this.Graphic == entity)
						return this.memberFrameIndex == index;
				}
				else
				{
					if (this.Graphic == entity)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Discards the specified resource.
		/// </summary>
		/// <param name="entity">The entity to check for usage.</param>
		public override void DropResource(Entity entity)
		{
			if (IsUsingResource(entity, -1))
				this.GraphicName = "";
		}

		/// <summary>
		/// Discards the specified resource.
		/// </summary>
		/// <param name="entity">The entity to check for usage.</param>
		/// <param name="index">The index to check for usage.</param>
		public override void DropResource(Entity entity, int index)
		{
			// Negative indexes are ignored here; use the single-argument overload to drop a whole
			// graphic.
			if (index < 0) return;
			// Shallow copies share their resources, so they are left alone and only full instances
			// get their frames changed.
			if (IsShallowCopy == false)
			{
				if (IsUsingResource(entity, index) && index > -1 && this.memberFrameIndex == index)
					this.FrameIndex = -1;
			}
		}

		public override void RemapGraphicFrames(Graphic graphic, System.Collections.Generic.Dictionary<int, int> remaps)
		{
			if (IsShallowCopy == false)
			{
				// Frames missing from the map keep their index.
				if (IsUsingResource(graphic, -1) && remaps != null && remaps.Count > 0 && remaps.ContainsKey(memberFrameIndex))
					this.FrameIndex = remaps[memberFrameIndex];
			}
		}

		public override void UpdateResource(string current, Entity newResource)
		{
			base.UpdateResource(current, newResource);
			// This is an exact match on a renamed graphic. A module rename is passed with a
			// leading "@" and rewrites every graphic name under that module.
			if (newResource is Graphic && this.GraphicName == current)
			{
				this.GraphicName = ((Graphic)newResource).QualifiedName;
				return;
			}
			else if (newResource is Module && current.StartsWith("@"))
			{
				if (this.GraphicName != null && this.GraphicName.StartsWith(current + "\\"))
					this.GraphicName = Utility.RemapModule(newResource.Name, this.GraphicName);
			}
		}

		internal void ReferenceGraphic(EvnelinGame game)
		{
			// The texture is cleared first, so a missing graphic or an out-of-range frame leaves
			// the actor drawing the placeholder. The area keeps its previous value in that case.
			memberTexture = null;
			if (memberGraphicName != null)
			{
				Graphic graphic = game.Modules.FindGraphic(memberGraphicName);
				if (graphic != null)
				{
					if (memberFrameIndex > -1 && memberFrameIndex < graphic.Frames.Count)
					{
						memberTexture = graphic.Texture;
						area = graphic.Frames[memberFrameIndex].Rectangle;
					}
				}
			}
		}

		internal void ReferenceGraphic()
		{
			if (memberParent != null && memberParent.Parent != null && memberParent.Parent.Game != null)
				ReferenceGraphic(Parent.Parent.Parent.Parent);
		}

		public override void Reference(
			EvnelinGame game,
			Module module,
			Layer parent)
		{
			base.Reference(game, module, parent);
			ReferenceGraphic(game);
		}

		public override void Dereference()
		{
			base.Dereference();
			memberTexture = null;
		}

		#region protected

		protected override Actor ShallowCopyInternal()
		{
			SpriteActor actor;
			// In design mode a plain SpriteActor is always created, so editor copies never run
			// custom base types.
			actor = (SpriteActor)((string.IsNullOrEmpty(memberBaseType) || Engine.memberDesignMode) ? new SpriteActor() : Engine.CreateActorFromBaseType(memberBaseType));

			actor.area = area;
			// This goes through the Color property so the premultiplied colour is rebuilt for the
			// copy.
			actor.Color = memberColor;
			actor.memberFrameIndex = memberFrameIndex;
			actor.memberGraphicName = memberGraphicName;
			actor.memberSpriteEffects = memberSpriteEffects;
			actor.memberTexture = memberTexture;
			actor.memberMode = memberMode;
			actor.Crop = Crop;
			return actor;
		}

		protected override void AfterCopy()
		{
		}

		protected override Actor DeepCopyInternal()
		{
			// All copied fields are value types, strings or a shared texture, so the deep copy is
			// the same as the shallow copy.
			return ShallowCopyInternal();
		}

		protected internal override void OnGeometryChanged()
		{
		}

		protected override void OnCollisionDetectionChanged()
		{
		}

		#endregion
		#region serialization

		public override void WriteXml(System.Xml.XmlElement element)
		{
			base.WriteXml(element);

			XmlTransformer.AddElement(element, "GraphicName", memberGraphicName);
			XmlTransformer.AddElement(element, "FrameIndex", memberFrameIndex);
			XmlTransformer.AddElement(element, "Color", memberColor);
			XmlTransformer.AddElement(element, "SpriteEffects", memberSpriteEffects);
			XmlTransformer.AddElement(element, "Mode", memberMode);
			XmlTransformer.AddElement(element, "Crop", this.Crop);
		}

		public override void ReadXml(System.Xml.XmlElement element)
		{
			base.ReadXml(element);

			// Unknown child elements are skipped, and any field that is absent keeps its current
			// value.
			XmlNode node = element.FirstChild;
			while (node != null)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					XmlElement childElement = (XmlElement)node;
					switch (node.Name)
					{
						case "GraphicName":
							memberGraphicName = XmlTransformer.ReadElementString(childElement);
							break;
						case "FrameIndex":
							// A FrameIndex element that cannot be read falls back to frame 0.
							memberFrameIndex = XmlTransformer.ReadElementInt32(childElement, 0);
							break;
						case "Color":
							this.Color = XmlTransformer.ReadElementColor(childElement);
							break;
						case "SpriteEffects":
							memberSpriteEffects = XmlTransformer.ReadElementEnum<SpriteEffects>(childElement);
							break;
						case "Mode":
							memberMode = XmlTransformer.ReadElementEnum<SpriteActorMode>(childElement);
							break;
						case "Crop":
							this.Crop = XmlTransformer.ReadElementCrop(childElement);
							break;
					}
				}
				node = node.NextSibling;
			}
		}

		public override void BinarySerialize(BinaryWriter writer)
		{
			// The binary order must match BinaryDeserialize exactly: colour, frame, name, effects,
			// mode, crop.
			base.BinarySerialize(writer);
			writer.Write(this.Color);
			writer.Write(this.FrameIndex);
			writer.Write(this.GraphicName ?? "");
			writer.Write(this.SpriteEffects);
			writer.Write(this.Mode);
			writer.Write(this.Crop);
		}

		public override void BinaryDeserialize(BinaryReader reader)
		{
			base.BinaryDeserialize(reader);
			this.Color = reader.ReadColor();
			memberFrameIndex = reader.ReadInt32();
			// The name is set directly so it can be read before a parent exists. The texture is
			// resolved later by Reference.
			memberGraphicName = reader.ReadString();
			this.SpriteEffects = reader.ReadEnum<SpriteEffects>();
			memberMode = reader.ReadEnum<SpriteActorMode>();
			this.Crop = reader.ReadCrop();
		}

		#endregion

		internal string memberGraphicName;
		internal int memberFrameIndex;
		internal Color memberColor = new Color(255, 255, 255, 255);
		/// <summary>
		/// This starts as opaque white, matching the premultiplied form of the default Color.
		/// </summary>
		internal Color memberColorMultiplied = new Color(255, 255, 255, 255);		
		internal SpriteEffects memberSpriteEffects = SpriteEffects.None;
		/// <summary>
		/// This is the source rectangle of the current frame inside the texture.
		/// </summary>
		Rectangle area = new Rectangle();
		internal Texture2D memberTexture;
		internal SpriteActorMode memberMode = SpriteActorMode.Standard;
	}
}
