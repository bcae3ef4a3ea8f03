using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
	/// <summary>
	/// The scene builders, one public static void method per scene name, written in Scenes_*.cs.
	/// </summary>
	public static partial class Scenes
	{
	}

	/// <summary>
	/// Plays the engine's part: sets the folders, registers the scene builders, starts "MainMenu"
	/// and runs the commands. Every command that hands in input (key, pointer, touch, click, type,
	/// set) runs one frame after it; "frames N" runs N frames; "show" and "quit" run none.
	/// </summary>
	public static class Game
	{
		static Vector2 lastTouch;
		static GameObject touchTarget;

		public static void Boot(string dataPath)
		{
			EngineLoop.Reset();
			Core.UnloadAllSystems();
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			Screen.width = 1280;
			Screen.height = 720;
			foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.ReturnType == typeof(void) && m.GetParameters().Length == 0)
				{
					SceneManager.RegisterBuilder(m.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
				}
			}
			SceneManager.LoadScene("MainMenu");
			EngineLoop.Run(5);
		}

		public static string Exec(string line)
		{
			string[] w = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
			{
				return "";
			}
			string rest = w.Length > 2 ? w[2] : null;
			try
			{
				switch (w[0])
				{
					case "frames":
						EngineLoop.Run(int.Parse(w[1]));
						return "";
					case "key":
						Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), rest == "down");
						break;
					case "pointer":
						Pointer(w[1], rest);
						break;
					case "touch":
						Touch(line.Trim().Split(' '));
						return "";
					case "click":
						Click(w[1], rest);
						break;
					case "type":
						Find(w[1]).GetComponent<InputField>().text = rest ?? "";
						break;
					case "set":
						GameObject go = Find(w[1]);
						if (go.GetComponent<Slider>() != null)
						{
							go.GetComponent<Slider>().value = float.Parse(rest, CultureInfo.InvariantCulture);
						}
						else
						{
							go.GetComponent<Dropdown>().value = int.Parse(rest);
						}
						break;
					case "show":
						return Show();
					case "quit":
						Application.Quit();
						return "";
					default:
						return "unknown command: " + w[0];
				}
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
				{
					e = e.InnerException;
				}
				return "error: " + e.GetType().Name + ": " + e.Message;
			}
			EngineLoop.Frame();
			return "";
		}

		/// <summary>
		/// The active object of that name; "NAME[N]" is the N-th (from 0, in creation order) of the
		/// active objects sharing the name.
		/// </summary>
		static GameObject Find(string name)
		{
			Match m = Regex.Match(name, @"^(.*)\[(\d+)\]$");
			string plain = m.Success ? m.Groups[1].Value : name;
			int n = m.Success ? int.Parse(m.Groups[2].Value) : 0;
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			{
				if (go.name == plain && n-- == 0)
				{
					return go;
				}
			}
			throw new ArgumentException("no active object " + name);
		}

		/// <summary>
		/// "pointer OBJECT down|drag|up [X Y]": OnPointerDown / OnDrag / OnPointerUp of the object's
		/// components, with a PointerEventData at X Y (screen pixels).
		/// </summary>
		static void Pointer(string name, string rest)
		{
			string[] a = (rest ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Vector2 pos = Vector2.zero;
			if (a.Length >= 3)
			{
				pos = new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
			}
			SendPointer(Find(name), a[0], pos);
		}

		static void SendPointer(GameObject go, string phase, Vector2 pos)
		{
			string method = phase == "down" ? "OnPointerDown" : phase == "up" ? "OnPointerUp" : "OnDrag";
			PointerEventData data = new PointerEventData(null);
			data.position = pos;
			foreach (Component c in go.GetComponents<Component>())
			{
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					ParameterInfo[] p = m.GetParameters();
					if (m.Name == method && p.Length == 1 && p[0].ParameterType.IsAssignableFrom(typeof(PointerEventData)))
					{
						m.Invoke(c, new object[] { data });
						break;
					}
				}
			}
		}

		/// <summary>
		/// "touch X Y down|move|up": one finger (id 0) with mouse button 0 held, for one frame in
		/// phase Began / Moved / Ended; it then stays Stationary until "up", which clears it. As the
		/// EventSystem does, the UI object under the finger when it went down gets the pointer
		/// down, then drag on each move and up.
		/// </summary>
		static void Touch(string[] a)
		{
			Vector2 pos = new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
			UnityEngine.Touch t = new UnityEngine.Touch();
			t.fingerId = 0;
			t.position = pos;
			t.phase = a[3] == "down" ? TouchPhase.Began : a[3] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
			t.deltaPosition = a[3] == "move" ? pos - lastTouch : Vector2.zero;
			lastTouch = pos;
			Input.mousePosition = new Vector3(pos.x, pos.y, 0f);
			Input.SetMouseButton(0, a[3] != "up");
			Input.SetTouches(t);
			if (a[3] == "down")
			{
				touchTarget = UiRaycast.Under(pos);
			}
			if (touchTarget != null)
			{
				SendPointer(touchTarget, a[3], pos);
			}
			EngineLoop.Frame();
			if (a[3] == "up")
			{
				Input.SetTouches();
				touchTarget = null;
				return;
			}
			t.phase = TouchPhase.Stationary;
			t.deltaPosition = Vector2.zero;
			Input.SetTouches(t);
		}

		/// <summary>
		/// "click OBJECT": the object's Button.onClick. "click OBJECT METHOD [ARG]": what a button's
		/// UnityEvent does, the named public method on the first component of the object that has
		/// it, ARG converted to its parameter type (text, a number, or an active object by name; no
		/// enum, since no scene's button hands one in).
		/// </summary>
		static void Click(string name, string rest)
		{
			string[] a = (rest ?? "").Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0)
			{
				Find(name).GetComponent<Button>().onClick.Invoke();
				return;
			}
			int argc = a.Length - 1;
			foreach (Component c in Find(name).GetComponents<Component>())
			{
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					ParameterInfo[] p = m.GetParameters();
					if (m.Name == a[0] && p.Length == argc)
					{
						m.Invoke(c, argc == 0 ? null : new object[] { Convert(a[1], p[0].ParameterType) });
						return;
					}
				}
			}
			throw new ArgumentException("no method " + a[0] + " on " + name);
		}

		static object Convert(string s, Type t)
		{
			if (t == typeof(string))
			{
				return s;
			}
			if (t == typeof(GameObject))
			{
				return Find(s);
			}
			if (typeof(Component).IsAssignableFrom(t))
			{
				return Find(s).GetComponent(t);
			}
			return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			{
				if (t.isActiveAndEnabled)
				sb.Append(t.gameObject.name).Append(": ").Append(t.text).Append('\n');
			}
			return sb.ToString().TrimEnd('\n');
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			string data = Path.GetFullPath("data");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
				{
					data = Path.GetFullPath(args[i + 1]);
				}
				// --log: the game's log lines also go to standard error
				EngineLoop.echoLog |= args[i] == "--log";
			}
			Game.Boot(data);
			string line;
			while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
			{
				string output = Game.Exec(line);
				if (output != "")
				{
					Console.WriteLine(output);
				}
			}
		}
	}
}
