using UnityEngine;

public static class TouchExtend
{
    /// <summary>
    /// The touch's movement over this frame: deltaPosition covers touch.deltaTime, so it is scaled
    /// by Time.deltaTime / touch.deltaTime; where that ratio is 0, NaN or infinite the delta is
    /// taken as it is.
    /// </summary>
    public static Vector2 FixedTouchDelta(Touch touch)
    {
        float scale = Time.deltaTime / touch.deltaTime;
        if (scale == 0 || float.IsNaN(scale) || float.IsInfinity(scale))
        {
            scale = 1;
        }
        return touch.deltaPosition * scale;
    }
}
