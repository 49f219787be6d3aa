/*
 * Keeps a pair of render targets, sized to the project's render resolution, for transitions to
 * draw on, clears both with one colour, and frees them through the standard dispose pattern.
 * Render is an empty virtual hook that subclasses override to combine the source and destination
 * textures.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Evnelin.Transitions
{
	// Holds the buffers that Transitions are drawn on.
	public class TransitionBuffer : IDisposable
	{
		// Buffers
		internal EvnelinRenderTarget bufferA;
		internal EvnelinRenderTarget bufferB;
		
		// Game
		internal EvnelinGame game;
		
		// Initialization
		public TransitionBuffer(EvnelinGame game) : this(game, RenderTargetUsage.DiscardContents) {}
		public TransitionBuffer(EvnelinGame game, RenderTargetUsage usage)
		{
			this.game = game;
			bufferA = new EvnelinRenderTarget(game, game.Project.RenderResolution.Width, game.Project.RenderResolution.Height, usage);
			bufferA.Target();
			bufferB = new EvnelinRenderTarget(game, game.Project.RenderResolution.Width, game.Project.RenderResolution.Height, usage);
			bufferB.Target();
			bufferA.Untarget();
		}
		
		// Rendering
		public virtual void Render(Texture2D source, Texture2D destination) {}
		
		// Clear
		public void Clear(Color color)
		{
			bufferA.Target();
			game.GraphicsDevice.Clear(color);
			bufferB.Target();
			game.GraphicsDevice.Clear(color);
			bufferA.Untarget();
		}
		
		// IDisposable
		protected virtual void Dispose(bool disposing)
		{
			if (disposing) {
				// Nulling each buffer after disposing it turns a repeated Dispose call into a
				// no-op.
				if (bufferA != null) {
					bufferA.Dispose();
					bufferA = null;
				}
				if (bufferB != null) {
					bufferB.Dispose();
					bufferB = null;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			// The buffers are already released, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}
		~TransitionBuffer()
		{
			// Passing false skips the buffers, so the finalizer never touches the render targets.
			Dispose(false);
		}
	}
}
