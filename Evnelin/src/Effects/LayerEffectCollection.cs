namespace Evnelin.Effects
{
	using System.Xml;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// The list is pre-sized from the engine's effect capacity when copied; the parent entity is
	/// held but not handed to the effects added here.
	/// </summary>
	public class LayerEffectCollection : List<LayerEffect>, IXmlTransform, IBinarySerializable
	{
		private Entity memberParent;
		public LayerEffectCollection(Entity parent, int capacity) : base(capacity)
		{
			this.memberParent = parent;
		}

		/// The parent entity
		public Entity Parent
		{
			get { return memberParent; }
		}

		/// Add a new effect
		public void Add(LayerEffect effect)
		{
			base.Add(effect);
		}

		/// Remove an effect
		public void Remove(LayerEffect effect)
		{
			base.Remove(effect);
		}

		/// Copy my contents into another collection
		public void CopyTo(LayerEffectCollection to)
		{
			// Copy lists
			int count = this.Count;
			// Each effect is copied before it is added, so the target never shares effect
			// instances with this collection; existing entries in the target are kept.
			for (int i = 0; i < count; i++)
				to.Add(this[i].Copy());
		}

		/// Is every effect in the library disabled?
		public bool IsAllDisabled()
		{
			// An empty collection counts as all disabled and returns true.
			int count = this.Count;
			for (int i = 0; i < count; i++)
				if(this[i].memberEnabled)
					return false;
			return true;
		}

		/// Disable all effects
		public void DisableAll()
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
				this[i].memberEnabled = false;
		}

		/// Enable all effects
		public void EnableAll()
		{
			int count = this.Count;
			for (int i = 0; i < count; i++)
				this[i].memberEnabled = true;
		}

		/// Deep copy
		public LayerEffectCollection Copy(Entity parent)
		{
			// Create collection
			LayerEffectCollection collection = new LayerEffectCollection(parent, Engine.memberCapacities.memberEffect);

			// Copy lists
			int count = this.Count;
			for (int i = 0; i < count; i++)
				collection.Add(this[i].Copy());

			// Finished
			return collection;
		}

		#region Serialization

		/// <summary>
		/// Write this object to a stream
		/// </summary>
		/// <param name="writer">The BinaryWriter to write to</param>
		public void BinarySerialize(BinaryWriter writer)
		{
			// Write how many effects we're going to store
			writer.Write(this.Count);

			// Each effect is written as its type's short name followed by its own data. The reader
			// looks the name up again, so renaming an effect class breaks files saved earlier.
			foreach (LayerEffect effect in this)
			{
				writer.Write(effect.GetType().Name);
				effect.BinarySerialize(writer);
			}
		}

		/// <summary>
		/// Read this object from a stream
		/// </summary>
		/// <param name="reader">The BinaryReader to read from</param>
		public void BinaryDeserialize(BinaryReader reader)
		{
			// Loading replaces the contents rather than appending to them.
			this.Clear();

			// Read the effects
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				// Find the type of layer effect
				string name = reader.ReadString();

				// The name must resolve to a registered type with a public parameterless
				// constructor, or the instance creation below fails.
				System.Type type = Engine.LayerEffectTypes.FindType(name);

				// Construct it and load it in
				LayerEffect effect = (LayerEffect)System.Activator.CreateInstance(type);
				effect.BinaryDeserialize(reader);
				this.Add(effect);
			}
		}
		#endregion

		#region IXmlTransform Members

		/// <summary>
		/// Write this object to an XML element
		/// </summary>
		/// <param name="element">The XML element to write to</param>
		public virtual void WriteXml(XmlElement element)
		{
			XmlDocument document = element.OwnerDocument;

			foreach (LayerEffect effect in this)
				XmlTransformer.AddElement(element, effect.GetType().Name, effect);
		}

		/// <summary>
		/// Read this object from an XML element
		/// </summary>
		/// <param name="element">The XML element to read from</param>
		public virtual void ReadXml(XmlElement element)
		{
			XmlDocument document = element.OwnerDocument;

			// Traverse children
			XmlNode child = element.FirstChild;
			while (child != null)
			{
				// Text, comment and whitespace nodes are skipped; only elements become effects.
				if (child.NodeType == XmlNodeType.Element)
				{
					XmlElement childelem = (XmlElement)child;

					// Find the type of layer effect this is
					System.Type type = Engine.LayerEffectTypes.FindType(childelem.Name);
					// An unknown element name stops the whole read, so effects after it are
					// dropped and effects before it are kept.
					if (type == null)
						return;

					// Construct it and load it in
					LayerEffect effect = (LayerEffect)System.Activator.CreateInstance(type);
					effect.ReadXml(childelem);
					this.Add(effect);
				}
				child = child.NextSibling;
			}
		}
		#endregion
	}
}
