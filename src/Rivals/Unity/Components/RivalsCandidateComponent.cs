/*
 * Marks one grid position where a card can be placed and records which kind of candidate object it
 * is, so the controller can return the object to the right pool. It also hooks its highlight
 * hiding into the principality component's hide event.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Utilities;
using UnityEngine;
using UnityGameBase;

namespace Rivals.Unity.Components
{

    [ExecuteInEditMode]
    public class RivalsCandidateComponent : GameComponent<GameRoot>
    {
        #region Members

        [Header("Candidate:")]
        [SerializeField]
        [Header("Card Display Objects:")]

        public CommonGameActionState AssignedGameAction;

        public CardGridPosition PositionOnGrid;

        private RivalsCandidateTypes candidateType;

        #endregion

        #region Event Triggers

        public void HideHighlights()
        {
            ShowSelectionHighlight(false);
        }

        #endregion

        #region Component Interface

        public void ShowSelectionHighlight(bool show)
        {
        }

        public void SafeRegisterHightlightManagement()
        {
            // Removing the handler before adding it stops a pooled object that is registered again
            // from getting a second handler.
            RivalsPrincipalitysComponent.Instance.OnHideCandidateHighlights -= HideHighlights;
            RivalsPrincipalitysComponent.Instance.OnHideCandidateHighlights += HideHighlights;
        }

        public void SetCandidateType(RivalsCandidateTypes newType)
        {
            this.candidateType = newType;
        }

        public RivalsCandidateTypes GetCandidateType()
        {
            return this.candidateType;
        }
        #endregion

    }
}
