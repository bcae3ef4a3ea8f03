using UnityEngine;
using UnityEngine.SceneManagement;

public class VehicleCameraFree : MonoBehaviour
{
    private bool _lockedCursor;
    private float _pitch;
    private float _yaw;
    
    public Camera Camera;
    public Vector2 CursorSensitivity = new Vector2(2.0f, 2.0f);
    
    public float CarCameraDistance = 6.0f;
    
    public float PlayerCameraDistance = 3.0f;
    
    /// <summary>
    /// Clamping value which limits the pitch of the camera.
    /// X = min, Y = max
    /// </summary>
    public Vector2 PitchClamp = new Vector2(-89, 89);
    
    public float EnterVehicleRadius = 5f;
    public float animationBlendWeight = 0.4f;
    
    /// <summary>
    /// Direction of the camera on the Y axis, in world space.
    /// Sets and returns in euler angles.
    /// </summary>
    public float Pitch
    {
        get
        {
            return _pitch;
        }
        set
        {
            // Clamping to ±89 by default keeps the camera from flipping over the top.
            _pitch = Mathf.Clamp(value, PitchClamp.x, PitchClamp.y);
            var euler = Camera.transform.localEulerAngles;
            euler.x = _pitch;
            Camera.transform.localEulerAngles = euler;
        }
    }
    
    
    /// <summary>
    /// Direction of the camera on the X axis, in world space.
    /// Sets and returns in euler angles.
    /// </summary>
    public float Yaw
    {
        get
        {
            return _yaw;
        }
        set
        {
            // C# remainder keeps the sign, so negatives are shifted up; -30 becomes 330, so Yaw
            // always lies in [0, 360).
            _yaw = value % 360.0f;
            _yaw = (value < 0) ? _yaw + 360.0f : _yaw;
            var trans = Camera.transform;
            var euler = trans.localEulerAngles;
            euler.y = _yaw;
            trans.localEulerAngles = euler;
        }
    }
    
    void Awake()
    {
    }
    
    void Update()
    {
        if (Camera == null)
            Camera = Camera.main;

        // A left click captures the mouse and Escape releases it; the view turns only while the
        // cursor is captured.
        if(!_lockedCursor && Input.GetMouseButtonDown(0))
        {
            _lockedCursor = true;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else if (_lockedCursor && Input.GetKeyDown(KeyCode.Escape))
        {
            _lockedCursor = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        Vector2 look;
        // View rotation
        if (_lockedCursor)
        {
            
            look = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));

            // Yaw and pitch
            Yaw   += look.x * CursorSensitivity.x;
            Pitch -= look.y * CursorSensitivity.y;
        }

        // Apply yaw/pitch to rotation
        Camera.transform.rotation = Quaternion.AngleAxis(Yaw, Vector3.up) *
                                      Quaternion.AngleAxis(Pitch, Vector3.right);
        // Scrolling moves the camera in or out, limited to 2 to 32 units from the target.
        CarCameraDistance = Mathf.Clamp(CarCameraDistance - Input.mouseScrollDelta.y, 2.0f, 32.0f);
        float range = CarCameraDistance;
        Vector3 rt = this.gameObject.transform.position;
        // The camera sits on a ray pointing backwards from the followed object, so it always faces
        // that object at the chosen distance; no collision check is made.
        Ray ray = new Ray(rt, -Camera.transform.forward);
        Camera.transform.position = ray.GetPoint(range);
    }
}
