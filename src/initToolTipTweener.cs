/*
 * Points the TweenPosition to slide down from the start position by the summed section heights,
 * counting the 3D section only when enabled.
 */
using UnityEngine;

public class initToolTipTweener : MonoBehaviour
{
    public bool Is3DEnabled;

    public float The3DHeight = 50;
    public float The2DHeight = 50;
    public float InfoHeight = 50;

    // Use this for initialization
    void Start()
    {
        // With the defaults this gives 50 + 50 = 100, or 150 when Is3DEnabled is set.
        float height = The2DHeight + InfoHeight;

        if (Is3DEnabled)
        {
            height += The3DHeight;
        }

        GetComponent<TweenPosition>().from = transform.localPosition;
        GetComponent<TweenPosition>().to = transform.localPosition - new Vector3(0f, height, 0f);
    }

}
