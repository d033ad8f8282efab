/*
 * After time seconds, loads the scene named nameScene, optionally through a fade. A Fade prefab
 * from Resources is kept alive with this object across the load, taken to full opacity, reversed
 * after the load, and then both are destroyed.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneAfterTime : MonoBehaviour {

    // We can load it with this script
    public string nameScene;
    // At what time
    public float time;

    public bool fade;
    
    IEnumerator Start(){
        // Wait time seconds
        yield return new WaitForSeconds(time);

        if(this.fade){
            // The local fade hides the bool field, which is why the test above reads this.fade.
            GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
            fade.transform.position = Vector3.zero;
            DontDestroyOnLoad(fade);
            DontDestroyOnLoad(gameObject);

            fade.GetComponentInChildren<UISprite>().color = Color.white;
			TweenAlpha ta = fade.GetComponent<TweenAlpha>();
            ta.to = 1;
            yield return new WaitForSeconds(ta.duration);
            Application.LoadLevel(nameScene);
            ta.PlayReverse();

            yield return new WaitForSeconds(ta.duration);

            Destroy(fade);
            Destroy(gameObject);
        }else{
        	Application.LoadLevel(nameScene);
        }
    }

    // Update is called once per frame
    void Update () {
    }
}
