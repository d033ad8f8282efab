/*
 * Drives a sliding menu whose open state is read each frame from the panel's clip offset: a
 * negative x counts as open. On a change it plays or resets the child position tweens and releases
 * or re-freezes Sphere-tagged rigidbodies; Open and Close spring the panel to fixed offsets.
 */
using UnityEngine;
using System.Collections;

public class ScrollMenuManager : MonoBehaviour
{
	public bool bIsOpen;
	UIPanel panel;
	public GameObject bg;
	
	IEnumerator Start ()
	{
		panel = GetComponent<UIPanel> ();
		// Waits briefly after startup before closing the menu.
		yield return new WaitForSeconds(0.1f);
		CloseMenu ();
	}
	
	void Update ()
	{
		if (bIsOpen != panel.clipOffset.x<0)
		{	
			bIsOpen = panel.clipOffset.x<0;
			if (bIsOpen)
			{
				foreach (TweenPosition tweenP in GetComponentsInChildren<TweenPosition>())
				{
					tweenP.PlayForward();
				}
				foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
				{
					if (rb.tag != "Sphere")
						continue;
					print("defreeze");
					rb.isKinematic = false;
				}
			}
			else
			{
				foreach (TweenPosition tweenP in GetComponentsInChildren<TweenPosition>())
				{
					tweenP.ResetToBeginning();
				}
				foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
				{
					if (rb.tag != "Sphere")
						continue;
					print("freeze");
					// Lifts each sphere one screen height above its current spot at a random
					// integer x from -20 to 19, then freezes it until the menu opens again.
					rb.transform.localPosition = new Vector3(Random.Range(-20, 20), rb.transform.localPosition.y + Screen.height, rb.transform.localPosition.z);
					rb.isKinematic = true;
				}
			}
		}
	}
	
	public void ToggleMenu()
	{
		if (bIsOpen)
		{
			CloseMenu();
		}
		else
		{
			OpenMenu();
		}	
	}
	
	public void OpenMenu()
	{
		SpringPanel.Begin (gameObject, new Vector3(250,0,0), 10f);
	}
	
	public void CloseMenu()
	{
		SpringPanel.Begin (gameObject, new Vector3(0,0,0), 10f);
	}
	
}
