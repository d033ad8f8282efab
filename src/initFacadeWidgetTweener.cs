/*
 * Points the TweenPosition from the object's start position to 592 units left along local x.
 */
using UnityEngine;

public class initFacadeWidgetTweener : MonoBehaviour
{ 

	// Use this for initialization
	void Start () {
		GetComponent<TweenPosition>().from = transform.localPosition;
        GetComponent<TweenPosition>().to = transform.localPosition + new Vector3(-592f, 0f, 0f);
	}
	
}
