/*
 * Shows the sky's current hour on the label every frame, rounded down: baseText plus 14.7 gives
 * "…14h".
 */
using UnityEngine;

public class SetLabelTime : MonoBehaviour
{
	public TOD_Sky sky;
	public string baseText;

	void Update ()
	{
		GetComponent<UILabel> ().text = baseText + Mathf.Floor(sky.Cycle.Hour).ToString() + "h";
	}
}
