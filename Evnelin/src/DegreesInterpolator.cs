using System;

namespace Evnelin {
    public class DegreesInterpolator {
        #region Fields

        private float speed;
        private float amount;
        private float amountStart;
        private FloatRange range = new FloatRange();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the interpolated value.
        /// </summary>
        /// <value>The value.</value>
        public float Value {
            get {
                // The interpolated angle may go past 360 after Adjust, so it is wrapped back into
                // 0 to 360.
                return Evnelin.Mathematics.Wrap(range.Interpolate(amount), 0f, 360f);
            }
        }

        /// <summary>
        /// Gets a value that describes how far along the transition to the end value the 
        /// value has progressed.
        /// </summary>
        /// <value>The amount.</value>
        public float Amount {
            get {
                return amount;
            }
        }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="DegreesInterpolator"/> class.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="startValue">The start value.</param>
        /// <param name="endValue">The end value.</param>
        /// <param name="speed">The speed.</param>
        public DegreesInterpolator(InterpolationMethod method, float startValue, float endValue, float speed) {
            // This constructor leaves amountStart at 0, so Reset returns to the start.
            amount = 0;
            this.speed = speed;

            Adjust(startValue, endValue, method);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DegreesInterpolator"/> class.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="startValue">The start value.</param>
        /// <param name="endValue">The end value.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="amountStart">The amount start.</param>
        public DegreesInterpolator(InterpolationMethod method, float startValue, float endValue, float speed, float amountStart) {
            // Reset returns to the given amountStart rather than to 0.
            Adjust(startValue, endValue, method);

            this.amountStart = amount = amountStart;
            this.speed = speed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adjusts the the range and the interpolator's associated interpolation method.
        /// </summary>
        /// <param name="start">The start value.</param>
        /// <param name="end">The end value.</param>
        /// <param name="method">The method.</param>
        public void Adjust(float start, float end, InterpolationMethod method) {
            range.memberInterpolationMethod = method;

            var difference = Math.Abs(end - start);

            // Chooses the shorter way round the circle. For start 350 and end 10 the difference is
            // 340, so end becomes 370. The value then moves 350 to 370, shown wrapped as 350 to
            // 10.
            if (difference > 180) {
                if (end > start) {
                    start += 360;
                } else {
                    end += 360;
                }

            }

            range.memberStart = start;
            range.memberEnd = end;
        }

        /// <summary>
        /// Resets this instance to be in it's constructed state.
        /// </summary>
        public void Reset() {
            amount = amountStart;
        }

        /// <summary>
        /// Updates the interpolator.
        /// </summary>
        public void Update(UpdateState state) {
            // Amount is clamped to 0..1. A negative speed or frame multiplier moves it back toward
            // 0.
            amount += speed * state.memberFrameMultiplier;

            if (amount > 1)
                amount = 1;
            if (amount < 0)
                amount = 0;
        }

        #endregion
    }
}
