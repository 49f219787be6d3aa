using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// Represents a Evnelin Project.
    /// This object holds properties common to all games.
    /// </summary>
    [Serializable]
    public sealed class EvnelinProject : IXmlTransform, IBinarySerializable
    {
        private EventHandler eventPropertyChanged;

        internal bool memberFullScreen = false;
        internal bool memberGlobalLayoutRounding = false;
        internal EvnelinGame memberParent;
        private string memberCompileProjectFile;
        private string memberCompileGameExecutable;
        private bool memberAllowWindowResize;

        internal Dictionary<string, string> designerSettings = new Dictionary<string, string>();

        internal string memberName = "Untitled Project";
        internal bool memberCursorVisible = true;
        internal Rectangle memberRenderArea = new Rectangle(0, 0, 0, 0);
        internal Size memberRenderResolution = new Size(1280, 720);
        internal Size memberScreenResolution = new Size(1280, 720);
        internal int memberDesiredFPS = 60;
        internal Color memberClearColor = new Color(255, 200, 200, 255);
        internal float memberGameSpeed = 1.0f;
        internal Quality memberFinalRenderQuality = Quality.Filtered;
        internal List<string> memberStartupModules = new List<string>();
        private string memberCompileConfiguration = "Debug";
        internal bool memberFreezeWhenGameInactive = true;
        internal bool memberFreezeWhenWindowInactive = true;
        private bool memberVerticalSync = true;

        public event EventHandler PropertyChanged
        {
            add
            {
                eventPropertyChanged += value;
            }
            remove
            {
                eventPropertyChanged -= value;
            }
        }

        internal void OnPropertyChanged()
        {
            EventHandler local = eventPropertyChanged;

            if (local != null)
            {
                local(this, EventArgs.Empty);
            }
        }

        #region Common

        /// <summary>
        /// Gets or sets the Name of the project.
        /// This is used in reference to this project in the entire image.
        /// </summary>
        [DisplayName("Name")]
        [Description("The name of the project. This is used as the title for the main window and as a reference for your project.")]
        [Category("Appearance")]
        [DefaultValue("Untitled Project")]
        public string Name
        {
            get
            {
                return memberName;
            }
            set
            {
                memberName = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets whether or not this game is FullScreen by default.
        /// </summary>
        [DisplayName("Full Screen Mode")]
        [DefaultValue(false)]
        [Description("Whether or not the game will start in Full Screen mode by default.")]
        [Category("Screen")]
        public bool FullScreen
        {
            get
            {
                return memberFullScreen;
            }
            set
            {
                memberFullScreen = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets whether or not to apply layout rounding globally.
        /// </summary>
        [Description("Whether or not to apply layout rounding on a global scale. If true, no actors set to Project layout rounding will render at sub-pixels.")]
        [DisplayName("Global Layout Rounding")]
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool GlobalLayoutRounding
        {
            get
            {
                return memberGlobalLayoutRounding;
            }
            set
            {
                memberGlobalLayoutRounding = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets whether or not to hide the mouse cursor in the game window.
        /// </summary>
        [DisplayName("Cursor Visible")]
        [DefaultValue(true)]
        [Description("Whether or not the cursor is visible over the top of the game window. Only useful on Windows.")]
        [Category("Behavior")]
        public bool CursorVisible
        {
            get
            {
                return memberCursorVisible;
            }
            set
            {
                memberCursorVisible = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the area of the screen to render to.
        /// Defaults to Zero.
        /// </summary>
        [Description("The area of the screen to render to. If this value is Zero, the screen will be automatically rendered to fill the back buffer.")]
        [DisplayName("Render Area")]
        [Category("Screen")]
        [DefaultValue(typeof(Rectangle), "0,0,0,0")]
        public Rectangle RenderArea
        {
            get
            {
                return memberRenderArea;
            }
            set
            {
                memberRenderArea = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the Resolution at which this game renders.
        /// </summary>
        [DefaultValue(typeof(Size), "1280,720")]
        [DisplayName("Render Resolution")]
        [Description("The resolution at which the application renders.")]
        [Category("Screen")]
        public Size RenderResolution
        {
            get
            {
                return memberRenderResolution;
            }
            set
            {
                memberRenderResolution = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the Screen Resolution at which this game renders when in Windowed mode.
        /// </summary>
        [Description("The physical resolution of the screen or window in windowed mode.")]
        [DisplayName("Screen Resolution")]
        [DefaultValue(typeof(Size), "1280,720")]
        [Category("Screen")]
        public Size ScreenResolution
        {
            get
            {
                return memberScreenResolution;
            }
            set
            {
                memberScreenResolution = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the Desired Frame-rate for this game.
        /// </summary>
        [DisplayName("Desired FPS")]
        [DefaultValue(60)]
        [Description("The desired speed at which you want the game to run.")]
        [Category("Behavior")]
        public int DesiredFPS
        {
            get
            {
                return memberDesiredFPS;
            }
            set
            {
                memberDesiredFPS = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the Clear Colour for this game.
        /// </summary>
        [DefaultValue(typeof(Color), "255,200,200,255")]
        [DisplayName("Clear Color")]
        [Description("The colour that the background is cleared to by default.")]
        [Category("Screen")]
        [Editor("Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public Color ClearColor
        {
            get
            {
                return memberClearColor;
            }
            set
            {
                memberClearColor = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the Game Speed.
        /// </summary>
        [DisplayName("Game Speed")]
        [Description("The speed at which your game should run. Increasing this value will cause actors to accelerate. Decreasing this value will lower their velocity.")]
        [Category("Behavior")]
        [DefaultValue(1.0f)]
        public float GameSpeed
        {
            get
            {
                return memberGameSpeed;
            }
            set
            {
                memberGameSpeed = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Final Render Quality
        /// </summary>
        [Category("Behavior")]
        [Description("The quality of the final rendered scenes. This has a direct impact when the screen and render sizes are not the same.")]
        [DisplayName("Final Render Quality")]
        [DefaultValue(Quality.Filtered)]
        [Browsable(true)]
        public Quality FinalRenderQuality
        {
            get
            {
                return memberFinalRenderQuality;
            }
            set
            {
                memberFinalRenderQuality = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets the Startup Modules.
        /// </summary>
        [Browsable(false)]
        public List<string> StartupModules
        {
            get
            {
                return memberStartupModules;
            }
        }
        /// <summary>
        /// Gets the Evnelin Game that this project belongs to.
        /// </summary>
        [Browsable(false)]
        public EvnelinGame Parent
        {
            get
            {
                return memberParent;
            }
        }
        /// <summary>
        /// Gets or sets the Compile Configuration.
        /// </summary>
        [Browsable(false)]
        public string CompileConfiguration
        {
            get
            {
                return memberCompileConfiguration;
            }
            set
            {
                memberCompileConfiguration = value;
            }
        }
        /// <summary>
        /// Gets or sets the Compile Project File.
        /// </summary>
        [Browsable(false)]
        public string CompileProjectFile
        {
            get
            {
                return memberCompileProjectFile;
            }
            set
            {
                memberCompileProjectFile = value;
            }
        }
        /// <summary>
        /// Gets or sets the Compile Game Executable.
        /// </summary>
        [Browsable(false)]
        public string CompileGameExecutable
        {
            get
            {
                return memberCompileGameExecutable;
            }
            set
            {
                memberCompileGameExecutable = value;
            }
        }
        /// <summary>
        /// Gets or sets whether or not to allow the user to resize the game window in windowed mode.
        /// </summary>
        [DisplayName("Allow Window Resize")]
        [Description("Whether or not to allow the game window to resize in windowed mode.")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowWindowResize
        {
            get 
            {
                return memberAllowWindowResize;
            }
            set 
            {
                memberAllowWindowResize = value;
            }
        }
        /// <summary>
        /// Gets or sets whether or not to freeze the game when the game window is inactive. (WINDOWS ONLY).
        /// </summary>
        [Browsable(true)]
        [Description("Whether or not to automatically freeze all scene updates when game is inactive.")]
        [Category("Behavior")]
        [DisplayName("Freeze when Game Inactive")]
        [DefaultValue(true)]
        public bool FreezeWhenGameInactive
        {
            get 
            {
                return memberFreezeWhenGameInactive;
            }
            set
            {
                memberFreezeWhenGameInactive = value;
            }
        }
        /// <summary>
        /// Gets or sets whether or not to freeze the game when the game window is inactive. (WINDOWS ONLY).
        /// </summary>
        [Category("Behavior")]
        [Description("Whether or not to freeze the game when the game window is inactive. (WINDOWS ONLY).")]
        [DisplayName("Freeze when Window Inactive")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool FreezeWhenWindowInactive
        {
            get
            {
                return memberFreezeWhenWindowInactive;
            }
            set
            {
                memberFreezeWhenWindowInactive = value;
            }
        }
        /// <summary>
        /// Gets or sets whether or not to sync with the vertical retrace.
        /// </summary>
        [DisplayName("Vertical Sync")]
        [Description("Whether or not to sync with the vertical retrace.")]
        [Category("Behavior")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool VerticalSync
        {
            get
            {
                return memberVerticalSync;
            }
            set
            {
                memberVerticalSync = value;
            }
        }

        /// <summary>
        /// Toggles the Full Screen flag.
        /// </summary>
        public void ToggleFullScreen()
        {
            this.memberFullScreen = !memberFullScreen;

            ApplyChanges();
        }
        /// <summary>
        /// Applies the changes to the game.
        /// </summary>
        public void ApplyChanges()
        {
            if (Engine.memberDesignMode == true) // If we're in designer mode, don't change anything.
            {
                return;
            }

            EvnelinGame game = this.memberParent;
            
            game.Window.Title = this.Name;
            game.GraphicsManager.SynchronizeWithVerticalRetrace = this.memberVerticalSync;
            game.IsFixedTimeStep = false;
            
            game.GraphicsManager.PreferredBackBufferWidth = this.ScreenResolution.Width;
            game.GraphicsManager.PreferredBackBufferHeight = this.ScreenResolution.Height;
            
            game.GraphicsManager.IsFullScreen = this.FullScreen;
            game.IsMouseVisible = this.CursorVisible;
            game.Window.AllowUserResizing = this.memberAllowWindowResize;

            game.GraphicsManager.ApplyChanges();
        }
        #endregion

        #region Designer
        /// <summary>
        /// Sets a designer setting with a key and value.
        /// </summary>
        /// <param name="key">The setting key.</param>
        /// <param name="value">The setting value.</param>
        public void SetDesignerSetting(string key, string value)
        {
            designerSettings[key] = value;
        }

        /// <summary>
        /// Sets a designer setting for an actor with a key and value.
        /// </summary>
        /// <param name="actor">The actor to store the setting for.</param>
        /// <param name="key">The setting key.</param>
        /// <param name="value">The setting value.</param>
        public void SetDesignerSetting(Actor actor, string key, string value)
        {
            SetDesignerSetting(string.Format("{0}|{1}", actor.QualifiedName, key), value);
        }
        /// <summary>
        /// Sets a designer setting for an entity with a key and value.
        /// </summary>
        /// <param name="entity">The entity to store the setting for.</param>
        /// <param name="module">The module that qualifies the entity's name.</param>
        /// <param name="key">The setting key.</param>
        /// <param name="value">The setting value.</param>
        public void SetDesignerSetting(Entity entity, Module module, string key, string value)
        {
            SetDesignerSetting(string.Format("{0}|{1}", module.GetEntityQualifiedName(entity), key), value);
        }
        /// <summary>
        /// Gets a designer setting by key.
        /// </summary>
        /// <param name="key">The key for the setting.</param>
        /// <returns>The value of the specified setting, or Empty if the setting is not set.</returns>
        public string GetDesignerSetting(string key)
        {
            if (designerSettings.ContainsKey(key) == true)
            {
                return designerSettings[key];
            }

            return "";
        }
        /// <summary>
        /// Gets a designer setting by key.
        /// </summary>
        /// <param name="actor">The actor which the key is stored for.</param>
        /// <param name="key">The key for the setting.</param>
        /// <returns>The value of the specified setting, or Empty if the setting is not set.</returns>
        public string GetDesignerSetting(Actor actor, string key)
        {
            return GetDesignerSetting(string.Format("{0}|{1}", actor.QualifiedName, key));
        }
        /// <summary>
        /// Gets a designer setting by key.
        /// </summary>
        /// <param name="entity">The entity which the key is stored for.</param>
        /// <param name="module">The module that qualifies the entity's name.</param>
        /// <param name="key">The key for the setting.</param>
        /// <returns>The value of the specified setting, or Empty if the setting is not set.</returns>
        public string GetDesignerSetting(Entity entity, Module module, string key)
        {
            return GetDesignerSetting(string.Format("{0}|{1}", module.GetEntityQualifiedName(entity), key));
        }
        #endregion

        #region IBinaryTransform Members
        /// <summary>
        /// Binary serialize this EvnelinProject.
        /// </summary>
        /// <param name="writer">The location to write to.</param>
        public void BinarySerialize(BinaryWriter writer)
        {
            // Header
            writer.Write("Evnelin Project Binary V1.0");
            // Write everything
            writer.Write(this.Name);
            writer.Write(this.ClearColor);
            writer.Write(this.CursorVisible);
            writer.Write(this.DesiredFPS);
            writer.Write(this.FullScreen);
            writer.Write(this.RenderResolution);
            writer.Write(this.ScreenResolution);
            writer.Write(this.RenderArea);
            writer.Write(this.GameSpeed);
            writer.Write(this.FinalRenderQuality);
            writer.Write(this.AllowWindowResize);
            writer.Write(this.FreezeWhenGameInactive);
            writer.Write(this.FreezeWhenWindowInactive);
            writer.Write(this.VerticalSync);
            writer.Write(this.GlobalLayoutRounding);
            writer.Write(this.StartupModules.Count);

            StartupModules.ForEach(x =>
            {
                writer.Write(x);
            });
        }
        /// <summary>
        /// Binary deserialized this EvnelinProject.
        /// </summary>
        /// <param name="reader">The location to read from.</param>
        public void BinaryDeserialize(BinaryReader reader)
        {
            string header = reader.ReadString();

            if (header != "Evnelin Project Binary V1.0")
            {
                throw new InvalidOperationException("Could not read project data. Invalid header.");
            }

            this.Name = reader.ReadString();
            this.ClearColor = reader.ReadColor();
            this.CursorVisible = reader.ReadBoolean();
            this.DesiredFPS = reader.ReadInt32();
            this.FullScreen = reader.ReadBoolean();
            this.RenderResolution = reader.ReadSize();
            this.ScreenResolution = reader.ReadSize();
            this.RenderArea = reader.ReadRectangle();
            this.GameSpeed = reader.ReadSingle();
            this.FinalRenderQuality = reader.ReadEnum<Quality>();
            this.AllowWindowResize = reader.ReadBoolean();
            this.FreezeWhenGameInactive = reader.ReadBoolean();
            this.FreezeWhenWindowInactive = reader.ReadBoolean();
            this.VerticalSync = reader.ReadBoolean();
            this.GlobalLayoutRounding = reader.ReadBoolean();

            Int32 moduleCount = reader.ReadInt32();

            for (int i = 0; i < moduleCount; i++)
            {
                this.StartupModules.Add(reader.ReadString());
            }
        }
        #endregion

        #region Static
        /// <summary>
        /// Loads a EvnelinProject from a specified path.
        /// </summary>
        /// <param name="path">The path to load the file from.</param>
        /// <param name="game">The game that the project should belong to.</param>
        /// <returns>A EvnelinProject instance.</returns>
        public static EvnelinProject Load(string path, EvnelinGame game)
        {
            EvnelinProject result = new EvnelinProject();

            result.memberParent = game;

            XmlTransformer.LoadObject(path, result);
            
            return result;
        }
        /// <summary>
        /// Saves this EvnelinProject to the specified location.
        /// </summary>
        /// <param name="path">The location to save the file to.</param>
        public void Save(string path)
        {
            XmlTransformer.SaveObject(path, this, "EvnelinProject serialized object. Please do not edit this file by hand, use the supplied Game Editor.");
        }
        #endregion
        #region IXmlTransform Members
        /// <summary>
        /// Write XML properties into an element.
        /// </summary>
        /// <param name="element">The element to write properties into.</param>
        public void WriteXml(XmlElement element)
        {
            XmlDocument document = element.OwnerDocument;

            element.SetAttribute("Name", this.memberName);

            XmlTransformer.AddElement(element, "FullScreen", this.memberFullScreen);
            XmlTransformer.AddElement(element, "GlobalLayoutRounding", this.memberGlobalLayoutRounding);
            XmlTransformer.AddElement(element, "CursorVisible", this.memberCursorVisible);
            XmlTransformer.AddElement(element, "RenderArea", this.memberRenderArea);
            XmlTransformer.AddElement(element, "RenderResolution", this.memberRenderResolution);
            XmlTransformer.AddElement(element, "ScreenResolution", this.memberScreenResolution);
            XmlTransformer.AddElement(element, "DesiredFPS", this.memberDesiredFPS);
            XmlTransformer.AddElement(element, "ClearColor", this.memberClearColor);
            XmlTransformer.AddElement(element, "GameSpeed", this.memberGameSpeed);
            XmlTransformer.AddElement(element, "FinalRenderQuality", this.memberFinalRenderQuality);
            XmlTransformer.AddElement(element, "CompileConfiguration", this.memberCompileConfiguration);
            XmlTransformer.AddElement(element, "CompileProjectFile", this.memberCompileProjectFile);
            XmlTransformer.AddElement(element, "CompileGameExecutable", this.memberCompileGameExecutable);
            XmlTransformer.AddElement(element, "AllowWindowResize", this.memberAllowWindowResize);
            XmlTransformer.AddElement(element, "FreezeWhenGameInactive", this.memberFreezeWhenGameInactive);
            XmlTransformer.AddElement(element, "FreezeWhenWindowInactive", this.memberFreezeWhenWindowInactive);
            XmlTransformer.AddElement(element, "VerticalSync", this.memberVerticalSync);

            XmlElement designerSettingsEl = XmlTransformer.AddElement(element, "DesignerSettings");

            foreach (var kv in designerSettings)
            {
                XmlElement settingEl = XmlTransformer.AddElement(designerSettingsEl, "Setting");

                settingEl.SetAttribute("Key", kv.Key);
                settingEl.SetAttribute("Value", kv.Value);

                designerSettingsEl.AppendChild(settingEl);
            }

            XmlElement startupModulesEl = XmlTransformer.AddElement(element, "StartupModules");

            foreach (string moduleName in this.memberStartupModules)
            {
                XmlTransformer.AddElement(startupModulesEl, "Module", moduleName);
            }
        }
        /// <summary>
        /// Read XML properties from an element.
        /// </summary>
        /// <param name="element">The element to read properties from.</param>
        public void ReadXml(XmlElement element)
        {
            XmlDocument document = element.OwnerDocument;

            Name = element.GetAttribute("Name");

            for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    XmlElement el = (XmlElement)child;

                    switch (child.Name)
                    {
                        case "FullScreen":
                            this.memberFullScreen = XmlTransformer.ReadElementBoolean(el, false);
                            break;
                        case "AllowWindowResize":
                            this.memberAllowWindowResize = XmlTransformer.ReadElementBoolean(el, false);
                            break;
                        case "FreezeWhenGameInactive":
                            this.memberFreezeWhenGameInactive = XmlTransformer.ReadElementBoolean(el, true);
                            break;
                        case "FreezeWhenWindowInactive":
                            this.memberFreezeWhenWindowInactive = XmlTransformer.ReadElementBoolean(el, true);
                            break;
                        case "VerticalSync":
                            this.memberVerticalSync = XmlTransformer.ReadElementBoolean(el, true);
                            break;
                        case "GlobalLayoutRounding":
                            this.memberGlobalLayoutRounding = XmlTransformer.ReadElementBoolean(el, false);
                            break;
                        case "FinalRenderQuality":
                            this.memberFinalRenderQuality = XmlTransformer.ReadElementEnum<Quality>(el);
                            break;
                        case "CursorVisible":
                            this.CursorVisible = XmlTransformer.ReadElementBoolean(el, true);
                            break;
                        case "RenderArea":
                            this.memberRenderArea = XmlTransformer.ReadElementRectangle(el);
                            break;
                        case "RenderResolution":
                            this.memberRenderResolution = XmlTransformer.ReadElementSize(el);
                            break;
                        case "ScreenResolution":
                            this.memberScreenResolution = XmlTransformer.ReadElementSize(el);
                            break;
                        case "DesiredFPS":
                            this.memberDesiredFPS = XmlTransformer.ReadElementInt32(el, 60);
                            break;
                        case "ClearColor":
                            this.memberClearColor = XmlTransformer.ReadElementColor(el);
                            break;
                        case "GameSpeed":
                            this.memberGameSpeed = XmlTransformer.ReadElementFloat(el, 1.0f);
                            break;
                        case "DesignerSettings":
                            designerSettings.Clear();

                            foreach (XmlNode settingNode in el.ChildNodes)
                            {
                                if (settingNode.Name == "Setting")
                                {
                                    var key = ((XmlElement)settingNode).GetAttribute("Key");
                                    var value = ((XmlElement)settingNode).GetAttribute("Value");
                                    designerSettings[key] = value;
                                }
                            }

                            break;
                        case "StartupModules":
                            this.memberStartupModules.Clear();

                            XmlNodeList nodes = el.SelectNodes("Module");

                            foreach (XmlElement moduleNode in nodes)
                            {
                                this.memberStartupModules.Add(XmlTransformer.ReadElementString(moduleNode));
                            }

                            break;
                        case "CompileConfiguration":
                            this.memberCompileConfiguration = XmlTransformer.ReadElementString(el);
                            break;
                        case "CompileProjectFile":
                            this.memberCompileProjectFile = XmlTransformer.ReadElementString(el);
                            break;
                        case "CompileGameExecutable":
                            this.memberCompileGameExecutable = XmlTransformer.ReadElementString(el);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
