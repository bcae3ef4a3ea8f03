/*
 * Shows the floating interaction hint that System_Interaction drives. ShowInteractionHint sets the
 * text and icon for a newly chosen target, UpdateInteraction places and scales the box, and
 * HideInteractionHint clears it; each show or hide also updates the HUD's Use button. Awake
 * registers this component on System_Interaction.singleton, so that system must be loaded first.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_Interaction : MonoBehaviour, IListener_Settings
{
	public GameObject hintBox;
	public Text txt_hint;
	public Text txt_hintLft;
	public Image img_ico;
	public Sprite img_ico_pickup;
	public Sprite img_ico_door;
	public Sprite img_ico_airDrop;
	public Sprite img_ico_chest;

	private float fadeStartDist = 6.0f;
	private float fadeEndDist = 7.5f;
	private bool isBoxSizeChanged;
	private float minScale = 0.25f;
	private float guiScale = 1.0f;

	private void Awake()
	{
		System_Interaction.singleton.ui_interaction = this;
		HideInteractionHint();
		UpdateGUIScale();
	}

	private void OnEnable()
	{
		System_Settings.eventHandlers.AddHandler(this);
	}

	private void OnDisable()
	{
		System_Settings.eventHandlers.RemoveHandler(this);
	}


	public void OnSettingsChanged(string name)
	{
		if (name == "gui_scale")
			UpdateGUIScale();
	}

	private void UpdateGUIScale()
	{
		guiScale = System_Settings.singleton.GetCanvasScalerScreenScale();
	}

	public void ShowInteractionHint(Interactionable interactionable)
	{
		hintBox.SetActive(true);
		txt_hint.text = "TO " + interactionable.GetHint().ToUpper();
		// An icon type outside these four leaves the previous sprite in place, which is null after
		// a hide.
		InteractionIconType t = interactionable.GetInteractionIcoType();
		if (t == InteractionIconType.Pickup)
		{
			img_ico.sprite = img_ico_pickup;
		}
		else if (t == InteractionIconType.Door)
		{
			img_ico.sprite = img_ico_door;
		}
		else if (t == InteractionIconType.Airdrop)
		{
			img_ico.sprite = img_ico_airDrop;
		}
		else if (t == InteractionIconType.Chest)
		{
			img_ico.sprite = img_ico_chest;
		}

		// Clearing the flag makes OnGUI resize the box once for the new text.
		isBoxSizeChanged = false;

		if (System_HUD.singleton != null)
		{
			System_HUD.singleton.SetUse(true, img_ico.sprite);
		}
	}

	public void UpdateInteraction(Interactionable interactionable)
	{
		Vector3 pw = Camera.main.transform.position;
		Vector3 pwb = Camera.main.WorldToScreenPoint(interactionable.GetInteractionablePosition());
		float pDistance = Vector3.Distance(pw, interactionable.GetInteractionablePosition());
		// Maps camera distance to a closeness factor that goes negative, hiding the box, past 7.5
		// m. At 3 m it is 1 − 3/7.5 = 0.6, giving a scale of 0.25 + 0.6 × 0.64 = 0.634 at GUI
		// scale 1.
		pDistance = 1.0f - pDistance / fadeEndDist;
		if (pDistance < 0)
		{
			hintBox.SetActive(false);
		}
		else if (hintBox.active == false)
		{
			hintBox.SetActive(true);
		}
		hintBox.transform.localScale = Vector3.one * (minScale + pDistance * 0.64f * guiScale);
		hintBox.transform.position = pwb;
	}

	void OnGUI()
	{

		if (hintBox.active == true && isBoxSizeChanged == false)
		{
			// Width is the two text widths plus 32, and height is the hint text's height plus 32.
			hintBox.GetComponent<RectTransform>().sizeDelta = new Vector2(txt_hintLft.GetComponent<RectTransform>().sizeDelta.x + txt_hint.GetComponent<RectTransform>().sizeDelta.x + 32, txt_hint.GetComponent<RectTransform>().sizeDelta.y + 32);
			isBoxSizeChanged = true;
		}
	}

	public void HideInteractionHint()
	{
		hintBox.SetActive(false);
		img_ico.sprite = null;

		if (System_HUD.singleton != null)
		{
			System_HUD.singleton.SetUse(false, null);
		}
	}
}
