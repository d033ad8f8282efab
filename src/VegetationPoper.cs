/*
 * Grows an object from zero scale to its authored scale at start, with a random duration and
 * delay, and starts objects farther along z later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VegetationPoper : MonoBehaviour
{
    public AnimationCurve curve;

    private TweenScale tweenScale;

    public float MinRndDuration = 0.1F, MaxRndDuration = 1F;
    public float MinRndDelay = 0.1F, MaxRndDelay = 1F;

    // Use this for initialization
    void Start()
    {
        // A missing tween is added disabled so it does not run before it is configured below.
        if (GetComponent<TweenScale>() == null)
        {
            gameObject.AddComponent<TweenScale>().enabled = false;
        }

        tweenScale = GetComponent<TweenScale>();
        tweenScale.from = Vector3.zero;
        tweenScale.to = transform.localScale;

        tweenScale.duration = Random.Range(MinRndDuration,MaxRndDuration);

        // For z = 95 this gives (95 + 25) / 120 = 1 added to the delay, and any z below -25 is
        // clamped to add nothing.
        float delayZ = (transform.position.z + 25) / 120;
        if (delayZ < 0) {
            delayZ = 0;
        }

        tweenScale.delay = Random.Range(MinRndDelay, MaxRndDelay) + delayZ;

        tweenScale.animationCurve = curve;
        tweenScale.PlayForward();
    }


    public void PlayForward() { tweenScale.PlayForward(); }
    public void PlayReverse() { tweenScale.PlayReverse(); }
}
