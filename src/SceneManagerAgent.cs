/*
 * Gives each scene a local handle on the persistent SceneManager, creating one with a very short
 * loading delay when none exists, and forwards load and URL requests to it, doing nothing if no
 * manager was found.
 */
using UnityEngine;

public class SceneManagerAgent : MonoBehaviour
{
	SceneManager sm;
	public string previousScene = string.Empty;

	void Start()
	{
		sm = Object.FindObjectOfType (typeof(SceneManager)) as SceneManager;
		if (!sm)
		{
			Debug.Log ("Can't find SceneManager, create a new one");
			GameObject go = new GameObject();
			go.name = "CreatedSceneManager";
			sm = go.AddComponent<SceneManager>();
			sm.waitOffset = 0.15f;
		}
		// Copied once at Start, which runs after the scene has loaded, so it holds the scene the
		// player left.
		previousScene = sm.previousScene;
	}
	
	public void LoadScene(string name)
	{
		if(!sm)
			return;
		sm.LoadScene (name);
	}

	public void MyOpenURL(string url)
	{
		if(!sm)
			return;
		sm.MyOpenURL(url);
	}

	public void LoadSceneWithFade(string name, Color color, bool loading = false) 
	{
		if(!sm)
			return;
		sm.LoadSceneWithFade(name, color, loading);
	}

	public void LoadSceneWithFadeAndBubbleIndex(string name, Color color, string texName, bool loading = false) 
	{
		if(!sm)
			return;
		sm.LoadSceneWithFadeAndBubbleIndex(name, color, texName, loading);
	}
}
