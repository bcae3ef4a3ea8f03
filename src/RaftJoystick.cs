/*
 * An on-screen joystick. Pointer down and drag map the pointer into the local space of imgBg,
 * clamp the result to length 1, write X and Z to the two custom axes and move the knob image to
 * match. Pointer up, disable and destroy all call ResetJoystick, which zeroes both axes and
 * recenters the knob.
 */
using QUAVABEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RaftJoystick : MonoBehaviour
{
	public Image imgBg;

	public RawImage joystickImg;

	public CustomInputCode AxisXCode;

	public CustomInputCode AxisYCode;

	private Vector3 joystickVec = new Vector3(0f, 0f, 0f);

	public virtual void OnBeginDrag(PointerEventData ped)
	{
	}

	public void OnDrag(BaseEventData basePed)
	{
		PointerEventData pointerEventData = basePed as PointerEventData;
		Vector2 vector = Vector2.zero;
		// If the point can't be mapped into the rectangle's plane, the axes keep their previous
		// values.
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(this.imgBg.rectTransform, pointerEventData.position, pointerEventData.pressEventCamera, out vector))
		{
			return;
		}
		// The usable radius is 90% of half the background width. A width of 200 gives 90, so a
		// local point (45, 90) becomes (0.5, 1.0); its length of about 1.118 is normalized to
		// about (0.447, 0.894).
		float num = this.imgBg.rectTransform.sizeDelta.x / 2f * 0.9f;
		float x = vector.x / num;
		float x2 = vector.y / num;
		this.joystickVec.x = x;
		this.joystickVec.y = 0f;
		this.joystickVec.z = x2;
		this.joystickVec = ((this.joystickVec.magnitude <= 1f) ? this.joystickVec : this.joystickVec.normalized);
		System_InputAction.UpdateCustomInput(this.AxisXCode, this.joystickVec.x);
		System_InputAction.UpdateCustomInput(this.AxisYCode, this.joystickVec.z);
		// The knob sits at the clamped vector times the radius, so it never leaves the usable
		// circle.
		this.joystickImg.rectTransform.anchoredPosition = new Vector3(this.joystickVec.x * num, this.joystickVec.z * num);
	}

	private void OnDisable()
	{
		this.ResetJoystick();
	}

	private void OnDestroy()
	{
		this.ResetJoystick();
	}

	public void ResetJoystick()
	{
		System_InputAction.UpdateCustomInput(this.AxisXCode, 0f);
		System_InputAction.UpdateCustomInput(this.AxisYCode, 0f);
		this.joystickImg.rectTransform.anchoredPosition = Vector3.zero;
	}

	public virtual void OnPointerDown(BaseEventData ped)
	{
		this.OnDrag(ped);
	}

	public virtual void OnPointerUp(BaseEventData ped)
	{
		this.ResetJoystick();
	}

	public virtual void OnEndDrag(PointerEventData ped)
	{
	}
}
