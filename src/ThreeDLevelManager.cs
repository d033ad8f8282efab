/*
 * Shows or hides the building's floors in a scene by toggling tagged GameObjects. Start fills one
 * list per floor (0 to 5) by tag, plus one "Ex" list per floor. SetActiveLevel is the single place
 * that applies visibility: base floors are shown cumulatively up to the chosen level, while Ex
 * objects appear only on exactly that floor and only if levelManager's type toggles allow them.
 * The slider, PlusOne/MinusOne and TogglePDVMode all change the level and then call
 * SetActiveLevel. Filling the lists happens only in Start, so objects tagged later are not
 * tracked.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThreeDLevelManager : MonoBehaviour {

	public LevelManager levelManager;
	public CamManager cammanager;
	public List<GameObject> R5Go = new List<GameObject>();
	public List<GameObject> R4Go = new List<GameObject>();
	public List<GameObject> R3Go = new List<GameObject>();
	public List<GameObject> R2Go = new List<GameObject>();
	public List<GameObject> R1Go = new List<GameObject>();
	public List<GameObject> R0Go = new List<GameObject>();

	public List<GameObject> R5GoEx = new List<GameObject>();
	public List<GameObject> R4GoEx = new List<GameObject>();
	public List<GameObject> R3GoEx = new List<GameObject>();
	public List<GameObject> R2GoEx = new List<GameObject>();
	public List<GameObject> R1GoEx = new List<GameObject>();
	public List<GameObject> R0GoEx = new List<GameObject>();

	/// <summary>
	/// Level used by PlusOne and MinusOne. The slider also sets it, but TogglePDVMode does not.
	/// </summary>
	public int currentLvl;

	public bool PDVEnabled;

	public GameObject legende;
	public GameObject levelselector;
	/// <summary>
	/// Together with minlevel, this bounds currentLvl. At -1, no list passes its test, so every
	/// tracked object is hidden.
	/// </summary>
	public int maxlevel = 5;
	public int minlevel = -1;

	/// <summary>
	/// Slider level that TogglePDVMode restores when the mode is switched on.
	/// </summary>
	int lastlevel;
	public UILabel levelselectorLabel;

	public void TogglePDVMode(){
		// Switching on closes the facade panel if it is open, returns to the slider's last level
		// and slides the legend and selector in. Switching off shows maxlevel and slides them
		// back.
		if (!PDVEnabled) {
			if (cammanager.bFacadePanelShown) {
				cammanager.HideFacadePanel ();
			}
			PDVEnabled = true;
		
			SetActiveLevel (lastlevel);
			legende.GetComponent<TweenPosition> ().PlayForward ();
			levelselector.GetComponent<TweenPosition> ().PlayForward ();
		
		} else {
			PDVEnabled = false;
			SetActiveLevel (maxlevel);
			legende.GetComponent<TweenPosition> ().PlayReverse ();
			levelselector.GetComponent<TweenPosition> ().PlayReverse ();
		}
	}

	#region Unity Methods
	void Start () {
		{
			// With maxlevel 5, currentLvl starts at 5 and lastlevel at 4.
			currentLvl = maxlevel;
			lastlevel = maxlevel-1;
		}
		GameObject[] tempGo = GameObject.FindGameObjectsWithTag ("RDC");
		foreach (GameObject go in tempGo) {
			R0Go.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+1");
		foreach (GameObject go in tempGo) {
			R1Go.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+2");
		foreach (GameObject go in tempGo) {
			R2Go.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+3");
		foreach (GameObject go in tempGo) {
			R3Go.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+4");
		foreach (GameObject go in tempGo) {
			R4Go.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+5");
		foreach (GameObject go in tempGo) {
			R5Go.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("RDCEx");
		foreach (GameObject go in tempGo) {
			R0GoEx.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+1Ex");
		foreach (GameObject go in tempGo) {
			R1GoEx.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+2Ex");
		foreach (GameObject go in tempGo) {
			R2GoEx.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+3Ex");
		foreach (GameObject go in tempGo) {
			R3GoEx.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+4Ex");
		foreach (GameObject go in tempGo) {
			R4GoEx.Add (go);
		}
		tempGo = GameObject.FindGameObjectsWithTag ("R+5Ex");
		foreach (GameObject go in tempGo) {
			R5GoEx.Add (go);
		}
		// Any level above 5 shows every base floor. It hides every Ex object, because none of them
		// matches exactly 10.
		SetActiveLevel (10);
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Calls that arrive within the first second after the scene loads are ignored.
	/// </summary>
	public void SetActiveLevelFromSlider(float value){
		if (Time.timeSinceLevelLoad > 1) {
			// Truncates the 0 to 1 slider value: 0.5 gives 2, 0.99 gives 4 and only 1.0 reaches 5.
			lastlevel = (int)(5 * value);
			levelselectorLabel.text = "+" + lastlevel.ToString ();
			currentLvl = lastlevel;
			SetActiveLevel (currentLvl);
		}
	}
	/// <summary>
	/// Base floors use &gt;=, so level 3 shows floors 0 to 3 and hides 4 and 5. Ex lists use ==, so
	/// only R3GoEx can show at level 3.
	/// </summary>
	public void SetActiveLevel(int level){
		foreach (GameObject go in R5Go) {
			go.SetActive (level >= 5);
		}
		foreach (GameObject go in R4Go) {
			go.SetActive (level >= 4);
		}
		foreach (GameObject go in R3Go) {
			go.SetActive (level >= 3);
		}
		foreach (GameObject go in R2Go) {
			go.SetActive (level >= 2);
		}
		foreach (GameObject go in R1Go) {
			go.SetActive (level >= 1);
		}
		foreach (GameObject go in R0Go) {
			go.SetActive (level >= 0);
		}

		// An Ex object without an AppartType is shown whenever its floor matches. With an
		// AppartType, it needs to be in at least one of AllT1 to AllT5 whose matching toggle is
		// on. If it is in none of those lists, it stays hidden.
		foreach (GameObject go in R5GoEx) {
			go.SetActive (level == 5 
			               && (go.GetComponent<AppartType>() == null || (levelManager.AllT1.Contains (go) && levelManager.ToggleT1.value) 
			              		|| (levelManager.AllT2.Contains (go) && levelManager.ToggleT2.value) 
			              		|| (levelManager.AllT3.Contains (go) && levelManager.ToggleT3.value) 
			              		|| (levelManager.AllT4.Contains (go) && levelManager.ToggleT4.value) 
			              		|| (levelManager.AllT5.Contains (go) && levelManager.ToggleT5.value))
			);
		}
		foreach (GameObject go in R4GoEx) {
			go.SetActive (level == 4 
			              && (go.GetComponent<AppartType>() == null || (levelManager.AllT1.Contains (go) && levelManager.ToggleT1.value) 
			              || (levelManager.AllT2.Contains (go) && levelManager.ToggleT2.value) 
			              || (levelManager.AllT3.Contains (go) && levelManager.ToggleT3.value) 
			              || (levelManager.AllT4.Contains (go) && levelManager.ToggleT4.value) 
			              || (levelManager.AllT5.Contains (go) && levelManager.ToggleT5.value))
			);
		}
		foreach (GameObject go in R3GoEx) {
			go.SetActive (level == 3 
			              && (go.GetComponent<AppartType>() == null || (levelManager.AllT1.Contains (go) && levelManager.ToggleT1.value) 
			              || (levelManager.AllT2.Contains (go) && levelManager.ToggleT2.value) 
			              || (levelManager.AllT3.Contains (go) && levelManager.ToggleT3.value) 
			              || (levelManager.AllT4.Contains (go) && levelManager.ToggleT4.value) 
			              || (levelManager.AllT5.Contains (go) && levelManager.ToggleT5.value))
			);
		}
		foreach (GameObject go in R2GoEx) {
			go.SetActive (level == 2 
			              && (go.GetComponent<AppartType>() == null || (levelManager.AllT1.Contains (go) && levelManager.ToggleT1.value) 
			              || (levelManager.AllT2.Contains (go) && levelManager.ToggleT2.value) 
			              || (levelManager.AllT3.Contains (go) && levelManager.ToggleT3.value) 
			              || (levelManager.AllT4.Contains (go) && levelManager.ToggleT4.value) 
			              || (levelManager.AllT5.Contains (go) && levelManager.ToggleT5.value))
			);
		}
		foreach (GameObject go in R1GoEx) {
			go.SetActive (level == 1 
			              && (go.GetComponent<AppartType>() == null || (levelManager.AllT1.Contains (go) && levelManager.ToggleT1.value) 
			              || (levelManager.AllT2.Contains (go) && levelManager.ToggleT2.value) 
			              || (levelManager.AllT3.Contains (go) && levelManager.ToggleT3.value) 
			              || (levelManager.AllT4.Contains (go) && levelManager.ToggleT4.value) 
			              || (levelManager.AllT5.Contains (go) && levelManager.ToggleT5.value))
			);
		}
		foreach (GameObject go in R0GoEx) {
			go.SetActive (level == 0 
			              && (go.GetComponent<AppartType>() == null || (levelManager.AllT1.Contains (go) && levelManager.ToggleT1.value) 
			              || (levelManager.AllT2.Contains (go) && levelManager.ToggleT2.value) 
			              || (levelManager.AllT3.Contains (go) && levelManager.ToggleT3.value) 
			              || (levelManager.AllT4.Contains (go) && levelManager.ToggleT4.value) 
			              || (levelManager.AllT5.Contains (go) && levelManager.ToggleT5.value))
			);
		} 
	}

	/// <summary>
	/// Clamping keeps repeated presses at the limits: from 5, PlusOne gives 6, which is clamped
	/// back to 5.
	/// </summary>
	public void PlusOne(){
		currentLvl ++;
		currentLvl = Mathf.Clamp (currentLvl, minlevel, maxlevel);
		SetActiveLevel (currentLvl);
	}
	public void MinusOne(){
		currentLvl --;
		currentLvl = Mathf.Clamp (currentLvl, minlevel, maxlevel);
		SetActiveLevel (currentLvl);
	}
	#endregion
}
