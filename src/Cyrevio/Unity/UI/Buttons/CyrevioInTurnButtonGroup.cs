/*
 * Registers itself as the static Instance on Awake. It shows or hides the whole group by
 * activating or deactivating its GameObject.
 */
namespace Cyrevio.Unity.UI.Buttons
{
    using UnityEngine;
    using UnityGameBase;

    public class CyrevioInTurnButtonGroup : GameComponent<GameRoot>
    {
        [SerializeField]
        private CanvasGroup canvasGroup;

        public static CyrevioInTurnButtonGroup Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }
    }
}
