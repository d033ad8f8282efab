using UnityEngine;

/// <summary>
/// A building's info panel, slid in and out by its TweenPosition as CamManager does with the facade
/// panel.
/// </summary>
public class InfoManager : MonoBehaviour
{
    public bool bIsOpen;
    public TweenPosition infoPanelTween;

    public void OpenInfoPanel()
    {
        bIsOpen = true;
        infoPanelTween.PlayForward();
    }

    public void CloseInfoPanel()
    {
        bIsOpen = false;
        infoPanelTween.PlayReverse();
    }

    public void ToggleInfoPanel()
    {
        if (bIsOpen)
        {
            CloseInfoPanel();
        }
        else
        {
            OpenInfoPanel();
        }
    }
}
