/*
 * Keeps a running millisecond count in a value type and reports when an enabled timer's count has
 * reached its interval. The count is cleared only by Reset or Start, so callers poll
 * IntervalReached and reset it themselves.
 */
using Microsoft.Xna.Framework;

namespace Evnelin {
	public struct ElapsedTimer {
		int memberCurrentTime;
		bool memberEnabled;
		int memberInterval;

		public ElapsedTimer(bool enabled)
		{
			memberEnabled = enabled;
			memberInterval = 0;
			memberCurrentTime = 0;
		}

		public ElapsedTimer(bool enabled, int interval)
		{
			memberEnabled = enabled;
			memberInterval = interval;
			memberCurrentTime = 0;
		}

		public int CurrentTime {
			get {
				return memberCurrentTime;
			}
		}

		public bool Enabled {
			get {
				return memberEnabled;
			}
			set {
				memberEnabled = value;
			}
		}

		public int Interval {
			get {
				return memberInterval;
			}
			set {
				memberInterval = value;
			}
		}

		public bool IntervalReached
		{
			get
			{
                // An interval of 0, which the one-argument constructor sets, makes an enabled
                // timer report reached at once.
                return memberEnabled && memberCurrentTime >= memberInterval;
			}
		}

		public void Update(GameTime gameTime)
		{
			// The fraction is truncated, so a 16.7 ms frame adds 16. Time accumulates even while
			// the timer is disabled.
			memberCurrentTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
		}

		public void Update(int milliseconds)
		{
			memberCurrentTime += milliseconds;
		}

		public void Reset()
		{
			memberCurrentTime = 0;
		}

		public void Start()
		{
			memberCurrentTime = 0;
			memberEnabled = true;
		}

		public void Stop()
		{
			memberEnabled = false;
		}
	}
}
