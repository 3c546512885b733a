/*
 * Keeps one set of highlight objects on the hex grid, each show call replacing the previous set. A
 * lazily created shared instance tracks the spawned components, destroying all of them before
 * spawning the prefab at each requested grid cell's world position. CandidateHighlightPrefab must
 * be assigned before anything is shown.
 */
using System;
using System.Collections.Generic;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;

using UnityEngine;

namespace Cyrevio.GamePieceManagement
{
    public class CandidateHighlightController
    {
        public GameObject CandidateHighlightPrefab;

        /// <summary>
        /// Holds every live highlight so the next show or hide call can destroy it.
        /// </summary>
        private List<CandidateHighlight> highlights = new List<CandidateHighlight>();
        private static CandidateHighlightController instance = null;
        public static CandidateHighlightController Instance
        {
            get
            {
                // Built on first access, so all callers share one highlight list.
                if (instance == null) { instance = new CandidateHighlightController(); }
                return instance;
            }
        }

        public CandidateHighlightController()
        {
        }

        public void ShowCandidateHighlights(List<HexGridPosition> positions, Action<CandidateHighlight> onClick)
        {
            // Clearing first means an empty positions list leaves no highlights shown.
            DestroyHighlights();
            foreach (var p in positions)
            {
                CreateHighlight(p, onClick);
            }
        }

        public void ShowCandidateHighlight(HexGridPosition position)
        {
            DestroyHighlights();
            // No callback is passed here, so AddClickEvent receives null.
            CreateHighlight(position);
        }

        public void HideAllCandidateHighlights()
        {
            DestroyHighlights();
        }

        private void DestroyHighlights()
        {
            foreach (var h in highlights)
            {
                UnityEngine.Object.Destroy(h.gameObject);
            }
            // Cleared after destroying so the list never keeps references to destroyed objects.
            highlights.Clear();
        }

        private void CreateHighlight(HexGridPosition pos, Action<CandidateHighlight> onClick = null)
        {
            var go = UnityEngine.Object.Instantiate(CandidateHighlightPrefab);
            go.transform.position = HexGridWorldSpace.GetWorldPosition(pos);
            var CandidateHighlighthComp = go.GetComponent<CandidateHighlight>();
            CandidateHighlighthComp.AddClickEvent(onClick);
            highlights.Add(CandidateHighlighthComp);
        }
    }
}
