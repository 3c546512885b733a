using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.Unity.Components
{
    /// <summary>
    /// Lays out the card stacks of a Rivals game in rows: when the game starts it has the draw stack menu and the build menu
    /// create their stacks from the game state, and gives each stack its position in its row; the draw stacks again once the
    /// game has shuffled them (a game of several theme sets orders them anew).
    /// </summary>
    public class RivalsProceduralCardStacks : MonoBehaviour
    {
        [SerializeField] private Transform drawStacksOrigin;
        [SerializeField] private Vector3 drawStackSpacing = new Vector3(1.2f, 0f, 0f);

        [SerializeField] private Transform buildStacksOrigin;
        [SerializeField] private Vector3 buildStackSpacing = new Vector3(1.2f, 0f, 0f);

        private void Start()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnStartGame);
            // The shuffle action rebuilds the draw stacks each time it is played, not only at game
            // start.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ShuffleDrawStacks), this,
                (action, delayedEvent) => RivalsDrawStackMenuComponent.Instance.CreateDrawStacks(delayedEvent, this));
        }

        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        /// <summary>
        /// Either menu may be absent from the scene; each builds its stacks only if its instance
        /// exists.
        /// </summary>
        private void OnStartGame(DelayedControllerEvent delayedEvent)
        {
            if (RivalsDrawStackMenuComponent.Instance != null)
            {
                RivalsDrawStackMenuComponent.Instance.CreateDrawStacks(delayedEvent, this);
            }

            if (RivalsBuildMenu.Instance != null)
            {
                RivalsBuildMenu.Instance.CreateBuildStacks(delayedEvent, this);
            }
        }

        public Vector3 GetDrawStackPosition(int stackIndex)
        {
            return GetRowPosition(drawStacksOrigin, drawStackSpacing, stackIndex);
        }

        public Vector3 GetBuildStackPosition(int stackIndex)
        {
            return GetRowPosition(buildStacksOrigin, buildStackSpacing, stackIndex);
        }

        /// <summary>
        /// Position is origin + spacing × index, using this transform when no origin is set. For
        /// example, index 3 with the default spacing lies 3.6 units along x.
        /// </summary>
        private Vector3 GetRowPosition(Transform origin, Vector3 spacing, int stackIndex)
        {
            Vector3 start = origin != null ? origin.position : transform.position;
            return start + spacing * stackIndex;
        }
    }
}
