/*
 * Loads a texture from Resources by name onto the bubble's material and activates only the objects
 * tagged MetaBulle whose names match it. For the gallery bubble it also puts the CameraFreeMove
 * camera into a flat orthographic view with the gyro off.
 */
using UnityEngine;

// swaps the bubble texture and shows the matching meta bubbles

public class BubbleManager : MonoBehaviour
{
    public GameObject bubbleMeta;
    public MeshRenderer bubbleRenderer;

    private void Start()
    {
    }

    public void InitBubble(string textureName, string previousLevel)
    {
        Texture bubbleTexture = Resources.Load(textureName) as Texture;
        bubbleRenderer.material.mainTexture = bubbleTexture;

        GameObject[] metaBulles = GameObject.FindGameObjectsWithTag("MetaBulle");
        foreach (GameObject metaBulle in metaBulles)
        {
            // && binds tighter than ||, so an object stays active if it matches textureName, or if
            // it matches previousLevel while the new texture is not BubbleGallery. All other
            // tagged objects are hidden.
            metaBulle.SetActive(metaBulle.name == textureName || metaBulle.name == previousLevel && textureName != "BubbleGallery");
        }

        if (textureName == "BubbleGallery")
        {
            var pivot = FindObjectOfType(typeof(CameraFreeMove)) as CameraFreeMove;
            pivot.xRotationAngle = 0f;
            pivot.GetComponent<Camera>().orthographic = true;
            pivot.GetComponent<Camera>().orthographicSize = 15;
            pivot.DummyFieldOfView = 60;
            pivot.sensibility = 0.8f;
            pivot.IsGyroEnabled = false;
        }
    }
}
