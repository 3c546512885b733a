// Replacement for the UnityGameBase framework (stubs/UnityGameBase): the game's touch input. There is no touch
// screen nor mouse here: nothing is ever pressed, so no touch event fires.
namespace UnityGameBase.Core.Input.TouchDetection
{
    public delegate void TouchEventDelegate(TouchInformation touchInfo);

    /// <summary>The touch events of the game (UGB.Input).</summary>
    public class TouchInput
    {
        public event TouchEventDelegate TouchEnd;
        public event TouchEventDelegate TapEvent;
        public event TouchEventDelegate SwipeEvent;

    }
}
