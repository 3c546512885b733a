/*
 * Tints every listed particle system with one color. Systems carrying a
 * ParticleSystemSaturationComponent get the color with their saturation shifted by that
 * component's correction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.Unity
{
    public class ResourceParticleColorHelper : MonoBehaviour
    {
        [SerializeField] private List<ParticleSystem> particleSystems = new List<ParticleSystem>();

        public void SetColor(Color color)
        {
            foreach(ParticleSystem ps in particleSystems)
            {
                if(ps.GetComponent<ParticleSystemSaturationComponent>() != null)
                {
                    float saturationCorrection = ps.GetComponent<ParticleSystemSaturationComponent>().SaturationCorrection;
                    Color adjustedColor = AdjustSaturation(color, saturationCorrection);
                    // Sets the start color, so the tint applies to particles emitted from now on.
                    ps.startColor = adjustedColor;
                }
                else
                {
                    ps.startColor = color;
                }
            }
        }

        private Color AdjustSaturation(Color originColor, float satAdjust)
        {
            float h, s, v;
            h = s = v = 0f;
            Color.RGBToHSV(originColor, out h, out s, out v);
            // The correction is added rather than scaled, and hue and value are kept: a saturation
            // of 0.6 with a correction of -0.2 becomes 0.4.
            s += satAdjust;
            return Color.HSVToRGB(h, s, v); ;
        }
    }
}
