#region Using Directives

// Library
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;



#endregion

namespace Evnelin.Controllers
{
	/// <summary>
	/// Control class for actors
	/// </summary>
	public abstract class Controller : IXmlTransform, IBinarySerializable
	{
		/// <summary>
		/// Initializes a new controller instance
		/// </summary>
		public Controller()
		{
		}

		/// <summary>
		/// The name of the controller
		/// </summary>
		internal string memberName;

		/// <summary>
		/// Gets or sets the name of the controller. Used for debugging and better control.
		/// </summary>
		/// <value>The name of the controller.</value>
		[DefaultValue(null)]
		[DisplayName("Name")]
		[Description("The name of the controller. This can be used to help you distinguish between controllers.")]
		[Category("Appearance")]
		[Browsable(true)]
		public string Name
		{
			get { return memberName; }
			set { memberName = value; }
		}

		/// <summary>
		/// The owner of this controller instance
		/// </summary>
		internal Actor memberActor;

		/// <summary>
		/// Gets or sets the actor owner of this object.
		/// </summary>
		/// <value>The parent.</value>
		[Browsable(false)]
		public Actor Actor
		{
			get { return memberActor; }
			set { memberActor = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance draws his own overrides.
		/// </summary>
		/// <value><c>true</c> if this instance draws his own overrides; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public virtual bool OverridesEnabled
		{
			get { return false; }
		}

		/// <summary>
		/// When overridden in a derived class, 
		/// updates the actor's settings
		/// </summary>
		public abstract bool Update(UpdateState state, Layer layer, Actor actor, Vector2 originalLocation, bool removedPreviously);

		/// <summary>
		/// Performs a copy of this controller object
		/// </summary>
		/// <returns>The copied version of this object</returns>
		public virtual Controller Copy()
		{
			// The shallow clone keeps the same Actor and name references; derived classes with
			// mutable state override this to copy it.
			return (Controller)MemberwiseClone();
		}

		/// <summary>
		/// Serializes this controller object immediately.
		/// </summary>
		/// <param name="writer">The BinaryWriter instance to serialize to.</param>
		public virtual void BinarySerialize(BinaryWriter writer)
		{
			// A null name is written as an empty string, so after reading it back Name is empty
			// rather than null.
			writer.Write(memberName ?? "");
		}

		/// <summary>
		/// Deserializes this controller object immediately.
		/// </summary>
		/// <param name="reader">The reader to deserialize from.</param>
		public virtual void BinaryDeserialize(BinaryReader reader)
		{
			// Derived classes calling this base first must keep their reads in the order they were
			// written.
			memberName = reader.ReadString();
		}

		/// <summary>
		/// When overridden in a derived class, replaces the current resource with a new resource.
		/// </summary>
		/// <param name="game">The game requesting the action.</param>
		/// <param name="current">The current resource to replace</param>
		/// <param name="newResource">The new resource to replace with.</param>
		public virtual void UpdateResource(EvnelinGame game, string current, Entity newResource)
		{
			
		}

		/// <summary>
		/// When overridden in a derived class, detects if the specified entity is being used.
		/// </summary>
		/// <param name="game">The game requesting the action.</param>
		/// <param name="entity">The entity to test against.</param>
		public virtual bool IsUsingResource(EvnelinGame game, Entity entity)
		{
			return false;
		}

		/// <summary>
		/// When overridden in a derived class, drops the specified resource from the controller
		/// </summary>
		/// <param name="game">The game requesting the action.</param>
		/// <param name="entity">The entity to test against.</param>
		public virtual void DropResource(EvnelinGame game, Entity entity)
		{
			
		}

		/// <summary>
		/// Writes the controller xml element
		/// </summary>
		/// <param name="element">The element to write to.</param>
		public virtual void WriteXml(XmlElement element)
		{
			XmlDocument doc = element.OwnerDocument;

			// Only the name is written here; derived controllers append their own elements after
			// calling this.
			XmlTransformer.AddElement(element, "Name", memberName);
		}

		/// <summary>
		/// Reads the controller xml element
		/// </summary>
		/// <param name="element">The element to read from.</param>
		public virtual void ReadXml(XmlElement element)
		{
			XmlDocument doc = element.OwnerDocument;

			// Only direct child elements are read; text and comment nodes are passed over.
			for (XmlNode node = element.FirstChild; node != null;
				node = node.NextSibling)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					XmlElement nodeElement = (XmlElement)node;

					switch (node.Name)
					{
						// Elements with other names are skipped, so unknown content does not stop
						// loading.
						case "Name": Name = XmlTransformer.ReadElementString(nodeElement); break;
					}
				}
			}
		}
	}
}
