// Replacement for the UnityGameBase framework (stubs/UnityGameBase): the game's touch input. There is no touch
// screen here: a touch is the left mouse button, which the engine's Input reports pressed only for the pointer's taps,
// so a touch ends as a tap (TouchEnd, then TapEvent) where it began; no swipe is made.
using UnityEngine;

namespace UnityGameBase.Core.Input.TouchDetection
{
    public delegate void TouchEventDelegate(TouchInformation touchInfo);

    /// <summary>The touch events of the game (UGB.Input).</summary>
    public class TouchInput
    {
        public event TouchEventDelegate TouchEnd;
        public event TouchEventDelegate TapEvent;
        public event TouchEventDelegate SwipeEvent;

        TouchInformation touch;

        // the hidden object whose Update reads the mouse button each frame, as long as the game lives
        internal TouchInput(GameObject game)
        {
            var go = new GameObject("TouchInput");
            go.hideFlags = HideFlags.HideAndDontSave;
            go.transform.SetParent(game.transform);
            go.AddComponent<Detector>().input = this;
        }

        void Detect()
        {
            if (UnityEngine.Input.GetMouseButtonDown(0))
                touch = new TouchInformation { fingerId = 0, startPosition = UnityEngine.Input.mousePosition };
            if (touch == null || !UnityEngine.Input.GetMouseButtonUp(0))
                return;
            var ended = touch;
            touch = null;
            ended.endPosition = UnityEngine.Input.mousePosition;
            ended.IsDead = true;
            ended.IsTap = ended.endPosition == ended.startPosition;
            if (TouchEnd != null)
                TouchEnd(ended);
            if (ended.IsTap && TapEvent != null)
                TapEvent(ended);
        }

        class Detector : MonoBehaviour
        {
            internal TouchInput input;
            void Update() => input.Detect();
        }
    }
}
