/*
 * Checks the 3D model scene components by building them on bare GameObjects and driving frames
 * through Player, with timing taken from the asserts. The camera tests show a switch as a fade:
 * the target view, its info panels, the compass link and the pedestrian camera reset each land at
 * different times. A later switch takes over one that is still running. Floor-plan mode shows one
 * storey, and the facade panel turns it off. Vegetation, planters, time of day, the car and the
 * occluder are each driven through their public toggles and setters and checked against scales,
 * colours, shaders and positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModelTests : SceneTest
{
    /// <summary>
    /// Reads each name in views as a CamManager field by reflection and keeps only those whose
    /// GameObject is active, in views order, so a single-element result means exactly one view is
    /// visible.
    /// </summary>
    static string[] Shown(CamManager cams)
    {
        return views.Where(view => ((GameObject)typeof(CamManager).GetField(view).GetValue(cams)).activeSelf).ToArray();
    }

    [Fact]
    public void CameraViewsSwitchBehindTheFade()
    {
        CamManager cams = Cameras();
        // Set before the first Step, so this is the position the pedestrian camera is later reset
        // to; the (9,9,9) move afterwards gives that reset something to undo.
        cams.PietonCam.transform.position = new Vector3(1, 2, 3);
        Player.Step();
        Assert.Equal(new[] { "FacadeCam" }, Shown(cams));
        cams.PietonCam.transform.position = new Vector3(9, 9, 9);

        // A switch first creates the "Fade" object; the target view is active by 1.1 s, and the
        // Fade object is gone about 2.7 s after the call.
        cams.SetFacadeCamB();
        Assert.NotNull(GameObject.Find("Fade"));
        Player.Run(1.1f);
        Assert.Equal(new[] { "FacadeCamB" }, Shown(cams));
        // Each info panel in InfoManagerToSetAtCameraSwitches gets its own open state on this
        // switch; the expected pattern is tied to the list's order.
        Assert.Equal(new[] { true, false, true, true }, cams.InfoManagerToSetAtCameraSwitches.Select(info => info.bIsOpen));
        Player.Run(0.5f);
        // The compass is linked to FacadeCamB and the pedestrian camera is back at (1,2,3) only
        // once 1.6 s have passed, not when the view first changes at 1.1 s.
        Assert.Same(cams.FacadeCamB.transform, cams.Boussole.GetComponent<ConnectTransform>().connectedTransform);
        Assert.Equal(new Vector3(1, 2, 3), cams.PietonCam.transform.position);
        Player.Run(1.1f);
        Assert.Null(GameObject.Find("Fade"));

        cams.PietonCam.transform.position = new Vector3(9, 9, 9);
        // With false, the pedestrian view is shown but keeps the (9,9,9) it was given rather than
        // going back to (1,2,3).
        cams.SetPietonCam(false);
        Player.Run(2.7f);
        Assert.Equal(new[] { "PietonCam" }, Shown(cams));
        Assert.Equal(new Vector3(9, 9, 9), cams.PietonCam.transform.position);

        cams.SetFacadeCamC();
        Player.Run(0.5f);
        // Called 0.5 s into the switch to FacadeCamC, so the later call wins: only VeilleCam is
        // left shown, and no Fade object remains.
        cams.SetVeilleCam();
        Player.Run(2.7f);
        Assert.Equal(new[] { "VeilleCam" }, Shown(cams));
        Assert.Null(GameObject.Find("Fade"));

        cams.SetFacadeCam();
        Player.Run(0.5f);
        // Deactivating the manager partway through a switch removes the Fade object at once, and a
        // new switch still runs after reactivation.
        cams.gameObject.SetActive(false);
        Assert.Null(GameObject.Find("Fade"));
        cams.gameObject.SetActive(true);
        cams.SetFacadeCamD();
        Player.Run(2.7f);
        Assert.Equal(new[] { "FacadeCamD" }, Shown(cams));
    }

    [Fact]
    public void IdleTimeShowsTheIdleView()
    {
        CamManager cams = Cameras();
        // Holding a key through 12 s keeps the start view. Once input stops, the next 12 s are
        // enough to reach the idle view.
        Input.SetKey(KeyCode.Escape, true);
        Player.Run(12);
        Assert.Equal(new[] { "FacadeCam" }, Shown(cams));

        Input.SetKey(KeyCode.Escape, false);
        Player.Run(12);
        Assert.Equal(new[] { "VeilleCam" }, Shown(cams));
    }

    [Fact]
    public void FacadePanelTurnsFloorPlanModeOff()
    {
        CamManager cams = Cameras();
        ThreeDLevelManager floors = cams.threeDLevelManager;
        floors.cammanager = cams;
        // The floor manager's TweenPosition parts are added after Wire, and the tween targets are
        // set before the first Step, so each toggle below moves to a known target.
        Wire(floors);
        floors.legende.AddComponent<TweenPosition>();
        floors.levelselector.AddComponent<TweenPosition>();
        cams.facadePanelTween.to = new Vector3(-592, 0, 0);
        cams.MinimapPanelTween.to = new Vector3(0, 183, 0);
        Player.Step();

        cams.ToggleFacadePanel();
        Player.Run(1.1f);
        Assert.True(cams.bFacadePanelShown);
        Assert.Equal(new Vector3(-592, 0, 0), cams.facadePanelTween.transform.localPosition);
        cams.ToggleFacadePanel();
        Player.Run(1.1f);
        Assert.False(cams.bFacadePanelShown);
        Assert.Equal(Vector3.zero, cams.facadePanelTween.transform.localPosition);

        // Floor-plan mode is switched on first, so this shows that opening the facade panel turns
        // it off again.
        floors.TogglePDVMode();
        cams.ShowFacadePanel();
        Assert.False(floors.PDVEnabled);
        Assert.True(cams.bFacadePanelShown);

        cams.ToggleMinimapPanel();
        Player.Run(1.1f);
        Assert.Equal(new Vector3(0, 183, 0), cams.MinimapPanelTween.transform.localPosition);
        cams.ToggleMinimapPanel();
        Player.Run(1.1f);
        Assert.False(cams.bMinimapShown);
        Assert.Equal(Vector3.zero, cams.MinimapPanelTween.transform.localPosition);
    }

    [Fact]
    public void FloorPlanModeShowsOneLevel()
    {
        // The unit lists are made at LevelManager.Start, before the floors hide the "Ex" objects.
        LevelManager plan = Wire(Make<LevelManager>("LevelManager"));
        // T2 is on, so the type-2 unit counts as visible when floor-plan mode opens; it is turned
        // off later to check the filter on a level change.
        plan.ToggleT2.value = true;
        ThreeDLevelManager floors = Make<ThreeDLevelManager>("Floors");
        floors.levelManager = plan;
        floors.cammanager = Make<CamManager>("CamManager");
        floors.cammanager.enabled = false;
        Wire(floors);
        floors.legende.AddComponent<TweenPosition>().to = Vector3.one;
        floors.levelselector.AddComponent<TweenPosition>().to = Vector3.one;
        string[] levels = { "RDC", "R+1", "R+2", "R+3", "R+4", "R+5" };
        GameObject[] storeys = levels.Select(level => new GameObject(level) { tag = level }).ToArray();
        AppartType unit = Make<AppartType>("A401");
        unit.appartType = 2;
        unit.gameObject.tag = "R+4Ex";
        GameObject terrace = new GameObject("Terrace") { tag = "R+4Ex" };
        Player.Step();
        Assert.All(storeys, storey => Assert.True(storey.activeSelf));
        Assert.False(unit.gameObject.activeSelf);
        Assert.False(terrace.activeSelf);
        // Outside floor-plan mode the slider does nothing visible and leaves the label empty.
        floors.SetActiveLevelFromSlider(0.5f);
        Assert.Equal("", floors.levelselectorLabel.text);

        // Entering the mode shows storey index 4 (R+4) and hides the one above it. The objects
        // tagged "R+4Ex", which the first Step hid, are shown again.
        floors.TogglePDVMode();
        Assert.True(storeys[4].activeSelf);
        Assert.False(storeys[5].activeSelf);
        Assert.True(unit.gameObject.activeSelf);
        Assert.True(terrace.activeSelf);
        Player.Run(1.1f);
        Assert.Equal(Vector3.one, floors.legende.transform.localPosition);
        Assert.Equal(Vector3.one, floors.levelselector.transform.localPosition);
        plan.ToggleT2.value = false;
        // Reselecting a level applies the type toggles to the units on it: the T2 unit hides,
        // while the terrace, which has no AppartType, stays shown.
        floors.SetActiveLevel(4);
        Assert.False(unit.gameObject.activeSelf);
        Assert.True(terrace.activeSelf);

        // A slider value of 0.5 picks storey 2 and labels it "+2"; storeys above it hide and
        // storeys below stay shown.
        floors.SetActiveLevelFromSlider(0.5f);
        Assert.Equal("+2", floors.levelselectorLabel.text);
        Assert.False(storeys[3].activeSelf);
        Assert.True(storeys[2].activeSelf);

        // Eight presses are more than the six levels, so the level clamps at 5 going up and at -1
        // going down, where even the ground storey is hidden.
        for (int i = 0; i < 8; i++)
            floors.PlusOne();
        Assert.Equal(5, floors.currentLvl);
        Assert.True(storeys[5].activeSelf);
        for (int i = 0; i < 8; i++)
            floors.MinusOne();
        Assert.Equal(-1, floors.currentLvl);
        Assert.False(storeys[0].activeSelf);
    }

    static VegetationPoper Popper(string name, float scale)
    {
        VegetationPoper popper = Make<VegetationPoper>(name);
        popper.transform.localScale = Vector3.one * scale;
        // Equal bounds and no delay give each popper an exact 0.5 s animation, so the one- and
        // three-second waits always land after it ends.
        popper.MinRndDuration = popper.MaxRndDuration = 0.5f;
        popper.MinRndDelay = popper.MaxRndDelay = 0;
        popper.transform.position = new Vector3(0, 0, -25);
        return popper;
    }

    [Fact]
    public void VegetationTogglesWithGroundPanelsAndPlanters()
    {
        PopManager pop = Wire(Make<PopManager>("PopManager"));
        InfoManager[] panels = { pop.bata, pop.batb, pop.batc, pop.batd, pop.bate, pop.batf };
        foreach (InfoManager panel in panels)
            Wire(panel).bIsOpen = true;
        pop.Groundrenderer.material.color = new Color(1, 1, 1, 0);
        VegetationPoper[] poppers = { Popper("Tree", 2), Popper("Bush", 0.5f) };
        GameObject dependant = Make<SwitchActivationWhenPop>("Bench").gameObject;
        MeshRenderer[] planters = "ABCDEF".Select(letter => Make<MeshRenderer>("Planter" + letter)).ToArray();
        // "Planter" is seven characters long, so name[7] is the suffix letter: "PlanterA" gets the
        // tag "JardiniereA".
        foreach (MeshRenderer planter in planters)
            planter.gameObject.tag = "Jardiniere" + planter.name[7];
        Player.Run(1);
        Assert.Equal(Vector3.one * 2, poppers[0].transform.localScale);

        // Hiding the vegetation turns off the dependant object, closes every ground panel and
        // hides every planter at once. The poppers shrink to zero and the ground's alpha goes from
        // 0 to 1.
        pop.TogglePlayAll();
        Assert.False(dependant.activeSelf);
        Assert.All(panels, panel => Assert.False(panel.bIsOpen));
        Assert.All(planters, planter => Assert.False(planter.enabled));
        Player.Run(3);
        Assert.All(poppers, popper => Assert.Equal(Vector3.zero, popper.transform.localScale));
        Assert.Equal(1, pop.Groundrenderer.material.color.a);

        // Showing it again reopens the panels and reactivates the dependant at once. After 3 s
        // each popper is back at its own scale of 2 or 0.5, the ground is transparent and the
        // planters render again.
        pop.TogglePlayAll();
        Assert.True(dependant.activeSelf);
        Assert.All(panels, panel => Assert.True(panel.bIsOpen));
        Player.Run(3);
        Assert.Equal(Vector3.one * 2, poppers[0].transform.localScale);
        Assert.Equal(Vector3.one * 0.5f, poppers[1].transform.localScale);
        Assert.Equal(0, pop.Groundrenderer.material.color.a);
        Assert.All(planters, planter => Assert.True(planter.enabled));
    }

    [Fact]
    public void PlantersHideAtOnceAndShowAfterHalfASecond()
    {
        JardiniereManager planters = Make<JardiniereManager>("Planters");
        MeshRenderer planter = Make<MeshRenderer>("Planter");
        planter.gameObject.tag = "JardiniereA";
        Player.Step();

        // Hiding turns the renderer off in the same call, while showing waits: still off at 0.4 s,
        // on by 0.6 s.
        planters.ToggleJardiniereA();
        Assert.False(planter.enabled);
        planters.ToggleJardiniereA();
        Player.Run(0.4f);
        Assert.False(planter.enabled);
        Player.Run(0.2f);
        Assert.True(planter.enabled);
        Assert.False(planters.IsJardiniereAHidden);
    }

    [Fact]
    public void TimeOfDayFollowsTheSlider()
    {
        TimeController time = Wire(Make<TimeController>("Time"));
        time.minTime = 6;
        time.maxTime = 18;
        SetLabelTime label = Make<SetLabelTime>("Label");
        label.gameObject.AddComponent<UILabel>();
        label.sky = time.sky;
        label.baseText = "Heure : ";

        // The slider maps linearly onto the hour range: 6 + 0.5 × (18 − 6) = 12.
        time.SetTime(0.5f);
        Assert.Equal(12, time.sky.Cycle.Hour);
        Player.Step();
        Assert.Equal("Heure : 12h", label.GetComponent<UILabel>().text);
        // The label keeps only the whole hour, so 13.75 shows as "13h", and it only updates on the
        // next frame.
        time.sky.Cycle.Hour = 13.75f;
        Player.Step();
        Assert.Equal("Heure : 13h", label.GetComponent<UILabel>().text);
    }

    [Fact]
    public void CarDrivesItsCheckpointsOnTheGround()
    {
        Make<Collider>("Ground").size = new Vector3(100, 1, 100);
        MovingCar car = Make<MovingCar>("Car");
        // A zero random speed offset makes the speed, and so the position after one second,
        // repeatable.
        car.randomOffsetSpeed = 0;
        car.transform.position = new Vector3(0, 3, 0);
        car.Checkpoints.Add(new GameObject("First"));
        car.Checkpoints.Add(new GameObject("Second"));
        car.Checkpoints[0].transform.position = new Vector3(0, 0.5f, 10);
        car.Checkpoints[1].transform.position = new Vector3(10, 0.5f, 10);
        Wire(car);
        Spin wheel = Make<Spin>("Wheel");
        wheel.transform.parent = car.transform;

        // Starting at y 3, the car is at y 0.5 after one second, the height of its checkpoints,
        // and still on x 0 while heading for the first one.
        Player.Run(1);
        Assert.Equal(0.5f, car.transform.position.y, 3);
        Assert.Equal(0, car.transform.position.x, 3);
        Assert.InRange(car.transform.position.z, 3, 6);
        Assert.Equal(5 / 4f, wheel.rotationsPerSecond.x, 3);

        Player.Run(2);
        Assert.True(car.transform.position.x > 1);
        Vector3 before = car.transform.position;
        // Steps until one frame moves the car at least one unit, with a 300-frame limit. After the
        // last checkpoint, that jump takes it back to its start near the origin in x and z.
        for (int frame = 0; frame < 300 && Vector3.Distance(before, car.transform.position) < 1; frame++)
        {
            before = car.transform.position;
            Player.Step();
        }
        Assert.InRange(car.transform.position.x, -0.2f, 0.2f);
        Assert.InRange(car.transform.position.z, -0.2f, 0.2f);
    }

    [Fact]
    public void OccluderFadesWhatIsInItsTrigger()
    {
        // The wall starts outside the trigger, so its first entry happens after Start has run.
        Collider trigger = Make<Collider>("Trigger");
        trigger.isTrigger = true;
        TriggerBloquant occluder = trigger.gameObject.AddComponent<TriggerBloquant>();
        MeshRenderer wall = Make<MeshRenderer>("Wall");
        wall.gameObject.AddComponent<Collider>();
        wall.transform.position = new Vector3(10, 0, 0);
        Player.Step();

        wall.transform.position = Vector3.zero;
        Player.Run(0.5f);
        Assert.Same(Shader.Find("Transparent/Diffuse"), wall.material.shader);
        Assert.InRange(wall.material.color.a, 0.4f, 0.6f);

        // After leaving the trigger the wall stays transparent for a while. It is back at full
        // alpha with the "Diffuse" shader one second later.
        wall.transform.position = new Vector3(10, 0, 0);
        Player.Run(0.2f);
        Assert.Same(Shader.Find("Transparent/Diffuse"), wall.material.shader);
        Player.Run(1);
        Assert.Equal(1, wall.material.color.a);
        Assert.Same(Shader.Find("Diffuse"), wall.material.shader);

        wall.transform.position = Vector3.zero;
        Player.Run(0.5f);
        // Disabling the occluder while the wall is faded restores full alpha and the opaque shader
        // at once.
        occluder.enabled = false;
        Assert.Equal(1, wall.material.color.a);
        Assert.Same(Shader.Find("Diffuse"), wall.material.shader);

        occluder.enabled = true;
        wall.transform.position = new Vector3(10, 0, 0);
        Player.Step();
        wall.transform.position = Vector3.zero;
        Player.Run(0.5f);
        wall.transform.position = new Vector3(10, 0, 0);
        Player.Run(0.2f);
        // The same restore happens if the occluder is disabled while the wall is fading back in.
        occluder.enabled = false;
        Assert.Equal(1, wall.material.color.a);
        Assert.Same(Shader.Find("Diffuse"), wall.material.shader);
    }
}
