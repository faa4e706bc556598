using System.Collections.Generic;

namespace GameKit
{
	/// <summary>
	/// Top-level game: ticks its timers and its update list unless locked.
	/// </summary>
	public class Game : IUpdate
	{
		public List<IUpdate> updates;

		public TimerMgr mgr_timer;

		public bool locked;

		public virtual void init()
		{
			this.updates = new List<IUpdate>();
			this.mgr_timer = new TimerMgr();
		}

		public virtual void start()
		{
		}

		public virtual void destroy()
		{
			this.locked = true;
			this.updates.Clear();
			this.mgr_timer = new TimerMgr();
		}

		public virtual void update(float dt)
		{
			if (this.locked)
			{
				return;
			}
			this.mgr_timer.update(dt);
			// Indexed so updates added during the loop (e.g. by a timer) are safe.
			for (int i = 0; i < this.updates.Count; i++)
			{
				this.updates[i].update(dt);
			}
		}

		public virtual void fixedUpdate(float dt)
		{
			if (this.locked)
			{
				return;
			}
			for (int i = 0; i < this.updates.Count; i++)
			{
				this.updates[i].fixedUpdate(dt);
			}
		}

		public virtual void enable()
		{
			this.locked = false;
			for (int i = 0; i < this.updates.Count; i++)
			{
				this.updates[i].enable();
			}
		}

		public virtual void disable()
		{
			this.locked = true;
			for (int i = 0; i < this.updates.Count; i++)
			{
				this.updates[i].disable();
			}
		}

		public virtual void pause(bool state)
		{
		}
	}

	/// <summary>
	/// One play session: a Game with end/suspend callbacks and the input hooks.
	/// </summary>
	public class Gameplay : Game
	{
		public Callback onEnded;

		public Callback onSuspend;

		public virtual void pause()
		{
		}

		public virtual void inputBegan(InputInfo info)
		{
		}

		public virtual void inputMove(InputInfo info)
		{
		}

		public virtual void inputEnded(InputInfo info)
		{
		}
	}
}
