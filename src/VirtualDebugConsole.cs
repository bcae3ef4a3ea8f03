/*
 * Shows log messages in two on-screen lists. Awake hides both windows and registers HandleLog as
 * the application log callback, and OnDestroy clears that callback. Plain logs go to the second
 * list without opening it, and warnings are dropped. Every other type opens the first window, is
 * appended to log.txt under persistentDataPath, and is listed there with its stack trace.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualDebugConsole : MonoBehaviour
{
	
	public GameObject window;
	public Transform content;

	public Object prefab_virtualDebug;



	
	public GameObject window2;
	public Transform content2;
	
	public Object prefab_virtualDebug2;

	bool showing = false;
	bool showing2 = false;

	void Start()
	{

	}

	/// <summary>
	/// Collects every reported message since this component started; each new one rewrites the
	/// whole file with this accumulated text.
	/// </summary>
	string dfileText = string.Empty;
	
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		if (type == LogType.Log) {
			// The prefab fields must hold GameObjects that carry VirtualDebugConsoleItem;
			// otherwise the as-cast or GetComponent yields null here.
			var prefab = (Instantiate(prefab_virtualDebug2) as GameObject).GetComponent<VirtualDebugConsoleItem>();
			
			prefab.gameObject.SetActive(true);
			prefab.txt.text = logString;
			prefab.gameObject.transform.SetParent(content2);
			// SetParent keeps the world transform by default, which can change the local scale
			// under a scaled canvas, so the scale is reset afterwards.
			prefab.transform.localScale = Vector3.one;
			
			return;
		}

		if (type == LogType.Warning) {
            return;
		}


		Show();
		
        {
            string newpath = string.Format("{0}/{1}", Application.persistentDataPath, "log.txt");
            dfileText += "Type:" + type+"\nStack="+stackTrace+"\nlogString="+logString+"\n\n";
            System.IO.File.WriteAllText(newpath, dfileText);
        }

        var item = (Instantiate(prefab_virtualDebug) as GameObject).GetComponent<VirtualDebugConsoleItem>();
        
        item.gameObject.SetActive(true);

		item.txt.text = type + ": " + logString + "\nStack=" + stackTrace;
		item.gameObject.transform.SetParent(content);
		item.transform.localScale = Vector3.one;
	}



	
	public void togleshow()
	{
		togle(!showing);
	}
	
	public void togleshow2()
	{
		togle2(!showing2);
	}
	
	/// <summary>
	/// Keeps showing in step with the window's active state, so the toggles flip correctly.
	/// </summary>
	void togle(bool st)
	{
		showing = st;
		
		window.gameObject.SetActive(st);
	}
	
	void togle2(bool st)
	{
		showing2 = st;
		
		window2.gameObject.SetActive(st);
	}




	void Show()
	{
		showing = true;

		window.gameObject.SetActive(true);
	}
	
	void Show2()
	{
		showing2 = true;
		
		window2.gameObject.SetActive(true);
	}

	void Hide()
	{
		window.gameObject.SetActive(false);
		showing = false;
	}
	
	void Hide2()
	{
		window2.gameObject.SetActive(false);
		showing2 = false;
	}

	void Awake()
	{
		Hide();

		Hide2();

		Application.RegisterLogCallback(HandleLog);
	}

	void OnDestroy()
	{
		Application.RegisterLogCallback(null);
	}


}
