/*
 * A list entry for one tournament that shows its name and raises TournamentClickEvent with the
 * stored information when its button is clicked.
 */
using System;
using Common.Net;
using Common.Unity.UI.ToolTips;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens {

    public class TournamentMatchEntry : MonoBehaviour {

        #region Events

        public event Action<TournamentInformation> TournamentClickEvent;

        #endregion

        #region Properties

        public TournamentInformation Info { get; private set; }

        #endregion

        #region Interface

        /// <summary>
        /// The argument must be non-null, as its Name is read at once; each call adds the button
        /// listener again.
        /// </summary>
        public void Setup(TournamentInformation ti)
        {
            Info = ti;
            entryName.text = Info.Name;
            tournamentButton.onClick.AddListener(OnButtonClicked);
        }

        public void DestroyEntry()
        {
            Destroy( gameObject );
        }
        
        #endregion

        private void SendTournamentEvent()
        {
            // Checked for subscribers, since raising an event with none would throw.
            if (TournamentClickEvent != null)
                TournamentClickEvent(Info);
        }

        private void OnButtonClicked()
        {
            SendTournamentEvent();
        }

        #region Fields

        [SerializeField] private LocalizedTextComponent entryName;
        [SerializeField] private Button tournamentButton;

        #endregion
    }
}
