/*
 * Sends match events to the game server as space-separated text commands and drains incoming
 * packets every frame. Connect creates a NetGame object that persists across scene loads, makes it
 * Singleton and sets the state to Playing. Disconnect closes the connection and resets both; it
 * runs through onGoToMenu or when the object is destroyed.
 */
using UnityEngine;

public struct ItemOnList
{
	public int count;
	public ItemType type;
}

/// <summary>
/// The connection to the game server, alive only while connected: the match's events are sent to
/// the server, and every packet from it resets timeSinceLastServerPacket.
/// </summary>
public class NetGame : MonoBehaviour
{
	public static NetGameState state = NetGameState.Disconnected;

	public static NetGame Singleton;

	public float timeSinceLastServerPacket;

	private GameServer.Connection connection;

	public static void Connect(GameServer.Connection connection)
	{
		GameObject go = new GameObject("NetGame");
		DontDestroyOnLoad(go);

		Singleton = go.AddComponent<NetGame>();
		Singleton.connection = connection;

		state = NetGameState.Playing;
	}

	public static void onGoToMenu()
	{
		if(Singleton == null)
		{
			return;
		}

		NetGame ng = Singleton;
		ng.Disconnect();
		Destroy(ng.gameObject);
	}

	void Disconnect()
	{
		connection.Close();

		Singleton = null;
		state = NetGameState.Disconnected;
	}

	void OnDestroy()
	{
		// onGoToMenu has already cleared Singleton before calling Destroy, so this check keeps
		// Disconnect from running twice.
		if(Singleton == this)
		{
			Disconnect();
		}
	}

	void Update()
	{
		timeSinceLastServerPacket += Time.deltaTime;

		// Every packet waiting this frame is drained; only the fact of arrival is used, to reset
		// the timer.
		while(connection.Receive() != null)
		{
			timeSinceLastServerPacket = 0f;
		}
	}

	public void onCharacterHitCharacter(Character attacker, Character target, int dmg)
	{
		connection.Send("hit " + attacker.getNetClientId() + " " + target.getNetClientId() + " " + dmg);
	}

	public void OnDoorStartedOpening(int netDoorID)
	{
		connection.Send("door_open " + netDoorID);
	}

	public void OnDoorStartedClosing(int netDoorID)
	{
		connection.Send("door_close " + netDoorID);
	}

	public void OnItemPickedUp(ItemPickup pickup)
	{
		connection.Send("pickup " + pickup.netPickupID);
	}

	public void onLocalPlayerDeathDropItems(ItemOnList[] items)
	{
		string msg = "drop";
		for(int i=0; i<items.Length; i++)
		{
			// Enum values print as their names, so two entries give, for example, "drop
			// Ammo_9mm:30 Bandage:2".
			msg += " " + items[i].type + ":" + items[i].count;
		}
		connection.Send(msg);
	}
}
