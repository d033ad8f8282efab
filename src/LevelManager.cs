/*
 * Drives a building browser: at start it gathers each active object carrying AppartType, groups
 * them by type, and hides every level object except the site plan. Slider callbacks turn 0 to 1
 * slider positions into price and surface ranges, update their labels and then call
 * refreshAppartFilter, which activates or deactivates each apartment against the type toggles,
 * those ranges and the feature toggles. ActiveLevel swaps which tagged level is visible,
 * ShowToolPDF fills the tooltip for one named apartment and remembers it, and the PDF methods open
 * a file built from that remembered name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Filled in Start by apartment type 1 to 5; objects with any other type go only into All.
    /// </summary>
    public List<GameObject> AllT1;
    public List<GameObject> AllT2;
    public List<GameObject> AllT3;
    public List<GameObject> AllT4;
    public List<GameObject> AllT5;

    /// <summary>
    /// Every AppartType object found in Start; refreshAppartFilter walks this list, so objects it
    /// deactivates stay reachable for later passes.
    /// </summary>
    public List<GameObject> All;

    /// <summary>
    /// Tags of level objects; each object found under one of these tags in Start goes into
    /// disabledGo, which ActiveLevel then switches between.
    /// </summary>
    public List<string> levelList;
    public List<GameObject> disabledGo;

    public UILabel appartLabel;
    public UILabel appartLabelSurface;
    public UILabel appartLabelType;
    public UILabel appartLabelPrice;
    public UILabel appartLabelStatut;
    public UILabel appartLabelTerrasse;
    public UILabel appartLabelBalcon;
    public UILabel appartLabelGarage;
    public UILabel appartLabelJardin;

    public TweenPosition tweenTooltip;

    public UIToggle ToggleT1;
    public UIToggle ToggleT2;
    public UIToggle ToggleT3;
    public UIToggle ToggleT4;
    public UIToggle ToggleT5;
    public UIToggle ToggleLibre;

    public UIToggle ToggleJardin;
    public UIToggle ToggleGarage;
    public UIToggle ToggleBalcon;
    public UIToggle ToggleTerrasse;

    public UISlider sliderPriceMin;
    public UISlider sliderPriceMax;

    public UISlider sliderSurfaceMin;
    public UISlider sliderSurfaceMax;

    public UILabel minPriceLabel;
    public UILabel maxPriceLabel;

    public UILabel minSurfaceLabel;
    public UILabel maxSurfaceLabel;

    /// <summary>
    /// Slider position 0 maps to the Global minimum and 1 to the Global maximum; e.g. a price
    /// position of 0.5 gives 50000 + 0.5 × 250000 = 175000.
    /// </summary>
    public float GlobalminPrice = 50000;
    public float GlobalmaxPrice = 300000;

    public float GlobalminSurface = 10;
    public float GlobalmaxSurface = 200;

    /// <summary>
    /// Current filter range read by refreshAppartFilter; it holds whatever the inspector set until
    /// a slider refresh or ResetSliders writes it.
    /// </summary>
    public float minPrice;
    public float maxPrice;

    public float minSurface;
    public float maxSurface;

    /// <summary>
    /// Name of the apartment last shown by ShowToolPDF; the PDF methods build the file name from
    /// it, giving just ".pdf" while it is still empty.
    /// </summary>
    private string currentLabel = string.Empty;
    private string pdfmode = string.Empty;

    void Awake(){
    }

    void Start()
    {
        // FindObjectsOfType returns only active objects, so apartments inactive at this point are
        // left out of every list.
        AppartType[] appartTypes = FindObjectsOfType<AppartType>();
        foreach (AppartType appart in appartTypes){
            if (appart.appartType == 1)
                AllT1.Add(appart.gameObject);

            if (appart.appartType == 2)
                AllT2.Add(appart.gameObject);

            if (appart.appartType == 3)
                AllT3.Add(appart.gameObject);

            if (appart.appartType == 4)
                AllT4.Add(appart.gameObject);

            if (appart.appartType == 5)
                AllT5.Add(appart.gameObject);

            All.Add(appart.gameObject);
        }

        // All listed level objects are deactivated first; a tag listed twice adds nothing more,
        // since FindGameObjectsWithTag no longer finds the objects already deactivated.
        foreach (string tag in levelList)
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
            {
                disabledGo.Add(go);
                go.SetActive(false);
            }
        }
        // Then only the objects tagged "Plan de masse" come back, so the site plan is the level
        // shown at start.
        foreach (GameObject go in disabledGo)
        {
            go.SetActive(go.tag == "Plan de masse");
        }
    }

    public void refreshSlider()
    {
        // With the handles in order, each label shows its own slider's value rounded to the
        // nearest thousand with French digit grouping, e.g. 175000 shows as 175 000€.
        if (sliderPriceMin.value <= sliderPriceMax.value)
        {
            minPrice = GlobalminPrice + (sliderPriceMin.value * (GlobalmaxPrice - GlobalminPrice));
            maxPrice = GlobalminPrice + (sliderPriceMax.value * (GlobalmaxPrice - GlobalminPrice));
            minPriceLabel.text = (Mathf.Round(minPrice / 1000) * 1000).ToString("N0", CultureInfo.CreateSpecificCulture("fr-FR")) + "€";
            maxPriceLabel.text = (Mathf.Round(maxPrice / 1000) * 1000).ToString("N0", CultureInfo.CreateSpecificCulture("fr-FR")) + "€";
        }
        else
        {
            // Crossed handles still give a range from the lower to the higher position: min 0.8
            // and max 0.2 give 100000 to 250000, while each label keeps its own handle's value, so
            // the min label reads 250 000€.
            minPrice = GlobalminPrice + (sliderPriceMax.value * (GlobalmaxPrice - GlobalminPrice));
            maxPrice = GlobalminPrice + (sliderPriceMin.value * (GlobalmaxPrice - GlobalminPrice));
            minPriceLabel.text = (Mathf.Round(maxPrice / 1000) * 1000).ToString("N0", CultureInfo.CreateSpecificCulture("fr-FR")) + "€";
            maxPriceLabel.text = (Mathf.Round(minPrice / 1000) * 1000).ToString("N0", CultureInfo.CreateSpecificCulture("fr-FR")) + "€";
        }
        // Every range change re-runs the filter at once.
        refreshAppartFilter();
    }

    public void ResetSliders()
    {
        // Puts the slider positions and the range fields at the full global bounds; this method
        // itself updates neither the labels nor the filter.
        sliderPriceMax.value = 1;
        sliderPriceMin.value = 0;

        sliderSurfaceMax.value = 1;
        sliderSurfaceMin.value = 0;

        minPrice = GlobalminPrice;
        maxPrice = GlobalmaxPrice;
        minSurface = GlobalminSurface;
        maxSurface = GlobalmaxSurface;

    }

    public void refreshSliderSurface()
    {
        // Same mapping for surface, rounded to whole square metres: position 0.5 gives 10 + 0.5 ×
        // 190 = 105, shown as 105m²; crossed handles are ordered as for price.
        if (sliderSurfaceMin.value <= sliderSurfaceMax.value)
        {
            minSurface = GlobalminSurface + (sliderSurfaceMin.value * (GlobalmaxSurface - GlobalminSurface));
            maxSurface = GlobalminSurface + (sliderSurfaceMax.value * (GlobalmaxSurface - GlobalminSurface));
            minSurfaceLabel.text = Mathf.Round(minSurface).ToString() + "m²";
            maxSurfaceLabel.text = Mathf.Round(maxSurface).ToString() + "m²";
        }
        else
        {
            minSurface = GlobalminSurface + (sliderSurfaceMax.value * (GlobalmaxSurface - GlobalminSurface));
            maxSurface = GlobalminSurface + (sliderSurfaceMin.value * (GlobalmaxSurface - GlobalminSurface));
            minSurfaceLabel.text = Mathf.Round(maxSurface).ToString() + "m²";
            maxSurfaceLabel.text = Mathf.Round(minSurface).ToString() + "m²";
        }
        refreshAppartFilter();
    }

    public void refreshAppartFilter()
    {

        // An apartment is shown only when its type toggle is on, its price and surface both lie
        // within the inclusive ranges, and every feature toggle that is on is matched.
        foreach (GameObject go in All)
        {
            bool filterOk = false;



            // Types 1 to 5 must match an enabled toggle; any other type value leaves filterOk
            // false, and the later checks only AND onto it, so such objects always end up hidden.
            filterOk = (go.GetComponent<AppartType>().appartType == 1 && ToggleT1.value);
            filterOk = filterOk || (go.GetComponent<AppartType>().appartType == 2 && ToggleT2.value);
            filterOk = filterOk || (go.GetComponent<AppartType>().appartType == 3 && ToggleT3.value);
            filterOk = filterOk || (go.GetComponent<AppartType>().appartType == 4 && ToggleT4.value);
            filterOk = filterOk || (go.GetComponent<AppartType>().appartType == 5 && ToggleT5.value);
            // With the default bounds minPrice is at least 50000, so an apartment priced 0 does
            // not pass.
            filterOk = filterOk && ((go.GetComponent<AppartType>().appartPrice >= minPrice) && (go.GetComponent<AppartType>().appartPrice <= maxPrice));
            filterOk = filterOk && ((go.GetComponent<AppartType>().appartSurface >= minSurface) && (go.GetComponent<AppartType>().appartSurface <= maxSurface));
            // Each feature toggle restricts only when on: an on toggle requires the feature, an
            // off toggle accepts either.
            filterOk = filterOk && !(ToggleGarage.value && !go.GetComponent<AppartType>().Garage);
            filterOk = filterOk && !(ToggleJardin.value && !go.GetComponent<AppartType>().Jardin);
            // The free-only toggle accepts status 0 or -1 and rejects every other status.
            filterOk = filterOk && !(ToggleLibre.value && go.GetComponent<AppartType>().appartStatut != 0 && go.GetComponent<AppartType>().appartStatut != -1);
            filterOk = filterOk && !(ToggleTerrasse.value && !go.GetComponent<AppartType>().Terrasse);
            filterOk = filterOk && !(ToggleBalcon.value && !go.GetComponent<AppartType>().Balcon);

            if (filterOk)
                go.SetActive(true);
            else
                go.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the level objects whose tag equals value; a value matching no tag hides them all.
    /// </summary>
    public void ActiveLevel(string value)
    {
        foreach (GameObject go in disabledGo)
        {
            go.SetActive(go.tag == value);
        }
    }

    public void ShowToolPDF(string value, bool forceOpen = false)
    {
        // When the pointer is over a UI object with a collider the call does nothing, unless
        // forceOpen is set.
        if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<Collider>() != null && !forceOpen)
        {
        }
        else
        {
            tweenTooltip.PlayForward();
            // GameObject.Find looks the apartment up by name, so value must be the name of an
            // active object carrying AppartType.
            FindObjectOfType<MovieController>().FocusObjectNamedAtZoom(value, 1);
            appartLabel.text = value;
            // A price or surface of 0 is shown as N.C.
            if (GameObject.Find(value).GetComponent<AppartType>().appartPrice != 0)
            {
                appartLabelPrice.text = "prix : " + GameObject.Find(value).GetComponent<AppartType>().appartPrice + " €";
            }
            else
            {
                appartLabelPrice.text = "prix : N.C";
            }

            if (GameObject.Find(value).GetComponent<AppartType>().appartSurface != 0)
            {
                appartLabelSurface.text = "surface : " + GameObject.Find(value).GetComponent<AppartType>().appartSurface + " m²";
            }
            else
            {
                appartLabelSurface.text = "surface : N.C";
            }

            appartLabelType.text = "type : T" + GameObject.Find(value).GetComponent<AppartType>().appartType;

            // Codes 0 to 3 each get their own status wording; any other code, including -1, shows
            // N.C.
            switch (GameObject.Find(value).GetComponent<AppartType>().appartStatut)
            {
                case 0:
                    appartLabelStatut.text = "statut : Libre";
                    break;
                case 1:
                    appartLabelStatut.text = "statut : Optionné";
                    break;
                case 2:
                    appartLabelStatut.text = "statut : Réservé";
                    break;
                case 3:
                    appartLabelStatut.text = "statut : Vendu";
                    break;
                default:
                    appartLabelStatut.text = "statut : N.C";
                    break;
            }

            // bool.ToString gives "True" or "False", which are replaced by oui or non.
            appartLabelBalcon.text = "balcon : " + GameObject.Find(value).GetComponent<AppartType>().Balcon.ToString().Replace("False", "non").Replace("True", "oui");
            appartLabelGarage.text = "garage : " + GameObject.Find(value).GetComponent<AppartType>().Garage.ToString().Replace("False", "non").Replace("True", "oui");
            appartLabelJardin.text = "jardin : " + GameObject.Find(value).GetComponent<AppartType>().Jardin.ToString().Replace("False", "non").Replace("True", "oui");
            appartLabelTerrasse.text = "terrasse : " + GameObject.Find(value).GetComponent<AppartType>().Terrasse.ToString().Replace("False", "non").Replace("True", "oui");

            // Remembered for ShowPDF and DiffusePDF.
            currentLabel = value;
        }
    }

    public void HideToolPDF()
    {
        tweenTooltip.PlayReverse();
    }

    public void Show3DPDF()
    {
        // The 3D prefix lasts only for this one call and is cleared afterwards, so plain calls
        // open the normal file; e.g. with currentLabel A12 this opens 3DA12.pdf in the streaming
        // assets folder.
        pdfmode = "3D";
        ShowPDF();
        pdfmode = string.Empty;
    }

    public void ShowPDF()
    {
        // The path is the streaming assets folder, then pdfmode, then the remembered name, then
        // .pdf, opened through Application.OpenURL.
        Application.OpenURL("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel + ".pdf");
        print("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel + ".pdf");
    }

    public void Diffuse3DPDF()
    {
        // Same prefix handling as Show3DPDF, around DiffusePDF.
        pdfmode = "3D";
        DiffusePDF();
        pdfmode = string.Empty;
    }

    public void DiffusePDF()
    {
        // Builds and opens the same path as ShowPDF, without printing it.
        Application.OpenURL("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel + ".pdf");
    }


}
