// Stand-in for the touch-frame plug-in (a native Windows library and its device, not on this
// machine): only what the project's scripts call. The host sets touchCount and TouchData as the
// frame's report; Start marks it initialised, as the library's start-up would.
using UnityEngine;

public struct tTouchData
{
    public int m_x;
    public int m_y;
}

public class Check1 : MonoBehaviour
{
    public bool m_Initialised;
    public int touchCount;
    public tTouchData TouchData;

    void Start() { m_Initialised = true; }
}
