/*
 * Holds a scene's layers and forwards Update and Draw to each of them in index order. Reference
 * and Dereference set or clear the collection's scene, then pass the call on to every layer with
 * true.
 */
using System;

namespace Evnelin
{
	[Serializable()]
	public class LayerCollection : BaseEntityCollection<Layer, Scene>
	{
		public LayerCollection(Scene parent, int capacity)
			: base(parent, capacity)
		{
		}

		public virtual void Update(UpdateState state)
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Update(state);
			}
		}

		public virtual void Draw(UpdateState state, Camera camera, bool allowDebugRender)
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Draw(state, camera, allowDebugRender);
			}
		}

        /// <summary>
        /// Assigns the layer's parent field directly.
        /// </summary>
        internal override void SetParent(Layer entity, Scene parent)
		{
			entity.memberParent = parent;
		}

		public void Reference(EvnelinGame game, Scene scene)
		{
			this.memberParent = scene;
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Reference(game, scene, true);
			}
		}

		public void Dereference()
		{
			this.memberParent = null;
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Dereference(true);
			}
		}
	}
}
