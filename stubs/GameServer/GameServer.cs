// Stand-in for the game server: in process. It hosts the servers listed in the data folder's
// servers.txt (Application.persistentDataPath), one a line: "id players maxPlayers map name".
// It answers the list, accepts a connection to a listed server that is not full and refuses the
// rest, finds a game for quick play, and records and answers what a connected client sends.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameServer
{
	public class Server
	{
		public int id;
		public string name;
		public int players;
		public int maxPlayers;
		public string map;
	}

	public enum ConnectAnswer
	{
		Accepted,
		Full,
		NotListed
	}

	/// <summary>
	/// One connected client. The server records what it sends and answers each message by
	/// relaying it to the clients of that server's game, the sender included.
	/// </summary>
	public class Connection
	{
		public int serverId;
		public List<string> received = new List<string>();
		Queue<string> answers = new Queue<string>();

		public void Send(string message)
		{
			if (!connections.Contains(this))
			{
				return;
			}
			received.Add(message);
			foreach (Connection c in connections)
			{
				if (c.serverId == serverId)
				{
					c.answers.Enqueue(message);
				}
			}
		}

		/// <summary>
		/// The next answer, or null when none is waiting.
		/// </summary>
		public string Receive()
		{
			return answers.Count > 0 ? answers.Dequeue() : null;
		}

		public void Close()
		{
			connections.Remove(this);
		}
	}

	static List<Connection> connections = new List<Connection>();

	public static string SettingPath
	{
		get { return Path.Combine(Application.persistentDataPath, "servers.txt"); }
	}

	/// <summary>
	/// The listed servers; players counts those of the setting plus the connected clients.
	/// </summary>
	public static List<Server> ListServers()
	{
		List<Server> list = new List<Server>();
		if (!File.Exists(SettingPath))
		{
			return list;
		}
		foreach (string line in File.ReadAllLines(SettingPath))
		{
			string[] v = line.Trim().Split(new char[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
			if (v.Length < 5)
			{
				continue;
			}
			Server s = new Server();
			s.id = int.Parse(v[0]);
			s.players = int.Parse(v[1]);
			s.maxPlayers = int.Parse(v[2]);
			s.map = v[3];
			s.name = v[4];
			foreach (Connection c in connections)
			{
				if (c.serverId == s.id)
				{
					s.players++;
				}
			}
			list.Add(s);
		}
		return list;
	}

	static Server Find(int serverId)
	{
		foreach (Server s in ListServers())
		{
			if (s.id == serverId)
			{
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// A connection to a listed server that is not full; null, with the refusal, otherwise.
	/// </summary>
	public static Connection Connect(int serverId, out ConnectAnswer answer)
	{
		Server s = Find(serverId);
		if (s == null)
		{
			answer = ConnectAnswer.NotListed;
			return null;
		}
		if (s.players >= s.maxPlayers)
		{
			answer = ConnectAnswer.Full;
			return null;
		}
		answer = ConnectAnswer.Accepted;
		Connection c = new Connection();
		c.serverId = serverId;
		connections.Add(c);
		return c;
	}

	/// <summary>
	/// Quick play: the fullest server that still has room, or null when there is none.
	/// </summary>
	public static Server FindGame()
	{
		Server best = null;
		foreach (Server s in ListServers())
		{
			if (s.players < s.maxPlayers && (best == null || s.players > best.players))
			{
				best = s;
			}
		}
		return best;
	}
}
