/*
 * Plays the dissolve sound effect whenever PlayDissolve is invoked.
 */
using UnityEngine;

namespace Common.Unity.Audio
{
    public class MainMenuAnimationSounds : MonoBehaviour
    {
        public void PlayDissolve()
        {
            AudioResources.Play(FX.Dissolve);
        }
    }
}
