/*
 * One selectable row in the screen-resolution list. It stores a width and height, shows them as
 * its caption and raises OnToggled with itself when switched on.
 */
using System;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class OptionResolutionEntry : MonoBehaviour
    {
        [SerializeField]
        private LocalizedTextComponent[] labels;
        [SerializeField]
        private Toggle toggle;
        [SerializeField]
        private ScaleLayoutElement scaleLayoutElement;

        public event Action<OptionResolutionEntry> OnToggled;

        public int X { get; private set; }

        public int Y { get; private set; }

        public void Setup(int x, int y, bool isOn)
        {
            X = x;
            Y = y;
            // For example, 1920 and 1080 give the caption "1920x1080".
            string caption = X + "x" + Y;
            foreach (LocalizedTextComponent label in labels)
            {
                label.text = caption;
            }
            // Listeners are cleared while the initial state is set, so setup does not raise
            // OnToggled.
            toggle.onValueChanged.RemoveAllListeners();
            toggle.SetToggleIsOn(isOn, true);
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(bool toggled)
        {
            if (toggled && OnToggled != null)
            {
                OnToggled(this);
            }
        }
    }
}
