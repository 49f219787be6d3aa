using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Evnelin
{
    /// <summary>
    /// The root of a running game: owns the device, content, project, renderer and modules, and
    /// removes queued actors and modules in CleanUp.
    /// </summary>
    public class EvnelinGame
    {
        private GraphicsDevice memberGraphicsDevice;
        private ContentManager memberContent;
        private ModuleCollection memberModules;
        private GameWindow memberWindow = new GameWindow();
        private GraphicsDeviceManager memberGraphicsManager = new GraphicsDeviceManager();
        private static Texture2D memberNoImage;

        internal EvnelinProject memberProject;
        internal Renderer memberRenderer;

        /// <summary>
        /// A state with no elapsed time: drawing with it moves nothing.
        /// </summary>
        internal UpdateState stationaryStateObject;

        /// <summary>
        /// A state of exactly one frame at the project's desired frame rate.
        /// </summary>
        internal UpdateState singleFrameStateObject;

        /// <summary>
        /// Actors queued by Actor.Remove and modules queued by Module.Remove, taken out in CleanUp.
        /// </summary>
        internal List<Actor> garbage = new List<Actor>();
        internal List<Module> moduleGarbage = new List<Module>();

        /// <summary>
        /// Creates a game on an existing graphics device and content manager.
        /// </summary>
        public EvnelinGame(GraphicsDevice graphicsDevice, ContentManager content)
        {
            this.memberGraphicsDevice = graphicsDevice;
            this.memberContent = content;
            this.memberModules = new ModuleCollection(this);
        }

        public GraphicsDevice GraphicsDevice { get { return this.memberGraphicsDevice; } }

        public ContentManager Content { get { return this.memberContent; } }

        public ModuleCollection Modules { get { return this.memberModules; } }

        public EvnelinProject Project { get { return this.memberProject; } }

        public Renderer Renderer { get { return this.memberRenderer; } }

        public GameWindow Window { get { return this.memberWindow; } }

        public GraphicsDeviceManager GraphicsManager { get { return this.memberGraphicsManager; } }

        public bool IsFixedTimeStep { get; set; }

        public bool IsMouseVisible { get; set; }

        /// <summary>
        /// Makes the project the game's own.
        /// </summary>
        public void SetProject(EvnelinProject project)
        {
            this.memberProject = project;
            project.memberParent = this;
        }

        /// <summary>
        /// Creates the renderer and the shared update states; the project must be set first.
        /// </summary>
        public void SetupRenderer()
        {
            this.memberRenderer = new Renderer(this);

            this.stationaryStateObject = new UpdateState();
            this.stationaryStateObject.Update(this, new GameTime(TimeSpan.Zero, TimeSpan.Zero));

            this.singleFrameStateObject = new UpdateState();
            this.singleFrameStateObject.Update(this, new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(TimeSpan.TicksPerSecond / this.memberProject.memberDesiredFPS)));
        }

        /// <summary>
        /// Takes queued actors off their layers and queued modules out of the game.
        /// </summary>
        public void CleanUp()
        {
            if (this.garbage.Count > 0)
            {
                foreach (Actor actor in this.garbage)
                    actor.RemoveImmediate();
                this.garbage.Clear();
            }

            if (this.moduleGarbage.Count > 0)
            {
                foreach (Module module in this.moduleGarbage)
                {
                    // Outside design mode the collection only lets modules go through Unload.
                    if (Engine.memberDesignMode)
                    {
                        this.memberModules.Remove(module);
                        module.Dereference();
                    }
                    else
                        this.memberModules.Unload(module.Name);
                }
                this.moduleGarbage.Clear();
            }
        }

        public Actor FindActor(string name)
        {
            return this.memberModules.FindActor(name);
        }

        public Graphic FindGraphic(string name)
        {
            return this.memberModules.FindGraphic(name);
        }

        /// <summary>
        /// Draws a built-in 100x100 image; NoImage is a grey box with a red cross.
        /// </summary>
        public static void DrawStockImage(StockImage image, SpriteBatch batch, Vector2 position, Color color, float rotation, Vector2 origin)
        {
            if (memberNoImage == null)
            {
                const int size = 100;
                var pixels = new Color[size * size];
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                        pixels[y * size + x] = (x == y || x == size - 1 - y) ? new Color(255, 0, 0, 255) : new Color(128, 128, 128, 255);

                memberNoImage = new Texture2D(batch.GraphicsDevice, size, size);
                memberNoImage.SetData(0, null, pixels, 0, pixels.Length);
            }

            batch.Draw(memberNoImage, position, null, color, rotation, origin, 1f, SpriteEffects.None, 0f);
        }
    }
}
