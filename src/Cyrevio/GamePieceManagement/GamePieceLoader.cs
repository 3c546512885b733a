/*
 * Spawns the 3D model for one game piece type under a parent object, taken from the board piece
 * reference of the active asset set, and swaps it whenever that set changes.
 */
using UnityEngine;
using Cyrevio.GameLogic.Model;

namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// Loads/Selects the 3d model depending on the game piece model type
    /// </summary>
    public class GamePieceLoader : MonoBehaviour 
    {
        [SerializeField]
        private GamePieceType type;

        [SerializeField]
        private GameObject prefabParent;

        private GameObject gamePieceModel;

        private void Start()
        {
            CyrevioBoardPieceReferenceManager.OnAssetSetChanged += OnAssetSetChanged;

            CreateGamePiece();
        }

        private void OnDestroy()
        {
            CyrevioBoardPieceReferenceManager.OnAssetSetChanged -= OnAssetSetChanged;
        }

        private void OnAssetSetChanged()
        {
            // Rebuilds only once Start has created a model.
            if(gamePieceModel!=null)
            {
                // DestroyImmediate removes the old model at once, so the parent never holds both
                // the old and the new model3d child.
                DestroyImmediate(gamePieceModel);
                CreateGamePiece();
            }
        }

        private void CreateGamePiece()
        {
            GameObject prefab = CyrevioBoardPieceReferenceManager.Instance.GetBoardPieceReferenceForActiveSet().GetPrefabByType(type);
            gamePieceModel = Instantiate(prefab, prefabParent.transform, false);
            gamePieceModel.name = "model3d";
        }
    }
}
