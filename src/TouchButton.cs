/*
 * Drives one custom input code from a UI press. While the press is held it writes the touch
 * pressure each frame where pressure is read, or 1.0 otherwise; on release, disable or destroy it
 * writes 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public CustomInputCode keyInputCode;
	
	bool isDown;
	
	PointerEventData downEventData;
	
	void UpdateDown()
	{
		// Stays at full press when pressure is not read or no touch matches the pointer.
		float pressure = 1.0f;
		if (Input.touchPressureSupported && Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// The touch is the one whose finger id is the pointer id.
			foreach (Touch touch in Input.touches)
				if (touch.fingerId == downEventData.pointerId)
					pressure = touch.pressure;
		}
		System_InputAction.UpdateCustomInput(keyInputCode, pressure);
	}
	
	// Update is called once per frame
	void Update()
    {
	    // Resent every frame while held, so pressure changes reach the shared table.
	    if(isDown == true)
	    {
		    UpdateDown();
	    }
    }
	
	void OnDisable()
    {
		System_InputAction.UpdateCustomInput(keyInputCode, 0);
    }
	
	void OnDestroy()
    {
		System_InputAction.UpdateCustomInput(keyInputCode, 0);
	}

    public void OnPointerDown(PointerEventData eventData)
    {
	    isDown = true;
		
	    // Kept so that UpdateDown can match its pointer id against touch finger ids on later
	    // frames.
	    downEventData = eventData;
		
	    UpdateDown();
	    
    }

    public void OnPointerUp(PointerEventData eventData)
    {
	    isDown = false;
	    downEventData = null;
		System_InputAction.UpdateCustomInput(keyInputCode, 0);
	    
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
	}

}
