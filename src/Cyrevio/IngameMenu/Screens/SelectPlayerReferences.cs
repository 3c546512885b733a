/*
 * Holds the header texts, the cancel button, and the per-slot player buttons and images that
 * SelectPlayerScreen fills when shown.
 */
using UnityEngine;
using Cyrevio.Unity.UI.Hud;
using UnityGameBase.Core.XUI;

namespace Cyrevio.IngameMenu.Screens
{
    public class SelectPlayerReferences : MonoBehaviour
    {
        public LocalizedTextComponent header;
        public LocalizedTextComponent subheader;
        public Button cancelButton;
        public SelectPlayerButton[] playerButtons;
        public Image[] playerImages;
    }
}
