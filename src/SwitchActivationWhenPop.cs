/*
 * Registers this component in the first PopManager found when it starts.
 */
using UnityEngine;

public class SwitchActivationWhenPop : MonoBehaviour
{
	void Start()
	{
		PopManager pm = Object.FindObjectOfType (typeof(PopManager)) as PopManager;
		pm.allPopersDependant.Add (this);
	}
}
