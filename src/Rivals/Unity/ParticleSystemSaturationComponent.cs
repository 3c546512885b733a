/*
 * Holds a per-particle-system saturation offset that ResourceParticleColorHelper adds when tinting
 * particles.
 */
using UnityEngine;

namespace Rivals.Unity
{
    public class ParticleSystemSaturationComponent : MonoBehaviour
    {
        [SerializeField] private float saturationCorrection;
        public float SaturationCorrection { get { return saturationCorrection; } }
    }
}
