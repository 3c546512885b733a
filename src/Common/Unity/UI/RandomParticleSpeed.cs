/*
 * Sets the attached particle system's playback speed once at Start to a random float between min
 * and max, so copies of one effect run out of step.
 */
using UnityEngine;

namespace Common.Unity.UI {
    [RequireComponent(typeof(ParticleSystem))]
    public class RandomParticleSpeed : MonoBehaviour {
        ParticleSystem ps;
        [Range(0.5f, 1.5f)]
        public float min = 1f;
        [Range(0.5f, 2.5f)]
        public float max = 1f;

        void Awake() {
            ps = GetComponent<ParticleSystem>();
        }

        // Use this for initialization
        void Start() {
            ps.playbackSpeed = Random.Range(min, max);
        }
    }
}
