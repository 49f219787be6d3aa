namespace WellaTo.Support
{
    using System.Drawing;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Reads resources embedded in an assembly by their manifest names.
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// Copies the resource into a new stream positioned at its start. Null when the assembly is
        /// null or holds no such resource.
        /// </summary>
        public static MemoryStream GetEmbeddedResource(this Assembly assembly, string resourceName)
        {
            if (assembly == null) return null;
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) return null;
                MemoryStream result = new MemoryStream();
                stream.CopyTo(result);
                result.Position = 0;
                return result;
            }
        }

        /// <summary>
        /// The resource as text (UTF-8 unless it starts with another byte order mark), or null.
        /// </summary>
        public static string GetEmbeddedDocumentString(this Assembly assembly, string resourceName)
        {
            MemoryStream stream = GetEmbeddedResource(assembly, resourceName);
            if (stream == null) return null;
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The resource as an icon, or null.
        /// </summary>
        public static Icon GetEmbeddedIcon(this Assembly assembly, string resourceName)
        {
            MemoryStream stream = GetEmbeddedResource(assembly, resourceName);
            if (stream == null) return null;
            return new Icon(stream);
        }
    }
}
