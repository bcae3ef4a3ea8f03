namespace QUAVABEX
{
	public interface IFastTimerListener
	{
		void OnFastTimer(int id);
	}

	/// <summary>
	/// A TimerManager timer that calls its listener's OnFastTimer(id).
	/// </summary>
	public class FastTimer
	{
		public GameTimer timer;

		/// <summary>
		/// Seconds left until the listener is told.
		/// </summary>
		public float left
		{
			get
			{
				return timer.left;
			}
		}
	}

	/// <summary>
	/// Timers that tell their listener OnFastTimer(id) once their time has passed; TimerManager
	/// counts them.
	/// </summary>
	public class Module_FastTimer : ISystem
	{
		public static SystemGroup __group = SystemGroup.Engine;

		public static Module_FastTimer Singleton;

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
			timer.timer = TimerManager.singleton.CreateTimer(listener, "OnFastTimer", repeat, secs, id);
			return timer;
		}
	}
}
