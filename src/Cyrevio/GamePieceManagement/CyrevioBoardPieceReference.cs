using System;
using System.Collections.Generic;
using UnityEngine;

using GameLogicModel = Cyrevio.GameLogic.Model;

namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// References for different game piece prefabs and progress array for different game stages
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "Cyrevio/BoardPieceReference")]
    public class CyrevioBoardPieceReference : ScriptableObject
    {
        [SerializeField]
        private float cityWallY;

        [SerializeField]
        private GameObject tableAsset;

        [SerializeField]
        private List<CyrevioBoardPieceReferenceEntry> references = new List<CyrevioBoardPieceReferenceEntry>();

        /// <summary>
        /// Selects the first prefab with given type parameter
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public GameObject GetPrefabByType(GameLogicModel.GamePieceType type)
        {
            // List order matters: with duplicate types, only the first entry's prefab is ever
            // returned.
            foreach (var entry in references)
            {
                if (entry.type == type) return entry.prefab;
            }

            // A type with no entry yields null.
            return null;
        }

        public GameObject GetTableAsset()
        {
            return tableAsset;
        }

        public float GetCityWallY()
        {
            return cityWallY;
        }
    }

    /// <summary>
    /// Serializable so entries are edited inline in the asset's references list.
    /// </summary>
    [Serializable]
    public class CyrevioBoardPieceReferenceEntry
    {
        public GameLogicModel.GamePieceType type;
        public GameObject prefab;
    }
}
