#region Using Directives

using System;


#endregion

namespace Evnelin
{
	/// <summary>
	/// Defines a filterable, typesafe collection of Evnelin.GraphicFont objects.
	/// </summary>
	[Serializable]
	public class GraphicFontCollection : BaseEntityCollection<GraphicFont, Module>
	{
		/// <summary>
		/// Initializes a new instance of the GraphicFontCollection class.
		/// </summary>
		public GraphicFontCollection(Module parent) : base(parent)
		{
			
		}

		/// <summary>
		/// Initializes references for this GraphicFontCollection entity collection.
		/// </summary>
		public void Reference(EvnelinGame game, Module module)
		{
			// The collection parent is replaced before each font receives the same game and
			// module.
			memberParent = module;

			for (int i = 0; i < Count; i++)
				this[i].Reference(game, module);
		}

		/// <summary>
		/// Removes any reference to its module collection and sets it to null
		/// </summary>
		public void Dereference()
		{
			// Clears the collection parent, then has each font release its own references.
			memberParent = null;

			for (int i = 0; i < Count; i++)
				this[i].Dereference();
		}

		/// <summary>
		/// Sets the collection entity parent
		/// </summary>
		internal override void SetParent(GraphicFont entity, Module parent)
		{
			// Only the parent field is set; the entity is not added to or removed from any
			// collection here.
			entity.memberParent = parent;
		}
	}
}
