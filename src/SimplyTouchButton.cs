/*
 * Maps a UI element's press state to one custom input code: 1 on pointer down, and 0 on release,
 * disable or destroy. It can also raise Input_Screen's screen-input flag while the element is
 * held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SimplyTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public CustomInputCode keyInputCode;
	public bool supportMouseLook;
	

	void OnDisable()
    {
		// Clears the input when the element is switched off, so a press held at that moment does
		// not stay at 1 in the shared table.
		System_InputAction.UpdateCustomInput(keyInputCode, 0f);
		if(supportMouseLook)
			Input_Screen.bAllowHackedScreenInput = false;
    }
	
	void OnDestroy()
    {
		System_InputAction.UpdateCustomInput(keyInputCode, 0f);
		if(supportMouseLook)
			Input_Screen.bAllowHackedScreenInput = false;
	}

    public void OnPointerDown(PointerEventData eventData)
    {
		System_InputAction.UpdateCustomInput(keyInputCode, 1.0f);
		
		if(supportMouseLook)
			Input_Screen.bAllowHackedScreenInput = true;
	}

    public void OnPointerUp(PointerEventData eventData)
    {
		System_InputAction.UpdateCustomInput(keyInputCode, 0.0f);
		
		if(supportMouseLook)
			Input_Screen.bAllowHackedScreenInput = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
	}

}
