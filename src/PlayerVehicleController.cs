/*
 * Reads keyboard or input-system values each frame and writes them into the VehiclePhysics control
 * fields on the same object. If a player character exists but is not in a vehicle, all three
 * controls are zeroed. If there is no player character, input is applied as though the player were
 * seated.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerVehicleController : MonoBehaviour
{
    
    private VehiclePhysics _vehicle;
    
    public Text text;

	void Awake()
	{
        _vehicle = GetComponent<VehiclePhysics>();
	}

    /// <summary>
    /// Snaps results within 0.01 of zero to exactly 0; for example, Lerp(0, 1, 0.005) gives 0.
    /// </summary>
    private float myLerp(float a, float b, float c)
    {
        float ret = Mathf.Lerp(a, b, c);
        if (Mathf.Abs(ret) < 0.01f) return 0;
        return ret;
    }
    
    void Update()
    {
        float goStraight = 0.4f;
        float breakEffect = 0.05f;
        float breakEffectHalf = 0.8f;
        float driftEffects = 0.1f;
        float driftEffectsHalf = 0.25f;
        float driftEffectsMaX = 0.8f;
        
        // Looks the component up again in case it was added after Awake; if it is still missing,
        // the frame is skipped.
        if(_vehicle == null)
        {
            _vehicle = GetComponent<VehiclePhysics>();
            if(_vehicle == null)
                return;
        }

        float forward = Input.GetKey(KeyCode.W) ? 1.0f : 0.0f;
        float backward = Input.GetKey(KeyCode.S) ? 1.0f : 0.0f;
        float hand = Input.GetKey(KeyCode.Space) ? 1.0f : 0.0f;
        float left = Input.GetKey(KeyCode.A) ? 1.0f : 0.0f;
        float right = Input.GetKey(KeyCode.D) ? 1.0f : 0.0f;
        
        // OnStartUseBrake fires only on the frame S or Space is first pressed, not while the key
        // is held.
        if(Input.GetKeyDown(KeyCode.S)
        || Input.GetKeyDown(KeyCode.Space))
        {
            _vehicle.OnStartUseBrake();
        }
        
        // Pressing A and D together cancels to 0.
        float steer = -left + right;

        bool inVehicle = false;
        if (PlayerCharacter.Singleton == null) inVehicle = true;
        else inVehicle = PlayerCharacter.Singleton.ch.isInVehicle();
        if (inVehicle)
        {
            _vehicle.controlHandbrake = hand;
            // When the input system's singleton exists, its move axes take priority over the
            // W/S/A/D keys; the handbrake still comes from Space.
            if(System_InputController.singleton != null)
            {
                _vehicle.controlVertical = System_InputController.actionMoveY.value;
                _vehicle.controlHorizontal = System_InputController.actionMoveX.value;

            }
            else
            {
                _vehicle.controlVertical = (-backward + forward);
                _vehicle.controlHorizontal = steer;
            }
        }
        else _vehicle.controlHandbrake = _vehicle.controlVertical = _vehicle.controlHorizontal = 0;
    }
}
