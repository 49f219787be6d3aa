/*
 * Holds an integer start and end plus an interpolation method, and turns a progress value into an
 * integer between them. Interpolate follows the stored method, Lerp is always straight-line and
 * unclamped, and Smooth is always the eased curve. Every result is truncated toward zero by the
 * int cast. Binary serialization writes start, end and method as three Int32 values and reads them
 * back in that order.
 */
using System;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// Lets a property grid expand the range into its Start, End and Interpolation Method rows.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class IntegerRange
    {
        #region Internal Variables
        internal int memberStart;
        internal int memberEnd;
        internal InterpolationMethod memberInterpolationMethod;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves start and end at 0 and the method at Linear, the enum's zero value.
        /// </summary>
        public IntegerRange()
        {
        }

        public IntegerRange(int start, int end)
        {
            memberStart = start;
            memberEnd = end;
            memberInterpolationMethod = InterpolationMethod.Linear;
        }

        public IntegerRange(int start, int end, InterpolationMethod method)
        {
            memberStart = start;
            memberEnd = end;
            memberInterpolationMethod = method;
        }
        #endregion
      
        #region Inspector Properties

        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Category("Information")]
        [System.ComponentModel.DisplayName("Begin")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The starting value in the range")]
        public int Start
        {
            get { return memberStart; }
            set { memberStart = value; }
        }

        [System.ComponentModel.Category("Information")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Description("The ending value in the range")]
        [System.ComponentModel.DisplayName("End")]
        public int End
        {
            get { return memberEnd; }
            set { memberEnd = value; }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The method used to interpolate between the start and end values")]
        [System.ComponentModel.DefaultValue(InterpolationMethod.Linear)]
        [System.ComponentModel.Category("Information")]
        [System.ComponentModel.DisplayName("Interpolation Method")]
        public InterpolationMethod InterpolationMethod
        {
            get { return memberInterpolationMethod; }
            set { memberInterpolationMethod = value; }
        }
        #endregion

        #region Binary Serialization
        public void BinarySerialize(System.IO.BinaryWriter writer)
        {
            writer.Write(memberStart);
            writer.Write(memberEnd);
            writer.Write((int)(memberInterpolationMethod));
        }

        public void BinaryDeserialize(System.IO.BinaryReader reader)
        {
            memberStart = reader.ReadInt32();
            memberEnd = reader.ReadInt32();
            memberInterpolationMethod = (InterpolationMethod)reader.ReadInt32();
        }
        #endregion

        #region Calculations

        public int Interpolate(int current, int totalTime)
        {
            // Progress is clamped to [0, 1]; a positive current with totalTime 0 gives positive
            // infinity, which clamps to 1. For start 10, end 20 and current 3 of 4, Linear gives
            // 17.5, cut to 17.
            float factor = (float)current / (float)totalTime;
            factor = factor > 1 ? 1 : factor;
            factor = factor < 0 ? 0 : factor;

            switch(memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                {
                    return (int)(((float)memberStart) + (float)(memberEnd - memberStart) * factor);
                }

                case InterpolationMethod.Cubic:
                {
                    //Slow-In, Slow-Out
                    factor = (factor * factor) * (3.0f - (2.0f * factor));
                    // Smoothstep 3f² - 2f³ eases both ends: factor 0.75 becomes 0.5625 * 1.5 =
                    // 0.84375, so 10..20 gives 18.4375, cut to 18.
                    return (int)(((float)memberStart) + (float)(memberEnd - memberStart) * factor);
                }                               

                case InterpolationMethod.CubicToLinear:
                {
                    // Hermite runs from start with tangent 0 to end with a tangent equal to the
                    // end value itself. For 10..20 at 0.5 this is 5 + 10 - 0.125 * 20 = 12.5, so
                    // 12.
                    return (int)MathHelper.Hermite((float)memberStart, 0.0f, (float)memberEnd, (float)memberEnd, factor); 
                }

                case InterpolationMethod.LinearToCubic:
                {
                    // Uses the same curve with the tangents swapped: the end value at the start
                    // and 0 at the end. For 10..20 at 0.5 this gives 5 + 0.125 * 20 + 10 = 17.5,
                    // so 17.
                    return (int)MathHelper.Hermite((float)memberStart, (float)memberEnd, (float)memberEnd, 0.0f, factor);
                }
            }

            // Reached only by a method value outside the four named ones, such as an integer read
            // by BinaryDeserialize.
            return 0;
        }

        /// <summary>
        /// Uses the same curves as the overload above, with the fraction given directly and clamped
        /// to [0, 1].
        /// </summary>
        public int Interpolate(float amount)
        {
            amount = amount > 1 ? 1 : amount;
            amount = amount < 0 ? 0 : amount;

            switch (memberInterpolationMethod)
            {
                case InterpolationMethod.Linear:
                {
                    return (int)(((float)memberStart) + (float)(memberEnd - memberStart) * amount);
                }

                case InterpolationMethod.Cubic:
                {
                    amount = (amount * amount) * (3.0f - (2.0f * amount));
                    return (int)(((float)memberStart) + (float)(memberEnd - memberStart) * amount);
                }

                case InterpolationMethod.CubicToLinear:
                {
                    return (int)MathHelper.Hermite((float)memberStart, 0.0f, (float)memberEnd, (float)memberEnd, amount);
                }

                case InterpolationMethod.LinearToCubic:
                {
                    return (int)MathHelper.Hermite((float)memberStart, (float)memberEnd, (float)memberEnd, 0.0f, amount);
                }
            }

            return 0;
        }

        public int Lerp(int current, int totalTime)
        {
            // Not clamped: current 6 of 4 on 10..20 gives 25, past the end.
            float fPercentage = (float)current / (float)totalTime;
            return (int)(((float)memberStart) + ((float)(memberEnd - memberStart) * fPercentage));
        }

        public int Lerp(float amount)
        {
            return (int)(((float)memberStart) + ((float)(memberEnd - memberStart) * amount));
        }

        /// <summary>
        /// Always uses the smoothstep curve, whatever the stored method.
        /// </summary>
        public int Smooth(int current, int totalTime)
        {
            float factor = (float)current / (float)totalTime;
            factor = factor > 1 ? 1 : factor;
            factor = factor < 0 ? 0 : factor;
            factor = (factor * factor) * (3.0f - (2.0f * factor));
  
            return (int)(((float)memberStart) + (float)(memberEnd - memberStart) * factor); 
        }

        /// <summary>
        /// Uses the start and end passed in, not the range's own, and ignores the stored method.
        /// </summary>
        public int Smooth(float start, float end, float amount)
        {
            amount = amount > 1 ? 1 : amount;
            amount = amount < 0 ? 0 : amount;
            amount = (amount * amount) * (3.0f - (2.0f * amount));

            return (int)(start + (end - start) * amount);
        }

        public int Random()
        {
            // Math.Max keeps the upper bound from falling below start: with start 8 and end 5,
            // both bounds are 8.
            return Mathematics.Random.Next(memberStart, Math.Max(memberStart, memberEnd));
        }
        
        public IntegerRange Copy()
        {
            return new IntegerRange(memberStart, memberEnd, memberInterpolationMethod);
        }

        /// <summary>
        /// Returns the same text for every range, whatever its values.
        /// </summary>
        public override string ToString()
        {
            return "Integer Range";
        }
        #endregion      
    }
}
