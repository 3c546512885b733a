/*
 * Keeps the most recently awakened group in a static Instance and shows or hides it by toggling
 * its GameObject.
 */
namespace Cyrevio.Unity.UI.Buttons
{
    using UnityEngine;

    public class CyrevioConfirmButtonGroup : MonoBehaviour
    {
        public static CyrevioConfirmButtonGroup Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            this.gameObject.SetActive(true);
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
