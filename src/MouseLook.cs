/*
 * Rotates this object from a mouse drag or from the first touch's movement. Horizontal input turns
 * the yaw relative to its current angle. Vertical input builds up rotationY, clamped between
 * minimumY and maximumY, and is applied as negative pitch. The axes field picks both axes or just
 * one. All input is ignored while the pointer is over a UI collider tagged UIBLOCKER.
 */
using UnityEngine;

/// <summary>
/// Mouse look.
/// Modified version of the mouse look script taken from the Unity scripting reference.
/// Added an extra rotation axis, and options to invert the input for each axis
/// </summary>

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	
	// Set internal variables
	public RotationAxes axes = RotationAxes.MouseXAndY;
	/// <summary>
	/// Accumulated pitch kept between frames, so the clamp limits the total rather than each
	/// frame's step.
	/// </summary>
	private float rotationY = 0F;				    

	public float sensitivityX = 15F;			
	public float sensitivityY = 15F;			

	public float minimumX = -360F;				
	public float maximumX = 360F;				

	public float minimumY = -60F;				
	public float maximumY = 60F;				

	float sensibilityCorrect = 50;

    void Update()
	{
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<Collider>() != null && UICamera.hoveredObject.tag == "UIBLOCKER")
        {
			return;
        }

        // Mouse look runs on platforms other than Android and iOS, and only while the left button
        // is held; the touch block below has no platform test and runs whenever a touch is
        // present.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && Input.GetMouseButton(0))
        {

		// Each input is scaled by stored settings; PlayerPrefs.GetFloat returns 0 for a missing
		// key, so nothing turns until config_FP_invertX/Y and config_FP_lookSpeed are set, and a
		// negative invert value reverses that axis.
		if (axes == RotationAxes.MouseXAndY)
		{
				// Read the mouse input axis
				float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * PlayerPrefs.GetFloat("config_FP_invertX") * PlayerPrefs.GetFloat("config_FP_lookSpeed");
				
				rotationY += Input.GetAxis("Mouse Y") * sensitivityY * PlayerPrefs.GetFloat("config_FP_invertY") * PlayerPrefs.GetFloat("config_FP_lookSpeed");
				// Example: sensitivity 15, both settings 1 and a Mouse Y delta of 2 add 30
				// degrees, so the limit of 60 is reached after two such frames.
				rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

				// Roll is reset to 0 each time, and the pitch is negated before being applied.
				transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)

		{
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX * PlayerPrefs.GetFloat("config_FP_invertX") * PlayerPrefs.GetFloat("config_FP_lookSpeed"), 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY * PlayerPrefs.GetFloat("config_FP_invertY") * PlayerPrefs.GetFloat("config_FP_lookSpeed");
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}

        }

        // Touch reads the first touch's delta from TouchExtend.FixedTouchDelta and divides by
        // sensibilityCorrect; e.g. an x delta of 10 with sensitivity 15 and settings 1 turns 10 ×
        // 15 / 50 = 3 degrees.
        if (Input.touchCount > 0)
        {

            if (axes == RotationAxes.MouseXAndY)
            {
                // Read the mouse input axis
                float rotationX = transform.localEulerAngles.y + TouchExtend.FixedTouchDelta(Input.GetTouch(0)).x * sensitivityX * PlayerPrefs.GetFloat("config_FP_invertX") * PlayerPrefs.GetFloat("config_FP_lookSpeed") / sensibilityCorrect;

                rotationY += TouchExtend.FixedTouchDelta(Input.GetTouch(0)).y * sensitivityY * PlayerPrefs.GetFloat("config_FP_invertY") * PlayerPrefs.GetFloat("config_FP_lookSpeed") / sensibilityCorrect;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else if (axes == RotationAxes.MouseX)

            {
                transform.Rotate(0, TouchExtend.FixedTouchDelta(Input.GetTouch(0)).x * sensitivityX * PlayerPrefs.GetFloat("config_FP_invertX") * PlayerPrefs.GetFloat("config_FP_lookSpeed") / sensibilityCorrect, 0);
            }
            else
            {
                rotationY += TouchExtend.FixedTouchDelta(Input.GetTouch(0)).y * sensitivityY * PlayerPrefs.GetFloat("config_FP_invertY") * PlayerPrefs.GetFloat("config_FP_lookSpeed") / sensibilityCorrect;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
            }
        }
    }
	
	
	void Start ()
	{
		// Freezing rigidbody rotation keeps physics from rotating the object that this script
		// turns.
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
