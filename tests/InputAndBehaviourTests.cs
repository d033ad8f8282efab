/*
 * Drives the UI and small behaviours frame by frame: touches sent through TouchScriptInputModule
 * to UGUI buttons and drag handlers, a mailto and a video URL, theme colours and fonts, sliding
 * panels, and single-purpose behaviours. Touch sets one touch and steps one frame, so each phase
 * of a gesture arrives in its own frame; the tests then compare event sequences, colours, the URLs
 * Player records, and transforms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InputAndBehaviourTests : SceneTest
{
    /// <summary>
    /// Records the drag callbacks it receives, in order, so a test can compare the exact sequence.
    /// </summary>
    class DragTarget : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        public List<string> received = new List<string>();

        public void OnBeginDrag(PointerEventData eventData) { received.Add("begin"); }
        public void OnDrag(PointerEventData eventData) { received.Add("drag"); }
        public void OnEndDrag(PointerEventData eventData) { received.Add("end"); }
        public void OnDrop(PointerEventData eventData) { received.Add("drop"); }
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
        Player.Step();
    }

    // A touch that begins at one point and ends at another, then lifts.
    static void Swipe(float x, float y, float toX, float toY)
    {
        Touch(TouchPhase.Began, x, y);
        Touch(TouchPhase.Moved, toX, toY);
        Touch(TouchPhase.Ended, toX, toY);
        // A frame with no touches follows the lift, so the next gesture starts from an empty touch
        // list.
        Input.SetTouches();
        Player.Step();
    }

    /// <summary>
    /// A named 50 by 50 RectTransform placed at (x, y), used as the touch target at that point.
    /// </summary>
    static RectTransform Rect(string name, float x, float y)
    {
        RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.position = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(50, 50);
        return rect;
    }

    [Fact]
    public void TouchesClickAndDragTheUi()
    {
        // The TouchManager and the TouchScriptInputModule on the EventSystem carry the touches
        // below to the UGUI handlers.
        Make<TouchScript.TouchManager>("TouchManager");
        Make<EventSystem>("EventSystem").gameObject.AddComponent<TouchScriptInputModule>();
        Button button = Rect("Button", 100, 100).gameObject.AddComponent<Button>();
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        DragTarget dragged = Rect("Slider", 400, 400).gameObject.AddComponent<DragTarget>();
        Player.Step();

        // A 3-pixel move still counts as a click; a swipe of 200 pixels on each axis does not.
        Swipe(100, 100, 103, 100);
        Assert.Equal(1, clicks);
        Swipe(100, 100, 300, 300);
        Assert.Equal(1, clicks);

        // A 5-pixel move starts no drag; at 20 pixels begin and the first drag arrive in the same
        // frame.
        Touch(TouchPhase.Began, 400, 400);
        Touch(TouchPhase.Moved, 405, 400);
        Assert.Empty(dragged.received);
        Touch(TouchPhase.Moved, 420, 400);
        Assert.Equal(new[] { "begin", "drag" }, dragged.received);
        // Lifting over the dragged object gives it drop before end.
        Touch(TouchPhase.Ended, 420, 400);
        Assert.Equal(new[] { "begin", "drag", "drop", "end" }, dragged.received);

        // Ending a drag over another target gives only that target a drop, and no click is
        // counted.
        DragTarget dropZone = Rect("DropZone", 500, 400).gameObject.AddComponent<DragTarget>();
        Swipe(400, 400, 500, 400);
        Assert.Equal(new[] { "drop" }, dropZone.received);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void ContactMailOpensAnEscapedMailto()
    {
        // Spaces, the colon, the at sign and the line break must come out as %20, %3A, %40 and
        // %0A, never as plus signs.
        Make<mono_gmail>("Mail").SendMail("contact@promoter.example", "Jean Dupont", "jean@example.com", "Bonjour");
        string url = Player.OpenedURLs.Single();
        Assert.StartsWith("mailto:contact@promoter.example?subject=Jean%20Dupont%20vous%20contacte", url);
        Assert.EndsWith("&body=mon%20adresse%20mail%20%3A%20jean%40example.com%0ABonjour", url);
        Assert.DoesNotContain("+", url);
    }

    [Fact]
    public void VideoOpensTheMovieFile()
    {
        // The video is opened as a file URL inside the streaming assets folder.
        Make<VideoManager>("Video").PlayVideo1();
        Assert.Equal("file://" + Application.streamingAssetsPath + "/lomme.mp4", Player.OpenedURLs.Single());
    }

    /// <summary>
    /// Makes an object named after T with that component and adds ApplyTemplateSettings with the
    /// given colour type.
    /// </summary>
    static ApplyTemplateSettings Themed<T>(ApplyTemplateSettings.ColorType colorType) where T : Component
    {
        ApplyTemplateSettings themed = Make<T>(typeof(T).Name).gameObject.AddComponent<ApplyTemplateSettings>();
        themed.colorType = colorType;
        return themed;
    }

    [Fact]
    public void ThemeColoursAndFontsTheUi()
    {
        TemplateManager theme = Make<TemplateManager>("Theme");
        theme.mainColor = new Color(1, 0, 0, 1);
        theme.secondaryColor = new Color(0, 1, 0, 1);
        theme.backgroundColor = new Color(0, 0, 1, 1);
        theme.boldFont = new Font();
        ApplyTemplateSettings label = Themed<UILabel>(ApplyTemplateSettings.ColorType.Main);
        label.fontType = ApplyTemplateSettings.FontType.Bold;
        UISprite sprite = Themed<UISprite>(ApplyTemplateSettings.ColorType.Secondary).GetComponent<UISprite>();
        // The alpha of 0.5 set here is expected to survive theming, so the secondary green comes
        // out as (0, 1, 0, 0.5).
        sprite.alpha = 0.5f;
        Button button = Themed<Button>(ApplyTemplateSettings.ColorType.Main).GetComponent<Button>();
        // Each button state keeps its own alpha, so pressed becomes the main red at 0.3 and
        // disabled at 0.4.
        button.colors = new ColorBlock { normalColor = new Color(1, 1, 1, 0.1f), highlightedColor = new Color(1, 1, 1, 0.2f), pressedColor = new Color(1, 1, 1, 0.3f), disabledColor = new Color(1, 1, 1, 0.4f) };
        MeshRenderer mesh = Themed<MeshRenderer>(ApplyTemplateSettings.ColorType.Background).GetComponent<MeshRenderer>();
        mesh.material.color = new Color(1, 1, 1, 0.5f);
        // The popup list takes the secondary colour for its text and the background colour for its
        // background and highlight.
        UIPopupList popup = Themed<UIPopupList>(ApplyTemplateSettings.ColorType.Background).GetComponent<UIPopupList>();
        // The input gets the main colour for text and caret, and the background colour for its
        // selection and its sprite.
        UIInput input = Themed<UIInput>(ApplyTemplateSettings.ColorType.Main).GetComponent<UIInput>();
        input.gameObject.AddComponent<UISprite>();
        // Two UIButtons on one object: the one tweening the label gets main, main, background, and
        // the one tweening the sprite gets background, background, main.
        ApplyTemplateSettings buttons = Themed<UIButton>(ApplyTemplateSettings.ColorType.Main);
        UIButton onLabel = buttons.GetComponent<UIButton>();
        onLabel.tweenTarget = label.gameObject;
        UIButton onSprite = buttons.gameObject.AddComponent<UIButton>();
        onSprite.tweenTarget = sprite.gameObject;
        Player.Step();

        Assert.Equal(theme.mainColor, label.GetComponent<UILabel>().color);
        Assert.Same(theme.boldFont, label.GetComponent<UILabel>().trueTypeFont);
        Assert.Equal(new Color(0, 1, 0, 0.5f), sprite.color);
        Assert.Equal(new Color(1, 0, 0, 0.3f), button.colors.pressedColor);
        Assert.Equal(new Color(1, 0, 0, 0.4f), button.colors.disabledColor);
        Assert.Equal(new Color(0, 0, 1, 0.5f), mesh.material.color);
        Assert.Equal(new[] { theme.secondaryColor, theme.backgroundColor, theme.backgroundColor }, new[] { popup.textColor, popup.backgroundColor, popup.highlightColor });
        Assert.Equal(new[] { theme.mainColor, theme.mainColor, theme.backgroundColor, theme.backgroundColor }, new[] { input.activeTextColor, input.caretColor, input.selectionColor, input.GetComponent<UISprite>().color });
        Assert.Equal(new[] { theme.mainColor, theme.mainColor, theme.backgroundColor }, new[] { onLabel.defaultColor, onLabel.hover, onLabel.pressed });
        Assert.Equal(new[] { theme.backgroundColor, theme.backgroundColor, theme.mainColor }, new[] { onSprite.defaultColor, onSprite.hover, onSprite.pressed });

        // An input with no sprite of its own is still themed, its UIButton taking the main colour
        // as default.
        ApplyTemplateSettings bareInput = Themed<UIInput>(ApplyTemplateSettings.ColorType.Main);
        bareInput.gameObject.AddComponent<UIButton>().tweenTarget = label.gameObject;
        Player.Step();
        Assert.Equal(theme.mainColor, bareInput.GetComponent<UIButton>().defaultColor);

        // With the TemplateManager destroyed, a newly themed label keeps its plain white.
        Object.Destroy(theme.gameObject);
        UILabel plain = Themed<UILabel>(ApplyTemplateSettings.ColorType.Main).GetComponent<UILabel>();
        Player.Step();
        Assert.Equal(Color.white, plain.color);
    }

    [Fact]
    public void PanelsSlideFromWhereTheyStart()
    {
        Component[] sliders = { Make<initFacadeWidgetTweener>("Facade"), Make<initMinimapTweener>("Minimap"), Make<initToolTipTweener>("Tooltip"), Make<initToolTipTweener>("Tooltip3D") };
        ((initToolTipTweener)sliders[3]).Is3DEnabled = true;
        foreach (Component slider in sliders)
        {
            slider.transform.localPosition = new Vector3(10, 20, 0);
            slider.gameObject.AddComponent<TweenPosition>().enabled = false;
        }
        Player.Step();

        // Each end is the start shifted by a fixed amount: Facade x by -592, Minimap y by +183,
        // Tooltip y by -100 and the 3D tooltip y by -150.
        Vector3[] ends = { new Vector3(-582, 20, 0), new Vector3(10, 203, 0), new Vector3(10, -80, 0), new Vector3(10, -130, 0) };
        Assert.Equal(ends, sliders.Select(slider => slider.GetComponent<TweenPosition>().to));
        // Every tween starts from where its panel was placed.
        Assert.All(sliders, slider => Assert.Equal(new Vector3(10, 20, 0), slider.GetComponent<TweenPosition>().from));
    }

    [Fact]
    public void SmallBehavioursDoTheirOneThing()
    {
        UISprite fill = Make<UISprite>("Fill");
        fill.fillAmount = 0;
        fill.gameObject.AddComponent<AutoFill>();
        AutoRotate spinner = Make<AutoRotate>("Spinner");
        spinner.scrollSpeed = 90;
        BlockRotation upright = Make<BlockRotation>("Upright");
        upright.transform.rotation = Quaternion.Euler(30, 40, 50);
        Animator runner = Make<Animator>("Runner");
        runner.SetFloat("Runspeed", 2);
        runner.transform.rotation = Quaternion.Euler(0, 90, 0);
        runner.gameObject.AddComponent<RootMotionScript>();
        ProbeActivator probes = Make<MeshRenderer>("Probes").gameObject.AddComponent<ProbeActivator>();
        probes.activate = true;
        Transform plain = new GameObject("Plain").transform;
        plain.parent = probes.transform;
        Make<MeshRenderer>("Leaf").transform.parent = plain;
        UILabel label = Make<UILabel>("Label");
        label.transform.parent = new GameObject("Panel").transform;
        label.transform.parent.parent = new GameObject("Building A").transform;
        label.gameObject.AddComponent<LabelGetGrandParentName>();
        MyDestroy doomed = Make<MyDestroy>("Doomed");
        MeshFilter mesh = Make<MeshFilter>("Mesh");
        mesh.mesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.forward };
        mesh.mesh.normals = new[] { Vector3.up, Vector3.up, Vector3.forward };
        mesh.mesh.uv = new Vector2[3];
        mesh.mesh.triangles = new[] { 0, 1, 2 };
        mesh.gameObject.AddComponent<revertFace>();

        Player.Run(1);
        // One second fills the sprite halfway; by 3.5 s it is full and stays at 1.
        Assert.Equal(0.5f, fill.fillAmount, 2);
        // The upright object keeps only its yaw of 40.
        Assert.Equal(new Vector3(0, 40, 0), Round(upright.transform.eulerAngles));
        // Facing +x with Runspeed 2, the runner moves about 2.8 units along x in one second.
        Assert.Equal(new Vector3(2.8f, 0, 0), Round(runner.transform.position * 10) / 10);
        // Light probes are on for every MeshRenderer under the activator, including the one below
        // a child that has no renderer.
        Assert.All(probes.GetComponentsInChildren<MeshRenderer>(), renderer => Assert.True(renderer.useLightProbes));
        // The label shows its grandparent's name.
        Assert.Equal("Building A", label.text);
        // revertFace appends a reversed copy of each triangle on duplicated vertices with negated
        // normals, so triangle 0, 1, 2 gains 3, 5, 4.
        Assert.Equal(new[] { 0, 1, 2, 3, 5, 4 }, mesh.mesh.triangles);
        Assert.Equal(new[] { Vector3.up, Vector3.up, Vector3.forward, -Vector3.up, -Vector3.up, -Vector3.forward }, mesh.mesh.normals);
        Assert.Equal(mesh.mesh.vertices.Take(3), mesh.mesh.vertices.Skip(3));

        // At 90 degrees per second half a second adds 45 to the yaw, while the spinner stays
        // upright and its local position is reset to zero.
        float yaw = spinner.transform.eulerAngles.y;
        spinner.transform.localPosition = Vector3.one;
        Player.Run(0.5f);
        Assert.Equal((yaw + 45) % 360, spinner.transform.eulerAngles.y, 1);
        Assert.Equal(Vector3.up, Round(spinner.transform.up));
        Assert.Equal(Vector3.zero, spinner.transform.localPosition);
        Player.Run(2);
        Assert.Equal(1, fill.fillAmount);

        // The object reads as destroyed right after the call, before any further frame, and can no
        // longer be found by name.
        doomed.MyDestroyGameObject();
        Assert.False(doomed.gameObject);
        Assert.Null(GameObject.Find("Doomed"));
    }

    /// <summary>
    /// Rounds each component to a whole number so small float errors do not fail equality; callers
    /// scale by 10 first to keep one decimal.
    /// </summary>
    static Vector3 Round(Vector3 v)
    {
        return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
    }
}
