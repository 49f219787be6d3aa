// Stand-in for XNA 4.0's Curve: keys kept sorted by position, Hermite evaluation between keys with
// the keys' tangents, Step continuity, constant values outside the keys (real maths).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Keeps keys sorted by position and evaluates a float curve between them: Evaluate finds the
    /// surrounding pair of keys and blends them with MathHelper.Hermite, using the tangents that
    /// ComputeTangents fills in. CurveLoopType has only Constant here, unlike XNA, which also has
    /// Cycle, CycleOffset, Oscillate and Linear. PreLoop and PostLoop are stored, but Evaluate
    /// never reads them and always holds the first or last key's value outside the keys.
    /// </summary>
    public enum CurveLoopType
    {
        Constant
    }

    public enum CurveTangent
    {
        Flat,
        Linear,
        Smooth
    }

    public enum CurveContinuity
    {
        Smooth,
        Step
    }

    public class CurveKey
    {
        float position;

        public CurveKey(float position, float value)
            : this(position, value, 0f, 0f, CurveContinuity.Smooth)
        {
        }

        public CurveKey(float position, float value, float tangentIn, float tangentOut, CurveContinuity continuity)
        {
            this.position = position;
            Value = value;
            TangentIn = tangentIn;
            TangentOut = tangentOut;
            Continuity = continuity;
        }

        public float Position { get { return position; } }
        public float Value { get; set; }
        public float TangentIn { get; set; }
        public float TangentOut { get; set; }
        public CurveContinuity Continuity { get; set; }
    }

    public class CurveKeyCollection : IEnumerable<CurveKey>
    {
        List<CurveKey> keys = new List<CurveKey>();

        /// <summary>Inserts the key after any keys at the same or a lower position.</summary>
        public void Add(CurveKey item)
        {
            int index = keys.Count;
            while (index > 0 && keys[index - 1].Position > item.Position)
                index--;
            keys.Insert(index, item);
        }

        public bool Remove(CurveKey item) { return keys.Remove(item); }
        public void Clear() { keys.Clear(); }
        public int Count { get { return keys.Count; } }
        public CurveKey this[int index] { get { return keys[index]; } }

        public IEnumerator<CurveKey> GetEnumerator() { return keys.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return keys.GetEnumerator(); }
    }

    public class Curve
    {
        CurveKeyCollection keys = new CurveKeyCollection();

        public CurveKeyCollection Keys { get { return keys; } }
        public CurveLoopType PreLoop { get; set; }
        public CurveLoopType PostLoop { get; set; }

        public float Evaluate(float position)
        {
            if (keys.Count == 0)
                return 0f;
            CurveKey first = keys[0];
            CurveKey last = keys[keys.Count - 1];
            if (position <= first.Position)
                return first.Value;
            if (position >= last.Position)
                return last.Value;

            int index = 1;
            while (keys[index].Position < position)
                index++;
            CurveKey from = keys[index - 1];
            CurveKey to = keys[index];
            if (from.Continuity == CurveContinuity.Step)
                return position >= to.Position ? to.Value : from.Value;
            float span = to.Position - from.Position;
            if (span == 0f)
                return to.Value;
            return MathHelper.Hermite(from.Value, from.TangentOut, to.Value, to.TangentIn, (position - from.Position) / span);
        }

        /// <summary>
        /// Sets every key's tangents. Tangents are per segment: Linear gives the value step to the
        /// neighbour, Smooth the slope across both neighbours scaled to each side's length, Flat 0.
        /// </summary>
        public void ComputeTangents(CurveTangent tangentType)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                CurveKey key = keys[i];
                CurveKey previous = i > 0 ? keys[i - 1] : key;
                CurveKey next = i < keys.Count - 1 ? keys[i + 1] : key;
                float tangentIn = 0f;
                float tangentOut = 0f;
                if (tangentType == CurveTangent.Linear)
                {
                    tangentIn = key.Value - previous.Value;
                    tangentOut = next.Value - key.Value;
                }
                else if (tangentType == CurveTangent.Smooth)
                {
                    float width = next.Position - previous.Position;
                    if (width != 0f)
                    {
                        float slope = (next.Value - previous.Value) / width;
                        tangentIn = slope * (key.Position - previous.Position);
                        tangentOut = slope * (next.Position - key.Position);
                    }
                }
                key.TangentIn = tangentIn;
                key.TangentOut = tangentOut;
            }
        }
    }
}
