/*
 * Shows a number chip by taking a sprite from ValueChipTextures at the index NumberChipRules gives
 * for ChipValue. It writes that sprite's UVs onto the chip mesh, through a different helper in
 * edit mode than in play mode. This happens on Start and whenever UpdateTexture is called.
 */
namespace Cyrevio.Unity.Components
{

    using System.Collections.Generic;

    using UnityEngine;

    using Cyrevio.GameLogic.Model;
    using Cyrevio.GameLogic.Model.Advanced;

    [ExecuteInEditMode]
    public class CyrevioValueChipGameComponent : GamePieceComponent
    {
        public ValueChipTypes ChipValue = ValueChipTypes.N2;

        public List<Sprite> ValueChipTextures = new List<Sprite>();

        public MeshRenderer ValueChipMesh;

        /// <summary>
        /// The mesh filter with the mesh to this quad.
        /// </summary>
        public Mesh meshReference;

        public override GamePieceType BoardPieceType
        {
            get
            {
                return GamePieceType.ValueChip;
            }
        }

        public void UpdateTexture()
        {
            if (this.ValueChipMesh == null)
            {
                // Both the renderer and meshReference must be assigned, or nothing is changed.
                return;
            }

            if (this.meshReference == null)
            {
                return;
            }

            int index = NumberChipRules.ToIndex(ChipValue);

            // An index outside ValueChipTextures is ignored, leaving the current UVs unchanged.
            if (index >= 0 && index < this.ValueChipTextures.Count)
            {
                var sprite = this.ValueChipTextures[index];

                // Follows the same split as the tiles: the property block outside play mode, mesh
                // UVs in play mode.
                if (!Application.isPlaying)
                {
                    Common.Unity.Utilities.AtlasHelper.SetMaterialProperyBlockUVS(this.ValueChipMesh, sprite.textureRect, sprite.texture);
                }
                else
                {
                    Common.Unity.Utilities.AtlasHelper.SetMeshRendererUVS(this.ValueChipMesh, this.meshReference, sprite.textureRect, sprite.texture);
                }
            }
        }

        private void Start()
        {
            this.UpdateTexture();
        }
    }
}
