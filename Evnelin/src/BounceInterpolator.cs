namespace Evnelin
{
    /// <summary>
    /// Moves amount back and forth between 0 and 1 and reads the range at that point, so Value
    /// swings between the start and end values.
    /// </summary>
    public class BounceInterpolator
    {
        private float speed;
        private float amount;

        /// <summary>
        /// Only the five-argument constructor sets this. With the four-argument one it stays 0, so
        /// Reset goes back to the start of the range.
        /// </summary>
        private float amountStart;

        private FloatRange range = new FloatRange();

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.BounceInterpolator"/> class. Specific to the given parameters.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="startValue">The start value.</param>
        /// <param name="endValue">The end value.</param>
        /// <param name="speed">The speed.</param>
        public BounceInterpolator(InterpolationMethod method, float startValue, float endValue, float speed)
        {
            amount = 0;
            this.speed = speed;

            range.InterpolationMethod = method;
            range.Start = startValue;
            range.End = endValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Evnelin.BounceInterpolator"/> class. Specific to the given parameters.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="startValue">The start value.</param>
        /// <param name="endValue">The end value.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="amountStart">The amount start.</param>
        public BounceInterpolator(InterpolationMethod method, float startValue, float endValue, float speed, float amountStart)
        {
            amount = amountStart;
            this.speed = speed;

            range.InterpolationMethod = method;
            range.Start = startValue;
            range.End = endValue;

            this.amountStart = amountStart;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public float Value
        {
            get { return range.Interpolate(amount); }
        }

        /// <summary>
        /// Resets this instance to the local amount.
        /// </summary>
        public void Reset()
        {
            // Only the amount is restored, not the direction, so after a flip the motion continues
            // the flipped way.
            amount = amountStart;
        }

        /// <summary>
        /// Updates the specified state.
        /// </summary>
        /// <param name="state">The state.</param>
        public void Update(UpdateState state)
        {
            // The step is speed scaled by the frame multiplier of the update state.
            amount += speed * state.memberFrameMultiplier;

            // On overshoot the amount is clamped and the direction flips, so the excess is
            // dropped. For example, 0.95 plus 0.1 becomes 1, and the next frame moves to 0.9.
            if (amount > 1f)
            {
                amount = 1f;
                speed = -speed;
            }

            if (amount < 0f)
            {
                amount = 0f;
                speed = -speed;
            }
        }
    }
}
