/*
 * Fills an options panel's toggles and sliders from speed and invert settings saved in
 * PlayerPrefs, grouped by camera mode. Start loads the saved values into the controls once,
 * through UpdateOption. Speeds are shown as the square root of the stored value, halved. Invert
 * flags are stored as floats and shown as checked only when negative. ResetOption writes 1 to
 * every key and then calls UpdateOption, so the controls show the reset values.
 */
using UnityEngine;

public class InitOptionPanel : MonoBehaviour {

	public UIToggle orbit_invertMovX;
	public UIToggle orbit_invertMovY;
	public UIToggle orbit_invertRotX;
	public UIToggle orbit_invertRotY;
	public UISlider orbit_move;
	public UISlider orbit_zoom;
	public UISlider orbit_rot;

	public UIToggle FP_invertRotX;
	public UIToggle FP_invertRotY;
	public UISlider FP_move;
	public UISlider FP_rot;

	public UIToggle Building_invertRotX;
	public UIToggle Building_invertRotY;
	public UISlider Building_rot;
	public UISlider Building_move;
	public UISlider Building_zoom;

    public UIToggle bulle_invertRotX;
    public UIToggle bulle_invertRotY;
    public UISlider bulle_rot;
    public UISlider bulle_zoom;


    public UIToggle Gal_invertRotX;
    public UIToggle Gal_invertRotY;
    public UISlider Gal_rot;
    public UISlider Gal_zoom;

    /// <summary>
    /// The sign of the stored float is the flag. Any negative value counts as inverted, while 0 and
    /// positive values do not, including the 0 that GetFloat returns for a missing key.
    /// </summary>
    private bool isBelowThanZero(float f)
	{
		return f < 0;
	}

	/// <summary>
	/// The controls are set from PlayerPrefs only in UpdateOption. Values written to PlayerPrefs
	/// later appear only when UpdateOption runs again, as it does at the end of ResetOption.
	/// </summary>
	void Start () {
		UpdateOption ();
	}

	void UpdateOption()
	{
		// With pow at 2, 1/pow is 0.5, so each speed slider gets the square root of the stored
		// value divided by 2. A stored 1 gives 0.5, 4 gives 1, and 0.25 gives 0.25.
		float pow = 2f;
        // A key that was never saved reads as 0, so its slider starts at 0 rather than at the 0.5
        // that ResetOption produces.
        FP_move.value = Mathf.Pow(PlayerPrefs.GetFloat("config_FP_moveSpeed"), 1/pow) / 2;
        FP_rot.value = Mathf.Pow(PlayerPrefs.GetFloat("config_FP_lookSpeed"), 1 / pow) / 2;
        FP_invertRotX.value = isBelowThanZero(PlayerPrefs.GetFloat("config_FP_invertX"));
        FP_invertRotY.value = isBelowThanZero(PlayerPrefs.GetFloat("config_FP_invertY"));

        orbit_move.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Orbit_moveSpeed"), 1 / pow) / 2;
        orbit_rot.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Orbit_lookSpeed"), 1 / pow) / 2;
        orbit_zoom.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Orbit_zoomSpeed"), 1 / pow) / 2;
        orbit_invertMovX.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Orbit_invertMoveX"));
        orbit_invertMovY.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Orbit_invertMoveY"));
        orbit_invertRotX.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Orbit_invertLookX"));
        orbit_invertRotY.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Orbit_invertLookY"));

        Building_move.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Building_moveSpeed"), 1 / pow) / 2;
        Building_rot.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Building_lookSpeed"), 1 / pow) / 2;
        Building_zoom.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Building_zoomSpeed"), 1 / pow) / 2;
        Building_invertRotX.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Building_invertMoveX"));
        Building_invertRotY.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Building_invertMoveY"));

        bulle_rot.value = Mathf.Pow(PlayerPrefs.GetFloat("config_360_lookSpeed"), 1 / pow) / 2;
        bulle_zoom.value = Mathf.Pow(PlayerPrefs.GetFloat("config_360_zoomSpeed"), 1 / pow) / 2;
        bulle_invertRotX.value = isBelowThanZero(PlayerPrefs.GetFloat("config_360_invertLookX"));
        bulle_invertRotY.value = isBelowThanZero(PlayerPrefs.GetFloat("config_360_invertLookY"));


        Gal_rot.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Gal_lookSpeed"), 1 / pow) / 2;
        Gal_zoom.value = Mathf.Pow(PlayerPrefs.GetFloat("config_Gal_zoomSpeed"), 1 / pow) / 2;
        Gal_invertRotX.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Gal_invertLookX"));
        Gal_invertRotY.value = isBelowThanZero(PlayerPrefs.GetFloat("config_Gal_invertLookY"));
    }

	/// <summary>
	/// Each speed is set to 1, which shows as sqrt(1)/2 = 0.5. Each invert flag is set to 1, which
	/// is not below zero, so every invert toggle ends up unchecked.
	/// </summary>
	public void ResetOption()
	{
		PlayerPrefs.SetFloat ("config_FP_moveSpeed", 1);
		PlayerPrefs.SetFloat ("config_FP_lookSpeed", 1);
		PlayerPrefs.SetFloat ("config_FP_invertX", 1);
		PlayerPrefs.SetFloat ("config_FP_invertY", 1);
		
		PlayerPrefs.SetFloat ("config_Orbit_moveSpeed", 1);
		PlayerPrefs.SetFloat ("config_Orbit_lookSpeed", 1);
		PlayerPrefs.SetFloat ("config_Orbit_zoomSpeed", 1);
		PlayerPrefs.SetFloat ("config_Orbit_invertMoveX", 1);
		PlayerPrefs.SetFloat ("config_Orbit_invertMoveY", 1);
		PlayerPrefs.SetFloat ("config_Orbit_invertLookX", 1);
		PlayerPrefs.SetFloat ("config_Orbit_invertLookY", 1);
		
		PlayerPrefs.SetFloat ("config_Building_moveSpeed", 1);
		PlayerPrefs.SetFloat ("config_Building_lookSpeed", 1);
		PlayerPrefs.SetFloat ("config_Building_zoomSpeed", 1);
		PlayerPrefs.SetFloat ("config_Building_invertMoveX", 1);
		PlayerPrefs.SetFloat ("config_Building_invertMoveY", 1);

        PlayerPrefs.SetFloat("config_360_lookSpeed", 1);
        PlayerPrefs.SetFloat("config_360_zoomSpeed", 1);
        PlayerPrefs.SetFloat("config_360_invertLookX", 1);
        PlayerPrefs.SetFloat("config_360_invertLookY", 1);

        PlayerPrefs.SetFloat("config_Gal_lookSpeed", 1);
        PlayerPrefs.SetFloat("config_Gal_zoomSpeed", 1);
        PlayerPrefs.SetFloat("config_Gal_invertLookX", 1);
        PlayerPrefs.SetFloat("config_Gal_invertLookY", 1);

        // Without this refresh the controls would keep showing the values from before the reset,
        // though PlayerPrefs already holds the defaults.
        UpdateOption();
	}
}
