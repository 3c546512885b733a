/*
 * One selectable row in the graphics-quality list. It shows the localized name for its quality
 * level and raises OnToggled with itself when switched on.
 */
using System;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class OptionQualityEntry : MonoBehaviour
    {
        [SerializeField]
        private LocalizedTextComponent[] labels;
        [SerializeField]
        private Toggle toggle;
        [SerializeField]
        private ScaleLayoutElement scaleLayoutElement;

        public event Action<OptionQualityEntry> OnToggled;

        public int Level { get; private set; }

        public void Setup(int level, bool isOn)
        {
            Level = level;
            string name = OptionQualityPanel.GetQualityNameForLevel(level);
            foreach (LocalizedTextComponent label in labels)
            {
                label.text = name;
            }
            // Listeners are cleared before the initial state is set, so setup never raises
            // OnToggled, and the handler is attached again afterwards.
            toggle.onValueChanged.RemoveAllListeners();
            toggle.SetToggleIsOn(isOn, true);
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(bool toggled)
        {
            // Switching off is ignored, so only the newly chosen entry reports.
            if (toggled && OnToggled != null)
            {
                OnToggled(this);
            }
        }
    }
}
