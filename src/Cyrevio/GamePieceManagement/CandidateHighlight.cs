/*
 * Keeps a set of click listeners for a candidate highlight and passes the highlight itself to each
 * one when the event is raised.
 */
using System;
using UnityEngine;

namespace Cyrevio.GamePieceManagement
{
    public class CandidateHighlight : MonoBehaviour
    {
        public CandidateHighlight()
        {
        }

        /// <summary>
        /// Action that is called on clicked event
        /// </summary>
        private event Action<CandidateHighlight> clickEvent;
        public void AddClickEvent(Action<CandidateHighlight> function)
        {
            if (function == null) return;
            // Removing before adding keeps any one delegate registered at most once, however often
            // it is passed in; null is ignored.
            clickEvent -= function;
            clickEvent += function;
        }

        public void RemoveClickEvent(Action<CandidateHighlight> function)
        {
            clickEvent -= function;
        }

        private void FireEvent()
        {
            if (clickEvent != null)
            {
                clickEvent(this);
            }
        }
    }
}
