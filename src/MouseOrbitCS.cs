/*
 * Orbits a camera around a target Transform from mouse, touch and an external touch source, and
 * supports a long press that places a first-person object. Input handlers (MyDrag, MyZoom,
 * MyScroll) change the yaw x, pitch y, distance or target position, then UpdateCam writes the
 * resulting pose to the Dummy transform. LateUpdate then eases the real camera toward Dummy each
 * frame. Start must run before ResetPosition, because it records the baseline values that
 * ResetPosition restores.
 */
using UnityEngine;
using System.Collections;

public class MouseOrbitCS : MonoBehaviour {
	public enum LongClickState : int {
		Sleep,
		Ready,
		Counting
	}

	public Transform target;
	public float distance = 10.0f;
	public float distanceMinLimit = 50.0f;
	public float distanceMaxLimit = 100f;
	public float touchDelta; 
	float basedistance;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	/// <summary>
	/// Yaw in degrees, used as the Y Euler angle in UpdateCam; y is the pitch, used as the X Euler
	/// angle.
	/// </summary>
	public float x = 0.0f;
	public float y = 0.0f;
	float basex;
	float basey;
	float xscroll = 0.0f;
	float yscroll = 0.0f;
	public float RotationOrtho = 180f;
	public Transform Dummy;

	public bool IsUIBlocker;

	//LongPress Behaviour
	public GameObject LoaderParent;
	public GameObject Loader;
	public GameObject CurrentLoader;
	public bool isDragging;
	public float LongClickTimer;
	
	//GESTURE MANUEL PARAMETER
	public float timeBeforeStartLongClick = 1.0f;
	public float timeBeforeConfirmLongClick = 1.0f;
	public float minDragForCancelLongClick = 1.0f;
	public bool isPointerUp = true;

	public LongClickState longClickState;

	//Components
	public CamManager cammanager;
	public GameObject FP;
	private Vector3 startTargetPos;
	Check1 touchInfo;


	/// <summary>
	/// Both touch vectors are read from the Check1 data scaled by 1/12000; deltaTouchPos is the old
	/// position minus the new one and is zero whenever no Check1 touch is active.
	/// </summary>
	Vector2 oldTouchPos;
	Vector2 deltaTouchPos;

	void Update(){
		if (touchInfo && touchInfo.m_Initialised && touchInfo.touchCount > 0) {
			deltaTouchPos = oldTouchPos - new Vector2 (touchInfo.TouchData.m_x / 12000f, touchInfo.TouchData.m_y / 12000f);
			oldTouchPos = new Vector2 (touchInfo.TouchData.m_x / 12000f, touchInfo.TouchData.m_y / 12000f);
			print (deltaTouchPos);
		} else {
			deltaTouchPos = Vector2.zero;
			// While no usable Check1 exists, the scene is searched again every frame until one is
			// found.
			touchInfo = FindObjectOfType (typeof(Check1)) as Check1;
		}
	}

	Vector3 baseDummyPos;
	Vector3 baseDummyRot;

	public void ResetPosition(){
		target.position = startTargetPos;
		x = basex;
		y = basey;
		Dummy.localPosition = baseDummyPos;
		Dummy.localEulerAngles = baseDummyRot;
		distance = basedistance;
		UpdateCam ();
	}

	/// <summary>
	/// Yaw and pitch start from the camera's current Euler angles. basedistance is captured after
	/// UpdateCam, so it is the inspector value and is not clamped to the distance limits.
	/// </summary>
	void Start () {
		oldTouchPos = Vector2.zero;
		startTargetPos = target.position;
		var angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		basex = x;
		basey = y;
		baseDummyPos = Dummy.localPosition;
		baseDummyRot = Dummy.localEulerAngles;
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
		
		UpdateCam ();
		basedistance = distance;
	}
	
	void LateUpdate () {
		// A fixed factor of 0.2 per frame moves the camera a fifth of the remaining gap to Dummy
		// each frame, so motion smooths out but depends on frame rate.
		transform.position = Vector3.Lerp (transform.position, Dummy.position, 0.2f);
		transform.rotation = Quaternion.Lerp (transform.rotation, Dummy.rotation, 0.2f);
	}

	public void MyDrag(){
		if (!gameObject.activeInHierarchy)
			return;

		if (IsUIBlocker && UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<Collider> () != null && UICamera.hoveredObject.tag == "UIBLOCKER")
			return;

		if (target) {
			if(Input.touchCount == 1){
				// PlayerPrefs.GetFloat returns 0 for a missing key, so any unset invert or speed
				// preference makes this movement zero; the invert values act as sign multipliers.
				x += (TouchExtend.FixedTouchDelta(Input.GetTouch (0))).x * xSpeed * 0.0005f * PlayerPrefs.GetFloat ("config_Orbit_invertLookX") * PlayerPrefs.GetFloat ("config_Orbit_lookSpeed");
				y -= (TouchExtend.FixedTouchDelta(Input.GetTouch (0))).y * ySpeed * 0.0005f * PlayerPrefs.GetFloat ("config_Orbit_invertLookY")  * PlayerPrefs.GetFloat ("config_Orbit_lookSpeed");
			}
			else if (Input.GetMouseButton (0)&&Application.platform!=RuntimePlatform.IPhonePlayer&&Application.platform!=RuntimePlatform.Android) {
				x += Input.GetAxis ("Mouse X") * xSpeed * 0.02f* PlayerPrefs.GetFloat ("config_Orbit_invertLookX") * PlayerPrefs.GetFloat ("config_Orbit_lookSpeed");
				y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f* PlayerPrefs.GetFloat ("config_Orbit_invertLookY") * PlayerPrefs.GetFloat ("config_Orbit_lookSpeed");
				// When the mouse axes report no motion, the external touch delta drives the orbit
				// instead. Because that delta is old minus new, it is subtracted.
				if(Input.GetAxis("Mouse Y")==0 && Input.GetAxis ("Mouse X")==0){
					x -= deltaTouchPos.x * xSpeed * 0.02f* PlayerPrefs.GetFloat ("config_Orbit_invertLookX") * PlayerPrefs.GetFloat ("config_Orbit_lookSpeed");
					y -= deltaTouchPos.y * ySpeed * 0.02f* PlayerPrefs.GetFloat ("config_Orbit_invertLookY") * PlayerPrefs.GetFloat ("config_Orbit_lookSpeed");
				}
			}

			else if (Input.GetMouseButton (1)&&Application.platform!=RuntimePlatform.IPhonePlayer&&Application.platform!=RuntimePlatform.Android) {
				// Pan steps scale with distance, so a far camera moves the target further per
				// mouse unit.
				xscroll = Input.GetAxis ("Mouse X") * xSpeed * 0.01f/200f* distance * PlayerPrefs.GetFloat ("config_Orbit_invertMoveX") * PlayerPrefs.GetFloat ("config_Orbit_moveSpeed");
				yscroll = Input.GetAxis ("Mouse Y") * ySpeed * 0.01f/200f* distance * PlayerPrefs.GetFloat ("config_Orbit_invertMoveY") * PlayerPrefs.GetFloat ("config_Orbit_moveSpeed");
				if(Input.GetAxis("Mouse Y")==0 && Input.GetAxis ("Mouse X")==0){
					xscroll = deltaTouchPos.x * xSpeed * 0.01f/200f* distance * PlayerPrefs.GetFloat ("config_Orbit_invertMoveX") * PlayerPrefs.GetFloat ("config_Orbit_moveSpeed");
					yscroll = deltaTouchPos.y * ySpeed * 0.01f/200f* distance * PlayerPrefs.GetFloat ("config_Orbit_invertMoveY") * PlayerPrefs.GetFloat ("config_Orbit_moveSpeed");
				}
				// Copying only the camera's yaw makes Translate move the target along the ground
				// plane in the view direction; zeroing local y then keeps it level.
				target.rotation = transform.rotation;
				target.rotation = Quaternion.Euler (0f, target.rotation.eulerAngles.y, 0f);
				target.Translate (new Vector3 (-xscroll, 0f, -yscroll));
				target.localPosition = new Vector3 (target.localPosition.x, 0f, target.localPosition.z);
			}
			if (Input.touchCount == 2) {
				// The previous finger positions are rebuilt by subtracting each touch's delta, so
				// touchDelta is positive when the fingers spread apart.
				Vector2 touchDistance = (Input.GetTouch (0).position - Input.GetTouch (1).position);
				Vector2 prevTouchDistance = (Input.GetTouch (0).position - TouchExtend.FixedTouchDelta (Input.GetTouch (0)) -
				                             (Input.GetTouch (1).position - TouchExtend.FixedTouchDelta (Input.GetTouch (1))));
				touchDelta = touchDistance.magnitude - prevTouchDistance.magnitude;

				MyZoom ();
				MyScroll ();
			} else {
				UpdateCam ();
			}
		}
	}

	public void MyZoom(){
		if (!gameObject.activeInHierarchy)
			return;
		// Mouse wheel example: scroll 1 with zoomSpeed 1 gives 0.75, which brings the camera 0.75
		// units closer before clamping.
		float zoomvalue = Input.mouseScrollDelta.y * 0.75f * PlayerPrefs.GetFloat ("config_Orbit_zoomSpeed");
		if (Input.touchCount == 2) {
			// Pinch example: touchDelta 24 with zoomSpeed 1 gives 2. On Android that is under the
			// 2.5 dead zone, so the method returns without zooming.
			zoomvalue = touchDelta / 12 * PlayerPrefs.GetFloat ("config_Orbit_zoomSpeed");
			print (zoomvalue);
			if(Mathf.Abs(zoomvalue) < 2.5f && Application.platform == RuntimePlatform.Android){
				return;
			}
		}
		distance -= zoomvalue;
		// With the defaults, distance starts at 10 but the minimum is 50, so the first zoom jumps
		// it to 50.
		distance = Mathf.Clamp (distance, distanceMinLimit, distanceMaxLimit);
		UpdateCam ();
	}
	public void MyScroll(){
		if (!gameObject.activeInHierarchy)
			return;
		{
			// Panning always uses the first touch's delta, at a smaller factor than the mouse pan,
			// and still scales with distance.
			xscroll = (TouchExtend.FixedTouchDelta(Input.GetTouch (0))).x * xSpeed * 0.00025f/200f * distance * PlayerPrefs.GetFloat ("config_Orbit_invertMoveX") * PlayerPrefs.GetFloat ("config_Orbit_moveSpeed");
			yscroll = (TouchExtend.FixedTouchDelta(Input.GetTouch (0))).y * ySpeed * 0.00025f/200f * distance * PlayerPrefs.GetFloat ("config_Orbit_invertMoveY") * PlayerPrefs.GetFloat ("config_Orbit_moveSpeed");
			target.rotation = transform.rotation;
			target.rotation = Quaternion.Euler (0f, target.rotation.eulerAngles.y, 0f);
			target.Translate (new Vector3 (-xscroll, 0f, -yscroll));
			target.localPosition = new Vector3 (target.localPosition.x, 0f, target.localPosition.z);
		}
		UpdateCam ();
	}
	
	//CameraPosition
	void UpdateCam () {
		y = ClampAngle(y, yMinLimit, yMaxLimit);
		// Orthographic mode is used only when the clamped pitch is exactly 90, which the default
		// yMaxLimit of 80 never allows; in that mode the yaw is forced to RotationOrtho.
		if (y == 90) {
			GetComponent<Camera> ().orthographicSize = distance / 2;
			GetComponent<Camera> ().orthographic = true;
			x = RotationOrtho;
		} else
			GetComponent<Camera> ().orthographic = false;

		Quaternion rotation = Quaternion.Euler(y, x, 0);
		// The point sits distance units behind the target along the rotated forward axis.
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
		Dummy.rotation = rotation;
		Dummy.position = position;
	}

	/// <summary>
	/// One wrap is applied before clamping, so 370 becomes 10 and stays 10 within [-20, 80], while
	/// -400 becomes -40 and clamps to -20.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}


	public void ConfirmLongClick(){
		cammanager.SetPietonCam (false);
		// FP is placed one unit above the last UI raycast hit and turned toward the target at its
		// own height, so it does not tilt.
		FP.transform.position = UICamera.lastHit.point + new Vector3 (0, 1, 0);
		Vector3 levelTarget = new Vector3 (target.position.x, FP.transform.position.y, target.position.z);
		FP.transform.LookAt(levelTarget);
	}

	/// <summary>
	/// Long presses are handled only in orbital mode. Any leftover loader is removed and the timer
	/// restarts from zero.
	/// </summary>
	public void LongClickDown(){
		if (cammanager.cameraMode != CamManager.CameraMode.Orbital)
			return;
		if (CurrentLoader) {
			Destroy(CurrentLoader);
			CurrentLoader = null;
		}
		isPointerUp = false;
		LongClickTimer = 0.0F;
		longClickState = LongClickState.Ready;
		StopCoroutine ("LongClickCor");
		StartCoroutine (LongClickCor ());
	}

	/// <summary>
	/// The loop ends when a drag begins or the pointer is released. After timeBeforeStartLongClick
	/// the loader appears, and after both delays together (2 s by default) the click is confirmed.
	/// </summary>
	IEnumerator LongClickCor(){
		while (!isDragging && !isPointerUp) {
			LongClickTimer += Time.deltaTime;

			if (LongClickTimer > timeBeforeStartLongClick&& longClickState!=LongClickState.Counting) {
				longClickState = LongClickState.Counting;
				CurrentLoader = Instantiate (Loader);
				CurrentLoader.transform.parent = LoaderParent.transform;
			}

			if (LongClickTimer > timeBeforeConfirmLongClick+timeBeforeStartLongClick&&longClickState==LongClickState.Counting) {		
				ConfirmLongClick();
				// Setting the pointer-up flag ends the loop, so ConfirmLongClick runs at most once
				// per press.
				isPointerUp=true;

			}
			yield return null;
		}
		yield return null;
	}

	public void LongClickUp(){
		if (CurrentLoader) {
			Destroy(CurrentLoader);
			CurrentLoader = null;
		}
		longClickState = LongClickState.Sleep;
		isPointerUp = true;
	}

	/// <summary>
	/// Starting a drag cancels the pending long press; isDragging stays set until LongClickDragEnd
	/// clears it.
	/// </summary>
	public void LongClickDragBegin(){
		if (CurrentLoader) {
			Destroy(CurrentLoader);
			CurrentLoader = null;
		}
		longClickState = LongClickState.Sleep;
		isDragging = true;
	}

	public void LongClickDragEnd(){
		isDragging = false;
	}
}
