using System;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// Represents a class for an actor of this engine that customizes rendering operations
    /// in a dedicated viewport.
    /// </summary>
    [Serializable]
    public abstract class CustomRenderActor : Actor, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Stores the viewport rectangle used by this object.
        /// </summary>
        Rectangle memberViewportRectange;

        /// <summary>
        /// Stores the viewport object used for rendering.
        /// </summary>
        Viewport viewport;

        #endregion

        #region Public Abstract Methods

        /// <summary>
        /// Performs actions to customly update the actor.
        /// </summary>
        /// <param name="state">Current update state in which updates occur</param>
        public abstract void CustomUpdate(UpdateState state);

        /// <summary>
        /// Performs actions to custom draw the actor.
        /// </summary>
        /// <param name="state">Current update state in which draws occur</param>
        public abstract void CustomDraw(UpdateState state);

        #endregion

        #region Initialization Metohd

        /// <summary>
        /// Initializes a custom render actor from the given viewport rectangle.
        /// </summary>
        /// <param name="viewportRectangle">Rectangle of the viewport in which the actor renders.</param>
        public CustomRenderActor(Rectangle viewportRectangle)
        {
            // Assigning through the property builds the viewport together with the rectangle, so
            // the two never start out of step.
            ViewportRectange = viewportRectangle;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the viewport rectangle, which sets the foundation of the space rendered
        /// by this object.
        /// </summary>
        [Browsable(false)]
        public Rectangle ViewportRectange
        {
            get { return memberViewportRectange; }
            set
            {
                memberViewportRectange = value;
                // The viewport is rebuilt on every assignment. Changing the rectangle only through
                // this property keeps the field and the viewport matched.
                viewport = new Viewport(value);
            }
        }

        /// <summary>
        /// Gets the size of the viewport rectangle.
        /// </summary>
        [Browsable(false)]
        [Category("Appearance")]
        [DisplayName("Size")]
        [Description("Gets the actual size of the render target. This is normally it's actual texture size and width.")]
        public override Size Size
        {
            // Size follows the viewport rectangle directly; a 320 by 240 rectangle reports Size
            // 320 by 240, whatever the actor draws.
            get { return new Size(memberViewportRectange.Width, memberViewportRectange.Height); }
        }

        #endregion

        #region Virtual Update and Draw Methods

        /// <summary>
        /// Performs actions to update the actor.
        /// </summary>
        /// <param name="state">Current update state in which updates occur</param>
        public override void Update(UpdateState state)
        {
            base.Update(state);

            // base.Update always runs; CustomUpdate runs only while the actor is enabled.
            if (memberEnabled)
            {
                CustomUpdate(state);
            }
        }

        /// <summary>
        /// Performs a direct draw of this actor using the game's stationary state object.
        /// </summary>
        /// <param name="game">Game that will draw</param>
        public void DirectDraw(EvnelinGame game)
        {
            if (memberVisible)
            {
                // DirectDraw ignores any per-frame state and always draws with the game's
                // stationary state object.
                UpdateState state = game.stationaryStateObject;

                // Store current structures
                Viewport viewportCopy = state.memberGraphicsDevice.Viewport;

                // Replace current values with new ones and draw
                state.memberGraphicsDevice.Viewport = viewport;

                // The depth stencil state is saved before being forced to Default, and restored
                // after CustomDraw so later drawing sees the caller's setting.
                DepthStencilState statesCopy = state.memberGraphicsDevice.DepthStencilState;
                state.memberGraphicsDevice.DepthStencilState = DepthStencilState.Default;

                // CustomDraw runs with the device viewport set to this actor's rectangle and the
                // default depth stencil state.
                CustomDraw(state);

                // Revert changes
                state.memberGraphicsDevice.Viewport = viewportCopy;
                // Both device settings are put back in the state they had before the call.
                state.memberGraphicsDevice.DepthStencilState = statesCopy;
            }
        }

        /// <summary>
        /// Performs actions to draw the actor.
        /// </summary>
        /// <param name="state">Current update state in which draws occur</param>
        public override void Draw(UpdateState state, Camera camera, bool allowDebugRender)
        {
            if (memberVisible)
            {
                // The layer sprite batch is ended before the viewport changes and begun again
                // afterwards, so the queued sprites draw in the caller's viewport and custom
                // drawing is not mixed into that batch.
                state.Renderer.SubEndLayerSprites();

                // Store current structures
                Viewport viewportCopy = state.memberGraphicsDevice.Viewport;

                // Replace current values with new ones and draw
                state.memberGraphicsDevice.Viewport = viewport;

                DepthStencilState statesCopy = state.memberGraphicsDevice.DepthStencilState;
                state.memberGraphicsDevice.DepthStencilState = DepthStencilState.Default;

                CustomDraw(state);

                // Revert changes
                state.memberGraphicsDevice.Viewport = viewportCopy;
                state.memberGraphicsDevice.DepthStencilState = statesCopy;
                // The batch reopens only after the viewport and depth stencil state are restored,
                // so the remaining layer sprites draw with the caller's settings.
                state.Renderer.SubBeginLayerSprites();
            }

            // base.Draw runs whether or not the actor is visible.
            base.Draw(state, camera, allowDebugRender);
        }

        #endregion

        #region Miscellaneous Methods

        /// <summary>
        /// Performs necessary actions to reference the actor by allocating
        /// any manually allocated data and references.
        /// </summary>
        public override void Reference(EvnelinGame game, Module module, Layer parent)
        {
            base.Reference(game, module, parent);
        }

        /// <summary>
        /// Performs necessary actions to dereference data allocated in
        /// the Reference method.
        /// </summary>
        public override void Dereference()
        {
            base.Dereference();
        }

        /// <summary>
        /// Performs the actual copy operation.
        /// </summary>
        protected override Actor ShallowCopyInternal()
        {
            // Copying is always refused for this type.
            throw new EvnelinException("CustomRenderActor objects cannot be copied.");
        }

        /// <summary>
        /// Performs the actual copy operation.
        /// </summary>
        protected override Actor DeepCopyInternal()
        {
            // Deep copy goes through the shallow copy, so it throws as well.
            return ShallowCopyInternal();
        }

        /// <summary>
        /// Writes object information into an xml element.
        /// </summary>
        /// <param name="element">Element to which information is written</param>
        public override void WriteXml(XmlElement element)
        {
            base.WriteXml(element);
        }

        /// <summary>
        /// Reads object information from an xml element.
        /// </summary>
        /// <param name="element">Element from which to read information</param>
        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
        }

        #endregion

        #region Dispose Methods

        /// <summary>
        /// Performs expected dispose operations.
        /// </summary>
        /// <param name="disposing">Indicates whether the object should dispose managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Calls the primary dispose method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization stops the finalizer from calling Dispose(false) after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~CustomRenderActor()
        {
            // The finalizer passes false, so overrides must not touch managed objects on this
            // path.
            Dispose(false);
        }

        #endregion
    }
}
