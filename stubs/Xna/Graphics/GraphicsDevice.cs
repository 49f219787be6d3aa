// Stand-in for XNA 4.0's GraphicsDevice, GraphicsAdapter, PresentationParameters, Viewport and
// IGraphicsDeviceService: a device that holds the settings and states it is given and draws nothing
// (Clear, SetRenderTarget and Present change no pixels).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Holds the settings it is given and changes no pixels. Clear, SetRenderTarget and Present
    /// have empty bodies here, where XNA clears, switches targets and shows the back buffer.
    /// </summary>
    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public DepthFormat DepthStencilFormat { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public bool IsFullScreen { get; set; }
    }

    public class GraphicsAdapter
    {
        static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        GraphicsAdapter()
        {
        }

        public static GraphicsAdapter DefaultAdapter { get { return defaultAdapter; } }

        /// <summary>Every format is supported as asked, without multisampling.</summary>
        public bool QueryRenderTargetFormat(GraphicsProfile graphicsProfile, SurfaceFormat format, DepthFormat depthFormat, int multiSampleCount,
            out SurfaceFormat selectedFormat, out DepthFormat selectedDepthFormat, out int selectedMultiSampleCount)
        {
            // Any format is reported as supported and handed back unchanged, with multisampling 0,
            // where XNA picks the closest format the adapter supports.
            selectedFormat = format;
            selectedDepthFormat = depthFormat;
            selectedMultiSampleCount = 0;
            return true;
        }
    }

    public struct Viewport
    {
        Rectangle bounds;

        public Viewport(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        public int Width { get { return bounds.Width; } }
        public int Height { get { return bounds.Height; } }
        /// <summary>The whole viewport: there is no overscan here.</summary>
        public Rectangle TitleSafeArea { get { return bounds; } }
    }

    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }

        event EventHandler<EventArgs> DeviceCreated;
        event EventHandler<EventArgs> DeviceDisposing;
        event EventHandler<EventArgs> DeviceReset;
        event EventHandler<EventArgs> DeviceResetting;
    }

    public class GraphicsDevice : IDisposable
    {
        public GraphicsDevice(GraphicsAdapter adapter, GraphicsProfile graphicsProfile, PresentationParameters presentationParameters)
        {
            Adapter = adapter;
            GraphicsProfile = graphicsProfile;
            Reset(presentationParameters);
        }

        public GraphicsAdapter Adapter { get; private set; }
        public GraphicsProfile GraphicsProfile { get; private set; }
        public PresentationParameters PresentationParameters { get; private set; }
        public Viewport Viewport { get; set; }
        public BlendState BlendState { get; set; }
        public DepthStencilState DepthStencilState { get; set; }
        public RasterizerState RasterizerState { get; set; }
        public Rectangle ScissorRectangle { get; set; }

        /// <summary>Takes the new back-buffer settings; the viewport becomes the whole back buffer.</summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Viewport = new Viewport(new Rectangle(0, 0, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight));
        }

        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
        }

        public void Clear(Color color)
        {
        }

        public void Present(Rectangle? sourceRectangle, Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
        }

        public void Dispose()
        {
        }
    }
}
