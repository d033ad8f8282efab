/*
 * Opens a video from the streaming assets folder through a file URL.
 */
using UnityEngine;

public class VideoManager : MonoBehaviour
{ 

    public void PlayVideo1()
    {
        Application.OpenURL("file://" + Application.streamingAssetsPath + "/lomme.mp4");
    }
}
