using System;

namespace Evnelin
{
    /// <summary>
    /// Provides a ContentManager class for easy loading of XNA content files directly from within the editor
    /// </summary>
    public class NoneTrackingContentManager : Microsoft.Xna.Framework.Content.ContentManager
    {
        /// <summary>
        /// Lets the editor load XNA content files directly.
        /// </summary>
        public NoneTrackingContentManager(IServiceProvider serviceProvider) : base(serviceProvider) { }
        /// <summary>
        /// RootDirectory is set after the base constructor, so relative asset names resolve against
        /// the given root.
        /// </summary>
        public NoneTrackingContentManager(IServiceProvider serviceProvider, string root) : base(serviceProvider) { RootDirectory = root; }

        public override T Load<T>(string assetName)
        {
            // This bypasses the base Load cache, so each call reads the asset again and returns a
            // new instance. The null callback means disposable objects are not recorded, so Unload
            // will not dispose them, and the caller owns what it loads.
            return this.ReadAsset<T>(assetName, null);
        }
    }
}
