/*
 * Acts as the one persistent controller for scene changes, control settings and the options panel.
 * On its first run it writes default values for every control setting into PlayerPrefs, then keeps
 * a single instance alive across scene loads. UI callbacks store slider and toggle values under
 * the same keys those defaults use. Scene changes go through guarded methods that close the scroll
 * menu, record the current scene in previousScene and, for the fade variants, run a coroutine that
 * fades a persistent overlay in, swaps the scene (optionally behind a timed loading bar) and fades
 * it out again.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour
{
	ScrollMenuManager smm;
	/// <summary>
	/// True while a fade or URL coroutine runs; every load method and the Escape shortcut return
	/// early while it is set, so a second request cannot start an overlapping transition.
	/// </summary>
	bool bisFading = false;

	public GameObject OptionPanel;
	/// <summary>
	/// Seconds the loading bar spends filling its first half before the asynchronous load even
	/// starts.
	/// </summary>
	public float waitOffset = 5.5f;
	public string previousScene = string.Empty;

	/// <summary>
	/// Exponent applied by every speed setter to the doubled slider value, giving a curve rather
	/// than a straight scale.
	/// </summary>
	float setting_pow = 2f;

	/// <summary>
	/// Stores (value * 2) squared, so a slider at 0.5 gives 1, matching the default Start writes;
	/// 0.25 gives 0.25 and 1 gives 4. The other speed setters use the same formula.
	/// </summary>
	public void Setconfig_FP_moveSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_FP_moveSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_FP_lookSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_FP_lookSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	/// <summary>
	/// Stores -1 when inverted and 1 otherwise, so readers can multiply an axis by the stored
	/// value; every invert setter below follows this rule.
	/// </summary>
	public void Setconfig_FP_invertX (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_FP_invertX", value);
	}

	public void Setconfig_FP_invertY (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_FP_invertY", value);
	}

	public void Setconfig_Orbit_moveSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_Orbit_moveSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Orbit_lookSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_Orbit_lookSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Orbit_zoomSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_Orbit_zoomSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Orbit_invertMoveX (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Orbit_invertMoveX", value);
	}

	public void Setconfig_Orbit_invertMoveY (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Orbit_invertMoveY", value);
	}

	public void Setconfig_Orbit_invertLookX (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Orbit_invertLookX", value);
	}

	public void Setconfig_Orbit_invertLookY (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Orbit_invertLookY", value);
	}

	public void Setconfig_Building_moveSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_Building_moveSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Building_lookSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_Building_lookSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Building_zoomSpeed (float value)
	{
		PlayerPrefs.SetFloat ("config_Building_zoomSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Building_invertMoveX (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Building_invertMoveX", value);
	}

	public void Setconfig_Building_invertMoveY (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Building_invertMoveY", value);
	}

	public void Setconfig_360_lookSpeed(float value)
	{
		PlayerPrefs.SetFloat ("config_360_lookSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_360_zoomSpeed(float value)
	{
		PlayerPrefs.SetFloat ("config_360_zoomSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_360_invertLookX (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_360_invertLookX", value);
	}

	public void Setconfig_360_invertLookY (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_360_invertLookY", value);
	}

	public void Setconfig_Gal_lookSpeed(float value)
	{
		PlayerPrefs.SetFloat ("config_Gal_lookSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Gal_zoomSpeed(float value)
	{
		PlayerPrefs.SetFloat ("config_Gal_zoomSpeed", Mathf.Pow (value * 2, setting_pow));
	}

	public void Setconfig_Gal_invertLookX (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Gal_invertLookX", value);
	}

	public void Setconfig_Gal_invertLookY (bool bvalue)
	{
		float value = 1;
		if (bvalue)
		{
			value = -1;
		}
		PlayerPrefs.SetFloat ("config_Gal_invertLookY", value);
	}

	void Start()
	{

		// The key holds 10 only after this block has run once, so defaults are written on the very
		// first launch and never overwrite later user choices.
		if (PlayerPrefs.GetInt ("FIRSTLAUNCH") != 10)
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
			PlayerPrefs.SetFloat ("config_360_invertLookX", 1);
			PlayerPrefs.SetFloat ("config_360_invertLookY", 1);

			PlayerPrefs.SetFloat("config_Gal_lookSpeed", 1);
			PlayerPrefs.SetFloat("config_Gal_zoomSpeed", 1);
			PlayerPrefs.SetFloat ("config_Gal_invertLookX", 1);
			PlayerPrefs.SetFloat ("config_Gal_invertLookY", 1);

			PlayerPrefs.SetInt("FIRSTLAUNCH", 10);
		}
		smm = this.GetComponentInChildren<ScrollMenuManager> ();
		Application.targetFrameRate = 60;
		// Singleton check: when a copy already survives from an earlier scene, this newer one
		// finds more than one instance and destroys its own object.
		SceneManager[] sm = Object.FindObjectsOfType (typeof(SceneManager)) as SceneManager[];
		
		if (sm.Length > 1) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad (gameObject);


	}
	
	public void ToggleOptionPanel()
	{
		OptionPanel.SetActive (!OptionPanel.activeSelf);
	}
	
	public void HideOptionPanel()
	{
		OptionPanel.SetActive (false);
	}
	
	public void ShowOptionPanel()
	{
		OptionPanel.SetActive (true);
	}
	
	public void Quit()
	{
		Application.Quit ();
	}

	public void MyOpenURL(string url)
	{
		Application.OpenURL(url);
	}

	void Update () {
		// Escape always returns to the first scene with a white fade, except while a transition is
		// already running.
		if (Input.GetKeyDown (KeyCode.Escape) && !bisFading) {
			LoadSceneWithFade("FirstScene", Color.white);
		}
		// The menu background is shown only in the scene named "FirstScene" and hidden everywhere
		// else, checked each frame so it follows every scene change.
		if(Application.loadedLevelName != "FirstScene" && smm && smm.bg.activeSelf)
			smm.bg.SetActive(false);
		
		if(Application.loadedLevelName == "FirstScene" && smm && !smm.bg.activeSelf)
			smm.bg.SetActive(true);
	}

	public void LoadScene(string name)
	{
		if (bisFading)
			return;
		if(smm)
			smm.CloseMenu();
		// Recorded before loading so the next scene can learn where the player came from.
		previousScene = Application.loadedLevelName;
		Application.LoadLevel (name);
	}

	public void LoadSceneWithFadeAndBubbleIndex(string name, Color color, string textName, bool loading = false)
	{
		if (bisFading)
			return;
		if(smm)
			smm.CloseMenu ();
		// A fully transparent colour, including a default-initialised Color, is replaced by white
		// so the fade is always visible.
		if (color.a == 0f)
		{
			color = Color.white;
		}
		StartCoroutine (LoadSceneWithFadeAndBubbleIndexCor (name, color, textName, loading));
	}

	/// <summary>
	/// Same sequence as LoadSceneWithFadeCor, plus a BubbleManager call once a loading-screen load
	/// completes.
	/// </summary>
	IEnumerator LoadSceneWithFadeAndBubbleIndexCor(string name, Color color, string textName, bool bLoading)
	{
		previousScene = Application.loadedLevelName;
		bisFading = true;
		GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
		fade.transform.position = Vector3.zero;
		// The overlay must survive the scene change so it keeps covering the screen while the new
		// scene appears.
		DontDestroyOnLoad (fade);
		fade.GetComponentInChildren<UISprite> ().color = color;
		TweenAlpha ta = fade.GetComponent<TweenAlpha> ();
		// Waits one tween duration for the fade-in to finish before swapping scenes.
		yield return new WaitForSeconds (ta.duration);
		if (!bLoading)
		{
			Application.LoadLevel (name);
		}
		else
		{
			GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
			loading.transform.position = Vector3.zero;
			DontDestroyOnLoad (loading);
			float timer = Time.time + waitOffset;
			while (Time.time < timer)
			{
				// First half of the bar fills with elapsed time: with waitOffset 5.5, after 2.75 s
				// the value is (1 - 2.75/5.5) / 2 = 0.25.
				loading.GetComponentInChildren<UIProgressBar> ().value = (1f - (timer - Time.time) /waitOffset) / 2f;
				yield return null;
			}
			AsyncOperation async = Application.LoadLevelAsync (name);
			// Activation is held back until progress reaches 0.9, where Unity pauses a load that
			// is not allowed to activate; then it is released.
			async.allowSceneActivation = false;
			while (!async.isDone)
			{
				// Second half maps progress 0 to 0.55 and 0.9 to 1.0, so the bar is full just as
				// activation is allowed.
				loading.GetComponentInChildren<UIProgressBar> ().value = 0.5f + (async.progress + 0.1f)/2f;
				if (async.progress >= 0.9f)
				{
					async.allowSceneActivation = true;
				}
				yield return null;
			}
			Destroy(loading);
			// Runs after the new scene is active, so it finds the BubbleManager of the loaded
			// scene and passes it the text name and the scene just left.
			BubbleManager bm = Object.FindObjectOfType (typeof(BubbleManager)) as BubbleManager;
			bm.InitBubble(textName, previousScene);
		}
		// Reverses the same tween to fade the overlay out, then waits for it before removing the
		// overlay and clearing the flag.
		ta.PlayReverse ();
		yield return new WaitForSeconds (ta.duration);
		Destroy(fade);
		bisFading = false;
	}

	public void OpenPlaquette()
	{
		StartCoroutine (OpenPlaquetteCor ());
	}

	public IEnumerator OpenPlaquetteCor ()
	{
		// Holds the transition flag for one frame while the PDF in StreamingAssets opens, blocking
		// loads and the Escape shortcut during that frame.
		bisFading = true;
		Application.OpenURL ("file://" + Application.streamingAssetsPath + "/pdf.pdf");
		yield return null;
		bisFading = false;
	}

	public void LoadSceneWithFade(string name, Color color, bool loading = false)
	{
		if (bisFading)
			return;
		if(smm)
			smm.CloseMenu ();
		if (color.a == 0f)
		{
			color = Color.white;
		}
		StartCoroutine (LoadSceneWithFadeCor (name, color, loading));
	}

	IEnumerator LoadSceneWithFadeCor(string name, Color color, bool bLoading)
	{
		previousScene = Application.loadedLevelName;
		bisFading = true;
		GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
		fade.transform.position = Vector3.zero;
		DontDestroyOnLoad (fade);
		fade.GetComponentInChildren<UISprite> ().color = color;
		TweenAlpha ta = fade.GetComponent<TweenAlpha> ();
		yield return new WaitForSeconds (ta.duration);
		if (!bLoading)
		{
			Application.LoadLevel (name);
		}
		else
		{
			GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
			loading.transform.position = Vector3.zero;
			DontDestroyOnLoad (loading);
			float timer = Time.time + waitOffset;
			while (Time.time < timer)
			{
				loading.GetComponentInChildren<UIProgressBar> ().value = (1f - (timer - Time.time) /waitOffset) / 2f;
				yield return null;
			}
			AsyncOperation async = Application.LoadLevelAsync (name);
			async.allowSceneActivation = false;
			while (!async.isDone)
			{
				loading.GetComponentInChildren<UIProgressBar> ().value = 0.5f + (async.progress + 0.1f)/2f;
				if (async.progress >= 0.9f)
				{
					async.allowSceneActivation = true;
				}
				yield return null;
			}
			Destroy(loading);
		}
		// Sets the tween's end alpha to fully opaque before reversing, so the fade-out starts from
		// full cover.
		ta.to = 1f;
		ta.PlayReverse ();
		yield return new WaitForSeconds (ta.duration);
		Destroy (fade);
		bisFading = false;
	}
}
