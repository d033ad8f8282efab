using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's scene, time and input are the host's single state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and builds the few objects its job needs, as the scene
/// file would hold them.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Player.Reset();
    }

    protected static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Gives each unset public field of the component what the scene would hold there: an object
    /// named after the field, carrying the field's component type.
    /// </summary>
    protected static T Wire<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields().Where(f => f.GetValue(component) == null))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(component, new GameObject(field.Name));
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(component, new GameObject(field.Name, field.FieldType).GetComponents<Component>().Last());
        }
        return component;
    }

    /// <summary>
    /// The fake orbit: four levels of low and HD players the size of the image, and the overlay
    /// camera 100 behind its parent.
    /// </summary>
    protected static MovieController Orbit()
    {
        MovieController orbit = Make<MovieController>("Orbit");
        for (int level = 0; level < 4; level++)
        {
            orbit.movie.Add(new GameObject("Low" + level, typeof(RectTransform), typeof(MeshRenderer), typeof(MoviePlayer)).GetComponent<MoviePlayer>());
            orbit.movieHD.Add(new GameObject("HD" + level, typeof(RectTransform), typeof(MeshRenderer), typeof(MoviePlayer)).GetComponent<MoviePlayer>());
        }
        foreach (MoviePlayer player in orbit.movie.Concat(orbit.movieHD))
            player.transform.localScale = new Vector3(orbit.imageWidth, orbit.imageHeight, 1);
        orbit.currentMovieplayer = orbit.movie[0];
        orbit.currentMovieplayerHD = orbit.movieHD[0];
        Wire(orbit);
        new GameObject("OverlayCamera").transform.parent = orbit.NGUIcamParent;
        orbit.NGUIcamParent.GetChild(0).localPosition = new Vector3(0, 0, -100);
        return orbit;
    }

    /// <summary>
    /// The app's Fade prefab: a TweenAlpha from 0 to 1 over a black sprite.
    /// </summary>
    protected static void FadePrefab()
    {
        TweenAlpha fade = Make<TweenAlpha>("Fade");
        fade.from = 0;
        fade.to = 1;
        UISprite sprite = Make<UISprite>("Sprite");
        sprite.color = new Color(0, 0, 0, 1);
        sprite.transform.parent = fade.transform;
        Resources.Add("Fade", fade.gameObject);
    }

    protected static readonly string[] views = { "OrbitalCam", "FacadeCam", "FacadeCamB", "FacadeCamC", "FacadeCamD", "PietonCam", "VeilleCam" };

    /// <summary>
    /// The seven camera objects, four info panels and the compass of the 3D model.
    /// </summary>
    protected static CamManager Cameras()
    {
        FadePrefab();
        CamManager cams = Make<CamManager>("CamManager");
        foreach (string view in views)
        {
            GameObject cam = Make<Camera>(view).gameObject;
            cam.tag = "MainCamera";
            typeof(CamManager).GetField(view).SetValue(cams, cam);
        }
        for (int i = 0; i < 4; i++)
            cams.InfoManagerToSetAtCameraSwitches.Add(Wire(Make<InfoManager>("Info" + i)));
        cams.Boussole = Make<ConnectTransform>("Boussole").gameObject;
        return Wire(cams);
    }
}
