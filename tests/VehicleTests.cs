/*
 * Drives a car with the player's keys and checks the vehicle physics: getting in and out, torque
 * per gear, braking, steering and a crash that breaks off the bumper. It also imports GTA SA
 * handling presets into Handling components. WindowsTests.StartMatch supplies the match, and
 * EngineLoop.Run advances frames between key changes.
 */
using UnityEngine;
using Xunit;
using static GameFixture;

[Collection("Game")]
public class VehicleTests
{
	[Fact]
	public void PlayerWalksToTheCarGetsInDrivesBrakesSteersCrashesAndGetsOut()
	{
		Character me = WindowsTests.StartMatch();
		foreach (ItemPickup pickup in Object.FindObjectsOfType<ItemPickup>())
		{
			// The map's pickups are removed so the car is the only nearby interaction target.
			Object.Destroy(pickup.gameObject);
		}
		Vehicle car = Object.FindObjectOfType<Vehicle>();
		VehiclePhysics physics = car.GetComponent<VehiclePhysics>();
		Assert.Equal(1600f, physics.rb.mass);

		Vector3 door = car.GetInteractionablePosition();
		// The player stands 6 units behind the door in z and walks forward with W.
		me.transform.position = new Vector3(door.x, 0f, door.z - 6f);
		Exec("key W down");
		// Walks at most 60 frames, stopping as soon as the car becomes the active interactable.
		for (int i = 0; i < 60 && System_Interaction.singleton.activeInteractable != (Interactionable)car; i++)
		{
			EngineLoop.Run(1);
		}
		Exec("key W up");
		Assert.Contains("TO GET IN", Exec("show"));
		Press("Tab");
		Assert.True(me.isInVehicle());
		Assert.Equal(car.transform, me.transform.parent);

		WheelCollider front = car.wheels[0].collider;
		WheelCollider rear = car.wheels[2].collider;
		Exec("key W down");
		EngineLoop.Run(2);
		Assert.Equal(2200f, rear.motorTorque);
		// Drive torque goes to the rear wheels only: 2200 at the rear, 0 at the front.
		Assert.Equal(0f, front.motorTorque);
		for (int i = 0; i < 150 && physics.GetSpeedKmh() < 45f; i++)
		{
			EngineLoop.Run(1);
		}
		// By 45 km/h the car has shifted up and the rear torque has halved to 1100, as the gear
		// test below also checks.
		Assert.Equal(1100f, rear.motorTorque);
		float z = car.transform.position.z;
		EngineLoop.Run(3);
		Exec("key W up");
		Assert.True(car.transform.position.z > z);

		Assert.True(Vector3.Distance(Camera.main.transform.position, car.transform.position) < 6f);

		Exec("key S down");
		EngineLoop.Run(3);
		// S brakes the front wheels.
		Assert.True(front.brakeTorque > 1600f);
		Exec("key S up");
		Exec("key Space down");
		EngineLoop.Run(3);
		Assert.True(rear.brakeTorque > 1600f);
		// Space brakes only the rear wheels.
		Assert.Equal(0f, front.brakeTorque);
		Exec("key Space up");

		Exec("key W down");
		Exec("key D down");
		EngineLoop.Run(10);
		Assert.True(front.steerAngle > 0f);
		Exec("key D up");
		// Steering right turns the car's heading between 1 and 90 degrees.
		Assert.InRange(car.transform.eulerAngles.y, 1f, 90f);

		Transform bumper = car.transform.Find("bumper");
		GameObject wall = new GameObject("Wall");
		// A wall 100 units wide is placed 6 units ahead, so the 60 frames below drive the car into
		// it.
		wall.transform.position = car.transform.position + new Vector3(0f, 1f, 6f);
		wall.AddComponent<BoxCollider>().size = new Vector3(100f, 2f, 1f);
		EngineLoop.Run(60);
		Exec("key W up");
		Assert.Null(bumper.parent);
		// The broken-off bumper collides again since the car settled.
		Assert.True(bumper.GetComponent<Collider>().enabled);

		Press("Alpha8");
		Assert.False(me.isInVehicle());
		Assert.Null(me.transform.parent);
		Vector3 exit = car.GetNearVehiclePositionForSeat(0);
		// The player is left within 0.3 units, across the ground, of the exit point for seat 0.
		Assert.True(new Vector2(me.transform.position.x - exit.x, me.transform.position.z - exit.z).magnitude < 0.3f);
	}

	static Handling Import(GTASAHandler preset)
	{
		// The object stays inactive until the preset is attached, because Unity runs Awake and
		// OnEnable of components added to an inactive object only when it is activated.
		GameObject go = new GameObject("Handling");
		go.SetActive(false);
		Handling handling = go.AddComponent<Handling>();
		GTASAHandling gta = go.AddComponent<GTASAHandling>();
		gta.GTASaHandler = preset;
		handling.ExternalHandling = gta;
		go.SetActive(true);
		return handling;
	}

	[Fact]
	public void HandlingImportMapsTheDriveTypeAndSwapsTheCentreOfMassAxes()
	{
		GameFixture.Boot();
		Handling rwd = Import(GTASAHandler.Admiral);
		Assert.Equal(0f, rwd.driveBias);
		// Drive bias 0 is rear-wheel drive; the preset's centre of mass arrives with its axes
		// swapped into Unity's.
		Assert.Equal(new Vector3(0f, 0f, -0.8f), rwd.centreOfMass);
		Assert.Equal(1600f, rwd.mass);

		Handling awd = Import(GTASAHandler.Infernus);
		Assert.Equal(0.5f, awd.driveBias);
		Assert.Equal(new Vector3(0f, -0.75f, 0f), awd.centreOfMass);
		// Wheel mass is the total mass split over four wheels.
		Assert.Equal(2725.3f / 4f, awd.wheelMass);
	}

	[Fact]
	public void GearFollowsSpeedInBandsOfMaxVelocityOverGearsAndSpeedIsCapped()
	{
		GameFixture.Boot();
		GameObject ground = new GameObject("Ground");
		ground.transform.position = new Vector3(200f, -0.5f, 200f);
		// A 1 unit thick box centred at y -0.5 puts the ground's top at y 0, below the car placed
		// at 0.5.
		ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);
		GameObject parent = new GameObject("Parked");
		// The car is added under an inactive parent and starts only when the parent is activated.
		parent.SetActive(false);
		GameObject car = GameHost.Scenes.AddCar(parent.transform, new Vector3(200f, 0.5f, 200f));
		parent.SetActive(true);
		EngineLoop.Run(1);
		VehiclePhysics physics = car.GetComponent<VehiclePhysics>();
		WheelCollider rear = car.GetComponent<Vehicle>().wheels[3].collider;
		Exec("key W down");

		float[] kmh = { 10f, 35f, 45f, 90f, 170f };
		// The torques fit 2200 divided by the gear number in bands 40 km/h wide: 10 and 35 km/h
		// give gear 1, 45 gives gear 2 (1100), 90 gives gear 3 (733.3) and 170 gives gear 5 (440).
		float[] torque = { 2200f, 2200f, 1100f, 2200f / 3f, 2200f / 5f };
		for (int i = 0; i < kmh.Length; i++)
		{
			physics.rb.velocity = car.transform.forward * (kmh[i] / 3.6f);
			EngineLoop.Run(1);
			Assert.Equal(torque[i], rear.motorTorque, 1);
		}

		physics.rb.velocity = car.transform.forward * (300f / 3.6f);
		EngineLoop.Run(1);
		// A velocity of 300 km/h is cut back to about 200 within one frame.
		Assert.True(physics.GetSpeedKmh() <= 200.5f);
	}
}
