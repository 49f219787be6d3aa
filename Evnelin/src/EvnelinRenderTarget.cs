/*
 * Wraps one 2D render target on a game's graphics device, sized either to the current back buffer
 * or to given dimensions. Both constructors go through CreateRenderTarget, which lets the adapter
 * substitute the closest supported formats. Callers bind it with Target or TargetAndClear and
 * return to the back buffer with Untarget. Dispose releases the GPU resource and drops the game
 * reference.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
	public sealed class EvnelinRenderTarget : IDisposable
	{
		private bool isDisposed;
		private EvnelinGame memberGame;
		private RenderTarget2D memberRenderTarget;
		private int memberWidth;
		private int memberHeight;

		public EvnelinRenderTarget(EvnelinGame game, RenderTargetUsage usage)
		{
			if (game == null)
				throw new ArgumentNullException("game");
			memberGame = game;
			// The back-buffer size is read only here, so a later window resize leaves this target
			// at the old size.
			memberRenderTarget = CreateRenderTarget(game.GraphicsDevice, SurfaceFormat.Color, Engine.memberRenderTargetDepthFormat, game.GraphicsDevice.PresentationParameters.BackBufferWidth, game.GraphicsDevice.PresentationParameters.BackBufferHeight, usage);
			memberWidth = game.GraphicsDevice.PresentationParameters.BackBufferWidth;
			memberHeight = game.GraphicsDevice.PresentationParameters.BackBufferHeight;
		}

		public EvnelinRenderTarget(EvnelinGame game, int width, int height, RenderTargetUsage usage)
		{
			if (game == null)
				throw new ArgumentNullException("game");
			memberGame = game;
			memberRenderTarget = CreateRenderTarget(game.GraphicsDevice, SurfaceFormat.Color, Engine.memberRenderTargetDepthFormat, width, height, usage);
			memberWidth = width;
			memberHeight = height;
		}

		public EvnelinGame Game
		{
			get { return memberGame; }
		}

		public RenderTarget2D RenderTarget
		{
			get { return memberRenderTarget; }
		}

		public int Width
		{
			get { return memberWidth; }
		}

		public int Height
		{
			get { return memberHeight; }
		}

		/// <summary>
		/// Covers the whole target from the origin; for example, a 1280 by 720 target gives (0, 0,
		/// 1280, 720).
		/// </summary>
		public Rectangle SourceRectangle
		{
			get { return new Rectangle(0, 0, memberWidth, memberHeight); }
		}

		public int RealWidth
		{
			// Read from the live RenderTarget2D, unlike Width, which keeps the value the
			// constructor recorded.
			get { return memberRenderTarget.Width; }
		}

		public int RealHeight
		{
			get { return memberRenderTarget.Height; }
		}

		public void Target()
		{
			memberGame.GraphicsDevice.SetRenderTarget(memberRenderTarget);
		}

		public void TargetAndClear(Color clearColor)
		{
			// Clear acts on whatever target is bound, so binding must come first or the previously
			// bound target would be cleared.
			Target();
			memberGame.GraphicsDevice.Clear(clearColor);
		}

		public void Untarget()
		{
			// Passing null rebinds the device's back buffer.
			memberGame.GraphicsDevice.SetRenderTarget(null);
		}

		public static RenderTarget2D CreateRenderTarget(GraphicsDevice device, SurfaceFormat surface, DepthFormat depthFormat, int requiredWidth, int requiredHeight, RenderTargetUsage usage)
		{
			SurfaceFormat surfaceFormat;
			DepthFormat depthStencilFormat;
			int multiSampleCount;

			// Request that this render target has no multisampling.
			device.Adapter.QueryRenderTargetFormat(
				device.GraphicsProfile,
				surface,
				depthFormat,
				0,
				out surfaceFormat,
				out depthStencilFormat,
				out multiSampleCount
			);
			// Mipmapping is off, and the surface format, depth format and sample count the adapter
			// returned are used instead of the requested ones.
			return new RenderTarget2D(device, requiredWidth, requiredHeight, false, surfaceFormat, depthStencilFormat, multiSampleCount, usage);
		}

		public Texture2D GetTexture()
		{
			return memberRenderTarget;
		}

		private void Dispose(bool disposing)
		{
			// The isDisposed flag makes repeated Dispose calls harmless; the finalizer passes
			// false, so it releases nothing.
			if (disposing && !isDisposed)
			{
				if (memberRenderTarget != null)
				{
					memberRenderTarget.Dispose();
					memberRenderTarget = null;
				}
				memberGame = null;
				isDisposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~EvnelinRenderTarget()
		{
			Dispose(false);
		}
	}
}
