using UnityEngine;

/// <summary>
/// The look-around camera of the 360° bubbles and of the gallery. A drag turns yaw and pitch, the
/// wheel or a pinch changes DummyFieldOfView and the field of view (the gallery's orthographic
/// size) eases toward it; with the gyro the view follows the device. The gallery's camera is
/// orthographic and reads the config_Gal_* settings, a bubble's the config_360_* ones.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraFreeMove : MonoBehaviour
{
    public float xRotationAngle;
    public float DummyFieldOfView = 60f;
    public float sensibility = 1f;
    public bool IsGyroEnabled;

    float yRotationAngle;
    float minXRotationAngle = -80f;
    float maxXRotationAngle = 80f;
    float minFieldOfView = 20f;
    float maxFieldOfView = 90f;
    // Brings touch deltas in pixels near the scale of the mouse axes, as MouseLook does.
    float touchSensibilityCorrect = 50f;

    void Start()
    {
        yRotationAngle = transform.localEulerAngles.y;
    }

    void Update()
    {
        Camera cam = GetComponent<Camera>();
        string config = cam.orthographic ? "config_Gal_" : "config_360_";

        if (IsGyroEnabled)
        {
            // The gyro's attitude is right-handed; this turns it into the camera's frame.
            Quaternion attitude = Input.gyro.attitude;
            transform.localRotation = Quaternion.Euler(90f, 0f, 0f) * new Quaternion(attitude.x, attitude.y, -attitude.z, -attitude.w);
        }
        else
        {
            Vector2 drag = Vector2.zero;
            if (Input.touchCount == 1)
            {
                drag = TouchExtend.FixedTouchDelta(Input.GetTouch(0)) / touchSensibilityCorrect;
            }
            else if (Input.GetMouseButton(0) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            {
                drag = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            }

            yRotationAngle += drag.x * sensibility * PlayerPrefs.GetFloat(config + "lookSpeed") * PlayerPrefs.GetFloat(config + "invertLookX");
            xRotationAngle -= drag.y * sensibility * PlayerPrefs.GetFloat(config + "lookSpeed") * PlayerPrefs.GetFloat(config + "invertLookY");
            xRotationAngle = Mathf.Clamp(xRotationAngle, minXRotationAngle, maxXRotationAngle);
            transform.localRotation = Quaternion.Euler(xRotationAngle, yRotationAngle, 0f);
        }

        float zoom = Input.mouseScrollDelta.y;
        if (Input.touchCount == 2)
        {
            // A pinch: how much farther apart the fingers are than a frame earlier.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            Vector2 previousDistance = (touchZero.position - TouchExtend.FixedTouchDelta(touchZero)) - (touchOne.position - TouchExtend.FixedTouchDelta(touchOne));
            zoom = ((touchZero.position - touchOne.position).magnitude - previousDistance.magnitude) / touchSensibilityCorrect;
        }
        DummyFieldOfView = Mathf.Clamp(DummyFieldOfView - zoom * PlayerPrefs.GetFloat(config + "zoomSpeed"), minFieldOfView, maxFieldOfView);
        // The gallery's size goes with the field of view as BubbleManager pairs them: 60 with 15.
        if (cam.orthographic)
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, DummyFieldOfView / 4f, 0.2f);
        else
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, DummyFieldOfView, 0.2f);
    }
}
