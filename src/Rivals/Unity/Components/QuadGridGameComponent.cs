/*
 * Owns a square grid of aligned children and drives them in bulk. It pushes its spacingPercentage
 * into each QuadGridAlignedGameComponent, snaps them all to their grid positions, toggles their
 * shouldUpdate flag and, in the editor, draws the cells around occupied positions. cardsOnGrid is
 * rebuilt from the current hierarchy before each bulk operation, and between rebuilds a static
 * destroy event removes destroyed children from it. Subscribing in Awake and unsubscribing in
 * OnDestroy keeps the static event from holding a destroyed grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Controllers;
using UnityGameBase;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Utilities;

namespace Rivals.Unity.Components
{

    public class QuadGridGameComponent : Common.Unity.GameGridComponentBase
    {

        public bool DrawDebugGrid = true;

        [HideInInspector]
        public Vector2 spacingPercentage = Vector2.one;

        public List<QuadGridAlignedGameComponent> cardsOnGrid = new List<QuadGridAlignedGameComponent>();

        void Awake()
        {
            QuadGridAlignedGameComponent.OnDestroyQuadGridAligned += OnDestroyQuadGridAligned;
        }

        private void OnDestroy()
        {
            QuadGridAlignedGameComponent.OnDestroyQuadGridAligned -= OnDestroyQuadGridAligned;
        }

        public void UpdateSpacingInChildren()
        {
            // Rebuilt from the hierarchy on each call, so children added since the last call also
            // get the spacing.
            this.cardsOnGrid = new List<QuadGridAlignedGameComponent>(this.GetComponentsInChildren<QuadGridAlignedGameComponent>());
            foreach (var currentChild in cardsOnGrid)
            {
                currentChild.UpdateSpacing(spacingPercentage);
            }
        }

        private void OnDestroyQuadGridAligned(QuadGridAlignedGameComponent quadGridAlignedComponent)
        {
            // Every grid hears about every aligned component's destruction, so a component is
            // removed only when this list holds it.
            if (this.cardsOnGrid.Count >  0 && this.cardsOnGrid.Contains(quadGridAlignedComponent))
            {
                this.cardsOnGrid.Remove(quadGridAlignedComponent);
            }
        }

        public override void SnapAllChildren()
        {
            this.cardsOnGrid = new List<QuadGridAlignedGameComponent>(this.GetComponentsInChildren<QuadGridAlignedGameComponent>());
            foreach (var currentChild in cardsOnGrid)
            {
                currentChild.SnapWorldSpacePosition();
            }
        }

        protected override void ShowDebugGrid()
        {
            if (Application.isEditor && this.DrawDebugGrid)
            {
                foreach (var currentChild in this.cardsOnGrid)
                {
                    // Destroyed Unity objects compare equal to null, so they are skipped here.
                    if (currentChild == null) { continue; }
                    var neighbors = QuadGridUtil.GetGridNeighbors(currentChild.PositionOnGrid);
                    foreach (var neighbor in neighbors)
                    {
                        var worldPoint = QuadGridWorldSpace.GetWorldPosition(neighbor, this.spacingPercentage);
                        // Grid positions lie in the x–z plane. World z is packed into the y slot
                        // because DrawRect reads pos.y as world z.
                        var point = new Vector3(transform.position.x + worldPoint.x, transform.position.z + worldPoint.z);
                        DrawRect(point);
                    }
                }
                // With no children, a single cell is drawn at the grid position computed from the
                // grid's own world position.
                if(cardsOnGrid.Count == 0)
                {
                    var neighbor = QuadGridWorldSpace.GetFacePosition(transform.position, this.spacingPercentage);
                    var point = new Vector3(neighbor.PositionX, neighbor.PositionY, 0);
                    DrawRect(point);
                }

            }
        }

        public void SetShouldUpdateInChildren(bool shouldUpdate)
        {
            this.cardsOnGrid = new List<QuadGridAlignedGameComponent>(this.GetComponentsInChildren<QuadGridAlignedGameComponent>());

            foreach (var current in this.cardsOnGrid)
            {
                current.shouldUpdate = shouldUpdate;
            }
        }

        private void DrawRect(Vector3 pos)
        {
            // Corners sit 0.4 (1 / 2.5) from the centre in x and z at height 0. For pos (1, 2),
            // bottomLeft is (0.6, 0, 1.6) and topRight is (1.4, 0, 2.4), and two edges of face
            // size are drawn from each corner.
            var bottomLeft = new Vector3(pos.x - (1/ 2.5f), 0, pos.y - (1 / 2.5f));
            Debug.DrawLine(bottomLeft, bottomLeft + new Vector3(QuadGridWorldSpace.FaceWidth, 0));
            Debug.DrawLine(bottomLeft, bottomLeft + new Vector3(0, 0, QuadGridWorldSpace.FaceHeight));
            var topRight = new Vector3(pos.x + (1 / 2.5f), 0, pos.y + (1 / 2.5f));
            Debug.DrawLine(topRight, topRight - new Vector3(QuadGridWorldSpace.FaceWidth, 0));
            Debug.DrawLine(topRight, topRight - new Vector3(0, 0, QuadGridWorldSpace.FaceHeight));
        }

        // GameGridComponentBase interface members:
        public override void AddGridElement()
        {
        }

        public override void RemoveGridElement()
        {
        }

        public override void GetGridElement()
        {
        }
    }
}
