/*
 * Keeps one object aligned to a square grid relative to its parent. SnapWorldSpacePosition turns
 * PositionOnGrid into a world position, and UpdateGamePosition does the reverse by reading the
 * object's current offset from its parent back into PositionOnGrid. Both need a spacing, which is
 * fetched lazily from the nearest QuadGridGameComponent above the object in the hierarchy. A
 * static destroy event lets grids drop their reference to this object.
 */
using UnityEngine;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Utilities;

namespace Rivals.Unity.Components
{
	[ExecuteInEditMode]
	public class QuadGridAlignedGameComponent : UnityGameBase.GameComponent<GameRoot>
	{

		/// <summary>
		/// Null until a grid pushes a value through UpdateSpacing or CheckSpacing falls back to one
		/// unit; every reader calls CheckSpacing before reading .Value.
		/// </summary>
		private Vector2? spacing = null;
        public delegate void QuadGridAlignedEvent(QuadGridAlignedGameComponent quadGridAlignedComponent);
        /// <summary>
        /// Static, so one subscription sees the destruction of every aligned component; grids use
        /// it to prune their cardsOnGrid lists.
        /// </summary>
        public static QuadGridAlignedEvent OnDestroyQuadGridAligned;

        public CardGridPosition PositionOnGrid = new CardGridPosition(0, 0);
        public bool shouldUpdate = true;
        #region Monobehaviours

        private void OnDestroy()
        {
            if(OnDestroyQuadGridAligned != null)
            {
                OnDestroyQuadGridAligned(this);
            }
        }

        #endregion

        #region Worldspace Alignment

        public void SnapWorldSpacePosition()
        {
            if (transform.parent == null) { return; }

            CheckSpacing();
            // The grid offset is added to the parent's position, so moving the parent moves every
            // aligned child with it.
            var result = transform.parent.position + QuadGridWorldSpace.GetWorldPosition(this.PositionOnGrid, this.spacing.Value);

            // Assigns only on change, so an object that is already snapped gets no transform
            // write.
            if (result != transform.position)
            {
                transform.position = result;
            }
        }

        public void UpdateGamePosition()
        {
            SetFacePosition();
        }

        public void UpdateSpacing(Vector2 pSpacing)
        {
            spacing = pSpacing;
        }

        public Vector2 GetSpacing()
        {
            CheckSpacing();
            return this.spacing.Value;
        }

        private void SetFacePosition()
        {
            if (transform.parent == null) { return; }

            CheckSpacing();

            var localWorldPosition = transform.position - transform.parent.position;

            // The result is written straight into PositionOnGrid through the ref argument.
            QuadGridWorldSpace.GetFacePosition(localWorldPosition, this.spacing.Value, ref this.PositionOnGrid);
        }

        private void CheckSpacing()
        {
            // With no spacing yet, the grid is asked to push its spacingPercentage to all its
            // aligned children, this one included; without a grid, spacing falls back to one unit
            // per face.
            if (spacing == null)
            {
                var gridComponent = GetComponentInParent<QuadGridGameComponent>();

                if (gridComponent == null)
                {
                    Debug.LogWarning("QuadGridGameComponent could not be found.");
                    spacing = Vector2.one;
                }
                else
                {
                    gridComponent.UpdateSpacingInChildren();
                }
            }
        }

        #endregion
    }
}
