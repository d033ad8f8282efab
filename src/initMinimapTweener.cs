/*
 * Points the TweenPosition from the object's start position to 183 units up along local y.
 */
using UnityEngine;

public class initMinimapTweener : MonoBehaviour
{ 

	// Use this for initialization
	void Start () {
		GetComponent<TweenPosition>().from = transform.localPosition;
        GetComponent<TweenPosition>().to = transform.localPosition + new Vector3(0f, 183f, 0f);
	}
	
}
