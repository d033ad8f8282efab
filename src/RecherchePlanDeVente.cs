/*
 * Searches for an apartment code typed into the UIInput on this object. It first resets the
 * LevelManager filters (T1 to T5 on, the four options off, sliders reset), even when the input is
 * too short. From the upper-cased code it finds the floor digit, activates that level layer and
 * shows the layer name in popuplistLabel. If a scene object has exactly that code as its name, its
 * button is selected, the PDF tool is shown and the input is cleared.
 */
using System.Collections;
using UnityEngine;

public class RecherchePlanDeVente : MonoBehaviour {
	public GameObject levelManager;

	public UILabel popuplistLabel;

	public void SearchPlanDevente()
	{
		levelManager.GetComponent<LevelManager> ().ToggleT1.Set(true);
		levelManager.GetComponent<LevelManager> ().ToggleT2.Set(true);
		levelManager.GetComponent<LevelManager> ().ToggleT3.Set(true);
		levelManager.GetComponent<LevelManager> ().ToggleT4.Set(true);
		levelManager.GetComponent<LevelManager> ().ToggleT5.Set(true);
		levelManager.GetComponent<LevelManager> ().ToggleBalcon.Set (false);
		levelManager.GetComponent<LevelManager> ().ToggleGarage.Set(false);
		levelManager.GetComponent<LevelManager> ().ToggleJardin.Set (false);
		levelManager.GetComponent<LevelManager> ().ToggleTerrasse.Set (false);
		levelManager.GetComponent<LevelManager> ().ResetSliders ();
		levelManager.GetComponent<LevelManager> ().refreshAppartFilter ();
		string Lappart = this.GetComponent<UIInput>().value;
		// Three characters guarantee that the digit read at index 1 or 2 exists.
		if(Lappart.Length < 3)
		{
			return;
		}
		Lappart = Lappart.ToUpper();
		string pdfAppart = string.Empty;
		pdfAppart += "Bat"+Lappart.Substring(0,1)+"-";
		// The floor digit normally sits at index 1, but moves to index 2 when index 1 is "B":
		// "A12" gives "1", "AB03" gives "0".
		int cptRPlus = 1;
		if(Lappart.Substring(cptRPlus,1)=="B")
		{
			cptRPlus = 2;
		}

		if(Lappart.Substring(cptRPlus,1)=="0")
		{
			pdfAppart += "RDC-";
		}
		else
		{
			pdfAppart += "R+"+Lappart.Substring(cptRPlus,1)+"-";
		}
		pdfAppart += Lappart;
		
		string nameCouche = string.Empty;
		switch(Lappart.Substring(cptRPlus,1))
		{
		case "0":
			nameCouche = "RDC";
			break;
		case "1":
			nameCouche = "R+1";
			break;
		case "2":
			nameCouche = "R+2";
			break;
		case "3":
			nameCouche = "R+3";
			break;
		case "4":
			nameCouche = "R+4";
			break;
		case "5":
			nameCouche = "R+5";
			break;
		// Any character other than 0 to 5 falls back to the ground-floor layer.
		default:
			nameCouche = "RDC";
			break;
		}
		LevelManager LevelToActivate = GameObject.FindObjectOfType<LevelManager>();
		LevelToActivate.ActiveLevel(nameCouche);
		
		popuplistLabel.text = nameCouche;
		





		GameObject futurPDFBox = GameObject.Find(Lappart);
		if(futurPDFBox)
		{
			
			futurPDFBox.GetComponent<UnityEngine.UI.Button>().Select();
			levelManager.GetComponent<LevelManager>().ShowToolPDF(Lappart, true);
			this.GetComponent<UIInput>().value = string.Empty;
			StartCoroutine(setlabel());

			
		}
	}
	IEnumerator setlabel()
	{
		// Waits one frame before writing the placeholder text onto the input's label.
		yield return null;
		this.GetComponent<UIInput>().label.text = "Recherche...";
		yield break;
	}
}
