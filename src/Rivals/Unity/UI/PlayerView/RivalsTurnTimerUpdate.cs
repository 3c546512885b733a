/*
 * Replaces the base per-frame Update with an empty one, so it does nothing each frame.
 */
using Common.Unity.UI.PlayerView;

namespace Rivals.Unity.UI.PlayerView
{
    public class RivalsTurnTimerUpdate : TurnTimerUpdate
    {
        protected override void Update()
        {
        }
    }
}
