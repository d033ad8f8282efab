using UnityEngine;

[RequireComponent(typeof(Animator))]

public class RootMotionScript : MonoBehaviour {
	void OnAnimatorMove()
	{
		Animator animator = GetComponent<Animator>();
		if(animator)
		{
			Vector3 newPosition = transform.position;
			// Movement comes from the Runspeed parameter, not root motion: Runspeed 2 moves 2.8
			// units per second.
			newPosition+=transform.forward* animator.GetFloat("Runspeed")*Time.deltaTime*1.4f;
			transform.position = newPosition;

		}
	}
}
