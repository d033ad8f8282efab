/*
 * Hides the sales plan, legend and search panels one frame after start, and shows them again once
 * the attached text input holds the value of pass, after which this object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class LockPlanDeVente : MonoBehaviour {

    public GameObject planDeVente;
    public GameObject recherche;
    public GameObject legende;

    public string pass = "vente";

    IEnumerator Start(){
        yield return null;
        planDeVente.SetActive(false);
        legende.SetActive(false);
        recherche.SetActive(false);


    }

    public void CheckPass(){
        if (GetComponent<UIInput>().value == string.Empty)
            return;
        
        if (GetComponent<UIInput>().value == pass) {
            planDeVente.SetActive (true);
            legende.SetActive (true);
            recherche.SetActive (true);
            Destroy (gameObject);
        } 
        else 
        {
            GetComponent<UIInput>().value = string.Empty;
        }
        // The label message is written one frame later, after this call has handled the input.
        StartCoroutine (setlabel ());
    }

    IEnumerator setlabel(){
        yield return null;
        GetComponent<UIInput>().label.text = "Mot de passe incorrect";
    }

}
