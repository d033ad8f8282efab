// The start: plays the host's part, as the engine would. It registers the Fade prefab of the app's
// Resources, builds the sales-plan scene when Application.LoadLevel names it, then runs the commands
// read from standard input, one a line:
//   <object> <Method> [value]   calls the method through SendMessage, as a wired control does
//   set <object> <value>        sets the object's UIToggle, UISlider or UIInput value
//   wait <seconds>              runs frames
//   show <object>               prints whether the object is active, and its label or input text
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Objects made through Make, by name; reusing a name replaces the entry, and a command naming
    /// an unknown object throws KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // With no parent the object is a root, which Application.LoadLevel destroys unless it was
        // kept on load.
        go.transform.parent = parent;
        named[name] = go;
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static void Main()
    {
        // TweenAlpha sets the first UIWidget on its object or below it, so the black FadeSprite
        // child is what fades from 0 to 1.
        TweenAlpha fade = Make<TweenAlpha>("Fade");
        fade.from = 0;
        fade.to = 1;
        Make<UISprite>("FadeSprite", fade.transform).color = new Color(0, 0, 0, 1);
        // Resources.Add takes the prefab out of the scene, so the scripts see only the copies that
        // Instantiate makes of it.
        Resources.Add("Fade", fade.gameObject);

        // Set before LoadLevel, which calls it at once; any other scene name gives an empty scene.
        Player.SceneLoader = name =>
        {
            if (name == "PlanDeVente")
                BuildSalesPlan();
        };
        Application.LoadLevel("PlanDeVente");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most three words, with the third keeping the rest of the line, so a value may
            // contain spaces.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            // Numbers use the invariant culture, so "0.5" parses on any locale; a missing word
            // throws IndexOutOfRangeException.
            if (words[0] == "wait")
                Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "show")
                Show(named[words[1]]);
            else if (words[0] == "set")
                Set(named[words[1]], words[2]);
            else
                Call(named[words[0]], words[1], words.Length > 2 ? words[2] : null);
        }
    }

    static void BuildSalesPlan()
    {
        Make<SceneManager>("SceneManager");
        Make<UnityEngine.EventSystems.EventSystem>("EventSystem");
        Transform plan = Make("Plan").transform;
        Make("Site", plan).tag = "Plan de masse";

        // Controls and labels are named after the LevelManager fields they fill.
        LevelManager levels = Make<LevelManager>("LevelManager", plan);
        levels.levelList.AddRange(new[] { "Plan de masse", "RDC", "R+1", "R+2" });
        // Each public UIToggle, UISlider or UILabel field gets a new object under Plan named after
        // the field, so commands use field names such as sliderPriceMax.
        foreach (FieldInfo field in typeof(LevelManager).GetFields())
        {
            if (field.FieldType == typeof(UIToggle))
                field.SetValue(levels, Make<UIToggle>(field.Name, plan));
            else if (field.FieldType == typeof(UISlider))
                field.SetValue(levels, Make<UISlider>(field.Name, plan));
            else if (field.FieldType == typeof(UILabel))
                field.SetValue(levels, Make<UILabel>(field.Name, plan));
        }
        // All type toggles start on, and both max sliders start at 1, the top of a UISlider's 0..1
        // range.
        foreach (UIToggle type in new[] { levels.ToggleT1, levels.ToggleT2, levels.ToggleT3, levels.ToggleT4, levels.ToggleT5 })
            type.value = true;
        levels.sliderPriceMax.value = 1;
        levels.sliderSurfaceMax.value = 1;
        levels.minSurface = levels.GlobalminSurface;
        levels.maxSurface = levels.GlobalmaxSurface;
        levels.tweenTooltip = Make<TweenPosition>("Tooltip", plan);
        // A tweener plays whenever it is enabled, so this keeps the tooltip still until
        // PlayForward or PlayReverse.
        levels.tweenTooltip.enabled = false;
        levels.tweenTooltip.to = new Vector3(0, -100, 0);

        // Unit reads named["LevelManager"], so the units must come after LevelManager is made.
        Unit("A101", "RDC", 2, 150000, 45, 0, new Vector3(10, 0, 10), plan).Balcon = true;
        Unit("A105", "R+1", 3, 250000, 70, 3, new Vector3(-10, 0, 10), plan).Jardin = true;
        AppartType ab205 = Unit("AB205", "R+2", 4, 0, 90, 1, new Vector3(0, 0, -10), plan);
        ab205.Terrasse = true;
        ab205.Garage = true;

        // The fake orbit: a low and an HD player for each of four levels, the size of the image.
        MovieController orbit = Make<MovieController>("Orbit");
        // Four levels, as in levelList; each index pairs a low and an HD player, and the first
        // pair starts as current.
        for (int level = 0; level < 4; level++)
        {
            orbit.movie.Add(Movie("Low" + level, orbit));
            orbit.movieHD.Add(Movie("HD" + level, orbit));
        }
        orbit.currentMovieplayer = orbit.movie[0];
        orbit.currentMovieplayerHD = orbit.movieHD[0];
        orbit.NGUIcamParent = Make("OverlayCameraParent").transform;
        Make("OverlayCamera", orbit.NGUIcamParent).transform.localPosition = new Vector3(0, 0, orbit.minZNGUICam);
        orbit.tagTransform = Make("OrbitTag").transform;
        orbit.dummyTransform = Make("OrbitDummy").transform;

        RecherchePlanDeVente search = Make<RecherchePlanDeVente>("Search");
        // The UIInput copies each value into its label, so text set on Search shows in
        // SearchLabel; Password below works the same way.
        search.gameObject.AddComponent<UIInput>().label = Make<UILabel>("SearchLabel", search.transform);
        search.levelManager = levels.gameObject;
        search.popuplistLabel = Make<UILabel>("LevelLabel", plan);

        LockPlanDeVente planLock = Make<LockPlanDeVente>("Password");
        planLock.gameObject.AddComponent<UIInput>().label = Make<UILabel>("PasswordLabel", planLock.transform);
        planLock.planDeVente = plan.gameObject;
        planLock.legende = Make("Legend");
        planLock.recherche = search.gameObject;
    }

    // A unit's button on the plan, named like the unit and tagged with its level.
    static AppartType Unit(string name, string level, int type, float price, float surface, int statut, Vector3 position, Transform plan)
    {
        // Named like the unit so commands can reach it, and tagged with its level, which is an
        // entry of levelList.
        AppartType unit = Make<AppartType>(name, plan);
        unit.gameObject.tag = level;
        unit.transform.position = position;
        unit.appartType = type;
        unit.appartPrice = price;
        unit.appartSurface = surface;
        unit.appartStatut = statut;
        unit.gameObject.AddComponent<Button>();
        unit.gameObject.AddComponent<MessageSender>().SendMessageTo = named["LevelManager"];
        return unit;
    }

    static MoviePlayer Movie(string name, MovieController orbit)
    {
        MoviePlayer movie = Make<MoviePlayer>(name);
        movie.gameObject.AddComponent<MeshRenderer>();
        movie.transform.localScale = new Vector3(orbit.imageWidth, orbit.imageHeight, 1);
        return movie;
    }

    static void Call(GameObject target, string method, string value)
    {
        // Looks up the method on the first MonoBehaviour that has it, only to learn its parameter
        // type; an unknown name makes First throw, and an overloaded name makes GetMethod throw.
        MethodInfo called = target.GetComponents<MonoBehaviour>().Select(behaviour => behaviour.GetType().GetMethod(method)).First(m => m != null);
        // The text is converted to that type, so "2" reaches an int parameter as 2; with no value,
        // null is sent.
        target.SendMessage(method, value == null ? null : Convert.ChangeType(value, called.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture));
    }

    static void Set(GameObject target, string value)
    {
        // Toggle is checked first, then slider, then input; bool.Parse ignores case, and a slider
        // clamps, so 1.5 becomes 1.
        if (target.GetComponent<UIToggle>())
            target.GetComponent<UIToggle>().value = bool.Parse(value);
        else if (target.GetComponent<UISlider>())
            target.GetComponent<UISlider>().value = float.Parse(value, CultureInfo.InvariantCulture);
        else
            target.GetComponent<UIInput>().value = value;
    }

    static void Show(GameObject target)
    {
        // An input's value wins over a label's text; an object with neither shows an empty text.
        string text = target.GetComponent<UIInput>() ? target.GetComponent<UIInput>().value : target.GetComponent<UILabel>() ? target.GetComponent<UILabel>().text : "";
        // activeInHierarchy counts the parents, so an object under an inactive parent shows as
        // inactive.
        Console.WriteLine(target.name + (target.activeInHierarchy ? " (active): " : " (inactive): ") + text);
    }
}
