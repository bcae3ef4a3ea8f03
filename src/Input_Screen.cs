/*
 * Turns raw touches into eight custom touch axes for a left-half finger, a right-half finger and a
 * whole-screen finger. Each frame Update checks that mouse button 0 is down and that screen input
 * is allowed, either by the pointer count from OnDown/OnUp or by the static override. It then
 * walks the touches and tracks finger ids by phase and by screen half, and UpdateInputs writes the
 * axes and debug text. Otherwise ResetFingerInputs forgets every tracked finger and zeroes every
 * axis. The left finger yields both a per-frame delta and a stick-like vector measured from where
 * it first touched.
 */
using QUAVABEX;
using UnityEngine;

public class Input_Screen : MonoBehaviour
{
	private int lFingerID;

	private int rFingerID;

	/// <summary>
	/// This is the first finger that begins while no whole-screen finger is tracked; -1 means none.
	/// </summary>
	private int fullScreenFingerID;

	private int finger = -1;

	/// <summary>
	/// This is the distance in pixels from the touch-down point at which the left fixed input
	/// reaches full length.
	/// </summary>
	private float moveStickDiff = 100f;

	private Vector2 lFingerCenter;

	private Vector2 rFingerCenter;

	private Vector2 lFingerFixedInput;

	private Vector2 rFingerInput;

	private Vector2 lFingerInput;

	private Vector2 fullScreenFingerInput;

	private Vector2 mDiff;

	/// <summary>
	/// This counts presses minus releases reported through OnDown and OnUp; it is clamped at 0 and
	/// reset on enable and disable.
	/// </summary>
	private int downCount;

	public static bool bAllowHackedScreenInput;

	private Vector2 fullScreenFingerLerp;

	private Vector2 fullScreenFingerVel;

	private float fullScreenTraveled;

	private void ResetFingerInputs()
	{
		this.lFingerID = -1;
		this.lFingerInput = Vector2.zero;
		this.lFingerCenter = Vector2.zero;
		this.lFingerFixedInput = Vector2.zero;
		this.rFingerID = -1;
		this.rFingerInput = Vector2.zero;
		this.fullScreenFingerID = -1;
		this.fullScreenFingerInput = Vector2.zero;
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_X, 0f);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_Y, 0f);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_X_fixed, 0f);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_Y_fixed, 0f);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_rightScreen_X, 0f);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_rightScreen_Y, 0f);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_fullScreen_X, 0f);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_fullScreen_Y, 0f);
	}

	/// <summary>
	/// Each OnDown needs a matching OnUp; bAllowScreenInput stays true while the count is above
	/// zero.
	/// </summary>
	public void OnDown()
	{
		this.downCount++;
	}

	public void OnUp()
	{
		this.downCount--;
		if (this.downCount < 0)
		{
			this.downCount = 0;
		}
	}

	private void OnEnable()
	{
		this.downCount = 0;
	}

	private void OnDisable()
	{
		this.downCount = 0;
	}

	public bool bAllowScreenInput()
	{
		return this.downCount > 0 || Input_Screen.bAllowHackedScreenInput;
	}

	private void Update()
	{
		// By default Unity also reports touches as mouse button 0, so this branch runs while a
		// finger is down and input is allowed.
		if (!(Input.GetMouseButton(0) && this.bAllowScreenInput()))
		{
			this.ResetFingerInputs();
		}
		else
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.touches[i];
				if (touch.phase == TouchPhase.Began)
				{
					// The first of several fingers keeps the whole-screen role until it ends;
					// later fingers don't take it over.
					if (this.fullScreenFingerID == -1)
					{
						this.fullScreenFingerID = touch.fingerId;
					}
					// The halves are split by integer division, so a width of 1081 gives 540 and a
					// touch at x 540.5 counts as right.
					if (touch.position.x < (float)(Screen.width / 2))
					{
						// A new touch on a half replaces the finger tracked there, even if the
						// earlier finger is still down.
						this.lFingerID = touch.fingerId;
						this.lFingerCenter = touch.position;
					}
					else
					{
						this.rFingerID = touch.fingerId;
						this.rFingerCenter = touch.position;
					}
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					if (this.fullScreenFingerID == touch.fingerId)
					{
						// deltaPosition is movement since the last frame, so these inputs are
						// per-frame distances and not positions.
						this.fullScreenFingerInput = touch.deltaPosition;
					}
					if (this.lFingerID == touch.fingerId)
					{
						// With moveStickDiff 100, a finger 50 px right of its center gives num 50
						// and a fixed input of (0.5, 0). At 250 px, num 500 is clamped to 100,
						// giving (1, 0). A zero offset normalizes to zero, giving (0, 0).
						this.mDiff = touch.position - this.lFingerCenter;
						float num = this.mDiff.magnitude * 100f / this.moveStickDiff;
						if (num > 100f)
						{
							num = 100f;
						}
						this.lFingerFixedInput = this.mDiff.normalized * num / 100f;
						this.lFingerInput = touch.deltaPosition;
					}
					if (this.rFingerID == touch.fingerId)
					{
						this.rFingerInput = touch.deltaPosition;
					}
				}
				else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
				{
					if (this.fullScreenFingerID == touch.fingerId)
					{
						this.fullScreenFingerID = -1;
						this.fullScreenFingerInput = Vector2.zero;
					}
					if (touch.fingerId == this.lFingerID)
					{
						this.lFingerID = -1;
						this.lFingerCenter = Vector2.zero;
						this.lFingerInput = Vector2.zero;
						this.lFingerFixedInput = Vector2.zero;
					}
					if (touch.fingerId == this.rFingerID)
					{
						this.rFingerID = -1;
						this.rFingerInput = Vector2.zero;
					}
				}
				else
				{
					// Stationary touches zero the delta inputs but keep lFingerFixedInput, so the
					// left stick holds its last offset while the finger rests.
					if (this.fullScreenFingerID == touch.fingerId)
					{
						this.fullScreenFingerInput = Vector2.zero;
					}
					if (touch.fingerId == this.lFingerID)
					{
						this.lFingerInput = Vector2.zero;
					}
					if (touch.fingerId == this.rFingerID)
					{
						this.rFingerInput = Vector2.zero;
					}
				}
			}
			this.UpdateInputs();
		}
	}

	private void UpdateInputs()
	{
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_X, this.lFingerInput.x);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_Y, this.lFingerInput.y);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_X_fixed, this.lFingerFixedInput.x);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_leftScreen_Y_fixed, this.lFingerFixedInput.y);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_rightScreen_X, this.rFingerInput.x);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_rightScreen_Y, this.rFingerInput.y);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_fullScreen_X, this.fullScreenFingerInput.x);
		System_InputAction.UpdateCustomInput(CustomInputCode.Touch_fullScreen_Y, this.fullScreenFingerInput.y);
		// The debug lines are added every frame that input is allowed.
		System_DbgTxt.AddDbgTxt("rFingerInput=" + this.rFingerInput.x + "," + this.rFingerInput.y);
		System_DbgTxt.AddDbgTxt("lFingerInput=" + this.lFingerInput.x + "," + this.lFingerInput.y);
		System_DbgTxt.AddDbgTxt("Touch_fullScreen=" + this.fullScreenFingerInput.x + "," + this.fullScreenFingerInput.y);
		System_DbgTxt.AddDbgTxt("lFingerFixedInput=" + this.lFingerFixedInput.x + "," + this.lFingerFixedInput.y);
	}
}
