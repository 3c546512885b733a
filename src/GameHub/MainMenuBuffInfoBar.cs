using UnityEngine;

namespace GameHub
{
    /// <summary>
    /// The main menu's bar of the running buffs: shown while online.
    /// </summary>
    public class MainMenuBuffInfoBar : MonoBehaviour
    {
        [SerializeField]
        private GameObject barPanel;

        public void Activate()
        {
        }

        /// <summary>
        /// The buff bar is shown only while connected.
        /// </summary>
        public void SetIsConnected(bool connected)
        {
            barPanel.SetActive(connected);
        }
    }
}
