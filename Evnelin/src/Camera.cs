/*
 * A 2D camera that maps scene coordinates to screen coordinates and back, using a location,
 * rotation, scale, pivot point and optional custom viewport. Setters that affect the transform
 * raise a shared modified flag. GetMatrix then lazily rebuilds the cached forward matrix
 * (lastMatrix) and its inverse (screenSpaceMatrix) and clears the flag. TransformVector2,
 * TransformRectangle and ScreenPointToCamera read those caches without checking the flag, so
 * GetMatrix or FlushMatrix must run after a change. Shake stores shake settings, and each Update
 * call turns them into a location offset and raises the flag so the next GetMatrix applies it.
 */
namespace Evnelin
{
    using System;
    using System.ComponentModel;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    [Serializable]
    public partial class Camera : Entity
    {
        /// <summary>
        /// Starts with modified set, so the first GetMatrix builds both matrices from these values;
        /// ClearColor and Visible get their defaults from field initializers.
        /// </summary>
        public Camera()
        {
            this.memberLocation = Vector2.Zero;
            this.memberRotationRadians = 0.0f;
            this.memberScale = new Vector2(1.0f, 1.0f);
            this.lastMatrix = Matrix.CreateScale(1, 1, 1);
            this.modified = true;
            this.memberName = "[Untitled]";
        }

        #region Properties

        internal Color memberClearColor = new Color(0, 0, 0, 0);
        [Category("Appearance"),
        Description("The color the camera is cleared to before rendering. A color with a zero alpha value does not perform a clear."),
        DisplayName("Clear Color"),
        DefaultValue(typeof(Color), "0,0,0,0"),
        Editor(
            "Evnelin.GameEditor.Design.ColorTypeEditor, Evnelin.GameEditor",
            typeof(System.Drawing.Design.UITypeEditor))]
        public Color ClearColor
        {
            get { return this.memberClearColor; }
            set { this.memberClearColor = value; }
        }

        /// <summary>
        /// Shake state: start and end amplitudes, the Environment.TickCount millisecond value when
        /// the shake began, its duration, and the current offset that GetMatrix adds to Location.
        /// </summary>
        private bool shakeEnabled;
        private float shakeStart, shakeEnd;
        private int shakeStartTime, shakeMilliseconds;
        private ShakeType shakeType;
        private Vector2 shakeAdjust;

        /// <summary>
        /// lastMatrix is the cached scene-to-screen matrix; modified tells GetMatrix the cache is
        /// stale.
        /// </summary>
        private Matrix lastMatrix;
        private bool modified = true;

        internal Vector2 memberScale;
        [Category("Appearance"),
        Description("The scale of the camera, offset by Pivot Point."),
        Browsable(true),
        DisplayName("Scale"),
        DefaultValue(typeof(Vector2), "1,1")]
        public Vector2 Scale
        {
            get { return this.memberScale; }
            set
            {
                this.memberScale = value;
                this.modified = true;
            }
        }

        private Vector2 memberLocation;
        [Category("Appearance"),
        Description("The location within the scene the camera is pointing at."),
        Browsable(true),
        DisplayName("Location"),
        DefaultValue(typeof(Vector2), "0,0")]
        public Vector2 Location
        {
            get { return this.memberLocation; }
            set
            {
                this.memberLocation = value;
                this.modified = true;
            }
        }

        [Category("Appearance"),
        Description("The X coordinate of the Location of the camera."),
        Browsable(true),
        DisplayName("X"),
        DefaultValue(typeof(float), "0")]
        public float X
        {
            get { return this.memberLocation.X; }
            set
            {
                // memberLocation is a field, so its X component can be changed in place; the same
                // assignment through the Location property would not compile for a struct.
                this.memberLocation.X = value;
                this.modified = true;
            }
        }

        [Category("Appearance"),
        Description("The Y coordinate of the Location of the camera."),
        Browsable(true),
        DisplayName("Y"),
        DefaultValue(typeof(float), "0")]
        public float Y
        {
            get { return this.memberLocation.Y; }
            set
            {
                this.memberLocation.Y = value;
                this.modified = true;
            }
        }

        internal Rectangle memberViewPort;
        [Category("Appearance"),
        Description("The area of the screen through which the scene is displayed."),
        Browsable(true),
        DisplayName("View Port"),
        DefaultValue(typeof(Rectangle), "{X:0 Y:0 Width:0 Height:0}")]
        public Rectangle ViewPort 
        {
            get { return this.memberViewPort; }
            set { this.memberViewPort = value; this.modified = true; }
        }

        internal bool memberCustomViewPort;
        [Category("Appearance"),
        Description("This must be set to true if the camera will not be displaying across the whole screen."),
        Browsable(true),
        DisplayName("Custom View Port"),
        DefaultValue(false)]
        public bool CustomViewPort
        {
            get { return this.memberCustomViewPort; }
            // Unlike the other transform properties, this setter leaves modified alone, even
            // though GetMatrix reads it to choose the viewport offset.
            set { this.memberCustomViewPort = value; }
        }

        internal float memberRotationRadians;
        [Category("Appearance"),
        Description("The camera rotation in radians."),
        Browsable(true),
        DisplayName("Rotation (Radians)"),
        DefaultValue(0)]
        public float RotationRadians
        {
            get { return this.memberRotationRadians; }
            set
            {
                this.memberRotationRadians = value;
                this.modified = true;
            }
        }

        [Category("Appearance"),
        Description("The camera rotation in degrees."),
        Browsable(true),
        DisplayName("Rotation (Degrees)"),
        DefaultValue(0)]
        public float RotationDegrees
        {
            // 57.29578 is 180/π. For example, 90 degrees is stored as about 1.5708 radians. Only
            // radians are stored, so reading degrees back may differ slightly in the last digits.
            get { return this.memberRotationRadians * 57.29578f; }
            set
            {
                this.memberRotationRadians = value * Mathematics.toRadiansF;
                this.modified = true;
            }
        }

        internal Vector2 memberPivotPoint;
        [Category("Appearance"),
        Description("The offset into the camera where the camera will be handled for rotation and scale operations."),
        Browsable(true),
        DisplayName("Pivot Point"),
        DefaultValue(typeof(Vector2), "0,0")]
        public Vector2 PivotPoint
        {
            get { return this.memberPivotPoint; }
            set
            {
                // Assigning an equal value keeps the cached matrices valid.
                if (this.memberPivotPoint != value)
                {
                    this.modified = true;
                }
                this.memberPivotPoint = value;
            }
        }

        internal bool memberVisible = true;
        [Category("Appearance"),
        Description("Indicates whether the camera is displaying a scene."),
        DisplayName("Visible"),
        Browsable(true),
        DefaultValue(true)]
        public bool Visible
        {
            get { return this.memberVisible; }
            // Visibility has no effect on the matrices, so modified is not touched.
            set { this.memberVisible = value; }
        }

        #endregion

        public RectangleF CalculateVisibleArea(EvnelinGame game)
        {
            // Uses the project's render resolution, whereas GetScreenViewPort uses the screen
            // resolution.
            return this.CalculateVisibleArea(new Size(
                game.Project.memberRenderResolution.Width,
                game.Project.memberRenderResolution.Height));
        }

        public RectangleF CalculateVisibleArea(Size viewportSize)
        {
            // ScreenPointToCamera reads screenSpaceMatrix directly, so the cache is refreshed
            // first.
            if (this.modified)
            {
                this.FlushMatrix();
            }

            var viewPort = new Rectangle(0, 0, viewportSize.Width, viewportSize.Height);
            if (this.CustomViewPort)
            {
                viewPort = this.memberViewPort;
            }

            // The four viewport corners are mapped back into the scene. With rotation, the
            // scene-space shape is a rotated quadrilateral, so the min/max below returns its
            // axis-aligned bounding box, which can be larger than the area actually shown.
            var upperLeft = new Vector2(0, 0);
            var upperRight = new Vector2(viewPort.Right, 0);
            var lowerLeft = new Vector2(0, viewPort.Bottom);
            var lowerRight = new Vector2(viewPort.Right, viewPort.Bottom);

            upperLeft = this.ScreenPointToCamera(upperLeft);
            upperRight = this.ScreenPointToCamera(upperRight);
            lowerLeft = this.ScreenPointToCamera(lowerLeft);
            lowerRight = this.ScreenPointToCamera(lowerRight);

            // Example: location (100,50), scale 2, pivot and rotation zero, 800x600 viewport.
            // Corner (0,0) maps to (100,50) and (800,600) maps to (500,350), giving the rectangle
            // (100,50,400,300).
            var left = Math.Min(upperLeft.X, Math.Min(upperRight.X, Math.Min(lowerLeft.X, lowerRight.X)));
            var top = Math.Min(upperLeft.Y, Math.Min(upperRight.Y, Math.Min(lowerLeft.Y, lowerRight.Y)));
            var right = Math.Max(upperLeft.X, Math.Max(upperRight.X, Math.Max(lowerLeft.X, lowerRight.X)));
            var bottom = Math.Max(upperLeft.Y, Math.Max(upperRight.Y, Math.Max(lowerLeft.Y, lowerRight.Y)));
            return new RectangleF(left, top, right - left, bottom - top);
        }

        public void SetPivotPoint(HandlePosition handle, EvnelinGame game)
        {
            if (this.CustomViewPort)
            {
                // The pivot comes from the handle position within the custom viewport's size, or
                // else within the screen resolution.
                this.PivotPoint = Utility.GetHandleLocation(handle, new Size(this.ViewPort.Width, this.ViewPort.Height));
            }
            else
            {
                var viewPort = this.GetScreenViewPort(game);
                this.PivotPoint = Utility.GetHandleLocation(handle, new Size(viewPort.Width, viewPort.Height));
            }
        }

        public void SetLocation(HandlePosition handle, EvnelinGame game)
        {
            if (this.CustomViewPort)
            {
                // Picks the same handle point as SetPivotPoint, but stores it as the scene
                // location the camera centres on.
                this.Location = Utility.GetHandleLocation(handle, new Size(this.ViewPort.Width, this.ViewPort.Height));
            }
            else
            {
                var viewPort = this.GetScreenViewPort(game);
                this.Location = Utility.GetHandleLocation(handle, new Size(viewPort.Width, viewPort.Height));
            }
        }

        // Mark the matrix as needing refresh
        public void FlushMatrix()
        {
            this.modified = true;
            // Rebuilds at once, so both cached matrices are current when this returns.
            this.GetMatrix();
        }

        public Matrix GetMatrix()
        {
            if (this.modified)
            {
                // For a custom viewport, its X/Y shifts scene output into that part of the screen;
                // otherwise there is no offset.
                Rectangle viewPortOffset;
                if (this.memberCustomViewPort)
                {
                    viewPortOffset = this.ViewPort;
                }
                else
                {
                    viewPortOffset = new Rectangle(0, 0, 0, 0);
                }

                // The shake offset goes only into this local copy, so Location itself never
                // changes and the camera returns there once shaking stops.
                Vector2 cameraLocation = this.memberLocation;
                if (this.shakeEnabled)
                {
                    cameraLocation += this.shakeAdjust;
                }

                // XNA multiplies row vectors left to right, so a scene point is translated,
                // rotated, scaled, then moved by the pivot. Example: with location (100,50), pivot
                // (400,300), scale 1 and rotation 0, scene point (100,50) becomes (0,0) and then
                // (400,300), so Location appears at the pivot. The Z scale of 0 flattens depth.
                this.lastMatrix =
                    Matrix.CreateTranslation(new Vector3(-cameraLocation.X + viewPortOffset.X, -cameraLocation.Y + viewPortOffset.Y, 0))
                    * Matrix.CreateRotationZ(this.memberRotationRadians)
                    * Matrix.CreateScale(new Vector3(this.memberScale.X, this.memberScale.Y, 0))
                    * Matrix.CreateTranslation(
                    new Vector3(this.memberPivotPoint.X, this.memberPivotPoint.Y, 0));

                // This matrix runs the steps in reverse order with the opposite rotation and
                // reciprocal scale, and is used to map screen points back into the scene. A scale
                // component of zero makes these entries infinite.
                var pivot = Matrix.CreateTranslation(
                    -this.memberPivotPoint.X,
                    -this.memberPivotPoint.Y,
                    0);
                var rotation = Matrix.CreateRotationZ(-this.memberRotationRadians);
                var scale = Matrix.CreateScale(1f / this.memberScale.X, 1f / this.memberScale.Y, 0);
                var location = Matrix.CreateTranslation(cameraLocation.X - viewPortOffset.X, cameraLocation.Y - viewPortOffset.Y, 0);
                // ScreenPointToCamera reads only this matrix, so it is valid only after this block
                // has run.
                this.screenSpaceMatrix = pivot * scale * rotation * location;
                this.modified = false;
            }

            return this.lastMatrix;
        }

        public void SetScissor(EvnelinGame game)
        {
            // In design mode no scissor state is changed.
            if (!Engine.memberDesignMode)
            {
                var viewPort = new Rectangle(
                    0, 
                    0, 
                    game.memberProject.memberRenderResolution.Width, 
                    game.memberProject.memberRenderResolution.Height);
                if (this.memberCustomViewPort)
                {
                    // Each call creates a new rasterizer state with scissor testing on, clipping
                    // drawing to ViewPort. The other branch sets only the rectangle and keeps
                    // whatever rasterizer state is current.
                    var rasterizerState = new RasterizerState();
                    rasterizerState.ScissorTestEnable = true;
                    rasterizerState.FillMode = FillMode.Solid;
                    game.GraphicsDevice.ScissorRectangle = this.ViewPort;
                    game.GraphicsDevice.RasterizerState = rasterizerState;
                }
                else
                {
                    game.GraphicsDevice.ScissorRectangle = viewPort;
                }
            }
        }

        public Camera Copy()
        {
            // The cached matrices and shake state are not copied. The copy is flagged as
            // modified, so its first GetMatrix call builds both matrices.
            return new Camera()
            {
                memberAttributes = this.memberAttributes != null ? this.memberAttributes.Copy() : null,
                memberCustomViewPort = this.memberCustomViewPort,
                memberLocation = this.memberLocation,
                memberName = this.memberName,
                memberPivotPoint = this.memberPivotPoint,
                memberRotationRadians = this.memberRotationRadians,
                memberScale = this.memberScale,
                memberTag = this.memberTag,
                memberViewPort = this.memberViewPort,
                memberVisible = this.memberVisible,
                modified = true,
                memberClearColor = this.memberClearColor
            };
        }

        public Rectangle GetScreenViewPort(EvnelinGame game)
        {
            // Unlike the render resolution used by CalculateVisibleArea, this uses the project's
            // screen resolution, always with its origin at (0,0).
            return new Rectangle(0, 0,
                game.Project.memberScreenResolution.Width,
                game.Project.memberScreenResolution.Height);
        }

        public Vector2 TransformVector2(Vector2 vector)
        {
            Vector2 returnValue;

            // Reads the cached lastMatrix without checking modified, so the result reflects the
            // last GetMatrix call.
            Vector2.Transform(ref vector, ref this.lastMatrix, out returnValue);
            return returnValue;
        }

        public RectangleF TransformRectangle(RectangleF rectangle)
        {
            var cameraMatrix = this.lastMatrix;

            Vector2 topLeft = new Vector2(rectangle.X, rectangle.Y);
            Vector2 bottomRight = new Vector2(rectangle.Right, rectangle.Bottom);

            topLeft = Vector2.Transform(topLeft, cameraMatrix);
            bottomRight = Vector2.Transform(bottomRight, cameraMatrix);

            // Only two corners are mapped, so the result matches the transformed rectangle only
            // when rotation is zero. Each value is truncated toward zero, e.g. 12.7 becomes 12,
            // and a negative scale gives a negative width or height.
            rectangle = new RectangleF((int)topLeft.X, (int)topLeft.Y, (int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y));

            return rectangle;
        }

        /// <summary>
        /// screenSpaceMatrix is the screen-to-scene inverse, rebuilt together with lastMatrix in
        /// GetMatrix.
        /// </summary>
        private Matrix screenSpaceMatrix, inversionMatrix;

        public Vector2 ScreenPointToCamera(Vector2 location)
        {
            Vector2 result;
            Vector2.Transform(ref location, ref this.screenSpaceMatrix, out result);
            return result;
        }

        public Rectangle GetActualViewPort(EvnelinGame game)
        {
            // The custom viewport is returned as is, including its X/Y offset.
            if (this.memberCustomViewPort)
            {
                return this.memberViewPort;
            }

            return this.GetScreenViewPort(game);
        }

        public void Shake(ShakeType type, float shakeAmountAtStart, float shakeAmountAtEnd, int milliseconds)
        {
            this.shakeEnabled = true;
            this.shakeType = type;
            this.shakeStart = shakeAmountAtStart;
            this.shakeEnd = shakeAmountAtEnd;
            // The matrices are not flagged here; the next Update computes an offset and raises
            // modified.
            this.shakeStartTime = Environment.TickCount;
            this.shakeMilliseconds = milliseconds;
            this.shakeAdjust = Vector2.Zero;
        }

        public void StopShake()
        {
            this.shakeEnabled = false;
            // Raising modified makes the next GetMatrix rebuild without the offset.
            this.modified = true;
            this.shakeAdjust = Vector2.Zero;
        }

        public virtual void Update(UpdateState state)
        {
            if (this.shakeEnabled)
            {
                // Once the duration has passed, the shake ends and this frame adds no offset.
                if (Environment.TickCount > this.shakeStartTime + this.shakeMilliseconds)
                {
                    this.StopShake();
                    return;
                }
                // percentDone is the elapsed fraction of the duration. Example: duration 1000 and
                // elapsed 250 give 0.25, and a shake from 10 to 0 then has amplitude 7.5.
                float percentDone = MathHelper.Clamp(
                    (float)(Environment.TickCount - this.shakeStartTime) / (float)this.shakeMilliseconds,
                    0,
                    1);
                float shake = MathHelper.Lerp(this.shakeStart, this.shakeEnd, percentDone);
                switch (this.shakeType)
                {
                    case ShakeType.Random:
                        // A new offset is drawn on every Update, with each axis bounded by ±shake.
                        this.shakeAdjust.X = Mathematics.RandomFloat(-shake, shake);
                        this.shakeAdjust.Y = Mathematics.RandomFloat(-shake, shake);
                        break;
                    case ShakeType.ElasticHigh:
                        // period is the duration divided by 200, but never below 1, so 1000 ms
                        // gives 5. Over the shake, X's argument grows to 360×5 = 1800 and Y's to
                        // 360×9 = 3240, so the two axes oscillate at different rates. Medium and
                        // Low divide by 400 and 800 and add 3 and 2 for Y.
                        var period = MathHelper.Clamp(this.shakeMilliseconds / 200f, 1, float.MaxValue);
                        this.shakeAdjust.X = Mathematics.Cos(percentDone * 360f * period) * shake;
                        this.shakeAdjust.Y = Mathematics.Sin(percentDone * 360f * (period + 4)) * shake;
                        break;
                    case ShakeType.ElasticMedium:
                        period = MathHelper.Clamp(this.shakeMilliseconds / 400f, 1, float.MaxValue);
                        this.shakeAdjust.X = Mathematics.Cos(percentDone * 360f * period) * shake;
                        this.shakeAdjust.Y = Mathematics.Sin(percentDone * 360f * (period + 3)) * shake;
                        break;
                    case ShakeType.ElasticLow:
                        period = MathHelper.Clamp(this.shakeMilliseconds / 800f, 1, float.MaxValue);
                        this.shakeAdjust.X = Mathematics.Cos(percentDone * 360f * period) * shake;
                        this.shakeAdjust.Y = Mathematics.Sin(percentDone * 360f * (period + 2)) * shake;
                        break;
                }
                // Raised on every active frame so the next GetMatrix includes the new offset.
                this.modified = true;
            }
        }
    }
}
