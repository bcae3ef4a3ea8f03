using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The notification text; HideAfterTime on the same object hides it showSecs after each message.
/// </summary>
public class UI_Notification : MonoBehaviour
{
	public Text txt;
	public HideAfterTime hideAfterTime;
	public float showSecs = 3f;

	private void Awake()
	{
		System_UINotification.singleton.ui_notification = this;
		gameObject.SetActive(false);
	}

	public void Show(string text)
	{
		this.txt.text = text;
		this.hideAfterTime.timeToHide = this.showSecs;
		gameObject.SetActive(true);
	}
}
