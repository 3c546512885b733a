using Common.GameLogic.Model;
using UnityEngine;

namespace Cyrevio.Unity.Components
{
    /// <summary>
    /// Holds the scene's lights that a scenario may set up (its GameSceneSetup).
    /// </summary>
    public class LightReference : MonoBehaviour
    {
        public Light spotLightBoard;

        /// <summary>
        /// Gives the light the values the scenario sets; values it leaves unset stay as they are.
        /// </summary>
        public static void SetupLightFromThrift(SceneLightSetup setup, Light light)
        {
            // No setup leaves the light with its scene values.
            if (setup == null)
            {
                return;
            }

            if (setup.Intensity.HasValue)
            {
                // Unity's Light fields are floats, so each value is narrowed.
                light.intensity = (float)setup.Intensity.Value;
            }

            if (setup.Range.HasValue)
            {
                light.range = (float)setup.Range.Value;
            }

            if (setup.SpotAngle.HasValue)
            {
                light.spotAngle = (float)setup.SpotAngle.Value;
            }
        }
    }
}
