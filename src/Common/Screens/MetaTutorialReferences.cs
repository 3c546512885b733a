/*
 * Inspector-assigned widgets of the meta-tutorial overlay. MetaTutorialScreen fetches them on
 * Show, and the button serves as the template its option buttons are cloned from.
 */
using Common.Metatutorial;
using Common.Unity.PlayerPortrait;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class MetaTutorialReferences : MonoBehaviour
    {
        public LocalizedTextComponent header;
        public LocalizedTextComponent text;
        public MetaTutorialButton button;
        public Image image;
        public Button exitButton;
        public Button collapseButton;
        public Animator panelAnimator;
        public MetaTutorialPortraitComponent portraitConnection;
    }
}
