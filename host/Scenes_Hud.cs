/*
 * Builds the in-match HUD and interaction hint as plain objects, then finds touch targets the way
 * the EventSystem would. Each builder makes objects with Make, places them with Ui and stores them
 * in the fields of the game's UI components. Touch buttons are named after their CustomInputCode,
 * so the host's "click", "pointer" and "touch" commands reach them by that name. UiRaycast picks
 * the object under a screen point for "touch". EventTriggerWire turns the host's pointer calls
 * into the wired Actions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// The match HUD (screen 1280x720, positions are rect centres in pixels): bars, weapon and
		/// alive texts, overlays, the touch controls under the names of the codes the binds read, the
		/// two notification lists, the free-gun dialog and the player and game summary windows.
		/// </summary>
		public static void Additive_HUD()
		{
			UI_HUD hud = Make.Add<UI_HUD>("HUD");
			hud.window = Ui(Make.Go("HUDWindow", hud.transform), 640, 360, 1280, 720);
			Transform w = hud.window.transform;

			// Controls fills the whole screen; hud.hidables holds only this object, so hiding it
			// removes the touch area, joysticks, pause button and buttons together.
			GameObject controls = Ui(Make.Go("Controls", w), 640, 360, 1280, 720);
			Image area = Ui(Make.Add<Image>("TouchArea", controls.transform), 640, 360, 1280, 720);
			Input_Screen screen = area.gameObject.AddComponent<Input_Screen>();
			// SendPointer and UiRaycast both look for a public OnPointerDown, so this wire is what
			// lets a press on the full-screen area reach Input_Screen.
			EventTriggerWire wire = area.gameObject.AddComponent<EventTriggerWire>();
			wire.down = screen.OnDown;
			wire.up = screen.OnUp;
			// Both left joysticks share one centre (200, 200) and one size.
			hud.joystickPadLeft = Joystick("JoystickPadLeft", controls.transform, 200, 200, CustomInputCode.Touch_joystick1_X, CustomInputCode.Touch_joystick1_Y);
			hud.joystickArrowsLeft = Joystick("JoystickArrowsLeft", controls.transform, 200, 200, CustomInputCode.Touch_joystick2_X, CustomInputCode.Touch_joystick2_Y);
			hud.joystickPadRight = Joystick("JoystickPadRight", controls.transform, 950, 180, CustomInputCode.Touch_joystick3_X, CustomInputCode.Touch_joystick3_Y);
			TouchBtn(CustomInputCode.Touch_buttonPauseMenu, controls.transform, 1220, 660);

			GameObject buttons = Ui(Make.Go("Buttons", controls.transform), 640, 360, 1280, 720);
			// The shoot button is not made with TouchBtn: it is 100x100 instead of 80x80, uses
			// SimplyTouchButton and also takes mouse look.
			SimplyTouchButton shoot = Ui(Make.Add<Image>("Touch_buttonShoot", buttons.transform), 1220, 360, 100, 100).gameObject.AddComponent<SimplyTouchButton>();
			shoot.keyInputCode = CustomInputCode.Touch_buttonShoot;
			shoot.supportMouseLook = true;
			TouchBtn(CustomInputCode.Touch_buttonToggleAim, buttons.transform, 1120, 360);
			TouchBtn(CustomInputCode.Touch_buttonReload, buttons.transform, 1220, 470);
			TouchBtn(CustomInputCode.Touch_buttonThrow, buttons.transform, 1120, 470);
			TouchBtn(CustomInputCode.Touch_buttonJump, buttons.transform, 1220, 250);
			TouchBtn(CustomInputCode.Touch_buttonSprint, buttons.transform, 1120, 250);
			TouchBtn(CustomInputCode.Touch_buttonToggleCrouch, buttons.transform, 1220, 150);
			TouchBtn(CustomInputCode.Touch_buttonUseConsumable, buttons.transform, 1120, 150);
			TouchBtn(CustomInputCode.Touch_buttonLeftWeapon, buttons.transform, 560, 660);
			TouchBtn(CustomInputCode.Touch_buttonRightWeapon, buttons.transform, 720, 660);
			TouchBtn(CustomInputCode.Touch_buttonInventory, buttons.transform, 60, 660);
			TouchBtn(CustomInputCode.Touch_buttonCrafting, buttons.transform, 160, 660);
			TouchButton use = TouchBtn(CustomInputCode.Touch_buttonUse, buttons.transform, 900, 360);
			// The use button also gets a Button, so hud.button_use exists alongside its
			// TouchButton.
			hud.button_use = use.gameObject.AddComponent<Button>();
			hud.img_ico_use = Ui(Make.Add<Image>("UseIcon", use.transform), 900, 360, 40, 40);

			GameObject stats = Ui(Make.Go("Stats", w), 160, 80, 300, 120);
			hud.hp = Make.Text("HP", stats.transform);
			hud.hpFracBar = Make.Add<Image>("HPBar", stats.transform);
			hud.stamina = Make.Text("Stamina", stats.transform);
			hud.staminaFracBar = Make.Add<Image>("StaminaBar", stats.transform);
			GameObject weapon = Ui(Make.Go("WeaponInfo", w), 640, 80, 300, 80);
			hud.weaponName = Make.Text("WeaponName", weapon.transform);
			hud.txt_ammo = Make.Text("Ammo", weapon.transform);
			hud.txt_alive = Make.Text("Alive", w);
			hud.img_blood = Ui(Make.Add<Image>("Blood", w), 640, 360, 1280, 720).gameObject;
			hud.img_crosshair = Ui(Make.Add<Image>("Crosshair", w), 640, 360, 32, 32).gameObject;
			hud.img_damageIndicator = Ui(Make.Add<Image>("DamageIndicator", w), 640, 360, 64, 64);
			hud.hidables = new GameObject[] { controls };
			// The spectator list hides buttons, stats and weapon info but not the joysticks or the
			// pause button, which sit directly on Controls.
			hud.specmode_hidables = new Transform[] { buttons.transform, stats.transform, weapon.transform };
			hud.window_spec = Ui(Make.Go("SpectatorWindow", hud.transform), 640, 360, 1280, 720).transform;

			// Both notification managers are scene roots, not children of the HUD; each gets a
			// prefab whose texts are named after it (FastNotifLeft, KillNotifRight).
			Make.Add<UI_FastNotifcations>("FastNotifications").Prefab_NewItem = NotifPrefab("FastNotif");
			Make.Add<UI_FastKillNotifications>("KillNotifications").Prefab_NewItem = NotifPrefab("KillNotif");

			Dialog_DialogFreeGun freeGun = Make.Add<Dialog_DialogFreeGun>("Dialog_FreeGun");
			Make.Button("FreeGunYes", freeGun.transform, "YES").onClick.AddListener(freeGun.Response_Yes);
			Make.Button("FreeGunNo", freeGun.transform, "NO").onClick.AddListener(freeGun.Response_No);
			// The dialog is turned off only after its buttons are wired; while it is off,
			// Game.Find cannot see FreeGunYes or FreeGunNo, so "click" on them fails until the
			// dialog is shown.
			freeGun.gameObject.SetActive(false);
			hud.dialog_freeGun = freeGun;

			UI_PlayerSummary ps = Make.Add<UI_PlayerSummary>("PlayerSummary");
			ps.window = Make.Go("PlayerSummaryWindow", ps.transform);
			ps.txt_title = Make.Text("SummaryTitle", ps.window.transform);
			ps.txt_subtitle = Make.Text("SummarySubtitle", ps.window.transform);
			ps.txt_rank = Make.Text("SummaryRank", ps.window.transform);
			ps.txt_kills = Make.Text("SummaryKills", ps.window.transform);
			// The action strings go to DoAction unchanged.
			Make.Button("SummarySpectate", ps.window.transform, "SPECTATE").onClick.AddListener(() => ps.DoAction("spectacor"));
			Make.Button("SummaryMenu", ps.window.transform, "MENU").onClick.AddListener(() => ps.DoAction("menu"));
			Make.Button("SummaryRestart", ps.window.transform, "RESTART").onClick.AddListener(() => ps.DoAction("restart"));

			UI_GameSummary gs = Make.Add<UI_GameSummary>("GameSummary");
			gs.window = Make.Go("GameSummaryWindow", gs.transform);
			gs.playerListContent = Make.Go("GameSummaryList", gs.window.transform).transform;
			gs.txt_nextRound = Make.Text("NextRound", gs.window.transform);
			Make.Button("GameSummaryMenu", gs.window.transform, "MENU").onClick.AddListener(() => gs.DoAction("menu"));
			Make.Button("GameSummaryRestart", gs.window.transform, "RESTART").onClick.AddListener(() => gs.DoAction("restart"));
			// Each row made from this prefab has children with the same names, so the host reaches
			// a given row's text with "NAME[N]" or sees all of them in "show".
			GameObject row = Make.Prefab("PlayerListItem");
			row.AddComponent<RawImage>();
			UI_GameSummaryListItem item = row.AddComponent<UI_GameSummaryListItem>();
			item.nickname = Make.Text("RowNickname", row.transform);
			item.kills = Make.Text("RowKills", row.transform);
			item.rank = Make.Text("RowRank", row.transform);
			gs.prefab_playerListItem = row;
		}

		/// <summary>
		/// The interaction hint: a box with the key text, the hint and its icon, and the four icons.
		/// </summary>
		public static void Additive_Interaction()
		{
			UI_Interaction ui = Make.Add<UI_Interaction>("Interaction");
			ui.hintBox = Ui(Make.Go("HintBox", ui.transform), 640, 360, 300, 60);
			ui.txt_hintLft = Make.Text("HintKey", ui.hintBox.transform);
			ui.txt_hint = Make.Text("Hint", ui.hintBox.transform);
			ui.img_ico = Make.Add<Image>("HintIcon", ui.hintBox.transform);
			// These sprites carry only a name, so the chosen icon can be told apart by its sprite
			// name.
			ui.img_ico_pickup = new Sprite { name = "ico_pickup" };
			ui.img_ico_door = new Sprite { name = "ico_door" };
			ui.img_ico_airDrop = new Sprite { name = "ico_airDrop" };
			ui.img_ico_chest = new Sprite { name = "ico_chest" };
		}

		/// <summary>
		/// Places the object's transform and hands back the GameObject, so a call can be nested
		/// inside Make.Go.
		/// </summary>
		static GameObject Ui(GameObject go, float x, float y, float width, float height)
		{
			Ui(go.transform, x, y, width, height);
			return go;
		}

		static T Ui<T>(T c, float x, float y, float width, float height) where T : Component
		{
			// An existing RectTransform is reused, so a UI component that already brought one is
			// only moved and resized, not given a second one.
			RectTransform rt = c.GetComponent<RectTransform>() ?? c.gameObject.AddComponent<RectTransform>();
			rt.position = new Vector3(x, y, 0f);
			rt.sizeDelta = new Vector2(width, height);
			return c;
		}

		static TouchButton TouchBtn(CustomInputCode code, Transform parent, float x, float y)
		{
			// The object is named code.ToString(), so the command names match the enum names, such
			// as "Touch_buttonJump".
			TouchButton b = Ui(Make.Add<Image>(code.ToString(), parent), x, y, 80, 80).gameObject.AddComponent<TouchButton>();
			b.keyInputCode = code;
			return b;
		}

		static GameObject Joystick(string name, Transform parent, float x, float y, CustomInputCode axisX, CustomInputCode axisY)
		{
			// The joystick's own Image is its background; the knob is an 80x80 RawImage child with
			// the same centre.
			RaftJoystick j = Ui(Make.Add<Image>(name, parent), x, y, 200, 200).gameObject.AddComponent<RaftJoystick>();
			j.imgBg = j.GetComponent<Image>();
			j.joystickImg = Ui(Make.Add<RawImage>(name + "Knob", j.transform), x, y, 80, 80);
			j.AxisXCode = axisX;
			j.AxisYCode = axisY;
			return j.gameObject;
		}

		static GameObject NotifPrefab(string name)
		{
			GameObject p = Make.Prefab(name);
			// The CanvasGroup is made here and stored in the notification, which needs it as a
			// field.
			UI_FastNotif n = p.AddComponent<UI_FastNotif>();
			n.cnvsGroup = p.AddComponent<CanvasGroup>();
			n.leftText = Make.Text(name + "Left", p.transform);
			n.rightText = Make.Text(name + "Right", p.transform);
			return p;
		}
	}

	/// <summary>
	/// Stands in for the scene's EventTrigger entries: a pointer press and release on this object
	/// call the wired methods.
	/// </summary>
	public class EventTriggerWire : MonoBehaviour
	{
		public Action down;
		public Action up;

		/// <summary>
		/// Both Actions must be set before any press; each builder that adds this component sets
		/// down and up. There is no OnDrag, so a drag on this object reaches nothing.
		/// </summary>
		public void OnPointerDown(PointerEventData data)
		{
			down();
		}

		public void OnPointerUp(PointerEventData data)
		{
			up();
		}
	}

	/// <summary>
	/// What the EventSystem's raycast picks for a screen point: the topmost active UI object whose
	/// rect holds the point and that takes pointer presses (later in the hierarchy is on top).
	/// </summary>
	public static class UiRaycast
	{
		/// <summary>
		/// Only components with a public OnPointerDown count. When two hits are equal under Above,
		/// the one found first stays.
		/// </summary>
		public static GameObject Under(Vector2 pos)
		{
			GameObject best = null;
			List<int> bestPath = null;
			foreach (MonoBehaviour c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				RectTransform rt = c.GetComponent<RectTransform>();
				if (rt == null || c.GetType().GetMethod("OnPointerDown", BindingFlags.Public | BindingFlags.Instance) == null)
				{
					continue;
				}
				Rect r = rt.rect;
				Vector3 p = rt.position;
				// The edges count as inside. With the default centre pivot, the shoot button at x
				// 1220, width 100 has rect.x -50 and covers x 1170..1270.
				if (pos.x < p.x + r.x || pos.x > p.x + r.x + r.width || pos.y < p.y + r.y || pos.y > p.y + r.y + r.height)
				{
					continue;
				}
				List<int> path = Path(rt);
				if (best == null || Above(path, bestPath))
				{
					best = c.gameObject;
					bestPath = path;
				}
			}
			return best;
		}

		/// <summary>
		/// Gives the sibling indices from just below the root down to the object; for a child that
		/// is third under a root's first child, the path is [0, 2].
		/// </summary>
		static List<int> Path(Transform t)
		{
			List<int> path = new List<int>();
			for (; t.parent != null; t = t.parent)
			{
				int i = 0;
				// This loop ends because the object is always one of its parent's children.
				while (t.parent.GetChild(i) != t)
				{
					i++;
				}
				path.Insert(0, i);
			}
			return path;
		}

		/// <summary>
		/// Compares the paths in order: [0, 2, 1] is above [0, 1, 5] because at the first
		/// difference 2 &gt; 1, so the later sibling's branch is drawn on top.
		/// </summary>
		static bool Above(List<int> a, List<int> b)
		{
			for (int i = 0; i < a.Count && i < b.Count; i++)
			{
				if (a[i] != b[i])
				{
					return a[i] > b[i];
				}
			}
			// If one path starts the other, the longer one, a descendant, is on top: [0, 2, 3] is
			// above [0, 2].
			return a.Count > b.Count;
		}
	}
}
