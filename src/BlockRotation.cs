using UnityEngine;

// keeps only the yaw of the object's rotation

public class BlockRotation : MonoBehaviour 
{
	private void Update () 
    {
        // Pitch and roll are dropped every frame, so parent tilts or physics cannot lean the
        // object.
        Quaternion angle = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
        transform.rotation = angle;
	}
}
