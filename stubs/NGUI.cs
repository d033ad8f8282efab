// Stand-in for NGUI (the UI package, not on this machine): only what the project's scripts call.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Font trueTypeFont;
}

public class UISprite : UIWidget
{
    float fill = 1;
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
    /// <summary>
    /// This is a plain field here, unlike NGUI, whose alpha clamps to 0..1.
    /// </summary>
    public float alpha = 1;
}

public class UIToggle : MonoBehaviour
{
    /// <summary>
    /// This is a plain field here, so setting it runs no group or onChange logic; in NGUI, setting
    /// value goes through Set, which can turn off the group's other toggles and calls the onChange
    /// delegates.
    /// </summary>
    public bool value;

    public void Set(bool state) { value = state; }
}

public class UIProgressBar : MonoBehaviour
{
    float current;
    public float value { get { return current; } set { current = Mathf.Clamp(value, 0, 1); } }
}

public class UISlider : UIProgressBar { }

// The label shows what is typed.
public class UIInput : MonoBehaviour
{
    string text = "";
    public UILabel label;
    public Color activeTextColor, caretColor, selectionColor;

    public string value
    {
        get { return text; }
        set
        {
            text = value;
            if (label)
                label.text = value;
        }
    }
}

public class UIPopupList : MonoBehaviour
{
    public Color textColor, backgroundColor, highlightColor;
    public Font trueTypeFont;
}

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor, hover, pressed;
}

// What the pointer is over, as the host sets it.
public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static RaycastHit lastHit;
}

// Moves the panel toward the target, shifting its clip offset by the opposite amount.
public class SpringPanel : MonoBehaviour
{
    Vector3 target;
    float strength;

    public static void Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        spring.target = pos;
        spring.strength = strength;
        spring.enabled = true;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, strength * Time.deltaTime);
        if (Vector3.Distance(after, target) < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        GetComponent<UIPanel>().clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
    }
}

// Plays from its start toward its end while enabled, after its delay, then disables itself.
public abstract class UITweener : MonoBehaviour
{
    float factor, startTime;
    bool forward = true, begun;
    public float duration = 1;
    public float delay;
    public AnimationCurve animationCurve;

    void Update()
    {
        if (!begun)
        {
            begun = true;
            startTime = Time.time + delay;
        }
        if (Time.time < startTime)
            return;
        factor = Mathf.Clamp(factor + (forward ? 1 : -1) * (duration > 0 ? Time.deltaTime / duration : 1), 0, 1);
        // The factor is sampled as it is and animationCurve is never applied, unlike NGUI, which
        // passes the factor through that curve.
        Sample(factor);
        if (factor == (forward ? 1 : 0))
            enabled = false;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    void Play(bool playForward)
    {
        forward = playForward;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        begun = false;
        factor = forward ? 0 : 1;
        Sample(factor);
    }

    protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

// Sets the alpha of the widget on its object or below it, else of the panel.
public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;

    protected override void Sample(float t)
    {
        float value = from + (to - from) * t;
        UIWidget widget = GetComponentInChildren<UIWidget>();
        UIPanel panel = GetComponentInChildren<UIPanel>();
        if (widget)
            widget.alpha = value;
        else if (panel)
            panel.alpha = value;
    }
}

public class Spin : MonoBehaviour
{
    public Vector3 rotationsPerSecond = new Vector3(0, 0.1f, 0);

    void Update()
    {
        Vector3 turn = rotationsPerSecond * 360 * Time.deltaTime;
        transform.Rotate(turn.x, turn.y, turn.z);
    }
}
