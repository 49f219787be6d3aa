using Microsoft.Xna.Framework;
using System;

namespace Evnelin
{
    /// <summary>
    /// Turns elapsed time into a whole number of events at a rate of Amount per Interval.
    /// </summary>
    public class IntervalCounter
    {
        private TimeSpan elapsed;
        private int memberAmount;
        private TimeSpan memberInterval;

        public IntervalCounter(int amount, TimeSpan interval)
        {
            this.memberAmount = amount;
            this.memberInterval = interval;
        }


        public int Amount
        {
            get
            {
                return this.memberAmount;
            }
            set
            {
                this.memberAmount = value;
            }
        }

        public TimeSpan Interval
        {
            get
            {
                return this.memberInterval;
            }
            set
            {
                this.memberInterval = value;
            }
        }


        public void Update(GameTime gameTime)
        {
            this.elapsed += gameTime.ElapsedGameTime;
        }

        public void Update(TimeSpan time)
        {
            this.elapsed += time;
        }

        /// <summary>
        /// Elapsed and interval are whole milliseconds; the fraction of intervals passed is scaled
        /// by Amount and truncated. For example, 2500 ms elapsed, a 1000 ms interval and Amount 3
        /// give 2.5 * 3 = 7. Elapsed time is used up only when the count is at least 1, and only
        /// the time of the counted events; the rest is kept. An Interval under 1 ms makes the
        /// divisor 0.
        /// </summary>
        public int GetCount()
        {
            int elapsed = (int)this.elapsed.TotalMilliseconds;
            int interval = (int)this.Interval.TotalMilliseconds;
            double lifePart = (double)elapsed / interval;
            double count = this.memberAmount * lifePart;
            if (count >= 1.0)
            {
                this.elapsed -= TimeSpan.FromTicks(interval * TimeSpan.TicksPerMillisecond * (int)count / this.memberAmount);
                return (int)count;
            }
            return 0;
        }
    }
}
