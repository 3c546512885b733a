/*
 * Holds one color per expansion, stores the chosen one as CurrentColor and raises ColorChanged
 * with it and the configured duration, so listeners can fade toward it. Awake picks the base-game
 * color, so CurrentColor holds a real value from Awake onward.
 */
using System;
using Common.Net;
using UnityEngine;

namespace GameHub.Misc
{
    public class MainMenuColors : MonoBehaviour
    {
        [SerializeField] Color cyrevioColor;
        [SerializeField] Color seafarerColor;
        [SerializeField] Color cakColor;
        [SerializeField] Color rivalsColor;
        [SerializeField] float duration = 0.3F;

        public float Duration { get { return duration; } }
        public Color CurrentColor { get; private set; }
        public event Action<Color, float> ColorChanged;

        void Awake()
        {
            SetColor(ExpansionsEnum.CyrevioBaseGame);
        }

        public void SetColor(ExpansionsEnum expansion)
        {
            // An expansion not listed here leaves CurrentColor unchanged and raises no event.
            switch (expansion)
            {
                case ExpansionsEnum.CyrevioBaseGame:
                    SetColor(cyrevioColor);
                    break;
                case ExpansionsEnum.CyrevioSeafarer:
                    SetColor(seafarerColor);
                    break;
                case ExpansionsEnum.CyrevioCitiesAndKnights:
                    SetColor(cakColor);
                    break;
                case ExpansionsEnum.RivalsBaseGame:
                    SetColor(rivalsColor);
                    break;
            }
        }

        public void SetColor(Color color)
        {
            CurrentColor = color;
            if (ColorChanged != null)
                ColorChanged(CurrentColor, duration);
        }
    }
}
