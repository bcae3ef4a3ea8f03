/*
 * Shows the multiplayer server list as a menu page. Opening the page sends a server-list request.
 * Whenever System_Multiplayer calls back with OnMultiplayerServerListFetched, the list is rebuilt
 * from scratch, one UI_ServerItem per server. The page receives those callbacks only while
 * enabled, registering in OnEnable and leaving in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Content_JoinGame : IContent, IListener_Multiplayer {

	public GameObject prefab_ServerListItem;
	public GameObject serverListContent;

	private List<UI_ServerItem> serverListItems = new List<UI_ServerItem>();

	void Awake()
	{
	}

	/// <summary>
	/// Registration is skipped if System_Multiplayer has no handler list yet, and it is not retried
	/// until the page is enabled again.
	/// </summary>
	void OnEnable()
	{
		if(System_Multiplayer.eventHandlers != null)
		{
			System_Multiplayer.eventHandlers.AddHandler(this);
		}
	}
	
	void OnDisable()
	{
		if(System_Multiplayer.eventHandlers != null)
		{
			System_Multiplayer.eventHandlers.RemoveHandler(this);
		}
	}

	public override void OnShow()
	{
		DoAction("refresh");
	}

	#region IListener_Multiplayer implementation

	public void OnMultiplayerServerListFetched (ServerInfo[] servers)
	{
		//cleanup list
		for(int i=serverListItems.Count-1; i>=0; i--)
		{
			// Old rows are removed back to front so indices stay valid, and are destroyed before
			// the new list is built.
			UI_ServerItem item = serverListItems[i];
			serverListItems.Remove(item);
			GameObject.Destroy(item.gameObject);	
			item = null;
		}

	
		for(int i=0; i<servers.Length; i++)
		{

			GameObject go = (GameObject)Object.Instantiate(prefab_ServerListItem);
			// Parenting keeps world scale, so local scale is reset to fit the list layout.
			go.transform.parent = serverListContent.transform;
			go.transform.localScale = Vector3.one;
			go.active = true;
			UI_ServerItem item = go.GetComponent<UI_ServerItem>();
			item.UpdateInfo( servers[i] );

			serverListItems.Add(item);

		}
	}

	public void OnMultiplayerServerConnectionRequestResult (MultiplayerConnectionRequestResult result, ServerInfo server)
	{

	}

	#endregion

	public void DoAction(string name)
	{

		if(name == "refresh")
		{
			System_Multiplayer.RequestServerList();

			return;
		}

		if(name == "set_playername")
		{
			System_MainMenu.singleton.ui_mainMenu.ShowDialog("set_playername");
			return;
		}




	}


	public override void OnHide()
	{
	}


}
