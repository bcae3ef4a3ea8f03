/*
 * Keeps a pool of five reusable rows for kill messages. Awake instantiates each row from the
 * prefab, unparented and inactive, and registers with System_HUD.singleton, which must already
 * exist. TriggerFastNotification uppercases the text and fills the first inactive slot; when all
 * five are active it reuses the oldest row shown. A row returns to the pool when UI_FastNotif
 * unparents and deactivates it at the end of its time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_FastKillNotifications : MonoBehaviour
{
	public UnityEngine.Object Prefab_NewItem;

	private UI_FastNotif[] Slots = new UI_FastNotif[5];

	private void Awake()
	{
		for (int i = 0; i < this.Slots.Length; i++)
		{
			UI_FastNotif component = (UnityEngine.Object.Instantiate(this.Prefab_NewItem) as GameObject).GetComponent<UI_FastNotif>();
			component.transform.SetParent(null);
			component.transform.localScale = Vector3.one;
			component.leftDuration = 0f;
			component.secsDuration = 0f;
			component.gameObject.SetActive(false);
			this.Slots[i] = component;
		}
		System_HUD.singleton.ui_fastKillNotifications = this;
	}

	private void RespawnItem(UI_FastNotif slot, string leftText, string rightText, float duration)
	{
		slot.gameObject.SetActive(true);
		slot.gameObject.transform.SetParent(base.transform);
		slot.gameObject.transform.localScale = Vector3.one;
		slot.leftDuration = duration;
		slot.secsDuration = duration;
		slot.leftText.text = leftText;
		slot.rightText.text = rightText;
		// An index at or past the child count places the row last, so the newest message sits at
		// the end and the oldest at child 0.
		slot.gameObject.transform.SetSiblingIndex(this.Slots.Length);
	}

	public void TriggerFastNotification(string leftText, string rightText, float duration)
	{
		bool flag = false;
		leftText = leftText.ToUpper();
		rightText = rightText.ToUpper();
		UI_FastNotif[] slots = this.Slots;
		for (int i = 0; i < slots.Length; i++)
		{
			UI_FastNotif uI_FastNotif = slots[i];
			if (!uI_FastNotif.gameObject.active)
			{
				this.RespawnItem(uI_FastNotif, leftText, rightText, duration);
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			// All slots are busy here, so child 0, the row placed longest ago, is overwritten with
			// the new message and moved to the end.
			Transform child = base.transform.GetChild(0);
			if (child != null)
			{
				this.RespawnItem(child.gameObject.GetComponent<UI_FastNotif>(), leftText, rightText, duration);
			}
			else
			{
				this.RespawnItem(this.Slots[this.Slots.Length - 1], leftText, rightText, duration);
			}
		}
	}
}
