/*
 * Loads an EvnelinProject from XNA content by building a new project that fills itself from the
 * binary stream; existingInstance is ignored.
 */
using Microsoft.Xna.Framework.Content;

namespace Evnelin
{
    public class EvnelinProjectReader : ContentTypeReader<EvnelinProject>
    {
        protected override EvnelinProject Read(ContentReader input, EvnelinProject existingInstance)
        {
            var project = new EvnelinProject();
            project.BinaryDeserialize(input);
            return project;
        }
    }
}
