using System;
using System.Collections.Generic;
using System.Text;


namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Handles input, raycasting, and sending events for TouchScript.
    /// </summary>
    [AddComponentMenu("Event/TouchScript Input Module")]
    public class TouchScriptInputModule : PointerInputModule
    {
        /// <summary>
        /// Latest phase per touch id, written by the TouchScript event handlers and read by
        /// Process; an entry is removed once its released touch has been processed.
        /// </summary>
        private Dictionary<int, TouchPhase> m_phaseDict;
        /// <summary>
        /// Snapshot of TouchManager.ActiveTouches taken at every frame start, empty until the first
        /// one; Process walks this list.
        /// </summary>
        private IList<TouchScript.ITouch> m_activeTouches;

        protected TouchScriptInputModule()
        {
            m_phaseDict = new Dictionary<int, TouchPhase>();
            m_activeTouches = new List<TouchScript.ITouch>();
        }

        //  This function is an overridable virtual function
        public override bool ShouldActivateModule()
        {
            // Only touches in Began, Moved or Stationary keep the module active; Ended and
            // Canceled entries do not.
            if (!base.ShouldActivateModule())
                return false;

            foreach (KeyValuePair<int, TouchPhase> kvp in m_phaseDict)
            {
                // As soon as we see a single touch that is still active
                // then we know we want to activate
                if (kvp.Value == TouchPhase.Began || kvp.Value == TouchPhase.Moved ||
                    kvp.Value == TouchPhase.Stationary)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// See BaseInputModule.
        /// </summary>
        //@overridable function of PointerInputModule
        public override void Process()
        {
            // Every touch gets its press/release handling first, then either move and drag updates
            // or cleanup.
            for (int i = 0; i < m_activeTouches.Count; ++i)
            {
                var touch = m_activeTouches[i];
                bool pressed, released;
                var pointer = GetTouchPointerEventData(touch, out pressed, out released);
                ProcessTouchPress(pointer, pressed, released);

                if (!released)
                {
                    ProcessMove(pointer);
                    ProcessDrag(pointer);
                }
                else
                {
                    // Dropping both the pointer data and the phase entry means a reused touch id
                    // comes back as a new pointer with a fresh press.
                    RemovePointerData(pointer);
                    m_phaseDict.Remove(pointer.pointerId);
                }
            }
        }

        protected PointerEventData GetTouchPointerEventData(TouchScript.ITouch input, out bool pressed, out bool released)
        {
            PointerEventData pointerData;
            // created is true the first time this id is seen, which also counts as a press.
            var created = GetPointerData(input.Id, out pointerData, true);

            pointerData.Reset();

            // A touch already down when the module activated got no Began event, so it has no phase
            // entry yet; it counts as stationary until its next event.
            if (!m_phaseDict.ContainsKey(input.Id))
                m_phaseDict[input.Id] = TouchPhase.Stationary;
            pressed = created || m_phaseDict[input.Id] == TouchPhase.Began;

            released = m_phaseDict[input.Id] == TouchPhase.Canceled || m_phaseDict[input.Id] == TouchPhase.Ended;

            if (created)
                pointerData.position = input.Position;

            // A zero delta on press keeps the first frame from reporting a jump from the previous
            // position.
            if (pressed)
                pointerData.delta = Vector2.zero;
            else
                pointerData.delta = input.Position - input.PreviousPosition;

            pointerData.position = input.Position;
            pointerData.button = PointerEventData.InputButton.Left;

            // The raycast cache is shared across touches, so it is cleared after the first hit is
            // taken.
            eventSystem.RaycastAll(pointerData, m_RaycastResultCache);
            var raycast = FindFirstRaycast(m_RaycastResultCache);
            pointerData.pointerCurrentRaycast = raycast;
            m_RaycastResultCache.Clear();

            return pointerData;

        }

        private void ProcessTouchPress(PointerEventData pointerEvent, bool pressed, bool released)
        {
            var currentOverGo = pointerEvent.pointerCurrentRaycast.gameObject;

            // PointerDown notification
            if (pressed)
            {
                pointerEvent.eligibleForClick = true;
                pointerEvent.delta = Vector2.zero;
                pointerEvent.dragging = false;
                pointerEvent.useDragThreshold = true;
                pointerEvent.pressPosition = pointerEvent.position;
                pointerEvent.pointerPressRaycast = pointerEvent.pointerCurrentRaycast;

                DeselectIfSelectionChanged(currentOverGo, pointerEvent);

                if (pointerEvent.pointerEnter != currentOverGo)
                {
                    // send a pointer enter to the touched element if it isn't the one to select...
                    HandlePointerExitAndEnter(pointerEvent, currentOverGo);
                    pointerEvent.pointerEnter = currentOverGo;
                }

                // search for the control that will receive the press
                // if we can't find a press handler set the press
                // handler to be what would receive a click.
                var newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.pointerDownHandler);

                // didnt find a press handler... search for a click handler
                if (newPressed == null)
                    newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);

                float time = Time.unscaledTime;

                // Repeat taps on the same handler within 0.3 s of unscaled time count up: taps at
                // 1.00 and 1.25 give clickCount 2, while 1.00 and 1.40 reset it to 1. Unscaled
                // time keeps this working when timeScale is 0.
                if (newPressed == pointerEvent.lastPress)
                {
                    var diffTime = time - pointerEvent.clickTime;
                    if (diffTime < 0.3f)
                        ++pointerEvent.clickCount;
                    else
                        pointerEvent.clickCount = 1;

                    pointerEvent.clickTime = time;
                }
                else
                {
                    pointerEvent.clickCount = 1;
                }

                pointerEvent.pointerPress = newPressed;
                pointerEvent.rawPointerPress = currentOverGo;

                pointerEvent.clickTime = time;

                // Save the drag handler as well
                pointerEvent.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);

                if (pointerEvent.pointerDrag != null)
                    ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.initializePotentialDrag);
            }

            // PointerUp notification
            if (released)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);

                // see if we mouse up on the same element that we clicked on...
                var pointerUpHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);

                // PointerClick and Drop events
                if (pointerEvent.pointerPress == pointerUpHandler && pointerEvent.eligibleForClick)
                {
                    // A click fires only if the release lands on the same click handler that took
                    // the press. Otherwise a drop is sent when a drag handler exists.
                    ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerClickHandler);
                }
                else if (pointerEvent.pointerDrag != null)
                {
                    ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.dropHandler);
                }

                pointerEvent.eligibleForClick = false;
                pointerEvent.pointerPress = null;
                pointerEvent.rawPointerPress = null;

                // EndDrag is sent only if dragging actually began after the threshold.
                if (pointerEvent.pointerDrag != null && pointerEvent.dragging)
                    ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.endDragHandler);

                pointerEvent.dragging = false;
                pointerEvent.pointerDrag = null;

                // send exit events as we need to simulate this on touch up on touch device
                if (pointerEvent.pointerDrag != null)
                    ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.endDragHandler);

                pointerEvent.pointerDrag = null;

                // Touch has no hover, so exit is sent on release. Clearing pointerEnter makes the
                // next press send enter again.
                ExecuteEvents.ExecuteHierarchy(pointerEvent.pointerEnter, pointerEvent, ExecuteEvents.pointerExitHandler);
                pointerEvent.pointerEnter = null;
            }
        }

        //@Public function called by EventSystem
        public override void ActivateModule()
        {
            base.ActivateModule();

            // These handlers stay subscribed only while the module is active, and DeactivateModule
            // removes the same set. TouchManager.Instance must exist at this point.
            TouchScript.TouchManager.Instance.TouchesBegan += TouchesBegan;
            TouchScript.TouchManager.Instance.TouchesMoved += TouchesMoved;
            TouchScript.TouchManager.Instance.TouchesEnded += TouchesEnded;
            TouchScript.TouchManager.Instance.TouchesCancelled += TouchesCancelled;

            TouchScript.TouchManager.Instance.FrameStarted += TouchFrameStarted;
        }

        //@Public function called by EventSystem
        public override void DeactivateModule()
        {
            base.DeactivateModule();

            // Just because it's destroyed doesn't mean the input module is -- do a null-check before unsubscribing

            if (TouchScript.TouchManager.Instance != null)
            {
                TouchScript.TouchManager.Instance.TouchesBegan -= TouchesBegan;
                TouchScript.TouchManager.Instance.TouchesMoved -= TouchesMoved;
                TouchScript.TouchManager.Instance.TouchesEnded -= TouchesEnded;
                TouchScript.TouchManager.Instance.TouchesCancelled -= TouchesCancelled;

                TouchScript.TouchManager.Instance.FrameStarted -= TouchFrameStarted;
            }

            ClearSelection();
        }

        private void TouchesBegan(object sender, TouchScript.TouchEventArgs e)
        {
            foreach (var t in e.Touches)
            {
                // Indexer assignment overwrites, so a repeated Began for the same id does not
                // throw.
                m_phaseDict[t.Id] = TouchPhase.Began;
            }
        }

        private void TouchesMoved(object sender, TouchScript.TouchEventArgs e) { 
            foreach(var t in e.Touches)
            {
                // A move event with an unchanged position is recorded as Stationary.
                if (t.Position == t.PreviousPosition)
                    m_phaseDict[t.Id] = TouchPhase.Stationary;
                else
                    m_phaseDict[t.Id] = TouchPhase.Moved;
            }
        
        }

        private void TouchesEnded (object sender, TouchScript.TouchEventArgs e) { 
            foreach(var t in e.Touches)
            {
                m_phaseDict[t.Id] = TouchPhase.Ended;
            }
        }

        private void TouchesCancelled(object sender, TouchScript.TouchEventArgs e) {
            foreach (var t in e.Touches)
            {
                m_phaseDict[t.Id] = TouchPhase.Canceled;
            }
        }

        private void TouchFrameStarted (object sender, EventArgs e) {
            m_activeTouches = TouchScript.TouchManager.Instance.ActiveTouches;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Debug dump of each tracked pointer, one per line.
            foreach (KeyValuePair<int, PointerEventData> kvp in m_PointerData)
                sb.AppendLine(kvp.ToString());
            return sb.ToString();
        }
    }
}
