/*
 * Tracks which asset set, Base or Vikings, is active for the board pieces and for the table, and
 * hands out the matching reference for desktop or mobile. The sets come from the player's equipped
 * items once authentication changes to a non-offline type, from a single chosen item, or from
 * values saved in PlayerPrefs. Whenever either active set actually changes, the static
 * OnAssetSetChanged action is raised, so subscribed loaders can rebuild their models from the new
 * reference.
 */
using System;
using System.Collections.Generic;

using Common.Unity.Utilities;
using Common.AvatarSetup;
using Common.Net;


using UnityEngine;
using Common.Unity;

namespace Cyrevio.GamePieceManagement
{
    //Identifies which archive/set of game piece prefabs to display
    [Serializable]
    public enum CyrevioAssetSet : int
    {
        Base,
        Vikings
    }
    [Serializable]
    public class CyrevioBoardPieceReferenceManager : MonoBehaviourSingleton<CyrevioBoardPieceReferenceManager>
    {
        /// <summary>
        /// One action serves both sets, so a table change also notifies listeners that only use the
        /// piece set, and vice versa.
        /// </summary>
        public static Action OnAssetSetChanged;

        /// <summary>
        /// Each entry pairs an asset set with a desktop and a mobile reference; lookups take the
        /// first entry that matches.
        /// </summary>
        [SerializeField]
        private List<CyrevioBoardPieceReferenceManagerEntry> references = new List<CyrevioBoardPieceReferenceManagerEntry>();

        [HideInInspector]
        [SerializeField]
        private CyrevioAssetSet activeBoardPieceSet;

        [SerializeField]
        [HideInInspector]
        private CyrevioAssetSet activeTableSet;

        /// <summary>
        /// PlayerPrefs keys read by ChangeAssetSet.
        /// </summary>
        public static string ACTIVEBOARDPIECESET = "ActiveBoardPieceSet";
        public static string ACTIVETABLESET = "ACtiveTableSet";

        public CyrevioAssetSet ActiveBoardPieceSet
        {
            get
            {
                return activeBoardPieceSet;
            }
            set
            {
                // Assigning the current value raises nothing; on a real change the field is
                // updated before listeners run, so they read the new set.
                if (activeBoardPieceSet != value)
                {
                    activeBoardPieceSet = value;

                    if(OnAssetSetChanged!=null)
                    {
                        OnAssetSetChanged();
                    }
                }
            }
        }
        public CyrevioAssetSet ActiveTableSet
        {
            get
            {
                return activeTableSet;
            }
            set
            {
                if (activeTableSet != value)
                {
                    activeTableSet = value;

                    if(OnAssetSetChanged!=null)
                    {
                        OnAssetSetChanged();
                    }
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
        }

        private void OnAuthenticated()
        {
            // Offline authentication leaves the active sets untouched.
            if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Offline)
            {
                UpdateAssetSetsFromPlayer(CommonNetworking.Instance.LocalPlayer.Details);
            }
        }

        /// <summary>
        /// Update Asset Sets based on equipped items
        /// </summary>
        /// <param name="details"></param>
        public void UpdateAssetSetsFromPlayer(PlayerDetails details)
        {
            if (details != null && details.AvatarData != null)
            {
                //Get assetsets from equipped items
                var tableItem = details.AvatarData.EquippedItems.Find(i => i.Category == Categories.BoardTable);
                // The table is updated before the pieces, so when both change, listeners are
                // notified twice, the first time with only the table switched.
                UpdateTableFromItem(tableItem);

                var boardPieceItem = details.AvatarData.EquippedItems.Find(i => i.Category == Categories.BoardPieces);
                UpdateBoardPieceFromItem(boardPieceItem);
            }
            else
            {
                // Without details or avatar data, both sets fall back to Base.
                UpdateBoardPieceFromItem();
                UpdateTableFromItem();
            }
        }

        public void UpdateAssetSetsFromItem(Item selectedItem)
        {
            // Items of any other category change nothing.
            if (selectedItem.Category == Categories.BoardPieces)
            {
                UpdateBoardPieceFromItem(selectedItem);
            }
            else if (selectedItem.Category == Categories.BoardTable)
            {
                UpdateTableFromItem(selectedItem);
            }
        }

        private void UpdateBoardPieceFromItem(Item selectedItem = null)
        {
            CyrevioAssetSet newAssetSet = CyrevioAssetSet.Base;

            // Only the exact id BOARD_PIECE_VIKING selects Vikings; a null item, as when Find
            // finds nothing equipped, or any other id resolves to Base.
            if (selectedItem != null && selectedItem.Id == "BOARD_PIECE_VIKING")
            {
                newAssetSet = CyrevioAssetSet.Vikings;
            }

            if (ActiveBoardPieceSet != newAssetSet) ActiveBoardPieceSet = newAssetSet;
        }

        private void UpdateTableFromItem(Item selectedItem = null)
        {
            CyrevioAssetSet newAssetSet = CyrevioAssetSet.Base;

            // Same rule as for pieces, with BOARD_TABLE_VIKING as the only id that selects
            // Vikings.
            if (selectedItem != null && selectedItem.Id == "BOARD_TABLE_VIKING")
            {
                newAssetSet = CyrevioAssetSet.Vikings;
            }

            if (ActiveTableSet != newAssetSet) ActiveTableSet = newAssetSet;
        }


        /// <summary>
        /// Returns the gameobject archive for the current asset selection set
        /// </summary>
        /// <returns></returns>
        public CyrevioBoardPieceReference GetBoardPieceReferenceForActiveSet()
        {
            // Desktop gets desktopReference, every other platform mobileReference.
            bool isPC = GameRoot.IsDesktop();
            foreach (var entry in references)
            {
                if (entry.assetSet == activeBoardPieceSet)
                {
                    return isPC ? entry.desktopReference : entry.mobileReference;
                }
            }

            // With no entry for the active set, the first entry is used; e.g. if only Base is
            // listed and Vikings is active, the Base reference is returned.
            return isPC ? references[0].desktopReference : references[0].mobileReference;
        }

        public CyrevioBoardPieceReference GetTableReferenceForActiveSet()
        {
            bool isPC = GameRoot.IsDesktop();
            foreach (var entry in references)
            {
                if (entry.assetSet == activeTableSet)
                {
                    return isPC ? entry.desktopReference : entry.mobileReference;
                }
            }

            // Same fallback as for pieces, but keyed by the table set.
            return isPC ? references[0].desktopReference : references[0].mobileReference;
        }

        public static void ChangeAssetSet()
        {
            // Does nothing when no manager instance exists.
            if (CyrevioBoardPieceReferenceManager.Instance != null)
            {
                // Saved ints are cast straight to the enum, with Base when a key is missing; each
                // assignment fires OnAssetSetChanged on its own if its value differs.
                CyrevioBoardPieceReferenceManager.Instance.ActiveBoardPieceSet = (CyrevioAssetSet)PlayerPrefs.GetInt(CyrevioBoardPieceReferenceManager.ACTIVEBOARDPIECESET, (int)CyrevioAssetSet.Base);
                CyrevioBoardPieceReferenceManager.Instance.ActiveTableSet = (CyrevioAssetSet)PlayerPrefs.GetInt(CyrevioBoardPieceReferenceManager.ACTIVETABLESET, (int)CyrevioAssetSet.Base);
            }
        }

    }

    [Serializable]
    public class CyrevioBoardPieceReferenceManagerEntry
    {
        public CyrevioAssetSet assetSet;
        public CyrevioBoardPieceReference desktopReference;
        public CyrevioBoardPieceReference mobileReference;
    }
}
