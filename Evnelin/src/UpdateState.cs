/*
 * UpdateState gathers the per-frame context that update code reads: the game, renderer, graphics
 * device, GameTime and a frame multiplier that scales work to the elapsed time. Update refreshes
 * all of these from the game on every call. The time properties fall back to zero or false while
 * no GameTime has been set. CreateRealTimeUpdateState builds an instance driven by a Stopwatch
 * instead. UpdateRealTime depends on that stopwatch, which is assigned only by that factory.
 */
namespace Evnelin
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Diagnostics;

    public class UpdateState
    {
        internal EvnelinGame memberGame;
        internal Renderer memberRenderer;
        internal GraphicsDevice memberGraphicsDevice;
        internal float memberFrameMultiplier;
        internal GameTime memberGameTime;
        /// <summary>
        /// This stays null unless the instance was made by CreateRealTimeUpdateState.
        /// </summary>
        private Stopwatch watch;

        public EvnelinGame Game
        {
            get { return this.memberGame; }
            internal set { this.memberGame = value; }
        }

        public int Width
        {
            // Width, Height and GameSpeed reach through memberGame, so Update must have set the
            // game before they are read.
            get { return this.memberGame.memberProject.memberRenderResolution.Width; }
        }

        public int Height
        {
            get { return this.memberGame.memberProject.memberRenderResolution.Height; }
        }

        public Renderer Renderer
        {
            get { return this.memberRenderer; }
            internal set { this.memberRenderer = value; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return this.memberGraphicsDevice; }
            internal set { this.memberGraphicsDevice = value; }
        }

        public float FrameMultiplier
        {
            get { return this.memberFrameMultiplier; }
            internal set { this.memberFrameMultiplier = value; }
        }

        public GameTime GameTime
        {
            get { return this.memberGameTime; }
            internal set { this.memberGameTime = value; }
        }

        public float GameSpeed
        {
            get { return this.memberGame.memberProject.memberGameSpeed; }
        }

        public TimeSpan ElapsedGameTime
        {
            get { return this.memberGameTime != null ? this.memberGameTime.ElapsedGameTime : TimeSpan.Zero; }
        }

        public TimeSpan TotalGameTime
        {
            get { return this.memberGameTime != null ? this.memberGameTime.TotalGameTime : TimeSpan.Zero; }
        }

        public TimeSpan ElapsedRealTime
        {
            get { return this.memberGameTime != null ? this.memberGameTime.ElapsedGameTime : TimeSpan.Zero; }
        }

        public bool IsRunningSlowly
        {
            get { return this.memberGameTime != null ? this.memberGameTime.IsRunningSlowly : false; }
        }

        internal void Update(EvnelinGame game, GameTime gameTime)
        {
            this.memberGameTime = gameTime;
            this.memberGame = game;
            this.memberRenderer = game.memberRenderer;
            this.memberGraphicsDevice = game.GraphicsDevice;

            // With a fixed time step, each update counts as exactly one frame's worth of movement.
            if (game.IsFixedTimeStep) 
            {
                this.memberFrameMultiplier = 1;
            } 
            else 
            {
                double gameSpeed = game.memberProject.memberGameSpeed;
                double desiredFPS = game.memberProject.memberDesiredFPS;
                // This is game speed per millisecond of one desired frame. With speed 1 at 60 FPS,
                // a frame lasts about 16.67 ms, so the rate is 0.06. A 33 ms frame then gives a
                // multiplier of about 1.98. A desiredFPS of 0 makes the frame length infinite in
                // double arithmetic, so the multiplier becomes 0.
                double speedPerMillisecond = gameSpeed / (1000.0 / desiredFPS);
                double frameTime = gameTime.ElapsedGameTime.TotalMilliseconds; // elapsed time in milliseconds
                this.memberFrameMultiplier = (float)(speedPerMillisecond * frameTime);
            }
        }

        public static UpdateState CreateRealTimeUpdateState(EvnelinGame game)
        {
            var state = new UpdateState();
            state.watch = new Stopwatch();
            state.watch.Start();
            // The first update uses zero elapsed time, so in variable-step mode the starting
            // multiplier is 0.
            state.Update(game, new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(0)));
            return state;
        }

        public void UpdateRealTime()
        {
            watch.Stop();
            double totalMS = watch.Elapsed.TotalMilliseconds;
            // Gaps longer than 33 ms, such as after a stall, are treated as 16 ms so the
            // multiplier does not spike. For example, a 50 ms gap becomes 16.
            if (totalMS > 33)
                totalMS = 16;
            this.Update(memberGame, new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(totalMS)));
            // Resetting and restarting after the update means the next call measures only the time
            // since this one.
            watch.Reset();
            watch.Start();
        }
    }    
}
