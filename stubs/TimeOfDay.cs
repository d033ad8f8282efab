// Stand-in for Time of Day (the sky package, not on this machine): only what the project's scripts
// call. Nothing is drawn; the hour is kept.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}

public class TOD_CycleParameters
{
    public float Hour;
}
