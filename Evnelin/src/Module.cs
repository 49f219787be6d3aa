using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Globalization;

namespace Evnelin
{
    [Serializable]
    public sealed class Module : Entity
    {
        /// <summary>
        /// Different collections
        /// </summary>
        internal ActorLibrary memberActors;
        internal SceneCollection memberScenes;
        internal GraphicFontLibrary memberFonts;
        internal GraphicLibrary memberGraphics = new GraphicLibrary();
        internal int memberRevision;

        /// <summary>
        /// Reference to parent
        /// </summary>
        internal EvnelinGame memberParent;

        /// <summary>
        /// If the module has been enabled. Enabled modules are called to Update
        /// </summary>
        private bool memberEnabled = true;

        /// <summary>
        /// If the module has been set to be visible. Visible modules are called to Draw, so long as they are enabled
        /// </summary>
        private bool memberVisible = true;

        /// <summary>
        /// Edited
        /// </summary>
        private bool memberModified = false;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Module()
        {
            this.memberScenes = new SceneCollection(this);
            this.memberFonts = new GraphicFontLibrary(this);
            this.memberActors = new ActorLibrary(this);
        }

        /// <summary>
        /// Create a named module
        /// </summary>
        /// <param name="name"></param>
        public Module(string name, int revision)
            : this()
        {
            this.Name = name;
            this.memberRevision = revision;
        }

        #region Library and subcategory collections

        /// <summary>
        /// Gets all the graphics for this module
        /// </summary>
        [Browsable(false)]
        public GraphicLibrary Graphics
        {
            get { return memberGraphics; }
        }

        /// <summary>
        /// Gets all the actors for this module
        /// </summary>
        [Browsable(false)]
        public ActorLibrary Actors
        {
            get { return this.memberActors; }
        }

        /// <summary>
        /// Gets all the scenes for this module
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [DisplayName("Scenes")]
        [Description("A collection of all the scenes in the module")]
        public SceneCollection Scenes
        {
            get { return memberScenes; }
        }

        /// <summary>
        /// Gets all the fonts for this module
        /// </summary>
        [DisplayName("Fonts")]
        [Description("A collection of all the fonts in the module")]
        [Category("Behavior")]
        [Browsable(false)]
        public GraphicFontLibrary Fonts
        {
            get { return memberFonts; }
        }

        /// <summary>
        /// Gets the Scene attached to this module with the specified name
        /// </summary>
        [Browsable(false)]
        public Scene this[string name]
        {
            get
            {
                for (int i = 0; i < memberScenes.Count; ++i)
                {
                    if (memberScenes[i].memberName == name)
                        return memberScenes[i];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the Scene attached to this module at the specified index
        /// </summary>
        [Browsable(false)]
        public Scene this[int index]
        {
            get { return memberScenes[index]; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets all entities of this module
        /// </summary>
        public IEnumerable<Entity> AllEntities
        {
            get
            {
                foreach (Graphic g in this.Graphics)
                    yield return g;
                foreach (GraphicFont f in this.Fonts)
                    yield return f;
                foreach (Actor a in this.Actors)
                    yield return a;
                foreach (Scene s in this.Scenes)
                {
                    yield return s;
                    foreach (Layer l in s.Layers)
                    {
                        yield return l;
                        foreach (Actor a in l.Actors)
                            yield return a;
                    }
                }
                yield break;
            }
        }

        /// <summary>
        /// Gets the revision
        /// </summary>
        [Category("Information")]
        [DisplayName("Revision")]
        [Description("The revision of this module. This is updated every time the module is saved. You cannot modify this value directly as it is for internal use.")]
        public int Revision
        {
            get { return memberRevision; }
        }

        /// <summary>
        /// Gets or sets whether or not the module is currently enabled. Disabled modules receive no updates.
        /// </summary>
        [DefaultValue(true)]
        [DisplayName("Enabled")]
        [Description("Gets or sets whether or not the module is currently enabled. Disabled modules receive no updates.")]
        [Category("Appearance")]
        [Browsable(true)]
        public bool Enabled
        {
            get { return memberEnabled; }
            set { memberEnabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the module is currently visible to the user. Invisible modules still receive updates if Enabled = true.
        /// </summary>
        [DisplayName("Visible")]
        [Description("Gets or sets whether the module is currently visible to the user. Invisible modules still receive updates if Enabled = true.")]
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return memberVisible; }
            set { memberVisible = value; }
        }

        /// <summary>
        /// Gets the parent game that loaded the module
        /// </summary>
        [DisplayName("Parent")]
        [DefaultValue(null)]
        [Description("Gets or sets the parent game that loaded the module")]
        [Category("Appearance")]
        [Browsable(false)]
        public EvnelinGame Parent
        {
            get { return memberParent; }
        }

        /// <summary>
        /// If true, the module has been edited. Used for save prompts
        /// </summary>
        [Browsable(false)]
        public bool Modified
        {
            get { return memberModified; }
            set { memberModified = value; }
        }

        #endregion

        #region Module Methods

        /// <summary>
        /// Removes (doesn't dispose) the module from the game and adds it to the garbage collector.
        /// The game's Update method will automatically dereference the module for the next update.
        /// </summary>
        public void Remove()
        {
            if (!memberParent.moduleGarbage.Contains(this))
                memberParent.moduleGarbage.Add(this);
        }

        #endregion

        #region Methods

        #region Graphics loop

        /// <summary>
        /// Updates all modules and scenes if they are enabled
        /// </summary>
        public void Update(UpdateState state)
        {
            if (this.Enabled)
                memberScenes.Update(state);
        }

        /// <summary>
        /// Draws all modules and scenes if they are visible
        /// </summary>
        public void Draw(UpdateState state)
        {
            if (memberVisible)
                memberScenes.Draw(state, true);
        }

        #endregion

        /// <summary>
        /// Recursively references all entities together and to the game
        /// </summary>
        public void Reference(EvnelinGame game)
        {
            memberParent = game;
            memberGraphics.Reference(game, this);
            memberFonts.Reference(game, this);
            memberActors.Reference(game, this);
            memberScenes.Reference(game, this);
        }

        /// <summary>
        /// Dereferences the module from the game and all child entities
        /// </summary>
        public void Dereference()
        {
            memberGraphics.Dereference();
            memberFonts.Dereference();
            memberActors.Dereference();
            memberScenes.Dereference();
            memberParent = null;
        }

        /// <summary>
        /// Releases all resources for the module
        /// </summary>
        public void Release()
        {
            memberGraphics.Release();
        }

        /// <summary>
        /// Gets the Scene attached to this module with the specified name
        /// </summary>
        public Scene FindScene(string name)
        {
            for (int i = 0; i < memberScenes.Count; ++i)
            {
                if (memberScenes[i].Name == name)
                    return memberScenes[i];
            }
            return null;
        }

        /// <summary>
        /// Gets a list of (multiple) Scenes attached to this module with the specified name
        /// </summary>
        public List<Scene> FindScenes(string name)
        {
            List<Scene> lstScenes = new List<Scene>();
            for (int i = 0; i < memberScenes.Count; ++i)
            {
                if (memberScenes[i].Name == name)
                    lstScenes.Add(memberScenes[i]);
            }
            return lstScenes;
        }

        /// <summary>
        /// Gets an Actor attached to this module with the specified name
        /// </summary>
        public Actor FindActor(string name)
        {
            return memberActors[name];
        }

        /// <summary>
        /// Gets a font attached to this module with the specified name
        /// </summary>
        public GraphicFont FindFont(string name)
        {
            return memberFonts[name];
        }

        public string GetEntityQualifiedName(Entity entity)
        {
            return String.Format("@{0}\\{1}", memberName, entity.memberName);
        }

        /// <summary>
        /// Enables and makes the module visible to the screen
        /// </summary>
        public void Activate()
        {
            this.Visible = true;
            this.Enabled = true;
        }

        /// <summary>
        /// Disables and makes the module invisible
        /// </summary>
        public void Deactivate()
        {
            this.Visible = false;
            this.Enabled = false;
        }
        #endregion

        #region Module load, save and XML

        public static Module Load(string path)
        {
            Module module = new Module();

            XmlTransformer.LoadObject(path, module);

            return module;
        }

        public void Save(string path)
        {
            this.memberRevision++;
            XmlTransformer.SaveObject(path, this, "Evnelin Module serialized object. Please do not edit this file by hand, use the supplied Game Editor.");
        }

        public override void WriteXml(XmlElement element)
        {
            base.WriteXml(element);
            XmlDocument doc = element.OwnerDocument;

            element.SetAttribute("StructureVersion", Engine.ModuleStructureVersion.ToString(CultureInfo.InvariantCulture));

            XmlTransformer.AddElement(element, "Revision", this.memberRevision);
            XmlTransformer.AddElement(element, "Enabled", this.memberEnabled);
            XmlTransformer.AddElement(element, "Visible", this.memberVisible);

            XmlTransformer.AddElement(element, "Graphics", this.memberGraphics);
            XmlTransformer.AddElement(element, "Actors", this.memberActors);
            XmlTransformer.AddElement(element, "Scenes", this.memberScenes);
            XmlTransformer.AddElement(element, "Fonts", this.memberFonts);
        }

        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            XmlDocument doc = element.OwnerDocument;

            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement child = (XmlElement)node;

                    switch (node.Name)
                    {
                        case "Revision":
                            this.memberRevision = XmlTransformer.ReadElementInt32(child, 0);
                            break;
                        case "Enabled":
                            this.memberEnabled = XmlTransformer.ReadElementBoolean(child, true);
                            break;
                        case "Visible":
                            this.memberVisible = XmlTransformer.ReadElementBoolean(child, true);
                            break;
                        case "Graphics":
                            this.memberGraphics = new GraphicLibrary();
                            this.memberGraphics.ReadXml(child);
                            break;
                        case "Actors":
                            this.memberActors = new ActorLibrary(this);
                            this.memberActors.ReadXml(child);
                            break;
                        case "Scenes":
                            this.memberScenes = new SceneCollection(this);
                            this.memberScenes.ReadXml(child);
                            break;
                        case "Fonts":
                            this.memberFonts = new GraphicFontLibrary(this);
                            this.memberFonts.ReadXml(child);
                            break;
                    }
                }
            }
        }

        public override void BinarySerialize(BinaryWriter writer)
        {
            writer.Write("Evnelin Module Binary V1.0");
            byte[] revInfo = Encoding.UTF8.GetBytes(String.Format("#KMO#REVISION!{0}", this.Revision.ToString().PadLeft(11, '0')));
            writer.Write(revInfo);
            base.BinarySerialize(writer);
            writer.Write(Enabled);
            writer.Write(Visible);
        }

        public override void BinaryDeserialize(BinaryReader reader)
        {
            string header = reader.ReadString();
            if (header != "Evnelin Module Binary V1.0")
                throw new InvalidOperationException("Could not read module data. Invalid module header.");
            byte[] revInfo = reader.ReadBytes(25);
            string revInfoString = Encoding.UTF8.GetString(revInfo, 0, 25);
            string[] revInfoParts = revInfoString.Split(new char[] { '!' });
            this.memberRevision = int.Parse(revInfoParts[1]);
            base.BinaryDeserialize(reader);
            Enabled = reader.ReadBoolean();
            Visible = reader.ReadBoolean();
        }

        #endregion
    }
}
