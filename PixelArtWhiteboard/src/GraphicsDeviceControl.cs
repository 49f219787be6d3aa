/*
 * Windows Forms controls that render with XNA share one graphics device through a
 * reference-counted service. Creating a control outside the designer adds a reference, registers
 * the service in the control's container and then calls Initialize. Disposing the control drops
 * its reference. The static instance and count are shared by every control.
 */
using System;
using System.Windows.Forms;
using Evnelin;
using Microsoft.Xna.Framework.Graphics;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// A control that owns a graphics device. Every such control shares one device, created with
    /// the first control's handle and disposed with the last one.
    /// </summary>
    public class GraphicsDeviceControl : Control
    {
        private GraphicsDeviceService graphicsDeviceService;
        private ServiceContainer memberServices = new ServiceContainer();

        /// <summary>
        /// Holds the IGraphicsDeviceService once the control is created.
        /// </summary>
        public ServiceContainer Services
        {
            get { return memberServices; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceService.GraphicsDevice; }
        }

        protected override void OnCreateControl()
        {
            if (!DesignMode)
            {
                // A hidden or minimised control can report a zero client size, which is not a
                // valid back buffer size, so each side is at least 1.
                graphicsDeviceService = GraphicsDeviceService.AddRef(Handle, Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
                memberServices.AddService<IGraphicsDeviceService>(graphicsDeviceService);
                // The service is registered first so that Initialize overrides can already look it
                // up in Services.
                Initialize();
            }
            base.OnCreateControl();
        }

        /// <summary>
        /// Called once the device is available.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The null check means a second Dispose, or disposing a control that was never
            // created, releases nothing.
            if (graphicsDeviceService != null)
            {
                graphicsDeviceService.Release();
                graphicsDeviceService = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The shared device, counted by the controls that use it.
        /// </summary>
        private class GraphicsDeviceService : IGraphicsDeviceService
        {
            private static GraphicsDeviceService instance;
            private static int referenceCount;
            private GraphicsDevice graphicsDevice;

            private GraphicsDeviceService(IntPtr windowHandle, int width, int height)
            {
                PresentationParameters parameters = new PresentationParameters();
                parameters.BackBufferWidth = width;
                parameters.BackBufferHeight = height;
                parameters.DeviceWindowHandle = windowHandle;
                // Immediate presents without waiting for the vertical blank.
                parameters.PresentationInterval = PresentInterval.Immediate;
                graphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, Engine.ForceReach ? GraphicsProfile.Reach : GraphicsProfile.HiDef, parameters);
            }

            public static GraphicsDeviceService AddRef(IntPtr windowHandle, int width, int height)
            {
                // Only the first reference creates the device; later callers get the same
                // instance, and their handle and size are not used. Once Release brings the count
                // back to 0, the next call creates a new instance.
                if (referenceCount++ == 0)
                {
                    instance = new GraphicsDeviceService(windowHandle, width, height);
                    if (instance.DeviceCreated != null)
                        instance.DeviceCreated(instance, EventArgs.Empty);
                }
                return instance;
            }

            public void Release()
            {
                // DeviceDisposing is raised before the device is disposed, so listeners can free
                // resources that depend on it.
                if (--referenceCount == 0)
                {
                    if (DeviceDisposing != null)
                        DeviceDisposing(this, EventArgs.Empty);
                    graphicsDevice.Dispose();
                    graphicsDevice = null;
                }
            }

            public GraphicsDevice GraphicsDevice
            {
                get { return graphicsDevice; }
            }

            public event EventHandler<EventArgs> DeviceCreated;
            public event EventHandler<EventArgs> DeviceDisposing;
            public event EventHandler<EventArgs> DeviceReset;
            public event EventHandler<EventArgs> DeviceResetting;
        }
    }
}
