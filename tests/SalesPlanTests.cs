using UnityEngine;
using Xunit;

public class SalesPlanTests : SceneTest
{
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
        plan.sliderSurfaceMax.value = 1;
        plan.refreshSliderSurface();

        plan.sliderPriceMax.value = 0.5f;
        plan.refreshSlider();
        Assert.True(t2.gameObject.activeSelf);
        Assert.False(t3.gameObject.activeSelf);
        Assert.Equal("50\u202F000€", plan.minPriceLabel.text);
        Assert.Equal("175\u202F000€", plan.maxPriceLabel.text);

        // Crossed handles: the bounds swap, each label stays with its own handle.
        plan.sliderPriceMin.value = 1;
        plan.refreshSlider();
        Assert.Equal(175000, plan.minPrice);
        Assert.Equal(300000, plan.maxPrice);
        Assert.Equal("300\u202F000€", plan.minPriceLabel.text);
        Assert.False(t2.gameObject.activeSelf);
        Assert.True(t3.gameObject.activeSelf);

        plan.ToggleLibre.value = true;
        plan.refreshAppartFilter();
        Assert.False(t3.gameObject.activeSelf);

        plan.ResetSliders();
        plan.ToggleLibre.value = false;
        plan.ToggleJardin.value = true;
        plan.refreshAppartFilter();
        Assert.False(t2.gameObject.activeSelf);
        Assert.True(t3.gameObject.activeSelf);

        plan.ToggleJardin.value = false;
        plan.sliderSurfaceMin.value = 0.25f;
        plan.sliderSurfaceMax.value = 0.1f;
        plan.refreshSliderSurface();
        Assert.Equal("58m²", plan.minSurfaceLabel.text);
        Assert.Equal("29m²", plan.maxSurfaceLabel.text);
        Assert.True(t2.gameObject.activeSelf);
        Assert.False(t3.gameObject.activeSelf);
    }
}
