using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

public class GameTimer
{
	/// <summary>
    /// obj to invoke method on
    /// </summary>
    public object obj;
    
    public MethodInfo methodInfo;

	public object[] args;

	public bool repeat;

	public float intervalSecs;

	/// <summary>
    /// time left in secs. When time comes, method will be invoked
    /// </summary>
    public float left;

}

public class TimerManager : ISystem
{

	public static TimerManager singleton;

	List<GameTimer> timers = new List<GameTimer>();

	#region Implementation of ISystem

	public override void Load()
	{
		base.Load();

		singleton = this;

	}

	public override void Unload()
	{
		base.Unload();
	}

	#endregion


	/// <summary>
	/// method to invoke must not have any ref or out variables!! (args will not update in the next call)
	/// only easy variables allowed as parameters. refTypes such as GameObject will not be up to date in next call!
	/// 
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="methodName"></param>
	/// <param name="interval"></param>
	/// <param name="args"></param>
	/// <returns></returns>
	/// 
	public GameTimer CreateTimer(object obj, string methodName, bool repeat, float interval, params object[] args)
	{
		// Only public methods are found; a missing name returns null.
		MethodInfo methodInfo = obj.GetType().GetMethod(methodName);

		if(methodInfo == null)
		{
			Core.DebugLog("TimerManager: CreateTimer(): methodInfo error");
			return null;
		}
	

		GameTimer timer 			= new GameTimer();
		timer.obj 					= obj;
		timer.methodInfo 			= methodInfo;
		timer.repeat 				= repeat;
		timer.left 					= interval;
		timer.intervalSecs 			= interval;
		timer.args 					= args;

		timers.Add(timer);
		return timer;
	}


	public void DeleteTimer(GameTimer timer)
	{
		timers.Remove(timer);
		timer = null;
	}

	public override void OnUpdate()
	{

		// Walks backwards so DeleteTimer removing the current entry never skips a timer. Timers
		// added during Invoke land beyond i and first tick next frame.
		for (int i = timers.Count - 1; i >= 0; i--)
		{
			
			GameTimer timer = timers[i];
		

			// On reset the overshoot is dropped, so repeats drift. With interval 1 and 0.3s
			// frames, left runs 1, 0.7, 0.4, 0.1, -0.2 and fires at 1.2s.
			timer.left -= Time.deltaTime;
			if(timer.left <= 0)
			{
				
				timer.methodInfo.Invoke(timer.obj, timer.args);

				if(timer.repeat)
				{
					timer.left = timer.intervalSecs;
				}
				else
				{
					DeleteTimer(timer);
				}
			}
		}
	}

	public static SystemGroup __group = SystemGroup.Engine;
}
