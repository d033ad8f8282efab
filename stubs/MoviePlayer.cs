// Stand-in for the movie player package (not on this machine): only what the project's scripts
// call. No video is decoded: a player shows frame videoFrame in its framebuffer and starts playing
// at its Start.
using UnityEngine;

public class MoviePlayerBase : MonoBehaviour
{
    public delegate void MovieEvent(MoviePlayerBase caller);
    public event MovieEvent OnPlay;
    public Texture framebuffer;

    void Start()
    {
        framebuffer = new Texture2D();
        if (OnPlay != null)
            OnPlay(this);
    }
}

public class MoviePlayer : MoviePlayerBase
{
    public int videoFrame;
}
