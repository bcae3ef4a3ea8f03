/// <summary>
/// Callbacks for a fetched server list and for the result of a request to connect to a server.
/// </summary>
public interface IListener_Multiplayer
{
	void OnMultiplayerServerListFetched(ServerInfo[] servers);

	void OnMultiplayerServerConnectionRequestResult(MultiplayerConnectionRequestResult result, ServerInfo server);
}
