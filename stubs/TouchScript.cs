// Stand-in for TouchScript (the touch package, not on this machine): only what the project's
// scripts call. Each frame it reads Input's touches and raises FrameStarted, then the frame's
// Began, Moved, Ended and Cancelled events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TouchScript
{
    public interface ITouch
    {
        int Id { get; }
        Vector2 Position { get; }
        Vector2 PreviousPosition { get; }
    }

    public class TouchEventArgs : EventArgs
    {
        public IList<ITouch> Touches { get; private set; }

        public TouchEventArgs(IList<ITouch> touches) { Touches = touches; }
    }

    public class TouchManager : MonoBehaviour
    {
        class TouchPoint : ITouch
        {
            public int Id { get; set; }
            public Vector2 Position { get; set; }
            public Vector2 PreviousPosition { get; set; }
        }

        readonly List<TouchPoint> active = new List<TouchPoint>();

        public static TouchManager Instance { get; private set; }
        public event EventHandler FrameStarted;
        public event EventHandler<TouchEventArgs> TouchesBegan, TouchesMoved, TouchesEnded, TouchesCancelled;

        // The touches alive when it is read.
        public IList<ITouch> ActiveTouches { get { return active.ToList<ITouch>(); } }

        void Awake() { Instance = this; }

        void Update()
        {
            List<ITouch> began = new List<ITouch>(), moved = new List<ITouch>(), ended = new List<ITouch>(), cancelled = new List<ITouch>();
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                TouchPoint point = active.FirstOrDefault(p => p.Id == touch.fingerId);
                if (point == null)
                {
                    point = new TouchPoint { Id = touch.fingerId, Position = touch.position, PreviousPosition = touch.position };
                    active.Add(point);
                    began.Add(point);
                    continue;
                }
                point.PreviousPosition = point.Position;
                point.Position = touch.position;
                if (touch.phase == TouchPhase.Ended)
                    ended.Add(point);
                else if (touch.phase == TouchPhase.Canceled)
                    cancelled.Add(point);
                else
                    moved.Add(point);
            }
            if (FrameStarted != null)
                FrameStarted(this, EventArgs.Empty);
            Raise(TouchesBegan, began);
            Raise(TouchesMoved, moved);
            Raise(TouchesEnded, ended);
            Raise(TouchesCancelled, cancelled);
            active.RemoveAll(p => ended.Contains(p) || cancelled.Contains(p));
        }

        void Raise(EventHandler<TouchEventArgs> handler, List<ITouch> touches)
        {
            if (handler != null && touches.Count > 0)
                handler(this, new TouchEventArgs(touches));
        }
    }
}
