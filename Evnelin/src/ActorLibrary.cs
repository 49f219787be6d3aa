namespace Evnelin
{
	using System.Collections.Generic;
	using System.Xml;

	public class ActorLibrary : BaseEntityLibrary<Actor>
	{
		public ActorLibrary(Module module) : base(module)
		{
		}

		#region BaseLibrary overrides

		/// <summary>
		/// Names are unique keys; a null item or a duplicate name is rejected with false rather
		/// than replacing the existing entry.
		/// </summary>
		public override bool Add(Actor item)
		{
			// Test if an actor already exists with that name
			if (item == null || dictionary.ContainsKey(item.Name))
				return false;

			// Add the actor
			item.memberModule = this.memberParent;

			// The module link is set before the actor is stored, so every stored actor points back
			// to this library's module.
			dictionary.Add(item.Name, item);

			return true;
		}

		public override bool Remove(string name)
		{
			// Test if an actor exists with that name
			if (!dictionary.ContainsKey(name))
				return false;

			// Remove the actor
			dictionary[name].memberModule = null;
			// The module link is cleared before the entry is dropped, so a removed actor no longer
			// points at this module.
			dictionary.Remove(name);

			return true;
		}

		public override void Rename(string entityToRename, string newName)
		{
			base.Rename(entityToRename, newName);

			// Correct actors which use this as a deep reference
			if (this.memberParent != null && this.memberParent.memberParent != null)
			{
				// Deep references take the form '@' + module name + '\' + actor name; for example,
				// actor "Hero" in module "Main" becomes "@Main\Hero".
				string oldname = '@' + this.memberParent.Name + '\\' + entityToRename;
				string newname = '@' + this.memberParent.Name + '\\' + newName;

				// Every layer of every scene in every module of the parent project is scanned.
				// Only exact matches on the shallow hookup name are rewritten.
				foreach (Module module in this.memberParent.Parent.Modules)
					foreach (Scene scene in module.memberScenes)
						foreach (Layer layer in scene.memberLayers)
							foreach (Actor actor in layer.memberActors)
								if (actor.shallowHookupName != null && actor.shallowHookupName == oldname)
								{
									actor.shallowHookupName = newname;
								}
			}
		}
		#endregion

		#region Processing

		/// Dereference all items
		internal override void DereferenceItems()
		{
			foreach (Actor actor in this)
				actor.Dereference();
		}

		/// Reference all items
		internal override void ReferenceItems(EvnelinGame game, Module module)
		{
			// No parent is passed to Reference here, because library actors are not placed on a
			// layer.
			foreach (Actor actor in this)
				actor.Reference(game, module, null);
		}
		#endregion

		#region Xml
		#region IXmlTransform Members

		/// <summary>
		/// Write this object to an XML element
		/// </summary>
		/// <param name="element">The XML element to write to</param>
		public override void WriteXml(XmlElement element)
		{
			XmlDocument document = element.OwnerDocument;

			foreach (Actor actor in this)
				XmlTransformer.AddElement(element, actor.GetType().Name, actor);
		}


		/// <summary>
		/// Read this object from an XML element
		/// </summary>
		/// <param name="element">The XML element to read from</param>
		public override void ReadXml(XmlElement element)
		{
			XmlDocument document = element.OwnerDocument;

			// Traverse children
			XmlNode child = element.FirstChild;
			while (child != null)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					XmlElement childelem = (XmlElement)child;

					// Find the type of actor this is
					System.Type type = Engine.ActorTypes.FindType(childelem.Name);
					// An unknown element name stops the read, so actors after it are not loaded.
					if (type == null)
						return;

					// Construct it and load it in
					Actor actor = (Actor)System.Activator.CreateInstance(type);
					actor.ReadXml(childelem);
					// Actors whose names are already taken are silently dropped by Add.
					this.Add(actor);
				}
				child = child.NextSibling;
			}
		}
		#endregion
		#endregion
	}
}
