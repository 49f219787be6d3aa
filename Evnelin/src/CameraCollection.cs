/*
 * Holds a scene's cameras. SetParent does nothing, so adding or removing never touches the
 * cameras; Reference and Dereference only swap the collection's own scene.
 */
namespace Evnelin
{
    using System;

    [Serializable]
    public class CameraCollection : BaseEntityCollection<Camera, Scene>
    {
        public CameraCollection(Scene parent)
            : base(parent)
        {
        }

        public void Reference(EvnelinGame game, Scene scene)
        {
            this.memberParent = scene;
        }

        public void Dereference()
        {
            this.memberParent = null;
        }

        internal override void SetParent(Camera entity, Scene parent)
        {
        }
    }
}
