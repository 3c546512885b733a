/*
 * Shows one expansion as locked or unlocked by switching between two child objects; the Unlocked
 * setter applies the state and logs an error when either object is missing.
 */
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.XUI;
using LocalizedTextComponent = UnityGameBase.Core.XUI.LocalizedTextComponent;

namespace GameHub.Screens
{
    public class PlayerStatisticsExpansionEntry : MonoBehaviour
    {
        [SerializeField]
        private global::UnityGameBase.Core.XUI.Image image;

        /// <summary>
        /// Set in the inspector; the panel passes it to HasExpansion to decide this entry's state.
        /// </summary>
        [SerializeField]
        private ExpansionsEnum expansion;
        public ExpansionsEnum Expansion { get { return this.expansion; } }

        [SerializeField]
        private LocalizedTextComponent text;

        [SerializeField]
        private GameObject LockedExpansion;

        [SerializeField]
        private GameObject UnlockedExpansion;

        private bool unlocked;

        public void Start()
        {
            // Reapplies the stored flag so the objects match it even if Unlocked was never set,
            // which leaves the locked object showing by default.
            this.Unlocked = this.unlocked;
        }

        public bool Unlocked
        {
            get
            {
                return this.unlocked;
            }

            set
            {
                this.unlocked = value;

                if (this.LockedExpansion != null && this.UnlockedExpansion != null)
                {
                    this.LockedExpansion.SetActive(!this.unlocked);
                    this.UnlockedExpansion.SetActive(this.unlocked);
                }
                else
                {
                    Debug.LogError("PlayerStatisticsExpansionEntry: Expansion objects not set");
                }
            }
        }
    }
}
