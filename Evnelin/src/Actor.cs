namespace Evnelin
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// An actor represents an individual 'entity' within a scene. Actors can be updated and drawn to the screen.
    /// </summary>
    [Serializable()]
    public class Actor : Entity
    {
        /// <summary>
        /// Initialize a new instance of the Actor class.
        /// </summary>
        public Actor()
            : base()
        {
            // Default some members that should not default to null.
            this.memberScale = new Vector2(1f, 1f);
            // These defaults match the DefaultValue attributes on Enabled, Visible, Speed and
            // Scale, so a new actor shows nothing changed in the property grid.
            this.memberEnabled = true;
            this.memberVisible = true;
            this.memberSpeed = 1f;
            // The very large value keeps the velocity clamp from limiting ordinary motion. It must
            // match the TerminalVelocity DefaultValue of "1000000,1000000".
            this.memberTerminalVelocity = new Vector2(1000000f, 1000000f);
        }

        /// <summary>
        /// Initialize a new instance of the Actor class.
        /// </summary>
        /// <param name="parent">The layer that will own the actor.</param>
        /// <param name="module">The module module that will own the actor.</param>
        public Actor(Layer parent, Module module) : this()
        {
            // Only the references are set here. Metrics are not computed and the actor is not
            // added to either collection.
            this.memberParent = parent;
            this.memberModule = module;
        }

        /// <summary>
        /// Initialize a new instance of the Actor class.
        /// </summary>
        /// <param name="module">The module that will own the actor.</param>
        public Actor(Module module) : this()
        {
            this.memberModule = module;
        }

        /// <summary>
        /// The set base type.
        /// </summary>
        internal string memberBaseType;

        /// <summary>
        /// Gets or sets the assembly qualified name of the class to instantiate for this actor. The class must inherit from a base engine actor.
        /// </summary>
        [Description("The assembly qualified name of the base type to instantiate instead of the Actor class for this actor. The type must be a class inheriting from a base actor type.")]
        [DisplayName("Base Type")]
        [DefaultValue("")]
        [Editor("Evnelin.GameEditor.Design.ActorBaseTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [Category("Data")]
        public string BaseType
        {
            get
            {
                return this.memberBaseType;
            }
            set
            {
                this.memberBaseType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the actor.
        /// </summary>
        [Description("The name of the Actor. The actor can be accessed with module.Actors[\"name\"].")]
        [Category("Information")]
        [DisplayName("Name")]
        public override string Name
        {
            get
            {
                return memberName;
            }
            set
            {
                // Assigning the same name is ignored, so validation and the change notification
                // run only on a real change.
                if (this.memberName != value)
                {
                    ValidateName(value, false);
                    string oldName = this.memberName;
                    // An actor held directly by its module, with no layer, is renamed through the
                    // module's actor collection. This keeps that collection's name lookup in step
                    // with the actor. All other actors just store the new value.
                    if (this.memberParent == null && this.memberModule != null && this.memberModule.memberActors.Contains(this))
                    {
                        this.memberModule.Actors.Rename(this.memberName, value);
                    }
                    else
                    {
                        this.memberName = value;
                    }
                    // The old name is passed so listeners can still find the entry under its
                    // previous key.
                    this.OnNameChanged(oldName);
                }
            }
        }

        /// <summary>
        /// Internal member that stores the location.
        /// </summary>
        internal Vector2 memberLocation;

        /// <summary>
        /// Gets or sets the location of the actor on screen
        /// </summary>
        [Description("Gets or sets the location of the actor on screen")]
        [DefaultValue(typeof(Vector2), "0,0")]
        [Category("Appearance")]
        [DisplayName("Location")]
        [Browsable(true)]
        public virtual Vector2 Location
        {
            get
            {
                return this.memberLocation;
            }
            set
            {
                this.memberLocation = value;
            }
        }

        /// <summary>
        /// The set group.
        /// </summary>
        internal string memberGroup;

        /// <summary>
        /// Gets or sets an arbitrary folder group name. Use this to group actors by name.
        /// </summary>
        [DisplayName("Group")]
        [Category("Data")]
        [DefaultValue(null)]
        [Description("The folder group name.")]
        [Browsable(true)]
        public string Group
        {
            get
            {
                return this.memberGroup;
            }
            set
            {
                this.memberGroup = value;
            }
        }

        /// <summary>
        /// Gets the previous location of the actor on screen
        /// </summary>
        [Browsable(false)]
        public Vector2 PreviousLocation
        {
            get
            {
                return this.previousLocation;
            }
        }

        /// <summary>
        /// Previous location
        /// </summary>
        protected internal Vector2 previousLocation;

        /// <summary>
        /// Gets or sets the X location of the actor
        /// </summary>
        [DisplayName("X")]
        [Browsable(true)]
        [Description("Gets or sets the X location of the actor")]
        [Category("Appearance")]
        [DefaultValue(0.0f)]
        public virtual float X
        {
            get
            {
                return this.memberLocation.X;
            }
            set
            {
                this.memberLocation.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y location of the actor
        /// </summary>
        [Browsable(true)]
        [DisplayName("Y")]
        [Description("Gets or sets the Y location of the actor")]
        [Category("Appearance")]
        [DefaultValue(0.0f)]
        public virtual float Y
        {
            get
            {
                return this.memberLocation.Y;
            }
            set
            {
                this.memberLocation.Y = value;
            }
        }

        /// <summary>
        /// Internal member for the velocity property.
        /// </summary>
        internal Vector2 memberVelocity;

        /// <summary>
        /// Internal member for the rotation velocity in radians.
        /// </summary>
        internal float memberRotationVelocityRadians;

        /// <summary>
        /// Gets or sets the X velocity of the actor.
        /// </summary>
        [DefaultValue(0.0f)]
        [Category("Appearance")]
        [Browsable(true)]
        [DisplayName("Velocity X")]
        [Description("The X velocity of the actor")]
        public virtual float VelocityX
        {
            get
            {
                return this.memberVelocity.X;
            }
            set
            {
                // The value is clamped to plus or minus the terminal velocity. With a terminal X
                // of 10, setting -15 stores -10 and setting 7 stores 7.
                this.memberVelocity.X = Math.Max(Math.Min(value, this.memberTerminalVelocity.X), -this.memberTerminalVelocity.X);
            }
        }

        /// <summary>
        /// Gets or sets the Y velocity of the actor.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Velocity Y")]
        [DefaultValue(0.0f)]
        [Description("The Y velocity of the actor")]
        [Category("Appearance")]
        public virtual float VelocityY
        {
            get
            {
                return this.memberVelocity.Y;
            }
            set
            {
                this.memberVelocity.Y = Math.Max(Math.Min(value, this.memberTerminalVelocity.Y), -this.memberTerminalVelocity.Y);
            }
        }

        /// <summary>
        /// Gets location including the HotSpot offset
        /// </summary>
        [Browsable(false)]
        public virtual Vector2 LocationWithHotSpot
        {
            get
            {
                // The hot spot is subtracted, so a hot spot of (8,8) at location (100,100) puts
                // the drawn top-left at (92,92).
                return (memberLocation - memberHotSpot);
            }
        }

        /// <summary>
        /// Gets the floored location including the HotSpot offset
        /// </summary>
        [Browsable(false)]
        public virtual Vector2 LocationWithHotSpotFloored
        {
            get
            {
                // Flooring keeps the top-left on whole pixels. For example, (92.7,-3.2) becomes
                // (92,-4).
                return Mathematics.Floor(memberLocation - memberHotSpot);
            }
        }

        /// <summary>
        /// Gets or sets the velocity of the actor
        /// </summary>
        [DisplayName("Velocity")]
        [Category("Appearance")]
        [DefaultValue(typeof(Vector2), "0,0")]
        [Browsable(true)]
        [Description("Gets or sets the velocity of the actor")]
        public Vector2 Velocity
        {
            get
            {
                return this.memberVelocity;
            }
            set
            {
                // Each axis is clamped on its own against its own terminal value.
                this.memberVelocity.X = Math.Max(Math.Min(value.X, this.memberTerminalVelocity.X), -this.memberTerminalVelocity.X);
                this.memberVelocity.Y = Math.Max(Math.Min(value.Y, this.memberTerminalVelocity.Y), -this.memberTerminalVelocity.Y);
            }
        }

        /// <summary>
        /// Gets or sets the velocity of the actor's rotation in radians.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Rotation Velocity (Radians)")]
        [DefaultValue(0.0f)]
        [Description("Gets or sets the velocity of the actor's rotation in radians.")]
        [Category("Appearance")]
        public virtual float RotationVelocityRadians
        {
            get
            {
                return this.memberRotationVelocityRadians;
            }
            set
            {
                this.memberRotationVelocityRadians = value;
            }
        }

        /// <summary>
        /// Gets or sets the velocity of rotation of the actor in degrees (this is slower than RotationVelocityRadians).
        /// </summary>
        [Browsable(true)]
        [Description("Gets or sets the velocity of rotation of the actor in degrees (this is slower than RotationVelocityRadians).")]
        [DefaultValue(0.0f)]
        [Category("Appearance")]
        [DisplayName("Rotation Velocity (Degrees)")]
        public virtual float RotationVelocityDegrees
        {
            get
            {
                // 57.29578 is 180/π. For example, 1.5708 radians per frame reads as about 90
                // degrees.
                return this.memberRotationVelocityRadians * 57.29578f;
            }
            set
            {
                // For example, 90 degrees is stored as about 1.5708 radians.
                this.memberRotationVelocityRadians = value * Mathematics.toRadiansF;
            }
        }

        /// <summary>
        /// Gets or sets the terminal velocity for the actor. The actor's velocity will never be computed higher than this value.
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(typeof(Vector2), "1000000,1000000")]
        [Description("Gets or sets the terminal velocity for the actor. The actor's velocity will never be computed higher than this value.")]
        [DisplayName("Terminal Velocity")]
        public Vector2 TerminalVelocity
        {
            get
            {
                return this.memberTerminalVelocity;
            }
            set
            {
                this.memberTerminalVelocity = value;
                // Assigning Velocity to itself re-runs the clamp, so the current velocity obeys
                // the new limit at once. With a velocity of (8,0), setting the terminal to (5,5)
                // leaves (5,0).
                Velocity = Velocity;
            }
        }

        /// <summary>
        /// Internal member for the Scale property.
        /// </summary>
        internal Vector2 memberScale;

        /// <summary>
        /// Gets or sets the scale to render the actor
        /// </summary>
        [Description("Gets or sets the scale to render the actor")]
        [DefaultValue(typeof(Vector2), "1,1")]
        [DisplayName("Scale")]
        [Category("Appearance")]
        [Browsable(true)]
        public virtual Vector2 Scale
        {
            get
            {
                return memberScale;
            }
            set
            {
                // Equal values are ignored, so matrices are rebuilt and geometry listeners are
                // notified only on a real change.
                if (this.memberScale != value)
                {
                    memberScale = value;
                    this.UpdateMetrics();
                    OnGeometryChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the scale of the actor on the X axis
        /// </summary>
        [DefaultValue(1.0f)]
        [DisplayName("Scale X")]
        [Description("Gets or sets the scale of the actor on the X axis")]
        [Category("Appearance")]
        [Browsable(true)]
        public virtual float ScaleX
        {
            get
            {
                return memberScale.X;
            }
            set
            {
                // Unlike Scale, this setter always rebuilds the matrices and raises
                // OnGeometryChanged, even when the value is unchanged.
                memberScale.X = value;
                this.UpdateMetrics();
                this.OnGeometryChanged();
            }
        }

        /// <summary>
        /// Gets or sets the scale of the actor on the Y axis
        /// </summary>
        [Description("Gets or sets the scale of the actor on the Y axis")]
        [DisplayName("Scale Y")]
        [Browsable(true)]
        [DefaultValue(1.0f)]
        [Category("Appearance")]
        public virtual float ScaleY
        {
            get
            {
                return memberScale.Y;
            }
            set
            {
                memberScale.Y = value;
                this.UpdateMetrics();
                this.OnGeometryChanged();
            }
        }

        /// <summary>
        /// The member internal scale velocity.
        /// </summary>
        internal Vector2 memberScaleVelocity;

        /// <summary>
        /// Gets or sets the velocity that the actor is scaling
        /// </summary>
        [Browsable(true)]
        [Description("The velocity at which the actor is scaling.")]
        [DisplayName("Scale Velocity")]
        [DefaultValue(typeof(Vector2), "0,0")]
        [Category("Appearance")]
        public virtual Vector2 ScaleVelocity
        {
            get
            {
                return memberScaleVelocity;
            }
            set
            {
                memberScaleVelocity = value;
            }
        }

        /// <summary>
        /// The member internal rotation in radians.
        /// </summary>
        internal float memberRotationRadians;

        /// <summary>
        /// Gets or sets the rotation at which to render the actor in Radians.
        /// </summary>
        [Description("Gets or sets the rotation at which to render the actor in Radians.")]
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(0.0f)]
        [DisplayName("Rotation (Radians)")]
        public virtual float RotationRadians
        {
            get
            {
                return memberRotationRadians;
            }
            set
            {
                if (memberRotationRadians != value)
                {
                    memberRotationRadians = value;
                    this.UpdateMetrics();
                    this.OnGeometryChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the rotation of the actor in degrees (this is slower than RotationRadians)
        /// </summary>
        [DefaultValue(0.0f)]
        [Category("Appearance")]
        [DisplayName("Rotation (Degrees)")]
        [Description("Gets or sets the rotation of the actor in degrees (this is slower than RotationRadians)")]
        [Browsable(true)]
        public virtual float RotationDegrees
        {
            get
            {
                return memberRotationRadians * 57.29578f;
            }
            set
            {
                // Unlike RotationRadians, this setter always rebuilds metrics and notifies, even
                // for an unchanged value.
                memberRotationRadians = value * Mathematics.toRadiansF;
                this.UpdateMetrics();
                this.OnGeometryChanged();
            }
        }

        /// <summary>
        /// Internal member for the parent layer property.
        /// </summary>
        protected internal Layer memberParent;

        /// <summary>
        /// Gets the layer that the actor belongs to
        /// </summary>
        [Browsable(false)]
        public Layer Parent
        {
            get
            {
                return memberParent;
            }
        }

        /// <summary>
        /// Gets or sets if the actor is currently enabled.
        /// </summary>
        [DefaultValue(true)]
        [DisplayName("Enabled")]
        [Description("Gets or sets whether the actor is currently enabled. Disabled actors receive no updates.")]
        [Category("Appearance")]
        [Browsable(true)]
        public virtual bool Enabled
        {
            get
            {
                return this.memberEnabled;
            }
            set
            {
                this.memberEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets if the actor is currently visible to the user.
        /// </summary>
        [DisplayName("Visible")]
        [Description("Gets or sets whether the actor is currently visible to the user. Invisible actors still receive updates if Enabled = true.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Browsable(true)]
        public virtual bool Visible
        {
            get
            {
                return this.memberVisible;
            }
            set
            {
                this.memberVisible = value;
            }
        }

        /// <summary>
        /// Internal member for the hot spot property.
        /// </summary>
        internal Vector2 memberHotSpot;

        /// <summary>
        /// Gets or sets the Hot Spot or 'handle' where the object is 'gripped'
        /// </summary>
        [Category("Appearance")]
        [Description("The Hot Spot or 'handle' where the object is 'gripped'")]
        [DisplayName("HotSpot")]
        [Browsable(true)]
        [DefaultValue(typeof(Vector2), "0,0")]
        [Editor("Evnelin.GameEditor.Design.HotSpotTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public virtual Vector2 HotSpot
        {
            get
            {
                return memberHotSpot;
            }
            set
            {
                memberHotSpot = value;
            }
        }

        /// <summary>
        /// Internal member for the PivotPoint property.
        /// </summary>
        internal Vector2 memberPivotPoint;

        /// <summary>
        /// The transformation used when rendering the shape.
        /// </summary>
        protected internal Matrix transformMatrix;

        /// <summary>
        /// Gets or sets the pivot point at which scale and rotation transformations are applied.    
        /// </summary>
        [Description("The pivot point at which scale and rotation transformations are applied.")]
        [DisplayName("Pivot Point")]
        [Editor("Evnelin.GameEditor.Design.HotSpotTypeEditor, Evnelin.GameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(typeof(Vector2), "0,0")]
        public virtual Vector2 PivotPoint
        {
            get
            {
                return memberPivotPoint;
            }
            set
            {
                if (memberPivotPoint != value)
                {
                    memberPivotPoint = value;
                    this.UpdateMetrics();
                    this.OnGeometryChanged();
                }
            }
        }

        /// <summary>
        /// The transformation used when rendering the shape (for non rotated shapes).
        /// </summary>
        protected internal Matrix transformMatrixNoRotation;

        /// <summary>
        /// Gets the size
        /// </summary>
        [Browsable(false)]
        [DisplayName("Size")]
        [Description("The computed size of the actor.")]
        [Category("Appearance")]
        public virtual Size Size
        {
            get
            {
                // The base actor has no measurable content. Derived actors override this, and
                // everything built on Size (rectangles, ScaleToSize, handles, debug guides)
                // depends on it.
                return new Size(0, 0);
            }
        }

        /// <summary>
        /// Gets the scaled size
        /// </summary>
        [DisplayName("ScaledSize")]
        [Browsable(false)]
        [Description("The computed size of the actor.")]
        [Category("Appearance")]
        public virtual Size ScaledSize
        {
            get
            {
                var size = this.Size;
                // The product is truncated to whole pixels. For example, width 15 at scale 1.5
                // gives 22.
                return new Size((int)(size.Width * this.memberScale.X), (int)(size.Height * this.memberScale.Y));
            }
        }

        /// <summary>
        /// Internal member for the shallow copy property.
        /// </summary>
        protected internal Actor memberShallowCopyOf;

        /// <summary>
        /// Gets the actor this actor is a shallow copy of
        /// </summary>
        [Description("Gets the Actor this actor is a shallow copy of")]
        [Browsable(false)]
        [DefaultValue(null)]
        [Category("Appearance")]
        [DisplayName("Shallow Copy Of")]
        public Actor ShallowCopyOf
        {
            get
            {
                return this.memberShallowCopyOf;
            }
        }

        /// <summary>
        /// Gets whether or not this actor is a shallow copy (instance) of another actor.
        /// </summary>
        [DisplayName("Is Shallow Copy")]
        [Category("Appearance")]
        [Description("Whether or not this actor is a shallow copy (instance) of another actor.")]
        [Browsable(true)]
        public bool IsShallowCopy
        {
            get
            {
                // An actor counts as a copy both when linked to its source and when only the
                // source name is known. The second case holds after loading and before Reference
                // resolves the link.
                return this.memberShallowCopyOf != null || this.shallowHookupName != null;
            }
        }

        /// <summary>
        /// Gets the identity rectangle depending purely on scale, location and hot spot.
        /// </summary>
        [Browsable(false)]
        public virtual RectangleF IdentityRectangle
        {
            get
            {
                var size = this.Size;
                // Neither scale nor the pivot point is applied here. The rectangle is the unscaled
                // size placed at location minus hot spot.
                return new RectangleF(this.memberLocation.X - this.memberHotSpot.X, this.memberLocation.Y - this.memberHotSpot.Y, size.Width, size.Height);
            }
        }

        /// <summary>
        /// Gets the identity rectangle depending purely on scale, location and hot spot.
        /// </summary>
        [Browsable(false)]
        public virtual RectangleF ScaledRectangle
        {
            get
            {
                var size = this.Size;
                var rect = new RectangleF(0, 0, size.Width, size.Height);
                var offset = this.LocationWithHotSpot;

                var topLeft = new Vector2(rect.X, rect.Y);
                var bottomRight = new Vector2(rect.Right, rect.Bottom);

                // Only the top-left and bottom-right corners are transformed. That is enough
                // because this matrix has no rotation. With size 20x10, scale 2 and pivot (0,0),
                // the rectangle becomes 0,0,40,20, and the hot-spot offset is added after that.
                Vector2.Transform(ref topLeft, ref this.transformMatrixNoRotation, out topLeft);
                Vector2.Transform(ref bottomRight, ref this.transformMatrixNoRotation, out bottomRight);

                rect.X = topLeft.X;
                rect.Y = topLeft.Y;
                rect.Width = bottomRight.X - topLeft.X;
                rect.Height = bottomRight.Y - topLeft.Y;

                rect.X += offset.X;
                rect.Y += offset.Y;
                return rect;
            }
        }

        /// <summary>
        /// Gets or sets the name of the entity that this actor is a shallow copy of (if any)
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("The name of the entity that this actor is a shallow copy of (if any)")]
        [Category("Information")]
        [DisplayName("Shallow Copy Name")]
        public string ShallowCopyName
        {
            get
            {
                return this.shallowHookupName;
            }
            set
            {
                // The source name can only be changed while the actor is not reachable from a
                // game. A live actor's link is resolved once, in Reference.
                if (this.Game == null)
                {
                    this.shallowHookupName = value;
                }
                else
                {
                    throw new InvalidOperationException("Cannot set the shallow copy name on an actor in a live game.");
                }
            }
        }
        
        /// <summary>
        /// Internal member for shallow hook up.
        /// </summary>
        internal string shallowHookupName;
        
        /// <summary>
        /// Internal member for speed property.
        /// </summary>
        internal float memberSpeed;

        /// <summary>
        /// Gets or sets the individual speed of this actor. Changing this value allows you to speed up and slow down actors independently of the global game speed. By default this value is 1.0f.
        /// </summary>
        [Description("The individual speed of this actor. Changing this value allows you to speed up and slow down actors independently of the global game speed.")]
        [Category("Appearance")]
        [DefaultValue(1f)]
        [DisplayName("Speed")]
        [Browsable(true)]
        public float Speed
        {
            get
            {
                return this.memberSpeed;
            }
            set
            {
                this.memberSpeed = value;
            }
        }
        
        /// <summary>
        /// Internal member for the module property.
        /// </summary>
        internal Module memberModule;

        /// <summary>
        /// Gets the module that the actor belongs to.
        /// </summary>
        [Description("Gets the module that the actor belongs to")]
        [Category("Internal")]
        [DisplayName("Module")]
        [Browsable(false)]
        [DefaultValue(null)]
        public Module Module
        {
            get
            {
                return this.memberModule;
            }
        }

        /// <summary>
        /// Gets the game that this actor belongs to.
        /// </summary>
        [Description("Gets the game the actor belongs to")]
        [Category("Internal")]
        [DisplayName("Module")]
        [Browsable(false)]
        [DefaultValue(null)]
        public virtual EvnelinGame Game
        {
            get
            {
                // The game is found through the module when there is one. Otherwise it is found by
                // walking up three owners from the layer. The result is null if any link in that
                // chain is missing.
                if (this.memberModule != null)
                {
                    return this.memberModule.memberParent;
                }
                else if (this.memberParent != null && this.memberParent.memberParent != null && this.memberParent.memberParent.memberParent != null)
                {
                    return this.memberParent.memberParent.memberParent.memberParent;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the qualified lookup name ("Module.ActorName")
        /// </summary>
        [Browsable(false)]
        public string QualifiedName
        {
            get
            {
                if (this.memberModule == null)
                {
                    return null;
                }
                // Returns null while the actor has no module. ShallowCopy depends on this name to
                // relink copies.
                return this.memberModule.GetEntityQualifiedName(this);
            }
        }

        /// <summary>
        /// Gets or sets the amount of time that the actor has to live until it is removed in milliseconds.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(0)]
        [DisplayName("Time To Live")]
        [Description("The amount of time that the actor has to live until it is removed in milliseconds.")]
        [Browsable(true)]
        public int TimeToLive
        {
            get
            {
                return this.memberTimeToLive;
            }
            set
            {
                // Setting the lifetime also refills the remaining time. A copy or a reload
                // therefore starts a fresh countdown.
                this.memberTimeToLive = value;
                this.timeLeft = value;
            }
        }

        /// <summary>
        /// Gets the degrees of rotation (movement direction)
        /// </summary>
        [Browsable(false)]
        public float DirectionDegrees
        {
            get
            {
                return Mathematics.DegreesBetweenPoints(this.previousLocation.X, this.previousLocation.Y, this.memberLocation.X, this.memberLocation.Y);
            }
        }

        /// <summary>
        /// Gets the radians of rotation (movement direction)
        /// </summary>
        [Browsable(false)]
        public float DirectionRadians
        {
            get
            {
                return Mathematics.RadiansBetweenPoints(this.previousLocation.X, this.previousLocation.Y, this.memberLocation.X, this.memberLocation.Y);
            }
        }

        /// <summary>
        /// Gets the gradient of movement
        /// </summary>
        [Browsable(false)]
        public float DirectionGradient
        {
            get
            {
                return Mathematics.GradientBetweenPoints(this.previousLocation.X, this.previousLocation.Y, this.memberLocation.X, this.memberLocation.Y);
            }
        }

        /// <summary>
        /// Gets the velocity of the object. This is simply the current location minus the previous location.
        /// </summary>
        [Browsable(false)]
        public Vector2 VelocityVector
        {
            get
            {
                // This is the last observed displacement, not the Velocity property. With a
                // velocity of (2,0) and a frame multiplier of 3, it is (6,0).
                return (this.memberLocation - this.previousLocation);
            }
        }

        /// <summary>
        /// Gets the force of the object i.e. the distance travelled since the last update.
        /// </summary>
        [Browsable(false)]
        public float ForcePerUpdate
        {
            get
            {
                return Mathematics.Distance(ref this.memberLocation, ref this.previousLocation);
            }
        }

        /// <summary>
        /// Gets the force of the object taken to frame rate compensation into account.
        /// </summary>
        [Browsable(false)]
        public float Force
        {
            get
            {
                // The distance moved is divided by the frame multiplier recorded with it, giving
                // motion per unit frame. Moving 6 units at multiplier 2 reads as 3.
                return Mathematics.Distance(ref this.memberLocation, ref this.previousLocation) / this.previousFrameMultiplier;
            }
        }

        /// <summary>
        /// Gets the force of the object in the Y plane.
        /// </summary>
        [Browsable(false)]
        public float ForceY
        {
            get
            {
                // This is normalised the same way as Force. A Y move of 4 at multiplier 2 reads as
                // 2.
                return ((this.memberLocation.Y - this.previousLocation.Y) / this.previousFrameMultiplier);
            }
        }

        /// <summary>
        /// Gets the force of the object in the X plane.
        /// </summary>
        [Browsable(false)]
        public float ForceX
        {
            get
            {
                return ((this.memberLocation.X - this.previousLocation.X) / this.previousFrameMultiplier);
            }
        }

        /// <summary>
        /// Internal member for the timeLeft property.
        /// </summary>
        internal int timeLeft;

        /// <summary>
        /// Internal property for the memberTimeToLive property.
        /// </summary>
        internal int memberTimeToLive;

        /// <summary>
        /// Gets whether this actor is a SpriteActor.
        /// </summary>
        [Browsable(false)]
        public SpriteActor SpriteActor
        {
            get
            {
                // Returns null when the actor is not of that type. The same applies to the two
                // casts below.
                return this as SpriteActor;
            }
        }

        /// <summary>
        /// Gets whether this actor is a TextActor.
        /// </summary>
        [Browsable(false)]
        public TextActor TextActor
        {
            get
            {
                return this as TextActor;
            }
        }

        /// <summary>
        /// Gets whether this actor is a RenderTargetActor.
        /// </summary>
        [Browsable(false)]
        public RenderTargetActor RenderTargetActor
        {
            get
            {
                return this as RenderTargetActor;
            }
        }

        /// <summary>
        /// The frame multiplier of the previous update.
        /// </summary>
        protected internal float previousFrameMultiplier = 1.0f;

        /// <summary>
        /// Internal member for the termminal velocity property.
        /// </summary>
        private Vector2 memberTerminalVelocity = new Vector2(1000000f, 1000000f);

        /// <summary>
        /// Internal layout rounding member.
        /// </summary>
        internal LayoutRoundingMethod memberLayoutRounding;

        /// <summary>
        /// Gets or sets whether layout rounding is enabled. Layout rounding controls sub pixel rendering.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(true)]
        [DisplayName("Layout Rounding")]
        [Description("Gets or sets whether layout rounding is enabled. Layout rounding controls sub pixel rendering.")]
        [Category("Appearance")]
        public LayoutRoundingMethod LayoutRounding
        {
            get
            {
                return this.memberLayoutRounding;
            }
            set
            {
                this.memberLayoutRounding = value;
            }
        }

        /// <summary>
        /// Internal member for the enabled property.
        /// </summary>
        internal bool memberEnabled;

        /// <summary>
        /// Internal member for the visible property.
        /// </summary>
        internal bool memberVisible;

        /// <summary>
        /// Gets whether the actor has moved since the last update.
        /// </summary>
        [Browsable(false)]
        public bool HasMoved
        {
            get
            {
                // This is an exact float comparison, so any sub-pixel move counts as movement.
                return this.previousLocation.X != this.memberLocation.X || this.previousLocation.Y != this.memberLocation.Y;
            }
        }

        /// <summary>
        /// Centers the actor within the region given.
        /// </summary>
        /// <param name="withinArea">The region that the actor will be centered within.</param>
        /// <param name="horizontal">Whether or not to center the actor horizontally.</param>
        /// <param name="vertical">Whether or not to center the actor vertically.</param>
        public void Center(RectangleF withinArea, bool horizontal, bool vertical)
        {
            // The scaled size is used, so the actor's visible extent is centred. Only the location
            // is changed, and the hot spot is not subtracted.
            var scaledRect = this.ScaledRectangle;
            if (horizontal)
            {
                // For example, an area at X 0 with width 100 and a scaled width of 40 gives X = 0
                // + 50 - 20 = 30.
                this.memberLocation.X = withinArea.X + (withinArea.Width / 2) - (scaledRect.Width / 2);
            }
            if (vertical)
            {
                this.memberLocation.Y = withinArea.Y + (withinArea.Height / 2) - (scaledRect.Height / 2);
            }
        }

        /// <summary>
        /// Centers the actor within the region given.
        /// </summary>
        /// <param name="x">The left location of the region.</param>
        /// <param name="y">The top location of the region.</param>
        /// <param name="width">The width of the region.</param>
        /// <param name="height">The height of the region.</param>
        /// <param name="horizontal">Whether or not to center the actor horizontally.</param>
        /// <param name="vertical">Whether or not to center the actor vertically.</param>
        public void Center(float x, float y, float width, float height, bool horizontal, bool vertical)
        {
            var scaledRect = this.ScaledRectangle;
            if (horizontal)
            {
                // For example, x 10, width 200 and a scaled width of 50 give 10 + 100 - 25 = 85.
                this.memberLocation.X = x + (width / 2) - (scaledRect.Width / 2);
            }
            if (vertical)
            {
                this.memberLocation.Y = y + (height / 2) - (scaledRect.Height / 2);
            }
        }

        /// <summary>
        /// Internal method for computing all metrics.
        /// </summary>
        internal void UpdateMetrics()
        {
            // XNA multiplies row vectors, so the steps apply left to right. The pivot is moved to
            // the origin, then the shape is rotated, scaled and moved back. With pivot (10,0),
            // scale 2 and no rotation, point (0,0) becomes (-10,0), then (-20,0), then (-10,0). A
            // Z scale of 0 flattens depth, which does not matter for two-dimensional points.
            this.transformMatrix = Matrix.CreateTranslation(-memberPivotPoint.X, -memberPivotPoint.Y, 0f) *
                                            Matrix.CreateRotationZ(this.memberRotationRadians) *
                                            Matrix.CreateScale(memberScale.X, memberScale.Y, 0f) *
                                            Matrix.CreateTranslation(memberPivotPoint.X, memberPivotPoint.Y, 0f);
            // This is the same transform without rotation. ScaledRectangle uses it so the
            // rectangle stays axis-aligned.
            this.transformMatrixNoRotation = Matrix.CreateTranslation(-memberPivotPoint.X, -memberPivotPoint.Y, 0f) *
                                            Matrix.CreateScale(memberScale.X, memberScale.Y, 0f) *
                                            Matrix.CreateTranslation(memberPivotPoint.X, memberPivotPoint.Y, 0f);
        }

        /// <summary>
        /// Called when the collision detection property changes.
        /// </summary>
        protected virtual void OnCollisionDetectionChanged()
        {
        }

        /// <summary>
        /// Resets all collisions for the actor.
        /// </summary>
        public void ResetCollisions()
        {
            // After this call, HasMoved is false and VelocityVector, Force and the direction
            // values start again from the current location.
            this.previousLocation = this.memberLocation;
        }
        
        /// <summary>
        /// Internal method for flip constants.
        /// </summary>
        /// <returns>The flip constants.</returns>
        internal virtual SpriteEffects GetSpriteEffects()
        {
            return SpriteEffects.None;
        }

        /// <summary>
        /// Computes the distance between this actor and a secondary actor.
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <returns>The distance between the two actors.</returns>
        public float ComputeDistanceToActor(Actor secondaryActor, bool hotSpot, bool pivot)
        {
            // These are copies of the locations, so adding offsets never moves either actor.
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActor.memberLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                // The pivot is multiplied by the actor's own scale. A pivot of (10,5) at scale 2
                // adds (20,10).
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.Distance(ref thisPoint, ref secondaryPoint);
        }

        /// <summary>
        /// Computes the degrees between this actor and a secondary actor.
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <returns>The degrees between the two actors.</returns>
        public float ComputeDegreesToActor(Actor secondaryActor, bool hotSpot, bool pivot)
        {
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActor.memberLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.DegreesBetweenPoints(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes the degrees between this actor and a secondary actor.
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <param name="secondaryActorLocation">The location of the secondary actor</param>
        /// <returns>The degrees between the two actors.</returns>
        public float ComputeDegreesToActor(Actor secondaryActor, bool hotSpot, bool pivot, ref Vector2 secondaryActorLocation)
        {
            Vector2 thisPoint = this.memberLocation;
            // The caller supplies the other actor's position, for example a predicted one. That
            // actor's hot spot and pivot are still added to it.
            Vector2 secondaryPoint = secondaryActorLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.DegreesBetweenPoints(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes the degrees between this actor and a secondary actor (using east as 0 and counting clockwise).
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <returns>The degrees between the two actors.</returns>
        public float ComputeDegreesToActorEastClockwise(Actor secondaryActor, bool hotSpot, bool pivot)
        {
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActor.memberLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.DegreesBetweenPointsEastClockwise(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes the degrees between this actor and a secondary actor.
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <param name="secondaryActorLocation">The location of the secondary actor</param>
        /// <returns>The degrees between the two actors.</returns>
        public float ComputeDegreesToActorEastClockwise(Actor secondaryActor, bool hotSpot, bool pivot, ref Vector2 secondaryActorLocation)
        {
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActorLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.DegreesBetweenPointsEastClockwise(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes the degrees between this actor and a secondary actor.
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <returns>The radians between the two actors.</returns>
        public float ComputeRadiansToActor(Actor secondaryActor, bool hotSpot, bool pivot)
        {
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActor.memberLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.RadiansBetweenPoints(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes the degrees between this actor and a secondary actor.
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <param name="secondaryActorLocation">The location of the secondary actor</param>
        /// <returns>The radians between the two actors.</returns>
        public float ComputeRadiansToActor(Actor secondaryActor, bool hotSpot, bool pivot, ref Vector2 secondaryActorLocation)
        {
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActorLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.RadiansBetweenPoints(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes the radians between this actor and a secondary actor (using east as 0 and counting clockwise).
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <returns>The radians between the two actors.</returns>
        public float ComputeRadiansToActorEastClockwise(Actor secondaryActor, bool hotSpot, bool pivot)
        {
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActor.memberLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.RadiansBetweenPointsEastClockwise(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes the radians between this actor and a secondary actor (using east as 0 and counting clockwise).
        /// </summary>
        /// <param name="secondaryActor">The actor to compute the distance to.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivot">Whether or not to take the pivot point into account.</param>
        /// <param name="secondaryActorLocation">The location of the secondary actor</param>
        /// <returns>The radians between the two actors.</returns>
        public float ComputeRadiansToActorEastClockwise(Actor secondaryActor, bool hotSpot, bool pivot, ref Vector2 secondaryActorLocation)
        {
            Vector2 thisPoint = this.memberLocation;
            Vector2 secondaryPoint = secondaryActorLocation;
            if (hotSpot)
            {
                thisPoint += this.memberHotSpot;
                secondaryPoint += secondaryActor.memberHotSpot;
            }
            if (pivot)
            {
                thisPoint += (this.memberPivotPoint * this.memberScale);
                secondaryPoint += (secondaryActor.memberPivotPoint * secondaryActor.memberScale);
            }
            return Mathematics.RadiansBetweenPointsEastClockwise(thisPoint.X, thisPoint.Y, secondaryPoint.X, secondaryPoint.Y);
        }

        /// <summary>
        /// Computes a scale to relatively scale the actor in relation to another distance
        /// </summary>
        /// <param name="distance">The total distance to scale for.</param>
        /// <param name="computeScaleX">Whether or not to set the horizontal scale.</param>
        /// <param name="computeScaleY">Whether or not to set the vertical scale.</param>
        public void ScaleToDistance(float distance, bool computeScaleX, bool computeScaleY)
        {
            // Only the width is used, even when the Y scale is set. A width of 50 and a distance
            // of 100 give a scale of 2.
            float newScale = distance / this.Size.Width;
            if (computeScaleX)
            {
                // Setting through the property rebuilds the metrics and raises OnGeometryChanged.
                this.ScaleX = newScale;
            }
            if (computeScaleY)
            {
                this.ScaleY = newScale;
            }
        }

        /// <summary>
        /// Scales the actor to the distance from this actor to another actor.
        /// </summary>
        /// <param name="actor">The actor to compute a distance to.</param>
        /// <param name="computeScaleX">Whether or not to set the horizontal scale.</param>
        /// <param name="computeScaleY">Whether or not to set the vertical scale.</param>
        /// <param name="hotSpot">Whether or not to take the hot spot into account.</param>
        /// <param name="pivotPoint">Whether or not to take the pivot point into account.</param>
        public void ScaleToActor(Actor actor, bool computeScaleX, bool computeScaleY, bool hotSpot, bool pivotPoint)
        {
            this.ScaleToDistance(this.ComputeDistanceToActor(actor, hotSpot, pivotPoint), computeScaleX, computeScaleY);
        }

        /// <summary>
        /// Scales the actor to a size in pixels.
        /// </summary>
        /// <param name="width">The desired width of the actor.</param>
        /// <param name="height">The desired height of the actor.</param>
        public void ScaleToSize(float width, float height)
        {
            var size = this.Size;
            // Each axis is scaled on its own. A 20x40 actor sized to 60x60 gets a scale of
            // (3,1.5).
            this.Scale = new Vector2(width / size.Width, height / size.Height);
        }

        /// <summary>
        /// Rotates the actor to point at a location.
        /// </summary>
        /// <param name="point">The point to rotate towards.</param>
        public void PointAt(Vector2 point)
        {
            // The angle is measured from the raw location, ignoring hot spot and pivot. It is
            // stored through RotationDegrees, so metrics are rebuilt.
            this.RotationDegrees = Mathematics.DegreesBetweenPointsEastClockwise(this.memberLocation, point);
        }

        /// <summary>
        /// Rotates the actor to point at a location.
        /// </summary>
        /// <param name="point">The point to rotate towards.</param>
        public void PointAt(ref Vector2 point)
        {
            this.RotationDegrees = Mathematics.DegreesBetweenPointsEastClockwise(this.memberLocation, point);
        }

        /// <summary>
        /// Whenever the geometry changes, this method is called.
        /// </summary>
        protected internal virtual void OnGeometryChanged()
        {
        }

        /// <summary>
        /// Updates the actor by one frame.
        /// </summary>
        /// <param name="state">The state magement object used to access various state variables to process an update.</param>
        public virtual void Update(UpdateState state)
        {
            if (this.memberEnabled)
            {
                // The previous position and multiplier are recorded only when time advances. A
                // paused frame keeps the last movement, so direction and force values survive the
                // pause.
                if (state.FrameMultiplier > 0)
                {
                    this.previousLocation = this.memberLocation;
                    this.previousFrameMultiplier = state.memberFrameMultiplier;
                }

                // A lifetime of 0 or less means the actor never expires.
                if (this.memberTimeToLive > 0)
                {
                    // The elapsed time is truncated to whole milliseconds. The decrement uses real
                    // elapsed time, not the frame multiplier or Speed.
                    this.timeLeft -= (int)state.ElapsedGameTime.TotalMilliseconds;
                    if (this.timeLeft <= 0)
                    {
                        // The actor leaves its layer at once, but the rest of this update still
                        // runs on it.
                        this.RemoveImmediate();
                    }
                }
                // Movement is velocity times the frame multiplier. A velocity of (3,0) at
                // multiplier 2 moves 6 units.
                this.memberLocation.X += (this.memberVelocity.X * state.memberFrameMultiplier);
                this.memberLocation.Y += (this.memberVelocity.Y * state.memberFrameMultiplier);
                var changed = false;
                // Scale motion runs when either component is non-zero, so a scale velocity on
                // one axis alone scales that axis.
                if (this.memberScaleVelocity.X != 0f || this.memberScaleVelocity.Y != 0f)
                {
                    this.memberScale.X += (this.memberScaleVelocity.X * state.memberFrameMultiplier);
                    this.memberScale.Y += (this.memberScaleVelocity.Y * state.memberFrameMultiplier);
                    changed = true;
                }
                if (this.memberRotationVelocityRadians != 0f)
                {
                    this.memberRotationRadians += (this.memberRotationVelocityRadians * state.memberFrameMultiplier);
                    changed = true;
                }

                // The matrices depend only on scale, rotation and pivot. A pure location change
                // does not rebuild them.
                if (changed)
                {
                    this.UpdateMetrics();
                    this.OnGeometryChanged();
                }
            }
        }

        /// <summary>
        /// Updates the actor by one frame.
        /// </summary>
        /// <param name="game">The game containing the actor to update.</param>
        public void Update(EvnelinGame game)
        {
            // This overload uses the game's shared state object rather than a per-frame one.
            this.Update(game.stationaryStateObject);
        }

        /// <summary>
        /// Draws the actor to a renderer.
        /// </summary>
        /// <param name="state">The state magement object used to access various state variables to process an update.</param>
        /// <param name="camera">The camera to use when rendering the actor.</param>
        /// <param name="allowDebugRender">Whether or not to allow debug rendering (for instance, this is always false for actors rendered within vector layout actors).</param>
        public virtual void Draw(UpdateState state, Camera camera, bool allowDebugRender)
        {
            if (this.memberVisible)
            {
                if (Engine.memberShowDebugLayoutLines)
                {
                    if (allowDebugRender)
                    {
                        var size = this.Size;
                        // Guides are drawn only for a positive size, so the base actor, whose size
                        // is 0x0, never draws them.
                        if (size.Width > 0 && size.Height > 0)
                        {
                            state.Renderer.DrawRectangle(this.ScaledRectangle, Microsoft.Xna.Framework.Color.Blue);
                            // The red cross marks the truncated location. The magenta cross marks
                            // the pivot, measured from location minus hot spot.
                            state.Renderer.DrawCrosshair(new Vector2((int)this.X, (int)this.Y), 5, Microsoft.Xna.Framework.Color.Red);

                            // Each term is truncated before adding. For example, X 10.9, hot spot
                            // 2.5 and pivot 4.7 give 10 - 2 + 4 = 12.
                            var pivotX = (int)this.X - (int)this.memberHotSpot.X + (int)this.memberPivotPoint.X;
                            var pivotY = (int)this.Y - (int)this.memberHotSpot.Y + (int)this.memberPivotPoint.Y;
                            state.Renderer.DrawCrosshair(new Vector2(pivotX, pivotY), 5, Microsoft.Xna.Framework.Color.Magenta);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the hot spot to a handle.
        /// </summary>
        /// <param name="handle">The handle location to use.</param>
        public void SetHotSpot(HandlePosition handle)
        {
            // The handle is computed from the current unscaled size. If the size changes later,
            // the hot spot is not updated.
            this.memberHotSpot = Utility.GetHandleLocation(handle, this.Size);
        }

        /// <summary>
        /// Sets the pivot point to a handle.
        /// </summary>
        /// <param name="handle">The handle location to use.</param>
        public void SetPivotPoint(HandlePosition handle)
        {
            this.memberPivotPoint = Utility.GetHandleLocation(handle, this.Size);
        }

        /// <summary>
        /// Creates a light clone, a shallow copy.
        /// </summary>
        /// <returns>The cloned actor.</returns>
        public Actor ShallowCopy()
        {
            return this.ShallowCopy(true, null);
        }

        /// <summary>
        /// Creates a light clone, a shallow copy.
        /// </summary>
        /// <param name="copyControllers">Whether or not to copy attached controllers.</param>
        /// <returns>The cloned actor.</returns>
        public Actor ShallowCopy(bool copyControllers)
        {
            return this.ShallowCopy(copyControllers, null);
        }

        /// <summary>
        /// Creates a light clone, a shallow copy.
        /// </summary>
        /// <param name="copyControllers">Whether or not to copy attached controllers.</param>
        /// <param name="parent">The parent to parent the cloned actor to.</param>
        /// <returns>The cloned actor.</returns>
        public Actor ShallowCopy(bool copyControllers, Layer parent)
        {
            Actor clone = null;
            // A copy of a copy points at the first source, so a copy's link is always one level
            // deep.
            if (this.memberShallowCopyOf == null)
            {
                // The first-level copy needs a module, because its link is stored as the
                // module-qualified name.
                if (this.memberModule == null)
                {
                    throw new EvnelinException("The actor has not been parented to a module.");
                }
                clone = this.ShallowCopyInternal();
                clone.memberShallowCopyOf = this;
                // The qualified name is stored so Reference can find the source again through
                // FindActor after a reload.
                clone.shallowHookupName = this.QualifiedName;
            }
            else
            {
                clone = this.ShallowCopyInternal();
                clone.memberShallowCopyOf = this.memberShallowCopyOf;
                clone.shallowHookupName = this.memberShallowCopyOf.QualifiedName;
            }
            if (clone != null)
            {
                // Base fields are copied after the derived copy is made, so they overwrite
                // whatever ShallowCopyInternal set.
                this.CopyBaseFields(copyControllers, clone, parent);
            }
            // AfterCopy runs last, so overrides see the finished copy with its base fields set.
            clone.AfterCopy();
            return clone;
        }

        /// <summary>
        /// Creates a light clone internally.
        /// </summary>
        /// <returns>THe cloned actor.</returns>
        protected virtual Actor ShallowCopyInternal()
        {
            return null;
        }

        /// <summary>
        /// Called after copying an actor.
        /// </summary>
        protected virtual void AfterCopy()
        {
        }
        
        /// <summary>
        /// Copies the base fields of this actor to another actor.
        /// </summary>
        /// <param name="copyControllers">Whether or not to copy controllers.</param>
        /// <param name="actor">The actor to copy to.</param>
        /// <param name="parent">The parent to parent the copied actor to.</param>
        internal void CopyBaseFields(bool copyControllers, Actor actor, Layer parent)
        {
            if (actor != null)
            {
                // The name is copied as-is, without ValidateName or a collection rename.
                actor.memberName = this.memberName;
                actor.memberBaseType = this.memberBaseType;
                actor.memberTag = this.memberTag;
                actor.memberGroup = this.memberGroup;
                // When the source has no attributes, the target keeps its own.
                if (this.memberAttributes != null) actor.memberAttributes = this.memberAttributes.Copy();
                actor.memberLayoutRounding = this.memberLayoutRounding;
                actor.memberScale = this.memberScale;
                actor.memberVisible = this.memberVisible;
                actor.memberHotSpot = this.memberHotSpot;
                actor.memberEnabled = this.memberEnabled;
                actor.memberLocation = this.memberLocation;
                actor.memberVelocity = this.memberVelocity;
                actor.memberPivotPoint = this.memberPivotPoint;
                actor.memberScaleVelocity = this.memberScaleVelocity;
                actor.memberRotationRadians = this.memberRotationRadians;
                actor.memberTerminalVelocity = this.memberTerminalVelocity;
                actor.memberRotationVelocityRadians = this.memberRotationVelocityRadians;
                actor.memberSpeed = this.memberSpeed;
                // The value goes through the property, so the copy's remaining time restarts at
                // the full lifetime.
                actor.TimeToLive = this.TimeToLive;
                // The module is shared but the layer is not. The layer is set only by the Add
                // below, if at all.
                actor.memberModule = this.memberModule;
                if (parent != null)
                {
                    parent.Actors.Add(actor);
                }
                // The matrices are rebuilt last, from the copied scale, rotation and pivot.
                actor.UpdateMetrics();
            }
        }

        /// <summary>
        /// Creates a deep copy of the given Actor.
        /// </summary>
        /// <returns>The cloned Actor.</returns>
        public Actor DeepCopy()
        {
            var newActor = this.DeepCopyInternal();
            // Deep and shallow copies share this field copy. A deep copy sets no source link.
            this.CopyBaseFields(true, newActor, null);
            newActor.AfterCopy();
            return newActor;
        }

        /// <summary>
        /// Creates a deep copy of the given Actor.
        /// </summary>
        /// <param name="copyControllers">Whether or not to copy controllers.</param>
        /// <returns>The cloned Actor.</returns>
        public Actor DeepCopy(bool copyControllers)
        {
            var newActor = this.DeepCopyInternal();
            this.CopyBaseFields(copyControllers, newActor, null);
            newActor.AfterCopy();
            return newActor;
        }

        /// <summary>
        /// Creates a deep copy of the given Actor.
        /// </summary>
        /// <param name="copyControllers">Whether or not to copy controllers.</param>
        /// <param name="parent">The parent to parent the cloned actor to.</param>
        /// <returns>The cloned Actor.</returns>
        public Actor DeepCopy(bool copyControllers, Layer parent)
        {
            var newActor = this.DeepCopyInternal();
            this.CopyBaseFields(copyControllers, newActor, parent);
            newActor.AfterCopy();
            return newActor;
        }

        /// <summary>
        /// Creates a deep copy of the given Actor.
        /// </summary>
        /// <returns>THe cloned actor.</returns>
        protected virtual Actor DeepCopyInternal()
        {
            return null;
        }

        /// <summary>
        /// Brings the actor to the front of the layer.
        /// </summary>
        public void BringToFront()
        {
            if (this.memberParent != null)
            {
                this.memberParent.Actors.BringToFront(this);
            }
        }

        /// <summary>
        /// Sends the actor to the back of the layer.
        /// </summary>
        public void SendToBack()
        {
            if (this.memberParent != null)
            {
                this.memberParent.Actors.SendToBack(this);
            }
        }

        /// <summary>
        /// Moves up the actor by one layer.
        /// </summary>
        public void MoveUp()
        {
            if (this.memberParent != null)
            {
                this.memberParent.Actors.MoveUp(this);
            }
        }

        /// <summary>
        /// Moves down the actor by one layer.
        /// </summary>
        public void MoveDown()
        {
            if (this.memberParent != null)
            {
                this.memberParent.Actors.MoveDown(this);
            }
        }

        /// <summary>
        /// Computes a rectangle at a location
        /// </summary>
        /// <param name="camera">The camera to compute the rectangle from.</param>
        /// <returns>The rectangle.</returns>
        public RectangleF ComputeRectangle(Camera camera)
        {
            var matrix = camera.GetMatrix();

            var rectangle = this.IdentityRectangle;
            var scale = this.memberScale;
            rectangle.Width = rectangle.Width * scale.X;
            rectangle.Height = rectangle.Height * scale.Y;

            // The rectangle is scaled about the pivot. With x 0, pivot 10 and scale 2, the result
            // is 0 - 20 + 10 = -10.
            rectangle.X = (rectangle.X - (this.memberPivotPoint.X * scale.X)) + this.memberPivotPoint.X;
            rectangle.Y = (rectangle.Y - (this.memberPivotPoint.Y * scale.Y)) + this.memberPivotPoint.Y;

            var topLeft = new Vector2(rectangle.X, rectangle.Y);
            var bottomRight = new Vector2(rectangle.Right, rectangle.Bottom);

            // Only two corners go through the camera matrix, which assumes it has no rotation.
            topLeft = Vector2.Transform(topLeft, matrix);
            bottomRight = Vector2.Transform(bottomRight, matrix);
            rectangle = new RectangleF(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            return rectangle;
        }

        /// <summary>
        /// Computes a rectangle at a location
        /// </summary>
        /// <param name="camera">The camera to compute the rectangle from.</param>
        /// <returns>The rectangle.</returns>
        public RectangleF ComputeCameraRectangle(Camera camera)
        {
            var matrix = camera.GetMatrix();

            var rectangle = this.IdentityRectangle;

            var topLeft = new Vector2(rectangle.X, rectangle.Y);
            var bottomRight = new Vector2(rectangle.Right, rectangle.Bottom);

            topLeft = Vector2.Transform(topLeft, matrix);
            bottomRight = Vector2.Transform(bottomRight, matrix);
            rectangle = new RectangleF(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            return rectangle;
        }

        /// <summary>
        /// Gets whether or not the specified point is contained within the actor.
        /// </summary>
        /// <param name="camera">The camera to compute the rectangle from.</param>
        /// <param name="screenPoint">The screen point to check.</param>
        /// <returns>Whether the screen point exists within the actor.</returns>
        public bool Contains(Camera camera, Microsoft.Xna.Framework.Point screenPoint)
        {
            // The test uses the scaled, camera-space rectangle. Rotation is not considered.
            return this.ComputeRectangle(camera).Contains(new Vector2(screenPoint.X, screenPoint.Y));
        }

        /// <summary>
        /// Pushes the actor torwards a specific angle
        /// </summary>
        /// <param name="degrees">The angle to push the actor towards.</param>
        /// <param name="force">The amount of force to push the actor with.</param>
        public void Push(float degrees, float force)
        {
            var vx = Mathematics.Cos(degrees) * force;
            var vy = Mathematics.Sin(degrees) * force;
            // The sum goes through the Velocity setter, so repeated pushes stop at the terminal
            // velocity.
            this.Velocity = this.Velocity + new Vector2(vx, vy);
        }

        /// <summary>
        /// Removes the actor from the search tree (stacks removal for a later date).
        /// </summary>
        public void Remove()
        {
            if (this.memberParent != null)
            {
                // Removal is deferred. The actor is queued on the object four levels up from the
                // layer. An actor with no layer is not queued.
                this.memberParent.memberParent.memberParent.memberParent.garbage.Add(this);
            }
        }

        /// <summary>
        /// Removes the actor from the search tree (immediately).
        /// </summary>
        public void RemoveImmediate()
        {
            if (this.memberParent != null)
            {
                // The actor is taken out of the layer's list directly. Its own references are left
                // set.
                this.memberParent.memberActors.Remove(this);
            }
        }

        /// <summary>
        /// Parents the actor with a module and layer.
        /// </summary>
        /// <param name="game">The game that the actor may be parented to.</param>
        /// <param name="module">The module that the actor has been parented to.</param>
        /// <param name="parent">The layer that the actor has been parented to.</param>
        public virtual void Reference(EvnelinGame game, Module module, Layer parent)
        {
            this.memberModule = module;
            if (parent == null)
            {
                this.memberParent = null;
            }
            else
            {
                this.memberParent = parent;
                // The source is looked up only when the actor is attached to a layer. With no
                // layer, the stored name stays unresolved.
                if (!string.IsNullOrEmpty(this.shallowHookupName))
                {
                    this.memberShallowCopyOf = game.FindActor(this.shallowHookupName);
                }
                // The matrices are rebuilt on attach, because loading assigns rotation without
                // rebuilding them.
                this.UpdateMetrics();
            }
        }

        /// <summary>
        /// Dereferences all layout and module
        /// </summary>
        public virtual void Dereference()
        {
            this.memberModule = null;
            this.memberParent = null;
        }

        /// <summary>
        /// Activates the entity. (i.e. calls Visible = true and Enabled = true)
        /// </summary>
        public void Activate()
        {
            // Both flags go through the virtual setters, so overrides see the change.
            this.Visible = true;
            this.Enabled = true;
        }

        /// <summary>
        /// Deactivates the entity. (i.e. calls Visible = false and Enabled = false)
        /// </summary>
        public void Deactivate()
        {
            this.Visible = false;
            this.Enabled = false;
        }

        /// <summary>
        /// Resets all velocity on the actor. Velocity is reset to zero.
        /// </summary>
        public void Halt()
        {
            // All three motions are cleared. The location, scale and rotation reached so far stay
            // as they are.
            this.Velocity = Vector2.Zero;
            this.ScaleVelocity = Vector2.Zero;
            this.RotationVelocityRadians = 0f;
        }
        
        /// <summary>
        /// Writes the actor to XML.
        /// </summary>
        /// <param name="element">The element to write the actor to.</param>
        public override void WriteXml(XmlElement element)
        {
            base.WriteXml(element);
            XmlTransformer.AddElement(element, "BaseType", this.memberBaseType);
            XmlTransformer.AddElement(element, "Location", this.memberLocation);
            XmlTransformer.AddElement(element, "Group", this.memberGroup);
            XmlTransformer.AddElement(element, "LayoutRounding", this.memberLayoutRounding);
            XmlTransformer.AddElement(element, "Velocity", this.memberVelocity);
            XmlTransformer.AddElement(element, "ScaleVelocity", this.memberScaleVelocity);
            XmlTransformer.AddElement(element, "TerminalVelocity", this.memberTerminalVelocity);
            XmlTransformer.AddElement(element, "Scale", this.memberScale);
            XmlTransformer.AddElement(element, "RotationVelocityRadians", this.memberRotationVelocityRadians);
            XmlTransformer.AddElement(element, "RotationRadians", this.memberRotationRadians);
            XmlTransformer.AddElement(element, "Enabled", this.memberEnabled);
            XmlTransformer.AddElement(element, "Visible", this.memberVisible);
            XmlTransformer.AddElement(element, "HotSpot", this.memberHotSpot);
            XmlTransformer.AddElement(element, "PivotPoint", this.memberPivotPoint);
            XmlTransformer.AddElement(element, "Speed", this.memberSpeed);
            XmlTransformer.AddElement(element, "TimeToLive", this.memberTimeToLive);
            // The source name is written only for copies. The reader leaves it unchanged when the
            // element is absent.
            if (this.IsShallowCopy)
            {
                XmlTransformer.AddElement(element, "ShallowCopyOf", this.shallowHookupName);
            }
        }
        
        /// <summary>
        /// Reads the actor from XML.
        /// </summary>
        /// <param name="element">The element to read the actor from.</param>
        public override void ReadXml(XmlElement element)
        {
            base.ReadXml(element);
            // Elements are matched by name in any order. Unknown elements are ignored, and missing
            // ones keep their current values.
            for (XmlNode currentNode = element.FirstChild; currentNode != null; currentNode = currentNode.NextSibling)
            {
                if (currentNode.NodeType == XmlNodeType.Element)
                {
                    var currentElement = (XmlElement)currentNode;
                    switch (currentNode.Name)
                    {
                        case "BaseType":
                            this.memberBaseType = XmlTransformer.ReadElementString(currentElement);
                            break;
                        case "Location":
                            // Fields are assigned directly, so no clamp, rename or metrics rebuild
                            // runs during loading.
                            this.memberLocation = XmlTransformer.ReadElementVector2(currentElement);
                            break;
                        case "Group":
                            this.memberGroup = XmlTransformer.ReadElementString(currentElement);
                            break;
                        case "LayoutRounding":
                            this.memberLayoutRounding = XmlTransformer.ReadElementEnum<LayoutRoundingMethod>(currentElement);
                            break;
                        case "Velocity":
                            this.memberVelocity = XmlTransformer.ReadElementVector2(currentElement);
                            break;
                        case "ScaleVelocity":
                            this.memberScaleVelocity = XmlTransformer.ReadElementVector2(currentElement);
                            break;
                        case "TerminalVelocity":
                            // Here the terminal velocity is set without re-clamping the velocity
                            // read next to it.
                            this.memberTerminalVelocity = XmlTransformer.ReadElementVector2(currentElement);
                            break;
                        case "Scale":
                            this.memberScale = XmlTransformer.ReadElementVector2(currentElement);
                            break;
                        case "RotationVelocityRadians":
                            this.memberRotationVelocityRadians = XmlTransformer.ReadElementFloat(currentElement, 0f);
                            break;
                        case "RotationRadians":
                            this.memberRotationRadians = XmlTransformer.ReadElementFloat(currentElement, 0f);
                            break;
                        case "Enabled":
                            this.memberEnabled = XmlTransformer.ReadElementBoolean(currentElement, true);
                            break;
                        case "Visible":
                            this.memberVisible = XmlTransformer.ReadElementBoolean(currentElement, true);
                            break;
                        case "HotSpot":
                            this.memberHotSpot = XmlTransformer.ReadElementVector2(currentElement);
                            break;
                        case "PivotPoint":
                            this.memberPivotPoint = XmlTransformer.ReadElementVector2(currentElement);
                            break;
                        case "Speed":
                            this.memberSpeed = XmlTransformer.ReadElementFloat(currentElement, 1f);
                            break;
                        case "TimeToLive":
                            // The value goes through the property, so the remaining time is
                            // refilled to the loaded lifetime.
                            this.TimeToLive = XmlTransformer.ReadElementInt32(currentElement, 0);
                            break;
                        case "ShallowCopyOf":
                            this.shallowHookupName = XmlTransformer.ReadElementString(currentElement);
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Serializes the actor to binary.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        public override void BinarySerialize(BinaryWriter writer)
        {
            // The field order below is the binary format. BinaryDeserialize must read the same
            // fields in the same order.
            base.BinarySerialize(writer);
            // it is unnecessary to write certain properties if they have not been initialized
            var initialized = true;
            // Both flags are always true here, so every conditional write below writes the real
            // value.
            var offsetInitialized = true;

            writer.Write(this.Enabled);
            writer.Write(this.Visible);
            writer.Write(this.LayoutRounding);
            writer.Write(this.Location);
            writer.Write(this.TerminalVelocity);
            writer.Write(this.Velocity);
            writer.Write(this.Speed);
            writer.Write(this.TimeToLive);
            writer.Write(offsetInitialized ? this.HotSpot : Vector2.Zero);
            writer.Write(initialized && offsetInitialized ? this.PivotPoint : Vector2.Zero);
            writer.Write(initialized ? this.RotationRadians : 0f);
            writer.Write(initialized ? this.RotationVelocityRadians : 0f);
            writer.Write(initialized && offsetInitialized ? this.Scale : Vector2.Zero);
            writer.Write(initialized && offsetInitialized ? this.ScaleVelocity : Vector2.Zero);
            // These two strings use the null-aware writer, so a null round-trips as null rather
            // than empty.
            writer.WriteStringNullAware(this.ShallowCopyName);
            writer.WriteStringNullAware(this.BaseType);
        }

        /// <summary>
        /// Serializes the actor from binary.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        public override void BinaryDeserialize(BinaryReader reader)
        {
            base.BinaryDeserialize(reader);
            // Reads follow the exact order written by BinarySerialize.
            this.Enabled = reader.ReadBoolean();
            this.Visible = reader.ReadBoolean();
            this.memberLayoutRounding = reader.ReadEnum<LayoutRoundingMethod>();
            this.memberLocation = reader.ReadVector2();
            // The terminal velocity is read before the velocity, so the velocity setter clamps
            // against the loaded limit.
            this.TerminalVelocity = reader.ReadVector2();
            this.Velocity = reader.ReadVector2();
            this.Speed = reader.ReadSingle();
            this.TimeToLive = reader.ReadInt32();
            this.HotSpot = reader.ReadVector2();
            this.memberPivotPoint = reader.ReadVector2();
            var rotationRadians = reader.ReadSingle();
            var rotationVelocityRadians = reader.ReadSingle();
            this.memberScale = reader.ReadVector2();
            this.memberScaleVelocity = reader.ReadVector2();
            // Pivot, scale and rotation are assigned directly, with no metrics rebuild or geometry
            // notification. Reference rebuilds the metrics when the actor is attached to a layer.
            this.memberRotationRadians = rotationRadians;
            this.memberRotationVelocityRadians = rotationVelocityRadians;
            this.shallowHookupName = reader.ReadStringNullAware();
            this.memberBaseType = reader.ReadStringNullAware();
        }
    }
}
