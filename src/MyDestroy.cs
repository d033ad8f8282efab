/*
 * Destroys its own GameObject whenever MyDestroyGameObject is called.
 */
using UnityEngine;

public class MyDestroy : MonoBehaviour {

	public void MyDestroyGameObject()
	{
		Destroy(this.gameObject);
	}
}
