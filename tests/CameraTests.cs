/*
 * Drives the camera controllers with scripted mouse buttons, axes, scroll, touches and gyro
 * attitude, advances time with Player.Step and Player.Run, and checks the angles, distances and
 * camera settings they reach. The tests cover the orbit camera, the long press that walks to a
 * pressed point, the first-person look, the prerendered movie view, free look in bubbles and
 * galleries, and a movie framebuffer shown on a RawImage. Each block sets back to zero or false
 * the axes and buttons that the next block should not see, so the order of lines within a test
 * matters.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    // The first-launch settings, as the SceneManager writes them.
    static void Settings()
    {
        // Stepping once lets the new SceneManager run, so PlayerPrefs holds the first-launch
        // values before any controller is made.
        Make<SceneManager>("SceneManager");
        Player.Step();
    }

    /// <summary>
    /// Builds a single moved touch; deltaTime is the touch's own frame time, which the callers set
    /// to 1/30 and to 0 to show how it scales the delta.
    /// </summary>
    static Touch Drag(float x, float y, float deltaTime)
    {
        return new Touch { deltaPosition = new Vector2(x, y), deltaTime = deltaTime, phase = TouchPhase.Moved };
    }

    [Fact]
    public void OrbitCameraTurnsPansZoomsAndResets()
    {
        Settings();
        MouseOrbitCS orbit = Make<MouseOrbitCS>("Orbit");
        orbit.gameObject.AddComponent<Camera>();
        orbit.cammanager = Make<CamManager>("CamManager");
        orbit.cammanager.enabled = false;
        Wire(orbit);
        // The 30-degree pitch set here is the y that ResetPosition is later expected to restore.
        orbit.transform.rotation = Quaternion.Euler(30, 0, 0);
        orbit.distanceMinLimit = 5;
        orbit.distanceMaxLimit = 20;
        orbit.yMaxLimit = 90;
        // Its touchCount and TouchData are set further down to drive a drag while both mouse axes
        // are at 0.
        Check1 frame = Make<Check1>("TouchFrame");
        Player.Step();
        // Kept so the reset at the end can be checked to put the Dummy back where the first frame
        // left it.
        Vector3 start = orbit.Dummy.position;

        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 1);
        // With the left button held and Mouse X at 1, two drags bring x to 10, 5 degrees each, and
        // the Dummy turns to that yaw at once.
        orbit.MyDrag();
        orbit.MyDrag();
        Assert.Equal(10, orbit.x);
        Assert.Equal(Quaternion.Euler(30, 10, 0).eulerAngles.y, orbit.Dummy.eulerAngles.y, 3);
        // The camera itself trails the Dummy; after two seconds it has reached the Dummy's
        // position to two decimals.
        Player.Run(2);
        Assert.Equal(0, Vector3.Distance(orbit.transform.position, orbit.Dummy.position), 2);

        Input.SetMouseButton(0, false);
        Input.SetMouseButton(1, true);
        // The right button pans instead: the target moves 0.125 units but stays on the ground
        // plane at y 0.
        orbit.MyDrag();
        Assert.Equal(0, orbit.target.position.y);
        Assert.Equal(0.125f, orbit.target.position.magnitude, 4);

        Input.SetMouseButton(1, false);
        Input.mouseScrollDelta = new Vector2(0, 1);
        // One scroll notch brings the distance to 9.25; twenty notches would pass
        // distanceMinLimit, so the distance stops at 5.
        orbit.MyZoom();
        Assert.Equal(9.25f, orbit.distance);
        Input.mouseScrollDelta = new Vector2(0, 20);
        orbit.MyZoom();
        Assert.Equal(5, orbit.distance);

        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", -100);
        // Pulling down hard with Mouse Y -100 at the minimum distance switches the camera to
        // orthographic with size 2.5 and snaps x to RotationOrtho.
        orbit.MyDrag();
        Assert.True(orbit.GetComponent<Camera>().orthographic);
        Assert.Equal(2.5f, orbit.GetComponent<Camera>().orthographicSize);
        Assert.Equal(orbit.RotationOrtho, orbit.x);

        // ResetPosition undoes the turn, pan, zoom and orthographic switch: target at the origin,
        // x 0, y back to the 30 set above, distance 10.
        orbit.ResetPosition();
        Assert.Equal(Vector3.zero, orbit.target.position);
        Assert.Equal(new[] { 0f, 30f, 10f }, new[] { orbit.x, Mathf.Round(orbit.y), orbit.distance });
        Assert.Equal(start, orbit.Dummy.position);
        Assert.False(orbit.GetComponent<Camera>().orthographic);

        Input.SetAxis("Mouse Y", 0);
        // One touch is registered a frame before TouchData.m_x is set; with both mouse axes at 0,
        // the 5 degrees that follow come from the touch data.
        frame.touchCount = 1;
        Player.Step();
        frame.TouchData.m_x = 12000;
        Player.Step();
        orbit.MyDrag();
        Assert.Equal(5, orbit.x, 3);

        Input.SetMouseButton(0, false);
        // A delta over two frames' time counts half.
        Input.SetTouches(Drag(100, 0, 1 / 30f));
        orbit.MyDrag();
        // The 100-pixel delta over 1/30 s adds 6.25, moving x from 5 to 11.25.
        Assert.Equal(11.25f, orbit.x, 3);
    }

    [Fact]
    public void LongPressWalksToThePressedPoint()
    {
        CamManager cams = Cameras();
        // The orbital mode is set so the long press applies; the last block shows it does nothing
        // in Pieton mode.
        cams.cameraMode = CamManager.CameraMode.Orbital;
        MouseOrbitCS orbit = cams.OrbitalCam.AddComponent<MouseOrbitCS>();
        orbit.cammanager = cams;
        orbit.FP = cams.PietonCam;
        Wire(orbit);
        // The point of this hit is where the walk camera is expected to land.
        UICamera.lastHit = new RaycastHit { point = new Vector3(5, 0, 5) };
        Player.Step();

        // Holding for 0.9 s shows no loader under LoaderParent; by 1.1 s exactly one has appeared,
        // so a press counts as long somewhere between the two.
        orbit.LongClickDown();
        Player.Run(0.9f);
        Assert.Empty(orbit.LoaderParent.transform);
        Player.Run(0.2f);
        Assert.Single(orbit.LoaderParent.transform);
        // A second later the walk camera stands at the pressed point raised by 1, facing yaw 225
        // and looking level.
        Player.Run(1);
        Assert.Equal(new Vector3(5, 1, 5), cams.PietonCam.transform.position);
        Assert.Equal(225, cams.PietonCam.transform.eulerAngles.y, 3);
        Assert.Equal(0, cams.PietonCam.transform.eulerAngles.x, 3);
        // By then the active camera has switched from the orbital one to the walk one.
        Player.Run(1.1f);
        Assert.True(cams.PietonCam.activeSelf);
        Assert.False(cams.OrbitalCam.activeSelf);

        cams.PietonCam.transform.position = Vector3.zero;
        cams.cameraMode = CamManager.CameraMode.Orbital;
        orbit.LongClickDown();
        Player.Run(1.2f);
        // Releasing after the loader showed removes it without walking; starting a drag does the
        // same, as checked next.
        orbit.LongClickUp();
        Assert.Empty(orbit.LoaderParent.transform);
        Player.Run(1);
        orbit.LongClickDown();
        Player.Run(1.2f);
        orbit.LongClickDragBegin();
        Player.Run(1);
        orbit.LongClickDragEnd();
        Assert.Empty(orbit.LoaderParent.transform);
        Assert.Equal(Vector3.zero, cams.PietonCam.transform.position);

        // In Pieton mode a long press neither shows the loader nor moves the walk camera, even
        // after 2.5 s.
        cams.cameraMode = CamManager.CameraMode.Pieton;
        orbit.LongClickDown();
        Player.Run(2.5f);
        Assert.Empty(orbit.LoaderParent.transform);
        Assert.Equal(Vector3.zero, cams.PietonCam.transform.position);
    }

    [Fact]
    public void WalkViewLooksWithMouseAndTouch()
    {
        Settings();
        MouseLook look = Make<MouseLook>("Walk");
        Player.Step();

        // One frame with both axes at 1 turns the yaw by 15 and the pitch by -15, which reads as
        // 345.
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 1);
        Player.Step();
        Assert.Equal(new Vector3(345, 15, 0), look.transform.localEulerAngles);
        // Mouse Y 10 would move the pitch by 150 more, but it stops at 300, that is -60.
        Input.SetAxis("Mouse Y", 10);
        Player.Step();
        Assert.Equal(300, look.transform.localEulerAngles.x, 3);

        Input.SetAxis("Mouse Y", 0);
        PlayerPrefs.SetFloat("config_FP_invertX", -1);
        Player.Step();
        Assert.Equal(15, look.transform.localEulerAngles.y, 3);

        // A hovered object tagged UIBLOCKER stops the look even with the left button held and
        // Mouse X at 1.
        UICamera.hoveredObject = Make<Collider>("Menu").gameObject;
        UICamera.hoveredObject.tag = "UIBLOCKER";
        Player.Step();
        Assert.Equal(15, look.transform.localEulerAngles.y, 3);

        UICamera.hoveredObject = null;
        Input.SetMouseButton(0, false);
        // No touch time: the delta is taken as it is.
        Input.SetTouches(Drag(-50, 0, 0));
        // With no mouse button, the -50 pixel touch delta turns the yaw from 15 to 30.
        Player.Step();
        Assert.Equal(30, look.transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void PrerenderedViewFollowsTheDrag()
    {
        Settings();
        MovieController orbit = Orbit();
        GameObject dragArea = Make<MyOnInputDrag>("DragArea").gameObject;
        dragArea.GetComponent<MyOnInputDrag>().controller = orbit;
        // A101 sits on the negative x axis; focusing it at the end is expected to give yaw 270.
        new GameObject("A101").transform.position = new Vector3(-10, 0, 0);
        Player.Step();
        Assert.True(orbit.currentMovieplayerHD.GetComponent<Renderer>().enabled);

        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", -10);
        // Ten frames of OnMouseDrag with Mouse X 1 and Mouse Y -10 turn both the view's yaw and
        // its pitch.
        for (int frame = 0; frame < 10; frame++)
        {
            dragArea.SendMessage("OnMouseDrag");
            Player.Step();
        }
        Input.SetMouseButton(0, false);
        // The low-resolution frame is the yaw mapped onto 72 frames per turn, and the movie used
        // is the pitch mapped onto 4 per 90 degrees; yaw 270 gives 270 * 72 / 360 = frame 54, as
        // asserted at the end.
        Assert.Equal((int)(orbit.tagTransform.eulerAngles.y * 72 / 360), orbit.currentMovieplayer.videoFrame);
        Assert.Same(orbit.movie[(int)(orbit.tagTransform.eulerAngles.x * 4 / 90)], orbit.currentMovieplayer);
        // After a second the drag's inertia has stopped: the yaw no longer changes, and the HD
        // player shows the same frame in place of the low-resolution one.
        Player.Run(1);
        float yaw = orbit.tagTransform.eulerAngles.y;
        Player.Run(1);
        Assert.Equal(yaw, orbit.tagTransform.eulerAngles.y);
        Assert.Equal(orbit.currentMovieplayer.videoFrame, orbit.currentMovieplayerHD.videoFrame);
        Assert.True(orbit.currentMovieplayerHD.GetComponent<Renderer>().enabled);
        Assert.False(orbit.currentMovieplayer.GetComponent<Renderer>().enabled);

        // Five scroll notches move the NGUI camera's child to z -29244.5 and scale movie[3] to 1.5
        // times imageWidth; twenty more stop at maxZNGUICam.
        Input.mouseScrollDelta = new Vector2(0, 5);
        orbit.MyOnZoom();
        Assert.Equal(-29244.5f, orbit.NGUIcamParent.GetChild(0).localPosition.z);
        Assert.Equal(orbit.imageWidth * 1.5f, orbit.movie[3].transform.localScale.x, 1);
        Input.mouseScrollDelta = new Vector2(0, 20);
        orbit.MyOnZoom();
        Assert.Equal(orbit.maxZNGUICam, orbit.NGUIcamParent.GetChild(0).localPosition.z);

        // Focused while a drag's inertia still turns the view.
        Input.SetMouseButton(0, true);
        dragArea.SendMessage("OnMouseDrag");
        Input.SetMouseButton(0, false);
        Player.Step();
        // Focus at zoom 1 turns to A101 despite the inertia: yaw 270, frame 54, and the HD movie
        // back at imageWidth.
        orbit.FocusObjectNamedAtZoom("A101", 1);
        Player.Run(1);
        Assert.Equal(270, orbit.tagTransform.eulerAngles.y, 3);
        Assert.Equal(54, orbit.currentMovieplayer.videoFrame);
        Assert.Equal(orbit.imageWidth, orbit.movieHD[0].transform.localScale.x);
    }

    [Fact]
    public void FreeLookInBubbleAndGallery()
    {
        Settings();
        CameraFreeMove look = Make<CameraFreeMove>("Bubble");
        Camera cam = look.gameObject.AddComponent<Camera>();
        BubbleManager bubbles = Wire(Make<BubbleManager>("BubbleManager"));
        Player.Step();

        // In 0.05 s with Mouse X 1, Mouse Y -30 and five scroll notches, the view turns 3 degrees,
        // the pitch angle reaches 80 and the target field of view becomes 45.
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", -30);
        Input.mouseScrollDelta = new Vector2(0, 5);
        Player.Run(0.05f);
        Assert.Equal(3, look.transform.eulerAngles.y, 3);
        Assert.Equal(80, look.xRotationAngle);
        Assert.Equal(45, look.DummyFieldOfView);
        // The camera's own field of view is still moving towards 45 here and settles there within
        // the next second.
        Assert.InRange(cam.fieldOfView, 45, 55);
        Input.mouseScrollDelta = Vector2.zero;
        Input.SetAxis("Mouse X", 0);
        Player.Run(1);
        Assert.Equal(45, cam.fieldOfView, 2);

        // Setting the gallery look speed to 4 before InitBubble gives sensibility 0.8, and the
        // gallery bubble makes the camera orthographic with size 15.
        PlayerPrefs.SetFloat("config_Gal_lookSpeed", 4);
        bubbles.InitBubble("BubbleGallery", "Maquette");
        Assert.True(cam.orthographic);
        Assert.Equal(15, cam.orthographicSize);
        Assert.Equal(0.8f, look.sensibility);
        // One frame of Mouse X 1 now adds 3.2 degrees, and the pitch angle is 0 in the gallery.
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 0);
        Player.Step();
        Assert.Equal(3 + 3.2f, look.transform.eulerAngles.y, 3);
        Assert.Equal(0, look.xRotationAngle);
        // Eight scroll notches in one frame give a target field of view of 52, and the
        // orthographic size eases to 13 over a second.
        Input.mouseScrollDelta = new Vector2(0, 8);
        Player.Step();
        Input.mouseScrollDelta = Vector2.zero;
        Player.Run(1);
        Assert.Equal(52, look.DummyFieldOfView);
        Assert.Equal(13, cam.orthographicSize, 2);

        // With the gyro on, the local rotation is expected to be the attitude with z and w
        // negated, turned 90 degrees about x first.
        look.IsGyroEnabled = true;
        Input.gyro.attitude = Quaternion.Euler(10, 20, 30);
        Player.Step();
        Quaternion attitude = Input.gyro.attitude;
        Assert.Equal(Quaternion.Euler(90, 0, 0) * new Quaternion(attitude.x, attitude.y, -attitude.z, -attitude.w), look.transform.localRotation);
    }

    [Fact]
    public void MovieFramebufferShowsOnTheImage()
    {
        MoviePlayer movie = Make<MoviePlayer>("Movie");
        BindFramebufferToRawImage binder = Wire(Make<BindFramebufferToRawImage>("Binder"));
        binder.moviePlayer = movie;
        // A second binder on the same movie, disabled before the first frame, leaves its RawImage
        // without a texture, while the enabled one shows the movie's framebuffer.
        BindFramebufferToRawImage disabled = Wire(Make<BindFramebufferToRawImage>("Disabled"));
        disabled.moviePlayer = movie;
        disabled.enabled = false;
        Player.Step();

        Assert.NotNull(binder.rawImage.texture);
        Assert.Same(movie.framebuffer, binder.rawImage.texture);
        Assert.Null(disabled.rawImage.texture);
    }
}
