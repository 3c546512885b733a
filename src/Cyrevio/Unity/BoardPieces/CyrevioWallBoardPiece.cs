/*
 * Keeps the city or metropolis on a wall's hex at the wall height given by the active board piece
 * asset set. The height is set again when the wall starts, when the asset set changes, and when a
 * wall or metropolis is built. Each update waits until the end of the frame and then looks the
 * piece up on the given hex.
 */
using System.Collections;
using Cyrevio.GameLogic.Model;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using UnityEngine;

namespace Cyrevio.Unity.BoardPieces
{
    public class CyrevioWallBoardPiece : BoardPiece
    {
        public override GamePieceType BoardPieceType
        {
            get { return GamePieceType.Wall; }
        }

        private void Start()
        {
            CyrevioBoardPieceReferenceManager.OnAssetSetChanged += OnAssetSetChanged;

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildWall), this, OnWallOrMetropolBuilt);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildMetropol), this, OnWallOrMetropolBuilt);

            StartCoroutine(UpdateCityPosition(BoardPosition.HexPosition));
        }

        private void OnAssetSetChanged()
        {
            // Unity's overloaded comparison treats a destroyed component as null, and starting a
            // coroutine needs a live component.
            if (this != null)
                StartCoroutine(UpdateCityPosition(BoardPosition.HexPosition));
        }

        private void OnWallOrMetropolBuilt(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // The hex to update comes from the action's selected position, not from this wall's
            // own BoardPosition.
            HexGridPosition cityPosition = action.CyrevioGameActionState.AsCandidates.SelectedPosition;
            if (this != null)
                StartCoroutine(UpdateCityPosition(cityPosition));
        }

        private IEnumerator UpdateCityPosition(HexGridPosition position)
        {
            yield return new WaitForEndOfFrame();
            
            GamePieceComponent city =
                GamePieceManager.Instance.GetGamePiece(position, new[] { GamePieceType.City, GamePieceType.Metropol });

            // If no city or metropolis stands on that hex, nothing changes. Otherwise only the
            // local y is replaced, and x and z keep their values.
            if(city != null)
                city.gameObject.transform.localPosition = new Vector3(city.gameObject.transform.localPosition.x,
                                                     MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>.Instance.GetBoardPieceReferenceForActiveSet().GetCityWallY(),
                                                     city.gameObject.transform.localPosition.z);
        }
    }
}
