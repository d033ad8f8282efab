/*
 * Checks the sales plan: price, surface and option filters over AppartType units, the unit card
 * with its PDF links, level selection, the password lock and the search box. Units are tagged with
 * their level name, and LevelManager shows or hides them by that tag, type, status, price and
 * surface. Plan() enables every type toggle and turns off the tooltip tween, so each test starts
 * with nothing filtered out by type. A unit click or a search both fill the card through the same
 * label fields.
 */
using UnityEngine;
using Xunit;

public class SalesPlanTests : SceneTest
{
    /// <summary>
    /// A RectTransform and a Button are added so a test can click the unit through onClick. Status
    /// 0 shows as "Libre", and -1 and a price of 0 show as "N.C".
    /// </summary>
    static AppartType Unit(string name, string level, int type, float price, float surface, int statut)
    {
        AppartType unit = new GameObject(name, typeof(RectTransform), typeof(UnityEngine.UI.Button)).AddComponent<AppartType>();
        unit.gameObject.tag = level;
        unit.appartType = type;
        unit.appartPrice = price;
        unit.appartSurface = surface;
        unit.appartStatut = statut;
        return unit;
    }

    static LevelManager Plan()
    {
        LevelManager plan = Wire(Make<LevelManager>("LevelManager"));
        plan.levelList.AddRange(new[] { "Plan de masse", "RDC", "R+1", "R+2" });
        // The tooltip tween is off here; a test that checks its movement sets a target first.
        plan.tweenTooltip.enabled = false;
        foreach (UIToggle type in new[] { plan.ToggleT1, plan.ToggleT2, plan.ToggleT3, plan.ToggleT4, plan.ToggleT5 })
            type.value = true;
        return plan;
    }

    [Fact]
    public void FilterUnitsBySliderTogglesAndSurface()
    {
        LevelManager plan = Plan();
        AppartType t2 = Unit("A101", "RDC", 2, 150000, 45, 0);
        AppartType t3 = Unit("A105", "R+1", 3, 250000, 70, 3);
        t2.Balcon = true;
        t3.Jardin = true;
        Player.Step();
        // Surface max at 1 stops the surface filter from hiding either unit while prices are
        // tested.
        plan.sliderSurfaceMax.value = 1;
        plan.refreshSliderSurface();

        // The labels match a linear price range from 50 000 to 300 000: a handle at 0.5 gives 50
        // 000 + 0.5 × 250 000 = 175 000, which hides the 250 000 unit. Labels use a narrow
        // no-break space as the thousands separator.
        plan.sliderPriceMax.value = 0.5f;
        plan.refreshSlider();
        Assert.True(t2.gameObject.activeSelf);
        Assert.False(t3.gameObject.activeSelf);
        Assert.Equal("50\u202F000€", plan.minPriceLabel.text);
        Assert.Equal("175\u202F000€", plan.maxPriceLabel.text);

        // Crossed handles: the bounds swap, each label stays with its own handle.
        plan.sliderPriceMin.value = 1;
        plan.refreshSlider();
        // The max handle at 0.5 becomes the lower bound of 175 000 and the min handle at 1 the
        // upper bound of 300 000, so only the 250 000 unit is left.
        Assert.Equal(175000, plan.minPrice);
        Assert.Equal(300000, plan.maxPrice);
        Assert.Equal("300\u202F000€", plan.minPriceLabel.text);
        Assert.False(t2.gameObject.activeSelf);
        Assert.True(t3.gameObject.activeSelf);

        // The "Libre" filter hides the unit with status 3.
        plan.ToggleLibre.value = true;
        plan.refreshAppartFilter();
        Assert.False(t3.gameObject.activeSelf);

        // The sliders are reset first, so only the garden filter decides, and only the unit with
        // Jardin stays.
        plan.ResetSliders();
        plan.ToggleLibre.value = false;
        plan.ToggleJardin.value = true;
        plan.refreshAppartFilter();
        Assert.False(t2.gameObject.activeSelf);
        Assert.True(t3.gameObject.activeSelf);

        plan.ToggleJardin.value = false;
        // The handles cross here too: the range becomes 29 to 58 m², which keeps the 45 m² unit
        // and hides the 70 m² one.
        plan.sliderSurfaceMin.value = 0.25f;
        plan.sliderSurfaceMax.value = 0.1f;
        plan.refreshSliderSurface();
        Assert.Equal("58m²", plan.minSurfaceLabel.text);
        Assert.Equal("29m²", plan.maxSurfaceLabel.text);
        Assert.True(t2.gameObject.activeSelf);
        Assert.False(t3.gameObject.activeSelf);
    }

    [Fact]
    public void UnitButtonShowsItsCardAndTurnsTheOrbit()
    {
        LevelManager plan = Plan();
        MovieController orbit = Orbit();
        AppartType unit = Unit("A101", "RDC", 2, 150000, 45, 0);
        unit.Balcon = true;
        unit.transform.position = new Vector3(10, 0, 10);
        unit.gameObject.AddComponent<MessageSender>().SendMessageTo = plan.gameObject;
        plan.tweenTooltip.to = new Vector3(0, -100, 0);
        Player.Step();
        plan.ActiveLevel("RDC");
        Player.Step();

        // While the pointer is over UI the click is ignored and the card stays empty.
        UICamera.hoveredObject = Make<Collider>("UI").gameObject;
        unit.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal("", plan.appartLabel.text);

        UICamera.hoveredObject = null;
        unit.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal("A101", plan.appartLabel.text);
        Assert.Equal("prix : 150000 €", plan.appartLabelPrice.text);
        Assert.Equal("surface : 45 m²", plan.appartLabelSurface.text);
        Assert.Equal("type : T2", plan.appartLabelType.text);
        Assert.Equal("statut : Libre", plan.appartLabelStatut.text);
        Assert.Equal("balcon : oui", plan.appartLabelBalcon.text);
        Assert.Equal("garage : non", plan.appartLabelGarage.text);
        // The unit is at (10,0,10), at 45 degrees from the z axis, and the orbit dummy turns to
        // that yaw.
        Assert.Equal(45, orbit.dummyTransform.eulerAngles.y, 3);
        Player.Run(1.1f);
        Assert.Equal(new Vector3(0, -100, 0), plan.tweenTooltip.transform.localPosition);

        // Re-showing the card reads the unit's current fields, so the new zero price and -1 status
        // appear as "N.C".
        unit.appartPrice = 0;
        unit.appartStatut = -1;
        plan.ShowToolPDF("A101");
        Assert.Equal("prix : N.C", plan.appartLabelPrice.text);
        Assert.Equal("statut : N.C", plan.appartLabelStatut.text);

        plan.HideToolPDF();
        Player.Run(1.1f);
        Assert.Equal(Vector3.zero, plan.tweenTooltip.transform.localPosition);
    }

    [Fact]
    public void PlanButtonsOpenTheShownUnitsPdf()
    {
        LevelManager plan = Plan();
        Orbit();
        Unit("A101", "RDC", 2, 150000, 45, 0);
        Player.Step();
        plan.ActiveLevel("RDC");
        plan.ShowToolPDF("A101");

        plan.ShowPDF();
        plan.Show3DPDF();
        plan.ShowPDF();
        plan.Diffuse3DPDF();
        // Each call opens a file URL in the streaming assets folder named after the unit shown on
        // the card, with "3D" in front for the 3D views.
        string folder = "file://" + Application.streamingAssetsPath + "/";
        Assert.Equal(new[] { folder + "A101.pdf", folder + "3DA101.pdf", folder + "A101.pdf", folder + "3DA101.pdf" }, Player.OpenedURLs);
    }

    [Fact]
    public void OnlyTheChosenLevelIsShown()
    {
        LevelManager plan = Plan();
        GameObject ground = new GameObject("Ground") { tag = "Plan de masse" };
        GameObject first = Unit("A105", "R+1", 3, 250000, 70, 3).gameObject;
        GameObject other = Unit("A101", "RDC", 2, 150000, 45, 0).gameObject;
        // After Start only the "Plan de masse" objects are shown; units on every level start
        // hidden.
        Player.Step();
        Assert.True(ground.activeSelf);
        Assert.False(first.activeSelf);
        Assert.False(other.activeSelf);

        plan.ActiveLevel("R+1");
        Assert.False(ground.activeSelf);
        Assert.True(first.activeSelf);
        Assert.False(other.activeSelf);
    }

    [Fact]
    public void LockHidesThePlanUntilThePasswordIsGiven()
    {
        LockPlanDeVente planLock = Wire(Make<LockPlanDeVente>("Lock"));
        UIInput input = planLock.gameObject.AddComponent<UIInput>();
        input.label = Make<UILabel>("Label");
        Player.Step();
        Assert.True(planLock.planDeVente.activeSelf);
        // The plan is still visible after the first frame and hidden from the second.
        Player.Step();
        Assert.False(planLock.planDeVente.activeSelf);
        Assert.False(planLock.legende.activeSelf);
        Assert.False(planLock.recherche.activeSelf);

        // An empty entry changes nothing: no error is shown.
        planLock.CheckPass();
        Player.Step();
        Assert.Equal("", input.label.text);

        input.value = "vendre";
        // A wrong entry clears the input at once; the error text appears on the next frame and the
        // plan stays hidden.
        planLock.CheckPass();
        Assert.Equal("", input.value);
        Player.Step();
        Assert.Equal("Mot de passe incorrect", input.label.text);
        Assert.False(planLock.planDeVente.activeSelf);

        input.value = "vente";
        // The accepted entry shows the plan, legend and search at once and destroys the lock,
        // which Unity's null check on the destroyed component confirms.
        planLock.CheckPass();
        Assert.True(planLock.planDeVente.activeSelf);
        Assert.True(planLock.legende.activeSelf);
        Assert.True(planLock.recherche.activeSelf);
        Assert.False(planLock);
    }

    [Fact]
    public void SearchShowsTheUnitOnItsLevel()
    {
        LevelManager plan = Plan();
        Orbit();
        Make<UnityEngine.EventSystems.EventSystem>("EventSystem");
        GameObject a105 = Unit("A105", "R+1", 3, 250000, 70, 3).gameObject;
        GameObject ab205 = Unit("AB205", "R+2", 4, 300000, 90, 0).gameObject;
        RecherchePlanDeVente search = Wire(Make<RecherchePlanDeVente>("Search"));
        search.levelManager = plan.gameObject;
        UIInput input = search.gameObject.AddComponent<UIInput>();
        input.label = Make<UILabel>("Label");
        Player.Step();

        plan.ToggleT3.value = false;
        plan.ToggleGarage.value = true;
        plan.sliderPriceMax.value = 0.2f;
        // Every search resets the type, option and price filters, even one like "a1" that names no
        // unit; such a search keeps the input and shows no level.
        input.value = "a1";
        search.SearchPlanDevente();
        Assert.True(plan.ToggleT3.value);
        Assert.False(plan.ToggleGarage.value);
        Assert.Equal(1, plan.sliderPriceMax.value);
        Assert.Equal("a1", input.value);
        Assert.Equal("", search.popuplistLabel.text);

        input.value = "a105";
        // Lower case still finds "A105": its level is selected and shown in the popup label, the
        // unit becomes the selected UI object and its card is filled. The input is cleared, and
        // the placeholder text comes back on the next frame.
        search.SearchPlanDevente();
        Assert.Equal("R+1", search.popuplistLabel.text);
        Assert.True(a105.activeSelf);
        Assert.False(ab205.activeSelf);
        Assert.Same(a105, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Assert.Equal("A105", plan.appartLabel.text);
        Assert.Equal("", input.value);
        Player.Step();
        Assert.Equal("Recherche...", input.label.text);

        input.value = "AB205";
        // A second search switches to the other unit's level and hides the first unit.
        search.SearchPlanDevente();
        Assert.Equal("R+2", search.popuplistLabel.text);
        Assert.False(a105.activeSelf);
        Assert.Equal("AB205", plan.appartLabel.text);
    }
}
