using System.Collections.Generic;
using UnityEngine;

namespace QUAVABEX
{
	public interface IFastTimerListener
	{
		void OnFastTimer(int id);
	}

	public class FastTimer
	{
		public IFastTimerListener listener;

		public int id;

		public bool repeat;

		public float intervalSecs;

		/// <summary>
		/// Seconds left until the listener is told.
		/// </summary>
		public float left;
	}

	/// <summary>
	/// Timers that tell their listener OnFastTimer(id) once their time has passed, counted in
	/// scaled time every frame; a repeating timer starts again.
	/// </summary>
	public class Module_FastTimer : ISystem
	{
		public static SystemGroup __group = SystemGroup.Engine;

		public static Module_FastTimer Singleton;

		List<FastTimer> timers = new List<FastTimer>();

		public override void Load()
		{
			base.Load();
			Singleton = this;
		}

		public override void Unload()
		{
			base.Unload();
			Singleton = null;
		}

		public FastTimer CreateTimer(IFastTimerListener listener, int id, bool repeat, float secs)
		{
			FastTimer timer = new FastTimer();
			timer.listener = listener;
			timer.id = id;
			timer.repeat = repeat;
			timer.intervalSecs = secs;
			timer.left = secs;

			timers.Add(timer);
			return timer;
		}

		/// <summary>
		/// Walks backwards, so removing a fired timer skips none; timers a listener adds start
		/// counting next frame.
		/// </summary>
		public override void OnUpdate()
		{
			for (int i = timers.Count - 1; i >= 0; i--)
			{
				FastTimer timer = timers[i];

				timer.left -= Time.deltaTime;
				if (timer.left <= 0)
				{
					if (timer.repeat)
					{
						timer.left = timer.intervalSecs;
					}
					else
					{
						timers.RemoveAt(i);
					}

					timer.listener.OnFastTimer(timer.id);
				}
			}
		}
	}
}
