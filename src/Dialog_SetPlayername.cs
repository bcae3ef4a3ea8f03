/*
 * Dialog that edits the stored player name, loading it each time it is shown and saving it only if
 * it passes the length checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_SetPlayername : MonoBehaviour {

	public InputField playername;

	void OnEnable()
	{
		playername.text = System_SimplyData.GetString("playername");
	}

	void OnDisable()
	{

	}

	/// <summary>
	/// Accepted names are 2 to 15 characters. The empty case is checked first so it gets its own
	/// message; one character fails as too short and sixteen as too long.
	/// </summary>
	public void Save()
	{

		if(playername.text == string.Empty)
		{
			System_UINotification.singleton.Show("Incorrect nickname");

			return;
		}

		if(playername.text.Length > 15)
		{
			System_UINotification.singleton.Show("Too long nickname");

			return;
		}

		if(playername.text.Length < 2)
		{
			System_UINotification.singleton.Show("Too short nickname");

			return;
		}

		System_SimplyData.SetString("playername", playername.text);
		System_UINotification.singleton.Show("Nickname was changed!");
		gameObject.SetActive(false);
	}

	public void Cancel()
	{
		gameObject.SetActive(false);
	}




}
