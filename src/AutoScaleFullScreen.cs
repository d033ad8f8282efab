using UnityEngine;

/// <summary>
/// Does nothing at present; attaching it has no effect.
/// </summary>
public class AutoScaleFullScreen : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	
	}
}
