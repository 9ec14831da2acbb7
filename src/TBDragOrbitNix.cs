/*
 * A camera controller driven by FingerGestures events. One-finger drag pans, pinch zooms,
 * two-finger drag orbits around target, and a double tap asks MainScript to reset the camera. The
 * handlers change only the ideal distance, yaw, pitch and pan offset. Each LateUpdate, Apply eases
 * the current values toward them, places the transform and then clamps the ideal pan offset.
 * Nothing moves until StartNow seeds the ideals from the current transform.
 */
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/Misc/DragOrbit Nix")]

public class TBDragOrbitNix 
: MonoBehaviour 
{
	/// <summary>
	/// Required once started, because Apply reads target.position every frame.
	/// </summary>
	public UnityEngine.Transform target; // the target to orbit around

    public bool allowPanning = false;
    /// <summary>
    /// indicates if we should revert the panning directions (when panning the camera)
    /// </summary>
    public bool invertPanningDirections = false;
    /// <summary>
    /// Transform relative to which the 1-finger panning move should be performed
    /// </summary>   
    public Transform panningPlane;

    public enum PanMode
	{
		Disabled,
		OneFinger,
		TwoFingers
	}

	public float initialDistance = 10;
	public float minDistance = 1;
	public float maxDistance = 20;

	public float yawSensitivity = 80;
	public float pitchSensitivity = 80;

	public bool clampPitchAngle = true;
	public float minPitch = -20;
	public float maxPitch = 80;
		
	public bool allowPinchZoom = true;
	public float pinchZoomSensitivity  = 2;

	public bool smoothMotion = true;
	public float smoothZoomSpeed = 3;
	public float smoothOrbitSpeed = 4;

	public float panningSensitivity = 1;
	public bool smoothPanning = true;
	public float smoothPanningSpeed = 8;

	public float Distance { get { return distance; } }

    // distance-related members
    private float lastPanTime = 0; 

	private float distance = 10;
    
    public float IdealDistance 
	{ 
		get { return idealDistance; } 
		// The limits scale with computeRatio. In a 1080×1920 portrait screen the ratio is about
		// 1.78, so the defaults 1 and 20 become about 1.78 and 35.6.
		set { idealDistance = Mathf.Clamp(value, minDistance * computeRatio(), maxDistance * computeRatio());} 
	}

    private float computeRatio(){
        if(Screen.width > Screen.height){return 1f;}
       // In portrait this is height over width, which is always above 1. It is 1 in landscape and
       // on a square screen.
       return (float)Screen.height / Screen.width;
    }
    private float computeRatioInvert(){
        if(Screen.width > Screen.height){return (float)Screen.height / Screen.width;}
        return 1f;
    }


	// orbit-related members
	private float yaw = 0;
	private float pitch = 0;

	private float idealDistance = 1;
	private float idealYaw = 0;
	private float idealPitch = 0;

	public float Yaw { get { return yaw; } }
	public float IdealYaw { get { return idealYaw; } set { idealYaw = value; } }

	public float Pitch { get { return pitch; } }
	public float IdealPitch 
	{ 
		get { return idealPitch; } 
		set 
		{ 
			// ClampAngle wraps the value by at most one turn before clamping it to minPitch and
			// maxPitch.
			idealPitch = clampPitchAngle ? ClampAngle(value, minPitch, maxPitch)
										 : value; 
		} 
	}

	// panning-related members
	private Vector3 idealPanOffset = Vector3.zero;
    public Vector3 IdealPanOffset { get { return idealPanOffset; } set { idealPanOffset = value; } }

	private Vector3 panOffset = Vector3.zero;
	public Vector3 PanOffset { get { return panOffset; } }

	private float idealDistanceOrig;
	private Vector3 idealPanOffsetOrig;
    
    public bool started; 

    private Vector3 lastMove;
    private Vector3 lastPosition; 

	public void StartNow()
	{
		// extract panning settings from current configuration
		idealPanOffset = new Vector3(transform.position.x,0f,transform.position.z);
        if (!panningPlane) { panningPlane = transform; }

		Vector3 angles = transform.eulerAngles;

		// A chained assignment yields the assigned value, not what the setter stores. So distance
		// and initialDistance get the raw camera height, and only idealDistance is clamped.
		distance = IdealDistance = initialDistance = transform.position.y;

		yaw = IdealYaw = angles.y;
		// Likewise, pitch takes the raw x angle while idealPitch is clamped.
		pitch = IdealPitch = angles.x;

        if (GetComponent<Rigidbody>()) { GetComponent<Rigidbody>().freezeRotation = true; }

		Apply();
		started = true;
        // Saved here so ResetPanning can return to this starting framing.
        idealDistanceOrig = idealDistance;
        idealPanOffsetOrig = idealPanOffset;

	}
	
	void OnEnable() 
	{
		// Each handler added here is removed in OnDisable, so a disabled camera receives no
		// gestures.
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnPinchMove += FingerGestures_OnPinchMove;
		FingerGestures.OnTwoFingerDragMove += FingerGestures_OnTwoFingerDragMove;
		FingerGestures.OnFingerDoubleTap += FingerGestures_OnFingerDoubleTap;
	}

	void OnDisable() 
	{
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnPinchMove -= FingerGestures_OnPinchMove;
		FingerGestures.OnTwoFingerDragMove -= FingerGestures_OnTwoFingerDragMove;
		FingerGestures.OnFingerDoubleTap -= FingerGestures_OnFingerDoubleTap;
	}

	void FingerGestures_OnFingerDoubleTap(int fingerIndex, Vector2 fingerPos)
	{
	    // Requires a MainScript component on Camera.main.
	    Camera.main.GetComponent<MainScript>().resetCamera();
	}

	void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta) 
	{
		if (!started)
            return;

		// panning?
		if (allowPanning) 
		{
            Vector3 panningDir = panningPlane.up;
            // The plane's up vector is flattened onto XZ and normalised, so a vertical drag pans
            // along the ground. For example, delta (10, 0) at sensitivity 1 gives a pan delta of
            // -0.2 × panningPlane.right.
            panningDir = new Vector3(panningDir.x, 0, panningDir.z); panningDir.Normalize();
            Vector3 panDelta = -0.02f * panningSensitivity * (panningPlane.right * delta.x + panningDir * delta.y);
            if (invertPanningDirections)
                IdealPanOffset -= panDelta;
            else
                IdealPanOffset += panDelta;
			
            lastMove = panDelta;

            // The two-finger handler ignores orbit input for 0.25 s after this time, so a pan does
            // not also rotate.
            lastPanTime = Time.time;
        }
	}
	
	void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta) 
	{
		if (!started)
            return;

		if (allowPinchZoom) 
		{
			// image pinching
			IdealDistance -= delta * pinchZoomSensitivity;
		}
	}

    /// <summary>
    /// check if the IdealPanOffset is in good coordinates, prevent all things to disappear
    /// </summary>
	void checkBorders(){
		// The limits are x in [-25r, 25r], y in [0, 15r] and z in [-30r, 20r], where r is the
		// ratio. On a 1080×1920 screen the x range widens to about ±44.4. This runs after the
		// transform is placed, so a clamp shows only on the next frame.
		float ratio = computeRatio();
		if (IdealPanOffset.z > 20f*ratio){IdealPanOffset = new Vector3(IdealPanOffset.x,IdealPanOffset.y,20f*ratio);}
		if (IdealPanOffset.z < -30f*ratio){IdealPanOffset = new Vector3(IdealPanOffset.x,IdealPanOffset.y,-30f*ratio);}
		if (IdealPanOffset.x < -25f*ratio){IdealPanOffset = new Vector3(-25f*ratio,IdealPanOffset.y,IdealPanOffset.z);}
		if (IdealPanOffset.x > 25f*ratio){IdealPanOffset = new Vector3(25f*ratio,IdealPanOffset.y,IdealPanOffset.z);}
		if (IdealPanOffset.y < 0f*ratio){IdealPanOffset = new Vector3(IdealPanOffset.x,0f*ratio,IdealPanOffset.z);}
		if (IdealPanOffset.y > 15f*ratio){IdealPanOffset = new Vector3(IdealPanOffset.x,15f*ratio,IdealPanOffset.z);}
    }	

    public void setZoom(){
        // The value is reassigned through the setter so it is clamped before it is divided by the
        // screen aspect. For example, 10 on a 1920×1080 screen becomes 5.625, and then it is
        // clamped again.
        IdealDistance = IdealDistance;
        IdealDistance = IdealDistance / ((float)Screen.width / Screen.height);
        Apply();
    }

    public void Zoom(float step){
        IdealDistance = IdealDistance - step;
    }

    public void UnZoom(float step){
        IdealDistance = IdealDistance + step;
    }

	void FingerGestures_OnTwoFingerDragMove(Vector2 fingerPos, Vector2 delta) 
	{
		if (!started)
            return;

		if (Time.time - lastPanTime < 0.25f)
            return;

		if (target) 
		{
			// At the default sensitivity of 80, each unit of drag delta turns 1.6 degrees.
			IdealYaw += delta.x * yawSensitivity * 0.02f;
			IdealPitch -= delta.y * pitchSensitivity * 0.02f;
		}
	}

	void Apply()
	{
		if (!started)
            return;

		// apply smooth motion to the current values
		if (smoothMotion) 
		{
			// Each frame covers deltaTime × speed of the remaining gap. At 60 fps and speed 3,
			// that is 5 % per frame.
			distance = Mathf.Lerp(distance, IdealDistance, Time.deltaTime * smoothZoomSpeed);
			yaw = Mathf.Lerp(yaw, IdealYaw, Time.deltaTime * smoothOrbitSpeed);
			pitch = Mathf.Lerp(pitch, IdealPitch, Time.deltaTime * smoothOrbitSpeed);
		}
		else
		{
			distance = IdealDistance;
			yaw = IdealYaw;
			pitch = IdealPitch;
		}

		if (smoothPanning)
			panOffset = Vector3.Lerp(panOffset, idealPanOffset, Time.deltaTime * smoothPanningSpeed);
		else
			panOffset = idealPanOffset;

		transform.rotation = Quaternion.Euler(pitch, yaw, 0);
        // The camera sits distance units behind its new forward direction, measured from target
        // plus the pan offset.
        transform.position = target.position + panOffset - distance * transform.forward;
		checkBorders();
	}
	
	public bool isMoving(){
		// Compares against the position recorded at the end of the last LateUpdate.
		return (transform.position != lastPosition);
	}

	void LateUpdate()
	{
		if (!started){return;}
		Apply();
		lastPosition = transform.position;
	}
	
	static float ClampAngle(float angle, float min, float max)
	{
		// Only one turn is removed, so 370 becomes 10 and is then clamped to the range.
		if (angle < -360)
			angle += 360;
		
		if (angle > 360)
			angle -= 360;
		
		return Mathf.Clamp(angle, min, max);
	}

	public void ResetPanning()
	{
		idealDistance = idealDistanceOrig;
		idealPanOffset = idealPanOffsetOrig;
		IdealYaw = 0f;
		// These fields are written directly, which bypasses the setters' clamps. Pitch 90
		// therefore holds even though the default maxPitch is 80.
		idealPitch =90f;
	}
}
