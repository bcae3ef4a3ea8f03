/*
 * Builds gameplay objects in code through Make: the item windows, the water with its day cycle,
 * and a car. Each method creates the GameObjects, adds the components and then assigns the fields
 * those components read, so the wiring between objects is set up here. Additive_UIItems builds one
 * item-box prefab first, because both the inventory and the trade window hold a reference to it.
 * AddCar is the only method that returns its root object, so the caller can keep working with the
 * car.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

namespace GameHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// The inventory (rows named "InventoryList0".., action menu "ItemMenu" with one CSItemMenu a
		/// action), crafting (recipe dropdown "CraftRecipes") and trade ("TraderList0"..,
		/// "TradeInventoryList0"..) windows.
		/// </summary>
		public static void Additive_UIItems()
		{
			// This single prefab is given to both the inventory (prefab_itemBox) and the trade
			// window, so a change to its texts shows in both.
			GameObject itemBox = Make.Prefab("ItemBox");
			UI_ItemBox box = itemBox.AddComponent<UI_ItemBox>();
			box.txt_name = Make.Text("ItemName", itemBox.transform);
			box.txt_count = Make.Text("ItemCount", itemBox.transform);
			box.txt_slotType = Make.Text("ItemSlot", itemBox.transform);

			UI_Inventory inventory = Make.Add<UI_Inventory>("Inventory");
			inventory.window = Make.Go("InventoryWindow", inventory.transform);
			Make.Text("InventoryTitle", inventory.window.transform, "INVENTORY");
			inventory.itemListContent = Make.Go("InventoryList", inventory.window.transform).transform;
			inventory.prefab_itemBox = itemBox;
			inventory.dropdownMenu = Make.Add<UI_DropdownMenu>("ItemMenu", inventory.window.transform);
			// Each string becomes a CSItemMenu's actionName and, upper-cased, its visible text;
			// for example "drop_one" shows as "DROP_ONE" and calls the action "drop_one".
			string[] actions = { "use", "equip", "unequip", "drop_one", "drop_all", "swap" };
			foreach (string action in actions)
			{
				Text title = Make.Text("ItemMenu_" + action, inventory.dropdownMenu.transform, action.ToUpper());
				CSItemMenu item = title.gameObject.AddComponent<CSItemMenu>();
				item.actionName = action;
			}

			UI_Crafting crafting = Make.Add<UI_Crafting>("Crafting");
			crafting.window = Make.Go("CraftingWindow", crafting.transform);
			Make.Text("CraftingTitle", crafting.window.transform, "CRAFTING");
			crafting.dropdown_recipes = Make.Add<Dropdown>("CraftRecipes", crafting.window.transform);

			UI_Trade trade = Make.Add<UI_Trade>("Trade");
			trade.window = Make.Go("TradeWindow", trade.transform);
			Make.Text("TradeTitle", trade.window.transform, "TRADE");
			trade.traderListContent = Make.Go("TraderList", trade.window.transform).transform;
			trade.inventoryListContent = Make.Go("TradeInventoryList", trade.window.transform).transform;
			trade.prefab_itemBox = itemBox;
		}

		/// <summary>
		/// Water_Manager with the pro water (WaterBase, GerstnerDisplace) and the simple water
		/// (WaterBasic and its material's wave values), both off until the manager picks one, and
		/// Daytime colouring the simple water's horizon.
		/// </summary>
		public static void Additive_Water()
		{
			Water_Manager manager = Make.Add<Water_Manager>("Water");

			manager.water_pro = Make.Go("WaterPro", manager.transform);
			manager.water_pro.AddComponent<WaterBase>();
			manager.water_pro.AddComponent<GerstnerDisplace>();
			// Both water objects start inactive, so nothing is drawn until Water_Manager enables
			// one of them.
			manager.water_pro.SetActive(false);

			manager.water_simply = Make.Go("WaterSimple", manager.transform);
			// The material is created here and set as the renderer's sharedMaterial, so it belongs
			// only to this water object.
			Material basic = new Material(Shader.Find("FX/Water (Basic)"));
			basic.SetVector("WaveSpeed", new Vector4(9f, 4.5f, -8f, -3.5f));
			basic.SetFloat("_WaveScale", 0.063f);
			manager.water_simply.AddComponent<MeshRenderer>().sharedMaterial = basic;
			manager.water_simply.AddComponent<WaterBasic>();
			manager.water_simply.SetActive(false);

			Daytime daytime = Make.Add<Daytime>("Daytime");
			// Daytime is given the simple water's object, not the pro one, so only the simple
			// water follows the day's colours.
			daytime.WaterMat = manager.water_simply;
			daytime.NightWaterCol = new Color(0.05f, 0.07f, 0.15f);
			daytime.MidDayWaterCol = new Color(0.4f, 0.6f, 0.8f);
			daytime.time = 12f;
		}

		/// <summary>
		/// A car facing +z at pos: body collider, Vehicle with a front seat marker, the left front
		/// door ("door_lf") and four wheels (mesh 0.7 high, WheelCollider each), Handling filled on
		/// Awake from the Admiral preset, VehiclePhysics (adds the Rigidbody on Start),
		/// PlayerVehicleController, and a 10 kg bumper on a breakable hinge joint.
		/// </summary>
		public static GameObject AddCar(Transform parent, Vector3 pos)
		{
			GameObject car = Make.Go("Car", parent);
			car.transform.position = pos;
			Box(car, new Vector3(1.8f, 1f, 4.2f), new Vector3(0f, 0.8f, 0f));

			Vehicle vehicle = car.AddComponent<Vehicle>();
			vehicle.ped_frontseat = Make.Go("ped_frontseat", car.transform).transform;
			vehicle.ped_frontseat.localPosition = new Vector3(0.4f, 0.9f, 0.1f);

			// The door is a plain object rather than a component; it is linked to the car through
			// owner and through vehicle.components.
			VehicleComponent door = new VehicleComponent();
			door.owner = vehicle;
			door.name = "door_lf";
			door.type = VehicleComponentType.Door;
			// An x of -0.9 is half of the body's 1.8 width, which puts the door marker on the
			// car's left face.
			door.ok = Make.Go("door_lf_ok", car.transform);
			door.ok.transform.localPosition = new Vector3(-0.9f, 0.8f, 0.3f);
			vehicle.components.Add(door);

			Mesh wheelMesh = new Mesh();
			// This mesh has no vertices, only bounds, and all four wheel renderers share it.
			wheelMesh.bounds = new Bounds(Vector3.zero, new Vector3(0.3f, 0.7f, 0.7f));
			WheelAlignment[] alignments = { WheelAlignment.LeftFront, WheelAlignment.RightFront, WheelAlignment.Left | WheelAlignment.Rear, WheelAlignment.Right | WheelAlignment.Rear };
			// Positions pair by index with the alignments above; for example, i = 2 is Left|Rear
			// at x -0.8 (left) and z -1.3 (rear, since the car faces +z). A y of 0.35 is half the
			// 0.7 mesh height, so the wheel bottoms sit level with the car's origin.
			Vector3[] wheelPositions = { new Vector3(-0.8f, 0.35f, 1.3f), new Vector3(0.8f, 0.35f, 1.3f), new Vector3(-0.8f, 0.35f, -1.3f), new Vector3(0.8f, 0.35f, -1.3f) };
			for (int i = 0; i < 4; i++)
			{
				VehicleWheel wheel = new VehicleWheel();
				wheel.alignment = alignments[i];
				// The physics collider and the visible wheel are separate objects placed at the
				// same local position.
				wheel.collider = Make.Add<WheelCollider>("wheel_collider" + i, car.transform);
				wheel.collider.transform.localPosition = wheelPositions[i];
				wheel.renderWheel = Make.Go("wheel" + i, car.transform);
				wheel.renderWheel.transform.localPosition = wheelPositions[i];
				wheel.renderWheel.AddComponent<MeshFilter>().sharedMesh = wheelMesh;
				vehicle.wheels.Add(wheel);
			}

			Handling handling = car.AddComponent<Handling>();
			GTASAHandling preset = car.AddComponent<GTASAHandling>();
			preset.GTASaHandler = GTASAHandler.Admiral;
			handling.ExternalHandling = preset;
			car.AddComponent<VehiclePhysics>();
			car.AddComponent<PlayerVehicleController>();

			GameObject bumper = Make.Go("bumper", car.transform);
			// The body is 4.2 long and centred on z 0, so its front face is at 2.1; a 0.2-deep
			// bumper centred at 2.2 spans 2.1 to 2.3, just ahead of the body.
			bumper.transform.localPosition = new Vector3(0f, 0.5f, 2.2f);
			bumper.AddComponent<BoxCollider>().size = new Vector3(1.8f, 0.3f, 0.2f);
			bumper.AddComponent<HingeJoint>();
			// Adding the HingeJoint also adds the Rigidbody that joints require, which is why
			// GetComponent finds one here.
			bumper.GetComponent<Rigidbody>().mass = 10f;
			bumper.AddComponent<VehicleBreakableJoint>();
			return car;
		}
	}
}
