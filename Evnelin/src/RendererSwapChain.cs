using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
namespace Evnelin {
	/// <summary>
	/// A render target for applying effects (post-processing).
	/// </summary>
	public sealed class RendererSwapChain:IDisposable {
		private bool isDisposed;
		EvnelinRenderTarget finalRenderTarget;
		EvnelinRenderTarget sceneRenderTarget;
		EvnelinRenderTarget[] swapBuffers=new EvnelinRenderTarget[2];
		EvnelinRenderTarget currentTarget;
		int currentBuffer;
		GraphicsDevice memberGraphicsDevice;
		EvnelinGame memberGame;
		Size renderResolution;
		
		public RendererSwapChain(EvnelinGame game) {
			if(game==null) throw new ArgumentNullException("game");
			memberGame=game;
			memberGraphicsDevice=memberGame.GraphicsDevice;
		}
		
		/// <summary>
		/// Gets the graphics device.
		/// </summary>
		/// <value>The graphics device.</value>
		public GraphicsDevice GraphicsDevice {
			get {return memberGraphicsDevice;}
		}
		
		/// <summary>
		/// Gets the game.
		/// </summary>
		/// <value>The game.</value>
		public EvnelinGame Game {
			get {return memberGame;}
		}
		
		/// <summary>
		/// Gets the width of the render target.
		/// </summary>
		/// <value>The width of the render target.</value>
		public int RenderWidth {
			get {return finalRenderTarget.Width;}
		}
		
		/// <summary>
		/// Gets the height of the render target.
		/// </summary>
		/// <value>The height of the render target.</value>
		public int RenderHeight {
			get {return finalRenderTarget.Height;}
		}
		
		/// <summary>
		/// Gets the currently bound swap buffer index.
		/// </summary>
		/// <value>The current swap buffer index.</value>
		public int CurrentSwapIndex {
			get {return currentBuffer;}
		}
		
		/// <summary>
		/// Gets the target used as the final output.
		/// </summary>
		/// <value>The final.</value>
		public EvnelinRenderTarget Final {
			get {return finalRenderTarget;}
		}
		
		/// <summary>
		/// Gets the target used for rendering the Evnelin scene.
		/// </summary>
		/// <value>The Evnelin scene.</value>
		public EvnelinRenderTarget Scene {
			get {return sceneRenderTarget;}
		}
		
		/// <summary>
		/// Gets a specific swap buffer.
		/// </summary>
		/// <value>The render buffer.</value>
		/// <param name="index">The *zero*-based index.</param>
		public EvnelinRenderTarget this[int index] {
			get {return swapBuffers[index];}
		}
		
		/// <summary>
		/// Gets the swap buffer at the current buffer index.
		/// </summary>
		/// <value>The current swap buffer.</value>
		public EvnelinRenderTarget Current {
			get {
				return swapBuffers[currentBuffer];
			}
		}

		/// <summary>
		/// Configures the Renderer to render with the specified render resolution.
		/// </summary>
		/// <param name="renderResolution">Render resolution.</param>
		public void Begin(Size renderResolution) {
			this.renderResolution=renderResolution;
			// Forgets the cached binding so the next Target call always rebinds, even if the same
			// target was current in the previous frame.
			currentTarget=null;
			EnsureFinalTarget();
		}

		/// <summary>
		/// Recreates the target only when it is missing or its size differs from renderResolution;
		/// otherwise the existing target and its contents are kept.
		/// </summary>
		internal EvnelinRenderTarget EnsureFinalTarget() {
			if(finalRenderTarget==null||finalRenderTarget.Width!=renderResolution.Width
				||finalRenderTarget.Height!=renderResolution.Height) {
				if(finalRenderTarget!=null) finalRenderTarget.Dispose();
				// Final and scene targets use PreserveContents so their pixels survive being
				// unbound and rebound between passes.
				finalRenderTarget=new EvnelinRenderTarget(memberGame, renderResolution.Width, renderResolution.Height,RenderTargetUsage.PreserveContents);
				finalRenderTarget.Target();
				finalRenderTarget.Untarget();
			}
			return finalRenderTarget;
		}
		
		internal EvnelinRenderTarget EnsureSceneTarget() {
			if(sceneRenderTarget==null||sceneRenderTarget.Width!=renderResolution.Width
				||sceneRenderTarget.Height!=renderResolution.Height) {
				if(sceneRenderTarget!=null) sceneRenderTarget.Dispose();
				sceneRenderTarget=new EvnelinRenderTarget(memberGame, renderResolution.Width, renderResolution.Height,RenderTargetUsage.PreserveContents);
				sceneRenderTarget.Target();
				sceneRenderTarget.Untarget();
			}
			return sceneRenderTarget;
		}
		
		internal EvnelinRenderTarget EnsureSwapTarget(int index) {
			if(swapBuffers[index]==null||swapBuffers[index].Width!=renderResolution.Width
				||swapBuffers[index].Height!=renderResolution.Height) {
				if(swapBuffers[index]!=null) swapBuffers[index].Dispose();
				// Swap buffers use DiscardContents, so their contents may be lost when rebound;
				// draw over them fully or use TargetAndClear.
				swapBuffers[index]=new EvnelinRenderTarget(memberGame, renderResolution.Width, renderResolution.Height,RenderTargetUsage.DiscardContents);
				swapBuffers[index].Target();
				swapBuffers[index].Untarget();
			}
			return swapBuffers[index];
		}
		
		/// <summary>
		/// Creates all targets used in the render target swap chain.
		/// </summary>
		public void CreateAllTargets(Size renderResolution) {
			this.renderResolution=renderResolution;
			EnsureFinalTarget();
			EnsureSceneTarget();
			EnsureSwapTarget(0);
			EnsureSwapTarget(1);
		}
		
		/// <summary>
		/// Exchanges the two swap buffers.
		/// </summary>
		public void SwitchSwapBuffers() {
			EvnelinRenderTarget previous=swapBuffers[0];
			swapBuffers[0]=swapBuffers[1];
			swapBuffers[1]=previous;
		}
		
		/// <summary>
		/// Binding is cached in currentTarget, so calling this repeatedly costs one Target() call
		/// until another target is made current.
		/// </summary>
		public void TargetFinal() {
			EnsureFinalTarget();
			if(currentTarget!=finalRenderTarget) {
				finalRenderTarget.Target();
				currentTarget=finalRenderTarget;
			}
		}
		
		public void TargetScene() {
			EnsureSceneTarget();
			if(currentTarget!=sceneRenderTarget) {
				sceneRenderTarget.Target();
				currentTarget=sceneRenderTarget;
			}
		}
		
		public void TargetDefault() {
			currentTarget=null;
			memberGraphicsDevice.SetRenderTarget(null);
		}
		
		public void TargetSwapBuffer(int index) {
			EnsureSwapTarget(index);
			currentBuffer=index;
			// Compares objects, not indices, so after SwitchSwapBuffers the same index rebinds to
			// the other buffer.
			if(currentTarget!=swapBuffers[index]) {
				swapBuffers[index].Target();
				currentTarget=swapBuffers[index];
			}
		}
		
		public void TargetAndClear(int index, Color color) {
			TargetSwapBuffer(index);
			memberGraphicsDevice.Clear(color);
		}
		
		/// <summary>
		/// Clears the cached current target without calling SetRenderTarget.
		/// </summary>
		internal void InternalClearCurrentTarget() {
			currentTarget=null;
		}
		
		#region IDisposable implementation
		private void Dispose(bool disposing) {
			if(disposing&&!isDisposed) {
				for(int i=0; i<swapBuffers.Length; i++) {
					if(swapBuffers[i]!=null) swapBuffers[i].Dispose();
				}
				if(sceneRenderTarget!=null) {
					sceneRenderTarget.Dispose();
					sceneRenderTarget=null;
				}
				if(finalRenderTarget!=null) {
					finalRenderTarget.Dispose();
					finalRenderTarget=null;
				}
				isDisposed=true;
			}
		}
		
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Passing false releases nothing here; the targets are freed only through Dispose().
		/// </summary>
		~RendererSwapChain() {Dispose(false);}
		#endregion
	}
}
