using UnityEngine;

/// <summary>
/// The compass: follows the rotation of the connected transform (the active camera) each frame,
/// after the cameras have moved.
/// </summary>
public class ConnectTransform : MonoBehaviour
{
    public Transform connectedTransform;

    void LateUpdate()
    {
        if (connectedTransform)
        {
            transform.rotation = connectedTransform.rotation;
        }
    }
}
