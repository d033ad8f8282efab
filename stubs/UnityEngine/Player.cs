// Stand-in for the Unity engine (not on this machine): only what the project's scripts call.
// The frame loop (the host's side, under a name of its own), time and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double time;
        }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static int frameCount;
        internal static double time, fixedTime, levelStart;

        public static Action<string> SceneLoader;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested;

        public static void Step(float deltaTime = 1 / 60f)
        {
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= time)
            {
                fixedTime += Time.fixedDeltaTime;
                Call("FixedUpdate");
                CheckTriggers();
            }
            foreach (Behaviour behaviour in behaviours.ToArray().Where(b => !b.awoken && !b.destroyed && b.gameObject.activeInHierarchy))
            {
                behaviour.awoken = true;
                behaviour.Send("Awake");
                if (behaviour.enabled)
                    behaviour.Send("OnEnable");
            }
            foreach (Behaviour behaviour in behaviours.ToArray().Where(b => b.awoken && !b.started && b.Running))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Call("Update");
            foreach (Routine routine in routines.ToArray())
                if (routines.Contains(routine) && frameCount >= routine.frame && time >= routine.time && !Advance(routine))
                    routines.Remove(routine);
            foreach (Animator animator in Object.FindObjectsOfType<Animator>().Where(a => a.enabled))
                foreach (MonoBehaviour behaviour in animator.GetComponents<MonoBehaviour>().Where(b => b.started && b.Running))
                    behaviour.Send("OnAnimatorMove");
            Call("LateUpdate");
            foreach (AsyncOperation load in loads.ToArray().Where(load => load.allowSceneActivation))
            {
                loads.Remove(load);
                Application.LoadLevel(load.sceneName);
                load.progress = 1;
                load.isDone = true;
            }
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Ceiling(seconds * 60 - 0.001); frames > 0; frames--)
                Step();
        }

        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                    component.destroyed = true;
            }
            gameObjects.Clear();
            behaviours.Clear();
            routines.Clear();
            loads.Clear();
            touching.Clear();
            frameCount = 0;
            time = fixedTime = levelStart = 0;
            Time.deltaTime = 0;
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Application.Reset();
            SceneLoader = null;
            OpenedURLs.Clear();
            QuitRequested = false;
        }

        static void Call(string methodName)
        {
            foreach (Behaviour behaviour in behaviours.ToArray())
                if (behaviour.started && behaviour.Running)
                    behaviour.Send(methodName);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
                routines.Add(routine);
        }

        // Runs the coroutine to its next yield; false once it ends or its object is gone or inactive.
        static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            routine.frame = frameCount + 1;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.time = wait == null ? 0 : time + wait.seconds;
            return routine.owner && routine.owner.gameObject.activeInHierarchy;
        }

        static void CheckTriggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders.Where(c => c != trigger && c.Overlaps(trigger)))
                    now.Add((trigger, other));
            foreach ((Collider, Collider) pair in now.Where(pair => !touching.Contains(pair)))
                Tell(pair, "OnTriggerEnter");
            foreach ((Collider, Collider) pair in touching.Where(pair => !now.Contains(pair)))
                Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((Collider trigger, Collider other) pair, string message)
        {
            foreach (MonoBehaviour behaviour in pair.trigger.GetComponents<MonoBehaviour>().Where(b => b.Running))
                behaviour.Send(message, pair.other);
            foreach (MonoBehaviour behaviour in pair.other.GetComponents<MonoBehaviour>().Where(b => b.Running))
                behaviour.Send(message, pair.trigger);
        }
    }

    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Player.time; } }
        public static float unscaledTime { get { return (float)Player.time; } }
        public static float timeSinceLevelLoad { get { return (float)(Player.time - Player.levelStart); } }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public Quaternion attitude = Quaternion.identity;
    }

    // What the scripts read of the keyboard, mouse, touches and gyroscope; the host sets it.
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        static readonly HashSet<int> buttons = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touches = new Touch[0];

        public static Vector2 mouseScrollDelta { get; set; }
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        // True in the first frame after the key went down.
        public static bool GetKeyDown(KeyCode key) { return keys.TryGetValue(key, out int frame) && frame == Player.frameCount; }
        public static bool anyKey { get { return keys.Count > 0 || buttons.Count > 0; } }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
                keys.Remove(key);
            else if (!keys.ContainsKey(key))
                keys[key] = Player.frameCount + 1;
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
                buttons.Add(button);
            else
                buttons.Remove(button);
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetTouches(params Touch[] current) { touches = current; }

        internal static void Reset()
        {
            keys.Clear();
            buttons.Clear();
            axes.Clear();
            touches = new Touch[0];
            mouseScrollDelta = Vector2.zero;
            gyro = new Gyroscope();
        }
    }
}
