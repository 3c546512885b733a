/*
 * Holds the AI's memory across trade attempts: its current trade state, blacklists of offers, its
 * think phase with a history, resources set aside for spending and a chain action target.
 * NextTradeState and HasNextTradeState step through the AITradeStates members in order, and
 * SetThinkPhase allows only forward think-phase changes.
 */
using System;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Controllers.AI;

namespace Cyrevio.GameLogic.Controllers
{
	public class AIMemoryState
	{
		public AITradeStates currentTradeState;
		public int offerCount;

		public List<string> offerBlacklist;
		public List<string> wantedBlacklist;		

		public HexGridPosition chainActionTarget;

        public DecisionTable.ThinkPhase currentThinkPhase;
        public List<DecisionTable.ThinkPhase> thinkPhaseHistory;
        public ResourceVector resourcesToSpendMemory;

        /// <summary>
        /// The lists are created before Reset because Reset clears them.
        /// </summary>
        public AIMemoryState()
		{
            this.offerBlacklist = new List<string>();
            this.wantedBlacklist = new List<string>();
            this.thinkPhaseHistory = new List<DecisionTable.ThinkPhase>();

            Reset();
			ResetChainAction();
		}

        public void Reset()
        {
            this.resourcesToSpendMemory = ResourceVector.Zero;
            this.wantedBlacklist.Clear();
			this.offerBlacklist.Clear();
            this.thinkPhaseHistory.Clear();
			this.offerCount = 0;
            ResetTradeState();
			this.currentThinkPhase = DecisionTable.ThinkPhase.Normal;
		}

		public void ResetChainAction()
		{
			this.chainActionTarget = null;
		}

		/// <summary>
		/// On failure the state moves to the next member. On success, CTrade1PFor1ATo2AFor1P,
		/// FTrade1PFor1ATo3AFor1P and HTrade1PFor1ATo4AFor1P also move on, while any other state
		/// goes back to the first. Nothing changes once the states are used up.
		/// </summary>
		public void NextTradeState(bool success)
        {
            if (HasNextTradeState())
            {
                if (success)
                {
                    if (currentTradeState == AITradeStates.CTrade1PFor1ATo2AFor1P || currentTradeState == AITradeStates.FTrade1PFor1ATo3AFor1P || currentTradeState == AITradeStates.HTrade1PFor1ATo4AFor1P)
                    {
						currentTradeState++;
						return;
                    } else
                    {
						ResetTradeState();
					}
                }
                else
                {
                    this.currentTradeState++;
                    return;
                }
            }
        }

        public bool HasNextTradeState()
        {
            // Compares the state's underlying value with the member count, so repeated increments
            // eventually make this false and end GenerateOffer's recursion.
            int states = System.Enum.GetValues(typeof(AITradeStates)).Length;
            return (currentTradeState < (AITradeStates)states);
        }

        public void ResetTradeState()
        {
			this.currentTradeState = AITradeStates.ATrade1PFor1P;
        }

		public bool SetThinkPhase(DecisionTable.ThinkPhase phase)
		{
			// && binds tighter than ||, so Finish is allowed from any phase but Normal,
			// AlternativeProject only from Normal, and PartialProject only from
			// AlternativeProject; the newest phase goes to the front of the history.
			if (phase == DecisionTable.ThinkPhase.Finish && currentThinkPhase != DecisionTable.ThinkPhase.Normal || (currentThinkPhase == DecisionTable.ThinkPhase.Normal && phase == DecisionTable.ThinkPhase.AlternativeProject) || (currentThinkPhase == DecisionTable.ThinkPhase.AlternativeProject && phase == DecisionTable.ThinkPhase.PartialProject))
            {
				currentThinkPhase = phase;
				thinkPhaseHistory.Insert(0, phase);
				return true;
			}
			return false;
        }

        public void NextThinkPhase()
        {
			if (currentThinkPhase == DecisionTable.ThinkPhase.AlternativeProject)
			{
				SetThinkPhase(DecisionTable.ThinkPhase.PartialProject);
			}
			else if(currentThinkPhase == DecisionTable.ThinkPhase.PartialProject)
            {
                SetThinkPhase(DecisionTable.ThinkPhase.Finish);
            }
		}
    }
}
