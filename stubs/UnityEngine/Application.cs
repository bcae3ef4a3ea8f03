// Stand-in for the engine: Application, Debug and the log callback, Screen, Resources, AsyncOperation.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer,
		tvOS,
		WebGLPlayer
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback registered;

		/// <summary>
		/// This is the current directory and can be set here, whereas the engine's path is
		/// read-only and chosen per application.
		/// </summary>
		public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		/// <summary>
		/// This is always LinuxPlayer here, whatever the host; the engine reports the platform the
		/// player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The one log callback.</summary>
		public static void RegisterLogCallback(LogCallback handler) { registered = handler; }

		/// <summary>Every awoken component hears OnApplicationQuit, then the host's loop ends.</summary>
		public static void Quit()
		{
			EngineLoop.Broadcast("OnApplicationQuit", false);
			EngineLoop.quitRequested = true;
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			try
			{
				if (registered != null)
				{
					registered(condition, stackTrace, type);
				}
			}
			catch (Exception e)
			{
				// a failing log handler is not logged again
				Console.Error.WriteLine("log callback: " + e);
			}
			if (EngineLoop.echoLog)
			{
				Console.Error.WriteLine(type + ": " + condition);
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message + "", "", LogType.Log); }

		public static void LogError(object message) { Application.Log(message + "", Environment.StackTrace, LogType.Error); }

		public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); }

		/// <summary>Nothing is drawn.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
	}

	public static class Screen
	{
		/// <summary>
		/// These are 1280 by 720 unless a caller sets them, whereas the engine's values follow the
		/// real screen or window and cannot be set.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public static class Resources
	{
		/// <summary>Every object, inactive ones and prefab assets too.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return EngineLoop.objects.SelectMany(go => go.components.Cast<Object>().Prepend(go)).OfType<T>().ToArray();
		}

		/// <summary>Nothing is loaded that could be unloaded.</summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type1 = requiredComponent; }
	}
}
