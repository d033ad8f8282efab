/*
 * Keeps one of seven camera GameObjects active and switches between them behind a fade overlay,
 * falling back to the Veille camera after VeilleTime seconds without key input. Start activates
 * the Inspector-chosen mode directly. The Set* methods record cameraMode and start
 * SwicthCameraModeCor unless bisFading shows one is already running. That coroutine fades in,
 * swaps cameras, sets the InfoManager panels, updates the compass, may restore the pedestrian pose
 * and then fades out. The facade and minimap panels slide through TweenPosition, with bool flags
 * recording the last direction played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamManager : MonoBehaviour
{
    /// <summary>
    /// Each mode maps to one of the seven camera GameObjects below; Veille is also the mode Update
    /// falls back to after inactivity.
    /// </summary>
    public enum CameraMode { Facade, FacadeB, FacadeC, FacadeD, Orbital, Pieton, Veille };
    
    /// <summary>
    /// Seconds since the last key input, counted only outside Veille mode.
    /// </summary>
    private float timer;
    /// <summary>
    /// Idle threshold, in seconds, before Update calls SetVeilleCam.
    /// </summary>
    public float VeilleTime = 10;
    public ThreeDLevelManager threeDLevelManager;
    /// <summary>
    /// Order matters: the facade modes pass their index (Facade 0, FacadeB 1, FacadeC 2, FacadeD 3)
    /// to OpenAllTween, so the entry at that position is treated differently from the rest.
    /// </summary>
    public List<InfoManager> InfoManagerToSetAtCameraSwitches;

    public GameObject OrbitalCam;
    public GameObject FacadeCam;
    public GameObject FacadeCamB;
    public GameObject FacadeCamC;
    public GameObject FacadeCamD;
    public GameObject PietonCam;
    public GameObject VeilleCam;
    
    public TweenPosition facadePanelTween;
    public TweenPosition MinimapPanelTween;
    /// <summary>
    /// These record which way each panel tween last played, and the toggles read them. Change them
    /// only through the Show and Hide methods so they stay in step with the tweens.
    /// </summary>
    public bool bFacadePanelShown;
    public bool bMinimapShown;
    public CameraMode cameraMode;

    public GameObject Boussole;

    /// <summary>
    /// True while SwicthCameraModeCor runs. During that time the Set* methods only update
    /// cameraMode and leave the running coroutine to pick it up.
    /// </summary>
    bool bisFading;
    /// <summary>
    /// The most recent fade overlay, kept so OnDisable can destroy it if the coroutine is stopped
    /// mid-fade.
    /// </summary>
    GameObject m_Fade;

    /// <summary>
    /// Pedestrian camera pose captured in Start, before any mode switch moves it, and written back
    /// by SwicthCameraModeCor when resetpos is true.
    /// </summary>
    Vector3 m_FPBasePos = new Vector3();
    Quaternion m_FPBaseRot = new Quaternion();

    public void resetVeilleTimer()
    {
        timer = 0;
    }

    private void Start()
    {
        // get pieton initial position
        if (PietonCam)
        {
            m_FPBasePos = PietonCam.transform.position;
            m_FPBaseRot = PietonCam.transform.rotation;
        }

        // Caps rendering at 60 frames per second for the whole application.
        Application.targetFrameRate = 60;
        // Activates the object for the Inspector-chosen mode at once, with no fade, panel changes
        // or pose reset, and deactivates the other six.
        switch (cameraMode)
        {
            case CameraMode.Facade:
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(true);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.Facade;
                break;
            case CameraMode.FacadeB:
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(true);
                FacadeCamD.SetActive(false);
                FacadeCamC.SetActive(false);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.FacadeB;
                break;
            case CameraMode.FacadeC:
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(true);
                VeilleCam.SetActive(false);
                FacadeCamD.SetActive(false);
                cameraMode = CameraMode.FacadeC;
                break;
            case CameraMode.FacadeD:
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(true);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.FacadeD;
                break;
            case CameraMode.Veille:
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                VeilleCam.SetActive(true);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                cameraMode = CameraMode.Veille;
                break;
            case CameraMode.Orbital:
                OrbitalCam.SetActive(true);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.Orbital;
                break;
            case CameraMode.Pieton:
                OrbitalCam.SetActive(false);
                PietonCam.SetActive(true);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.Pieton;
                break;
        }
    }

    public void SwicthCameraMode()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        Input.GetTouch(0);
    }

    /// <summary>
    /// Each Set* method stores the requested mode first. If a fade is already running, no second
    /// coroutine starts; the running one reads cameraMode only after its fade-in wait, so the last
    /// mode set before then is the one shown.
    /// </summary>
    public void SetFacadeCam()
    {
        cameraMode = CameraMode.Facade;
        if (!bisFading)
        {
            StartCoroutine(SwicthCameraModeCor());
        }
    }
    public void SetFacadeCamB()
    {
        cameraMode = CameraMode.FacadeB;
        if (!bisFading)
        {
            StartCoroutine(SwicthCameraModeCor());
        }
    }
    public void SetFacadeCamC()
    {
        cameraMode = CameraMode.FacadeC;
        if (!bisFading)
        {
            StartCoroutine(SwicthCameraModeCor());
        }
    }
    public void SetFacadeCamD()
    {
        cameraMode = CameraMode.FacadeD;
        if (!bisFading)
        {
            StartCoroutine(SwicthCameraModeCor());
        }
    }
    /// <summary>
    /// resetpos defaults to false here, while the other setters rely on the coroutine's default of
    /// true. So entering Pieton resets the pedestrian pose only for SetPietonCam(true), and every
    /// other switch always resets it.
    /// </summary>
    public void SetPietonCam(bool resetpos = false)
    {
        cameraMode = CameraMode.Pieton;
        if (!bisFading)
        {
            StartCoroutine(SwicthCameraModeCor(resetpos));
        }
    }
    public void SetOrbitalCam()
    {
        cameraMode = CameraMode.Orbital;
        if (!bisFading)
        {
            StartCoroutine(SwicthCameraModeCor());
        }
    }
    public void SetVeilleCam()
    {
        cameraMode = CameraMode.Veille;
        if (!bisFading)
        {
            StartCoroutine(SwicthCameraModeCor());
        }
    }

    private void Update()
    {
        // Example: at 60 frames per second deltaTime is about 0.0167, so with VeilleTime 10 the
        // switch comes after roughly 600 frames with no key held. Holding any key keeps the timer
        // at zero.
        if (cameraMode != CameraMode.Veille) timer += Time.deltaTime;
        if (Input.anyKey) timer = 0;
        if (timer > VeilleTime && cameraMode != CameraMode.Veille)
        {
            // SetVeilleCam sets cameraMode immediately, so the timer stops counting even if a fade
            // is already in progress.
            SetVeilleCam();
            timer = 0;
        }
    }

    public void HideMinimapPanel()
    {
        bMinimapShown = false;
        // The tween is played in the requested direction whatever its current state; the flag
        // alone decides which direction the toggle asks for next.
        MinimapPanelTween.PlayReverse();
    }
    public void ShowMinimapPanel()
    {
        bMinimapShown = true;
        MinimapPanelTween.PlayForward();
    }

    public void ToggleMinimapPanel()
    {
        if (bMinimapShown)
        {
            HideMinimapPanel();
        }
        else
        {
            ShowMinimapPanel();
        }
    }

    public void HideFacadePanel()
    {
        bFacadePanelShown = false;
        facadePanelTween.PlayReverse();
    }
    public void ShowFacadePanel()
    {
        // Opening the facade panel first switches PDV mode off through the level manager if it is
        // on.
        if (threeDLevelManager.PDVEnabled)
        {
            threeDLevelManager.TogglePDVMode();
        }

        bFacadePanelShown = true;
        facadePanelTween.PlayForward();
    }

    public void ToggleFacadePanel()
    {
        if (bFacadePanelShown)
        {
            HideFacadePanel();
        }
        else
        {
            ShowFacadePanel();
        }
    }

    
    // If except is equal to 100, open all tweens. Else close all tween except for the one with the given index
    private void OpenAllTween(int except = 100)
    {
        // With 100, ToggleInfoPanel is called on every entry whose bIsOpen is true, and the rest
        // are left alone. With another index, that entry is toggled only if bIsOpen is true and
        // every other entry only if it is false. Example with three entries and except 1: entries
        // 0 and 2 are toggled when bIsOpen is false, entry 1 when it is true. An index beyond the
        // list sends every entry through the second rule.
        if (except == 100)
        {
            foreach (var elem in InfoManagerToSetAtCameraSwitches)
            {
                if (elem.bIsOpen)
                {
                    elem.ToggleInfoPanel();
                }
            }
        }
        else
        {
            int i = 0;
            foreach (var elem in InfoManagerToSetAtCameraSwitches)
            {
                if (except == i)
                {
                    if (elem.bIsOpen)
                    {
                        elem.ToggleInfoPanel();
                    }
                }
                else
                {
                    if (!elem.bIsOpen)
                    {
                        elem.ToggleInfoPanel();
                    }
                }
                i++;
            }
        }
    }

    /// <summary>
    /// A scene load or switching the manager off ends the fade coroutine, so its overlay is taken
    /// down here and switches are allowed again.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        if (m_Fade)
        {
            Destroy(m_Fade);
        }
        bisFading = false;
    }

    private void UpdateBoussole()
    {
        if (!Boussole)
        {
            return;
        }
        
        // This runs after the new camera object has been activated and the 0.5 s wait, so the
        // compass follows whichever camera Camera.main then resolves to.
        Boussole.GetComponent<ConnectTransform>().connectedTransform = Camera.main.transform;
    }

    private IEnumerator SwicthCameraModeCor(bool resetpos = true)
    {
        // The facade panel is hidden on every switch, including a switch into a facade mode.
        HideFacadePanel();

        // Set before the first yield, so Set* calls made during the fade do not start a second
        // coroutine.
        bisFading = true;

        // Fade
        var fade = m_Fade = Instantiate(Resources.Load("Fade")) as GameObject;
        fade.transform.position = Vector3.zero;
        // Kept across scene loads; OnDisable takes it down if this manager goes first.
        DontDestroyOnLoad(fade);
        // The Fade prefab must carry a TweenAlpha; its duration sets both the fade-in and fade-out
        // waits.
        var ta = fade.GetComponent<TweenAlpha>();

        // A target alpha of 1 fades the overlay to opaque. The cameras are swapped only after that
        // wait, so the cut is hidden.
        ta.to = 1;
        yield return new WaitForSeconds(ta.duration);
        // End Fade

        switch (cameraMode)
        {
            case CameraMode.Facade:

                // Facade modes pass their own index, so their InfoManager is handled apart from
                // the others; the non-facade modes pass 100.
                OpenAllTween(0);

                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(true);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                VeilleCam.SetActive(false);
                FacadeCamD.SetActive(false);
                cameraMode = CameraMode.Facade;

                break;
            case CameraMode.FacadeB:
                OpenAllTween(1);

                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(true);
                VeilleCam.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                cameraMode = CameraMode.FacadeB;
                break;
            case CameraMode.FacadeD:
                OpenAllTween(3);

                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                VeilleCam.SetActive(false);
                FacadeCamD.SetActive(true);
                cameraMode = CameraMode.FacadeD;
                break;
            case CameraMode.FacadeC:
                OpenAllTween(2);

                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(true);
                FacadeCamD.SetActive(false);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.FacadeC;
                break;
            case CameraMode.Orbital:
                OpenAllTween();

                OrbitalCam.SetActive(true);
                if (OrbitalCam)
                {
                    // Runs after SetActive(true), so the orbit script found among the children is
                    // reset on the now-active rig.
                    OrbitalCam.GetComponentInChildren<MouseOrbitCS>().ResetPosition();
                }
                PietonCam.SetActive(false);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.Orbital;
                break;
            case CameraMode.Pieton:
                OpenAllTween();

                OrbitalCam.SetActive(false);
                PietonCam.SetActive(true);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                VeilleCam.SetActive(false);
                cameraMode = CameraMode.Pieton;
                break;
            case CameraMode.Veille:
                OpenAllTween();

                OrbitalCam.SetActive(false);
                PietonCam.SetActive(false);
                VeilleCam.SetActive(true);
                FacadeCam.SetActive(false);
                FacadeCamB.SetActive(false);
                FacadeCamC.SetActive(false);
                FacadeCamD.SetActive(false);
                cameraMode = CameraMode.Veille;
                break;
        }

        // Holds the opaque overlay for half a second after the swap, before the compass update and
        // the fade-out.
        yield return new WaitForSeconds(0.5f);

        UpdateBoussole();

        // True for every switch except a SetPietonCam call made with false or with no argument.
        if (resetpos)
        {
            // set pieton initial position
            PietonCam.transform.position = m_FPBasePos;
            PietonCam.transform.rotation = m_FPBaseRot;
        }

        // Fade
        ta.PlayReverse();
        // Waits for the fade-out to finish before destroying the overlay and clearing bisFading,
        // which lets the next Set* call start a new coroutine.
        yield return new WaitForSeconds(ta.duration);
        Destroy(fade);
        bisFading = false;
        // End Fade
        yield return null;
    }
}
