/*
 * Drives each frame's drawing through a swap chain of render targets. BeginRendering fixes the
 * resolution and area and clears the scene and final targets. Scenes and layers are then bracketed
 * by BeginScene/EndScene and BeginLayer/EndLayer. A layer draws straight to the scene, custom or
 * final target, or, under extra compositing, into swap target 0, runs its effects between two swap
 * targets and composites the result. Boolean flags check call order and record which targets were
 * already cleared. Queued debug lines are drawn in one batch before EndRendering stretches the
 * final target onto the back buffer.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Evnelin.Transitions;
using Evnelin.Effects;
#endregion

namespace Evnelin
{
	public sealed class Renderer : IDisposable
	{
		#region Privates

		BasicEffect effect;
		/// <summary>
		/// Pairing flags that make the Begin/End methods throw when called out of order.
		/// </summary>
		Boolean hasBegunLayer = false;
		Boolean hasBegunRendering = false;
		Boolean hasBegunScene = false;
		Boolean isDisposed;
		LineBrush lineBrush;
		SpriteBatch memberSprites;
		GraphicsDevice memberGraphicsDevice;
		EvnelinGame memberGame;
		/// <summary>
		/// Filled by DrawLine, DrawRectangle and DrawCrosshair, and drawn then emptied by
		/// EndRendering.
		/// </summary>
		List<RenderLine> memberLines = new List<RenderLine>();

		Size currentRenderResolution;
		Rectangle currentRenderArea;
		RendererSwapChain chain;
		/// <summary>
		/// Once-per-pass clear flags. The final target is cleared only the first time it is
		/// targeted after BeginRendering, and the scene and custom targets once per BeginScene, so
		/// later layers draw over earlier ones instead of wiping them.
		/// </summary>
		bool finalCleared;
		bool customTargetCleared;
		/// <summary>
		/// True while the custom target is current, so TargetCustomWithInitialClear skips
		/// re-targeting; the other target helpers reset it.
		/// </summary>
		bool customTargeted;
		bool sceneCleared;
		CompositingMode sceneCompositingMode;
		EvnelinRenderTarget customTarget;
		/// <summary>
		/// Alpha preset used for the final blit to the back buffer and in the camera quick render.
		/// </summary>
		readonly Blender finalBlender = new Blender( BlenderPreset.Alpha );


		/// <summary>
		/// Batch settings saved by BeginLayer so SubEndLayerSprites and SubBeginLayerSprites can
		/// end and restart the layer's batch with identical state.
		/// </summary>
		SpriteSortMode lastSpriteSortMode;
		BlendState lastBlendState;
		SamplerState lastSamplerState;
		Effect lastEffect;
		Matrix lastMatrix;

		#endregion

		#region Constructors

		public Renderer( EvnelinGame game )
		{
			if( game == null )
			{
				throw new ArgumentNullException( "game" );
			}

			memberGame = game;
			memberGraphicsDevice = game.GraphicsDevice;
			memberSprites = new SpriteBatch( memberGraphicsDevice );
			lineBrush = new LineBrush( 1, Color.White );
			lineBrush.Load( memberGraphicsDevice );

			effect = new BasicEffect( memberGraphicsDevice );
			effect.VertexColorEnabled = true;
			// Pixel-space projection with origin at top-left and y pointing down, sized from the
			// viewport at construction; nothing in this class changes it later.
			effect.Projection = Matrix.CreateOrthographicOffCenter( 0, memberGraphicsDevice.Viewport.Width, memberGraphicsDevice.Viewport.Height, 0, 0, 1 );
		}

		#endregion

		#region Properties

		public SpriteBatch Sprites
		{
			get { return memberSprites; }
			set { memberSprites = value; }
		}

		internal List<RenderLine> Lines
		{
			get { return memberLines; }
		}

		public GraphicsDevice GraphicsDevice
		{
			get
			{
				return memberGraphicsDevice;
			}
		}

		public EvnelinGame Game
		{
			get
			{
				return memberGame;
			}
		}

		public RendererSwapChain SwapChain
		{
			get { return chain; }
		}

		#endregion

		#region Methods: Public: Begin/End Rendering

		public void BeginQuickRender()
		{
			// Draws to whatever target is current and touches none of the swap-chain or pairing
			// flags.
			memberSprites.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise );
		}

		public void BeginQuickRender( Camera camera )
		{
			memberSprites.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, camera.GetMatrix() );
			finalBlender.Apply( GraphicsDevice );
		}

		public void EndQuickRender()
		{
			memberSprites.End();
		}

		public void EnsureSwapChain()
		{
			// The swap chain is created lazily on first need and then reused.
			if( chain == null )
			{
				chain = new RendererSwapChain( memberGame );
			}
		}

		public void BeginRendering()
		{
			EnsureSwapChain();
			BeginRendering( memberGame.memberProject.memberRenderResolution, memberGame.memberProject.memberRenderArea, chain );
		}

		public void BeginRendering( Size renderResolution, Rectangle renderArea, RendererSwapChain chain )
		{
			if( hasBegunRendering )
			{
				throw new InvalidOperationException( "EndRendering() must be called before BeginRendering() can be called again." );
			}

			currentRenderArea = renderArea;
			currentRenderResolution = renderResolution;
			this.chain = chain;
			finalCleared = false;
			hasBegunRendering = true;

			chain.Begin( renderResolution );
			// Clears whatever target is current, then the scene target gets its transparent clear
			// and the final target is selected last, so draws made before any BeginScene land on
			// the final target.
			memberGraphicsDevice.Clear( memberGame.memberProject.memberClearColor );
			TargetSceneWithInitialClear();
			TargetFinalWithInitialClear();
		}

		public void EndRendering()
		{
			EndRendering( true );
		}

		public void EndRendering( Boolean renderDown )
		{
			if( !hasBegunRendering )
			{
				throw new InvalidOperationException( "BeginRendering() must be called before EndRendering() can be called." );
			}

			hasBegunRendering = false;

			// With renderDown false only the flag is reset: queued lines stay in the list and
			// nothing reaches the back buffer.
			if( renderDown )
			{
				// The title-safe box is queued as lines, so the batch below draws it.
				if( Engine.memberShowTitleSafeArea == true )
				{
					var titleSafe = GraphicsDevice.Viewport.TitleSafeArea;
					this.DrawRectangle( new RectangleF( titleSafe.X, titleSafe.Y, titleSafe.Width, titleSafe.Height ), Color.Aquamarine );
				}
				if( memberLines.Count > 0 )
				{
					// finalCleared is already true here, so retargeting the final target does not
					// wipe what the frame drew.
					TargetFinalWithInitialClear();
					memberSprites.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone );
					foreach( var line in memberLines )
					{
						lineBrush.Draw( memberSprites, line.start, line.end, line.color );
					}
					memberLines.Clear();
					memberSprites.End();
				}
				var destination = this.currentRenderArea;
				// An empty render area means fill the whole back buffer; with a 1280x720 back
				// buffer the final target is stretched to (0,0,1280,720).
				if( destination == Rectangle.Empty )
				{
					destination = new Rectangle( 0, 0, this.memberGame.GraphicsDevice.PresentationParameters.BackBufferWidth, this.memberGame.GraphicsDevice.PresentationParameters.BackBufferHeight );
				}
				chain.TargetDefault();
				memberGraphicsDevice.Clear( memberGame.memberProject.memberClearColor );
				// Point sampling keeps pixel edges hard when the final target is scaled up;
				// Filtered quality uses linear sampling instead.
				memberSprites.Begin( SpriteSortMode.Deferred, finalBlender.BlendState, memberGame.memberProject.memberFinalRenderQuality == Quality.Filtered ? SamplerState.LinearClamp : SamplerState.PointClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise );
				memberSprites.Draw( chain.Final.GetTexture(), destination, Color.White );
				memberSprites.End();
			}
		}

		#endregion

		#region Methods: Private: Target/Clear

		void TargetFinalWithInitialClear()
		{
			customTargeted = false;
			chain.TargetFinal();
			if( !finalCleared )
			{
				memberGraphicsDevice.Clear( Color.Transparent );
				finalCleared = true;
			}
		}

		void TargetCustomWithInitialClear()
		{
			if( !customTargeted )
			{
				customTarget.Target();
				customTargeted = true;
				chain.InternalClearCurrentTarget();
				if( !customTargetCleared )
				{
					memberGraphicsDevice.Clear( Color.Transparent );
					customTargetCleared = true;
				}
			}
		}

		void TargetSceneWithInitialClear()
		{
			customTargeted = false;
			chain.TargetScene();
			if( !sceneCleared )
			{
				memberGraphicsDevice.Clear( Color.Transparent );
				sceneCleared = true;
			}
		}

		#endregion

		#region Methods: Internal

		/// <summary>
		/// Replaces the batch only if one exists, so after Dispose has nulled it the field stays
		/// null.
		/// </summary>
		internal void RefreshSprites()
		{
			if( memberSprites != null )
			{
				memberSprites.Dispose();
				memberSprites = new SpriteBatch( GraphicsDevice );
			}
		}

		#endregion

		#region Methods: Public: Scene

		public void BeginScene( CompositingMode mode )
		{
			BeginScene( mode, null );
		}

		public void BeginScene( CompositingMode mode, EvnelinRenderTarget customTarget )
		{
			this.customTarget = customTarget;
			customTargeted = false;
			customTargetCleared = false;
			if( hasBegunScene )
			{
				throw new InvalidOperationException( "EndScene() must be called before BeginScene() can be called again." );
			}
			// Makes the first TargetSceneWithInitialClear of this scene clear the scene target.
			sceneCleared = false;
			sceneCompositingMode = mode;
			hasBegunScene = true;

			// Only extra compositing needs a scene target, so it is ensured just in that mode.
			if( mode == CompositingMode.ExtraCompositing )
			{
				chain.EnsureSceneTarget();
			}
		}

		#endregion

		#region Methods: Public: Layer

		public void BeginLayer( UpdateState state, Camera camera, Blender actorBlender, Quality quality, LayerEffectCollection effects, Color clearColor, CompositingMode mode, Vector2 visualOffset )
		{
			if( hasBegunLayer && hasBegunScene )
			{
				throw new InvalidOperationException( "End() must be called before Begin() can be called again." );
			}

			hasBegunLayer = true;
			var cameraMatrix = camera.GetMatrix();

			if( visualOffset != Vector2.Zero )
			{
				// The translation is multiplied after the camera matrix, so the offset is in
				// screen pixels and is not scaled by the camera.
				cameraMatrix *= Matrix.CreateTranslation( new Vector3( visualOffset.X, visualOffset.Y, 0 ) );
			}

			Effect effect = null;
			Color color = Utility.PreMultiply( clearColor );

			// The premultiplied clear colour is used only by this extra-compositing clear.
			if( mode == CompositingMode.ExtraCompositing )
			{
				// if we're doing isolated extra compositing, just target and clear the first swap target everytime
				customTargeted = false;
				// Swap target 0 is cleared for every layer, isolating it until EndLayer composites
				// it.
				chain.TargetAndClear( 0, color );
			}
			else
			{
				// otherwise, target the scene, custom or final target
				if( sceneCompositingMode == CompositingMode.Simple )
				{
					if( customTarget != null )
					{
						TargetCustomWithInitialClear();
					}
					else
					{
						TargetFinalWithInitialClear();
					}
				}
				else
				{
					TargetSceneWithInitialClear();
				}

				if( effects != null )
				{
					// On this path only the first effect, and only if enabled, is applied while
					// drawing the layer.
					if( effects.Count > 0 && effects[ 0 ].Enabled )
					{
						Size currentRenderResolution = new Size( this.chain.RenderWidth, this.chain.RenderHeight );
						effect = effects[ 0 ].GetEffect( memberGame );
						effects[ 0 ].Update( state, camera, currentRenderResolution );
					}
				}
			}

			// Cameras with a custom viewport sort sprites by texture rather than by draw order.
			lastSpriteSortMode = camera.memberCustomViewPort ? SpriteSortMode.Texture : SpriteSortMode.Deferred;
			lastBlendState = actorBlender.BlendState;
			lastSamplerState = quality == Quality.Filtered ? SamplerState.LinearClamp : SamplerState.PointClamp;
			lastEffect = effect;
			lastMatrix = cameraMatrix;

			SubBeginLayerSprites();
			camera.SetScissor( memberGame );
		}

		public void SubEndLayerSprites()
		{
			memberSprites.End();
		}

		/// <summary>
		/// Must follow SubEndLayerSprites inside a layer, since SpriteBatch rejects a second Begin
		/// without an End.
		/// </summary>
		public void SubBeginLayerSprites()
		{
			memberSprites.Begin( lastSpriteSortMode, lastBlendState, lastSamplerState, DepthStencilState.None, RasterizerState.CullCounterClockwise, lastEffect, lastMatrix );
		}

		public void EndLayer( UpdateState state, Camera camera, LayerEffectCollection effects, Color color, Boolean customViewPort, Rectangle? viewPort, Rectangle? viewPortDestination, Blender compositingBlender, CompositingMode mode )
		{
			if( !hasBegunLayer )
			{
				throw new InvalidOperationException( "BeginLayer() must be called before EndLayer() can be called." );
			}
			hasBegunLayer = false;
			// Ends the layer's batch so swap target 0 is fully drawn before its texture is read
			// below.
			memberSprites.End();

			if( mode == CompositingMode.ExtraCompositing )
			{
				var area = new Rectangle( 0, 0, chain.RenderWidth, chain.RenderHeight );
				var layerTarget = chain.EnsureSwapTarget( 0 );

				if( effects != null )
				{
					if( effects.Count > 0 && !effects.IsAllDisabled() )
					{
						// layerTarget becomes whichever of the two swap targets holds the last
						// effect's output.
						layerTarget = RenderLayerEffects( state, area, camera, effects, chain.EnsureSwapTarget( 0 ), chain.EnsureSwapTarget( 1 ), null );
					}
				}

				// Picks where the finished layer is composited.
				if( sceneCompositingMode == CompositingMode.ExtraCompositing ) // final render to scene for additional compositing.
				{
					TargetSceneWithInitialClear();
				}
				else if( customTarget != null )
				{
					TargetCustomWithInitialClear();
				}
				else // sceneCompositingMode == CompositingMode.Simple // normal final render.
				{
					TargetFinalWithInitialClear();
				}

				memberSprites.Begin( SpriteSortMode.Deferred, compositingBlender.BlendState, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise );

				if( customViewPort )
				{
					var destination = viewPortDestination.Value;
					var vp = viewPort.Value;

					// if the destination rectangle is empty, set it equal to viewport so the viewport draws the whole area.
					if( destination.Width == 0 )
					{
						destination.Width = vp.Width;
					}
					if( destination.Height == 0 )
					{
						destination.Height = vp.Height;
					}

					memberSprites.Draw( layerTarget.GetTexture(), destination, vp, color );
				}
				else
				{
					// Without a custom viewport the layer's source rectangle is stretched over the
					// whole render area.
					memberSprites.Draw( layerTarget.GetTexture(), area, layerTarget.SourceRectangle, color );
				}
				memberSprites.End();
			}
		}


		#endregion

		#region Methods: Public: EndScene

		public void EndScene( UpdateState state, Color sceneColor, LayerEffectCollection effects, Blender compositingBlender )
		{
			if( !hasBegunScene )
			{
				throw new InvalidOperationException( "BeginScene() must be called before EndScene() can be called." );
			}
			hasBegunScene = false;

			// In Simple mode layers already drew to their destination, so only the flag is reset.
			if( sceneCompositingMode == CompositingMode.ExtraCompositing )
			{
				var area = new Rectangle( 0, 0, chain.RenderWidth, chain.RenderHeight );

				if( effects != null )
				{
					if( effects.Count > 0 && !effects.IsAllDisabled() )
					{
						// With no custom target the effects start and end on the scene target, and
						// the scene is drawn below. With a custom target the last output is copied
						// into it, which finishes the scene, so the method returns.
						var target = customTarget != null ? customTarget : chain.EnsureSceneTarget();
						RenderLayerEffects( state, area, null, effects, chain.EnsureSceneTarget(), chain.EnsureSwapTarget( 0 ), target );
						if( customTarget != null )
						{
							return;
						}
					}
				}

				if( customTarget == null )
				{
					TargetFinalWithInitialClear();
				}
				else
				{
					// A custom target is filled using its own size, not the render size.
					area = new Rectangle( 0, 0, customTarget.Width, customTarget.Height );
					customTarget.TargetAndClear( Color.Transparent );
				}

				memberSprites.Begin( SpriteSortMode.Deferred, compositingBlender.BlendState, memberGame.memberProject.memberFinalRenderQuality == Quality.Filtered ? SamplerState.LinearClamp : SamplerState.PointClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise );
				memberSprites.Draw( chain.Scene.GetTexture(), area, chain.Scene.SourceRectangle, sceneColor );
				memberSprites.End();
				if( customTarget != null )
				{
					// The default target is restored after drawing into the custom target.
					chain.TargetDefault();
				}
			}
		}

		#endregion

		#region Methods: Internal

		/// <summary>
		/// Returns the previous batch so the caller can swap it back later.
		/// </summary>
		internal SpriteBatch SwapSprites( SpriteBatch batch )
		{
			SpriteBatch last = memberSprites;
			memberSprites = batch;
			return last;
		}

		internal void RenderTransitionEffect( UpdateState state, Scene from, Scene to, TransitionBuffer buffer, Transition transition )
		{
			var destination = currentRenderArea;
			if( destination == Rectangle.Empty )
			{
				destination = new Rectangle( 0, 0, memberGame.GraphicsDevice.PresentationParameters.BackBufferWidth, memberGame.GraphicsDevice.PresentationParameters.BackBufferHeight );
			}
			chain.TargetDefault();
			memberSprites.Begin(
				SpriteSortMode.Deferred,
				BlendState.AlphaBlend,
				SamplerState.LinearClamp,
				DepthStencilState.None,
				RasterizerState.CullCounterClockwise,
				transition.GetEffect( memberGame )
			);
			// Deferred mode applies the effect at End, so setting its parameters after Begin still
			// affects this draw.
			transition.Update( memberGame, buffer.bufferA.GetTexture() );
			memberSprites.Draw( buffer.bufferB.GetTexture(), destination, Color.White );
			memberSprites.End();
		}

		public void RenderSceneList( UpdateState state, Scene[] scenes )
		{
			if( scenes != null )
			{
				for( Int32 i = 0; i < scenes.Length; i++ )
				{
					scenes[ i ].Draw( state, true );
				}
			}
		}

		/// <summary>
		/// Runs each enabled effect from one target into the other, flipping roles each time. With
		/// two enabled effects, the first draws source into swap and the second swap into source,
		/// ending on source. Disabled effects cause no flip, and with none enabled the result is
		/// source itself.
		/// </summary>
		EvnelinRenderTarget RenderLayerEffects( UpdateState state, Rectangle area, Camera camera, LayerEffectCollection effects, EvnelinRenderTarget source, EvnelinRenderTarget swap, EvnelinRenderTarget endOnTarget )
		{
			var currentRenderResolution = new Size( area.Width, area.Height );
			var output = source;
			var input = swap;
			for( Int32 i = 0; i < effects.Count; i++ )
			{
				if( effects[ i ].memberEnabled )
				{
					output = output == source ? swap : source;
					input = output == source ? swap : source;
					output.TargetAndClear( Color.Transparent );
					Effect effect = effects[ i ].GetEffect( memberGame );
					effects[ i ].Update( state, camera, currentRenderResolution );
					this.memberSprites.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, effect );
					this.memberSprites.Draw( input.GetTexture(), area, input.SourceRectangle, Color.White );
					this.memberSprites.End();
				}
			}

			// Copies the result only if it did not already end on endOnTarget.
			if( endOnTarget != null && output != endOnTarget )
			{
				endOnTarget.TargetAndClear( Color.Transparent );

				this.memberSprites.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise );
				this.memberSprites.Draw( output.GetTexture(), area, output.SourceRectangle, Color.White );
				this.memberSprites.End();
				output = endOnTarget;
			}

			return output;
		}

		#endregion

		#region Methods: Public: Drawing

		public void DrawLine( Vector2 start, Vector2 end, Color color )
		{
			memberLines.Add( new RenderLine( start, end, color ) );
		}

		public void DrawRectangle( RectangleF rectangle, Color color )
		{
			// Width-1 and Height-1 make the outline cover exactly Width by Height pixels; X=10,
			// Width=5 puts the right edge at 14.
			memberLines.Add( new RenderLine( new Vector2( rectangle.X, rectangle.Y ), new Vector2( rectangle.X + ( rectangle.Width - 1 ), rectangle.Y ), color ) );
			memberLines.Add( new RenderLine( new Vector2( rectangle.X + ( rectangle.Width - 1 ), rectangle.Y ), new Vector2( rectangle.X + ( rectangle.Width - 1 ), rectangle.Y + ( rectangle.Height - 1 ) ), color ) );
			memberLines.Add( new RenderLine( new Vector2( rectangle.X + ( rectangle.Width - 1 ), rectangle.Y + ( rectangle.Height - 1 ) ), new Vector2( rectangle.X, rectangle.Y + ( rectangle.Height - 1 ) ), color ) );
			memberLines.Add( new RenderLine( new Vector2( rectangle.X, rectangle.Y + ( rectangle.Height - 1 ) ), new Vector2( rectangle.X, rectangle.Y ), color ) );
		}

		public void DrawCrosshair( Vector2 point, Int32 prongSize, Color color )
		{
			// Each prong reaches prongSize on both sides, so each arm spans 2*prongSize.
			memberLines.Add( new RenderLine( new Vector2( point.X, point.Y - prongSize ), new Vector2( point.X, point.Y + prongSize ), color ) );
			memberLines.Add( new RenderLine( new Vector2( point.X - prongSize, point.Y ), new Vector2( point.X + prongSize, point.Y ), color ) );
		}

		public void DrawText( GraphicFont font, Char[] chars, Vector2 location, Vector2 origin, Color color, Single rotation, Vector2 scale, SpriteEffects effects )
		{
			if( chars == null || chars.Length == 0 ) { return; }
			Matrix rotationMatrix;
			Matrix.CreateRotationZ( rotation, out rotationMatrix );

			Matrix originMatrix;
			// The scaled origin is translated away and then the rotation applied. Each glyph's pen
			// offset is then turned about location so the whole string rotates as one piece.
			Matrix.CreateTranslation( -origin.X * scale.X, -origin.Y * scale.Y, 0, out originMatrix );

			Matrix.Multiply( ref originMatrix, ref rotationMatrix, out rotationMatrix );

			Int32 length = chars.Length;
			Single extraSpacing = font.memberCharacterSpacing * scale.X;
			Vector2 offset = Vector2.Zero;

			for( Int32 i = 0; i < length; i++ )
			{
				char c = chars[ i ];

				if( c == '\r' ) continue;

				if( c == '\n' )
				{
					offset.X = 0;
					// A newline returns the pen to x 0 and moves down by glyph height plus line
					// spacing, both scaled; height 16, spacing 2 and scale 2 give 36.
					offset.Y += font.memberMaxGlyphHeight * scale.Y + font.memberLineSpacing * scale.Y;
					continue;
				}
				{
					// Characters with no glyph still advance the pen by the empty-character width
					// plus the extra spacing.
					if( !font.memberGlyphs.ContainsKey( c ) )
					{
						offset.X += ( font.memberEmptyCharacterSpacing * scale.X + extraSpacing );
						continue;
					}

					var glyph = font.memberGlyphs[ c ];
					if( glyph.memberTexture == null ) { throw new EvnelinException( "There is no texture for character '{0}' ({2}) in the font {1}. Make sure that the character has a graphic and index that are correctly referenced.", c, font.Name, ( Int32 )c ); }
					var offsetEphemeral = offset;
					Vector2.Transform( ref offsetEphemeral, ref rotationMatrix, out offsetEphemeral );

					// Sprite origin is zero because the origin is already folded into the
					// transformed offset.
					memberSprites.Draw( glyph.memberTexture, offsetEphemeral + location, glyph.area, color, rotation, Vector2.Zero, scale, effects, 1f );
					offset.X += glyph.area.Width * scale.X + extraSpacing;
				}
			}
		}

		#endregion

		#region Dispose and Destructors

		/// <summary>
		/// Only the explicit Dispose path releases resources, and isDisposed makes repeated calls
		/// do nothing; the finalizer path touches nothing.
		/// </summary>
		void Dispose( Boolean disposing )
		{
			if( disposing && !isDisposed )
			{
				if( lineBrush != null )
				{
					lineBrush.Dispose();
					lineBrush = null;
				}
				if( effect != null )
				{
					effect.Dispose();
					effect = null;
				}
				if( chain != null )
				{
					chain.Dispose();
					chain = null;
				}
				if( memberSprites != null )
				{
					memberSprites.Dispose();
					memberSprites = null;
				}
				isDisposed = true;
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		~Renderer()
		{
			Dispose( false );
		}

		#endregion
	}
}
