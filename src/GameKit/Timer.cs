using System.Collections.Generic;

namespace GameKit
{
	/// <summary>
	/// One-shot timer: new Timer().setTimer(seconds).setComplete(callback), then push it to a TimerMgr.
	/// </summary>
	public class Timer
	{
		public float time;

		public float elapsed;

		public Callback onComplete;

		public Timer setTimer(float seconds)
		{
			this.time = seconds;
			return this;
		}

		public Timer setComplete(Callback callback)
		{
			this.onComplete = callback;
			return this;
		}
	}

	public class TimerMgr
	{
		private List<Timer> timers = new List<Timer>();

		public void push(Timer timer)
		{
			this.timers.Add(timer);
		}

		/// <summary>
		/// Fires each due timer once and drops it. Timers pushed from a callback start counting next
		/// update.
		/// </summary>
		public void update(float dt)
		{
			if (this.timers.Count == 0)
			{
				return;
			}
			Timer[] current = this.timers.ToArray();
			for (int i = 0; i < current.Length; i++)
			{
				Timer timer = current[i];
				timer.elapsed += dt;
				if (timer.elapsed < timer.time)
				{
					continue;
				}
				this.timers.Remove(timer);
				if (timer.onComplete != null)
				{
					timer.onComplete();
				}
			}
		}
	}
}
