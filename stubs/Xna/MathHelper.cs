// Stand-in for XNA 4.0's MathHelper: Hermite, Clamp and Lerp (real maths).
namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        /// <summary>Hermite spline from value1 (amount 0) to value2 (amount 1) with the given tangents.</summary>
        public static float Hermite(float value1, float tangent1, float value2, float tangent2, float amount)
        {
            if (amount == 0f)
                return value1;
            if (amount == 1f)
                return value2;
            float s2 = amount * amount;
            float s3 = s2 * amount;
            return (2f * value1 - 2f * value2 + tangent2 + tangent1) * s3
                + (3f * value2 - 3f * value1 - 2f * tangent1 - tangent2) * s2
                + tangent1 * amount + value1;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value > max ? max : value < min ? min : value;
        }

        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }
    }
}
