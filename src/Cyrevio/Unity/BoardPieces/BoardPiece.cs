/*
 * Board piece components for cities, destroyed cities and knights, each reporting its piece type
 * through BoardPieceType. The base adds the assigned action, an owner index and an active flag.
 * Knight pieces subscribe to the barbarian move action while enabled, switch to the active
 * animation on enable when IsActive is set, and play the deactivation animation when barbarians
 * arrive and the knight at that corner was activated in the current turn. The mighty, strong and
 * weak knights only change the reported type.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;

using Cyrevio.Unity.Animation;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.Unity.Components;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using UnityGameBase.Core.Input;

namespace Cyrevio.Unity.BoardPieces {
	public abstract class BoardPiece : GamePieceComponent {
		public CommonGameActionState AssignedGameAction { get; set; }
		public int Owner { get; set; }
		public bool IsActive { get; set; }
	}
	public class CyrevioCityBoardPiece : BoardPiece {
		public override GamePieceType BoardPieceType { get { return GamePieceType.City; } }
	}
	
	public class CyrevioCityDestroyedBoardPiece : BoardPiece {
		public override GamePieceType BoardPieceType { get { return GamePieceType.DestroyedCity; } }
	}
	
	public class CyrevioKnightBasicBoardPiece : BoardPiece {
		/// <summary>
		/// The basic knight itself reports Undefined; its subclasses supply concrete knight types.
		/// </summary>
		public override GamePieceType BoardPieceType { get { return GamePieceType.Undefined; } }

		/// <summary>
		/// Subscribing here and removing all subscriptions in OnDisable keeps one subscription per
		/// enabled period.
		/// </summary>
		private void OnEnable() {
			if(UnityPlayerController.Instance != null) {
				UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_MoveBarbarians), this, OnBarbariansMoved);
			}

			// set knights active to start with
			KnightAnimatorHelper helper = GetComponentInChildren<KnightAnimatorHelper>();
			if(IsActive) {
				// A zero crossfade switches to the state immediately.
				helper.SetKnightTurnCrossFade("Active", 0f);
			}
		}

		private void OnDisable() {
			if(UnityPlayerController.Instance != null) {
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
		}

		private void OnBarbariansMoved(CommonGameActionState actionState, DelayedControllerEvent delayedEvent) {
			// Only incoming barbarians matter, and only for knights on corner positions.
			if(actionState.CyrevioGameActionState.AsMoveBarbarians.Incoming && BoardPosition.HexPosition.PosType == HexGridPositionType.Corner) {
				PositionedGamePiece pgp = BoardQuery.GetUnitAtPosition(delayedEvent.CyrevioGameState, BoardPosition.HexPosition);
				// A null activation round counts as 0. Example: a knight activated on turn 5 with
				// barbarians arriving on turn 5 plays AnimateInactive; one activated on turn 4
				// does not.
				if(pgp.Piece.ActivateRoundNumber.GetValueOrDefault(0) ==  delayedEvent.CyrevioGameState.Match.TurnNumber) {
					KnightAnimatorHelper helper = GetComponentInChildren<KnightAnimatorHelper>();
					helper.SetKnightTurnCrossFade("AnimateInactive", 0f);
				}
			}
		}
	}

	public class CyrevioKnightMightyBoardPiece : CyrevioKnightBasicBoardPiece {
		public override GamePieceType BoardPieceType { get { return GamePieceType.Knight_Mighty; } }
	}

	public class CyrevioKnightStrongBoardPiece : CyrevioKnightBasicBoardPiece {
		public override GamePieceType BoardPieceType { get { return GamePieceType.Knight_Strong; } }
	}

	public class CyrevioKnightWeakBoardPiece : CyrevioKnightBasicBoardPiece {
		public override GamePieceType BoardPieceType { get { return GamePieceType.Knight_Weak; } }
	}
}
