using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Debug lines added during a frame, shown together on the debug text of its additive scene.
/// </summary>
public class System_DbgTxt : ISystem
{
	public static SystemGroup __group = SystemGroup.Engine;

	public static System_DbgTxt singleton;

	public UI_DbgTxt ui_dbgTxt;

	public static void AddDbgTxt(string txt)
	{
		if (singleton != null && singleton.ui_dbgTxt != null)
			singleton.ui_dbgTxt.lines.Add(txt);
	}

	public override void Load()
	{
		base.Load();
		singleton = this;
		SceneManager.LoadScene("Additive_DbgTxt", LoadSceneMode.Additive);
	}

	public override void Unload()
	{
		base.Unload();
		SceneManager.UnloadScene("Additive_DbgTxt");
		singleton = null;
	}
}

/// <summary>
/// Shows the lines added this frame, after every Update has added its own.
/// </summary>
public class UI_DbgTxt : MonoBehaviour
{
	public Text txt;

	public List<string> lines = new List<string>();

	private void Awake()
	{
		System_DbgTxt.singleton.ui_dbgTxt = this;
	}

	private void LateUpdate()
	{
		this.txt.text = string.Join(Environment.NewLine, this.lines.ToArray());
		this.lines.Clear();
	}
}
