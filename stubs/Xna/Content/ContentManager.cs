// Stand-in for XNA 4.0's ContentManager, ContentReader and ContentTypeReader<T>. There is no content
// pipeline here (no .xnb files exist): reading an asset throws NotSupportedException.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        public ContentManager(IServiceProvider serviceProvider)
        {
        }

        public string RootDirectory { get; set; }

        public virtual T Load<T>(string assetName)
        {
            return ReadAsset<T>(assetName, null);
        }

        protected T ReadAsset<T>(string assetName, Action<IDisposable> recordDisposableObject)
        {
            throw new NotSupportedException("No content pipeline: cannot load '" + assetName + "'.");
        }
    }

    public sealed class ContentReader : BinaryReader
    {
        internal ContentReader(Stream input)
            : base(input)
        {
        }

        public T ReadObject<T>()
        {
            throw new NotSupportedException("No content pipeline.");
        }
    }

    public abstract class ContentTypeReader<T>
    {
        protected internal abstract T Read(ContentReader input, T existingInstance);
    }
}
