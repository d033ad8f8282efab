using UnityEngine;

public class AutoRotate : MonoBehaviour {
    public float scrollSpeed = 0.1f;

    float rnd;

	// Use this for initialization
	private void Start ()
    {

        // A random starting angle keeps several spinning objects out of step.
        rnd = Random.Range(0f, 360f);
        transform.RotateAround(transform.position, transform.up, rnd);
	}
	
	// Update is called once per frame
	private void Update ()
    {
        transform.RotateAround(transform.position, transform.up, Time.deltaTime * scrollSpeed);
        // Pins the object to its parent's origin every frame, so any offset or motion is undone.
        transform.localPosition = Vector3.zero;
	}
}
