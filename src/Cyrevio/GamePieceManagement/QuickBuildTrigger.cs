/*
 * Turns a collider object into a quick-build trigger for one board position. On Start it moves
 * itself onto the QuickBuildTrigger layer, which is the layer the menu's raycast filters on, and
 * it grows on mobile. The menu assigns Position when it spawns the trigger.
 */
using UnityEngine;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Operations;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.BoardPieces;
using Cyrevio.Unity.UI;

namespace Cyrevio.GamePieceManagement {
	public class QuickBuildTrigger : MonoBehaviour {

        [SerializeField]
        private float scaleFactorOnMobile = 1.25f;

		public HexGridPosition Position {get; set;}

        public void Start()
        {
            if (GameRoot.IsMobile())
            {
                // The scale is multiplied once, so the default factor makes the collider 25%
                // larger.
                transform.localScale *= scaleFactorOnMobile; //UI @Mobile needs these colliders to be bigger
            }
            gameObject.layer = (int)LayerEnum.QuickBuildTrigger;
        }

	}
}
