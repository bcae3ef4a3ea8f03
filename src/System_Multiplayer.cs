/*
 * Queues server-list, connect and quick-play requests in fields of the one loaded instance and
 * serves them in OnUpdate, in a fixed order: the quick-play search, then the list fetch, then the
 * connect attempt. A game found by the search stops it and becomes the connect request, so it is
 * connected in that same update. Results go to the IListener_Multiplayer handlers, whose list is
 * created on Load and dropped on Unload.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A copy of one GameServer.Server entry made by ToServerInfo, given to listeners and passed back
/// to RequestConnectToServer.
/// </summary>
public class ServerInfo
{
	public int id;
	public string name;
	public int players;
	public int maxPlayers;
	public string map;
}

public enum MultiplayerConnectionRequestResult
{
	Success,
	ServerFull,
	ServerNotFound
}

/// <summary>
/// Talks to the game server. Requests are answered on the next update, as from the network, and
/// the answers go to the listeners.
/// </summary>
public class System_Multiplayer : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static System_Multiplayer singleton;

	public static EventHandlers<IListener_Multiplayer> eventHandlers;

	/// <summary>
	/// Requests made before one update share a flag or field, so several list requests give one
	/// fetch and a later connect request replaces an earlier one.
	/// </summary>
	private bool bServerListRequested;
	private ServerInfo connectRequest;
	private bool bLookingForGame;

	public override void Load()
	{
		base.Load();

		eventHandlers = new EventHandlers<IListener_Multiplayer>();

		singleton = this;
	}

	public override void Unload()
	{
		base.Unload();

		singleton = null;

		eventHandlers = null;
	}

	public static void RequestServerList()
	{
		singleton.bServerListRequested = true;
	}

	public static void RequestConnectToServer(ServerInfo server)
	{
		singleton.connectRequest = server;
	}

	public static void RequestQuickPlay()
	{
		singleton.bLookingForGame = true;

		System_MainMenu.singleton.ui_mainMenu.SetLookingGameText("LOOKING FOR GAME...");
		System_MainMenu.singleton.ui_mainMenu.SetLookingGameVisible(true);
	}

	public static void RequestLookingForGameStop()
	{
		singleton.bLookingForGame = false;

		System_MainMenu.singleton.ui_mainMenu.SetLookingGameVisible(false);
	}

	static ServerInfo ToServerInfo(GameServer.Server s)
	{
		ServerInfo info = new ServerInfo();
		info.id = s.id;
		info.name = s.name;
		info.players = s.players;
		info.maxPlayers = s.maxPlayers;
		info.map = s.map;
		return info;
	}

	public override void OnUpdate()
	{
		if(bLookingForGame)
		{
			// Polled on every update until a game is found or RequestLookingForGameStop clears the
			// flag.
			GameServer.Server found = GameServer.FindGame();
			if(found != null)
			{
				RequestLookingForGameStop();
				connectRequest = ToServerInfo(found);
			}
		}

		if(bServerListRequested)
		{
			bServerListRequested = false;

			List<GameServer.Server> list = GameServer.ListServers();
			ServerInfo[] servers = new ServerInfo[list.Count];
			for(int i=0; i<servers.Length; i++)
			{
				servers[i] = ToServerInfo(list[i]);
			}

			for(int i=0; i<eventHandlers.Count; i++)
			{
				eventHandlers[i].OnMultiplayerServerListFetched(servers);
			}
		}

		if(connectRequest != null)
		{
			ServerInfo server = connectRequest;
			// Cleared before connecting, so a request a listener makes during this update waits
			// for the next one.
			connectRequest = null;

			GameServer.ConnectAnswer answer;
			GameServer.Connection connection = GameServer.Connect(server.id, out answer);

			MultiplayerConnectionRequestResult result = MultiplayerConnectionRequestResult.Success;
			// Only Full and NotListed change the result; every other answer keeps Success and
			// hands the connection to NetGame.
			if(answer == GameServer.ConnectAnswer.Full)
			{
				result = MultiplayerConnectionRequestResult.ServerFull;
			}
			if(answer == GameServer.ConnectAnswer.NotListed)
			{
				result = MultiplayerConnectionRequestResult.ServerNotFound;
			}

			if(result == MultiplayerConnectionRequestResult.Success)
			{
				NetGame.Connect(connection);
			}
			else
			{
				System_UINotification.singleton.Show("Connection to " + server.name + " refused: " + result);
			}

			for(int i=0; i<eventHandlers.Count; i++)
			{
				eventHandlers[i].OnMultiplayerServerConnectionRequestResult(result, server);
			}
		}
	}
}
