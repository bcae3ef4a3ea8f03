using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// The load screen (it hides itself on Awake).
		/// </summary>
		public static void Additive_LoadScreen()
		{
			Make.Add<UI_LoadScreen>("LoadScreen");
		}

		/// <summary>
		/// The debug console: the errors window and the log window, each with its list, and the line
		/// prefab.
		/// </summary>
		public static void Additive_VirtualDebugConsole()
		{
			VirtualDebugConsole console = Make.Add<VirtualDebugConsole>("VirtualDebugConsole");
			console.window = Make.Go("ConsoleWindow", console.transform);
			console.content = Make.Go("ConsoleContent", console.window.transform).transform;
			console.window2 = Make.Go("ConsoleWindow2", console.transform);
			console.content2 = Make.Go("ConsoleContent2", console.window2.transform).transform;
			GameObject line = Make.Prefab("ConsoleLine");
			line.AddComponent<VirtualDebugConsoleItem>().txt = Make.Text("ConsoleLineText", line.transform);
			console.prefab_virtualDebug = line;
			console.prefab_virtualDebug2 = line;
		}

		/// <summary>
		/// The settings window: a control for each setting, wired to its handler, and a close button.
		/// </summary>
		public static void Additive_Settings()
		{
			UI_Settings ui = Make.Add<UI_Settings>("Settings");
			ui.window = Make.Go("SettingsWindow", ui.transform);
			Transform w = ui.window.transform;
			ui.dd_controllMode = Options("ControllMode", w, "SCREEN", "JOYSTICK", "ARROWS", "TWO JOYSTICKS");
			ui.dd_controllMode.onValueChanged.AddListener(ui.OnControllModeChanged);
			ui.sl_sensivity = Range("Sensivity", w, 0.1f, 3f);
			ui.sl_sensivity.onValueChanged.AddListener(ui.OnSensivityChanged);
			ui.dd_aimAssist = Options("AimAssist", w, "OFF", "ON");
			ui.dd_aimAssist.onValueChanged.AddListener(ui.OnAimAssistChanged);
			ui.sl_guiScale = Range("GuiScale", w, 0.5f, 1.5f);
			ui.sl_guiScale.onValueChanged.AddListener(ui.OnGuiScaleChanged);
			ui.dd_waterQuality = Options("WaterQuality", w, "HIGH", "LOW");
			ui.dd_waterQuality.onValueChanged.AddListener(ui.OnWaterQualityChanged);
			ui.sl_drawDist = Range("DrawDist", w, 100f, 1000f);
			ui.sl_drawDist.onValueChanged.AddListener(ui.OnDrawDistChanged);
			Make.Button("SettingsClose", w, "CLOSE").onClick.AddListener(ui.Hide);
		}

		/// <summary>
		/// The notification text; HideAfterTime hides it again.
		/// </summary>
		public static void Additive_UINotification()
		{
			UI_Notification ui = Make.Add<UI_Notification>("Notification");
			ui.txt = ui.gameObject.AddComponent<Text>();
			ui.hideAfterTime = ui.gameObject.AddComponent<HideAfterTime>();
		}

		/// <summary>
		/// The pause window with resume and menu.
		/// </summary>
		public static void Additive_PauseMenu()
		{
			UI_PauseMenu ui = Make.Add<UI_PauseMenu>("PauseMenu");
			ui.window = Make.Go("PauseWindow", ui.transform);
			Make.Button("PauseResume", ui.window.transform, "RESUME").onClick.AddListener(() => ui.DoAction("resume"));
			Make.Button("PauseToMenu", ui.window.transform, "MENU").onClick.AddListener(() => ui.DoAction("menu"));
		}

		/// <summary>
		/// The two debug texts: System_DbgTxt's lines and DebugText's key help.
		/// </summary>
		public static void Additive_DbgTxt()
		{
			UI_DbgTxt ui = Make.Add<UI_DbgTxt>("DbgTxt");
			ui.txt = ui.gameObject.AddComponent<Text>();
			Make.Text("DebugText", null).gameObject.AddComponent<DebugText>();
		}

		static Dropdown Options(string name, Transform parent, params string[] options)
		{
			Dropdown d = Make.Add<Dropdown>(name, parent);
			foreach (string o in options)
			{
				d.options.Add(new Dropdown.OptionData(o));
			}
			return d;
		}

		static Slider Range(string name, Transform parent, float min, float max)
		{
			Slider s = Make.Add<Slider>(name, parent);
			s.minValue = min;
			s.maxValue = max;
			return s;
		}
	}
}
