/*
 * Moves the camera to a game piece on the hex grid and locks user camera control until the step is
 * hidden. The constructor picks which piece types to look for from the position's kind: tiles or
 * value chips on faces, buildings, knights and other corner pieces on corners, and roads or ships
 * on edges. Show runs the tween once per showing and fires the done callback straight away. Hide
 * restores user camera control.
 */
using System;
using Cyrevio.GamePieceManagement;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.Components;
using Common.Unity;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialZoomToTile : ShowTutorialElementBase
    {
        private Transform elementToShow;
        
        private Action onDoneAction;
        private bool isShowing;

        public ShowTutorialZoomToTile(HexGridPosition tilePos, Action onDone)
        {
            GamePieceComponent piece = null;
            // Precondition: tilePos must be a Face, Corner or Edge position that holds a matching
            // piece, because the piece's transform is read right after this switch.
            switch (tilePos.PosType)
            {
                case HexGridPositionType.Face:
                    piece = GamePieceManager.Instance.GetGamePiece(tilePos, GamePieceType.Tile, GamePieceType.ValueChip);
                    break;

                case HexGridPositionType.Corner:
                    piece = GamePieceManager.Instance.GetGamePiece(tilePos,
                        GamePieceType.City,
                        GamePieceType.DestroyedCity,
                        GamePieceType.Knight_Mighty,
                        GamePieceType.Knight_Strong,
                        GamePieceType.Knight_Weak,
                        GamePieceType.Merchant,
                        GamePieceType.Metropol,
                        GamePieceType.Pirat,
                        GamePieceType.Robber,
                        GamePieceType.Settlement,
                        GamePieceType.Treasure);
                    break;

                case HexGridPositionType.Edge:
                    piece = GamePieceManager.Instance.GetGamePiece(tilePos, GamePieceType.Road, GamePieceType.Ship);
                    break;
            }

            elementToShow = piece.transform;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            if (isShowing)
            {
                return;
            }

            isShowing = true;
            Setup();
        }

        public override void Hide()
        {
            if (!isShowing)
            {
                return;
            }

            isShowing = false;
            CameraController.Instance.EnableUserControlling = true;
        }
        
        private void Setup()
        {
            // elementToShow is already a Transform, so .transform returns the same object.
            Vector3 position = elementToShow.transform.position;
            CameraController.Instance.TweenTo(position);
            CameraController.Instance.EnableUserControlling = false;
            // Invoked right after TweenTo returns, not when the camera finishes moving.
            ExecuteOnDone();
        }

        private void ExecuteOnDone()
        {
            if (onDoneAction != null)
            {
                onDoneAction();
            }
        }
    }
}
