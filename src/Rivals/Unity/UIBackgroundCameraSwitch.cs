using UnityEngine;

namespace Rivals.Unity
{
    /// <summary>
    /// Disables the ingame camera.
    /// Only one camera can render "MainScreen" at a given time.
    /// </summary>
	public class UIBackgroundCameraSwitch : MonoBehaviour
	{
        [SerializeField] private Camera ingameCamera;

        private void OnEnable()
        {
            // The in-game camera stays off while this component is enabled. Disabling the
            // component turns it on, whatever its earlier state.
            ingameCamera.enabled = false;
        }

        private void OnDisable()
        {
            ingameCamera.enabled = true;
        }
    }
}
