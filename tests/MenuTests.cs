/*
 * Tests the SceneManager with its option panel, slide-out menu and helpers: first-launch settings
 * and their setters, scene changes with fade, loading bar and Escape, the agent that creates a
 * SceneManager, bubble scenes, URLs, quitting, timed scene loads and the sliding menu.
 * Player.SceneLoader receives each scene name that Application.LoadLevel loads, so the tests use
 * it to build that scene's objects. They then advance time with Player.Run and read
 * loadedLevelName, objects found by name and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    // The persistent SceneManager with its slide-out menu, as FirstScene holds it.
    static SceneManager Menu()
    {
        SceneManager manager = Wire(Make<SceneManager>("SceneManager"));
        ScrollMenuManager menu = Wire(Make<ScrollMenuManager>("Menu"));
        menu.gameObject.AddComponent<UIPanel>();
        menu.transform.parent = manager.transform;
        menu.bg.transform.parent = manager.transform;
        return manager;
    }

    static void Scenes()
    {
        // A fade prefab and a Loading progress bar are registered as resources, and the loader
        // hook rebuilds the menu whenever FirstScene loads.
        FadePrefab();
        Resources.Add("Loading", Make<UIProgressBar>("Loading").gameObject);
        Player.SceneLoader = name =>
        {
            if (name == "FirstScene")
                Menu();
        };
        Application.LoadLevel("FirstScene");
    }

    [Fact]
    public void SettingsFirstLaunchAndSetters()
    {
        SceneManager manager = Make<SceneManager>("SceneManager");
        Player.Step();
        // Each Setconfig_ method names a key once Set is cut off, for example
        // config_Orbit_lookSpeed; there are 24, and the first launch stores 1 in each and 10 in
        // FIRSTLAUNCH.
        string[] keys = typeof(SceneManager).GetMethods().Where(m => m.Name.StartsWith("Setconfig_")).Select(m => m.Name.Substring(3)).ToArray();
        Assert.Equal(24, keys.Length);
        Assert.All(keys, key => Assert.Equal(1, PlayerPrefs.GetFloat(key)));
        Assert.Equal(10, PlayerPrefs.GetInt("FIRSTLAUNCH"));

        // The setter stores a mapped value: 1 becomes 4 and 0.25 stays 0.25, and a later
        // SceneManager leaves what is stored alone.
        manager.Setconfig_Orbit_lookSpeed(1);
        Assert.Equal(4, PlayerPrefs.GetFloat("config_Orbit_lookSpeed"));
        Make<SceneManager>("Later");
        Player.Step();
        Assert.Equal(4, PlayerPrefs.GetFloat("config_Orbit_lookSpeed"));
        manager.Setconfig_Orbit_lookSpeed(0.25f);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("config_Orbit_lookSpeed"));
        // A true invert stores -1, and false stores 1.
        manager.Setconfig_Gal_invertLookY(true);
        Assert.Equal(-1, PlayerPrefs.GetFloat("config_Gal_invertLookY"));
        manager.Setconfig_Gal_invertLookY(false);
        Assert.Equal(1, PlayerPrefs.GetFloat("config_Gal_invertLookY"));
    }

    [Fact]
    public void OptionPanelShowsAndResetsTheSettings()
    {
        SceneManager manager = Wire(Make<SceneManager>("SceneManager"));
        InitOptionPanel options = Wire(Make<InitOptionPanel>("Options"));
        // With FIRSTLAUNCH already at 10, these stored values are the ones the panel shows: look
        // speed 4 as slider 1 and invertX -1 as a ticked box.
        PlayerPrefs.SetFloat("config_Orbit_lookSpeed", 4);
        PlayerPrefs.SetFloat("config_FP_invertX", -1);
        PlayerPrefs.SetInt("FIRSTLAUNCH", 10);
        Player.Step();
        Assert.Equal(1, options.orbit_rot.value);
        Assert.True(options.FP_invertRotX.value);
        Assert.False(options.FP_invertRotY.value);

        // ResetOption writes the defaults back: invert 1, and sliders at the middle, 0.5.
        options.ResetOption();
        Assert.Equal(1, PlayerPrefs.GetFloat("config_FP_invertX"));
        Assert.Equal(0.5f, options.orbit_rot.value);
        Assert.Equal(0.5f, options.Gal_zoom.value);
        Assert.False(options.FP_invertRotX.value);

        // The panel starts shown, so the first toggle hides it.
        manager.ToggleOptionPanel();
        Assert.False(manager.OptionPanel.activeSelf);
        manager.ToggleOptionPanel();
        Assert.True(manager.OptionPanel.activeSelf);
        manager.HideOptionPanel();
        Assert.False(manager.OptionPanel.activeSelf);
        manager.ShowOptionPanel();
        Assert.True(manager.OptionPanel.activeSelf);
    }

    [Fact]
    public void ScenesChangeWithFadeLoadingAndEscape()
    {
        Scenes();
        // FirstScene has loaded and rebuilt the menu, which is fully open 1.5 s after OpenMenu.
        Player.Run(0.2f);
        SceneManager manager = Object.FindObjectOfType<SceneManager>();
        ScrollMenuManager menu = manager.GetComponentInChildren<ScrollMenuManager>();
        menu.OpenMenu();
        Player.Run(1.5f);
        Assert.True(menu.bIsOpen);

        // LoadScene records the scene left and loads at once; the menu background goes only on the
        // next frame, and the menu has closed 1.5 s later.
        manager.LoadScene("Maquette");
        Assert.Equal("FirstScene", manager.previousScene);
        Assert.Equal("Maquette", Application.loadedLevelName);
        Assert.True(menu.bg.activeSelf);
        Player.Step();
        Assert.False(menu.bg.activeSelf);
        Player.Run(1.5f);
        Assert.False(menu.bIsOpen);

        // The fade sprite shows white even for a transparent colour, and a LoadScene called during
        // the fade does not take over: FirstScene is loaded after 1.1 s, the fade lasts another
        // 1.1 s, then the background returns with one SceneManager.
        manager.LoadSceneWithFade("FirstScene", new Color());
        Assert.Equal(Color.white, GameObject.Find("Fade").GetComponentInChildren<UISprite>().color);
        manager.LoadScene("Other");
        Player.Run(1.1f);
        Assert.Equal("FirstScene", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Fade"));
        Player.Run(1.1f);
        Assert.Null(GameObject.Find("Fade"));
        Assert.True(menu.bg.activeSelf);
        Assert.Same(manager, Object.FindObjectsOfType<SceneManager>().Single());

        // With waitOffset 1 and the loading bar, the bar stands between 0.2 and 0.3 after 1.5 s
        // while FirstScene is still loaded; 0.6 s later Maquette is up and the bar is gone.
        manager.waitOffset = 1;
        manager.LoadSceneWithFade("Maquette", Color.white, true);
        Player.Run(1.5f);
        Assert.InRange(GameObject.Find("Loading").GetComponent<UIProgressBar>().value, 0.2f, 0.3f);
        Assert.Equal("FirstScene", Application.loadedLevelName);
        Player.Run(0.6f);
        Assert.Equal("Maquette", Application.loadedLevelName);
        Assert.Null(GameObject.Find("Loading"));

        Player.Run(1.1f);
        // Escape returns to the previous scene.
        Input.SetKey(KeyCode.Escape, true);
        Player.Run(1.1f);
        Assert.Equal("FirstScene", Application.loadedLevelName);
    }

    [Fact]
    public void AgentForwardsToTheSceneManagerItMakes()
    {
        // The agent's first LoadScene makes CreatedSceneManager with waitOffset 0.15 but loads
        // nothing that frame; once that manager has run a frame, the next call loads at once.
        Application.LoadLevel("FirstScene");
        Player.SceneLoader = name => Make<SceneManagerAgent>("Agent");
        SceneManagerAgent agent = Make<SceneManagerAgent>("Agent");
        agent.LoadScene("Maquette");
        Assert.Equal("FirstScene", Application.loadedLevelName);
        Player.Step();
        SceneManager created = GameObject.Find("CreatedSceneManager").GetComponent<SceneManager>();
        Assert.Equal(0.15f, created.waitOffset);

        Player.Step();
        agent.LoadScene("Maquette");
        Assert.Equal("Maquette", Application.loadedLevelName);
        Player.Step();
        // The agent made by the new scene knows the scene it came from, and the created
        // SceneManager is still the one found.
        SceneManagerAgent next = Object.FindObjectOfType<SceneManagerAgent>();
        Assert.Equal("FirstScene", next.previousScene);
        Assert.Same(created, Object.FindObjectOfType<SceneManager>());
        next.MyOpenURL("https://example.com/");
        Assert.Equal("https://example.com/", Player.OpenedURLs.Single());
    }

    [Fact]
    public void BubbleSceneShowsItsTextureAndMetaBubbles()
    {
        Scenes();
        Texture2D texture = new Texture2D();
        Resources.Add("BubbleA", texture);
        // Added to the Scenes hook, this builds the Bulle scene: a BubbleManager, four MetaBulle
        // objects and a free-look camera.
        Player.SceneLoader += name =>
        {
            if (name != "Bulle")
                return;
            Wire(Make<BubbleManager>("BubbleManager"));
            foreach (string meta in new[] { "BubbleA", "BubbleB", "FirstScene", "BubbleGallery" })
                new GameObject(meta) { tag = "MetaBulle" };
            Make<CameraFreeMove>("Camera").gameObject.AddComponent<Camera>();
        };
        Player.Step();
        SceneManager manager = Object.FindObjectOfType<SceneManager>();
        manager.waitOffset = 0.15f;

        // The bubble index picks the resource texture for the bubble renderer, and only the
        // MetaBulle objects named BubbleA and FirstScene remain.
        manager.LoadSceneWithFadeAndBubbleIndex("Bulle", Color.white, "BubbleA", true);
        Player.Run(1.5f);
        Assert.Same(texture, Object.FindObjectOfType<BubbleManager>().bubbleRenderer.material.mainTexture);
        string[] metas = GameObject.FindGameObjectsWithTag("MetaBulle").Select(go => go.name).ToArray();
        Assert.Equal(new[] { "BubbleA", "FirstScene" }, metas);

        Player.Run(1.1f);
        // The gallery bubble gives an orthographic camera, a level pitch, field of view 60,
        // sensibility 0.8 and no gyro, and keeps only its own MetaBulle.
        manager.LoadSceneWithFadeAndBubbleIndex("Bulle", Color.white, "BubbleGallery", true);
        Player.Run(1.5f);
        CameraFreeMove look = Object.FindObjectOfType<CameraFreeMove>();
        Assert.True(look.GetComponent<Camera>().orthographic);
        Assert.Equal(15, look.GetComponent<Camera>().orthographicSize);
        Assert.Equal(new[] { 0, 60, 0.8f }, new[] { look.xRotationAngle, look.DummyFieldOfView, look.sensibility });
        Assert.False(look.IsGyroEnabled);
        Assert.Equal(new[] { "BubbleGallery" }, GameObject.FindGameObjectsWithTag("MetaBulle").Select(go => go.name));
    }

    [Fact]
    public void BrochureLinkAndQuit()
    {
        SceneManager manager = Make<SceneManager>("SceneManager");
        // The brochure opens pdf.pdf from the streaming assets folder, and Quit only sets the flag
        // that Player records.
        manager.OpenPlaquette();
        manager.MyOpenURL("https://example.com/");
        Assert.Equal(new[] { "file://" + Application.streamingAssetsPath + "/pdf.pdf", "https://example.com/" }, Player.OpenedURLs);
        Assert.False(Player.QuitRequested);
        manager.Quit();
        Assert.True(Player.QuitRequested);
    }

    [Fact]
    public void TimedSceneChangeWithAndWithoutFade()
    {
        FadePrefab();
        LoadSceneAfterTime loader = Make<LoadSceneAfterTime>("Loader");
        loader.nameScene = "Maquette";
        loader.time = 1;
        // Nothing loads at 0.9 s; by 1.1 s Maquette is loaded and the loader has destroyed itself.
        Player.Run(0.9f);
        Assert.Equal("", Application.loadedLevelName);
        Player.Run(0.2f);
        Assert.Equal("Maquette", Application.loadedLevelName);
        Assert.False(loader);

        loader = Make<LoadSceneAfterTime>("Loader");
        loader.nameScene = "FirstScene";
        loader.time = 0.5f;
        // With fade, the sprite is white, alpha aside, after 0.6 s; the loader outlives the load
        // and goes with the fade 1.1 s later.
        loader.fade = true;
        Player.Run(0.6f);
        Assert.Equal(Color.white, GameObject.Find("Fade").GetComponentInChildren<UISprite>().color with { a = 1 });
        Player.Run(1);
        Assert.Equal("FirstScene", Application.loadedLevelName);
        Assert.True(loader);
        Player.Run(1.1f);
        Assert.Null(GameObject.Find("Fade"));
        Assert.False(loader);
    }

    [Fact]
    public void MenuSlidesOutAndBack()
    {
        ScrollMenuManager menu = Wire(Make<ScrollMenuManager>("Menu"));
        UIPanel panel = menu.gameObject.AddComponent<UIPanel>();
        TweenPosition item = Make<TweenPosition>("Item");
        item.to = new Vector3(0, 50, 0);
        item.enabled = false;
        item.transform.parent = menu.transform;
        Rigidbody sphere = Make<Rigidbody>("Sphere");
        sphere.gameObject.tag = "Sphere";
        sphere.isKinematic = true;
        sphere.transform.parent = menu.transform;
        // The first OpenMenu does not leave the menu open; the second one does.
        menu.OpenMenu();
        Player.Run(1.5f);
        Assert.False(menu.bIsOpen);

        menu.OpenMenu();
        Player.Run(1.5f);
        // Open, the menu sits 250 to the right while its panel clips 250 to the left, the item
        // reaches its tween end and the Sphere-tagged body stops being kinematic.
        Assert.Equal(250, menu.transform.localPosition.x);
        Assert.Equal(-250, panel.clipOffset.x);
        Assert.True(menu.bIsOpen);
        Assert.Equal(new Vector3(0, 50, 0), item.transform.localPosition);
        Assert.False(sphere.isKinematic);

        float height = sphere.transform.localPosition.y;
        // Closing moves the item back to zero, lifts the sphere by Screen.height and makes it
        // kinematic again; toggling once more reopens the menu.
        menu.ToggleMenu();
        Player.Run(1.5f);
        Assert.False(menu.bIsOpen);
        Assert.Equal(Vector3.zero, item.transform.localPosition);
        Assert.Equal(height + Screen.height, sphere.transform.localPosition.y);
        Assert.True(sphere.isKinematic);
        menu.ToggleMenu();
        Player.Run(1.5f);
        Assert.True(menu.bIsOpen);
    }
}
