/*
 * A Unity component for a candidate placement on the board. It parents a candidate piece, an
 * aurora object and a list of previous pieces under three serialized anchor transforms. Reading
 * AssignedGameAction first writes this candidate's hex position, piece type and previous-piece
 * type into the assigned action, then returns it. PlayAction plays a candidate sound and raises
 * OnPlaceBoardPiece. After a snap, Robber and Merchant candidates are shifted sideways.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Cyrevio.Unity.BoardPieces;

using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;


namespace Cyrevio.Unity.Components
{
    [ExecuteInEditMode]
    public class CyrevioCandidateComponent : GamePieceComponent {
        [SerializeField]
        private Transform defaultCandidatePiece;
        [SerializeField]
        private Transform defaultAurora;
        [SerializeField]
        private Transform defaultPrevPiece;

        private CommonGameActionState assignedGameAction;

        public GamePieceType PieceType;
        public Action<CyrevioCandidateComponent> OnPlaceBoardPiece;

        public override GamePieceType BoardPieceType {
            get {
                return PieceType;
            }
        }

        private GameObject boardPiece;

        private List<GameObject> prevBoardPieces = new List<GameObject>();

        /// <summary>
        /// Each read of this getter refreshes the selection fields from the current board position
        /// and previous pieces, so the returned action matches the component's state at read time.
        /// </summary>
        public CommonGameActionState AssignedGameAction {
            get {
                SetCandidateActionParameters();
                return assignedGameAction;
            }
            set {
                assignedGameAction = value;
            }
        }

        /// <summary>
        /// Does nothing when no action is assigned or it has no AsCandidates part. PrevType ends as
        /// the type of the last previous piece that has a BoardPiece component: with pieces A and B
        /// both qualifying, it becomes B's type. If none qualify, PrevType is left as it was.
        /// </summary>
        public void SetCandidateActionParameters() {
            if( assignedGameAction != null && assignedGameAction.CyrevioGameActionState.AsCandidates != null ) {
                assignedGameAction.CyrevioGameActionState.AsCandidates.SelectedPosition = BoardPosition.HexPosition;
                assignedGameAction.CyrevioGameActionState.AsCandidates.SelectedType = this.PieceType;
                foreach ( GameObject piece in prevBoardPieces ) {
                    BoardPiece boardPieceComponent = piece.GetComponent<BoardPiece>();
                    if( boardPieceComponent ) {
                        assignedGameAction.CyrevioGameActionState.AsCandidates.PrevType = boardPieceComponent.BoardPieceType;
                    }
                }
            }
        }

        /// <summary>
        /// The sound and the event both run only when OnPlaceBoardPiece has a subscriber.
        /// </summary>
        void PlayAction() {
            if( OnPlaceBoardPiece != null ) {
				Common.Unity.Audio.Listener.CyrevioCandidateAction.Instance.OnCandidateAction(this);
                OnPlaceBoardPiece(this);
            }
        }

        public GameObject BoardPiece {
            get {
                return boardPiece;
            }
        }

        public List<GameObject> PrevBoardPieces {
            get {
                return prevBoardPieces;
            }
        }

        private Transform CandidateTransform {
            get {
                return this.defaultCandidatePiece;
            }
        }

        private Transform AuroraTransform {
            get {
                return this.defaultAurora;
            }
        }

        private Transform PrevPieceTransform {
            get {
                return this.defaultPrevPiece;
            }
        }

        /// <summary>
        /// A null argument is ignored and the earlier piece stays attached. Zeroing localPosition
        /// after parenting centres the piece on the candidate anchor.
        /// </summary>
        public void AttachBoardPiece( GameObject boardPiece ) {
            if( boardPiece != null ) {
                this.boardPiece = boardPiece;
                boardPiece.transform.SetParent(CandidateTransform);
                boardPiece.transform.localPosition = Vector3.zero;
            }
        }

        public void AttachAurora( GameObject auroraObject ) {
            // Passing false keeps the aurora's local offsets relative to the anchor instead of its
            // world pose.
            auroraObject.transform.SetParent(AuroraTransform, worldPositionStays: false);
        }

        /// <summary>
        /// The internal list is cleared and refilled from the argument, so later changes to the
        /// caller's list do not affect it. Each piece is moved to the world origin before
        /// parenting, and the parenting keeps that world position.
        /// </summary>
        public void AttachPrevBoardPieces( List<GameObject> previousBoardPieces ) {
            prevBoardPieces.Clear();
            foreach( GameObject boardPiece in previousBoardPieces ) {
                prevBoardPieces.Add(boardPiece);
                boardPiece.transform.position = Vector3.zero;
                boardPiece.transform.SetParent(PrevPieceTransform, worldPositionStays: true);
                // One coroutine starts per piece, and each one snaps every listed piece, so three
                // pieces mean three snapping passes.
                StartCoroutine(SnapPrevPieces());
            }
        }

        private IEnumerator SnapPrevPieces() {
            // Snapping is delayed until the end of the current frame.
            yield return new WaitForEndOfFrame();
            foreach( GameObject boardPiece in prevBoardPieces ) {
                boardPiece.GetComponent<GamePieceComponent>().SnapWorldSpacePosition(useUpdateAfterSnap: false);
            }
        }

        /// <summary>
        /// Toggles only the candidate anchor and the piece under it. The aurora and the previous
        /// pieces are unaffected.
        /// </summary>
        public void SetBoardPieceActive( bool enable ) {
            CandidateTransform.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Without a Collider this call has no effect.
        /// </summary>
        public void SetInteractable( bool interactable ) {
            Collider collider = GetComponent<Collider>();
            if( collider != null ) {
                collider.enabled = interactable;
            }
        }

        /// <summary>
        /// Robber moves 0.3 units toward negative world x and Merchant 0.3 toward positive x. Other
        /// types keep their snapped position.
        /// </summary>
        protected override void UpdateAfterSnap() {
            if( PieceType == GamePieceType.Robber ) {
                transform.position += new Vector3(-0.3f, 0f, 0f);
            }
            if( PieceType == GamePieceType.Merchant ) {
                transform.position += new Vector3(0.3f, 0f, 0f);
            }
        }
    }
}
