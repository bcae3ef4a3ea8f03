/*
 * Turns four-direction button presses into two custom input axes in System_InputAction. Up and
 * Bottom drive AxisYCode with +1 and -1, while Left and Right drive AxisXCode with -1 and +1. Each
 * release handler writes 0 to its axis, so releasing either vertical button stops all vertical
 * input even if the other is still held. Enabling or disabling the component zeroes both axes, so
 * no direction stays stuck across a toggle.
 */
using QUAVABEX;
using UnityEngine;

public class ArrayController : MonoBehaviour
{
	public CustomInputCode AxisXCode;

	public CustomInputCode AxisYCode;

	public void Array_Up_Down()
	{
		System_InputAction.UpdateCustomInput(this.AxisYCode, 1f);
	}

	public void Array_Up_Up()
	{
		System_InputAction.UpdateCustomInput(this.AxisYCode, 0f);
	}

	public void Array_Bottom_Down()
	{
		System_InputAction.UpdateCustomInput(this.AxisYCode, -1f);
	}

	public void Array_Bottom_Up()
	{
		System_InputAction.UpdateCustomInput(this.AxisYCode, 0f);
	}

	private void OnDisable()
	{
		System_InputAction.UpdateCustomInput(this.AxisYCode, 0f);
		System_InputAction.UpdateCustomInput(this.AxisXCode, 0f);
	}

	private void OnEnable()
	{
		System_InputAction.UpdateCustomInput(this.AxisYCode, 0f);
		System_InputAction.UpdateCustomInput(this.AxisXCode, 0f);
	}

	public void Array_Left_Down()
	{
		System_InputAction.UpdateCustomInput(this.AxisXCode, -1f);
	}

	public void Array_Left_Up()
	{
		System_InputAction.UpdateCustomInput(this.AxisXCode, 0f);
	}

	public void Array_Right_Down()
	{
		System_InputAction.UpdateCustomInput(this.AxisXCode, 1f);
	}

	public void Array_Right_Up()
	{
		System_InputAction.UpdateCustomInput(this.AxisXCode, 0f);
	}
}
