/*
 * Sets the sky's hour linearly between minTime and maxTime from value.
 */
using UnityEngine;

public class TimeController : MonoBehaviour {

	public TOD_Sky sky;
	public float minTime;
	public float maxTime;

	public void SetTime(float value){
		sky.Cycle.Hour = minTime + (maxTime - minTime) * value;
	}
}
