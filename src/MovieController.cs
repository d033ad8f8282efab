/*
 * Turns drag, pinch and scroll input into a view of image sequences. MyOnDrag sets rotation
 * forces, and Update applies them to dummyTransform with inertia. tagTransform follows
 * dummyTransform, and its yaw and pitch pick a frame index (videoFrame) and a row, which chooses
 * the current player in movie and movieHD. Zoom rescales every player from the scale saved in
 * Start and moves the overlay camera in depth. Panning shifts the players' anchored positions,
 * which Update clamps each frame. Once the view settles, DrawHDMovie gives the frame to the HD
 * player and shows it instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[RequireComponent (typeof(Camera))]
public class MovieController : MonoBehaviour {

	/// <summary>
	/// The current row's standard player. Its scale at Start becomes baseScale, and its current
	/// scale sets the pan limits in Update. Update replaces it with movie[row] when the row
	/// changes.
	/// </summary>
	public MoviePlayer currentMovieplayer;
	/// <summary>
	/// The same row taken from movieHD. Only DrawHDMovie turns its renderer on, and any frame or
	/// row change turns it off again.
	/// </summary>
	public MoviePlayer currentMovieplayerHD;

	//all movies per level
	public List<MoviePlayer> movie;
	/// <summary>
	/// Indexed by row like movie. Both lists need at least lvlNumber entries, since Update reads
	/// the row and the rows on either side of it, up to lvlNumber - 1.
	/// </summary>
	public List<MoviePlayer> movieHD;

	/// <summary>
	/// Frames per full turn. A yaw of 95 degrees with 72 frames gives floor(95 / 360 * 72) = 19,
	/// and the result is kept within 0..MaxFrame-1.
	/// </summary>
	public int MaxFrame = 72;

	public bool invertRotation = false;

	public bool invertYRotation = false;

	/// <summary>
	/// When set, the overlay camera snaps to the exact angle of the chosen frame and row instead of
	/// the eased rotation.
	/// </summary>
	public bool simulateFakeRotation = true;
	/// <summary>
	/// Degrees turned per frame for each unit of rotation force, for both yaw and pitch.
	/// </summary>
	public float sensibility = 3.0f;

	/// <summary>
	/// Frame index last sent to the players. Update compares it with the new index to decide
	/// whether to resend frames.
	/// </summary>
	public int currentMaterialIndex;

	public int currentMaterialIndexVertical;

	/// <summary>
	/// Row count. Pitch 0..90 is split into this many equal bands, so 50 degrees with 4 rows falls
	/// in row floor(50 / 90 * 4) = 2.
	/// </summary>
	public int lvlNumber =4;

	Vector3 baseScale;
	Vector2 touchCenter;
	Vector2 prevTouchCenter;
	/// <summary>
	/// How far the pinch midpoint moved from its estimated previous position. MyOnZoom pans by ten
	/// times this.
	/// </summary>
	Vector2 centerDelta;
	public float maxZoom = 2.0f;
	/// <summary>
	/// Kept within 1..maxZoom. Exactly 1 means unzoomed, and only that value restores the hidden
	/// content.
	/// </summary>
	float currentZoom = 1.0f;
	/// <summary>
	/// Change in the distance between two fingers. MyOnDrag sets it and MyOnZoom reads it in the
	/// same call.
	/// </summary>
	float touchDelta;
	/// <summary>
	/// Update subtracts these from the current player's localScale to get the range the anchored
	/// positions may take.
	/// </summary>
	public float imageHeight = 1345f;
	public float imageWidth = 2018f;

	/// <summary>
	/// Rotation per frame before sensibility is applied. Dragging sets it, and Update decays it
	/// once input stops.
	/// </summary>
	float rotationForceHor;
	float rotationForceVer;
	/// <summary>
	/// Holds the Time.time of the last one-finger or left-button input, not an elapsed span.
	/// </summary>
	float timeSinceLastInput;
	int newIndex;
	int newIndexY;

	public bool disableContentOnZoom = true;
	public bool autoDezoomWhenRotate = true;

	public bool simulateZoomContent = true;

	/// <summary>
	/// Zoom moves its first child, a camera, in depth. Its own rotation follows tagTransform in
	/// each Update.
	/// </summary>
	public Transform NGUIcamParent;

	/// <summary>
	/// Follows dummyTransform: yaw exactly, pitch eased. Its angles drive the choice of frame and
	/// row.
	/// </summary>
	public Transform tagTransform;
	/// <summary>
	/// Target rotation, written by the drag forces and by FocusObjectNamedAtZoom.
	/// </summary>
	public Transform dummyTransform;

	/// <summary>
	/// Pitch range for the overlay camera. Update maps the 0..90 pitch onto
	/// minTiltAngle..maxTiltAngle.
	/// </summary>
	public float maxTiltAngle = 90f;
	public float minTiltAngle = 0f;

	/// <summary>
	/// Local z of the child camera at zoom maxZoom and at maxZoom - 1. With maxZoom 2, zoom 1.5
	/// gives -22166 + (-14157) * 0.5 = -29244.5.
	/// </summary>
	public float maxZNGUICam = -22166;
	public float minZNGUICam = -36323;

	/// <summary>
	/// baseScale must be captured here, before any zoom, because every rescale multiplies it. The
	/// child camera is aimed at its parent's pivot, and the HD renderer starts visible in place of
	/// the standard one.
	/// </summary>
	void Start()
	{
		baseScale = currentMovieplayer.gameObject.GetComponent<RectTransform>().localScale;

		Application.targetFrameRate = 60;

		NGUIcamParent.transform.GetChild(0).transform.LookAt (NGUIcamParent.transform.position);

		currentMovieplayerHD.gameObject.GetComponent<Renderer>().enabled = true;

		currentMovieplayer.gameObject.GetComponent<Renderer>().enabled = false;
	}

	public void MyOnZoom()
	{

		// The scroll wheel is the default source: one notch up with zoomSpeed 1 adds 0.1.
		// PlayerPrefs.GetFloat returns 0 for a missing key, so without saved settings zoom, look
		// and pan all do nothing.
		float zoomAddition = Input.mouseScrollDelta.y * 0.1f * PlayerPrefs.GetFloat("config_Orbit_zoomSpeed");

		if(Input.touchCount == 2)
		{
			// During a pinch, the finger spread replaces the wheel: fingers 20 pixels further
			// apart add 0.2 at speed 1.
			zoomAddition = touchDelta/100 * PlayerPrefs.GetFloat("config_Orbit_zoomSpeed");
		}

		// Zooming in while already at the limit returns before any scaling, content toggling or
		// panning.
		if(currentZoom >= maxZoom && zoomAddition > 0)
		{
			return;
		}

		currentZoom = Mathf.Clamp(currentZoom + zoomAddition, 1, maxZoom);

		if(simulateZoomContent)
		{

			// Keeps x and y and sets z from the formula described on maxZNGUICam.
			NGUIcamParent.transform.GetChild(0).transform.localPosition = new Vector3(NGUIcamParent.transform.GetChild(0).transform.localPosition.x, NGUIcamParent.transform.GetChild(0).transform.localPosition.y, maxZNGUICam+(-maxZNGUICam+minZNGUICam)*(maxZoom-currentZoom));

		}

		// Any zoom above 1 plays every tween in the scene forward and hides all particle
		// renderers. FindObjectsOfType scans the whole scene on each call.
		if(currentZoom>1 && disableContentOnZoom)
		{
			foreach(TweenAlpha tween in FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[])
			{
				tween.PlayForward();
			}

			foreach(TweenScale tween in FindObjectsOfType(typeof(TweenScale)) as TweenScale[])
			{
				tween.PlayForward();
			}

			foreach(ParticleSystem partic in FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[])
			{
				partic.GetComponent<Renderer>().enabled = false;
			}

		}

		// The exact comparison works because Clamp returns exactly 1 at its lower bound.
		if(currentZoom==1 && disableContentOnZoom)
		{
			foreach(TweenAlpha tween in FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[])
			{
				tween.PlayReverse();
			}

			foreach(TweenScale tween in FindObjectsOfType(typeof(TweenScale)) as TweenScale[])
			{
				tween.PlayReverse();
			}

			foreach(ParticleSystem partic in FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[])
			{
				partic.GetComponent<Renderer>().enabled = true;
			}
		}

		// Standard and HD players are scaled alike, so swapping to HD keeps the same framing.
		foreach (MoviePlayer go in movie)
		{
			go.gameObject.GetComponent<RectTransform>().localScale = baseScale * currentZoom;

		}

		foreach (MoviePlayer go in movieHD)
		{
			go.gameObject.GetComponent<RectTransform>().localScale = baseScale * currentZoom;
		}

		foreach (MoviePlayer go in movie)
		{
			// Pans by the movement of the pinch midpoint. A centerDelta of (4, -2) with moveSpeed
			// 1 moves every player by (40, -20).
			go.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(centerDelta.x*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"), centerDelta.y*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"));

		}

		foreach (MoviePlayer go in movieHD)
		{
			go.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(centerDelta.x*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"), centerDelta.y*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"));

		}
	}

	/// <summary>
	/// Steps zoom down by 0.005 per call, so going from 2 back to 1 takes 200 calls. MyOnDrag calls
	/// it, and so does Update's inertia, up to twice a frame. Unlike MyOnZoom, it does not pan.
	/// </summary>
	private void UnZoom()
	{
		currentZoom = Mathf.Clamp(currentZoom - 0.005f, 1, maxZoom);


		if(simulateZoomContent)
		{

			NGUIcamParent.transform.GetChild(0).transform.localPosition = new Vector3(NGUIcamParent.transform.GetChild(0).transform.localPosition.x, NGUIcamParent.transform.GetChild(0).transform.localPosition.y, maxZNGUICam+(-maxZNGUICam+minZNGUICam)*(maxZoom-currentZoom));

		}

		if(currentZoom>1 && disableContentOnZoom)
		{
			foreach(TweenAlpha tween in FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[])
			{
				tween.PlayForward();
			}

			foreach(TweenScale tween in FindObjectsOfType(typeof(TweenScale)) as TweenScale[])
			{
				tween.PlayForward();
			}

			foreach(ParticleSystem partic in FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[])
			{
				partic.GetComponent<Renderer>().enabled = false;
			}

		}

		if(currentZoom==1 && disableContentOnZoom)
		{
			foreach(TweenAlpha tween in FindObjectsOfType(typeof(TweenAlpha)) as TweenAlpha[])
			{
				tween.PlayReverse();
			}

			foreach(TweenScale tween in FindObjectsOfType(typeof(TweenScale)) as TweenScale[])
			{
				tween.PlayReverse();
			}

			foreach(ParticleSystem partic in FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[])
			{
				partic.GetComponent<Renderer>().enabled = true;
			}
		}

		foreach (MoviePlayer go in movie)
		{
			go.gameObject.GetComponent<RectTransform>().localScale = baseScale * currentZoom;

		}

		foreach (MoviePlayer go in movieHD)
		{
			go.gameObject.GetComponent<RectTransform>().localScale = baseScale * currentZoom;
		}

	}

	/// <summary>
	/// Turns the view so that the named object faces the overlay camera, stopping the drag's
	/// inertia, and sets the zoom, clamped to 1..maxZoom, scaling the players as UnZoom does.
	/// </summary>
	public void FocusObjectNamedAtZoom(string name, int zoom)
	{
		Vector3 direction = GameObject.Find(name).transform.position - NGUIcamParent.position;
		// Yaw comes from Atan2(x, z), so an object lying along (1, 0, 1) from the camera parent
		// gives 45 degrees. The current pitch is kept, and Update then turns the view toward the
		// new yaw.
		dummyTransform.rotation = Quaternion.Euler(dummyTransform.rotation.eulerAngles.x, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
		rotationForceHor = 0;
		rotationForceVer = 0;

		// The overlay camera depth and the content toggles are not updated here.
		currentZoom = Mathf.Clamp(zoom, 1, maxZoom);

		foreach (MoviePlayer go in movie)
		{
			go.gameObject.GetComponent<RectTransform>().localScale = baseScale * currentZoom;
		}

		foreach (MoviePlayer go in movieHD)
		{
			go.gameObject.GetComponent<RectTransform>().localScale = baseScale * currentZoom;
		}
	}

	public void MyOnDrag()
	{
		// Cap for both forces: with lookSpeed 1, no drag can exceed 3 per frame.
		float maxRotationForce = 3f * PlayerPrefs.GetFloat("config_Orbit_lookSpeed");

		// The left mouse button rotates on non-mobile platforms, with vertical input halved.
		if(Input.GetMouseButton(0) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			rotationForceHor = Mathf.Clamp(Input.GetAxis("Mouse X") * PlayerPrefs.GetFloat("config_Orbit_invertLookX") * PlayerPrefs.GetFloat("config_Orbit_lookSpeed"), -maxRotationForce, maxRotationForce);
			rotationForceVer = Mathf.Clamp(Input.GetAxis("Mouse Y") * PlayerPrefs.GetFloat("config_Orbit_invertLookY") * PlayerPrefs.GetFloat("config_Orbit_lookSpeed") / 2, -maxRotationForce, maxRotationForce);

			if(autoDezoomWhenRotate)
			{
				UnZoom();
			}
		}
		else if(Input.GetMouseButton(1) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// The right mouse button pans every player by ten times the mouse axes times
			// moveSpeed, without rotating.
			foreach (MoviePlayer go in movie)
			{
				go.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(Input.GetAxis("Mouse X")*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"), Input.GetAxis("Mouse Y")*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"));
			}

			foreach (MoviePlayer go in movieHD)
			{
				go.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(Input.GetAxis("Mouse X")*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"), Input.GetAxis("Mouse Y")*10 * PlayerPrefs.GetFloat("config_Orbit_moveSpeed"));
			}
		}
		else if(Input.touchCount == 1)
		{
			// One finger rotates. A touch delta of 40 in x gives 40 / 8 = 5 at speed 1, which is
			// clamped to 3. Vertical input is divided by 16.
			rotationForceHor = Mathf.Clamp(TouchExtend.FixedTouchDelta(Input.GetTouch(0)).x / 8 * PlayerPrefs.GetFloat("config_Orbit_invertLookX") * PlayerPrefs.GetFloat("config_Orbit_lookSpeed"), -maxRotationForce, maxRotationForce);
			rotationForceVer = Mathf.Clamp(TouchExtend.FixedTouchDelta(Input.GetTouch(0)).y / 16 * PlayerPrefs.GetFloat("config_Orbit_invertLookY") * PlayerPrefs.GetFloat("config_Orbit_lookSpeed"), -maxRotationForce, maxRotationForce);

			if(autoDezoomWhenRotate)
			{
				UnZoom();
			}
		}

		// The pinch is checked apart from the branches above and runs whenever two touches are
		// down.
		if(Input.touchCount == 2)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

			if(touchZero.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Moved)
			{
				// Previous positions are estimated as the current position minus a third of the
				// touch delta. Fingers at 300 and 100 moving +30 and -30 were at 290 and 110, so
				// the spread grows from 180 to 200 and touchDelta is 20.
				Vector2 touchZeroPrevPos = touchZero.position - TouchExtend.FixedTouchDelta(touchZero) / 3;
				Vector2 touchOnePrevPos = touchOne.position - TouchExtend.FixedTouchDelta(touchOne) / 3;

				Vector2 touchDistance = touchZero.position - touchOne.position;
				Vector2 prevTouchDistance = touchZeroPrevPos - touchOnePrevPos;

				touchDelta = touchDistance.magnitude - prevTouchDistance.magnitude;

				touchCenter = (touchZero.position + touchOne.position) / 2;
				prevTouchCenter = (touchZeroPrevPos + touchOnePrevPos) / 2;
				centerDelta = touchCenter - prevTouchCenter;

				MyOnZoom();
			}
		}
	}

	public void Update()
	{
		// The pan range is half of how far the current player's scale exceeds the image size. With
		// a scale x of 4036 and a width of 2018, x is kept within ±1009.
		float widthSizeToRemove = currentMovieplayer.gameObject.GetComponent<RectTransform>().localScale.x - imageWidth;
		float heightSizeToRemove = currentMovieplayer.gameObject.GetComponent<RectTransform>().localScale.y - imageHeight;

		foreach (MoviePlayer go in movie)
		{
			go.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Clamp(go.gameObject.GetComponent<RectTransform>().anchoredPosition.x, -widthSizeToRemove/2,widthSizeToRemove/2), Mathf.Clamp(go.gameObject.GetComponent<RectTransform>().anchoredPosition.y, -heightSizeToRemove/2,heightSizeToRemove/2));
		}

		foreach (MoviePlayer go in movieHD)
		{
			go.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Clamp(go.gameObject.GetComponent<RectTransform>().anchoredPosition.x, -widthSizeToRemove/2,widthSizeToRemove/2), Mathf.Clamp(go.gameObject.GetComponent<RectTransform>().anchoredPosition.y, -heightSizeToRemove/2,heightSizeToRemove/2));

		}

		// Orbits around world up through this camera's position: a force of 2 with sensibility 3
		// turns 6 degrees.
		dummyTransform.RotateAround (transform.position, Vector3.up, rotationForceHor * sensibility);
		// Pitch is stepped against the force and kept within 0..90, and roll is dropped.
		dummyTransform.rotation =  Quaternion.Euler(Mathf.Clamp(dummyTransform.rotation.eulerAngles.x+rotationForceVer*-sensibility,0,90),dummyTransform.rotation.eulerAngles.y,0);

		// Recording the input time here makes inertia wait until 0.1 s after the last touch or
		// click-drag.
		if(Input.touchCount == 1 || (Input.GetMouseButton(0) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer))
		{
			timeSinceLastInput = Time.time;
		}

		// Inertia: each force shrinks toward zero by 8 per second, so a force of 3 fades in about
		// 0.36 s, unzooming as it goes.
		if(Time.time -timeSinceLastInput > 0.1f)
		{
			if(Mathf.Abs(rotationForceHor) > 0.1f)
			{
				rotationForceHor = rotationForceHor - Time.deltaTime * 8 * Mathf.Sign(rotationForceHor);

				if(autoDezoomWhenRotate)
				{
					UnZoom();
				}
			}

			if(Mathf.Abs(rotationForceVer) > 0.1f)
			{
				rotationForceVer = rotationForceVer - Time.deltaTime * 8 * Mathf.Sign(rotationForceVer);

				if(autoDezoomWhenRotate)
				{
					UnZoom();
				}
			}
		}

		// Small forces snap to zero even while input continues, which ends any drift.
		if(Mathf.Abs(rotationForceHor) <= 0.1f)
		{
			rotationForceHor = 0;
		}

		if(Mathf.Abs(rotationForceVer) <= 0.1f)
		{
			rotationForceVer = 0;
		}

		// Pitch eases roughly 40% of the way each frame. The next line takes yaw straight from
		// dummyTransform and zeroes roll.
		tagTransform.rotation = Quaternion.Lerp(tagTransform.rotation, dummyTransform.rotation, 0.4f);
		tagTransform.rotation = Quaternion.Euler(Mathf.Clamp(tagTransform.rotation.eulerAngles.x,0,90),dummyTransform.rotation.eulerAngles.y,0);
		NGUIcamParent.rotation = tagTransform.rotation;

		// Yaw 95 with 72 frames gives index 19, and pitch 50 with 4 rows gives row 2. Clamp keeps
		// yaw 360 and pitch 90 inside range.
		newIndex = Mathf.Clamp((int)Mathf.Floor(tagTransform.eulerAngles.y / 360 * MaxFrame), 0, MaxFrame-1);
		newIndexY = Mathf.Clamp((int)Mathf.Floor(tagTransform.eulerAngles.x / 90 *lvlNumber), 0, lvlNumber-1);

		float tiltDifference = maxTiltAngle - minTiltAngle;
		// Remaps the camera's 0..90 pitch to minTiltAngle..maxTiltAngle. With the defaults of 0
		// and 90, the pitch is unchanged.
		NGUIcamParent.rotation = Quaternion.Euler (minTiltAngle + NGUIcamParent.eulerAngles.x / 90 * tiltDifference, tagTransform.rotation.eulerAngles.y, tagTransform.rotation.eulerAngles.z);

		if (simulateFakeRotation)
		{
			// Snaps the camera to the frame's exact angles, using the indices before any
			// inversion. Row 2 of 4 gives 2 / 3 * 90 = 60 degrees, and frame 19 of 72 gives 95
			// degrees. The clamp avoids dividing by zero when lvlNumber is 1.
			NGUIcamParent.eulerAngles = new Vector3(minTiltAngle + (float)newIndexY / Mathf.Clamp(lvlNumber-1f, 0.0000000001f, float.MaxValue) * 90f / 90f * tiltDifference, (float)newIndex / MaxFrame * 360f, NGUIcamParent.eulerAngles.z);
		}
		if(invertRotation)
		{
			if(newIndex!=0)
			{
				// Mirrors the frame as MaxFrame - index, with 0 left in place: 19 becomes 53 with
				// 72 frames.
				newIndex = Mathf.Clamp(Mathf.Abs(newIndex - MaxFrame), 0, MaxFrame-1);
			}
		}
		if(invertYRotation)
		{
			// Mirrors the row as lvlNumber - 1 - row: row 2 of 4 becomes 1.
			newIndexY = Mathf.Abs(newIndexY-lvlNumber + 1);
		}

		// A new frame cancels any pending HD swap and shows the standard player at that frame. The
		// rows above and below get the frame too, so a later row change starts on the right frame.
		if(currentMaterialIndex!=newIndex)
		{
			StopAllCoroutines();
			currentMovieplayerHD.gameObject.GetComponent<Renderer>().enabled = false;
			currentMovieplayer.gameObject.GetComponent<Renderer>().enabled = true;
			currentMaterialIndex = newIndex;
			currentMovieplayer.videoFrame = currentMaterialIndex;

			if(currentMaterialIndexVertical < lvlNumber-1)
			{
				movie[currentMaterialIndexVertical+1].videoFrame = currentMaterialIndex;
			}
			if(currentMaterialIndexVertical > 0)
			{

			movie[currentMaterialIndexVertical-1].videoFrame = currentMaterialIndex;
			}
		}


		// A new row hides both current players, passes the current frame to the new row's
		// neighbours, switches both current players to the new row and shows only its standard
		// player.
		if(currentMaterialIndexVertical!=newIndexY)
		{
			StopAllCoroutines();

			currentMovieplayerHD.gameObject.GetComponent<Renderer>().enabled = false;
			currentMovieplayer.gameObject.GetComponent<Renderer>().enabled = true;
			currentMaterialIndexVertical = newIndexY;

			currentMovieplayerHD.gameObject.GetComponent<Renderer>().enabled = false;
			currentMovieplayer.gameObject.GetComponent<Renderer>().enabled = false;

			if(currentMaterialIndexVertical < lvlNumber-1)
			{
				movie[currentMaterialIndexVertical+1].videoFrame = currentMaterialIndex;
			}
			if(currentMaterialIndexVertical > 0)
			{
				movie[currentMaterialIndexVertical-1].videoFrame = currentMaterialIndex;
			}

			currentMovieplayer = movie[currentMaterialIndexVertical];
			currentMovieplayerHD = movieHD[currentMaterialIndexVertical];

			currentMovieplayer.gameObject.GetComponent<Renderer>().enabled = true;

		}

		// Within 1 degree of the target, the HD swap starts. It is started again on each settled
		// frame, and any frame or row change cancels all of them.
		if(Quaternion.Angle(tagTransform.rotation, dummyTransform.rotation) < 1)
		{
			StartCoroutine(DrawHDMovie());
		}

	}

	/// <summary>
	/// Any frame or row change during its 0.2 s of waiting stops it, so the HD player is shown only
	/// after the view holds still on one frame.
	/// </summary>
	IEnumerator DrawHDMovie()
	{

		yield return new WaitForSeconds(0.1f);
		currentMovieplayerHD.videoFrame = currentMovieplayer.videoFrame;
		yield return new WaitForSeconds(0.1f);

		currentMovieplayerHD.gameObject.GetComponent<Renderer>().enabled = true;
		currentMovieplayer.gameObject.GetComponent<Renderer>().enabled = false;
	}
		
}
