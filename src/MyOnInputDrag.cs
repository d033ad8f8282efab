/*
 * While the mouse drags on this collider, it prints a marker and calls MovieController.MyOnDrag
 * each frame.
 */
using UnityEngine;

public class MyOnInputDrag : MonoBehaviour {

	public MovieController controller;

	void OnMouseDrag()
	{

		print("ol");
		controller.MyOnDrag();
	}
}
