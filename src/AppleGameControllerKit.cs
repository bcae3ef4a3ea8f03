/*
 * Polls a native game-controller layer on iOS and tvOS and copies its fourteen controller values
 * into the shared custom-input table that System_InputAction reads when it evaluates bindings.
 * Each OnUpdate fills a static float buffer through one native call, then forwards each slot to
 * the matching MFi input code. The static helpers report how many controllers are connected and
 * set a player LED. On any other platform the update does nothing, the count is 0, and no native
 * entry point is reached.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class AppleGameControllerKit : ISystem
{
	/// <summary>
	/// Native fill buffer, sized to the number of CustomInputCode values. Only the slots at the
	/// GameControllerInput positions are read back.
	/// </summary>
	private static float[] inputValues = new float[System.Enum.GetValues(typeof(CustomInputCode)).Length];
	
	/// <summary>
	/// Buffer slot layout. Each member's integer value is the index OnUpdate reads for that
	/// control, running from 0 for leftTrigger to 13 for rightThumbstickAxisY.
	/// </summary>
	public enum GameControllerInput : int
	{
	    leftTrigger,
	    rightTrigger,
	    leftShoulder,
	    rightShoulder,
	    buttonA,
	    buttonB,
	    buttonX,
	    buttonY,
	    dpadAxisX,
	    dpadAxisY,
	    leftThumbstickAxisX,
	    leftThumbstickAxisY,
	    rightThumbstickAxisX,
	    rightThumbstickAxisY
	}
	[DllImport ("__Internal")]
	private static extern int _GetNumberConnectedGameControllers();
	
	[DllImport ("__Internal")]
	private static extern float _UpdateInputValues(float[] inputs);
	
	[DllImport ("__Internal")]
	private static extern void _SetPlayerIndexLED( int index );
	
	[DllImport ("__Internal")]
	private static extern float _GetInputValue(int code);
	
	public override void OnUpdate()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
		{
			// The buffer must be filled before the forwarding calls below run. Otherwise they
			// would publish whatever the buffer held from the previous update.
			_UpdateInputValues(inputValues);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_leftTrigger,inputValues[(int)GameControllerInput.leftTrigger]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_rightTrigger,inputValues[(int)GameControllerInput.rightTrigger]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_leftShoulder,inputValues[(int)GameControllerInput.leftShoulder]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_rightShoulder,inputValues[(int)GameControllerInput.rightShoulder]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_buttonA,inputValues[(int)GameControllerInput.buttonA]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_buttonB,inputValues[(int)GameControllerInput.buttonB]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_buttonX,inputValues[(int)GameControllerInput.buttonX]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_buttonY,inputValues[(int)GameControllerInput.buttonY]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_dpadAxisX,inputValues[(int)GameControllerInput.dpadAxisX]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_dpadAxisY,inputValues[(int)GameControllerInput.dpadAxisY]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_leftThumbstickAxisX,inputValues[(int)GameControllerInput.leftThumbstickAxisX]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_leftThumbstickAxisY,inputValues[(int)GameControllerInput.leftThumbstickAxisY]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_rightThumbstickAxisX,inputValues[(int)GameControllerInput.rightThumbstickAxisX]);
			System_InputAction.UpdateCustomInput(CustomInputCode.MFi_rightThumbstickAxisY,inputValues[(int)GameControllerInput.rightThumbstickAxisY]);
		}
	}
	
	public static int GetConnectedGameControllerCount()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
		{
			return _GetNumberConnectedGameControllers();
		}
		return 0;
	}
	
	public static void SetPlayerIndexLED(int index)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS)
		{
			// Shifts the index down by one before passing it on, so a caller's index 1 reaches the
			// native side as 0.
			_SetPlayerIndexLED(index-1);
		}
	}
}
