using Microsoft.Xna.Framework;

namespace Evnelin
{
    
    /// <summary>
    /// A vector class defining a moving magnitude with an absolute rotation.
    /// </summary>
    public struct DirectionalTrack
    {
        /// <summary>
        /// This is a struct, so calling Move or Store on a copy, such as one returned from a
        /// property, leaves the original unchanged.
        /// </summary>
        private float memberRotationDegrees;
        private Vector2 memberLocation;

        private float storeRotationDegrees;
        private Vector2 storeLocation;

        /// <summary>
        /// Gets or sets the absolute rotation in degrees.
        /// </summary>
        public float RotationDegrees
        {
            get { return memberRotationDegrees; }
            set { memberRotationDegrees = value; }
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        public Vector2 Location
        {
            get { return memberLocation; }
            set { memberLocation = value; }
        }

        /// <summary>
        /// Adds a magnitude to the location.
        /// </summary>
        /// <param name="amount">The amount to add.</param>
        public void Move(float amount)
        {
            // The step is split into X and Y parts along the current rotation, with length amount;
            // a negative amount moves backwards.
            float normVectorX = Mathematics.Cos(memberRotationDegrees) * amount;
            float normVectorY = Mathematics.Sin(memberRotationDegrees) * amount;

            memberLocation += new Vector2(normVectorX, normVectorY);
        }

        /// <summary>
        /// Stores the current location and rotation.
        /// </summary>
        public void Store()
        {
            // Only one snapshot is kept: each Store overwrites the last, and Unstore before any
            // Store returns to zero rotation at the origin.
            storeRotationDegrees = memberRotationDegrees;
            storeLocation = memberLocation;
        }

        /// <summary>
        /// Sets the location and rotation to the last stored position.
        /// </summary>
        public void Unstore()
        {
            memberRotationDegrees = storeRotationDegrees;
            memberLocation = storeLocation;
        }
    }
}
