using System;
using Common.Metatutorial;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    /// <summary>A button of the meta tutorial screen: shows its data's text and hands its data on when clicked.</summary>
    public class MetaTutorialButton : MonoBehaviour
    {
        [SerializeField] private Button button;
        [SerializeField] private LocalizedTextComponent text;

        public void Setup(MetaTutorialButtonData data, Action<MetaTutorialButtonData> onClick)
        {
            // The text is optional; without it the button still works, just with no label.
            if (text != null)
                text.text = new LString(data.textKey).ToString();
            // Clears earlier listeners so a reused button calls only the latest onClick with the
            // latest data.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => onClick(data));
        }
    }
}
