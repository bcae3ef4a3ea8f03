/*
 * Server list row that displays a server's summary and starts a connection request when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ServerItem : MonoBehaviour {

	public Text title;

	[HideInInspector]public ServerInfo serverInfo;


	public void UpdateInfo (ServerInfo info)
	{
		serverInfo = info;
		// Fields are joined by spaces, so id 3, name Alpha and 5 players of 10 give 3 Alpha 5 10.
		title.text = info.id + " " + info.name + " " + info.players + " " + info.maxPlayers;
	}

	/// <summary>
	/// The connecting window stays up until UI_MainMenu receives the connection result.
	/// </summary>
	public void OnClick()
	{
		System_MainMenu.singleton.ui_mainMenu.ShowMultiplayerConnectingWindow();
		System_Multiplayer.RequestConnectToServer(this.serverInfo);
	}
}
