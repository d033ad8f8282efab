/*
 * At Start, sets useLightProbes on the MeshRenderer of this object and of every descendant to the
 * activate flag.
 */
using UnityEngine;

public class ProbeActivator : MonoBehaviour
{
    public bool activate = false;

    void Start()
    {
        SetProbeState(activate, transform);
    }

    void SetProbeState(bool state, Transform trans)
    {
        if (trans == null)
            return;

        MeshRenderer mRend = trans.GetComponent<MeshRenderer>();
        if (mRend != null)
            mRend.useLightProbes = state;

        foreach (Transform child in trans)
        {
            SetProbeState(state, child);
        }
    }
}
