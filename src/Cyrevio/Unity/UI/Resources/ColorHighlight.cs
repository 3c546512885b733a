/*
 * Pulses an image brighter and back by fading it to its current color times multiplyColor, then
 * back to the color saved at the start. Calls that arrive during a pulse collapse into a single
 * extra pulse, which runs after the current one finishes.
 */
using UnityEngine;
using Common.Unity;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.UI;

namespace Cyrevio.Unity.UI.Resources {
    public class ColorHighlight : MonoBehaviour {
        [SerializeField] private UnityEngine.UI.Image image;
        [SerializeField] private FadeToColor fadeTo;
        private Color defaultColor;
        private bool isHighlighting;
        private bool highlightSecondTime=false;
        [SerializeField] private float multiplyColor = 1.5f;

        public void Highlight() {
            // However many calls overlap a pulse, they only set this flag, so they produce at most
            // one follow-up pulse.
            if(isHighlighting)
            {
                highlightSecondTime=true;
                return;
            }
            defaultColor = image.color;
            isHighlighting = true;
            // Multiplying a Color scales all four channels, alpha included. For example, (0.4,
            // 0.4, 0.4, 1) × 1.5 gives (0.6, 0.6, 0.6, 1.5).
            Color color = defaultColor * multiplyColor;
            fadeTo.FadeTo(color, false, ()=>{
                fadeTo.FadeTo(defaultColor, false, ()=>{
                    isHighlighting = false;
                    if(highlightSecondTime){
                        highlightSecondTime=false;
                        Highlight();
                    }
                });
            });
        }
    }
}
