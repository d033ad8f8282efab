/*
 * Moves the object toward each entry of Checkpoints in turn, then jumps back to its starting
 * position after the last one and starts over. Checkpoints must not be empty. Start launches three
 * endless coroutines: one snaps the height to the ground every 0.2 s, one turns the body toward
 * the checkpoint each frame and records the turn in deltaRot, and one steers the front wheels and
 * sets Spin speeds every 0.05 s. Movement and wheel spin both shrink as deltaRot grows, so the car
 * slows while turning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovingCar : MonoBehaviour 
{

	public List<GameObject> Checkpoints;
	public float Basespeed = 5.0f;
	public float randomOffsetSpeed = 4.0f;
	private Vector3 startPosition;
	public float CarTurningSpeed = 250;
	public float WheelTurningSpeed = 1000;
	public GameObject TurningWheelsR;
	public GameObject TurningWheelsL;
	private int currentCheckPointIndex = 0;
	private float deltaRot = 0;
	private float RdmSpeed;

	void Start () 
	{
		// Fixed for each car's lifetime: Basespeed 5 with an offset of 4 gives a speed between 1
		// and 9.
		RdmSpeed = Random.Range (-randomOffsetSpeed, randomOffsetSpeed);
		startPosition = this.transform.position;
		StartCoroutine (CheckYPos ());
		StartCoroutine (CarFaceTarget());
		StartCoroutine(WheelsFaceTarget());
	}

	//check sol pour processing
	IEnumerator CheckYPos()
	{
		while (true) 
		{
			RaycastHit hit = new RaycastHit();
			// Casts 300 units downward from 2 units above the car, along its up axis, and takes
			// only the height of the hit.
			if(Physics.Raycast(transform.position + transform.up * 2.0f, -transform.up, out hit, 300.0F))
			{
				if(hit.collider != null)
				{
					transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
				}
			}
			yield return new WaitForSeconds (0.2f);
		}
	}

	IEnumerator WheelsFaceTarget ()
	{
		while (true)
		{
			foreach(Spin sp in this.GetComponentsInChildren<Spin>())
			{
				// A speed of 8 with deltaRot 1 spins at 8 / 4 / 2 = 1 rotation per second on x.
				sp.rotationsPerSecond = new Vector3 ((RdmSpeed + Basespeed) / 4f / (deltaRot+1), 0, 0);
			}
			// While the car is barely turning, the front wheels keep their last heading.
			if (deltaRot < 0.1f) 
			{
				yield return new WaitForSeconds (0.05f);
				continue;
			}
			Vector3 relativePosR = Checkpoints [currentCheckPointIndex].transform.position - TurningWheelsR.transform.position;
			Quaternion rotationR = Quaternion.LookRotation (relativePosR);
				
			Vector3 relativePosL = Checkpoints [currentCheckPointIndex].transform.position - TurningWheelsL.transform.position;
			Quaternion rotationL = Quaternion.LookRotation (relativePosL);
			// Both wheels take the average of their two aims at the checkpoint.
			Quaternion average = Quaternion.Lerp (rotationL, rotationR, 0.5f);
				
			TurningWheelsR.transform.rotation = average;
			TurningWheelsL.transform.rotation = average;
			yield return new WaitForSeconds (0.05f);
		}
	}

	IEnumerator CarFaceTarget()
	{
		while (true)
		{
			Vector3 relativePos = Checkpoints [currentCheckPointIndex].transform.position - transform.position;
			Quaternion rotation = Quaternion.LookRotation (relativePos);
			float step = CarTurningSpeed * Time.deltaTime;
			Vector3 normOldRot = this.transform.rotation.eulerAngles;
			this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, rotation,step);
			Vector3 normNewRot = this.transform.rotation.eulerAngles;
			// Angle turned this frame divided by 10. Movement and wheel spin both divide by
			// deltaRot plus 1.
			deltaRot = Quaternion.Angle(Quaternion.Euler(normOldRot), Quaternion.Euler(normNewRot))/10.0f;
			yield return null;
		}
	}

	void FixedUpdate () 
	{
		Vector3 position = this.transform.position; //get current position
		Vector3 moveDir = Checkpoints[currentCheckPointIndex].transform.position - this.transform.position;
		moveDir.Normalize();
		// Moves straight at the checkpoint, divided by deltaRot + 1: a speed of 6 with deltaRot 1
		// covers 3 units per second.
		position += moveDir*(RdmSpeed + Basespeed)*Time.fixedDeltaTime/(deltaRot+1); //calculate the move
		this.transform.position = position; //assign the position


		// Within 1 unit, the next checkpoint becomes the target. After the last one, the car is
		// placed back at startPosition.
		if (Vector3.Distance (Checkpoints[currentCheckPointIndex].transform.position, this.transform.position) < 1.0f) 
		{
			if (currentCheckPointIndex == Checkpoints.Count - 1)
			{
				currentCheckPointIndex = 0;
				this.transform.position = startPosition;
			} 
			else 
			{
				currentCheckPointIndex++;
			}
		}
	}
}
