/*
 * Holds a pair of float endpoints and a chosen interpolation method, and turns a progress value
 * into a number between them. Callers give progress either as a fraction or as a step count out of
 * a total. The Interpolate overloads clamp progress to 0..1 and then pick a curve from the stored
 * method. Lerp, Smooth and Random read the endpoints directly and ignore the method. The binary
 * pair writes and reads the three fields in one fixed order, so a stream written by one can be
 * read back only by the other.
 */
namespace Evnelin
{
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class FloatRange
    {
        internal float memberStart;
        internal float memberEnd;
        /// <summary>
        /// Chooses which curve the Interpolate overloads apply; the Lerp, Smooth and Random methods
        /// never read it.
        /// </summary>
        internal InterpolationMethod memberInterpolationMethod;

        #region Constructors

        /// <summary>
        /// Leaves both endpoints at zero and the method at its enum default.
        /// </summary>
        public FloatRange() { }
        public FloatRange(float start, float end)
        {
	        this.memberStart = start;
	        this.memberEnd = end;
	        this.memberInterpolationMethod = InterpolationMethod.Linear;
        }
        public FloatRange(float start, float end, InterpolationMethod method)
        {
	        this.memberStart = start;
	        this.memberEnd = end;
	        this.memberInterpolationMethod = method;
        }

        #endregion

        #region Public Members

        #region Parameters

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DisplayName("1. Start")]
        [System.ComponentModel.Description("The starting value in the range")]
        [System.ComponentModel.Category("Information")]
        [System.ComponentModel.DefaultValue(0f)]
        public float Start
        {
	        set { this.memberStart = value; }
	        get { return this.memberStart; }
        }
        [System.ComponentModel.DisplayName("2. End")]
        [System.ComponentModel.DefaultValue(0f)]
        [System.ComponentModel.Description("The ending value in the range")]
        [System.ComponentModel.Category("Information")]
        [System.ComponentModel.Browsable(true)]
        public float End
        {
	        set { this.memberEnd = value; }
	        get { return this.memberEnd; }
        }
        [System.ComponentModel.DisplayName("3. Interpolation Method")]
        [System.ComponentModel.DefaultValue(InterpolationMethod.Linear)]
        [System.ComponentModel.Description("The method used to interpolate between the start and end values")]
        [System.ComponentModel.Category("Information")]
        [System.ComponentModel.Browsable(true)]
        public InterpolationMethod InterpolationMethod
        {
	        set { this.memberInterpolationMethod = value; }
	        get { return this.memberInterpolationMethod; }
        }

        #endregion

        #region Serialization Methods

        /// <summary>
        /// Writes 12 bytes: two 4-byte floats and the method as a 4-byte int. BinaryDeserialize
        /// must read them back in this same order.
        /// </summary>
        public void BinarySerialize(System.IO.BinaryWriter writer)
        {
           writer.Write(Start);
           writer.Write(End);
           writer.Write((int)this.InterpolationMethod);
        }

        public void BinaryDeserialize(System.IO.BinaryReader reader)
        {
	        this.memberStart = reader.ReadSingle();
	        this.memberEnd = reader.ReadSingle();
	        // The int is cast without a range check, so an unknown value reaches the default
	        // branch of Interpolate and yields 0.
	        this.memberInterpolationMethod = (InterpolationMethod)reader.ReadInt32();
        }

        #endregion

        #region Generation Methods

        /// <summary>
        /// Progress is current divided by totalTime, clamped to 0..1. For example, 30 of 60 gives
        /// 0.5, and Linear from 10 to 20 gives 15. If totalTime is 0 and current is positive, the
        /// quotient is infinity and clamps to 1. If both are 0, the quotient is NaN, which fails
        /// both comparisons and passes through unclamped.
        /// </summary>
        public float Interpolate(int current, int totalTime)
        {
	        float amount = (float)current / (float)totalTime;
	        amount = amount > 1 ? 1 : amount;
	        amount = amount < 0 ? 0 : amount;
	        switch (this.memberInterpolationMethod)
	        {
	        case InterpolationMethod.Linear:
		        return this.memberStart + (this.memberEnd - this.memberStart) * amount;
	        case InterpolationMethod.Cubic:
		        // This is the smoothstep curve 3t² − 2t³, flat at both ends. For example, t = 0.25
		        // becomes 0.15625, so 10 to 20 yields 11.5625.
		        amount = amount * amount * (3 - 2 * amount);
		        return this.memberStart + (this.memberEnd - this.memberStart) * amount;
	        case InterpolationMethod.CubicToLinear:
		        // Hermite uses a zero tangent at Start and a tangent equal to the End value
		        // itself, not End − Start, at the far end.
		        return Microsoft.Xna.Framework.MathHelper.Hermite(this.memberStart, 0, this.memberEnd, this.memberEnd, amount);
	        case InterpolationMethod.LinearToCubic:
		        // This mirrors the CubicToLinear case, with the End value as the starting tangent
		        // and a zero tangent at End.
		        return Microsoft.Xna.Framework.MathHelper.Hermite(this.memberStart, this.memberEnd, this.memberEnd, 0, amount);
	        default:
		        return 0.0f;
	        }
        }
        /// <summary>
        /// Uses the same curves as the step-count overload, but progress is supplied directly as a
        /// fraction and then clamped.
        /// </summary>
        public float Interpolate(float amount)
        {
	        amount = amount > 1 ? 1 : amount;
	        amount = amount < 0 ? 0 : amount;
	        switch (this.memberInterpolationMethod)
	        {
	        case InterpolationMethod.Linear:
		        return this.memberStart + (this.memberEnd - this.memberStart) * amount;
	        case InterpolationMethod.Cubic:
		        amount = amount * amount * (3 - 2 * amount);
		        return this.memberStart + (this.memberEnd - this.memberStart) * amount;
	        case InterpolationMethod.CubicToLinear:
		        return Microsoft.Xna.Framework.MathHelper.Hermite(this.memberStart, 0, this.memberEnd, this.memberEnd, amount);
	        case InterpolationMethod.LinearToCubic:
		        return Microsoft.Xna.Framework.MathHelper.Hermite(this.memberStart, this.memberEnd, this.memberEnd, 0, amount);
	        default:
		        return 0.0f;
	        }
        }
        /// <summary>
        /// Unlike Interpolate, this does no clamping, so current beyond totalTime extrapolates past
        /// End. For example, 90 of 60 from 10 to 20 gives 25.
        /// </summary>
        public float Lerp(int current, int totalTime)
        {
	         float amount = (float)current / (float)totalTime;
	        return this.memberStart + (this.memberEnd - this.memberStart) * amount;
        }
        public float Lerp(float amount)
        {
	        return this.memberStart + (this.memberEnd - this.memberStart) * amount;
        }
        public float Smooth(int current, int totalTime)
        {
	        float amount = (float)current / (float)totalTime;
	        amount = amount > 1 ? 1 : amount;
	        amount = amount < 0 ? 0 : amount;
	        amount = amount * amount * (3 - 2 * amount);
	        return this.memberStart + (this.memberEnd - this.memberStart) * amount;
        }
        /// <summary>
        /// Uses its own start and end arguments and ignores the stored endpoints.
        /// </summary>
        public float Smooth(float start, float end, float amount)
        {
	        amount = amount > 1 ? 1 : amount;
	        amount = amount < 0 ? 0 : amount;
	        amount = amount * amount * (3 - 2 * amount);
	        return start + (end - start) * amount;
        }
        public float Random()
        {
	        // The upper bound passed is never below Start. When End is less than Start, both
	        // bounds equal Start.
	        return Mathematics.RandomFloat(this.memberStart, System.Math.Max(this.memberStart, this.memberEnd));
        }

        #endregion

        public FloatRange Copy()
        {
	        return new FloatRange(this.memberStart, this.memberEnd, this.memberInterpolationMethod);
        }

        public override string ToString()
        {
	        return "Float Range";
        }

        #endregion
    }
}
