/*
 * Inspector-assigned widgets of the name-entry screen, fetched by MetaTutorialNamePlayerScreen
 * each time it shows.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class MetaTutorialNamePlayerReferences : MonoBehaviour
    {
        public InputField nameInput;
        public Button button;
        public LocalizedTextComponent hintText;
        public GameObject errorHighlight;
        public Button collapseButton;
    }
}
