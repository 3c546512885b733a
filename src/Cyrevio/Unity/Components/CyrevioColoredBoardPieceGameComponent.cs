/*
 * Spawns a board piece model from the active asset set under a parent object and tints its
 * renderer with the piece's game color. Start subscribes to the asset-set change event, then loads
 * the model and applies the color, and OnDestroy unsubscribes. On an asset-set change the spawned
 * model is destroyed and reloaded, then tinted again. LoadPrefab fills the renderer fields, and
 * UpdateColor reads them.
 */
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using UnityEngine;
using Cyrevio.GameLogic.Model;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity.UI;

namespace Cyrevio.Unity.Components
{
    /// <summary>
    /// Supports having a colored board piece in the game. This will use the current skin asset for
    /// the players color.
    /// </summary>
    [ExecuteInEditMode]
    public class CyrevioColoredBoardPieceGameComponent : UnityGameBase.GameComponent<GameRoot>
    {
        [SerializeField]
        private GameObject meshParent;

        [SerializeField]
        private GamePieceType type;

        private GameObject boardPieceModel;

        [SerializeField]             //Allows the color of a board piece to be set from the editor
        public GameColor pieceColor = GameColor.White;

        public MeshRenderer PieceMesh;
        public SkinnedMeshRenderer PieceSkinnedMesh;
        public GameColor PieceColor
        {
            get { return pieceColor; }
            set
            {
                pieceColor = value;
                // Setting the property re-tints at once, while writing the field directly does
                // not.
                UpdateColor();
            }
        }
        private void Start()
        {
            CyrevioBoardPieceReferenceManager.OnAssetSetChanged += OnAssetSetChanged;
            LoadPrefab();
            UpdateColor();
        }

        private void OnDestroy()
        {
            CyrevioBoardPieceReferenceManager.OnAssetSetChanged -= OnAssetSetChanged;
        }

        public void UpdateColor()
        {
            // The plain mesh renderer wins when both are set. With neither set, the method does
            // nothing.
            var renderer = (Renderer)null;
            if (PieceMesh != null)
                renderer = PieceMesh;
            else if (PieceSkinnedMesh != null)
                renderer = PieceSkinnedMesh;

            if (renderer != null)
            {
                var block = new MaterialPropertyBlock();
                // Reading the existing block first keeps other per-renderer overrides. The
                // property block tints this renderer without creating a new material instance.
                renderer.GetPropertyBlock(block);
                block.SetColor("_Color", CyrevioGameColor.AsGamePieceColor(this.PieceColor));
                renderer.SetPropertyBlock(block);
            }
        }

        /// <summary>
        /// Loads the correct prefab from CyrevioBoardPieceReferenceManager.
        /// </summary>
        public void LoadPrefab()
        {
            // Renderers that are already assigned, for example in the editor, mean no model is
            // spawned.
            if (PieceMesh != null || PieceSkinnedMesh != null)
                return;

            CyrevioBoardPieceReference referenceSet = CyrevioBoardPieceReferenceManager.Instance.GetBoardPieceReferenceForActiveSet();
            GameObject prefab = referenceSet.GetPrefabByType(type);
            // With no prefab for this type, the renderers stay empty and UpdateColor has nothing
            // to tint.
            if (prefab == null)
                return;

            // Passing false for worldPositionStays keeps the prefab's local transform relative to
            // meshParent.
            boardPieceModel = (GameObject)GameObject.Instantiate(prefab, meshParent.transform,false);
            SetReferences();
        }

        private void SetReferences()
        {
            ColoredBoardPieceHelperComponent helperComponent = boardPieceModel.GetComponent<ColoredBoardPieceHelperComponent>();
            if (helperComponent != null)
            {
                PieceMesh = helperComponent.meshRenderer;
                PieceSkinnedMesh = helperComponent.skinnedMeshRenderer;
            }
            else
            {
                PieceMesh = boardPieceModel.GetComponentInChildren<MeshRenderer>();
                PieceSkinnedMesh = boardPieceModel.GetComponentInChildren<SkinnedMeshRenderer>();
            }

            // Knight types hand the spawned model's Animator to a KnightAnimatorHelper on this
            // object, if there is one.
            if((type == GamePieceType.Knight_Mighty || type == GamePieceType.Knight_Strong || type == GamePieceType.Knight_Weak))
            {
                KnightAnimatorHelper animatorHelper = GetComponent<KnightAnimatorHelper>();
                if (animatorHelper != null)
                {
                    animatorHelper.SetKnightTurnAnimator(boardPieceModel.GetComponent<Animator>());
                }
            }
        }

        private void OnAssetSetChanged()
        {
            if(boardPieceModel != null)
            {
                // Renderers from the destroyed model then compare equal to null in Unity, so
                // LoadPrefab gets past its early return.
                GameObject.DestroyImmediate(boardPieceModel);
                LoadPrefab();
                UpdateColor();
            }
        }
    }
}
